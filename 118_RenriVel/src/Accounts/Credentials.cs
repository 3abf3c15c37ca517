/*
 * Holds the user name, password or OAuth access token for one account configuration, and obtains
 * new ones when a caller needs them. Instances built for the same configuration UID share one
 * static per-configuration record. Each instance compares that record's update stamp with the one
 * it last saw, so it notices changes made through another instance and reloads.
 * ReacquireCredentials puts interactive login requests and token-refresh requests into two static
 * queues. The caller that raises a queue's pending counter to one starts draining it, and every
 * caller blocks on its own request's wait handle or on its cancellation token. Token exchange and
 * refresh post form data to the helper's token endpoint, store the returned token and expiry, and
 * clear them on 4xx answers; GetCredentials and GetClientCredential turn the current values into
 * network credentials.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection.Metadata;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts.Mail;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.HtmlOperations;
using RenriVel.Push.Api.Contracts;
using RenriVel.Storage.Data;

namespace RenriVel.Accounts
{
    /// <summary>
    /// One instance per account object. All secrets live in the shared VolatileAccountData record,
    /// and the fields here hold local copies plus the stamp used to detect foreign updates.
    /// </summary>
    public class Credentials : ICredentials
    {
        /// <summary>
        /// Record shared with every other instance built for the same ConfigurationUID. Its
        /// LastUpdate, compared with lastCredentialUpdate, tells whether another instance or a
        /// drain has changed it since this instance last looked.
        /// </summary>
        private readonly VolatileAccountData volatileData;
        /// <summary>
        /// Local copies refreshed by ReloadFromAccount; passwordIsSet mirrors the configuration's
        /// SaveSecret flag.
        /// </summary>
        private string username;
        private string password;
        private bool passwordIsSet;
        /// <summary>
        /// lastCredentialUpdate is the shared record's LastUpdate as last seen here.
        /// lastAccessTokenRefresh is when this instance last obtained a token; DateTime.MinValue
        /// means none and disables the one-minute throttle in ProcessAccessTokenRequests.
        /// </summary>
        private DateTime lastCredentialUpdate, lastAccessTokenRefresh;
        /// <summary>
        /// Null when the configuration is not OAuth-capable or no helper could be created; IsOAuth
        /// is derived from it.
        /// </summary>
        private readonly OAuthHelperBase oauthHelper;
        /// <summary>
        /// Static counts, across all instances, of queued login and token requests. A caller whose
        /// increment yields 1 starts the drain, and the drain decrements once for each request it
        /// handles.
        /// </summary>
        private static int pendingRequests, pendingTokenRequests;

        private readonly IInteractionController interactionController;
        /// <summary>
        /// Created lazily by GetAccessTokenRefreshResponse and reused for every later token request
        /// of this instance.
        /// </summary>
        private HttpClient httpClient;

        public IAccountConfiguration AccountConfiguration { get; private set; }
        public string OAuthName { get; protected set; }
        public string OAuthEmailAddress { get; protected set; }

        public Credentials(IAccountConfiguration accountConfiguration, IInteractionController interactionController)
        {
            // authLog is static, so the type lock lets only one constructor replace the null
            // writer. A dummy configuration is passed so the log obtained belongs to
            // authentication rather than to this account.
            lock (typeof(Credentials))
            {
                if (authLog == StreamWriter.Null)
                    authLog = interactionController.GetProtocolLog(new DummyAccountConfiguration()) ?? StreamWriter.Null;
            }

            AccountConfiguration = accountConfiguration ?? throw new ArgumentNullException("accountConfiguration");
            username = accountConfiguration.Credentials.Username;
            passwordIsSet = accountConfiguration.Credentials.SaveSecret;

            this.interactionController = interactionController;

            // oauthHelper stays null when the configuration lacks OAuth support or the controller
            // cannot create a helper for the provider name.
            var withOAuth = accountConfiguration as IAccountConfigurationWithOAuth;
            if (withOAuth != null)
                interactionController.TryCreateOAuthHelper(withOAuth.ProviderName, out oauthHelper);

            // Locking the dictionary keeps two constructors for the same UID from both creating a
            // record; the second one finds and shares the first.
            lock (volatileAccountData)
            {
                if (!volatileAccountData.TryGetValue(accountConfiguration.ConfigurationUID, out volatileData))
                {
                    volatileData = new VolatileAccountData();

                    // The stored secret seeds a new record only for password accounts or for OAuth
                    // tokens that never expire. Otherwise the record starts empty and the token
                    // comes from login or refresh.
                    if (!IsOAuth || (withOAuth != null && withOAuth.OAuthAccessTokenDoesNotExpire))
                        volatileData.Password = accountConfiguration.Credentials.Secret;

                    volatileAccountData.Add(accountConfiguration.ConfigurationUID, volatileData);
                }
            }

            // Taking the current stamp means ReloadFromAccount does nothing until someone else
            // writes to the shared record.
            lastCredentialUpdate = volatileData.LastUpdate;
            password = Sensitive.Reveal(volatileData.Password);
        }

        /// <summary>
        /// Re-reads the user name and SaveSecret from the configuration and the password from the
        /// shared record, but only when the record's stamp differs from the one this instance last
        /// saw. Values assigned through the UserName or Password setters therefore survive until
        /// the next foreign update.
        /// </summary>
        private void ReloadFromAccount()
        {
            if (volatileData.LastUpdate != lastCredentialUpdate)
            {
                lastCredentialUpdate = volatileData.LastUpdate;
                username = AccountConfiguration.Credentials.Username;
                password = Sensitive.Reveal(volatileData.Password);
                passwordIsSet = AccountConfiguration.Credentials.SaveSecret;
            }
        }

        /// <summary>
        /// The setter changes only the local copy; the configuration and the shared record are
        /// untouched, so a reload after a foreign update overwrites it.
        /// </summary>
        public string UserName
        {
            get
            {
                ReloadFromAccount();
                return username;
            }
            set
            {
                username = value;
            }
        }

        /// <summary>
        /// For OAuth accounts the getter returns the current access token from the shared record,
        /// ignoring the local password.
        /// </summary>
        public string Password
        {
            get
            {
                ReloadFromAccount();
                if (IsOAuth)
                    return Sensitive.Reveal(volatileData.OAuthAccessToken);
                else
                    return password;
            }
            set
            {
                password = value;
            }
        }

        /// <summary>
        /// For OAuth the token counts as set only while it is non-empty and expires more than 30
        /// seconds from now. For example, an expiry 20 seconds ahead yields false, so callers
        /// reacquire before the token lapses. SSO always counts as set.
        /// </summary>
        public bool PasswordIsSet
        {
            get
            {
                if (IsOAuth)
                    return volatileData.OAuthExpiration > DateTime.UtcNow.AddSeconds(30) && !string.IsNullOrEmpty(Password);

                if (IsSso)
                    return true;

                ReloadFromAccount();
                return passwordIsSet;
            }
        }

        /// <summary>
        /// Writes the new password to the local fields, to the configuration (the secret is kept
        /// there only if savePassword) and to the shared record. It then adopts the record's fresh
        /// stamp, so this instance does not treat its own write as a foreign change.
        /// </summary>
        public void UpdateStoredPassword(Secret<char> updatedPassword, bool savePassword)
        {
            username = AccountConfiguration.Credentials.Username;
            password = Sensitive.Reveal(updatedPassword);
            passwordIsSet = savePassword;
            AccountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password, username, savePassword ? updatedPassword : Sensitive.None, savePassword);
            volatileData.Password = updatedPassword;
            lastCredentialUpdate = volatileData.LastUpdate;
        }

        public OAuthHelperBase OAuthHelper { get { return oauthHelper; } }
        public bool IsOAuth { get { return oauthHelper != null; } }
        /// <summary>
        /// True only for mail configurations set to SSO that have no OAuth helper; OAuth takes
        /// precedence.
        /// </summary>
        protected bool IsSso { get { return !IsOAuth && AccountConfiguration is MailAccountConfiguration mail && mail.Authentication == AuthenticationSource.SSO; } }

        #region OAuth

        /// <summary>
        /// Static FIFO queues shared by all accounts. The counter scheme lets one drain per queue
        /// run at a time, so prompts and token requests are handled one after another.
        /// </summary>
        private readonly static ConcurrentQueue<LoginRequest> loginRequests = new ConcurrentQueue<LoginRequest>();
        private readonly static ConcurrentQueue<LoginRequest> accessTokenRequests = new ConcurrentQueue<LoginRequest>();
        /// <summary>
        /// Protocol log shared by all instances; every write happens under a lock on the writer
        /// itself.
        /// </summary>
        protected static TextWriter authLog = StreamWriter.Null;

        /// <summary>
        /// One waiting caller's request. Result starts as Cancel, and assigning it sets the
        /// auto-reset event the caller waits on. Every drain path must therefore assign Result, or
        /// the caller waits until its token is cancelled.
        /// </summary>
        private class LoginRequest
        {
            private readonly Credentials credentials;
            private readonly string serverMessage;
            private UIResult result;
            private readonly AutoResetEvent waitHandle;
            private readonly CancellationToken cancellationToken;

            public LoginRequest(Credentials credentials, string serverMessage, CancellationToken cancellationToken)
            {
                result = UIResult.Cancel;
                this.credentials = credentials;
                this.serverMessage = serverMessage;
                this.cancellationToken = cancellationToken;
                waitHandle = new AutoResetEvent(false);
            }

            public Credentials Credentials { get { return credentials; } }
            public string ServerMessage { get { return serverMessage; } }
            public UIResult Result
            {
                get { return result; }
                set
                {
                    result = value;
                    waitHandle.Set();
                }
            }
            public CancellationToken CancellationToken { get { return cancellationToken; } }
            public WaitHandle WaitHandle { get { return waitHandle; } }
        }

        /// <summary>
        /// Every setter stamps LastUpdate with the current UTC time, which is the signal instances
        /// compare. OAuthAccessToken and Password read and write the same field, so one record
        /// holds a single secret that serves as either.
        /// </summary>
        private class VolatileAccountData
        {
            public DateTime LastUpdate { get; private set; }
            private Secret<char> password = Sensitive.None;
            private DateTime expiration;

            public Secret<char> OAuthAccessToken
            {
                get { return password; }
                set
                {
                    password = value;
                    LastUpdate = DateTime.UtcNow;
                }
            }

            public DateTime OAuthExpiration
            {
                get { return expiration; }
                set
                {
                    expiration = value;
                    LastUpdate = DateTime.UtcNow;
                }
            }

            public Secret<char> Password
            {
                get { return password; }
                set
                {
                    password = value;
                    LastUpdate = DateTime.UtcNow;
                }
            }
        }

        /// <summary>
        /// Configuration passed only to GetProtocolLog. Its "Auth" protocol name and enabled log
        /// select the shared authentication log, and members not needed for that throw
        /// NotSupportedException.
        /// </summary>
        private class DummyAccountConfiguration : IAccountConfiguration
        {
            bool global::RenriVel.Accounts.IAccountConfiguration.ContactProviderEnabled { get => false; set { } }

            public string AccountName { get; set; } = "";
            public string ConfigurationUID { get; set; } = "";

            public CredentialsConfiguration Credentials
            {
                get => throw new NotSupportedException();
                set => throw new NotSupportedException();
            }

            public bool Enabled { get; set; }
            public bool DisabledByRestriction { get; set; }
            public int Priority { get; set; }
            public bool EnableLog { get; set; } = true;
            public AccountType AccountType => AccountType.Mail;

            public string ProtocolName => "Auth";
            public DateTime CreationTime { get; set; }
            public Dictionary<string, object> TransientData => throw new NotSupportedException();
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

            public void BeginPriorityUpdate()
            {
                throw new NotSupportedException();
            }

            public IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
            {
                throw new NotSupportedException();
            }

            public void EndPriorityUpdate()
            {
                throw new NotSupportedException();
            }

            public string? AccountGroup { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public long SyncServerVersion { get; set; }
            public int? EmSyncPayloadFormatVersion { get; set; }
            public bool IsModifiedOnClient { get; set; }
            public string SyncServerId { get; }
        }

        /// <summary>
        /// Produces a PKCE S256 pair. The verifier is 64 URL-safe characters from 48 random bytes.
        /// The challenge is the unpadded base64url form of the SHA-256 digest of the verifier's
        /// bytes.
        /// </summary>
        protected void GenerateOAuthCodeChallenge(out string codeVerifier, out string codeChallenge)
        {
            Span<byte> bytes = stackalloc byte[48];
            RandomNumberGenerator.Fill(bytes);

            Span<byte> utf8bytes = stackalloc byte[64];
            // 48 is divisible by 3, so the encoding fills all 64 bytes exactly and no '=' padding
            // appears.
            Base64.EncodeToUtf8(bytes, utf8bytes, out _, out _, true);
            for (int index = utf8bytes.Length - 1; index >= 0; index--)
            {
                ref var c = ref utf8bytes[index];
                if (c == '+') c = (byte)'-';
                else if (c == '/') c = (byte)'_';
            }

            // don't use Convert.ToBase64String
            // it replaces - with + and _ with /
            codeVerifier = Encoding.UTF8.GetString(utf8bytes);
            using var sha256 = SHA256.Create();
            // Reuses the first 32 bytes of the random buffer to hold the 32-byte digest. The
            // random bytes are no longer needed once the verifier string has been built.
            var hashBytes = bytes[..32];

            // The hash is taken over the verifier's bytes before the next encoding overwrites the
            // front of utf8bytes.
            sha256.ComputeHash(utf8bytes.ToArray()).AsSpan().CopyTo(hashBytes);
            // A 32-byte digest encodes to 44 characters, the last of which is '=' padding.
            Base64.EncodeToUtf8(hashBytes, utf8bytes, out _, out _, true);
            // The challenge keeps only the characters before the padding; for the 44-character
            // encoding of the digest that is 43.
            var length = utf8bytes[42] == '=' ? 42 : 43;
            for (int index = length - 1; index >= 0; index--)
            {
                ref var c = ref utf8bytes[index];
                if (c == '+') c = (byte)'-';
                else if (c == '/') c = (byte)'_';
            }
            codeChallenge = Encoding.UTF8.GetString(utf8bytes[..length]);
        }

        /// <summary>
        /// Runs the browser authorization step through the interaction controller. If the redirect
        /// outcome carries a token, it stores the token, expiry, refresh token and e-mail directly.
        /// Otherwise it exchanges the returned code, with the verifier, at the token endpoint.
        /// lastCredentialUpdate is not adopted here, so the following token step sees a changed
        /// record and reuses the new token.
        /// </summary>
        protected async Task<UIResult> ProcessOAuthLogin(CancellationToken cancellationToken)
        {
            GenerateOAuthCodeChallenge(out string codeVerifier, out string codeChallenge);

            Uri redirectURI = OAuthHelper.GetSuccessUri();

            Uri loginUri = BuildLoginUri(codeChallenge, redirectURI).Uri;
            // Only the path of the outcome's URI is logged, dropping the query and fragment.
            var (result, outcome) = await interactionController.GetOAuthResponse(AccountConfiguration, loginUri, redirectURI, cancellationToken);
            lock (authLog)
                authLog.WriteLine("ProcessOAuthLogin[{0}] - Login Uri result {1}", AccountConfiguration.AccountName, outcome?.OriginalUri?.GetLeftPart(UriPartial.Path));

            if (result == UIResult.OK)
            {
                if (outcome?.IsSuccess == true)
                {
                    if (!string.IsNullOrEmpty(outcome.AccessToken))
                    {
                        volatileData.OAuthAccessToken = Sensitive.From(outcome.AccessToken);
                        lastAccessTokenRefresh = DateTime.UtcNow;

                        // DateTime.MinValue means no expiry was reported, so the previous
                        // expiration is kept.
                        if (outcome.Expires != DateTime.MinValue)
                            volatileData.OAuthExpiration = outcome.Expires;

                        if (!String.IsNullOrWhiteSpace(outcome.RefreshToken))
                            AccountConfiguration.Credentials = AccountConfiguration.Credentials.SetOAuthRefreshToken(outcome.RefreshToken);

                        if (!String.IsNullOrWhiteSpace(outcome.Email))
                            AccountConfiguration.Credentials = AccountConfiguration.Credentials with { Username = outcome.Email };
                    }
                    else
                    {
                        var parameters = BuildRefreshTokenParameters(outcome.Code, redirectURI.OriginalString, codeVerifier);
                        // This blocks inside an async method until the token request finishes. A
                        // successful exchange returns UIResult.Retry, which the login drain counts as OK.
                        result = RefreshAccessToken(parameters, cancellationToken);
                    }
                }
                else
                {
                    // An OK dialog result without a successful outcome is reported as Cancel.
                    result = UIResult.Cancel;
                }
            }

            return result;
        }

        /// <summary>
        /// Prefers a login URI set on the configuration over the helper's default, then appends the
        /// authorization-code query parameters.
        /// </summary>
        protected UriBuilder BuildLoginUri(string codeChallenge, Uri redirectURI)
        {
            Uri loginUri;

            if (AccountConfiguration is IAccountConfigurationWithOAuth configuration && configuration.LoginUri != null)
                loginUri = configuration.LoginUri;
            else
                loginUri = oauthHelper.LoginUri;

            UriBuilder result = new UriBuilder(loginUri);

            // A separator is added only when the base URI already has a query.
            if (!string.IsNullOrWhiteSpace(result.Query))
                result.Query += "&";

            // required
            result.Query += "response_type=code";
            result.Query += "&client_id=" + Uri.EscapeDataString(oauthHelper.DeveloperKey);
            result.Query += "&redirect_uri=" + Uri.EscapeDataString(redirectURI.OriginalString);

            if (!string.IsNullOrWhiteSpace(UserName))
                result.Query += "&login_hint=" + Uri.EscapeDataString(UserName);

            // Each scope is escaped on its own, and the scopes are joined with '+'.
            result.Query += "&scope=" + string.Join("+", oauthHelper.Scopes(AccountConfiguration.AccountType).Select(s => Uri.EscapeDataString(s)));

            // pre-computed code challenge s256
            result.Query += "&code_challenge=" + codeChallenge + "&code_challenge_method=S256";

            // extra
            result.Query += oauthHelper.AdditionalLoginQueryParameters;

            return result;
        }

        /// <summary>
        /// Parameters for exchanging an authorization code. client_id and client_secret are added
        /// later by AddAuthenticationParameters.
        /// </summary>
        protected Dictionary<string, string> BuildRefreshTokenParameters(string resultCode, string redirectUri, string codeVerifier)
        {
            // see https://learn.microsoft.com/en-us/azure/active-directory/develop/v2-oauth2-auth-code-flow -> Request an access token
            var parameters = new Dictionary<string, string>();
            parameters.Add("code", resultCode);
            parameters.Add("grant_type", "authorization_code");
            parameters.Add("redirect_uri", redirectUri);
            parameters["code_verifier"] = codeVerifier;

            return parameters;
        }

        /// <summary>
        /// Started through the caller's invoker by whichever caller raised pendingRequests to 1. It
        /// keeps dequeuing until the queue is empty, and every request gets a Result so its waiting
        /// caller wakes.
        /// </summary>
        private static async void ProcessLoginRequests()
        {
            // UIDs whose prompt was cancelled during this drain. Later queued requests for the
            // same configuration are cancelled without prompting again.
            var cancelledRequests = new RenriVel.Collections.SortedList<string>();

            while (loginRequests.TryDequeue(out var loginRequest))
            {
                var credentials = loginRequest.Credentials;
                try
                {
                    // Another instance sharing the record has updated it since this one looked, so
                    // the new values are reused without prompting. Resetting
                    // lastAccessTokenRefresh lets the token step run at once.
                    if (credentials.lastCredentialUpdate != credentials.volatileData.LastUpdate)
                    {
                        credentials.ReloadFromAccount();
                        credentials.lastAccessTokenRefresh = DateTime.MinValue;
                        loginRequest.Result = UIResult.OK;
                    }
                    else if (cancelledRequests.Contains(credentials.AccountConfiguration.ConfigurationUID))
                    {
                        loginRequest.Result = UIResult.Cancel;
                    }
                    else if (credentials.IsOAuth)
                    {
                        // Cleared so the token step that follows the login is not throttled.
                        credentials.lastAccessTokenRefresh = DateTime.MinValue;
                        var oauthResult = await credentials.ProcessOAuthLogin(loginRequest.CancellationToken);
                        // Retry, returned after a successful code exchange, counts as success
                        // here.
                        if (oauthResult == UIResult.OK || oauthResult == UIResult.Retry)
                            loginRequest.Result = UIResult.OK;
                        else
                        {
                            cancelledRequests.Add(credentials.AccountConfiguration.ConfigurationUID);
                            loginRequest.Result = oauthResult;
                        }
                    }
                    else
                    {
                        // Captured before the prompt so UpdateAllAccountCredentials can find
                        // accounts that still hold the old password.
                        var existingPassword = loginRequest.Credentials.Password;
                        var (result, username, password, savePassword, accountManager) = await credentials.RequestLogin(loginRequest.ServerMessage, loginRequest.CancellationToken);

                        if (result == UIResult.OK)
                        {
                            var securePassword = Sensitive.From(password);
                            credentials.username = username;
                            credentials.password = password;
                            credentials.passwordIsSet = savePassword;
                            // The configuration keeps the secret only when the user chose to save
                            // it; the shared record always receives it.
                            credentials.AccountConfiguration.Credentials = new CredentialsConfiguration(SecretType.Password, credentials.UserName, credentials.passwordIsSet ? securePassword : Sensitive.None, credentials.passwordIsSet);
                            credentials.volatileData.Password = securePassword;
                            // Adopts the fresh stamp so this instance does not reload its own
                            // write.
                            credentials.lastCredentialUpdate = credentials.volatileData.LastUpdate;

                            if (accountManager != null && savePassword)
                                UpdateAllAccountCredentials(accountManager, existingPassword, credentials.AccountConfiguration);
                        }
                        else
                        {
                            cancelledRequests.Add(credentials.AccountConfiguration.ConfigurationUID);
                        }

                        loginRequest.Result = result;
                    }
                }
                catch (Exception)
                {
                    // Any exception becomes Cancel so the waiting caller is released.
                    loginRequest.Result = UIResult.Cancel;
                }
                finally
                {
                    // Placed in finally so the counter drops for every request, even a failing
                    // one.
                    Interlocked.Decrement(ref pendingRequests);
                }
            }
        }

        /// <summary>
        /// Walks the binding tree breadth-first from the root account to collect every
        /// configuration UID. It then gives the new password to each account whose stored password
        /// equals the previous one, skipping accounts set to use the binding account's credentials.
        /// For example, with old password P and new password R, a sub-account holding P gets R,
        /// while one holding Q is left alone.
        /// </summary>
        private static void UpdateAllAccountCredentials(AccountManager accountManager, string existingPassword, IAccountConfiguration accountConfiguration)
        {
            var allAccounts = new List<string>();
            var accounts = new Queue<IAccount>();

            // Nothing happens when the account is not found.
            if (accountManager.GetAccountById(accountConfiguration.ConfigurationUID) is not IAccount account)
                return;

            accounts.Enqueue(account.GetRootAccount());

            while (accounts.Count > 0)
            {
                var visitedAccount = accounts.Dequeue();
                allAccounts.Add(visitedAccount.Configuration.ConfigurationUID);

                if (visitedAccount is IBindingAccount binding)
                    foreach (var subAccount in binding.Accounts)
                        accounts.Enqueue(subAccount);
            }

            // The new password is read back from the configuration that the caller has just
            // written.
            var securePassword = Sensitive.From(accountConfiguration.Credentials.RevealPassword());
            var savePassword = accountConfiguration.Credentials.SaveSecret;

            foreach (var accountId in allAccounts)
                if (accountManager.GetAccountById(accountId) is IAccount savedAccount
                    && (savedAccount.Configuration as IBindableAccountConfiguration is not IBindableAccountConfiguration bindable
                        || bindable.AccountCredentialsModel != CredentialsModelTypes.UseBindingAccount)
                    && existingPassword == savedAccount.Configuration.Credentials.RevealPassword())
                {
                    savedAccount.Configuration.Credentials = new CredentialsConfiguration(SecretType.Password, savedAccount.Configuration.Credentials.Username, securePassword, savePassword);
                    // Also writes into the shared record so live instances of that account pick up
                    // the password.
                    if (savedAccount.Credentials is Credentials savedCredentials)
                        savedCredentials.volatileData.Password = securePassword;
                }
        }

        protected Task<(UIResult, string, string, bool, AccountManager)> RequestLogin(string serverMessage, CancellationToken cancellationToken)
        {
            // The last flag tells the controller whether this configuration is bound to a binding
            // configuration.
            return interactionController.RequestLogin(AccountConfiguration.AccountName, UserName, Password, PasswordIsSet, serverMessage, AccountConfiguration is IBindableAccountConfiguration bindable && bindable.BindingConfigurationUID != null, cancellationToken);
        }

        /// <summary>
        /// Runs synchronously on the thread of the caller that raised pendingTokenRequests to 1,
        /// handling requests until the queue is empty.
        /// </summary>
        private static void ProcessAccessTokenRequests(OAuthHelperBase oauthHelper)
        {
            while (accessTokenRequests.TryDequeue(out var loginRequest))
            {
                var credentials = loginRequest.Credentials;

                // The shared record was changed elsewhere, for example by a login, so the value is
                // reused. The result is OK only when the token or password is non-empty.
                if (credentials.lastCredentialUpdate != credentials.volatileData.LastUpdate)
                {
                    credentials.ReloadFromAccount();
                    loginRequest.Result = !String.IsNullOrEmpty(credentials.Password) ? UIResult.OK : UIResult.Cancel;
                }
                else if (credentials.lastAccessTokenRefresh != DateTime.MinValue && (DateTime.UtcNow - credentials.lastAccessTokenRefresh).TotalMinutes < 1)
                {
                    loginRequest.Result = UIResult.Abort;
                }
                else
                {
                    loginRequest.Result = credentials.RefreshAccessToken(loginRequest.CancellationToken);
                    // Any result but Abort records the time and adopts the stamp, so the refresh's
                    // own write to the record is not treated as foreign.
                    if (loginRequest.Result != UIResult.Abort)
                    {
                        credentials.lastAccessTokenRefresh = DateTime.UtcNow;
                        credentials.lastCredentialUpdate = credentials.volatileData.LastUpdate;
                    }
                }

                // Decremented only after Result is set, for every request handled.
                Interlocked.Decrement(ref pendingTokenRequests);
            }
        }

        /// <summary>
        /// Returns Cancel without a network call when the configuration has no OAuth support or no
        /// refresh secret; otherwise it sends a refresh_token grant.
        /// </summary>
        private UIResult RefreshAccessToken(CancellationToken cancellationToken)
        {
            if (AccountConfiguration is not IAccountConfigurationWithOAuth || !AccountConfiguration.HasOAuthSecretSet())
                return UIResult.Cancel;

            return RefreshAccessToken(
            new Dictionary<string, string>()
            {
                { "refresh_token", AccountConfiguration.Credentials.RevealOAuthRefreshToken() },
                { "grant_type", "refresh_token" }
            },
            cancellationToken);
        }

        /// <summary>
        /// Copies the input so the caller's dictionary stays unchanged; Dictionary.Add throws if
        /// the caller already supplied client_id or client_secret. The secret goes into the body
        /// only when it is not sent in the Basic header.
        /// </summary>
        private IDictionary<string, string> AddAuthenticationParameters(IDictionary<string, string> parameters)
        {
            var parameterSource = new Dictionary<string, string>(parameters);

            parameterSource.Add("client_id", oauthHelper.DeveloperKey);
            if (!String.IsNullOrWhiteSpace(oauthHelper.DeveloperSecret) && !oauthHelper.TokenRequestRequiresOnlyBasicAuthentication)
                parameterSource.Add("client_secret", oauthHelper.DeveloperSecret);

            return parameterSource;
        }

        /// <summary>
        /// Builds a new POST message for each attempt, since an HttpRequestMessage cannot be sent
        /// twice. With basic-only authentication, key and secret are joined as "key:secret" and
        /// base64-encoded into the Authorization header.
        /// </summary>
        private HttpRequestMessage PrepareAccessTokenRefreshRequest(IDictionary<string, string> parameters)
        {
            var httpRequest = new HttpRequestMessage(HttpMethod.Post, oauthHelper.TokenUri);
            if (oauthHelper.TokenRequestRequiresOnlyBasicAuthentication)
            {
                var authenticationString = $"{oauthHelper.DeveloperKey}:{oauthHelper.DeveloperSecret}";
                var base64String = Convert.ToBase64String(Encoding.UTF8.GetBytes(authenticationString));
                httpRequest.Headers.Add("Authorization", "Basic " + base64String);
            }

            lock (authLog)
                authLog.WriteLine("RefreshAccessToken[{0}]()", AccountConfiguration.AccountName);

            httpRequest.Content = new FormUrlEncodedContent(parameters);

            return httpRequest;
        }

        /// <summary>
        /// Covers every status from 400 through 499.
        /// </summary>
        private static bool IsWipeStatusCode(HttpStatusCode code)
        {
            return code >= HttpStatusCode.BadRequest && code < HttpStatusCode.InternalServerError;
        }

        /// <summary>
        /// Returns the response for any status outside 4xx, including 5xx. A 4xx status wipes the
        /// token state and yields null. After an untrusted certificate the user is asked:
        /// acceptance resends, while refusal wipes and yields null. Other exceptions are logged and
        /// rethrown.
        /// </summary>
        private async Task<HttpResponseMessage> GetAccessTokenRefreshResponse(IDictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            bool retry;
            do
            {
                // Collects the client's HTTP log for this attempt; it is written out in finally.
                var loggingWriter = new StringWriter();
                try
                {
                    // the client is created lazily on the first call
                    httpClient ??= interactionController.CreateHttpClient(null, loggingWriter, false, true, false);

                    using var request = PrepareAccessTokenRefreshRequest(parameters);
                    var response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);
                    if (IsWipeStatusCode(response.StatusCode))
                    {
                        lock (authLog)
                            authLog.WriteLine("RefreshAccessToken[{0}]_Wipe - {1} / {2}", AccountConfiguration.AccountName, response.ReasonPhrase, (int)response.StatusCode);

                        Wipe();
                        return null;
                    }
                    else
                    {
                        return response;
                    }
                }
                catch (UntrustedCertificateException ex)
                {
                    lock (authLog)
                        authLog.WriteLine($"RefreshAccessToken[UntrustedCertificateException] {ex.ValidationInfo.Certificate} {ex.ValidationInfo.SslPolicyErrors}");

                    using (var certChain = ex.ValidationInfo.BuildChain())
                    {
                        // A true answer keeps the loop going and resends the same parameters.
                        retry = interactionController.ValidateCertificate(ex.ValidationInfo.Host, ex.ValidationInfo.Certificate, certChain, ex.ValidationInfo.SslPolicyErrors, cancellationToken);
                        if (!retry)
                        {
                            lock (authLog)
                                authLog.WriteLine("RefreshAccessToken[{0}]_Wipe - {1} / {2}", AccountConfiguration.AccountName, ex.ValidationInfo.Host, "Certificate not trusted.");

                            Wipe();
                        }
                    }
                }
#pragma warning disable CA1031 // Do not catch general exception types
                catch (Exception ex)
                {
                    lock (authLog)
                        authLog.WriteLine("GetAccessTokenRefreshResponse[Exception]: " + ex?.ToString());
                    throw;
                }
#pragma warning restore CA1031 // Do not catch general exception types
                finally
                {
                    lock (authLog)
                        authLog.WriteLine("GetAccessTokenRefreshResponse[Data]: " + loggingWriter.ToString());
                }
            }
            while (retry);

            return null;
        }

        /// <summary>
        /// Clears the token and expiry in the shared record, which also empties the shared password
        /// field, and removes the refresh token from the configuration so nothing remains to
        /// refresh with.
        /// </summary>
        private void Wipe()
        {
            volatileData.OAuthAccessToken = Sensitive.None;
            volatileData.OAuthExpiration = DateTime.MinValue;
            if (AccountConfiguration is IAccountConfigurationWithOAuth configuration)
                configuration.Credentials = configuration.Credentials.ClearOAuthRefreshToken();
        }

        protected UIResult RefreshAccessToken(Dictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            // Runs the async refresh on the thread pool and blocks the caller until it finishes.
            // Task.Run gets no token, so the work always starts, while the caller's token still
            // reaches the HTTP calls.
            return Task.Run(() => RefreshAccessTokenAsync(parameters, cancellationToken), CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Returns Cancel when there is no response or when the body has neither an error nor a
        /// token. It returns Abort after a 400 error, which has also wiped the state, and Retry
        /// after storing a new token.
        /// </summary>
        protected async Task<UIResult> RefreshAccessTokenAsync(Dictionary<string, string> parameters, CancellationToken cancellationToken)
        {
            var parameterSource = AddAuthenticationParameters(parameters);
            using var response = await GetAccessTokenRefreshResponse(parameterSource, cancellationToken);
            if (response == null)
                return UIResult.Cancel;

            lock (authLog)
            {
                authLog.WriteLine(
                    "RefreshAccessToken[{0}](): response.StatusCode = {1}, response.ReasonPhrase = {2}",
                    AccountConfiguration.AccountName,
                    response.StatusCode,
                    response.ReasonPhrase);
            }

            var responseStream = await response.Content.ReadAsStreamAsync(cancellationToken);
            var jsonDocument = await JsonDocument.ParseAsync(responseStream, cancellationToken: cancellationToken).ConfigureAwait(false);
            if (jsonDocument.RootElement.TryGetProperty("error", out var errorProperty))
            {
                jsonDocument.RootElement.TryGetProperty("error_description", out var errorDescription);
                Debug.WriteLine("Unable to refresh access token -- {0}: {1}", errorProperty, errorDescription);

                lock (authLog)
                {
                    authLog.WriteLine("Unable to refresh access token -- {0}: {1}", errorProperty, errorDescription);
                    authLog.WriteLine("Access Token = {0}", DescribeSecret(Sensitive.Reveal(volatileData.OAuthAccessToken)));
                    // Only whether each token is set is logged, never its value.
                    authLog.WriteLine("Refresh Token = {0}", DescribeSecret(AccountConfiguration is IAccountConfigurationWithOAuth withOAuth ? Sensitive.Reveal(withOAuth.Credentials.Secret) : null));

                    if (jsonDocument.RootElement.TryGetProperty("error_reason", out var errorReason) &&
                        errorReason.ValueKind == JsonValueKind.String)

                    {
                        var length = errorReason.GetString().Length; // errorReason is a Base64 encoded User input
                        var converted = Convert.FromBase64String(errorReason.GetString());
                        if (converted.Length >= length)
                        {
                            var str = Encoding.UTF8.GetString(converted, 0, length);
                            authLog.WriteLine("Decoded error reason is: {0}", str);
                        }
                    }
                }

                // refresh invalid? Wipe
                if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    Wipe();
                    return UIResult.Abort;
                }
            }
            else if (jsonDocument.RootElement.TryGetProperty("access_token", out var accessTokenProperty))
            {
                var accessToken = accessTokenProperty.GetString();
                var expiresInSeconds = 0;

                // A missing expires_in leaves 0, so the token expires immediately and
                // PasswordIsSet reports false.
                if (jsonDocument.RootElement.TryGetProperty("expires_in", out var expiresInProperty))
                    expiresInSeconds = expiresInProperty.GetInt32();

                // account for wrapping long values (https://docs.microsoft.com/en-us/azure/active-directory/develop/active-directory-v2-protocols-oauth-code)
                if (expiresInSeconds < 0)
                    expiresInSeconds += 1 << 16;

                volatileData.OAuthAccessToken = Sensitive.From(accessToken);
                volatileData.OAuthExpiration = DateTime.UtcNow.AddSeconds(expiresInSeconds);
                lastAccessTokenRefresh = DateTime.UtcNow;

                // A returned refresh token replaces the stored one; when none is returned, the old
                // one is kept.
                if (jsonDocument.RootElement.TryGetProperty("refresh_token", out var refreshTokenProperty))
                {
                    var refreshToken = refreshTokenProperty.GetString();
                    if (AccountConfiguration is IAccountConfigurationWithOAuth configuration)
                        configuration.Credentials = configuration.Credentials.SetOAuthRefreshToken(refreshToken);
                }

                if (jsonDocument.RootElement.TryGetProperty("name", out var displayNameProperty))
                    OAuthName = displayNameProperty.GetString();

                // depends on scope, see https://learn.microsoft.com/en-us/azure/active-directory/develop/access-tokens#payload-claims
                // can currently only be used to determine the username when using mail authentication, because we request
                // the mail.* scopes and those include the fields preferred_username/upn (fields may also depend per identity provider)
                if (AccountConfiguration is MailAccountConfiguration mailConfiguration &&
                    mailConfiguration.OAuthEmailAddressAsUsername &&
                    TryParseJwtPayloadValue(accessToken, "preferred_username", out string preferredUsername))
                {
                    // we parse the jwt payload manually to avoid external dependencies
                    mailConfiguration.Credentials = mailConfiguration.Credentials with { Username = preferredUsername };
                    OAuthEmailAddress = preferredUsername;
                }

                // Retry is the success value that callers of the refresh treat as a usable token.
                return UIResult.Retry;
            }

            return UIResult.Cancel;
        }

        private static string DescribeSecret(string secret)
        {
            return string.IsNullOrEmpty(secret) ? "<none>" : "<set>";
        }

        /// <summary>
        /// Splits the token into three dot-separated parts and reads one string property from the
        /// middle, JSON payload. It returns false for any other part count or when the property is
        /// absent or not a string.
        /// </summary>
        private static bool TryParseJwtPayloadValue(string accessToken, string propertyName, [NotNullWhen(true)] out string value)
        {
            value = null;

            var components = accessToken.Split('.');
            if (components.Length != 3)
                return false;

            using var jsonDocument = JsonDocument.Parse(DecodeBase64String(components[1]));
            var root = jsonDocument.RootElement;

            if (root.TryGetProperty(propertyName, out var valueProperty) && valueProperty.ValueKind == JsonValueKind.String)
                value = valueProperty.GetString();

            return value != null;
        }

        private static string DecodeBase64String(string base64)
        {
            // Converts base64url to standard base64 by restoring '+', '/' and padding; for
            // example, a 10-character input gets two '=' characters.
            base64 = base64.Replace('-', '+').Replace('_', '/');
            var partialCharacters = base64.Length % 4;
            if (partialCharacters > 0)
                base64 += new string('=', 4 - partialCharacters);

            return Encoding.UTF8.GetString(Convert.FromBase64String(base64));
        }

        /// <summary>
        /// Blocks the calling thread until credentials are available, cancelled or refused. The
        /// invoker runs the login drain, for instance on a thread that may show UI, and returns
        /// false when it cannot. A Cancel from the token step sets forceLogin and goes round the
        /// loop again for an interactive login.
        /// </summary>
        public virtual bool ReacquireCredentials(Func<Action, bool> invoker, CancellationToken cancellationToken, string serverMessage, bool forceLogin = false)
        {
            if (cancellationToken.IsCancellationRequested)
                return false;

            while (true)
            {
                // SSO accounts never reacquire; the check sits inside the loop, so each pass makes
                // it again.
                if (IsSso)
                    return false;

                // default to login when not using OAuth || access token generation failed
                if ((!IsOAuth || !AccountConfiguration.HasOAuthSecretSet()) || forceLogin)
                {

                    lock (authLog)
                        authLog.WriteLine("ReacquireCredentials[{0}]({1})", AccountConfiguration.AccountName, serverMessage);

                    var loginRequest = new LoginRequest(this, serverMessage, cancellationToken);
                    loginRequests.Enqueue(loginRequest);

                    // Only the first caller starts the drain; later callers simply wait for their
                    // own request.
                    if (Interlocked.Increment(ref pendingRequests) == 1)
                    {
                        if (!invoker(ProcessLoginRequests))
                        {
                            lock (authLog)
                                authLog.WriteLine("ReacquireCredentials[{0}]({1}) = false", AccountConfiguration.AccountName, serverMessage);
                            return false;
                        }
                    }

                    // Index 0 means the cancellation token fired before the request was answered.
                    if (WaitHandle.WaitAny(new[] { cancellationToken.WaitHandle, loginRequest.WaitHandle }) == 0)
                    {
                        lock (authLog)
                            authLog.WriteLine("ReacquireCredentials[{0}]({1}) cancelled", AccountConfiguration.AccountName, serverMessage);
                        return false;
                    }

                    if (loginRequest.Result != UIResult.OK)
                    {
                        lock (authLog)
                            authLog.WriteLine("ReacquireCredentials[{0}]({1}) = false", AccountConfiguration.AccountName, serverMessage);
                        return false;
                    }
                }

                // After a successful OAuth login the token step still runs; the drain then finds a
                // changed record and reports OK without a network call.
                if (oauthHelper != null)
                {
                    lock (authLog)
                    {
                        authLog.WriteLine("ReacquireCredentials_Oauth_AccessToken[{0}]({1})", AccountConfiguration.AccountName, serverMessage);
                        authLog.WriteLine("Access Token = {0} Expiration = {1}", DescribeSecret(Sensitive.Reveal(volatileData.OAuthAccessToken)), volatileData.OAuthExpiration);
                        authLog.WriteLine("Refresh Token = {0}", DescribeSecret(AccountConfiguration is IAccountConfigurationWithOAuth config ? Sensitive.Reveal(config.Credentials.Secret) : null));
                    }

                    var tokenRequest = new LoginRequest(this, serverMessage, cancellationToken);
                    accessTokenRequests.Enqueue(tokenRequest);

                    // The first caller runs the drain on its own thread; the others wait on their
                    // handles.
                    if (Interlocked.Increment(ref pendingTokenRequests) == 1)
                        ProcessAccessTokenRequests(oauthHelper);

                    if (WaitHandle.WaitAny(new[] { cancellationToken.WaitHandle, tokenRequest.WaitHandle }) == 0)
                    {
                        lock (authLog)
                            authLog.WriteLine("ReacquireCredentials_Oauth_AccessToken[{0}]({1}) cancelled", AccountConfiguration.AccountName, serverMessage);
                        return false;
                    }

                    lock (authLog)
                    {
                        authLog.WriteLine("ReacquireCredentials_Oauth_AccessToken[{0}]({1}) = {2}", AccountConfiguration.AccountName, serverMessage, tokenRequest.Result);
                        authLog.WriteLine("Access Token = {0} Expiration = {1}", DescribeSecret(Sensitive.Reveal(volatileData.OAuthAccessToken)), volatileData.OAuthExpiration);
                    }

                    // Cancel means no usable token, so the next pass forces an interactive login.
                    if (tokenRequest.Result == UIResult.Cancel)
                    {
                        forceLogin = true;
                        continue;
                    }

                    // Abort follows a 400 error or the one-minute throttle, and the caller gets
                    // false.
                    if (tokenRequest.Result == UIResult.Abort)
                        return false;
                }

                return true;
            }
        }

        public ClientCredential GetClientCredential()
        {
            // For OAuth, the Password getter supplies the access token as the credential's
            // password.
            if (IsOAuth)
                return new OAuth2ClientCredential(UserName, Password);
            else if (IsSso)
                return DefaultClientCredential.Get();
            else
                return new ClientCredential(UserName, Password);
        }

        /// <summary>
        /// Builds a credential cache for the server root. OAuth registers only Bearer. Otherwise
        /// Basic and Digest are added unless SSO, and Negotiate and NTLM unless noNegotiateHack is
        /// set without SSO. An http base repeats the entries for https on the same host.
        /// </summary>
        public System.Net.ICredentials GetCredentials(Uri baseUri, bool noNegotiateHack = false)
        {
            var mailAccountConfiguration = AccountConfiguration as MailAccountConfiguration;

            var networkCredential = (NetworkCredential)GetClientCredential();
            var credentialCache = new CredentialCache();

            // Registering the root means any path on that server matches the cache.
            var credentialBaseUri = new Uri(baseUri, "/");
            if (IsOAuth)
            {
                credentialCache.Add(credentialBaseUri, "Bearer", networkCredential);
            }
            else
            {
                var enableSso = mailAccountConfiguration != null && mailAccountConfiguration.Authentication == AuthenticationSource.SSO;
                if (!enableSso)
                {
                    credentialCache.Add(credentialBaseUri, "Basic", networkCredential);
                    credentialCache.Add(credentialBaseUri, "Digest", networkCredential);
                }
                if (enableSso || !noNegotiateHack)
                {
                    credentialCache.Add(credentialBaseUri, "Negotiate", networkCredential);
                    credentialCache.Add(credentialBaseUri, "NTLM", networkCredential);
                }

                if (credentialBaseUri.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase))
                {
                    // UriBuilder with only scheme and host uses the https default port, so a
                    // custom port on the http URI is not carried over.
                    credentialBaseUri = new UriBuilder("https", credentialBaseUri.Host).Uri;

                    if (!enableSso)
                    {
                        credentialCache.Add(credentialBaseUri, "Basic", networkCredential);
                        credentialCache.Add(credentialBaseUri, "Digest", networkCredential);
                    }
                    if (enableSso || !noNegotiateHack)
                    {
                        credentialCache.Add(credentialBaseUri, "Negotiate", networkCredential);
                        credentialCache.Add(credentialBaseUri, "NTLM", networkCredential);
                    }
                }
            }

            return credentialCache;
        }

        #endregion OAuth

        /// <summary>
        /// Keyed by ConfigurationUID; constructors add entries under a lock on this dictionary.
        /// </summary>
        private static readonly WeakDictionary<string, VolatileAccountData> volatileAccountData = new WeakDictionary<string, VolatileAccountData>();
        /// <summary>
        /// Instances already holding the record keep it. The next constructor for this UID creates
        /// a fresh record seeded from the configuration.
        /// </summary>
        public static void ClearCacheForConfiguration(string configurationId)
        {
            if (volatileAccountData.ContainsKey(configurationId))
                volatileAccountData.Remove(configurationId);
        }

        /// <summary>
        /// Wipe empties the shared record's secret and expiry and the stored refresh token. The
        /// setters then empty only the local copies.
        /// </summary>
        public void Clear()
        {
            Wipe();
            Password = String.Empty;
            UserName = String.Empty;
        }

        /// <summary>
        /// Returns null without an OAuth helper and throws when the helper has no token endpoint. A
        /// missing developer secret becomes an empty string.
        /// </summary>
        public PushAuthorizationServerMetadata GetOAuthMetadata()
        {
            // Note: By design we support interactive (authorization_code) login only for push use.
            // Non-interactive oauth (password based) is currently not supported and assumed optional for non-first-party apps.

            if (oauthHelper == null)
                return null;

            if (oauthHelper.TokenUri is null)
                throw new ArgumentNullException(nameof(oauthHelper.TokenUri));

            var tokenEndpoint = oauthHelper.TokenUri.ToString();
            var metadata = new PushAuthorizationServerMetadata()
            {
                ClientId = oauthHelper.DeveloperKey,
                ClientSecret = oauthHelper.DeveloperSecret ?? String.Empty,
                RedirectUri = oauthHelper.GetSuccessUri().ToString(),
                TokenEndpoint = tokenEndpoint,
                ScopesSupported = oauthHelper.Scopes(AccountConfiguration.AccountType)
            };

            return metadata;
        }
    }
}
