using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RenriVel.UI.DataObjects;

namespace HtmlEditorControl
{
	/// <summary>
	/// The editor's HTML on the clipboard and in drag data: the Windows "HTML Format" (CF_HTML, a
	/// header of byte offsets followed by the HTML with the fragment between its markers).
	/// </summary>
	internal static class ClipboardHelper
	{
		/// <summary>
		/// Puts <paramref name="html"/> (as HTML) and <paramref name="text"/> (as plain text) on the clipboard.
		/// </summary>
		public static void CopyToClipboard(string html, string text)
		{
			DataObject dataObject = new DataObject();
			dataObject.SetData(DataFormats.Html, Encoding.UTF8.GetString(BaseDataObject.BuildHtmlFragment(html ?? string.Empty)));
			dataObject.SetData(DataFormats.UnicodeText, text ?? string.Empty);
			Clipboard.SetDataObject(dataObject, true);
		}

		/// <summary>
		/// The HTML fragment the data holds in "HTML Format", or null when it holds none.
		/// </summary>
		public static string? GetHtmlFromDataObject(IDataObject? dataObject)
		{
			object? data = dataObject?.GetData(DataFormats.Html);
			byte[]? bytes = data switch
			{
				MemoryStream stream => stream.ToArray(),
				string s => Encoding.UTF8.GetBytes(s),
				byte[] b => b,
				_ => null
			};
			if (bytes == null)
			{
				return null;
			}
			// The offsets of the header count UTF-8 bytes.
			string header = Encoding.UTF8.GetString(bytes, 0, Math.Min(bytes.Length, 512));
			int start = ReadOffset(header, "StartFragment:");
			int end = ReadOffset(header, "EndFragment:");
			if (start < 0 || end < start || end > bytes.Length)
			{
				start = ReadOffset(header, "StartHTML:");
				end = ReadOffset(header, "EndHTML:");
				if (start < 0 || end < start || end > bytes.Length)
				{
					return Encoding.UTF8.GetString(bytes).TrimEnd('\0');
				}
			}
			return Encoding.UTF8.GetString(bytes, start, end - start);
		}

		private static int ReadOffset(string header, string name)
		{
			int index = header.IndexOf(name, StringComparison.OrdinalIgnoreCase);
			if (index < 0)
			{
				return -1;
			}
			index += name.Length;
			int endOfLine = header.IndexOfAny(new[] { '\r', '\n' }, index);
			string value = (endOfLine < 0 ? header.Substring(index) : header.Substring(index, endOfLine - index)).Trim();
			return int.TryParse(value, out int offset) ? offset : -1;
		}
	}
}
