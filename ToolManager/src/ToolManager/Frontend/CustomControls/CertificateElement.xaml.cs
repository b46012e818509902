/*
 * A WPF user control that shows one X.509 certificate and lets the user select it, clear it or
 * load a new one from a .pfx/.p12 file. The constructors and setCertificate route through fillData
 * or clearText, which keep the text blocks and the main button in step with the certificate field.
 * Clicking the main button passes the current certificate to the owning
 * CertificateSelectionDialog. The conversion helpers turn the certificate into Base64 DER text and
 * the RSA private key into Base64 of a DER SEQUENCE, built by EncodeIntegerBigEndian and
 * EncodeLength. addButton_Click imports a file, asking for a password until one works, and offers
 * the imported certificates in a CertificateSelectionDialog.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Diagnostics;
using toolmanager.Parameter;
using System.Windows.Media.Effects;
using Microsoft.Win32;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for CertificateElement.xaml
    /// </summary>
    public partial class CertificateElement : System.Windows.Controls.UserControl
    {
        static CertificateElement()
        {

        }

        public CertificateElement()
        {
            InitializeComponent();

            // The bits label stays hidden until fillData finds a private key that may be shown.
            BitsTextBlock.Visibility = Visibility.Hidden;

        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        
        /// <summary>
        /// Null means the element is empty; fillData dereferences it without a check, so it must
        /// only run when this is set.
        /// </summary>
        private X509Certificate2 certificate { get; set; }

        /// <summary>
        /// Gates whether fillData shows the private key size; the constructor sets it before
        /// calling fillData so the first display already respects it.
        /// </summary>
        public bool privateKeyAllowed { get; set; }

        /// <summary>
        /// Receives the selected certificate when the main button is clicked; may be null, and then
        /// a click only recolours the button.
        /// </summary>
        private CertificateSelectionDialog dialog { get; set; }

        /// <summary>
        /// Assigned from outside; made visible after a certificate is cleared or loaded, so it must
        /// be set before those buttons are used.
        /// </summary>
        public Button applyButton { get; set; }
        
        public CertificateElement(X509Certificate2 certificate, CertificateSelectionDialog dialog, bool privateKeyAllowed) : this()
        //Konstruktor
        {
            this.certificate = certificate;
            this.dialog = dialog;
            this.privateKeyAllowed = privateKeyAllowed;
            // Unlike setCertificate, this path changes only the texts and the main button; the
            // close and add buttons keep their XAML state.
            if (this.certificate != null)
            {
                fillData();
            }
            else
            {
                clearText();
            }
        }
        /// <summary>
        /// Besides filling or clearing the texts, this switches the close and add buttons so that
        /// exactly one of them is visible.
        /// </summary>
        public void setCertificate(X509Certificate2 certificate)
        {
            this.certificate = certificate;
            if (this.certificate != null)
            {
                fillData();
                mainButton.IsEnabled = true;
                closeButton.Visibility = Visibility.Visible;
                addButton.Visibility = Visibility.Hidden;
            }
            else
            {
                clearText();
                mainButton.IsEnabled = false;
                closeButton.Visibility = Visibility.Hidden;
                addButton.Visibility = Visibility.Visible;
            }
        }
        public X509Certificate2 getCertificate()
        {
            return this.certificate;
        }
        public void fillData()
        {
            // Only the common-name parts are kept, joined with ", " if there are several; e.g.
            // "CN=Tool A, O=Org, C=DE" becomes "Tool A".
            string[] subject = this.certificate.Subject.Split(',');
            string[] issuer = this.certificate.Issuer.Split(',');
            string subject_string = "";
            string issuer_string = "";

            foreach (string s in subject)
            {
                string str = s.TrimStart(' ').TrimEnd(' ');
                if (str.Contains("CN="))
                {
                    subject_string += (subject_string == "") ? str.Substring(3) : ", " + str.Substring(3);
                }
            }
            foreach (string s in issuer)
            {
                string str = s.TrimStart(' ').TrimEnd(' ');
                if (str.Contains("CN="))
                {
                    issuer_string += (issuer_string == "") ? str.Substring(3) : ", " + str.Substring(3);
                }
            }
            this.SubjectTextBlock.Text = subject_string;
            this.IssuerTextBlock.Text = issuer_string;
            // The "d" format is the short date pattern of the current culture.
            this.ValidFromTextBlock.Text = this.certificate.NotBefore.ToString("d");
            this.ValidTillTextBlock.Text = this.certificate.NotAfter.ToString("d");

            // KeySize is in bits, e.g. 2048. The cast needs an RSA key held by
            // RSACryptoServiceProvider and otherwise throws InvalidCastException.
            if (this.certificate.HasPrivateKey && this.certificate.PrivateKey != null && this.privateKeyAllowed)
            {
                RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)this.certificate.PrivateKey;
                this.PrivateKeyTextBlock.Text = this.certificate.PrivateKey.KeySize.ToString();
                this.BitsTextBlock.Visibility = Visibility.Visible;
            }

            mainButton.IsEnabled = true;

        }
        /// <summary>
        /// Every field is set to "-" and the main button is disabled, so an empty element cannot be
        /// selected.
        /// </summary>
        public void clearText()
        {
            this.SubjectTextBlock.Text = "-";
            this.IssuerTextBlock.Text = "-";
            this.ValidFromTextBlock.Text = "-";
            this.ValidTillTextBlock.Text = "-";
            this.PrivateKeyTextBlock.Text = "-";
            this.BitsTextBlock.Visibility = Visibility.Hidden;
            mainButton.IsEnabled = false;
        }
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached.
        /// </summary>
        public virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }


        public CertificateElement(Parameter.Tool tool, WrapPanel wrapPanel, byte number) : this()
        //Konstruktor
        {

        }

        /// <summary>
        /// Selects this element from code as if it had been clicked; the handler does not use its
        /// sender or event arguments, so passing nulls is fine.
        /// </summary>
        public void pushButton()
        {
            mainButton_Click(null, null);
        }
        private void mainButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.dialog != null)
                this.dialog.selectedCertificate = this.certificate;
            mainButton.Background = Brushes.Green;
        }
        /// <summary>
        /// Exports the certificate as DER and Base64-encodes it. Writing through a UTF-8
        /// StreamWriter and decoding the bytes again returns the same ASCII text.
        /// </summary>
        public string ConvertPublicKeyToPEM()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);

            string Cert_string = System.Convert.ToBase64String(certificate.Export(X509ContentType.Cert));
            writer.Write(Cert_string);
            writer.Flush();

            return System.Text.Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
        }

        /// <summary>
        /// Returns an empty string when there is no private key. ExportParameters(true) needs an
        /// exportable key, which is why addButton_Click imports with
        /// X509KeyStorageFlags.Exportable.
        /// </summary>
        public string ConvertPrivateKeyToPEM()
        {
            string privateKeyPEM = "";
            if (certificate.HasPrivateKey && certificate.PrivateKey != null)
            {
                RSACryptoServiceProvider rsa = (RSACryptoServiceProvider)certificate.PrivateKey;
                System.IO.MemoryStream stream = new System.IO.MemoryStream();
                System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);

                RSAParameters rsaParameters = rsa.ExportParameters(true);
                using (MemoryStream ms = new MemoryStream())
                {
                    System.IO.BinaryWriter writer2 = new System.IO.BinaryWriter(ms);

                    // The outer SEQUENCE needs its length before its content, so the nine integers
                    // are first written to a separate stream and then copied in after the length.
                    writer2.Write((byte)0x30); // SEQUENCE
                    using (MemoryStream innerStream = new MemoryStream())
                    {
                        System.IO.BinaryWriter innerWriter = new System.IO.BinaryWriter(innerStream);
                        // Version 0 goes through the all-zero branch and is written as 02 01 00.
                        EncodeIntegerBigEndian(innerWriter, new byte[] { 0x00 }); // Version
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.Modulus);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.Exponent);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.D);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.P);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.Q);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.DP);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.DQ);
                        EncodeIntegerBigEndian(innerWriter, rsaParameters.InverseQ);
                        int length = (int)innerStream.Length;
                        EncodeLength(writer2, length);
                        // GetBuffer can return an array larger than the written data, so only the
                        // first length bytes are copied.
                        writer2.Write(innerStream.GetBuffer(), 0, length);
                    }
                    

                    // ms.Length limits the Base64 input to the bytes actually written, for the
                    // same reason.
                    char[] base64 = System.Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length).ToCharArray();
                    writer.Write(base64);
                    writer.Flush();
                    privateKeyPEM = System.Text.Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
                }
            }
            return privateKeyPEM;
        }

        /// <summary>
        /// Expects bare Base64 without header lines, because FromBase64String throws on any other
        /// text. The two bytes read here do not change pemData, and the whole array is decoded by
        /// opensslkey.DecodeRSAPrivateKey.
        /// </summary>
        public static RSACryptoServiceProvider ConvertPEMToPrivateKey(string pemString)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            byte[] pemData = System.Convert.FromBase64String(pemString).ToArray<byte>();
            using (MemoryStream ms = new MemoryStream(pemData, false))
            {
                BinaryReader reader = new BinaryReader(ms);
                reader.Read();
                reader.Read();
            }
            return opensslkey.DecodeRSAPrivateKey(pemData);

        }
        

        /// <summary>
        /// Writes a DER length. Below 0x80 it uses one byte, e.g. 127 becomes 0x7F. Larger values
        /// use the long form, e.g. 300 = 0x012C needs two bytes and becomes 0x82 0x01 0x2C.
        /// </summary>
        static void EncodeLength(System.IO.BinaryWriter stream, int length)
        {
            if (length < 0) throw new ArgumentOutOfRangeException("length", "Length must be non-negative");
            if (length < 0x80)
            {
                // Short form
                stream.Write((byte)length);
            }
            else
            {
                // Long form
                int temp = length;
                int bytesRequired = 0;
                while (temp > 0)
                {
                    temp >>= 8;
                    bytesRequired++;
                }
                stream.Write((byte)(bytesRequired | 0x80));
                for (int i = bytesRequired - 1; i >= 0; i--)
                {
                    stream.Write((byte)(length >> (8 * i) & 0xff));
                }
            }
        }
        /// <summary>
        /// Writes a DER INTEGER from unsigned big-endian bytes. Leading zero bytes are stripped,
        /// and one 0x00 is added back when the top bit is set so the value stays positive. E.g.
        /// {0x00, 0x80, 0x01} gives 02 03 00 80 01, and the exponent {01, 00, 01} gives 02 03 01 00
        /// 01.
        /// </summary>
        static void EncodeIntegerBigEndian(System.IO.BinaryWriter stream, byte[] value, bool forceUnsigned = true)
        {
            stream.Write((byte)0x02); // INTEGER
            int prefixZeros = 0;
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] != 0) break;
                prefixZeros++;
            }
            // An empty or all-zero array is written as the single-byte integer 0.
            if (value.Length - prefixZeros == 0)
            {
                EncodeLength(stream, 1);
                stream.Write((byte)0);
            }
            else
            {
                if (forceUnsigned && value[prefixZeros] > 0x7f)
                {
                    // Add a prefix zero to force unsigned if the MSB is 1
                    EncodeLength(stream, value.Length - prefixZeros + 1);
                    stream.Write((byte)0);
                }
                else
                {
                    EncodeLength(stream, value.Length - prefixZeros);
                }
                for (int i = prefixZeros; i < value.Length; i++)
                {
                    stream.Write(value[i]);
                }
            }
        }


        /// <summary>
        /// Empties the element and shows the apply button so the removal can be applied.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            setCertificate(null);
            this.applyButton.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Flow: pick a file, import it with an empty password, then ask for a password until the
        /// import succeeds or the user cancels, and finally let the user choose from the imported
        /// certificates.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog;
            try
            {
                dialog = new OpenFileDialog();
                dialog.Filter = "*.pfx;*.p12|*.pfx;*.p12";
                // Leaves without change when the file dialog is cancelled or fails to open.
                if (dialog.ShowDialog() != true) return;
            }
            catch
            {
                return;
            }
            try
            {
                using (StreamReader sr = new StreamReader(dialog.FileName))
                {
                    string text = sr.ReadToEnd();
                    try
                    {
                        X509Certificate2Collection reference = new X509Certificate2Collection();
                        try
                        { 
                            // Files without a password import here; a protected file throws
                            // CryptographicException and leads to the password prompt.
                            reference.Import(dialog.FileName, "", X509KeyStorageFlags.Exportable);
                        }
                        catch (CryptographicException ex)
                        {
                            // A wrong password throws, and the empty catch swallows it so the
                            // prompt appears again. A null password ends the whole handler without
                            // changes.
                            while (true)
                            {
                                try
                                {
                                    string password = new PasswordDialog().Show();
                                    if (password != null)
                                    {
                                        reference.Import(dialog.FileName, password, X509KeyStorageFlags.Exportable);
                                    }
                                    else
                                    {
                                        return;
                                    }
                                    break;
                                }
                                catch
                                { }
                            }
                                // Reached only after a password import succeeds, and records the
                                // first failure.
                                Trace.WriteLine(ex.ToString());
                        }
                        CertificateSelectionDialog dialog2 = new CertificateSelectionDialog(reference);
                        dialog2.Show();
                        // A certificate is taken over only if dialog2 is left with OK and has a
                        // selected certificate.
                        if (dialog2.Result == DIALOGRESULT.OK && dialog2.selectedCertificate!=null)
                        {
                            this.setCertificate(dialog2.selectedCertificate);
                            this.applyButton.Visibility = Visibility.Visible;
                        }
                    }
                    catch
                    {
                        // Any failure during import or selection ends the handler silently and
                        // leaves the current certificate unchanged.
                        return;
                    }
                }
            }
            catch
            { }
        }                                         
    }
}
