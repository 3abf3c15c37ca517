/*
 * Parses a report envelope from XML in a fixed element order: report time, user identifier, an
 * optional machine identifier, contact address, message, then any further child elements as
 * name/value data. Missing or reordered required elements make the XmlReader throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BugMe.Report
{
	/// <summary>
	/// XML reader for report envelope.
	/// </summary>
	public class XmlEnvelopeReader
	{
		private static readonly string Namespace = "http://zaltavik.com/ns/reportenvelope";

		/// <summary>
		/// Reads the specified stream into a new report instance.
		/// </summary>
		/// <param name="stream">The XML stream.</param>
		public static ReportEnvelope Read(Stream stream)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.IgnoreWhitespace = true;
			XmlReader reader = XmlReader.Create(stream, settings);
			DateTime reportTime;
			string userIdentifier;
			string machineIdentifier = string.Empty;
			string contactAddress;
			string message;
			var data = new Dictionary<string, string>();
	
			reader.ReadStartElement("reportenvelope",Namespace);
			reportTime = reader.ReadElementContentAsDateTime("reporttime", Namespace);
			userIdentifier = reader.ReadElementContentAsString("useridentifier", Namespace);

			// This check matches only the element's qualified name, not its namespace; if the
			// element is absent, the machine identifier stays empty.
			if (reader.IsStartElement("machineidentifier"))
				machineIdentifier = reader.ReadElementContentAsString("machineidentifier", Namespace);

			contactAddress = reader.ReadElementContentAsString("contactaddress", Namespace);
			message = reader.ReadElementContentAsString("message", Namespace);
			// Trailing elements are keyed by qualified name; a repeated name keeps its last value.
			while (reader.IsStartElement())
				data[reader.Name] = reader.ReadElementContentAsString();
			reader.ReadEndElement();
			return new ReportEnvelope(reportTime, userIdentifier, machineIdentifier, contactAddress, message, data);
		}
	}
}
