/*
 * Holds the saved settings of one Slack account and calls OnPropertyChanged when a setting is
 * assigned, so observers see updates. Most setters compare first and return early on an equal
 * value, so assigning the same value raises nothing; UserStatus and IgnoredContacts notify on
 * every assignment. CreateAccount hands this same instance to a new SlackAccount. The OAuth
 * interface members are fixed stubs, and members marked JsonIgnore are left out when the settings
 * are written and read.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.IM;
using RenriVel.Storage.Data;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using System.Threading;

namespace RenriVel.Protocols.Slack;

/// <summary>
/// Settings of one Slack workspace account. The sign-in is an OAuth token kept in Credentials; the
/// web session cookie some calls need is kept in CookieToken.
/// </summary>
public class SlackAccountConfiguration : AccountConfiguration, IAccountConfigurationWithIM, IAccountConfigurationWithNotificationSettings, IAccountConfigurationWithOAuth
{
    /// <summary>
    /// Each read returns a new empty array, and the setter discards what it is given, so granted
    /// scopes are never kept on this configuration.
    /// </summary>
    string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get => []; set { } }
    Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
    /// <summary>
    /// Never refreshes anything: it clears the result and returns false, and NotNullWhen(true) then
    /// tells callers that the null result must not be used.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
        [NotNullWhen(true)] out OAuthResult? oauthResult)
    {
        oauthResult = default;
        return false;
    }

    private string? slackApiUrl;
    private string? slackUrl;
    private string? userId;
    private string? userName;
    private string? teamId;
    private string? teamName;
    private bool showRealName;
    private string? avatarHash;
    /// <summary>
    /// Starts at Sensitive.None rather than being left unassigned, so the property has a value
    /// before any cookie is stored.
    /// </summary>
    private Secret<char> cookieToken = Sensitive.None;
    /// <summary>
    /// A configuration whose status was never assigned reports Online.
    /// </summary>
    private OnlineStatus userStatus = OnlineStatus.Online;
    private string? userStatusText;
    /// <summary>
    /// Starts empty, so enumerating it on a fresh configuration yields nothing.
    /// </summary>
    private IEnumerable<string> ignoredContacts = [];

    /// <summary>
    /// Used by the serializer when reading settings back.
    /// </summary>
    public SlackAccountConfiguration() { }

    /// <summary>
    /// Shortcut for a new account that is enabled and has priority 0.
    /// </summary>
    public SlackAccountConfiguration(string accountName, CredentialsConfiguration credentials)
        : this(accountName, credentials, true, 0)
    {
    }

    public SlackAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority)
        : base(accountName, credentials, enabled, priority)
    {
    }

    /// <summary>
    /// These three values are fixed by the class, so JsonIgnore keeps them out of the saved
    /// settings.
    /// </summary>
    [JsonIgnore] public override AccountType AccountType => AccountType.Chat;

    [JsonIgnore] public override string ProtocolName => "Slack";

    [JsonIgnore] public string ProviderName => "Slack";

    /// <summary>
    /// Runtime-only flag: JsonIgnore keeps it out of saved settings, so it reads false after the
    /// settings are loaded.
    /// </summary>
    [JsonIgnore] public bool AccountCreated { get; set; }

    /// <summary>
    /// Getter-only, so the same observable dictionary lives as long as this object; it is not
    /// saved, so counts start empty after loading.
    /// </summary>
    [JsonIgnore]
    public ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; } = new ObservableDictionary<ChatSpecialFolderType, int>();

    /// <summary>
    /// Saved with the settings and publicly settable, so loading may replace the whole collection;
    /// a fresh configuration starts with an empty one.
    /// </summary>
    public NotificationSettingCollection NotificationSettings { get; set; } = new NotificationSettingCollection();

    public override IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        // Passes this instance, so the account reads and changes these same settings and their
        // change notifications.
        return new SlackAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
    }

    /// <summary>
    /// Base URL of the Web API calls of the workspace (https://slack.com/api/ unless the workspace
    /// has its own).
    /// </summary>
    public string? SlackApiUrl
    {
        get => slackApiUrl;
        set
        {
            // Strings compare by value here, so assigning equal text raises no notification.
            if (slackApiUrl == value) return;
            slackApiUrl = value;
            OnPropertyChanged(nameof(SlackApiUrl));
        }
    }

    /// <summary>
    /// Address of the workspace in the browser.
    /// </summary>
    public string? SlackUrl
    {
        get => slackUrl;
        set
        {
            if (slackUrl == value) return;
            slackUrl = value;
            OnPropertyChanged(nameof(SlackUrl));
        }
    }

    public string? UserId
    {
        get => userId;
        set
        {
            if (userId == value) return;
            userId = value;
            OnPropertyChanged(nameof(UserId));
        }
    }

    public string? UserName
    {
        get => userName;
        set
        {
            if (userName == value) return;
            userName = value;
            OnPropertyChanged(nameof(UserName));
        }
    }

    public string? TeamId
    {
        get => teamId;
        set
        {
            if (teamId == value) return;
            teamId = value;
            OnPropertyChanged(nameof(TeamId));
        }
    }

    public string? TeamName
    {
        get => teamName;
        set
        {
            if (teamName == value) return;
            teamName = value;
            OnPropertyChanged(nameof(TeamName));
        }
    }

    /// <summary>
    /// Whether contacts show the users' real names rather than their display names.
    /// </summary>
    public bool ShowRealName
    {
        get => showRealName;
        set
        {
            if (showRealName == value) return;
            showRealName = value;
            OnPropertyChanged(nameof(ShowRealName));
        }
    }

    public string? AvatarHash
    {
        get => avatarHash;
        set
        {
            if (avatarHash == value) return;
            avatarHash = value;
            OnPropertyChanged(nameof(AvatarHash));
        }
    }

    public Secret<char> CookieToken
    {
        get => cookieToken;
        set
        {
            if (cookieToken == value) return;
            cookieToken = value;
            OnPropertyChanged(nameof(CookieToken));
        }
    }

    public OnlineStatus UserStatus
    {
        get => userStatus;
        set
        {
            // No equality check: every assignment notifies, even when the status is unchanged.
            userStatus = value;
            OnPropertyChanged(nameof(UserStatus));
        }
    }

    public string? UserStatusText
    {
        get => userStatusText;
        set
        {
            if (userStatusText == value) return;
            userStatusText = value;
            OnPropertyChanged(nameof(UserStatusText));
        }
    }

    public IEnumerable<string> IgnoredContacts
    {
        get => ignoredContacts;
        set
        {
            // Only replacing the collection notifies; changes inside a collection already assigned
            // raise nothing.
            ignoredContacts = value;
            OnPropertyChanged(nameof(IgnoredContacts));
        }
    }

    /// <summary>
    /// Slack has no privacy lists; the names are fixed.
    /// </summary>
    [JsonIgnore]
    public string? PrimaryPrivacyListName { get => "primary"; set => throw new NotSupportedException(); }
    /// <summary>
    /// Both getters return constants and both setters throw NotSupportedException; JsonIgnore keeps
    /// the serializer from calling the throwing setters.
    /// </summary>
    [JsonIgnore]
    public string? InvisibilityPrivacyListName { get => "invisibility"; set => throw new NotSupportedException(); }
}
