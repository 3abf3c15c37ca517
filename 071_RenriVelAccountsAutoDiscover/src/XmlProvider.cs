/*
 * Turns autodiscover XML responses into one mail identity with its bound account configurations,
 * and drives the server autodiscover search that fetches those responses. XmlProviderAutodiscover
 * gathers candidate URIs: a per-host custom setting, and, unless the domain's MX records point to
 * Exchange Online, SCP and DNS SRV locations. It hands them to UriDiscovery, which raises its
 * TryCreateAccount event for each response; the handler maps the response through TryCreateAccount
 * and remembers the event arguments per Discoverable. Once the best result is chosen, those stored
 * arguments let TryVerifyIntegratedAuthenticationAsync rebuild the account with default network
 * credentials if a probe of the EWS endpoint accepts them. The list of URIs with untrusted
 * certificates is then attached to the returned result.
 */
using RenriVel.Accounts.AutoDiscover.Xml;
using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.IceWarp.Settings;
using RenriVel.Protocols.ImageWay;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.MDaemon;
using RenriVel.Protocols.MSGraph;
using RenriVel.Protocols.OfflineAddressBook;
using RenriVel.Protocols.OnlineMeeting.SmarterMail;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.SmarterMail;
using RenriVel.Protocols.Smtp;
using netlib.Dns;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Accounts.AutoDiscover
{
	/// <summary>
	/// Holds the mapping from protocol XML entries to typed configurations and the
	/// integrated-authentication recheck; the search for responses is done by derived classes.
	/// </summary>
	public abstract class XmlProvider : Provider
	{
		/// <summary>
		/// Builds the identity in two phases: the loop keeps at most one configuration per
		/// single-valued kind, where a later protocol entry of the same type overwrites an earlier
		/// one. The code after the loop picks and orders the primary configurations, then decides
		/// whether all of them share one password.
		/// </summary>
		protected AutoDiscoverResult TryCreateAccount(
			string displayName,
			ProtocolXml[] protocols,
			MailAddress email,
			AuthenticationSource authenticationSource,
			bool isInternal,
			IAutoDiscoverInteractionController interactionController)
		{
			List<IBindableAccountConfiguration> configurationList = new List<IBindableAccountConfiguration>();
			IBindableAccountConfiguration imapConfiguration = null;
			IBindableAccountConfiguration webDavConfiguration = null;
			IBindableAccountConfiguration pop3Configuration = null;
			ExchangeAccountConfiguration exchangeConfiguration = null;
			IBindableAccountConfiguration exchangeOabConfiguration = null;
			ExchangeAccountConfiguration exchangeProxyConfiguration = null;
			IBindableAccountConfiguration graphConfiguration = null;
			IBindableAccountConfiguration airSyncConfiguration = null;
			IBindableAccountConfiguration exchangeProxyOabConfiguration = null;
			IBindableAccountConfiguration smtpConfiguration = null;
			IBindableAccountConfiguration jabberConfiguration = null;
			IBindableAccountConfiguration chatConfiguration = null;
			// Accumulates multi-instance configurations (DAV, Gdata); they are appended only when
			// neither Graph nor Exchange is chosen as primary.
			List<IBindableAccountConfiguration> source = new List<IBindableAccountConfiguration>();
			IBindableAccountConfiguration smarterMailSettings = null;
			// Set from the SMTP entry's UsePOPAuth; when true, SMTP later takes the incoming
			// server's username.
			bool flag = false;
			// Set when the chat entry was the direct-chat variant; it then suppresses the XMPP
			// configuration.
			bool directChatApi = false;
			foreach (ProtocolXml protocol in protocols)
			{
				// Per-entry configuration appended at the end of this iteration, so these keep
				// protocol order and end up after any primary configurations inserted at the
				// front.
				IBindableAccountConfiguration configBase1 = null;
				string username = protocol.LoginName;
				if (username == null)
				{
					if (!string.IsNullOrEmpty(protocol.DomainRequired) && protocol.DomainRequired.Equals("on", StringComparison.InvariantCultureIgnoreCase))
						username = email.Address;
					else
						username = email.User;
				}
				// Encryption takes precedence over the SSL flag. An unrecognised Encryption value
				// leaves Auto, and any SSL value other than "on" also gives Auto.
				TlsType tlsType = TlsType.Auto;
				if (!string.IsNullOrEmpty(protocol.Encryption))
				{
					switch (protocol.Encryption.ToLower())
					{
						case "none":
							tlsType = TlsType.None;
							break;
						case "ssl":
							tlsType = TlsType.SslTls;
							break;
						case "tls":
							tlsType = TlsType.StartTls;
							break;
						case "auto":
							tlsType = TlsType.Auto;
							break;
					}
				}
				else if (!string.IsNullOrEmpty(protocol.SSL))
				{
					if (protocol.SSL.Equals("on", StringComparison.InvariantCultureIgnoreCase))
						tlsType = TlsType.SslTls;
					else
						tlsType = TlsType.Auto;
				}
				switch (protocol.Type)
				{
					case "IMAP":
						if (!string.IsNullOrWhiteSpace(protocol.Server))
						{
							// An entry without a port (0) gets 993 when TLS type is SslTls and 143
							// otherwise, so "tls" (StartTls) still uses 143.
							ImapAccountConfiguration imapAccountConfiguration = new ImapAccountConfiguration(
								email.Address,
								new CredentialsConfiguration(SecretType.Token, username, Sensitive.None, false),
								true,
								0,
								protocol.Server,
								this.FixPort(protocol.Port, tlsType, 143, 993),
								tlsType,
								CredentialsModelTypes.Original,
								new NotificationSettingCollection());
							// Looks at every entry in the response, not just this one, so any
							// X-ICEWARP type anywhere marks the IMAP account as IceWarp.
							if (protocols.Any<ProtocolXml>(p => p.Type?.StartsWith("X-ICEWARP", StringComparison.OrdinalIgnoreCase) ?? false))
								imapAccountConfiguration.ProviderName = "IceWarp";
							imapConfiguration = imapAccountConfiguration;
							break;
						}
						break;
					case "POP3":
						if (!string.IsNullOrWhiteSpace(protocol.Server))
						{
							pop3Configuration = new Pop3AccountConfiguration(
							   email.Address,
							   new CredentialsConfiguration(
							   SecretType.Token,
							   username,
							   Sensitive.None,
							   false),
							   true,
							   0,
							   protocol.Server,
							   this.FixPort(protocol.Port, tlsType, 110, 995),
							   tlsType,
							   CredentialsModelTypes.Original,
							   true,
							   7,
							   true,
							   new NotificationSettingCollection()
							   );
							break;
						}
						break;
					case "SMTP":
						if (!string.IsNullOrWhiteSpace(protocol.Server))
						{
							// Exact, case-sensitive comparison; "On" would leave the flag false.
							flag = protocol.UsePOPAuth == "on";
							bool flag1 = true;
							// Only an explicit "off" disables authentication, which switches the
							// credentials model to IntegratedAuthentication; a missing value keeps
							// Original.
							if (!string.IsNullOrEmpty(protocol.AuthRequired) && protocol.AuthRequired.Equals("off", StringComparison.InvariantCultureIgnoreCase))
								flag1 = false;

							smtpConfiguration = new SmtpAccountConfiguration(
							email.Address,
							new CredentialsConfiguration(
							SecretType.Token,
							username,
							Sensitive.None,
							false
							),
							true,
							0,
							protocol.Server,
							this.FixPort(protocol.Port, tlsType, 587, 465),
							tlsType,
							flag1 ? CredentialsModelTypes.Original : CredentialsModelTypes.IntegratedAuthentication);
						}
						break;
					case "DAV":
					case "WebDAV":
					case "CalDAV":
					case "CardDAV":
						// The server string may hold an "{email}" placeholder that is replaced
						// with the full address before use.
						string userinfo = protocol.Server?.Replace("{email}", email.Address);
						if (!string.IsNullOrWhiteSpace(userinfo))
						{
							webDavConfiguration = interactionController?.CreateWebDavConfiguration(
							email.Address,
							new CredentialsConfiguration(
								SecretType.Token,
								username,
								Sensitive.None,
								false
							),
							userinfo,
							CredentialsModelTypes.Original,
							protocol.Type == "CalDAV",
							protocol.Type == "CardDAV"
							);
							// The controller may be absent or return null; only real
							// configurations reach the list. Each DAV entry is added, so several
							// DAV types can coexist.
							if (webDavConfiguration != null)
							{
								source.Add(webDavConfiguration);
								break;
							}
							break;
						}
						break;
					case "XMPP":
						if (!string.IsNullOrWhiteSpace(protocol.Server))
						{
							int length = username.IndexOf('@');
							string userId;
							string hostname;
							if (length != -1)
							{
								userId = string.IsNullOrEmpty(protocol.DomainRequired) ? username.Substring(0, length) : username;
								hostname = username.Substring(length + 1);
							}
							else
							{
								userId = username;
								// Without an "@", an explicit LoginName takes the host from the
								// server value; otherwise the mail domain is used.
								hostname = protocol.LoginName != null ? protocol.Server : email.Host;
							}
							jabberConfiguration = interactionController?.CreateJabberAccountConfiguration(
							email.Address,
							new CredentialsConfiguration(
								SecretType.Token,
								userId,
								Sensitive.None,
								false
							),
							protocol.Server,
							this.FixPort(protocol.Port, tlsType, 5222, 5223),
							hostname,
							tlsType == TlsType.SslTls,
							CredentialsModelTypes.Original
							);
							break;
						}
						break;
					// Unlike the other mail protocols, no server check is made, so a null Server
					// still yields a configuration.
					case "AirSync":
					case "DeltaSync":
						airSyncConfiguration = new AirSyncAccountConfiguration(
							email.Address,
							new CredentialsConfiguration(
							SecretType.Token,
							username,
							Sensitive.None,
							false
							),
							true,
							protocol.Server,
							0);
						break;
					case "MSGraph":
						graphConfiguration = new MSGraphAccountConfiguration(
							email.Address,
							new CredentialsConfiguration(
							SecretType.Token,
							username,
							Sensitive.None,
							false
							),
							true,
							0,
							CredentialsModelTypes.Original,
							new NotificationSettingCollection()
							);
						break;
					// Exchange entries use the full address as username regardless of LoginName,
					// and the EWS and OAB parts are created independently.
					case "EXCH":
						if (protocol.EwsUrl != null)
							exchangeConfiguration = new ExchangeAccountConfiguration(
								email.Address,
								new CredentialsConfiguration(
									SecretType.Token,
									email.Address,
									Sensitive.None,
									false
								),
								true,
								protocol.EwsUrl,
								0,
								true);
						if (protocol.OABUrl != null)
						{
							exchangeOabConfiguration = new OabAccountConfiguration(
								email.Address,
								new CredentialsConfiguration(
									SecretType.Token,
									email.Address,
									Sensitive.None,
									false
								),
								true,
								protocol.OABUrl,
								0);
							break;
						}
						break;
					// Same as EXCH, but kept separately so the final ordering can choose between
					// the internal and proxy endpoints.
					case "EXPR":
						if (protocol.EwsUrl != null)
							exchangeProxyConfiguration = new ExchangeAccountConfiguration(
								email.Address,
								new CredentialsConfiguration(
									SecretType.Token,
									email.Address,
									Sensitive.None,
									false
								),
								true,
								protocol.EwsUrl,
								0,
								true);
						if (protocol.OABUrl != null)
						{
							exchangeProxyOabConfiguration = new OabAccountConfiguration(
								email.Address,
								new CredentialsConfiguration(
									SecretType.Token,
									email.Address,
									Sensitive.None,
									false
								),
								true,
								protocol.OABUrl,
								0);
							break;
						}
						break;
					// One Gdata entry produces three configurations (contacts, calendar,
					// settings), all sharing the same username.
					case "GDATA":
						source.Add(new GdataContactsAccountConfiguration(
							email.Address,
							CredentialsConfiguration.FromUsername(username),
							true,
							0));
						source.Add(new GdataCalendarAccountConfiguration(
							email.Address,
							CredentialsConfiguration.FromUsername(username),
							true,
							0));
						source.Add(new GdataSettingsAccountConfiguration(
							email.Address,
							CredentialsConfiguration.FromUsername(username),
							true,
							0));
						break;
					case "X-ICEWARP-LICENSE":
						if (!string.IsNullOrWhiteSpace(protocol.Server))
						{
							configBase1 = new IceWarpSettingsAccountConfiguration(
							email.Address,
							new CredentialsConfiguration(
								SecretType.Token,
								email.Address,
								Sensitive.None,
								false
							)
							)
							{
								Server = protocol.Server
							};
							break;
						}
						break;
					case "X-IMAGEWAY-SETTINGS":
						configBase1 = new ImageWaySettingsAccountConfiguration(
						email.Address,
						new CredentialsConfiguration(
							SecretType.Token,
							username,
							Sensitive.None,
							false
						)
						);
						break;
					case "X-ICEWARP-TEAMCHAT-API":
					case "X-ICEWARP-DIRECTCHAT-API":
						if (!string.IsNullOrWhiteSpace(protocol.Server))
						{
							chatConfiguration = interactionController?.CreateIceWarpChatAccountConfiguration(email.Address, protocol.Server, new CredentialsConfiguration(SecretType.Token, username, Sensitive.None, true));
							if (protocol.Type == "X-ICEWARP-DIRECTCHAT-API")
							{
								directChatApi = true;
								break;
							}
							break;
						}
						break;
					case "MDXMLAPI":
						if (Uri.TryCreate(protocol.Server, UriKind.Absolute, out Uri configServerRoot))
							configBase1 = new MDaemonSettingsAccountConfiguration
							{
								ConfigurationUID = Guid.NewGuid().ToString(),
								ServerRoot = configServerRoot.Host,
								Credentials = new CredentialsConfiguration(SecretType.Token, email.Address, Sensitive.None, false)
							};
						break;
				}
				if (protocol.Type != null && protocol.Type.StartsWith("X-SMARTERMAIL-ONLINEMEETING", StringComparison.OrdinalIgnoreCase))
				{
					string scheme = tlsType == TlsType.SslTls ? "https" : "http";
					if (protocol.Server != null && Uri.TryCreate($"{scheme}://{protocol.Server}", UriKind.Absolute, out Uri result))
						configBase1 = new SmarterMailAccountConfiguration
						{
							ConfigurationUID = Guid.NewGuid().ToString(),
							ServerRoot = $"{result.Scheme}://{result.Host}",
							Credentials = new CredentialsConfiguration(SecretType.Token, email.Address, Sensitive.None, false)
						};
				}
				// Only one settings configuration is kept; it is appended after the Gdata entries
				// in the non-Exchange branch.
				if (protocol.Type != null && protocol.Type.StartsWith("X-SMARTERMAIL-EXT-APIS", StringComparison.OrdinalIgnoreCase))
				{
					string _scheme = tlsType == TlsType.SslTls ? "https" : "http";
					if (protocol.Server != null && Uri.TryCreate($"{_scheme}://{protocol.Server}", UriKind.Absolute, out Uri _result))
						smarterMailSettings = new SmarterMailSettingsAccountConfiguration
						{
							ConfigurationUID = Guid.NewGuid().ToString(),
							ServerRoot = $"{_result.Scheme}://{_result.Host}",
							Credentials = new CredentialsConfiguration(SecretType.Token, email.Address, Sensitive.None, false)
						};
				}
				if (configBase1 != null)
					configurationList.Add(configBase1);
			}
			// Graph takes priority over Exchange, and either one replaces the IMAP/POP3/SMTP set
			// entirely; the accumulated list, SmarterMail settings and AirSync are also skipped
			// then.
			if (graphConfiguration != null)
			{
				configurationList.Insert(0, graphConfiguration);
			}
			else if (exchangeProxyConfiguration != null || exchangeConfiguration != null)
			{
				// The direct EWS endpoint wins when the client is internal or no proxy endpoint
				// exists; otherwise the proxy is used. The matching OAB goes directly after it.
				if (exchangeConfiguration != null && (isInternal || exchangeProxyConfiguration == null))
				{
					configurationList.Insert(0, exchangeConfiguration);
					if (exchangeOabConfiguration != null)
						configurationList.Insert(1, exchangeOabConfiguration);
				}
				else if (exchangeProxyConfiguration != null)
				{
					configurationList.Insert(0, exchangeProxyConfiguration);
					if (exchangeProxyOabConfiguration != null)
						configurationList.Insert(1, exchangeProxyOabConfiguration);
				}
				// Cleared so the SMTP settings are neither added nor used by the later username
				// check.
				smtpConfiguration = null;
			}
			else
			{
				// IMAP is preferred; POP3 is used only when there is no IMAP configuration.
				if (imapConfiguration != null)
				{
					configurationList.Insert(0, imapConfiguration);
				}
				else if (pop3Configuration != null)
				{
					configurationList.Insert(0, pop3Configuration);
				}
				if (smtpConfiguration != null)
				{
					// SMTP follows the incoming account. For example with IMAP present the list
					// becomes [IMAP, SMTP, …loop items]; with no incoming account SMTP goes first.
					configurationList.Insert((imapConfiguration == null && pop3Configuration == null) ? 0 : 1, smtpConfiguration);
					// With POP-before-SMTP authentication the outgoing login must match the
					// incoming one, so SMTP takes its username and the shared-password check below
					// can succeed.
					if (flag)
					{
						if (imapConfiguration != null)
							smtpConfiguration.Credentials = smtpConfiguration.Credentials with {
								Username = imapConfiguration.Credentials.Username
							};
						else if (pop3Configuration != null)
							smtpConfiguration.Credentials = smtpConfiguration.Credentials with {
								Username = pop3Configuration.Credentials.Username
							};
					}
				}
				foreach (IBindableAccountConfiguration configurationBase in source)
					configurationList.Add(configurationBase);
				if (smarterMailSettings != null)
					configurationList.Add(smarterMailSettings);
				if (airSyncConfiguration != null)
					configurationList.Add(airSyncConfiguration);
			}
			// A direct-chat API replaces XMPP; jabber and chat are appended in every branch, after
			// all others.
			if (chatConfiguration != null & directChatApi)
				jabberConfiguration = null;
			if (jabberConfiguration != null)
				configurationList.Add(jabberConfiguration);
			if (chatConfiguration != null)
				configurationList.Add(chatConfiguration);
			// No recognised protocol produced a configuration.
			if (configurationList.Count <= 0)
				return AutoDiscoverResult.NotSupported;
			// The first configuration's username is the reference for deciding whether one
			// password can serve every account.
			string username1 = configurationList[0].Credentials.Username;
			bool flag2 = true;
			// With password authentication, a single differing username disables shared password.
			// With integrated authentication the check is skipped and sharing stays on.
			if (authenticationSource != AuthenticationSource.IntegratedAuthentication)
			{
				foreach (IBindableAccountConfiguration accountConfiguration in configurationList)
				{
					if (accountConfiguration.Credentials.Username != username1)
					{
						flag2 = false;
						break;
					}
				}
			}
			else
			{
				// Under integrated authentication the Exchange configurations address the mailbox
				// explicitly by the email address.
				if (exchangeConfiguration != null)
					exchangeConfiguration.MailboxId = email.Address;
				if (exchangeProxyConfiguration != null)
					exchangeProxyConfiguration.MailboxId = email.Address;
			}
			MailAccountConfiguration identity = new MailAccountConfiguration(
				email.Address,
				displayName ?? email.Name,
				email.Address,
				authenticationSource,
				new CredentialsConfiguration(
					SecretType.Token,
					email.Address,
					Sensitive.None,
					false), true, true, 0);
			foreach (IBindableAccountConfiguration accountConfiguration in configurationList)
				identity.AccountConfigurations.Add(accountConfiguration);
			// Ties every child configuration to the identity through its ConfigurationUID.
			configurationList.ForEach(a => a.BindingConfigurationUID = ((AccountConfiguration)identity).ConfigurationUID);
			// Every configuration not already using IntegratedAuthentication is switched to
			// SharedPassword. The identity takes the reference username so one entered password
			// applies to all.
			if (flag2)
			{
				foreach (IBindableAccountConfiguration accountConfiguration in configurationList)
				{
					if (authenticationSource == AuthenticationSource.IntegratedAuthentication || accountConfiguration.Credentials.Username == username1)
					{
						if (accountConfiguration.AccountCredentialsModel != CredentialsModelTypes.IntegratedAuthentication)
							accountConfiguration.AccountCredentialsModel = CredentialsModelTypes.SharedPassword;
					}
				}
				((AccountConfiguration)identity).Credentials = ((AccountConfiguration)identity).Credentials with {
					Username = username1
				};
			}
			// Tags the identity as MSGraph when any Graph configuration was bound, which happens
			// only when Graph was chosen as primary.
			if (identity.AccountConfigurations.OfType<MSGraphAccountConfiguration>().Any<MSGraphAccountConfiguration>())
				identity.ProviderName = "MSGraph";
			return AutoDiscoverResult.CreateSuccess(identity, null, null);
		}

		/// <summary>
		/// Only a zero port is replaced. SslTls selects the implicit-TLS default, and every other
		/// TLS type the plain default.
		/// </summary>
		private int FixPort(int port, TlsType tlsType, int defaultPort, int defaultTlsPort)
		{
			if (port == 0)
			{
				if (tlsType != TlsType.SslTls)
					return defaultPort;
				return defaultTlsPort;
			}
			return port;
		}

		/// <summary>
		/// Overload for a parsed response; a response without an account protocol list gives
		/// NotSupported.
		/// </summary>
		protected AutoDiscoverResult TryCreateAccount(
			AutodiscoverResponseXml responseXml,
			MailAddress email,
			ICredentials credentials,
			bool isInternal,
			IAutoDiscoverInteractionController interactionController)
		{
			if (responseXml.OutlookData?.Account?.Protocol == null)
				return AutoDiscoverResult.NotSupported;
			UserXml user = responseXml.OutlookData.User;
			AccountXml account = responseXml.OutlookData.Account;
			string displayName = user?.DisplayName;
			ProtocolXml[] protocol = account.Protocol;
			// Reference comparison against the process-wide default credentials. Any other
			// instance, null included, counts as password authentication.
			AuthenticationSource authenticationSource = credentials != CredentialCache.DefaultNetworkCredentials ? AuthenticationSource.PasswordAuthentication : AuthenticationSource.IntegratedAuthentication;
			return this.TryCreateAccount(displayName, protocol, email, authenticationSource, isInternal, interactionController);
		}

		/// <summary>
		/// Returns the given result untouched unless default credentials were requested and the
		/// stored event arguments carried none, and the result is a successful mail identity. It
		/// then probes the first Exchange EWS endpoint and, if default credentials work, rebuilds
		/// the account as IntegratedAuthentication.
		/// </summary>
		protected async Task<AutoDiscoverResult> TryVerifyIntegratedAuthenticationAsync(
			AutoDiscoverResult result,
			TryCreateAccountEventArgs settings,
			ICredentials requestCredentials,
			IAutoDiscoverInteractionController interactionController,
			CancellationToken cancellationToken)
		{
			if (requestCredentials != CredentialCache.DefaultNetworkCredentials ||
				settings == null ||
				settings.Credentials != null ||
				result.Status != AutoDiscoverStatus.OK ||
				!(result.Identity is MailAccountConfiguration identity)
			)
				return result;
			ExchangeAccountConfiguration account =
				identity
					.AccountConfigurations
					.OfType<ExchangeAccountConfiguration>()
					.FirstOrDefault();
			// Only an absolute https EWS URL is probed; anything else keeps the result.
			if (account is null ||
				!Uri.TryCreate(account.Server, UriKind.Absolute, out Uri ewsUri) ||
				ewsUri.Scheme != Uri.UriSchemeHttps)
				return result;
			if (!await IsIntegratedAuthenticationAcceptedAsync(
				ewsUri, interactionController, cancellationToken).ConfigureAwait(false)
			)
				return result;
			// Re-running the mapping with the default credentials flips the authentication source,
			// which changes the shared-password and MailboxId handling in TryCreateAccount.
			AutoDiscoverResult verifiedResult = TryCreateAccount(
				settings.Response, settings.Email, CredentialCache.DefaultNetworkCredentials,
				settings.IsInternal, interactionController);
			// The rebuild loses provider tags set elsewhere, so the earlier provider name is
			// copied over.
			if (verifiedResult.Identity is MailAccountConfiguration verifiedIdentity)
				verifiedIdentity.ProviderName = identity.ProviderName;
			return verifiedResult;
		}

		/// <summary>
		/// Sends a GET to the EWS URL with default network credentials and reports whether they
		/// were accepted.
		/// </summary>
		private static async Task<bool> IsIntegratedAuthenticationAcceptedAsync(
			Uri ewsUri,
			IInteractionController interactionController,
			CancellationToken cancellationToken)
		{
			using HttpClient client = interactionController.CreateHttpClient(
				CredentialCache.DefaultNetworkCredentials, null, false, false, true, null, true);
			// Keeps the probe short; a timeout surfaces as a cancellation and ends as false.
			client.Timeout = TimeSpan.FromSeconds(10);
			try
			{
				using HttpResponseMessage response = await client
					.GetAsync(ewsUri, cancellationToken)
					.ConfigureAwait(false);
				// If the final request carried no Authorization header, no credentials were sent.
				// A success then does not show that default credentials were accepted.
				if (response.RequestMessage?.Headers.Authorization is null)
					return false;
				// 405 is counted as acceptance: the request got past authentication, but the
				// endpoint refused the GET method.
				return response.IsSuccessStatusCode
					|| response.StatusCode == System.Net.HttpStatusCode.MethodNotAllowed;
			}
			catch (Exception ex) when (ex is HttpRequestException
				or OperationCanceledException
				or System.ComponentModel.Win32Exception)
			{
				// Network, Windows authentication and cancellation failures, including
				// cancellation through the caller's token, all end as false instead of
				// propagating.
				return false;
			}
		}
	}
	/// <summary>
	/// Runs the server autodiscover search over custom, SCP and SRV locations, or over the URI
	/// remembered from a previous attempt.
	/// </summary>
	public class XmlProviderAutodiscover : XmlProvider
	{
		public override string Name =>
			Resources.Accounts.AutoDiscover_base.ServerAutodiscover;

		/// <summary>
		/// The event handler fills the settings map while RunAll probes. The best result is then
		/// checked against the SCP rules, rechecked for integrated authentication, and given its
		/// untrusted-URI list.
		/// </summary>
		public override async Task<AutoDiscoverResult> TryCreateAccountAsync(
			AutoDiscoverRequest request,
			Action<AutoDiscoverProgress> progress,
			IAutoDiscoverInteractionController interactionController,
			CancellationToken token)
		{
			using DiscoveryClient client = new DiscoveryClient(interactionController, request.Credentials);
			UriDiscovery uriDiscovery = new UriDiscovery(client, request.MailAddress, DiscoveryOptions.HandleAll);
			ConcurrentDictionary<Discoverable, TryCreateAccountEventArgs> settings =
				new ConcurrentDictionary<Discoverable, TryCreateAccountEventArgs>();
			// May run for several discoverables, possibly concurrently, hence the concurrent
			// dictionary keyed by the sender.
			uriDiscovery.TryCreateAccount += (sender, ea) =>
			{
				progress(new AutoDiscoverProgress(this,
					Resources.Accounts.AutoDiscover_base.CreatingAccount,
					Resources.Accounts.AutoDiscover_base.CreatingAccount));
				ea.Result = this.TryCreateAccount(
					ea.Response,
					ea.Email,
					ea.Credentials,
					ea.IsInternal,
					interactionController
				);
				// Only Discoverable senders are remembered; the integrated-authentication recheck
				// needs these arguments to rebuild the account.
				if (sender is Discoverable senderDiscoverable)
					settings[senderDiscoverable] = ea;
			};
			progress(new AutoDiscoverProgress(this,
				Resources.Accounts.AutoDiscover_base.InitializingSearch,
				Resources.Accounts.AutoDiscover_base.InitializingSearch));
			List<Uri> uris = new List<Uri>();
			// A fresh search has no remembered URI; a retry probes just the earlier URI.
			if (request.LastResult?.Uri == null)
			{
				uriDiscovery.AddUris(this.GetCustomLocation(interactionController, request.MailAddress.Host), true);
				// Domains whose mail is delivered through Exchange Online skip SCP and SRV lookups
				// and rely on the custom location alone.
				if (!IsHostedInExchangeOnline(request.MailAddress.Host))
				{
					uris.AddRange(this.GetScpUris(request.MailAddress.Host));
					uriDiscovery.AddUris(uris, true);
					uriDiscovery.AddUris(GetSrvUris(request.MailAddress.Host), false);
				}
			}
			else
			{
				// ProviderStatus from the earlier result stores whether that URI came from an SRV
				// record; only a boxed true counts.
				bool isSrvRecord = object.Equals(request.LastResult.ProviderStatus, true);
				uriDiscovery.AddUri(request.LastResult.Uri, isSrvRecord);
			}

			progress(new AutoDiscoverProgress(this,
				Resources.Accounts.AutoDiscover_base.LookingForServerRecords,
				Resources.Accounts.AutoDiscover_base.LookingForServerRecords));

			uriDiscovery.RunAll(token);
			(Discoverable discoverable, AutoDiscoverResult autoDiscoverResult) = await uriDiscovery.GetBestResultAsync().ConfigureAwait(false);
			// No candidate produced any result.
			if (autoDiscoverResult == null)
				return AutoDiscoverResult.NotFound;
			// Only URIs from SCP are filtered. An untrusted certificate, or an Unauthorized answer
			// under default credentials, is treated as not found rather than surfaced.
			if (discoverable != null && uris.Contains(discoverable.Uri))
			{
				if (autoDiscoverResult.Status == AutoDiscoverStatus.SiteCertificateNotTrusted ||
					(autoDiscoverResult.Status == AutoDiscoverStatus.Unauthorized &&
					 request.Credentials == CredentialCache.DefaultNetworkCredentials))
					return AutoDiscoverResult.NotFound;
			}

			// Stays null when the best result came from a candidate with no stored arguments; the
			// recheck then returns the result unchanged.
			TryCreateAccountEventArgs settings1 = null;
			if (discoverable != null)
				settings.TryGetValue(discoverable, out settings1);
			autoDiscoverResult = await this.TryVerifyIntegratedAuthenticationAsync(
						autoDiscoverResult, settings1, request.Credentials,
						interactionController, token).ConfigureAwait(false);
			IEnumerable<Uri> untrustedList;
			// The untrusted list is gathered from this search only when it is fresh and ended with
			// an untrusted certificate. Otherwise the list from the previous result is carried
			// forward, or an empty one.
			if (request.LastResult?.Uri == null &&
				autoDiscoverResult.Status == AutoDiscoverStatus.SiteCertificateNotTrusted)
			{
				IEnumerable<Discoverable> list =
					(await uriDiscovery.GetUntrustedListAsync().ConfigureAwait(false));
				untrustedList = list.Select<Discoverable, Uri>(u => u.Uri);
			}
			else
				untrustedList = request.LastResult != null
					? request.LastResult.UntrustedUriList
					: Array.Empty<Uri>();

			autoDiscoverResult = autoDiscoverResult.WithUntrustedUriList(untrustedList);
			return autoDiscoverResult;
		}

		/// <summary>
		/// True when any MX exchange host ends with the Exchange Online Protection suffix. A failed
		/// lookup gives false.
		/// </summary>
		protected static bool IsHostedInExchangeOnline(string host)
		{
			IDnsService dns = DnsServiceFactory.Create();
			if (dns.TryGetMxRecords(host, out IReadOnlyList<netlib.Dns.Records.MXRecord> records))
				return records.Any(r => r.Exchange.EndsWith(".mail.protection.outlook.com",
					StringComparison.OrdinalIgnoreCase));
			return false;
		}

		/// <summary>
		/// Lazy iterator: the DNS query runs when the sequence is first enumerated, not when the
		/// method is called.
		/// </summary>
		protected static IEnumerable<Uri> GetSrvUris(string host)
		{
			IDnsService service = DnsServiceFactory.Create();
			if (!service.TryGetSrvRecords(
				$"_autodiscover._tcp.{host}",
				out IReadOnlyList<netlib.Dns.Records.SRVRecord> records
			))
				yield break;

			List<netlib.Dns.Records.SRVRecord> src =
				new(records);
			// Orders records by descending Priority value before building URIs.
			src.Sort((netlib.Dns.Records.SRVRecord a, netlib.Dns.Records.SRVRecord b) =>
				b.Priority - a.Priority);
			foreach (netlib.Dns.Records.SRVRecord item in src)
			{
				Uri uri;
				try
				{
					// Each SRV target becomes an https URL with the record's port and the standard
					// autodiscover XML path.
					uri = new UriBuilder(
						"https",
						item.NameNext,
						(int)item.Port,
						"/autodiscover/autodiscover.xml").Uri;
				}
				catch (UriFormatException)
				{
					// A target name that cannot form a URI is skipped instead of ending the
					// sequence.
					continue;
				}
				yield return uri;
			}
		}

		/// <summary>
		/// Yields at most one URI, read from an external setting keyed by the mail host; a missing
		/// or non-absolute value yields nothing.
		/// </summary>
		protected IEnumerable<Uri> GetCustomLocation(IAutoDiscoverInteractionController interactionController, string host)
		{
			string customLocation = interactionController.GetExternalSettingValue<string>(host, "", "Autodiscover");
			if (Uri.TryCreate(customLocation, UriKind.Absolute, out Uri uri))
				yield return uri;
		}
		/// <summary>
		/// The base implementation yields nothing, so the SCP list stays empty unless a derived
		/// class overrides this.
		/// </summary>
		protected virtual IEnumerable<Uri> GetScpUris(string domainName, string ldapPath = null, int maxHops = 3)
		{
			return Enumerable.Empty<Uri>();
		}
	}
}
