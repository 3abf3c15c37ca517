/*
 * Lets an account configuration carry a settable passphrase configuration.
 */
namespace RenriVel.Accounts;

public interface IAccountConfigurationWithPassphrase
{
    PassphraseConfiguration Passphrase { get; set; }
}
