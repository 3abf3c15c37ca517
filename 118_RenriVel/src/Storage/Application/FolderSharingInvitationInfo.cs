namespace RenriVel.Storage.Application;

/// <summary>
/// What an invitation mail to a shared folder offers: the folder's name and the user who shares it.
/// </summary>
public class FolderSharingInvitationInfo
{
    public FolderSharingInvitationInfo()
    {
    }

    public FolderSharingInvitationInfo(string user, string name)
    {
        User = user;
        Name = name;
    }

    public string User { get; set; } = string.Empty;

    public string Name { get; set; } = string.Empty;
}
