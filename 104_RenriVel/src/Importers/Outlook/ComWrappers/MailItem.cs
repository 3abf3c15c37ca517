/*
 * Wraps an Outlook mail message: header, body and flag properties pass straight through to the COM
 * object, while attachments, recipients and categories are turned into wrappers or cleaned
 * strings. Attachments are produced lazily through an auto-release enumerable that stays open
 * until iteration ends, and Reply returns a new wrapper around the reply message Outlook creates.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class MailItem : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.MailItem>
	{
		public MailItem(Microsoft.Office.Interop.Outlook.MailItem mailItem)
			: base(mailItem)
		{ }

		public string SenderEmailAddress
		{
			get { return ComObject.SenderEmailAddress; }
		}

		public string SenderEmailType
		{
			get { return ComObject.SenderEmailType; }
		}

		public string SenderName
		{
			get { return ComObject.SenderName; }
		}

		public DateTime SentOn
		{
			get { return ComObject.SentOn; }
		}

		public DateTime ReceivedTime
		{
			get { return ComObject.ReceivedTime; }
		}

		public string Subject
		{
			get { return ComObject.Subject; }
			set { ComObject.Subject = value; }
		}

		public bool UnRead
		{
			get { return ComObject.UnRead; }
			set { ComObject.UnRead = value; }
		}

		public Microsoft.Office.Interop.Outlook.OlFlagStatus FlagStatus
		{
			get { return ComObject.FlagStatus; }
			set { ComObject.FlagStatus = value; }
		}

		public string Body
		{
			get { return ComObject.Body; }
			set { ComObject.Body = value; }
		}

		public string HTMLBody
		{
			get { return ComObject.HTMLBody; }
			set { ComObject.HTMLBody = value; }
		}

		public Microsoft.Office.Interop.Outlook.OlBodyFormat BodyFormat
		{
			get { return ComObject.BodyFormat; }
			set { ComObject.BodyFormat = value; }
		}

		/// <summary>
		/// Nothing is read from the Attachments collection until the caller starts iterating; each
		/// element becomes an Attachment wrapper via the factory below.
		/// </summary>
		public IEnumerable<Attachment> Attachments
		{
			get
			{
				Microsoft.Office.Interop.Outlook.Attachments attachments = ComObject.Attachments;

				AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Attachments, Attachment>.CreateEnumeratedItem createAttachment =
					attachment => new Attachment((Microsoft.Office.Interop.Outlook.Attachment)attachment);

				using (AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Attachments, Attachment> attachmentEnumerable = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Attachments, Attachment>(attachments, createAttachment))
				{
					foreach (Attachment attachment in attachmentEnumerable)
					{
						yield return attachment;
					}
				}
			}
		}

		public IEnumerable<string> Categories
		{
			get
			{
				// A null category string yields an empty sequence rather than an error.
				string categories = ComObject.Categories;

				if (categories != null)
				{
					// Splits on both semicolons and commas, then trims; for example "Work;
					// Home,,Urgent " yields Work, Home and Urgent, and an entry made only of
					// spaces is dropped by the check below.
					string[] categoryArray = categories.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
					foreach (string category in categoryArray)
					{
						string trimmedCategory = category.Trim();
						if (!string.IsNullOrEmpty(trimmedCategory))
							yield return trimmedCategory;
					}
				}
			}
		}

		public Recipients Recipients
		{
			get { return new Recipients(ComObject.Recipients); }
		}

		public Recipients ReplyRecipients
		{
			get { return new Recipients(ComObject.ReplyRecipients); }
		}

		/// <summary>
		/// The reply is a separate COM object, so it gets its own wrapper.
		/// </summary>
		public MailItem Reply()
		{
			return new MailItem(ComObject.Reply());
		}
	}
}
