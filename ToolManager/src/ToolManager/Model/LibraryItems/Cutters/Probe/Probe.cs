/*
 * Acts as the shared base for probes, which are supported only in Neutral or Milling mode. It
 * registers TotalLength as a meta parameter whose value is copied from BodyLength, and builds its
 * shape through the rotary cutter generator. Before generation the shape code clears
 * ComputationDictionary, and it stores computed values under keys prefixed with the item's Guid
 * string. Widths come from the shaft and flute diameters.
 */
using System;
using System.Linq;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel;
using System.Windows.Controls;
using System.Windows;
using ToolManager.Model.Enums;
using ToolManager.Properties;
using ToolManager.Model.Geometry;
using ToolManager.Extensions;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;

namespace ToolManager.Model.LibraryItems.Cutters.Probe
{
    public abstract class Probe : Cutter
    {
        /// <summary>
        /// TotalLength starts at 0 until ComputeMetaParameter sets it. BodyLength and FluteDiameter
        /// are highlighted here even though only TotalLength is registered as valid in this
        /// constructor.
        /// </summary>
        public Probe() : base()
        {
            ValidParameters.Add<TotalLength>();

            Parameters.Create<TotalLength>(0);

            HighlightedParameters.Add<BodyLength>();
            HighlightedParameters.Add<FluteDiameter>();
        }

        public override IShape GenerateShape()
        {
            var id = Parameters.Get<ItemGuid>().ToString();
            ComputationDictionary.Clear();
            // Probes share the rotary cutter generator, with the same Guid-prefixed key scheme as
            // the inserts.
            return ShapeGenerator.GenerateRotaryCutterShape(this, (k, v)=> ComputationDictionary[id+k] = v);
        }

        public override string Name => Resources.Probe;

        public override string ShapeCode => "N/A";

        /// <summary>
        /// Only TotalLength is handled, and any other parameter type throws ArgumentException. If
        /// BodyLength is missing or has no value, the total falls back to 0; a body length of 50
        /// gives a total of 50.
        /// </summary>
        protected override void ComputeMetaParameter(Parameter param)
        {
            if (param is TotalLength)
            {
                var totalLength = param as TotalLength;
                totalLength.Value = Parameters.GetParameter<BodyLength>()?.Value ?? 0;
            }
            else
                throw new ArgumentException("Parameter type not recognized");
        }

        /// <summary>
        /// The result is the larger of the two diameters, so shaft 6 and flute 4 give 6.
        /// </summary>
        public override double GetMaxWidth() => Math.Max(Parameters.Get(ShaftDiameter.DefaultMetric), Parameters.Get(FluteDiameter.DefaultMetric));

        public override double GetTopWidth() => Parameters.Get(ShaftDiameter.DefaultMetric);

        public override double GetBottomWidth() => 0;

        /// <summary>
        /// Unlike the insert bases, which accept Turning, this check accepts Milling.
        /// </summary>
        public override bool IsSupported => base.IsSupported && (Properties.Settings.Default.Mode == EMode.Neutral || Properties.Settings.Default.Mode == EMode.Milling);

        public override bool TypeHasBeenReplaced => base.TypeHasBeenReplaced;

        public override LibraryItemVM AsViewModel()
        {
            return new ProbeVM(this) { LibraryVM = Main.Instance.GetLibraryVM(Library) };
        }
    }
}
