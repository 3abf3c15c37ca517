/*
 * Listens on a TCP port on all IPv4 addresses and hands each accepted socket to a Connection,
 * which serves the files registered with AddFileMapping. Connections read the internal
 * filesToPaths map and call the internal On methods, which forward to the public events.
 * connectionsLocker guards clientConnections: entries are added on accept and removed when a
 * connection raises Closed. dictionaryLocker guards the file map. Listen must run before clients
 * can connect; Close shuts each tracked connection and then the listening socket.
 */
using System;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Net;
using RenriVel.Storage.Application;

namespace RenriVel.Protocols.Jabber.HTTPServer
{
	public class HTTPServer
	{
		private readonly object dictionaryLocker;
		private readonly object connectionsLocker;
		private Socket mainSocket;
		private readonly int port;
		/// <summary>
		/// Maps lower-cased file names to full paths. Connection.ProcessMessage uses it to resolve
		/// request paths.
		/// </summary>
		internal Dictionary<string, string> filesToPaths;
		private readonly List<Connection> clientConnections;
		private bool listening;

		public event EventHandler<HTTPServerErrorEventArgs> Error;
		public event EventHandler<HTTPServerSendProgressChangedEventArgs> SendProgressChanged;
		public event EventHandler<HTTPServerSendEventArgs> SendCompleted;
		public event EventHandler<HTTPServerSendEventArgs> SendCanceled;
		public event EventHandler<HTTPServerSendEventArgs> SendStarted;

		public bool Listening
		{
			get
			{
				return listening;
			}
		}

		internal IJabberInteractionController Controller
		{
			get;
			private set;
		}


		public HTTPServer(int port, IJabberInteractionController controller)
		{
			this.port = port;
			Controller = controller;

			dictionaryLocker = new object();
			connectionsLocker = new object();

			clientConnections = new List<Connection>();
			filesToPaths = new Dictionary<string, string>();
		}

		public void Listen()
		{
			try
			{
				mainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

				IPEndPoint ipLocal = new IPEndPoint(IPAddress.Any, port);

				mainSocket.Bind(ipLocal);
				// Up to 4 connection attempts may wait in the backlog.
				mainSocket.Listen(4);

				listening = true;

				// Starts the accept loop. OnClientConnect re-arms it on each client.
				mainSocket.BeginAccept(OnClientConnect, null);
			}
			catch (Exception ex)
			{
				// Setup failures are not thrown. They go out through Error with an empty file name
				// and a null connection.
				if (Error != null)
				{
					Error(this, new HTTPServerErrorEventArgs(string.Empty, null, ex));
				}
			}
		}

		public void AddFileMapping(string file, string fullPath)
		{
			lock (dictionaryLocker)
			{
				if (filesToPaths.ContainsKey(file))
					throw new ArgumentException("This file mapping is already used");

				// The key is stored lower-cased, and Connection lower-cases the request path too,
				// so lookups ignore case.
				filesToPaths.Add(file.ToLower(), fullPath);
			}
		}

		public void RemoveFileMapping(string fileName)
		{
			lock (dictionaryLocker)
			{
				if (filesToPaths.ContainsValue(fileName))
					filesToPaths.Remove(fileName);
			}
		}

		public void Close()
		{
			lock (connectionsLocker)
			{
				List<Connection> connections = new List<Connection>();
				foreach (Connection connection in clientConnections)
				{
					connections.Add(connection);
					connection.Close();
				}

				foreach (var connection in connections)
				{
					connection.Close();
				}
			}

			mainSocket.Close();
		}

		private void OnClientConnect(IAsyncResult asyn)
		{
			// The next accept is posted before this client is set up, so another client can
			// connect meanwhile.
			mainSocket.BeginAccept(OnClientConnect, null);
			lock (connectionsLocker)
			{
				Connection newConnection = new Connection(mainSocket.EndAccept(asyn), this);
				// Subscribing lets connection_Closed drop the connection from the list once its
				// socket closes.
				newConnection.Closed += connection_Closed;
				clientConnections.Add(newConnection);
			}
		}

		public void CancelSending(string fileName)
		{
			lock (connectionsLocker)
			{
				foreach (var connection in clientConnections)
				{
					lock (dictionaryLocker)
					{
						// RequestFileName is lower-cased and non-empty only while that connection
						// is sending, so fileName must be given in lower case to match.
						if (connection.Sending && connection.RequestFileName == fileName)
						{
							connection.CancelSending();
						}
					}
				}
			}
		}

		private void connection_Closed(object sender, EventArgs e)
		{
			// Runs from Connection.Close, on whatever thread closed the socket, so the list is
			// changed under the same lock as accept and cancel.
			lock (connectionsLocker)
				clientConnections.Remove((Connection)sender);
		}

		internal void OnConnectionError(HTTPServerErrorEventArgs e)
		{
			if (Error != null)
			{
				Error(this, e);
			}
		}

		internal void OnConnectionSendProgressChanged(HTTPServerSendProgressChangedEventArgs e)
		{
			if (SendProgressChanged != null)
			{
				SendProgressChanged(this, e);
			}
		}

		internal void OnConnectionSendCompleted(HTTPServerSendEventArgs e)
		{
			if (SendCompleted != null)
			{
				SendCompleted(this, e);
			}
		}

		internal void OnConnectionSendCanceled(HTTPServerSendEventArgs e)
		{
			if (SendCanceled != null)
			{
				SendCanceled(this, e);
			}
		}

		internal void OnConnectionSendStarted(HTTPServerSendEventArgs e)
		{
			if (SendStarted != null)
			{
				SendStarted(this, e);
			}
		}
	}
}
