/*
 * Abstract base for external grooving holders. It adds Orientation to the valid parameters and
 * substitutes the external grooving constraint provider. Subclasses supply the shape-specific
 * defaults, dimensions and connections.
 */
using System;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Holder.GroovingHolders;

namespace ToolManager.Model.LibraryItems.Holders.GroovingHolders
{
    public abstract class ExternalGroovingHolder : GroovingHolder
    {
        public ExternalGroovingHolder() : base()
        {
            ValidParameters.Add<Orientation>();
        }

        public override String Name => Resources.ExternalGroovingHolder;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderExternalGroovingHolder(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                // Because ConstraintProvider is virtual, a subclass override of it is what this
                // validator receives.
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        public override bool IsSupported => base.IsSupported;
    }
}
