// Stand-in for System.Design's ByteViewer, which EditBinaryDialog shows in its View mode. Mono's
// System.Design leaves that control unimplemented (its layout throws NotImplementedException,
// which breaks the whole dialog), so this read-only text box shows the hex dump instead. Only
// what the dialog calls is here.
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace System.ComponentModel.Design
{
	public class ByteViewer : TextBox
	{
		public ByteViewer()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Vertical;
			Font = new Font(FontFamily.GenericMonospace, 8.25F);
		}

		/// <summary>
		/// Shows sixteen bytes a line: the offset, the bytes in hex, and the printable characters.
		/// </summary>
		public void SetBytes(byte[] bytes)
		{
			StringBuilder dump = new StringBuilder();
			for (int line = 0; line < bytes.Length; line += 16)
			{
				dump.AppendFormat("{0:X8}  ", line);
				for (int i = line; i < line + 16; i++)
					dump.Append(i < bytes.Length ? bytes[i].ToString("X2") + " " : "   ");
				dump.Append(' ');
				for (int i = line; i < line + 16 && i < bytes.Length; i++)
					dump.Append(bytes[i] >= 32 && bytes[i] < 127 ? (char)bytes[i] : '.');
				dump.Append("\r\n");
			}
			Text = dump.ToString();
		}
	}
}
