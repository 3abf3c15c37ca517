/*
 * Encodes XmlWriter calls as WBXML, and the constructor writes the header immediately. Each
 * element name becomes a one-byte tag token from the code page chosen by its namespace, and
 * SWITCH_PAGE tokens are emitted when the namespace changes. A start tag is held back until it is
 * known whether content follows, because the content bit is part of the token itself. Text becomes
 * null-terminated inline strings, and binary or CDATA data becomes opaque blocks. Attributes other
 * than xmlns are rejected, and their values are dropped.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

namespace WbXml;

internal class WbXmlWriter : XmlWriter
{
    readonly BinaryWriter writer;
    readonly WbXmlCodePage[] codePages;
    WriteState writeState;
    int currentCodePage;
    /// <summary>
    /// Tag token of a started element not yet written; 0 means none is pending.
    /// </summary>
    byte currentElement;
    int depth;
	/// <summary>
	/// Namespace of each open element, so a child started with a null namespace inherits its
	/// parent's.
	/// </summary>
	readonly Stack<string?> namespaceStack;
	readonly bool closeStream;
	bool inAttribute;

	public WbXmlWriter(Stream stream, WbXmlCodePage[] codePages, bool closeStream = true)
    {
        writer = new BinaryWriter(stream);
        this.codePages = codePages;
        writeState = WriteState.Start;
        currentCodePage = 0;
        depth = 0;
		namespaceStack = new Stack<string?>();
		this.closeStream = closeStream;

        // Magic values approved by Microsoft.
        writer.Write((byte)0x03);   // WBXML version number
        writer.Write((byte)0x01);   // Document public ID
        writer.Write((byte)0x6A);   // UTF-8
        writer.Write((byte)0x00);   // String table length
    }

    #region XmlWriter overrides
    public override void Close()
    {
        // When this writer does not own the stream, nothing is closed and the state stays
        // unchanged.
        if (writeState != WriteState.Closed && closeStream) {
			writer.Close();
			writeState = WriteState.Closed;
        }
    }

    public override void Flush()
    {
        writer.Flush();
    }

    /// <summary>
    /// Builds 7-bit groups from the low end and sets the high bit on every group but the last. 160
    /// becomes 0x81 0x20, and 0 becomes a single 0x00 byte.
    /// </summary>
    void WriteMultibyteInt(int value)
    {
        List<byte> output = new List<byte>();
        do {
            byte b = (byte)(value & 0x7F);
            if (output.Count > 0) {
                b |= 0x80;
            }
            output.Insert(0, b);
            value >>= 7;
        } while (value > 0);
        writer.Write(output.ToArray());
    }

    void WriteElement()
    {
        // Must run before any content token so the pending start tag is written first, carrying
        // the 0x40 content bit.
        if (currentElement != 0) {
            writer.Write((byte)(currentElement | 0x40));
            currentElement = 0;
        }
    }

    public override string LookupPrefix(string ns)
    {
        if (ns == "http://www.w3.org/2001/XMLSchema-instance") return "xsi";
        else if (ns == "http://www.w3.org/2001/XMLSchema") return "xsd";
        throw new NotImplementedException();
    }

    public override void WriteBase64(byte[] buffer, int index, int count)
    {
        WriteElement();
        // The bytes are written raw as an opaque block, not as base64 text.
        writer.Write((byte)WbXmlToken.Opaque);
        WriteMultibyteInt(count);
        writer.Write(buffer, index, count);
        writeState = WriteState.Content;
    }

	public void WriteBinaryStream(Stream stream)
	{
		WriteElement();
		writer.Write((byte)WbXmlToken.Opaque);
		// Copies the whole stream from position 0 as one block, so the stream must be seekable and
		// its length must fit in an int.
		stream.Position = 0;
		WriteMultibyteInt((int)stream.Length);
		stream.CopyTo(writer.BaseStream, 65536);
		writeState = WriteState.Content;
	}

    public override void WriteCData(string? text)
    {
        if (text != null) {
            WriteElement();
            writer.Write((byte)WbXmlToken.Opaque);
            byte[] data = Encoding.UTF8.GetBytes(text);
            WriteMultibyteInt(data.Length);
            writer.Write(data);
            writeState = WriteState.Content;
        }
    }

    public override void WriteCharEntity(char ch) => throw new NotImplementedException();

    public override void WriteChars(char[] buffer, int index, int count)
    {
        WriteElement();
        writer.Write((byte)WbXmlToken.InlineString);
        writer.Write(Encoding.UTF8.GetBytes(buffer, index, count));
        writer.Write((byte)0);
        writeState = WriteState.Content;
    }

    public override void WriteComment(string? text)
    {
    }

    public override void WriteDocType(string name, string? pubid, string? sysid, string? subset)
    {
        writeState = WriteState.Prolog;
    }

    public override void WriteEndAttribute()
    {
        inAttribute = false;
    }

    public override void WriteEndDocument()
    {
        while (depth > 0) {
            WriteEndElement();
        }
    }

    public override void WriteEndElement()
    {
        // A tag still pending means the element got no content, so it is written without the
        // content bit and no END token follows.
        if (currentElement != 0) {
			writer.Write(currentElement);
		} else {
			writer.Write((byte)WbXmlToken.EndElement);
		}
        currentElement = 0;
        depth--;
		namespaceStack.Pop();
		writeState = WriteState.Element;
    }

    public override void WriteEntityRef(string name) => throw new NotImplementedException();

    public override void WriteFullEndElement()
    {
        // Forces the content form even for an element with nothing in it: the tag with 0x40, then
        // END.
        WriteElement();
        writer.Write((byte)WbXmlToken.EndElement);
        depth--;
		namespaceStack.Pop();
		writeState = WriteState.Content;
    }

    public override void WriteProcessingInstruction(string name, string text) => throw new NotImplementedException();

    public override void WriteRaw(string data)
    {
        WriteString(data);
    }

    public override void WriteRaw(char[] buffer, int index, int count) => throw new NotImplementedException();

    public override void WriteStartAttribute(string? prefix, string localName, string? ns)
    {
        if (localName != "xmlns") {
            throw new NotImplementedException();
        }
        // Makes WriteString discard the declaration's value.
        inAttribute = true;
    }

    public override void WriteStartDocument(bool standalone)
    {
        writeState = WriteState.Prolog;
    }

    public override void WriteStartDocument()
    {
        writeState = WriteState.Prolog;
    }

    public override void WriteStartElement(string? prefix, string localName, string? ns)
    {
		WriteElement();
        // A null namespace inherits the parent's. When it differs from the current page's
        // namespace, pages are searched in order and the first match is selected; with no match,
        // the current page stays.
        if (ns == null && namespaceStack.Count > 0)
        {
            ns = namespaceStack.Peek();
		}
        if (ns != null)
        {
            if (currentCodePage == -1 || codePages[currentCodePage].Namespace != ns)
            {
                for (int i = 0; i < codePages.Length; ++i)
                {
					if (string.Equals(ns, codePages[i].Namespace)) {
						currentCodePage = i;
						writer.Write((byte)WbXmlToken.SwitchPage);
						writer.Write((byte)currentCodePage);
						break;
					}
				}
			}
		}
		// Only looked up here; the token is written once the next call shows whether the element
		// has content.
		currentElement = codePages[currentCodePage].GetToken(localName);
		depth++;
		namespaceStack.Push(ns);
		writeState = WriteState.Element;
	}

    public override WriteState WriteState => writeState;

    public override void WriteString(string? text)
    {
		if (inAttribute) {
			return; // Ignore attribute values as they are not required by ActiveSync and are in conflict with the namespace prefix handling.
		}
		if (text != null) {
            WriteElement();
            // Each call writes its own inline string ending in a 0 byte.
            writer.Write((byte)WbXmlToken.InlineString);
            writer.Write(Encoding.UTF8.GetBytes(text));
            writer.Write((byte)0);
            writeState = WriteState.Content;
        }
    }

    public override void WriteSurrogateCharEntity(char lowChar, char highChar) => throw new NotImplementedException();

    public override void WriteWhitespace(string? ws)
    {
        writeState = WriteState.Content;
    }
    #endregion
}
