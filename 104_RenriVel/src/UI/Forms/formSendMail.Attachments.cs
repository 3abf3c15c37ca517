using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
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

		/// <summary>Attaches the files; a file that cannot be read is reported and left out.</summary>
		public void AddAttachmentsSafe(IEnumerable<string> paths)
		{
			foreach (var path in paths)
			{
				try
				{
					AddAttachment(path);
				}
				catch (System.Exception ex) when (ex is IOException || ex is System.UnauthorizedAccessException)
				{
					RenriVel.Common.UI.MessageBox.Show(this, ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
			}
		}

		/// <summary>The attachments the user put into the template (not its embedded images).</summary>
		public void AddAttachmentsFromTemplate(Storage.Application.Template.Template template)
		{
			foreach (var attachment in template.UserAttachments)
				AddAttachment(RenriVel.UI.Attachments.BaseCommonOperations.CreateAttachmentFromStream(attachment.ContentStream, attachment.Filename, attachment.ContentType, null));
		}

		/// <summary>Attaches the files the user picks.</summary>
		private void stripButton_Attachment_Click(object sender, System.EventArgs e)
		{
			using var dialog = new OpenFileDialog { Multiselect = true, Filter = "*.*|*.*", RestoreDirectory = true };
			if (dialog.ShowDialog(this) == DialogResult.OK)
				AddAttachments(dialog.FileNames);
		}

		private void fileToolStripMenuItem2_Click(object sender, System.EventArgs e) => stripButton_Attachment_Click(sender, e);
	}
}
