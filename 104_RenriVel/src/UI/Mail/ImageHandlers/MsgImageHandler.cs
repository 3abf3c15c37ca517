using System;
using InternetProtocol;
using RenriVel.Mail;

namespace RenriVel.UI.Mail.ImageHandlers
{
	/// <summary>
	/// Reads an image that is a part of a mail: of the given mail, or else of the message that the
	/// msg:// URL names (msg://dummy_compose/ID/... or msg://dummy_read/ID/...).
	/// </summary>
	public class MsgImageHandler : BaseMsgImageHandler
	{
		public MsgImageHandler(string uri) : base(uri)
		{
		}

		public MsgImageHandler(string uri, IMail mail) : base(uri, mail)
		{
		}

		protected override MailView GetMailView()
		{
			if (mail != null)
				return new MailView(mail);

			// The message id is the first path segment after the dummy host.
			if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri absoluteUri) || absoluteUri.Segments.Length < 2)
				return null;
			return MsgProtocol.GetMessageInfo(absoluteUri.Segments[1].TrimEnd('/'))?.View;
		}
	}
}
