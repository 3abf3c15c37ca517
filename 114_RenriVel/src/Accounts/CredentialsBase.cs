/*
 * Keeps an account's username and password or OAuth access token, and runs the interactive login
 * and token refresh that renew them. Instances with the same configuration UID share one
 * VolatileAccountData held in a static dictionary, and each instance notices changes made by
 * another by comparing LastUpdate timestamps. ReacquireCredentials puts a LoginRequest on one of
 * two static queues. The caller that raises a queue's pending counter from zero to one drains that
 * queue, and every caller blocks on its own request's wait handle until the drain sets Result.
 * OAuth helpers build PKCE values and the login URI, and a refresh that fails with a 4xx status or
 * a rejected certificate wipes the stored tokens.
 */
using System;
using System.Buffers;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Authentication;
using RenriVel.Abstractions;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Protocols;
using RenriVel.Protocols.Common;

namespace RenriVel.Accounts
{
	public abstract partial class CredentialsBase : ICredentials
	{
		/// <summary>
		/// Outcome of a login or token request. Cancel makes ReacquireCredentials fall back to an
		/// interactive login, and Abort makes it return false.
		/// </summary>
		public enum UIResult
		{
			None,
			OK,
			Cancel,
			Abort,
			Retry,
			Ignore,
			Yes,
			No
		}

		/// <summary>
		/// A queued request whose waiter blocks on WaitHandle. Whoever dequeues it must assign
		/// Result, or the waiter never wakes.
		/// </summary>
		private class LoginRequest
		{
			private readonly CredentialsBase credentials;
			private readonly string action;
			private readonly string serverMessage;
			private UIResult result;
			private readonly AutoResetEvent waitHandle;
			private readonly CancellationToken cancellationToken;

			public LoginRequest(CredentialsBase credentials, string action, string serverMessage, CancellationToken cancellationToken)
			{
				// Cancel is the default so that an unfinished request reads as a failure.
				result = UIResult.Cancel;

				this.credentials = credentials;
				this.action = action;
				this.serverMessage = serverMessage;
				this.cancellationToken = cancellationToken;

				waitHandle = new AutoResetEvent(false);
			}

			public CredentialsBase Credentials => credentials;
			public string Action => action;
			public string ServerMessage => serverMessage;

			public UIResult Result
			{
				get => result;
				set
				{
					result = value;
					// Assigning the result is what releases the thread waiting in
					// ReacquireCredentials. The event auto-resets, so it wakes a single waiter.
					waitHandle.Set();
				}
			}

			public CancellationToken CancellationToken => cancellationToken;
			public WaitHandle WaitHandle => waitHandle;
		}

		/// <summary>
		/// State shared by all CredentialsBase instances for one configuration UID. Every setter
		/// stamps LastUpdate, which the instances use to find out that they are stale.
		/// </summary>
		private class VolatileAccountData
		{
			private Secret<char> password = Sensitive.None;
			private DateTime expiration;

			public DateTime LastUpdate { get; private set; }

			public Secret<char> OAuthAccessToken
			{
				get => password;
				set
				{
					password = value;
					LastUpdate = DateTime.UtcNow;
				}
			}

			public DateTime OAuthExpiration
			{
				get => expiration;
				set
				{
					expiration = value;
					LastUpdate = DateTime.UtcNow;
				}
			}

			public Secret<char> Password
			{
				get => password;
				set
				{
					password = value;
					LastUpdate = DateTime.UtcNow;
				}
			}
		}

		private readonly VolatileAccountData volatileData;
		private string username;
		private string password;
		private bool passwordIsSet;
		private DateTime lastCredentialUpdate;
		private DateTime lastAccessTokenRefresh;
		private readonly OAuthHelperBase oauthHelper;
		/// <summary>
		/// Number of login requests queued but not yet processed. Going from 0 to 1 elects the
		/// caller that starts draining.
		/// </summary>
		private static int pendingRequests;
		private static int pendingTokenRequests;

		protected CredentialsBase(IAccountConfiguration accountConfiguration, IInteractionController interactionController)
		{
			AccountConfiguration = accountConfiguration ?? throw new ArgumentNullException(nameof(accountConfiguration));

			username = accountConfiguration.Credentials.Username;
			passwordIsSet = accountConfiguration.Credentials.SaveSecret;

			this.interactionController = interactionController;

			httpClient = interactionController.CreateHttpClient(null, null, false, false);

			if (accountConfiguration is IAccountConfigurationWithOAuth oac)
			{
				TryCreateOAuthHelper(oac.ProviderName, out oauthHelper);
			}

			// Locked so that two instances built at the same time for one UID end up sharing a
			// single VolatileAccountData.
			lock (volatileAccountData)
			{
				if (!volatileAccountData.TryGetValue(accountConfiguration.ConfigurationUID, out volatileData))
				{
					volatileData = new VolatileAccountData();

					// The first instance for a UID seeds the shared password from the
					// configuration. OAuth accounts get their token through refresh instead.
					if (!IsOAuth)
						volatileData.Password = accountConfiguration.Credentials.Secret;

					volatileAccountData.Add(accountConfiguration.ConfigurationUID, volatileData);
				}
			}

			// Synchronizing the timestamp now stops the first ReloadFromAccount call from
			// reloading data this constructor has just read.
			lastCredentialUpdate = volatileData.LastUpdate;

			password = volatileData.Password.Reveal();
		}

		protected abstract bool TryCreateOAuthHelper(string providerName, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out OAuthHelperBase oauthHelper);
		protected abstract Task<UIResult> ProcessOAuthLogin();
		protected abstract Task<(UIResult, string username, string password, bool savePassword)> RequestLogin(CredentialsBase credentials, string serverMessage, string action);
		protected abstract bool ReacquireCredentialsForSSO();

		private void ReloadFromAccount()
		{
			// Reloads only when another instance, or the login processor, has written the shared
			// data since this instance last looked.
			if (volatileData.LastUpdate != lastCredentialUpdate)
			{
				lastCredentialUpdate = volatileData.LastUpdate;

				username = this.AccountConfiguration.Credentials.Username;
				password = volatileData.Password.Reveal();
				passwordIsSet = this.AccountConfiguration.Credentials.SaveSecret;
			}
		}

		private static readonly ConcurrentQueue<LoginRequest> loginRequests = new ConcurrentQueue<LoginRequest>();
		private static readonly ConcurrentQueue<LoginRequest> accessTokenRequests = new ConcurrentQueue<LoginRequest>();
		private static readonly WeakDictionary<string, VolatileAccountData> volatileAccountData = new();
		protected static System.IO.TextWriter authLog = new System.IO.StreamWriter(System.IO.Stream.Null);

		public string UserName
		{
			get
			{
				ReloadFromAccount();
				return username;
			}
			set => username = value;
		}

		public string Password
		{
			get
			{
				ReloadFromAccount();
				if (IsOAuth)
					return volatileData.OAuthAccessToken.Reveal();
				return password;
			}
			set => password = value;
		}

		public bool PasswordIsSet
		{
			get
			{
				if (IsOAuth)
					return (volatileData.OAuthExpiration > DateTime.UtcNow.AddSeconds(30)) && !string.IsNullOrEmpty(Password);

				ReloadFromAccount();
				return passwordIsSet;
			}
		}

		public OAuthHelperBase OAuthHelper => oauthHelper;
		public bool IsOAuth => oauthHelper != null;

		/// <summary>
		/// Raised by ProcessOAuthUri so that subclasses waiting on an OAuth redirect receive the
		/// callback URI.
		/// </summary>
		protected static event Action<Uri> OpenOauthUri;

		public static void ProcessOAuthUri(Uri uri)
		{
			OpenOauthUri?.Invoke(uri);
		}

		protected void GenerateOAuthCodeChallenge(out string codeVerifier, out string codeChallenge)
		{
			// 48 bytes is a multiple of 3, so Base64 gives exactly 64 characters with no padding,
			// filling the 64-byte buffer.
			Span<byte> randomBytes = stackalloc byte[48];

			RandomNumberGenerator.Fill(randomBytes);

			Span<byte> encoded = stackalloc byte[64];

			Base64.EncodeToUtf8(randomBytes, encoded, out _, out _, true);

			// Turns standard Base64 into the URL-safe alphabet to form the PKCE code verifier.
			for (int i = encoded.Length - 1; i >= 0; i--)
			{
				ref byte c = ref encoded[i];

				if (c == '+')
					c = (byte) '-';
				else if (c == '/')
					c = (byte) '_';
			}

			codeVerifier = Encoding.UTF8.GetString(encoded);

			using SHA256 sha256 = SHA256.Create();

			// Reuses the first 32 bytes of the random buffer as the SHA-256 output, because the
			// raw random bytes are no longer needed.
			Span<byte> hash = randomBytes.Slice(0, 32);

			// Hashes the ASCII verifier text, not the raw random bytes, which is what the S256
			// challenge method expects.
			sha256.TryComputeHash(encoded, hash, out _);

			Base64.EncodeToUtf8(hash, encoded, out _, out _, true);

			// A 32-byte hash encodes to 44 characters. Cutting at the padding leaves the unpadded
			// 43-character base64url challenge. The bytes after the cut are leftovers of the
			// verifier and are ignored.
			int terminate = (encoded[42] == '=') ? 42 : 43;

			for (int i = terminate - 1; i >= 0; i--)
			{
				ref byte c = ref encoded[i];

				if (c == '+')
					c = (byte) '-';
				else if (c == '/')
					c = (byte) '_';
			}

			codeChallenge = Encoding.UTF8.GetString(encoded.Slice(0, terminate));
		}

		protected UriBuilder BuildLoginUri(string codeChallenge, Uri redirectURI)
		{
			UriBuilder builder = new UriBuilder(oauthHelper.LoginUri);

			// login_hint is added only when a username is known, so the provider can prefill the
			// account.
			builder.Query =
				"response_type=code" +
				"&client_id=" + Uri.EscapeDataString(oauthHelper.DeveloperKey) +
				"&redirect_uri=" + Uri.EscapeDataString(redirectURI.OriginalString) +
				(!String.IsNullOrWhiteSpace(UserName) ? "&login_hint=" + Uri.EscapeDataString(UserName) : "");

			builder.Query +=
				"&scope=" + String.Join("+", oauthHelper.Scopes.Select(s => Uri.EscapeDataString(s)));

			// The challenge is sent only to providers that support PKCE, and
			// BuildRefreshTokenParameters adds the matching verifier under the same condition.
			if (oauthHelper.SupportsCodeChallenge)
				builder.Query +=
					"&code_challenge=" + codeChallenge +
					"&code_challenge_method=S256";

			builder.Query +=
				oauthHelper.AdditionalLoginQueryParameters;

			return builder;
		}

		/// <summary>
		/// Builds the form fields that trade an authorization code for tokens. The redirect_uri
		/// must match the one used in BuildLoginUri.
		/// </summary>
		protected Dictionary<string, string> BuildRefreshTokenParameters(string resultCode, string redirectUri, string codeVerifier)
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>()
			{
				{ "code", resultCode },
				{ "grant_type", "authorization_code" },
				{ "redirect_uri", redirectUri }
			};

			if (oauthHelper.SupportsCodeChallenge)
			{
				parameters["code_verifier"] = codeVerifier;
			}

			return parameters;
		}

		/// <summary>
		/// Drains the static login queue on whatever context the invoker gives. One pass handles
		/// requests from every account.
		/// </summary>
		private async void ProcessLoginRequests()
		{
			// Collects UIDs whose user declined during this drain, so later queued requests for
			// the same account fail without prompting again.
			SortedList<string> cancelledRequests = new SortedList<string>();

			for (;;)
			{
				if (!loginRequests.TryDequeue(out LoginRequest request))
					break;

				CredentialsBase credentials = request.Credentials;

				try
				{
					// Another request already refreshed this account's shared data, so this one
					// succeeds without a prompt.
					if (credentials.lastCredentialUpdate != credentials.volatileData.LastUpdate)
					{
						credentials.ReloadFromAccount();
						// Resetting the refresh time keeps the one-minute throttle from blocking
						// the token request that follows in ReacquireCredentials.
						credentials.lastAccessTokenRefresh = DateTime.MinValue;
						request.Result = UIResult.OK;
						continue;
					}

					if (cancelledRequests.Contains(credentials.AccountConfiguration.ConfigurationUID))
					{
						request.Result = UIResult.Cancel;
						continue;
					}

					if (credentials.IsOAuth)
					{
						credentials.lastAccessTokenRefresh = DateTime.MinValue;

						var oauthResult = await credentials.ProcessOAuthLogin();

						if (oauthResult == UIResult.OK)
							request.Result = UIResult.OK;
						else
						{
							// A failed or declined OAuth login blocks further prompts for this UID
							// until the queue is empty.
							cancelledRequests.Add(credentials.AccountConfiguration.ConfigurationUID);

							request.Result = oauthResult;
						}

						continue;
					}

					(UIResult result, string username, string requestedPlainPassword, bool savePassword)
						= await RequestLogin(credentials, request.ServerMessage, request.Action);

					if (result == UIResult.OK)
					{
						Secret<char> sensitivePassword = Sensitive.From(requestedPlainPassword);

						credentials.username = username;
						credentials.password = requestedPlainPassword;
						credentials.passwordIsSet = savePassword;

						// The secret is written to the configuration only when the user chose to
						// save it. The shared volatile copy below is always updated for the
						// session.
						credentials.AccountConfiguration.Credentials = new CredentialsConfiguration(
							SecretType.Password,
							credentials.UserName,
							credentials.passwordIsSet ? sensitivePassword : Sensitive.None,
							credentials.passwordIsSet
							);

						credentials.volatileData.Password = sensitivePassword;
						// Takes the new timestamp so that this instance does not treat its own
						// write as an outside change.
						credentials.lastCredentialUpdate = credentials.volatileData.LastUpdate;
					}
					else
						cancelledRequests.Add(credentials.AccountConfiguration.ConfigurationUID);

					request.Result = result;
				}
				catch (Exception)
				{
					request.Result = UIResult.Cancel;
				}
				finally
				{
					// Decremented for every dequeued request, even on failure, so the counter
					// returns to zero and the next caller starts a new drain.
					Interlocked.Decrement(ref pendingRequests);
				}
			}
		}

		/// <summary>
		/// Runs synchronously on the thread that raised the token counter to one. It handles every
		/// queued access-token request, including those of other accounts.
		/// </summary>
		private static void ProcessAccessTokenRequests(OAuthHelperBase oauthHelper)
		{
			for (;;)
			{
				if (!accessTokenRequests.TryDequeue(out LoginRequest request))
					break;

				CredentialsBase credentials = request.Credentials;

				if (credentials.lastCredentialUpdate != credentials.volatileData.LastUpdate)
				{
					credentials.ReloadFromAccount();
					// The shared data changed since this instance last read it, so the freshly
					// loaded token is used as it is.
					request.Result = string.IsNullOrEmpty(credentials.Password) ? UIResult.Cancel : UIResult.OK;
				}
				else if ((credentials.lastAccessTokenRefresh != DateTime.MinValue) && (DateTime.UtcNow - credentials.lastAccessTokenRefresh).TotalMinutes < 1)
				{
					request.Result = UIResult.Abort;
				}
				else
				{
					request.Result = credentials.RefreshAccessToken(request.CancellationToken);

					// An Abort result leaves the refresh time unset, so the next request may try
					// again right away.
					if (request.Result != UIResult.Abort)
					{
						credentials.lastAccessTokenRefresh = DateTime.UtcNow;
						credentials.lastCredentialUpdate = credentials.volatileData.LastUpdate;
					}
				}

				Interlocked.Decrement(ref pendingTokenRequests);
			}
		}

		private UIResult RefreshAccessToken(CancellationToken cancellationToken)
		{
			// Without a stored refresh token there is nothing to exchange. Cancel sends
			// ReacquireCredentials back to an interactive login.
			if (!(AccountConfiguration is IAccountConfigurationWithOAuth) || !AccountConfiguration.HasOAuthSecretSet())
				return UIResult.Cancel;

			return RefreshAccessToken(new Dictionary<string, string>
				{
					{ "refresh_token", AccountConfiguration.Credentials.RevealOAuthRefreshToken() },
					{ "grant_type", "refresh_token" }
				}
			, cancellationToken);
		}

		private IDictionary<string, string> AddAuthenticationParameters(IDictionary<string, string> parameters)
		{
			// Copies the input so the caller's dictionary is not changed when the client id and
			// secret are added.
			var augmentedParameters = new Dictionary<string, string>(parameters);
			augmentedParameters.Add("client_id", oauthHelper.DeveloperKey);
			if (!String.IsNullOrWhiteSpace(oauthHelper.DeveloperSecret))
				augmentedParameters.Add("client_secret", oauthHelper.DeveloperSecret);
			return augmentedParameters;
		}

		private HttpRequestMessage PrepareAccessTokenRefreshRequest(IDictionary<string, string> parameters)
		{
			var request = new HttpRequestMessage(HttpMethod.Post, oauthHelper.TokenUri);
			// Some token endpoints want client credentials as an HTTP Basic header of "key:secret"
			// in Base64.
			if (oauthHelper.TokenRequestRequiresBasicAuthentication)
			{
				var cred = oauthHelper.DeveloperKey + ":" + oauthHelper.DeveloperSecret;
				var base64Cred = Convert.ToBase64String(Encoding.UTF8.GetBytes(cred));
				request.Headers.Add("Authorization", "Basic " + base64Cred);
			}

			lock (authLog)
				authLog.WriteLine("RefreshAccessToken[{0}]()", AccountConfiguration.AccountName);
			request.Content = new FormUrlEncodedContent(parameters);

			return request;
		}

		/// <summary>
		/// Any 4xx answer from the token endpoint counts as a rejected grant, and the stored tokens
		/// are wiped.
		/// </summary>
		private static bool IsWipeStatusCode(HttpStatusCode code) => code >= (HttpStatusCode) 400 && code < (HttpStatusCode) 500;

		private async Task<HttpResponseMessage> GetAccessTokenRefreshResponse(IDictionary<string, string> parameters, CancellationToken cancellationToken)
		{
			bool isRetryNeeded;
			// Repeats only after an untrusted certificate that the user then accepts. Each pass
			// builds a new HttpRequestMessage, because a sent request cannot be sent again.
			do
				try
				{
					using HttpRequestMessage request = PrepareAccessTokenRefreshRequest(parameters);
					HttpResponseMessage response = await httpClient.SendAsync(request, cancellationToken);
					if (IsWipeStatusCode(response.StatusCode))
					{
						lock (authLog)
							authLog.WriteLine("RefreshAccessToken[{0}]_Wipe - {1} / {2}", AccountConfiguration.AccountName, response.ReasonPhrase, (int) response.StatusCode);
						Wipe();
						// Null tells the caller that the tokens were wiped and there is no
						// response to read.
						return null;
					}
					else
					{
						return response;
					}
				}
				catch (UntrustedCertificateException uce)
				{
					using X509Chain chain = uce.ValidationInfo.BuildChain();
					isRetryNeeded = interactionController.ValidateCertificate(uce.ValidationInfo.Host, uce.ValidationInfo.Certificate, chain, uce.ValidationInfo.SslPolicyErrors, cancellationToken);
					if (!isRetryNeeded)
					{
						lock (authLog)
							authLog.WriteLine("RefreshAccessToken[{0}]_Wipe - {1} / {2}", AccountConfiguration.AccountName, uce.ValidationInfo.Host, "Certificate not trusted.");
						Wipe();
					}
				}
			while (isRetryNeeded);
			return null;
		}

		/// <summary>
		/// Clears the access token and sets the expiration to MinValue, so PasswordIsSet reports
		/// false. It also drops the refresh token from the configuration, so the next reacquire
		/// needs a full login.
		/// </summary>
		private void Wipe()
		{
			volatileData.OAuthAccessToken = Sensitive.None;
			volatileData.OAuthExpiration = DateTime.MinValue;
			if (AccountConfiguration is IAccountConfigurationWithOAuth oauth)
				oauth.Credentials = oauth.Credentials.ClearOAuthRefreshToken();
		}

		/// <summary>
		/// Blocks on the async refresh through Task.Run, so the awaited code does not need the
		/// caller's synchronization context. Task.Run gets CancellationToken.None so that the
		/// refresh itself decides how to handle cancellation.
		/// </summary>
		protected UIResult RefreshAccessToken(Dictionary<string, string> parameters, CancellationToken cancellationToken) => Task.Run(() => RefreshAccessTokenAsync(parameters, cancellationToken), CancellationToken.None).ConfigureAwait(false).GetAwaiter().GetResult();

		/// <summary>
		/// Writes only whether a token exists, so secrets never reach the auth log.
		/// </summary>
		private static string MaskSecret(string secret) => string.IsNullOrEmpty(secret) ? "(none)" : "(set)";

		public virtual bool ReacquireCredentials(Func<Action, bool> invoker, CancellationToken cancellationToken, string action, string serverMessage, bool forceLogin = false)
		{
			WaitHandle cancellationWaitHandle = cancellationToken.WaitHandle;

			// Loops at most once more: a Cancel from the token step sets forceLogin and comes back
			// for an interactive login.
			for (;;)
			{
				// Accounts that authenticate as the current Windows user hand off to the subclass
				// SSO path and never see a prompt.
				if ((AccountConfiguration is MailAccountConfiguration mailAccountConfiguration && mailAccountConfiguration.Authentication == AuthenticationSource.thisWindows))
					return ReacquireCredentialsForSSO();

				// An interactive login is needed for password accounts, for OAuth accounts that
				// have no refresh token, or when forced.
				if (!IsOAuth || !(AccountConfiguration as IAccountConfigurationWithOAuth).HasOAuthSecretSet() || forceLogin)
				{
					lock (authLog)
						authLog.WriteLine("ReacquireCredentials[{2}]({0}, {1})", action, serverMessage, AccountConfiguration.AccountName);

					LoginRequest loginRequest = new LoginRequest(this, action, serverMessage, cancellationToken);
					loginRequests.Enqueue(loginRequest);

					// Only the caller that makes the count 1 schedules the drain. The others queue
					// up and wait.
					if (Interlocked.Increment(ref pendingRequests) == 1)
					{
						if (!invoker(ProcessLoginRequests))
						{
							lock (authLog)
								authLog.WriteLine("ReacquireCredentials[{2}]({0}, {1}) = false", action, serverMessage, AccountConfiguration.AccountName);
							return false;
						}
					}

					// WaitAny returns 0 when cancellation fires first, and that counts as failure
					// just like a result other than OK.
					if ((WaitHandle.WaitAny(new WaitHandle[] { cancellationWaitHandle, loginRequest.WaitHandle }) == 0) || (loginRequest.Result != UIResult.OK))
					{
						lock (authLog)
							authLog.WriteLine("ReacquireCredentials[{2}]({0}, {1}) = false", action, serverMessage, AccountConfiguration.AccountName);
						return false;
					}
				}

				if (oauthHelper != null)
				{
					IAccountConfigurationWithOAuth oac = AccountConfiguration as IAccountConfigurationWithOAuth;
					lock (authLog)
					{
						authLog.WriteLine("ReacquireCredentials_Oauth_AccessToken[{2}]({0}, {1})", action, serverMessage, AccountConfiguration.AccountName);
						authLog.WriteLine("Access Token = {0} Expiration = {1}", MaskSecret(volatileData.OAuthAccessToken.Reveal()), volatileData.OAuthExpiration);
						authLog.WriteLine("Refresh Token = {0}", MaskSecret(oac?.Credentials.Secret.Reveal()));
					}

					LoginRequest loginRequest = new LoginRequest(this, action, serverMessage, cancellationToken);
					accessTokenRequests.Enqueue(loginRequest);

					// The first caller processes the token queue on its own thread. The others
					// block until their request is handled.
					if (Interlocked.Increment(ref pendingTokenRequests) == 1)
						ProcessAccessTokenRequests(oauthHelper);

					// Waits without a cancellation token, because the draining thread always sets
					// the result.
					loginRequest.WaitHandle.WaitOne();

					lock (authLog)
					{
						authLog.WriteLine("ReacquireCredentials_Oauth_AccessToken[{3}]({0}, {1}) = {2}", action, serverMessage, loginRequest.Result, AccountConfiguration.AccountName);
						authLog.WriteLine("Access Token = {0} Expiration = {1}", MaskSecret(volatileData.OAuthAccessToken.Reveal()), volatileData.OAuthExpiration);
					}

					if (loginRequest.Result == UIResult.Cancel)
					{
						forceLogin = true;
						continue;
					}
					else if (loginRequest.Result == UIResult.Abort)
						return false;
				}

				break;
			}

			return true;
		}

		public ClientCredential GetClientCredential()
		{
			if (AccountConfiguration is MailAccountConfiguration mailAccountConfiguration && mailAccountConfiguration.Authentication == AuthenticationSource.thisWindows)
				return DefaultClientCredential.Get();
			else if (IsOAuth)
				return new OAuth2ClientCredential(UserName, Password);
			else
				return new ClientCredential(UserName, Password);
		}

		/// <summary>
		/// Builds a CredentialCache keyed on the root of baseUri, with one entry for each allowed
		/// authentication scheme.
		/// </summary>
		public System.Net.ICredentials GetCredentials(Uri baseUri, bool noNegotiateHack = false)
		{
			MailAccountConfiguration mailAccountConfiguration = AccountConfiguration as MailAccountConfiguration;
			NetworkCredential netCred = GetClientCredential();
			CredentialCache credCache = new CredentialCache();

			Uri authority = new Uri(baseUri, "/");

			if (IsOAuth)
			{
				// OAuth accounts offer only the Bearer scheme, carrying the access token as the
				// password.
				credCache.Add(authority, "Bearer", netCred);
			}
			else
			{
				// Windows authentication offers only Negotiate and NTLM. Otherwise Basic and
				// Digest are offered, and noNegotiateHack leaves out Negotiate and NTLM.
				bool isWinAuth = (mailAccountConfiguration != null) && (mailAccountConfiguration.Authentication == AuthenticationSource.thisWindows);

				if (!isWinAuth)
				{
					credCache.Add(authority, "Basic", netCred);
					credCache.Add(authority, "Digest", netCred);
				}
				if (isWinAuth || !noNegotiateHack)
				{
					credCache.Add(authority, "Negotiate", netCred);
					credCache.Add(authority, "NTLM", netCred);
				}

				// A plain HTTP base also registers the same schemes for https on that host at its
				// default port, so the credentials still apply after an upgrade to HTTPS.
				if (authority.Scheme.Equals("http", StringComparison.InvariantCultureIgnoreCase))
				{
					authority = new UriBuilder("https", authority.Host).Uri;

					if (!isWinAuth)
					{
						credCache.Add(authority, "Basic", netCred);
						credCache.Add(authority, "Digest", netCred);
					}
					if (isWinAuth || !noNegotiateHack)
					{
						credCache.Add(authority, "Negotiate", netCred);
						credCache.Add(authority, "NTLM", netCred);
					}
				}
			}

			return credCache;
		}

		public IAccountConfiguration AccountConfiguration { get; private set; }
		public string OAuthEmailAddress { get; protected set; } = null;

		private readonly IInteractionController interactionController;
		private readonly HttpClient httpClient;

		/// <summary>
		/// Drops the shared data for a UID, so the next instance built for it reads again from the
		/// configuration. Existing instances keep the object they already hold.
		/// </summary>
		public static void ClearCacheForConfiguration(string configurationId)
		{
			if (volatileAccountData.ContainsKey(configurationId))
				volatileAccountData.Remove(configurationId);
		}
	}
}
