/*
 * Builds the list of cloud storage configurations offered to the user. It starts from the
 * manager's default configurations and adds one generated IceWarp configuration for each ZaltaVex
 * settings account that can produce a client credential.
 */
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.CloudStorage.CloudStorageManager;
using RenriVel.Protocols.CloudStorage.IceWarp;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ZaltaVex.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.UI.CloudStorage
{
    public static class CommonOperations
    {
        public static List<ICloudStorageAccountConfiguration> ListConfigurations(ICloudStorageManager cloudStorageManager, AccountManager accountManager)
        {
            // Copied into a mutable list so that account-derived entries can be appended without
            // touching the manager's own sequence.
            List<ICloudStorageAccountConfiguration> configurations = cloudStorageManager.FindDefaultConfigurations().ToList();
            foreach (ZaltaVexSettingsAccount account in accountManager.AllAccounts.OfType<ZaltaVexSettingsAccount>())
            {
                var accountBase = account;
                // A null Credentials or a null client credential leaves clientCredential null, and
                // the account is then skipped.
                ClientCredential clientCredential = accountBase.Credentials?.GetClientCredential();
                // This is a direct cast, so it throws InvalidCastException if the account's
                // configuration is of another type.
                ZaltaVexSettingsAccountConfiguration configuration = (ZaltaVexSettingsAccountConfiguration)accountBase.Configuration;
                if (clientCredential != null)
                {
                    var serverUri = new Uri(configuration.Server);
                    IceWarpAccountConfiguration cloudConfiguration = new IceWarpAccountConfiguration { ServerHost = "https://" + serverUri.Host };
                    cloudConfiguration.ConfigurationUID = Guid.NewGuid().ToString();
                    cloudConfiguration.Credentials = new Accounts.CredentialsConfiguration(SecretType.Password, clientCredential.AuthenticationIdWithDomain, Sensitive.From(clientCredential.Password), true);

                    // Duplicates are judged by the configuration's Equals. The fresh GUID only
                    // keeps the entry out if Equals ignores it.
                    if (!configurations.Contains(cloudConfiguration))
                    {
                        configurations.Add(cloudConfiguration);
                    }
                }
            }
            return configurations;
        }
    }
}
