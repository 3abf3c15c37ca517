/*
 * Which folders an account's archiving covers, serialized as the enum name string, and the
 * configuration interface that stores this choice.
 */
using System.ComponentModel;

namespace RenriVel.Accounts;

[System.Text.Json.Serialization.JsonConverter(typeof(System.Text.Json.Serialization.JsonStringEnumConverter<ArchivingScope>))]
public enum ArchivingScope
{
    None,
    Inbox,
    InboxAndSubfolders,
    AllFolders
}

public interface IAccountConfigurationWithArchivingScope : IAccountConfiguration, INotifyPropertyChanged, Sync.IEmSyncEntity
{
    ArchivingScope ArchivingScope { get; set; }
}
