/*
 * Serves one accepted socket as a minimal HTTP file server. The constructor starts an asynchronous
 * receive loop. Each received chunk is decoded as UTF-8 and split into requests at blank lines.
 * Each GET whose path is a key in the server's file map gets a 200 header and the file body. Other
 * requests get a 404 and raise the server's Error event; once sending has been cancelled, the
 * socket is closed instead. Sending and RequestFileName are set only during a send, so
 * HTTPServer.CancelSending can find the connection and set the flag that the send loops poll.
 */
using System;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.Globalization;
using System.IO;

namespace RenriVel.Protocols.Jabber.HTTPServer
{
	public class Connection
	{
		/// <summary>
		/// Size of each file chunk read from disk and passed to Send.
		/// </summary>
		private const int MaximumSentBufferSize = 65536;
		/// <summary>
		/// Each receive fills at most this many bytes, and OnDataReceived parses each fill on its
		/// own.
		/// </summary>
		private readonly byte[] receivedDataBuffer = new byte[8192];
		private AsyncCallback workerCallBack;
		private readonly HTTPServer server;
		private bool cancelSending;

		public event EventHandler<EventArgs> Closed;

		public Socket CurrentSocket
		{
			get;
			private set;
		}

		public Guid SocketGuid
		{
			get;
			private set;
		}

		public bool Sending
		{
			get;
			private set;
		}

		public string RequestFileName
		{
			get;
			private set;
		}

		public Connection(Socket socket, HTTPServer server)
		{
			CurrentSocket = socket;
			this.server = server;
			Sending = false;
			cancelSending = false;
			RequestFileName = string.Empty;
			SocketGuid = Guid.NewGuid();
			WaitForData();
		}

		public void CancelSending()
		{
			cancelSending = true;
		}

		private void WaitForData()
		{
			try
			{
				if (workerCallBack == null)
				{
					// The delegate is created once and reused each time the receive is re-armed.
					workerCallBack = OnDataReceived;
				}

				CurrentSocket.BeginReceive(receivedDataBuffer, 0, receivedDataBuffer.Length, SocketFlags.None, workerCallBack, null);
			}
			catch
			{
			}
		}

		private void OnDataReceived(IAsyncResult asyn)
		{
			try
			{
				int receivedBytes = 0;

				if (CurrentSocket != null)
				{
					receivedBytes = CurrentSocket.EndReceive(asyn);
				}

				// A zero-byte EndReceive means the peer closed its side. Zero is also used when
				// Close has already cleared the socket.
				if (receivedBytes == 0)
				{
					Close();
				}
				else
				{
					var d = Encoding.UTF8.GetDecoder();
					// UTF-8 never yields more chars than bytes, so receivedBytes is large enough.
					// charLen gives the real count, which the Substring below trims to.
					char[] chars = new char[receivedBytes];
					int charLen;

					charLen = d.GetChars(receivedDataBuffer, 0, receivedBytes, chars, 0);

					string receivedText = new string(chars);

					// Splits only at blank lines, so each piece is one header block. For example,
					// "GET /a.png HTTP/1.1\r\nHost: x\r\n\r\n" gives one message.
					string[] messages = (receivedText.Substring(0, charLen)).Split(new string[] { "\r\n\r\n" }, StringSplitOptions.RemoveEmptyEntries);

					foreach (string message in messages)
					{
						ProcessMessage(message);
					}

					// The next read is posted only after every message is handled, so a long
					// SendFile holds up further requests on this socket.
					WaitForData();
				}
			}
			catch (SocketException)
			{
				Close();
			}
			catch (IOException)
			{
				Close();
			}
			catch (Exception)
			{
				Close();
			}
		}

		private void ProcessMessage(string message)
		{
			bool error;
			string fileName = string.Empty;

			string[] parsedMessage = message.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

			if (parsedMessage.Length == 0)
			{
				error = true;
			}
			else
			{
				string[] requestCommandParams = parsedMessage[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

				// The request line must have exactly three tokens: method, path and version. For
				// example, "GET /photo.jpg HTTP/1.1".
				if (requestCommandParams.Length != 3)
				{
					error = true;
				}
				else
				{
					if (requestCommandParams[0].ToLower() != "get")
					{
						error = true;
					}
					else
					{
						// Strips slashes from both ends, so "/dir/a.txt/" becomes "dir/a.txt". The
						// lookup below lower-cases the name to match the lower-cased keys from
						// AddFileMapping.
						fileName = requestCommandParams[1].Trim(new char[] { '/' });
						if (fileName == string.Empty)
						{
							error = true;
						}
						else
						{
							if (!server.filesToPaths.ContainsKey(fileName.ToLower()))
							{
								error = true;
							}
							else
							{
								RequestFileName = fileName.ToLower();
								// Set around SendFile so that CancelSending can match this
								// connection by file name while the send runs.
								Sending = true;
								error = !SendFile(server.filesToPaths[fileName.ToLower()]);
								Sending = false;
								RequestFileName = string.Empty;
							}
						}
					}
				}
			}

			if (error)
			{
				// A cancelled send also ends up here, because SendFile returns false. Once the
				// flag is set, the connection is closed rather than answered with 404.
				if (!cancelSending)
				{
					SendError("404", "Not Found");
					server.OnConnectionError(new HTTPServerErrorEventArgs(fileName, this, null));
				}
				else
				{
					Close();
				}
			}
			else
			{
				server.OnConnectionSendCompleted(new HTTPServerSendEventArgs(fileName.ToLower(), this));
			}
		}

		private void SendError(string errCode, string message)
		{
			string httpHeader = string.Format("HTTP/1.1 {0} {1}\r\n\r\n", errCode, message);

			byte[] httpHeaderContent = Encoding.UTF8.GetBytes(httpHeader);
			long headerLength = httpHeaderContent.Length;
			int sentByte = 0;
			// Loops until the whole header has gone out, adding up what each Send reports.
			while (sentByte < headerLength)
			{
				try
				{
					sentByte += CurrentSocket.Send(httpHeaderContent);
				}
				catch
				{
					break;
				}
			}
		}

		private bool SendFile(string sourceFilePath)
		{
			// The length is read before the file is opened and written as Content-Length with
			// invariant digits.
			long fileSize = new FileInfo(sourceFilePath).Length;
			string httpHeader = string.Format("HTTP/1.1 200 OK\r\nContent-Type: {0}\r\nContent-Length: {1}\r\n\r\n",
				server.Controller.MimeTypeFromExtension(Path.GetExtension(sourceFilePath)),
				fileSize.ToString(CultureInfo.InvariantCulture));
			byte[] httpHeaderContent = Encoding.UTF8.GetBytes(httpHeader);
			long headerLength = httpHeaderContent.Length;
			// MinValue makes the first Send always raise a progress event.
			DateTime lastNotification = DateTime.MinValue;

			int sentByte = 0;

			// SendStarted fires before any byte is written, so a cancel during the header still
			// pairs with SendCanceled.
			server.OnConnectionSendStarted(new HTTPServerSendEventArgs(RequestFileName, this));

			while (sentByte < headerLength)
			{
				try
				{
					if (cancelSending)
					{
						server.OnConnectionSendCanceled(new HTTPServerSendEventArgs(RequestFileName, this));
						return false;
					}
					sentByte += CurrentSocket.Send(httpHeaderContent);
				}
				catch
				{
					return false;
				}

			}

			using (FileStream stream = new FileStream(sourceFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				httpHeaderContent = new byte[MaximumSentBufferSize];

				// The body length is handled as an int from here on.
				int messageLength = (int)fileSize;
				sentByte = 0;

				int fileOffset = 0;
				while (sentByte < messageLength)
				{
					try
					{
						// For a 150000-byte file, the chunks are 65536, 65536 and then 18928.
						int bytesCount = Math.Min(MaximumSentBufferSize, messageLength - sentByte);
						stream.Read(httpHeaderContent, 0, bytesCount);
						fileOffset = 0;

						while (fileOffset < bytesCount)
						{
							if (cancelSending)
							{
								server.OnConnectionSendCanceled(new HTTPServerSendEventArgs(RequestFileName, this));
								return false;
							}
							int sent = CurrentSocket.Send(httpHeaderContent, bytesCount, SocketFlags.None);
							sentByte += sent;
							fileOffset += sent;

							// Progress is raised at most about every 300 ms, plus a final event
							// when sentByte reaches the file length.
							if (DateTime.Now > lastNotification + new TimeSpan(0, 0, 0, 0, 300) || sentByte == messageLength)
							{
								server.OnConnectionSendProgressChanged(new HTTPServerSendProgressChangedEventArgs(RequestFileName, this, sentByte, messageLength));
								lastNotification = DateTime.Now;
							}
						}
					}
					catch
					{
						return false;
					}
				}
			}

			return true;
		}

		public void Close()
		{
			// The null check means a second Close does nothing, so Closed is raised once.
			if (CurrentSocket != null)
			{
				CurrentSocket.Shutdown(SocketShutdown.Both);
				CurrentSocket.Close();
				CurrentSocket = null;
				if (Closed != null)
				{
					Closed(this, EventArgs.Empty);
				}
			}
		}
	}
}
