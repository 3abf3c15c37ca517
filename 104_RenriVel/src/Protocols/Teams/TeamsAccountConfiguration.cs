using RenriVel.Protocols.Teams.Muc;
using RenriVel.Protocols.Teams.Notifications;
using RenriVel.Protocols.Teams.Probes.UserAvatars;
using RenriVel.Protocols.Teams.Users;
using System.Collections.Generic;
using RenriVel.IM;
using System.Text.Json.Serialization;
using RenriVel.Accounts;

namespace RenriVel.Protocols.Teams
{
    /// <summary>
    /// Represents Teams account configuration.
    /// </summary>
    public class TeamsAccountConfiguration
        : AccountConfiguration
    {
        #region Properties

        /// <summary>
        /// Gets whether account was created in the application and not imported.
        /// </summary>
        [JsonIgnore]
        public bool AccountCreated { get; private set; }

        /// <inheritdoc/>
        [JsonIgnore]
        public override AccountType AccountType
        {
            // Teams is grouped with the instant-messaging accounts rather than the mail accounts,
            // whatever the rest of its settings say.
            get { return AccountType.IM; }
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public override string ProtocolName
        {
            // This value is computed rather than stored, so it is never written to the saved
            // settings and cannot drift from the constant after a reload.
            get { return Using.Teams.IDProtocolTeams; ; }
        }

        /// <summary>
        /// Gets the provider name.
        /// </summary>
        [JsonIgnore]
        public string ProviderName
        {
            // ProviderName and ProtocolName return the same identifier.
            get { return Using.Teams.IDProtocolTeams; ; }
        }

        /// <summary>
        /// Gets or sets the tenant identifier.
        /// </summary>
        [JsonIgnore]
        public string TenantId { get; set; } = Using.Teams.Tenant;

        /// <summary>
        /// Gets the amount of unread mail messages.
        /// </summary>
        [JsonIgnore]
        public object SpecialFolderUnreadCount
        {
            // This value is computed and never persisted. Every read returns a boxed integer zero.
            get
            {
                // A Teams account has no mail folders, so there is never an unread mail count to
                // report.
                return 0;
            }
        }

        /// <summary>
        /// Gets the identifier of the account user.
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Gets the name of the account user.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Gets the delta token used to synchronize users.
        /// </summary>
        public string UsersDeltaToken { get; set; }

        /// <summary>
        /// Gets the hash of user avatar.
        /// </summary>
        public string AvatarHash { get; set; }

        /// <summary>
        /// Gets the status of the given user.
        /// </summary>
        public OnlineStatus UserStatus { get; set; } = OnlineStatus.Offline;

        /// <summary>
        /// Gets the user status message.
        /// </summary>
        public string UserStatusText { get; set; }

        /// <summary>
        /// Get or sets the collection of ignored contacts.
        /// </summary>
        public IEnumerable<string> IgnoredContacts { get; set; } = new List<string>();

        /// <summary>
        /// Gets the primary privacy list name.
        /// </summary>
        [JsonIgnore]
        public string PrimaryPrivacyListName { get; set; } = null;

        /// <summary>
        /// Gets the invisible privacy list name.
        /// </summary>
        [JsonIgnore]
        public string InvisibilityPrivacyListName { get; set; } = null;

        /// <summary>
        /// Gets notification setting collection
        /// </summary>
        public NotificationSettingCollection NotificationSettings { get; set; } = new NotificationSettingCollection();

        #endregion Properties
    }
}
