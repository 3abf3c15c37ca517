/*
 * Migrates a legacy mail account to one backed by Microsoft Graph, in stages. Static queries find
 * candidates: accounts with an Exchange sub-account pointing at the Office 365 EWS endpoint, or
 * accounts with AirSync sub-accounts, ordered by priority. Prepare adds a new Graph mail account
 * next to the old one and copies identity and some connection settings into it. It returns an
 * instance holding both accounts and the new credentials, or null after removing the new account
 * if setup fails. Callers then await ReacquireCredentialsAsync and pass its result to Complete,
 * which either retires the legacy account or removes the new one.
 */
using RenriVel.Accounts.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.MSGraph;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts;

public sealed class GraphAccountMigration
{
    readonly AccountManager accountManager;
    readonly MailAccount oldMailAccount;
    readonly MailAccount migratedMailAccount;
    /// <summary>
    /// Copied with ToList in Prepare from the old account's sub-configurations, whatever their
    /// type; Complete disables every entry on success.
    /// </summary>
    readonly List<IAccountConfiguration> legacyAccountConfigurations;
    /// <summary>
    /// Either "EWS" or "AirSync", appended in parentheses to the old account's name when migration
    /// succeeds.
    /// </summary>
    readonly string legacyAccountNameSuffix;
    readonly Credentials credentials;

    GraphAccountMigration(AccountManager accountManager, MailAccount oldMailAccount, MailAccount migratedMailAccount,
        List<IAccountConfiguration> legacyAccountConfigurations, string legacyAccountNameSuffix, Credentials credentials)
    {
        this.accountManager = accountManager;
        this.oldMailAccount = oldMailAccount;
        this.migratedMailAccount = migratedMailAccount;
        this.legacyAccountConfigurations = legacyAccountConfigurations;
        this.legacyAccountNameSuffix = legacyAccountNameSuffix;
        this.credentials = credentials;
    }

    public static IEnumerable<IAccountConfiguration> GetExchangeToGraphMigrationAccounts(AccountManager accountManager)
    {
        // Matching uses ordinal string equality against one exact URL, so a server stored with
        // different casing or a trailing slash is not picked up; unlike GetMigrationKind, neither
        // the account nor the sub-account needs to be enabled.
        return accountManager.Accounts.OfType<IBindingAccount>().Where(a => a.Accounts
            .OfType<ExchangeAccount>()
            .Where(b => b.ExchangeConfiguration.Server == "https://outlook.office365.com/EWS/Exchange.asmx").Any())
            .OrderBy(a => a.Configuration.Priority)
            .Select(a => a.Configuration);
    }

    public static IEnumerable<IAccountConfiguration> GetAirSyncToGraphMigrationAccounts(AccountManager accountManager)
    {
        // Any AirSync sub-account qualifies, enabled or not.
        return accountManager.Accounts.OfType<IBindingAccount>().Where(a =>
            a.Accounts.OfType<AirSyncAccount>().Any()).OrderBy(a => a.Configuration.Priority).Select(a => a.Configuration);
    }

    public static IEnumerable<MailAccount> GetAccountsToMigrate(AccountManager accountManager, GraphMigrationKind kind)
    {
        // Passing GraphMigrationKind.None returns every mail account that is not a candidate,
        // including disabled ones.
        return accountManager.Accounts.OfType<MailAccount>().Where(a =>
            GetMigrationKind(a.MailConfiguration) == kind).OrderBy(a => a.Configuration.Priority);
    }

    public static GraphMigrationKind GetMigrationKind(MailAccountConfiguration configuration)
    {
        // A disabled mail account is never a candidate, whatever its sub-accounts.
        if (!configuration.Enabled)
        {
            return GraphMigrationKind.None;
        }

        // The Exchange check runs first, so an account with both an enabled Office 365 EWS
        // sub-account and an enabled AirSync one is classified as Exchange.
        if (configuration.AccountConfigurations.OfType<ExchangeAccountConfiguration>().Any(
                c => c.Enabled && c.Server == "https://outlook.office365.com/EWS/Exchange.asmx"))
        {
            return GraphMigrationKind.Exchange;
        }
        
        if (configuration.AccountConfigurations.OfType<AirSyncAccountConfiguration>().Any(
                c => c.Enabled))
        {
            return GraphMigrationKind.AirSync;
        }

        return GraphMigrationKind.None;
    }

    /// <summary>
    /// Creates a new Graph-based <see cref="MailAccount"/> inside <paramref name="accountManager"/>, reusing the
    /// connection settings of the legacy <paramref name="oldMailAccount"/>, and prepares it for credentials
    /// reacquisition. The legacy account itself is left untouched until the migration is <see cref="Complete"/>d.
    /// </summary>
    public static GraphAccountMigration? Prepare(AccountManager accountManager, MailAccount oldMailAccount,
        GraphMigrationKind graphMigrationKind, string source)
    {
        var oldMailConfiguration = oldMailAccount.MailConfiguration;

        var emailAddress = oldMailConfiguration.EmailAddress;

        var accountsToMigrate = oldMailConfiguration.AccountConfigurations.ToList();

        // Any kind other than Exchange, None included, yields the "AirSync" suffix.
        var graphAccountNameSuffix = graphMigrationKind == GraphMigrationKind.Exchange ? "EWS" : "AirSync";

        // Reuses the username of the account that is migrated
        var defaultCredentialsConfig = CredentialsConfiguration.None with
        {
            Username = emailAddress.Address
        };

        // Copies account name, display name, address, global-operation flag and priority, and uses
        // stored authentication whose credentials hold only the username.
        var graphMailConfiguration = new MailAccountConfiguration(
            oldMailConfiguration.AccountName, emailAddress.Name, emailAddress.Address,
            AuthenticationSource.Stored, defaultCredentialsConfig, true, oldMailConfiguration.IncludeInGlobalOperations,
            oldMailConfiguration.Priority)
        {
            ProviderName = "MSGraph",
            Avatar = oldMailConfiguration.Avatar,
            AvatarType = oldMailConfiguration.AvatarType
        };

        // The Graph sub-account takes its credentials from the binding account;
        // BindingConfigurationUID ties it to the new mail configuration.
        var graphAccountConfiguration = new MSGraphAccountConfiguration(oldMailConfiguration.AccountName, CredentialsConfiguration.None, true,
            0, CredentialsModelTypes.UseBindingAccount, null)
        {
            BindingConfigurationUID = graphMailConfiguration.ConfigurationUID
        };

        // Copy over settings from existing account if migrating an EWS account

        if (graphMigrationKind == GraphMigrationKind.Exchange)
        {
            var ewsAccountConfigurations = accountsToMigrate.OfType<ExchangeAccountConfiguration>().ToList();
            // Settings are copied only when there is exactly one Exchange configuration; with zero
            // or several, the Graph sub-account keeps its defaults.
            if (ewsAccountConfigurations is { Count: 1 })
            {
                var oldExchangeAccountConfiguration = ewsAccountConfigurations[0];
                // Copy over configuration
                graphAccountConfiguration.WebProxy = oldExchangeAccountConfiguration.WebProxy;
                graphAccountConfiguration.TrustedCACertificate = oldExchangeAccountConfiguration.TrustedCACertificate;
                if (oldExchangeAccountConfiguration.WebProxy is not null)
                {
                    // Conversation synchronization is not supported when web proxy is used
                    graphAccountConfiguration.UseServerConversations = false;
                }
            }

        }

        graphMailConfiguration.AccountConfigurations.Add(graphAccountConfiguration);

        // Create new account for migration
        if (accountManager.Add(graphMailConfiguration) is not MailAccount newMailAccount ||
            newMailAccount.Accounts.OfType<MSGraphAccount>().FirstOrDefault() is null)
        {
            // Remove newly added account
            accountManager.Remove(graphMailConfiguration, false);
            return null;
        }

        accountManager.OpenOAuth(newMailAccount.Configuration, typeof(UI.Operations.Error.AuthorizationContext));
        accountManager.SetOAuthNotified(newMailAccount.Configuration, null);

        // Get credentials associated with the new account
        if (newMailAccount.Credentials is not { } credentials)
        {
            // Without credentials the new account cannot be reauthorized, so it is removed and the
            // old account stays the only one.
            accountManager.Remove(graphMailConfiguration, false);
            return null;
        }

        return new GraphAccountMigration(accountManager, oldMailAccount, newMailAccount, accountsToMigrate,
            graphAccountNameSuffix, credentials);
    }

    /// <summary>
    /// Runs <see cref="IInteractionController.ReacquireCredentials"/> on a background thread so that the UI
    /// (and migration dialog) remains responsive.
    /// </summary>
    public Task<bool> ReacquireCredentialsAsync(IInteractionController interactionController,
        CancellationToken cancellationToken, Action<bool>? onReacquired = null)
    {
        // The delegate runs on a thread-pool thread, so onReacquired is also invoked there and any
        // UI work it does must be marshalled by the caller.
        return Task.Run(() =>
        {
            // Clearing first makes reacquisition start from empty credentials instead of reusing
            // whatever the new account was created with.
            credentials.Clear();
            bool reacquired = interactionController.ReacquireCredentials(credentials, null, cancellationToken, true);
            onReacquired?.Invoke(reacquired);
            return reacquired;
        });
    }

    /// <summary>
    /// Returns the new account when reacquired is true; otherwise it deletes that account and
    /// returns null, leaving the legacy account as it was.
    /// </summary>
    public MailAccount? Complete(bool reacquired)
    {
        var oldMailConfiguration = oldMailAccount.MailConfiguration;

        if (reacquired)
        {
            // Replace primary account if it was the primary account
            if (accountManager.DefaultLocalAccount == oldMailAccount)
            {
                // Only the default account reference moves; other references to the old account
                // are not touched here.
                accountManager.DefaultLocalAccount = migratedMailAccount;
            }

            // Disable legacy accounts
            foreach (var accountConfig in legacyAccountConfigurations)
            {
                // This disables every sub-configuration captured in Prepare, not just the Exchange
                // or AirSync ones.
                accountConfig.Enabled = false;
            }

            // Rename legacy account
            oldMailConfiguration.AccountName = $"{oldMailConfiguration.AccountName} ({legacyAccountNameSuffix})";

            return migratedMailAccount;
        }

        // Restore to previous state if migration is aborted
        accountManager.Remove(migratedMailAccount.Configuration, false);
        return null;
    }
}
