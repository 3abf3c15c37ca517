/*
 * Wraps an ActiveSync HTTP response: the constructor records the protocol versions the server
 * advertises, IsEmpty checks for a declared zero-length body, and GetXmlReader picks a plain XML
 * or WBXML reader from the Content-Type, blocking until the body stream is ready.
 */
using System;
using System.Net.Http;
using WbXml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	internal class ActiveSyncCommandResponse : IXmlCommandResponse
	{
		private readonly HttpResponseMessage httpResponse;

		public ActiveSyncCommandResponse(HttpResponseMessage httpResponse)
		{
			this.httpResponse = httpResponse;

			if (httpResponse.Headers.TryGetValues("MS-ASProtocolVersions", out var versions))
			{
				// Joining then splitting accepts the list as one or several header values; values
				// "2.5, 12.1" and "14.0" give ["2.5", "12.1", "14.0"], with empty items dropped.
				SupportedProtocolVersions = string.Join(",", versions)
					.Split(',').Select(v => v.Trim()).Where(v => v.Length > 0).ToArray();
			}
		}

		public bool IsEmpty
		{
			// A missing Content-Length counts as not empty.
			get => httpResponse.Content.Headers.ContentLength is { } length && length == 0;
		}

		public string[] SupportedProtocolVersions
		{
			// Stays null when the server sends no version header.
			get;
		}

		public System.Xml.XmlReader GetXmlReader()
		{
			if (httpResponse.Content.Headers.ContentType?.MediaType?.Equals("application/xml", StringComparison.OrdinalIgnoreCase) == true)
			{
				return System.Xml.XmlReader.Create(httpResponse.Content.ReadAsStreamAsync().GetAwaiter().GetResult(),
					new System.Xml.XmlReaderSettings
					{
						IgnoreWhitespace = true,
						CloseInput = true,
					});
			}
			else if (httpResponse.Content.Headers.ContentType?.MediaType?.Equals("application/vnd.ms-sync.wbxml", StringComparison.OrdinalIgnoreCase) == true)
			{
				return new WbXmlReader(
					new System.IO.BufferedStream(httpResponse.Content.ReadAsStreamAsync().ConfigureAwait(false).GetAwaiter().GetResult(), 16384),
					ActiveSyncCodePages.CodePages);
			}
			else
			{
				// Invalid Content-Type returned by server.
				throw new FormatException("Invalid Content-Type returned by server.");
			}
		}

		public void Dispose() => httpResponse.Dispose();
	}
}
