/*
 * An XmlWriter that copies every write call to two writers: the wrapped base writer, which
 * produces the real output, and an indented writer over a TextWriter that serves as a log. Each
 * override passes the same arguments to the base writer first and then to the logging writer, so
 * both receive the same sequence of calls. Queries such as LookupPrefix and WriteState are
 * answered by the base writer alone. Binary stream content takes a separate path: it is written
 * only when the base writer is a WbXmlWriter, and is then read back and logged as text lines.
 */
using System;
using System.IO;
using System.Xml;
using WbXml;

namespace RenriVel.Protocols.AirSync.Xml
{
    internal class XmlLoggingWriter : XmlWriter
    {
        private readonly XmlWriter baseWriter;
        private readonly XmlWriter loggingWriter;

        /// <summary>
        /// The base writer is used as given, while the TextWriter is wrapped by XmlWriter.Create
        /// with indentation turned on, so the log is formatted for reading whatever form the base
        /// output takes.
        /// </summary>
        public XmlLoggingWriter(XmlWriter baseWriter, TextWriter loggingWriter)
        {
            this.baseWriter = baseWriter;
            this.loggingWriter = Create(loggingWriter, new XmlWriterSettings { Indent = true });
        }

        /// <summary>
        /// The base writer is closed first; if its Close throws, the logging writer is left open.
        /// </summary>
        public override void Close()
        {
            baseWriter.Close();
            loggingWriter.Close();
        }
        public override void Flush()
        {
            baseWriter.Flush();
            loggingWriter.Flush();
        }
        /// <summary>
        /// Only the base writer is consulted, so the result reflects its namespace scope.
        /// </summary>
        public override string? LookupPrefix(string ns)
        {
            return baseWriter.LookupPrefix(ns);
        }
        public override void WriteBase64(byte[] buffer, int index, int count)
        {
            baseWriter.WriteBase64(buffer, index, count);
            loggingWriter.WriteBase64(buffer, index, count);
        }
        /// <summary>
        /// This is not an override of XmlWriter, so callers need a reference typed as
        /// XmlLoggingWriter to reach it. If the base writer is not a WbXmlWriter, nothing is
        /// written to either output.
        /// </summary>
        public void WriteBinaryStream(Stream stream)
        {
            if (baseWriter is WbXmlWriter wbWriter)
            {
                wbWriter.WriteBinaryStream(stream);
                // The stream is rewound to re-read the content just written to the base writer,
                // which requires a seekable stream. Reading always starts at offset 0, whatever
                // the position was before the call.
                stream.Position = 0;

                // The reader is not disposed, so the underlying stream is left open for the
                // caller.
                TextReader reader = new StreamReader(stream);

                String? line;
                while ((line = reader.ReadLine()) != null)
                {
                    // ReadLine strips line terminators, so each line is written as escaped text
                    // followed by an explicit CRLF. A stream with "a\nb" is therefore logged as
                    // "a\r\nb\r\n".
                    loggingWriter.WriteString(line);
                    loggingWriter.WriteString("\r\n");
                }
            }
        }
        public override void WriteCData(string? text)
        {
            baseWriter.WriteCData(text);
            loggingWriter.WriteCData(text);
        }
        public override void WriteCharEntity(char ch)
        {
            baseWriter.WriteCharEntity(ch);
            loggingWriter.WriteCharEntity(ch);
        }
        public override void WriteChars(char[] buffer, int index, int count)
        {
            baseWriter.WriteChars(buffer, index, count);
            loggingWriter.WriteChars(buffer, index, count);
        }
        public override void WriteComment(string? text)
        {
            baseWriter.WriteComment(text);
            loggingWriter.WriteComment(text);
        }
        public override void WriteDocType(string name, string? pubid, string? sysid, string? subset)
        {
            baseWriter.WriteDocType(name, pubid, sysid, subset);
            loggingWriter.WriteDocType(name, pubid, sysid, subset);
        }
        public override void WriteEndAttribute()
        {
            baseWriter.WriteEndAttribute();
            loggingWriter.WriteEndAttribute();
        }
        public override void WriteEndDocument()
        {
            baseWriter.WriteEndDocument();
            loggingWriter.WriteEndDocument();
        }
        public override void WriteEndElement()
        {
            baseWriter.WriteEndElement();
            loggingWriter.WriteEndElement();
        }
        public override void WriteEntityRef(string name)
        {
            baseWriter.WriteEntityRef(name);
            loggingWriter.WriteEntityRef(name);
        }
        public override void WriteFullEndElement()
        {
            baseWriter.WriteFullEndElement();
            loggingWriter.WriteFullEndElement();
        }
        public override void WriteProcessingInstruction(string name, string? text)
        {
            baseWriter.WriteProcessingInstruction(name, text);
            loggingWriter.WriteProcessingInstruction(name, text);
        }
        public override void WriteRaw(string? data)
        {
            baseWriter.WriteRaw(data);
            loggingWriter.WriteRaw(data);
        }
        public override void WriteRaw(char[] buffer, int index, int count)
        {
            baseWriter.WriteRaw(buffer, index, count);
            loggingWriter.WriteRaw(buffer, index, count);
        }
        public override void WriteStartAttribute(string? prefix, string localName, string? ns)
        {
            baseWriter.WriteStartAttribute(prefix, localName, ns);
            loggingWriter.WriteStartAttribute(prefix, localName, ns);
        }
        public override void WriteStartDocument(bool standalone)
        {
            baseWriter.WriteStartDocument(standalone);
            loggingWriter.WriteStartDocument(standalone);
        }
        public override void WriteStartDocument()
        {
            baseWriter.WriteStartDocument();
            loggingWriter.WriteStartDocument();
        }
        public override void WriteStartElement(string? prefix, string localName, string? ns)
        {
            baseWriter.WriteStartElement(prefix, localName, ns);
            loggingWriter.WriteStartElement(prefix, localName, ns);
        }

        /// <summary>
        /// The state comes from the base writer only, so the state of the logging writer is not
        /// reflected here.
        /// </summary>
        public override WriteState WriteState { get => baseWriter.WriteState; }

        public override void WriteString(string? text)
        {
            baseWriter.WriteString(text);
            loggingWriter.WriteString(text);
        }
        public override void WriteSurrogateCharEntity(char lowChar, char highChar)
        {
            baseWriter.WriteSurrogateCharEntity(lowChar, highChar);
            loggingWriter.WriteSurrogateCharEntity(lowChar, highChar);
        }
        public override void WriteWhitespace(string? ws)
        {
            baseWriter.WriteWhitespace(ws);
            loggingWriter.WriteWhitespace(ws);
        }
    }
}
