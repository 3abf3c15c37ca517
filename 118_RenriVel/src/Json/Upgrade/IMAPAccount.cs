/*
 * Holds an account's host, server type and optional, nullable binding UID.
 */
namespace RenriVel.Json.Upgrade;

public class IMAPAccount
{
    public string Host { get; set; } = string.Empty;
    public string? BindingConfigurationUID { get; set; }
    public string ServerType { get; set; } = string.Empty;
}
