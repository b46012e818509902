namespace toolmanager
{
    /// <summary>
    /// Settings of the MV3 calibration bench: the tester's name and the tolerances of each test (readSetting/writeSetting by key).
    /// </summary>
    public class AppMeasToolsConfiguration : AppConfigurationFile
    {
        public string tester { get { return readSetting("tester"); } set { writeSetting("tester", value); } }
    }
}
