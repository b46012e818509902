/*
 * Edit view model for a holder whose shape is driven by typed parameters. The constructor builds
 * one numeric entry per valid parameter and links its focus and mouse events to the render's
 * focused, hovered and pressed parameter. It also subscribes to render clicks and hovers, so that
 * pointing at a shape flags or selects the matching parameters. It then builds a list of
 * compatible insert shapes. AngleType turns a chosen insert into a head top angle through
 * ExpectedInsertToAngle, writes it to the parameter set and its entry, and runs UpdateDependencies
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Render;
using ToolManager.ViewModel.Data;

namespace ToolManager.ViewModel.Edit
{
    public class ParameterizedHolderEdit : ComponentEdit
    {
        /// <summary>
        /// Keyed by parameter type name, with the same keys as Parameters. Every flag starts false,
        /// render hovers set it, and render clicks clear it.
        /// </summary>
        public ForgivingDictionary<string, bool> MouseOverParameters { get; }
        /// <summary>
        /// Holds the IUpDown entries keyed by parameter type name. AngleType and HeadAngle look up
        /// the entry under "HeadTopAngle" and cast it to DoubleUpDown.
        /// </summary>
        public IDictionary<string, object> Parameters { get; }

        public ParameterizedHolderEdit(HolderVM holderVM, bool partOfAssemblyEdit) : base(holderVM, partOfAssemblyEdit)
        {
            Render.RenderItemClickedEvent += OnRenderItemSelected;
            Render.RenderItemMouseOverEvent += OnRenderItemMouseOver;

            var builder = new ForgivingDictionary<string, object>();

            foreach (var validPm in CloneVM.Item.ValidParameters.Keys)
            {
                IUpDown entry;
                // The kind of entry follows the runtime type of the current value: an int gets an
                // integer entry, while a double or any other value gets a double entry.
                if (CloneVM.Item.Parameters.GetByType(validPm).ObjectValue is double)
                    entry = CreateDoubleUpDown(validPm);
                else if (CloneVM.Item.Parameters.GetByType(validPm).ObjectValue is int)
                    entry = CreateIntegerUpDown(validPm);
                else
                    entry = CreateDoubleUpDown(validPm);

                builder.Add(validPm.Name, entry);

                // Each foreach iteration has its own validPm, so every handler refers to the
                // parameter of its own entry.
                entry.FocusAcquired += (s, e) => { Render.FocusedParameter = validPm; };
                entry.MouseEnter += (s, e) => { Render.MouseOverParameter = validPm; };
                entry.MouseLeave += (s, e) => { Render.MouseOverParameter = null; };
                entry.MouseDown += (s, e) => { Render.MouseDownParameter = validPm; };
            }

            // Pairs every key in builder with false, so that later writes keyed by parameter name
            // find a matching entry.
            MouseOverParameters = new ForgivingDictionary<string, bool>(
                builder.AsEnumerable().Select(p => (p.Key, false)));

            Parameters = builder;

            // Only insert types whose compatibility result for this holder is true are kept, and
            // they stay in this fixed order.
            AngleList = new List<ListItem>()
            {
                new( typeof(TurningInsertC), Resources.InsertC ),
                new( typeof(TurningInsertD), Resources.InsertD ),
                new( typeof(TurningInsertS), Resources.InsertS ),
                new( typeof(TurningInsertT), Resources.InsertT ),
                new( typeof(TurningInsertK), Resources.InsertK ),
                new( typeof(TurningInsertV), Resources.InsertV ),
                new( typeof(TurningInsertW), Resources.InsertW )
            }.Where(e => Connection.GetCompatibleTypes(CloneVM.Item)[e.Tag as Type]).ToList();

            // Custom is added after filtering, so it is always offered and ends up last; the
            // AngleType getter falls back to this last entry.
            AngleList.Add(new ListItem(typeof(TurningInsert), Resources.Custom));

            // For an L holder, the single V entry is replaced by Vertical then Horizontal, because
            // Horizontal is inserted first and Vertical is then inserted at the same index. The
            // two differ only by name, which ExpectedInsertToAngle reads.
            if (CloneVM.Item is ExternalTurningLHolder)
            {
                var index = AngleList.IndexOf(AngleList.FirstOrDefault(e => e.Name == Resources.InsertV));
                AngleList.RemoveAt(index);
                AngleList.Insert(index, new ListItem(typeof(TurningInsertV), Resources.InsertVHorizontal));
                AngleList.Insert(index, new ListItem(typeof(TurningInsertV), Resources.InsertVVertical));
            }
            else if (CloneVM.Item is ExternalTurningSHolder)
                AngleList = new List<ListItem>() { new ListItem(typeof(TurningInsert), Resources.Custom) };

            // Falls back to 0 when the holder has no HeadTopAngle parameter.
            headAngle = CloneVM.Item.Parameters.GetParameter<HeadTopAngle>()?.Value ?? 0;
        }

        protected override void OnRenderItemSelected(object sender, IRenderItem ir)
        {
            // A shape input is either a collection of types, each paired with 0, or a single type
            // with its index; any other case throws.
            var list = ir.ShapeInput
                .Match(
                    p => p.Select(pr => (pr, 0)).ToList(),
                    (p, i) => new List<(Type, int)> { (p, i) },
                    _ => throw new NotImplementedException()
                );

            // Clicking a shape clears the hover flag of each parameter it stands for before the
            // click is handled.
            foreach (var (type, _) in list)
                MouseOverParameters[type.Name] = false;

            OnRenderItemClicked(list);
        }

        protected override void OnRenderItemMouseOver(object sender, (IRenderItem, bool) tuple)
        {
            var (ir, b) = tuple;
            foreach (var type in ir.ShapeInput.Match(
                         p => p.Select(pr => (pr, 0)).ToList(),
                         (p, i) => new List<(Type, int)> { ( p, i ) },
                         _ => throw new NotImplementedException()
                     ).Select(pp => pp.Item1))
                MouseOverParameters[type.Name] = b;

            // Signals a change of the whole dictionary so bindings reread every flag.
            OnPropertyChanged("MouseOverParameters");
        }

        /// <summary>
        /// Double clicks on render items are ignored in this editor.
        /// </summary>
        protected override void OnRenderItemDoubleClicked(object sender, IRenderItem ir)
        {
        }

        #region Heights

        public override string ViewTitle => string.Format(Resources.EditingHolderX, OriginalItemVM.Item.Name);
        public IList<ListItem> AngleList { get; }

        public ListItem AngleType
        {
            // Returns the first entry whose expected angle equals the current HeadTopAngle, so
            // list order breaks ties. For an L holder at 80, V Horizontal (80) is chosen over V
            // Vertical (35) only if no earlier entry also yields 80.
            get => AngleList.FirstOrDefault(f =>
                ExpectedInsertToAngle(f.Tag as Type, CloneVM.Item as Holder, f.Name) ==
                CloneVM.Item.Parameters.GetParameter<HeadTopAngle>()?.Value) ?? AngleList.Last();
            set
            {
                var expected = ExpectedInsertToAngle(value.Tag as Type, CloneVM.Item as Holder, value.Name);
                var old = CloneVM.Item.Parameters.GetParameter<HeadTopAngle>()?.Value;
                // Nothing changes when the insert has no expected angle, the holder has no
                // HeadTopAngle, or the angle is already equal.
                if (expected is null || old is null || expected == old) return;

                CloneVM.Item.Parameters.Set<HeadTopAngle>(expected.Value);
                Render.SelectedItemIndex = default;
                Render.FocusedParameter = typeof(HeadTopAngle);
                (Parameters["HeadTopAngle"] as DoubleUpDown).ValueD = expected.Value;

                // Runs last, so dependent values are computed from the new angle.
                UpdateDependencies();
            }
        }

        /// <summary>
        /// Kept apart from the parameter: the AngleType setter does not update it.
        /// </summary>
        private double headAngle;

        public double HeadAngle
        {
            get => headAngle;
            set
            {
                if (headAngle == value) return;
                // A null HeadTopAngle entry leaves the cached angle unchanged.
                if (Parameters["HeadTopAngle"] is null) return;

                headAngle = value;
                Render.SelectedItemIndex = default;
                Render.FocusedParameter = typeof(HeadTopAngle);
                (Parameters["HeadTopAngle"] as DoubleUpDown).ValueD = value;

                // Passing null follows the INotifyPropertyChanged convention that all properties
                // changed.
                OnPropertyChanged(null);
            }
        }

        /// <summary>
        /// Dispatches on insertType to the delegate in the matching position, each of which maps
        /// the holder to an expected head top angle. Several delegates depend on the holder
        /// subtype: K, B or R external holders give 100 and others 80; BoringBarF or
        /// ExternalTurningFHolder give 90 and others 60. name matters only for an L holder, where
        /// the Horizontal label gives 80 and any other name gives 35.
        /// </summary>
        private double? ExpectedInsertToAngle(Type insertType, Holder item, string name = "") =>
            DataTypeHandler.SubTypeBasedInvoke<Holder, double?>(insertType, item,
                _ => null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                x => x switch
                {
                    ExternalTurningKHolder or ExternalTurningBHolder or ExternalTurningRHolder => 100,
                    _ => 80
                },
                _ => 55,
                _ => 55,
                null,
                null,
                _ => 90,
                x => x switch
                {
                    BoringBarF or ExternalTurningFHolder => 90,
                    _ => 60
                },
                x => x switch
                {
                    ExternalTurningLHolder when name == Resources.InsertVHorizontal => 80,
                    _ => 35
                },
                _ => 80,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null);

        #endregion

        /// <summary>
        /// Resizing the window changes nothing in this editor.
        /// </summary>
        public override void SetNewWindowSize(double prevWindowWidth, double prevWindowHeight, double newWindowWidth, double newWindowHeight)
        {
            
        }
    }
}
