using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using RenriVel.Accounts.IM;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Attachments;
using RenriVel.Categories;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Schedule.Attendee;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Sync;
using RenriVel.UI.InAppNotifications;

namespace RenriVel.Accounts
{
    /// <summary>
    /// Helpers shared by all accounts for identification, storage paths and credential replacement.
    /// </summary>
    public static class AccountExtensions
    {
        /// <summary>
        /// Gets the value indicating whether the specified account is configured.
        /// In case the account is the <see cref="DummyAccount"/>, the result will be false.
        /// Used primarily for pattern matching.
        /// </summary>
        public static bool IsSet([NotNullWhen(true)] this IAccount? account)
               => account is not null and not DummyAccount;
        /// <summary>
        /// Builds a path relative to the data store from configuration UIDs, outermost binding
        /// account first. An account with no bindable parent gets just its own ConfigurationUID.
        /// </summary>
        public static string GetAccountRepositoryPath(this IAccount account)
        {
            var dataPath = account.Configuration.ConfigurationUID;
            // Walks up the binding chain from the account, so each bound parent's ConfigurationUID
            // is put in front of the path. An account bound to A, which is in turn bound to B,
            // yields B/A/self. The walk stops at an AccountManager, at a parent without
            // configuration, or at a parent that is not itself bindable.
            for (var bindable = account as IBindableAccount; bindable?.BindingAccount is not AccountManager and { Configuration: not null }; bindable = bindable.BindingAccount as IBindableAccount)
            {
                dataPath = Path.Combine(bindable.BindingAccount.Configuration.ConfigurationUID, dataPath);
            }
            return dataPath;
        }
        /// <summary>
        /// Replaces <see cref="AccountConfiguration.Credentials"/> using values in <paramref name="newConfig"/>
        /// </summary>
        public static void SwapCredentials(this IAccount account, IAccountConfiguration newConfig)
        {
            // The configuration's credentials are replaced first, so the configuration holds the
            // new values even when the live Credentials object is null.
            account.Configuration.Credentials = newConfig.Credentials;
            if (account.Credentials != null)
            {
                // Assumes newConfig.Credentials is not null whenever the account has live
                // credentials. The password is copied out in revealed form because the live
                // credentials hold it in plain text.
                account.Credentials.UserName = newConfig.Credentials!.Username;
                account.Credentials.Password = newConfig.Credentials!.RevealPassword();
            }

            // A binding account also passes credentials down to its child accounts. Child
            // configurations from newConfig are matched by ConfigurationUID, and children the
            // binding account does not know are skipped.
            if (account is IBindingAccount bindingAccount && newConfig is BindingAccountConfiguration bindingConfig)
            {
                {
                    // The pairs are gathered into a list before any credential is assigned. That
                    // way the lookup is not running while configurations are being changed.
                    var accounts = bindingConfig.AccountConfigurations.Select(x => (OldConfig: bindingAccount.GetAccountById(x.ConfigurationUID)?.Configuration, NewConfig: x)).Where(x => x.OldConfig is not null).ToList();
                    foreach (var (oldConfig, newConfigChild) in accounts)
                        oldConfig!.Credentials = newConfigChild.Credentials;
                }
            }
        }

        /// <summary>
        /// Replaces credentials while the account is taken offline, then reconnects when needed.
        /// Nothing here takes a lock, so the caller must serialize this call with other
        /// online-state changes.
        /// </summary>
        public static void UpdateCredentialsAndRestoreOnlineStateWithoutLock(this IAccount account,
            IAccountConfiguration newConfiguration)
        {
            bool isGoingOffline = false;
            // When the account is online it is taken offline first, so the swap does not happen
            // under an open connection. When it is offline, state holds the reason, which decides
            // below whether to reconnect.
            if (account.GetOnlineState(out var state))
            {
                account.GoOffline(OfflineReason.ConfigurationChanged);
                isGoingOffline = true;
            }

            SwapCredentials(account, newConfiguration);
            // Reconnects if the account was online before this call. It also reconnects if the
            // account was offline only because of a broken connection or a canceled login, since
            // new credentials may fix either. Accounts that were offline for any other reason stay
            // offline.
            if (isGoingOffline || state == OfflineReason.BrokenConnection || state == OfflineReason.LoginCanceled)
            {
                account.GoOnline();
            }
        }
    }

    /// <summary>
    /// Represents account configuration.
    /// </summary>
    public interface IAccountConfiguration : INotifyPropertyChanged, IEmSyncEntity
    {
        /// <summary>
        /// Begin and End are meant to bracket a series of Priority changes and should be called in
        /// pairs.
        /// </summary>
        void BeginPriorityUpdate();
        void EndPriorityUpdate();
        string AccountName { get; set; }
        /// <summary>
        /// Gets or sets the login credentials for this account.
        /// </summary>
        CredentialsConfiguration Credentials { get; set; }
        /// <summary>
        /// Factory for the live account. roamingDataStore may be null; bindingAccount is the parent
        /// the new account belongs to.
        /// </summary>
        IAccount CreateAccount(DataStore localDataStore, DataStore? roamingDataStore, IBindingAccount bindingAccount,
            IInteractionController interactionController);
        /// <summary>
        /// Gets or sets the value indicating whether this account configuration is unique, and can be
        /// uniquely identified. Used in some scenarios that require account identification (for example Out of Office status contains ID of the account for which it is set).
        /// </summary>
        string ConfigurationUID { get; set; }
        bool Enabled { get; set; }
        bool DisabledByRestriction { get; set; }
        int Priority { get; set; }
        bool EnableLog { get; set; }
        /// <summary>
        /// Gets the account type.
        /// </summary>
        [JsonIgnore]
        AccountType AccountType { get; }
        /// <summary>
        /// Gets the account protocol name.
        /// </summary>
        [JsonIgnore]
        string ProtocolName { get; }
        DateTime CreationTime { get; set; }
        /// <summary>
        /// Holds values kept only in memory at runtime, not part of the persisted settings.
        /// </summary>
        Dictionary<string, object> TransientData { get; }

        /// <summary>
        /// Will the account create contact provider to show outlook address book items as well
        /// </summary>
        bool ContactProviderEnabled { get; set; }

        string AccountGroup { get; set; }
    }

    /// <summary>
    /// An account that owns categories. SupportedCategoryTypes and EditableCategoryTypes limit
    /// which item types take part in category operations.
    /// </summary>
    public interface IAccountWithCategoriesManagement : IAccount, IDisposable
    {
        ItemType SupportedCategoryTypes { get; }
        ItemType EditableCategoryTypes { get; }
        bool DeletedCategoriesAreRemovedFromItems { get; }

        /// <summary>
        /// item is non-null only when this returns true.
        /// </summary>
        bool TryGetCategoryItem(string name, [NotNullWhen(true)]out CategoryItem? item);
        string GetCategoryDisplayName(string name);
        List<CategoryItem> GetCategories(IEnumerable<string> categoryNames);
        List<CategoryItem> GetCategories();
        void RemoveCategory(string name);
        CategoryItem AddCategory(string name, int? color, int shortcut, int priority, ItemType types);
        void ModifyCategory(string name, string newName, int? color, int shortcut, int priority, ItemType types);

        /// <summary>
        /// The returned handle ends the batch when it is disposed, so category changes should be
        /// made inside a using block.
        /// </summary>
        IDisposable StartCategoriesBatch();

        /// <summary>
        /// To prevent the category from being deleted, attached, etc.
        /// </summary>
        bool ReadOnlyCategoryAccount { get; }
    }

    /// <summary>
    /// Represents account configuration with OAuth support.
    /// </summary>
    public interface IAccountConfigurationWithOAuth : IAccountConfiguration, INotifyPropertyChanged
    {
        string ProviderName { get; }

        /// <summary>
        /// Gets a value indicating whether the access token gained using OAuth has fixed lifetime that can not be refreshed.
        /// </summary>
        bool OAuthAccessTokenDoesNotExpire { get; }

        /// <summary>
        /// Gets the OAuth login URI.
        /// </summary>
        Uri? LoginUri { get; }

        /// <summary>
        /// Tries to refresh the OAuth access token.
        /// </summary>
        bool TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
            [NotNullWhen(true)]out OAuthResult? oauthResult);

        public string[] GrantedScopes { get; set; }
    }

    /// <summary>
    /// One lookup result: a display name with one or more addresses. Account is the source that can
    /// remove it when CanRemove is set.
    /// </summary>
    public class AddressLookup
    {
        public StandardAttendeeType Type { get; init; }
        public string? DisplayName { get; init; }
        public Uri[] Addresses { get; init; }
        public bool CanRemove { get; init; }
        public IAddressLookupAccount? Account { get; init; }

        /// <summary>
        /// Results made with this overload cannot be removed.
        /// </summary>
        public AddressLookup(StandardAttendeeType type, string? displayName, IAddressLookupAccount? account, params Uri[] addresses) : this(type, displayName, false, account, addresses)
        {
        }

        public AddressLookup(StandardAttendeeType type, string? displayName, bool canRemove, IAddressLookupAccount? account, params Uri[] addresses)
        {
            Type = type;
            DisplayName = displayName;
            // The params array is stored as it is, so it may be empty when no addresses are
            // passed.
            Addresses = addresses;
            CanRemove = canRemove;
            Account = account;
        }
    }

    public interface IAddressLookupAccount
    {
        /// <summary>
        /// Reports results through the completed callback instead of a returned task.
        /// </summary>
        void LookupAddressesAsync(
            AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed);
        Task RemoveAddressAsync(AddressLookup address, CancellationToken cancellationToken);
    }

    /// <summary>
    /// Represents an account that has other accounts bound.
    /// </summary>
    public interface IBindingAccount : IAccount, IDisposable
    {
        AccountList Accounts { get; }

        /// <summary>
        /// Gets account with the specified account ID.
        /// </summary>
        IAccount GetAccountById(string accountId);

        /// <summary>
        /// Gets the folder on the server in the administrator managed account.
        /// </summary>
        Folder GetFolder(string path);

        /// <summary>
        /// Gets the account that is responsible for category management.
        /// </summary>
        IAccountWithCategoriesManagement? CategoriesManagementAccount { get; }

        /// <summary>
        /// Throws InvalidCastException if Configuration does not implement
        /// IBindingAccountConfiguration.
        /// </summary>
        public IBindingAccountConfiguration BindingConfiguration { get; }

        /// <summary>
        /// Enables the protocol log.
        /// </summary>
        bool EnableAuthLog { get; }
    }

    /// <summary>
    /// Defines a common interface for all IM accounts
    /// </summary>
    public interface IIMAccount : IAccountWithFolder, IAccount, IDisposable
    {
        /// <summary>
        /// Gets the protocol-specific user address
        /// </summary>
        string UserUin { get; }

        /// <summary>
        /// Gets the user avatar as an array of raw bytes
        /// </summary>
        byte[] OwnAvatar { get; }

        /// <summary>
        /// Gets the maximum length of status text.
        /// </summary>
        int MaxStatusTextLength { get; }

        OnlineStatus[] SupportedStates { get; }

        ChatSpecialFolderType SupportedSpecialFolderTypes { get; }

        ChatAllowedTextFormatting AllowedTextFormatting { get; }

        /// <summary>
        /// Returns custom emoji supported by the account.
        /// Key is the emoji shortcut, value is the path to the image that is displayed inline instead of the emoji.
        /// </summary>
        ReadOnlyDictionary<string, string> CustomEmoji { get; }

        /// <summary>
        /// Gets the maximum supported Emoji Unicode version by this account (if implementor supports Emoji natively).
        /// </summary>
        double? MaxEmojiVersion { get; }

        /// <summary>
        /// Gets the supported reactions.
        /// </summary>
        Dictionary<string, string> AllowedReactions { get; }

        IReadOnlyDictionary<string, string> ForbiddenChannelNameCharacters { get; }

        /// <summary>
        /// Gets or sets the status of the current user
        /// </summary>
        ExtendedOnlineStatus Status { get; set; }

        IAccountConfigurationWithIM IMConfiguration { get; }
        IMAccountCapabilities Capabilities { get; }

        /// <summary>
        /// Returns user's online status.<c>User</c> - contact to return online status of.
        /// </summary>
        ExtendedOnlineStatus GetUinOnlineStatus(ContactIM user);

        /// <summary>
        /// Returns a contact
        /// </summary>
        /// <returns>Contact</returns>
        Task<IContact?> GetProfile(string uin, CancellationToken cancellationToken);

        /// <summary>
        /// Updates current user profile
        /// </summary>
        /// <returns>A task that represents the asynchronous operation</returns>
        Task<bool> SetProfile(IContact contact);

        /// <summary>
        /// Sends the message, providing the result via callback
        /// </summary>
        /// <param name="msg">The message to be sent.</param>
        /// <param name="completed">Callback with message send result</param>
        /// <remarks>
        /// Callback will always be invoked in a synchronous manner (before <see cref="SendMessage"/> returns).
        /// </remarks>
        void SendMessage(IIMMessage msg, Action<CompletionEventArgs> completed);

        void SendChatStateChangeNotification(ContactIM user, ChatStateType state, string thread);

        /// <summary>
        /// Sends the file(s) to the desired user<para/>
        /// If account does not support sending multiple files, they will be sent separately
        /// </summary>
        /// <see cref="Capabilities.MultipleFilesInOneMessage"/>
        Task<bool> SendFiles(ContactIM user, string thread,
            List<(Stream stream, string fileName)> files, string? description);

        void AddContact(ContactIM user);
        void GrantAuthorization(ContactIM user, bool subscribe);

        /// <summary>
        /// The privacy list in force (the invisibility list while invisible); null where the account has
        /// no privacy lists (Capabilities without PrivacyLists).
        /// </summary>
        RenriVel.Storage.Application.PrivacyList.PrivacyList CurrentPrivacyList { get; }

        /// <summary>
        /// Roster changes; they throw NotSupportedException where Capabilities lack ContactRenaming or UserGroups.
        /// </summary>
        void RenameContact(ContactIM user, string newName);
        void SetContactGroup(ContactIM user, string newGroupName);
        void RequestAuthorization(ContactIM user);
        void RemoveAuthorization(ContactIM user);

        /// <summary>
        /// Ensures that attachment is downloaded. If it's already downloaded, returns a task with completed status immediately
        /// </summary>
        Task<IAttachment> EnsureDownloaded(IIMMessage msg, IAttachment attachment, CancellationToken cancellationToken,
            Action<long /*lastReceived*/, int /*progressPercent*/>? onProgressChaged);

        Task DeleteMessage(string messageId, string channelId);

        /// <summary>
        /// Save, unsave, decrypt and the channel operations below throw NotSupportedException
        /// unless the account overrides them. Check Capabilities or GetSupportedChannelActions
        /// before calling.
        /// </summary>
        Task SaveMessage(string messageId, string channelId);
        Task UnsaveMessage(string messageId, string channelId);

        /// <summary>
        /// Returns an encoded message which actually can be a part of a message content
        /// </summary>
        string DecryptMessage(IIMMessage msg);

        /// <summary>
        /// Warning: Once called, all operations involving the private key from this moment will require interaction from the user to <see cref="ReacquireCredentials"/> to gain access again.
        /// </summary>
        void ClearPassphrase();

        ChatMessagesContext CreateEmptyMessagesContext();

        /// <summary>
        /// Returns a value indicating whether the account is connected to a service.
        /// </summary>
        bool IsConnected();
        Task GetArchivedMessages(ContactIM user, string requestId, CancellationToken cancellationToken);
        event EventHandler<IIMAccount> InitialSyncCompleted;

        /// <summary>
        /// Raised when status of one of contacts changes
        /// </summary>
        event EventHandler<PresenceStatusEventArgs> PresenceChanged;

        /// <summary>
        /// Raised when new message is received
        /// </summary>
        event EventHandler<ItemWithAccountEventArgs<IIMMessage>> MessageReceived;

        /// <summary>
        /// Raised when received own status changed
        /// </summary>
        event EventHandler<IMContactAndStatusEventArgs> StatusChanged;

        /// <summary>
        /// Raised when account receives notification about <see cref="ChatStateType"/>
        /// </summary>
        event EventHandler<IMChatStateChangedEventArgs> ChatStateChanged;

        /// <summary>
        /// Raised when received user own avatar changed
        /// </summary>
        event EventHandler OwnAvatarChanged;

        Task<ChatPage> GetMessages(ContactIM user, ChatMessagesContext context, MessagesDirection direction, int? pageSize, CancellationToken cancellationToken);
        bool HasArchivedMessages(ContactIM user);
        event EventHandler<IMChatArchiveLoadedEventArgs> ArchiveMessagesLoaded;

        /// <summary>
        /// Deletes history with <paramref name="uin"/> and <paramref name="type"/> as criteria.<para />
        /// If <paramref name="uin"/> is null, the whole history should be deleted (similar to logout).<para />
        /// If <paramref name="type"/> is null, then <paramref name="uin"/> is used as a criteria</summary>
        void DeleteHistory(IMType? type, string? uin);

        void SetLastRead(ContactIM user, string lastRead, string thread);
        event EventHandler<ContactIM> LastReadChanged;

        Task<ChatPage> GetThreadReplies(string channelId, string thread, string? cursor, CancellationToken cancellationToken);

        /// <summary>
        ///  Get messages from special folder: PINNED, SAVED
        /// </summary>
        Task<ChatPage> GetSpecialFolderMessages(ChatSpecialFolderType specialFolder, string? nextPageCursor, CancellationToken cancellationToken);
        Task AddReaction(ContactIM user, MessageReaction reaction);
        Task DeleteReaction(ContactIM user, MessageReaction reaction);
        Task AddReminder(ContactIM user, string messageId, string? note, DateTime reminderTime);
        Task DeleteReminder(ContactIM user, string messageId, string? note);
        Task<ChatPage<ChannelInfo>> GetAllChannels(object? nextPage, string? searchText, CancellationToken cancellationToken);
        Task<ChatPage<IContact>> GetChannelMembers(ContactIM channel, string? searchText, object? nextPage, CancellationToken cancellationToken);
        ChatChannelActionType GetSupportedChannelActions(ChannelInfo channel, IContact? selectedMember);
        ChatMessageActionType GetSupportedMessageActions(IIMMessage message);
        event EventHandler<IMChannelMembersChangedEventArgs> ChannelMembersChanged;
        Task<IContact?> GetChannel(string channelId, CancellationToken cancellationToken);

        Task<IContact?> OpenMultichat(ContactIM[] users);
        Task<string?> CreateChannel(CreateChannelInfo channelInfo);
        Task UpdateChannel(IContact oldChannel, ContactIM newChannel);
        Task InviteChannelMembers(IEnumerable<ContactIM> users, string channelId);
        Task KickChannelMember(ContactIM user, string channelId);
        Task ArchiveChannel(string channelId);
        Task UnarchiveChannel(string channelId);
        Task LeaveChannel(string channelId);
        Task DeleteChannel(string channelId);
        Task JoinChannel(string channelId);
        Task Snooze(bool enable,
            DateTime beginDate, DateTime endDate,
            CancellationToken cancellationToken);

        bool CanReplyToMessage(ContactIM channel);

        Task<ChatPage<IContact>> SearchUsers(string? searchText, object? nextPage, CancellationToken cancellationToken);

        Task<string?> TransformUriToLocal(Uri uri);

        bool IsThreadUnread(string channelId, string thread);

        Task<int> GetChannelMembersCount(IContact channel);
    }

    /// <summary>Interface for account's services that require a user interaction (e.g. account requires a password because one has not been specified previously)</summary>
    public interface IInteractionController
    {
        /// <summary>
        /// Gets the name of the application. Application name has to be unique across other RenriVel SDK clients.
        /// </summary>
        string ApplicationName { get; }

        /// <summary>
        /// Gets the version of the application.
        /// </summary>
        string ApplicationVersion { get; }

        /// <summary>
        /// Gets the HW guid of the application, if it is an open source client, this property can just return an empty string, like this: get => ""
        /// </summary>
        string HwGuid { get; }

        /// <summary>
        /// Gets the application guid.
        /// </summary>
        string ApplicationGUID { get; }

        bool AutoSynchronize { get; }

        event EventHandler<CultureChangedEventArgs> CultureChanged;

        CultureInfo CurrentCulture { get; }

        /// <summary>
        /// Prompts user for input.
        /// </summary>
        /// <returns><c>null</c> if the prompt was canceled (<paramref name="cancellationToken"/> was signaled).</returns>
        PromptResult<TValue>? Prompt<TValue>(string? promptTitle, string? promptDescription, string? promptDetail,
            IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken);

        /// <summary>
        /// Prompts user for a choice between multiple options.
        /// </summary>
        PromptResult<TValue>? Prompt<TValue>(string? promptTitle, string? promptDescription, string? promptDetail,
            string? auxiliaryConfirmation, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice,
            CancellationToken cancellationToken, out bool auxiliaryResult);

        void DisplayWarning(string warningTitle, string warningDescription);

        bool ReacquireCredentials(Credentials credentials, string? serverMessage, CancellationToken cancellationToken, bool forceLogin = false);

        bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase? oauthHelper);

        Task<(UIResult, OAuthResult?)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken);

        Task<(UIResult, string, string, bool, AccountManager?)> RequestLogin(string accountName, string username, string password, bool savePassword, string? serverMessage, bool hasParentAccount, CancellationToken cancellationToken);

        TextWriter? GetProtocolLog(IAccountConfiguration configuration);

        WorkerStatus CreateWorkerStatus(IAccount account);

        void ReportSilentError(Exception e);

        string ComposeAlias(ContactName name, string? companyName);

        Task<(bool, string)> ShowImipActionChoiceDialog(RenriVel.Schedule.IScheduleObject scheduleObject, RenriVel.Schedule.Itip.ItipAction action);

        bool ValidateCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken, IReadOnlyList<X509Certificate>? trustedRoots = null);

        /// <summary>
        /// Determines whether application is expected to persist mail bodies received from <see cref="IMailFolder.FetchMailBodies"/>.
        /// If <code>true</code>, the returned instances of <see cref="RenriVel.Storage.IMessageWithBody{TMessageRecord}"/> are transient (only valid in the IIteratorScope provided) and memory is handled internally by the SDK, otherwise (the default option) the returned objects are persisted objects (fully managed) that should be eventually disposed.
        /// </summary>
        bool DoNotPersistMailBodies { get; }
        event EventHandler? ConversationsEnabledChanged;
        /// <summary>
        /// Determines whether <see cref="IMailFolder.FetchConversations" /> should be used instead of <see cref="IMailFolder.FetchMail(RenriVel.Storage.ISyncRange,System.DateTime?,System.Threading.CancellationToken,IteratorData,Action{RenriVel.Storage.IIteratorScope{RenriVel.Mail.IMailMessage}}?)" /> when receiving non-threaded email messages.
        /// </summary>
        bool ConversationsEnabled { get; }

        /// <summary>
        /// Determines whether received messages should be marked <see cref="MailFlags.Recent"/> automatically.
        /// </summary>
        bool MarkMessagesRecent { get; }

        /// <summary>
        /// Determines whether to use ReadInPlaintext feature for individual folders. Affects only locally downloaded data (e.g. <see cref="IMailFolder.FetchMailBodies"/>, <see cref="IMailFolder.PrefetchMailBodies(ISyncRange)"/>) for folders with <see cref="Folder.Features.SupportsReadInPlaintext"/>.
        /// </summary>
        bool ReadInPlaintext { get; }
        ILogger? EmSyncLogger { get; }

        /// <summary>
        /// Whether windows wants an application to size down - UWP implications for instance.
        /// </summary>
        bool InBackground { get; }

        /// <summary>
        /// Resume background work for the process.
        /// </summary>
        event EventHandler? ProcessResumed;

        bool IsNetworkAvailable { get; }
        void ShowInAppNotification(IAccount account, IAccountInAppNotification notification);
        void RefreshTags();
        event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged;
        event EventHandler? InBackgroundChanged;

        void DisableServerSearch();

        IChatInteractionService ChatInteractionService { get; }

        /// <summary>
        /// Creates a new instance of <see cref="HttpClient" />, preconfigured to use <paramref name="credentials"/>, etc. and optionally [<c>writer</c> or <c>authLog</c>] in <see cref="HttpClient.DefaultRequestHeaders"/> collection, based on input parameters.
        /// </summary>
        /// <param name="credentials">Username and password to use for basic or NTLM authentication.</param>
        /// <param name="loggingWriter">Log writer to use in headers</param>
        /// <param name="authLog">Use auth log guid in headers</param>
        /// <param name="allowAutoRedirect">Sets <see cref="HttpClientHandler.AllowAutoRedirect" />.</param>
        /// <param name="preferSystemHandler">Determines whether to override default handlers for <see cref="HttpClient" />.</param>
        /// <param name="proxy">Override proxy <see cref="WebRequest.DefaultWebProxy" /> settings.</param>
        /// <param name="automaticBackoff"><see cref="RenriVelHttpHandler.AutomaticBackoff" /></param>
        HttpClient CreateHttpClient(System.Net.ICredentials? credentials, TextWriter? loggingWriter, bool authLog = false, bool allowAutoRedirect = true, bool preferSystemHandler = false, WebProxy? proxy = null, bool automaticBackoff = true);
        IOnlineMeetingProvider? GetOnlineMeetingProviderForConfigurationUid(string configurationUid);

        void ShowErrorMessage(string message);
        void ShowIMContactAuthorization(IAccount account, ContactIM contactIM);
        void AuthorizeChatAccount(IIMAccount account);
        string GetDefaultIMStatusText(IIMAccount account);
        void OnIncomingTransferRequested(FileTransferRequestEventArgs e);
        IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction, string transferId, string? description, string to, string thread);
        string AutoAcceptIncomingFilesPath { get; }
        List<string> AdvancedParameters { get; }

        IMailClassifier? MailClassifier { get; }

        void PlaySoundFile(string soundFile);

        T GetExternalSettingValue<T>(string valueName, T defaultValue, string? subKey = null);

        void DisposeOnMainThread(Action action);

        /// <summary>
        /// Determines whether email classification is available for the specified folder.
        /// </summary>
        bool IsMailClassificationEnabled(Folder folder);

        /// <summary>
        /// Requests a maximum number of messages that should be kept locally during limited sync by asking <see cref="LimitedSyncMinNumberOfMessagesToKeepInFolderRequested"/> delegate. The modal caller should add tasks that check what is the maximum number of messages for the specified folder and eventually return combined value.
        /// </summary>
        Task<(int Count, QueryCondition? Condition)[]?> GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(Folder folder, CancellationToken cancellationToken);
        event EventHandler<LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs>? LimitedSyncMinNumberOfMessagesToKeepInFolderRequested;

        public (int width, int height) GetImageSize(Stream stream);

        /// <summary>
        ///  USER AGENT HEADER
        /// </summary>
        ProductInfoHeaderValue UserAgentHeader { get; }


        bool GetZaltaVexLicenseKey { get; }

        /// <summary>
        /// Provides additional information about the event.
        /// </summary>
        public class LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs : EventArgs
        {
            public Folder Folder { get; }
            public CancellationToken CancellationToken { get; }
            /// <summary>
            /// Handlers add their tasks to this list. The caller waits for all of them and combines
            /// the results.
            /// </summary>
            public List<Task<(int Count, QueryCondition? Condition)>> Tasks { get; } = new();

            public LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs(Folder folder, CancellationToken cancellationToken)
            {
                Folder = folder;
                CancellationToken = cancellationToken;
            }
        }
    }

    /// <summary>
    /// A null PromptResult means the prompt was canceled. A non-null one carries the chosen value,
    /// which may itself be null.
    /// </summary>
    public class PromptResult<TValue>
    {
        public TValue Value { get; private set; }

        public PromptResult(TValue value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// A named option in a prompt, tied to the result returned when the user picks it.
    /// </summary>
    public class PromptChoice<TValue>
    {
        public string Name { get; private set; }

        public PromptResult<TValue> Result { get; private set; }

        public PromptChoice(string name, PromptResult<TValue> result)
        {
            Name = name;
            Result = result;
        }
    }

    /// <summary>
    /// Provides a list of options how to handle incoming emails that should be forwarded.
    /// </summary>
    public class MailForwarderSettings
    {
        /// <summary>
        /// A value indicating whether the email message should be kept by the account that provided that message.
        /// </summary>
        public bool? RetainLocalCopy { get; set; }

        /// <summary>
        /// Do not forward messages that are considered spam.
        /// </summary>
        public bool? DoNotForwardSpam { get; set; }

        /// <summary>
        /// Email addresses to send forwarded messages to.
        /// </summary>
        public IEnumerable<MailAddress> Addresses { get; set; } = Enumerable.Empty<MailAddress>();
    }
    
    /// <summary>
    /// Allows the call to be made with a handler-typed account. It passes straight to the
    /// controller method, which notifies the handler that the notification was dismissed.
    /// </summary>
    public static class InteractionControllerExtensions
    {
        public static void ShowInAppNotification(this IInteractionController controller, IAccountWithInAppNotificationHandler account, IAccountInAppNotification notification)
        {
            controller.ShowInAppNotification(account, notification);
        }

        /// <summary>Starts the trace log that the protocol logs write to; later calls do nothing.</summary>
        public static void InitializeProtocolLog(this IInteractionController controller)
        {
            Utils.Tracing.InitializeLog();
        }
    }
}
