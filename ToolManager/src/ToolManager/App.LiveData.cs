/*
 * Gives App a static field holding the live-data window, null until assigned.
 */
using toolmanager.Frontend;

namespace toolmanager
{
    public partial class App
    {
        public static LiveDataWindow liveDataWindow;
    }
}
