/*
 * Names a remote image after its URI's last path segment and closes its stream.
 */
using System;
using System.IO;

using RenriVel.Utils;

namespace RenriVel.UI.Mail.ImageHandlers {
	public partial class RemoteImageHandler : IImageHandler {
		private string uri;

		public RemoteImageHandler(string uri) {
			this.uri = uri;
		}

		#region IImageHandler Members

		public void CloseDataStream(Stream stream) {
			stream.Close();
		}

		public string GetName() {
			string name;
			try {
				Uri uri = new Uri(this.uri);
				name = uri.Segments[^1];
			}
			catch {
				name = Path.GetFileName(PathUtils.ReplaceInvalidPathCharsWithUnderscore(this.uri));
			}
			return name;
		}

		#endregion
	}
}
