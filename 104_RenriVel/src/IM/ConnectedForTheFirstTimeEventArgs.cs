using System;
using RenriVel.Accounts;

namespace RenriVel.IM
{
	/* ctor is called when an account is successfully
	 * connected for the very first time.
	 */
	public class ConnectedForTheFirstTimeEventArgs : EventArgs
	{
		/// <summary>
		/// Set once in the constructor. Null is not rejected.
		/// </summary>
		public readonly IIMAccount Account;

		public ConnectedForTheFirstTimeEventArgs(IIMAccount account)
		{
			Account = account;
		}
	}
}
