/*
 * Opens the tool manager dialog and migrates its libraries first. ShowToolManager copies the
 * preferences into the application settings and picks the UI language. It resets and initializes
 * the Base and Main instances, loads the libraries through the caller's loader, migrates them and
 * shows the Base window modally. Migration gives every item a non-empty ItemGuid and turns holder
 * segments kept on a cutter into a separate holder plus an assembly joining the two. The remaining
 * members walk the WPF logical tree and gather parameter keywords for debug checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel;

using CultureInfo = System.Globalization.CultureInfo;

namespace ToolManager.Helpers
{
    public static class Util
    {
        /// <summary>
        /// Climbs from the parent of child upward and returns the first ancestor that is a T; child
        /// itself is never tested, and null comes back once the root is passed without a match.
        /// </summary>
        public static T GetParentElement<T>(DependencyObject child)
            where T : class
        {
            var parentObject = LogicalTreeHelper.GetParent(child);

            // we've reached the end of the tree
            if (parentObject == null)
                return null;

            var parent = parentObject as T;

            return parent ?? GetParentElement<T>(parentObject);
        }

        /// <summary>
        /// ShowToolManager uses this to make the calling thread's active window the owner of the
        /// dialog.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetActiveWindow();

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        public static void MigrateLibrary(Library library)
        {
            // An item keeps a non-empty ItemGuid; one that lacks the parameter or holds Guid.Empty
            // gets a fresh Guid.
            foreach (var item in library)
            {
                if (item.Parameters.Has<ItemGuid>())
                {
                    if (item.Parameters.Get<ItemGuid>(new Guid()) != Guid.Empty)
                        continue;
                }
                item.Parameters.Set<ItemGuid>(Guid.NewGuid());
            }

            // ToList takes a snapshot, so the holders and assemblies added inside the loop are not
            // themselves enumerated.
            foreach (var cutter in library.OfType<Cutter>().ToList())
            {
                if (!cutter.Parameters.Has<HolderSegments>())
                    continue;
                // Only cutters whose HolderSegments list has at least one entry are split; a
                // cutter with an empty list keeps it.
                if (cutter.Parameters.Get<HolderSegments>(null).Any())
                {
                    var holder = new MillingHolder();
                    var cutterDescription = cutter.Parameters.Get<Description>(null);
                    var cutterId = cutter.Parameters.Get<ItemId>(null);
                    var cutterNumber = cutter.Parameters.Get<ItemNumber>(0);
                    string compLabel;
                    // Names the cutter by the first of these it has: a description in quotes, an
                    // id, or a positive number prefixed with '#', else a generic resource text;
                    // with no description and id "T5" the label is "#T5".
                    if (cutterDescription != "")
                        compLabel = $"'{cutterDescription}'";
                    else if (cutterId != "")
                        compLabel = $"#{cutterId}";
                    else if (cutterNumber > 0)
                        compLabel = $"#{cutterNumber}";
                    else
                        compLabel = Resources.ComponentWithNoDescIdNum;
                    // The holder receives a clone of the cutter's HolderSegments parameter rather
                    // than the same parameter object.
                    holder.Parameters.Set(cutter.Parameters.GetParameter<HolderSegments>().Clone());
                    holder.Parameters.Set<Description>(string.Format(Resources.HolderFromX, compLabel));
                    holder.Parameters.Set<ItemNumber>(library.GetNextItemNumber(holder));
                    holder.Parameters.Set<ItemGuid>(Guid.NewGuid());
                    holder.Library = cutter.Library;
                    library.Add(holder);
                    var assembly = new Assembly();
                    assembly.Parameters.Set<Description>(string.Format(Resources.AssemblyFromX, compLabel));
                    assembly.Parameters.Set<ItemNumber>(library.GetNextItemNumber(assembly));
                    assembly.Parameters.Set<ItemGuid>(Guid.NewGuid());
                    // The holder becomes the assembly root, with the cutter attached to it under
                    // the name "Cutter".
                    assembly.AttachComponentAsRoot(holder);
                    assembly.AttachComponent(holder, cutter, "Cutter");
                    library.Add(assembly);

                    // With the segments removed, running the migration again on the same library
                    // creates no second holder for this cutter.
                    cutter.Parameters.Clear<HolderSegments>();
                }
            }
        }

        public static void MigrateLibraries(IList<Library> libraries)
        {
            foreach (var lib in libraries)
                MigrateLibrary(lib);
        }

        /// <summary>
        /// Calls to this method exist only in builds with the DEBUG symbol. It makes one instance
        /// of each concrete LibraryItem type to list component keywords, and lists parameter
        /// keywords, value keywords included, that occur more than once.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private static void RunAsserts()
        {
            var keywords = typeof(Component).Assembly.GetTypes()
                .Where(t => typeof(LibraryItem).IsAssignableFrom(t))
                .Where(t => !t.IsAbstract)
                .Select(t => LibraryItem.GenerateFromType(t))
                .OfType<Component>()
                .Select(li => li.Keyword);

            var paramkeywords = typeof(Parameter).Assembly.GetTypes()
                .Where(t => typeof(Parameter).IsAssignableFrom(t))
                .Where(t => !t.IsAbstract)
                .Select(t => LibraryItem.GenerateFromType(t))
                .OfType<Parameter>()
                .SelectMany(p => UnfoldParamKeywords(p))
                .GroupBy(x => x)
                .Where(g => g.Count() > 1)
                .Select(y => y.Key)
                .ToList();
        }


        /// <summary>
        /// Lazily yields one ValueKeyword per enum member for the listed enum-valued parameter
        /// types, each read from a fresh instance set to that member, and then yields p.Keyword
        /// last for every parameter.
        /// </summary>
        public static IEnumerable<string> UnfoldParamKeywords(Parameter p)
        {
            if (p is Coolant)
            {
                foreach (ECoolant coolantType in Enum.GetValues(typeof(ECoolant)).Cast<ECoolant>())
                {
                    var param = Activator.CreateInstance(typeof(Coolant)) as Coolant;
                    param.Value = coolantType;
                    yield return param.ValueKeyword;
                }
            }
            else if (p is Material)
            {
                foreach (EMaterial materialType in Enum.GetValues(typeof(EMaterial)).Cast<EMaterial>())
                {
                    var param = Activator.CreateInstance(typeof(Material)) as Material;
                    param.Value = materialType;
                    yield return param.ValueKeyword;
                }
            }
            else if (p is ItemUnitSystem)
            {
                foreach (EUnitSystem UnitType in Enum.GetValues(typeof(EUnitSystem)).Cast<EUnitSystem>())
                {
                    var param = Activator.CreateInstance(typeof(ItemUnitSystem)) as ItemUnitSystem;
                    param.Value = UnitType;
                    yield return param.ValueKeyword;
                }
            }
            else if (p is CenterDrillType)
            {
                foreach (ECenterDrillType ct in Enum.GetValues(typeof(ECenterDrillType)).Cast<ECenterDrillType>())
                {
                    var param = Activator.CreateInstance(typeof(CenterDrillType)) as CenterDrillType;
                    param.Value = ct;
                    yield return param.ValueKeyword;
                }
            }
            else if (p is Orientation)
            {
                foreach (var orientation in Enum.GetValues(typeof(EOrientation)).Cast<EOrientation>())
                {
                    var param = Activator.CreateInstance(typeof(Orientation)) as Orientation;
                    param.Value = orientation;
                    yield return param.ValueKeyword;
                }
            }

            yield return p.Keyword;
        }

        /// <summary>
        /// Switches the thread cultures and saves the name only when a resource set exists for
        /// exactly that culture, since tryParents is false. If no such set exists, or the name is
        /// not a valid culture and the constructor throws, the settings store the current UI
        /// culture name instead.
        /// </summary>
        private static void SetToolManagerLanguage(string culture)
        {
            try
            {
                var cultureInfo = new CultureInfo(culture);
                var resourceManager = new ResourceManager(typeof(Resources));
                if (resourceManager.GetResourceSet(cultureInfo, true, false) != null)
                {
                    Thread.CurrentThread.CurrentCulture = cultureInfo;
                    Thread.CurrentThread.CurrentUICulture = cultureInfo;
                    Properties.Settings.Default.Culture = culture;
                }
                else
                {
                    Properties.Settings.Default.Culture =
                        CultureInfo.CurrentUICulture.Name;
                }
            }
            catch
            {
                Properties.Settings.Default.Culture =
                        CultureInfo.CurrentUICulture.Name;
            }
        }

        /// <summary>
        /// Returns the Base window's dialog result. The loader is called with false for the startup
        /// load and with true inside the callback pushed with Main.
        /// </summary>
        public static bool? ShowToolManager(ToolManagerPreferences preferences,
            Func<bool, (Library primaryLibrary,
            Dictionary<string, List<Library>> secondaryLibraries,
            IEnumerable<string> failedPaths)> loader,
            Dispatcher dialogDispatcher = null
            )
        {
            Properties.Settings.Default.Mode = preferences.Mode;
            Properties.Settings.Default.ItemUnitSystem = preferences.ItemUnitSystem;
            SetToolManagerLanguage(preferences.Culture);
            // Both instances are reset before the new Base window is built and passed to
            // Base.Initialize; Main is initialized only after the libraries are loaded and
            // migrated.
            Base.ResetInstance();
            Main.ResetInstance();
            var win = new View.Base();
            Base.Initialize(preferences, win);
            (Library primaryLibrary,
            Dictionary<string, List<Library>> secondaryLibraries,
            IEnumerable<string> failedPaths) = loader(false);
            // The primary library is shown under the CurrentDocument resource name, and the
            // original name is kept so the callback can restore it before saving.
            var primaryOriginalName = primaryLibrary.Name;
            primaryLibrary.Name = Resources.CurrentDocument;

            // Migrate so that it's possible for old libraries to use new features in new software
            MigrateLibrary(primaryLibrary);
            foreach (var libs in secondaryLibraries)
            {
                MigrateLibraries(libs.Value);
            }
            Main.Initialize(primaryLibrary, secondaryLibraries);
            var mainWindow = new View.Main { DataContext = Main.Instance };
            // The callback reloads the libraries with loader(true) and saves them. The primary
            // library is saved only when started from the sample project, to the ToolsUpper folder
            // beside the executing assembly. Each secondary library is saved to its dictionary key
            // path where it has no file yet (SaveLibrary); the lower panel writes the changes of a
            // library that has one as they are made.
            Base.Instance.Push(Main.Instance, _ =>
            {
                var persistentDataManager = new PersistentDataManager();
                if (dialogDispatcher == null)
                    dialogDispatcher = Dispatcher.CurrentDispatcher;
                (primaryLibrary,
                secondaryLibraries,
                failedPaths) = loader(true);
                if (preferences.StartupFromSampleProject)
                {
                    primaryLibrary.Name = primaryOriginalName;
                    persistentDataManager.SaveLibrary(primaryLibrary, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"ToolsUpper"));
                }
                foreach (var libs in secondaryLibraries)
                {
                    foreach (var lib in libs.Value)
                    {
                        persistentDataManager.SaveLibrary(lib, libs.Key);
                    }
                }
                return;
            });


            // From the sample project the window is shown without an owner. Otherwise its Win32
            // owner is the calling thread's active window, and any exception on that path is
            // rethrown wrapped, with the original as the inner exception.
            if (preferences.StartupFromSampleProject)
            {
                return win.ShowDialog();
            }
            else
            {
                try
                {
                    var wih = new WindowInteropHelper(win);
                    wih.Owner = GetActiveWindow();
                    return win.ShowDialog();
                }
                catch (Exception e)
                {
                    throw new Exception("I HAVE INNER EXCEPTION", e);
                }
            }
        }
    }
}
