/*
 * Sends a batch of mail items to an SMTP server over one connection and reports progress,
 * per-message failures and completion through a WorkerStatus. Execute calls Connect, which opens
 * TCP, optionally wraps it in TLS, reads the 220 banner, sends EHLO/LHLO/HELO, optionally upgrades
 * with STARTTLS, and authenticates through a SASL mechanism. Each message then goes through
 * SendMessageProc, which sends MAIL FROM and RCPT TO, and then either BURL or DATA. The capability
 * flags that SendGreetings parses from the server's reply decide which protocol extensions the
 * later steps use. The reader and writer fields are replaced whenever the underlying stream
 * changes, so every command must go through them after Connect has set them.
 */
namespace RenriVel.Protocols.Smtp
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using RenriVel.Accounts;
	using RenriVel.Commands;
	using RenriVel.Mail;
	using RenriVel.Storage;
	using RenriVel.Storage.Application;
	using RenriVel.Storage.Application.Mail;
	using RenriVel.Storage.Mail.Data;
	using System.ComponentModel;
	using System.IO;
	using System.Net;
	using System.Net.Security;
	using System.Net.Sockets;
	using System.Security.Authentication;
	using System.Security.Cryptography.X509Certificates;
	using System.Text;
	using RenriVel.Streams;
	using Sasl;
	using Protocols = Resources.Protocols;
	using Protocols.Imap;

	/// <summary>
	/// A single-use command: it holds one connection's state in fields, so each Execute opens a new
	/// connection and closes it again in EndConnection.
	/// </summary>
	public class SmtpSendCommand : Command
    {
		/// <summary>
		/// Raised once for each message that SendMessageProc finishes without throwing, whether the
		/// server accepted it by DATA or by BURL.
		/// </summary>
		public event EventHandler<ItemEventArgs<IMail>> SentMails;

		/// <summary>
		/// Null when the second constructor is used, so ReadReply and SendCommand check it before
		/// logging, and exceptions built from it then carry no account.
		/// </summary>
		private readonly SmtpAccount account;
		private readonly IInteractionController interactionController;
		private readonly SmtpAccountConfiguration accountConfiguration;
		private readonly ICredentials credentials;
		private readonly IEnumerable<IMail> items;

		/// <summary>
		/// Set by Connect; its socket's local endpoint supplies the EHLO argument.
		/// </summary>
		private TcpClient server;
		/// <summary>
		/// Starts as the raw network stream and is replaced by an SslStream for implicit TLS or
		/// after STARTTLS; rdStream and wrStream are always rebuilt on top of the current value.
		/// </summary>
		private Stream netStream;
		private Encoding encoding;
		private TextReader rdStream;
		private TextWriter wrStream;

		/// <summary>
		/// Zero means Connect uses the plain TcpClient constructor; any other value goes to
		/// TcpClientUtils as the connect timeout.
		/// </summary>
		private readonly int initialTimeout;

		// AUTH
		private string[] supportedAuthSchemes;

		// STARTTLS
		private bool capabilityStartTls;

		// BURL
		private bool capabilityBurl;

		// DSN
		private bool capabilityDsn;

		// ENHANCEDSTATUSCODES
		private bool capabilityEnhancedStatusCodes;

		// SIZE
		private bool capabilitySize;

		/// <summary>
		/// Passes zero as the timeout, so this path connects without a connect timeout, and only
		/// afterwards stores the account for logging and error reporting.
		/// </summary>
		public SmtpSendCommand(SmtpAccount account, ICredentials credentials, IEnumerable<IMail> items)
            : this(account.SMTPConfiguration, account.Controller, credentials, items, 0)
        {
            this.account = account;
        }

        public SmtpSendCommand(SmtpAccountConfiguration accountConfiguration, IInteractionController interactionController, ICredentials credentials, IEnumerable<IMail> items, int initialTimeout)
        {
            this.accountConfiguration = accountConfiguration;
            this.interactionController = interactionController;
            this.credentials = credentials;
            this.items = items;
            this.initialTimeout = initialTimeout;
        }

        /// <summary>
        /// Runs the whole session: it connects, sends every item, sends QUIT, and always closes the
        /// connection and fills the progress bar, even when it throws.
        /// </summary>
        public override void Execute(WorkerStatus status)
        {
            int count = 0;
            // Starts at 1 rather than 0, so the percentage division in SendMessageProc never
            // divides by zero, even when every item's size is 0. For example, two items of 500
            // bytes give a total of 1001.
            long totalSize = 1;
            long uploadedBytes = 0;

            // A count is known only when the items form a collection; a plain enumerable leaves
            // count at 0, and ProgressMaximum then keeps the 100 that Connect set.
            var itemsAsCollection = items as ICollection<IMail>;
            if (itemsAsCollection != null)
                count = itemsAsCollection.Count;

            try
            {
                Connect(status);

                try
                {
                    status.UpdateStatus(Protocols.Smtp_base.SendingMessages, "");
                    if (count != 0)
                        status.ProgressMaximum = 100;

                    // Note that items is enumerated here and again by the loop below, so the
                    // sequence must yield the same items on both passes.
                    totalSize += items.Sum(item => item.Size);

                    foreach (var item in items)
                    {
                        try
                        {
                            // uploadedBytes is passed by ref so the progress percentage builds up
                            // across all messages instead of restarting for each one.
                            SendMessageProc(item, status, ref uploadedBytes, totalSize);
                            if (SentMails != null)
                                SentMails(this, new ItemEventArgs<IMail>(item));
                        }
                        catch (MailSendException sendException)
                        {
                            // A failure for one message is reported against that item and does not
                            // stop the batch. RSET then clears the server's half-finished
                            // transaction before the next MAIL FROM.
                            status.ReportException(new ItemOperationException(string.Format(Protocols.Smtp_base.CannotSendMessageDetail, sendException.Message), item));
                            // If even RSET is refused, the session is abandoned without QUIT; the
                            // finally blocks still close the connection and set the progress to
                            // full, but the final "done" detail is skipped.
                            if (!SendCommandAndCheckReply("RSET", 250))
                                return;
                        }
                    }

                    status.Progress = status.ProgressMaximum;

                    SendCommandAndCheckReply("QUIT", 221);

                    status.UpdateStatus(Protocols.Smtp_base.DisconnectedCaption, string.Format(Protocols.Smtp_base.DisconnectedDetail, accountConfiguration.AccountName));
                }
                catch (IOException e)
                {
                    // Only IOExceptions raised while sending are wrapped as account socket errors;
                    // other exceptions, such as an aborted send, pass through unchanged after
                    // EndConnection runs.
                    throw new RenriVel.Accounts.SocketException(account, string.Format(Protocols.Smtp_base.SendingMessagesFailed3, e.Message));
                }
                finally
                {
                    EndConnection();
                }
            }
            finally
            {
                status.Progress = status.ProgressMaximum;
            }

            status.Detail = Protocols.Common.Done;
        }

        /// <summary>
        /// Leaves the command connected, greeted and, unless the account is set to no
        /// authentication, authenticated. Low-level socket, TLS, SASL and I/O errors are turned
        /// into the account's connection or socket exceptions.
        /// </summary>
        private void Connect(WorkerStatus status)
        {
            status.UpdateStatus(Protocols.Smtp_base.ConnectingCaption, string.Format(Protocols.Smtp_base.ConnectingDetail, accountConfiguration.AccountName));
            status.Progress = 0;
            status.ProgressMaximum = 100;

            try
            {
                if (initialTimeout != 0)
                {
                    server = TcpClientUtils.CreateTcpClientWithTimeout(accountConfiguration.Host, accountConfiguration.Port, initialTimeout);
                }
                else
                {
                    server = new TcpClient(accountConfiguration.Host, accountConfiguration.Port);
                }

                // Both timeouts are 30000 ms (30 s), so a server that stops answering makes
                // ReadLine or Write fail instead of blocking forever.
                server.ReceiveTimeout = server.SendTimeout = 30000;

                // Ssl and Implicit mean TLS from the first byte, so the handshake comes before the
                // server's banner is read. The Explicit modes instead start in plain text and
                // upgrade later in StartTls.
                if (accountConfiguration.SSL == TlsType.Ssl || accountConfiguration.SSL == TlsType.Implicit)
                {
                    try
                    {
                        // Always allows TLS 1.0, and adds TLS 1.1 and 1.2 only when the
                        // SslProtocols enum of the running framework defines them.
                        SslProtocols protocols = SslProtocols.Tls;
                        foreach (object currentProtocol in System.Enum.GetValues(typeof(SslProtocols)))
                        {
                            if ((int)currentProtocol == (int)SslProtocols.Tls11)
                            {
                                protocols |= SslProtocols.Tls11;
                            }
                            else if ((int)currentProtocol == (int)SslProtocols.Tls12)
                            {
                                protocols |= SslProtocols.Tls12;
                            }
                        }

                        SslStream sslStream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
                        // Passing the configured host makes the server certificate be checked
                        // against that name, with CertificateValidationCallback having the final
                        // word.
                        sslStream.AuthenticateAsClient(accountConfiguration.Host, null, protocols, false);
                        netStream = sslStream;
                    }
                    catch (AuthenticationException e)
                    {
                        interactionController.ReportSilentError(e);
                        throw new RenriVel.Accounts.ConnectionException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason3, e.Message), e);
                    }
                    catch (Exception e)
                    {
                        interactionController.ReportSilentError(e);
                        throw new RenriVel.Accounts.ConnectionException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason3, e.Message), e);
                    }
                }
                else
                {
                    netStream = server.GetStream();
                }

                // Before any STARTTLS, reads go through an unbuffered reader, so no bytes beyond
                // the current reply line are taken from netStream before the TLS layer may take it
                // over.
                encoding = new Trivial8BitEncoding();
                rdStream = new UnbufferedTextReader(netStream);
                wrStream = new StreamWriter(netStream, encoding);

                int resultCode;
                // RFC 5321 requires the opening greeting to be code 220. Any other code, including
                // the 599 that ReadReply gives for a closed stream, ends the connection attempt.
                string welcomeMessage = ReadReply(out resultCode);
                if (resultCode != 220)
                {
                    throw new RenriVel.Accounts.ConnectionException(account, string.Format(Protocols.Smtp_base.InvalidServerReply, welcomeMessage));
                }

                SendGreetings();

                // ExplicitIfAvailable upgrades only if EHLO advertised STARTTLS. Explicit always
                // tries, and StartTls throws when the capability is missing.
                if ((accountConfiguration.SSL == TlsType.ExplicitIfAvailable && capabilityStartTls) || accountConfiguration.SSL == TlsType.Explicit)
                {
                    StartTls();
                }
                else
                {
                    // With no TLS upgrade, the unbuffered reader is swapped for a buffered
                    // StreamReader for the rest of the session.
                    rdStream = new StreamReader(netStream);
                }

                if (accountConfiguration.AccountCredentialsModel != CredentialsModelTypes.NoAuthentication)
                    Authenticate(status);
            }
            catch (System.Net.Sockets.SocketException e)
            {
                throw new RenriVel.Accounts.SocketException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason3, e.Message));
            }
            catch (Sasl.SaslException e)
            {
                throw new RenriVel.Accounts.ConnectionException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason3, e.Message), e);
            }
            catch (AuthenticationException e)
            {
                throw new RenriVel.Accounts.ConnectionException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason3, e.Message), e);
            }
            catch (IOException e)
            {
                throw new RenriVel.Accounts.SocketException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason6, e.Message));
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new RenriVel.Accounts.SocketException(account, string.Format(Protocols.Smtp_base.ConnectFailedWithReason6, e.Message));
            }

            status.UpdateStatus(Protocols.Smtp_base.ConnectedCaption, string.Format(Protocols.Smtp_base.ConnectedDetail, accountConfiguration.AccountName));
        }

        /// <summary>
        /// Reads one complete, possibly multi-line reply and returns its text without the codes.
        /// For example, the lines "250-host", "250-STARTTLS" and "250 SIZE 1000" give code 250 and
        /// the text "host", "STARTTLS", "SIZE 1000", one per line.
        /// </summary>
        string ReadReply(out int resultCode)
        {
            string str;
            StringBuilder textBuffer = new StringBuilder();

            do
            {
                str = rdStream.ReadLine();

                if (account != null && account.LoggingStream != null)
                {
                    account.LoggingStream.WriteLine("SMTP S: " + str);
                }

                // A closed stream, or a line shorter than three characters, is reported as the
                // made-up code 599 with an end-of-stream message instead of throwing, so callers
                // treat it like a permanent failure.
                if (str == null || str.Length < 3)
                {
                    resultCode = 599;
                    return Protocols.Smtp_base.UnexpectedEndOfStream;
                }

                // Text starts at index 4, after the three digits and the separator; a bare "250"
                // adds no text.
                if (str.Length > 3)
                {
                    textBuffer.AppendLine(str.Substring(4));
                }

                // The first three characters must be an integer, otherwise the reply counts as a
                // protocol error and throws; the code of the last line is the one returned.
                if (!int.TryParse(str.Substring(0, 3), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out resultCode))
                {
                    throw new RenriVel.Accounts.AccountException(account, string.Format(Protocols.Smtp_base.UnexpectedReplyFromTheServer, str));
                }
            } while (str.Length > 3 && str[3] == '-');

            return textBuffer.ToString();
        }

        /// <summary>
        /// Closes the writer, the stream and the client in that order; ObjectDisposedException is
        /// ignored because closing the writer may already have disposed the stream beneath it.
        /// </summary>
        private void EndConnection()
        {
            // Close streams, if they are allocated
            try
            {
                wrStream.Close();
                netStream.Close();
                server.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Introduces the client and rebuilds every capability flag from the reply. It is called
        /// after the banner and again after STARTTLS, so the flags always describe the current
        /// stage of the connection.
        /// </summary>
        private void SendGreetings()
        {
            int code;
            string greetings = null;
            IPEndPoint endPoint = server.Client.LocalEndPoint as IPEndPoint;
            if (endPoint != null)
            {
                if (endPoint.AddressFamily == AddressFamily.InterNetwork)
                {
                    // IPv4 valid format
                    greetings = string.Format("[{0}]", endPoint.Address);
                }
                else if (endPoint.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    // IPv6 valid format
                    greetings = string.Format("[IPv6:{0}]", endPoint.Address);
                }
            }
            if (greetings == null)
            {
                try
                {
                    greetings = Dns.GetHostName();
                }
                catch (System.Net.Sockets.SocketException)
                {
                    greetings = Environment.MachineName;
                }
            }

            SendCommand("EHLO " + greetings);
            string reply = ReadReply(out code);
            // A 5xx reply to EHLO leads to a second try with LHLO, the LMTP greeting, before
            // falling back to HELO below.
            if (code >= 500)
            {
                SendCommand("LHLO " + greetings);
                reply = ReadReply(out code);
            }

            capabilityStartTls = false;
            capabilityBurl = false;
            capabilityDsn = false;
            capabilityEnhancedStatusCodes = false;
            supportedAuthSchemes = new string[0];
            // The first line of a 2xx reply is the server's name, so it is skipped; each remaining
            // line is one extension keyword with optional parameters, matched exactly and
            // case-sensitively.
            if (code >= 200 && code < 300)
            {
                StringReader stringReader = new StringReader(reply);
                stringReader.ReadLine();
                string line;
                while ((line = stringReader.ReadLine()) != null)
                {
                    if (line.Length > 5 && line.Substring(0, 5) == "AUTH ")
                    {
                        // The rest of the AUTH line is split on spaces into mechanism names, for
                        // example "AUTH PLAIN LOGIN" gives ["PLAIN", "LOGIN"]. A later AUTH line
                        // replaces an earlier one.
                        supportedAuthSchemes = line.Substring(5).Split(' ');
                    }
                    else if (line == "STARTTLS")
                    {
                        capabilityStartTls = true;
                    }
                    else if (line == "BURL" || line.StartsWith("BURL "))
                    {
                        capabilityBurl = true;
                    }
                    else if (line == "DSN")
                    {
                        capabilityDsn = true;
                    }
                    else if (line == "ENHANCEDSTATUSCODES")
                    {
                        capabilityEnhancedStatusCodes = true;
                    }
                    else if (line == "SIZE" || line.StartsWith("SIZE "))
                    {
                        capabilitySize = true;
                    }
                }
                return;
            }
            else if (code >= 500 && code < 600)
            {
                SendCommand("HELO " + greetings);
                reply = ReadReply(out code);
                if (code >= 200 && code < 300)
                {
                    return;
                }
            }
            // Reached when EHLO/LHLO gave a code that is neither 2xx nor 5xx, or when HELO also
            // failed; the last reply text goes into the message.
            throw new OperationException(string.Format(Protocols.Smtp_base.SMTPServerDidnTLikeOur, reply));
        }

        /// <summary>
        /// Upgrades the plain connection to TLS on the same socket. It sends STARTTLS, expects 220,
        /// runs the client handshake with the same protocol set as implicit TLS, and then greets
        /// again.
        /// </summary>
        private void StartTls()
        {
            if (!capabilityStartTls)
            {
                throw new OperationException(Protocols.Smtp_base.SMTPServerDoesnTSupport);
            }

            if (SendCommandAndCheckReply("STARTTLS", 220))
            {
                var protocols = SslProtocols.Tls;
                foreach (object currentProtocol in Enum.GetValues(typeof(SslProtocols)))
                {
                    if ((int)currentProtocol == (int)SslProtocols.Tls11)
                    {
                        protocols |= SslProtocols.Tls11;
                    }
                    else if ((int)currentProtocol == (int)SslProtocols.Tls12)
                    {
                        protocols |= SslProtocols.Tls12;
                    }
                }

                SslStream sslStream = new SslStream(netStream, false, CertificateValidationCallback);
                sslStream.AuthenticateAsClient(accountConfiguration.Host, null, protocols, false);
                netStream = sslStream;

                // ISO-8859-1 maps each byte to one character and back, so commands and the Latin-1
                // message lines written later reach the wire byte for byte.
                var encodingname = Encoding.GetEncoding("iso-8859-1");
                wrStream = new StreamWriter(netStream, encodingname);
                // Reader and writer are rebuilt because the old ones wrap the plain stream; any
                // later use of the old ones would bypass TLS.
                rdStream = new StreamReader(netStream);
            }
            else
            {
                throw new OperationException(Protocols.Smtp_base.SMTPSTARTTLSCommandFails);
            }

            // After TLS negotiation the connection must be reinitialised
            SendGreetings();
        }

        /// <summary>
        /// Loops until the server answers 235. A password rejection prompts again for credentials
        /// through the interaction controller, and a rejection that points at the mechanism moves
        /// to the next mechanism without prompting.
        /// </summary>
        private void Authenticate(WorkerStatus status)
        {
            bool authenticated = false;
            int retry = 0;
            string lastReply = null;
            bool restartAuth = false;
            // A working copy of the advertised schemes, so rejected mechanisms can be removed and
            // SaslFactory asked again for a choice among the rest.
            var supportedAuthSchemesList = new List<string>(supportedAuthSchemes);
            SaslMechanism mech;

            // OAuth credentials always use XOAUTH2, whether or not the server listed it in its
            // AUTH line.
            if (credentials.IsOAuth)
            {
                mech = new XOAuth2();
            }
            else
            {
                mech = SaslFactory.GetMechanism(supportedAuthSchemesList);
            }

            if (mech == null)
            {
                throw new OperationException(Protocols.Smtp_base.SMTPServerDoesnTSupport2);
            }

            while (!authenticated)
            {
                if (!restartAuth)
                {
                    // The user is prompted before the first attempt when no password is stored,
                    // and before every retry that follows a rejected password, with the last reply
                    // passed along as context. Refusing to prompt aborts the login.
                    if (!credentials.PasswordIsSet || retry > 0)
                    {
                        if (!interactionController.ReacquireCredentials(credentials, Protocols.Smtp_base.SMTP, lastReply, CancellationToken))
                        {
                            throw new RenriVel.Accounts.AbortedException(Protocols.Smtp_base.AuthenticationAborted);
                        }
                    }
                }

                retry++;
                restartAuth = false;

                SaslClient client = mech.CreateClient(credentials, "smtp");

                // Compose AUTH command
                string command = "AUTH " + mech.Name;
                // Mechanisms with an initial response send it base64-encoded on the AUTH line
                // itself, saving one exchange with the server.
                if (client.HasInitialResponse)
                {
                    command += " " + Convert.ToBase64String(client.EvaluateChallenge(new byte[0]));
                }
                SendCommand(command);

                string reply;
                int resultCode;
                // Each 334 reply carries a base64 challenge; the client's answer to it is sent
                // back base64-encoded until a reply other than 334 arrives.
                do
                {
                    reply = ReadReply(out resultCode);

                    // Authentication accepted
                    if (resultCode >= 200 && resultCode < 300)
                    {
                        break;
                    }
                    // Something went wrong
                    else if (resultCode >= 500)
                    {
                        // Authentication scheme fallback
                        if (resultCode == 500 ||
                            (resultCode == 535 && capabilityEnhancedStatusCodes && reply.StartsWith("5.7.0 ")) ||
                            (resultCode == 535 && mech.Name == "OTP" && !client.IsComplete) ||
                            (resultCode == 535 && accountConfiguration.Host.EndsWith(".verizon.net")))
                        {
                            supportedAuthSchemesList.Remove(mech.Name);
                            mech = SaslFactory.GetMechanism(supportedAuthSchemesList);
                            if (mech == null)
                            {
                                throw new OperationException(Protocols.Smtp_base.SMTPServerDoesnTSupport2);
                            }
                            restartAuth = true;
                            break;
                        }
                        // Wrong password
                        else if (resultCode == 535 || (resultCode == 501 && capabilityEnhancedStatusCodes && reply.StartsWith("5.7.0 ")))
                        {
                            break;
                        }
                        else
                        {
                            // Any other 5xx is final and reported as a login failure with the
                            // server's text.
                            throw new RenriVel.Accounts.LoginException(account, string.Format(Protocols.Smtp_base.TheAuthenticationFailed3, reply));
                        }
                    }

                    byte[] bytesReply;
                    try
                    {
                        // A reply that is not valid base64 is treated as a failed login rather
                        // than a protocol error that could be retried.
                        bytesReply = Convert.FromBase64String(reply);
                    }
                    catch (FormatException e)
                    {
                        throw new RenriVel.Accounts.LoginException(account, string.Format(Protocols.Smtp_base.TheAuthenticationFailed3, e.Message));
                    }

                    // Evaluate challenge
                    var responseBytes = client.EvaluateChallenge(bytesReply);
                    if (resultCode == 334)
                    {
                        // Answer challenge
                        SendCommand(Convert.ToBase64String(responseBytes));
                    }
                }
                while (resultCode == 334);

                // Result is OK
                if (resultCode == 235)
                {
                    authenticated = true;
                }
                else
                {
                    lastReply = reply.TrimEnd('\r', '\n');
                }
            }
        }

        /// <summary>
        /// Hands the TLS certificate decision to the process-wide ServicePointManager callback,
        /// passing the configured host name as the sender.
        /// </summary>
        private bool CertificateValidationCallback(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            RemoteCertificateValidationCallback fns = ServicePointManager.ServerCertificateValidationCallback;
            return fns == null || fns(accountConfiguration.Host, certificate, chain, sslPolicyErrors);
        }

        /// <summary>
        /// Adds CRLF and flushes at once, so the server has the whole command before the following
        /// ReadReply waits for its answer. The flush also pushes out any message lines still
        /// buffered in the writer.
        /// </summary>
        private void SendCommand(string command)
        {
            wrStream.Write(command + "\r\n");
            wrStream.Flush();

            if (account != null && account.LoggingStream != null)
            {
                account.LoggingStream.Write("SMTP C: " + command + "\r\n");
            }
        }

        /// <summary>
        /// Sends one command and reports whether the reply code matches any of the given success
        /// codes; the reply text comes back in reply for error messages.
        /// </summary>
        private bool SendCommandAndCheckReply(string command, out string reply, params int[] successCodes)
        {
            int resultCode;

            SendCommand(command);
            reply = ReadReply(out resultCode);

            return Array.Exists(successCodes, code => resultCode == code);
        }

        private bool SendCommandAndCheckReply(string command, params int[] successCodes)
        {
            string reply;
            return SendCommandAndCheckReply(command, out reply, successCodes);
        }

        /// <summary>
        /// Sends one message in one SMTP transaction: MAIL FROM, one RCPT TO per recipient, then
        /// BURL or DATA. Failures the caller can recover from are thrown as MailSendException. The
        /// outer loop runs a second time only when BURL is refused, with forceNonRFC3461 then
        /// forcing the DATA path.
        /// </summary>
        private void SendMessageProc(IMail mail, WorkerStatus status, ref long uploadedBytes, long totalBytes)
        {
            bool forceNonRFC3461 = false;
            bool repeatSend = true;
            bool repeatSendAbort = false;
            while (repeatSend || repeatSendAbort)
            {
                repeatSend = false;
                repeatSendAbort = false;
                string lastReply;

                // Compose all recipients into one array
                MailAddress[] recipients = new MailAddress[mail.Envelope.To.Count + mail.Envelope.CC.Count + mail.Envelope.Bcc.Count];
                var mailItem = mail as MailItem;
                // DSN parameters are sent only when the item is flagged MultiClient and the server
                // advertised DSN; otherwise MAIL FROM and RCPT TO stay plain.
                bool multiClient = mailItem != null && (mailItem.Flags & MailFlags.MultiClient) != 0 && capabilityDsn;
                mail.Envelope.To.CopyTo(recipients, 0);
                mail.Envelope.CC.CopyTo(recipients, mail.Envelope.To.Count);
                mail.Envelope.Bcc.CopyTo(recipients, mail.Envelope.To.Count + mail.Envelope.CC.Count);

                // Send MAIL FROM command
                string mailFromCommand = string.Format("MAIL FROM:<{0}>", mail.Envelope.From.IdnAddress);
                if (multiClient)
                {
                    mailFromCommand += string.Format(" RET=FULL ENVID=<{0}>", mail.Envelope.MessageId);
                }
                // The SIZE parameter lets the server reject a message that is too large before any
                // data is sent; it is left out when the size is unknown (0 or less) or SIZE was
                // not advertised.
                if (mail.Size > 0 && capabilitySize)
                {
                    mailFromCommand += string.Format(" SIZE={0}", mail.Size);
                }
                if (!SendCommandAndCheckReply(mailFromCommand, out lastReply, 250))
                {
                    throw new MailSendException(string.Format(Protocols.Smtp_base.FromFieldAddress0NotAccepted3, mail.Envelope.From.Address, lastReply));
                }

                // Traverse all recipients and compose rcpt commands
                bool foundAtLeastOne = false;
                List<KeyValuePair<MailAddress, string>> failed = new List<KeyValuePair<MailAddress, string>>();
                for (int currentRecipient = 0; currentRecipient < recipients.Length; currentRecipient++)
                {
                    string rcpt = string.Format("RCPT TO:<{0}>", recipients[currentRecipient].IdnAddress.Trim('\''));
                    if (multiClient)
                    {
                        rcpt += " NOTIFY=SUCCESS,FAILURE,DELAY";
                    }
                    // A rejected recipient does not stop the send; it is recorded with the
                    // server's reply, and the message still goes to whichever recipients were
                    // accepted.
                    if (!SendCommandAndCheckReply(rcpt, out lastReply, 250))
                    {
                        failed.Add(new KeyValuePair<MailAddress, string>(recipients[currentRecipient], lastReply));
                        status.Detail = string.Format(Protocols.Smtp_base.RecipientAddress0NotAccepted3, recipients[currentRecipient].Address, lastReply);
                    }
                    else
                    {
                        foundAtLeastOne = true;
                    }
                }

                // With no accepted recipient, the item is marked as failed and a MailSendException
                // is thrown; Execute reports it and sends RSET.
                if (!foundAtLeastOne)
                {
                    if (mailItem != null)
                    {
                        mailItem.HasSendingFailed = true;
                    }

                    if (recipients.Length == 1)
                    {
                        throw new MailSendException(Protocols.Smtp_base.EmailRecipientNotAccepted);
                    }
                    else
                    {
                        // Kind of an exaggeration, but some servers just don't say the reason.
                        throw new MailSendException(Protocols.Smtp_base.NoneOfTheRecipients);
                    }
                }

                if (mailItem != null)
                {
                    mailItem.HasSendingFailed = false;
                }

                // Send undelivered mail
                if (failed.Count > 0)
                {
                    StringBuilder body = new StringBuilder();
                    body.Append(Protocols.Smtp_base.UndeliverableMailBodyHeader);
                    foreach (KeyValuePair<MailAddress, string> recipient in failed)
                    {
                        body.AppendFormat(Protocols.Smtp_base.UndeliverableMailBodyRecipient, recipient.Key.Address, recipient.Value);
                    }
                    body.Append(Protocols.Smtp_base.UndeliverableMailBodyFooter);

                    var textpart = new MailComposer.MimePart(Encoding.UTF8.GetBytes(body.ToString()));
                    textpart.MediaType = "text/plain";
                    textpart.CharSet = "utf-8";
                    var response = new MailComposer(new MailEnvelope(
                        DateTime.UtcNow,
                        string.Format(Protocols.Smtp_base.UndeliverableMailSubject, mail.Envelope.Subject),
                        mail.Envelope.From,
                        mail.Envelope.From,
                        mail.Envelope.From,
                        new MailAddressCollection(mail.Envelope.From),
                        new MailAddressCollection(),
                        new MailAddressCollection(),
                        new MessageIdCollection(),
                        new MessageIdCollection(),
                        new MessageId()), textpart);

                    // The notice goes to the account the item belongs to, or to the default
                    // account when the item is not a MailItem or its account is not one that has
                    // folders.
                    IAccountWithFolder account = null;
                    if (mailItem != null)
                        account = AccountUtils.GetAccount<IAccountWithFolder>(interactionController.GetItemAccount(mailItem));
                    if (account == null)
                        account = interactionController.GetDefaultAccount();
                    account.GetSpecialFolder(SpecialFolderType.Inbox, true).MailItems.Add(new MailItem(response));
                }

                // Send BURL command (if supported)
                if (capabilityBurl && !forceNonRFC3461 && mailItem != null && mail.Envelope.Bcc.Count == 0)
                {
                    var url = mailItem.GetUrl();
                    if (url != null)
                    {
                        if (SendCommandAndCheckReply(string.Format("BURL {0} LAST", url), out lastReply, 250))
                        {
                            return;
                        }
                        else
                        {
                            // A refused BURL repeats the whole transaction, from MAIL FROM on,
                            // with forceNonRFC3461 set, so the second pass sends the body by DATA.
                            forceNonRFC3461 = true;
                            repeatSendAbort = true;
                            continue;
                        }
                    }
                }

                // Compose DATA command and fire it
                if (!SendCommandAndCheckReply("DATA", out lastReply, 354))
                {
                    throw new MailSendException(string.Format(Protocols.Smtp_base.EmailBodyNotAcceptedWith3, lastReply));
                }

                // Send data
                var dataStream = Encoding.GetEncoding("iso-8859-1");
                // Reading the message as ISO-8859-1 turns each byte into exactly one character, so
                // line.Length counts bytes for the progress bar.
                using (StreamReader contentStream = new StreamReader(new MailView(mail).GetStream(StreamOptions.ExcludeBcc), dataStream))
                {
                    string line;
                    while ((line = contentStream.ReadLine()) != null)
                    {
                        if (IsAborted())
                        {
                            throw new RenriVel.Accounts.AbortedException("Mail send aborted");
                        }

                        // Send extra dot if the line starts with one
                        if (line.StartsWith("."))
                        {
                            wrStream.Write('.');
                        }
                        wrStream.WriteLine(line);
                        // The +2 counts the line break. For example, with totalBytes 1001 and 500
                        // bytes sent so far, the progress is 500/1001*100, which gives 49 after
                        // truncation; the value is kept between 0 and 100.
                        uploadedBytes += line.Length + 2;

                        int value = Math.Max(0, Math.Min((int)((double)uploadedBytes / totalBytes * 100), 100));
                        status.Progress = value;
                    }
                }

                // Send DATA confirmation
                SendCommand("");

                // Indicate end of data transmission
                if (!SendCommandAndCheckReply(".", out lastReply, 250))
                {
                    throw new MailSendException(string.Format(Protocols.Smtp_base.EmailBodyNotAcceptedWith6, lastReply));
                }
            }
        }
    }
}
