using System.Linq;
using RenriVel.Accounts;

namespace RenriVel.Security
{
    /// <summary>
    /// Applies the user's choice of how long the end-to-end passphrases of chat accounts are kept:
    /// unless they may be kept for good, the saved ones are forgotten, and with "never" the
    /// accounts also drop the one they hold.
    /// </summary>
    public class EndToEndEncryptionKeyManager
    {
        private readonly AccountManager accountManager;
        private readonly global::RenriVel.Settings.Settings settings;

        public EndToEndEncryptionKeyManager(AccountManager accountManager, global::RenriVel.Settings.Settings settings)
        {
            this.accountManager = accountManager;
            this.settings = settings;
        }

        public void UpdateChatEndToEndPassphrases()
        {
            var policy = this.settings.ChatEndToEndPassphraseRemember;
            if (policy == PassphraseStoragePolicy.Forever)
            {
                return;
            }

            foreach (var account in this.accountManager.Accounts.OfType<IIMAccount>())
            {
                if (account.IMConfiguration is IAccountConfigurationWithPassphrase config)
                {
                    config.Passphrase = new PassphraseConfiguration();
                    if (policy == PassphraseStoragePolicy.Never)
                    {
                        account.ClearPassphrase();
                    }
                }
            }
        }
    }
}
