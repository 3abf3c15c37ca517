/*
 * Runs one POP3 receive session as a command. It connects, optionally upgrades to TLS, logs in,
 * and lists messages with their sizes and unique ids. It downloads only messages whose ids the
 * account has not archived, and deletes messages on the server according to the account's
 * retention settings. Downloaded mails leave through the ReceivedMails event in batches, and every
 * processed id is recorded in the account's archive so later sessions skip it. All commands go
 * through SendCommand and all reads through ReadLine, which share the stream, reader and writer
 * fields that Connect sets up, so Connect must run first. Socket, I/O and handshake failures are
 * rewrapped as account exceptions, and the connection is closed on every path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Query;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Utils;

using System.Runtime.InteropServices;

namespace RenriVel.Protocols.Pop3 {
	/// <summary>
	/// Handles an asynchronous POP3 session.
	/// <seealso cref="Command"/>
	/// </summary>
	public class Pop3ReceiveCommand: Command {
		/// <summary>
		/// Null when the command is built through the second constructor; Execute then only
		/// connects and logs in and returns before any listing.
		/// </summary>
		private readonly Pop3Account account;
		private readonly Pop3AccountConfiguration accountConfiguration;
		private readonly IInteractionController interactionController;
		private readonly Credentials credentials;
		private TcpClient server;
		/// <summary>
		/// Zero means a plain TcpClient connect; any other value goes to the timed client creation,
		/// both at first connect and on the handshake retry.
		/// </summary>
		private readonly int initialTimeout;
		private Stream netStream;
		private System.Text.Encoding encoding;
		/// <summary>
		/// Replaced during Connect: first an unbuffered reader, then a buffered StreamReader once
		/// the final, possibly TLS, stream is known.
		/// </summary>
		private TextReader rdStream;
		private TextWriter wrStream;

		public event System.EventHandler Connected;
		public event System.EventHandler<Storage.ItemEventArgs<MailItem>> ReceivedMails;

		/// <summary>
		/// The account-based constructor always uses no initial timeout.
		/// </summary>
		public Pop3ReceiveCommand(Pop3Account account, Credentials credentials): this(account.POP3Configuration, account.Controller, credentials, 0) {
			this.account = account;
		}

		public Pop3ReceiveCommand(Pop3AccountConfiguration accountConfiguration, IInteractionController interactionController, Credentials credentials, int initialTimeout) {
			this.accountConfiguration = accountConfiguration;
			this.interactionController = interactionController;
			this.credentials = credentials;
			this.initialTimeout = initialTimeout;
		}
		//Function Pop3ReceiveCommand

		/// <summary>
		/// Execute is called by the command manager and synchronously 
		/// executes the command.
		/// </summary>
		public override void Execute(WorkerStatus status) {
			int totalMessages = 0;
			long totalSize = 0;
			long downloadedBytes = 0;
			string response;
			// Keyed by the message number from LIST; values are the reported sizes used for
			// progress.
			Dictionary<string, long> mailSizes = new Dictionary<string, long>();
			// Maps message number to unique id; processed numbers are removed, so after a full
			// download loop only previously archived messages remain.
			Dictionary<string, string> uids = new Dictionary<string, string>();

			try {
				try {
					Connect(status);

					// Raised after login has succeeded, before any listing.
					if (Connected != null) {
						Connected(this, EventArgs.Empty);
					}

					if (IsAborted() || account == null) {
						return;
					}

					response = SendCommand("LIST");
					if (string.IsNullOrEmpty(response) || response[0] != '+') {
						throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.MessageListingFailedWith3, response));
					}

					// Reads the multi-line LIST reply until a null, empty or dot-leading line; a
					// line '3 1200' stores 1200 under '3'.
					while (true) {
						response = ReadLine();
						if (account != null && account.LoggingWriter != null) {
							account.LoggingWriter.WriteLine("POP3 S: " + response);
						}

						if (string.IsNullOrEmpty(response) || response[0] == '.') {
							break;
						}
						int index = response.IndexOf(' ');
						if (index < 0) {
							throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.MessageListingFailedWith3, response));
						}
						long size;
						if (!long.TryParse(response.Substring(index + 1), out size)) {
							// An unparsable size counts as 1, so the message still adds to the
							// totals.
							size = 1;
						}
						mailSizes[response.Substring(0, index)] = size;
					}

					response = SendCommand("UIDL");
					if (string.IsNullOrEmpty(response) || response[0] != '+') {
						throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.MessageListingFailedWith3, response));
					}

					while (true) {
						response = ReadLine();
						if (account != null && account.LoggingWriter != null) {
							account.LoggingWriter.WriteLine("POP3 S: " + response);
						}
						if (string.IsNullOrEmpty(response) || response[0] == '.') {
							break;
						}
						int index = response.IndexOf(' ');
						if (index < 0) {
							throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.MessageListingFailedWith3, response));
						}

						// Everything after the first space is the unique id, e.g. '2 abc' maps '2'
						// to 'abc'.
						string uid = response.Substring(index + 1);
						string id = response.Substring(0, index);
						uids[id] = uid;

						// Every UIDL entry must name a message LIST reported, since its size is
						// looked up later by that number.
						if (!mailSizes.ContainsKey(id)) {
							throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.MessageListingFailedWith3, response));
						}
					}

					//check which UIDs are in the archive
					Dictionary<string, DateTime> archivedUids = account.CheckUids(uids.Values);

					// Only message numbers whose unique id is missing from the archive are queued;
					// totalMessages and totalSize cover just these.
					List<string> newUids = new List<string>();
					foreach (KeyValuePair<string, string> uid in uids) {
						if (!archivedUids.ContainsKey(uid.Value)) {
							//it is not archived, receive it
							totalMessages = totalMessages + 1;
							totalSize = totalSize + mailSizes[uid.Key];
							newUids.Add(uid.Key);
						}
					}

					status.UpdateStatus(RenriVel.Resources.Protocols.Pop3_base.DownloadingMessagesCaption, String.Format(RenriVel.Resources.Protocols.Pop3_base.DownloadingMessagesDetail, accountConfiguration.AccountName));
					status.Progress = 0;
					status.ProgressMaximum = (totalMessages != 0) ? 100 : 0;

					List<MailItem> recList = new List<MailItem>();
					DateTime lastFire = DateTime.Now;

					//receive new messages
					foreach (string id in newUids) {
						// An abort stops before the next RETR; mails already read are still
						// delivered after QUIT.
						if (IsAborted()) {
							break;
						}
						string uid = uids[id];
						response = SendCommand("RETR " + id);
						if (string.IsNullOrEmpty(response) || response[0] != '+') {
							throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.CanTRetrievePOP3Message3, response));
						}

						// ReadMail advances downloadedBytes, which carries progress across all
						// messages of the session.
						IMail msg = ReadMail(mailSizes[id], ref downloadedBytes, totalSize, status);
						DateTime receivedDate = DateTime.UtcNow;
						//Parse the mail header to get the Received: with the correct timestamp. If it doesn't work the message will be timestamped with the current time.
						string[] receivedHeader = msg.Headers.GetValues("Received").ToArray();
						// The text after the last semicolon of the first Received header is
						// parsed; only a result other than DateTime.MinValue replaces the current
						// UTC time.
						if (receivedHeader.Length > 0) {
							int dateStart = receivedHeader[0].LastIndexOf(";", StringComparison.Ordinal);
							if (dateStart != -1) {
								MailDateTime pop3RecDate = new MailDateTime(receivedHeader[0].Substring(dateStart + 1).Trim());
								if (pop3RecDate != DateTime.MinValue) {
									receivedDate = pop3RecDate;
								}
							}
						}

						MailItem item = new MailItem(msg, accountConfiguration.ConfigurationUID, receivedDate, uid, null, null);
						recList.Add(item);

						// Mails go out in batches at most about once per second: mails read within
						// the same second wait in recList, and whatever is left is fired after
						// QUIT.
						if ((DateTime.Now - lastFire) > new TimeSpan(0, 0, 0, 0, 1000)) {
							if (ReceivedMails != null) {
								ReceivedMails(this, new Storage.ItemEventArgs<MailItem>(recList));
							}
							recList.Clear();
							lastFire = DateTime.Now;
						}

						DateTime reportDate = DateTime.UtcNow;
						// The finally records the id in the archive even if DELE fails, so a
						// message already handed out is not downloaded again next session.
						try {
							//remove before re-deliver
							if (DecideMailDelete(uid, reportDate)) {
								response = SendCommand("DELE " + id);
								if (string.IsNullOrEmpty(response) || response[0] != '+') {
									throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.CanTDeletePOP3Message3, response));
								}
							}
						} finally {
							//add it to archive after submitting
							account.AddUid(uid, reportDate);
						}

						// Once this loop finishes without abort, uids holds only messages archived
						// before this session.
						uids.Remove(id);
					}

					// Skipped after an abort because uids may then still hold new messages that
					// have no entry in archivedUids, which the lookup below needs.
					if (!IsAborted()) {
						//delete old messages that are still waiting to be deleted on the server
						foreach (KeyValuePair<string, string> uid in uids) {
							//remove message from POP3 queue, if mail has been deleted locally
							if (DecideMailDelete(uid.Value, archivedUids[uid.Value], true)) {
								response = SendCommand("DELE " + uid.Key);
								if (string.IsNullOrEmpty(response) || response[0] != '+') {
									throw new OperationException(string.Format(RenriVel.Resources.Protocols.Pop3_base.CanTDeletePOP3Message3, response));
								}
							}
						}
					}

					// QUIT makes the server apply the DELE marks; its reply is not checked.
					SendCommand("QUIT");

					if (recList.Count > 0) {
						if (ReceivedMails != null) {
							ReceivedMails(this, new Storage.ItemEventArgs<MailItem>(recList));
						}
						recList.Clear();
					}

					status.UpdateStatus(RenriVel.Resources.Protocols.Pop3_base.DisconnectedCaption, String.Format(RenriVel.Resources.Protocols.Pop3_base.DisconnectedDetail, accountConfiguration.AccountName));
				} finally {
					//end connection
					EndConnection();
				}

				// Reached only when no exception left the session.
				status.Detail = Protocols.Resources.Protocols.Common.Done;
			} catch (Exception ex) {
				// Socket and I/O failures become account socket exceptions, handshake failures
				// become connection exceptions that keep the original as inner exception, and
				// everything else propagates unchanged.
				if (ex is System.Net.Sockets.SocketException || ex is IOException) {
					throw new Accounts.SocketException(account, String.Format(RenriVel.Resources.Protocols.Pop3_base.SocketException, accountConfiguration.AccountName, ex.Message));
				} else if (ex is AuthenticationException) {
					throw new Accounts.ConnectionException(account, String.Format(RenriVel.Resources.Protocols.Pop3_base.SocketException, accountConfiguration.AccountName, ex.Message), ex);
				} else {
					throw;
				}
			} finally {
				// Progress is set to the maximum on success and failure alike.
				status.Progress = status.ProgressMaximum;
			}
		}
		//Function Execute

		private string SendCommand(string command) {
			if (account != null && account.LoggingWriter != null) {
				// Commands beginning with 'PASS ' are logged with the password masked.
				string loggedCommand = command.StartsWith("PASS ", StringComparison.Ordinal) ? "PASS ********" : command;
				account.LoggingWriter.WriteLine("POP3 C: " + loggedCommand);
			}
			// POP3 lines end in CRLF; the flush sends the command before the one-line reply is
			// read.
			wrStream.Write(command + "\r\n");
			wrStream.Flush();
			string result = ReadLine();
			if (account != null && account.LoggingWriter != null) {
				account.LoggingWriter.WriteLine("POP3 S: " + result);
			}

			return result;
		}
		//Function SendCommand

		public void Connect(WorkerStatus status) {
			status.UpdateStatus(RenriVel.Resources.Protocols.Pop3_base.ConnectingCaption, string.Format(RenriVel.Resources.Protocols.Pop3_base.ConnectingDetail, accountConfiguration.AccountName));
			status.Progress = 0;
			status.ProgressMaximum = 100;

			try {
				// The loop adds TLS 1.1 and 1.2 to the SSL 3 and TLS 1.0 set used for implicit
				// TLS.
				SslProtocols protocols = SslProtocols.Ssl3 | SslProtocols.Tls;
				foreach (SslProtocols protocol in Enum.GetValues(typeof(SslProtocols))) {
					if (protocol == SslProtocols.Tls11) {
						protocols |= protocol;
					} else if (protocol == SslProtocols.Tls12) {
						protocols |= protocol;
					}
				}

				if (initialTimeout != 0) {
					server = TcpClientUtils.CreateTcpClientWithTimeout(accountConfiguration.Host, accountConfiguration.Port, initialTimeout);
				} else {
					server = new TcpClient(accountConfiguration.Host, accountConfiguration.Port);
				}
				// The 30000 ms send and receive timeout applies after connecting, independent of
				// initialTimeout.
				server.ReceiveTimeout = server.SendTimeout = 30000;

				// Implicit TLS: the handshake runs right after the TCP connect, before the
				// greeting is read.
				if ((accountConfiguration.SSL == TlsType.UseTlsOnSpecialPort) || (accountConfiguration.SSL == TlsType.UseTlsLegacy)) {
					try {
						var stream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
						stream.AuthenticateAsClient(accountConfiguration.Host, null, protocols, false);
						netStream = stream;
					} catch (AuthenticationException ex) {
						// For this one native error code the connection is reopened and the
						// handshake retried with SSL 3 alone; other handshake errors propagate.
						if (((ex.InnerException as System.ComponentModel.Win32Exception) != null) && (((System.ComponentModel.Win32Exception)ex.InnerException).NativeErrorCode == -2146893007)) {
							//The message received was unexpected or badly formatted.
							server.Close();
							if (initialTimeout != 0) {
								server = TcpClientUtils.CreateTcpClientWithTimeout(accountConfiguration.Host, accountConfiguration.Port, initialTimeout);
							} else {
								server = new TcpClient(accountConfiguration.Host, accountConfiguration.Port);
							}
							var stream = new SslStream(server.GetStream(), false, CertificateValidationCallback);
							stream.AuthenticateAsClient(accountConfiguration.Host, null, SslProtocols.Ssl3, false);
							netStream = stream;
						} else {
							throw;
						}
					}
				} else {
					netStream = server.GetStream();
				}

				encoding = new Trivial8BitEncoding();

				// The greeting and STLS reply go through this reader; the buffered StreamReader is
				// created only after any upgrade, so it reads from the final stream.
				rdStream = new UnbufferedTextReader(netStream);

				wrStream = new StreamWriter(netStream);

				string response = ReadLine();
				if (account != null && account.LoggingWriter != null) {
					account.LoggingWriter.WriteLine("POP3 S: " + response);
				}
				// A positive POP3 reply starts with '+'; anything else, or no line at all, fails
				// the connect.
				if (string.IsNullOrEmpty(response) || response[0] != '+') {
					throw new ConnectionException(account, RenriVel.Resources.Protocols.Pop3_base.InvalidFirstReply + response);
				}

				// STLS upgrade: with UseTlsIfAvailable a negative reply keeps the plain
				// connection, with UseTlsAlways it fails.
				if ((accountConfiguration.SSL == TlsType.UseTlsAlways) || (accountConfiguration.SSL == TlsType.UseTlsIfAvailable)) {
					response = SendCommand("STLS");
					if (string.IsNullOrEmpty(response)) {
						//if response starts with -ERR, it is not an error, it just means that STARTTLS is not supported
						throw new ConnectionException(account, RenriVel.Resources.Protocols.Pop3_base.CanTOpenTLSSSLSession);
					}
					if (response[0] == '+') {
						var stream = new SslStream(netStream, false, CertificateValidationCallback);
						// SSL 3 is removed from the protocol set for the STLS handshake.
						stream.AuthenticateAsClient(accountConfiguration.Host, null, protocols & ~SslProtocols.Ssl3, false);

						netStream = stream;
						wrStream = new StreamWriter(netStream);
					} else if (accountConfiguration.SSL == TlsType.UseTlsAlways) {
						throw new ConnectionException(account, RenriVel.Resources.Protocols.Pop3_base.CanTOpenTLSSSLSession);
					}
				}
				// A 64 KiB buffered reader decodes with the same encoding that ReadMail uses to
				// turn lines back into bytes.
				rdStream = new StreamReader(netStream, encoding, false, 65536);
				Authenticate(status);
			} catch (IOException ex) {
				throw new Accounts.SocketException(account, string.Format(RenriVel.Resources.Protocols.Pop3_base.ConnectFailedWithReason3, ex.Message));
			} catch(System.Runtime.InteropServices.SEHException ex) {
				throw new Accounts.SocketException(account, string.Format(RenriVel.Resources.Protocols.Pop3_base.ConnectFailedWithReason3, ex.Message));
			} catch(ArgumentOutOfRangeException ex) {//Connection is broken, exception occurs when the socket is read.
				throw new Accounts.SocketException(account, string.Format(RenriVel.Resources.Protocols.Pop3_base.ConnectFailedWithReason3, ex.Message));
			}
				
			status.UpdateStatus(RenriVel.Resources.Protocols.Pop3_base.ConnectedCaption, string.Format(RenriVel.Resources.Protocols.Pop3_base.ConnectedDetail, accountConfiguration.AccountName));
		}
		//Function Connect

		private void Authenticate(WorkerStatus status) {
			string message = null;
			int attempts = 0;
			bool authenticated = false;
			// Loops until USER and PASS both succeed; credentials are asked for first when no
			// password is set and again on every retry, and a cancel ends with AbortedException.
			while (!authenticated) {
				if (!credentials.PasswordIsSet || (attempts > 0)) {
					if (!interactionController.ReacquireCredentials(credentials, message, CancellationToken)) {
						throw new AbortedException(RenriVel.Resources.Protocols.Pop3_base.AuthenticationAborted);
					}
				}
				attempts++;
				string response = SendCommand("USER " + credentials.UserName);
				if (string.IsNullOrEmpty(response)) {
					throw new ConnectionException(account, RenriVel.Resources.Protocols.Pop3_base.ProtocolErrorOccurred);
				}
				if (response[0] != '+') {
					continue;
				}
				response = SendCommand("PASS " + credentials.Password);
				if (string.IsNullOrEmpty(response)) {
					throw new ConnectionException(account, RenriVel.Resources.Protocols.Pop3_base.ProtocolErrorOccurred);
				}
				if (response[0] != '+') {
					// Only '-ERR ' replies starting with [IN-USE, [LOGIN-DELAY or [SYS, or
					// mentioning 'Mailbox in use', end the login with an error; other rejections
					// prompt again, showing the server text.
					if (!response.StartsWith("-ERR ")) {
						continue;
					}
					message = response.Substring(5);
					//"[IN-USE] Mailbox in use."
					//"[IN-USE] Unable to lock maildrop. Please try again."
					//"[LOGIN-DELAY] Incorrect access; wait at least 5 minutes before logging in again."
					//"[SYS] Temporary system problem. Try again later."
					//"[AUTH] Mailbox locked and ready."
					//-ERR [SYS/TEMP] Unknown error has occurred while authenticating credentials
					//-ERR Mailbox not available
					if (!message.StartsWith("[IN-USE") && !message.StartsWith("[LOGIN-DELAY") && !message.StartsWith("[SYS") && (!message.Contains("Mailbox in use"))) {
						continue;
					}
					string fullErrorMessage = string.Format(RenriVel.Resources.Protocols.Pop3_base.LoginFailed, message);
					status.UpdateStatus(RenriVel.Resources.Protocols.Pop3_base.ConnectingCaption, fullErrorMessage);
					throw new AbortedException(fullErrorMessage);
				}
				authenticated = true;
			}
		}
		//Function Authenticate

		private bool CertificateValidationCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) {
			// If the certificate is a valid, signed certificate, return true.
			RemoteCertificateValidationCallback settingsCallback = System.Net.ServicePointManager.ServerCertificateValidationCallback;
			// Without a process-wide validation callback, only certificates with no policy errors
			// pass; otherwise that callback decides and gets the host name as sender.
			if (settingsCallback == null) {
				return sslPolicyErrors == SslPolicyErrors.None;
			}
			return settingsCallback(accountConfiguration.Host, certificate, chain, sslPolicyErrors);
		}

		private IMail ReadMail(long messageSize, ref long downloadedBytes, long totalBytes, WorkerStatus status) {
			ScatteredMemoryStream resultStr = new ScatteredMemoryStream();
			string bufStr;

			// Upper bound for the running count: one message can raise downloadedBytes by at most
			// its LIST size.
			long previousDownloadedBytes = downloadedBytes + messageSize;
			while (true) {
				if (IsAborted()) {
					throw new AbortedException(RenriVel.Resources.Protocols.Pop3_base.MailReceiveAborted);
				}
				bufStr = ReadLine();

				// Null means the stream ended before the terminating dot line.
				if (bufStr == null) {
					throw new OperationException(RenriVel.Resources.Protocols.Pop3_base.ConnectionTerminatedPrematurely);
				} else if (bufStr == ".") {
					break;
				} else if ((bufStr.Length > 0) && (bufStr[0] == '.')) {
					resultStr.Write(encoding.GetBytes(bufStr), 1, encoding.GetByteCount(bufStr) - 1);
				} else {
					resultStr.Write(encoding.GetBytes(bufStr), 0, encoding.GetByteCount(bufStr));
				}
				// ReadLine strips line ends, so CRLF is appended to every stored line.
				resultStr.WriteByte((byte)13);
				resultStr.WriteByte((byte)10);

				// Example: with totalBytes 2000 and downloadedBytes 500, a 98-character line adds
				// 100 for 600, giving 30%; the cap keeps one message from pushing past its LIST
				// size.
				downloadedBytes = Math.Min(downloadedBytes + bufStr.Length + 2, previousDownloadedBytes);
				int pc = Math.Min(Math.Max(0, (int)((double)downloadedBytes / totalBytes * 100)), 100);
				status.Progress = pc;
			}

			// Rewound so the parser reads the mail from its start.
			resultStr.Position = 0;
			return new MailParser(resultStr);
		}
		//Function ReadMail

		private string ReadLine() {
			return rdStream.ReadLine();
		}
		//Function ReadLine

		private void EndConnection() {
			// Null-conditional closes let this run when Connect failed part way.
			netStream?.Close();
			wrStream?.Close();
			server?.Close();
		}
		//Function EndConnection

		private bool DecideMailDelete(string uid, DateTime receivedDate) {
			return DecideMailDelete(uid, receivedDate, false);
		}

		private bool DecideMailDelete(string uid, DateTime receivedDate, bool checkWhetherDeleted) {
			// When messages are not left on the server, every message is deleted.
			if (!accountConfiguration.LeaveMessagesOnServer) {
				return true;
			}

			//check whether the message is outdated
			var timeReceived = DateTime.Now - receivedDate;

			// Example: DeleteMessageInDays 7 and a message received 8.2 days ago gives true; a
			// setting of 0 turns age-based deletion off.
			if ((accountConfiguration.DeleteMessageInDays > 0) && (timeReceived.TotalDays > accountConfiguration.DeleteMessageInDays)) {
				return true;
			}

			//check whether it has been deleted locally
			if (checkWhetherDeleted && accountConfiguration.RemoveWhenDeleted && (((IAccountWithFolder)account.BindingAccount).ItemRepositories.MailRepository.GetCount(BooleanQuery.MatchAll(new QueryCondition[] { new AccountIdQuery(accountConfiguration.ConfigurationUID), new UniqueIdQuery<string>(uid) }))) == 0) {
				return true;
			}

			return false;
		}
		//Function DecideMailDelete
	}
	//Class Pop3ReceiveCommand
}
//Namespace RenriVel.Protocols.Pop3
