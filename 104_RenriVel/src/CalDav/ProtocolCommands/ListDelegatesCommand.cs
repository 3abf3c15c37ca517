/*
 * Builds a WebDAV REPORT with an expand-property body for the URI's calendar-proxy-write-for and
 * calendar-proxy-read-for properties. For each proxied principal it asks for the displayname and
 * principal-URL, and it parses the reply as a multistatus response.
 */
using RenriVel.Net;
using System;
using System.IO;
using System.Net;

namespace RenriVel.CalDav.ProtocolCommands
{
	class ListDelegatesCommand : XmlRequestCommand
	{
		protected Uri path;

		internal ListDelegatesCommand(Uri path)
		{
			this.path = path;

			// The body is written into the base class buffer at construction; Execute closes the
			// writer before sending.
			requestWriter.WriteStartElement("D", "expand-property", "DAV:");
			foreach (var name in new[] {"calendar-proxy-write-for","calendar-proxy-read-for"})
			{
				requestWriter.WriteStartElement("D", "property", "DAV:");
				requestWriter.WriteAttributeString("name", name);
				requestWriter.WriteAttributeString("namespace", "http://calendarserver.org/ns/");

				// The nested property elements name the properties returned for each principal the
				// proxy property expands to.
				this.requestWriter.WriteStartElement("D", "property", "DAV:");
				this.requestWriter.WriteAttributeString("name", "displayname");
				this.requestWriter.WriteEndElement();

				this.requestWriter.WriteStartElement("D", "property", "DAV:");
				this.requestWriter.WriteAttributeString("name", "principal-URL");
				this.requestWriter.WriteEndElement();

				this.requestWriter.WriteEndElement();
			}
			this.requestWriter.WriteEndElement();
		}

		public override Uri Uri
		{
			get
			{
				return path;
			}
		}

		protected override string Method
		{
			get { return "REPORT"; }
		}

		public override IResponse CreateResponse(HttpWebResponse response, Func<HttpWebResponse, Stream> getBody)
		{
			return new MultiStatusResponse(response, getBody);
		}
	}
}
