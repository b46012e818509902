/*
 * Offers the ways to start a new assembly in the focused panel's selected library: an empty one, a
 * default one of a given machining kind, or one built around a chosen cutter. Each kind has a
 * static check that scans the model assembly for supported holder and cutter types and compares
 * them with the Mode setting, and each default-assembly command uses its check as CanExecute.
 * Every command reserves an item number from the selected library, closes all modals with true,
 * and then hands the assembly to the focused panel. The quick path opens a component picker first
 * and does the rest in its close callback.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using ToolManager.Model;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using ToolManager.Model.LibraryItems.Cutters.PartingInserts;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.DrillLatheHolders;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.ThreadingHolders;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.Parameters;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>
    /// Modal view model behind the assembly creation dialog; it keeps no state of its own beyond
    /// its commands.
    /// </summary>
    public class CreateAssembly : IModal
    {
        public Int32 Width => 700;

        public Int32 Height => 440;

        public String HeaderTitle => Resources.CreateAssembly;

        /// <summary>
        /// Milling differs from the other checks: it needs a supported MillingHolder and at least
        /// one supported Mill or Drill type, so a holder alone is not enough. Like every check
        /// here, it scans the types again and generates sample items on each read.
        /// </summary>
        public static System.Boolean MillingIsSupported => new MillingHolder().IsSupported && typeof(LibraryItem).Assembly.GetTypes().Where(t => (typeof(Mill).IsAssignableFrom(t) ||
                                                                                                                       typeof(Drill).IsAssignableFrom(t)) &&
                                                                                                               LibraryItem.GenerateFromType(t)?.IsSupported == true).Any()
                                                         && (Properties.Settings.Default.Mode == EMode.Milling || Properties.Settings.Default.Mode == EMode.Mixed);
        /// <summary>
        /// True when any type deriving from ExternalTurningHolder or TurningInsert yields a
        /// supported item, so one supported holder with no supported insert still counts. The Mode
        /// setting must also be Turning or Mixed. The checks below follow the same pattern for
        /// their own holder and insert bases.
        /// </summary>
        public static System.Boolean TurningIsSupported => typeof(LibraryItem).Assembly.GetTypes().Where(t => typeof(ExternalTurningHolder).IsAssignableFrom(t) ||
                                                                                               typeof(TurningInsert).IsAssignableFrom(t)).Any(t => LibraryItem.GenerateFromType(t)?.IsSupported == true)
                                                             && (Properties.Settings.Default.Mode == EMode.Turning || Properties.Settings.Default.Mode == EMode.Mixed);
        public static System.Boolean BoringIsSupported => typeof(LibraryItem).Assembly.GetTypes().Where(t => typeof(BoringBar).IsAssignableFrom(t) ||
                                                                                             typeof(TurningInsert).IsAssignableFrom(t)).Any(t => LibraryItem.GenerateFromType(t)?.IsSupported == true)
                                                       && (Properties.Settings.Default.Mode == EMode.Turning || Properties.Settings.Default.Mode == EMode.Mixed);
        public static System.Boolean ThreadingIsSupported => typeof(LibraryItem).Assembly.GetTypes().Where(t => typeof(ThreadingHolder).IsAssignableFrom(t) ||
                                                                                                  typeof(ThreadingInsert).IsAssignableFrom(t)).Any(t => LibraryItem.GenerateFromType(t)?.IsSupported == true)
                                                             && (Properties.Settings.Default.Mode == EMode.Turning || Properties.Settings.Default.Mode == EMode.Mixed);
        public static System.Boolean GroovingIsSupported => typeof(LibraryItem).Assembly.GetTypes().Where(t => typeof(GroovingHolder).IsAssignableFrom(t) ||
                                                                                                  typeof(GroovingInsert).IsAssignableFrom(t)).Any(t => LibraryItem.GenerateFromType(t)?.IsSupported == true)
                                                             && (Properties.Settings.Default.Mode == EMode.Turning || Properties.Settings.Default.Mode == EMode.Mixed);
        public static System.Boolean LatheDrillingIsSupported => typeof(LibraryItem).Assembly.GetTypes().Where(t => typeof(DrillLatheHolder).IsAssignableFrom(t) ||
                                                                                                  typeof(Drill).IsAssignableFrom(t)).Any(t => LibraryItem.GenerateFromType(t)?.IsSupported == true)
                                                             && (Properties.Settings.Default.Mode == EMode.Turning || Properties.Settings.Default.Mode == EMode.Mixed);
        public static System.Boolean PartingIsSupported => typeof(LibraryItem).Assembly.GetTypes().Where(t => typeof(PartingHolder).IsAssignableFrom(t) ||
                                                                                                 typeof(PartingInsert).IsAssignableFrom(t)).Any(t => LibraryItem.GenerateFromType(t)?.IsSupported == true)
                                                         && (Properties.Settings.Default.Mode == EMode.Turning || Properties.Settings.Default.Mode == EMode.Mixed);

        /// <summary>
        /// Builds every command once. Each one reads Main.Instance when it runs, so it acts on
        /// whichever panel is focused at that moment.
        /// </summary>
        public CreateAssembly()
        {
            // Always executable. Unlike the default commands, it builds a bare Assembly and writes
            // the item number into its parameters itself.
            this.CreateEmptyAssembly = new CallbackCommand(a => true, a =>
            {
                // A fresh Assembly is passed only to tell the library what kind of item needs a
                // number. The number is read before any modal is closed.
                Int32 i = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());

                Assembly assembly = new Assembly();
                assembly.Parameters.Set<ItemNumber>(i);

                // Modals are closed before the panel receives the new assembly, so the panel works
                // with no dialog on top. The same order is used in every command below.
                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // Enabled only while MillingIsSupported holds. The typed Assembly constructor takes
            // the kind and the reserved number together.
            this.CreateDefaultMillingAssembly = new CallbackCommand(a => CreateAssembly.MillingIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.Milling, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // The same steps as the milling command, for a turning assembly gated by
            // TurningIsSupported.
            this.CreateDefaultTurningAssembly = new CallbackCommand(a => CreateAssembly.TurningIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.Turning, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // The same steps, for a boring assembly gated by BoringIsSupported.
            this.CreateDefaultBoringAssembly = new CallbackCommand(a => CreateAssembly.BoringIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.Boring, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // The same steps, for a threading assembly gated by ThreadingIsSupported.
            this.CreateDefaultThreadingAssembly = new CallbackCommand(a => CreateAssembly.ThreadingIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.Threading, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // The same steps, for a grooving assembly gated by GroovingIsSupported.
            this.CreateDefaultGroovingAssembly = new CallbackCommand(a => CreateAssembly.GroovingIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.Grooving, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // The same steps, for a lathe drilling assembly gated by LatheDrillingIsSupported.
            this.CreateDefaultLatheDrillingAssembly = new CallbackCommand(a => CreateAssembly.LatheDrillingIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.LatheDrilling, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // The same steps, for a parting assembly gated by PartingIsSupported.
            this.CreateDefaultPartingAssembly = new CallbackCommand(a => CreateAssembly.PartingIsSupported, a =>
            {
                Int32 itemNumber = Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library.GetNextItemNumber(new Assembly());
                Assembly assembly = new Assembly(EAssemblyType.Parting, itemNumber);

                Base.Instance.PopAllModals(true);
                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
            });

            // Lets the user pick a cutter, then mounts it in the first existing holder that can
            // take it. If no such holder exists, it creates a new holder for the cutter.
            this.QuickCreateAssembly = new CallbackCommand(obj => true, obj =>
            {
                // Limits the picker to Cutter items, searched across all libraries.
                CompatibilityDictionary<LibraryItem> types = new CompatibilityDictionary<LibraryItem>();
                types.Add<Cutter>();

                Assembly assembly = new Assembly();
                SelectComponent vm = new SelectComponent(Main.Instance.GetAllLibraries(), types);

                Base.Instance.Push(vm, res =>
                {
                    // A false result means the picker was cancelled and nothing is created. A
                    // selection that is not a Cutter also creates nothing.
                    if (res == false) return;
                    else if (vm.SelectedItem.Item is Cutter cutter)
                    {
                        // The lower libraries are searched after the two libraries listed first.
                        IEnumerable<Library> libraries = Main.Instance.LowerLibraries.Select(v => v.Library);

                        // The search order is the focused panel's selected library, then the
                        // cutter's own library, then the lower libraries. If one library appears
                        // twice, it is scanned again, but the first match returns anyway.
                        foreach (Library library in new Library[] { Main.Instance.FocusedPanelViewModel.SelectedLibrary.Library, cutter.Library }.Concat(libraries))
                        {
                            // Keeps items whose runtime type is a compatible parent type or derives
                            // from one, and only those that are Components.
                            foreach (Component component in Connection.GetParentCompatibleTypes(cutter)
                                .Keys
                                .SelectMany(k => library.Where(item => k.IsAssignableFrom(item.GetType())))
                                .OfType<Component>())
                            {
                                // Skips holders whose "Cutter" connection slot is null, because
                                // the cutter is attached under that name below.
                                if (component.Connections["Cutter"] == null) continue;

                                // The first usable holder ends the search. The item number is
                                // assigned, the holder becomes the root, and the cutter is hung on
                                // its "Cutter" connection. This happens before the panel receives
                                // the assembly.
                                Base.Instance.PopAllModals(true);
                                Main.Instance.FocusedPanelViewModel.SetItemNumberOfAssembly(assembly);
                                assembly.AttachComponentAsRoot(component);
                                assembly.AttachComponent(component, cutter, "Cutter");
                                Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
                                return;
                            }
                        }
                        {
                            // Reached only when no library holds a usable component.
                            // DataTypeHandler builds a holder matching the cutter, and it gets a
                            // fixed description so it can be recognised as new.
                            Holder holder = DataTypeHandler.CreateCompatibleHolder(cutter);
                            holder.Parameters.Set<Description>("New empty holder");
                            Main.Instance.FocusedPanelViewModel.SetItemNumberOfAssembly(assembly);
                            assembly.AttachComponentAsRoot(holder);
                            assembly.AttachComponent(holder, cutter, "Cutter");

                            // In this branch the item number is set before the modals are closed,
                            // the reverse of the search branch; neither step reads the other's
                            // result.
                            Base.Instance.PopAllModals(true);
                            Main.Instance.FocusedPanelViewModel.CreateAssembly(assembly);
                        }
                    }
                });
            });
        }

        /// <summary>
        /// Opens an empty assembly, with no holder or cutter attached.
        /// </summary>
        public ICommand CreateEmptyAssembly { get; }

        public ICommand CreateDefaultMillingAssembly { get; }

        public ICommand CreateDefaultTurningAssembly { get; }

        public ICommand CreateDefaultBoringAssembly { get; }

        public ICommand CreateDefaultThreadingAssembly { get; }

        public ICommand CreateDefaultGroovingAssembly { get; }

        public ICommand CreateDefaultLatheDrillingAssembly { get; }

        public ICommand CreateDefaultPartingAssembly { get; }

        /// <summary>
        /// Opens the cutter picker described in the constructor.
        /// </summary>
        public ICommand QuickCreateAssembly { get; }
    }
}
