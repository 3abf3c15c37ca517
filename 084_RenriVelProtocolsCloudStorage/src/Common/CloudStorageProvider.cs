namespace RenriVel.Protocols.CloudStorage;

/// <summary>
/// The cloud storage services; a configuration's AccountName is the member's name where fixed by it.
/// </summary>
public enum CloudStorageProvider
{
    DropBox,
    OneDrive,
    GoogleDrive,
    OwnCloud,
    NextCloud,
    IceWarp,
    LeitzCloud,
    VBoxxCloud,
    DocFly
}
