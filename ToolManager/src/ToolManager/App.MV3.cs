/*
 * Adds static App fields: one RelaisCardTool and two MeauseTool instances, voltmeter and
 * ampermeter.
 */
using toolmanager.Frontend.MV3;

namespace toolmanager
{
    public partial class App
    {
        public static RelaisCardTool relaisCardTool;
        public static MeauseTool voltmeter;
        public static MeauseTool ampermeter;
    }
}
