using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Cutters;

/// <summary>
/// A cutter described by free outline strokes; insert width and length are taken from the outline's
/// bounding box.
/// </summary>
public class CustomLatheTool : Cutter, ICloneable<CustomLatheTool>
{
    // set when the inferred parameters (insert width and insert length) already matched the shape
    // in this case they are not inferred again while the shape still matches them
    private bool ComputedInferredParameters = false;

	public override string Name => Resources.CustomLatheTool;
	public override string Keyword => "CUSTOM LTOOL";
	public override string ShapeCode => "N/A";
	
	public CustomLatheTool()
	{
		ValidParameters.Add<CuttingSegments>();
		ValidParameters.Add<InsertWidth>();
		ValidParameters.Add<InsertLength>();
		HighlightedParameters.Add<InsertLength>();
		HighlightedParameters.Add<InsertWidth>();
		// Default outline is a closed 5 x 20 rectangle with the first point repeated to close it.
		Parameters.Create<CuttingSegments>(new List<IStroke>
		{
			{ new Line(new Point(0, 0, 0), true, false) },
			{ new Line(new Point(5, 0, 0), true, false) },
			{ new Line(new Point(5, 20, 0), true, false) },
			{ new Line(new Point(0, 20, 0), true, false) },
			{ new Line(new Point(0, 0, 0), true, false) },
		});
		Parameters.Create<InsertWidth>(5);
        // Starts at 25 while the default outline spans 20; the first inference replaces it.
        Parameters.Create<InsertLength>(25);
	}

	// infer the parameters from the shape unless they already match it
	public override IShape GenerateShape()
	{
		// clear the computation dictionary before the shape generator fills it again
		string guid = Parameters.Get<ItemGuid>().ToString();
        ComputationDictionary.Clear();
		var strokes = Parameters.GetCutterSegments<CuttingSegments>();
		if (!ComputedInferredParameters
			|| Math.Abs(GetLength(strokes, false) - Parameters.Get<InsertWidth>()) >= 1e-06
			|| Math.Abs(GetLength(strokes, true) - Parameters.Get<InsertLength>()) >= 1e-06)
			InferParameters();
        return ShapeGenerator.GenerateCustomLatheCutterShape(this, (string k, double v) => ComputationDictionary[guid + k] = v);
    }

	// calculate the extent (width or depth) of the tool shape
	private double FindLength(List<IStroke> strokes, bool isWidth)
	{
		// An empty outline gives zero width and length.
		if (strokes.Count == 0)
			return 0;
		if (isWidth)
		{
			// find minimum and max width of the shape
			double minX = double.MaxValue;
			double maxX = double.MinValue;
			foreach (IStroke stroke in strokes)
			{
				// A stroke without a ThroughPoint contributes only its end point; a curve's
				// through point can lie outside the end points.
				minX = Math.Min(minX, Math.Min(stroke.EndPoint.X, stroke.ThroughPoint?.X ?? stroke.EndPoint.X));
				maxX = Math.Max(maxX, Math.Max(stroke.EndPoint.X, stroke.ThroughPoint?.X ?? stroke.EndPoint.X));
			}
			return maxX - minX;
		}
		// find minimum and max depth of the shape
		double minY = double.MaxValue;
		double maxY = double.MinValue;
		foreach (IStroke stroke in strokes)
		{
			minY = Math.Min(minY, Math.Min(stroke.EndPoint.Y, stroke.ThroughPoint?.Y ?? stroke.EndPoint.Y));
			maxY = Math.Max(maxY, Math.Max(stroke.EndPoint.Y, stroke.ThroughPoint?.Y ?? stroke.EndPoint.Y));
		}
		return maxY - minY;
	}

	private double GetLength(List<IStroke> strokes, bool max)
	{
		return max ? Math.Max(FindLength(strokes, false), FindLength(strokes, true)) : Math.Min(FindLength(strokes, false), FindLength(strokes, true));
	}

	/// <summary>
	/// Width is the smaller span and length the larger, regardless of which axis each lies on.
	/// </summary>
	private void InferParameters()
	{
		var strokes = Parameters.GetCutterSegments<CuttingSegments>();
		double lx = GetLength(strokes, false);
        // Absolute difference: only a span equal to the stored value counts as matching.
        bool ud = Math.Abs(lx - Parameters.Get<InsertWidth>()) < 1e-06;
        Parameters.Set<InsertWidth>(lx);

        double ly = GetLength(strokes, true);
        ud = ud && Math.Abs(ly - Parameters.Get<InsertLength>()) < 1e-06;
        Parameters.Set<InsertLength>(ly);

        // When true, later GenerateShape calls skip inference while the shape still matches.
        ComputedInferredParameters = ud;
    }

	public override double GetRadiusCompensation() => 0; // non-round shape has no radius compensation

	public virtual Point TipPointOffset(Component parent)
	{
		return new Point(0, 0, 0);
	}

	public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBase(this);
	public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);
	
	public override LibraryItem CloneAsBase() => Clone();
	public CustomLatheTool Clone()
	{
		var copy = new CustomLatheTool();
		copy.Absorb(this);
		return copy;
	}

	/// <summary>
	/// Unlike the holder, these read the stored parameter, so they reflect the outline only after
	/// GenerateShape has inferred it.
	/// </summary>
	public override double GetMaxWidth() => Parameters.Get<InsertWidth>();
	public override double GetTopWidth() => Parameters.Get<InsertWidth>();
	public override double GetBottomWidth() => Parameters.Get<InsertWidth>();
	public override double GetDepth() => 0.5 * GetMaxWidth();
	public override void AbsorbAsBase(LibraryItem other)
	{
		if (other is not CustomLatheTool)
			throw new ArgumentException("Argument must be CustomLatheTool");
		Absorb(other as CustomLatheTool);
	}

	public override LibraryItemVM AsViewModel() => new CustomLatheToolVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library) };

	public override bool IsSupported => base.IsSupported && (Settings.Default.Mode == EMode.Lathe || Settings.Default.Mode == EMode.Turning);
}
