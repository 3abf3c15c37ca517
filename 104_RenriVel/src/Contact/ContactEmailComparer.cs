/*
 * Orders contact e-mail entries by a fixed key: the primary flag, then a group read from the
 * purpose text before its last underscore and ranked EMAIL, WORK, HOME, then anything else, then
 * ordinal purpose text. Two lazily created shared instances differ only in sign: Descending uses
 * that key as is, while Comparer negates it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.Contact
{
	class ContactEmailComparer : IComparer<IContactEmail>
	{
		static ContactEmailComparer comparer;
		static ContactEmailComparer descending;
		readonly SortOrder order;

		protected ContactEmailComparer(SortOrder order)
		{
			this.order = order;
		}

		public static ContactEmailComparer Comparer {
			get { return comparer ?? (comparer = new ContactEmailComparer(SortOrder.Ascending)); }
		}

		public static ContactEmailComparer Descending {
			get { return descending ?? (descending = new ContactEmailComparer(SortOrder.Descending)); }
		}

		public int Compare(IContactEmail x, IContactEmail y)
		{
			switch(order) {
			case SortOrder.Ascending: return -CompareInternal(x, y);
			case SortOrder.Descending: return CompareInternal(x, y);
			default: throw new NotImplementedException();
			}
		}

		static int CompareInternal(IContactEmail x, IContactEmail y)
		{
			if(x.IsPrimary != y.IsPrimary) {
				return x.IsPrimary ? -1 : 1;
			}
			string group1 = GetGroup(x.Purpose);
			string group2 = GetGroup(y.Purpose);
			// Higher priority sorts first: with x in WORK (2) and y in EMAIL (3), the result is 3
			// - 2 = 1, so y precedes x.
			int comp = GetGroupPriority(group2) - GetGroupPriority(group1);
			if(comp != 0) {
				return comp;
			}
			return string.CompareOrdinal(x.Purpose, y.Purpose);
		}

		protected static int GetGroupPriority(string group)
		{
			switch(group) {
			case "EMAIL": return 3;
			case "WORK": return 2;
			case "HOME": return 1;
			default:
				return 0;
			}
		}

		protected static string GetGroup(string purpose)
		{
			// For example WORK_FAX yields WORK, and a purpose with no underscore is its own group.
			int sep = purpose.LastIndexOf('_');
			if(sep != -1) {
				purpose = purpose.Substring(0, sep);
			}
			return purpose;
		}
	}
}
