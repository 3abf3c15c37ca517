/*
 * Carries the mail items whose flag is toggled, with an optional undo switch, before and after
 * callbacks, and an animation callback, all off by default.
 */
using RenriVel.Storage.Application.Mail;

namespace RenriVel.Common;

public record ToggleFlagParams(IReadOnlyList<MailItem> Items)
{
    public bool AllowUndo { get; init; } = false;
    public Action? SideEffectBefore { get; init; } = null;
    public Action? SideEffectAfter { get; init; } = null;
    public Action<string, bool>? Animation { get; init; } = null;
}
