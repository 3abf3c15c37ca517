namespace RenriVel.Protocols.Jabber.HTTPServer {
    /// <summary>
    /// Represents a file exchange data via HTTP.
    /// </summary>
    public class HTTPServerSendProgressChangedEventArgs : HTTPServerSendEventArgs {
        /// <summary>
        /// Initializes a new instance of the <see cref="HTTPServerSendProgressChangedEventArgs"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="connection">The connection.</param>
        /// <param name="transferred">Total transferred bytes to client.</param>
        /// <param name="total">Total bytes to transfer.</param>
        public HTTPServerSendProgressChangedEventArgs( string fileName, Connection connection, int transferred, int total )
            : base( fileName, connection ) {
            // Byte count sent so far, for example 512000 of a 1024000 total means half done;
            // ranges from zero to Total.
            Transferred = transferred;
            // Held as int, so sizes over about 2 GB cannot be represented.
            Total = total;
        }

        /// <summary>
        /// Gets total bytes transferred to client.
        /// </summary>
        /// <value>The transferred.</value>
        public int Transferred { get; private set; }

        /// <summary>
        /// Gets total bytes to transfer.
        /// </summary>
        /// <value>The total.</value>
        public int Total { get; private set; }
    }
}
