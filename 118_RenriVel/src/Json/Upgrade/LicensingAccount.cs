/*
 * Holds the account name, server and binding UID as strings, each starting empty rather than null.
 */
namespace RenriVel.Json.Upgrade;

public class LicensingAccount
{
    public string AccountName { get; set; } = string.Empty;
    public string BindingConfigurationUID { get; set; } = string.Empty;
    public string Server { get; set; } = string.Empty;
}
