using System;
using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Schedule;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Query;
using Sasl;
using RenriVel.Storage.Views;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Repository instance that stores and retrieves attachment objects.
	/// </summary>
	public interface IAttachmentRepository : IRepository<IAttachmentRepositoryItem>
	{
		/// <summary>
		/// Removes all attachments associated with the specified set of items.
		/// </summary>
		/// <param name="items">
		/// The instances to remove.
		/// </param>
		/// <param name="attachmentsItemType">
		/// Attachment type.
		/// </param>
		/// <typeparam name="T">
		/// The type of item to remove.
		/// </typeparam>
		/// <exception cref="ArgumentNullException">
		/// The <paramref name="items"/> is null.
		/// </exception>
		void RemoveItemAttachments<T>(IEnumerable<T> items, AttachmentsItemType attachmentsItemType) where T:IRepositoryItem;
	}
}
