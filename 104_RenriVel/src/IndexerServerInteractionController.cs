/*
 * Serves as the host interaction controller for the indexer server, where there is no user on the
 * other end. Fixed answers stand in for UI and state queries. Events accept subscriptions but drop
 * them. Settings go to RegistrySettings, and image dimensions come from System.Drawing. The class
 * keeps no mutable state of its own, so its members can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.IM;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail.Classification;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.InAppNotifications;

namespace RenriVel;

/// <summary>
/// The suppression covers every public member of the class, so parameters such as the action passed
/// to DisposeOnMainThread are used without null checks.
/// </summary>
[SuppressMessage("Design", "CA1062:Validate arguments of public methods", Justification = "Argument not passed by user")]
internal class IndexerServerInteractionController : IInteractionController
{
    /// <summary>
    /// Every caller gets the same shared dummy chat service, whichever account asks.
    /// </summary>
    IChatInteractionService global::RenriVel.Accounts.IInteractionController.ChatInteractionService => ChatDummyInteractionService.Instance;
    /// <summary>
    /// Server search has nothing to disable here, so the call does nothing.
    /// </summary>
    void global::RenriVel.Accounts.IInteractionController.DisableServerSearch() { }
    /// <summary>
    /// Sync log output is written to the null logger, so it is discarded rather than stored.
    /// </summary>
    Microsoft.Extensions.Logging.ILogger? global::RenriVel.Accounts.IInteractionController.EmSyncLogger => Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
    /// <summary>
    /// Completes at once with null rather than an empty array, so no per-folder minimum message
    /// counts are supplied for any folder.
    /// </summary>
    Task<(int Count, QueryCondition? Condition)[]?> global::RenriVel.Accounts.IInteractionController.GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(Folder folder, CancellationToken cancellationToken) => Task.FromResult<(int Count, QueryCondition? Condition)[]?>(null);
    /// <summary>
    /// The controller always reports itself in the foreground, and nothing ever raises
    /// InBackgroundChanged.
    /// </summary>
    bool global::RenriVel.Accounts.IInteractionController.InBackground => false;
    /// <summary>
    /// Classification is reported as off for every folder, whatever folder is passed.
    /// </summary>
    bool global::RenriVel.Accounts.IInteractionController.IsMailClassificationEnabled(Folder folder) => false;
    bool global::RenriVel.Accounts.IInteractionController.ReadInPlaintext => false;
    /// <summary>
    /// No notification is shown. Accounts that handle notifications are told straight away that it
    /// was dismissed, so they treat it as closed. Other accounts get no callback at all.
    /// </summary>
    void global::RenriVel.Accounts.IInteractionController.ShowInAppNotification(IAccount account, IAccountInAppNotification notification) {
        if (account is IAccountWithInAppNotificationHandler handler) {
            handler.InAppNotificationDismissed(notification);
        }
    }
    /// <summary>
    /// HTTP product tokens cannot contain spaces, so they are removed from the name first; for
    /// example "My App" with version "2.1" becomes the token "MyApp/2.1".
    /// </summary>
    System.Net.Http.Headers.ProductInfoHeaderValue global::RenriVel.Accounts.IInteractionController.UserAgentHeader { get => new(ApplicationName.Replace(" ", ""), ApplicationVersion.ToString()); }

    public string ApplicationName
    {
        get { throw new NotImplementedException(); }
    }

    public string ApplicationVersion
    {
        get { throw new NotImplementedException(); }
    }

    public string HwGuid
    {
        get { throw new NotImplementedException(); }
    }

    public string ApplicationGUID
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// This has no setter and no initializer, so it always reads false.
    /// </summary>
    public bool AutoSynchronize { get; }

    /// <summary>
    /// The empty add and remove accessors discard handlers. A subscriber never receives a culture
    /// change, and unsubscribing a handler that was never added does not fail.
    /// </summary>
    public event EventHandler<CultureChangedEventArgs> CultureChanged
    {
        add { }
        remove { }
    }

    public CultureInfo CurrentCulture
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Subscribers are dropped in the same way, so no folder-limit request ever reaches a handler.
    /// </summary>
    public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs> LimitedSyncMinNumberOfMessagesToKeepInFolderRequested
    {
        add { }
        remove { }
    }

    public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, string auxiliaryConfirmation, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken, out bool auxiliaryResult)
    {
        throw new NotImplementedException();
    }

    public void DisplayWarning(string warningTitle, string warningDescription)
    {
        throw new NotImplementedException();
    }

    public bool ReacquireCredentials(RenriVel.Accounts.ICredentials credentials, string action, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
    {
        throw new NotImplementedException();
    }

    public RenriVel.Accounts.ICredentials CreateCredentials(IAccountConfiguration configuration)
    {
        throw new NotImplementedException();
    }

    public TextWriter GetProtocolLog(IAccountConfiguration configuration)
    {
        throw new NotImplementedException();
    }

    public WorkerStatus CreateWorkerStatus(IAccount account)
    {
        throw new NotImplementedException();
    }

    public void ReportSilentError(Exception e)
    {
        throw new NotImplementedException();
    }

    public void OnReceivedMessages(IAccount account, ItemEventArgs<MailItem> messages)
    {
        throw new NotImplementedException();
    }

    public IAccount GetItemAccount(MailItem item)
    {
        throw new NotImplementedException();
    }

    public IAccountWithFolder GetDefaultAccount()
    {
        throw new NotImplementedException();
    }

    public string ComposeAlias(ContactName name, string companyName)
    {
        throw new NotImplementedException();
    }

    public Task<(bool, string)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action)
    {
        throw new NotImplementedException();
    }

    public bool ValidateCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken, IReadOnlyList<X509Certificate>? trustedRoots = null)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The action runs synchronously on the calling thread, because there is no main thread to
    /// marshal to. Any exception from it propagates to the caller.
    /// </summary>
    public void DisposeOnMainThread(Action action)
    {
        action();
    }

    /// <summary>
    /// This is always false because it has no setter or initializer.
    /// </summary>
    public bool DoNotPersistMailBodies { get; }

    /// <summary>
    /// This event and the three below it drop every handler, so conversation, network, resume and
    /// background changes are never signalled.
    /// </summary>
    public event EventHandler ConversationsEnabledChanged
    {
        add { }
        remove { }
    }

    public event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged
    {
        add { }
        remove { }
    }

    public event EventHandler ProcessResumed
    {
        add { }
        remove { }
    }

    public event EventHandler InBackgroundChanged
    {
        add { }
        remove { }
    }

    /// <summary>
    /// Conversations are always reported as disabled.
    /// </summary>
    public bool ConversationsEnabled { get; }

    /// <summary>
    /// Messages are never marked as recent.
    /// </summary>
    public bool MarkMessagesRecent => false;

    /// <summary>
    /// This is always false, so the controller reports the network as unavailable.
    /// </summary>
    public bool IsNetworkAvailable { get; }

    public void RefreshTags()
    {
        throw new NotImplementedException();
    }

    public HttpClient CreateHttpClient(System.Net.ICredentials credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true, bool preferSystemHandler = false, WebProxy? proxy = null, bool automaticBackoff = true)
    {
        throw new NotImplementedException();
    }

    public IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
    {
        throw new NotImplementedException();
    }

    public void ShowErrorMessage(string message)
    {
        throw new NotImplementedException();
    }

    public void ShowIMContactAuthorization(IAccount account, ContactIM contactIM)
    {
        throw new NotImplementedException();
    }

    public string GetDefaultIMStatusText(IIMAccount account)
    {
        throw new NotImplementedException();
    }

    public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
    {
        throw new NotImplementedException();
    }

    public IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction, string transferId, string description, string to, string thread)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// This is always null because no path is ever assigned.
    /// </summary>
    public string AutoAcceptIncomingFilesPath { get; }

    public List<string> AdvancedParameters
    {
        get { throw new NotImplementedException(); }
    }

    /// <summary>
    /// Passes the name, fallback and optional sub-key straight to RegistrySettings, adding no
    /// caching or conversion of its own.
    /// </summary>
    public T GetSettingValue<T>(string valueName, T defaultValue, string subKey = null)
    {
        return RegistrySettings.GetValue<T>(valueName, defaultValue, subKey);
    }

    /// <summary>
    /// Writes through RegistrySettings with the same name and sub-key pair that GetSettingValue
    /// passes when reading.
    /// </summary>
    public void SetSettingValue<T>(string valueName, T value, string subKey = null)
    {
        RegistrySettings.SetValue<T>(valueName, value, subKey);
    }

    public bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
    {
        throw new NotImplementedException();
    }

    public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase oauthHelper)
    {
        throw new NotImplementedException();
    }

    public Task<(UIResult, OAuthResult)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    public Task<(UIResult, string, string, bool, AccountManager)> RequestLogin(string accountName, string username, string password, bool savePassword, string serverMessage, bool hasParentAccount, CancellationToken cancellationToken)
    {
        throw new NotImplementedException();
    }

    public void PlaySoundFile(string soundFile)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// One classifier is created with each controller. It has no setter, so every read returns that
    /// same instance.
    /// </summary>
    public IMailClassifier MailClassifier { get; } = new DummyMailClassifier();

    public void AuthorizeChatAccount(IIMAccount account)
    {
        throw new NotImplementedException();
    }

    public T GetExternalSettingValue<T>(string valueName, T defaultValue, string? subKey = null)
    {
        throw new NotImplementedException();
    }

    public (int width, int height) GetImageSize(Stream stream)
    {
        // Passing false, false skips embedded colour management and image-data validation. The
        // image is disposed by the using declaration once its size is read, but the stream stays
        // open and belongs to the caller.
        using var image = System.Drawing.Image.FromStream(stream, false, false);
        // Only the pixel dimensions are returned, as a (width, height) pair.
        return (image.Width, image.Height);
    }

    /// <summary>
    /// The indexer server runs without a licence source, so there is no ZaltaVex licence key to fetch.
    /// </summary>
    public bool GetZaltaVexLicenseKey => false;

}
