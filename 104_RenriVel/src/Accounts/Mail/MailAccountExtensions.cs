using System.Linq;

namespace RenriVel.Accounts.Mail
{
    internal static class MailAccountExtensions
    {
        /// <summary>Returns whether the specified account configuration supports setting a profile name for the sender.</summary>
        /// <param name="accountConfiguration">
        /// Mail account configuration to test.
        /// </param>
        /// <returns>
        /// Whether the specified account configuration can have a custom profile name.
        /// </returns>
        public static bool SupportsProfileName(this IAccountConfiguration accountConfiguration)
        {
            // Only OAuth accounts with a known provider qualify, and only when that provider
            // requests the "profile" scope for this account type. Any failed check returns false.
            return accountConfiguration is IAccountConfigurationWithOAuth oauth &&
                   OAuthHelper.TryCreate(oauth.ProviderName, out var helper) &&
                   helper.Scopes(accountConfiguration.AccountType).Contains("profile");
        }
    }
}
