/*
 * Builds flat 2D profiles of library items and hands them, their sections and their segments to an
 * external caller as integer handles, and provides typed getters and a string-based setter for
 * item parameters. GetProfile takes the item's generated shape. For assemblies it orients that
 * shape, moves the cutter point to the origin and mirrors it, then flattens it into sections.
 * Alloc, ResolveInt32 and Objects form one shared handle registry, walked in order: profile
 * handle, then section handle, then segment handle. Setting an Orientation parameter also rewrites
 * the cutter point index of every non-milling assembly in the library.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Shapes.Enums;
using Enums = ToolManager.Model.Enums.ParameterEnums;
using Line = ToolManager.Model.Shapes.Line;
using Shape = ToolManager.Model.Shapes.Shape;

namespace ToolManager.Helpers {
    public static partial class CppHelper {
        /// <returns>Handle to generic profile. </returns>
        public static int GetDefaultGenericLatheDrillingToolProfile() {
            // The assembly is built from its type alone, and its profile is allocated so the
            // caller only receives a handle into the registry.
            var assembly = new Assembly(Enums.EAssemblyType.LatheDrilling);
            var profile = GetProfile(assembly);
            var handle = Alloc(profile);
            return handle;
        }

        /// <returns>Handle to generic profile. </returns>
        public static int GetDefaultGenericPartingToolProfile() {
            var assembly = new Assembly(Enums.EAssemblyType.Parting);
            var profile = GetProfile(assembly);
            var handle = Alloc(profile);
            return handle;
        }

        /// <summary>
        /// Transparent shapes are dropped, and consecutive shapes of the same type are joined into
        /// one section.
        /// </summary>
        public static IList<Shape> GetProfile(LibraryItem item) {
            IShape compositeShape = item.GenerateShape();
            if (item is Assembly assembly) {
                if (!assembly.IsMilling) {
                    // Only non-milling assemblies are rotated, by their stored orientation.
                    int orientation = assembly.Parameters.Get<AssemblyOrientation>(0);
                    compositeShape = Transformer.RotateShape(compositeShape, orientation);
                }

                Point cutterPoint = AssemblyHelper.ComputeOrientedCutterPoint(assembly);
                // The oriented cutter point is shifted along Z by the Z component of the transform
                // from the root component's "Cutter" connection to the cutter component.
                cutterPoint = Transformer.TranslatePoint(cutterPoint, 0, 0, assembly.Root.Component.Connections["Cutter"].GetTransform(assembly.Root["Cutter"].Component).Item1.Z);

                // Translating by the negated cutter point moves that point to the origin. For
                // example, a cutter point of (10, 5, 2) shifts every shape by (-10, -5, -2).
                compositeShape = Transformer.TranslateShape(compositeShape, -cutterPoint.X, -cutterPoint.Y, -cutterPoint.Z);

                // Only the Z axis is mirrored here; the per-leaf mirror inside flatten works on Y.
                compositeShape = Transformer.MirrorShape(compositeShape, 1, 1, -1);
            }

            var flattenedShapes = new List<Shape>();

            // Recursion is depth-first, so leaves keep the order of the composite tree. Each
            // visible leaf is mirrored in Y, has redundant points collapsed, and keeps only
            // strokes that are stroked and not cosmetic.
            void flatten(IShape shape) {
                switch (shape) {
                    case ShapeComposite shapeComposite: {
                        foreach (IShape childShape in shapeComposite) {
                            flatten(childShape);
                        }

                        break;
                    }
                    case Shape currentShape: {
                        if (currentShape.type == EShapeType.Transparent) {
                            return;
                        }

                        currentShape = (Shape) Transformer.MirrorShape(currentShape, 1, -1);
                        currentShape = (Shape) ShapeGenerator.CollapseRedundantPoints(currentShape);

                        currentShape.strokes = currentShape.strokes.Where(stroke => !stroke.IsCosmetic && stroke.IsStroked).ToList();

                        flattenedShapes.Add(currentShape);
                        break;
                    }
                }
            }

            flatten(compositeShape);

            // First() throws InvalidOperationException if flattening left no shapes, for example
            // when every leaf was transparent.
            var finalShapes = new List<Shape> {flattenedShapes.First()};
            flattenedShapes.RemoveAt(0);

            // Merging only compares each shape with the last kept section, so shapes of one type
            // separated by another type become separate sections.
            foreach (Shape shape in flattenedShapes) {
                if (shape.type == finalShapes.Last().type) {
                    // The previous section's end is the end point of its last stroke, or its start
                    // point if it has no strokes. If the next shape starts elsewhere, a bridging
                    // Line is added first. For example, an end at (5,0) and a next start at (5,2)
                    // add a Line to (5,2).
                    if (!shape.startPoint.Equals(finalShapes.Last().strokes.Count > 0 ? finalShapes.Last().strokes.Last().EndPoint : finalShapes.Last().startPoint)) {
                        finalShapes.Last().strokes.Add(new Line(shape.startPoint));
                    }

                    finalShapes.Last().strokes.AddRange(shape.strokes);
                }
                else {
                    finalShapes.Add(shape);
                }
            }

            return finalShapes;
        }

        public static int ItemGetProfile(int libraryPtr, string guid) {
            var item = GetItemWithGuid(GetLibrary(libraryPtr), guid);
            IList<Shape> profile = GetProfile(item);
            var handle = Alloc(profile);
            return handle;
        }

        public static int ProfileGetSectionCount(int profilePtr) {
            var profile = ResolveInt32<IList<Shape>>(profilePtr);
            int sectionCount = profile.Count;
            return sectionCount;
        }

        /// <summary>
        /// The position goes straight to the list indexer, so an index outside 0..count-1 throws
        /// there.
        /// </summary>
        public static int ProfileGetSectionAt(int profilePtr, int position) {
            var profile = ResolveInt32<IList<Shape>>(profilePtr);
            Shape section = profile[position];
            var handle = Alloc(section);
            return handle;
        }

        public static Shape GetSection(int section) {
            var sectionAsShape = ResolveInt32<Shape>(section);
            return sectionAsShape;
        }

        /// <summary>
        /// Lines are allocated as they are. Any other stroke is handled as an Arc, and its center
        /// and direction depend on where it starts. That start is the end of the previous stroke,
        /// or the section's start point for position 0.
        /// </summary>
        public static int SectionGetSegmentAt(int section, int position) {
            Shape shape = ResolveInt32<Shape>(section);
            IStroke stroke = shape.strokes[position];
            if (stroke is Line) {
                return Alloc(stroke);
            }

            Point startPoint = shape.startPoint;
            if (position > 0) {
                startPoint = shape.strokes[position - 1].EndPoint;
            }

            var arc = stroke as Arc;
            Point center = arc.GetCenter(startPoint);
            bool ccw = arc.IsCounterClockwise(startPoint);
            var apiArc = new APIArc(center, arc.EndPoint, ccw);
            var handle = Alloc(apiArc);
            return handle;
        }

        /// <summary>
        /// The registry is read directly. An unknown handle raises BadPointer, while a known handle
        /// of another kind simply yields false.
        /// </summary>
        public static bool SegmentIsArc(int segment) {
            if (!Objects.ContainsKey(segment)) {
                throw new ErrorCodeException(APIErrorCode.BadPointer, $"Pointer: {segment} is invalid.");
            }

            return Objects[segment] is APIArc;
        }

        public static bool SegmentIsLine(int segment) {
            if (!Objects.ContainsKey(segment)) {
                throw new ErrorCodeException(APIErrorCode.BadPointer, $"Pointer: {segment} is invalid.");
            }

            return Objects[segment] is Line;
        }

        public static Line GetSegmentAsLine(int segment) {
            var line = ResolveInt32<Line>(segment);
            return line;
        }

        public static APIArc GetSegmentAsArc(int segment) {
            var arc = ResolveInt32<APIArc>(segment);
            return arc;
        }

        public static Parameter GetParameter(int libraryPtr, string parameterStr, string guid) {
            LibraryItem item = GetItemWithGuid(GetLibrary(libraryPtr), guid);
            return GetParameter(parameterStr, item);
        }

        public static double GetParameterValueDouble(int libraryPtr, string parameterStr, string guid) {
            Parameter parameter = GetParameter(libraryPtr, parameterStr, guid);
            // Only a boxed double is accepted; an int value is not widened and fails with
            // BadParameterType.
            if (!(parameter.ObjectValue is double)) {
                throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {parameter.SerializeName} is bad.");
            }

            return (double) parameter.ObjectValue;
        }

        public static int GetParameterValueInt(int libraryPtr, string parameterStr, string guid) {
            Parameter parameter = GetParameter(libraryPtr, parameterStr, guid);
            // Enum parameters are allowed through because an enum boxed on an int base can be
            // unboxed to int. CutterPointIndex is first mapped to the external numbering.
            if (!(parameter.ObjectValue is int) && !IsEnumParameter(parameter)) {
                throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {parameter.SerializeName} is bad.");
            }

            if (parameter is CutterPointIndex) {
                return Convert.ToInt32(MapInternalCutterPointIndexToExternal((Enums.ECutterPointIndex) parameter.ObjectValue));
            }

            return (int) parameter.ObjectValue;
        }

        /// <summary>
        /// The length is taken from the same string conversion that GetParameterValueString
        /// returns, enum names included.
        /// </summary>
        public static int GetParameterValueStringLength(int libraryPtr, string parameterStr, string guid) {
            string valueAsString = GetParameterValueString(libraryPtr, parameterStr, guid);
            return valueAsString.Length;
        }

        public static string GetParameterValueString(int libraryPtr, string parameterStr, string guid) {
            Parameter parameter = GetParameter(libraryPtr, parameterStr, guid);
            // String and enum parameters go through GetAsString. Any other parameter must already
            // hold a raw string.
            if (IsStringParameter(parameter) || IsEnumParameter(parameter)) {
                return GetAsString(parameter);
            }

            if (!(parameter.ObjectValue is string)) {
                throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {parameter.SerializeName} is bad.");
            }

            return (string) parameter.ObjectValue;
        }

        /// <summary>
        /// Keeps the corner type consistent with a dimension that was just set. A radius selects
        /// Round and a chamfer distance selects Chamfer, each for the bottom or top corner. Other
        /// parameters leave the corner types unchanged.
        /// </summary>
        private static void HandleSlotMillDoubleSet(SlotMill slotMill, Parameter parameter) {
            if (parameter is CornerRadius) {
                slotMill.Parameters.Set<CornerType>(Enums.ECornerType.Round);
                return;
            }

            if (parameter is ChamferDistance) {
                slotMill.Parameters.Set<CornerType>(Enums.ECornerType.Chamfer);
                return;
            }

            if (parameter is TopCornerRadius) {
                slotMill.Parameters.Set<TopCornerType>(Enums.ECornerType.Round);
                return;
            }

            if (parameter is TopChamferDistance) {
                slotMill.Parameters.Set<TopCornerType>(Enums.ECornerType.Chamfer);
            }

        }

        /// <summary>
        /// A corner radius makes the end mill a Bull type and a chamfer distance makes it Chamfer.
        /// Other parameters change nothing.
        /// </summary>
        private static void HandleEndMillDoubleSet(EndMill endMill, Parameter parameter) {
            if (parameter is CornerRadius) {
                endMill.Parameters.Set<EndMillCornerType>(Enums.EEndMillCornerType.Bull);
                return;
            }

            if (parameter is ChamferDistance) {
                endMill.Parameters.Set<EndMillCornerType>(Enums.EEndMillCornerType.Chamfer);
            }
        }

        /// <summary>
        /// After either bell value changes, both are reread. If both lie within 1e-5 of zero the
        /// drill is Plain, otherwise Bell. For example, diameter 0 and angle 60 gives Bell.
        /// </summary>
        private static void HandleCenterDrillDoubleSet(CenterDrill centerDrill, Parameter parameter) {
            if (parameter is BellDiameter || parameter is BellTaperAngle) {
                double diameter = centerDrill.Parameters.Get<BellDiameter>(0d);
                double angle = centerDrill.Parameters.Get<BellTaperAngle>(0d);
                const double epsilon = 1.0e-5;

                if (diameter < epsilon && diameter > -epsilon && angle < epsilon && angle > -epsilon) {
                    centerDrill.Parameters.Set<CenterDrillType>(Enums.ECenterDrillType.Plain);
                    return;
                }

                centerDrill.Parameters.Set<CenterDrillType>(Enums.ECenterDrillType.Bell);
            }
        }

        /// <summary>
        /// Branches are tried in order, and the first match sets the value and returns.
        /// CutterPointIndex is tested before the generic enum branch.
        /// </summary>
        public static void SetResolvedParameterValueString(Parameter parameter, string value, LibraryItem item, Library library) {
            if (parameter is HolderSegments) {
                const string fpRegex = @"([\d\.eE\-]+)";
                // Matches every "seg(a, b, c)" group, ignoring case, and ignores text between
                // matches. Numbers are parsed with the invariant culture. For example, "seg(1.5,
                // 20, -3) SEG(2,10,0)" yields two holder segments.
                var regex = new Regex(@"seg\(\s*" + fpRegex + @"\s*,\s*" + fpRegex + @"\s*,\s*" + fpRegex + @"\s*\)", RegexOptions.IgnoreCase);
                MatchCollection collection = regex.Matches(value);
                List<HolderSegment> shapes = collection.OfType<Match>().Select(regexMatch => HolderSegment.CreateHolderSegment(float.Parse(regexMatch.Groups[1].Value, CultureInfo.InvariantCulture), float.Parse(regexMatch.Groups[2].Value, CultureInfo.InvariantCulture), float.Parse(regexMatch.Groups[3].Value, CultureInfo.InvariantCulture))).ToList();
                parameter.ObjectValue = shapes;
                return;
            }

            if (parameter is CuttingSegments) {
                var shapes = new List<IStroke>();
                // Only cutting segments pass true to ParseSegments; shoulder and shaft segments
                // pass false.
                List<IStroke> segments = ParseSegments(value, shapes, true);
                parameter.ObjectValue = segments;
                return;
            }

            if (parameter is ShoulderSegments) {
                var shapes = new List<IStroke>();
                List<IStroke> segments = ParseSegments(value, shapes, false);
                parameter.ObjectValue = segments;
                return;
            }

            if (parameter is ShaftSegments) {
                var shapes = new List<IStroke>();
                List<IStroke> segments = ParseSegments(value, shapes, false);
                parameter.ObjectValue = segments;
                return;
            }

            if (parameter is CutterPointIndex) {
                // Parsing ignores case. The item is read as an Assembly, so this branch needs an
                // assembly item.
                var cutterPointIndex = (Enums.ECutterPointIndex) Enum.Parse(typeof(Enums.ECutterPointIndex), value.ToString(), true);
                // Milling and lathe drilling assemblies use the milling center and down indices,
                // and other assemblies use the turning ones. A parsed value of the wrong family is
                // swapped. For example, TurningCenter on a milling assembly becomes MillingCenter.
                bool usesMillingIndices = (item as Assembly).IsMilling || (item as Assembly).IsLatheDrilling;
                if (cutterPointIndex == Enums.ECutterPointIndex.TurningCenter && usesMillingIndices) {
                    cutterPointIndex = Enums.ECutterPointIndex.MillingCenter;
                }

                if (cutterPointIndex == Enums.ECutterPointIndex.TurningDown && usesMillingIndices) {
                    cutterPointIndex = Enums.ECutterPointIndex.MillingDown;
                }

                if (cutterPointIndex == Enums.ECutterPointIndex.MillingCenter && !usesMillingIndices) {
                    cutterPointIndex = Enums.ECutterPointIndex.TurningCenter;
                }

                if (cutterPointIndex == Enums.ECutterPointIndex.MillingDown && !usesMillingIndices) {
                    cutterPointIndex = Enums.ECutterPointIndex.TurningDown;
                }

                parameter.ObjectValue = cutterPointIndex;
                return;
            }

            if (IsEnumParameter(parameter)) {
                // The new value is parsed into a fresh instance of the parameter's current enum
                // type, so the stored type is preserved.
                Type type = parameter.ObjectValue.GetType();

                bool rotateAndMirrorCutterPointIndex = true;
                bool isOrientation = parameter is Orientation;
                // Setting Orientation to its current value name turns off the mirror step, so
                // assembly indices are only rotated back and forth.
                if (parameter is Orientation && item.Parameters.GetByType(parameter.GetType()).ValueName.Equals(value)) {
                    rotateAndMirrorCutterPointIndex = false;
                }

                object instance = Activator.CreateInstance(type);
                ParseEnum(ref instance, type, value);
                parameter.ObjectValue = instance;

                if (isOrientation) {
                    // Each non-milling assembly's index is rotated back by (360 - orientation) %
                    // 360, mirrored if the orientation changed, then rotated forward by the
                    // orientation. For example, orientation 90 means rotate by 270, mirror, then
                    // rotate by 90. Orientation 0 gives rotations of 0 both times.
                    foreach (Assembly assembly in library.OfType<Assembly>().Where(candidate => !candidate.IsMilling)) {
                        int originalOrientation = assembly.Parameters.Get<AssemblyOrientation>(0);
                        dynamic cutterPointIndexValue = assembly.Parameters.Get<CutterPointIndex>(Enums.EUnitSystem.Metric);
                        dynamic rotatedBackIndex = CutterPointIndexHelper.RotateCutterPointIndex(cutterPointIndexValue, (360 - originalOrientation) % 360);
                        dynamic mirroredIndex = rotateAndMirrorCutterPointIndex ? CutterPointIndexHelper.MirrorCutterPointIndex(rotatedBackIndex) : rotatedBackIndex;
                        dynamic newIndex = CutterPointIndexHelper.RotateCutterPointIndex(mirroredIndex, (360 + originalOrientation) % 360);
                        // An assembly named "Grooving Assembly" keeps its existing index when the
                        // orientation changed. Otherwise it takes the index that was rotated back
                        // and forth.
                        if (assembly.Name.Equals("Grooving Assembly")) {
                            newIndex = rotateAndMirrorCutterPointIndex ? cutterPointIndexValue : newIndex;
                        }

                        assembly.Parameters.Set<CutterPointIndex>(newIndex);
                    }
                }

                return;
            }

            if (parameter is ItemGuid) {
                // Guid.Parse throws FormatException for text that is not a GUID.
                parameter.ObjectValue = Guid.Parse(value);
                return;
            }

            // Any other parameter only accepts the raw string if it already holds a string value.
            if (!(parameter.ObjectValue is string)) {
                throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {parameter.SerializeName} is set with incorrect type.");
            }

            parameter.ObjectValue = value;
        }
    }
}
