/*
 * Lets the user load, view and store a tool's certificate chain (a CA, three intermediate CAs and
 * a client certificate with its private key), plus an EAP user name and password. Each certificate
 * lives in its own group of `RW_SECTOR` structs on the `Tool`, as text split into 512-character
 * chunks. The first chunk starts with a four-digit decimal length of the payload. Read handlers
 * recreate each chunk struct, wait for the tool to fill it, rebuild the payload and hand the
 * decoded certificate to a `CertificateElement` control. Write handlers split the element's PEM
 * text back into chunk structs and hide that element's apply button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Diagnostics;
using toolmanager.Frontend.CustomControls;
using System.Security.Cryptography.X509Certificates;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for Certificate.xaml
    /// </summary>
    public partial class Certificate : UserControl
    {
        /// <summary>
        /// Backing dependency property for `pageLabel`; until a value is set it reads as "???".
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Certificate), new UIPropertyMetadata("???"));

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }
        /// <summary>
        /// Tool whose parameters and `RW_SECTOR` structs this page reads and writes; set by the
        /// tool constructor and used by every handler, so the parameterless constructor alone
        /// leaves handlers without a tool.
        /// </summary>
        public Tool tool { get; set; }

        X509Certificate2 certificateCA { get; set; }
        X509Certificate2 certificateCAIntermediate { get; set; }
        X509Certificate2 certificateClient { get; set; }

        public Certificate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clears and configures the five certificate elements, binds the EAP and TLS controls to
        /// tool parameters according to the tool type, and links each element to its apply button.
        /// Any exception is swallowed, so a failure at one step silently skips the rest of the
        /// setup.
        /// </summary>
        public Certificate(Tool tool)
            : this()
        {
            try
            {
                this.tool = tool;
                // Every certificate element starts empty; certificates only appear after a read
                // handler fills them.
                CaCertificate.setCertificate(null);
                CaIntermediateCertificate.setCertificate(null);
                CaIntermediateCertificate1.setCertificate(null);
                CaIntermediateCertificate2.setCertificate(null);
                ClientCertificate.setCertificate(null);

                // Only the client element may hold a private key, matching the client write, which
                // is the only one that stores a key sector.
                CaCertificate.privateKeyAllowed = false;
                CaIntermediateCertificate.privateKeyAllowed = false;
                CaIntermediateCertificate1.privateKeyAllowed = false;
                CaIntermediateCertificate2.privateKeyAllowed = false;
                ClientCertificate.privateKeyAllowed = true;

                // The elements' main buttons ignore mouse and keyboard, so loading happens through
                // the separate read buttons wired to the handlers below.
                CaCertificate.mainButton.IsHitTestVisible = false;
                CaIntermediateCertificate.mainButton.IsHitTestVisible = false;
                CaIntermediateCertificate1.mainButton.IsHitTestVisible = false;
                CaIntermediateCertificate2.mainButton.IsHitTestVisible = false;
                ClientCertificate.mainButton.IsHitTestVisible = false;

                CaCertificate.mainButton.Focusable = false;
                CaIntermediateCertificate.mainButton.Focusable = false;
                CaIntermediateCertificate1.mainButton.Focusable = false;
                CaIntermediateCertificate2.mainButton.Focusable = false;
                ClientCertificate.mainButton.Focusable = false;

                // Tool types outside both case groups get no parameter bindings here, so their
                // EAP, TLS and intermediate-CA controls keep whatever state the XAML gives them.
                switch (tool.toolType)
                {
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                    {
                        // This group keeps EAP settings under `WLANSETUP` and WLAN hardware flags
                        // under `TOOLCONFIG`; the combo boxes bind their selected index straight
                        // to the stored numbers.
                        EapMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "EAP_METHOD").getBindingNumberValue());
                        InnerMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "EAP_INNER").getBindingNumberValue());

                        // Combines both WLAN flags through `wlanTypeToVisibilityConverter` with
                        // parameter 2; one `MultiBinding` instance drives the visibility of the
                        // EAP panel, the key-length and advanced-validation check boxes and the
                        // TLS panel.
                        MultiBinding wlan1or2_2Binding = new MultiBinding();
                        wlan1or2_2Binding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                        wlan1or2_2Binding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                        wlan1or2_2Binding.Converter = new wlanTypeToVisibilityConverter();
                        wlan1or2_2Binding.ConverterParameter = 2;
                        EAPMethodStackPanel.SetBinding(StackPanel.VisibilityProperty, wlan1or2_2Binding);
                        CheckBoxKeyLength4096.SetBinding(CheckBox.VisibilityProperty, wlan1or2_2Binding);
                        CheckBoxAdvancedValidation.SetBinding(CheckBox.VisibilityProperty, wlan1or2_2Binding);
                        StackPanelTLSversion.SetBinding(StackPanel.VisibilityProperty, wlan1or2_2Binding);
                        // TLS version, 4096-bit key length and advanced validation are stored in
                        // the `TOOLSETUP` reserve parameters `045_06`, `045_07` and `045_08`.
                        ComboBoxTLSversion.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("TOOLSETUP", "RESERVE_045_06").getBindingNumberValue());
                        CheckBoxKeyLength4096.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE_045_07").getBindingNumberValue());
                        CheckBoxAdvancedValidation.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE_045_08").getBindingNumberValue());

                        // Same two flags and converter but with parameter 3; this one controls the
                        // `CA_Intermediate_3` and `CA_Intermediate_4` panels and the intermediate
                        // label.
                        MultiBinding wlanAvailable2Binding = new MultiBinding();
                        wlanAvailable2Binding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                        wlanAvailable2Binding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                        wlanAvailable2Binding.Converter = new wlanTypeToVisibilityConverter();
                        wlanAvailable2Binding.ConverterParameter = 3;
                        CA_Intermediate_4.SetBinding(StackPanel.VisibilityProperty, wlanAvailable2Binding);
                        CA_Intermediate_3.SetBinding(StackPanel.VisibilityProperty, wlanAvailable2Binding);
                        CA_Intermediate_Label.SetBinding(TextBlock.VisibilityProperty, wlanAvailable2Binding);

                        // Uses the same converter parameter as `wlan1or2_2Binding` above, so
                        // `CA_Label` is shown under the same flag combinations as the EAP panel.
                        MultiBinding wlan1or2or3Binding = new MultiBinding();
                        wlan1or2or3Binding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                        wlan1or2or3Binding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                        wlan1or2or3Binding.Converter = new wlanTypeToVisibilityConverter();
                        wlan1or2or3Binding.ConverterParameter = 2;
                        CA_Label.SetBinding(TextBlock.VisibilityProperty, wlan1or2or3Binding);
                        break;
                    }
                    // This group reads EAP settings from `WLANC_PRIV` and WLAN flags from
                    // `TOOLDATAB_PRIV`, and uses `wlanTypeToVisibilityConverterRenriLor` with
                    // parameters 1 and 2 in place of 2 and 3.
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                    {
                        EapMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "EAP_METHOD").getBindingNumberValue());
                        InnerMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "EAP_INNER").getBindingNumberValue());
                        EapMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "EAP_METHOD").getBindingNumberValue());
                        InnerMethodComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "EAP_INNER").getBindingNumberValue());

                        MultiBinding wlan1or2_1Binding = new MultiBinding();
                        wlan1or2_1Binding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue());
                        wlan1or2_1Binding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN2").getBindingNumberValue());
                        wlan1or2_1Binding.Converter = new wlanTypeToVisibilityConverterRenriLor();
                        wlan1or2_1Binding.ConverterParameter = 1;
                        EAPMethodStackPanel.SetBinding(StackPanel.VisibilityProperty, wlan1or2_1Binding);
                        
                        MultiBinding wlan1or2_2Binding = new MultiBinding();
                        wlan1or2_2Binding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue());
                        wlan1or2_2Binding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN2").getBindingNumberValue());
                        wlan1or2_2Binding.Converter = new wlanTypeToVisibilityConverterRenriLor();
                        wlan1or2_2Binding.ConverterParameter = 2;
                        CA_Intermediate_4.SetBinding(StackPanel.VisibilityProperty, wlan1or2_2Binding);
                        CA_Intermediate_3.SetBinding(StackPanel.VisibilityProperty, wlan1or2_2Binding);
                        CA_Intermediate_Label.SetBinding(TextBlock.VisibilityProperty, wlan1or2_2Binding);

                        MultiBinding wlan1or2or3Binding = new MultiBinding();
                        wlan1or2or3Binding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue());
                        wlan1or2or3Binding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN2").getBindingNumberValue());
                        wlan1or2or3Binding.Converter = new wlanTypeToVisibilityConverterRenriLor();
                        wlan1or2or3Binding.ConverterParameter = 1;
                        CA_Label.SetBinding(TextBlock.VisibilityProperty, wlan1or2or3Binding);
                        break;
                    }
                }
                // Each element is given its own apply button so the element can refer to it; all
                // buttons start hidden, and the write handlers hide them again after storing.
                CaCertificate.applyButton = CA_Change_Apply_Button;
                CaIntermediateCertificate.applyButton = CA_Inter_Change_Apply_Button;
                CaIntermediateCertificate1.applyButton = CA_Inter_Change_Apply_Button1;
                CaIntermediateCertificate2.applyButton = CA_Inter_Change_Apply_Button2;
                ClientCertificate.applyButton = Client_Change_Apply_Button;
                CaCertificate.applyButton.Visibility = Visibility.Hidden;
                CaIntermediateCertificate.applyButton.Visibility = Visibility.Hidden;
                CaIntermediateCertificate1.applyButton.Visibility = Visibility.Hidden;
                CaIntermediateCertificate2.applyButton.Visibility = Visibility.Hidden;
                ClientCertificate.applyButton.Visibility = Visibility.Hidden;
                EAP_User_Password_Apply_Button.Visibility = Visibility.Hidden; 
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the root CA certificate from the `RW_SECTOR:5` chunks and shows it in
        /// `CaCertificate`. If a sector times out, the length is not numeric or the text is not a
        /// valid certificate, the exception is swallowed and the element keeps its previous
        /// certificate.
        /// </summary>
        private void CA_Read_Button_Click(object sender, RoutedEventArgs e)
        {
            Tool caller = tool;
            string pemString = "";
            int length = 0;
            try
            {
                // Reads at most 16 chunks of 512 characters, stopping early once the length prefix
                // says the payload is complete.
                for (int i = 0; i < 16; i++)
                {
                    // Removing the old entry before adding a new one under the lock makes the
                    // struct waited on below a fresh one rather than any earlier entry with the
                    // same key.
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        tool.dataStructsHash.Remove("RW_SECTOR:5:" + i);
                        tool.addNewStruct("RW_SECTOR:5:" + i);
                        tool.environment.estimateStructs++;
                    }
                    DataStruct dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:5:" + i];
                    // Blocks until the tool has filled this chunk, using the connection's timeout.
                    Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);
                    if (i == 0)
                    {
                        // Only chunk 0 carries the four-digit payload length, e.g. "1200" for a
                        // 1200-character payload.
                        length = int.Parse(dataStruct.getGuiParameter("DATA").textValue.Substring(0,4));
                    }
                    pemString += dataStruct.getGuiParameter("DATA").textValue;
                    // With length 1200 the stored text is 1204 characters: after chunk 0, 512 <
                    // 1204; after chunk 1, 1024 < 1204; after chunk 2, 1536 >= 1204, so three
                    // chunks are read.
                    if((i + 1) * 512 >= length + 4)
                        break;

                }


                // Drops the four-digit prefix and any trailing characters beyond the stated
                // length.
                pemString = pemString.Substring(4, length);


                // The text after the prefix must be Base64 of the certificate bytes. An empty
                // password is passed because only a certificate, with no key, is expected here.
                X509Certificate2 cert2 = new X509Certificate2(
           Convert.FromBase64String(pemString), "", X509KeyStorageFlags.PersistKeySet);

                CaCertificate.setCertificate(cert2);
            }
            catch { }
           
        }

        /// <summary>
        /// Stores the CA element's certificate into `RW_SECTOR:5` chunks. When the element is
        /// empty, replaces chunk 0 with a fresh struct marked `CHANGED` instead.
        /// </summary>
        private void CA_Write_Button_Click(object sender, RoutedEventArgs e)
        {
            if (CaCertificate.getCertificate() != null)
            {
                string pem = CaCertificate.ConvertPublicKeyToPEM();
                


                // Prefixes the payload length as four digits, e.g. 1200 becomes "1200"; the read
                // handlers depend on this prefix to know where the data ends.
                pem = pem.Length.ToString("0000") + pem;

                int i = 0;
                // A 1204-character string becomes chunks 0, 1 and 2 of 512, 512 and 180
                // characters, the same split the read loop expects.
                for (int offset = 0; offset < pem.Length; offset += 512)
                {
                    String part = pem.Substring(offset, Math.Min(512, pem.Length - offset));
                    tool.addNewStruct("RW_SECTOR:5:" + i);
                    tool.getParameter("RW_SECTOR:5:" + i, "DATA").textValue = part;
                    i++;
                }
                Trace.Write(CaCertificate.ConvertPublicKeyToPEM());
                                     
            }
            else
            {
                // Only chunk 0 is replaced; any higher chunks from an earlier certificate are not
                // touched here.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    tool.dataStructsHash.Remove("RW_SECTOR:5:" + 0);
                    tool.addNewStruct("RW_SECTOR:5:" + 0);
                    ((DataStruct)tool.dataStructsHash["RW_SECTOR:5:" + 0]).state = STATE.CHANGED;
                }
            }

            // Hides the apply button once the change has been placed in the tool's structs.
            CA_Change_Apply_Button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reads the client private key from `RW_SECTOR:0` and the client certificate from
        /// `RW_SECTOR:1`, both in the same chunk format as the CA sectors, then joins them in
        /// `ClientCertificate`.
        /// </summary>
        private void Client_Read_Button_Click(object sender, RoutedEventArgs e)
        {
            Tool caller = tool;
            DataStruct dataStruct;
            

            string pemKeyString = "";
            string pemString = "";
            int plength = 0;
            int length = 0;
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        tool.dataStructsHash.Remove("RW_SECTOR:0:" + i);
                        tool.addNewStruct("RW_SECTOR:0:" + i);
                        tool.environment.estimateStructs++;
                    }
                    dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:0:" + i];
                    Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);
                    if (i == 0)
                    {
                        plength = int.Parse(dataStruct.getGuiParameter("DATA").textValue.Substring(0, 4));
                    }
                    pemKeyString += dataStruct.getGuiParameter("DATA").textValue;
                    if ((i + 1) * 512 >= plength + 4)
                        break;

                }

                // The key read has its own catch, so a missing or invalid key leaves
                // `pemKeyString` empty or partial, but the certificate read below still runs.
                pemKeyString = pemKeyString.Substring(4, plength);
            }
            catch { }
            // If the certificate part fails, nothing is set on `ClientCertificate`, even when the
            // key was read.
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        tool.dataStructsHash.Remove("RW_SECTOR:1:" + i);
                        tool.addNewStruct("RW_SECTOR:1:" + i);
                        tool.environment.estimateStructs++;
                    }
                    dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:1:" + i];
                    Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);
                    if (i == 0)
                    {
                        length = int.Parse(dataStruct.getGuiParameter("DATA").textValue.Substring(0, 4));
                    }
                    pemString += dataStruct.getGuiParameter("DATA").textValue;
                    if ((i + 1) * 512 >= length + 4)
                        break;

                }

                pemString = pemString.Substring(4, length);


                X509Certificate2 cert2 = new X509Certificate2(
           Convert.FromBase64String(pemString), "", X509KeyStorageFlags.PersistKeySet);

                // Attaches the key text parsed by `CertificateElement.ConvertPEMToPrivateKey`; if
                // parsing throws, the certificate is not shown either.
                cert2.PrivateKey = CertificateElement.ConvertPEMToPrivateKey(pemKeyString);

                ClientCertificate.setCertificate(cert2);
            }
            catch { }

        }

        /// <summary>
        /// Writes the client private key to `RW_SECTOR:0` and the client certificate to
        /// `RW_SECTOR:1`. When no client certificate is loaded, both chunk-0 structs are replaced
        /// with fresh ones marked `CHANGED`.
        /// </summary>
        private void Client_Write_Button_Click(object sender, RoutedEventArgs e)
        {
            if (ClientCertificate.getCertificate() != null)
            {
                if (ClientCertificate.getCertificate().HasPrivateKey)
                {
                    string pem = ClientCertificate.ConvertPrivateKeyToPEM();

                    var length = pem.Length;

                    // Same four-digit length prefix and 512-character split as the CA writes,
                    // using the separate counter `i2` for the key chunks.
                    pem = length.ToString("0000") + pem;


                    int i2 = 0;
                    for (int offset = 0; offset < pem.Length; offset += 512)
                    {
                        String part = pem.Substring(offset, Math.Min(512, pem.Length - offset));
                        tool.addNewStruct("RW_SECTOR:0:" + i2);
                        tool.getParameter("RW_SECTOR:0:" + i2, "DATA").textValue = part;
                        i2++;
                    }
                }
                else
                {
                    // A certificate without a private key stores a zero length, so a later key
                    // read gets an empty key string.
                    tool.addNewStruct("RW_SECTOR:0:" + 0);
                    tool.getParameter("RW_SECTOR:0:" + 0, "DATA").textValue = "0000";
                }
                Trace.Write(ClientCertificate.ConvertPublicKeyToPEM());

                // The public certificate is always written, whether or not a key was stored.
                string publicPem = ClientCertificate.ConvertPublicKeyToPEM();
                var length1 = publicPem.Length;

                publicPem = length1.ToString("0000") + publicPem;

                int i = 0;
                for (int offset = 0; offset < publicPem.Length; offset += 512)
                {
                    String part = publicPem.Substring(offset, Math.Min(512, publicPem.Length - offset));
                    tool.addNewStruct("RW_SECTOR:1:" + i);
                    tool.getParameter("RW_SECTOR:1:" + i, "DATA").textValue = part;
                    i++;
                }
                Trace.Write(ClientCertificate.ConvertPublicKeyToPEM());
            }
            else
            {
                // Both chunk-0 structs are replaced under one lock so the key and certificate
                // sectors change together.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    tool.dataStructsHash.Remove("RW_SECTOR:0:" + 0);
                    tool.dataStructsHash.Remove("RW_SECTOR:1:" + 0);
                    tool.addNewStruct("RW_SECTOR:0:" + 0);
                    tool.addNewStruct("RW_SECTOR:1:" + 0);
                    ((DataStruct)tool.dataStructsHash["RW_SECTOR:0:" + 0]).state = STATE.CHANGED;
                    ((DataStruct)tool.dataStructsHash["RW_SECTOR:1:" + 0]).state = STATE.CHANGED;
                }
            }

            // Hides the client apply button after storing.
            Client_Change_Apply_Button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same read as the CA handler, but from `RW_SECTOR:4` into `CaIntermediateCertificate`.
        /// </summary>
        private void CA_Inter_Read_Button_Click(object sender, RoutedEventArgs e)
        {
            Tool caller = tool;
            string pemString = "";
            int length = 0;
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        tool.dataStructsHash.Remove("RW_SECTOR:4:" + i);
                        tool.addNewStruct("RW_SECTOR:4:" + i);
                        tool.environment.estimateStructs++;
                    }
                    DataStruct dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:4:" + i];
                    Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);
                    if (i == 0)
                    {
                        length = int.Parse(dataStruct.getGuiParameter("DATA").textValue.Substring(0,4));
                    }
                    pemString += dataStruct.getGuiParameter("DATA").textValue;
                    if((i + 1) * 512 >= length + 4)
                        break;

                }

                pemString = pemString.Substring(4, length);

                X509Certificate2 cert2 = new X509Certificate2(
           Convert.FromBase64String(pemString), "", X509KeyStorageFlags.PersistKeySet);

                CaIntermediateCertificate.setCertificate(cert2);
            }
            catch { }
           
        }

        /// <summary>
        /// Same write as the CA handler, but from `CaIntermediateCertificate` into the
        /// `RW_SECTOR:4` chunks, hiding `CA_Inter_Change_Apply_Button`.
        /// </summary>
        private void CA_Inter_Write_Button_Click(object sender, RoutedEventArgs e)
        {
            if (CaIntermediateCertificate.getCertificate() != null)
            {
                string pem = CaIntermediateCertificate.ConvertPublicKeyToPEM();
                
                pem = pem.Length.ToString("0000") + pem;

                int i = 0;
                for (int offset = 0; offset < pem.Length; offset += 512)
                {
                    String part = pem.Substring(offset, Math.Min(512, pem.Length - offset));
                    tool.addNewStruct("RW_SECTOR:4:" + i);
                    tool.getParameter("RW_SECTOR:4:" + i, "DATA").textValue = part;
                    i++;
                }
                Trace.Write(CaIntermediateCertificate.ConvertPublicKeyToPEM());
            }
            else
            {
                lock (tool.dataStructsHash.SyncRoot)
                {
                    tool.dataStructsHash.Remove("RW_SECTOR:4:" + 0);
                    tool.addNewStruct("RW_SECTOR:4:" + 0);
                    ((DataStruct)tool.dataStructsHash["RW_SECTOR:4:" + 0]).state = STATE.CHANGED;
                }
            }

            CA_Inter_Change_Apply_Button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same read as the CA handler, but from `RW_SECTOR:3` into `CaIntermediateCertificate1`.
        /// </summary>
        private void CA_Inter1_Read_Button_Click(object sender, RoutedEventArgs e)
        {
            Tool caller = tool;
            string pemString = "";
            int length = 0;
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        tool.dataStructsHash.Remove("RW_SECTOR:3:" + i);
                        tool.addNewStruct("RW_SECTOR:3:" + i);
                        tool.environment.estimateStructs++;
                    }
                    DataStruct dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:3:" + i];
                    Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);
                    if (i == 0)
                    {
                        length = int.Parse(dataStruct.getGuiParameter("DATA").textValue.Substring(0,4));
                    }
                    pemString += dataStruct.getGuiParameter("DATA").textValue;
                    if((i+1)*512 >= length + 4)
                        break;

                }

                pemString = pemString.Substring(4, length);


                X509Certificate2 cert2 = new X509Certificate2(
           Convert.FromBase64String(pemString), "", X509KeyStorageFlags.PersistKeySet);

                CaIntermediateCertificate1.setCertificate(cert2);
            }
            catch { }
        }

        /// <summary>
        /// Same write as the CA handler, but from `CaIntermediateCertificate1` into the
        /// `RW_SECTOR:3` chunks.
        /// </summary>
        private void CA_Inter1_Write_Button_Click(object sender, RoutedEventArgs e)
        {
            if (CaIntermediateCertificate1.getCertificate() != null)
            {
                string pem = CaIntermediateCertificate1.ConvertPublicKeyToPEM();
                
                pem = pem.Length.ToString("0000") + pem;

                int i = 0;
                for (int offset = 0; offset < pem.Length; offset += 512)
                {
                    String part = pem.Substring(offset, Math.Min(512, pem.Length - offset));
                    tool.addNewStruct("RW_SECTOR:3:" + i);
                    tool.getParameter("RW_SECTOR:3:" + i, "DATA").textValue = part;
                    i++;
                }
                Trace.Write(CaIntermediateCertificate1.ConvertPublicKeyToPEM());
            }
            else
            {
                lock (tool.dataStructsHash.SyncRoot)
                {
                    tool.dataStructsHash.Remove("RW_SECTOR:3:" + 0);
                    tool.addNewStruct("RW_SECTOR:3:" + 0);
                    ((DataStruct)tool.dataStructsHash["RW_SECTOR:3:" + 0]).state = STATE.CHANGED;
                }
            }

            CA_Inter_Change_Apply_Button1.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same read as the CA handler, but from `RW_SECTOR:2` into `CaIntermediateCertificate2`.
        /// </summary>
        private void CA_Inter2_Read_Button_Click(object sender, RoutedEventArgs e)
        {
            Tool caller = tool;
            string pemString = "";
            int length = 0;
            try
            {
                for (int i = 0; i < 16; i++)
                {
                    lock (tool.dataStructsHash.SyncRoot)
                    {
                        tool.dataStructsHash.Remove("RW_SECTOR:2:" + i);
                        tool.addNewStruct("RW_SECTOR:2:" + i);
                        tool.environment.estimateStructs++;
                    }
                    DataStruct dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:2:" + i];
                    Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);
                    if (i == 0)
                    {
                        length = int.Parse(dataStruct.getGuiParameter("DATA").textValue.Substring(0,4));
                    }
                    pemString += dataStruct.getGuiParameter("DATA").textValue;
                    if((i + 1) * 512 >= length + 4)
                        break;
                }

                pemString = pemString.Substring(4, length);


                X509Certificate2 cert2 = new X509Certificate2(
           Convert.FromBase64String(pemString), "", X509KeyStorageFlags.PersistKeySet);

                CaIntermediateCertificate2.setCertificate(cert2);
            }
            catch { }
        }

        /// <summary>
        /// Same write as the CA handler, but from `CaIntermediateCertificate2` into the
        /// `RW_SECTOR:2` chunks.
        /// </summary>
        private void CA_Inter2_Write_Button_Click(object sender, RoutedEventArgs e)
        {
            if (CaIntermediateCertificate2.getCertificate() != null)
            {
                string pem = CaIntermediateCertificate2.ConvertPublicKeyToPEM();
                
                pem = pem.Length.ToString("0000") + pem;

                int i = 0;
                for (int offset = 0; offset < pem.Length; offset += 512)
                {
                    String part = pem.Substring(offset, Math.Min(512, pem.Length - offset));
                    tool.addNewStruct("RW_SECTOR:2:" + i);
                    tool.getParameter("RW_SECTOR:2:" + i, "DATA").textValue = part;
                    i++;
                }
                Trace.Write(CaIntermediateCertificate2.ConvertPublicKeyToPEM());
            }
            else
            {
                lock (tool.dataStructsHash.SyncRoot)
                {
                    tool.dataStructsHash.Remove("RW_SECTOR:2:" + 0);
                    tool.addNewStruct("RW_SECTOR:2:" + 0);
                    ((DataStruct)tool.dataStructsHash["RW_SECTOR:2:" + 0]).state = STATE.CHANGED;
                }
            }

            CA_Inter_Change_Apply_Button2.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reads all five certificates one after another. Each call blocks while it waits for its
        /// sectors and swallows its own errors, so a failure in one does not stop the next.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            CA_Read_Button_Click(null, null);

            CA_Inter_Read_Button_Click(null, null);
            CA_Inter1_Read_Button_Click(null, null);
            CA_Inter2_Read_Button_Click(null, null);
            Client_Read_Button_Click(null, null);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Stores the EAP user name and password together in chunk 15 of `RW_SECTOR:0` as two fixed
        /// 256-character fields.
        /// </summary>
        private void UserIDWrite_Button_Click(object sender, RoutedEventArgs e)
        {
            string username = EAPUserTextBlock.Text;
            string password = EAPPassword.Text;
            // Padding with spaces puts the password at offset 256, e.g. "bob" becomes "bob"
            // followed by 253 spaces. Input longer than 256 characters is not cut, which would
            // shift the password past that offset.
            username = username.PadRight(256);
            password = password.PadRight(256);
            tool.addNewStruct("RW_SECTOR:0:" + 15);
            tool.getParameter("RW_SECTOR:0:" + 15, "DATA").textValue = username + password;
            EAP_User_Password_Apply_Button.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Reads `RW_SECTOR:0` chunk 15 and splits it back into the EAP user name and password
        /// fields.
        /// </summary>
        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Tool caller = tool;
            try
            {
                lock (tool.dataStructsHash.SyncRoot)
                {
                    tool.dataStructsHash.Remove("RW_SECTOR:0:" + 15);
                    tool.addNewStruct("RW_SECTOR:0:" + 15);
                    tool.environment.estimateStructs++;
                }
                DataStruct dataStruct = (DataStruct)tool.dataStructsHash["RW_SECTOR:0:" + 15];
                Threads.ToolReadThreadProg3.waitForStructure(ref caller, ref dataStruct, tool.connection.timeoutSek);

                string value = dataStruct.getGuiParameter("DATA").textValue;

                // Detaches the change handler while filling the boxes, so loading values does not
                // show the apply button as if the user had edited them.
                EAPUserTextBlock.TextChanged -= EAPUserTextBlock_TextChanged;
                EAPPassword.TextChanged -= EAPUserTextBlock_TextChanged;

                // First 256 characters with trailing spaces trimmed are the user name, the rest is
                // the password. Text shorter than 256 characters is taken entirely as the user
                // name with an empty password.
                EAPUserTextBlock.Text = value.Length >= 256 ? value.Substring(0,256).TrimEnd(' ') : value;
                EAPPassword.Text = value.Length >= 256 ? value.Substring(256, value.Length - 256).TrimEnd(' ') : "";

                EAPUserTextBlock.TextChanged += EAPUserTextBlock_TextChanged;
                EAPPassword.TextChanged += EAPUserTextBlock_TextChanged;

            }
            catch { }
        }

        /// <summary>
        /// Any edit to either EAP box shows the apply button; `UserIDWrite_Button_Click` hides it
        /// again after storing.
        /// </summary>
        private void EAPUserTextBlock_TextChanged(object sender, RoutedEventArgs e)
        {
            EAP_User_Password_Apply_Button.Visibility = Visibility.Visible;
        }
    }
}
