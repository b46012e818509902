/*
 * Draws one library item as a 2D profile. The item is fetched through a callback at every Update,
 * so one renderer can follow a changing selection. Update regenerates the shape and computes one
 * uniform scale and centring offsets. It hands ShapeRenderer a point mapping and a length mapping,
 * forwards each drawn leaf's events as this renderer's events, and adds rulers moved by a matrix
 * equal to the point mapping. Failures in shape or ruler generation are swallowed, leaving an
 * empty drawing or one without rulers. Selection, hover and parameter-highlight state is held here
 * for the view, and leaf indices hold only until the next Update.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Media;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Render;
using ToolManager.ViewModel.Ruler;
using Point = ToolManager.Model.Geometry.Point;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.ViewModel.Rendering
{
    /// <summary>
    /// The 2D profile of one library item, fitted into the area the view gives it (SetDimensions).
    /// Items holds the drawn shapes; clicks and hovers on them are passed on as events, and the
    /// parameter an input has the focus of, the mouse over or the mouse down on is kept for the
    /// view to highlight. With a ruler generator, the item's dimension rulers are drawn with it.
    /// </summary>
    public class ItemRender : IRender, INotifyPropertyChanged
    {
        /// <summary>
        /// Called at each Update and may return null, which draws nothing.
        /// </summary>
        private readonly Func<LibraryItem> item;
        /// <summary>
        /// Takes the value lookup and the ruler distance and builds a generator. When it is null,
        /// no rulers are drawn.
        /// </summary>
        private readonly Func<Func<string, double?>, double, RulerGenerator> rulerGenerator;
        /// <summary>
        /// The area used until SetDimensions gives the view's real size.
        /// </summary>
        private double width = 400, height = 400;
        /// <summary>
        /// Index into Leaves, so it refers to the drawing as of the last Update.
        /// </summary>
        private int? selectedItemIndex;
        private Type focusedParameter, mouseOverParameter, mouseDownParameter;

        /// <summary>
        /// Drawing does not start here. The first drawing comes from Update, SetDimensions or
        /// IRender.Render.
        /// </summary>
        public ItemRender(Func<LibraryItem> item, bool isInteractable, Func<Func<string, double?>, double, RulerGenerator> rulerGenerator = null)
        {
            this.item = item;
            this.rulerGenerator = rulerGenerator;
            IsInteractable = isInteractable;
        }

        /// <summary>
        /// These events are raised by handlers attached to each leaf in Update, and they pass the
        /// leaf itself.
        /// </summary>
        public event EventHandler<IRenderItem> RenderItemClickedEvent;
        public event EventHandler<IRenderItem> RenderItemDoubleClickedEvent;
        /// <summary>
        /// Carries the leaf and its IsMouseOver state at the moment of the change.
        /// </summary>
        public event EventHandler<(IRenderItem, bool)> RenderItemMouseOverEvent;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsInteractable { get; }

        /// <summary>
        /// Holds the one rendered root after a successful Update and is empty otherwise.
        /// </summary>
        public ObservableCollection<IRenderItem> Items { get; } = new ObservableCollection<IRenderItem>();

        public double Width => width;
        public double Height => height;

        /// <summary>The drawn leaves, in drawing order.</summary>
        public IList<IRenderItem> Leaves => Items.SelectMany(Flatten).ToList();

        /// <summary>The marks of the item's rulers, in the frame of the drawn shape.</summary>
        public ObservableCollection<IRulerRenderElement> RulerElements { get; } = new ObservableCollection<IRulerRenderElement>();

        /// <summary>What the view draws: the leaves, then the ruler marks over them.</summary>
        public IList<object> Drawing => Leaves.Cast<object>().Concat(RulerElements).ToList();

        /// <summary>
        /// This and the parameter properties below raise a change on every set, even when the value
        /// is unchanged.
        /// </summary>
        public int? SelectedItemIndex
        {
            get => selectedItemIndex;
            set { selectedItemIndex = value; OnPropertyChanged(nameof(SelectedItemIndex)); }
        }

        public Type FocusedParameter
        {
            get => focusedParameter;
            set { focusedParameter = value; OnPropertyChanged(nameof(FocusedParameter)); }
        }

        public Type MouseOverParameter
        {
            get => mouseOverParameter;
            set { mouseOverParameter = value; OnPropertyChanged(nameof(MouseOverParameter)); }
        }

        public Type MouseDownParameter
        {
            get => mouseDownParameter;
            set { mouseDownParameter = value; OnPropertyChanged(nameof(MouseDownParameter)); }
        }

        public void SetDimensions(double width, double height)
        {
            // A zero or negative size, such as a view that has collapsed, is ignored. The previous
            // size and drawing are kept.
            if (width <= 0 || height <= 0)
                return;
            this.width = width;
            this.height = height;
            Update();
        }

        void IRender.Render() => Update();

        /// <summary>
        /// Regenerates the item's shape and fits it, kept in proportion, into the area less the
        /// canvas margin. An item whose shape cannot be generated (for example while a value is
        /// out of range) shows nothing.
        /// </summary>
        public void Update()
        {
            // Clearing and notifying first means every early return below leaves an empty drawing
            // instead of a stale one.
            Items.Clear();
            RulerElements.Clear();
            OnPropertyChanged(nameof(Leaves));
            OnPropertyChanged(nameof(Drawing));
            var libraryItem = item();
            if (libraryItem == null)
                return;
            IShape shape;
            try
            {
                // Any exception from shape generation is caught below and shows nothing.
                shape = libraryItem.GenerateShape();
            }
            catch (Exception)
            {
                return;
            }
            if (shape == null)
                return;

            var (min, max) = shape.GetBounds();
            double margin = ShapeRenderer.CanvasMargin;
            // Each extent is kept above zero so a flat shape does not divide by zero. A zero width
            // gives a huge horizontal factor, so Min picks the vertical one.
            double w = Math.Max(max.X - min.X, 1e-9), h = Math.Max(max.Y - min.Y, 1e-9);
            // One factor for both axes keeps proportions. With a margin of 10 and a 50×200 shape
            // in a 400×400 area, scale = min(380/50, 380/200) = 1.9.
            double scale = Math.Min((width - 2 * margin) / w, (height - 2 * margin) / h);
            // The scale is zero or less when the area is no larger than twice the margin.
            if (scale <= 0 || double.IsInfinity(scale) || double.IsNaN(scale))
                return;
            // The free space is split evenly on both sides. In the example, offsetX = (400 − 95) /
            // 2 = 152.5 and offsetY = (400 − 380) / 2 = 10.
            double offsetX = (width - w * scale) / 2, offsetY = (height - h * scale) / 2;

            // Y is flipped because screen Y grows downwards. In the example, the bounds' minimum
            // corner maps to (152.5, 390) and the maximum corner to (247.5, 10). Lengths such as
            // radii are scaled without an offset.
            var rendered = ShapeRenderer.Render(shape,
                p => new System.Windows.Point(offsetX + (p.X - min.X) * scale, height - offsetY - (p.Y - min.Y) * scale),
                d => d * scale, width, height, IsInteractable);
            // The handlers go on the fresh leaves of this drawing; the previous leaves were
            // dropped by Items.Clear.
            foreach (var leaf in Flatten(rendered))
            {
                leaf.Clicked += (s, e) => RenderItemClickedEvent?.Invoke(this, (IRenderItem)s);
                leaf.DoubleClicked += (s, e) => RenderItemDoubleClickedEvent?.Invoke(this, (IRenderItem)s);
                leaf.MouseOver += (s, e) => RenderItemMouseOverEvent?.Invoke(this, ((IRenderItem)s, ((IRenderItem)s).IsMouseOver));
            }
            Items.Add(rendered);
            // The matrix gives x' = offsetX + (x − min.X)·scale and y' = height − offsetY − (y −
            // min.Y)·scale, the same as the point lambda. The distance is in item units so that it
            // appears as half the margin: 5 / 1.9 ≈ 2.63 units, drawn as 5 pixels.
            AddRulers(libraryItem, new MatrixTransform(scale, 0, 0, -scale, offsetX - min.X * scale, height - offsetY + min.Y * scale), margin / 2 / scale);
            OnPropertyChanged(nameof(Items));
            OnPropertyChanged(nameof(Leaves));
            OnPropertyChanged(nameof(Drawing));
        }

        /// <summary>
        /// The item's rulers, RulerDistance half the canvas margin, moved into the drawing by the
        /// same transform as the shape's points; each empty label gets the value of its ruler's
        /// parameter. An item whose rulers need a value it lacks shows none.
        /// </summary>
        private void AddRulers(LibraryItem libraryItem, MatrixTransform transform, double rulerDistance)
        {
            // Renderers built without a generator show the shape only.
            if (rulerGenerator == null)
                return;
            IList<Ruler.Ruler> rulers;
            try
            {
                // An exception while building the generator or its rulers leaves the shape without
                // rulers. Nothing has been added to RulerElements at that point.
                rulers = GenerateRulers(libraryItem, rulerGenerator(ValueLookUp(libraryItem), rulerDistance));
            }
            catch (Exception)
            {
                return;
            }
            foreach (var ruler in rulers)
            {
                // Null when the ruler names no parameter or the item has no such parameter.
                var value = ruler.RulerParameter == null ? null : libraryItem.Parameters.GetByType(ruler.RulerParameter)?.ObjectValue;
                // Only a Text with empty content is filled in, and only when the value is a
                // number. The value is given up to three decimals in the current culture, so
                // 12.34567 gives "12.346" and 5.0 gives "5".
                foreach (var element in ruler.RulerRenderElements.Select(e => e.Transform(transform)))
                    RulerElements.Add(element is Text text && text.Content == "" && value is IFormattable number
                        ? new Text(text.AnchorPoint, text.TextPosition, number.ToString("0.###", CultureInfo.CurrentCulture))
                        : element);
            }
        }

        /// <summary>
        /// The values a ruler generator asks for, by name: the item's parameters (by type name), the
        /// values its shape generator reported while drawing (ComputationDictionary, keyed with the
        /// item's guid), its widths, and for an assembly whether it has a cutter and its cutter
        /// point. Null for anything else.
        /// </summary>
        public static Func<string, double?> ValueLookUp(LibraryItem libraryItem)
        {
            // The guid string is computed once, when the lookup is made, and not at every call.
            string guid = libraryItem.Parameters.Get<ItemGuid>().ToString();
            return key =>
            {
                var parameter = libraryItem.Parameters.FirstOrDefault(p => p.Key == key).Value;
                // The parameter is tried first. Strings are excluded so that text parameters fall
                // through instead of being parsed, and a bool gives 1 or 0.
                if (parameter?.ObjectValue is IConvertible value && !(value is string))
                    return value.ToDouble(CultureInfo.InvariantCulture);
                // The shape generator's values are stored under the guid string with the key
                // appended.
                if (libraryItem.ComputationDictionary.TryGetValue(guid + key, out double computed))
                    return computed;
                switch (key)
                {
                    case "MaxWidth": return libraryItem.GetMaxWidth();
                    case "TopWidth": return libraryItem.GetTopWidth();
                    case "BottomWidth": return libraryItem.GetBottomWidth();
                    // Returns 1 for an incomplete assembly. For an item that is not an assembly,
                    // these guarded cases fall through to null.
                    case "IsIncomplete" when libraryItem is Assembly assembly: return assembly.IsComplete ? 0 : 1;
                    case "CutterPointX" when libraryItem is Assembly assembly: return assembly.Parameters.Get<CutterPoint>().X;
                    case "CutterPointY" when libraryItem is Assembly assembly: return assembly.Parameters.Get<CutterPoint>().Y;
                    default: return null;
                }
            };
        }

        /// <summary>
        /// The generator's rulers for the item's type: an assembly's by its kind (a boring assembly
        /// as a turning one), a component's by its exact type as SubTypeBasedInvoke tells them
        /// apart; none for a type without rulers.
        /// </summary>
        public static IList<Ruler.Ruler> GenerateRulers(LibraryItem libraryItem, RulerGenerator g) =>
            libraryItem.GetType().SubTypeBasedInvoke<RulerGenerator, IList<Ruler.Ruler>>(g, _ => new List<Ruler.Ruler>(),
                assemblyInvoke: _ => ((Assembly)libraryItem).ComputeAssemblyType() switch
                {
                    EAssemblyType.Milling => g.GenerateMillingAssemblyRulers(),
                    EAssemblyType.Turning or EAssemblyType.Boring => g.GenerateTurningAssemblyRulers(),
                    EAssemblyType.Threading => g.GenerateThreadingAssemblyRulers(),
                    EAssemblyType.Grooving => g.GenerateGroovingAssemblyRulers(),
                    EAssemblyType.Parting => g.GeneratePartingAssemblyRulers(),
                    EAssemblyType.LatheDrilling => g.GenerateLatheDrillingAssemblyRulers(),
                    _ => new List<Ruler.Ruler>()
                },
                commonProbeInvoke: r => r.GenerateCommonProbeRulers(),
                ballMillInvoke: r => r.GenerateBallMillRulers(),
                bullNoseMillInvoke: r => r.GenerateBullNoseMillRulers(),
                chamferMillInvoke: r => r.GenerateChamferMillRulers(),
                doveMillInvoke: r => r.GenerateDoveMillRulers(),
                endMillInvoke: r => r.GenerateEndMillRulers(),
                faceMillInvoke: r => r.GenerateFaceMillRulers(),
                flatMillInvoke: r => r.GenerateFlatMillRulers(),
                highFeedMillInvoke: r => r.GenerateHighFeedMillRulers(),
                lollipopMillInvoke: r => r.GenerateLollipopMillRulers(),
                radiusMillInvoke: r => r.GenerateRadiusMillRulers(),
                reamerInvoke: r => r.GenerateReamerRulers(),
                slotMillInvoke: r => r.GenerateSlotMillRulers(),
                taperMillInvoke: r => r.GenerateTaperMillRulers(),
                threadMillInvoke: r => r.GenerateThreadMillRulers(),
                barrelFormInvoke: r => r.GenerateBarrelFormRulers(),
                customToolInvoke: r => r.GenerateCustomToolRulers(),
                lensFormInvoke: r => r.GenerateLensFormRulers(),
                ovalFormInvoke: r => r.GenerateOvalFormRulers(),
                turningInsertBInvoke: r => r.GenerateTurningInsertBRulers(),
                turningInsertCInvoke: r => r.GenerateTurningInsertCRulers(),
                turningInsertDInvoke: r => r.GenerateTurningInsertDRulers(),
                turningInsertKInvoke: r => r.GenerateTurningInsertKRulers(),
                turningInsertLInvoke: r => r.GenerateTurningInsertLRulers(),
                turningInsertRInvoke: r => r.GenerateTurningInsertRRulers(),
                turningInsertSInvoke: r => r.GenerateTurningInsertSRulers(),
                turningInsertTInvoke: r => r.GenerateTurningInsertTRulers(),
                turningInsertVInvoke: r => r.GenerateTurningInsertVRulers(),
                turningInsertWInvoke: r => r.GenerateTurningInsertWRulers(),
                externalTriangleThreadingInsertInvoke: r => r.GenerateExternalTriangleThreadingInsertRulers(),
                internalTriangleThreadingInsertInvoke: r => r.GenerateInternalTriangleThreadingInsertRulers(),
                externalThreadingHolderInvoke: r => r.GenerateExternalThreadingHolderRulers(),
                internalThreadingHolderInvoke: r => r.GenerateInternalThreadingHolderRulers(),
                squareShankGroovingHolderInvoke: r => r.GenerateSquareShankGroovingHolderRulers(),
                cylindricalShankGroovingHolderInvoke: r => r.GenerateCylindricalShankGroovingHolderRulers(),
                squareShankDeepPartingHolderInvoke: r => r.GenerateSquareShankDeepPartingHolderRulers(),
                squareShankMediumPartingHolderInvoke: r => r.GenerateSquareShankMediumPartingHolderRulers(),
                partingInsertStandardInvoke: r => r.GeneratePartingInsertStandardRulers(),
                singleEndedGroovingInsertInvoke: r => r.GenerateSingleEndedGroovingInsertRulers(),
                doubleEndedGroovingInsertInvoke: r => r.GenerateDoubleEndedGroovingInsertRulers(),
                centerDrillInvoke: r => r.GenerateCenterDrillRulers(),
                commonDrillInvoke: r => r.GenerateCommonDrillRulers(),
                counterBoreInvoke: r => r.GenerateCounterBoreRulers(),
                counterSinkInvoke: r => r.GenerateCounterSinkRulers(),
                spotDrillInvoke: r => r.GenerateSpotDrillRulers(),
                tapLeftHandInvoke: r => r.GenerateTapLeftRulers(),
                tapRightHandInvoke: r => r.GenerateTapRightRulers(),
                millingHolderInvoke: r => r.GenerateMillingHolderRulers(),
                cylindricalShankDrillLatheHolderInvoke: r => r.GenerateCylindricalShankDrillLatheHolderRulers(),
                squareShankDrillLatheHolderInvoke: r => r.GenerateSquareShankDrillLatheHolderRulers(),
                externalTurningAHolderRInvoke: r => r.GenerateHolderARRulers(),
                externalTurningAHolderStandardInvoke: r => r.GenerateHolderAStandardRulers(),
                externalTurningAHolderWInvoke: r => r.GenerateHolderAWRulers(),
                externalTurningBHolderInvoke: r => r.GenerateHolderBRulers(),
                externalTurningCHolderStandardInvoke: r => r.GenerateHolderCStandardRulers(),
                externalTurningCHolderRInvoke: r => r.GenerateHolderCRRulers(),
                externalTurningDHolderRInvoke: r => r.GenerateHolderDRRulers(),
                externalTurningDHolderStandardInvoke: r => r.GenerateHolderDStandardRulers(),
                externalTurningDHolderWInvoke: r => r.GenerateHolderDWRulers(),
                externalTurningEHolderStandardInvoke: r => r.GenerateHolderEStandardRulers(),
                externalTurningEHolderWInvoke: r => r.GenerateHolderEWRulers(),
                externalTurningFHolderInvoke: r => r.GenerateHolderFRulers(),
                externalTurningGHolderStandardInvoke: r => r.GenerateHolderGStandardRulers(),
                externalTurningGHolderRInvoke: r => r.GenerateHolderGRRulers(),
                externalTurningGHolderRNeckInvoke: r => r.GenerateHolderGRNeckRulers(),
                externalTurningHHolderStandardInvoke: r => r.GenerateHolderHStandardRulers(),
                externalTurningHHolderSlantedInvoke: r => r.GenerateHolderHSlantedRulers(),
                externalTurningJHolderInvoke: r => r.GenerateHolderJRulers(),
                externalTurningKHolderInvoke: r => r.GenerateHolderKRulers(),
                externalTurningLHolderInvoke: r => r.GenerateHolderLRulers(),
                externalTurningNHolderStandardInvoke: r => r.GenerateHolderNStandardRulers(),
                externalTurningNHolderSInvoke: r => r.GenerateHolderNSRulers(),
                externalTurningMHolderInvoke: r => r.GenerateHolderMRulers(),
                externalTurningOHolderStandardInvoke: r => r.GenerateHolderOStandardRulers(),
                externalTurningOHolderSlantedInvoke: r => r.GenerateHolderOSlantedRulers(),
                externalTurningPHolderSlantedInvoke: r => r.GenerateHolderPSlantedRulers(),
                externalTurningPHolderStandardInvoke: r => r.GenerateHolderPStandardRulers(),
                externalTurningRHolderInvoke: r => r.GenerateHolderRRulers(),
                externalTurningSHolderRInvoke: r => r.GenerateHolderSRRulers(),
                externalTurningSHolderStandardInvoke: r => r.GenerateHolderSStandardRulers(),
                externalTurningVHolderInvoke: r => r.GenerateHolderVRulers(),
                externalTurningTHolderStandardInvoke: r => r.GenerateHolderTStandardRulers(),
                externalTurningTHolderSlantedInvoke: r => r.GenerateHolderTSlantedRulers(),
                externalTurningQHolderInvoke: r => r.GenerateHolderQRulers(),
                externalTurningXHolderInvoke: r => r.GenerateHolderXRulers(),
                externalTurningZHolderInvoke: r => r.GenerateHolderZRulers(),
                boringBarFInvoke: r => r.GenerateBoringBarFRulers(),
                boringBarLStandardInvoke: r => r.GenerateBoringBarLStandardRulers(),
                boringBarLAngledInvoke: r => r.GenerateBoringBarLAngledRulers(),
                boringBarUInvoke: r => r.GenerateBoringBarURulers(),
                boringBarKInvoke: r => r.GenerateBoringBarKRulers(),
                boringBarMInvoke: r => r.GenerateBoringBarMRulers(),
                boringBarXInvoke: r => r.GenerateBoringBarXRulers(),
                boringBarYInvoke: r => r.GenerateBoringBarYRulers(),
                boringBarPSlantedInvoke: r => r.GenerateBoringBarPSlantedRulers(),
                boringBarPAngledInvoke: r => r.GenerateBoringBarPAngledRulers(),
                boringBarSInvoke: r => r.GenerateBoringBarSRulers(),
                boringBarQInvoke: r => r.GenerateBoringBarQRulers());

        /// <summary>Selects the drawn leaf at the index (or none).</summary>
        public void SetRenderItemSelectedWithIdx(int? index)
        {
            // Only the leaf at the index is selected. A null or out-of-range index clears them
            // all, but the index is still stored. With 5 leaves and index 2, the third leaf alone
            // is selected.
            var leaves = Leaves;
            for (int i = 0; i < leaves.Count; i++)
                leaves[i].IsSelected = i == index;
            SelectedItemIndex = index;
        }

        /// <summary>Selects the leaves drawn for the component (none for null).</summary>
        public void SetRenderItemSelectedWithComponent(Component component)
        {
            // A null component deselects every leaf. The index is reset because this selection
            // does not correspond to a single leaf.
            foreach (var leaf in Leaves)
                leaf.IsSelected = component != null && leaf.Component == component;
            SelectedItemIndex = null;
        }

        public void SetRenderItemMouseOver(int index, bool mouseOver)
        {
            var leaves = Leaves;
            // An index outside the current leaves is ignored.
            if (index >= 0 && index < leaves.Count)
                leaves[index].IsMouseOver = mouseOver;
        }

        /// <summary>
        /// Composites are expanded depth-first in their own order. Only items that are not
        /// composites count as leaves.
        /// </summary>
        private static IEnumerable<IRenderItem> Flatten(IRenderItem item) =>
            item is IEnumerable<IRenderItem> composite ? composite.SelectMany(Flatten) : new[] { item };

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
