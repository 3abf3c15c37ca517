/*
 * Option key strings for accounts. Each constant's value is its own member name, taken through
 * nameof, so renaming a member also changes the key text it stands for.
 */
namespace RenriVel.Push.Api.Contracts;

public static class AccountOptions {
    public const string TlsOnConnect = nameof(TlsOnConnect);
    public const string LogProtocol = nameof(LogProtocol);
    public const string AndroidChannelId = nameof(AndroidChannelId);
    public const string IosNotificationSound = nameof(IosNotificationSound);
    public const string AllowedHostCertificates = nameof(AllowedHostCertificates);
    public const string GraphResource = nameof(GraphResource);
    public const string GraphChangeTypes = nameof(GraphChangeTypes);
}
