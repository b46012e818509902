using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// The setup of a rivetting tool with load cell (RENRILOR, NIET2): the rivetting setup page
    /// that IXLELIN.Setup builds (RIVSetup), whose tabs (Common, Indicating, Display, Sound,
    /// Communication, Wlan, Telegram, Diagram, Basis, Monitoring, Adjustment, Service, Regulation,
    /// Spindle) the print pages select.
    /// </summary>
    public class Setup : IXLELIN.Setup
    {
        public Setup(Tool tool) : base(tool)
        {
        }
    }
}
