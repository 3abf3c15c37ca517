namespace RenriVel.Protocols.Jabber.HTTPServer {
	using System;

    /// <summary>
    /// Represents a data for HTTP error.
    /// </summary>
    public class HTTPServerErrorEventArgs : EventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="HTTPServerErrorEventArgs"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="connection">The connection that got exception.</param>
        /// <param name="ex">The exception.</param>
        public HTTPServerErrorEventArgs( string fileName, Connection connection, Exception ex ) {
            // The file name may be empty and the connection null when the error comes from the
            // listening socket rather than a transfer.
            FileName = fileName;
            Connection = connection;
            // Always set; this carries the failure, while the other two fields only identify the
            // source.
            Exception = ex;
        }

        /// <summary>
        /// Gets current exception.
        /// </summary>
        /// <value>The exception.</value>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Gets the <see cref="Connection"/> object.
        /// </summary>
        /// <value>The connection.</value>
        public Connection Connection { get; private set; }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <value>The name of the file.</value>
        public string FileName { get; private set; }
    }
}
