/*
 * Sends a batch of mail items over one SMTP connection. Execute calls Connect, which opens TCP,
 * optionally starts implicit TLS, checks the greeting, runs EHLO/LHLO/HELO, may upgrade with
 * STARTTLS and then runs SASL authentication unless the model is anonymous. Each item then goes
 * through SendMessageProc, and the session ends with QUIT and EndConnection. SendMessageProc sends
 * the MAIL FROM/RCPT TO envelope, tries BURL when offered and otherwise uses DATA, where
 * CopyMessageData streams dot-stuffed bytes and advances progress. The capability flags and auth
 * scheme list filled by SendGreetings drive these later choices, and the nested AdvancedParameters
 * parser can force or disable them. Every reply passes through ReadReply, which builds its text in
 * the single shared StringBuilder that GetStringBuilder also hands out, so that text must become a
 * string before the next call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenriVel.Commands;
using System.Threading;
using RenriVel.Storage;
using RenriVel.Storage.Mail;
using System.Net.Sockets;
using System.Net.Security;
using System.IO;
using RenriVel.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Security.Authentication;
using RenriVel.Accounts;
using RenriVel.Streams;
using RenriVel.Storage.Application;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System.Globalization;
using System.Net;

namespace RenriVel.Protocols.Smtp
{
	public partial class SmtpSendCommand : Command
    {
        /// <summary>
        /// Set only by the account-based constructor and stays null when the configuration-based
        /// constructor is used alone, which is why logging goes through null-conditional access on
        /// it.
        /// </summary>
        private readonly SmtpAccount account;
        private readonly IInteractionController interactionController;
        private readonly SmtpAccountConfiguration accountConfiguration;
        private readonly Credentials credentials;       
        private readonly IEnumerable<IMail> items;
        /// <summary>
        /// Mechanism names taken from the last EHLO/LHLO AUTH line, or the single forced one.
        /// Authenticate removes a name after certain failures so that the next pass picks another
        /// mechanism.
        /// </summary>
        private List<string> authSchemes = new List<string>();        
        private TcpClient server;
        /// <summary>
        /// Starts as the plain socket stream and is replaced by an SslStream under implicit TLS or
        /// after STARTTLS; rdStream and wrStream are rebuilt on top of whichever stream is current.
        /// </summary>
        private Stream netStream;
        private Encoding encoding;
        private TextReader rdStream;
        private TextWriter wrStream;
        /// <summary>
        /// Shared by ReadReply and by every GetStringBuilder caller; each use clears it, so its
        /// content is only valid until the next call.
        /// </summary>
        private StringBuilder sb;
        /// <summary>
        /// Connect timeout in milliseconds passed to CreateTcpClient; the account constructor
        /// derives it from the seconds option, e.g. 20 becomes 20000.
        /// </summary>
        private readonly int initialTimeout;
        /// <summary>
        /// When true, confidential commands and replies (the AUTH exchange) are logged in full
        /// instead of being redacted.
        /// </summary>
        private bool logAuth;
        /// <summary>
        /// These flags are filled from the EHLO reply by SendGreetings, may be overridden by
        /// advanced parameters, and decide STARTTLS, BURL, DSN, SIZE, CLIENTID and the auth failure
        /// handling.
        /// </summary>
        private bool capabilityStartTls;
        private bool capabilityBurl;
        private bool capabilityDsn;
        private bool capabilityEnhancedStatusCodes;
        private bool capabilitySize;
        private bool capabilityClientId;
        /// <summary>
        /// Becomes true after either TLS path succeeds; Authenticate sends CLIENTID only when this
        /// is set.
        /// </summary>
        private bool connectionSecured;
        /// <summary>
        /// Holds no options unless the account constructor replaces it, so timeouts fall back to 30
        /// seconds and no capability is overridden.
        /// </summary>
        private readonly AdvancedParameters advancedParameters = AdvancedParameters.Default;
        
        /// <summary>
        /// Passed by reference into WriteMessageData so that each chunk write sees the same logging
        /// choice.
        /// </summary>
        private struct DataWriteState { public bool logData; }

        /// <summary>
        /// Raised after SendMessageProc returns normally for an item, which includes items it skips
        /// because they are flagged do-not-send or deleted.
        /// </summary>
        public event EventHandler<ItemEventArgs<IMail>> SentMails;

        /// <summary>
        /// Chains to the configuration constructor with an initial timeout of 0, so
        /// accountConfiguration, the controller, credentials and items are already set when this
        /// body runs; account itself is assigned only afterwards.
        /// </summary>
        public SmtpSendCommand(SmtpAccount account, Credentials credentials, IEnumerable<IMail> items, CancellationToken cancellationToken = default)
            : this(account.SMTPConfiguration, account.Controller, credentials, items, 0, cancellationToken)
        {
            this.account = account;

            // When the SMTP configuration has no advanced parameters of its own, the binding
            // account's configuration supplies them if it carries any.
            if (String.IsNullOrWhiteSpace(accountConfiguration.AdvancedParameters) == true)
            {
                var smtp = account.BindingAccount?.Configuration as IAccountConfigurationWithAdvancedParameters;

                if (smtp != null)
                {
                    accountConfiguration.AdvancedParameters = smtp.AdvancedParameters;
                }
            }

            // The combined list holds the controller's entries first, then the account
            // configuration's arguments; order matters because a later value replaces an earlier
            // one for forced auth, client id, timeouts and force/disable of the same capability.
            var parameters = account.Controller.AdvancedParameters ?? new List<String>();
            parameters.AddRange(accountConfiguration.AdvancedParametersArgs);

            this.advancedParameters = new AdvancedParameters(parameters);

            // Only a positive option changes the timeout; e.g. 90 seconds becomes 90000 ms. The
            // parser caps the value at 3600, so the largest result is 3,600,000 ms.
            if (advancedParameters.InitialTimeout > 0)
            {
                this.initialTimeout = (advancedParameters.InitialTimeout * 1000);
            }

            this.logAuth = account.BindingAccount?.EnableAuthLog ?? false;
        }

        /// <summary>
        /// Used directly when no SmtpAccount exists: advanced parameters stay at Default and the
        /// initial timeout is taken as given in milliseconds.
        /// </summary>
        public SmtpSendCommand(
			SmtpAccountConfiguration accountConfiguration, 
			IInteractionController interactionController, 
			Credentials credentials, 
			IEnumerable<IMail> items, 
			int initialTimeout, 
			CancellationToken cancellationToken = default)
            : base(cancellationToken)
        {
            this.accountConfiguration = accountConfiguration;

            this.interactionController = interactionController;
            this.credentials = credentials;
            this.items = items;
            this.initialTimeout = initialTimeout;
            // Created once and reused through GetStringBuilder for the whole session.
            this.sb = new StringBuilder();
        }
        
        public override void Execute(WorkerStatus status)
        {
            int itemCount = 0;
            // bytesToUpload starts at 1 so the divisor in CopyMessageData is never zero, even when
            // every size is 0. Example: sizes 500 and 1500 give 2001; after the first message
            // progress is 500*100/2001 = 24.
            long bytesToUpload = 1, uploadedBytes = 0;

			// A count is only available when the sequence is a collection; otherwise itemCount
			// stays 0 and the maximum set by Connect is kept.
			if (items is ICollection<IMail> collection)
			{
				itemCount = collection.Count;
			}

			try
            {
                Connect(status);

                try
                {
                    status.UpdateStatus(Resources.Smtp_base.SendingMessages, "");

                    if (itemCount != 0)
                    {
                        status.ProgressMaximum = 100;
                    }
                    
                    // Sum enumerates items once before the loop below enumerates them again, so
                    // the sequence must be repeatable.
                    bytesToUpload += items.Sum(item => item.Size);

                    foreach (IMail item in items)
                    {
                        try
                        {
                            // uploadedBytes is passed by reference so that progress accumulates
                            // across the whole batch rather than restarting per message.
                            SendMessageProc(item, status, ref uploadedBytes, bytesToUpload);

                            SentMails?.Invoke(this, new ItemEventArgs<IMail>(item));
                        }
                        catch (MailSendException ex)
                        {
                            // A per-message failure is reported against that item and the batch
                            // continues with the next one.
                            status.ReportException(new ItemOperationException(account, String.Format(Resources.Smtp_base.CannotSendMessageDetail, ex.Message), item, (item as MailItem)?.GetPersistentId()));

                            // RSET clears the half-built transaction so the next MAIL FROM starts
                            // clean. If RSET fails the method returns, skipping QUIT and the Done
                            // detail, while the finally blocks still close the connection and fill
                            // the progress bar.
                            if (SendCommandAndCheckReply("RSET", 250) == false)
                            {
                                return;
                            }
                        }
                    }

                    status.Progress = status.ProgressMaximum;

                    // An I/O error on QUIT is ignored because every message has already been
                    // handed to the server at this point.
                    try
                    {
                        SendCommandAndCheckReply("QUIT", 221);
                    }
                    catch (IOException)
                    {
                    }

                    status.UpdateStatus(Resources.Smtp_base.DisconnectedCaption, String.Format(Resources.Smtp_base.DisconnectedDetail, accountConfiguration.AccountName));
                }
                catch (IOException ex)
                {
                    // I/O errors while sending are rethrown as the account-level SocketException
                    // carrying the original as inner exception.
                    throw new Accounts.SocketException(account, string.Format(Resources.Smtp_base.SendingMessagesFailed3, ex.Message), ex);
                }
                finally
                {
                    // Runs whether sending succeeded, failed or returned early, so the socket and
                    // streams are always released.
                    EndConnection();
                }
            }
			finally
			{
                // The bar is set to its maximum even when connecting or sending threw.
                status.Progress = status.ProgressMaximum;
            }                

            status.Detail = global::RenriVel.Protocols.Resources.Protocols.Common.Done;
        }
        
        private void Connect(WorkerStatus status)
        {
			// Progress is set up as a percentage from 0 to 100 before the connection attempt
			// starts.
			status.InitStatus(0, 100, WorkerStatus.WorkerStatusType.Send, WorkerStatus.WorkerProgressType.Percent, Resources.Smtp_base.ConnectingCaption, String.Format(Resources.Smtp_base.ConnectingDetail, accountConfiguration.AccountName));

			try
            {
                server = TcpClientUtils.CreateTcpClient(accountConfiguration.Host, accountConfiguration.Port, initialTimeout, CancellationToken);
                // Read and write timeouts are in milliseconds: the advanced option in seconds
                // times 1000, otherwise 30 seconds.
                if (advancedParameters.ConnectionTimeout > 0)
                {
                    server.ReceiveTimeout = server.SendTimeout = (advancedParameters.ConnectionTimeout * 1000);
                }
                else
                {
                    server.ReceiveTimeout = server.SendTimeout = 30000;
                }

                // Implicit TLS: the handshake runs before any SMTP bytes are exchanged, and the
                // certificate decision goes through CertificateValidationCallback to the
                // interaction controller.
                if (accountConfiguration.SSL == TlsType.UseTlsLegacy || accountConfiguration.SSL == TlsType.UseTlsOnSpecialPort)
                {
                    try
                    {
                        var sslStream = new SslStream(server.GetStream(), false, CertificateValidationCallback);

                        sslStream.AuthenticateAsClient(accountConfiguration.Host);

                        netStream = sslStream;
                        connectionSecured = true;
                    }
                    catch (Exception ex)
                    {
                        // Any failure during the implicit handshake, including a rejected
                        // certificate, is reported as a connection failure.
                        throw new ConnectionException(account, String.Format(Resources.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
                    }
                }
                else //STARTTLS or None
                {
                    netStream = server.GetStream();
                }

                encoding = new Trivial8BitEncoding();                
                rdStream?.Close();
                // This reader serves the greeting, EHLO and STARTTLS replies; both branches after
                // SendGreetings replace it with a StreamReader on the stream that the rest of the
                // session uses.
                rdStream = new UnbufferedTextReader(netStream);
                wrStream = new StreamWriter(netStream, encoding);

                string reply = ReadReply(out var resultCode);

                // The server must open with 220; any other code, including the 599 that ReadReply
                // returns for a short or missing line, aborts the connection.
                if (resultCode != 220)
                {
                    throw new ConnectionException(account, String.Format(Resources.Smtp_base.InvalidServerReply, reply));
                }

                // Must run before the TLS decision below because it sets capabilityStartTls from
                // the EHLO reply.
                SendGreetings();

                // STARTTLS runs when the setting asks for it only if offered and the server offers
                // it, or when it is required; with UseTlsAlways StartTls throws if the server does
                // not advertise it.
                if ((accountConfiguration.SSL == TlsType.UseTlsIfAvailable && capabilityStartTls == true) || accountConfiguration.SSL == TlsType.UseTlsAlways)
                {
                    StartTls();

                    // After a successful upgrade the configuration is raised to UseTlsAlways, so
                    // later connections with it fail instead of continuing unencrypted when
                    // STARTTLS disappears.
                    accountConfiguration.SSL = TlsType.UseTlsAlways;
                }
                else
                {
                    rdStream?.Close();
                    rdStream = new StreamReader(netStream);
                }

                // Under the anonymous model no SMTP AUTH exchange is run.
                if (accountConfiguration.AccountCredentialsModel != CredentialsModelTypes.Anonymous)
                {
                    Authenticate(status);
                }               
            }
            catch (System.Net.Sockets.SocketException ex)
            {
                // The socket error codes are copied into the exception data, when that dictionary
                // is writable, so they travel with the inner exception after wrapping.
                if (ex is System.Net.Sockets.SocketException socketException && socketException.Data != null && socketException.Data.IsReadOnly == false)
                {
                    socketException.Data["ErrorCode"] = socketException.ErrorCode;
                    socketException.Data["NativeErrorCode"] = socketException.NativeErrorCode;
                    socketException.Data["SocketErrorCode"] = socketException.SocketErrorCode;
                }

                throw new Accounts.SocketException(account, String.Format(Resources.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
            }
            catch (SaslException ex)
            {
                // SASL and TLS authentication failures become connection errors, while I/O and
                // out-of-range errors become socket errors with a different message.
                throw new ConnectionException(account, String.Format(Resources.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
            }
            catch (System.Security.Authentication.AuthenticationException ex)
            {
                throw new ConnectionException(account, String.Format(Resources.Smtp_base.ConnectFailedWithReason3, ex.Message), ex);
            }
            catch (IOException ex)
            {
                throw new Accounts.SocketException(account, String.Format(Resources.Smtp_base.ConnectFailedWithReason6, ex.Message), ex);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                throw new Accounts.SocketException(account, String.Format(Resources.Smtp_base.ConnectFailedWithReason6, ex.Message), ex);
            }

			status.UpdateStatus(Resources.Smtp_base.ConnectedCaption, String.Format(Resources.Smtp_base.ConnectedDetail, accountConfiguration.AccountName));
		}

        /// <summary>
        /// Reads one complete reply, following continuation lines marked by "-" after the code.
        /// Example: "250-srv", "250-AUTH PLAIN LOGIN", "250 STARTTLS" yields code 250 and the text
        /// "srv", "AUTH PLAIN LOGIN", "STARTTLS", each followed by a newline.
        /// </summary>
        private string ReadReply(out int resultCode, bool confidential = false)
        {
            string response;
            // Clears the shared builder, so text from an earlier GetStringBuilder caller is lost
            // once this runs.
            StringBuilder multi = GetStringBuilder();

            do
            {
                response = rdStream.ReadLine();

                // A closed stream or a line under three characters yields the pseudo code 599 and
                // an error message; callers treat it like any 5xx reply, so SendGreetings, for
                // example, moves on to HELO.
                if (response == null || response.Length < 3)
                {
                    account?.LoggingWriter?.WriteLine("SMTP S: " + response);
                    resultCode = 599; //Some kind of pseudo code...                    
                    return Resources.Smtp_base.UnexpectedEndOfStream;
                }

                // Text starts after the code and its separator character; a line of exactly three
                // characters adds nothing.
                if (response.Length > 3)
                {
                    multi.Append(response.AsSpan(4)).AppendLine();
                }

                // A three-character prefix that is not a number ends the exchange with an
                // AccountException after logging the raw line.
                if (int.TryParse(response.AsSpan(0, 3), NumberStyles.Integer, CultureInfo.InvariantCulture, out resultCode) == false)
                {
                    account?.LoggingWriter?.WriteLine("SMTP S: " + response);
                    throw new AccountException(account, String.Format(Resources.Smtp_base.UnexpectedReplyFromTheServer, response));
                }

                // Confidential replies are redacted to their code unless auth logging is on, the
                // code is an error (400 or more) or it is the 235 success reply.
                account?.LoggingWriter?.WriteLine("SMTP S: " + (confidential == false || logAuth == true || resultCode >= 400 || resultCode == 235 ? response : $"{resultCode} <{Resources.Smtp_base.ParameterRemoved}>"));

            } while (response.Length > 3 && response[3] == '-');

            return multi.ToString();
        }
        
        /// <summary>
        /// Closes reader, writer, stream and client in that order; an ObjectDisposedException stops
        /// the sequence and is swallowed.
        /// </summary>
        private void EndConnection()
		{
			try
			{
                rdStream?.Close();
                wrStream?.Close();
                netStream?.Close();
                server?.Close();
            }
			catch (ObjectDisposedException)
			{
				return;
			}
		}

        /// <summary>
        /// Identifies the client, parses the advertised extensions and applies advanced overrides;
        /// it runs once after the greeting and again after STARTTLS.
        /// </summary>
        private void SendGreetings()
        {
            string hostname = null;

            if (server?.Client.LocalEndPoint is IPEndPoint endpoint)
            {
                if (endpoint.AddressFamily == AddressFamily.InterNetwork)
                {
                    hostname = $"[{endpoint.Address}]";
                }
                else if (endpoint.AddressFamily == AddressFamily.InterNetworkV6)
                {
                    hostname = $"[IPv6:{endpoint.Address}]";
                }
            }

            // Without a usable local endpoint the DNS host name is used, and the machine name if
            // that lookup throws.
            if (hostname == null)
            {
                try
                {
                    hostname = Dns.GetHostName();
                }
                catch (System.Net.Sockets.SocketException)
                {
                    hostname = Environment.MachineName;
                }
            }

            SendCommand("EHLO " + hostname);

            string response = ReadReply(out var resultCode);

            // A 5xx answer to EHLO leads to one LHLO attempt with the same host name.
            if (resultCode >= 500) //EHLO failed - try LHLO instead
            {
                SendCommand("LHLO " + hostname);

                response = ReadReply(out resultCode);
            }

            // These flags and the auth list are cleared before parsing, so the second call after
            // STARTTLS replaces what the server announced before encryption.
            capabilityStartTls = capabilityBurl = capabilityDsn = capabilityEnhancedStatusCodes = false;
            authSchemes.Clear();

            if (resultCode >= 200 && resultCode < 300) 
            {
                var reader = new StringReader(response);
                // The first line of the EHLO reply is the server's greeting text, not an
                // extension.
                reader.ReadLine(); //Skip the first line of the multi-line reply

                for (;;)
                {
                    string line = reader.ReadLine();

                    if (line == null)
                    {
                        break;
                    }

                    // Example: "AUTH PLAIN LOGIN" adds PLAIN and LOGIN. Matching here is exact and
                    // case-sensitive, so only lines that begin with "AUTH" and a space are read.
                    if (line.Length > 5 && line.Substring(0, 5) == "AUTH ")
                    {
                        line.AsSpan(5).SplitVoid(' ', StringSplitOptions.RemoveEmptyEntries, (s, _, _) => authSchemes.Add(s.ToString()));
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
                    else if ("ENHANCEDSTATUSCODES" == line)
                    {
                        capabilityEnhancedStatusCodes = true;
                    }
                    else if (line == "SIZE" || line.StartsWith("SIZE "))
                    {
                        capabilitySize = true;
                    }
                    else if (line == "CLIENTID")
                    {
                        capabilityClientId = true;
                    }
                }

                // Overrides apply after parsing; for each capability forcing is applied first and
                // disabling second, so disabling takes effect if both lists name it.
                if (advancedParameters.OverrideCapabilities == true)
                {
                    if (advancedParameters.ForcedCapabilities.Contains("STARTTLS", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityStartTls = true;
                    }

                    if (advancedParameters.DisabledCapabilities.Contains("STARTTLS", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityStartTls = false;
                    }

                    if (advancedParameters.ForcedCapabilities.Contains("BURL", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityBurl = true;
                    }

                    if (advancedParameters.DisabledCapabilities.Contains("BURL", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityBurl = false;
                    }

                    if (advancedParameters.ForcedCapabilities.Contains("DSN", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityDsn = true;
                    }

                    if (advancedParameters.DisabledCapabilities.Contains("DSN", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityDsn = false;
                    }

                    if (advancedParameters.ForcedCapabilities.Contains("ENHANCEDSTATUSCODES", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityEnhancedStatusCodes = true;
                    }

                    if (advancedParameters.DisabledCapabilities.Contains("ENHANCEDSTATUSCODES", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityEnhancedStatusCodes = false;
                    }

                    if (advancedParameters.ForcedCapabilities.Contains("SIZE", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilitySize = true;
                    }

                    if (advancedParameters.DisabledCapabilities.Contains("SIZE", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilitySize = false;
                    }

                    if (advancedParameters.ForcedCapabilities.Contains("CLIENTID", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityClientId = true;
                    }

                    if (advancedParameters.DisabledCapabilities.Contains("CLIENTID", StringComparer.OrdinalIgnoreCase) == true)
                    {
                        capabilityClientId = false;
                    }
                }

                // A forced mechanism replaces the advertised list entirely, whether or not the
                // server announced it.
                if (advancedParameters.ForcedAuth is { } auth)
                {
                    authSchemes.Clear();
                    authSchemes.Add(auth);
                    account?.LoggingWriter?.WriteLine("SMTP C: >>> FORCING AUTH " + auth);
                }

                return;
            }
            else if (resultCode >= 500 && resultCode < 600)  //Extended and basic SMTP failed - try HELO
            {
                SendCommand("HELO " + hostname);
                response = ReadReply(out resultCode);
                if (resultCode >= 200 && resultCode < 300)
                {
                    return;
                }
            }

            // Any other outcome, such as a 4xx reply or a failed HELO, ends the connection with
            // the last reply text.
            throw new Storage.Application.OperationException(string.Format(Resources.Smtp_base.SMTPServerDidnTLikeOur, response));
        }

        /// <summary>
        /// Upgrades the plain connection in place and repeats EHLO, as STARTTLS requires that
        /// pre-TLS extension state be discarded.
        /// </summary>
        private void StartTls()
        {
            if (capabilityStartTls == false)
            {
                throw new Storage.Application.OperationException(Resources.Smtp_base.SMTPServerDoesnTSupport);
            }

            // The server must answer 220 before the handshake starts; any other reply aborts.
            if (SendCommandAndCheckReply("STARTTLS", 220) == true)
            {
                var sslStream = new SslStream(netStream, false, CertificateValidationCallback);

                sslStream.AuthenticateAsClient(accountConfiguration.Host);

                netStream = sslStream;

                // After the upgrade the writer uses ISO-8859-1 instead of the encoding chosen in
                // Connect.
                var resultEncoding = Encoding.GetEncoding("iso-8859-1");
                wrStream = new StreamWriter(netStream, resultEncoding);
                rdStream?.Close();
                rdStream = new StreamReader(netStream);
                connectionSecured = true;
            }
            else
            {
                throw new Storage.Application.OperationException(Resources.Smtp_base.SMTPSTARTTLSCommandFails);
            }

            // Capabilities from the encrypted session replace the earlier ones, including the auth
            // list used next.
            SendGreetings();
        }        

        /// <summary>
        /// Loops until the server returns 235, prompting for new credentials after rejections and
        /// switching mechanisms after failures that point at the mechanism rather than the
        /// credentials.
        /// </summary>
        private void Authenticate(WorkerStatus status)
        {
            bool doneAuth = false;
            int returnCode = 0;
            string serverError = null;
            SaslMechanism mechanism;
            bool retryAuth = false;
            ClientCredential activeCredential = null;

            //If This is TLS Connection, send ClientID
            if (capabilityClientId == true && connectionSecured == true)
            {
                // An explicit client id and type from the advanced parameters win; otherwise the
                // type string shown and the id from GetClientId are used.
                SendCommand($"CLIENTID {(advancedParameters.ClientIdType ?? "EM-UUID")} {(advancedParameters.ClientId ?? GetClientId(account?.BindingAccount))}");
                ReadReply(out int resultCode);
            }    
            
            do
            {
                // After a mechanism-specific failure retryAuth is set, so the next pass reuses the
                // same credentials with another mechanism without prompting.
                if (retryAuth == false)
                {
                    // The user is asked for credentials when no password is stored or after any
                    // earlier failed attempt, with the server's last error passed along.
                    if (credentials.PasswordIsSet == false || returnCode > 0)
                    {
                        // A refused prompt ends authentication, as a command abort when
                        // cancellation was requested and as an authentication abort otherwise.
                        if (interactionController.ReacquireCredentials(credentials, serverError ?? string.Empty, CancellationToken, false) == false)
                        {
                            if (CancellationToken.IsCancellationRequested == true)
                            {
                                throw new CommandAbortedException();
                            }

                            throw new AuthenticationAbortedException();
                        }

                        // Limits repeated attempts: a default credential gets no further try after
                        // a failure, an OAuth2 credential gets one more.
                        if (activeCredential is DefaultClientCredential && returnCode > 0)
                        {
                            throw new AuthenticationAbortedException();
                        }
                        else if (activeCredential is OAuth2ClientCredential && returnCode > 1)
                        {
                            throw new AuthenticationAbortedException();
                        }
                    }
                }

                // Counts attempts; the checks above read it on the next pass.
                returnCode++;
                retryAuth = false;

                activeCredential = credentials.GetClientCredential();

                // The mechanism is chosen from the remaining schemes; the TLS transport context is
                // passed only when the stream is an SslStream.
                mechanism = SaslFactory.GetMechanism(authSchemes, activeCredential, (netStream as SslStream)?.TransportContext);

                if (mechanism == null)
                {
                    throw new Storage.Application.OperationException(Resources.Smtp_base.SMTPServerDoesnTSupport2);
                }

                using (var client = mechanism.CreateClient(activeCredential, "SMTP", accountConfiguration.Host, (netStream as SslStream)?.TransportContext))
                {
                    string command = "AUTH " + mechanism.Name;

                    // Mechanisms with an initial response send it on the AUTH line,
                    // base64-encoded, saving one round trip.
                    if (client.HasInitialResponse == true)
                    {
                        command += " " + Convert.ToBase64String(client.EvaluateChallenge([]));
                    }

                    SendCommand(command, true);

                    string response;
                    int resultCode;

                    do
                    {
                        response = ReadReply(out resultCode, true);

                        if (resultCode >= 200 && resultCode < 300)
                        {
                            break;
                        }
                        else if (resultCode >= 500)
                        {
                            // These failures drop the mechanism and retry with the next one.
                            // Example: "535 5.7.0 ..." with enhanced status codes arrives here as
                            // "5.7.0 ...", because ReadReply strips the numeric code.
                            if ((resultCode == 500) ||
                                (resultCode == 535 && capabilityEnhancedStatusCodes == true && response.StartsWith("5.7.0 ")) ||
                                (resultCode == 535 && mechanism.Name == "OTP" && client.IsComplete == false) ||
                                (resultCode == 535 && accountConfiguration.Host.EndsWith(".verizon.net")))
                            {
                                authSchemes.Remove(mechanism.Name);
                                retryAuth = true;
                                break;
                            }
                            else if (resultCode == 535 || (resultCode == 501 && capabilityEnhancedStatusCodes == true && response.StartsWith("5.7.0 ")))
                            {
                                break;
                            }

                            throw new LoginException(account, string.Format(Resources.Smtp_base.TheAuthenticationFailed3, response));
                        }

                        // A 334 continuation carries a base64 challenge; text that does not decode
                        // ends authentication with a LoginException.
                        byte[] request;
                        try
                        {
                            request = Convert.FromBase64String(response);
                        }
                        catch (FormatException ex)
                        {
                            throw new LoginException(account, string.Format(Resources.Smtp_base.TheAuthenticationFailed3, ex.Message), ex);
                        }

                        try
                        {
                            byte[] reply = client.EvaluateChallenge(request);

                            // Only a 334 challenge gets an answer; the computed reply is sent
                            // redacted.
                            if (resultCode == 334)
                            {
                                SendCommand(Convert.ToBase64String(reply), true);
                            }
                        }
                        catch (Authentication.AuthenticationException)
                        {
                            break;
                        }
                    } while (resultCode == 334);

                    if (resultCode == 235)
                    {
                        doneAuth = true;
                    }
                    else
                    {
                        // ReadReply appends a newline to each line, which is trimmed before the
                        // text is shown to the user.
                        serverError = response.TrimEnd('\r', '\n');
                    }
                }
            } while (doneAuth == false);            
        }
        
        /// <summary>
        /// The certificate decision for both TLS paths is delegated to the interaction controller
        /// for the configured host.
        /// </summary>
        private bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			return interactionController.ValidateCertificate(accountConfiguration.Host, certificate, chain, sslPolicyErrors, CancellationToken);
		}

        /// <summary>
        /// Writes the command with CRLF and flushes at once so the server sees it before the reply
        /// is read.
        /// </summary>
        private void SendCommand(string command, bool confidential = false)
        {
            wrStream.Write(command);
            wrStream.Write("\r\n");
            wrStream.Flush();

            if (account?.LoggingWriter is { } logging)
            {
                if (confidential == false || logAuth == true)
                {
                    logging.WriteLineM("SMTP C: ", command);
                }
                else if(command.StartsWith("AUTH "))
                {
                    int auth = command.IndexOf(' ', 5);
                    if (auth > 0)
                    {
                        logging.Write("SMTP C: ");
                        logging.Write(command.AsSpan(0, auth));
                        logging.WriteLineM(" <", Resources.Smtp_base.ParameterRemoved, ">");
                    }
                    else
                    {
                        logging.WriteLineM("SMTP C: ", command);
                    }
                }
                else
                {
                    logging.WriteLineM("SMTP C: <", Resources.Smtp_base.ParameterRemoved, ">");
                }
            }
        }

        /// <summary>
        /// Returns true when the reply code equals any of successCodes, e.g. ("DATA", 354).
        /// </summary>
        private bool SendCommandAndCheckReply(string command, out string reply, params int[] successCodes)
        {
            SendCommand(command);
            reply = ReadReply(out int resultCode);
            return Array.Exists(successCodes, (code) => resultCode == code);
        }

        private bool SendCommandAndCheckReply(string command, params int[] successCodes)
        {
            return SendCommandAndCheckReply(command, out _, successCodes);
        }

        /// <summary>
        /// Runs one SMTP transaction for a mail item; the loop repeats the whole envelope once when
        /// a BURL submission is rejected and the message must go through DATA instead.
        /// </summary>
        private void SendMessageProc(IMail mail, WorkerStatus status, ref long uploadedBytes, long totalBytes)
        {
            // retryBurl starts true only to enter the loop; retryAsData requests the second pass
            // and sendingAsBurl records that BURL was already tried.
            bool sendingAsBurl = false, retryBurl = true, retryAsData = false;

            while (retryBurl || retryAsData)
            {
                retryBurl = retryAsData = false;

                // Recipients are ordered To, then CC, then Bcc, and each gets its own RCPT TO.
                MailAddress[] recipients = new MailAddress[mail.Envelope.To.Count + mail.Envelope.CC.Count + mail.Envelope.Bcc.Count];

                MailItem mailItem = mail as MailItem;

                // DSN parameters are added only when the item requests them and the server
                // advertises DSN.
                bool useDeliveryStatus = (mailItem != null && (mailItem.Flags & MailFlags.RequestDsn) != 0 && capabilityDsn == true);

                if (mail is MailItem item)
                {
                    // Items flagged do-not-send or deleted return before any command is sent; the
                    // caller still raises SentMails for them.
                    if (item.Flags.HasFlag(MailFlags.DontSend) == true)
                    {
                        account?.LoggingWriter?.WriteLine("SMTP C: >>> WARNING - MESSAGE WAS MARKED AS DON'T SEND!");
                        return;
                    }

                    if (item.Flags.HasFlag(MailFlags.Deleted) == true)
                    {
                        account?.LoggingWriter?.WriteLine("SMTP C: >>> WARNING - MESSAGE WAS MARKED AS DELETED!");
                        return;
                    }                   
                }

                mail.Envelope.To.CopyTo(recipients, 0);
                mail.Envelope.CC.CopyTo(recipients, mail.Envelope.To.Count);
                mail.Envelope.Bcc.CopyTo(recipients, mail.Envelope.To.Count + mail.Envelope.CC.Count);

                var envBuilder = GetStringBuilder();
                // Example envelope: "MAIL FROM:<a@b> RET=FULL ENVID=<id> SIZE=2048" when both DSN
                // and SIZE apply.
                envBuilder.Append($"MAIL FROM:<{mail.Envelope.From.IdnAddress}>");

                if (useDeliveryStatus == true)
                {
                    envBuilder.Append($" RET=FULL ENVID=<{mail.Envelope.MessageId}>");
                }

                // SIZE is declared only for a known positive size and only when the server
                // advertised it.
                if (mail.Size > 0 && capabilitySize == true)
                {
                    envBuilder.Append($" SIZE={mail.Size}");
                }

                // A rejected sender raises MailSendException, which makes Execute send RSET and
                // continue with the next item.
                if (SendCommandAndCheckReply(envBuilder.ToString(), out var reply, 250) == false)
                {
                    throw new MailSendException(account, String.Format(Resources.Smtp_base.FromFieldAddress0NotAccepted3, mail.Envelope.From.Address, reply), mail);
                }

                bool atLeastOneRecipientAccepted = false;
                var undeliverableRecipients = new List<(MailAddress, string)>();

                foreach (MailAddress recipient in recipients)
                {
                    var recBuilder = GetStringBuilder();

                    recBuilder.Append("RCPT TO:<");
                    // Single quotes around the address are trimmed before it is placed in angle
                    // brackets.
                    recBuilder.Append(recipient.IdnAddress.AsSpan().Trim('\''));
                    recBuilder.Append('>');

                    if (useDeliveryStatus)
                    {
                        recBuilder.Append($" NOTIFY=SUCCESS,FAILURE,DELAY");
                    }

                    // A rejected recipient is recorded with its reply and shown in the status
                    // detail; the remaining recipients are still tried.
                    if (SendCommandAndCheckReply(recBuilder.ToString(), out reply, 250) == false)
                    {                        
                        undeliverableRecipients.Add((recipient, reply));

                        status.Detail = String.Format(Resources.Smtp_base.RecipientAddress0NotAccepted3, recipient.Address, reply);
                    }
                    else
                    {
                        atLeastOneRecipientAccepted = true;
                    }
                }

                // With no accepted recipient the item is marked as failed and MailSendException is
                // thrown, its message depending on whether there was one recipient or several.
                if (atLeastOneRecipientAccepted == false)
                {
                    if (mailItem != null)
                    {
                        mailItem.HasSendingFailed = true;
                    }

                    if (recipients.Length == 1)
                    {
                        throw new MailSendException(account, Resources.Smtp_base.EmailRecipientNotAccepted, mail);
                    }
                    else
                    {
                        throw new MailSendException(account, Resources.Smtp_base.NoneOfTheRecipients, mail);
                    }
                }

                if (mail is MailItem mi)
                {
                    mi.HasSendingFailed = false;
                }

                // Rejected recipients produce a plain-text report that is stored as a new item in
                // the sender account's Inbox, not sent over SMTP.
                if (undeliverableRecipients.Count > 0) //Send report
                {
                    StringBuilder sb = GetStringBuilder();
                    sb.Append(Resources.Smtp_base.UndeliverableMailBodyHeader);

                    foreach ((MailAddress address, string msg) in undeliverableRecipients)
                    {
                        sb.AppendFormat(Resources.Smtp_base.UndeliverableMailBodyRecipient, address.Address, msg);
                    }

                    sb.Append(Resources.Smtp_base.UndeliverableMailBodyFooter);

                    var part = new MailComposer.MimePart(Encoding.UTF8.GetBytes(sb.ToString()))
                    {
                        MediaType = "text/plain",
                        CharSet = "utf-8"
                    };

                    var composer = new MailComposer(
                        new MailEnvelope(
                                DateTime.UtcNow, 
                                String.Format(Resources.Smtp_base.UndeliverableMailSubject, mail.Envelope.Subject),
                                mail.Envelope.From, mail.Envelope.From, mail.Envelope.From, new MailAddressCollection(mail.Envelope.From),
                                new MailAddressCollection(), new MailAddressCollection(), new MessageIdCollection(), new MessageIdCollection(), new MessageId(mail.Envelope.From)),
                        part);

                    // This local hides the class field of the same name inside this block only.
                    IAccountWithFolder account = null;

                    var actualAccount = mailItem?.Account;

                    if (actualAccount != null)
                    {
                        account = AccountUtils.GetBindingAccount<IAccountWithFolder>(actualAccount);
                    }
                    else
                    {
                        account = mailItem?.Folder.Account;
                    }

                    // Without an Inbox an OperationException is thrown; Execute does not catch it
                    // per item, so it ends the batch after the connection is closed.
                    var inbox = account?.GetSpecialFolder(SpecialFolderType.Inbox, true);

                    if (inbox != null)
                    {
                        inbox?.MailItems.Add(new MailItem(composer, account.Configuration.ConfigurationUID, DateTime.UtcNow, classification: MailClassification.Updates));
                    }
                    else
                    {
                        throw new Storage.Application.OperationException("Failed to create Inbox folder");
                    }
                }

                // BURL is tried once per item, only for stored items and only without Bcc
                // recipients; those always use the DATA path, whose stream is opened with
                // StreamOptions.FilterBcc.
                if (capabilityBurl && sendingAsBurl == false && mailItem != null && mail.Envelope.Bcc.Count == 0)
                {                    
                    Uri url = mailItem.GetUrl();

                    if (url != null)
                    {
                        // A 250 reply to BURL with LAST completes the message, so the loop ends
                        // without sending DATA.
                        if (SendCommandAndCheckReply($"BURL {url} LAST", 250) == true)
                        {
                            break;
                        }

                        // RSET discards the envelope, so the next pass sends MAIL FROM and RCPT TO
                        // again before DATA; if RSET fails an IOException is thrown, which Execute
                        // wraps.
                        if (SendCommandAndCheckReply("RSET", 250) == false)
                        {
                            throw new IOException("RSET (following failed BURL) failed");
                        }

                        retryAsData = true;
                        sendingAsBurl = true;
                        continue;
                    }
                }

                //Send data

                if (SendCommandAndCheckReply("DATA", out reply, 354) == false)
                {
                    // DATA must be answered with 354 before any message bytes go out.
                    throw new MailSendException(account, string.Format(Resources.Smtp_base.EmailBodyNotAcceptedWith3, reply), mail);
                }

                // The writer and the raw data writes share netStream, so anything still buffered
                // in the writer must be sent before the raw bytes.
                wrStream.Flush();

                bool logData = advancedParameters.LogData;
                if (logData == true)
                {
                    account?.LoggingWriter?.WriteLine("SMTP C: >>> RAW DATA START");
                }

                // Every recipient, Bcc included, was already given in RCPT TO, so the message text
                // can be filtered without losing delivery.
                using (var data = new MailView(mail).GetStream(StreamOptions.FilterBcc))
                {
                    // Only the DATA path advances byte progress; a message sent by BURL adds
                    // nothing to uploadedBytes.
                    uploadedBytes = CopyMessageData(status, uploadedBytes, totalBytes, logData, data);

                    if (logData == true)
                    {
                        account?.LoggingWriter?.WriteLine("SMTP C: >>> RAW DATA END");
                    }

                    // The empty command writes CRLF and the "." command writes ".\r\n", so the
                    // data ends with a line holding only a dot.
                    SendCommand("");

                    if (SendCommandAndCheckReply(".", out reply, 250) == false)
                    {
                        throw new MailSendException(account, string.Format(Resources.Smtp_base.EmailBodyNotAcceptedWith6, reply), mail);
                    }
                }
            }            
        }

        /// <summary>
        /// Returns the shared builder emptied; text from it must be turned into a string before the
        /// next call, including the one inside ReadReply.
        /// </summary>
        private StringBuilder GetStringBuilder()
        {
            sb.Clear();
            return sb;
        }

        /// <summary>
        /// Without an account a new random GUID is returned, so the id differs on every call.
        /// </summary>
        internal static string GetClientId(IBindingAccount account)
        {
            if (account == null)
            {
                return Guid.NewGuid().ToString();
            }

            // Walks up while the next binding account is itself bindable. Example: A binds B and B
            // binds C, where C is not bindable; the loop moves to B and stops, returning B's
            // ConfigurationUID.
            while (account is IBindableAccount bindable && bindable.BindingAccount is IBindableAccount)
            {
                account = bindable.BindingAccount;
            }

            return account.Configuration.ConfigurationUID;
        }

        /// <summary>
        /// Writes straight to netStream, bypassing wrStream, and echoes the bytes to the log as
        /// ASCII when data logging is on.
        /// </summary>
        private void WriteMessageData(in Span<byte> s, ref DataWriteState state)
        {
            netStream.Write(s);

            if (state.logData == true)
            {
                account?.LoggingWriter?.Write(Encoding.ASCII.GetString(s));
            }
        }

        /// <summary>
        /// Sends the message bytes after DATA, doubling a "." at the start of a line (dot
        /// stuffing); the progress follows the bytes sent. Returns the bytes uploaded so far.
        /// </summary>
        private long CopyMessageData(WorkerStatus status, long uploadedBytes, long totalBytes, bool logData, Stream data)
        {
            // The 81920-byte buffer keeps each read below the large object heap threshold.
            var state = new DataWriteState { logData = logData };
            byte[] buffer = new byte[81920];
            byte[] dot = { (byte)'.' };
            // Starts true so a dot at the very first byte is doubled; its value carries over
            // between reads, so a dot that begins a buffer after a line ending in the previous one
            // is handled as well.
            bool lineStart = true;
            int read;

            while ((read = data.Read(buffer, 0, buffer.Length)) > 0)
            {
                if (IsAborted())
                {
                    throw new CommandAbortedException();
                }

                int start = 0;

                for (int i = 0; i < read; i++)
                {
                    // Example: "x\n.y" writes "x\n", then an extra ".", then ".y" in the next
                    // chunk, giving "x\n..y".
                    if (lineStart && buffer[i] == (byte)'.')
                    {
                        WriteMessageData(new Span<byte>(buffer, start, i - start), ref state);
                        WriteMessageData(new Span<byte>(dot), ref state);
                        // start points at the original dot, so it leads the next chunk written
                        // after the inserted one.
                        start = i;
                    }

                    lineStart = buffer[i] == (byte)'\n';
                }

                WriteMessageData(new Span<byte>(buffer, start, read - start), ref state);

                uploadedBytes += read;
                // Progress counts source bytes, not inserted dots, and is clamped to 0–100; e.g.
                // 1000 of 4001 bytes gives 24.
                status.Progress = (int)Math.Max(0, Math.Min(uploadedBytes * 100 / totalBytes, 100));
            }

            return uploadedBytes;
        }

        /// <summary>
        /// Parses option strings: options that take a value consume the following entry, names
        /// compare case-insensitively and later entries override earlier ones.
        /// </summary>
        class AdvancedParameters
        {
            /// <summary>
            /// An instance with no options: nothing is overridden, no auth is forced and both
            /// timeouts are 0.
            /// </summary>
            public static AdvancedParameters Default { get; } = new AdvancedParameters(Array.Empty<string>());
            public bool OverrideCapabilities { get; private set; }

            private List<string> forcedCapabilities;
            private List<string> disabledCapabilities;
            /// <summary>
            /// The lists stay null until first used and read as empty until then.
            /// </summary>
            public IReadOnlyList<string> ForcedCapabilities => (IReadOnlyList<string>)forcedCapabilities ?? Array.Empty<string>();
            public IReadOnlyList<string> DisabledCapabilities => (IReadOnlyList<string>)disabledCapabilities ?? Array.Empty<string>();

            public string ForcedAuth { get; private set; }
            public string ClientId { get; private set; }
            public string ClientIdType { get; private set; }
            public bool LogData { get; private set; }
            public int InitialTimeout { get; private set; }
            public int ConnectionTimeout { get; private set; }

            private static readonly char[] SPACE = [' '];

            /// <summary>
            /// Each option check below runs against the same entry; after a value is consumed the
            /// index has moved, but the remaining checks compare other names and do not match.
            /// </summary>
            public AdvancedParameters(IReadOnlyList<string> parameters)
            {
                for (int i = 0; i < parameters.Count; i++)
                {
                    // One fixed character is replaced by "--" before matching, so entries written
                    // with it compare equal to the option names below; blank entries are skipped.
                    string p = parameters[i].Replace("舒", "--");

                    if (String.IsNullOrWhiteSpace(p) == true)
                    {
                        continue;
                    }

                    // Forcing a capability removes it from the disabled list, so the last of the
                    // two options naming it decides; duplicates are added only once.
                    if (TryGetArgument("--force-smtp-capability", out var fc) == true && String.IsNullOrWhiteSpace(fc) == false)
                    {
                        OverrideCapabilities = true;
                        disabledCapabilities?.RemoveAll(c => c.Equals(fc, StringComparison.OrdinalIgnoreCase));

                        forcedCapabilities ??= new List<string>();

                        if (forcedCapabilities.Contains(fc, StringComparer.OrdinalIgnoreCase) == false)
                        {
                            forcedCapabilities.Add(fc);
                        }

                        // Skips the value entry just read so it is not parsed as an option.
                        i++;
                    }

                    if (TryGetArgument("--disable-smtp-capability", out var dc) == true && String.IsNullOrWhiteSpace(dc) == false)
                    {
                        OverrideCapabilities = true;

                        forcedCapabilities?.RemoveAll(c => c.Equals(dc, StringComparison.OrdinalIgnoreCase));

                        disabledCapabilities ??= new List<string>();

                        if (disabledCapabilities.Contains(dc, StringComparer.OrdinalIgnoreCase) == false)
                        {
                            disabledCapabilities.Add(dc);
                        }

                        i++;
                    }

                    // Takes a space-separated list, e.g. "DSN BURL"; if the list holds no names
                    // the value is not consumed and the next pass examines it as an option.
                    if (TryGetArgument("--force-smtp-capabilities", out var forcedList) == true)
                    {
                        string[] fcs = forcedList.Split(SPACE, StringSplitOptions.RemoveEmptyEntries);

                        if (fcs != null && fcs.Length > 0)
                        {
                            OverrideCapabilities = true;

                            disabledCapabilities?.RemoveAll(c => fcs.Any(forced => c.Equals(forced, StringComparison.OrdinalIgnoreCase)));

                            forcedCapabilities ??= new List<string>();
 
                            foreach (string capability in fcs)
                            {
                                if (forcedCapabilities.Contains(capability, StringComparer.OrdinalIgnoreCase) == false)
                                {
                                    forcedCapabilities.Add(capability);
                                }
                            }

                            i++;
                        }
                    }

                    if (TryGetArgument("--disable-smtp-capabilities", out var disabledList) == true)
                    {
                        string[] dcs = disabledList.Split(SPACE, StringSplitOptions.RemoveEmptyEntries);

                        if (dcs != null && dcs.Length > 0)
                        {
                            OverrideCapabilities = true;

                            forcedCapabilities?.RemoveAll(c => dcs.Any(disabled => c.Equals(disabled, StringComparison.OrdinalIgnoreCase)));

                            disabledCapabilities ??= new List<string>();

                            foreach (string capability in dcs)
                            {
                                if (disabledCapabilities.Contains(capability, StringComparer.OrdinalIgnoreCase) == false)
                                {
                                    disabledCapabilities.Add(capability);
                                }
                            }

                            i++;
                        }
                    }

                    // Blank values are ignored for forced auth, client id and client id type,
                    // leaving the value unconsumed.
                    if (TryGetArgument("--force-smtp-auth", out var auth) == true && String.IsNullOrWhiteSpace(auth) == false)
                    {
                        ForcedAuth = auth;
                        i++;
                    }

                    if (TryGetArgument("--force-client-id", out var client_id) == true && String.IsNullOrWhiteSpace(client_id) == false)
                    {
                        ClientId = client_id;
                        i++;
                    }

                    if (TryGetArgument("--force-client-id-type", out var client_id_type) == true && String.IsNullOrWhiteSpace(client_id_type) == false)
                    {
                        ClientIdType = client_id_type;
                        i++;
                    }

                    // A timeout must parse as a positive integer and is capped at 3600 seconds;
                    // otherwise the value is left to be examined as an option.
                    if (TryGetArgument("--smtp-initial-timeout", out var initialtimeoutstr) == true && int.TryParse(initialtimeoutstr, out var initialtimeout) == true)
                    {
                        if (initialtimeout > 0)
                        {
                            InitialTimeout = Math.Min(3600, initialtimeout);
                            i++;
                        }
                    }

                    if (TryGetArgument("--smtp-timeout", out var timeoutstr) == true && int.TryParse(timeoutstr, out var timeout) == true)
                    {
                        if (timeout > 0)
                        {
                            ConnectionTimeout = Math.Min(3600, timeout);
                            i++;
                        }
                    }

                    // A flag with no value: its presence alone turns data logging on.
                    if (IsOption("--smtp-log-data"))
                    {
                        LogData = true;
                    }

                    bool IsOption(string name)
                    {
                        return p.Equals(name, StringComparison.OrdinalIgnoreCase);
                    }

                    // Succeeds only when the entry names the option and a following entry exists;
                    // an option given as the last entry yields false and an empty value.
                    bool TryGetArgument(string name, out string arg)
                    {
                        if (p.Equals(name, StringComparison.OrdinalIgnoreCase) && i < parameters.Count - 1)
                        {
                            arg = parameters[i + 1];
                            return true;
                        }

                        arg = string.Empty;
                        return false;
                    }
                }
            }
        }
    }
}
