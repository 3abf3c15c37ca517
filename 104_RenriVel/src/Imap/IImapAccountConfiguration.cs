/*
 * Settings an IMAP account carries beyond the shared bindable and notification configuration:
 * server address, TLS mode, special folder paths and switches for folder naming and the IMAP
 * outbox.
 */
using RenriVel.Storage;
using RenriVel.Accounts;

namespace RenriVel.Imap
{
	public interface IImapAccountConfiguration : IBindableAccountConfiguration, IAccountWithNotificationConfiguration
	{
		string Host { get; set; }
		int Port { get; set; }
		TlsType SSL { get; set; }
		string SentPath { get; set; }
		string DraftsPath { get; set; }
		string TrashPath { get; set; }
		string SpamPath { get; set; }
		string ArchivePath { get; set; }
		bool AutodetectFolderNames { get; set; }
		bool CreateLocalizedSpecialFolders { get; set; }
		bool UseImapOutbox { get; set; }
	}
}
