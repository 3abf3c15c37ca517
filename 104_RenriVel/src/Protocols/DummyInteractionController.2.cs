/*
 * An inert IInteractionController and IAutoDiscoverInteractionController for code that runs
 * without a user interface. Prompts, logins and OAuth requests come back cancelled, default or
 * false, and events accept handlers but never raise them. Settings return the caller's default or
 * an empty or false value. A few members differ: GetImageSize decodes a real image,
 * DisposeOnMainThread passes its action on, IsKnownOAuthProvider defers to OAuthHelperBase, and
 * several feature entry points throw NotSupportedException. The only state is MailClassifier,
 * which the constructor fills with a DummyMailClassifier.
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
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.IM;
using RenriVel.IM;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail.Classification;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.InAppNotifications;

namespace RenriVel.Protocols;

internal partial class DummyInteractionController : IInteractionController, IAutoDiscoverInteractionController, IDisposable
{
    /// <summary>
    /// Every caller shares the single ChatDummyInteractionService instance rather than getting a
    /// new service.
    /// </summary>
    IChatInteractionService global::RenriVel.Accounts.IInteractionController.ChatInteractionService => ChatDummyInteractionService.Instance;
    void global::RenriVel.Accounts.IInteractionController.DisableServerSearch() { }
    /// <summary>
    /// Gives sync code the no-op NullLogger rather than null, so it can write log entries that are
    /// simply discarded.
    /// </summary>
    Microsoft.Extensions.Logging.ILogger? global::RenriVel.Accounts.IInteractionController.EmSyncLogger => Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
    /// <summary>
    /// Completes at once with a null array rather than any count and condition pairs, whatever the
    /// folder.
    /// </summary>
    Task<(int Count, QueryCondition? Condition)[]?> global::RenriVel.Accounts.IInteractionController.GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(Folder folder, CancellationToken cancellationToken) => Task.FromResult<(int Count, QueryCondition? Condition)[]?>(null);
    bool global::RenriVel.Accounts.IInteractionController.InBackground => false;
    bool global::RenriVel.Accounts.IInteractionController.IsMailClassificationEnabled(Folder folder) => false;
    bool global::RenriVel.Accounts.IInteractionController.ReadInPlaintext => false;
    /// <summary>
    /// Nothing is shown; an account that handles notifications is told right away that the
    /// notification was dismissed.
    /// </summary>
    void global::RenriVel.Accounts.IInteractionController.ShowInAppNotification(IAccount account, IAccountInAppNotification notification) {
        if (account is IAccountWithInAppNotificationHandler handler) {
            handler.InAppNotificationDismissed(notification);
        }
    }
    /// <summary>
    /// Builds a new header on each read from ApplicationName with its spaces removed (for example
    /// "Renri Vel" becomes "RenriVel") and ApplicationVersion as the version token.
    /// </summary>
    System.Net.Http.Headers.ProductInfoHeaderValue global::RenriVel.Accounts.IInteractionController.UserAgentHeader { get => new(ApplicationName.Replace(" ", ""), ApplicationVersion.ToString()); }

    public string ApplicationName => string.Empty;
    public string ApplicationVersion => string.Empty;

    public string HwGuid => string.Empty;
    public string ApplicationGUID => string.Empty;
    public bool AutoSynchronize => false;
    public CultureInfo CurrentCulture => CultureInfo.CurrentCulture;
    public bool DoNotPersistMailBodies => false;

    /// <summary>
    /// The accessors drop every handler, so subscribing and unsubscribing are harmless and the
    /// event is never raised.
    /// </summary>
    public event EventHandler ConversationsEnabledChanged
    {
        add { }
        remove { }
    }

    public bool ConversationsEnabled => false;

    public bool MarkMessagesRecent => false;
    public bool IsNetworkAvailable => true;
    /// <summary>
    /// A new empty list is made on each read, so anything a caller adds to it is lost.
    /// </summary>
    public List<string> AdvancedParameters => new();

    public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs> LimitedSyncMinNumberOfMessagesToKeepInFolderRequested
    {
        add { }
        remove { }
    }

    /// <summary>
    /// valueName and subKey are ignored; the caller's defaultValue always comes back unchanged.
    /// </summary>
    public T GetExternalSettingValue<T>(string valueName, T defaultValue, string subKey = null)
    {
        return defaultValue;
    }

    public event EventHandler<CultureChangedEventArgs> CultureChanged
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

    public string ComposeAlias(ContactName name, string companyName)
    {
        return string.Empty;
    }

    /// <summary>
    /// Each call makes a separate DummyWorkerStatus; nothing is shared between accounts.
    /// </summary>
    public WorkerStatus CreateWorkerStatus(IAccount account)
    {
        return new DummyWorkerStatus();
    }

    public void DisplayWarning(string warningTitle, string warningDescription)
    {
    }

    /// <summary>
    /// StreamWriter.Null discards everything written, so protocol logging costs nothing and leaves
    /// no file.
    /// </summary>
    public TextWriter GetProtocolLog(IAccountConfiguration configuration)
    {
        return StreamWriter.Null;
    }

    /// <summary>
    /// The choices and defaultChoice are ignored; the result wraps default(TValue), for example
    /// null for a reference type.
    /// </summary>
    public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail,
        IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken)
    {
        return new PromptResult<TValue>(default);
    }

    public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, string auxiliaryConfirmation,
        IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken, out bool auxiliaryResult)
    {
        // The extra confirmation always reads as not given.
        auxiliaryResult = false;
        return new PromptResult<TValue>(default);
    }

    /// <summary>
    /// False tells the caller that no new credentials were obtained.
    /// </summary>
    public bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
    {
        return false;
    }

    /// <summary>
    /// Always fails with a null helper, even for a provider that IsKnownOAuthProvider accepts.
    /// </summary>
    public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase oauthHelper)
    {
        oauthHelper = null;
        return false;
    }

    public Task<(UIResult, OAuthResult)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri,
        Uri redirectUri, CancellationToken cancellationToken)
    {
        // Completes at once as a cancelled login with no OAuth result.
        return Task.FromResult((UIResult.Cancel, (OAuthResult)null));
    }

    public Task<(UIResult, string, string, bool, AccountManager)> RequestLogin(string accountName,
        string username, string password, bool savePassword, string serverMessage, bool hasParentAccount, CancellationToken cancellationToken)
    {
        // Completes as cancelled, with empty user name and password, no save flag and no
        // AccountManager.
        return Task.FromResult((UIResult.Cancel, string.Empty, string.Empty, false, (AccountManager)null));
    }

    public void RefreshTags()
    {
    }

    public void ReportSilentError(Exception e)
    {
    }

    public Task<(bool, string)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action)
    {
        return Task.FromResult((false, (string)null));
    }

    /// <summary>
    /// Rejects every certificate, whatever the chain, the policy errors or the trusted roots.
    /// </summary>
    public bool ValidateCertificate(string host,
        X509Certificate certificate,
        X509Chain chain,
        SslPolicyErrors sslPolicyErrors,
        CancellationToken cancellationToken,
        IReadOnlyList<X509Certificate> trustedRoots = null)
    {
        return false;
    }

    public void DisposeOnMainThread(Action action)
    {
        // Unlike most members, the action is not dropped but handed to
        // Marshalling.InvokeForm.SafeBeginInvoke.
        Marshalling.InvokeForm.SafeBeginInvoke(action);
    }

    public HttpClient CreateHttpClient(System.Net.ICredentials credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true,
        bool preferSystemHandler = false, WebProxy proxy = null, bool automaticBackoff = true)
    {
        // All settings are ignored: the client has no credentials, logging, proxy or backoff, and
        // the caller owns and must dispose it.
        return new HttpClient();
    }

    /// <summary>
    /// Set only by the constructor, to a DummyMailClassifier.
    /// </summary>
    public IMailClassifier? MailClassifier { get; private set; }

    /// <summary>
    /// The dummy runs without a licence source, so there is no ZaltaVex licence key to fetch.
    /// </summary>
    public bool GetZaltaVexLicenseKey => false;

    public (int width, int height) GetImageSize(Stream stream)
    {
        // Both flags are false, so embedded color management is not used and the image data is not
        // validated; the stream must hold a format System.Drawing can read.
        using var image = System.Drawing.Image.FromStream(stream, false, false);
        return (image.Width, image.Height);
    }

    public IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
    {
        // The dummy has no meeting providers, so callers must not reach this.
        throw new NotSupportedException();
    }

    public void ShowErrorMessage(string message)
    {
    }

    public void ShowIMContactAuthorization(IAccount account, ContactIM contactIM)
    {
    }

    public void AuthorizeChatAccount(IIMAccount account)
    {
    }

    public string GetDefaultIMStatusText(IIMAccount account)
    {
        return string.Empty;
    }

    public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
    {
    }

    public IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName, long size, FileTransferDirection direction,
        string transferId, string description, string to, string thread)
    {
        // File transfers cannot be created here; the call always throws.
        throw new NotSupportedException();
    }

    /// <summary>
    /// Null means there is no folder to which incoming files could be accepted automatically.
    /// </summary>
    public string AutoAcceptIncomingFilesPath => null;

    public bool IsKnownOAuthProvider(string providerName)
    {
        // Defers to OAuthHelperBase.CanCreate, so this can return true while TryCreateOAuthHelper
        // still fails.
        return OAuthHelperBase.CanCreate(providerName);
    }

    public IBindableAccountConfiguration CreateWebDavConfiguration(string accountName,
        CredentialsConfiguration credentials,
        string host,
        CredentialsModelTypes accountCredentialsModel,
        bool onlyCalDAV,
        bool onlyCardDAV)
    {
        // No account configuration is built; callers get null.
        return null;
    }

    public IBindableAccountConfiguration CreateJabberAccountConfiguration(string accountName,
        CredentialsConfiguration credentials,
        string host,
        int port,
        string serverDomain,
        bool useSSL,
        CredentialsModelTypes accountCredentialsModel)
    {
        return null;
    }

    public IBindableAccountConfiguration CreateIceWarpChatAccountConfiguration(string accountName,
        string server,
        CredentialsConfiguration credentials)
    {
        return null;
    }

    public void Dispose()
    {
    }

    public void PlaySoundFile(string soundFile)
    {
        // Sound playback is not available and always throws.
        throw new NotSupportedException();
    }

    public DummyInteractionController()
    {
        MailClassifier = new DummyMailClassifier();
    }

    public bool GetIceWarpLicenseKey => false;
}
