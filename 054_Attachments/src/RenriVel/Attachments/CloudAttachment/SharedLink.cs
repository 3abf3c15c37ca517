namespace RenriVel.Attachments.CloudAttachment;

/// <summary>
/// Mutable state of one share link for a configured storage service, including the last error seen.
/// </summary>
public class SharedLink
{
    public string ConfigurationUid { get; set; }
    public string ItemUniqueId { get; set; }
    public Uri Link { get; set; }
    public string Filename { get; set; }
    public string FullFilePath { get; set; }
    public bool PasswordProtected { get; set; }
    public bool CanEdit { get; set; }
    public DateTime? ExpirationDate { get; set; }

    //used for file sharing services that do not have an option to check if a link already exists
    public bool? IsNew { get; set; }

    public string LastErrorMessage { get; set; }


    public SharedLink(string configurationUid, string itemUniqueId, Uri link, string filename)
    {
        ConfigurationUid = configurationUid;
        ItemUniqueId = itemUniqueId;
        Link = link;
        Filename = filename;
    }

    /// <summary>
    /// Copies every property; Link is shared by reference.
    /// </summary>
    public SharedLink Clone()
    {
        return new SharedLink(ConfigurationUid, ItemUniqueId, Link, Filename)
        {
            FullFilePath = FullFilePath,
            PasswordProtected = PasswordProtected,
            ExpirationDate = ExpirationDate,
            IsNew = IsNew,
            LastErrorMessage = LastErrorMessage,
            CanEdit = CanEdit
        };
    }

    // Copies with one property changed, so a link handed out by a provider is never altered in place.
    public SharedLink WithFullFilePath(string fullFilePath) { var c = Clone(); c.FullFilePath = fullFilePath; return c; }
    public SharedLink WithPasswordProtection(bool passwordProtected) { var c = Clone(); c.PasswordProtected = passwordProtected; return c; }
    public SharedLink WithExpirationDate(DateTime? expirationDate) { var c = Clone(); c.ExpirationDate = expirationDate; return c; }
    public SharedLink WithIsNew(bool? isNew) { var c = Clone(); c.IsNew = isNew; return c; }
    public SharedLink WithErrorMessage(string? errorMessage) { var c = Clone(); c.LastErrorMessage = errorMessage!; return c; }
}
