using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail.Classification;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.InAppNotifications;

namespace RenriVel.Protocols.Discovery
{
	/// <summary>
	/// Stands in for the real interaction controller while configurations are tested: prompts for
	/// login or OAuth are declined, and certificate checks, HTTP clients, settings, error reporting
	/// and main-thread disposal are passed to the wrapped controller.
	/// </summary>
	internal class TestInteractionController : IInteractionController
	{
		IChatInteractionService global::RenriVel.Accounts.IInteractionController.ChatInteractionService => ChatDummyInteractionService.Instance;
		void global::RenriVel.Accounts.IInteractionController.DisableServerSearch() { }
		Microsoft.Extensions.Logging.ILogger? global::RenriVel.Accounts.IInteractionController.EmSyncLogger => Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;
		Task<(int Count, QueryCondition? Condition)[]?> global::RenriVel.Accounts.IInteractionController.GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(Folder folder, CancellationToken cancellationToken) => Task.FromResult<(int Count, QueryCondition? Condition)[]?>(null);
		bool global::RenriVel.Accounts.IInteractionController.InBackground => false;
		bool global::RenriVel.Accounts.IInteractionController.IsMailClassificationEnabled(Folder folder) => false;
		bool global::RenriVel.Accounts.IInteractionController.ReadInPlaintext => false;
		void global::RenriVel.Accounts.IInteractionController.ShowInAppNotification(IAccount account, IAccountInAppNotification notification) {
		    if (account is IAccountWithInAppNotificationHandler handler) {
		        handler.InAppNotificationDismissed(notification);
		    }
		}
		System.Net.Http.Headers.ProductInfoHeaderValue global::RenriVel.Accounts.IInteractionController.UserAgentHeader { get => new(ApplicationName.Replace(" ", ""), ApplicationVersion.ToString()); }

		/// <summary>
		/// The wrapped controller that receives every delegated call; the constructor stores it
		/// without a null check, so each delegating member needs it to be non-null.
		/// </summary>
		private IInteractionController baseInteractionController;

		/// <summary>
		/// Subscriptions are discarded, so handlers attached here never run.
		/// </summary>
		public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs>
			LimitedSyncMinNumberOfMessagesToKeepInFolderRequested
		{
			add { }
			remove { }
		}

		public string ApplicationName => "RenriVel";

		public string ApplicationVersion => "1.0";

		public string HwGuid => string.Empty;

		public string ApplicationGUID => string.Empty;

		public bool AutoSynchronize => false;

		public CultureInfo CurrentCulture => CultureInfo.InvariantCulture;

		public event EventHandler<CultureChangedEventArgs> CultureChanged
		{
			add { }
			remove { }
		}

		public TestInteractionController(IInteractionController interactionController)
		{
			this.baseInteractionController = interactionController;
		}

		public string ComposeAlias(ContactName name, string companyName)
		{
			throw new NotImplementedException();
		}

		public WorkerStatus CreateWorkerStatus(IAccount account)
		{
			throw new NotImplementedException();
		}

		public void DisplayWarning(string warningTitle, string warningDescription)
		{
			throw new NotImplementedException();
		}

		public TextWriter GetProtocolLog(IAccountConfiguration configuration)
		{
			// Returning null means there is no protocol log for this configuration.
			return null;
		}

		public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken)
		{
			throw new NotImplementedException();
		}

		public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail, string auxiliaryConfirmation, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken, out bool auxiliaryResult)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Records that credentials were asked for, then returns false so the caller does not
		/// retry; callers can read CredentialsRequired afterwards to tell a credentials failure
		/// apart from other failures.
		/// </summary>
		public bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
		{
			this.CredentialsRequired = true;

			return false;
		}

		/// <summary>
		/// Always reports that no OAuth helper exists, so OAuth is never started during a test.
		/// </summary>
		public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase oauthHelper)
		{
			oauthHelper = null;

			return false;
		}

		/// <summary>
		/// Resolves at once with Cancel and no result, so an OAuth login never waits for the user.
		/// </summary>
		public Task<(UIResult, OAuthResult)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri,
			Uri redirectUri, CancellationToken cancellationToken)
		{
			return Task.FromResult((UIResult.Cancel, (OAuthResult) null));
		}

		/// <summary>
		/// Resolves at once with Cancel and empty credentials, so no login dialog is shown while
		/// testing.
		/// </summary>
		public Task<(UIResult, string, string, bool, AccountManager)> RequestLogin(string accountName, string username, string password, bool savePassword, string serverMessage, bool hasParentAccount, CancellationToken cancellationToken)
		{
			return Task.FromResult((UIResult.Cancel, string.Empty, string.Empty, false, (AccountManager) null));
		}

		public void ReportSilentError(Exception e)
		{
			this.baseInteractionController.ReportSilentError(e);
		}

		public Task<(bool, string)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Certificate decisions stay with the wrapped controller, so a test follows the same trust
		/// rules as normal use.
		/// </summary>
		public bool ValidateCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, CancellationToken cancellationToken, IReadOnlyList<X509Certificate> trustedRoots = null)
		{
			return this.baseInteractionController.ValidateCertificate(host, certificate, chain, sslPolicyErrors, cancellationToken, trustedRoots);
		}

		public void RefreshTags()
		{
		}

		/// <summary>
		/// The caller's options are ignored: authLog false, auto-redirect on, the system handler
		/// not preferred, no proxy and automatic backoff on are always passed on.
		/// </summary>
		public HttpClient CreateHttpClient(System.Net.ICredentials credentials, TextWriter loggingWriter, bool authLog = false,
			bool allowAutoRedirect = true, bool preferSystemHandler = false, WebProxy proxy = null, bool automaticBackoff = true)
		{
			return this.baseInteractionController.CreateHttpClient(credentials, loggingWriter, false, true, false, null, true);
		} 


#region Properties

		/// <summary>
		/// Starts false and is set only by ReacquireCredentials; it is never reset, so one instance
		/// records every credential request it received.
		/// </summary>
		public bool CredentialsRequired { get; private set; }

		public bool DoNotPersistMailBodies => false;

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

		public bool ConversationsEnabled => false;

		public bool MarkMessagesRecent => false;

		/// <summary>
		/// Always reports the network as available, so a test never waits for connectivity.
		/// </summary>
		public bool IsNetworkAvailable => true;

		public List<string> AdvancedParameters => this.baseInteractionController.AdvancedParameters;

		public IMailClassifier MailClassifier => this.baseInteractionController.MailClassifier;

#endregion

#region Methods

		public T GetExternalSettingValue<T>(string valueName, T defaultValue, string subKey = null)
		{
			return this.baseInteractionController.GetExternalSettingValue(valueName, defaultValue, subKey);
		}

		public void DisposeOnMainThread(Action action)
		{
			this.baseInteractionController.DisposeOnMainThread(action);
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

		public void AuthorizeChatAccount(IIMAccount account)
		{
			throw new NotImplementedException();
		}

		public string GetDefaultIMStatusText(IIMAccount account)
		{
			throw new NotImplementedException();
		}

		public void OnIncomingTransferRequested(RenriVel.IM.FileTransferRequestEventArgs e)
		{
			throw new NotImplementedException();
		}

		public RenriVel.IM.IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName,
			long size, FileTransferDirection direction, string transferId, string description, string to,
			string thread)
		{
			throw new NotImplementedException();
		}

		public string AutoAcceptIncomingFilesPath => null;

		public (int width, int height) GetImageSize(Stream stream) => baseInteractionController.GetImageSize(stream);
		
		public IBindableAccountConfiguration CreateLicensingAccountConfiguration(string accountName, string server,
			CredentialsConfiguration credentials, bool enabled, int priority)
		{
			throw new NotImplementedException();
		}

		public void PlaySoundFile(string soundFile)
		{
			throw new NotImplementedException();
		}

		public bool GetZaltaVexLicenseKey => false;

		#endregion
	}
}
