/*
 * Opens the file named by an absolute URI for shared read access and names the image after that
 * file.
 */
using System;
using System.IO;

namespace RenriVel.UI.Mail.ImageHandlers {
	public class LocalFileImageHandler : IImageHandler {
		private string uri;

		public LocalFileImageHandler(string uri) {
			this.uri = uri;
		}
		
		#region IImageHandler Members

		public Stream GetDataStream() {
			// The URI must be absolute, or the Uri constructor throws.
			return File.Open(new Uri(uri, UriKind.Absolute).LocalPath, FileMode.Open, FileAccess.Read, FileShare.Read);
		}

		public void CloseDataStream(Stream stream) {
			stream.Close();
		}

		public string GetName() {
			return Path.GetFileName(new Uri(uri, UriKind.Absolute).LocalPath);
		}

		#endregion
	}
}
