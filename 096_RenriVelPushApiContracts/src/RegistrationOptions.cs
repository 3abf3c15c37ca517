/*
 * Option key strings for registrations. Each value is the member's own name through nameof, so
 * renaming a member changes its key.
 */
namespace RenriVel.Push.Api.Contracts;

public static class RegistrationOptions {
    public const string UseDataOnlyNotifications = nameof(UseDataOnlyNotifications);
    public const string UseMixedNotifications = nameof(UseMixedNotifications);
    public const string StickData = nameof(StickData);
    public const string Tag = nameof(Tag);
    public const string UseFlagsUpdateNotifications = nameof(UseFlagsUpdateNotifications);
}
