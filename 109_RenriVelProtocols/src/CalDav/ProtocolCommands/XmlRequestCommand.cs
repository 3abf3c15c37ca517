/*
 * Base for commands with an XML body: the constructor opens an XmlWriter over an in-memory stream,
 * derived constructors write the body, and Execute closes the writer before sending so the
 * buffered bytes give the length and the body.
 */
using System;
using System.Net;
using System.Xml;
using System.Text;
using System.Threading;
using System.IO;
using RenriVel.Streams;

namespace RenriVel.Protocols.CalDav.ProtocolCommands
{
	abstract class XmlRequestCommand : RequestCommand
	{
		static Encoding encoding = new UTF8Encoding (false);

		protected XmlRequestCommand()
		{
			ScatteredMemoryStream = new ScatteredMemoryStream ();
			// CloseOutput false keeps the stream usable after the writer closes; the encoding
			// writes no byte order mark.
			requestWriter = XmlWriter.Create (ScatteredMemoryStream, new XmlWriterSettings { CloseOutput = false, Encoding = encoding });
		}

		protected XmlWriter requestWriter;
		protected ScatteredMemoryStream ScatteredMemoryStream;

		public override HttpWebResponse Execute (HttpWebRequest httpRequest, CancellationToken cancellationToken, Action<string> logBody)
		{
			requestWriter.Close ();
			return base.Execute (httpRequest, cancellationToken, logBody);
		}

		protected override long Length {
			get { return ScatteredMemoryStream.Length; }
		}

		protected override void WriteRequest (Stream stream, Action<string> logBody)
		{
			if (logBody != null)
				logBody (Encoding.UTF8.GetString (ScatteredMemoryStream.ToArray ()));

			// GetBuffer can be larger than the data, so only Length bytes are sent.
			stream.Write (ScatteredMemoryStream.GetBuffer (), 0, (int)ScatteredMemoryStream.Length);
		}

		protected override void SetHeaders (HttpWebRequest httpRequest)
		{
			httpRequest.Headers.Add ("Brief: t");
		}
	}
}
