/*
 * Models a lathe holder whose geometry is a user-drawn outline of strokes, with shank width and
 * shank length taken from the outline's bounding spans. GenerateShape clears the item's
 * computation dictionary and re-infers the two shank parameters unless an earlier inference found
 * them already matching the outline. It then passes the item to the shape generator with a
 * callback that stores computed values. The width, depth and total-length queries measure the
 * outline directly instead of reading the stored parameters. Cloning and absorbing accept only
 * another CustomLatheHolder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders;

public class CustomLatheHolder : Holder, ICloneable<CustomLatheHolder>
{
    // set when the inferred parameters (shank width and shank length) already matched the shape
    // in this case they are not inferred again while the shape still matches them
    private bool ComputedInferredParameters = false;

	public override string Name => Resources.CustomLatheHolder;
	public override string Keyword => "CUSTOM LATHE HOLDER";
	public override string ShapeCode => "N/A";
	public override Type DefaultCutter => typeof(Cutters.CustomLatheTool);

	/// <summary>
	/// The default outline is a rectangle spanning x 0 to 15 and y 20 to 100, so its spans are 15
	/// and 80. The initial ShankLength of 100 is replaced by 80 at the first inference.
	/// </summary>
	public CustomLatheHolder()
	{
		ValidParameters.Add<LatheHolderSegments>();
		ValidParameters.Add<ShankLength>();
		ValidParameters.Add<ShankWidth>();
		HighlightedParameters.Add<ShankLength>();
		HighlightedParameters.Add<ShankWidth>();
		Parameters.Create<LatheHolderSegments>(new List<IStroke>
		{
			{ new Line(new Point(0, 20, 0), true, false) },
			{ new Line(new Point(15, 20, 0), true, false) },
			{ new Line(new Point(15, 100, 0), true, false) },
			{ new Line(new Point(0, 100, 0), true, false) },
			{ new Line(new Point(0, 20, 0), true, false) },
		});
		Parameters.Create<ShankLength>(100);
		Parameters.Create<ShankWidth>(15);
	}

	// infer the parameters from the shape unless they already match it
    public override IShape GenerateShape()
    {
		// clear the computation dictionary before the shape generator fills it again
		string guid = Parameters.Get<ItemGuid>().ToString();
		ComputationDictionary.Clear();
		var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
		// The flag starts false, so the first call always infers. Later calls infer again whenever
		// either stored value is 1e-06 or more away from the matching outline span.
		if (!ComputedInferredParameters || Math.Abs(GetLength(strokes, false) - Parameters.Get<ShankWidth>()) >= 1e-06 || Math.Abs(GetLength(strokes, true) - Parameters.Get<ShankLength>()) >= 1e-06)
			InferParameters();
		// Keys are prefixed with this item's guid, so values computed for different items stay
		// apart in the dictionary.
		return ShapeGenerator.GenerateCustomLatheHolderShape(this, (string k, double v) => ComputationDictionary[guid + k] = v);
	}

	public static int MaxHolderSegments => 512;

	public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBase(this);
	public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);
	
	public override LibraryItem CloneAsBase() => Clone();
	public CustomLatheHolder Clone()
	{
		var copy = new CustomLatheHolder();
		copy.Absorb(this);
		return copy;
	}

	// minimum and maximum coordinate of the points in x or y direction.
	// Careful: have to account for possible curves where ThroughPoint may exceed these min/max values
	private (double min, double max) FindMinMax(IList<IStroke> strokes, bool isWidth)
	{
		// An empty outline gives (0, 0), so every span derived from it is zero.
		if (strokes.Count == 0)
			return (0, 0);
		if (isWidth)
		{
			// min and max in x
			double minX = double.MaxValue;
			double maxX = double.MinValue;
			foreach (IStroke stroke in strokes)
			{
				minX = Math.Min(minX, stroke.EndPoint.X);
				maxX = Math.Max(maxX, stroke.EndPoint.X);
				// Only end points and through points are read. Including the through point lets an
				// arc that bulges past its end points widen the range.
				if (stroke.ThroughPoint != null)
				{
					minX = Math.Min(minX, stroke.ThroughPoint.X);
					maxX = Math.Max(maxX, stroke.ThroughPoint.X);
				}
			}
			return (minX, maxX);
		}
		// min and max in y
		double minY = double.MaxValue;
		double maxY = double.MinValue;
		foreach (IStroke stroke in strokes)
		{
			minY = Math.Min(minY, stroke.EndPoint.Y);
			maxY = Math.Max(maxY, stroke.EndPoint.Y);
			if (stroke.ThroughPoint != null)
			{
				minY = Math.Min(minY, stroke.ThroughPoint.Y);
				maxY = Math.Max(maxY, stroke.ThroughPoint.Y);
			}
		}
		return (minY, maxY);
	}

	// width or depth of the shape
	private double FindLength(IList<IStroke> strokes, bool isWidth)
	{
		var tmp = FindMinMax(strokes, isWidth);
		double min = tmp.min;
		double max = tmp.max;
		return max - min;
	}

	// larger or smaller of width and depth
	private double GetLength(List<IStroke> strokes, bool max)
	{
		// The two spans are compared regardless of axis. For the default outline, max gives 80
		// (the y span) and min gives 15 (the x span).
		return max ? Math.Max(FindLength(strokes, false), FindLength(strokes, true)) : Math.Min(FindLength(strokes, false), FindLength(strokes, true));
	}

	private void InferParameters()
	{
		var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
		double lx = GetLength(strokes, false);
		// ShankWidth always receives the smaller span and ShankLength the larger, whichever axis
		// each comes from.
		bool ud = (lx - Parameters.Get<ShankWidth>()) < 1e-06;
		Parameters.Set<ShankWidth>(lx);

		double ly = GetLength(strokes, true);
		ud = ud && (ly - Parameters.Get<ShankLength>()) < 1e-06;
		Parameters.Set<ShankLength>(ly);

		// Once true, later GenerateShape calls skip inference while the stored values still match
		// the outline's spans.
		ComputedInferredParameters = ud;
	}

	/// <summary>
	/// Uses the outline's smaller span, so the result holds even before GenerateShape has updated
	/// ShankWidth.
	/// </summary>
	public override double GetMaxWidth()
	{
		var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
		return GetLength(strokes, false);
	}

	public override double GetTopWidth()
	{   
        var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
        return GetLength(strokes, false);
    }

	public override double GetBottomWidth()
	{
        var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
        return GetLength(strokes, false);
    }

	/// <summary>
	/// This is half the smaller span, 7.5 for the default outline.
	/// </summary>
	public override double GetDepth()
	{
		var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
		return 0.5 * GetLength(strokes, false);
	}

	public override void AbsorbAsBase(LibraryItem other)
	{
		if (other is not CustomLatheHolder)
			throw new ArgumentException("Argument must be CustomLatheHolder");
		Absorb(other as CustomLatheHolder);
	}

	public override IDictionary<string, Connection> Connections
	{
		get
		{
		    // The cutter attaches at the holder origin and points along negative y. Each read of
		    // the property builds a new dictionary.
		    double h = 0.0;
			return new Dictionary<string, Connection>
			{
				{ "Cutter", new Connection(this)
				{
					Direction = new Vector(0, -1, 0),
					Transform = (new Point(0, h, 0), 0) // no offset
				} }
			};
		}
	}

	private double ComputeTotalLength()
	{
        var strokes = Parameters.GetCutterSegments<LatheHolderSegments>();
        return GetLength(strokes, true);
    }

	/// <summary>
	/// TotalLength is the only meta parameter handled. Its value is the outline's larger span,
	/// computed fresh rather than copied from ShankLength.
	/// </summary>
	protected override void ComputeMetaParameter(Parameter param)
	{
		if (param is TotalLength s)
			s.Value = ComputeTotalLength();
		else
			throw new ArgumentException("Parameter type not recognized");
	}

    public override bool IsSupported => base.IsSupported && (Settings.Default.Mode == EMode.Lathe || Settings.Default.Mode == EMode.Turning);

	public override LibraryItemVM AsViewModel() => new CustomLatheHolderVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library) };
}
