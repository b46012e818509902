namespace toolmanager.Properties
{
    /// <summary>
    /// The application's user settings (the designer class beside Resources.Designer.cs); it
    /// holds no setting; the Networking page only saves it.
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
