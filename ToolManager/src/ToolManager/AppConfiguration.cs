/*
 * Each property reads its key from the shared settings document on every get. On set, it stores
 * the text and saves the whole file at once, so assigning several properties writes the file
 * several times. Numbers fall back to their default when the key is absent or unparsable. The
 * column arrays come back empty when nothing is stored, and a stored text that is not
 * comma-separated integers makes their getter throw.
 */
namespace toolmanager
{
    /// <summary>
    /// Display settings: language, units, export format, print layout and the column layouts of the
    /// chart and statistic tables.
    /// </summary>
    public class AppConfiguration : AppConfigurationFile
    {
        /// <summary>
        /// language defaults to 0. With showLanguage's default of 1, only index 0 is offered; a
        /// stored 5 (binary 101) offers indices 0 and 2.
        /// </summary>
        public int language { get { return readInt("language", 0); } set { writeSetting("language", value.ToString()); } }
        /// <summary> Bit i set: language index i is offered. </summary>
        public int showLanguage { get { return readInt("showLanguage", 1); } set { writeSetting("showLanguage", value.ToString()); } }
        /// <summary>
        /// The four unit settings and exportFormat hold integer codes, each 0 when unset or
        /// unparsable.
        /// </summary>
        public int forceUnits { get { return readInt("forceUnits", 0); } set { writeSetting("forceUnits", value.ToString()); } }
        public int kForceUnits { get { return readInt("kForceUnits", 0); } set { writeSetting("kForceUnits", value.ToString()); } }
        public int distanceUnits { get { return readInt("distanceUnits", 0); } set { writeSetting("distanceUnits", value.ToString()); } }
        public int temperatureUnits { get { return readInt("temperatureUnits", 0); } set { writeSetting("temperatureUnits", value.ToString()); } }
        public int exportFormat { get { return readInt("exportFormat", 0); } set { writeSetting("exportFormat", value.ToString()); } }
        /// <summary>
        /// barcodeScale and printElementsOnPage default to 1, not 0.
        /// </summary>
        public int barcodeScale { get { return readInt("barcodeScale", 1); } set { writeSetting("barcodeScale", value.ToString()); } }
        public int printElementsOnPage { get { return readInt("printElementsOnPage", 1); } set { writeSetting("printElementsOnPage", value.ToString()); } }

        /// <summary>
        /// The array {2,0,1} is written as "2,0,1" and read back in that order. An empty array
        /// stores an empty text, which reads back as empty.
        /// </summary>
        public int[] chartColumnOrder { get { return readIntArray("chartColumnOrder"); } set { writeIntArray("chartColumnOrder", value); } }
        public int[] chartColumnWidth { get { return readIntArray("chartColumnWidth"); } set { writeIntArray("chartColumnWidth", value); } }
        /// <summary>
        /// Order and width are separate keys, and each PRIV or IxleLin layout has its own, so
        /// nothing here keeps their lengths equal.
        /// </summary>
        public int[] chartPRIVColumnOrder { get { return readIntArray("chartPRIVColumnOrder"); } set { writeIntArray("chartPRIVColumnOrder", value); } }
        public int[] chartPRIVColumnWidth { get { return readIntArray("chartPRIVColumnWidth"); } set { writeIntArray("chartPRIVColumnWidth", value); } }
        public int[] statisticColumnOrder { get { return readIntArray("statisticColumnOrder"); } set { writeIntArray("statisticColumnOrder", value); } }
        public int[] statisticColumnWidth { get { return readIntArray("statisticColumnWidth"); } set { writeIntArray("statisticColumnWidth", value); } }
        public int[] statisticPRIVColumnOrder { get { return readIntArray("statisticPRIVColumnOrder"); } set { writeIntArray("statisticPRIVColumnOrder", value); } }
        public int[] statisticPRIVColumnWidth { get { return readIntArray("statisticPRIVColumnWidth"); } set { writeIntArray("statisticPRIVColumnWidth", value); } }
        public int[] statisticIxleLinColumnOrder { get { return readIntArray("statisticIxleLinColumnOrder"); } set { writeIntArray("statisticIxleLinColumnOrder", value); } }
        public int[] statisticIxleLinColumnWidth { get { return readIntArray("statisticIxleLinColumnWidth"); } set { writeIntArray("statisticIxleLinColumnWidth", value); } }
        public int[] statisticIxleLinCurrentColumnOrder { get { return readIntArray("statisticIxleLinCurrentColumnOrder"); } set { writeIntArray("statisticIxleLinCurrentColumnOrder", value); } }
        public int[] statisticIxleLinCurrentColumnWidth { get { return readIntArray("statisticIxleLinCurrentColumnWidth"); } set { writeIntArray("statisticIxleLinCurrentColumnWidth", value); } }
    }
}
