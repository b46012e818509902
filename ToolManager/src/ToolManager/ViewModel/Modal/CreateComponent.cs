/*
 * Lets the user choose which concrete item type to create within one family of library item types.
 * It lists each candidate with a display name and a sort key, and titles itself from the family's
 * base type. The choice is passed to the CreateItem given to the constructor, which opens the next
 * modal. The back button just closes this one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model;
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
using ToolManager.ViewModel.Panel;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>
    /// Modal view model holding a fixed list of candidate types, set once in the constructor.
    /// </summary>
    class CreateComponent : IModal
    {
        public Int32 Width => 700;

        public Int32 Height => 440;

        public Panel.Panel PanelVM { get; }

        public IList<Type> ItemTypes { get; }

        public Type MainType { get; }

        /// <summary>
        /// Rebuilt on every read as tuples of display name, type and ordering key. An abstract type
        /// is named and ordered through the first concrete type that derives from it in its
        /// assembly. Types whose sample item reports TypeHasBeenReplaced are dropped.
        /// </summary>
        public IList<Tuple<String, Type, String>> ItemTypesWithData => this.ItemTypes.Select(v =>
        {
            // GenerateFromType cannot be used on the abstract type itself, so a concrete subtype
            // stands in for it when reading name and ordering.
            if (v.IsAbstract)
            {
                Type type = v.Assembly.GetTypes().Where(t => !t.IsAbstract && v.IsAssignableFrom(t)).First();

                return new Tuple<String, Type, String>(DataTypeHandler.GetAbstractTypeName(LibraryItem.GenerateFromType(type)), v,
                                                       DataTypeHandler.GetMillDrillCreateComponentOrdering(LibraryItem.GenerateFromType(type)));
            }
            else if (LibraryItem.GenerateFromType(v) is EndMill) return new Tuple<String, Type, String>(Resources.EndMill, v, DataTypeHandler.GetMillDrillCreateComponentOrdering(LibraryItem.GenerateFromType(v)));
            else return new Tuple<String, Type, String>(LibraryItem.GenerateFromType(v).Name, v, DataTypeHandler.GetMillDrillCreateComponentOrdering(LibraryItem.GenerateFromType(v)));
        }).Where(t => LibraryItem.GenerateFromType(t.Item2)?.TypeHasBeenReplaced != true).ToList().Pipe(a => a.First().Item3 == "" ? (IList<Tuple<String, Type, String>>)a.OrderBy(x => x.Item1).ToList()
                                                                                                                                    : (IList<Tuple<String, Type, String>>)a.OrderBy(x => x.Item3).ToList());
        /// <summary>
        /// The part after "Create " comes from DataTypeHandler.BaseTypeBasedInvoke, given MainType
        /// and a set of per-kind lambdas, and that part is lowercased. The Create prefix keeps its
        /// case, because ToLower applies only to the returned name.
        /// </summary>
        public String HeaderTitle => Resources.Create + " " + DataTypeHandler.BaseTypeBasedInvoke<Type, String>(this.MainType, this.MainType, t => t.Name.ToString(), null, null, null,
                                     _ => Resources.Mill, null, null, _ => Resources.TurningInsert.ToLower(),
                                     _ => Resources.ThreadingInsert, _ => Resources.PartingInsert.ToLower(), _ => Resources.GroovingInsert.ToLower(),
                                     _ => Resources.DrillLatheHolder.ToLower(), null, _ => Resources.ExternalTurningHolder, _ => Resources.BoringBar.ToLower(),
                                     _ => Resources.ThreadingHolder, _ => Resources.GroovingHolder, _ => Resources.PartingHolder).ToLower();

        public ICommand SelectTypeCommand { get; }

        /// <summary>Closes this modal, which shows the type choice under it again.</summary>
        public ICommand BackCommand { get; }

        /// <summary>
        /// Lets the caller hide the back button, for example when no type-choice modal lies
        /// underneath. It defaults to true.
        /// </summary>
        public Boolean ShowBackButton { get; }

        public CreateComponent(Type mainType, IList<Type> itemTypes, CreateItem createItem, Boolean showBackButton = true)
        {
            this.ItemTypes = itemTypes;
            this.MainType = mainType;
            this.ShowBackButton = showBackButton;
            // Pop is called with false, so closing this modal reports no result to the one below.
            this.BackCommand = new CallbackCommand(_ => true, _ => Base.Instance.Pop(false));

            // The command parameter must be a Type. Any other value is ignored, and no sub-modal
            // opens.
            this.SelectTypeCommand = new CallbackCommand(_ => true, i =>
            {
                if (i is Type t)
                {
                    createItem.ShowSubModal(t);
                }
            });
        }
    }
}
