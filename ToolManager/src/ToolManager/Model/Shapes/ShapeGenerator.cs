/*
 * Builds 2D profiles of holders, cutters and tool assemblies as shapes made of line and arc
 * strokes, each carrying DefaultRevolve() and a ShapeInput that names the parameters it came from.
 * Profiles are drawn outward from the axis at x = 0 with Y growing upward. The holder,
 * custom-cutter and rotary-cutter entry points then mirror the result vertically with
 * FlipUpsideDown. Cutter and holder subtypes are routed through DataTypeHandler.SubTypeBasedInvoke
 * to per-type generators. Assemblies are built by walking the component tree and placing each
 * child through its parent's connection, collecting every shape into one composite whose bounds
 * are reported through computationValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using Void = ToolManager.Helpers.Void;
namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {


        /// <summary>
        /// Stacks one revolved segment per HolderSegments entry and flips the stack so it hangs
        /// downward. computationValue is never called.
        /// </summary>
        public static IShape GenerateMillingHolderShape(LibraryItems.Holders.MillingHolder holder_, Action<string, double> computationValue)
        {
            List<HolderSegment> holderSegments = holder_.Parameters.Get<HolderSegments>();
            // With no segments there is nothing to stack, and the empty composite is returned
            // without being flipped.
            if (holderSegments.Count == 0)
                return new ShapeComposite();
            int end = 0;
            int start = holderSegments.Count - 1;
            Point startPoint = new Point(0,0,0);
            List<IShape> shapes = new List<IShape>();
            // Walks from the last segment to index 0, so the last segment sits at the bottom
            // before the flip. For example, with segment 0 of length 10 and segment 1 of length
            // 20, segment 1 spans y 0..20 and segment 0 spans y 20..30. After flipping about the
            // top (30), segment 1 spans 30..10 and segment 0 spans 10..0.
            for (int i = start; i >= end; i--)
            {
                // temp keeps the axis point where this segment starts, which becomes the shape's
                // start point. startPoint carries on into the next segment.
                Point temp = startPoint;
                List<IStroke> cutterTemp = new List<IStroke>();
                startPoint = startPoint.SetX(holderSegments[i].LowerDiameter / 2);
                cutterTemp.Add(new Line(startPoint, true, false));
                // Y and X are both moved before the stroke is added, so this is one slanted line
                // from the lower radius to the upper radius across the segment's length.
                startPoint = startPoint.SetY(startPoint.Y + holderSegments[i].Length);
                startPoint = startPoint.SetX(holderSegments[i].UpperDiameter / 2);
                cutterTemp.Add(new Line(startPoint, true, false));
                // Closing back to the axis leaves startPoint at x = 0 on top of this segment,
                // where the next segment begins.
                startPoint = startPoint.SetX(0);
                cutterTemp.Add(new Line(startPoint, true, false));
                // The index ties this shape to its entry in HolderSegments.
                ShapeInput shapeInput = new ShapeInput(typeof(HolderSegments), i);
                Shape shape = new Shape(temp,
                     Enums.EShapeType.MillHolder, cutterTemp, DefaultRevolve(), shapeInput);
                shapes.Add(shape);
            }
            ShapeComposite shape_ = new ShapeComposite();
            foreach (IShape s in shapes)
            {
                shape_.Add(s);
            }
            return FlipUpsideDown(shape_, shape_.GetBounds());
        }

        public static IShape GenerateCustomCutterShape(LibraryItems.Cutters.Mill.CustomTool customTool, Action<string, double> computationValue)
        {
            // The strokes come already built from the parameters. Cutting and shoulder each need
            // at least one stroke, because their first or last end points are read directly below.
            List<IStroke> cutting= customTool.Parameters.GetCutterSegments<CuttingSegments>();
            List<IStroke> shoulder= customTool.Parameters.GetCutterSegments<ShoulderSegments>();
            List<IStroke> shaft= customTool.Parameters.GetCutterSegments<ShaftSegments>();

            // The first cutting stroke only supplies the start point, so GetRange(1, ...) below
            // drops it from the cutter's strokes.
            Point cuttingStart = new Point(cutting.FirstOrDefault().EndPoint.X, cutting.FirstOrDefault().EndPoint.Y,0);
            // Despite its name, this point starts the shoulder shape: the shoulder begins where
            // the last cutting stroke ends.
            Point shaftStart = new Point(cutting.LastOrDefault().EndPoint.X, cutting.LastOrDefault().EndPoint.Y, 0);
            // This point starts the shaft: the shaft begins where the last shoulder stroke ends.
            Point shoulderStart = new Point(shoulder.LastOrDefault().EndPoint.X, shoulder.LastOrDefault().EndPoint.Y, 0);

            Shape cuttingSegment = new Shape(cuttingStart,Enums.EShapeType.Cutter, cutting.GetRange(1, cutting.Count - 1).ToList(), DefaultRevolve(),
                new ShapeInput(typeof(CuttingSegments),typeof(FluteDiameter),typeof(FluteLength)));

            Shape shoulderSegment = new Shape(shaftStart, Enums.EShapeType.MillShoulder,shoulder, DefaultRevolve(),
                new ShapeInput(typeof(ShoulderSegments),typeof(ShoulderLength)));

            Shape shaftSegment = new Shape(shoulderStart,Enums.EShapeType.MillShaft, shaft, DefaultRevolve(),
                new ShapeInput(typeof(ShaftSegments),typeof(BodyLength),typeof(ShankDiameter)));

            List<IShape> shapes = new IShape[] { cuttingSegment, shoulderSegment, shaftSegment }.Where(v => v != null).ToList();

            ShapeComposite shape_ = new ShapeComposite();
            foreach (IShape s in shapes)
            {
                shape_.Add(s);
            }
            return FlipUpsideDown(shape_, shape_.GetBounds());
        }        
        
        /// <summary>
        /// Only the cylindrical and square shank subtypes produce a shape. Any other subtype falls
        /// to the first delegate and gets null. The result is not flipped, and computationValue is
        /// never called.
        /// </summary>
        public static IShape GenerateDrillLatheHolderShape(LibraryItems.Holders.DrillLatheHolders.DrillLatheHolder holder, Action<string, double> computationValue)
        {
            ParameterContainer parameters = holder.Parameters;
            return DataTypeHandler.SubTypeBasedInvoke(holder.GetType(), holder,
                (LibraryItems.Holders.DrillLatheHolders.DrillLatheHolder t) => { return null; },
                cylindricalShankDrillLatheHolderInvoke: (LibraryItems.Holders.DrillLatheHolders.DrillLatheHolder t) =>
                {
                    double shank_diameter = parameters.Get<ShankDiameter>();
                    // Both cross-section arguments are the shank diameter.
                    IShape shaft = GenerateCylindricalShank(parameters.Get<ShankLength>(), shank_diameter, shank_diameter);
                    // Shifting by minus half the diameter moves the shank left by its radius along
                    // X.
                    return new ShapeComposite()
                    {
                        Transformer.TranslateShape(shaft, -shank_diameter / 2, 0, 0)
                    };
                },
                squareShankDrillLatheHolderInvoke: (LibraryItems.Holders.DrillLatheHolders.DrillLatheHolder t) =>
                {
                    double shank_width = parameters.Get<ShankWidth>();
                    // Both shank height and width are set equal to shank_width, since only the width is available.
                    IShape shaft = GenerateSquareShank(parameters.Get<ShankLength>(), shank_width, shank_width);
                    return new ShapeComposite()
                    {
                        Transformer.TranslateShape(shaft, -shank_width / 2, 0, 0)
                    };
                });
        }


        /// <summary>
        /// Picks the generator by the cutter's runtime type and merges its shapes into one
        /// composite. Types without a handler get an empty list, which gives an empty composite.
        /// Several types share a generator, such as the three pointed-drill kinds and both tap
        /// hands. The result is not flipped; GenerateRotaryCutterShape does that.
        /// </summary>
        public static IShape GenerateCutterShape_(LibraryItems.Cutters.Cutter cutter_, Action<string, double> computationValue)
        {
            ParameterContainer parameters = cutter_.Parameters;
            IList<IShape> shapes = DataTypeHandler.SubTypeBasedInvoke<Void, IList<IShape>>(cutter_.GetType(), Void.Type,
                (_) =>
                { return new List<IShape>(); },
                commonDrillInvoke: (_) => GetPointedDrill(parameters, computationValue),
                spotDrillInvoke: (_) => GetPointedDrill(parameters, computationValue),
                counterSinkInvoke: (_) => GetPointedDrill(parameters, computationValue),
                centerDrillInvoke: (_) => GetCenterDrill(parameters, computationValue),
                counterBoreInvoke: (_) => GetCounterbore(parameters, computationValue),
                tapLeftHandInvoke: (_) => GetTap(parameters, computationValue),
                tapRightHandInvoke: (_) => GetTap(parameters, computationValue),
                commonProbeInvoke: (_) => GetCommonProbe(parameters, computationValue),
                ballMillInvoke: (_) => RadiusEndMill(parameters, computationValue),
                endMillInvoke: (_) => EndMillByCornerType(parameters, computationValue),
                chamferMillInvoke: (_) => ChamferMill(parameters, computationValue),
                doveMillInvoke: (_) => DoveMill(parameters, computationValue),
                faceMillInvoke: (_) => FaceMill(parameters, computationValue),
                flatMillInvoke: (_) => EndMill(parameters, computationValue),
                highFeedMillInvoke: (_) => AngleEndMill(parameters, computationValue),
                lollipopMillInvoke: (_) => RadiusEndMill(parameters, computationValue),
                radiusMillInvoke: (_) => RadiusClosedRingEndMill(parameters, computationValue),
                reamerInvoke: (_) => OpenGrooveEndMill(parameters, computationValue),
                slotMillInvoke: (_) => GetSpiralMill(parameters, computationValue),
                taperMillInvoke: (_) => GetCenterCutMill(parameters, computationValue),
                threadMillInvoke: (_) => GetThreadMill(parameters, computationValue),
                barrelFormInvoke: (_) => GetConusCutMill(parameters, computationValue),
                lensFormInvoke: (_) => GetSpindleCutMill(parameters, computationValue),
                ovalFormInvoke: (_) => GetChamferMill(parameters, computationValue)
                );

            ShapeComposite shape_ = new ShapeComposite();
            foreach (IShape s in shapes)
            {
                shape_.Add(s);
            }
            return shape_;
        }

        public static IShape GenerateRotaryCutterShape(LibraryItems.Cutters.Cutter cutter_, Action<string, double> computationValue)
        {
            IShape shape = GenerateCutterShape_(cutter_, computationValue);
            // Bounds are taken once from the whole shape so every part is mirrored about the same
            // height.
            return FlipUpsideDown(shape, shape.GetBounds());
        }

        /// <summary>
        /// Mirrors every Y about half of yHeight by mapping y to yHeight - y, recursing into
        /// composites with the same bounds so the parts stay aligned. For example, with yHeight 30,
        /// y 0 becomes 30 and y 30 becomes 0. X values, the transformation and the ShapeInput are
        /// carried over unchanged.
        /// </summary>
        private static IShape FlipUpsideDown(IShape shape_, Tuple<Point, Point> bounds)
        {
            if (shape_ is Shape shape)
            {
                // Item2 is the bound that GenerateAssemblyShape reports as the maximum.
                double yHeight = bounds.Item2.Y;
                Func<double, double> transform = (v) => { return -(v - yHeight); };
                return new Shape(shape.startPoint.SetY(transform(shape.startPoint.Y)), shape.type,
                    shape.strokes.Select((IStroke stroke_) =>
                    {
                        switch (stroke_)
                        {
                            case Arc arc:
                                {
                                    // An arc needs both its end and its through point mirrored to
                                    // keep its curvature. The rebuilt stroke takes fixed flag
                                    // arguments.
                                    return (IStroke)(new Arc(arc.EndPoint.SetY(transform(arc.EndPoint.Y)), arc.ThroughPoint.SetY(transform(arc.ThroughPoint.Y)), true, false, false, false));
                                }
                            case Line line:
                                {
                                    // Lines are rebuilt with the same flag arguments the
                                    // generators in this file use.
                                    return (IStroke)(new Line(line.EndPoint.SetY(transform(line.EndPoint.Y)), true, false));
                                }
                            default:
                                {
                                    // Only Arc and Line are handled. Any other stroke type stops
                                    // the flip.
                                    throw new ArgumentException("Unexpected instance of IStroke");
                                }
                        }
                    }).ToList(), shape.transformation, shape.ShapeInput);
            }
            else if (shape_ is ShapeComposite shapeComposite)
            {
                ShapeComposite composite = new ShapeComposite();
                foreach (IShape s in shapeComposite)
                {
                    composite.Add(FlipUpsideDown(s, bounds));
                }
                return composite;
            }
            else
            {
                throw new ArgumentException("Unexpected instance of IShape");
            }
        }

        /// <summary>
        /// Bounds, orientation and the cutter's tip are reported under keys prefixed with the
        /// assembly's ItemGuid, such as the guid followed by "MinBoundX", so values from different
        /// assemblies do not collide. computationValue must not be null here, while the other generators never call
        /// it. Orientation is passed as the enum's numeric value.
        /// </summary>
        public static IShape GenerateAssemblyShape(LibraryItems.Assembly assembly, Action<string, double> computationValue)
        {

            // Starts the walk at the root with assembly.Connection. That connection is used only
            // if the root node has a parent.
            IShape assemblyContent = GenerateComponentNodeShape(assembly.Root, assembly.Connection, computationValue);
            string base_ = assembly.Parameters.Get<ItemGuid>().ToString();
            computationValue(base_ + "MinBoundX", assemblyContent.GetBounds().Item1.X);
            computationValue(base_ + "MinBoundY", assemblyContent.GetBounds().Item1.Y);
            computationValue(base_ + "MaxBoundX", assemblyContent.GetBounds().Item2.X);
            computationValue(base_ + "MaxBoundY", assemblyContent.GetBounds().Item2.Y);
            computationValue(base_ + "AssemblyOrientation", (double)assembly.Parameters.Get<AssemblyOrientation>());
            // The cutter's tip, where the functional length ruler ends: across at the cutter
            // point, along at the functional length. An assembly without a cutter has no point.
            if (assembly.Parameters.Get<CutterPoint>() is Point tip)
            {
                computationValue(base_ + "TipRulerX", tip.X);
                computationValue(base_ + "TipRulerY", assembly.Parameters.Get<FunctionalLength>());
            }

            return assemblyContent;
        }

        /// <summary>
        /// Walks the component tree depth first, adding every component's shape to the shared acc
        /// composite. Each node's children are added before the node itself, so a parent comes
        /// after its subtree. isFlipped says whether the parent's Orientation is Left.
        /// </summary>
        private static IShape GenerateComponentNodeShape(LibraryItems.Assembly.ComponentNode node,
        Connection connection, Action<string, double> computationValue, ShapeComposite acc = null, bool isFlipped = false)
        {
            if (acc == null)
                acc = new ShapeComposite();

            // A missing node or component adds nothing and ends this branch.
            if (node?.Component == null)
                return acc;

            IShape shape = node.Component.GenerateShape();


            // A node without a parent, such as the root, keeps its shape in place. Every other
            // node is moved by the connection that links it to its parent.
            if (node.Parent != null)
            {
                // Under a left-oriented parent, components with an InsertOrientation are mirrored
                // in X both before and after being placed. Other components are mirrored only
                // after placement.
                if (isFlipped && node.Component.Parameters.Has<InsertOrientation>())
                {
                    shape = Transformer.MirrorShape(shape, -1, 1, 1);
                }
                // The connection's Item2 is applied as the rotation before Item1 as the
                // translation.
                shape = Transformer.RotateShape(shape, connection.GetTransform(node.Component).Item2);
                shape = Transformer.TranslateShape(shape, connection.GetTransform(node.Component).Item1);
                if (isFlipped)
                {
                    shape = Transformer.MirrorShape(shape, -1, 1, 1);
                }

            }
            // The flag is recomputed from this node's own Orientation, not inherited. A left
            // grandparent under a right parent therefore does not flip its grandchildren.
            isFlipped = node.Component.Parameters.Has<Orientation>() && node.Component.Parameters.Get<Orientation>() == Model.Enums.ParameterEnums.EOrientation.Left;
            shape.Component = node.Component;
            foreach (KeyValuePair<string, LibraryItems.Assembly.ComponentNode> child in node)
            {
                // The child's connection is looked up in this node's Connections by the child's
                // key.
                GenerateComponentNodeShape(child.Value, node.Component.Connections[child.Key], computationValue, acc, isFlipped);
            }

            acc.Add(shape);

            return acc;
        }

        
        
        /// <summary>
        /// Draws the shaft profile from the axis at yOffset out to the shaft radius, up and back to
        /// the axis. The top is at body_length as an absolute Y, not yOffset plus body_length. For
        /// example, yOffset 30 and BodyLength 80 give a shaft from y 30 to 80.
        /// </summary>
        private static Shape GetMillShaft(ParameterContainer cutter, double yOffset)
        {
            double shaft_radius = cutter.Get<ShaftDiameter>() / 2;
            double body_length = cutter.Get<BodyLength>();
            // Shaft from bottom to top
            Point startPoint = new Point(0, yOffset, 0);
            Point temporaryPoint = new Point(0, yOffset, 0);
            List<IStroke> cutterTemp = new List<IStroke>();
            temporaryPoint = temporaryPoint.SetX(shaft_radius);
            cutterTemp.Add(new Line(temporaryPoint, true, false));
            temporaryPoint = temporaryPoint.SetY(body_length);
            cutterTemp.Add(new Line(temporaryPoint, true, false));
            temporaryPoint = temporaryPoint.SetX(0);
            cutterTemp.Add(new Line(temporaryPoint, true, false));
            ShapeInput shaftShapeInput = new ShapeInput(typeof(ShaftDiameter), typeof(BodyLength));
            Shape shaft = new Shape(startPoint,
                 Enums.EShapeType.MillShaft, cutterTemp, DefaultRevolve(), shaftShapeInput);
            return shaft;
        }

        /// <summary>
        /// Generate the starting point for a mill with shoulder.
        /// </summary>
        /// <param name="cutter"></param> Parameters.
        /// <param name="yOffset"></param> Starting height.
        /// <param name="xOffset"></param> Starting radius offset.
        /// <param name="hasTaperLength"></param> Whether the tool has a taper length (useful for subclassing, see IntersectMill).
        private static (Shape shoulder, Shape shaft) GetMillShaftWithShoulder(ParameterContainer cutter, double yOffset, double? xOffset = null, bool hasTaperLength = true)
        {

            double shaft_radius = cutter.Get<ShaftDiameter>() / 2;
            double shoulder_length = cutter.Get<ShoulderLength>();
            // An explicit xOffset replaces the shoulder radius, so ShoulderDiameter is then not
            // read.
            double offset = (xOffset == null) ? cutter.Get<ShoulderDiameter>() / 2 : (double)xOffset;
            double taper_length = hasTaperLength ? cutter.Get<TaperLength>() : 0;

            // Shoulder from bottom to top
            Point firstPoint = new Point(0, yOffset, 0);
            // secondPoint never moves; it stays at (0, yOffset) and becomes the shoulder's start
            // point.
            Point secondPoint = new Point(0, yOffset, 0);
            List<IStroke> cutterTemp = new List<IStroke>();
            firstPoint = firstPoint.SetX(offset);
            cutterTemp.Add(new Line(firstPoint, true, false));
            // The shoulder top is shoulder_length as an absolute Y, not measured from yOffset.
            firstPoint = firstPoint.SetY(shoulder_length);
            cutterTemp.Add(new Line(firstPoint, true, false));
            firstPoint = firstPoint.SetX(shaft_radius);
            // With a taper, a slanted line runs from the shoulder radius to the shaft radius over
            // taper_length. For example, radius 5, shoulder 20, shaft radius 4 and taper 3 give
            // (5,20) to (4,23) to (0,23). Without a taper, taper_length is 0 and the closing line
            // goes straight from (offset, shoulder_length) to the axis.
            double taperYPosition = firstPoint.Y + taper_length;
            firstPoint = firstPoint.SetY(taperYPosition);
            // Draw taper if necessary
            if (hasTaperLength)
            {
                cutterTemp.Add(new Line(firstPoint, true, false));
            }
            firstPoint = firstPoint.SetX(0);
            cutterTemp.Add(new Line(firstPoint, true, false));

            // The shaft starts on the axis where the shoulder closes, so the two shapes join
            // without a gap.
            Shape shaft = GetMillShaft(cutter, firstPoint.Y);

            // The ShapeInput names only the parameters this shoulder actually read.
            List<Type> shapeInputTypes = new List<Type>() { typeof(ShoulderLength)};
            if (xOffset == null)
            {
                shapeInputTypes.Add(typeof(ShoulderDiameter));
            }
            if (hasTaperLength)
            {
                shapeInputTypes.Add(typeof(TaperLength));
            }
            ShapeInput shoulderShapeInput = new ShapeInput(shapeInputTypes.ToArray());
            Shape shoulder = new Shape(secondPoint,
                 Enums.EShapeType.MillShoulder, cutterTemp, DefaultRevolve(), shoulderShapeInput);

            return (shoulder, shaft);
        }

    }
}
