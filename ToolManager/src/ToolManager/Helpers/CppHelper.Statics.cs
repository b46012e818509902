/*
 * Keeps the host API's shared static state and lookup tables, and turns the API's segment text
 * back into shapes. The type lists and AllParameters are filled when the class is first
 * initialised. The keyword and resource tables are built only on first read through their Lazy
 * fields. ParseSegments, with ParsePoint, reads each Line or Arc phrase into an IStroke appended
 * to the caller's list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Threading;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using Point = ToolManager.Model.Geometry.Point;

namespace ToolManager.Helpers
{
    /// <summary>
    /// The host API's state: the handles given out (Objects, and each object's handle in
    /// ObjectsReversed), the generic tools marked in use, the dialog's GUI thread, and the tables of
    /// supported types, parameters and keywords (built on first use).
    /// </summary>
    public static partial class CppHelper
    {
        /// <summary>
        /// Objects and ObjectsReversed are the two directions of one mapping and have to change
        /// together. ObjectsReversed keys by the object's own Equals, so two value-equal records
        /// share one entry.
        /// </summary>
        private static readonly Dictionary<int, object> Objects = new Dictionary<int, object>();
        private static readonly Dictionary<object, int> ObjectsReversed = new Dictionary<object, int>();
        private static int nextObjectId;

        private static readonly HashSet<Guid> InUseGenericTools = new HashSet<Guid>();

        private static Thread dialogThread;
        private static Dispatcher dialogDispatcher;

        /// <summary>
        /// The cast picks the non-generic Alloc(object). Called as Alloc(obj), this generic
        /// overload would be the better match and would call itself without end.
        /// </summary>
        private static int Alloc<T>(T obj) => Alloc((object)obj);

        /// <summary>The supported item types by class name (sorted), and the assembly types by name.</summary>
        public static readonly string[] SupportedTypes = DataTypeHandler.GetSupportedTypes();
        /// <summary>
        /// Static initialisers in this file run top to bottom, so SupportedLatheAssemblyTypes below
        /// can read this array.
        /// </summary>
        public static readonly string[] SupportedAssemblyTypes =
            Enum.GetNames(typeof(EAssemblyType)).Where(n => n != nameof(EAssemblyType.None)).ToArray();
        public static readonly string[] SupportedLatheAssemblyTypes =
            SupportedAssemblyTypes.Where(n => n != nameof(EAssemblyType.Milling)).ToArray();
        public static readonly string[] SupportedMillingCutterTypes = DataTypeHandler.GetSupportedMillingCutterTypes();
        public static readonly string[] SupportedCutters = DataTypeHandler.GetSupportedCutterTypes();
        public static readonly string[] SupportedHolders = DataTypeHandler.GetSupportedHolderTypes();
        public static readonly string[] SupportedMillingHolders = DataTypeHandler.GetSupportedMillingHolderTypes();
        public static readonly string[] SupportedTurningHolders = DataTypeHandler.GetSupportedTurningHolderTypes();
        public static readonly string[] SupportedBoringHolders = DataTypeHandler.GetSupportedBoringHolderTypes();
        public static readonly string[] SupportedThreadingHolders = DataTypeHandler.GetSupportedThreadingHolderTypes();
        public static readonly string[] SupportedPartingHolders = DataTypeHandler.GetSupportedPartingHolderTypes();
        public static readonly string[] SupportedGroovingHolders = DataTypeHandler.GetSupportedGroovingHolderTypes();
        public static readonly string[] SupportedLatheDrillingHolders = DataTypeHandler.GetSupportedLatheDrillingHolderTypes();

        /// <summary>Every concrete parameter type.</summary>
        public static readonly Type[] AllParameters = typeof(Parameter).Assembly.GetTypes()
            .Where(t => typeof(Parameter).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition && t.GetConstructor(Type.EmptyTypes) != null)
            .ToArray();

        /// <summary>The cutter point indices an assembly of each kind offers.</summary>
        private static readonly ECutterPointIndex[] MillingCutterPointIndices =
            { ECutterPointIndex.MillingDown, ECutterPointIndex.MillingCenter };
        /// <summary>
        /// Every ECutterPointIndex except MillingDown and MillingCenter. MillingCutterPointIndices
        /// must stay declared above, or Except would get a still-null array and throw.
        /// </summary>
        private static readonly ECutterPointIndex[] TurningCutterPointIndices =
            Enum.GetValues(typeof(ECutterPointIndex)).Cast<ECutterPointIndex>().Except(MillingCutterPointIndices).ToArray();

        /// <summary>
        /// Each table is built by its Compute method on the first read of the matching property
        /// below and then reused. The default Lazy mode lets only one thread run the build.
        /// </summary>
        private static readonly Lazy<ForgivingDictionary<string, IEnumerable<Type>>> allValidParameters = new(ComputeValidParameterCache);
        private static readonly Lazy<ForgivingDictionary<string, string>> allDisplayableResources = new(ComputeDisplayableResources);
        private static readonly Lazy<ForgivingDictionary<string, string>> itemKeywords = new(ComputeItemKeywords);
        private static readonly Lazy<ForgivingDictionary<string, string>> itemShapeCodes = new(ComputeItemShapeCodes);
        private static readonly Lazy<ForgivingDictionary<string, string>> parameterKeywords = new(ComputeParameterKeywords);
        private static readonly Lazy<ForgivingDictionary<string, IEnumerable<string>>> enumValueKeywords = new(ComputeEnumValueKeywords);

        public static ForgivingDictionary<string, IEnumerable<Type>> AllValidParameters => allValidParameters.Value;
        public static ForgivingDictionary<string, string> AllDisplayableResources => allDisplayableResources.Value;
        public static ForgivingDictionary<string, string> ItemKeywords => itemKeywords.Value;
        public static ForgivingDictionary<string, string> ItemShapeCodes => itemShapeCodes.Value;
        public static ForgivingDictionary<string, string> ParameterKeywords => parameterKeywords.Value;
        public static ForgivingDictionary<string, IEnumerable<string>> EnumValueKeywords => enumValueKeywords.Value;

        /// <summary>
        /// A stroke starts at the word Line or Arc. Its point text runs up to the next such word,
        /// because an L or A is only taken when not followed by ine or rc.
        /// </summary>
        private static readonly Regex StrokeRegex = new Regex(
            @"(?<kind>Line|Arc)(?<points>(?:[^LA]|A(?!rc)|L(?!ine))*)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Z is optional. The number class accepts signs, digits, dots and exponents, so text such
        /// as 1.2.3 matches here yet makes double.Parse throw a FormatException.
        /// </summary>
        private static readonly Regex PointRegex = new Regex(
            @"X\s*=\s*(?<x>[-+\d.eE]+)\s*,\s*Y\s*=\s*(?<y>[-+\d.eE]+)(?:\s*,\s*Z\s*=\s*(?<z>[-+\d.eE]+))?");

        /// <summary>
        /// Reads segments as the API writes them ("Line to Point { X = .., Y = .., Z = .. }",
        /// "Arc through Point {..} to Point {..}") into the list and returns it. Arcs of cutting
        /// segments may be cutting arcs. Text that is neither is skipped.
        /// </summary>
        private static List<IStroke> ParseSegments(string value, List<IStroke> shapes, bool isCuttingSegment)
        {
            // Null text is read as empty, so the list comes back unchanged.
            foreach (Match stroke in StrokeRegex.Matches(value ?? ""))
            {
                // Points are taken in text order: for "Arc through Point { X = 1, Y = 2 } to Point
                // { X = 3, Y = 0 }", points[0] is (1,2) and points[1] is (3,0).
                var points = PointRegex.Matches(stroke.Groups["points"].Value).OfType<Match>().Select(ParsePoint).ToList();
                // A Line keeps only its first point, and an Arc passes its end point before its
                // through point. A stroke with too few points adds nothing.
                if (stroke.Groups["kind"].Value.Equals("Line", StringComparison.OrdinalIgnoreCase) && points.Count >= 1)
                    shapes.Add(new Line(points[0]));
                else if (points.Count >= 2)
                    shapes.Add(new Arc(points[1], points[0], canBeCuttingArc: isCuttingSegment));
            }
            return shapes;
        }

        /// <summary>
        /// Parsed with the invariant culture, so a dot is the decimal separator whatever the user's
        /// locale. A missing Z becomes 0.
        /// </summary>
        private static Point ParsePoint(Match m) => new Point(
            double.Parse(m.Groups["x"].Value, CultureInfo.InvariantCulture),
            double.Parse(m.Groups["y"].Value, CultureInfo.InvariantCulture),
            m.Groups["z"].Success ? double.Parse(m.Groups["z"].Value, CultureInfo.InvariantCulture) : 0);
    }
}
