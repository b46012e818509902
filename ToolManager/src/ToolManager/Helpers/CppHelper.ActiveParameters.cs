/*
 * Exposes string-keyed queries over library items to a caller that passes a library handle and an
 * item GUID: which parameters are active for an item, which enum names a parameter may take, and
 * whether a generic tool has changed since it was marked in use. Each query re-resolves the
 * library and item, so count and index-at calls are independent and stay consistent only while the
 * item is unchanged. Parameter values are classified by the runtime type of ObjectValue (enum,
 * string-like, segment list or stroke list), and that classification drives both text conversion
 * and the enum queries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;

namespace ToolManager.Helpers
{
    public static partial class CppHelper
    {
        /// <summary>
        /// Enum parameters are tested first. Every other supported value type is turned into
        /// space-separated text, and any other value type raises BadParameterType.
        /// </summary>
        private static string GetAsString(Parameter parameter)
        {
            // Enum parameters.
            if (IsEnumParameter(parameter))
            {
                return parameter.ObjectValue.ToString();
            }

            // String parameters.
            if (parameter.ObjectValue is Guid || parameter.ObjectValue is string)
            {
                return parameter.ObjectValue.ToString();
            }

            // Custom parameters branching
            if (parameter.ObjectValue is List<HolderSegment>)
            {
                var list = (parameter as HolderSegments)?.Value;
                // Invariant culture keeps the decimal point a dot in any locale, e.g. upper 10,
                // lower 8, length 25.5 gives "SEG(10, 8, 25.5)". When the parameter is not a
                // HolderSegments, the list is null and the result is an empty string.
                var strings =
                    list?.Select(v => $"SEG({v.UpperDiameter.ToString(CultureInfo.InvariantCulture)}, {v.LowerDiameter.ToString(CultureInfo.InvariantCulture)}, {v.Length.ToString(CultureInfo.InvariantCulture)})");
                return string.Join(" ", strings ?? new string[] { });
            }

            // Only Arc and Line strokes are written out; other stroke kinds are silently skipped.
            // A stroke-list parameter that is not cutting, shoulder or shaft segments yields an
            // empty string.
            if (parameter.ObjectValue is List<IStroke>)
            {
                var list = new List<string>();
                if (parameter is CuttingSegments cuttingSegments)
                {
                    foreach (var segment in cuttingSegments.Value)
                    {
                        if (segment is Arc arc)
                            list.Add(arc.ToString());
                        else if (segment is Line line)
                            list.Add(line.ToString());
                    }
                }
                else if (parameter is ShoulderSegments shoulderSegments)
                {
                    foreach (var segment in shoulderSegments.Value)
                    {
                        if (segment is Arc arc)
                            list.Add(arc.ToString());
                        else if (segment is Line line)
                            list.Add(line.ToString());
                    }
                }
                else if (parameter is ShaftSegments shaftSegments)
                {
                    foreach (var segment in shaftSegments.Value)
                    {
                        if (segment is Arc arc)
                            list.Add(arc.ToString());
                        else if (segment is Line line)
                            list.Add(line.ToString());
                    }
                }
                return string.Join(" ", list);
            }

            // Unknown type.
            throw new ErrorCodeException(APIErrorCode.BadParameterType,
                $"Parameter: {parameter.SerializeName} has unexpected value type.");
        }

        /// <summary>
        /// Matches names case-insensitively, e.g. "chamfer" matches Chamfer. Any parse failure,
        /// including an unknown name, is reported as BadEnumValue, and enumValue is not assigned in
        /// that case.
        /// </summary>
        private static void ParseEnum(ref object? enumValue, Type type, string value)
        {
            try
            {
                enumValue = Enum.Parse(type, value, true);
            }
            catch (Exception)
            {
                throw new ErrorCodeException(APIErrorCode.BadEnumValue,
                    $"Name: {value } is not defined for the enumeration.");
            }
        }

        /// <summary>
        /// Finds concrete Parameter subclasses whose freshly constructed default value has exactly
        /// this runtime type. Each candidate is instantiated with Activator, so each one needs a
        /// public parameterless constructor.
        /// </summary>
        private static IEnumerable<Type> EnumTypeToParameterType(Type type)
        {
            return typeof(Parameter).Assembly.GetTypes()
                .Where(t => typeof(Parameter).IsAssignableFrom(t))
                .Where(t => !t.IsAbstract)
                .Where(t => (Activator.CreateInstance(t) as Parameter)?.ObjectValue?.GetType() == type);
        }

        /// <summary>
        /// Expects ObjectValue to be non-null, because its runtime type is looked up in the
        /// ParameterEnums namespace.
        /// </summary>
        private static bool IsEnumParameter(Parameter parameter)
        {
            return GetEnumTypes().Contains(parameter.ObjectValue.GetType());
        }


        /// <summary>
        /// Returns every type in that namespace, not only enums, from the assembly that runs this
        /// code.
        /// </summary>
        private static IEnumerable<Type> GetEnumTypes()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetTypes()
                .Where(type => type.Namespace == "ToolManager.Model.Enums.ParameterEnums");
        }

        /// <summary>
        /// Milling down and milling center become their turning counterparts, and every other index
        /// passes through unchanged.
        /// </summary>
        private static ECutterPointIndex MapInternalCutterPointIndexToExternal(ECutterPointIndex cpi)
        {
            if (cpi == ECutterPointIndex.MillingDown) return ECutterPointIndex.TurningDown;
            if (cpi == ECutterPointIndex.MillingCenter) return ECutterPointIndex.TurningCenter;

            return cpi;
        }

        /// <summary>
        /// Checks wether parameter has uncasted string like value. Before accessing the value, it needs to be casted to exact parameter.
        /// </summary>
        private static bool IsStringParameter(Parameter parameter)
        {
            // Covers the same set of value types that GetAsString converts after its enum check.
            switch (parameter.ObjectValue)
            {
                case Guid _:
                case List<HolderSegment> _:
                case List<IStroke> _:
                case string _:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Marks the generic item with provided GUID as in use and starts tracking its changes.
        /// </summary>
        public static void SetGenericToolInUse(int libraryPtr, string guid)
        {
            // Throws through the lookup helpers when the library, GUID or assembly cast does not
            // resolve. TrackChanges runs before the item is recorded, so HasGenericToolChanged
            // measures changes from this point.
            var asmItem = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid));
            asmItem.TrackChanges();
            // Records the GUID stored in the item's own ItemGuid parameter rather than the input
            // string.
            InUseGenericTools.Add(asmItem.Parameters.Get<ItemGuid>(default(Guid)));
        }

        public static bool HasGenericToolChanged(int libraryPtr, string guid)
        {
            var asmItem = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid));
            return asmItem.HasChanged();
        }

        /// <summary>
        /// Starts from all parameters valid for the item's type name and removes those the item's
        /// current settings make irrelevant. The list is rebuilt on every call.
        /// </summary>
        private static List<Type> GetItemActiveParameters(int libraryPtr, string guid)
        {
            var library = GetLibrary(libraryPtr);
            var item = GetItemWithGuid(library, guid);

            var paramTypeHints = GetValidParameters(item.GetType().Name).ToList();

            switch (item)
            {
                // A chamfered corner drops the radius and a round corner drops the chamfer
                // distance, with the same rule applied to the top corner. Any other corner type
                // keeps both.
                case SlotMill slot:
                    // Remove radius param if chamfer is selected.
                    if (slot.Parameters.Get<CornerType>(EUnitSystem.Metric) == ECornerType.Chamfer)
                        paramTypeHints.Remove(typeof(CornerRadius));
                    else if (slot.Parameters.Get<CornerType>(EUnitSystem.Metric) == ECornerType.Round)
                        paramTypeHints.Remove(typeof(ChamferDistance));

                    if (slot.Parameters.Get<TopCornerType>(EUnitSystem.Metric) == ECornerType.Chamfer)
                        paramTypeHints.Remove(typeof(TopCornerRadius));
                    else if (slot.Parameters.Get<TopCornerType>(EUnitSystem.Metric) == ECornerType.Round)
                        paramTypeHints.Remove(typeof(TopChamferDistance));

                    // The selector parameters themselves are always removed for slot mills.
                    paramTypeHints.Remove(typeof(CornerType));
                    paramTypeHints.Remove(typeof(TopCornerType));
                    break;
                case CenterDrill drill:
                    // A plain center drill has no bell, so its bell diameter and taper angle are
                    // hidden.
                    if (drill.Parameters.Get<CenterDrillType>(EUnitSystem.Metric) == ECenterDrillType.Plain)
                    {
                        paramTypeHints.Remove(typeof(BellDiameter));
                        paramTypeHints.Remove(typeof(BellTaperAngle));
                    }

                    paramTypeHints.Remove(typeof(CenterDrillType));

                    break;
                case EndMill endMill:
                    // Corner radius only applies to bull nose.
                    if (endMill.Parameters.Get<EndMillCornerType>(EUnitSystem.Metric) != EEndMillCornerType.Bull)
                        paramTypeHints.Remove(typeof(CornerRadius));
                    else if (endMill.Parameters.Get<EndMillCornerType>(EUnitSystem.Metric) != EEndMillCornerType.Chamfer)
                        paramTypeHints.Remove(typeof(ChamferDistance));

                    paramTypeHints.Remove(typeof(CornerType));
                    break;
            }

            return paramTypeHints;
        }

        /// <summary>
        /// Count and At each rebuild the list, so an index taken from the count must be used
        /// against the same unchanged item.
        /// </summary>
        public static int GetItemActiveParametersCount(int libraryPtr, string guid)
        {
            return GetItemActiveParameters(libraryPtr, guid).Count();
        }

        public static string GetItemActiveParametersAt(int libraryPtr, string guid, int index)
        {
            // Returns the parameter type's class name. An index outside the list makes ElementAt
            // throw.
            return GetItemActiveParameters(libraryPtr, guid).ElementAt(index).Name;
        }

        private static List<string> GetItemActiveParameterEnumValues(int libraryPtr, string guid, string parameterStr)
        {
            var library = GetLibrary(libraryPtr);
            var item = GetItemWithGuid(library, guid);
            // The parameter is resolved by name alone, and only its value type matters here.
            var param = GetParameter(parameterStr, null);
            if (!IsEnumParameter(param))
                throw new ErrorCodeException(APIErrorCode.BadParameterType,
                    $"Parameter: {parameterStr} has unexpected value type.");

            // The default is every name of the parameter's enum type.
            var names = Enum.GetNames(param.ObjectValue.GetType()).ToList();

            // We are trying to copy internal target behavior.
            if (param is CutterPointIndex)
            {
                // Cutter point index is narrowed to the milling list for milling or lathe-drilling
                // assemblies and to the turning list for other assemblies. Non-assembly items keep
                // all names.
                if (item is Assembly asmItem)
                {
                    // use milling cutter point index
                    if (asmItem.IsMilling || asmItem.IsLatheDrilling)
                    {
                        names = MillingCutterPointIndices.Select(val => Enum.GetName(typeof(ECutterPointIndex), val)!).ToList();
                    }
                    // use turning cutter point index
                    else
                    {
                        names = TurningCutterPointIndices.Select(val => Enum.GetName(typeof(ECutterPointIndex), val)!).ToList();
                    }
                }
            }

            return names;
        }
        public static int GetItemParameterActiveEnumValueCount(int state, string guidStr, string paramStr)
        {
            return GetItemActiveParameterEnumValues(state, guidStr, paramStr).Count();
        }

        public static int GetItemParameterActiveEnumValueAtLength(int state, string guidStr, string paramStr, int position)
        {
            // Returns the character count of the name at that position, e.g. a name "Chamfer"
            // gives 7. A position outside the list throws.
            return GetItemActiveParameterEnumValues(state, guidStr, paramStr)[position].Length;
        }
    }
}
