using System;

namespace toolmanager
{
    /// <summary>
    /// A tool in a box of the ETC server, reached over the one ETCClient all boxes share. When
    /// wrapped, each telegram travels in an EATO envelope: "EATO;box;tgNumber;length;" followed by
    /// the framed telegram of that length (its own CRC and ";\r\n" included).
    /// </summary>
    public class ETCConnection : Connection
    {
        public const string Envelope = "EATO";

        ETCClient etcClient;
        bool opened;

        public int boxNumber { get; set; }
        public bool wrapped { get; set; }
        public string serialNumber { get; set; }

        public ETCConnection(ETCClient etcClient, int box)
        {
            _timeoutSek = 5;
            this.etcClient = etcClient;
            boxNumber = box;
            wrapped = true;
            serialNumber = "00000000";
            name = etcClient.name + ":Box " + box;
        }

        public override bool open()
        {
            streamReader = etcClient.streamReader;
            streamWriter = etcClient.streamWriter;
            opened = etcClient.Connected;
            return opened;
        }

        /// <summary> The client is shared by all boxes and stays connected. </summary>
        public override bool close()
        {
            opened = false;
            return true;
        }

        public override bool isOpen
        {
            get { return opened && etcClient.Connected; }
            set { }
        }

        public override bool DataAvailable
        {
            get { return etcClient.DataIsAvailable; }
            set { }
        }

        public override void pack(ref string str, int tgNumber)
        {
            if (wrapped)
                str = Envelope + ";" + boxNumber + ";" + tgNumber + ";" + str.Length + ";" + str;
        }

        /// <summary> Leaves the enclosed telegram in str; false if str is no complete envelope. </summary>
        public override bool upack(ref string str)
        {
            int start, length;
            if (!readHeader(str, out start, out length) || str.Length < start + length)
                return false;
            str = str.Substring(start, length);
            return true;
        }

        /// <summary> True once the envelope at the start of str has arrived in full. </summary>
        public bool checkIfAll(ref string str)
        {
            int start, length;
            return readHeader(str, out start, out length) && str.Length >= start + length;
        }

        static bool readHeader(string str, out int start, out int length)
        {
            start = 0;
            length = 0;
            string[] fields = str.Split(new[] { ';' }, 5);
            if (fields.Length < 5 || fields[0] != Envelope || !Int32.TryParse(fields[3], out length))
                return false;
            start = fields[0].Length + fields[1].Length + fields[2].Length + fields[3].Length + 4;
            return true;
        }
    }
}
