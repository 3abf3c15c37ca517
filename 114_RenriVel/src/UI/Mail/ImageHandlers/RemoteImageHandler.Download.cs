using System.IO;
using System.Net.Http;

namespace RenriVel.UI.Mail.ImageHandlers {
	public partial class RemoteImageHandler {
		private static readonly HttpClient httpClient = new HttpClient();

		/// <summary>
		/// Downloads the image; the stream holds the whole response body.
		/// </summary>
		public Stream GetDataStream() {
			return new MemoryStream(httpClient.GetByteArrayAsync(uri).GetAwaiter().GetResult(), false);
		}
	}
}
