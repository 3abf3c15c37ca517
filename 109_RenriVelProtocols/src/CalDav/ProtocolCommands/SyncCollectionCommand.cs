/*
 * Builds a WebDAV sync-collection REPORT for one collection URI: the constructor writes the whole
 * request body, and the reply is parsed as a multistatus.
 */
using System;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
	class SyncCollectionCommand : XmlRequestCommand
	{
		protected Uri path;

		internal SyncCollectionCommand (Uri path, string syncToken, params PropertyDefinition[] requestedProperties)
		{
			this.path = path;

			requestWriter.WriteStartElement ("D", "sync-collection", "DAV:");
			// A null token is sent as an empty sync-token element.
			requestWriter.WriteElementString ("D", "sync-token", "DAV:", syncToken ?? string.Empty);
			requestWriter.WriteStartElement ("D", "prop", "DAV:");
			
			foreach (var requestProperty in requestedProperties)
				requestWriter.WriteElementString (null, requestProperty.LocalName, requestProperty.NamespaceUri, string.Empty);

			requestWriter.WriteEndElement ();
			requestWriter.WriteEndElement ();
		}

		public override Uri Uri {
			get { return path; }
		}

		protected override string Method {
			get { return "REPORT"; }
		}
		
		public override IResponse CreateResponse (System.Net.HttpWebResponse response, Func<System.Net.HttpWebResponse, System.IO.Stream> getBody)
		{
			return new MultiStatusResponse (response, getBody);
		}

		protected override void SetHeaders (System.Net.HttpWebRequest httpRequest)
		{
			// Keeps the base Brief header and adds Depth 1.
			base.SetHeaders (httpRequest);
			httpRequest.Headers.Add ("Depth: 1");
		}

	}
}
