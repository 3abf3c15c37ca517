/*
 * Checks IMAP settings for a mail address by building candidate server, port, TLS and username
 * combinations and then trying each one on a throwaway connection. During a test the connection
 * reads the server's capabilities, may upgrade to TLS with STARTTLS, sends ID and authenticates.
 * The nested connection class fills its capability cache from CAPABILITY notifications that the
 * connection raises, so every capability check in Connect relies on a CAPABILITY command having
 * run first. TestConfiguration turns the exception type that Connect raises into a test result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Accounts.Test;
using RenriVel.Commands;
using RenriVel.Helpers;
using RenriVel.Imap.Base;
using RenriVel.Imap.Db;
using RenriVel.Mail;
using Microsoft.Win32.TaskScheduler;
using Sasl;
using Sasl.Mechanisms;
using AbortedException = RenriVel.ExceptionUtils.MailExceptions.AbortedException;
using ConnectionException = RenriVel.ExceptionUtils.MailExceptions.ConnectionException;
using Exception = RenriVel.ExceptionUtils.MailExceptions.Exception;
using LoginException = RenriVel.ExceptionUtils.MailExceptions.LoginException;
using SaslException = Sasl.SaslException;
using SocketException = RenriVel.ExceptionUtils.MailExceptions.SocketException;

namespace RenriVel.Imap
{
	/// <summary>
	/// Supplies the IMAP-specific parts of candidate generation, testing and URI display to the
	/// generic base tester.
	/// </summary>
	internal class ImapConfigurationTester : BaseMailConfigurationTester<IImapAccountConfiguration>
	{
		/// <summary>
		/// Wraps one Connection for a single configuration test and caches the capabilities that
		/// the server announces.
		/// </summary>
		protected class TestImapConnection : IDisposable
		{
			#region Fields (4) 

			/// <summary>
			/// Stays null until the first CAPABILITY notification arrives, and each later
			/// notification replaces it.
			/// </summary>
			private ImapCapabilities capabilities;
			private Connection connection;
			private IImapAccountConfiguration configuration;
			private TestWorkerStatus workerStatus;

			#endregion Fields 

			#region Constructors (1) 

			public TestImapConnection(IImapAccountConfiguration configuration, TestWorkerStatus workerStatus,
			                          int initialTimeout)
			{
				this.configuration = configuration;
				// The handlers are attached before Connect so that the capability list sent in
				// reply to the first CAPABILITY command is captured.
				connection = new Connection(initialTimeout);
				connection.Notification += Connection_Notification;
				connection.Disconnected += Connection_Disconnected;
				this.workerStatus = workerStatus;
			}

			#endregion Constructors 

			#region Properties (1) 

			/// <summary>
			/// Returns ImapCapabilities.Empty before any capabilities are known, so the
			/// HasCapability checks in Connect report false instead of failing on null.
			/// </summary>
			public ImapCapabilities Capabilities
			{
				get
				{
					if (capabilities != null)
					{
						return capabilities;
					}
					return ImapCapabilities.Empty;
				}
			}

			#endregion Properties 

			#region Methods (4) 

			public void Connect()
			{
				try
				{
					// connect
					try
					{
						// The last argument is true only for TLS on a dedicated port, so TLS
						// starts before any IMAP traffic.
						connection.Connect(configuration.Host, configuration.Port,
						                   configuration.SSL == TlsType.UseTlsOnSpecialPort);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						// A socket failure becomes the mail SocketException, which then passes
						// through the outer handler that closes the connection.
						throw new SocketException(null, Resources.Protocols.Imap_base.ConnectionFailed, ex.Message);
					}

					// invoke initial commands
					bool featuresRead = false;
					if (!featuresRead)
					{
						// The reply comes back as a notification handled by
						// Connection_Notification, which fills the capability cache used below; a
						// BYE status means the server refused the session.
						using (var f0 = new Command("CAPABILITY"))
						{
							BasicResponse fr0 = connection.RunCommand(f0);
							if (fr0.Status == "BYE")
							{
								throw new ConnectionException(null, Resources.Protocols.Imap_base.ConnectionFailed, fr0.Message);
							}
						}
					}

					// invoke STARTTLS
					if (configuration.SSL == TlsType.UseTlsAlways &&
					    !Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.StartTls))
					{
						// A configuration that requires TLS fails here, before credentials are
						// sent, when the server does not advertise STARTTLS.
						throw new ConnectionException(null, Resources.Protocols.Imap_base.CanTStartSecuredCommunication);
					}
					// STARTTLS runs for every TLS mode except plain text and dedicated-port TLS,
					// and only when the server advertises it.
					if ((configuration.SSL != TlsType.UseSolelyPlainTextCommunication) &&
					    (configuration.SSL != TlsType.UseTlsOnSpecialPort) &&
					    (Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.StartTls)))
					{
						// re-read capabilities after STARTTLS
						featuresRead = false;

						// invoke STARTLS
						BasicResponse sr0 = connection.StartTls(configuration.Host);

						// response have to be "OK"
						if (sr0.Status != "OK")
						{
							throw new ConnectionException(null, Resources.Protocols.Imap_base.CanTStartSecuredCommunication2, sr0.Message);
						}
						if (!featuresRead)
						{
							// Capabilities are read again because the server may announce a
							// different set once the channel is encrypted, and the notification
							// handler overwrites the cache.
							using (var f0 = new Command("CAPABILITY"))
							{
								connection.RunCommand(f0);
							}
						}
					}

					if (Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.Id))
					{
						// Identifies the client to servers that support ID, using the
						// application's product name and version.
						using (var idcmd = new Command("ID",
						                               new ListParameter(new QuotedParameter("name"),
						                                                 new QuotedParameter(Application.ProductName),
						                                                 new QuotedParameter("version"),
						                                                 new QuotedParameter(Application.ProductVersion),
						                                                 new QuotedParameter("GUID"),
						                                                 new QuotedParameter("1"))))
						{
							connection.RunCommand(idcmd);
						}
					}

					// did we login already (using pre-auth command or connection greeting)?
					if (connection.AuthenticationState == AuthenticationState.Unauthenticated)
					{
						// no, so do authentication

						Credentials credentials = new Credentials(configuration);

						// Stays null when the password is empty and the server does not offer
						// ANONYMOUS, which leads to the LoginException below.
						BasicResponse r0 = null;

						// If password is empty, then it is technically impossible
						// to support anonymous SASL authentication, becuause Sasl.ClientCredential is
						// derived from IPasswordSet. We have to use direct anonmymous authentication

						if (string.IsNullOrEmpty(credentials.Password))
						{
							// anonymous authentication is supported
							// and technically we are unable to call authentication through SASL ANONMYOUS
							// because password is not set

							if (Capabilities.AuthenticationSchemes.Contains("ANONYMOUS"))
							{
								// The ANONYMOUS mechanism is created directly because the SASL
								// factory path is used only when a password is present.
								SaslMechanism aListener = new Anonymous();
								r0 = connection.Authenticate(aListener,
								                             credentials);

							}
						}
						else
						{
							// Chooses a mechanism from the schemes the server advertises, or
							// returns null when none is supported.
							SaslMechanism mk = SaslFactory.GetMechanism(Capabilities.AuthenticationSchemes);

							if (mk != null)
							{
								r0 = connection.Authenticate(mk,
								                             credentials,
								                             Capabilities.HasCapability(
								                             	ImapCapabilities.BasicCapabilities.SaslIr));
							}

							// if authentication mechanism not found or authentication has failed
							if ((mk == null) || (r0.Status.Equals("BAD")))
							{
								// When the server advertises LOGINDISABLED there is no way left to
								// log in, so the test fails as a connection error and not as bad
								// credentials.
								if (!Capabilities.HasCapability(ImapCapabilities.BasicCapabilities.LoginDisabled))
								{
									r0 = connection.Login(credentials.UserName,
									                      credentials.Password);
								}
								else
								{
									// we totally cant login, anonymously or with username/password
									throw new ConnectionException(null, Resources.Protocols.Imap_base.AuthenticationAborted);
								}
							}
							if (r0.Status == "BYE")
							{
								throw new ConnectionException(null, string.Empty, r0.Message);
							}
						}

						// anyway, read authentication result and check if user is logged in
						if ((r0 == null) || (r0.Status != "OK"))
						{
							// Any reply other than OK, or no reply at all, is reported as a
							// credentials failure.
							throw new LoginException(null, "Login failed.", (r0 != null) ? r0.Message : string.Empty);
						}
					}
				}
				catch (System.Exception ex)
				{
					// failed, have to close connection
					connection.Close();
					// Aborted and connection exceptions are rethrown unchanged; every other
					// exception is wrapped in a SocketException that carries its message.
					if (ex is AbortedException || ex is ConnectionException)
					{
						throw; // avoid wrapping exceptions up
					}
					throw new SocketException(null, ex.Message);
				}
			}

			public void Dispose()
			{
				connection.Dispose();
			}

			/// <summary>
			///  Listen notifications to process them on the client side
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e">Contains notification type and another kind of notification data</param>
			private void Connection_Notification(object sender, NotificationEventArgs e)
			{
				// Only CAPABILITY notifications are handled, and all other keywords are ignored.
				switch (e.Notification.Keyword)
				{
					case "CAPABILITY":
						// parse capabilities
						capabilities = new ImapCapabilities((e.Notification as CapabilityNotification).Capabilities);
						break;
				}
			}

			/// <summary>
			/// Disconnection notification
			/// </summary>
			/// <param name="sender"></param>
			/// <param name="e">Contains Close reason and result</param>
			private void Connection_Disconnected(object sender, DisconnectEventArgs e)
			{
			}
			

			#endregion Methods 
		}

		public ImapConfigurationTester(MailAddress mailAddress)
			: base(mailAddress)
		{
		}

		public IList<ConfigurationCandidate<IImapAccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalCandidates)
		{
			// Uses the usernames that the base class derives from the address.
			return GenerateCandidates(password, additionalCandidates, GenerateUsernames());
		}

		/// <summary>
		/// Puts the imap. and mail. prefixes ahead of the base templates; {0} is filled with a
		/// domain.
		/// </summary>
		protected override IEnumerable<string> SubdomainsTemplates()
		{
			yield return "imap.{0}";
			yield return "mail.{0}";

			foreach (string baseTemplate in base.SubdomainsTemplates())
			{
				yield return baseTemplate;
			}
		}

		public IList<ConfigurationCandidate<IImapAccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalCandidates, IEnumerable<string> usernames)
		{
			return GenerateCandidates(password, additionalCandidates, usernames, null);
		}

		public override IList<ConfigurationCandidate<IImapAccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalCandidates, IEnumerable<string> usernames, bool includeAnonymous, IImapAccountConfiguration original)
		{
			// Passes the call on without the anonymous flag.
			return GenerateCandidates(password, additionalCandidates, usernames, original);
		}

		public IList<ConfigurationCandidate<IImapAccountConfiguration>> GenerateCandidates(string password, IEnumerable<string> additionalCandidates, IEnumerable<string> usernames, IImapAccountConfiguration original)
		{
			List<ConfigurationCandidate<IImapAccountConfiguration>> list = new List<ConfigurationCandidate<IImapAccountConfiguration>>();

			List<string> servers = new List<string>();
			if (additionalCandidates != null)
			{
				servers.AddRange(additionalCandidates);
			}
			// Explicit candidates come first, then template hosts for the address's domain and its
			// parent domains.
			servers.AddRange(SubdomainsCandidates(GenerateUpperDomains(Address.Host)));

			Dictionary<string, object> ipHashes = new Dictionary<string, object>();
			int candidatePriority = 0;
			foreach (string candidate in servers)
			{
				// A host whose address hash was already seen is skipped; a null hash is never
				// recorded, so such hosts are always kept.
				string hash = MailSettingsGuesser.GetIPv4AddressesHash(candidate);
				if (hash != null)
				{
					if (ipHashes.ContainsKey(hash))
					{
						continue;
					}
					ipHashes.Add(hash, null);
				}

				// The priority drops by 10 for each host kept, so the first host gets -10 and the
				// second gets -20.
				candidatePriority -= 10;

				// For each username this adds: the original port with STARTTLS (unless it is 143),
				// port 143 with STARTTLS, the original port with dedicated TLS (unless it is 993),
				// and port 993 with dedicated TLS. With an original port of 1143 and two usernames
				// that makes eight candidates per host; without an original it makes four.
				if (original != null && original.Port != 143)
				{
					foreach (string username in usernames)
					{
						list.Add(CreateTestAccount(username, password, candidate, original.Port, TlsType.UseTlsIfAvailable, original, candidatePriority));
					}
				}

				foreach (string username in usernames)
				{
					// port 143, tls if available
					list.Add(CreateTestAccount(username, password, candidate, 143, TlsType.UseTlsIfAvailable, original, candidatePriority));
				}

				if (original != null && original.Port != 993)
				{
					foreach (string username in usernames)
					{
						list.Add(CreateTestAccount(username, password, candidate, original.Port, TlsType.UseTlsOnSpecialPort, original, candidatePriority));
					}
				}

				foreach (string username in usernames)
				{
					// port 993, tls on special port
					list.Add(CreateTestAccount(username, password, candidate, 993, TlsType.UseTlsOnSpecialPort, original, candidatePriority));
				}
			}

			list.Sort();

			return list;
		}

		private ConfigurationCandidate<IImapAccountConfiguration> CreateTestAccount(string username, string password, string server, int port, TlsType tlsType, IImapAccountConfiguration original, int priority)
		{
			// The password flag is true whenever a password string is given; the priority is
			// copied from the original configuration, or 0 when there is none.
			var account = new ImapAccountConfiguration(original != null ? original.AccountName : null, username, password, password != null, true, original != null ? original.Priority : 0, server, port, tlsType, CredentialsModelTypes.UseAccountDefaults,
				new NotificationSettingCollection());

			account.AccountName = string.Format("Test Account {0}", ComposeConfigurationURI(account));

			return new ConfigurationCandidate<IImapAccountConfiguration>(account, priority);
		}

		public override ConfigurationTestResult TestConfiguration(IImapAccountConfiguration configuration,
																	System.Threading.CancellationToken token, Action<ConfigurationTestProgress> progress)
		{
			// we have to enable this configuration temporarily
			// to let it work
			configuration.Enabled = true;

			TestWorkerStatus workerStatus = new TestWorkerStatus(configuration.Account);

			// The using block disposes the connection on every path, including the early returns.
			using (TestImapConnection connection = new TestImapConnection(configuration, workerStatus, Timeout))
			{
				try
				{
					connection.Connect();

					return ConfigurationTestResult.Ok;
				}
				catch (SocketException)
				{
					// Catch order matters: socket and login failures get their own results before
					// the general mail Exception; exceptions that are not mail exceptions are not
					// caught here.
					return ConfigurationTestResult.Socket;
				}
				catch (LoginException)
				{
					return ConfigurationTestResult.InvalidCredentials;
				}
				catch (Exception)
				{
					return ConfigurationTestResult.Failed;
				}
			}
		}

		public override string GetConfigurationHost(IImapAccountConfiguration configuration)
		{
			return configuration.Host;
		}

		public override int GetConfigurationPort(IImapAccountConfiguration configuration)
		{
			return configuration.Port;
		}

		public override string ComposeConfigurationURI(IImapAccountConfiguration configuration)
		{
			// Only dedicated-port TLS shows as imaps; STARTTLS configurations still show imap.
			string scheme = configuration.SSL == TlsType.UseTlsOnSpecialPort ? "imaps" : "imap";

			string userName = string.Empty;

			CredentialsModelTypes credModel = configuration.AccountCredentialsModel;

			switch (credModel)
			{
				case CredentialsModelTypes.UseAccountDefaults:
					userName = configuration.Username;
					break;
				case CredentialsModelTypes.UseBindingAccount:
					userName = ((IBindableAccount) configuration.Account).BindingAccount.Configuration.Username;
					break;
			}
			return string.Format("{0}://{1}@{2}:{3}",
			                     scheme,
			                     userName,
			                     configuration.Host,
			                     configuration.Port);
		}

		#region Overrides of BaseMailConfigurationTester<IImapAccountConfiguration>

		public override string Protocol
		{
			get
			{
				// The protocol name that this tester reports to the base class.
				return "IMAP4";
			}
		}

		#endregion
	}
}
