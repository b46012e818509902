using System;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Holders
{
    /// <summary>
    /// Base of the holders: components that carry a cutter on their "Cutter" connection. Each has a
    /// total length computed from its own lengths, and a cutter type it is made with by default.
    /// </summary>
    public abstract class Holder : Component
    {
        public Holder()
        {
            ValidParameters.Add<TotalLength>();
            Parameters.Create<TotalLength>(0.0);
        }

        /// <summary>The cutter type an assembly puts on this holder when none is chosen.</summary>
        public virtual Type DefaultCutter => null;
    }
}
