/*
 * Wraps an HTTP response from a DeltaSync request so callers can read its body as XML or as a raw
 * stream, and disposing closes the underlying response. The XML reader skips whitespace and closes
 * the response stream when the reader itself is closed.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	internal class DeltaSyncCommandResponse : IXmlCommandResponse, IDisposable
	{
		readonly HttpWebResponse httpResponse;

		public DeltaSyncCommandResponse(HttpWebResponse httpResponse)
		{
			if (httpResponse == null) throw new ArgumentNullException("httpResponse");
			this.httpResponse = httpResponse;
		}

		/// <summary>
		/// Reports false regardless of the body's length.
		/// </summary>
		public bool IsEmpty { get { return false; } }

		/// <summary>
		/// The versions the server lists in MS-ASProtocolVersions, as for ActiveSync; null when it
		/// sends no such header.
		/// </summary>
		public string[] SupportedProtocolVersions => httpResponse.Headers["MS-ASProtocolVersions"]?.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(v => v.Trim()).ToArray();

		public XmlReader GetXmlReader()
		{
			return XmlReader.Create(httpResponse.GetResponseStream(), new XmlReaderSettings() { IgnoreWhitespace = true, CloseInput = true });
		}

		public Stream GetResponseStream()
		{
			return httpResponse.GetResponseStream();
		}

		public void Dispose()
		{
			httpResponse.Close();
		}
	}
}
