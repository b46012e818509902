/*
 * Models a mill whose outline is drawn as three stroke lists, for the cutting, shoulder and shaft
 * sections, where each stroke has an end point and an optional through point. The scalar
 * dimensions are inferred from the strokes by InferParameters, which GenerateShape runs before
 * handing the tool to the shape generator. The width accessors read the strokes directly rather
 * than those inferred values. Radius compensation comes from DiameterOffset, which inference seeds
 * only while it is zero.
 */
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Mill;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolManager.Model.LibraryItems.Cutters.Mill;

public class CustomTool : Mill, ICloneable<CustomTool>
{
    /// <summary>
    /// Set true once an inference pass finds no inferred value more than 1e-6 above the stored one.
    /// GenerateShape infers on every call whatever it holds, so strokes edited since the last shape are inferred again.
    /// </summary>
    private bool ComputedInferredParameters = false;

    public override string Name => Resources.CustomTool;

    public override string Keyword => "CUSTOM TOOL";

    public static double MaxStrokesInCutterSection => 128;

    public CustomTool() : base()
    {
        ValidParameters.Add<CuttingSegments>();
        ValidParameters.Add<ShoulderSegments>();
        ValidParameters.Add<ShaftSegments>();

        ValidParameters.Add<FluteDiameter>();
        ValidParameters.Add<BodyLength>();
        ValidParameters.Add<FluteLength>();
        ValidParameters.Add<ShoulderLength>();
        ValidParameters.Add<ShankDiameter>();



        // The default profile is a 10 diameter cutter 25 long, a shoulder reaching 25 and a shaft
        // reaching 75, so the scalars created below already equal what inference would derive.
        Parameters.Create<CuttingSegments>(new List<IStroke> {
            new Line(new Point(5, 0, 0), true),
            new Line(new Point(5, 25, 0), true),
            new Line(new Point(0, 25, 0), true),
            });

        Parameters.Create<ShoulderSegments>(new List<IStroke> {
            new Line(new Point(5, 25, 0), true),
            new Line(new Point(0, 25, 0), true),
            });

        Parameters.Create<ShaftSegments>(new List<IStroke> {
            new Line(new Point(5, 25, 0), true),
            new Line(new Point(5, 75, 0), true),
            new Line(new Point(0, 75, 0), true),
            });

        Parameters.Create<FluteDiameter>(10);
        Parameters.Create<BodyLength>(75);
        Parameters.Create<FluteLength>(25);
        Parameters.Create<ShoulderLength>(25);
        Parameters.Create<ShankDiameter>(10);
        // DiameterOffset starts at 0, so the first inference pass replaces it with the flute
        // diameter. It is created without being added to ValidParameters.
        Parameters.Create<DiameterOffset>(0);

        HighlightedParameters.Add<FluteLength>();
    }

    public override IShape GenerateShape()
    {
        string guid = Parameters.Get<ItemGuid>().ToString();
        // The dictionary is cleared before inference so that entries from an earlier shape do not
        // survive. The generator's callback then stores each value under this item's guid string
        // followed by its key.
        ComputationDictionary.Clear();

        // Inference runs first so the tool passed to the generator already carries dimensions that
        // match its current strokes.
        InferParameters();
        return ShapeGenerator.GenerateCustomCutterShape(this, (k, v) => { ComputationDictionary[guid + k] = v; });
    }

    private void InferParameters()
    {
        bool value = true; //Returns false if a value gets changed
        double width;
        // Each inferred value is compared with the stored one before it is overwritten, so the
        // flag reflects the previous pass. The Set happens either way.
        width = 2 * FindMaxValue(Parameters.GetCutterSegments<CuttingSegments>(), true);
        value &= (width - Parameters.Get<FluteDiameter>() < 1e-6);
        Parameters.Set<FluteDiameter>(width);
        // Seeded only while zero. Once it is non-zero it keeps its value even when the cutting
        // strokes later change, and GetRadiusCompensation reads it; with the defaults it becomes
        // 10, giving a compensation of 5.
        if (Parameters.Get<DiameterOffset>() == 0)
        {
            Parameters.Set<DiameterOffset>(width);
        }

        width = 2 * FindMaxValue(Parameters.GetCutterSegments<ShaftSegments>(), true);
        value &= (width - Parameters.Get<ShankDiameter>() < 1e-6);
        Parameters.Set<ShankDiameter>(width);

        // Lengths use the largest Y: the shaft's reach becomes the body length, the cutting
        // section's reach the flute length and the shoulder section's reach the shoulder length.
        double height = FindMaxValue(Parameters.GetCutterSegments<ShaftSegments>(), false);
        value &= (height - Parameters.Get<BodyLength>() < 1e-6);
        Parameters.Set<BodyLength>(height);

        height = FindMaxValue(Parameters.GetCutterSegments<CuttingSegments>(), false);
        value &= (height - Parameters.Get<FluteLength>() < 1e-6);
        Parameters.Set<FluteLength>(height);

        height = FindMaxValue(Parameters.GetCutterSegments<ShoulderSegments>(), false);
        value &= (height - Parameters.Get<ShoulderLength>() < 1e-6);
        Parameters.Set<ShoulderLength>(height);

        ComputedInferredParameters = value;

        // Starts from 0, so an empty list yields 0, negative coordinates never lower the result,
        // and a missing through point counts as 0. For a stroke ending at (5, 25) with through
        // point (6, 20), width gives 6 and height 25.
        double FindMaxValue(List<IStroke> strokes, bool isWidth)
        {
            double max = 0;
            if (strokes.Count > 0)
            {
                foreach (var stroke in strokes)
                {
                    if (isWidth)
                    {
                        max = Math.Max(max, Math.Max(stroke.EndPoint.X, stroke.ThroughPoint?.X ?? 0));
                    }
                    else
                    {
                        max = Math.Max(max, Math.Max(stroke.EndPoint.Y, stroke.ThroughPoint?.Y ?? 0));
                    }
                }
            }
            return max;
        }
    }

    public override double GetRadiusCompensation()
    {
        return Parameters.Get<DiameterOffset>() / 2.0;
    }

    public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBase(this);

    public override ParameterValidatorBase ParameterValidator => new ParameterValidatorCustomTool(this, ConstraintProvider);

    public override LibraryItem CloneAsBase()
    {
        return Clone();
    }
    public CustomTool Clone()
    {
        var newTool = new CustomTool();
        newTool.Absorb(this);
        return newTool;
    }

    public override double GetMaxWidth()
    {
        // Largest X over all three sections, taken from end points and through points, doubled
        // into a diameter. It is 0 when every section is empty.
        var strokes = Enumerable.Concat(Enumerable.Concat(
        Parameters.GetCutterSegments<CuttingSegments>()
        , Parameters.GetCutterSegments<ShoulderSegments>())
        , Parameters.GetCutterSegments<ShaftSegments>()
        ).ToList();

        double width = 0;
        if (strokes.Count > 0)
        {

            foreach (var stroke in strokes)
            {
                width = Math.Max(width, Math.Max(stroke.EndPoint.X, stroke.ThroughPoint?.X ?? 0));
            }

        }
        return 2 * width;
    }

    public override double GetTopWidth()
    {
        // The first shaft stroke's end X, doubled: 10 for the default shaft, which starts at (5,
        // 25), and 0 when there are no shaft strokes.
        var shaft = Parameters.GetCutterSegments<ShaftSegments>();
        double width = 0;
        if (shaft.Count > 0)
        {
            width = shaft.First().EndPoint.X;
        }
        return 2 * width;
    }

    public override double GetBottomWidth()
    {
        // The last cutting stroke's end X, doubled, so the default profile, which ends at (0, 25),
        // gives 0.
        var flute = Parameters.GetCutterSegments<CuttingSegments>();
        double width = 0;
        if (flute.Count > 0)
        {
            width = flute.Last().EndPoint.X;
        }
        return 2 * width;
    }


    public override void AbsorbAsBase(LibraryItem other)
    {
        if (other is not CustomTool)
        {
            throw new ArgumentException("Argument must be CustomTool");
        }
        Absorb(other as CustomTool);
    }

    public override bool IsSupported => base.IsSupported;
}
