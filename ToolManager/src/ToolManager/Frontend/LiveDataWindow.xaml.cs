/*
 * Captures a raw byte stream from a serial port and exports it as a semicolon-separated text file
 * of decoded measurement rows. Connect opens the port at 115200 baud and queues UNI_T_804_Updater
 * on the thread pool, which appends every received byte to the static chartData buffer under
 * chartLock until the port closes or a read fails. Convert decodes the buffer as little-endian
 * 16-bit words interleaved in six channels, one frame per row, and writes them after asking for a
 * file name. All capture state is static and the controls are reached through App.liveDataWindow,
 * so closing the window only hides it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Win32;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for LiveDataWindow.xaml
    /// </summary>
    public partial class LiveDataWindow
    {
        /// <summary>
        /// Shared by the UI handlers, which create and close it, and the reader thread, which polls
        /// it; a null or closed port is what stops the reader loop.
        /// </summary>
        private static SerialPort serialPort;
        private static System.Timers.Timer aTimer;
        /// <summary>
        /// Set true when the reader thread starts and set false only when its loop catches an
        /// exception.
        /// </summary>
        private static bool threadRun { get; set; }
        private static StreamReader streamReader;
        /// <summary>
        /// Raw bytes appended by the reader thread and read by Convert and Clear on the UI thread,
        /// all under chartLock.
        /// </summary>
        private static List<byte> chartData;
        private static readonly object chartLock = new object();
        /// <summary>
        /// Counts bytes, not decoded values; it is reset and incremented together with chartData,
        /// so it matches the buffer length, and Convert treats half of it as the word count.
        /// </summary>
        private static int valuesCounter;
        private static int reserve_45_10;
        private static int reserve_45_11;
        private static int liveDataFormat;
        public Tool tool { get; set; }

        public LiveDataWindow()
        {
            InitializeComponent();
            // Registers this instance as the one the static reader thread and the handlers use to
            // reach the controls.
            App.liveDataWindow = this;
            ComPortCombobox.Items.Clear();
            DisconnectButton.Visibility = Visibility.Collapsed;
            try
            {
                String[] ports = SerialPort.GetPortNames();
                foreach (String v in ports)
                    ComPortCombobox.Items.Add(v);

                if (ports.Length != 0)
                    ComPortCombobox.SelectedIndex = 0;
            }
            catch { }
        }

        private static void SetTimer()
        {
            // Create a timer with a half-second interval.
            aTimer = new System.Timers.Timer(500);
            // Hook up the Elapsed event for the timer. 
            aTimer.Elapsed += OnTimedEvent;
            aTimer.AutoReset = true;
            aTimer.Enabled = true;
        }

        private static void OnTimedEvent(object source, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// Rescans the ports with the same steps as the constructor, so a device attached after the
        /// window opened can be chosen.
        /// </summary>
        private void RefreshButton_Click(object sender, RoutedEventArgs e)
        {
            ComPortCombobox.Items.Clear();
            try
            {
                String[] ports = SerialPort.GetPortNames();
                foreach (String v in ports)
                    ComPortCombobox.Items.Add(v);

                if (ports.Length != 0)
                    ComPortCombobox.SelectedIndex = 0;
            }
            catch { }
        }

        private void ConnectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String portName = (String)ComPortCombobox.SelectedItem;

                serialPort = new SerialPort();
                serialPort.PortName = portName;
                serialPort.BaudRate = 115200;
                serialPort.DataBits = 8;
                serialPort.StopBits = StopBits.One;
                serialPort.Parity = Parity.None;
                serialPort.ReadBufferSize = 16384;
                serialPort.Open();
                // BaseStream is only available on an open port, so the timeout is set after Open;
                // if Open throws, the catch below reports the port as unavailable.
                serialPort.BaseStream.ReadTimeout = 3000;
                streamReader = new StreamReader(serialPort.BaseStream, System.Text.Encoding.GetEncoding(1252));
                // Emptying the buffer and counter before the reader is queued makes each capture
                // start from zero; bytes from an earlier session are dropped.
                chartData = new List<byte>();
                valuesCounter = 0;
                // The reader runs on a pool thread, so bytes keep arriving while the UI stays
                // responsive.
                ThreadPool.QueueUserWorkItem(UNI_T_804_Updater);
                if (serialPort.IsOpen)
                {
                    OutputTextBlock.Text += (serialPort.PortName + ": port opened" + "\n");
                    ConnectButton.Visibility = Visibility.Collapsed;
                    DisconnectButton.Visibility = Visibility.Visible;
                }
                else
                {
                    OutputTextBlock.Text += ("can't open COM-port" + "\n");
                    ConnectButton.Visibility = Visibility.Visible;
                    DisconnectButton.Visibility = Visibility.Collapsed;
                }
            }
            catch
            {
                OutputTextBlock.Text += ("can't open COM-port (E), already in use by another application?" + "\n");
            }
        }

        private void DisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Closing the port ends the reader thread: its next IsOpen check fails, it throws,
                // leaves the loop and restores the buttons itself.
                serialPort.Close();
            }
            catch { }
            App.liveDataWindow.OutputTextBlock.Text += (serialPort.PortName + ": port closed" + "\n");
            ConnectButton.Visibility = Visibility.Visible;
            DisconnectButton.Visibility = Visibility.Collapsed;
        }

        private void Clear_Click(object sender, RoutedEventArgs e)
        {
            lock (chartLock)
            {
                // chartData is null until the first connect, hence the null-conditional; holding
                // the lock keeps the reader from adding a byte between the clear and the counter
                // reset.
                chartData?.Clear();
                valuesCounter = 0;
            }
        }

        private void Convert_Click(object sender, RoutedEventArgs e)
        {

            List<short> channelData0 = new List<short>();
            List<double> channelData1 = new List<double>();
            List<double> channelData2 = new List<double>();
            List<double> channelData3 = new List<double>();
            List<double> channelData4 = new List<double>();
            List<double> channelData5 = new List<double>();

            // The lock spans the whole decode, so the reader thread waits until it finishes; with
            // no connection yet valuesCounter is 0 and the null buffer is never indexed.
            lock (chartLock)
            for (var i = 0; i < valuesCounter / 2; i++)
            {
                try
                {

                    // Word i belongs to channel i % 6, so a frame is six words or 12 bytes; with
                    // 25 bytes, 25 / 2 = 12 words give two full frames and the odd byte is
                    // ignored.
                    var colNr = i % 6;

                    switch (colNr)
                    {
                        case 0:
                            // Low byte first: bytes 0x45, 0x01 give 0x0145 = 325; channel 0 is a
                            // bit-field status word that is decoded when writing.
                            var part1000 = (chartData[i * 2 + 1] << 8) + chartData[i * 2 + 0];
                            channelData0.Add((short)part1000);
                            break;
                        case 1:
                            // The short cast makes the word signed before scaling: bytes 0x18,
                            // 0xFC give 0xFC18, which is -1000 and becomes -10.00.
                            short value = (short)((chartData[i * 2 + 1] << 8) + chartData[i * 2 + 0]);
                            channelData1.Add(value / 100.0);
                            break;
                        case 2:
                            // Unlike the other channels this word is not cast to short, so it
                            // stays unsigned: 0x0190 = 400 becomes 100.0.
                            var part1010 = (chartData[i * 2 + 1] << 8) + chartData[i * 2 + 0];
                            channelData2.Add(part1010 / 4.0);
                            break;
                        case 3:
                            value = (short)((chartData[i * 2 + 1] << 8) + chartData[i * 2 + 0]);
                            channelData3.Add(value / 100.0);
                            break;
                        case 4:
                            value = (short)((chartData[i * 2 + 1] << 8) + chartData[i * 2 + 0]);
                            channelData4.Add(value / 100.0);
                            break;
                        case 5:
                            value = (short)((chartData[i * 2 + 1] << 8) + chartData[i * 2 + 0]);
                            channelData5.Add(value / 100.0);
                            break;
                    }
                }
                catch
                { }
            }

            // Decoding happens before the dialog, so cancelling discards the decoded lists and
            // leaves the captured buffer untouched.
            SaveFileDialog saveFileDialog = new SaveFileDialog { Filter = "*.txt|*.txt" };
            if (saveFileDialog.ShowDialog() != true) return;
            var filePath = saveFileDialog.FileName;

            // Indexed by bits 6 and 7 of the status word; its four entries cover every two-bit
            // value.
            string[] dataSource = { "I2C", "DMS", "MDI-CURRENT", "CLUTCH" };

            try
            {
                using (var writer = new StreamWriter(filePath, false))
                {
                    writer.WriteLine("time [s]:;force [kN]:;angle [°]:;torque [Nm]:; current[A]:; voltage[V]:; step №:;target direction:;actual direction:;sensor-type:");
                    try
                    {
                        // Rows follow channel 0's count; if the capture ends mid-frame a later
                        // channel list is shorter, its index throws, the inner catch ends the loop
                        // and the file is still reported saved.
                        for (int i = 0; i < channelData0.Count; i++)
                        {
                            // Time is the frame index over 1000, so frame 1500 shows 1.500; in the
                            // status word bits 0-2 give the step, bit 5 the target and bit 4 the
                            // actual direction, a set bit meaning CCW. For 0x0065: step 5, target
                            // CCW, actual CW, source DMS.
                            writer.WriteLine
                                (
                                    String.Format(CultureInfo.InvariantCulture, "{0:0.000}", (double)i / 1000.0) + ";" +
                                    String.Format(CultureInfo.InvariantCulture, "{0:0.00}", channelData1[i]) + ";" +
                                    String.Format(CultureInfo.InvariantCulture, "{0:0.00}", channelData2[i]) + ";" +
                                    String.Format(CultureInfo.InvariantCulture, "{0:0.00}", channelData3[i]) + ";" +
                                    String.Format(CultureInfo.InvariantCulture, "{0:0.00}", channelData4[i]) + ";" +
                                    String.Format(CultureInfo.InvariantCulture, "{0:0.00}", channelData5[i]) + ";" +
                                    (channelData0[i] & 7) + ";" +
                                    (((channelData0[i] >> 5) & 1) == 1 ? "CCW" : "CW") + ";" +
                                    (((channelData0[i] >> 4) & 1) == 1 ? "CCW" : "CW") + ";" +
                                    (dataSource[(channelData0[i] >> 6) & 3])
                                );
                        }
                    }
                    catch { }
                }
                App.liveDataWindow.OutputTextBlock.Text += "File saved\n";
            }
            catch
            {
                App.liveDataWindow.OutputTextBlock.Text += "Error: Can't save the file\n";
            }
        }

        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hiding instead of closing keeps alive the instance that App.liveDataWindow and the
            // reader thread refer to; a running capture continues while hidden.
            this.Visibility = Visibility.Hidden;
            e.Cancel = true;
        }

        public static void UNI_T_804_Updater(Object param)
        {
            threadRun = true;
            // This runs on a pool thread, so every control change goes through Dispatcher.Invoke,
            // which waits for the UI thread; Connect stays disabled while the loop runs.
            App.liveDataWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
            {
                App.liveDataWindow.ConnectButton.IsEnabled = false;
            }));

            while (threadRun)
            {
                try
                {
                    if (serialPort != null && serialPort.IsOpen)
                    {
                        // With nothing pending the thread sleeps 5 ms rather than spinning; a null
                        // or closed port throws so the catch ends the loop.
                        if (serialPort.BytesToRead != 0)
                        {
                            // Drains every pending byte before checking the port again; each byte
                            // takes the lock on its own, so Convert or Clear can run between
                            // bytes.
                            while (serialPort.BytesToRead != 0)
                            {
                                var read = serialPort.ReadByte();
                                // ReadByte returns -1 only at end of stream; the inner loop then
                                // stops and the outer loop polls again.
                                if (read == -1)
                                    break;
                                else
                                {
                                    lock (chartLock)
                                    {
                                        chartData.Add((byte)read);
                                        valuesCounter++;
                                    }
                                }
                            }
                        }
                        else
                            Thread.Sleep(5);
                    }
                    else
                        throw new Exception();
                }
                catch (Exception)
                {
                    // Any failure ends capture, whether a read error or the port closed by
                    // Disconnect; the logged text says timeout in every case.
                    threadRun = false;
                    // The UI call has its own catch so a failed Invoke cannot escape the pool
                    // thread.
                    try
                    {
                        App.liveDataWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
                        {
                            App.liveDataWindow.OutputTextBlock.Text += "Timeout, no data, thread stopped\n";
                        }));
                    }
                    catch
                    {
                        ;
                    }
                }
            }
            try
            {
                // Closes the port and restores the Connect button's enabled state and visibility
                // so a new capture can be started.
                serialPort.Close();
                App.liveDataWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
                {
                    App.liveDataWindow.OutputTextBlock.Text += "COM-port closed\n";
                }));
                App.liveDataWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
                {
                    App.liveDataWindow.ConnectButton.IsEnabled = true;
                }));
                App.liveDataWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
                {
                    App.liveDataWindow.ConnectButton.Visibility = Visibility.Visible;
                    App.liveDataWindow.DisconnectButton.Visibility = Visibility.Collapsed;
                }));
            }
            catch { }
        }

    }
}
