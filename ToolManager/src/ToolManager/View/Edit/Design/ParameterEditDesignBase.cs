/*
 * Exposes a parameter editor's DoubleUpDownWrapper items as a sequence.
 */
using System.Collections.Generic;

namespace ToolManager.View.Edit.Design
{
    public interface ParameterEditDesignBase
    {
        IEnumerable<DoubleUpDownWrapper> DoubleUpDownWrappers { get; }
    }
}
