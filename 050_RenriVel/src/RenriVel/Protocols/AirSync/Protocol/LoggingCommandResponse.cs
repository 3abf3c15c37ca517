/*
 * Wraps another IXmlCommandResponse and pairs it with a TextWriter for logging. IsEmpty,
 * SupportedProtocolVersions and Dispose pass straight through, while GetXmlReader buffers the
 * whole response in memory.
 */
using System.IO;
using System.Xml;
using RenriVel.Protocols.AirSync.Xml;

namespace RenriVel.Protocols.AirSync.Protocol
{
    /// <summary>
    /// Adds logging to an <see cref="IXmlCommandResponse"/> containing command response XML.
    /// </summary>
    internal class LoggingCommandResponse : IXmlCommandResponse
    {
        private readonly IXmlCommandResponse baseResponse;
        private readonly TextWriter loggingWriter;

        public LoggingCommandResponse(IXmlCommandResponse baseResponse, TextWriter loggingWriter)
        {
            this.baseResponse = baseResponse;
            this.loggingWriter = loggingWriter;
        }

        #region IXmlCommandResponse implementation

        public bool IsEmpty
        {
            get
            {
                return baseResponse.IsEmpty;
            }
        }

        public string[] SupportedProtocolVersions
        {
            get
            {
                return baseResponse.SupportedProtocolVersions;
            }
        }

        public XmlReader GetXmlReader()
        {
            // The base reader is drained in full through XmlLoggingWriter before the caller sees
            // any node. The using blocks close the writers, which flushes the buffered bytes
            // before Position is reset.
            MemoryStream commandResponseStream = new MemoryStream();
            using (var writer = XmlWriter.Create(commandResponseStream))
            using (var xmlLoggingWriter = new XmlLoggingWriter(writer, loggingWriter))
            using (var reader = baseResponse.GetXmlReader())
                xmlLoggingWriter.WriteNode(reader, false
                    );
            // Two blank lines separate this response from whatever is logged next.
            loggingWriter.WriteLine();
            loggingWriter.WriteLine();
            commandResponseStream.Position = 0;
            return XmlReader.Create(commandResponseStream);
        }

        #endregion

        public void Dispose()
        {
            baseResponse.Dispose();
        }
    }
}
