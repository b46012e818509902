/*
 * Each getter returns the stored text as is, or null when no hash is stored. Each setter stores
 * its value unchanged and saves the file at once.
 */
namespace toolmanager
{
    /// <summary>
    /// The password hashes of the run levels, as the logon computes them: Base64(MD5(UTF-8(password + suffix))).
    /// </summary>
    public class AppPwdConfiguration : AppConfigurationFile
    {
        /// <summary>
        /// The setter does no hashing, so it must be given the already computed Base64 text.
        /// </summary>
        public string evaluatorPassword { get { return readSetting("evaluatorPassword"); } set { writeSetting("evaluatorPassword", value); } }
        public string programmerPassword { get { return readSetting("programmerPassword"); } set { writeSetting("programmerPassword", value); } }
        public string administratorPassword { get { return readSetting("administratorPassword"); } set { writeSetting("administratorPassword", value); } }
        public string netAdministratorPassword { get { return readSetting("netAdministratorPassword"); } set { writeSetting("netAdministratorPassword", value); } }
        public string calibrationPassword { get { return readSetting("calibrationPassword"); } set { writeSetting("calibrationPassword", value); } }
        public string servicePassword { get { return readSetting("servicePassword"); } set { writeSetting("servicePassword", value); } }
        public string manufacturerPassword { get { return readSetting("manufacturerPassword"); } set { writeSetting("manufacturerPassword", value); } }
    }
}
