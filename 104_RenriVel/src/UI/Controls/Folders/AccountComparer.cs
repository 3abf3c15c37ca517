using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;

namespace RenriVel.UI.Controls.Folders
{
	/// <summary>
	/// Orders accounts as the account manager lists them (the user's account order); an account
	/// that is not in the list (or null) ranks after the listed ones.
	/// </summary>
	public sealed class AccountComparer : IComparer<IAccount>
	{
		public static readonly AccountComparer Instance = new AccountComparer();

		private AccountComparer()
		{
		}

		public int Compare(IAccount? x, IAccount? y)
		{
			if (ReferenceEquals(x, y))
				return 0;

			var accounts = Program.AccountManager.Accounts.ToList();
			int ix = x == null ? -1 : accounts.IndexOf(x);
			int iy = y == null ? -1 : accounts.IndexOf(y);
			return (ix < 0 ? int.MaxValue : ix).CompareTo(iy < 0 ? int.MaxValue : iy);
		}
	}
}
