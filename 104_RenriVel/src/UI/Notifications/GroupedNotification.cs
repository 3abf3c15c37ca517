using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;

namespace RenriVel.UI.Notifications
{
	/// <summary>
	/// Several notifications delivered as one; the pop-up and the helpers unpack it into its
	/// <see cref="Items"/>, so paging and counts see the single notifications.
	/// </summary>
	public class GroupedNotification : Notification
	{
		public GroupedNotification(IEnumerable<Notification> items, IAccount account = null)
			: this(items.ToArray(), account)
		{
		}

		private GroupedNotification(Notification[] items, IAccount account)
			: base(items, account)
		{
			Items = items;
		}

		/// <summary>The notifications of the group, in their order.</summary>
		public IReadOnlyList<Notification> Items { get; }
	}
}
