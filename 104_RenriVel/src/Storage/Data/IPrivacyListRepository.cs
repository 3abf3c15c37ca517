/*
 * Declares storage for privacy lists and the privacy items inside them. Items are added under a
 * parent list into a target list and removed one item at a time.
 */
using RenriVel.IM;
using System.Collections.Generic;
using RenriVel.Storage.IM.Data;
using RenriVel.Storage.Views;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Storage for <see cref="PrivacyList"/> instances.
	/// </summary>
	public interface IPrivacyListRepository : IRepository<IPrivacyListRepositoryItem>
	{
		/// <summary>
		/// Stores a single named field of the given object.
		/// </summary>
		void UpdateField(object obj, string fieldName);
	
		IEnumerable<PrivacyItemRepositoryItem> AddPrivacyItem(IPrivacyListRepositoryItem parentItem, 
			IEnumerable<IPrivacyItem> items, List<PrivacyItemRepositoryItem> targetList);
		void RemovePrivacyItem(PrivacyItemRepositoryItem privacyItem);
	}
}
