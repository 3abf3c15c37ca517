/*
 * Three event-argument classes with the same shape. Each holds a file name, a full path and the
 * Connection it concerns, all set once by the constructor into readonly fields so handlers can
 * read but not change them.
 */
using System;
using System.Net.Sockets;

namespace RenriVel.Protocols.Jabber.HTTPServer
{
	public class HTTPServerSendCanceledEventArgs : EventArgs
	{
		public readonly Connection Connection;
		public readonly String Filename;
		public readonly String FullPath;

		/// <summary>
		/// The parameters come in a different order from the fields: filename, then fullPath, then
		/// connection last.
		/// </summary>
		public HTTPServerSendCanceledEventArgs(String filename, String fullPath, Connection connection)
		{
			Filename = filename;
			FullPath = fullPath;
			this.Connection = connection;
		}
	}

	public class HTTPServerSendStartedEventArgs : EventArgs
	{
		public readonly Connection Connection;
		public readonly String Filename;
		public readonly String FullPath;

		public HTTPServerSendStartedEventArgs(String filename, string fullPath, Connection connection)
		{
			Filename = filename;
			FullPath = fullPath;
			this.Connection = connection;
		}
	}

	public class HTTPServerSendCompletedEventArgs : EventArgs
	{
		public readonly Connection Connection;
		public readonly String Filename;
		public readonly String FullPath;

		public HTTPServerSendCompletedEventArgs(String filename, string fullPath, Connection connection)
		{
			Filename = filename;
			FullPath = fullPath;
			this.Connection = connection;
		}
	}
}
