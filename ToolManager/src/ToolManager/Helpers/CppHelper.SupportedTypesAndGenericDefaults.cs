/*
 * Exposes the catalog of supported items, cutters, holders and assembly types to callers that work
 * by strings and indexes, along with keyword, shape-code and display-name lookups, default
 * geometry of generic assemblies, and creation of default assemblies in a library. The Compute*
 * methods build ForgivingDictionary tables from DataTypeHandler.SupportedAssemblyTypes,
 * AllParameters and the enum types, and the public getters read them through members such as
 * AllValidParameters, AllDisplayableResources, ItemKeywords and EnumValueKeywords. Most list
 * queries come in count-and-index pairs, and bad keys raise ErrorCodeException with an
 * APIErrorCode. Geometry getters build a fresh Assembly for the requested EAssemblyType on every
 * call and reorder the point's axes before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using Assembly = ToolManager.Model.LibraryItems.Assembly;
using Library = ToolManager.Model.Library;

namespace ToolManager.Helpers {
    public static partial class CppHelper {
        /// <summary>
        /// Indexes into SupportedTypes followed by SupportedAssemblyTypes, so if SupportedTypes
        /// held 3 entries, index 3 would return the first assembly type. The combined list is
        /// rebuilt on every call, and an index past the end throws IndexOutOfRangeException.
        /// </summary>
        public static string GetSupportedItemAt(int index) {
            List<string> list = new List<string>(CppHelper.SupportedTypes);
            list.AddRange(CppHelper.SupportedAssemblyTypes);
            return list.ToArray()[index];
        }

        public static int GetNumberOfSupportedMillingCutterItems() {
            return CppHelper.SupportedMillingCutterTypes.Length;
        }

        public static string GetSupportedMillingCutterItemAt(int index) {
            return CppHelper.SupportedMillingCutterTypes[index];
        }

        /// <summary>
        /// Maps each supported item's runtime type name to its valid parameter types, leaving out
        /// any type assignable to IMetaParameter. The Where is deferred, so the filter runs again
        /// against that item's ValidParameters.Keys on every enumeration.
        /// </summary>
        private static ForgivingDictionary<string, IEnumerable<Type>> ComputeValidParameterCache() {
            ForgivingDictionary<string, IEnumerable<Type>> forgivingDictionary = new ForgivingDictionary<string, IEnumerable<Type>>();
            foreach (LibraryItem supportedItem in DataTypeHandler.SupportedAssemblyTypes) {
                Type type = supportedItem.GetType();
                IEnumerable<Type>
                    validParameters = supportedItem.ValidParameters.Keys.Where(t => !typeof(IMetaParameter).IsAssignableFrom(t));
                forgivingDictionary.Add(type.Name, validParameters);
            }
            ICollection<Type>
                assemblyValidParameters = CppHelper.GetAsAssembly(LibraryItem.GenerateFromType(DataTypeHandler.GetLibraryItemType("Assembly"))).ValidParameters.Keys;
            foreach (string supportedAssemblyType in CppHelper.SupportedAssemblyTypes)
                forgivingDictionary.Add(supportedAssemblyType, assemblyValidParameters);
            return forgivingDictionary;
        }

        /// <summary>
        /// Any type string absent from the cache becomes a BadItemType error instead of a
        /// KeyNotFoundException.
        /// </summary>
        private static IEnumerable<Type> GetValidParameters(string typeStr) {
            if (!CppHelper.AllValidParameters.ContainsKey(typeStr))
                throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType, "Item type: " + typeStr + "is bad.");
            return CppHelper.AllValidParameters[typeStr];
        }

        /// <summary>
        /// GetItemValidParameterCount and GetItemValidParameterAt form a count-and-index pair over
        /// the same sequence, so callers can loop from 0 to Count minus 1.
        /// </summary>
        public static int GetItemValidParameterCount(string typeStr) {
            return CppHelper.GetValidParameters(typeStr).Count();
        }

        public static string GetItemValidParameterAt(string typeStr, int index) {
            // ElementAt walks the deferred sequence each call and returns only the Type.Name, and
            // an index outside the count throws ArgumentOutOfRangeException.
            return CppHelper.GetValidParameters(typeStr).ElementAt(index).Name;
        }

        /// <summary>
        /// Fills one table with three kinds of keys: item type names map to the item's Name,
        /// parameter type names map to the parameter's Name, and enum member names map to a
        /// parameter's ValueName.
        /// </summary>
        private static ForgivingDictionary<string, string> ComputeDisplayableResources() {
            ForgivingDictionary<string, string> forgivingDictionary = new ForgivingDictionary<string, string>();
            foreach (LibraryItem supportedItem in DataTypeHandler.SupportedAssemblyTypes)
                forgivingDictionary.Add(supportedItem.GetType().Name, supportedItem.Name);
            // Each parameter is fetched by its type name through GetParameter with a null second
            // argument, and the entry is keyed by that type name.
            foreach (string s in CppHelper.AllParameters.Select(p => p.Name)) {
                Parameter parameter = CppHelper.GetParameter(s, null);
                forgivingDictionary.Add(s, parameter.Name);
            }
            // Enum member names go in through the indexer instead of Add, so when two enums or two
            // parameter types share a member name, the entry handled last wins.
            foreach (Type enumType in CppHelper.GetEnumTypes()) {
                foreach (Type type in CppHelper.EnumTypeToParameterType(enumType)) {
                    // One parameter instance is reused for every member of the enum, and its
                    // ObjectValue is reassigned before each ValueName is read.
                    Parameter instance = Activator.CreateInstance(type) as Parameter;
                    foreach (string name in Enum.GetNames(enumType)) {
                        // Starts from the enum's default boxed value and lets ParseEnum replace it
                        // through the ref argument with the value named by name.
                        object obj = Activator.CreateInstance(enumType);
                        CppHelper.ParseEnum(ref obj, enumType, name);
                        instance.ObjectValue = obj;
                        forgivingDictionary[name] = instance.ValueName;
                    }
                }
            }
            return forgivingDictionary;
        }

        public static string GetDisplayableResource(string typeStr) {
            // Unknown strings raise BadType, unlike most other lookups here, which use
            // BadItemType.
            if (!CppHelper.AllDisplayableResources.ContainsKey(typeStr))
                throw new CppHelper.ErrorCodeException(APIErrorCode.BadType, "String: " + typeStr + " is not a valid displayable resource.");
            return CppHelper.AllDisplayableResources[typeStr];
        }

        /// <summary>
        /// The count and At pairs below index straight into their backing arrays, so an index
        /// outside 0 to Length minus 1 throws IndexOutOfRangeException.
        /// </summary>
        public static int GetNumberOfSupportedAssemblyTypes() {
            return CppHelper.SupportedAssemblyTypes.Length;
        }

        public static string GetSupportedAssemblyTypeAt(int index) {
            return CppHelper.SupportedAssemblyTypes[index];
        }

        public static int GetNumberOfSupportedLatheAssemblyTypes() {
            return CppHelper.SupportedLatheAssemblyTypes.Length;
        }

        public static string GetSupportedLatheAssemblyTypeAt(int index) {
            return CppHelper.SupportedLatheAssemblyTypes[index];
        }

        public static int GetNumberOfSupportedCutters() {
            return CppHelper.SupportedCutters.Length;
        }

        public static string GetSupportedCutterAt(int index) {
            return CppHelper.SupportedCutters[index];
        }

        public static int GetNumberOfSupportedHolders() {
            return CppHelper.SupportedHolders.Length;
        }

        public static string GetSupportedHolderAt(int index) {
            return CppHelper.SupportedHolders[index];
        }

        /// <summary>
        /// Resolves the type string, instantiates it and rejects both a null result and a
        /// non-Holder with BadItemType before counting the types Connection reports as compatible.
        /// </summary>
        public static int GetNumberOfCompatibleCutters(string typeStr) {
            Type libraryItemType = DataTypeHandler.GetLibraryItemType(typeStr);
            LibraryItem libraryItem =
                LibraryItem.GenerateFromType(libraryItemType);
            CppHelper.NullCheck(libraryItem,
                new CppHelper.ErrorCodeException(APIErrorCode.BadItemType, "Provided item type " + libraryItemType + " is bad."));
            if (!(libraryItem is Holder))
                throw new CppHelper.ErrorCodeException(
                    APIErrorCode.BadItemType,
                    "Provided item type " + libraryItemType + " is not a holder.");
            return Connection.GetCompatibleTypes(libraryItem).Count();
        }

        /// <summary>
        /// Repeats the validation of GetNumberOfCompatibleCutters, then returns the Name of the key
        /// Type of the pair at index, so both methods must see GetCompatibleTypes in the same
        /// order.
        /// </summary>
        public static string GetCompatibleCutterAt(string typeStr, int index) {
            Type libraryItemType = DataTypeHandler.GetLibraryItemType(typeStr);
            LibraryItem libraryItem =
                LibraryItem.GenerateFromType(libraryItemType);
            CppHelper.NullCheck(libraryItem,
                new CppHelper.ErrorCodeException(APIErrorCode.BadItemType, "Provided item type " + libraryItemType + " is bad."));
            if (!(libraryItem is Holder))
                throw new CppHelper.ErrorCodeException(
                    APIErrorCode.BadItemType,
                    "Provided item type " + libraryItemType + " is not a holder.");
            return Connection.GetCompatibleTypes(libraryItem).ElementAt(index).Key.Name;
        }

        public static int GetNumberOfCompatibleHolders(string typeStr) {
            // Seeding obj with None means None is what gets switched on if ParseEnum does not
            // replace it, and None, like any value without a case, reaches the BadItemType throw.
            object obj = EAssemblyType.None;
            CppHelper.ParseEnum(ref obj, typeof(EAssemblyType), typeStr);
            if (obj is EAssemblyType)
                switch ((EAssemblyType)obj) {
                    case EAssemblyType.Milling:
                        return CppHelper.SupportedMillingHolders.Length;
                    case EAssemblyType.Turning:
                        return CppHelper.SupportedTurningHolders.Length;
                    case EAssemblyType.Boring:
                        return CppHelper.SupportedBoringHolders.Length;
                    case EAssemblyType.Threading:
                        return CppHelper.SupportedThreadingHolders.Length;
                    case EAssemblyType.Parting:
                        return CppHelper.SupportedPartingHolders.Length;
                    case EAssemblyType.Grooving:
                        return CppHelper.SupportedGroovingHolders.Length;
                    case EAssemblyType.LatheDrilling:
                        return CppHelper.SupportedLatheDrillingHolders.Length;
                }
            throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType,
                "Provided type " + typeStr + " is not a supported assembly type.");
        }

        /// <summary>
        /// Builds Assembly(type, 0) and returns the type name of its root component. No switch
        /// guards the string here, so an unparsed value is passed to the constructor as it stands.
        /// </summary>
        public static string GetDefaultHolderFromAssembly(string typeStr) {
            object obj = EAssemblyType.None;
            CppHelper.ParseEnum(ref obj, typeof(EAssemblyType), typeStr);
            return new Assembly((EAssemblyType)obj, 0).Root.Component.GetType().Name;
        }

        public static string GetDefaultCutterFromHolder(string typeStr) {
            // The pattern match checks the instance's type, so a type string that resolves to a
            // non-Holder reaches the error instead of a cast failure.
            if (LibraryItem.GenerateFromType(DataTypeHandler.GetLibraryItemType(typeStr)) is Holder holder)
                return holder.DefaultCutter.Name;
            throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType,
                "Provided type " + typeStr + " is not a supported holder type.");
        }

        /// <summary>
        /// Mirrors GetNumberOfCompatibleHolders with the same switch and the same arrays, so an
        /// index checked against that count stays in range here.
        /// </summary>
        public static string GetCompatibleHolderAt(string typeStr, int index) {
            object obj = EAssemblyType.None;
            CppHelper.ParseEnum(ref obj, typeof(EAssemblyType), typeStr);
            if (obj is EAssemblyType)
                switch ((EAssemblyType)obj) {
                    case EAssemblyType.Milling:
                        return CppHelper.SupportedMillingHolders[index];
                    case EAssemblyType.Turning:
                        return CppHelper.SupportedTurningHolders[index];
                    case EAssemblyType.Boring:
                        return CppHelper.SupportedBoringHolders[index];
                    case EAssemblyType.Threading:
                        return CppHelper.SupportedThreadingHolders[index];
                    case EAssemblyType.Parting:
                        return CppHelper.SupportedPartingHolders[index];
                    case EAssemblyType.Grooving:
                        return CppHelper.SupportedGroovingHolders[index];
                    case EAssemblyType.LatheDrilling:
                        return CppHelper.SupportedLatheDrillingHolders[index];
                }
            throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType,
                "Provided type " + typeStr + " is not a supported assembly type.");
        }

        /// <summary>
        /// Keys each supported item's runtime type name to the Keyword of its component view from
        /// GetAsComponent.
        /// </summary>
        private static ForgivingDictionary<string, string> ComputeItemKeywords() {
            ForgivingDictionary<string, string> forgivingDictionary = new ForgivingDictionary<string, string>();
            foreach (LibraryItem supportedItem in DataTypeHandler.SupportedAssemblyTypes)
                forgivingDictionary.Add(supportedItem.GetType().Name, CppHelper.GetAsComponent(supportedItem).Keyword);
            return forgivingDictionary;
        }

        public static string GetItemUniqueKeyword(string itemType) {
            if (!CppHelper.ItemKeywords.ContainsKey(itemType))
                throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType,
                    "String: " + itemType + " is not an item with a keyword.");
            return CppHelper.ItemKeywords[itemType];
        }

        public static string GetItemShapeCode(string itemType)
        {
            if (!CppHelper.ItemShapeCodes.ContainsKey(itemType))
                throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType,
                    "String: " + itemType + " is not an item with a shape code.");
            return CppHelper.ItemShapeCodes[itemType];
        }

        /// <summary>
        /// Keys each supported item's runtime type name to its ShapeCode, the table
        /// GetItemShapeCode reads.
        /// </summary>
        private static ForgivingDictionary<string, string> ComputeItemShapeCodes()
        {
            ForgivingDictionary<string, string> forgivingDictionary =
                new ForgivingDictionary<string, string>();
            foreach (LibraryItem supportedItem in DataTypeHandler.SupportedAssemblyTypes)
                forgivingDictionary.Add(supportedItem.GetType().Name, supportedItem.ShapeCode);
            return forgivingDictionary;
        }

        /// <summary>
        /// Activator.CreateInstance needs every type in AllParameters to have a public
        /// parameterless constructor. A type that is not a Parameter gives null from the as cast,
        /// and reading Keyword then throws.
        /// </summary>
        private static ForgivingDictionary<string, string> ComputeParameterKeywords() {
            ForgivingDictionary<string, string> forgivingDictionary = new ForgivingDictionary<string, string>();
            foreach (Type parameterType in CppHelper.AllParameters) {
                Parameter instance = Activator.CreateInstance(parameterType) as Parameter;
                forgivingDictionary.Add(parameterType.Name, instance.Keyword);
            }
            return forgivingDictionary;
        }

        public static string GetParameterUniqueKeyword(string paramStr) {
            if (!CppHelper.ParameterKeywords.ContainsKey(paramStr))
                throw new CppHelper.ErrorCodeException(APIErrorCode.BadItemType,
                    "String: " + paramStr + " is not a parameter with a keyword.");
            return CppHelper.ParameterKeywords[paramStr];
        }

        /// <summary>
        /// Converts the string into an EAssemblyType, sets it on a fresh AssemblyType parameter and
        /// reads back that value's keyword. No table lookup or validation comes first.
        /// </summary>
        public static string GetAssemblyTypeUniqueKeyword(string assemblyType) {
            object obj = EAssemblyType.None;
            CppHelper.ParseEnum(ref obj, typeof(EAssemblyType), assemblyType);
            AssemblyType parameter = Activator.CreateInstance(typeof(AssemblyType)) as AssemblyType;
            parameter.ObjectValue = obj;
            return parameter.ValueKeyword;
        }

        /// <summary>
        /// For each parameter type backed by an enum, lists the ValueKeyword of every enum value in
        /// GetEnumValues order, which is sorted by underlying value. That order is the position
        /// numbering used by GetEnumParameterValueKeywordAt.
        /// </summary>
        private static ForgivingDictionary<string, IEnumerable<string>> ComputeEnumValueKeywords() {
            ForgivingDictionary<string, IEnumerable<string>> dictionary =
                new ForgivingDictionary<string, IEnumerable<string>>();
            foreach (Type enumType in GetEnumTypes()) {
                foreach (Type tableType in EnumTypeToParameterType(enumType)) {
                    var enumKeywords = new List<string>();
                    foreach (object enumValue in enumType.GetEnumValues()) {
                        // A new parameter instance is created for each value, so no state carries
                        // over from the previous value.
                        var param = Activator.CreateInstance(tableType) as Parameter;
                        param.ObjectValue = enumValue;
                        enumKeywords.Add(param.ValueKeyword);
                    }
                    dictionary.Add(tableType.Name, enumKeywords);
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Keys by the boxed enum value itself. Boxed enums compare by type as well as value, so
        /// the same number in two enums gives two entries.
        /// </summary>
        private static ForgivingDictionary<object, string> ComputeEnumValueKeywordLookup() {
            ForgivingDictionary<object, string> dictionary = new ForgivingDictionary<object, string>();
            foreach (Type enumType in GetEnumTypes()) {
                foreach (Type tableType in EnumTypeToParameterType(enumType)) {
                    foreach (object enumValue in enumType.GetEnumValues()) {
                        var param = Activator.CreateInstance(tableType) as Parameter;
                        param.ObjectValue = enumValue;
                        // When an enum backs several parameter types, the first parameter type
                        // visited supplies the keyword and later ones are skipped.
                        if (!dictionary.ContainsKey(enumValue))
                            dictionary.Add(enumValue, param.ValueKeyword);
                    }
                }
            }
            return dictionary;
        }

        public static string GetEnumParameterValueKeywordAt(string paramStr, int position) {
            // Unknown parameter names raise BadParameterType before the position is applied
            // through GetElementAt.
            if (!CppHelper.EnumValueKeywords.ContainsKey(paramStr))
                throw new CppHelper.ErrorCodeException(APIErrorCode.BadParameterType,
                    "String: " + paramStr + " is not a parameter with an enum keyword.");
            return CppHelper.GetElementAt(CppHelper.EnumValueKeywords[paramStr], position);
        }

        /// <summary>
        /// Builds a default assembly of the given type, takes the node found under the name
        /// "Cutter" from its root, and asks that cutter for its radius compensation. If the
        /// component there is not a Cutter, the as cast yields null and the call throws.
        /// </summary>
        private static double GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType type) {
            return (new Assembly(type)
                   .Root[nameof(Cutter)].Component as Cutter).GetRadiusCompensation();
        }

        /// <summary>
        /// Returns GetOrientation from a freshly built default milling assembly, so no library
        /// state is read.
        /// </summary>
        public static double GetDefaultGenericMillingAssemblyOrientation() {
            return new Assembly(EAssemblyType.Milling).GetOrientation;
        }

        public static double GetDefaultGenericMillingToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.Milling);
        }

        public static double GetDefaultGenericTurningToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.Turning);
        }

        public static double GetDefaultGenericBoringToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.Boring);
        }

        public static double GetDefaultGenericThreadingToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.Threading);
        }

        public static double GetDefaultGenericGroovingToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.Grooving);
        }

        public static double GetDefaultGenericLatheDrillingToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.LatheDrilling);
        }

        public static double GetDefaultGenericPartingToolRadiusCompensationOffset() {
            return CppHelper.GetDefaultGenericToolRadiusCompensationOffset(EAssemblyType.Parting);
        }

        /// <summary>
        /// Swaps Y and Z, so the point (1, 2, 3) comes back as (1, 3, 2).
        /// </summary>
        private static Point MapMillingToolPoint(Point point) {
            return new Point(point.X, point.Z, point.Y);
        }

        /// <summary>
        /// Negates X and swaps Y and Z, so the point (1, 2, 3) comes back as (-1, 3, 2).
        /// </summary>
        private static Point MapTurningToolPoint(Point point) {
            return new Point(-point.X, point.Z, point.Y);
        }

        private static Point GetDefaultGenericTooltipPoint(EAssemblyType type) {
            Assembly assembly = new Assembly(type);
            // Only Turning and Boring take the turning axis mapping, and every other assembly type
            // takes the milling mapping.
            if (type == EAssemblyType.Turning || type == EAssemblyType.Boring)
                return CppHelper.MapTurningToolPoint(AssemblyHelper.ComputeOrientedCutterPoint(assembly));
            return CppHelper.MapMillingToolPoint(AssemblyHelper.ComputeOrientedCutterPoint(assembly));
        }

        private static Point GetDefaultGenericToolTipCenterPoint(EAssemblyType type) {
            // Every type other than Turning and Boring returns the two-coordinate origin without
            // building an assembly.
            if (type != EAssemblyType.Turning && type != EAssemblyType.Boring)
                return new Point(0.0, 0.0);
            Assembly assembly = new Assembly(type);
            // The clone takes the changed CutterPointIndex so that assembly keeps its default
            // point, and the two computed points can then be compared.
            Assembly assemblyClone = assembly.Clone();

            assemblyClone.Parameters.Set<CutterPointIndex>(ECutterPointIndex.TurningCenter);

            Point centerPoint = AssemblyHelper.ComputeOrientedCutterPoint(assemblyClone);
            Point tipPoint = AssemblyHelper.ComputeOrientedCutterPoint(assembly);
            // Returns the offset from tip to turning center in turning axes. For example, a center
            // of (2, 0, 5) and a tip of (1, 0, 3) give a difference of (1, 0, 2), which maps to
            // (-1, 2, 0).
            return CppHelper.MapTurningToolPoint(centerPoint - tipPoint);
        }

        public static Point GetDefaultGenericMillingToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.Milling);
        }

        public static Point GetDefaultGenericTurningToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.Turning);
        }

        public static Point GetDefaultGenericBoringToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.Boring);
        }

        public static Point GetDefaultGenericThreadingToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.Threading);
        }

        public static Point GetDefaultGenericGroovingToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.Grooving);
        }

        public static Point GetDefaultGenericLatheDrillingToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.LatheDrilling);
        }

        public static Point GetDefaultGenericPartingToolTipCenterPoint() {
            return CppHelper.GetDefaultGenericToolTipCenterPoint(EAssemblyType.Parting);
        }

        public static Point GetDefaultGenericMillingTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.Milling);
        }

        public static Point GetDefaultGenericTurningTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.Turning);
        }


        public static Point GetDefaultGenericBoringTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.Boring);
        }

        public static Point GetDefaultGenericThreadingTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.Threading);
        }

        public static Point GetDefaultGenericGroovingTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.Grooving);
        }

        public static Point GetDefaultGenericLatheDrillingTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.LatheDrilling);
        }

        public static Point GetDefaultGenericPartingTooltipPoint() {
            return CppHelper.GetDefaultGenericTooltipPoint(EAssemblyType.Parting);
        }

        /// <summary>
        /// Resolves the library from its int handle, creates a default assembly of the given type,
        /// and adds it followed by each of its flattened components. An itemNumber of 0 asks the
        /// library for the next number. Components always get numbers from GetNextItemNumber,
        /// whatever number the caller passed.
        /// </summary>
        private static Assembly AddDefaultAssemblyToState(
            int libraryPtr,
            EAssemblyType type,
            int itemNumber = 0,
            string itemId = "")
        {
            Library library = CppHelper.ResolveInt32<Library>(libraryPtr);
            Assembly libraryItem = new Assembly(type);
            // The item id is set even when empty, so the number overloads store an empty id.
            libraryItem.Parameters.Set<ItemId>(itemId);
            libraryItem.Parameters.Set<ItemNumber>(
                itemNumber == 0 ? library.GetNextItemNumber(libraryItem) : itemNumber);
            library.Add(libraryItem);
            foreach (Component component in libraryItem.ComponentsFlattened) {
                // Each component's number is requested just before that component is added, one
                // component at a time.
                component.Parameters.Set<ItemNumber>(library.GetNextItemNumber(component));
                library.Add(component);
            }
            return libraryItem;
        }

        /// <summary>
        /// The int and string overloads differ only in what they fix. The int form sets the number
        /// and leaves the id empty, and the string form sets the id and lets the library pick the
        /// number. Both return the new assembly's ItemGuid as a string, and passing 0 as the number
        /// also lets the library pick it.
        /// </summary>
        public static string AddDefaultGenericMillingTool(int libraryPtr, int number) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Milling, number).Parameters
                            .Get<ItemGuid>().ToString();
        }

        public static string AddDefaultGenericMillingTool(int libraryPtr, string id) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Milling, itemId: id).Parameters
                            .Get<ItemGuid>().ToString();
        }


        public static string AddDefaultGenericTurningTool(int libraryPtr, int number) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Turning, number).Parameters
                            .Get<ItemGuid>().ToString();
        }

        public static string AddDefaultGenericTurningTool(int libraryPtr, string id) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Turning, itemId: id).Parameters
                            .Get<ItemGuid>().ToString();
        }


        public static string AddDefaultGenericBoringTool(int libraryPtr, int number) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Boring, number).Parameters
                            .Get<ItemGuid>().ToString();
        }

        public static string AddDefaultGenericBoringTool(int libraryPtr, string id) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Boring, itemId: id).Parameters
                            .Get<ItemGuid>().ToString();
        }


        public static string AddDefaultGenericThreadingTool(int libraryPtr, int number) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Threading, number).Parameters
                            .Get<ItemGuid>().ToString();
        }

        public static string AddDefaultGenericThreadingTool(int libraryPtr, string id) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Threading, itemId: id).Parameters
                            .Get<ItemGuid>().ToString();
        }

        /// <summary>
        /// Grooving has only the id form, so its item number always comes from the library.
        /// </summary>
        public static string AddDefaultGenericGroovingTool(int libraryPtr, string id) {
            return CppHelper.AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Grooving, itemId: id).Parameters
                            .Get<ItemGuid>().ToString();
        }
    }
}
