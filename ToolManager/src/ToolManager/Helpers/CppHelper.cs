using System;
using System.Linq;
using System.Threading;
using System.Windows.Threading;

using System.Collections.Generic;

using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Serialization;

using Assembly = ToolManager.Model.LibraryItems.Assembly;
using Cutter = ToolManager.Model.LibraryItems.Cutters.Cutter;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.Helpers
{
    public static partial class CppHelper
    {
        const Int32 MAX_WINDOWS_PATH_LENGTH = 256;
        private const char delimiter = '|';
        private const char keyValueDelimiter = ':';

        /// <summary>
        /// Parse failures, including a null string, all become BadGuid; a well-formed guid that is
        /// not in the library becomes ItemNotFound.
        /// </summary>
        private static LibraryItem GetItemWithGuid(Library library, string guidStr)
        {
            Guid guid;
            try
            {
                guid = Guid.Parse(guidStr);
            }
            catch (Exception)
            {
                throw new ErrorCodeException(APIErrorCode.BadGuid, $"Guid: {guidStr} is bad.");
            }

            var item = library.GetItemByGuid(guid);
            CppHelper.NullCheck(item,
                new ErrorCodeException(APIErrorCode.BadGuid, $"Guid: {guid} is bad."));
            return item;
        }

        private static Library GetLibrary(Int32 libraryPtr)
        {
            Library library = ResolveInt32<Library>(libraryPtr);
            CppHelper.NullCheck(library, new ErrorCodeException(APIErrorCode.BadPointer, $"Library is null."));
            return library;
        }

        /// <summary>
        /// Valid positions run from 0 to Count() - 1, so an empty collection always throws
        /// IndexOutOfRange. Count() and ElementAt may each enumerate the collection.
        /// </summary>
        private static T GetElementAt<T>(IEnumerable<T> collection, Int32 position)
        {
            if (position < 0 || position >= collection.Count())
            {
                throw new ErrorCodeException(APIErrorCode.IndexOutOfRange,
                    $"Index: {position} is out of range.");
            }

            return collection.ElementAt(position);
        }

        /// <summary>
        /// Asking a common drill, countersink or spot drill for TaperAngle is answered with its
        /// TipAngle. A null item fails every type test, so its type is kept.
        /// </summary>
        private static Type LegacyCheck(LibraryItem item, Type type)
        {
            if (type == typeof(TaperAngle))
            {
                if (item is Model.LibraryItems.Cutters.Drill.CommonDrill
                    || item is Model.LibraryItems.Cutters.Drill.Countersink
                    || item is Model.LibraryItems.Cutters.Drill.SpotDrill)
                {
                    return typeof(TipAngle);
                }
            }

            return type;
        }

        /// <summary>
        /// Matches on the simple type name and takes the first match. With no item this returns a
        /// new instance of the type; with an item it returns the item's own parameter, or throws
        /// BadParameterType if the item has none of that type.
        /// </summary>
        private static Parameter GetParameter(string typeStr, LibraryItem? item = null)
        {
            Type? type = AllParameters.FirstOrDefault(t => t.Name == typeStr);
            CppHelper.NullCheck(type!, new ErrorCodeException(APIErrorCode.BadParameterType, $"Type: {typeStr} is not a parameter type."));
            type = LegacyCheck(item!, type!);
            if (item == null)
            {
                return (Activator.CreateInstance(type!) as Parameter)!;
            }
            var param = item.Parameters.GetByType(type!);
            CppHelper.NullCheck(param, new ErrorCodeException(APIErrorCode.BadParameterType,
                $"Type: {typeStr} is not a valid parameter for given type."));
            return param;
        }

        private static Assembly GetAsAssembly(LibraryItem libraryItem)
        {
            return GetAs<LibraryItem, Assembly>(libraryItem, new(APIErrorCode.BadItemType, $"Item is not assembly."));
        }

        private static Cutter GetAsCutter(LibraryItem libraryItem)
        {
            return GetAs<LibraryItem, Cutter>(libraryItem, new(APIErrorCode.BadItemType, $"Item is not cutter."));
        }

        private static Component GetAsComponent(LibraryItem libraryItem)
        {
            return GetAs<LibraryItem, Component>(libraryItem, new(APIErrorCode.BadItemType, $"Item is not component."));
        }

        private static G GetAs<T, G>(T value, ErrorCodeException toThrow) where G : T
        {
            // A failed type test yields null, which NullCheck turns into the given error; a null
            // input throws the same way.
            G item = value is G typed ? typed : default!;
            CppHelper.NullCheck(item, toThrow);
            return item;
        }

        /// <summary>
        /// Returns the first node, in flattened order, that contains the key; later nodes with the
        /// same key are never reached.
        /// </summary>
        private static Assembly.ComponentNode GetParentComponentNode(Assembly assembly, string key)
        {
            Assembly.ComponentNode? node = assembly.NodesFlattened.FirstOrDefault(cn => cn.ContainsKey(key));
            CppHelper.NullCheck(node!, new ErrorCodeException(APIErrorCode.InvalidAssemblyKey, $"Key: {key} is invalid."));
            return node!;
        }

        /// <summary>
        /// Uses the default comparer, so for value types the default value also throws:
        /// NullCheck(0, e) throws e just as NullCheck&lt;string&gt;(null, e) does.
        /// </summary>
        public static void NullCheck<T>(T value, ErrorCodeException toThrow)
        {
            if (EqualityComparer<T>.Default.Equals(value, default!))
            {
                throw toThrow;
            }
        }
    }

    #region Public and internal methods
    public static partial class CppHelper
    {

        public static void ShowManager(
            Int32 state,
            EMode mode,
            String[] paths,
            String culture,
            EUnitSystem unitSystem,
            String librariesOrder)
        {
            // The loader is only built here and runs when ShowToolManager calls it, so a bad state
            // pointer fails with BadPointer at that point, not when ShowManager is entered.
            var loader = new Func<bool, (Library result, Dictionary<string, List<Library>> categoryMap, IEnumerable<string> failedMap)>(
                (loadContents) =>
                {
                    var dataManager = new PersistentDataManager();
                    var result = GetLibrary(state);
                    var librariesOrderDeserialized = CppHelper.DeserializeMap(librariesOrder);

                    var categoryMap =
                        CppHelper.LoadLibrariesFromPaths(dataManager, paths, loadContents, librariesOrderDeserialized);

                    // Paths of libraries that failed to load are returned with the loaded ones so
                    // the caller can report them.
                    IEnumerable<string> failedMap = dataManager.LibraryErrors.Select(lib => lib.Path);

                    return (result, categoryMap, failedMap);
                });

            ToolManagerPreferences prefs = new ToolManagerPreferences()
            {
                Icon = null,
                DisableCoolant = false,
                DisableFeedsAndSpeeds = false,
                WarnOnDuplicateItemNumber = true,
                WarnOnDuplicateItemDescription = false,
                WarnOnDuplicateItemId = true,
                StartupFromSampleProject = false,
                Mode = mode,
                Culture = culture,
                ItemUnitSystem = unitSystem,
            };
            // The GUI thread is created on the first call only and reused by later calls, so every
            // window shares one dispatcher.
            if (CppHelper.dialogThread == null)
            {
                CppHelper.dialogThread = new Thread(() => {
                    Dispatcher.Run(); // now the dispatcher of the GUI thread is running
                })
                {
                    Name = "ToolManager GUI"
                };
                CppHelper.dialogThread.SetApartmentState(ApartmentState.STA); // WPF only allowed in STA apparently (no multithreading)
                CppHelper.dialogThread.Start(); // we need to start the thread so that the dispatcher can run
            }

            // Start() returns before the new thread has reached Dispatcher.Run, and FromThread
            // stays null until that thread's dispatcher exists, so this polls every 20 ms until it
            // appears.
            while (true)
            {
                CppHelper.dialogDispatcher = Dispatcher.FromThread(CppHelper.dialogThread); // we wait here until the dispatcher of the created thread is running
                if (CppHelper.dialogDispatcher != null) break;
                Thread.Sleep(20);
            }
            // Invoke blocks the calling host thread until ShowToolManager returns on the GUI
            // thread.
            CppHelper.dialogDispatcher.Invoke(() => { Util.ShowToolManager(prefs, loader, CppHelper.dialogDispatcher); });
        }

        public static Int32 CreateLibrary(String libraryName)
        {
            var lib = new Library { Name = libraryName };
            return Alloc<Library>(lib);
        }

        /// <summary>
        /// An unknown generated type is reported before the library pointer is resolved, so
        /// BadGenerateType takes precedence over BadPointer.
        /// </summary>
        public static String CreateItem(Int32 libraryPtr, String typeStr)
        {
            Type itemType = DataTypeHandler.GetLibraryItemType(typeStr);
            LibraryItem item = LibraryItem.GenerateFromType(itemType)!;
            CppHelper.NullCheck(item, new(APIErrorCode.BadItemType, $"Provided item type {itemType} is bad."));

            Library library = CppHelper.GetLibrary(libraryPtr);
            // The next number is taken before the item is added, so it is computed against the
            // library's existing items.
            int itemNumber = library.GetNextItemNumber(item);
            item.Parameters.Set<ItemNumber>(itemNumber);

            library.Add(item);

            // The caller identifies the new item by its guid string, which GetItemWithGuid accepts
            // later.
            return item.Parameters.Get<ItemGuid>().ToString();
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a milling cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericMillingTooltipPointIndex()
        {
            // A temporary assembly of this type is built only to read its default point index,
            // always in metric units, and map it to the external enum. The tooltip methods below
            // follow the same pattern.
            var internalAssembly = new Assembly(EAssemblyType.Milling, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a turning cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericTurningTooltipPointIndex()
        {
            var internalAssembly = new Assembly(EAssemblyType.Turning, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a boring cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericBoringTooltipPointIndex()
        {
            var internalAssembly = new Assembly(EAssemblyType.Boring, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a threading cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericThreadingTooltipPointIndex()
        {
            var internalAssembly = new Assembly(EAssemblyType.Threading, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a grooving cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericGroovingTooltipPointIndex()
        {
            var internalAssembly = new Assembly(EAssemblyType.Grooving, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a lathe drilling cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericLatheDrillingTooltipPointIndex()
        {
            var internalAssembly = new Assembly(EAssemblyType.LatheDrilling, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a point index to display as tooltip for a parting cutter.
        /// </summary>
        /// <returns>Default point index.</returns>
        public static ECutterPointIndex GetDefaultGenericPartingTooltipPointIndex()
        {
            var internalAssembly = new Assembly(EAssemblyType.Parting, 0);
            return CppHelper.MapInternalCutterPointIndexToExternal(internalAssembly.Parameters.Get<CutterPointIndex>(EUnitSystem.Metric));
        }

        /// <summary>
        /// Returns a milling tool profile for milling type tools.
        /// </summary>
        /// <returns>A new instance of milling tool profile.</returns>
        public static Int32 GetDefaultGenericMillingToolProfile()
        {
            // The profile is taken from a temporary assembly of this type and handed to the host
            // as an Int32 handle from Alloc. The profile methods below do the same.
            var internalAssembly = new Assembly(EAssemblyType.Milling, 0);
            var profile = GetProfile(internalAssembly);
            return Alloc(profile);
        }

        /// <summary>
        /// Returns a turning tool profile for turning type tools.
        /// </summary>
        /// <returns>A new instance of turning tool profile.</returns>
        public static Int32 GetDefaultGenericTurningToolProfile()
        {
            var internalAssembly = new Assembly(EAssemblyType.Turning, 0);
            var profile = GetProfile(internalAssembly);
            return Alloc(profile);
        }

        /// <summary>
        /// Returns a boring tool profile for boring type tools.
        /// </summary>
        /// <returns>A new instance of boring tool profile.</returns>
        public static Int32 GetDefaultGenericBoringToolProfile()
        {
            var internalAssembly = new Assembly(EAssemblyType.Boring, 0);
            var profile = GetProfile(internalAssembly);
            return Alloc(profile);
        }

        /// <summary>
        /// Returns a threading tool profile for threading type tools.
        /// </summary>
        /// <returns>A new instance of threading tool profile.</returns>
        public static Int32 GetDefaultGenericThreadingToolProfile()
        {
            var internalAssembly = new Assembly(EAssemblyType.Threading, 0);
            var profile = GetProfile(internalAssembly);
            return Alloc(profile);
        }

        /// <summary>
        /// Returns a grooving tool profile for grooving type tools.
        /// </summary>
        /// <returns>A new instance of grooving tool profile.</returns>
        public static Int32 GetDefaultGenericGroovingToolProfile()
        {
            var internalAssembly = new Assembly(EAssemblyType.Grooving, 0);
            var profile = GetProfile(internalAssembly);
            return Alloc(profile);
        }
    }

    #endregion

}
