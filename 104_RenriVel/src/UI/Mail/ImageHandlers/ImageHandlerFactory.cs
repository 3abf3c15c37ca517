using System;

namespace RenriVel.UI.Mail.ImageHandlers
{
	/// <summary>
	/// The desktop image handler factory: images of messages shown or composed (msg:// URLs) are read
	/// from their mail; other URLs go to <see cref="BaseImageHandlerFactory"/>.
	/// </summary>
	public static class ImageHandlerFactory
	{
		public static IImageHandler GetImageHandler(string uri)
		{
			if (uri.StartsWith("msg://", StringComparison.InvariantCultureIgnoreCase))
				return new MsgImageHandler(uri);
			return BaseImageHandlerFactory.GetImageHandler(uri);
		}
	}
}
