/*
 * Abstract base for medium parting holders. It adds ShankLength to the valid parameters and uses
 * the medium parting constraint provider. It derives TotalLength as ShankLength plus
 * CuttingDepthMaximum. It reports both the maximum and top widths as half the shank width, so the
 * holder is treated as no wider than its shank.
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
    public abstract class MediumPartingHolder : PartingHolder
    {
        public MediumPartingHolder() : base()
        {
            ValidParameters.Add<ShankLength>();
        }

        public override String Name => Resources.MediumPartingHolder;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderMediumPartingHolder(this);

        protected override void ComputeMetaParameter(Parameter param)
        {
            switch (param)
            {
                case TotalLength param_:
                    // Example with the square-shank medium defaults: 86 + 20 = 106. Any other
                    // parameter type throws an ArgumentException.
                    param_.Value = Parameters.Get<ShankLength>() + Parameters.Get<CuttingDepthMaximum>();
                    break;
                default:
                    throw new ArgumentException("Parameter type not recognized");
            }
        }

        public override double GetMaxWidth()
        {
            // Half the shank width, 12.5 with a 25 shank.
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override double GetTopWidth()
        {
            return Parameters.Get<ShankWidth>() / 2;
        }

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
