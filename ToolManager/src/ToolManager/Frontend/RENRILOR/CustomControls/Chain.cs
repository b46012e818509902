using System.Windows.Controls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR.CustomControls
{
    /// <summary>
    /// The program chain tile of a RENRILOR tool's program list: the chain tile of
    /// CustomControls for the tool's chain (slot 0).
    /// </summary>
    public class Chain : toolmanager.Frontend.CustomControls.Chain
    {
        public Chain(Tool tool, WrapPanel wrapPanel) : base(tool, wrapPanel, 0)
        {
        }
    }
}
