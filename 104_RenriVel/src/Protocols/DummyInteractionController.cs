/*
 * Implements the application interaction interface with fixed, non-interactive answers, so
 * protocol and account code can run without any user interface. Prompts, logins and OAuth flows
 * report cancellation or a default value, certificate checks reject, settings come back as the
 * caller's defaults, and logging is discarded. Almost all members keep no state and ignore their
 * arguments; the constructor assigns MailClassifier, and DisposeOnMainThread hands work on to the
 * shared Marshalling helper.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Utils.Text;
using RenriVel.Windows;
using Settings.ImportExport;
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
using System.Windows.Forms;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.Contact;

#pragma warning disable CS0067

namespace RenriVel.Protocols
{
    partial class DummyInteractionController : IAppInteractionController
    {
        public string ApplicationName => String.Empty;

        public string ApplicationVersion => String.Empty;

        public string HwGuid => String.Empty;

        public string ApplicationGUID => String.Empty;

        public event EventHandler ConversationsEnabledChanged;

        public bool AutoSynchronize => false;

        /// <summary>
        /// Read on every access, so it follows the calling thread's current culture rather than a
        /// value captured at construction.
        /// </summary>
        public CultureInfo CurrentCulture => CultureInfo.CurrentCulture;

        public bool DoNotPersistMailBodies => false;

        public bool ConversationsEnabled => false;

        public bool MarkMessagesRecent => false;

        public bool IsNetworkAvailable => true;

        /// <summary>
        /// Builds a new empty list on each read, so items a caller adds are gone on the next read:
        /// after AdvancedParameters.Add("a"), AdvancedParameters.Count is still 0.
        /// </summary>
        public List<string> AdvancedParameters => new List<string>();

        public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs> LimitedSyncMinNumberOfMessagesToKeepInFolderRequested;

        /// <summary>
        /// Hands back the caller's fallback unchanged and ignores valueName and subKey;
        /// GetExternalSettingValue("Limit", 25) yields 25.
        /// </summary>
        public T GetExternalSettingValue<T>(string valueName, T defaultValue, string subKey = null)
        {
            return defaultValue;
        }

        public event EventHandler<CultureChangedEventArgs> CultureChanged;
        public event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged;
        public event EventHandler ProcessResumed;
        public event EventHandler InBackgroundChanged;

        public string ComposeAlias(ContactName name, string companyName)
        {
            return String.Empty;
        }

        public WorkerStatus CreateWorkerStatus(IAccount account)
        {
            return new DummyWorkerStatus();
        }

        public void DisplayWarning(string warningTitle, string warningDescription)
        {
        }

        public TextWriter GetProtocolLog(IAccountConfiguration configuration)
        {
            // StreamWriter.Null accepts every write and discards it, so protocol logging code runs
            // normally but nothing is recorded.
            return StreamWriter.Null;
        }
        public PromptResult<TValue> Prompt<TValue>(
            string promptTitle,
            string promptDescription,
            string promptDetail,
            IEnumerable<PromptChoice<TValue>> choices,
            PromptChoice<TValue> defaultChoice,
            CancellationToken cancellationToken)
        {
            // Returns default(TValue), not defaultChoice: 0 for an int prompt and null for a
            // reference type.
            return new PromptResult<TValue>(default(TValue));
        }

        public PromptResult<TValue> Prompt<TValue>(
            string promptTitle,
            string promptDescription,
            string promptDetail,
            string auxiliaryConfirmation,
            IEnumerable<PromptChoice<TValue>> choices,
            PromptChoice<TValue> defaultChoice,
            CancellationToken cancellationToken,
            out bool auxiliaryResult)
        {
            // The out parameter must be assigned before returning; the auxiliary confirmation
            // counts as not given.
            auxiliaryResult = false;
            return new PromptResult<TValue>(default(TValue));
        }

        public bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
        {
            return false;
        }

        public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase oauthHelper)
        {
            // Null together with false matches the NotNullWhen(true) contract, so callers that
            // test the result never touch a null helper.
            oauthHelper = null;
            return false;
        }

        public Task<(UIResult Result, OAuthResult AccessToken)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken)
        {
            // The task is already completed, so an await on it continues synchronously with a
            // Cancel result and no token.
            return Task.FromResult<(UIResult Result, OAuthResult AccessToken)>((UIResult.Cancel, null));
        }

        public Task<(UIResult Result, string Username, string Password, bool SavePassword, AccountManager AccountManager)> RequestLogin(string accountName, string username, string password, bool savePassword, string serverMessage, bool hasParentAccount, CancellationToken cancellationToken)
        {
            // The cast gives the null a type, so the tuple elements line up with the declared
            // return tuple; the result reads as a cancelled login with empty credentials.
            return Task.FromResult((UIResult.Cancel, String.Empty, String.Empty, false, (AccountManager)null));
        }

        public void RefreshTags()
        {
        }

        public void ReportSilentError(Exception e)
        {
        }

        public Task<(bool actionPerformed, string docFullPath)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action)
        {
            // The cast types the null path so the tuple matches the declared return type; false
            // means no action was taken.
            return Task.FromResult((false, (string)null));
        }

        public bool ValidateCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken, IReadOnlyList<X509Certificate> trustedRoots = null)
        {
            // False for every host and error state, so any connection that relies on this callback
            // fails its certificate check, even when sslPolicyErrors is None.
            return false;
        }

        public void DisposeOnMainThread(Action action)
        {
            // Passes the action to Marshalling.SafeBeginInvoke with Marshalling.InvokeForm as the
            // target rather than running it inline on the calling thread.
            Marshalling.SafeBeginInvoke(Marshalling.InvokeForm, action);
        }

        public HttpClient CreateHttpClient(ICredentials credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true, bool preferSystemHandler = false, WebProxy proxy = null, bool automaticBackoff = true)
        {
            // The credentials, logging writer, redirect, proxy and backoff arguments are all
            // ignored; the client uses HttpClient's own defaults.
            return new HttpClient();
        }

        public IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
        {
            throw new NotImplementedException();
        }

        public void ShowErrorMessage(string message)
        {
        }

        public void ShowIMContactAuthorization(IAccount account, RenriVel.Contact.ContactIM contactIM)
        {
        }

        public void AuthorizeChatAccount(RenriVel.Accounts.IIMAccount account)
        {
        }

    public string GetDefaultIMStatusText(RenriVel.Accounts.IIMAccount account)
    {
        // An empty string, not null, so callers can concatenate or display it without a null
        // check.
        return String.Empty;
    }

    public void OnIncomingTransferRequested(RenriVel.Accounts.IM.FileTransferRequestEventArgs e)
    {
    }

    public RenriVel.Accounts.IM.IMFileTransfer AddIMFileTransfer(RenriVel.Accounts.IIMAccount account, string name, string fileName, long size, RenriVel.Accounts.IM.FileTransferDirection direction, string transferId, string description, string to, string thread)
    {
        throw new NotImplementedException();
    }

    public string AutoAcceptIncomingFilesPath => null;

    /// <summary>
    /// Unlike TryCreateOAuthHelper, this defers to OAuthHelperBase.CanCreate, so a provider can be
    /// reported as known while helper creation here still returns false.
    /// </summary>
    public bool IsKnownOAuthProvider(string providerName) => OAuthHelperBase.CanCreate(providerName);

    /// <summary>
    /// Returns null, so account setup code gets no configuration object back.
    /// </summary>
    public IBindableAccountConfiguration CreateWebDavConfiguration(
        string accountName,
        CredentialsConfiguration credentials,
        string host,
        CredentialsModelTypes accountCredentialsModel,
        bool onlyCalDAV,
        bool onlyCardDAV) => null;

    /// <summary>
    /// Returns null regardless of host, port or SSL choice.
    /// </summary>
    public IBindableAccountConfiguration CreateJabberAccountConfiguration(
        string accountName,
        CredentialsConfiguration credentials,
        string host,
        int port,
        string serverDomain,
        bool useSSL,
        CredentialsModelTypes accountCredentialsModel) => null;

    /// <summary>
    /// Returns null for any server and credentials.
    /// </summary>
    public IBindableAccountConfiguration CreateIceWarpChatAccountConfiguration(
        string accountName,
        string server,
        CredentialsConfiguration credentials) => null;

    public void Dispose()
    {
    }

    public void PlaySoundFile(string soundFile)
    {
        throw new NotImplementedException();
    }

    public bool GetIceWarpLicenseKey => false;

    /// <summary>
    /// Gives MailClassifier a DummyMailClassifier instance as soon as the controller exists, so the
    /// property is set before any other member is used.
    /// </summary>
    public DummyInteractionController()
    {
        MailClassifier = new RenriVel.Mail.Classification.DummyMailClassifier();
    }
}
}
