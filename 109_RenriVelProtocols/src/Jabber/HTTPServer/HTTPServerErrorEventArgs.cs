using System;

namespace RenriVel.Protocols.Jabber.HTTPServer
{
	/// <summary>
	/// Carries a server error: the file name, the Connection and the exception. Listen failures
	/// give an empty name and null connection; request errors give a null exception.
	/// </summary>
	public class HTTPServerErrorEventArgs : EventArgs
	{
		public HTTPServerErrorEventArgs(string fileName, Connection connection, Exception ex)
		{
			FileName = fileName;
			Connection = connection;
			Exception = ex;
		}

		public Exception Exception
		{
			get;
			private set;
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
