/*
 * Abstract base for internal grooving holders. It registers the shank diameter, head and shank
 * lengths, orientation and usable length as valid parameters. It substitutes the internal grooving
 * constraint provider, which the validator getter picks up on each read. Subclasses supply the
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
    public abstract class InternalGroovingHolder : GroovingHolder
    {
        public InternalGroovingHolder() : base()
        {
            ValidParameters.Add<ShankDiameter>();
            ValidParameters.Add<HeadLength>();
            ValidParameters.Add<ShankLength>();
            ValidParameters.Add<Orientation>();
            ValidParameters.Add<UsableLength>();
        }

        public override String Name => Resources.InternalGroovingHolder;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderInternalGroovingHolder(this);

        public override ParameterValidatorBase ParameterValidator
        {
            get
            {
                return new ParameterValidatorBase(this, ConstraintProvider);
            }
        }

        /// <summary>
        /// Passes through to GroovingHolder, so availability still depends on the Milling or
        /// Turning mode setting.
        /// </summary>
        public override bool IsSupported => base.IsSupported;
    }
}
