/*
 * Abstract base for deep parting holders. It adds OverallWidth to the valid parameters and uses
 * the deep parting constraint provider. It computes TotalLength as OverallLength plus
 * CuttingDepthMaximum, meaning the blade's cutting depth extends beyond the body length.
 */
using System;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder.PartingHolders;

namespace ToolManager.Model.LibraryItems.Holders.PartingHolders
{
    public abstract class DeepPartingHolder : PartingHolder
    {
        public DeepPartingHolder() : base()
        {
            ValidParameters.Add<OverallWidth>();
        }

        public override String Name => Resources.DeepPartingHolder;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderDeepPartingHolder(this);

        protected override void ComputeMetaParameter(Parameter param)
        {
            switch (param)
            {
                case TotalLength param_:
                    // Example with the square-shank deep defaults: 95 + 40 = 135. Any other meta
                    // parameter type throws an ArgumentException.
                    param_.Value = Parameters.Get<OverallLength>() + Parameters.Get<CuttingDepthMaximum>();
                    break;
                default:
                    throw new ArgumentException("Parameter type not recognized");
            }
        }

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                // The virtual ConstraintProvider call resolves to the most derived override.
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
