/*
 * Disposable response whose body is read through an XmlReader unless IsEmpty.
 */
using System;
using System.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	interface IXmlCommandResponse : IDisposable
	{
		bool IsEmpty { get; }

		XmlReader GetXmlReader();
	}
}
