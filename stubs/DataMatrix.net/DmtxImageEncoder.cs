// Stand-in for DataMatrix.net (DmtxImageEncoder, DmtxImageEncoderOptions): encodes a square
// Data Matrix symbol through ZXing.Net and draws it as a bitmap, one square of ModuleSize pixels
// per module inside a margin of MarginSize pixels.
using System.Collections.Generic;
using System.Drawing;
using ZXing;
using ZXing.Common;
using ZXing.Datamatrix;
using ZXing.Datamatrix.Encoder;

namespace DataMatrix.net
{
    public class DmtxImageEncoderOptions
    {
        public int MarginSize { get; set; }
        public int ModuleSize { get; set; }
        public Color BackColor { get; set; }
    }

    public class DmtxImageEncoder
    {
        public Bitmap EncodeImage(string val, DmtxImageEncoderOptions options)
        {
            Dictionary<EncodeHintType, object> hints = new Dictionary<EncodeHintType, object>();
            hints[EncodeHintType.DATA_MATRIX_SHAPE] = SymbolShapeHint.FORCE_SQUARE;
            // Width and height 0: one matrix cell per module, no quiet zone.
            BitMatrix matrix = new DataMatrixWriter().encode(val, BarcodeFormat.DATA_MATRIX, 0, 0, hints);

            int module = options.ModuleSize;
            int margin = options.MarginSize;
            Bitmap bitmap = new Bitmap(matrix.Width * module + 2 * margin, matrix.Height * module + 2 * margin);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(options.BackColor);
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        if (matrix[x, y])
                            graphics.FillRectangle(Brushes.Black, margin + x * module, margin + y * module, module, module);
            }
            return bitmap;
        }
    }
}
