/*
 * Picks an image handler for a URI by its scheme prefix, compared case-insensitively: file and
 * avatar URIs read local files, base64 data URLs decode inline, and http or https URIs go to the
 * remote handler.
 */
using System;

namespace RenriVel.UI.Mail.ImageHandlers {
	public static class BaseImageHandlerFactory {
		public static IImageHandler GetImageHandler(string uri) {
			if (uri.StartsWith("file://", StringComparison.InvariantCultureIgnoreCase))
				return new LocalFileImageHandler(uri);
			// A data URL without the text base64 matches no later prefix, so it ends with null.
			if (uri.StartsWith("data:", StringComparison.InvariantCultureIgnoreCase) && uri.Contains("base64"))
				return new DataUrlImageHandler(uri);
			if (uri.StartsWith("http://", StringComparison.InvariantCultureIgnoreCase)
				|| uri.StartsWith("https://", StringComparison.InvariantCultureIgnoreCase)) {
				return new RemoteImageHandler(uri);
			}
			if (uri.StartsWith("avatar://", StringComparison.InvariantCultureIgnoreCase))
				return new LocalFileImageHandler(uri);
			return null;
		}
	}
}
