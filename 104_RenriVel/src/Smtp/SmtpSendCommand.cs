/*
 * Sends a batch of mail items over one SMTP session. Execute opens the connection through Connect,
 * calls SendMessageProc for each item, ends with QUIT, and closes the streams in EndConnection
 * even when sending throws. Connect builds the stream stack (plain or implicit TLS), checks the
 * 220 greeting, runs SendGreetings to fill the capability fields, optionally upgrades with
 * StartTls, and authenticates through SASL. The reader, writer, stream and capability flags are
 * shared fields, so every helper relies on Connect having run first, and StartTls replaces them in
 * place. Every server exchange goes through SendCommand and ReadReply, which turn a possibly
 * multi-line reply into a code and its text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Authentication;
using System.Text;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Utils;
using System.Net.Sockets;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Mail;
using RenriVel.ErrorReporting;
using RenriVel.Imap;
using RenriVel.Imap.Base;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using Sasl;

namespace RenriVel.Smtp {
	/// <summary>
	/// Keeps the whole connection in instance fields, so one instance can serve only one Execute at
	/// a time.
	/// </summary>
	class SmtpSendCommand : Command {
		SmtpAccount account;
		Credentials credentials;
		/// <summary>
		/// Enumerated twice, once by Sum for the byte total and once by foreach for sending.
		/// </summary>
		IEnumerable<MailItem> items;

		/// <summary>
		/// Connection layers: netStream is either the socket stream or an SslStream over it, and
		/// rdStream and wrStream wrap netStream; StartTls swaps these upward.
		/// </summary>
		TcpClient server;
		Stream netStream;
		Encoding encoding;
		TextReader rdStream;
		TextWriter wrStream;

		/// <summary>
		/// Zero selects the plain TcpClient constructor in Connect instead of TcpClientUtils.
		/// </summary>
		readonly int initialTimeout;

		//Server capabilities
		string[] supportedAuthSchemes;
		/// <summary>
		/// Filled from the EHLO reply by SendGreetings and parsed again after STARTTLS.
		/// </summary>
		bool capabilityStartTls;
		bool capabilityBurl;
		bool capabilityDsn;
		bool capabilityEnhancedStatusCodes;
		/// <summary>
		/// Enables the SIZE parameter on MAIL FROM when the message size is known.
		/// </summary>
		bool capabilitySize;

		/// <summary>
		/// Raised once per item after SendMessageProc returns without throwing; items that fail
		/// with MailSendException do not raise it.
		/// </summary>
		public event EventHandler<ItemEventArgs<MailItem>> SentMails;

		public SmtpSendCommand(SmtpAccount account, Credentials credentials, IEnumerable<MailItem> items) : this(account, credentials, items, 0) {}

		public SmtpSendCommand(SmtpAccount account, Credentials credentials, IEnumerable<MailItem> items, int initialTimeout)
		{
			this.account = account;
			this.credentials = credentials;
			this.items = items;
			this.initialTimeout = initialTimeout;
		}

		public override void Execute(WorkerStatus status)
		{
			int count = 0;
			// Starts at 1 so the progress division in SendMessageProc never divides by zero when
			// every item has size 0.
			long totalBytes = 1;
			long uploadedBytes = 0;
			if(items is ICollection<MailItem>)
				count = ((ICollection<MailItem>) items).Count;
			if(account.Configuration.EnableLog)
				Tracing.InitializeLog();
			try {
				Connect(status);
				try {
					try {
						//Connected
						status.UpdateStatus(Resources.Protocols.Smtp_base.SendingMessages, "");
						// count stays 0 for an enumerable that is not a collection; Connect has
						// already set the maximum to 100 in that case.
						if(count != 0)
							status.ProgressMaximum = 100;
						// Example: items of 400 and 600 bytes give totalBytes 1001, so 500
						// uploaded bytes show as 49 percent.
						totalBytes += items.Sum(item => item.Size);
						foreach(MailItem item in items) {
							try {
								// Passed by ref so uploaded bytes add up across all items instead
								// of restarting per message.
								SendMessageProc(item, status, ref uploadedBytes, totalBytes);
								if(SentMails != null)
									SentMails(this, new ItemEventArgs<MailItem>(item));
							}
							catch(MailExceptions.MailSendException ex) {
								// The failure is reported and the transaction reset with RSET so
								// the next item starts fresh; if RSET is refused the method
								// returns without QUIT, while the finally blocks still close the
								// connection and fill the progress bar.
								status.ReportException(new MailExceptions.ItemOperationException(string.Format(Resources.Protocols.Smtp_base.CannotSendMessageDetail, ex.Message), item));
								if(!SendCommandAndCheckReply("RSET", 250))
									return;
							}
						}
						status.Progress = status.ProgressMaximum;
						//Logout
						SendCommandAndCheckReply("QUIT", 221);
						//Successfully disconnected
						status.UpdateStatus(Resources.Protocols.Smtp_base.DisconnectedCaption, string.Format(Resources.Protocols.Smtp_base.DisconnectedDetail, account.Configuration.AccountName));
					}
					catch(IOException ex) {
						// Read or write failures while sending are wrapped with the account so
						// callers receive a mail socket error.
						throw new MailExceptions.SocketException(account, string.Format(Resources.Protocols.Smtp_base.SendingMessagesFailed3, ex.Message));
					}
				}
				finally {
					// Runs on success, failure or abort, so the socket is released in every case.
					EndConnection();
				}
			}
			finally {
				status.Progress = status.ProgressMaximum;
			}
			// Not reached after the early return on a refused RSET or when an exception
			// propagates.
			status.Detail = Resources.Commands.Done;
			return;
		}

		void Connect(WorkerStatus status)
		{
			status.UpdateStatus(Resources.Protocols.Smtp_base.ConnectingCaption, string.Format(Resources.Protocols.Smtp_base.ConnectingDetail, account.Configuration.AccountName));
			status.Progress = 0;
			status.ProgressMaximum = 100;
			try {
				//1. Open TCP connection
				if(initialTimeout != 0)
					server = TcpClientUtils.CreateTcpClientWithTimeout(account.SMTPConfiguration.Host, account.SMTPConfiguration.Port, initialTimeout);
				else
					server = new TcpClient(account.SMTPConfiguration.Host, account.SMTPConfiguration.Port);
                // 30-second timeouts apply to all later blocking I/O, including the TLS handshake
                // and the message upload.
                server.ReceiveTimeout = server.SendTimeout = 30000;
                // Implicit TLS: the handshake happens before any SMTP exchange, in contrast to the
                // STARTTLS upgrade later in Connect.
                if (account.SMTPConfiguration.SSL == TlsType.UseTlsOnSpecialPort || account.SMTPConfiguration.SSL == TlsType.UseTlsLegacy) {
                    // Get certificate collection.
                    X509Certificate2Collection certificates = BrandingUtils.GetSMTPClientCertificateCollection(account.SMTPConfiguration.Host);
                    // Setup TLS
                    try {
                        // The SslStream owns the socket stream (leaveInnerStreamOpen is false), so
                        // closing it closes the socket stream too.
                        var stream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
                        // Offers client certificates from BrandingUtils; the last argument turns
                        // revocation checking off.
                        stream.AuthenticateAsClient(account.SMTPConfiguration.Host, certificates, SslProtocols.Ssl3 | SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
                        netStream = stream;
                    }
                    catch (AuthenticationException ex) {
                        var win32Exc = ex.InnerException as Win32Exception;
                        // On this native error code the handshake is retried once on a new TCP
                        // connection limited to SSL 3; if that retry fails, its exception goes to
                        // Connect's outer handlers rather than these catches.
                        if (win32Exc != null && win32Exc.NativeErrorCode == -2146893007) { // No common algorithm
                            server.Close();
                            if (initialTimeout != 0)
                                server = TcpClientUtils.CreateTcpClientWithTimeout(account.SMTPConfiguration.Host, account.SMTPConfiguration.Port, initialTimeout);
                            else
                                server = new TcpClient(account.SMTPConfiguration.Host, account.SMTPConfiguration.Port);
                            var stream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
                            stream.AuthenticateAsClient(account.SMTPConfiguration.Host, certificates, SslProtocols.Ssl3, false);
                            netStream = stream;
                        } else {
                            // Any other handshake failure is sent to error reporting, then
                            // rethrown as a connection error.
                            ErrorReporter er = new ErrorReporter(ex, false, true);
                            er.Report();
                            throw new MailExceptions.ConnectionException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
                        }
                    }
                    catch (Exception ex) {
                        // Non-handshake failures during TLS setup are reported and wrapped the
                        // same way.
                        ErrorReporter er = new ErrorReporter(ex, false, true);
                        er.Report();
                        throw new MailExceptions.ConnectionException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
                    }
                } else // Ordinary connection
					netStream = server.GetStream();
				encoding = new Trivial8BitEncoding();
				// The reader is unbuffered so it consumes no bytes beyond the greeting and EHLO
				// replies, which matters if the stream is later handed to a TLS handshake.
				rdStream = new UnbufferedTextReader(netStream);
				wrStream = new StreamWriter(netStream, encoding);
				//2. Read greetings
				int resultCode;
				string result;
				try {
					// A non-220 greeting, or ReadReply's synthetic 599 for a closed stream,
					// becomes a ConnectionException.
					result = ReadReply(out resultCode);
					if(resultCode != 220) {
						throw new MailExceptions.Exception(string.Format(Resources.Protocols.Smtp_base.InvalidServerReply, result));
					}
				} catch(MailExceptions.Exception ex) {
					throw new MailExceptions.ConnectionException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason3, ex.Message));
				}
				//3. Multiple greetings: Determine client's domain name and server's capabilities
				SendGreetings();
                //4. Get TLS if needed
                if ((account.SMTPConfiguration.SSL == TlsType.UseTlsIfAvailable && capabilityStartTls) || account.SMTPConfiguration.SSL == TlsType.UseTlsAlways)
					StartTls();
				else
					rdStream = new StreamReader(netStream);
				//5. Authenticate - if we do 
                if (((IBindableAccountConfiguration)account.SMTPConfiguration).AccountCredentialsModel != CredentialsModelTypes.Anonymous)
					Authenticate(status);
			} catch(SocketException ex) {
				throw new MailExceptions.SocketException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason3, ex.Message));
			} catch(SaslException ex) {
				throw new MailExceptions.ConnectionException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
			} catch(AuthenticationException ex) {
				throw new MailExceptions.ConnectionException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
            } catch (IOException ex) {
                throw new MailExceptions.SocketException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason6, ex.Message));
            } catch (ArgumentOutOfRangeException ex) {
                throw new MailExceptions.SocketException(account, string.Format(Resources.Protocols.Smtp_base.ConnectFailedWithReason6, ex.Message));
            }
            //Connected
            status.UpdateStatus(Resources.Protocols.Smtp_base.ConnectedCaption, string.Format(Resources.Protocols.Smtp_base.ConnectedDetail, account.Configuration.AccountName));
		}

		/// <summary>
		/// Lines of the form NNN-text continue a reply, and NNN text or a bare NNN ends it; the
		/// text after the four-character prefix of each line is joined with newlines and the code
		/// of the last line is returned. Example: "250-host" then "250 AUTH PLAIN" gives 250 and
		/// two text lines, "host" and "AUTH PLAIN".
		/// </summary>
		string ReadReply(out int resultCode)
		{
			string line;
			var resultBuffer = new StringBuilder();
			do {
				line = rdStream.ReadLine();
				if(account.Configuration.EnableLog)
					Trace.WriteLine("SMTP S: " + line);
				// A closed stream or a line under three characters returns code 599 with a message
				// instead of throwing, so callers treat it as a 5xx failure.
				if (line == null || line.Length < 3) {
					resultCode = 599;
					return Resources.Protocols.Smtp_base.UnexpectedEndOfStream;
				}
				// A three-character line has no text; longer lines drop the code and the separator
				// character.
				if (line.Length > 3)
					resultBuffer.AppendLine(line.Substring(4));
				// A non-numeric code throws instead of returning.
				if(!Int32.TryParse(line.Substring(0, 3), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out resultCode))
					throw new MailExceptions.Exception(string.Format(Resources.Protocols.Smtp_base.UnexpectedReplyFromTheServer, line));
			} while(line.Length > 3 && line[3] == '-'); //opakujeme, dokud server nevrátí kód konce odpovědi
			return resultBuffer.ToString();
		}

		void EndConnection()
		{
			// Only called after Connect succeeded, so the writer, stream and socket are all set;
			// an ObjectDisposedException from any of them is swallowed.
			try {
				wrStream.Close();
				netStream.Close();
				server.Close();
			} catch(ObjectDisposedException) { }
		}

		/// <summary>
		/// Determines the local host name, sends EHLO (LHLO or HELO) command to the initiate ESMTP session,
		/// retrieves supported capabilities.
		/// </summary>
		void SendGreetings()
		{
			int resultCode;

			//determine client's name
			string localHostName = null;
			//test local IP address
			IPEndPoint endPoint;
			// The client names itself by an address literal of its local endpoint, such as
			// [a.b.c.d] or [IPv6:...]; the DNS host name, then the machine name, are used only
			// when the endpoint is not IPv4 or IPv6.
			if((endPoint = server.Client.LocalEndPoint as IPEndPoint) != null)
			{
				if(endPoint.AddressFamily == AddressFamily.InterNetwork)
					localHostName = $"[{endPoint.Address}]";
				else if(endPoint.AddressFamily == AddressFamily.InterNetworkV6)
					localHostName = $"[IPv6:{endPoint.Address}]";
			}
			if(localHostName == null) {
				try {
					localHostName = System.Net.Dns.GetHostName();
				}
				catch(SocketException) {
					localHostName = Environment.MachineName;
				}
			}
			//send EHLO command:
			SendCommand("EHLO " + localHostName);

			string resultStr = ReadReply(out resultCode);

			//check result code
			if (resultCode >= 500) {
				//send LHLO command:
				SendCommand("LHLO " + localHostName);
				resultStr = ReadReply(out resultCode);
			}
			capabilityStartTls = false;
			capabilityBurl = false;
			capabilityDsn = false;
			capabilityEnhancedStatusCodes = false;
			supportedAuthSchemes = new string[0];
			// In a 2xx reply the first line is the server's name and each later line is one
			// capability keyword.
			if(resultCode >= 200 && resultCode < 300) {
				//server replies with its domain name followed by its capabilities
				TextReader rdCapaReply = new StringReader(resultStr);
				//get the domain name the server wants to be identified by
				rdCapaReply.ReadLine();
				string line;
				while((line = rdCapaReply.ReadLine()) != null) {
					//parse authentication schemes
					if(line.Length > 5 && line.Substring(0, 5) == "AUTH ") {
						// Example: "AUTH PLAIN LOGIN" gives {"PLAIN", "LOGIN"}; a later AUTH line
						// replaces earlier ones.
						supportedAuthSchemes = line.Substring(5).Split(' ');
					} else if(line == "STARTTLS") {
						capabilityStartTls = true;
					} else if(line == "BURL" || line.StartsWith("BURL ")) {
						capabilityBurl = true;
					} else if(line == "DSN") {
						capabilityDsn = true;
					} else if(line == "ENHANCEDSTATUSCODES") {
						capabilityEnhancedStatusCodes = true;
					} else if(line == "SIZE" || line.StartsWith("SIZE ")) {
						capabilitySize = true;
					}
				}
				return;
			} else if(resultCode >= 500 && resultCode < 600) {
				//try HELO command
				SendCommand("HELO " + localHostName);
				resultStr = ReadReply(out resultCode);
				//check result code
				if(resultCode >= 200 && resultCode < 300) {
					return;	//We are done here
				}
			}
			//elseways throw error
				throw new MailExceptions.OperationException(string.Format(Resources.Protocols.Smtp_base.SMTPServerDidnTLikeOur, resultStr));
		}

		/// <summary>
		///Request TLS over connection
		/// </summary>
		void StartTls()
		{
			// Called directly for UseTlsAlways, so this check rejects servers that did not
			// advertise STARTTLS.
			if(!capabilityStartTls)
				throw new MailExceptions.OperationException(Resources.Protocols.Smtp_base.SMTPServerDoesnTSupport);
			// The handshake starts on netStream right after the 220 reply, which relies on the
			// reader having buffered nothing beyond it.
			if(SendCommandAndCheckReply("STARTTLS", 220)) {
				// Create an SSL stream that will close the client's stream.
				var sslStream = new SslStream(netStream, false, CertificateValidationCallback);
				// Unlike implicit TLS, SSL 3 is not offered on this path.
				sslStream.AuthenticateAsClient(account.SMTPConfiguration.Host, BrandingUtils.GetSMTPClientCertificateCollection(account.SMTPConfiguration.Host), SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, false);
				netStream = sslStream;
				// The writer switches to ISO-8859-1 and the reader to a buffered StreamReader,
				// both over the encrypted stream.
				var isoStr = Encoding.GetEncoding("iso-8859-1");
				wrStream = new StreamWriter(netStream, isoStr);
				rdStream = new StreamReader(netStream);
			} else
				throw new MailExceptions.OperationException(Resources.Protocols.Smtp_base.SMTPSTARTTLSCommandFails);
			// EHLO is repeated because capabilities can differ over TLS; every field is parsed
			// again.
			SendGreetings();				//Server decides according to RFC3207 sec. 4.2
		}

		/// <summary>
		/// Loops until the server answers 235. Each round may prompt for credentials, then sends
		/// AUTH with an optional base64 initial response and answers 334 challenges. Some 5xx
		/// replies drop the mechanism and retry the next one with the same credentials; a 535 ends
		/// the round and prompts again, showing the server text as lastError.
		/// </summary>
		void Authenticate(WorkerStatus status)
		{
			bool authOK = false;
			int loginTry = 0;
			string lastError = null;
            var supportedInSMTP = new List<string>(supportedAuthSchemes);
            SaslMechanism mechanism;
			bool doNotSelectAnotherMechanism = false;
            // OAuth credentials always use XOAuth2 whether or not the server advertised it;
            // otherwise SaslFactory chooses from the AUTH list.
            if (credentials.IsOAuth)
                        mechanism = new XOAuth2();
            else mechanism = SaslFactory.GetMechanism(supportedInSMTP);
			if(mechanism == null)
				throw new MailExceptions.OperationException(Resources.Protocols.Smtp_base.SMTPServerDoesnTSupport2);
			while(!authOK) {
				if(!doNotSelectAnotherMechanism) {
					// Prompts on the first round only when no password is stored, on every later
					// round except right after a mechanism switch; declining aborts.
					if(!credentials.PasswordIsSet || loginTry > 0)
						if(!status.ReacquireCredentials(credentials, Resources.Protocols.Smtp_base.SMTP, lastError))
							throw new MailExceptions.AbortedException(Resources.Protocols.Smtp_base.AuthenticationAborted);
				}
				loginTry++;
				doNotSelectAnotherMechanism = false;
				SaslClient saslClient = mechanism.CreateClient(credentials, "smtp");
				string cmd = "AUTH " + mechanism.Name;
				if(saslClient.HasInitialResponse)
					cmd += " " + Convert.ToBase64String(saslClient.EvaluateChallenge(new byte[0]));
				SendCommand(cmd);
				string result;
				int resultCode;
				do {
					result = ReadReply(out resultCode);
					// Any 2xx ends the exchange; only 235 counts as success below.
					if(resultCode >= 200 && resultCode < 300)
						break;
					if(resultCode >= 500) {
						// These replies mean the mechanism cannot be used (an unknown command, an
						// enhanced 5.7.0 code, an unfinished OTP exchange, or a particular host
						// suffix), so it is removed and the next one tried.
						if(resultCode == 500 || 
						   (resultCode == 535 && capabilityEnhancedStatusCodes && result.StartsWith("5.7.0 ")) || 
							(resultCode == 535 && mechanism.Name == "OTP" && !saslClient.IsComplete) ||
							(resultCode == 535 && account.SMTPConfiguration.Host.EndsWith(".verizon.net"))) {
							supportedInSMTP.Remove(mechanism.Name);
							mechanism = SaslFactory.GetMechanism(supportedInSMTP);
							if(mechanism == null)
								throw new MailExceptions.OperationException(Resources.Protocols.Smtp_base.SMTPServerDoesnTSupport2);
							doNotSelectAnotherMechanism = true;
							break;	//End this mechanism try
						}

						// A 535, or a 501 with an enhanced 5.7.0 code, ends this round as failed
						// credentials so the outer loop prompts again.
						if(resultCode == 535 || (resultCode == 501 && capabilityEnhancedStatusCodes && result.StartsWith("5.7.0 ")))
							break;	//End of server negotiation - authentication failed
						// Any other 5xx stops authentication altogether.
						throw new MailExceptions.LoginException(account, string.Format(Resources.Protocols.Smtp_base.TheAuthenticationFailed3, result));
					}
					//else instance of new challenge
					byte[] challenge;
					try {
						// Other replies carry a base64 challenge; only a 334 gets a response and
						// another read, any other code ends the round as failed.
						challenge = Convert.FromBase64String(result);
					}
					catch(FormatException ex) {
						throw new MailExceptions.LoginException(account, string.Format(Resources.Protocols.Smtp_base.TheAuthenticationFailed3, ex.Message));
					}
					byte[] response = saslClient.EvaluateChallenge(challenge);
					if(resultCode == 334)
						SendCommand(Convert.ToBase64String(response));
				} while(resultCode == 334);
				if(resultCode == 235)
					authOK = true;
				else
					//trim \r\n on CRAM-MD5 fail as it messes up credentials reacquiring prompts
					lastError = result.TrimEnd('\r', '\n');
			}//while
		}

        /// <summary>
        /// Defers to the process-wide ServicePointManager callback when one is set, passing the
        /// configured host as sender; otherwise the handshake succeeds only with no policy errors.
        /// </summary>
        private bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
            var callback = System.Net.ServicePointManager.ServerCertificateValidationCallback;
            if (callback == null)
                return sslPolicyErrors == SslPolicyErrors.None;
            return callback(account.SMTPConfiguration.Host, certificate, chain, sslPolicyErrors);
        }

		/// <summary>
		/// Send given command to the server.
		/// </summary>
		/// <param name="command">Command string without the closing CRLF sequence</param>
		void SendCommand(string command)
		{
			wrStream.WriteLine(command);
			// Flushed at once because the server's reply is read next.
			wrStream.Flush();
			if(account.Configuration.EnableLog)
				Trace.Write("SMTP C: " + command + "\r\n");
		}

		/// <summary>
		/// Sends given command to the server and checks whether returned code equals to success code.
		/// </summary>
		bool SendCommandAndCheckReply(string command, out string reply, params int[] successCodes)
		{
			int resultCode;
			SendCommand(command);
			reply = ReadReply(out resultCode);
			// True when the reply code matches any listed code; the reply text is returned either
			// way.
			return Array.Exists(successCodes, code => resultCode == code);
		}


		/// <summary>
		/// Calls SendCommandAndCheckReply(string command, out string reply, params int[] successCodes), returning value.
		/// </summary>
		/// <param name="command">Command to execute.</param>
		/// <param name="successCodes">Codes regarded as success codes.</param>
		private bool SendCommandAndCheckReply(string command, params int[] successCodes)
		{
			string supresss;
			return SendCommandAndCheckReply(command, out supresss, successCodes);
		}

		/// <summary>
		/// Sends one message as a single SMTP transaction: MAIL FROM, a RCPT TO for each recipient,
		/// then BURL or DATA. A second pass happens only when BURL was refused; it repeats the
		/// transaction with mailSendedViaBurl set so the body goes through DATA.
		/// </summary>
		void SendMessageProc(IMail mail, WorkerStatus status, ref long uploadedBytes, long totalBytes)
		{
			bool mailSendedViaBurl = false;
			bool first = true;
			bool doSend = false;
			while(first || doSend) {
				first = false;
				doSend = false;
				//sestavit kolekci adresátů (výčet z kolekcí TO, CC a BCC
				MailAddress[] recs = new MailAddress[mail.Envelope.To.Count + mail.Envelope.CC.Count + mail.Envelope.Bcc.Count];
				mail.Envelope.To.CopyTo(recs, 0);
				mail.Envelope.CC.CopyTo(recs, mail.Envelope.To.Count);
				mail.Envelope.Bcc.CopyTo(recs, mail.Envelope.To.Count + mail.Envelope.CC.Count);
				////////////////////////////////////////////////
				//--------------- Mail command -----------------
				string reply;
				MailItem item = mail as MailItem;
				// DSN parameters are added only when the item asks for them and the server
				// advertised DSN.
				bool requestDsn = item != null && (item.Flags & MailFlags.RequestDsn) != 0 && capabilityDsn;
				string sendMailCmdLine = string.Format("MAIL FROM:<{0}>", mail.Envelope.From.IdnAddress);
				if(requestDsn)
					sendMailCmdLine += string.Format(" RET=FULL ENVID=<{0}>", mail.Envelope.MessageId);
				// SIZE is sent only for a positive size and only if the server advertised it.
				if(mail.Size > 0 && capabilitySize)
					sendMailCmdLine += string.Format(" SIZE={0}", mail.Size);
				if(!SendCommandAndCheckReply(sendMailCmdLine, out reply, 250))
					throw new MailExceptions.MailSendException(string.Format(Resources.Protocols.Smtp_base.FromFieldAddress0NotAccepted3, mail.Envelope.From.Address, reply));
				
				//Add an 'undeliverable mail' output if some addressees would not accept the mail
				//(but alllow sending to the rest)
				bool recipAccepted = false;
				List<KeyValuePair<MailAddress, string>> undeliv = new List<KeyValuePair<MailAddress, string>>();
				
				for(int r=0; r<recs.Length; r++) {
					// Single quotes around the address are trimmed.
					string smtpcmd = string.Format("RCPT TO:<{0}>", recs[r].IdnAddress.Trim('\''));
					if(requestDsn)
						smtpcmd += " NOTIFY=SUCCESS,FAILURE,DELAY";
					// A rejected recipient is recorded and shown, but sending goes on; the message
					// fails only if no recipient is accepted.
					if(!SendCommandAndCheckReply(smtpcmd, out reply, 250)) {
						undeliv.Add(new KeyValuePair<MailAddress, string>(recs[r], reply));
						status.Detail = string.Format(Resources.Protocols.Smtp_base.RecipientAddress0NotAccepted3, recs[r].Address, reply);
					}
					else
						recipAccepted = true;
				}
				if(!recipAccepted) {
					if(item != null)
						item.HasSendingFailed = true;
					if(recs.Length == 1)
						throw new MailExceptions.MailSendException(Resources.Protocols.Smtp_base.EmailRecipientNotAccepted);
					throw new MailExceptions.MailSendException(Resources.Protocols.Smtp_base.NoneOfTheRecipients);
				}
				if(item != null)	//successful send
					item.HasSendingFailed = false;

				// Builds a UTF-8 plain-text report of rejected recipients, from and to the
				// original sender, and files it in the sender account's Inbox; this happens before
				// the body is sent, so the report exists even if DATA later fails.
				if(undeliv.Count > 0) {
					//generate mail
					StringBuilder bld = new StringBuilder();
					bld.Append(Resources.Protocols.Smtp_base.UndeliverableMailBodyHeader);

					foreach(var x in undeliv) {
						bld.AppendFormat(Resources.Protocols.Smtp_base.UndeliverableMailBodyRecipient, x.Key.Address, x.Value);
                    }
                    bld.Append(Resources.Protocols.Smtp_base.UndeliverableMailBodyFooter);
					var undelivMime = new RenriVel.Mail.MailComposer.MimePart(System.Text.Encoding.UTF8.GetBytes(bld.ToString()));
					undelivMime.MediaType = "text/plain";
					undelivMime.CharSet = "utf-8";
					
					var undelivMail = new RenriVel.Mail.MailComposer(
						new RenriVel.Mail.MailEnvelope(
							DateTime.UtcNow, string.Format(Resources.Protocols.Smtp_base.UndeliverableMailSubject, mail.Envelope.Subject), 
							mail.Envelope.From, mail.Envelope.From, mail.Envelope.From, //sender reply-to
							new RenriVel.Mail.MailAddressCollection(mail.Envelope.From), 	//to
							new RenriVel.Mail.MailAddressCollection(),					//cc
							new RenriVel.Mail.MailAddressCollection(),					//bcc
							new Mail.MessageIdCollection(),
							new Mail.MessageIdCollection(),
							new Mail.MessageId()), undelivMime);
					
					//Associate to the account the mail belongs to
					var acc = AccountUtils.GetMailAccount(mail);
					acc.GetSpecialFolder(SpecialFolderType.Inbox, true).MailItems.Add(new MailItem(undelivMail));
				}
				
				////////////////////////////////////////////////
				//--------------- BURL -------------------------
				if(capabilityBurl && !mailSendedViaBurl && item != null && mail.Envelope.Bcc.Count == 0) {
					var burl = item.GetUrl();
					if(burl != null) {
						// An accepted BURL ends the loop without uploading the body or updating
						// progress; a refusal restarts from MAIL FROM and uses DATA on that pass.
						if(SendCommandAndCheckReply($"BURL {burl} LAST", out reply, 250))
							break;  //Mail and its recipients were successfully accepted, break the loop and go on with next mails
						mailSendedViaBurl = true;
						doSend = true;
						continue;
					}
				}
				////////////////////////////////////////////////
				//--------------- Data -------------------------
				if(!SendCommandAndCheckReply("DATA", out reply, 354))
					throw new MailExceptions.MailSendException(string.Format(Resources.Protocols.Smtp_base.EmailBodyNotAcceptedWith3, reply));
				Encoding iso = Encoding.GetEncoding("iso-8859-1");
				string line;
				// Reading as ISO-8859-1 maps each byte to one character.
				using(var rd = new StreamReader(new MailView(mail).GetStream(StreamOptions.NativeNewLine), iso)) {
					while((line = rd.ReadLine()) != null) {
						//abort the operation
						if(IsAborted())
							throw new MailExceptions.AbortedException("Mail send aborted");
						// Dot-stuffing: a leading dot is doubled so the server does not take the
						// line as the end of the data.
						if(line.StartsWith("."))
							wrStream.Write('.');
						wrStream.WriteLine(line);
						// The 2 counts the line break, so a 78-character line adds 80; progress is
						// clamped to 0 to 100.
						uploadedBytes+= line.Length + 2;
						int progress = Math.Max(0, Math.Min((int)(((double)uploadedBytes) / totalBytes * 100), 100));
						status.Progress = progress;
					}
				}
				SendCommand("");
				// A lone dot ends the data; only 250 means the server accepted the message.
				if(!SendCommandAndCheckReply(".", out reply, 250))
					throw new MailExceptions.MailSendException(string.Format(Resources.Protocols.Smtp_base.EmailBodyNotAcceptedWith6, reply));
			}//while doSend
		}
	}
}//End of namespace
