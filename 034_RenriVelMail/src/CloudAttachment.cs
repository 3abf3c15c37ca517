using System.Text.Json.Serialization;

namespace RenriVel.Mail;

/// <summary>
/// A file sent as a link to its copy in a cloud storage: the message carries the link in place of
/// the content, so the attachment holds no content and is not uploaded again.
/// </summary>
public class CloudAttachment : Attachment
{
    public CloudAttachment(RenriVel.Attachments.CloudAttachment.SharedLink sharedLink)
    {
        SharedLink = sharedLink;
    }

    /// <summary>
    /// The link to the uploaded copy and, while the file is at hand, its local path. Included in
    /// JSON so the link survives serialization.
    /// </summary>
    [JsonInclude] public RenriVel.Attachments.CloudAttachment.SharedLink SharedLink { get; set; }

    public override string RawFileName => SharedLink.Filename;

    public override bool CanBeUploadedToCloud => false;
}
