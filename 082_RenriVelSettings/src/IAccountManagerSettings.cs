/*
 * Declares read-write account settings: two boolean flags and a default account string.
 */
namespace RenriVel.Settings;

public interface IAccountManagerSettings
{
    bool ReceivePOP3OnStartup { get; set; }
    string DefaultAccount { get; set; }
    bool SendImmediately { get; set; }
}
