using RenriVel.Storage.Application.Mail;

namespace RenriVel.Common;

/// <summary>
/// HideNotificationFolderIfEmpty is required at construction.
/// </summary>
public record StopWatchingParams(IReadOnlyList<MailItem> Items)
{
    public required Action HideNotificationFolderIfEmpty { get; init; }
}
