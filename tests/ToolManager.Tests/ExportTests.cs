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
    /// <summary>003 toolmanager export: the Excel workbook as the export functions build it (calls as
    /// they make them) written on Close(true, name) and read back with ClosedXML; the WLAN setup
    /// string as a Data Matrix code with the options of DataMatrix.xaml.cs; the tool's client key
    /// as CertificateElement.ConvertPEMToPrivateKey decodes it.</summary>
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

        // generateExcelFromDiagram with two runs: comparison chart on sheet 1, one sheet per run,
        // the chart moved to its own sheet and the emptied sheet deleted, then saved.
        [Fact]
        public void ExcelExport_WorkbookSavedOnCloseOpensWithSheetsValuesAndFormats()
        {
            string file = Path.Combine(folder, "3-4.xls");
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook xlWorkBook = xlApp.Workbooks.Add(Missing.Value);
            while (xlWorkBook.Sheets.Count > 1)
                xlWorkBook.Sheets[1].Delete();
            Excel.Worksheet first = xlWorkBook.Sheets[1];
            Excel.Chart chart = first.Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
            foreach (string run in new[] { "3", "4" })
            {
                xlWorkBook.Sheets.Add(Missing.Value, xlWorkBook.Sheets[xlWorkBook.Sheets.Count], 1, Excel.XlSheetType.xlWorksheet);
                Excel.Worksheet sheet = (Excel.Worksheet)xlWorkBook.Sheets[xlWorkBook.Sheets.Count];
                sheet.Name = run;
                sheet.get_Range("A" + 1, "B" + 1).Columns.EntireColumn.NumberFormat = "@";
                sheet.Cells[1, 1] = "0042";
                sheet.Columns[3].Cells.EntireColumn.NumberFormat = "0.00";
                sheet.Cells[1, 3] = "Zeit [ms]:";
                Excel.Range values = sheet.Range["C2", "C4"];
                values.set_Value(Type.Missing, new object[,] { { 1.5 }, { 2.25 }, { 3.0 } });
                sheet.Cells[2, 4].Formula = "=" + sheet.Cells[3, 3].Value * 2;
                Excel.Series series = ((Excel.SeriesCollection)chart.SeriesCollection(Type.Missing)).NewSeries();
                series.Values = values;
            }
            chart.Location(Excel.XlChartLocation.xlLocationAsNewSheet, "3-4");
            xlWorkBook.Sheets[2].Delete();
            xlWorkBook.Close(true, file, Missing.Value);
            xlApp.Quit();

            // The dialog offers .xls; the content is .xlsx, as Excel saves a new workbook by default.
            using (FileStream stream = File.OpenRead(file))
            using (XLWorkbook saved = new XLWorkbook(stream))
            {
                Assert.Equal(new[] { "3-4", "3", "4" }, new List<IXLWorksheet>(saved.Worksheets).ConvertAll(s => s.Name));
                IXLWorksheet run = saved.Worksheet("4");
                Assert.Equal("0042", run.Cell(1, 1).GetString());
                Assert.Equal(2.25, run.Cell(3, 3).GetDouble());
                Assert.Equal("0.00", run.Cell(3, 3).Style.NumberFormat.Format);
                Assert.Equal("=4.5", "=" + run.Cell(2, 4).FormulaA1);
                Assert.Equal("='4'!$C$2:$C$4", saved.Worksheet("3-4").Cell(5, 3).GetString());
            }
        }

        // The run sheets are named by SCREW_ABS_NUMBER; a second run with the same number must
        // fail the rename so the export skips that sheet.
        [Fact]
        public void ExcelExport_SecondSheetWithTheSameNameIsRefused()
        {
            Excel.Application xlApp = new Excel.Application();
            Excel.Workbook xlWorkBook = xlApp.Workbooks.Add(Missing.Value);
            ((Excel.Worksheet)xlWorkBook.Sheets[1]).Name = "815";
            Assert.ThrowsAny<Exception>(() => ((Excel.Worksheet)xlWorkBook.Sheets[2]).Name = "815");
            xlApp.Quit();
        }

        // Wlan.BarcodeButton_Click: setup text plus the encrypted key, shown by DataMatrix with
        // margin 0, module 6 and the grey dialog background.
        [Fact]
        public void WlanSetup_DataMatrixCodeReadsBackAsTheSetupString()
        {
            string send = "WLAN;1;Werkstatt-Ä;§0A1B2C3D4E5F60718293A4B5C6D7E8F9;192.168.0.17;0;6CE1;\r\n";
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

            RSACryptoServiceProvider rsa = opensslkey.DecodeRSAPrivateKey(Convert.FromBase64String(pemString));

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
            Assert.ThrowsAny<Exception>(() => opensslkey.DecodeRSAPrivateKey(new byte[] { 0x30, 0x03, 0x02, 0x01, 0x00 }));
        }
    }
}
