using System.Collections.Generic;
using System.IO;
using RenriVel.Mail;
using RenriVel.Streams;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Adding attachments to the message: ready attachments, MIME parts (of an original message)
	/// and files, which are read when the message is built.
	/// </summary>
	public partial class formSendMail
	{
		public void AddAttachment(Attachment attachment) => controlAttachments.AddAttachment(attachment);

		public void AddAttachment(IMimePart part) => AddAttachment(Attachment.Create(part));

		public void AddAttachment(string path) =>
			AddAttachment(RenriVel.UI.Attachments.BaseCommonOperations.CreateAttachmentFromStream(new SharedFileInputStream(path), Path.GetFileName(path), null, null));

		public void AddAttachments(IEnumerable<Attachment> attachments)
		{
			foreach (var attachment in attachments)
				AddAttachment(attachment);
		}

		public void AddAttachments(IEnumerable<string> paths)
		{
			foreach (var path in paths)
				AddAttachment(path);
		}
	}
}
