/*
 * Per-account switch for including the account in filtered global folders.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;
public interface IAccountConfigurationWithFilteredGlobalFolders : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
	bool IncludeInFilteredGlobalFolders { get; set; }
}
