using RenriVel.Accounts;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.RalroVan
{
    /// <summary>
    /// The configuration of a RalroVan groupware account (REST API and server-sent events): the server's
    /// addresses, the user's mail addresses (the primary one first) and, for a delegate account, the mailbox and
    /// calendar of the owner it opens. Made by autodiscovery, it is bound to its mail account and signs in with its login.
    /// </summary>
    public sealed class RalroVanAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration
    {
        public RalroVanAccountConfiguration()
        { }

        public RalroVanAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority)
            : base(accountName, credentials, enabled, priority)
        { }

        /// <summary>The base address of the REST API; the requests name paths relative to it.</summary>
        public string ServerUrl { get; set; } = string.Empty;

        /// <summary>The absolute address of the server-sent events feed.</summary>
        public string ServerSentEventsUrl { get; set; } = string.Empty;

        /// <summary>The user's mail addresses, the primary one first.</summary>
        public string[] UserAddressSet { get; set; } = Array.Empty<string>();

        /// <summary>The mailbox opened by a delegate account, or null for the user's own account.</summary>
        public string? DelegateEmailAccount { get; set; }

        /// <summary>The calendar owner opened by a delegate account, or null for the user's own account.</summary>
        public string? DelegateCalendarAccount { get; set; }

        /// <summary>The mail account this one is bound to, or null for an account of its own.</summary>
        public string BindingConfigurationUID { get; set; }

        /// <summary>Whether the account signs in with its own credentials or its mail account's.</summary>
        public CredentialsModelTypes AccountCredentialsModel { get; set; }

        /// <summary>The server ids of the special folders, keyed by the name of the special folder type.</summary>
        public Dictionary<string, string> SpecialFolderIds { get; set; } = new Dictionary<string, string>();

        /// <inheritdoc/>
        [JsonIgnore]
        public override AccountType AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Rules;

        /// <inheritdoc/>
        [JsonIgnore]
        public override string ProtocolName => "RalroVan";

        /// <inheritdoc/>
        public override IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new RalroVanAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
        }
    }
}
