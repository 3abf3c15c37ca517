/*
 * Base for responses with an XML body: the constructor records the server name, lets the derived
 * class inspect the response via ParseResponse, and opens an XmlReader on the body only when that
 * returns true.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
	abstract class XmlResponse : IResponse, IDisposable
	{
		protected HttpWebResponse response;
		protected Stream responseStream;
		protected XmlReader responseReader;
		protected string server;

		public abstract bool Success { get; }
		public abstract HttpStatusCode StatusCode { get; }
		public abstract string StatusMessage { get; }
		
		public Uri ResponseUri {
			get { return response.ResponseUri; }
		}
		
		protected abstract bool ParseResponse (HttpWebResponse response);

		public string Server {
			get { return server; }
		}

		internal XmlResponse (HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
		{
			this.response = response;
			// X-Dav-Powered-By takes precedence over Server; neither gives an empty string.
			this.server = response.Headers ["X-Dav-Powered-By"] ?? response.Headers ["Server"] ?? string.Empty;

			// ParseResponse runs before any derived constructor body, so it cannot rely on fields
			// that body sets; false leaves responseReader null.
			if (ParseResponse (response)) {
				responseStream = getBody (response);
				responseReader = XmlReader.Create (responseStream, new XmlReaderSettings { IgnoreWhitespace = true });
			}
		}

		public void Dispose ()
		{
			if (responseReader != null)
				responseReader.Close ();
			if (response != null)
				response.Close ();
		}
	}
}
