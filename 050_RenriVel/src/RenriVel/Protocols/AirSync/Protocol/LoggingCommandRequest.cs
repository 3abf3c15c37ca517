/*
 * Forwards an ActiveSync request to a base request while copying its traffic to a TextWriter: the
 * command name on construction, the XML written through the wrapped writer, then two blank lines
 * before the response, which is wrapped for logging too.
 */
using System;
using System.IO;
using System.Threading;
using RenriVel.Protocols.AirSync.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
	internal class LoggingCommandRequest : IXmlCommandRequest
	{
		private readonly IXmlCommandRequest baseRequest;
		private readonly TextWriter loggingWriter;

		public LoggingCommandRequest(IXmlCommandRequest baseRequest, TextWriter loggingWriter)
		{
			this.baseRequest = baseRequest;
			this.loggingWriter = loggingWriter;
			// Command reads baseRequest, so it must be assigned first.
			this.loggingWriter.WriteLine(Command);
		}

		public string Command
		{
			get => baseRequest.Command;
		}

		public Version? Version
		{
			get => baseRequest.Version;
			set => baseRequest.Version = value;
		}

		public System.Xml.XmlWriter GetXmlWriter(CancellationToken cancellationToken) => new XmlLoggingWriter(baseRequest.GetXmlWriter(cancellationToken), loggingWriter);

		public IXmlCommandResponse GetResponse(CancellationToken cancellationToken)
		{
			loggingWriter.WriteLine();
			loggingWriter.WriteLine();
			return new LoggingCommandResponse(baseRequest.GetResponse(cancellationToken), loggingWriter);
		}
	}
}
