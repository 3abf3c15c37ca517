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

		public bool IsEmpty { get { return false; } }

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
