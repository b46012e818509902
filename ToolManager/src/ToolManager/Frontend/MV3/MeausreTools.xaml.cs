/*
 * Connects the calibration stand's two multimeters and its relay card over serial ports and keeps
 * each one running on a pool thread. The device objects live in static App fields, so each new tab
 * only rebinds their controls to itself and shows their current state. A connect opens a
 * SerialPort, sets threadRun and queues a worker (MeterThread or RelaisThread) that loops while
 * threadRun is set and the port is open. A disconnect clears threadRun and closes the port, which
 * ends that loop. Workers touch WPF controls only through Dispatcher.BeginInvoke, and the relay
 * card is driven by setting setValue and externalChange, which its worker sends on the next pass.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// MV3 tab with the measuring devices of the calibration stand: voltmeter and ampermeter
    /// (UNI-T UT803/UT804 on a COM port) and the 8-relay card. The connected devices are kept in
    /// App.voltmeter, App.ampermeter and App.relaisCardTool, where the calibration reads them.
    /// </summary>
    public partial class MeausreTools : UserControl
    {
        public MeausreTools(Tool tool)
        {
            InitializeComponent();

            // The devices outlive the tab: a second tab shows the devices already connected.
            if (App.voltmeter == null)
                App.voltmeter = new MeauseTool();
            if (App.ampermeter == null)
                App.ampermeter = new MeauseTool();
            if (App.relaisCardTool == null)
                App.relaisCardTool = new RelaisCardTool();

            // Workers read these control fields on every reading, so after this rebinding their
            // updates go to the newest tab's controls.
            App.voltmeter.connectButton = VoltmeterConnectButton;
            App.voltmeter.disconnectButton = VoltmeterDisconnectButton;
            App.voltmeter.parameter = VoltmeterValueTextBox;
            App.ampermeter.connectButton = AmpermeterConnectButton;
            App.ampermeter.disconnectButton = AmpermeterDisconnectButton;
            App.ampermeter.parameter = AmpermeterValueTextBox;

            RelaisCardTool card = App.relaisCardTool;
            card.connectButton = RelaisConnectButton;
            card.disconnectButton = RelaisDisconnectButton;
            card.setButton = RelaisSetButton;
            card.checkBox0 = Relais0CheckBox;
            card.checkBox1 = Relais1CheckBox;
            card.checkBox2 = Relais2CheckBox;
            card.checkBox3 = Relais3CheckBox;
            card.checkBox4 = Relais4CheckBox;
            card.checkBox5 = Relais5CheckBox;
            card.checkBox6 = Relais6CheckBox;
            card.checkBox7 = Relais7CheckBox;
            // Shows the last relay state read (isValue) at once, since the worker redraws the
            // boxes only when that state changes.
            showRelais(card, card.isValue);

            fillPorts();
            // threadRun doubles as the connected flag: it is true only while a worker loop is
            // running.
            showConnected(VoltmeterConnectButton, VoltmeterDisconnectButton, App.voltmeter.threadRun);
            showConnected(AmpermeterConnectButton, AmpermeterDisconnectButton, App.ampermeter.threadRun);
            showConnected(RelaisConnectButton, RelaisDisconnectButton, card.threadRun);
            RelaisSetButton.IsEnabled = card.threadRun;
        }

        private void fillPorts()
        {
            // Each of the three boxes gets the full port list; if GetPortNames throws, the box
            // stays empty.
            foreach (ComboBox box in new ComboBox[] { VoltmeterPortComboBox, AmpermeterPortComboBox, RelaisPortComboBox })
            {
                box.Items.Clear();
                try
                {
                    foreach (String port in SerialPort.GetPortNames())
                        box.Items.Add(port);
                }
                catch { }
                // With no ports, SelectedIndex stays -1 and SelectedItem is null, so a later
                // connect fails inside its try and only reports the failure in the output.
                if (box.Items.Count != 0)
                    box.SelectedIndex = 0;
            }
        }

        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            fillPorts();
        }

        private void addOutput(string text)
        {
            OutputTextBlock.Text += text + "\n";
        }

        /// <summary>
        /// Callable from worker threads because the change is posted to the button's dispatcher; it
        /// does nothing while either button is unset.
        /// </summary>
        private static void showConnected(Button connect, Button disconnect, bool connected)
        {
            if (connect == null || disconnect == null)
                return;
            connect.Dispatcher.BeginInvoke(new Action(delegate
            {
                connect.Visibility = connected ? Visibility.Collapsed : Visibility.Visible;
                disconnect.Visibility = connected ? Visibility.Visible : Visibility.Collapsed;
            }));
        }

        #region Multimeter

        private void VoltmeterConnectButton_Click(object sender, RoutedEventArgs e)
        {
            connectMeter(App.voltmeter, VoltmeterPortComboBox, VoltmeterTypeComboBox);
        }

        private void VoltmeterDisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            disconnectMeter(App.voltmeter);
        }

        private void AmpermeterConnectButton_Click(object sender, RoutedEventArgs e)
        {
            connectMeter(App.ampermeter, AmpermeterPortComboBox, AmpermeterTypeComboBox);
        }

        private void AmpermeterDisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            disconnectMeter(App.ampermeter);
        }

        private void connectMeter(MeauseTool meter, ComboBox portBox, ComboBox typeBox)
        {
            // Returning here keeps one worker per device; a second connect would otherwise open
            // another port for the same meter.
            if (meter.threadRun)
                return;
            try
            {
                // Index 1 selects UT804; any other index, including -1 with nothing chosen,
                // selects UT803.
                meter.type = typeBox.SelectedIndex == 1 ? MULTIMETER_TYPE.UT804 : MULTIMETER_TYPE.UT803;
                // Both send 7 data bits, odd parity; the UT803 at 19200 baud, the UT804 at 2400.
                meter.serialPort = new SerialPort((String)portBox.SelectedItem, meter.type == MULTIMETER_TYPE.UT804 ? 2400 : 19200, Parity.Odd, 7, StopBits.One);
                // The meter's RS-232 transmitter is powered from DTR.
                meter.serialPort.DtrEnable = true;
                meter.serialPort.RtsEnable = false;
                // A ReadLine that waits longer than 3000 ms throws TimeoutException, which ends
                // MeterThread and marks the meter disconnected.
                meter.serialPort.ReadTimeout = 3000;
                meter.serialPort.Open();
                meter.streamReader = new StreamReader(meter.serialPort.BaseStream, Encoding.ASCII);
                // Set only after Open has succeeded; if anything above throws, threadRun stays
                // false and the buttons keep showing the disconnected state.
                meter.threadRun = true;
                ThreadPool.QueueUserWorkItem(MeterThread, meter);
                addOutput(meter.serialPort.PortName + ": port opened");
            }
            catch
            {
                addOutput("can't open COM-port (E), already in use by another application?");
            }
            showConnected(meter.connectButton, meter.disconnectButton, meter.threadRun);
        }

        private void disconnectMeter(MeauseTool meter)
        {
            // Clearing the flag first lets the worker's loop check end it, and closing the port
            // makes a blocked ReadLine throw, so the worker exits even while waiting for data.
            meter.threadRun = false;
            try
            {
                meter.serialPort.Close();
                addOutput(meter.serialPort.PortName + ": port closed");
            }
            catch { }
            showConnected(meter.connectButton, meter.disconnectButton, false);
        }

        /// <summary>
        /// Reads the meter's lines until it is disconnected or a read fails (3 s without data);
        /// every valid reading becomes measuredValue.
        /// </summary>
        private static void MeterThread(Object param)
        {
            MeauseTool meter = (MeauseTool)param;
            try
            {
                // Lines that fail to decode are skipped without ending the loop; only an
                // exception, a cleared flag or a closed port stops it.
                while (meter.threadRun && meter.serialPort.IsOpen)
                {
                    String line = meter.streamReader.ReadLine();
                    double value;
                    if (line != null && decodeUT80x(line, out value))
                    {
                        meter.measuredValue = value;
                        // The box is copied to a local so the posted delegate writes to the
                        // control captured now, even if another tab rebinds parameter meanwhile.
                        TextBox box = meter.parameter;
                        if (box != null)
                            box.Dispatcher.BeginInvoke(new Action(delegate { box.Text = value.ToString("0.0000"); }));
                    }
                }
            }
            catch { }
            // Whatever ended the loop, the device is marked disconnected, its port closed and the
            // buttons reset.
            meter.threadRun = false;
            try
            {
                meter.serialPort.Close();
            }
            catch { }
            showConnected(meter.connectButton, meter.disconnectButton, false);
        }

        /// <summary>
        /// One UT803/UT804 line: 9 characters (CR LF stripped). Character 0 is the exponent, 1-4
        /// the four digits, 5 the measured quantity, 6-8 flags; these characters count '0'..'?'
        /// as 0..15. Only voltage and current readings are taken; the value is in V or A.
        /// </summary>
        public static bool decodeUT80x(String line, out double value)
        {
            value = 0;
            line = line.TrimEnd('\r', '\n');
            if (line.Length != 9)
                return false;
            // Each character is taken as its offset from '0'; for example ';' gives 11, so
            // character 5 = ';' selects the voltage case below.
            int exponent = line[0] - '0';
            int quantity = line[5] - '0';
            int flags = line[6] - '0';
            int digits;
            // NumberStyles.None accepts only plain decimal digits, so a digit character above '9'
            // (such as ':') rejects the whole line.
            if (!int.TryParse(line.Substring(1, 4), NumberStyles.None, CultureInfo.InvariantCulture, out digits))
                return false;
            // flag bit 0: overload
            if ((flags & 0x1) != 0)
                return false;
            // Worked trace for "41234;000": exponent 4 has bit 0x4 set, so 4 - 2 - 3 = -1; flags 0
            // give no overload and no sign; value = 1234 * 10^-1 = 123.4 V.
            switch (quantity)
            {
                case 11: // V
                    if ((exponent & 0x4) != 0)
                        exponent -= 2;
                    exponent -= 3;
                    break;
                case 9: // A
                    exponent -= 2;
                    break;
                case 15: // mA
                    exponent -= 5;
                    break;
                case 13: // µA
                    exponent -= 7;
                    break;
                default:
                    return false;
            }
            // Math.Pow with a negative exponent yields the fraction directly, e.g. digits 5000
            // with exponent -7 in the µA case give 0.0005 A.
            value = digits * Math.Pow(10, exponent);
            // flag bit 2: negative
            if ((flags & 0x4) != 0)
                value = -value;
            return true;
        }

        #endregion

        #region Relay card

        // The card answers every 4-byte frame (command, address, data, XOR of the three) with a
        // frame whose command is 255 minus the one sent.
        private const byte RELAIS_SETUP = 1;
        private const byte RELAIS_GET_PORT = 2;
        private const byte RELAIS_SET_PORT = 3;

        private void RelaisConnectButton_Click(object sender, RoutedEventArgs e)
        {
            RelaisCardTool card = App.relaisCardTool;
            if (card.threadRun)
                return;
            try
            {
                // The card uses 19200 baud, 8 data bits, no parity; a 1000 ms read timeout makes a
                // silent port fail quickly during the setup command.
                card.serialPort = new SerialPort((String)RelaisPortComboBox.SelectedItem, 19200, Parity.None, 8, StopBits.One);
                card.serialPort.ReadTimeout = 1000;
                card.serialPort.Open();
                // The setup command must be answered before threadRun is set; a missing or wrong
                // answer throws, and the catch below closes the port and leaves the card
                // disconnected.
                relaisCommand(card, RELAIS_SETUP, 0);
                card.threadRun = true;
                ThreadPool.QueueUserWorkItem(RelaisThread, card);
                addOutput(card.serialPort.PortName + ": relay card connected");
            }
            catch
            {
                try
                {
                    card.serialPort.Close();
                }
                catch { }
                addOutput("relay card: no answer on this COM-port");
            }
            showConnected(card.connectButton, card.disconnectButton, card.threadRun);
            RelaisSetButton.IsEnabled = card.threadRun;
        }

        private void RelaisDisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            RelaisCardTool card = App.relaisCardTool;
            card.threadRun = false;
            try
            {
                card.serialPort.Close();
                addOutput(card.serialPort.PortName + ": relay card disconnected");
            }
            catch { }
            showConnected(card.connectButton, card.disconnectButton, false);
            RelaisSetButton.IsEnabled = false;
        }

        private void RelaisSetButton_Click(object sender, RoutedEventArgs e)
        {
            RelaisCardTool card = App.relaisCardTool;
            CheckBox[] boxes = { card.checkBox0, card.checkBox1, card.checkBox2, card.checkBox3, card.checkBox4, card.checkBox5, card.checkBox6, card.checkBox7 };
            // Box i becomes bit i, e.g. boxes 0 and 3 checked give 1 + 8 = 9.
            int value = 0;
            for (int i = 0; i < 8; i++)
            {
                if (boxes[i].IsChecked == true)
                    value |= 1 << i;
            }
            card.setValue = value;
            // Nothing is sent here: the worker sends setValue on its next pass, so Set has no
            // effect while the card is disconnected.
            card.externalChange = true;
        }

        private static byte[] relaisCommand(RelaisCardTool card, byte command, byte data)
        {
            // The address byte is always 1; for example RELAIS_GET_PORT with data 0 gives the
            // frame {2, 1, 0, 3}.
            byte[] frame = { command, 1, data, (byte)(command ^ 1 ^ data) };
            card.serialPort.Write(frame, 0, frame.Length);
            byte[] answer = new byte[4];
            int count = 0;
            // Read may return fewer bytes than asked, so it is repeated until all four arrive; a
            // timeout throws out of this method instead.
            while (count < answer.Length)
                count += card.serialPort.Read(answer, count, answer.Length - count);
            // Only the command byte of the answer is checked, e.g. 253 for a get-port request; the
            // checksum byte is not verified.
            if (answer[0] != 255 - command)
                throw new IOException("relay card: unexpected answer " + answer[0]);
            return answer;
        }

        /// <summary>
        /// Sends setValue whenever externalChange is set (by the calibration or the Set button) and
        /// reads the relay state back into isValue and the check boxes, until disconnected or the
        /// card stops answering.
        /// </summary>
        private static void RelaisThread(Object param)
        {
            RelaisCardTool card = (RelaisCardTool)param;
            // -1 never equals a byte value, so the first state read always redraws the check
            // boxes.
            int shown = -1;
            try
            {
                while (card.threadRun && card.serialPort.IsOpen)
                {
                    if (card.externalChange)
                    {
                        // The flag is cleared before sending, so a change made during the send
                        // raises it again and is sent on the following pass.
                        card.externalChange = false;
                        relaisCommand(card, RELAIS_SET_PORT, (byte)card.setValue);
                    }
                    // Byte 2 of the answer carries the relay bits, the same position the data byte
                    // has in a sent frame.
                    card.isValue = relaisCommand(card, RELAIS_GET_PORT, 0)[2];
                    if (card.isValue != shown)
                    {
                        shown = card.isValue;
                        showRelais(card, shown);
                    }
                    // The card is polled about every 100 ms plus the time of the one or two
                    // exchanges above.
                    Thread.Sleep(100);
                }
            }
            catch { }
            card.threadRun = false;
            try
            {
                card.serialPort.Close();
            }
            catch { }
            showConnected(card.connectButton, card.disconnectButton, false);
        }

        private static void showRelais(RelaisCardTool card, int value)
        {
            CheckBox[] boxes = { card.checkBox0, card.checkBox1, card.checkBox2, card.checkBox3, card.checkBox4, card.checkBox5, card.checkBox6, card.checkBox7 };
            // All eight boxes are assigned together in the constructor, so a null first box means
            // no tab has bound the card yet.
            if (boxes[0] == null)
                return;
            boxes[0].Dispatcher.BeginInvoke(new Action(delegate
            {
                for (int i = 0; i < 8; i++)
                    boxes[i].IsChecked = ((value >> i) & 1) == 1;
            }));
        }

        #endregion
    }
}
