/*
 * POP3 account settings, including how long messages stay on the server, plus methods that look up
 * message UIDs and record one with its received date.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Pop3
{
	using Accounts;

	public interface IPop3AccountConfiguration : IBindableAccountConfiguration, IAccountWithNotificationConfiguration
	{
		string Host { get; set; }
		int Port { get; set; }
		TlsType SSL { get; set; }
		bool LeaveMessagesOnServer { get; set; }
		int DeleteMessageInDays { get; set; }
		bool RemoveWhenDeleted { get; set; }

		Dictionary<string, DateTime> CheckUids(IEnumerable<string> uidsList);
		bool AddUid(string uid, DateTime received);
	}
}
