/*
 * Checks the tool manager's start-up settings. Each shipped level password hash must match only
 * its own level's password. Values set on AppConfiguration, AppEtcConfiguration and
 * AppPwdConfiguration must survive one save and be read back by new instances. Tests that touch
 * the settings point the static AppConfigurationFile.fileName at a file in a fresh temp folder,
 * and Dispose restores the shipped name and deletes that folder. The last test loads the English
 * resource dictionary and checks its keys against the unit enums.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using toolmanager;
using toolmanager.Parameter;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>003 toolmanager start: the shipped passwords against the logon's hash, the settings file read and written through the App*Configuration classes.</summary>
    public class AppStartTests : IDisposable
    {
        /// <summary>
        /// Captured before any test changes the static name, so Dispose can put it back for the
        /// tests that follow.
        /// </summary>
        readonly string shipped = AppConfigurationFile.fileName;
        /// <summary>
        /// The folder is named by a new Guid for each test instance and nothing creates the file
        /// here, so a test that saves nothing starts without a settings file.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "tm-config-" + Guid.NewGuid().ToString("N"), "config_window.xml");

        public void Dispose()
        {
            AppConfigurationFile.fileName = shipped;
            // The recursive delete removes whatever saveConfiguration wrote, and the existence
            // check covers tests that never wrote anything.
            if (Directory.Exists(Path.GetDirectoryName(temp)))
                Directory.Delete(Path.GetDirectoryName(temp), true);
        }

        // LogonPageDraleria.calcHash: Base64(MD5(UTF-8(password + level suffix)))
        static string Hash(string text)
        {
            // Hashes the same way as the logon: password "evaluator" at level suffix "eval" is
            // hashed as the string "evaluatoreval".
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }

        [Fact]
        public void ShippedPasswordsFromReadmePassTheirLevelOnly()
        {
            AppPwdConfiguration pwd = new AppPwdConfiguration();
            string[] stored = { pwd.evaluatorPassword, pwd.programmerPassword, pwd.administratorPassword, pwd.netAdministratorPassword, pwd.calibrationPassword, pwd.servicePassword, pwd.manufacturerPassword };
            string[] passwords = { "evaluator", "programmer", "administrator", "netadministrator", "calibration", "service", "manufacturer" };
            string[] suffixes = { "eval", "prog", "admin", "netAdmin", "calibr", "serv", "manuf" };
            // Every stored hash is tried against all seven shipped passwords with this level's
            // suffix, and only the diagonal pair (level == pw) may match: 49 checks in all.
            for (int level = 0; level < stored.Length; level++)
                for (int pw = 0; pw < passwords.Length; pw++)
                    Assert.Equal(level == pw, Hash(passwords[pw] + suffixes[level]) == stored[level]);
        }

        [Fact]
        public void SettingsWrittenByOneConfigurationAreReadByTheNextStart()
        {
            // Redirected before any configuration object is built, so all three instances below
            // use the temp file.
            AppConfigurationFile.fileName = temp;
            AppConfiguration configuration = new AppConfiguration();
            AppEtcConfiguration etc = new AppEtcConfiguration();
            AppPwdConfiguration pwd = new AppPwdConfiguration();
            configuration.language = 2;
            configuration.chartColumnOrder = new[] { 2, 0, 1 };
            etc.eTCClientIPAddress = IPAddress.Loopback;
            etc.tMServerOnStartUp = true;
            pwd.administratorPassword = Hash("secret" + "admin");
            // A single save on AppConfiguration must also write the values set on etc and pwd,
            // since the asserts read them through fresh instances.
            configuration.saveConfiguration();

            Assert.Equal(2, new AppConfiguration().language);
            Assert.Equal(new[] { 2, 0, 1 }, new AppConfiguration().chartColumnOrder);
            Assert.Equal(IPAddress.Loopback, new AppEtcConfiguration().eTCClientIPAddress);
            Assert.True(new AppEtcConfiguration().tMServerOnStartUp);
            Assert.Equal(Hash("secretadmin"), new AppPwdConfiguration().administratorPassword);
        }

        [Fact]
        public void ResetPropertyByItsCallersNameGivesTheDefaultBack()
        {
            AppConfigurationFile.fileName = temp;
            AppConfiguration configuration = new AppConfiguration();
            configuration.statisticColumnWidth = new[] { 40, -1 };
            // The argument is the property's name with a capital first letter, not the field name;
            // after the reset, the default read back is an empty array.
            configuration.resetProperty("StatisticColumnWidth");
            Assert.Empty(new AppConfiguration().statisticColumnWidth);
        }

        [Fact]
        public void WithoutSettingsFileTheDefaultsApplyAndNoAddressIsGiven()
        {
            AppConfigurationFile.fileName = temp;
            AppEtcConfiguration etc = new AppEtcConfiguration();
            // No file exists at the temp path, so every value here is the class default.
            Assert.Equal(8005, etc.tMServerPortLocal);
            Assert.Equal(8008, etc.eTCClientPortRemote);
            Assert.False(etc.eTCClientOnStartUp);
            Assert.Null(new AppPwdConfiguration().manufacturerPassword);
            // MainFrame catches this and starts without the ETC client
            Assert.ThrowsAny<Exception>(() => etc.eTCClientIPAddress);
        }
            [Fact]
        public void EnglishDictionaryHoldsEveryUnitLabelMainFrameBuildsAndNoneItAdds()
        {
            // MainFrame.SetLanguageDictionary reads "<unit>_<enum value>" outside any try and then adds the
            // neutral "<unit>" key to the loaded dictionary: a missing label or an already present neutral key throws.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "ToolManager", "src", "Internalization", "en-EN.xaml");
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            // Keys are taken from the x:Key attribute of each top-level element, and comparing the
            // count with the Distinct count catches a duplicated key.
            var keys = XDocument.Load(file).Root.Elements().Select(e => (string)e.Attribute(x + "Key")).ToList();
            Assert.Equal(keys.Count, keys.Distinct().Count());
            // Enum values are cast to byte, so each key ends in the number, for example
            // "Force_Unit_0"; each WAY value needs both a length label and a speed label.
            var expected = Enum.GetValues(typeof(TORQUE)).Cast<byte>().Select(v => "Force_Unit_" + v)
                .Concat(Enum.GetValues(typeof(KFORCE)).Cast<byte>().Select(v => "kForce_Unit_" + v))
                .Concat(Enum.GetValues(typeof(TEMPERATURE)).Cast<byte>().Select(v => "Temperature_Unit_" + v))
                .Concat(Enum.GetValues(typeof(WAY)).Cast<byte>().SelectMany(v => new[] { "Length_Unit_" + v, "Speed_Unit_" + v }));
            Assert.Empty(expected.Except(keys));
            // None of the neutral keys may be present, because MainFrame adds them itself.
            Assert.Empty(new[] { "Force_Unit", "kForce_Unit", "Temperature_Unit", "Length_Unit", "Speed_Unit" }.Intersect(keys));
        }
    }
}
