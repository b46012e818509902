/*
 * Builds numeric inputs from the clone's valid parameters and links them with the drawing in both
 * directions. Focusing, hovering or pressing an input marks that parameter in Render. Clicking a
 * drawn shape focuses the input of its first parameter, and hovering a shape sets the hover flags
 * of its parameters. MouseOverParameters holds one flag per input, keyed by parameter type name
 * like Parameters, and is announced as changed after each hover.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Helpers;
using ToolManager.Render;
using ToolManager.ViewModel.Data;

namespace ToolManager.ViewModel.Edit
{
    /// <summary>
    /// Editor of a cutter: one input per valid parameter (integer values get an integer input),
    /// linked to the drawing both ways like the holder editor.
    /// </summary>
    public class CutterEdit : ComponentEdit
    {
        public ForgivingDictionary<string, bool> MouseOverParameters { get; }
        public IDictionary<string, object> Parameters { get; }

        public CutterEdit(CutterVM cutterVM, bool partOfAssemblyEdit) : base(cutterVM, partOfAssemblyEdit)
        {
            Render.RenderItemClickedEvent += OnRenderItemSelected;
            Render.RenderItemMouseOverEvent += OnRenderItemMouseOver;

            var builder = new ForgivingDictionary<string, object>();
            foreach (var validPm in CloneVM.Item.ValidParameters.Keys)
            {
                var parameter = CloneVM.Item.Parameters.GetByType(validPm);
                // Only parameters present on the clone with a double or int value get an input; a
                // missing parameter or one with any other value type is skipped.
                if (parameter == null || !(parameter.ObjectValue is double || parameter.ObjectValue is int))
                    continue;
                // The value's runtime type picks the input, so an int parameter steps in whole
                // numbers and skips unit conversion.
                IUpDown entry = parameter.ObjectValue is int ? CreateIntegerUpDown(validPm) : CreateDoubleUpDown(validPm);
                builder.Add(validPm.Name, entry);
                // Each handler captures its own validPm, because a foreach variable is fresh in
                // every iteration.
                entry.FocusAcquired += (s, e) => { Render.FocusedParameter = validPm; };
                entry.MouseEnter += (s, e) => { Render.MouseOverParameter = validPm; };
                entry.MouseLeave += (s, e) => { Render.MouseOverParameter = null; };
                entry.MouseDown += (s, e) => { Render.MouseDownParameter = validPm; };
            }
            // Every input starts with its hover flag false.
            MouseOverParameters = new ForgivingDictionary<string, bool>(builder.AsEnumerable().Select(p => (p.Key, false)));
            Parameters = builder;
        }

        public override string ViewTitle => OriginalItemVM.Item.Name;

        /// <summary>
        /// Flattens a shape's input into (parameter type, index) pairs: a list of types gives index
        /// 0 to each type, a single type keeps its own index, and the third case gives no pairs.
        /// </summary>
        private static List<(Type, int)> ParametersOf(IRenderItem ir) => ir.ShapeInput.Match(
            p => p.Select(pr => (pr, 0)).ToList(),
            (p, i) => new List<(Type, int)> { (p, i) },
            _ => new List<(Type, int)>()).ToList();

        /// <summary>
        /// Clears the hover flags of the clicked shape's parameters, then focuses the first of them
        /// that has an input.
        /// </summary>
        protected override void OnRenderItemSelected(object sender, IRenderItem ir)
        {
            var list = ParametersOf(ir);
            foreach (var (type, _) in list)
                MouseOverParameters[type.Name] = false;
            OnRenderItemClicked(list);
        }

        protected override void OnRenderItemMouseOver(object sender, (IRenderItem, bool) tuple)
        {
            foreach (var (type, _) in ParametersOf(tuple.Item1))
                MouseOverParameters[type.Name] = tuple.Item2;
            // Announced once after all flags are set, so the view re-reads the whole dictionary.
            OnPropertyChanged(nameof(MouseOverParameters));
        }

        /// <summary>
        /// Only stores the four sizes in the inherited properties and triggers no redraw.
        /// </summary>
        public override void SetNewWindowSize(double prevWindowWidth, double prevWindowHeight, double newWindowWidth, double newWindowHeight)
        {
            PrevWindowWidth = prevWindowWidth;
            PrevWindowHeight = prevWindowHeight;
            NewWindowWidth = newWindowWidth;
            NewWindowHeight = newWindowHeight;
        }
    }
}
