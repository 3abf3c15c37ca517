using System.Collections.Generic;
using System.IO;
using System.Security;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Mail.Synchronization;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Views;
using RenriVel.Storage.Query;
using RenriVel.Mail;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Provides methods for storing and retrieving mail messages.
	/// </summary>
	public interface IMailRepository : IRepository<IMailRepositoryItem>, ICategoriesItemRepository<IMailRepositoryItem>
	{

		/// <summary>
		/// Sets the synchronization key for a part.
		/// </summary>
		/// <param name="item">The item to store the part for.</param>
		/// <param name="name">The name of the part.</param>
		/// <param name="synchronizationKey">The key to store.</param>
		void SetPartSynchronizationKey(IMailRepositoryItem item, string name, object synchronizationKey);
		
		/// <summary>
		/// Sets the header content of a part.
		/// </summary>
		/// <param name="item">The item to store the part for.</param>
		/// <param name="name">The name of the part.</param>
		/// <param name="header">The header to store.</param>
		void SetPartHeader(IMailRepositoryItem item, string name, Stream header);
		
		/// <summary>
		/// Sets the content of a part.
		/// </summary>
		/// <param name="item">The item to store the part for.</param>
		/// <param name="name">The name of the part.</param>
		/// <param name="content">The content to store.</param>
		void SetPartContent(IMailRepositoryItem item, string name, Stream content, bool encoded);

		/// <summary>
		/// Finds addresses by display name.
		/// </summary>
		/// <param name="displayName">The name to search for.</param>
		/// <returns>An enumerable set of <see cref="MailAddress"/> instances.</returns>
		IEnumerable<MailAddress> FindAddressesByDisplayName(string displayName);
	}
}
