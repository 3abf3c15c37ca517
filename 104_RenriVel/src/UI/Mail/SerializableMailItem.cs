using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Categories;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;

namespace RenriVel.UI.Mail
{
	/// <summary>
	/// Serializable version of <see cref="MailItem"/>.
	/// </summary>
	[Serializable]
	public class SerializableMailItem
	{
		/// <summary>
		/// Holds the full message content as bytes, so the object can be serialized without keeping
		/// a stream or the source item alive.
		/// </summary>
		private byte[] mailData;
		private DateTime receivedDate;
		private MailFlags flags;
		private MailType type;
		private CategoryList categories;

		/// <summary>
		/// Gets raw MIME data.
		/// </summary>
		public byte[] MailData
		{
			get
			{
				return this.mailData;
			}
		}

		/// <summary>
		/// Gets received date.
		/// </summary>
		public DateTime ReceivedDate
		{
			get
			{
				return this.receivedDate;
			}
		}

		/// <summary>
		/// Gets mail flags.
		/// </summary>
		public MailFlags Flags
		{
			get
			{
				return this.flags;
			}
		}

		/// <summary>
		/// Gets mail type.
		/// </summary>
		public MailType Type
		{
			get
			{
				return this.type;
			}
		}

		/// <summary>
		/// Gets list of categories of the mail.
		/// </summary>
		public CategoryList Categories
		{
			get
			{
				return this.categories;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="SerializableMailItem"/> class.
		/// </summary>
		public SerializableMailItem()
		{
		}

		/// <summary>
		/// Creates a new instance of the <see cref="SerializableMailItem"/> class.
		/// </summary>
		/// <param name="mailItem">MailItem to serialize.</param>
		public SerializableMailItem(MailItem mailItem)
		{
			this.receivedDate = mailItem.ReceivedDate;
			this.flags = mailItem.Flags;
			this.type = mailItem.Type;
			// Copies the categories into a new list, so later changes to the source item's
			// categories do not show up in this snapshot.
			this.categories = new CategoryList((ICollection<ICategory>)mailItem.Categories);

			using (MemoryStream stream = new MemoryStream())
			{
				// The message stream comes from a MailView over the item and is disposed here once
				// its bytes are copied.
				using (Stream input = (new MailView(mailItem)).Stream)
				{
					RenriVel.Utils.Utils.CopyStream(input, stream);
					// ToArray returns only the bytes written, not the stream's spare buffer
					// capacity.
					this.mailData = stream.ToArray();
				}
			}
		}
	}
}
