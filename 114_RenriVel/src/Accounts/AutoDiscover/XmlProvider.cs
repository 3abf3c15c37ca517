/*
 * Turns the Protocol entries of an XML autodiscover response into one MailAccountConfiguration
 * that owns a list of per-protocol configurations. TryCreateAccount walks the entries once,
 * working out each one's login name and TLS mode and building the configuration its Type names. It
 * then picks which group leads the list: MSGraph first, then EXCH/EXPR, then IMAP or POP3 with
 * SMTP. DAV and XMPP entries are built through the two delegates given to the constructor, so a
 * subclass that passes null for one simply skips that entry type. If all the kept configurations
 * share one username, or the source is SSO, they are switched to the binding account's
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts.Mail;
using RenriVel.Mail;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.AirSync;
using RenriVel.Accounts.AutoDiscover;
using System.Xml.Serialization;
using RenriVel.Protocols.Imap;
using RenriVel.Protocols.Smtp;
using RenriVel.Protocols.Gdata;
using RenriVel.Protocols.Pop3;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.IO.Pipelines;

namespace RenriVel.Accounts.AutoDiscover
{
	/// <summary>
	/// 		Implements common functionality in XML based autodiscover providers.
	/// 	
	/// </summary>

	public abstract class XmlProvider : Provider
    {
        /// <summary>
        /// Namespace passed to XmlRoot on ProtocolXml, so XmlSerializer reads a Protocol root
        /// element only in this namespace.
        /// </summary>
        public const string OutlookResponseNamespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

        /// <summary>
        /// Factory for DAV-family entries; when null, DAV, WebDAV, CalDAV and CardDAV entries
        /// produce nothing.
        /// </summary>
        private readonly CreateCalDavConfiguration createCalDavConfiguration;
        /// <summary>
        /// Factory for XMPP entries; when null, XMPP entries are skipped with continue.
        /// </summary>
        private readonly CreateJabberAccountConfiguration createJabberAccountConfiguration;

        /// <summary>
        /// Either delegate may be null; it is only checked when an entry of its type is met.
        /// </summary>
        public XmlProvider(CreateCalDavConfiguration createCalDavConfiguration, CreateJabberAccountConfiguration createJabberAccountConfiguration)
        {
            this.createCalDavConfiguration = createCalDavConfiguration;
            this.createJabberAccountConfiguration = createJabberAccountConfiguration;
        }

        /// <summary>
        /// One Protocol element of the response. Missing child elements leave string fields null
        /// and int fields 0, and those defaults drive the fallbacks in TryCreateAccount.
        /// </summary>
        [XmlRoot("Protocol", Namespace = OutlookResponseNamespace)]
		public class ProtocolXml
        {
            public string Type;
            public string Server;
            public string ServerDN;
            public string ServerVersion;
            public string MdbDN;
            public string ASUrl;
            public string OOFUrl;
            public string OABUrl;
            public string UMUrl;
            public string EwsUrl;
            /// <summary>
            /// Copied unchanged into IMAP, POP3, SMTP and XMPP configurations, so an absent Port
            /// arrives there as 0.
            /// </summary>
            public int Port;
            public int DirectoryPort;
            public int ReferralPort;
            public string FBPublish;
            /// <summary>
            /// Read only when Encryption is empty; "on" in any case means TLS on a special port,
            /// any other value means TLS if available.
            /// </summary>
            public string SSL;
            /// <summary>
            /// Takes precedence over SSL; recognised values are none, ssl, tls and auto in any
            /// case.
            /// </summary>
            public string Encryption;
            public string TTL;
            /// <summary>
            /// Only "off" in any case makes SMTP anonymous; empty or any other value keeps
            /// authentication on.
            /// </summary>
            public string AuthRequired;
            public string AuthPackage;
            public string CertPrincipalName;
            public string LoginName;
			/// <summary>
			/// Tested for "on" when choosing the default login name, and for mere non-emptiness
			/// when splitting an XMPP login.
			/// </summary>
			public string DomainRequired;
			public string DomainName;
            /// <summary>
            /// Compared to exactly "on", case-sensitive, unlike the other switch fields.
            /// </summary>
            public string UsePOPAuth;

            /// <summary>
            /// Catches child elements that match no field above, so such elements end up here
            /// instead of being dropped.
            /// </summary>
            [XmlAnyElement]
            public object[] OtherXml;
        }

        /// <summary>
        /// Builds the account from the parsed entries. Returns success with the account when at
        /// least one configuration was kept, otherwise NotSupported.
        /// </summary>
        protected AutoDiscoverResult TryCreateAccount(string displayName, ProtocolXml[] protocols, MailAddress email, AuthenticationSource authenticationSource, bool isInternal, IInteractionController interactionController)
        {
            // Ordered output list; the slots below hold at most one configuration of each kind, so
            // a later entry of the same Type overwrites an earlier one.
            List<IBindableAccountConfiguration> configurations = new List<IBindableAccountConfiguration>();
            IBindableAccountConfiguration imapConfiguration = null;
            IBindableAccountConfiguration pop3Configuration = null;
            IBindableAccountConfiguration exchangeConfiguration = null;
            IBindableAccountConfiguration oabExchangeConfiguration = null;
            IBindableAccountConfiguration exprConfiguration = null;
            IBindableAccountConfiguration oabExprConfiguration = null;
            IBindableAccountConfiguration smtpConfiguration = null;
            IBindableAccountConfiguration graphConfiguration = null;
            IBindableAccountConfiguration smarterMailSettings = null;
            // DAV and GDATA configurations; like smarterMailSettings, these reach the output only
            // when neither MSGraph nor EXCH/EXPR was found.
            List<IBindableAccountConfiguration> types = new List<IBindableAccountConfiguration>();
			// Set by each SMTP entry, so the last SMTP entry decides it.
			bool usePOPLogin = false;

			foreach (ProtocolXml protocol in protocols)
            {
				IBindableAccountConfiguration configuration = null;

				string loginName = protocol.LoginName;

				if (loginName == null)
                {
					if (!string.IsNullOrEmpty(protocol.DomainRequired) && protocol.DomainRequired.Equals("on", StringComparison.InvariantCultureIgnoreCase))
                    {
                        loginName = email.Address;
                    }
                    else
                    {
                        loginName = email.User;
                    }
                }

                // Default TLS mode, kept when Encryption holds an unrecognised value or both
                // Encryption and SSL are empty.
                TlsType tlsKind = TlsType.UseTlsIfAvailable;
                
                if (!string.IsNullOrEmpty(protocol.Encryption))
                {
                    // Lower-casing makes the match case-insensitive.
                    switch (protocol.Encryption.ToLower())
                    {
                        case "none":
                            tlsKind = TlsType.NoTls;
                            break;
                        case "ssl":
                            tlsKind = TlsType.UseTlsOnSpecialPort;
                            break;
                        case "tls":
                            tlsKind = TlsType.UseTlsAlways;
                            break;
                        case "auto":
                            tlsKind = TlsType.UseTlsIfAvailable;
                            break;
                    }
                }
                else if (!string.IsNullOrEmpty(protocol.SSL))
                {
                    if (protocol.SSL.Equals("on", StringComparison.InvariantCultureIgnoreCase)) tlsKind = TlsType.UseTlsOnSpecialPort; else tlsKind = TlsType.UseTlsIfAvailable;
                }

                // Type is matched exactly and case-sensitively; a continue inside skips the rest
                // of this loop body, including the SmarterMail check and the add to
                // configurations.
                switch (protocol.Type)
                {
                    case "IMAP":
                        {
                            if (string.IsNullOrWhiteSpace(protocol.Server))
                            {
                                continue;
                            }

                            var imap = new RenriVel.Protocols.Imap.ImapAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false), true, 0, protocol.Server, protocol.Port, tlsKind, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection());

                            // Checks every entry in the response, not just this one, for a Type
                            // starting with X-ICEWARP in any case.
                            if (protocols.Any(p => p.Type?.StartsWith("X-ICEWARP", StringComparison.OrdinalIgnoreCase) ?? false))
								imap.ProviderName = "IceWarp";
                            
                            imapConfiguration = imap;
                            break;
                        }
                    case "POP3":
                        {
                            if (string.IsNullOrWhiteSpace(protocol.Server))
                            {
                                continue;
                            }

                            pop3Configuration = new Pop3AccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false), true, 0, protocol.Server, protocol.Port, tlsKind, CredentialsModelTypes.UseAccountDefaults, true, 7, true, new NotificationSettingCollection());
                            break;
                        }
                    case "SMTP":
                        {
                            if (string.IsNullOrWhiteSpace(protocol.Server))
                            {
                                continue;
                            }

							// Compared with ==, so "On" or "ON" leaves it false.
							usePOPLogin = protocol.UsePOPAuth == "on";

							bool authRequired = true;

							if (!string.IsNullOrEmpty(protocol.AuthRequired))
							{
								if (protocol.AuthRequired.Equals("off", StringComparison.InvariantCultureIgnoreCase)) authRequired = false;
							}

							// When AuthRequired is "off", SMTP is marked Anonymous, and that keeps
							// it out of credential binding further down.
							smtpConfiguration = (IBindableAccountConfiguration)new SmtpAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false), true, 0, protocol.Server, protocol.Port, tlsKind, authRequired ? CredentialsModelTypes.UseAccountDefaults : CredentialsModelTypes.Anonymous);
                            break;
                        }
                    case "DAV":
                    case "WebDAV":
                    case "CalDAV":
                    case "CardDAV":
                        {
                            // protocol.Type is passed as the last argument, so each DAV variant is
                            // created under its own key.
                            if (createCalDavConfiguration != null)
                            {
                                string url = protocol.Server?.Replace("{email}", email.Address);
                                if (!string.IsNullOrWhiteSpace(url))
                                {
                                    var calDAV = createCalDavConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false), true, url, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0, protocol.Type);
                                    types.Add(calDAV);
                                }
                            }

                            break;
                        }
                    case "XMPP":
                        {
							if (createJabberAccountConfiguration is null || string.IsNullOrWhiteSpace(protocol.Server)) 
								continue;

							// extract the username and domain if necessary
							// user@domain.example
							string username, domain;

							int atIndex = loginName.IndexOf('@');
							if (atIndex != -1)
							{
								username = string.IsNullOrEmpty(protocol.DomainRequired) ? loginName.Substring(0, atIndex) : loginName;
								domain = loginName.Substring(atIndex + 1);
							}
							else
							{
								username = loginName;
								// Without an @ the domain is the e-mail host when LoginName was
								// absent, or the entry's Server when LoginName was given.
								domain = protocol.LoginName is null ? email.Host : protocol.Server;
							}

							// useSSL is true only for the special-port TLS mode, so STARTTLS-style
							// modes pass false.
							configuration = createJabberAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, username, Sensitive.None, false), true, protocol.Server, protocol.Port, domain, tlsKind == TlsType.UseTlsOnSpecialPort, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection(), 0);
                            break;
                        }

                    case "AirSync":
                    case "DeltaSync":
                        // No Server check here, so a missing Server is passed on as null.
                        configuration = new AirSyncAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false), true, protocol.Server, 0);
                        break;

                    case "MSGraph":
                        // Uses an OAuth refresh token and is bound to the account from the start,
                        // unlike the password-based entries.
                        graphConfiguration = new RenriVel.Protocols.MSGraph.MSGraphAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.OAuthRefreshToken, loginName, Sensitive.None, false), true, 0, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection());
                        break;

                    case "RalroVan":
                        if (string.IsNullOrWhiteSpace(protocol.Server))
                        {
                            continue;
                        }

                        // The server's REST API is at the entry's server; its events feed is the API's "events".
                        configuration = new RenriVel.Protocols.RalroVan.RalroVanAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false), true, 0) { ServerUrl = protocol.Server, ServerSentEventsUrl = new Uri(new Uri(protocol.Server), "events").AbsoluteUri };
                        break;

                    case "EXCH":
                        // EXCH and EXPR credentials always use the full address, ignoring the
                        // computed loginName.
                        if (protocol.EwsUrl != null) exchangeConfiguration = new ExchangeAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.Address, Sensitive.None, false), true, protocol.EwsUrl, 0);
                        if (protocol.OABUrl != null) oabExchangeConfiguration = new RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.Address, Sensitive.None, false), true, protocol.OABUrl, 0);
                        break;

                    case "EXPR":
                        if (protocol.EwsUrl != null) exprConfiguration = new ExchangeAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.Address, Sensitive.None, false), true, protocol.EwsUrl, 0);
                        if (protocol.OABUrl != null) oabExprConfiguration = new RenriVel.Protocols.OfflineAddressBook.OabAccountConfiguration(email.Address, new CredentialsConfiguration(SecretType.Password, email.Address, Sensitive.None, false), true, protocol.OABUrl, 0);
                        break;

                    case "GDATA":
                        // Three GDATA configurations share one username; like DAV ones they are
                        // only used in the mail-server branch.
                        types.Add(new GdataContactsAccountConfiguration(email.Address, CredentialsConfiguration.FromUsername(loginName), true, 0));
                        types.Add(new GdataCalendarAccountConfiguration(email.Address, CredentialsConfiguration.FromUsername(loginName), true, 0));
                        types.Add(new GdataSettingsAccountConfiguration(email.Address, CredentialsConfiguration.FromUsername(loginName), true, 0));
                        break;

                    case "X-ICEWARP-LICENSE":
                        if (string.IsNullOrWhiteSpace(protocol.Server))
                        {
                            continue;
                        }

						// Without an interaction controller this yields null and nothing is added
						// for the entry.
						configuration = interactionController == null ? null : new RenriVel.Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration(email.Address, protocol.Server, new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, true), true, 0);
						break;
				}

				// The SmarterMail server's own APIs (settings the mail protocols lack) at the entry's server.
				if (protocol.Type != null && protocol.Type.StartsWith("X-SMARTERMAIL-EXT-APIS", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrWhiteSpace(protocol.Server))
					smarterMailSettings = new RenriVel.Protocols.SmarterMail.SmarterMailSettingsAccountConfiguration { ServerRoot = protocol.Server, Credentials = new CredentialsConfiguration(SecretType.Password, loginName, Sensitive.None, false) };

				// Only configurations held in this local reach the list here, in entry order;
				// these stay in the output whatever group is chosen below.
				if (configuration is not null) configurations.Add(configuration);
            }

            // Graph is preferred over Exchange and the mail servers: with it, SMTP and the other
            // entries are left out.
            if (graphConfiguration != null)
            {
                // Put ahead of the loop-added entries; the EXCH/EXPR, IMAP, POP3, SMTP, DAV, GDATA
                // and SmarterMail configurations are not added.
                configurations.Insert(0, graphConfiguration);
                smtpConfiguration = null;
            }
            else if (exprConfiguration != null || exchangeConfiguration != null)
            {
                // EXCH wins when the request was internal or no EXPR was built; for an external
                // request with both, EXPR is used. The matching OAB configuration goes right after
                // it at index 1.
                if (exchangeConfiguration != null && (isInternal || exprConfiguration == null))
                {
                    configurations.Insert(0, exchangeConfiguration);
                    if (oabExchangeConfiguration != null) configurations.Insert(1, oabExchangeConfiguration);
                }
                else if (exprConfiguration != null)
                {
                    configurations.Insert(0, exprConfiguration);
                    if (oabExprConfiguration != null) configurations.Insert(1, oabExprConfiguration);
                }

                smtpConfiguration = null;
            }
            else
            {
                // IMAP is preferred; POP3 is only used when no IMAP entry produced a
                // configuration.
                if (imapConfiguration != null) configurations.Insert(0, imapConfiguration); else if (pop3Configuration != null) configurations.Insert(0, pop3Configuration);
                if (smtpConfiguration != null)
                {
                    // SMTP goes right after the incoming server, or first when there is none.
                    configurations.Insert((imapConfiguration != null || pop3Configuration != null) ? 1 : 0, smtpConfiguration);
                    if (usePOPLogin)
                    {
                        // The record with-expression replaces only the username; it matters when
                        // entries carry different LoginName values.
                        if (imapConfiguration != null) smtpConfiguration.Credentials = smtpConfiguration.Credentials with { Username = imapConfiguration.Credentials.Username }; else if (pop3Configuration != null) smtpConfiguration.Credentials = smtpConfiguration.Credentials with { Username = pop3Configuration.Credentials.Username };
                    }
                }

                foreach (var item in types) configurations.Add(item);
                if (smarterMailSettings != null) configurations.Add(smarterMailSettings);
            }

            if (configurations.Count > 0)
            {
                // Username of the first, leading configuration, used as the reference for the
                // shared-username check.
                string previousUsername = configurations[0].Credentials.Username;
                bool exists = true;

                if (authenticationSource != AuthenticationSource.SSO)
                {
                    foreach (var configuration in configurations)
                    {
                        if (configuration.Credentials.Username != previousUsername)
                        {
                            exists = false;
                            break;
                        }
                    }
                }
                else
                {
                    // SSO sets MailboxId on both EXCH and EXPR configurations that were built,
                    // whichever one was chosen; the casts hold because both were created as
                    // ExchangeAccountConfiguration.
                    if (exchangeConfiguration != null) ((ExchangeAccountConfiguration)exchangeConfiguration).MailboxId = email.Address;
                    if (exprConfiguration != null) ((ExchangeAccountConfiguration)exprConfiguration).MailboxId = email.Address;
                }

				// Display name falls back to email.Name; the account's username starts as the full
				// address and is changed below only when exists holds.
				var accountConfiguration =
					new MailAccountConfiguration(email.Address, displayName ?? email.Name, email.Address, authenticationSource,
					new CredentialsConfiguration(SecretType.Password, email.Address, Sensitive.None, false), true, true, 0);

                foreach (var configuration in configurations) accountConfiguration.AccountConfigurations.Add(configuration);

                // Links each child back to the account, so it must run after the account has its
                // ConfigurationUID.
                configurations.ForEach(a => a.BindingConfigurationUID = accountConfiguration.ConfigurationUID);

                if (exists)
                {
                    foreach (var configuration in configurations)
                    {
                        // Anonymous configurations keep their own model and are never switched to
                        // Binding.
                        if ((authenticationSource == AuthenticationSource.SSO || configuration.Credentials.Username == previousUsername) && configuration.AccountCredentialsModel != CredentialsModelTypes.Anonymous)
                        {
                            configuration.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;
                        }
                    }

					// The account takes the shared username, so bound children sign in with the
					// same name they had.
					accountConfiguration.Credentials = accountConfiguration.Credentials with { Username = previousUsername };
                }

				// A Graph account signs in with the Microsoft provider's sign-in.
				if (graphConfiguration != null)
					accountConfiguration.ProviderName = "MSGraph";

				// Success wraps the account, which holds every kept configuration in the order
				// chosen above.
				return AutoDiscoverResult.CreateSuccess(accountConfiguration);
			}

			// Reached when no entry produced a configuration, for example an empty protocols array
			// or entries with only unknown types.
			return AutoDiscoverResult.NotSupported;
		}
	}
}
