namespace RenriVel.Protocols.Jabber.HTTPServer
{
	/// <summary>
	/// Adds progress to a send event. Transferred counts body bytes sent so far and Total is the
	/// file length; the HTTP header is not counted in either.
	/// </summary>
	public class HTTPServerSendProgressChangedEventArgs : HTTPServerSendEventArgs
	{
		public HTTPServerSendProgressChangedEventArgs(string fileName, Connection connection, int transferred, int total)
			: base(fileName, connection)
		{
			Transferred = transferred;
			Total = total;
		}

		public int Transferred
		{
			get;
			private set;
		}

		public int Total
		{
			get;
			private set;
		}
	}
}
