/*
 * List query on "itemUid", built from either one unique id or a collection of them.
 */
namespace RenriVel.Storage.Note.Query
{
	using System.Collections.Generic;
	using Storage.Query;
	public class UidQuery : ListQuery<string>
	{
		public UidQuery(string uniqueId) : base("itemUid", uniqueId)
		{
		}

		public UidQuery(IReadOnlyCollection<string> uniqueIds) : base("itemUid", uniqueIds)
		{
		}
	}
}
