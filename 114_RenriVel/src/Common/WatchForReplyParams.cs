using RenriVel.Storage.Application.Mail;

namespace RenriVel.Common;

/// <summary>
/// SetNotificationFolderVisibility is required at construction.
/// </summary>
public record WatchForReplyParams(IReadOnlyList<MailItem> Items, WatchForReplyMode Mode)
{
    public object? OwnerWindow { get; init; }
    public required Action<bool> SetNotificationFolderVisibility { get; init; }
}
