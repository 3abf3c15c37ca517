/*
 * Turns a WBXML byte stream into a forward-only sequence of XmlReader nodes: elements, end
 * elements, text and CDATA, with no attributes. The first Read call reads and checks the header.
 * After that, each call pulls tokens until one yields a node, switching the active code page along
 * the way. Code pages map each 6-bit tag to a local name, prefix and namespace. Elements that have
 * content are kept on a stack so that the matching end token can report the same names, and Depth
 * is derived from that stack.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace WbXml;

// Reference: http://www.w3.org/TR/wbxml/
internal class WbXmlReader : XmlReader
{
    readonly BinaryReader reader;
    ReadState readState;
    XmlNodeType nodeType;
    /// <summary>
    /// Index into codePages used to name tags; it starts at 0 and changes only on a SWITCH_PAGE
    /// token whose index is in range.
    /// </summary>
    int currentCodePage;
    /// <summary>
    /// Text of the current text or CDATA node; end elements set it to null, and HasValue and Value
    /// are derived from it.
    /// </summary>
    string? value;
    readonly WbXmlCodePage[] codePages;
    readonly XmlNameTable nameTable;
    class ElementInfo
    {
        public string? Prefix { get; set; }
        public string? LocalName { get; set; }
        public string? NamespaceURI { get; set; }
    }
    /// <summary>
    /// Shared placeholder for text and CDATA nodes, so LocalName, Prefix and NamespaceURI return
    /// empty strings for them.
    /// </summary>
    static readonly ElementInfo emptyElementInfo = new ElementInfo { LocalName = "", NamespaceURI = "", Prefix = "" };
    ElementInfo currentElement;
    /// <summary>
    /// Holds each open element that has content; empty elements are never pushed because no end
    /// token follows them.
    /// </summary>
    readonly Stack<ElementInfo> elementStack = [];
    bool isEmptyElement;

    public WbXmlReader(Stream stream, WbXmlCodePage[] codePages)
    {
        readState = ReadState.Initial;
        reader = new BinaryReader(stream);
        currentElement = emptyElementInfo;
        this.codePages = codePages;
        nameTable = new NameTable();
    }

    #region XmlReader overrides
    public override int AttributeCount => 0;

    public override string? BaseURI => string.Empty;

    public override void Close()
    {
        if (readState != ReadState.Closed) {
            readState = ReadState.Closed;
            reader.Close();
        }
    }

    public override int Depth
    {
        get {
            // An element with content is pushed before it is reported, so the count is one too
            // high for it alone. For <a><b/></a>, a reports 0, b reports 1 and the end of a
            // reports 0.
            int depth = elementStack.Count;
            if (nodeType == XmlNodeType.Element && !isEmptyElement) {
                depth--;
            }
            return depth;
        }
    }

    public override bool EOF => readState == ReadState.EndOfFile;

    /// <summary>
    /// There are never attributes, so every index is out of range.
    /// </summary>
    public override string? GetAttribute(int i) => throw new ArgumentOutOfRangeException(nameof(i));
    public override string? GetAttribute(string name, string? namespaceURI) => null;
    public override string? GetAttribute(string name) => null;

    public override bool IsEmptyElement => isEmptyElement;

    public override string? LocalName => currentElement?.LocalName ?? string.Empty;

    public override string? LookupNamespace(string? prefix) => throw new NotImplementedException();

    public override bool MoveToAttribute(string name, string? ns) => false;

    public override bool MoveToAttribute(string name) => false;

    public override bool MoveToElement() => false;

    public override bool MoveToFirstAttribute() => false;

    public override bool MoveToNextAttribute() => false;

    public override XmlNameTable NameTable => nameTable;

    public override string NamespaceURI => currentElement?.NamespaceURI ?? string.Empty;

    public override XmlNodeType NodeType => nodeType;

    public override string? Prefix => currentElement?.Prefix ?? string.Empty;

    /// <summary>
    /// Decodes a multi-byte integer made of big-endian 7-bit groups, where a set high bit means
    /// another byte follows. Bytes 0x81 0x20 give (1 &lt;&lt; 7) + 0x20 = 160. The check runs
    /// before each shift and throws before the value could overflow, so the result is never
    /// negative.
    /// </summary>
    int ReadMultibyteInt()
    {
        int result = 0;
        byte read;
        do {
            if (result > (int.MaxValue >> 7)) {
                throw new InvalidDataException("Multi-byte integer in WBXML data is too large.");
            }
            result <<= 7;
            read = reader.ReadByte();
            result += read & 0x7F;
        } while ((read & 0x80) != 0);
        return result;
    }

    /// <summary>
    /// Keeps the bytes before the 0 terminator, consumes the terminator, and decodes the kept bytes
    /// as UTF-8. Running out of data throws EndOfStreamException.
    /// </summary>
    string ReadNullTerminatedString()
    {
        MemoryStream memoryStream = new();
        byte b;
        while ((b = reader.ReadByte()) != 0) {
            memoryStream.WriteByte(b);
        }
        return Encoding.UTF8.GetString(memoryStream.ToArray());
    }

    /// <summary>
    /// Reads in chunks of at most 81920 bytes. If the stream ends early, the loop stops and returns
    /// fewer than length bytes rather than throwing. A length of 0 returns an empty array.
    /// </summary>
    byte[] ReadOpaqueBytes(int length)
    {
        MemoryStream memoryStream = new();
        byte[] buffer = new byte[Math.Min(length, 81920)];
        while (length > 0) {
            int read = reader.Read(buffer, 0, Math.Min(buffer.Length, length));
            if (read == 0) {
                break;
            }
            memoryStream.Write(buffer, 0, read);
            length -= read;
        }
        return memoryStream.ToArray();
    }

    public override bool Read()
    {
        int token;
        try {
            // The header is parsed once, in this order: version byte, public ID, character set,
            // string table length.
            if (readState == ReadState.Initial) {
                // WBXML version no.
                _ = reader.ReadByte();

                // Document public ID.
                _ = ReadMultibyteInt();

                // Character set.
                if (ReadMultibyteInt() != 0x6A) {
                    // Only UTF-8 encoding is supported by ASWBXML.
                    throw new InvalidDataException("ASWBXML only supports UTF-8 encoded XML.");
                }

                // String table.
                int stringTableLength = ReadMultibyteInt();
                if (stringTableLength != 0) {
                    // Exchange ActiveSync currently doesn't use a string table, so any usage indicates a problem.
                    throw new InvalidDataException("WBXML data contains a string table.");
                }

                readState = ReadState.Interactive;
            }

            // Loops because SWITCH_PAGE only changes state and yields no node; every other
            // accepted token returns.
            while (true) {
                // The base stream returns -1 at a clean end between tokens, so that case is not an
                // error. Ending inside a token still throws and is caught below.
                token = reader.BaseStream.ReadByte();
                if (token == -1) {
                    readState = ReadState.EndOfFile;
                    return false;
                }
                switch (token) {
                    case (int)WbXmlToken.SwitchPage: {
                        int newCodePage = reader.ReadByte();
                        if (newCodePage < 0 || newCodePage >= codePages.Length) {
                            throw new InvalidDataException($"Unknown code page ID 0x{newCodePage:X} encountered in WBXML");
                        }
                        currentCodePage = newCodePage;
                        break;
                    }
                    case (int)WbXmlToken.EndElement:
                        nodeType = XmlNodeType.EndElement;
                        value = null;
                        // Restores the closing element as current so its names are reported on the
                        // end node.
                        currentElement = elementStack.Pop();
                        return true;
                    case (int)WbXmlToken.Opaque: {
                        // Opaque data, just inline that in the output.
                        int length = ReadMultibyteInt();
                        // Opaque bytes are decoded as UTF-8 and reported as an unnamed CDATA node.
                        nodeType = XmlNodeType.CDATA;
                        value = Encoding.UTF8.GetString(ReadOpaqueBytes(length));
                        currentElement = emptyElementInfo;
                        return true;
                    }
                    case (int)WbXmlToken.InlineString:
                        // Inline string.
                        nodeType = XmlNodeType.Text;
                        value = ReadNullTerminatedString();
                        currentElement = emptyElementInfo;
                        return true;
                    case (int)WbXmlToken.Entity:
                    case (int)WbXmlToken.Literal:
                    case (int)WbXmlToken.ExtI0:
                    case (int)WbXmlToken.ExtI1:
                    case (int)WbXmlToken.ExtI2:
                    case (int)WbXmlToken.ProcessingInstruction:
                    case (int)WbXmlToken.LiteralC:
                    case (int)WbXmlToken.ExtT0:
                    case (int)WbXmlToken.ExtT1:
                    case (int)WbXmlToken.ExtT2:
                    case (int)WbXmlToken.TableString:
                    case (int)WbXmlToken.LiteralA:
                    case (int)WbXmlToken.Ext0:
                    case (int)WbXmlToken.Ext1:
                    case (int)WbXmlToken.Ext2:
                    case (int)WbXmlToken.LiteralAC:
                        // Tokens that are not used by ActiveSync or that are string table related.
                        throw new InvalidDataException($"Encountered unknown global token 0x{token:X}.");
                    default: {
                        // A tag token packs 0x80 for attributes and 0x40 for content above a 6-bit
                        // tag. Token 0x45 is tag 0x05 with content, while 0x05 is the same tag as
                        // an empty element.
                        bool hasAttributes = (token & 0x80) > 0;
                        bool hasChildren = (token & 0x40) > 0;
                        byte tag = (byte)(token & 0x3F);

                        if (hasAttributes) {
                            // Attributes are currently not used by ActiveSync, so any usage indicates a problem.
                            throw new InvalidDataException($"Token 0x{token:X} has attributes.");
                        }

                        // Map tag to name.
                        string? name = codePages[currentCodePage].GetTag(tag);
                        // Tags missing from the code page get a generated name, so reading
                        // continues.
                        name ??= $"UNKNOWN_TAG_{tag:X}";

                        nodeType = XmlNodeType.Element;
                        // Adding names to the name table lets equal names share one string
                        // instance.
                        currentElement = new ElementInfo {
                            Prefix = nameTable.Add(codePages[currentCodePage].Xmlns),
                            LocalName = nameTable.Add(name),
                            NamespaceURI = nameTable.Add(codePages[currentCodePage].Namespace),
                        };
                        isEmptyElement = !hasChildren;
                        if (hasChildren) {
                            elementStack.Push(currentElement);
                        }
                        return true;
                    }
                }
            }
        } catch (EndOfStreamException) {
            // A stream that ends inside a header or token ends reading rather than surfacing an
            // exception to the caller.
            readState = ReadState.EndOfFile;
            return false;
        }
    }

    public override bool ReadAttributeValue() => false;

    public override ReadState ReadState => readState;

    public override bool CanResolveEntity => false;

    public override void ResolveEntity() => throw new InvalidOperationException();

    public override bool HasValue => value != null;

    public override string Value => value ?? string.Empty;
    #endregion
}
