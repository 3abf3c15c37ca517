using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Text.Json;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Represents account configuration.
    /// </summary>
    public partial class AccountConfiguration
    {
        #region Properties

        /// <summary>
        /// Gets text that represents name of message account.
        /// </summary>
        public virtual string AccountName { get; set; }

        /// <summary>
        /// Gets the credentials to authenticate user.
        /// </summary>
        public CredentialsConfiguration Credentials { get; set; }

        /// <summary>
        /// Gets a value that determines whether has the account available.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets flag if account was disabled by GPO server.
        /// </summary>
        public virtual bool DisabledByRestriction { get; set; }

        /// <summary>
        /// Gets account priority.
        /// </summary>
        public virtual int Priority { get; set; }

        /// <summary>
        /// Gets flag if account has enabled logging.
        /// </summary>
        public virtual bool EnableLog { get; set; }

        /// <summary>
        /// Gets flag if account is enabled as a contact provider.
        /// </summary>
        public virtual bool ContactProviderEnabled { get; set; }

        /// <summary>
        /// Gets the value that is able to distinguish a configuration within one provider.
        /// This property is auto generated and cannot be changed.
        /// </summary>
        [JsonIgnore]
        public string ConfigurationUID { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Gets the date and time when configuration was created.
        /// </summary>
        public DateTime CreationTime { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Gets the string representation of configuration version.
        /// </summary>
        public string VersionString { get; set; } = typeof(AccountConfiguration).Assembly.GetName().Version.ToString();

        /// <summary>
        /// Gets the version of configuration.
        /// </summary>
        [JsonIgnore]
        public Version Version => System.Version.Parse(VersionString);

        /// <summary>
        /// Gets avatar type.
        /// </summary>
        public int? AvatarType { get; set; }

        /// <summary>
        /// Gets or sets avatar image data.
        /// </summary>
        public byte[] Avatar { get; set; }

        /// <summary>
        /// Gets or sets account group
        /// </summary>
        public string AccountGroup { get; set; }

        /// <summary>
        /// Gets dictionary with transient data that is required for account manager to proper work.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, object> TransientData { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Gets or sets version of server data file account related to
        /// </summary>
        public long SyncServerVersion { get; set; } = 0;

        /// <summary>
        /// Gets payload format version according to server that is used to store account settings on server
        /// </summary>
        public int? EmSyncPayloadFormatVersion { get; set; }

        /// <summary>
        /// Gets account was modified on client and requires sync to server
        /// </summary>
        public bool IsModifiedOnClient { get; set; } = false;

        /// <summary>
        /// Gets sync server identifier
        /// </summary>
        public string SyncServerId { get; set; } = null;

        #endregion Properties
    }
}
