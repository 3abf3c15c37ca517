using System;
using System.Xml;

namespace RenriVel.Protocols.AirSync.Protocol {
	/// <summary>
	/// Dispose the response once reading is done. Check IsEmpty before GetXmlReader, because some
	/// commands return no XML.
	/// </summary>
	interface IXmlCommandResponse : IDisposable {
		/// <summary>
		/// Gets a value indicating whether the response was empty.
		/// </summary>
		/// <remarks>
		/// <para>Some responses do not return any XML.</para>
		/// </remarks>
		bool IsEmpty { get; }

		/// <summary>
		/// Gets the list of supported protocol versions reported by the server for the requested command.
		/// </summary>
		string[] SupportedProtocolVersions { get; }

		/// <summary>
		/// Gets an <see cref="XmlReader"/> used to read the response stream.
		/// </summary>
		/// <returns>
		/// An <see cref="XmlReader"/> used to read the output stream from the server.
		/// </returns>
		XmlReader GetXmlReader();
	}
}
