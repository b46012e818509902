/*
 * Base class for drill-like cutters. It supplies shape generation, computes TotalLength from
 * BodyLength, and provides the width queries and the view model used by every subtype. Its
 * constructor runs before each subtype's constructor.
 */
using System;
using System.Linq;
using System.Collections.Concurrent;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems
{
    namespace Cutters
    {
        namespace Drill
        {
            public abstract class Drill : Cutter
            {
                public override IShape GenerateShape()
                {
                    // Falls back to the default Guid when the item carries no ItemGuid value.
                    var guid = Parameters.Get<ItemGuid>(default(Guid)).ToString();

                    // Cleared first so the dictionary holds only the values from this generation
                    // run.
                    ComputationDictionary.Clear();
                    // The generator reports each computed value through this callback, which
                    // stores it under this item's guid followed by the generator's key.
                    var rval = ShapeGenerator.GenerateRotaryCutterShape(this, (k, v) => ComputationDictionary[guid + k] = v);

                    return rval;
                }
                public override string Name => Resources.Drill;
                public override string ShapeCode => "N/A";

                protected override void ComputeMetaParameter(Parameter param)
                {
                    if (param is TotalLength totalLength)
                    {
                        // TotalLength mirrors BodyLength, or 0 when the item has no BodyLength.
                        totalLength.Value = Parameters.GetParameter<BodyLength>()?.Value ?? 0.0;
                        return;
                    }
                    // Every meta parameter other than TotalLength is rejected.
                    throw new ArgumentException("Parameter type not recognized");
                }
                public override double GetMaxWidth()
                {
                    // A missing shoulder counts as 0, so the widest of shaft, flute and shoulder
                    // wins.
                    double shoulder = Parameters.GetParameter<ShoulderDiameter>()?.Value ?? 0.0;
                    return Math.Max(Math.Max(Parameters.Get<ShaftDiameter>(), Parameters.Get<FluteDiameter>()), shoulder);
                }
                public override double GetTopWidth()
                {
                    return this.Parameters.Get<ShaftDiameter>();
                }
                /// <summary>
                /// 0 means a pointed tip; flat-bottomed subtypes override it.
                /// </summary>
                public override double GetBottomWidth()
                {
                    return 0;
                }

                public Drill() : base()
                {
                    this.ValidParameters.Add<TotalLength>();
                    // Placeholder that ComputeMetaParameter fills in from BodyLength.
                    this.Parameters.Create<TotalLength>(0);

                    HighlightedParameters.Add<BodyLength>();
                    HighlightedParameters.Add<FluteLength>();
                    HighlightedParameters.Add<FluteDiameter>();
                }
                public override bool IsSupported => base.IsSupported;

                public override LibraryItemVM AsViewModel()
                {
                    // The view model is linked to the library view model that Main finds for this
                    // item's library.
                    return new DrillVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(this.Library)};
                }
            }
        }
    }
}
