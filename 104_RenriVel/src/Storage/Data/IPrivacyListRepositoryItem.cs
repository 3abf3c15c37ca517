/*
 * Describes an account-bound privacy list with a read-only name, settable flags and a collection
 * of privacy items that it can add to and remove from.
 */
using System;
using RenriVel.IM;
using System.Collections.Generic;

namespace RenriVel.Storage.Data
{
	public interface IPrivacyListRepositoryItem : IRepositoryItemWithAccount
	{
		string Name { get;}

		PrivacyListFlags Flags { get; set; }

		ICollection<PrivacyItemRepositoryItem> Items { get;}
		
		IEnumerable<PrivacyItemRepositoryItem> AddPrivacyItem(IPrivacyListRepositoryItem parentItem, IEnumerable<IPrivacyItem> items);

		void RemovePrivacyItem(PrivacyItemRepositoryItem privacyItem);
	}
}
