/*
 * Serves images embedded in data URLs by base64-decoding everything after the first comma into a
 * memory stream, and names them as an unnamed attachment.
 */
using System;
using System.IO;

using RenriVel.Resources.UI;
using RenriVel.Streams;

namespace RenriVel.UI.Mail.ImageHandlers {
	public class DataUrlImageHandler : IImageHandler {
		private readonly string uri;

		public DataUrlImageHandler(string uri) {
			this.uri = uri;
		}

		#region IImageHandler Members

		public Stream GetDataStream() {
			int index = uri.IndexOf(",", StringComparison.Ordinal);
			if (index > 0)
				return new ScatteredMemoryStream(Convert.FromBase64String(uri.Substring(index + 1)));
			return null;
		}

		public void CloseDataStream(Stream stream) {
			stream.Close();
		}

		public string GetName() {
			if (uri.StartsWith("data:") && uri.Contains("base64")) {
				string ext = "png";
				// After the five-character data: prefix, an image/ type puts the subtype between
				// index 11 and the first semicolon, so data:image/gif;base64,... yields gif, and
				// any other type keeps png.
				if (uri.AsSpan(5).StartsWith("image/".AsSpan())) {
					int end = uri.IndexOf(';', 11);
					if (end > 0)
						ext = uri.Substring(11, end - 11);
				}
				return Controls_base.UnnamedAttachment + "." + ext;
			}
			return string.Empty;
		}

		#endregion
	}
}
