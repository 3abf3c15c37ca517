using System;
using System.Collections;
using System.Collections.Generic;

using RenriVel.Resources.Storage;
using RenriVel.Resources.Storage.Application;
using RenriVel.Security;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Security.Data;
using MailExceptions;

namespace RenriVel.Storage.Application.Security
{
	/// <summary>
	/// Class represents security profile collection.
	/// </summary>
	public class SecurityProfileCollection:ICollection<ISecurityProfile>
	{
		/// <summary>
		/// Represents the underlying object.
		/// </summary>
		internal ISecurityProfileRepository dataObject;
		
		/// <summary>
		/// Creates the security profile collection.
		/// </summary>
		public SecurityProfileCollection()
		{
			// Every collection instance shares the one repository from the factory, so two
			// collections see the same stored profiles.
			dataObject = RepositoryFactory.SecurityProfileRepository;
		}
		
		/// <summary>
		/// Finds security profile by its oid.
		/// </summary>
		/// <param name="oid">Oid of the security profile to find /></param>
		/// <returns></returns>
		public ISecurityProfile FindSecurityProfileByOid(UInt64 oid)
		{
			// A missing oid yields null rather than an exception; callers must check for it.
			ISecurityProfileRepositoryItem securityProfile = dataObject.FindByOid(oid);
			if (securityProfile == null) return null;
			return new SecurityProfileItem(securityProfile);
		}
	
		#region ICollection<ISecurityProfile> Members

		/// <summary>
		/// Adds new security profile.
		/// </summary>
		/// <param name="item">Security profile to add.</param>
		public void Add(ISecurityProfile item)
		{
			// Only the first item returned by the repository is taken; it replaces the caller's
			// data object so the profile now carries the stored oid.
			foreach (ISecurityProfileRepositoryItem newItem in dataObject.Add(item.DataObject))
			{
				item.DataObject = newItem;
				break;
			}
		}
		
		/// <summary>
		/// Invalid operation.
		/// </summary>
		public void Clear()
		{
			// Clearing is refused on purpose; profiles must be removed one at a time through
			// Remove.
			throw new OperationException(Application_base.InvalidOperation);
		}
		
		/// <summary>
		/// Checks if there is such item in the collection already.
		/// </summary>
		/// <param name="item">Searched item.</param>
		/// <returns>True if the item is in the collection.</returns>
		public bool Contains(ISecurityProfile item)
		{
			// Each check enumerates the whole repository, so the cost grows with the number of
			// stored profiles.
			foreach (ISecurityProfile profile in this)
			{
				if (profile.Equals(item)) return true;
			}
			
			return false;
		}
		
		/// <summary>
		/// Copies security profiles to the provided array.
		/// </summary>
		/// <param name="array">Array to be filled.</param>
		/// <param name="arrayIndex">Index where to start filling the array.</param>
		public void CopyTo(ISecurityProfile[] array, int arrayIndex)
		{
			// No bounds check is made here; an array too short for Count throws
			// IndexOutOfRangeException partway through copying.
			foreach(ISecurityProfile profile in this)
			{
				array[arrayIndex++] = profile;
			}
		}
		
		/// <summary>
		/// Gets the number of the security profiles in the collection.
		/// </summary>
		public int Count
		{
			// The repository count is narrowed to int; more than int.MaxValue profiles would
			// overflow.
			get { return (int)dataObject.GetCount(); }
		}
		
		/// <summary>
		/// Indicates if the collection is read-only.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}

		/// <summary>
		/// Removes security profile from the collection.
		/// </summary>
		/// <param name="item">Security profile to remove.</param>
		/// <returns></returns>
		public bool Remove(ISecurityProfile item)
		{
			// The lock is static, so removals from all collection instances are serialized against
			// each other.
			lock (staticLock)
			{
				dataObject.Remove(item.DataObject);
			}
			
			// Always reports success, even when the item was never stored.
			return true;
		}

		#endregion
		#region IEnumerable<ISecurityProfile> Members

		/// <summary>
		/// Gets collection enumerator.
		/// </summary>
		/// <returns></returns>
		public IEnumerator<ISecurityProfile> GetEnumerator()
		{
			// Each enumeration queries the repository afresh and wraps every row in a new item, so
			// two passes give distinct but equal objects.
			foreach (ISecurityProfileRepositoryItem item in dataObject.Find())
			{
				yield return new SecurityProfileItem(item);
			}
		}

		#endregion
		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
		
		private static readonly object staticLock = new object();
		
		/// <summary>
		/// Condition matching the default profiles.
		/// </summary>
		protected static readonly QueryCondition fieldQueryDefaultProfile = new FlagsQuery(1UL);
		
		/// <summary>
		/// Query for all default profiles.
		/// </summary>
		protected static readonly QueryDefinition queryDefaultProfiles = new QueryDefinition(fieldQueryDefaultProfile);
		
		/// <summary>
		/// Query for a single default profile.
		/// </summary>
		protected static readonly QueryDefinition queryDefaultProfile = new QueryDefinition(fieldQueryDefaultProfile, new LimitModifier(1), (OrderModifier)null);
	}
}
