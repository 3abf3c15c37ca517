/*
 * Event data that carries the single account added to or removed from an account drop-down.
 */
using RenriVel.Accounts;
using System;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class AccountEventArgs : EventArgs
	{
		public IAccount Account { get; private set; }

		public AccountEventArgs(IAccount account)
		{
			Account = account;
		}
	}
}
