/*
 * Connects a tool over a serial port and gives the base connection a cp1252 reader and writer over
 * the port's stream. open creates them and leaves both null on any failure. close, isOpen and
 * DataAvailable never throw, and the setters of isOpen and DataAvailable do nothing.
 */
using System.IO;
using System.IO.Ports;
using System.Text;

namespace toolmanager
{
    /// <summary>
    /// A tool on a serial port (115200 baud, 8N1, cp1252 text). The com thread falls back to 38400
    /// baud when VERSION gets no answer; bootloaderActive is set while a firmware update owns the port.
    /// </summary>
    public class SerialPortConnection : Connection
    {
        SerialPort serialPort;

        public bool bootloaderActive { get; set; }

        public SerialPortConnection(string portName)
        {
            _timeoutSek = 5;
            this.name = portName;
            // 115200 baud is the starting rate; setBaudRate changes it later.
            serialPort = new SerialPort(portName, 115200, Parity.None, 8, StopBits.One);
            serialPort.Encoding = Encoding.GetEncoding(1252);
            // SerialPort timeouts are in milliseconds: 3 s to read and 1 s to write.
            serialPort.ReadTimeout = 3000;
            serialPort.WriteTimeout = 1000;
        }

        public override bool open()
        {
            try
            {
                // Opening an open port would throw, so a second call only builds a new reader and
                // writer.
                if (!serialPort.IsOpen)
                    serialPort.Open();
                streamReader = new StreamReader(serialPort.BaseStream, Encoding.GetEncoding(1252));
                streamWriter = new StreamWriter(serialPort.BaseStream, Encoding.GetEncoding(1252));
                return true;
            }
            catch
            {
                streamReader = null;
                streamWriter = null;
                return false;
            }
        }

        public override bool close()
        {
            try
            {
                // Errors on close are swallowed, and the method returns true either way.
                serialPort.Close();
            }
            catch
            {
            }
            return true;
        }

        public override bool isOpen
        {
            get { return serialPort.IsOpen; }
            set { }
        }

        public override bool DataAvailable
        {
            get
            {
                try
                {
                    // BytesToRead throws on a closed or failed port, so such a port reports no
                    // data.
                    return serialPort.IsOpen && serialPort.BytesToRead > 0;
                }
                catch
                {
                    return false;
                }
            }
            set { }
        }

        public int getBaudRate()
        {
            return serialPort.BaudRate;
        }

        public void setBaudRate(int baudRate)
        {
            serialPort.BaudRate = baudRate;
        }
    }
}
