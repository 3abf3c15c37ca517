namespace RenriVel.AppLinks;

/// <summary>
/// Identifies a local file registered as an attachment with the AI tools, by the id it was given
/// when added.
/// </summary>
class LocalAttachmentId
{
    public LocalAttachmentId(Guid id)
    {
        Id = id;
    }

    public Guid Id { get; }
}
