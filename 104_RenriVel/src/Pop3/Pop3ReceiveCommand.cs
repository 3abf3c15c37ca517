/*
 * Downloads new messages from a POP3 mailbox, optionally deletes them from the server, and reports
 * progress through a WorkerStatus. Connect opens the socket, adds TLS if configured, and logs in
 * through Authenticate. Execute then issues LIST and UIDL and compares the reported UIDs with
 * those the account has already recorded. It fetches each new message with RETR through ReadMail
 * and sends DELE when DecideMailDelete says so. Downloaded items are handed to ReceivedMails in
 * batches, and the connection fields set by Connect must exist before SendCommand, ReadLine or
 * EndConnection run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.Resources.Protocols;
using RenriVel.Sasl;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Utils;
using MailExceptions = RenriVel.ExceptionUtils.MailExceptions;

namespace RenriVel.Pop3
{
	/// <summary>
	/// Connection state lives in instance fields, so each Connect call overwrites the socket,
	/// streams and encoding of any earlier session.
	/// </summary>
	internal class Pop3ReceiveCommand : Command
	{
		/// <summary>
		/// Raised after Connect has returned, so login has already succeeded and no message has
		/// been listed yet.
		/// </summary>
		public event EventHandler Connected;

		/// <summary>
		/// Execute clears the list it passes here right after raising the event, and reuses that
		/// list for the next batch.
		/// </summary>
		public event EventHandler<ItemEventArgs<MailItem>> ReceivedMails;

		private readonly Pop3Account account;
		private readonly Credentials credentials;

		private System.Net.Sockets.TcpClient server;

		/// <summary>
		/// Zero means a plain TcpClient connect; any other value goes to
		/// TcpClientUtils.CreateTcpClientWithTimeout, both on the first connect and on the TLS
		/// retry.
		/// </summary>
		private readonly int initialTimeout;

		private Stream netStream;

		/// <summary>
		/// The same encoding decodes server bytes into lines in the reader and turns them back into
		/// bytes in ReadMail, so message bytes round-trip through strings.
		/// </summary>
		private System.Text.Encoding encoding;

		/// <summary>
		/// Starts as an unbuffered reader for the greeting and the STLS reply, so no bytes beyond
		/// that reply are pulled off the raw stream before a TLS handshake. Connect then replaces
		/// it with a buffered StreamReader.
		/// </summary>
		private TextReader rdStream;
		private TextWriter wrStream;

		/// <summary>
		/// Passes an initialTimeout of 0, which selects the default TcpClient connect.
		/// </summary>
		public Pop3ReceiveCommand(Pop3Account account, Credentials credentials)
			: this(account, credentials, 0)
		{
		}

		public Pop3ReceiveCommand(Pop3Account account, Credentials credentials, int initialTimeout)
		{
			this.account = account;
			this.credentials = credentials;
			this.initialTimeout = initialTimeout;
		}

		public override void Execute(WorkerStatus status)
		{
			// These counters feed the percentage progress: the total is summed only over new
			// messages, and ReadMail advances the downloaded count.
			int messagesToDownload = 0;
			long totalBytesToDownload = 0;
			long totalDownloadedBytes = 0;
			// Maps each message number, kept as text, to its size from LIST.
			Dictionary<string, long> messagesReported = new Dictionary<string, long>();
			// message number -> UID
			Dictionary<string, string> uidReported = new Dictionary<string, string>();

			if (account.Configuration.EnableLog)
				Utils.Tracing.InitializeLog();

			try
			{
				Connect(status);
				try
				{
					if (Connected != null)
						Connected(this, EventArgs.Empty);

					if (IsAborted()) return;

					// LIST returns a status line and then one "number size" line per message,
					// ended by a line of ".".
					string response = SendCommand("LIST");
					if (String.IsNullOrEmpty(response) || response[0] != '+')
						throw new MailExceptions.OperationException(String.Format(Pop3_base.MessageListingFailedWith3, response));

					while (true)
					{
						response = ReadLine();
						
						if (account.Configuration.EnableLog)
							Trace.WriteLine("POP3 S: " + response);
						
						// A null or empty line, or any line starting with '.', ends the listing.
						if (String.IsNullOrEmpty(response) || response[0] == '.') break;
						int space = response.IndexOf(' ');
						if (space < 0) throw new MailExceptions.OperationException(String.Format(Pop3_base.MessageListingFailedWith3, response));
						long size;
						// An unparsable size counts as 1 byte so the message still takes part in
						// progress arithmetic; for example, "3 abc" stores size 1 for message "3".
						if (!Int64.TryParse(response.Substring(space + 1), out size)) size = 1;
						messagesReported[response.Substring(0, space)] = size;
					}

					response = SendCommand("UIDL");
					if (String.IsNullOrEmpty(response) || response[0] != '+')
						throw new MailExceptions.OperationException(String.Format(Pop3_base.MessageListingFailedWith3, response));

					while (true)
					{
						response = ReadLine();
						if (account.Configuration.EnableLog)
							Trace.WriteLine("POP3 S: " + response);
						
						if (String.IsNullOrEmpty(response) || response[0] == '.') break;
						int space = response.IndexOf(' ');
						if (space < 0) throw new MailExceptions.OperationException(String.Format(Pop3_base.MessageListingFailedWith3, response));
						// Everything after the first space is taken as the UID, so the UID keeps
						// any further spaces on the line.
						string uid = response.Substring(space + 1);
						string messageNumber = response.Substring(0, space);
						uidReported[messageNumber] = uid;
						// uid map should be complete
						if (!messagesReported.ContainsKey(messageNumber))
							throw new MailExceptions.OperationException(String.Format(Pop3_base.MessageListingFailedWith3, response));
					}

					// calculate new messages
					var uidsToCheck = account.POP3Configuration.CheckUids(uidReported.Values);
					// uidsToCheck is keyed by the UIDs already recorded for the account, and its
					// values are later passed to DecideMailDelete as the date. Any reported UID
					// missing from it is new. For example, with UIDL 1→a and 2→b where a is known,
					// only "2" is queued and only its LIST size is added to totalBytesToDownload.
					List<string> messagesToDownloadIds = new List<string>();
					foreach (var uid in uidReported)
						if (!uidsToCheck.ContainsKey(uid.Value))
						{
							messagesToDownload++;
							totalBytesToDownload += messagesReported[uid.Key];
							messagesToDownloadIds.Add(uid.Key);
						}

					status.UpdateStatus(Pop3_base.DownloadingMessagesCaption, String.Format(Pop3_base.DownloadingMessagesDetail, account.Configuration.AccountName));
					status.Progress = 0;
					// A maximum of 0 means there is nothing to download; otherwise progress is a
					// percentage from 0 to 100 set by ReadMail.
					status.ProgressMaximum = messagesToDownload != 0 ? 100 : 0;

					List<MailItem> bufferedMailItems = new List<MailItem>();
					DateTime lastMailsReceiveNotification = DateTime.Now;
					foreach (var messageNumber in messagesToDownloadIds)
					{
						// An abort stops before the next RETR. The leftover deletion pass is then
						// skipped, but QUIT and the final flush still run.
						if (IsAborted()) break;

						string uid = uidReported[messageNumber];

						// start retrieving message
						response = SendCommand("RETR " + messageNumber);
						if (String.IsNullOrEmpty(response) || response[0] != '+')
							throw new MailExceptions.OperationException(String.Format(Pop3_base.CanTRetrievePOP3Message3, response));

						// ReadMail advances totalDownloadedBytes by at most this message's LIST
						// size.
						IMail mail = ReadMail(messagesReported[messageNumber], ref totalDownloadedBytes, totalBytesToDownload, status);
						// parse time from Received header if available
						var receivedTime = DateTime.UtcNow;
						var receivedHeaders = mail.Headers.GetValues("Received");
						// Only the first Received header is used, and the date is the text after
						// its last ';'. If MailDateTime yields DateTime.MinValue for that text,
						// the download time in UTC is kept.
						if (receivedHeaders.Length > 0)
						{
							int semicolonPosition = receivedHeaders[0].LastIndexOf(";", StringComparison.Ordinal);
							if (semicolonPosition != -1)
							{
								string timeString = receivedHeaders[0].Substring(semicolonPosition + 1).Trim();
								MailDateTime mailDateTime = new MailDateTime(timeString);
								
								if (mailDateTime != DateTime.MinValue)
									receivedTime = mailDateTime;
							}
						}
						var mailItem = new MailItem(mail, account, MailType.Received, receivedTime, uid, null, null);
						bufferedMailItems.Add(mailItem);
						
						DateTime now = DateTime.Now;
						// Items are flushed only when more than 1000 ms have passed since the last
						// flush. A message fetched before that sits in the buffer until a later
						// message crosses the threshold or the final flush after QUIT.
						if (now - lastMailsReceiveNotification > new TimeSpan(0, 0, 0, 0, 1000))
						{
							if (ReceivedMails != null)
								ReceivedMails(this, new ItemEventArgs<MailItem>(bufferedMailItems));

							bufferedMailItems.Clear();

							lastMailsReceiveNotification = DateTime.Now;
						}

						// decide whether delete from server
						DateTime deletionTime = DateTime.UtcNow;
						// The finally records the UID even when DELE fails and throws. The message
						// then counts as seen on the next run, while the exception still ends this
						// one.
						try
						{
							if (DecideMailDelete(uid, deletionTime))
							{
								response = SendCommand("DELE " + messageNumber);
								if (String.IsNullOrEmpty(response) || response[0] != '+')
									throw new MailExceptions.OperationException(String.Format(Pop3_base.CanTDeletePOP3Message3, response));
							}
						}
						finally
						{
							// add uid
							account.POP3Configuration.AddUid(uid, deletionTime);
						}

						// Removing downloaded entries leaves only UIDs that were already known.
						// Each of those has an entry in uidsToCheck, which the lookup in the pass
						// below relies on.
						uidReported.Remove(messageNumber);
					}

					// consider rest
					if (!IsAborted())
					{
						foreach (var uid in uidReported)
						{
							// Passing true also deletes messages whose local copy is gone, when
							// RemoveWhenDeleted is set.
							if (DecideMailDelete(uid.Value, uidsToCheck[uid.Value], true))
							{
								response = SendCommand("DELE " + uid.Key);
								if (String.IsNullOrEmpty(response) || response[0] != '+')
									throw new MailExceptions.OperationException(String.Format(Pop3_base.CanTDeletePOP3Message3, response));
							}
						}
					}

					// In POP3, messages marked with DELE are removed only when the session ends
					// with QUIT.
					SendCommand("QUIT");
					
					// Flushes whatever the one-second throttle held back.
					if (bufferedMailItems.Count > 0)
					{
						if (ReceivedMails != null)
							ReceivedMails(this, new ItemEventArgs<MailItem>(bufferedMailItems));

						bufferedMailItems.Clear();
					}

					status.UpdateStatus(Pop3_base.DisconnectedCaption, String.Format(Pop3_base.DisconnectedDetail, account.Configuration.AccountName));
				}
				finally
				{
					// Runs after QUIT on success and after any failure during listing or download.
					EndConnection();
				}

				status.Detail = Resources.Commands.Done;
			}
			catch (Exception ex)
			{
				// Socket and IO failures are rewrapped with the account name. TLS authentication
				// failures become a ConnectionException that keeps the original as its inner
				// exception.
				if (ex is System.Net.Sockets.SocketException || ex is IOException)
				{
					throw new MailExceptions.SocketException(account,
						String.Format(Pop3_base.SocketException, account.Configuration.AccountName, ex.Message));
				}

				if (ex is System.Security.Authentication.AuthenticationException)
				{
					// SSL error
					throw new MailExceptions.ConnectionException(account,
						String.Format(Pop3_base.SocketException, account.Configuration.AccountName, ex.Message), ex);
				}

				throw;
			}
			finally
			{
				// Progress is forced to its maximum on every exit, including failures.
				status.Progress = status.ProgressMaximum;
			}
		}

		/// <summary>
		/// Sends the raw command to the server, and get the raw answer from the server.
		/// </summary>
		/// <param name="command">The command line to send to the server, without the final \r\n.</param>
		/// <returns>The raw line received from the answer, without the final \r\n.</returns>
		private string SendCommand(string command)
		{
			// Only the password is masked in the log; every other command is written as sent.
			if (account.Configuration.EnableLog)
				Trace.WriteLine("POP3 C: " + (command.StartsWith("PASS ") ? "PASS ****" : command));
			
			wrStream.WriteLine(command);
			wrStream.Flush();

			// Only the first reply line is read here; callers read the body of multi-line replies
			// with ReadLine.
			string data = ReadLine();

			if (account.Configuration.EnableLog)
				Trace.WriteLine("POP3 S: " + data);
			
			return data;
		}

		/// <summary>
		/// Creates a connection to the POP3 server.
		/// </summary>
		/// <exception cref="MailExceptions.SocketException">Socket operation fails.</exception>
		/// <exception cref="MailExceptions.ConnectionException">An unknown protocol error.</exception>
		/// <exception cref="MailExceptions.AbortedException">User aborted login process.</exception>
		public void Connect(WorkerStatus status)
		{
			status.UpdateStatus(Pop3_base.ConnectingCaption, String.Format(Pop3_base.ConnectingDetail, account.Configuration.AccountName));
			status.Progress = 0;
			status.ProgressMaximum = 100;

			try
			{
				if (initialTimeout != 0)
					server = TcpClientUtils.CreateTcpClientWithTimeout(account.POP3Configuration.Host, account.POP3Configuration.Port, initialTimeout);
				else
					server = new System.Net.Sockets.TcpClient(account.POP3Configuration.Host, account.POP3Configuration.Port);

				// TcpClient timeouts are in milliseconds, so each send or receive waits up to 30
				// seconds.
				server.ReceiveTimeout = server.SendTimeout = 30000;

				// These two modes use implicit TLS: the handshake happens before the server
				// greeting is read.
				if (account.POP3Configuration.SSL == TlsType.UseTlsLegacy ||
					account.POP3Configuration.SSL == TlsType.UseTlsOnSpecialPort)
				{
					try
					{
						var sslStream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
						// Allows TLS 1.0 through 1.2 and passes false, so certificate revocation
						// is not checked.
						sslStream.AuthenticateAsClient(account.POP3Configuration.Host, null, System.Security.Authentication.SslProtocols.Tls | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls12, false);
						netStream = sslStream;
					}
					catch (AuthenticationException ex)
					{
						// On that one native error, the code opens a new socket and retries the
						// handshake with only TLS 1.0 allowed. Any other authentication failure is
						// rethrown.
						var innerException = ex.InnerException as System.ComponentModel.Win32Exception;
						if (innerException != null && innerException.NativeErrorCode == -2146893007) // SEC_E_ALGORITHM_MISMATCH
						{
							server.Close();
							// Retry with initial timeout
							if (initialTimeout != 0)
								server = TcpClientUtils.CreateTcpClientWithTimeout(account.POP3Configuration.Host, account.POP3Configuration.Port, initialTimeout);
							else
								server = new System.Net.Sockets.TcpClient(account.POP3Configuration.Host, account.POP3Configuration.Port);
							var sslStream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
							sslStream.AuthenticateAsClient(account.POP3Configuration.Host, null, System.Security.Authentication.SslProtocols.Tls, false);
							netStream = sslStream;
						}
						else
							throw;
					}
				}
				else
					netStream = server.GetStream();

				encoding = new Trivial8BitEncoding();
				rdStream = new UnbufferedTextReader(netStream);
				wrStream = new System.IO.StreamWriter(netStream);

				string response = ReadLine();
		        
				if (account.Configuration.EnableLog)
					Trace.WriteLine("POP3 S: " + response);
		        
				// The greeting must begin with '+', as in "+OK"; anything else, or no line at all,
				// aborts the connect.
				if (String.IsNullOrEmpty(response) || response[0] != '+')
					throw new MailExceptions.Exception(Pop3_base.InvalidFirstReply + response);

				// STLS upgrades a plain connection. On a negative reply, UseTlsIfAvailable goes on
				// unencrypted, while UseTlsAlways throws.
				if (account.POP3Configuration.SSL == TlsType.UseTlsAlways ||
					account.POP3Configuration.SSL == TlsType.UseTlsIfAvailable)
				{
					response = SendCommand("STLS");
					if (String.IsNullOrEmpty(response)) throw new MailExceptions.Exception(Pop3_base.CanTOpenTLSSSLSession);
					if (response[0] == '+')
					{
						var sslStream = new SslStream(netStream, false, CertificateValidationCallback);
						sslStream.AuthenticateAsClient(account.POP3Configuration.Host, null, System.Security.Authentication.SslProtocols.Tls | System.Security.Authentication.SslProtocols.Tls11 | System.Security.Authentication.SslProtocols.Tls12, false);
						netStream = sslStream;
						// The writer is rebuilt on the TLS stream here. The reader is rebuilt
						// below for every path.
						wrStream = new System.IO.StreamWriter(netStream);
					}
					else
					{
						if (account.POP3Configuration.SSL == TlsType.UseTlsAlways)
							throw new MailExceptions.Exception(Pop3_base.CanTOpenTLSSSLSession);
					}
				}
				// 64 KB buffer with byte-order-mark detection off, so the first bytes of each line
				// are decoded as they arrive.
				rdStream = new StreamReader(netStream, encoding, false, 64 * 1024);

				Authenticate(status);
			}
			catch (System.IO.IOException ex)
			{
				// Failures from connecting, such as an out-of-range port or IO errors, are
				// reported as a SocketException with the reason text.
				throw new MailExceptions.SocketException(account, String.Format(Pop3_base.ConnectFailedWithReason3, ex.Message));
			}
			catch (System.Runtime.InteropServices.SEHException ex)
			{
				throw new MailExceptions.SocketException(account, String.Format(Pop3_base.ConnectFailedWithReason3, ex.Message));
			}
			catch (ArgumentOutOfRangeException ex)
			{
				throw new MailExceptions.SocketException(account, String.Format(Pop3_base.ConnectFailedWithReason3, ex.Message));
			}

			status.UpdateStatus(Pop3_base.ConnectedCaption, String.Format(Pop3_base.ConnectedDetail, account.Configuration.AccountName));
		}

		/// <summary>
		/// Loops until USER and PASS both get '+'. The first attempt uses the stored password if
		/// one is set; each later attempt first asks the user through ReacquireCredentials, passing
		/// lastError, and a refusal throws AbortedException. A negative USER reply retries without
		/// changing lastError.
		/// </summary>
		private void Authenticate(WorkerStatus status)
		{
			string lastError = null;
			int loginAttempts = 0;
			bool loggedIn = false;
			while (!loggedIn)
			{
				if (!credentials.PasswordIsSet || loginAttempts > 0)
					if (!status.ReacquireCredentials(credentials, Pop3_base.POP3Receive, lastError))
						throw new MailExceptions.AbortedException(Pop3_base.AuthenticationAborted);

				loginAttempts++;

				string response = SendCommand("USER " + credentials.UserName);
				if (String.IsNullOrEmpty(response)) throw new MailExceptions.ConnectionException(account, Pop3_base.ProtocolErrorOccurred);
				if (response[0] == '+')
				{
					response = SendCommand("PASS " + credentials.Password);
					if (String.IsNullOrEmpty(response)) throw new MailExceptions.ConnectionException(account, Pop3_base.ProtocolErrorOccurred);
					if (response[0] != '+')
					{
						if (!response.StartsWith("-ERR ")) continue;

						// Strips the five characters "-ERR " so lastError holds only the server's
						// text.
						lastError = response.Substring(5);
						// These response codes and "Mailbox in use" end the login with
						// AbortedException instead of retrying, since new credentials cannot
						// change them; any other -ERR text leads to another credentials prompt.
						if (!lastError.StartsWith("[IN-USE") && !lastError.StartsWith("[LOGIN-DELAY") &&
							!lastError.StartsWith("[SYS") &&
							!lastError.Contains("Mailbox in use"))
							continue;

						string message = String.Format(Pop3_base.LoginFailed, lastError);
						status.UpdateStatus(Pop3_base.ConnectingCaption, message);
						throw new MailExceptions.AbortedException(message);
					}
				}
				else
					continue;

				loggedIn = true;
			}
		}

		/// <summary>
		/// Defers to the process-wide ServicePointManager callback if one is set, passing the host
		/// as sender. Without one, a certificate is accepted only when there are no policy errors.
		/// </summary>
		private bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
		{
			var cv = System.Net.ServicePointManager.ServerCertificateValidationCallback;
			return cv == null ? sslPolicyErrors == SslPolicyErrors.None : cv(account.POP3Configuration.Host, certificate, chain, sslPolicyErrors);
		}

		/// <summary>
		/// Downloads a single message.
		/// </summary>
		/// <param name="messageSize">Size of the message reported by the server.</param>
		/// <param name="downloadedBytes">Bytes downloaded so far, updated while reading.</param>
		/// <param name="totalBytes">Total bytes to download.</param>
		/// <param name="status">Status used to report progress.</param>
		/// <returns>A Mail with the downloaded message.</returns>
		private IMail ReadMail(long messageSize, ref long downloadedBytes, long totalBytes, WorkerStatus status)
		{
			// Lines are collected until a lone "." and stored with CRLF restored. A leading '.' is
			// dropped to undo dot-stuffing, so "..foo" is stored as ".foo".
			ScatteredMemoryStream screenBuffer = new ScatteredMemoryStream();

			string line;

			// total size after completion
			long finalDownloadedBytes = downloadedBytes + messageSize;
			
			while (true)
			{
				if (IsAborted())
					throw new MailExceptions.AbortedException(Pop3_base.MailReceiveAborted);

				line = ReadLine();
				// A null line means the stream ended before the terminating "." line.
				if (line == null) throw new MailExceptions.OperationException(Pop3_base.ConnectionTerminatedPrematurely);
				if (line == ".") break;
				if (line.Length > 0 && line[0] == '.')
					screenBuffer.Write(encoding.GetBytes(line), 1, encoding.GetByteCount(line) - 1);
				else
					screenBuffer.Write(encoding.GetBytes(line), 0, encoding.GetByteCount(line));
				
				screenBuffer.WriteByte(13);
				screenBuffer.WriteByte(10);
				
				// 2 length represents terminating carriage return and line feed
				downloadedBytes = Math.Min(downloadedBytes + line.Length + 2, finalDownloadedBytes);
				
				// 100% mark should be when all bytes are downloaded
				int progress = Math.Min(Math.Max(0, (int) ((double) downloadedBytes/(double) totalBytes*100.0)), 100);

				// The byte count is capped at this message's end so a message longer than its LIST
				// size cannot take another message's share. For example, with 1000 bytes in total
				// and a 200-byte message starting at 0, a 98-character line brings the count to
				// 100 and progress to 10.
				status.Progress = progress;
			}

			// seek to begin
			screenBuffer.Position = 0;
			
			// The buffer is rewound so MailParser reads the message from its first byte.
			return new MailParser(screenBuffer);
		}

		/// <summary>
		/// Receives a line from the POP3 server.
		/// </summary>
		/// <returns>The line received from the server.</returns>
		private string ReadLine()
		{
			// Returns null once the stream has ended, which ReadMail treats as a premature end.
			return rdStream.ReadLine();
		}

		private void EndConnection()
		{
			netStream.Close();
			wrStream.Close();
			server.Close();
		}

		private bool DecideMailDelete(string uid, DateTime receivedDate)
		{
			return DecideMailDelete(uid, receivedDate, false);
		}

		/// <summary>
		/// Deletion is chosen when messages are not kept on the server at all, or when
		/// DeleteMessageInDays is positive and the age in local time exceeds it. With
		/// checkWhetherDeleted and RemoveWhenDeleted, it is also chosen when the local store holds
		/// no mail for this account with this UID. For example, DeleteMessageInDays 7 and an age of
		/// 8 days return true.
		/// </summary>
		private bool DecideMailDelete(string uid, DateTime receivedDate, bool checkWhetherDeleted)
		{
			if (!account.POP3Configuration.LeaveMessagesOnServer)
				return true;

			var timeDifference = DateTime.Now - receivedDate;
			
			if (account.POP3Configuration.DeleteMessageInDays > 0 && timeDifference.TotalDays > account.POP3Configuration.DeleteMessageInDays)
				return true;

			if (checkWhetherDeleted && account.POP3Configuration.RemoveWhenDeleted)
			{
				// The query needs both the account UID and the message UID to match, so a copy
				// filed under another account does not count.
				if (RepositoryFactory.MailRepository.GetCount(new QueryDefinition(
						new BooleanQuery(true,
						                 new FieldQuery("account", account.Configuration.ConfigurationUID),
						                 new FieldQuery("uniqueId", uid)))) == 0)
					return true;
			}

			return false;
		}
	}
}
