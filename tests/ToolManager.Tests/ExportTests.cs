using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ClosedXML.Excel;
using DataMatrix.net;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Xunit;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using Excel = Microsoft.Office.Interop.Excel;

namespace ToolManager.Tests
{
    /// <summary>003 toolmanager export: a block framed by ExcelFunctions.BorderAround, written on
    /// Close(true, name) and read back with ClosedXML; the WLAN setup string framed by ComThread.pack
    /// as a Data Matrix code with the options of DataMatrix.xaml.cs; the tool's client key as
    /// CertificateElement.ConvertPEMToPrivateKey decodes it.</summary>
    public class ExportTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "tm-export-" + Guid.NewGuid().ToString("N"));

        public ExportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // ExcelFunctions.BorderAround, as the calibration exports frame their value blocks, on a
        // workbook saved on Close(true, name) and read back with ClosedXML.
        [Fact]
        public void ExcelExport_FramedBlockIsSavedWithItsOuterBordersOnly()
        {
            string file = Path.Combine(folder, "calibration.xls");
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook xlWorkBook = xlApp.Workbooks.Add(Missing.Value);
            Excel.Worksheet sheet = xlWorkBook.Sheets[1];
            sheet.Cells[2, 3] = 1.5;
            Type excelFunctions = Assembly.Load("toolmanager").GetType("toolmanager.Frontend.ExcelFunctions");
            excelFunctions.GetMethod("BorderAround", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { sheet.Range["C1", "C4"] });
            xlWorkBook.Close(true, file, Missing.Value);
            xlApp.Quit();

            using (FileStream stream = File.OpenRead(file))
            using (XLWorkbook saved = new XLWorkbook(stream))
            {
                IXLWorksheet back = saved.Worksheet(1);
                Assert.Equal(1.5, back.Cell(2, 3).GetDouble());
                Assert.Equal(XLBorderStyleValues.Thin, back.Cell(1, 3).Style.Border.TopBorder);
                Assert.Equal(XLBorderStyleValues.Thin, back.Cell(4, 3).Style.Border.BottomBorder);
                Assert.Equal(XLBorderStyleValues.Thin, back.Cell(3, 3).Style.Border.LeftBorder);
                Assert.Equal(XLBorderStyleValues.None, back.Cell(2, 3).Style.Border.TopBorder);
            }
        }

        // Wlan.BarcodeButton_Click: setup text plus the encrypted key, shown by DataMatrix with
        // margin 0, module 6 and the grey dialog background.
        [Fact]
        public void WlanSetup_DataMatrixCodeReadsBackAsTheSetupString()
        {
            string send = "WLAN;1;Werkstatt-Ä;§0A1B2C3D4E5F60718293A4B5C6D7E8F9;";
            object[] args = { send };
            Assembly.Load("toolmanager").GetType("toolmanager.Threads.ComThread").GetMethod("pack").Invoke(null, args);
            send = (string)args[0];
            Assert.EndsWith(";\r\n", send);
            DmtxImageEncoderOptions options = new DmtxImageEncoderOptions();
            options.MarginSize = 0;
            options.ModuleSize = 6;
            options.BackColor = Color.FromArgb(255, 209, 209, 209);
            using (Bitmap image = new DmtxImageEncoder().EncodeImage(send, options))
            {
                Assert.Equal(0, image.Width % 6);
                Dictionary<DecodeHintType, object> hints = new Dictionary<DecodeHintType, object>();
                hints[DecodeHintType.PURE_BARCODE] = true;
                Result result = new DataMatrixReader().decode(new BinaryBitmap(new HybridBinarizer(new BitmapLuminanceSource(image))), hints);
                Assert.Equal(send, result.Text);
            }
        }

        // Certificate.Client_Read: the key sectors give bare Base64 of a PKCS#1 RSAPrivateKey.
        [Fact]
        public void ClientKey_Pkcs1DerDecodesToTheSigningKey()
        {
            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = generator.GenerateKeyPair();
            RsaPrivateCrtKeyParameters key = (RsaPrivateCrtKeyParameters)pair.Private;
            byte[] der = new RsaPrivateKeyStructure(key.Modulus, key.PublicExponent, key.Exponent, key.P, key.Q, key.DP, key.DQ, key.QInv).GetEncoded();
            string pemString = Convert.ToBase64String(der);

            RSACryptoServiceProvider rsa = toolmanager.Frontend.CustomControls.CertificateElement.ConvertPEMToPrivateKey(pemString);

            byte[] data = Encoding.ASCII.GetBytes("RW_SECTOR:0:0");
            byte[] signature = rsa.SignData(data, new SHA1CryptoServiceProvider());
            ISigner verifier = SignerUtilities.GetSigner("SHA1withRSA");
            verifier.Init(false, pair.Public);
            verifier.BlockUpdate(data, 0, data.Length);
            Assert.True(verifier.VerifySignature(signature));
        }

        // A broken key must throw, so Client_Read's catch skips showing the certificate.
        [Fact]
        public void ClientKey_BrokenDerThrows()
        {
            Assert.ThrowsAny<Exception>(() => toolmanager.Frontend.CustomControls.CertificateElement.ConvertPEMToPrivateKey(Convert.ToBase64String(new byte[] { 0x30, 0x03, 0x02, 0x01, 0x00 })));
        }
    }
}
