/*
 * Holds the settings of a Teams chat account and creates the TeamsAccount that uses them.
 * Properties marked JsonIgnore are left out of JSON serialization, so TenantId, the unread counts,
 * AccountCreated and the fixed names are not stored with the rest. Several user-state settings
 * raise a change notification when written. The OAuth interface gets fixed answers: no scopes, no
 * login URI and no token refresh.
 */
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Sync;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace RenriVel.Protocols.Teams;

public class TeamsAccountConfiguration : AccountConfiguration, IAccountConfigurationWithIM, IAccountConfigurationWithNotificationSettings, IAccountConfigurationWithOAuth
{
    /// <summary>
    /// Granted scopes always read as empty, and assigned values are discarded.
    /// </summary>
    string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get => []; set { } }
    Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
    /// <summary>
    /// Token refresh is never attempted: the result is always false, with a null OAuthResult.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
        [NotNullWhen(true)]out OAuthResult? oauthResult)
    {
        oauthResult = default;
        return false;
    }

    [JsonIgnore]
    public string TenantId { get; set; } = string.Empty;

    [JsonIgnore]
    public ObservableDictionary<ChatSpecialFolderType, int> SpecialFolderUnreadCount { get; } = new ObservableDictionary<ChatSpecialFolderType, int>();

    public NotificationSettingCollection NotificationSettings { get; set; } = new NotificationSettingCollection();

    public TeamsAccountConfiguration() { }

    /// <summary>
    /// No credentials are kept with this configuration; the name, enabled flag and priority go to
    /// the base class.
    /// </summary>
    public TeamsAccountConfiguration(string accountName
        , bool enabled
        , int priority) : base(accountName
            , CredentialsConfiguration.None
            , enabled
            , priority)
    { }

    [JsonIgnore] public bool AccountCreated { get; set; }

    [JsonIgnore] public override AccountType AccountType => AccountType.Chat;

    [JsonIgnore] public override string ProtocolName => "Microsoft Teams";

    [JsonIgnore] public string ProviderName => "Microsoft Teams Chat";

    private string? userId;
    private string? userName;
    private string? usersDeltaToken;
    private string? userStatusText;

    /// <summary>
    /// Each of these setters returns early when the value is unchanged, so a notification is raised
    /// only on a real change.
    /// </summary>
    public string? UserId
    {
        get => userId;
        set
        {
            if (userId == value) return;
            userId = value;
            OnPropertyChanged(nameof(userId));
        }
    }

    public string? UserName
    {
        get => userName;
        set
        {
            if (userName == value) return;
            userName = value;
            OnPropertyChanged(nameof(userName));
        }
    }

    /// <summary>
    /// The delta token has no JsonIgnore, so it is kept with the serialized settings.
    /// </summary>
    public string? UsersDeltaToken
    {
        get => usersDeltaToken;
        set
        {
            if (usersDeltaToken == value) return;
            usersDeltaToken = value;
            OnPropertyChanged(nameof(usersDeltaToken));
        }
    }

    private string? avatarHash;

    public string? AvatarHash
    {
        get => avatarHash;

        set
        {
            if (avatarHash == value)
            {
                return;
            }
            avatarHash = value;
            OnPropertyChanged(nameof(AvatarHash));
        }
    }

    /// <summary>The signed-in user's own avatar, written with AvatarHash.</summary>
    public byte[]? Avatar { get; set; }

    private OnlineStatus userStatus = OnlineStatus.Online;

    private IEnumerable<string> ignoredContacts = [];

    /// <summary>
    /// Passes this configuration to the new account, so the account and its settings share one
    /// instance.
    /// </summary>
    public override IAccount CreateAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController? interactionController)
    {
        return new TeamsAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController!);
    }

    /// <summary>
    /// 获取或设置用户展示的可用状态。
    /// </summary>
    public OnlineStatus UserStatus
    {
        get => userStatus;

        // Unlike the string settings, this setter raises a notification on every assignment, even
        // when the status is the same.
        set
        {
            userStatus = value;

            OnPropertyChanged(nameof(userStatus));
        }
    }

    public string? UserStatusText
    {
        get => userStatusText;

        set
        {
            if (userStatusText == value)
            {
                return;
            }

            userStatusText = value;
            OnPropertyChanged(nameof(UserStatusText));
        }
    }

    /// <summary>
    /// 获取或设置被忽略的联系人。
    /// </summary>
    public IEnumerable<string> IgnoredContacts
    {
        get => ignoredContacts;

        // The given sequence itself is stored, and every assignment raises a notification, even
        // when the list is equal.
        set
        {
            ignoredContacts = value;

            OnPropertyChanged(nameof(IgnoredContacts));
        }
    }

    /// <summary>
    /// Both privacy list names are fixed, assigning either one throws NotSupportedException, and
    /// neither is serialized.
    /// </summary>
    [JsonIgnore]
    public string? PrimaryPrivacyListName { get => "primary"; set => throw new NotSupportedException(); }
    [JsonIgnore]
    public string? InvisibilityPrivacyListName { get => "invisibility"; set => throw new NotSupportedException(); }
}
