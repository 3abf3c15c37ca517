/*
 * Reports deleted IM history: either all of it, with All true and an empty Uin, or one contact's,
 * with its Uin and All false.
 */
using System;

namespace RenriVel.IM
{
	public class IMHistoryDeletedEventArgs : EventArgs
	{
		public IMHistoryDeletedEventArgs()
		{
			All = true;
			Uin = string.Empty;
		}

		public IMHistoryDeletedEventArgs(string uin)
		{
			All = false;
			Uin = uin;
		}

		public bool All { get; private set; }
		public string Uin { get; private set; }

	}
}
