using System;

namespace RenriVel.Protocols.Jabber.HTTPServer
{
	/// <summary>
	/// Tells a send event's handler which file, as its lower-cased request name, and which
	/// Connection it concerns.
	/// </summary>
	public class HTTPServerSendEventArgs : EventArgs
	{
		public HTTPServerSendEventArgs(string fileName, Connection connection)
		{
			FileName = fileName;
			Connection = connection;
		}

		public Connection Connection
		{
			get;
			private set;
		}

		public string FileName
		{
			get;
			private set;
		}
	}
}
