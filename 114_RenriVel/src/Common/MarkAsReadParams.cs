using RenriVel.Storage.Application.Mail;

namespace RenriVel.Common;

/// <summary>
/// Every callback is unset and no long operation is used unless init sets them.
/// </summary>
public record MarkAsReadParams(IReadOnlyList<MailItem> Items)
{
    public bool WrapIntoLongOperation { get; init; } = false;
    public Action? SideEffectBefore { get; init; } = null;
    public Action? SideEffectAfter { get; init; } = null;
}
