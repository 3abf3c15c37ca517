/*
 * Jabber account settings added to the shared IM, standalone and notification configuration: host,
 * port, SSL switch and server domain.
 */
using RenriVel.Storage;

namespace RenriVel.Jabber
{
	public interface IJabberAccountConfiguration : Accounts.IIMAccountConfiguration, Accounts.IStandaloneAccountConfiguration, Accounts.IAccountWithNotificationConfiguration
	{
		string Host { get; set; }
		int Port { get; set; }
		bool UseSSL { get; set; }

		string ServerDomain { get; set; }
	}
}
