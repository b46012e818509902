using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace toolmanager
{
    /// <summary>
    /// The settings file config/config_window.xml beside the program: one &lt;add key="..." value="..."/&gt;
    /// line per setting. The four App*Configuration classes share the file and its loaded content, so
    /// saving through any of them writes every setting. Each construction reads the file again.
    /// </summary>
    public class AppConfigurationFile
    {
        public static string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "config_window.xml");

        protected static readonly object fileLock = new object();
        private static XDocument document;

        protected AppConfigurationFile()
        {
            lock (fileLock)
            {
                document = File.Exists(fileName) ? XDocument.Load(fileName) : new XDocument(new XElement("configuration"));
            }
        }

        private static XElement find(string key)
        {
            return document.Root.Elements("add").FirstOrDefault(e => string.Equals((string)e.Attribute("key"), key, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> The stored text of a setting, or null when the file has none. </summary>
        public string readSetting(string key)
        {
            lock (fileLock)
            {
                XElement element = find(key);
                return element == null ? null : (string)element.Attribute("value");
            }
        }

        /// <summary> Stores a setting and writes the file. </summary>
        public void writeSetting(string key, string value)
        {
            lock (fileLock)
            {
                XElement element = find(key);
                if (element == null)
                    document.Root.Add(element = new XElement("add", new XAttribute("key", key)));
                element.SetAttributeValue("value", value);
                saveConfiguration();
            }
        }

        /// <summary> Drops a stored setting, so its property reads its default again. </summary>
        public void resetProperty(string key)
        {
            lock (fileLock)
            {
                XElement element = find(key);
                if (element != null)
                    element.Remove();
                saveConfiguration();
            }
        }

        public void saveConfiguration()
        {
            lock (fileLock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                document.Save(fileName);
            }
        }

        protected int readInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(readSetting(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        protected bool readBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(readSetting(key), out value) ? value : defaultValue;
        }

        /// <summary> Column orders and widths are stored as comma-separated numbers; none stored gives an empty array. </summary>
        protected int[] readIntArray(string key)
        {
            string text = readSetting(key);
            if (string.IsNullOrEmpty(text))
                return new int[0];
            return text.Split(',').Select(s => int.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        protected void writeIntArray(string key, int[] value)
        {
            writeSetting(key, string.Join(",", value.Select(i => i.ToString(CultureInfo.InvariantCulture))));
        }
    }
}
