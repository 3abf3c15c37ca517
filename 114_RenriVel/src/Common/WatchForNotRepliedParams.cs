/*
 * Carries the mail items to watch for missing replies, an optional end time, an optional owner
 * window and a required notification-folder visibility callback.
 */
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Common;

public record WatchForNotRepliedParams(IReadOnlyList<MailItem> Items, DateTime? Until)
{
    public object? OwnerWindow { get; init; }
    public required Action<bool> SetNotificationFolderVisibility { get; init; }
}
