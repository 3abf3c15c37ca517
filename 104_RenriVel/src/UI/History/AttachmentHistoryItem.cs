/*
 * Describes one attachment seen in mail history: its file name, date, direction and owning mail.
 * It can resolve the actual attachment on demand. Its natural order puts the newest items first.
 */
using RenriVel.Mail;
using System;
using System.Linq;

namespace RenriVel.UI.History
{
	public class AttachmentHistoryItem : IComparable
	{
		private string fileName;
		private DateTime date;
		private HistoryItemDirection direction;
		private IMail mail;
		private int attachmentId;
		private int orderId;

		public AttachmentHistoryItem(string fileName, DateTime date, HistoryItemDirection direction, IMail mail, int attachmentId, int orderId)
		{
			this.fileName = fileName;
			this.date = date;
			this.direction = direction;
			this.mail = mail;
			this.attachmentId = attachmentId;
			this.orderId = orderId;
		}

		/// <summary>
		/// Builds a new MailView on each read. An attachmentId outside the view's attachments
		/// yields an attachment made from MimePart.Empty.
		/// </summary>
		public Attachment Attachment
		{
			get
			{
				var view = new MailView(this.mail, null);

				if (attachmentId >= 0 && attachmentId < view.Attachments.Count)
					return view.Attachments[attachmentId];

				return Attachment.Create(MimePart.Empty, this.mail.MimeStructure);
			}
		}

		public string Filename
		{
			get
			{
				return this.fileName;
			}
		}

		public DateTime Date
		{
			get
			{
				return this.date;
			}
		}

		public HistoryItemDirection Direction
		{
			get
			{
				return this.direction;
			}
		}

		public IMail Mail
		{
			get
			{
				return this.mail;
			}
		}

		/// <summary>
		/// Arguments are reversed, so later dates sort first and ties put the higher orderId first.
		/// A non-item argument returns 1.
		/// </summary>
		public int CompareTo(object obj)
		{
			var item = obj as AttachmentHistoryItem;

			if (item == null)
				return 1;

			int dateCompare = item.date.CompareTo(this.date);
			if (dateCompare != 0)
				return dateCompare;
			else
				return item.orderId.CompareTo(this.orderId);
		}
	}
}
