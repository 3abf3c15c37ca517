/*
 * A request names its command and version, supplies an XmlWriter for the body, then yields a
 * response.
 */
using System;
using System.Xml;
using System.Threading;

namespace RenriVel.Protocols.AirSync.Protocol
{
	interface IXmlCommandRequest
	{
		string Command { get; }
		Version Version { get; set; }

		XmlWriter GetXmlWriter(CancellationToken cancellationToken);
		IXmlCommandResponse GetResponse(CancellationToken cancellationToken);
	}
}
