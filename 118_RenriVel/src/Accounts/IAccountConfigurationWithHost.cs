/*
 * Server endpoint settings: settable host, port and TLS mode, plus read-only default ports for
 * plain and TLS connections.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

public interface IAccountConfigurationWithHost : RenriVel.Accounts.IAccountConfiguration, INotifyPropertyChanged, RenriVel.Sync.IEmSyncEntity
{
	string Host
	{
		get;
		set;
	}

	int Port
	{
		get;
		set;
	}

	TlsType SSL
	{
		get;
		set;
	}

	int DefaultPort
	{
		get;
	}

	int DefaultSSLPort
	{
		get;
	}
}
