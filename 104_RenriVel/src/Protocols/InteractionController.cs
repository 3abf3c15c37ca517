using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Accounts.OnlineMeeting;
using RenriVel.Commands;
using RenriVel.Common.UI;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail.Classification;
using RenriVel.Schedule;
using RenriVel.Schedule.Itip;
using RenriVel.UI;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.Protocols
{
    /// <summary>
    /// The desktop program's side of the accounts: it asks the user (prompts, passwords,
    /// certificates, sign-in pages) on the UI thread, makes the HTTP clients and protocol logs, and
    /// tells the accounts the program's settings. One controller serves every account.
    /// </summary>
    public class InteractionController : IInteractionController, IInteractionControllerFactory, IDisposable
    {
        /// <summary>
        /// Calls of an HTTP client made here end after this time unless the caller asks for none.
        /// </summary>
        private static readonly TimeSpan HttpCallTimeout = TimeSpan.FromSeconds(100);

        /// <summary>
        /// Decides on the certificates the system does not trust.
        /// </summary>
        private RenriVel.UI.DesktopCertificatePolicyManager certificatePolicy;

        private CultureInfo currentCulture = CultureInfo.CurrentUICulture;

        public InteractionController()
        {
            NetworkChange.NetworkAvailabilityChanged += NetworkChange_NetworkAvailabilityChanged;
            Microsoft.Win32.SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
        }

        public string ApplicationName => BrandingUtils.BrandName;

        public string ApplicationVersion => Application.ProductVersion;

        public string HwGuid => Licensing.LicensingManager.HwGuid;

        public string ApplicationGUID => Program.Settings.ApplicationGUID;

        /// <summary>
        /// The desktop program keeps its accounts in step by itself.
        /// </summary>
        public bool AutoSynchronize => true;

        public event EventHandler<CultureChangedEventArgs> CultureChanged;

        public CultureInfo CurrentCulture => this.currentCulture;

        /// <summary>
        /// Tells the accounts that the user chose another language.
        /// </summary>
        public void OnCultureChanged(CultureInfo culture)
        {
            this.currentCulture = culture;
            CultureChanged?.Invoke(this, new CultureChangedEventArgs(culture));
        }

        public bool DoNotPersistMailBodies => false;

        public event EventHandler ConversationsEnabledChanged;

        public bool ConversationsEnabled => Program.Settings.UseConversations;

        public void OnConversationsEnabledChanged()
        {
            ConversationsEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        public bool MarkMessagesRecent => Program.Settings.MarkMessagesRecent;

        public bool ReadInPlaintext => Program.Settings.ReadInPlaintext;

        public bool InBackground => false;

        public event EventHandler ProcessResumed;

        public event EventHandler InBackgroundChanged;

        public bool IsNetworkAvailable => NetworkInterface.GetIsNetworkAvailable();

        public event EventHandler<OnlineStatusEventArgs> NetworkAvailabilityChanged;

        public event EventHandler<IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs> LimitedSyncMinNumberOfMessagesToKeepInFolderRequested;

        public IMailClassifier MailClassifier => Program.MailClassifier;

        public string AutoAcceptIncomingFilesPath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Downloads");

        public List<string> AdvancedParameters => Integration.AdvancedParameters;

        public bool GetZaltaVexLicenseKey => Program.LicensingManager?.Source is Licensing.ZaltavexLicenseSource;

        public IInteractionController GetController(IAccountConfiguration configuration) => this;

        public IChatInteractionService ChatInteractionService { get; } = new ChatInteractionService();

        /// <summary>
        /// The desktop program keeps no log of its own for EmSync, as the other controllers of the program.
        /// </summary>
        public Microsoft.Extensions.Logging.ILogger EmSyncLogger => Microsoft.Extensions.Logging.Abstractions.NullLogger.Instance;

        public System.Net.Http.Headers.ProductInfoHeaderValue UserAgentHeader => new(ApplicationName.Replace(" ", ""), ApplicationVersion);

        /// <summary>
        /// Classification is offered for mail folders while the program's classification feature is on.
        /// </summary>
        public bool IsMailClassificationEnabled(Storage.Application.Folder folder)
        {
            return Program.MailClassificationFeature?.Enabled == true && folder.Type.HasFlag(Storage.Application.FolderType.Mail);
        }

        /// <summary>
        /// Asks the handlers of <see cref="LimitedSyncMinNumberOfMessagesToKeepInFolderRequested"/> and waits for the tasks they
        /// added; null when nobody added one.
        /// </summary>
        public async Task<(int Count, Storage.Query.QueryCondition Condition)[]> GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(Storage.Application.Folder folder, CancellationToken cancellationToken)
        {
            var args = new IInteractionController.LimitedSyncMinNumberOfMessagesToKeepInFolderEventArgs(folder, cancellationToken);
            LimitedSyncMinNumberOfMessagesToKeepInFolderRequested?.Invoke(this, args);
            if (args.Tasks.Count == 0)
            {
                return null;
            }

            return await Task.WhenAll(args.Tasks).ConfigureAwait(false);
        }

        public (int width, int height) GetImageSize(Stream stream)
        {
            using var image = System.Drawing.Image.FromStream(stream, false, false);
            return (image.Width, image.Height);
        }

        /// <summary>
        /// Shows the notice in the main window through the program's in-app notifier. A notice with no text of its own
        /// is not shown, and the account hears at once that it is gone.
        /// </summary>
        public void ShowInAppNotification(IAccount account, UI.InAppNotifications.IAccountInAppNotification notification)
        {
            UI.InAppNotifications.InAppNotificationRequest request = notification switch
            {
                Imap.InAppNotifications.GmailThrottledInAppNotification => new UI.InAppNotifications.InAppNotificationRequest
                {
                    Title = global::RenriVel.Resources.UI.Notifications.GmailThrottledInAppNotificationCaption,
                    Message = global::RenriVel.Resources.UI.Notifications.GmailThrottledInAppNotificationMessage,
                    CancellationToken = notification.CancellationToken
                },
                _ => null
            };

            if (request == null || Program.InAppNotifier == null)
            {
                (account as UI.InAppNotifications.IAccountWithInAppNotificationHandler)?.InAppNotificationDismissed(notification);
                return;
            }

            Marshalling.SafeBeginInvoke(InvokeControl, () =>
                UI.InAppNotifications.InAppNotificationExtensions.ShowAccountNotification(notification, request, Program.AccountManager, Program.InAppNotifier));
        }

        private void NetworkChange_NetworkAvailabilityChanged(object sender, NetworkAvailabilityEventArgs e)
        {
            NetworkAvailabilityChanged?.Invoke(this, e.IsAvailable ? new OnlineStatusEventArgs() : new OnlineStatusEventArgs(OfflineReason.NetworkAvailability));
        }

        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            if (e.Mode == Microsoft.Win32.PowerModes.Resume)
            {
                ProcessResumed?.Invoke(this, EventArgs.Empty);
            }
        }

        private static Control InvokeControl => Marshalling.InvokeForm;

        private static IWin32Window Owner => UIUtils.FindTopLevelForm();

        /// <summary>
        /// Asks the user to pick one of the choices; null when the dialog was cancelled.
        /// </summary>
        public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail,
            IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice, CancellationToken cancellationToken)
        {
            return Prompt(promptTitle, promptDescription, promptDetail, null, choices, defaultChoice, cancellationToken, out _);
        }

        public PromptResult<TValue> Prompt<TValue>(string promptTitle, string promptDescription, string promptDetail,
            string auxiliaryConfirmation, IEnumerable<PromptChoice<TValue>> choices, PromptChoice<TValue> defaultChoice,
            CancellationToken cancellationToken, out bool auxiliaryResult)
        {
            var choiceList = choices.ToList();
            bool verification = false;
            var result = Marshalling.SafeInvoke(InvokeControl, () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                var dialog = new TaskDialog
                {
                    WindowTitle = promptTitle ?? BrandingUtils.BrandName,
                    MainInstruction = promptDescription,
                    Content = promptDetail,
                    MainIcon = MessageBoxIcon.Question,
                    Buttons = choiceList.Select((choice, index) => new TaskDialogButton(100 + index, choice.Name)).ToArray(),
                    DefaultButton = 100 + Math.Max(0, choiceList.IndexOf(defaultChoice)),
                };
                if (auxiliaryConfirmation != null)
                {
                    dialog.VerificationText = auxiliaryConfirmation;
                }

                int button = dialog.Show(Owner) - 100;
                verification = dialog.VerificationFlagChecked;
                return button >= 0 && button < choiceList.Count ? choiceList[button].Result : null;
            });
            auxiliaryResult = verification;
            return result;
        }

        public void DisplayWarning(string warningTitle, string warningDescription)
        {
            Marshalling.SafeBeginInvoke(InvokeControl, () =>
                MessageBox.Show(Owner, warningDescription, warningTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning));
        }

        public void ShowErrorMessage(string message)
        {
            Marshalling.SafeBeginInvoke(InvokeControl, () =>
                MessageBox.Show(Owner, message, BrandingUtils.BrandName, MessageBoxButtons.OK, MessageBoxIcon.Error));
        }

        /// <summary>
        /// The server refused the password or the sign-in ran out (also when forced): the
        /// credentials ask again, the password through <see cref="RequestLogin"/> or the provider's
        /// sign-in through <see cref="GetOAuthResponse"/>, in their login queue on a pool thread;
        /// false when the user cancelled.
        /// </summary>
        public bool ReacquireCredentials(Credentials credentials, string serverMessage, CancellationToken cancellationToken, bool forceLogin = false)
        {
            return credentials.ReacquireCredentials(drain => ThreadPool.QueueUserWorkItem(_ => drain()), cancellationToken, serverMessage, forceLogin);
        }

        public Task<(UIResult, string, string, bool, AccountManager)> RequestLogin(string accountName, string username, string password,
            bool savePassword, string serverMessage, bool hasParentAccount, CancellationToken cancellationToken)
        {
            var answer = Marshalling.SafeInvoke(InvokeControl, () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return ((UIResult, string, string, bool, AccountManager)?)null;
                }

                using var form = new LoginForm(accountName, username, password, savePassword, serverMessage);
                return form.ShowDialog(Owner) == DialogResult.OK
                    ? (UIResult.OK, form.UserName, form.Password, form.SavePassword, (AccountManager)Program.AccountManager)
                    : null;
            });
            return Task.FromResult(answer ?? (UIResult.Cancel, username, password, savePassword, (AccountManager)Program.AccountManager));
        }

        /// <summary>
        /// The sign-in form waiting for the provider's answer, and the answer handed in from outside
        /// (<see cref="ProcessOAuthUri"/>) while it waits.
        /// </summary>
        private static FormOAuthAuthentication pendingOAuthForm;
        private static Uri externalOAuthResultUri;

        public bool TryCreateOAuthHelper(string providerName, [NotNullWhen(true)] out OAuthHelperBase oauthHelper)
        {
            bool created = OAuthHelper.TryCreate(providerName, out var helper);
            oauthHelper = helper;
            return created;
        }

        /// <summary>
        /// Opens the provider's sign-in page in the sign-in form, which ends when the page goes to
        /// the redirect address; that address's parameters are the answer.
        /// </summary>
        public Task<(UIResult, OAuthResult)> GetOAuthResponse(IAccountConfiguration accountConfiguration, Uri loginUri, Uri redirectUri, CancellationToken cancellationToken)
        {
            Uri resultUri = Marshalling.SafeInvoke(InvokeControl, () =>
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    return null;
                }

                using var form = new FormOAuthAuthentication(loginUri, redirectUri);
                externalOAuthResultUri = null;
                pendingOAuthForm = form;
                try
                {
                    return form.ShowDialog(Owner) == DialogResult.OK ? form.OAuthResultUri ?? externalOAuthResultUri : null;
                }
                finally
                {
                    pendingOAuthForm = null;
                }
            });
            return Task.FromResult(resultUri == null ? (UIResult.Cancel, (OAuthResult)null) : (UIResult.OK, ReadOAuthResult(resultUri)));
        }

        /// <summary>
        /// The answer in the redirect address: an authorization code, or the token itself, in its
        /// query or fragment; an error parameter or neither of the two is a failed sign-in.
        /// </summary>
        internal static OAuthResult ReadOAuthResult(Uri uri)
        {
            var parameters = System.Web.HttpUtility.ParseQueryString(uri.Query);
            if (uri.Fragment.Length > 1)
            {
                parameters.Add(System.Web.HttpUtility.ParseQueryString(uri.Fragment.Substring(1)));
            }

            string code = parameters["code"], accessToken = parameters["access_token"];
            return new OAuthResult
            {
                OriginalUri = uri,
                IsSuccess = parameters["error"] == null && (!string.IsNullOrEmpty(code) || !string.IsNullOrEmpty(accessToken)),
                Code = code,
                AccessToken = accessToken,
                RefreshToken = parameters["refresh_token"],
                Expires = int.TryParse(parameters["expires_in"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int seconds) ? DateTime.UtcNow.AddSeconds(seconds) : DateTime.MinValue,
                Email = parameters["email"],
            };
        }

        /// <summary>
        /// The sign-in callback address opened from outside (the provider's page sent the browser to
        /// the program's own address): it is the answer of the sign-in form that waits, if any.
        /// </summary>
        public static void ProcessOAuthUri(Uri uri)
        {
            var form = pendingOAuthForm;
            if (form == null)
            {
                return;
            }

            Marshalling.SafeBeginInvoke(form, () =>
            {
                externalOAuthResultUri = uri;
                form.DialogResult = DialogResult.OK;
            });
        }

        /// <summary>
        /// The protocol log of the account, when its logging is on; null otherwise.
        /// </summary>
        public TextWriter GetProtocolLog(IAccountConfiguration configuration)
        {
            if (!configuration.EnableLog)
            {
                return null;
            }

            string fileName = DesktopTracing.GetProtocolFilename(configuration.AccountName, configuration.ProtocolName);
            if (fileName == null)
            {
                return null;
            }

            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            return TextWriter.Synchronized(new StreamWriter(fileName, true) { AutoFlush = true });
        }

        public WorkerStatus CreateWorkerStatus(IAccount account) => new GuiWorkerStatus(account);

        public void ReportSilentError(Exception e)
        {
            Program.ErrorReporterFactory.Create().ReportException(e, ErrorReporter.ReporterMode.Silent);
        }

        public string ComposeAlias(ContactName name, string companyName) => UI.Contacts.CommonOperations.ComposeAlias(name, companyName);

        /// <summary>
        /// Asks whether to answer the organizer of the invitation; the answer may carry a comment.
        /// </summary>
        public Task<(bool, string)> ShowImipActionChoiceDialog(IScheduleObject scheduleObject, ItipAction action)
        {
            var answer = Marshalling.SafeInvoke(InvokeControl, () =>
            {
                var dialog = new TaskDialog
                {
                    WindowTitle = BrandingUtils.BrandName,
                    MainInstruction = scheduleObject.Summary,
                    Content = action.ToString(),
                    MainIcon = MessageBoxIcon.Question,
                    CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
                    DefaultButton = (int)DialogResult.Yes,
                };
                return (DialogResult)dialog.Show(Owner) == DialogResult.Yes;
            });
            return Task.FromResult((answer, string.Empty));
        }

        /// <summary>
        /// A certificate the system trusts is accepted; any other as the certificate policy decides (a choice the user
        /// asked to keep is in the settings, else the user is asked once per session for the host and certificate).
        /// </summary>
        public bool ValidateCertificate(string host, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors,
            CancellationToken cancellationToken, IReadOnlyList<X509Certificate> trustedRoots = null)
        {
            this.certificatePolicy ??= new RenriVel.UI.DesktopCertificatePolicyManager(Program.Settings, RenriVel.Security.ValidationChain.IgnoreUnknownRevocationStatus);
            return this.certificatePolicy.ValidateServerCertificate(host, certificate, chain, sslPolicyErrors, trustedRoots, cancellationToken);
        }

        public void DisposeOnMainThread(Action action)
        {
            if (InvokeControl != null && InvokeControl.InvokeRequired)
            {
                Marshalling.SafeBeginInvoke(InvokeControl, action);
            }
            else
            {
                action();
            }
        }

        public void RefreshTags()
        {
            Marshalling.SafeBeginInvoke(InvokeControl, () =>
            {
                foreach (var form in UIUtils.FindMainForms())
                {
                    form.Refresh();
                }
            });
        }

        public void DisableServerSearch()
        {
        }

        /// <summary>
        /// An HTTP client with the program's user agent and proxy, checking certificates through
        /// <see cref="ValidateCertificate"/>.
        /// </summary>
        public HttpClient CreateHttpClient(System.Net.ICredentials credentials, TextWriter loggingWriter, bool authLog = false, bool allowAutoRedirect = true,
            bool preferSystemHandler = false, WebProxy proxy = null, bool automaticBackoff = true)
        {
            return CreateHttpClient(credentials, loggingWriter, authLog, allowAutoRedirect, preferSystemHandler, proxy, automaticBackoff, true, false);
        }

        public HttpClient CreateHttpClient(System.Net.ICredentials credentials = null, TextWriter loggingWriter = null, bool authLog = false, bool allowAutoRedirect = true,
            bool preferSystemHandler = false, WebProxy proxy = null, bool automaticBackoff = true, bool hasCallTimeout = true, bool disableCertificateCheck = false)
        {
            var handler = new HttpClientHandler
            {
                Credentials = credentials,
                AllowAutoRedirect = allowAutoRedirect,
                AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
            };
            if (proxy != null)
            {
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }

            handler.ServerCertificateCustomValidationCallback = (request, certificate, chain, errors) =>
                disableCertificateCheck || ValidateCertificate(request.RequestUri.Host, certificate, chain, errors, CancellationToken.None);

            var client = new HttpClient(handler, true);
            client.Timeout = hasCallTimeout ? HttpCallTimeout : Timeout.InfiniteTimeSpan;
            client.DefaultRequestHeaders.UserAgent.Add(new System.Net.Http.Headers.ProductInfoHeaderValue(ApplicationName.Replace(" ", ""), ApplicationVersion));
            return client;
        }

        public IOnlineMeetingProvider GetOnlineMeetingProviderForConfigurationUid(string configurationUid)
        {
            return Program.OnlineMeetingManager?.GetOnlineMeetingProviderForConfigurationUid(configurationUid);
        }

        /// <summary>
        /// Lists the contact's request to see the user's presence in the authorization requests window,
        /// where the user grants or denies it.
        /// </summary>
        public void ShowIMContactAuthorization(IAccount account, ContactIM contactIM)
        {
            Marshalling.SafeBeginInvoke(InvokeControl, () =>
            {
                if (account is not IIMAccount imAccount)
                {
                    return;
                }

                global::RenriVel.UI.Forms.FormIMContactSubscription.Instance.AddContactAndShow(contactIM, imAccount);
            });
        }

        public void AuthorizeChatAccount(IIMAccount account)
        {
            Marshalling.SafeBeginInvoke(InvokeControl, () => account.GoOnline());
        }

        public string GetDefaultIMStatusText(IIMAccount account) => string.Empty;

        public void OnIncomingTransferRequested(FileTransferRequestEventArgs e)
        {
            Marshalling.SafeBeginInvoke(InvokeControl, () => new FormIMIncomingFileTransfer(e.Info).Show(Owner));
        }

        public IMFileTransfer AddIMFileTransfer(IIMAccount account, string name, string fileName, long size, global::RenriVel.Accounts.IM.FileTransferDirection direction,
            string transferId, string description, string to, string thread)
        {
            // The manager lists the transfer (the transfers window and the chat show it) and opens
            // the chat with the contact, or the transfers window.
            return global::RenriVel.IM.IMManager.Instance.FileTransferManager.AddTransfer(account, name, fileName, size, direction, transferId, description, to, thread);
        }

        public void PlaySoundFile(string soundFile)
        {
            if (string.IsNullOrEmpty(soundFile) || !File.Exists(soundFile))
            {
                return;
            }

            try
            {
                using var player = new System.Media.SoundPlayer(soundFile);
                player.Play();
            }
            catch (Exception e) when (e is InvalidOperationException || e is FileNotFoundException)
            {
            }
        }

        public T GetExternalSettingValue<T>(string valueName, T defaultValue, string subKey = null)
        {
            return RegistrySettings.GetValue(valueName, defaultValue, subKey);
        }

        public void Dispose()
        {
            NetworkChange.NetworkAvailabilityChanged -= NetworkChange_NetworkAvailabilityChanged;
            Microsoft.Win32.SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
        }

        /// <summary>
        /// Asks for the user name and password of an account.
        /// </summary>
        private sealed class LoginForm : Form
        {
            private readonly TextBox userNameBox = new TextBox { Dock = DockStyle.Top };
            private readonly TextBox passwordBox = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
            private readonly CheckBox saveBox = new CheckBox { Dock = DockStyle.Top, Text = "Save password" };

            public LoginForm(string accountName, string userName, string password, bool savePassword, string serverMessage)
            {
                Text = accountName;
                FormBorderStyle = FormBorderStyle.FixedDialog;
                StartPosition = FormStartPosition.CenterParent;
                MinimizeBox = false;
                MaximizeBox = false;
                ClientSize = new System.Drawing.Size(360, 170);
                this.userNameBox.Text = userName;
                this.passwordBox.Text = password;
                this.saveBox.Checked = savePassword;

                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
                Controls.Add(this.saveBox);
                Controls.Add(this.passwordBox);
                Controls.Add(this.userNameBox);
                Controls.Add(new Label { Text = serverMessage ?? accountName, Dock = DockStyle.Top, AutoSize = false, Height = 40 });
                Controls.Add(cancel);
                Controls.Add(ok);
                AcceptButton = ok;
                CancelButton = cancel;
            }

            public string UserName => this.userNameBox.Text;

            public string Password => this.passwordBox.Text;

            public bool SavePassword => this.saveBox.Checked;
        }
    }

    /// <summary>
    /// The calls of the program's HTTP clients that name the timeout or the certificate check
    /// through the account interface.
    /// </summary>
    public static class InteractionControllerExtensions
    {
        public static HttpClient CreateHttpClient(this IInteractionController controller, bool hasCallTimeout = true, bool disableCertificateCheck = false)
        {
            return controller is InteractionController desktop
                ? desktop.CreateHttpClient(null, null, hasCallTimeout: hasCallTimeout, disableCertificateCheck: disableCertificateCheck)
                : controller.CreateHttpClient(null, null);
        }
    }
}
