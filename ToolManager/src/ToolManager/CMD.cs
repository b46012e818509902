using System;
using System.Text;

namespace toolmanager
{
    /// <summary>
    /// Command-line mode of the program (MainFrame.cmdArgs) and the hex dump the com thread logs
    /// received telegrams with.
    /// </summary>
    public class CMD
    {
        /// <summary> The arguments of a command-line run. </summary>
        public class Args
        {
        }

        /// <summary>
        /// Dumps a string (cp1252 bytes) like a hex editor: 16 bytes a line, offset, hex bytes and
        /// the printable characters, e.g. "0000  41 53 41 4C 3B  ASAL;".
        /// </summary>
        public static string stringToHexEditorLike(ref string text)
        {
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(text ?? "");
            StringBuilder sb = new StringBuilder();
            for (int line = 0; line < bytes.Length; line += 16)
            {
                sb.Append(line.ToString("X4")).Append("  ");
                StringBuilder chars = new StringBuilder();
                for (int i = line; i < line + 16; i++)
                {
                    if (i < bytes.Length)
                    {
                        sb.Append(bytes[i].ToString("X2")).Append(' ');
                        chars.Append(bytes[i] >= 0x20 && bytes[i] < 0x7F ? (char)bytes[i] : '.');
                    }
                    else
                        sb.Append("   ");
                }
                sb.Append(' ').Append(chars).Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
