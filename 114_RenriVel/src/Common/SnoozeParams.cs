using RenriVel.Storage.Application.Mail;

namespace RenriVel.Common;

/// <summary>
/// Until null clears the snooze. Every callback is unset unless init sets them.
/// </summary>
public record SnoozeParams(IReadOnlyList<MailItem> Items, DateTime? Until)
{
    public Action? ShowLicenseRestriction { get; init; } = null;
    public Action<string, bool>? Animation { get; init; } = null;
    public Action<bool>? UpdateSnoozedFolderVisibility { get; init; } = null;
}
