using System;
using System.IO;
using System.Net;

namespace toolmanager
{
    /// <summary>
    /// Network settings: the TM server this program runs, the ETC server it connects to, and the data folder.
    /// </summary>
    public class AppEtcConfiguration : AppConfigurationFile
    {
        public bool tMServerOnStartUp { get { return readBool("tMServerOnStartUp", false); } set { writeSetting("tMServerOnStartUp", value.ToString()); } }
        public int tMServerPortLocal { get { return readInt("tMServerPortLocal", 8005); } set { writeSetting("tMServerPortLocal", value.ToString()); } }
        public bool eTCClientOnStartUp { get { return readBool("eTCClientOnStartUp", false); } set { writeSetting("eTCClientOnStartUp", value.ToString()); } }
        /// <summary> Throws when the stored text is no address; the callers catch that. </summary>
        public IPAddress eTCClientIPAddress { get { return IPAddress.Parse(readSetting("eTCClientIPAddress")); } set { writeSetting("eTCClientIPAddress", value.ToString()); } }
        /// <summary> The address at which the tool search looks for a tool's own network on port 8000. </summary>
        public IPAddress toolNetworkIPAddress { get { return IPAddress.Parse(readSetting("toolNetworkIPAddress") ?? "127.0.0.1"); } set { writeSetting("toolNetworkIPAddress", value.ToString()); } }
        public int eTCClientPortRemote { get { return readInt("eTCClientPortRemote", 8008); } set { writeSetting("eTCClientPortRemote", value.ToString()); } }
        /// <summary> None stored: the program's folder under ProgramData, where Tightening_Strategie.xaml lives too. </summary>
        public string dataFolder { get { return readSetting("dataFolder") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Toolmanager"); } set { writeSetting("dataFolder", value); } }
    }
}
