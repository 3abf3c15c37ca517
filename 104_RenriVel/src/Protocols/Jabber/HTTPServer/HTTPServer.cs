namespace RenriVel.Protocols.Jabber.HTTPServer {
	using System;
	using System.Net;
	using System.Net.Sockets;
	using System.Collections.Generic;
	using System.IO;

    /// <summary>
    /// Represents HTTP server data for transfer.
    /// </summary>
    public class HTTPServerSendEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="HTTPServerSendEventArgs"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="connection">The connection.</param>
        public HTTPServerSendEventArgs( string fileName, Connection connection ) {
            FileName = fileName;
            Connection = connection;
        }

        /// <summary>
        /// Gets the <see cref="Connection"/> object.
        /// </summary>
        /// <value>The connection.</value>
        public Connection Connection { get; private set; }

        /// <summary>
        /// Gets the filename.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; private set; }
    }

    /// <summary>
    /// Represents an HTTP server for transfer data through HTTP.
    /// </summary>
    public class HTTPServer {
        /// <summary>
        /// Created in Listen; Close calls it without a null check, so Close before Listen throws.
        /// </summary>
        private Socket mainSocket;
        private readonly int port;
        private readonly Object dictionaryLocker;
        private readonly Object connectionsLocker;
        /// <summary>
        /// Keys are stored lower-cased by AddFileMapping, so lookups should use lower-case names to
        /// match.
        /// </summary>
        internal Dictionary<string, string> filesToPaths;
        private readonly List<Connection> clientConnections;

        /// <summary>
        /// Occurs when the server has exception.
        /// </summary>
        public event EventHandler<HTTPServerErrorEventArgs> Error;
        /// <summary>
        /// Occurs when send data to client has progress changes.
        /// </summary>
        public event EventHandler<HTTPServerSendProgressChangedEventArgs> SendProgressChanged;
        /// <summary>
        /// Occurs when send file data to client complete.
        /// </summary>
        public event EventHandler<HTTPServerSendEventArgs> SendCompleted;
        /// <summary>
        /// Occurs when send file data to client canceled by user.
        /// </summary>
        public event EventHandler<HTTPServerSendEventArgs> SendCanceled;
        /// <summary>
        /// Occurs when send file data to client started.
        /// </summary>
        public event EventHandler<HTTPServerSendEventArgs> SendStarted;
        /// <summary>
        /// Set only after Bind and Listen succeed, and never cleared by Close.
        /// </summary>
        private bool listening;

        /// <summary>
        /// Gets a value indicating whether this server is listening for connections.
        /// </summary>
        /// <value><c>true</c> if listening; otherwise, <c>false</c>.</value>
        public bool Listening {
            get {
                return listening;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HTTPServer"/> class.
        /// </summary>
        /// <param name="port">The port.</param>
        public HTTPServer( int port ) {
            this.port = port;
            dictionaryLocker = new Object();
            connectionsLocker = new Object();
            clientConnections = new List<Connection>();
            filesToPaths = new Dictionary<string, string>();
        }

        /// <summary>
        /// Starts listening for HTTP connections.
        /// </summary>
        public void Listen() {
            try {
                mainSocket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
                IPEndPoint ipLocal = new IPEndPoint( IPAddress.Any, port );
                mainSocket.Bind( ipLocal );
                // Up to four pending connections may wait in the backlog before further attempts
                // are refused.
                mainSocket.Listen( 4 );
                listening = true;
                // Accepting continues asynchronously; each completed accept re-arms the next one
                // in OnClientConnect.
                mainSocket.BeginAccept( OnClientConnect, null );
            }
            catch( Exception ex ) {
                // Failures such as the port already being in use are reported through Error rather
                // than thrown, with an empty file name and no connection.
                if( Error != null ) {
                    Error( this, new HTTPServerErrorEventArgs( String.Empty, null, ex ) );
                }
            }
        }

        /// <summary>
        /// Add an file to list for transfer data to client.
        /// </summary>
        /// <param name="file">Client's GET file.</param>
        /// <param name="fullPath">Full file path.</param>
        public void AddFileMapping( string file, string fullPath ) {
            lock( dictionaryLocker ) {
                // The check uses the name as given while the stored key is lower-cased, so a
                // differently cased duplicate passes the check; a duplicate of the lower-cased key
                // still throws from Add.
                if( filesToPaths.ContainsKey( file ) ) {
                    throw new ArgumentException( "This file mapping is already used" );
                }
                filesToPaths.Add( file.ToLower(), fullPath );
            }
        }

        /// <summary>
        /// Removes the file from list for transfer data to client.
        /// </summary>
        /// <param name="fileName"></param>
        public void RemoveFileMapping( string fileName ) {
            lock( dictionaryLocker ) {
                // The name is matched exactly against the lower-cased keys; an unknown name is
                // ignored.
                if( filesToPaths.ContainsKey( fileName ) ) {
                    filesToPaths.Remove( fileName );
                }
            }
        }

        /// <summary>
        /// Stops listening for HTTP connections.
        /// </summary>
        public void Close() {
            List<Connection> temp;
            lock( connectionsLocker ) {
                // Connections are copied because a Closed handler removes items from
                // clientConnections.
                temp = new List<Connection>();
                foreach( Connection connection in clientConnections ) {
                    temp.Add( connection );
                    connection.Close();
                }

                // Each connection receives a second Close call here after the first pass.
                foreach( Connection connection in temp ) {
                    connection.Close();
                }
            }
            // Runs after the connections lock is released; the pending accept completes with an
            // error once the socket is closed.
            mainSocket.Close();
        }

        private void OnClientConnect( IAsyncResult asyn ) {
            // The next accept is posted before EndAccept so that new clients are not missed while
            // this one is set up.
            mainSocket.BeginAccept( OnClientConnect, null );
            lock( connectionsLocker ) {
                // Registration happens under the lock so CancelSending and Close never see a
                // partially added connection.
                Connection newClient = new Connection( mainSocket.EndAccept( asyn ), this );
                newClient.Closed += connection_Closed;
                clientConnections.Add( newClient );
            }
        }

        /// <summary>
        /// Cancels the sending data by file name.
        /// </summary>
        /// <param name="fileName">Name of the file. Usually it is key from the file mappings.</param>
        public void CancelSending( string fileName ) {
            lock( connectionsLocker ) {
                foreach( Connection connection in clientConnections ) {
                    // The lock order is connections first, then the dictionary; any other path
                    // taking both must keep this order to avoid deadlock.
                    lock( dictionaryLocker ) {
                        // Only connections that are currently sending and requested exactly this
                        // name are cancelled; name comparison is case-sensitive.
                        if( connection.Sending && connection.RequestFileName == fileName ) {
                            connection.CancelSending();
                        }
                    }
                }
            }
        }

        private void connection_Closed( object sender, EventArgs e ) {
            lock( connectionsLocker ) {
                // Raised by the connection itself; this keeps the list limited to live
                // connections.
                clientConnections.Remove( (Connection)sender );
            }
        }

        internal void OnConnectionError( HTTPServerErrorEventArgs e ) {
            // Handlers run on the connection's thread, not the UI thread; Windows Forms
            // subscribers must marshal before touching controls.
            if( Error != null ) {
                Error( this, e );
            }
        }

        internal void OnConnectionSendProgressChanged( HTTPServerSendProgressChangedEventArgs e ) {
            if( SendProgressChanged != null ) {
                SendProgressChanged( this, e );
            }
        }

        internal void OnConnectionSendCompleted( HTTPServerSendEventArgs e ) {
            if( SendCompleted != null ) {
                SendCompleted( this, e );
            }
        }

        internal void OnConnectionSendCanceled( HTTPServerSendEventArgs e ) {
            if( SendCanceled != null ) {
                SendCanceled( this, e );
            }
        }

        internal void OnConnectionSendStarted( HTTPServerSendEventArgs e ) {
            if( SendStarted != null ) {
                SendStarted( this, e );
            }
        }
    }

}
