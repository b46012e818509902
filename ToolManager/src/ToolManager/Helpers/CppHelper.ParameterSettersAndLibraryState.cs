/*
 * Exposes library editing to callers that hold integer handles and string GUIDs. Each public entry
 * point resolves a library from its handle and an item by GUID, then sets parameters, edits
 * milling-holder segments, wires assembly components, serializes state to XML, or loads tools from
 * directories. Setting an int or double parameter can trigger dependent updates: cutter point
 * index remapping, rotation of ISO assemblies, or cutter-specific recalculation. Alloc,
 * ResolveInt32, Destroy and PurgeAllocations share the Objects and ObjectsReversed tables, which
 * map handles to objects and back. XMLToLibrary registers a deserialized library through Alloc and
 * returns the handle that the other methods take as libraryPtr or state.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ToolManager.Extensions;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Serialization;
using ToolManager.ViewModel;
using System.IO;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Holders;
using System.Security.AccessControl;

namespace ToolManager.Helpers
{
    public static partial class CppHelper
    {
        /// <summary>
        /// Picks one of three paths by parameter kind: cutter point index, any other enum, or a
        /// plain int. Any other parameter type is rejected with BadParameterType.
        /// </summary>
        public static void SetResolvedParameterValueInt(Parameter parameter, int value, LibraryItem item, Library library)
        {
            #region CutterPointIndex
            if (parameter is CutterPointIndex)
            {
                // Cutter point indices accept two extra values beyond the element count. For
                // example, with 10 elements a value of 11 passes and 12 throws.
                if (GetParameterEnumElementCount(parameter) + 2 <= value)
                {
                    // offset by 2 to capture the -1 and -2 cases
                    throw new ErrorCodeException(APIErrorCode.BadEnumValue,
                            "Name: " + value + " is not defined for the enumeration.");
                }
                // A numeric string makes Enum.Parse return that numeric value, so the range check
                // above is the bound applied to large values.
                ParameterEnums.ECutterPointIndex cpi =
                    (ParameterEnums.ECutterPointIndex)Enum.Parse(typeof(ParameterEnums.ECutterPointIndex), value.ToString(), true);

                // The item must be an Assembly here, because both casts are dereferenced without a
                // null check.
                bool isMill = (item as Assembly).IsMilling || (item as Assembly).IsLatheDrilling;
                // The four checks swap between turning and milling variants of the centre and down
                // indices so the stored index matches the tool kind. Each swap only fires for one
                // value of isMill, so a value never swaps back within one call.
                if (cpi == ParameterEnums.ECutterPointIndex.TurningCenter && isMill)
                {
                    cpi = ParameterEnums.ECutterPointIndex.MillingCenter;
                }
                if (cpi == ParameterEnums.ECutterPointIndex.TurningDown && isMill)
                {
                    cpi = ParameterEnums.ECutterPointIndex.MillingDown;
                }
                if (cpi == ParameterEnums.ECutterPointIndex.MillingCenter &&
                    !isMill)
                {
                    cpi = ParameterEnums.ECutterPointIndex.TurningCenter;
                }
                if (cpi == ParameterEnums.ECutterPointIndex.MillingDown &&
                    !isMill)
                {
                    cpi = ParameterEnums.ECutterPointIndex.TurningDown;
                }

                parameter.ObjectValue = cpi;
            }
            #endregion
            #region Parameter enum
            else if (IsEnumParameter(parameter))
            {
                // Ordinary enums accept 0 to count minus 1. For example, with 4 elements, 4
                // throws.
                if (GetParameterEnumElementCount(parameter) <= value)
                {
                    throw new ErrorCodeException(APIErrorCode.BadEnumValue,
                            "Name: " + value + " is not defined for the enumeration.");
                }

                // A default instance of the current value's runtime enum type is created so
                // ParseEnum can fill it in. This needs ObjectValue to be non-null.
                Type type = parameter.ObjectValue.GetType();
                object newValue = Activator.CreateInstance(type);
                ParseEnum(ref newValue, type, value.ToString());
                parameter.ObjectValue = newValue;

                // An Orientation change is applied to every ISO assembly in the whole library, not
                // only to the item passed in.
                if (parameter is Orientation)
                {
                    foreach (Assembly assembly in library.OfType<Assembly>().Where(a => a.IsIso))
                    {
                        int newAngle = assembly.Parameters.Get<AssemblyOrientation>(0);

                        dynamic currentCpi = assembly.Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric);
                        // The index is rotated back by the assembly's angle, mirrored, then
                        // rotated forward by the same angle. For example, at 90 degrees it is
                        // rotated by 270, mirrored, then rotated by 90. At 0 degrees both
                        // rotations use 0, so only the mirror takes effect.
                        dynamic newCpi = CutterPointIndexHelper.RotateCutterPointIndex(
                            CutterPointIndexHelper.MirrorCutterPointIndex(CutterPointIndexHelper.RotateCutterPointIndex(
                                currentCpi, (360 - newAngle) % 360)), (360 + newAngle) % 360);

                        // An assembly with exactly this name keeps its current index, although Set
                        // is still called with it.
                        if (assembly.Name.Equals("Grooving Assembly"))
                        {
                            newCpi = currentCpi;
                        }

                        assembly.Parameters.Set<CutterPointIndex>(newCpi);
                    }
                }
            }
            #endregion
            #region Orientation
            else if (parameter.ObjectValue is int)
            {
                // The old angle is read before the overwrite because the rotation below depends on
                // the difference between old and new.
                int oldValue = (int)parameter.ObjectValue;
                parameter.ObjectValue = value;
                if (parameter is AssemblyOrientation)
                {
                    Assembly assembly = item as Assembly;
                    // Milling and lathe-drilling assemblies only store the new angle. Their cutter
                    // point index is left unrotated. An item that is not an Assembly still gets
                    // the rotation.
                    if (assembly != null && (assembly.IsLatheDrilling || assembly.IsMilling))
                    {
                        return;
                    }

                    // Normalises the change in angle only for the rotation; the parameter keeps the raw
                    // value. Example: -90 becomes 270 and 450 becomes 90. Below -360 the C#
                    // remainder stays negative, so -450 becomes -90.
                    value = (360 + value - oldValue) % 360;
                    // Another example of the change: old 270 and new 0 give (360 + 0 - 270) % 360
                    // = 90.
                    dynamic cpi = item.Parameters.Get<CutterPointIndex>(ParameterEnums.EUnitSystem.Metric);
                    // The current index is rotated by the normalised change in angle.
                    dynamic rotatedCpi = CutterPointIndexHelper.RotateCutterPointIndex(cpi, value);

                    item.Parameters.Set<CutterPointIndex>(rotatedCpi);
                }
            }
            #endregion
            #region Default, Bad Parameter Type
            else
            {
                // Reached for parameters that are neither enums nor int-valued, such as double or
                // string parameters.
                throw new ErrorCodeException(APIErrorCode.BadParameterType,
                           "Parameter: " + parameter.SerializeName + " is set with incorrect type.");
            }
            #endregion
        }

        public static void SetResolvedParameterValueDouble(Parameter parameter, double value, LibraryItem item, Library library)
        {
            // The type check runs before assignment, so a rejected call leaves the parameter
            // unchanged.
            if (!(parameter.ObjectValue is double))
            {
                throw new ErrorCodeException(APIErrorCode.BadParameterType,
                           "Parameter: " + parameter.SerializeName + " is set with incorrect type.");
            }
            parameter.ObjectValue = value;

            // At most one type-specific handler runs for each call. The first cast that succeeds
            // handles it and returns, and other item types only get the stored value.
            var slotMill = item as SlotMill;
            if (slotMill != null)
            {
                HandleSlotMillDoubleSet(slotMill, parameter);
                return;
            }

            var centerDrill = item as CenterDrill;
            if (centerDrill != null)
            {
                HandleCenterDrillDoubleSet(centerDrill, parameter);
                return;
            }

            var endMill = item as EndMill;
            if (endMill != null)
            {
                HandleEndMillDoubleSet(endMill, parameter);
            }
        }

        /// <summary>
        /// SetParameterValueDouble, SetParameterValueInt and SetParameterValueString resolve the
        /// library, the item and the parameter in that order, so a bad handle, GUID or name throws
        /// before any value is written.
        /// </summary>
        public static void SetParameterValueDouble(int libraryPtr, string parameterStr, string guid, double value)
        {
            var library = GetLibrary(libraryPtr);
            var item = GetItemWithGuid(library, guid);
            var parameter = GetParameter(parameterStr, item);
            SetResolvedParameterValueDouble(parameter, value, item, library);
        }

        public static void SetParameterValueInt(int libraryPtr, string parameterStr, string guid, int value)
        {
            var library = GetLibrary(libraryPtr);
            var item = GetItemWithGuid(library, guid);
            var parameter = GetParameter(parameterStr, item);
            SetResolvedParameterValueInt(parameter, value, item, library);
        }

        public static void SetParameterValueString(int libraryPtr, string parameterStr, string guid, string value)
        {
            var library = GetLibrary(libraryPtr);
            var item = GetItemWithGuid(library, guid);
            var parameter = GetParameter(parameterStr, item);
            SetResolvedParameterValueString(parameter, value, item, library);
        }

        /// <summary>
        /// Insertion positions run from 0 to Count inclusive, and Count appends. For example, with
        /// 3 segments positions 0 to 3 are valid and 4 throws IndexOutOfRange.
        /// </summary>
        public static void AddNewHolderSegmentAt(int state, string holderGuid, int position, double upper, double lower, double length)
        {
            var item = GetItemWithGuid(GetLibrary(state), holderGuid);
            var mHolder = item as MillingHolder;
            if (mHolder != null)
            {
                if (position > mHolder.Parameters.Get<HolderSegments>().Count || position < 0)
                {
                    throw new ErrorCodeException(APIErrorCode.IndexOutOfRange,
                        "Holder segment index out of bounds");
                }
                mHolder.Parameters.Get<HolderSegments>().Insert(position, new HolderSegment(upper, lower, length));
            }
            else
            {
                // Items of any other type are rejected, including other holder types.
                throw new ErrorCodeException(APIErrorCode.BadItemType, "Library item is not of type Milling Holder");
            }
        }

        public static int GetHolderSegmentCount(int state, string holderGuid)
        {
            var item = GetItemWithGuid(GetLibrary(state), holderGuid);
            var mHolder = item as MillingHolder;
            if (mHolder != null)
            {
               return mHolder.Parameters.Get<HolderSegments>().Count;
            }
            throw new ErrorCodeException(APIErrorCode.BadItemType, "Library item is not of type Milling Holder");
        }

        /// <summary>
        /// Shared by the segment getters and setters. Reads accept only 0 to Count minus 1, which
        /// is one fewer position than insertion allows.
        /// </summary>
        private static HolderSegment GetHolderSegmentAt(int state, string holderGuid, int position)
        {
            var item = GetItemWithGuid(GetLibrary(state), holderGuid);
            var mHolder = item as MillingHolder;
            if (mHolder != null)
            {
                if (position >= mHolder.Parameters.Get<HolderSegments>().Count || position < 0)
                {
                    throw new ErrorCodeException(APIErrorCode.IndexOutOfRange,
                        "Holder segment index out of bounds");
                }
                return mHolder.Parameters.Get<HolderSegments>()[position];
            }
            throw new ErrorCodeException(APIErrorCode.BadItemType, "Library item is not of type Milling Holder");
        }

        public static double GetHolderSegmentLowerAt(int state, string holderGuid, int position)
        {
            return GetHolderSegmentAt(state, holderGuid, position).LowerDiameter;
        }

        public static double GetHolderSegmentUpperAt(int state, string holderGuid, int position)
        {
            return GetHolderSegmentAt(state, holderGuid, position).UpperDiameter;
        }

        public static double GetHolderSegmentLengthAt(int state, string holderGuid, int position)
        {
            return GetHolderSegmentAt(state, holderGuid, position).Length;
        }

        /// <summary>
        /// Writes go through the segment returned by GetHolderSegmentAt, so the same bounds and
        /// item-type checks apply to every setter.
        /// </summary>
        public static void SetHolderSegmentLowerAt(int state, string holderGuid, int position, double lower)
        {
            var segment = GetHolderSegmentAt(state, holderGuid, position);
            segment.LowerDiameter = lower;
        }

        public static void SetHolderSegmentUpperAt(int state, string holderGuid, int position, double upper)
        {
            var segment = GetHolderSegmentAt(state, holderGuid, position);
            segment.UpperDiameter = upper;
        }

        public static void SetHolderSegmentLengthAt(int state, string holderGuid, int position, double length)
        {
            var segment = GetHolderSegmentAt(state, holderGuid, position);
            segment.Length = length;
        }

        public static int GetStateXMLLength(int libraryPtr)
        {
            // Each call serializes the library again and returns one more than the XML string's
            // length. GetStateXML repeats the serialization.
            return GetLibraryXML(libraryPtr).Length + 1;
        }

        public static string GetStateXML(int libraryPtr)
        {
            return GetLibraryXML(libraryPtr);
        }

        /// <summary>
        /// Any exception from deserialization or registration is replaced by InvalidXMLState, and
        /// the original exception is dropped.
        /// </summary>
        public static int XMLToLibrary(string xml)
        {
            Deserializer deserializer = new Deserializer();
            try
            {
                // The empty string is passed to DeserializeLibrary as its second argument.
                return Alloc(deserializer.DeserializeLibrary(xml, ""));
            }
            catch (Exception)
            {
                throw new ErrorCodeException(APIErrorCode.InvalidXMLState,
                        "XML state could not be parsed.");
            }
        }

        private static string GetLibraryXML(int libraryPtr)
        {
            var serializer = new Serializer();
            // The library is resolved outside the try block, so a bad handle keeps its own error
            // code instead of becoming InvalidXMLState.
            Library library = GetLibrary(libraryPtr);
            try
            {
                serializer.SerializeLibrary(library);
                return serializer.XmlDoc.OuterXml;
            }
            catch (Exception)
            {
                throw new ErrorCodeException(APIErrorCode.InvalidXMLState,
                        "Could not serialze library to XML.");
            }
        }

        /// <summary>
        /// An unknown handle is ignored. Both directions of the mapping are removed, so a later
        /// Alloc of the same object issues a new id.
        /// </summary>
        public static void Destroy(int itemPtr)
        {
            if (Objects.ContainsKey(itemPtr))
            {
                ObjectsReversed.Remove(Objects[itemPtr]);
                Objects.Remove(itemPtr);
            }
        }

        /// <summary>
        /// Removes the item from its library only. Handle table entries are not touched.
        /// </summary>
        public static void DestroyItem(int libraryPtr, string guid)
        {
            Library library = GetLibrary(libraryPtr);
            LibraryItem item = GetItemWithGuid(library, guid);
            library.Remove(item);
        }

        /// <summary>
        /// Returns the existing id if the object is already registered, so registering the same
        /// object twice gives the same handle. New ids come from incrementing nextObjectId before
        /// use. Neither Destroy nor PurgeAllocations resets that counter, so ids are not reissued.
        /// </summary>
        private static int Alloc(object obj)
        {
            if (ObjectsReversed.ContainsKey(obj))
            {
                return ObjectsReversed[obj];
            }

            int id = ++nextObjectId;
            Objects[id] = obj;
            ObjectsReversed[obj] = id;
            return id;
        }

        /// <summary>
        /// Distinguishes an unknown handle (BadPointer) from a known handle whose object is not a T
        /// (BadType).
        /// </summary>
        private static T ResolveInt32<T>(int ptr)
        {
            if (!Objects.ContainsKey(ptr))
            {
                throw new ErrorCodeException(APIErrorCode.BadPointer,
                        "Pointer: " + ptr + " is invalid.");
            }
            else if (!(Objects[ptr] is T))
            {
                throw new ErrorCodeException(APIErrorCode.BadType,
                        "Pointer: " + ptr + " has bad type.");
            }
            return (T)Objects[ptr];
        }
        
        public static int NumberOfAllocations()
        {
            return Objects.Count;
        }

        /// <summary>
        /// Empties InUseGenericTools and both handle tables together. Every earlier handle then
        /// fails with BadPointer in ResolveInt32, but new ids keep counting up from the last one
        /// issued.
        /// </summary>
        public static void PurgeAllocations()
        {
            InUseGenericTools.Clear();
            Objects.Clear();
            ObjectsReversed.Clear();
        }

        /// <summary>
        /// Every library with a matching name in any of the paths contributes all of its items. Two
        /// matches mean both sets of items are added, and an empty match adds nothing.
        /// </summary>
        public static void LoadToolsFromLibrary(int libraryPtr, string libraryName, string[] paths)
        {
            Library toLibrary = GetLibrary(libraryPtr);
            var libraryMap = LoadLibrariesFromPaths(new PersistentDataManager(), paths);
            foreach (var kv in libraryMap)
            {
                foreach (var l in kv.Value)
                {
                    if (l.Name.Equals(libraryName))
                    {
                        for (int i = 0; i < l.Count(); i++)
                        {
                            toLibrary.Add(l[i]);
                        }
                    }
                }
            }
        }
        #region Guids of the Layers
        public static int GetLibrariesOrderStringLength(string[] paths)
        {
            return GetLibrariesOrderString(paths).Length;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if two loaded libraries share a name. The output
        /// has the form "Tools:A|Inserts:B".
        /// </summary>
        public static string GetLibrariesOrderString(string[] paths)
        {
            var librariesWithOrder = new Dictionary<String, Char>();
            var libraryMap = LoadLibrariesFromPaths(new PersistentDataManager(), paths);
            foreach (var kv in libraryMap)
            {
                foreach (var l in kv.Value)
                {
                    librariesWithOrder.Add(l.Name, l.ListOrderChar);
                }
            }
            return SerializeMap(librariesWithOrder);
        }

        /// <summary>
        /// Entries are joined as key:value pairs separated by '|', with no escaping. A key that
        /// contains '|' or ':' therefore cannot be read back by DeserializeMap.
        /// </summary>
        private static string SerializeMap(Dictionary<string, char> map)
        {
            string output = "";
            bool first = true;
            foreach (var kv in map)
            {
                if (!first)
                {
                    output += "|";
                }
                first = false;
                output += kv.Key + ":" + kv.Value;
            }
            return output;
        }

        /// <summary>
        /// Skips empty entries, entries without exactly one ':', and entries with an empty key or
        /// value. Only the first character of the value is kept. For example, "A:1|B:2x||:3" gives
        /// A='1' and B='2'. A repeated key makes Add throw.
        /// </summary>
        private static Dictionary<string, char> DeserializeMap(string serialized)
        {
            var map = new Dictionary<string, char>();
            var entries = serialized.Split('|');
            foreach (var e in entries)
            {
                if (!string.IsNullOrEmpty(e))
                {
                    var kvstr = e.Split(':');
                    if (kvstr.Length == 2)
                    {
                        if (!string.IsNullOrEmpty(kvstr[0]) && !string.IsNullOrEmpty(kvstr[1]))
                        {
                            string key = kvstr[0];
                            char value = kvstr[1][0];
                            map.Add(key, value);
                        }
                    }
                }
            }
            return map;
        }
        #endregion

        public static string CreateAssemblyWithRoot(int libraryPtr, string guid)
        {
            Library library = GetLibrary(libraryPtr);
            LibraryItem item = GetItemWithGuid(library, guid);
            Assembly newAssembly = new Assembly();
            // The item number is taken before the assembly is added. The assembly goes into the
            // item's own Library, then the item is attached as its root.
            newAssembly.Parameters.Set<ItemNumber>(library.GetNextItemNumber(newAssembly));
            item.Library.Add(newAssembly);
            newAssembly.AttachComponentAsRoot(item as Component);
            // Returns the new assembly's GUID as a string.
            return newAssembly.Parameters.Get<ItemGuid>(default(Guid)).ToString();
        }

        public static void AttachItemToAssembly(int libraryPtr, string assemblyGuid, string itemToAttachGuid, string key)
        {
            Library library = GetLibrary(libraryPtr);
            Assembly assembly = GetAsAssembly(GetItemWithGuid(library, assemblyGuid));
            Component item = GetAsComponent(GetItemWithGuid(library, itemToAttachGuid));
            // The key names a child slot of the parent node that GetParentComponentNode locates,
            // and the component stored in that slot is replaced.
            Assembly.ComponentNode node = GetParentComponentNode(assembly, key);
            node[key].Component = item;
        }

        public static int GetAttachmentKeyCount(int libraryPtr, string guid)
        {
            Library library = GetLibrary(libraryPtr);
            LibraryItem item = GetItemWithGuid(library, guid);
            Assembly assembly = GetAsAssembly(item);
            // Sums the child counts of all flattened nodes. Aggregate without a seed throws
            // InvalidOperationException when the assembly has no nodes.
            return assembly.NodesFlattened.Select(cn => cn.Count).Aggregate((c1, c2) => c1 + c2);
        }

        private static string GetAssemblyKeyAt(Assembly assembly, int index)
        {
            try
            {
                // Keys are enumerated node by node in flattened order, and the count they produce
                // matches GetAttachmentKeyCount. ElementAt throws ArgumentOutOfRangeException for
                // a negative index or one at or beyond that count.
                var selected = assembly.NodesFlattened.SelectMany(cn => cn.Keys);
                return selected.ElementAt(index);
            } 
            catch (ArgumentOutOfRangeException)
            {
                throw new ErrorCodeException(APIErrorCode.IndexOutOfRange,
                    "Index: " + index + " was out of range.");
            }
        }

        public static int GetAttachmentKeyAtLength(int libraryPtr, string guid, int index)
        {
            // Unlike GetStateXMLLength, this returns the exact key length with no extra one.
            return GetAssemblyKeyAt(GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid)), index).Length;
        }

        public static string GetAttachmentKeyAt(int libraryPtr, string guid, int index)
        {
            return GetAssemblyKeyAt(GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid)), index);
        }

        public static string GetAssemblyComponentFromKey(int libraryPtr, string assemblyGuid, string key)
        {
            Assembly assembly = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), assemblyGuid));
            // The key "Root" reads the assembly root directly. All other keys go through their
            // parent node.
            if (key.Equals("Root"))
            {
                return assembly.Root.Component.Parameters.Get<ItemGuid>(default(Guid)).ToString();
            }
            Assembly.ComponentNode node = GetParentComponentNode(assembly, key);
            return node[key].Component.Parameters.Get<ItemGuid>(default(Guid)).ToString();
        }

        private static void CheckLibraryPathsPermission(string[] paths)
        {
            foreach (string path in paths)
            {
                // Every path is checked for existence before any access or length check runs on
                // later paths.
                if (!Directory.Exists(path))
                {
                    throw new ErrorCodeException(APIErrorCode.InvalidPath, 
                        "Path " + path + " is invalid.");
                }

                try
                {
                    // The result is unused. The call only tests whether the directory's access
                    // control can be read, and reports an UnauthorizedAccessException as
                    // UnauthorisedDirectoryAccess.
                    DirectorySecurity ds = Directory.GetAccessControl(path);
                }
                catch (UnauthorizedAccessException)
                {
                    // The message names the parent of the path, as returned by
                    // Path.GetDirectoryName, rather than the path itself.
                    string dirName = Path.GetDirectoryName(path);
                    throw new ErrorCodeException(APIErrorCode.UnauthorisedDirectoryAccess,
                        "Directory: " + dirName + " does not have write access.");
                }
            }
            // Length is checked only after all paths pass the existence and access checks. A long
            // path that does not exist therefore reports InvalidPath.
            paths.ToList().ForEach(path => {
                if (path.Length > MAX_WINDOWS_PATH_LENGTH)
                {
                    throw new ErrorCodeException(APIErrorCode.PathTooLong, "Path: " + path + " - is too long.");
                }
            });
        }

        private static void CheckLibsMapValidity(ref Dictionary<string, List<Library>> libsMap)
        {
            // Each loaded library must be non-null. A null one is reported as InvalidPath with the
            // directory key it came from.
            libsMap.ToList().ForEach(kv => {
                kv.Value.ForEach(l => {
                    NullCheck(l, new ErrorCodeException(APIErrorCode.InvalidPath,
                            "Path : " + kv.Key + " - is invalid."));
                });
            });
        }

        private static Dictionary<string, List<Library>> 
            LoadLibrariesFromPaths(PersistentDataManager dm, string[] paths, bool loadContents = true, Dictionary<string, char> librariesOrder = null)
        {
            // Paths are validated before loading, and the result is checked for null libraries
            // after loading.
            CheckLibraryPathsPermission(paths);
            var ret = dm.LoadDirectories(paths, loadContents, librariesOrder);
            CheckLibsMapValidity(ref ret);
            return ret;
        }

        /// <summary>
        /// Lists library names without loading them, so only the path checks apply.
        /// </summary>
        private static List<String> LoadLibraryListFromPaths(PersistentDataManager dm, string[] paths)
        {
            CheckLibraryPathsPermission(paths);
            return dm.LoadDirectoriesLists(paths);
        }
        
        public static int GetNumberOfSupportedItems()
        {
            // Counts the entries of both supported-type arrays together.
            return SupportedTypes.Length + SupportedAssemblyTypes.Length;
        }
    }
}
