/*
 * Reads a WBXML byte stream as a forward-only XmlReader, mapping tag tokens to names through an
 * array of code pages indexed by page number. Read first consumes the header and then pulls one
 * token per node. Page switches change the active code page and produce no node, tag tokens become
 * Element nodes, inline strings become Text and opaque data becomes CDATA. Elements with content
 * are pushed on a stack and popped by the end token, which also drives Depth. Attributes, string
 * tables and the other global tokens raise InvalidDataException, and running out of input ends
 * reading.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace WbXml
{
	class WbXmlReader : XmlReader
	{
		private readonly BinaryReader reader;
		private ReadState readState;
		private XmlNodeType nodeType;
		private int currentCodePage;
		private string value;
		/// <summary>
		/// Shared placeholder name info, with all parts empty, used for text and CDATA nodes and
		/// before the first element.
		/// </summary>
		private static readonly ElementInfo emptyElementInfo = new ElementInfo() { LocalName = "", NamespaceURI = "", Prefix = "" };
		private ElementInfo currentElement;
		/// <summary>
		/// Open elements that have content; an element without content is never pushed, because no
		/// end token follows it.
		/// </summary>
		private readonly Stack<ElementInfo> elementStack;
		private bool isEmptyElement;

		private readonly WbXmlCodePage[] codePages;
		private readonly XmlNameTable nameTable;

		private class ElementInfo
		{
			public string Prefix { get; set; }
			public string LocalName { get; set; }
			public string NamespaceURI { get; set; }
		}

		public WbXmlReader(Stream stream, WbXmlCodePage[] codePages)
		{
			this.readState = ReadState.Initial;
			this.elementStack = new Stack<ElementInfo>();

			this.reader = new BinaryReader(stream);
			this.currentElement = emptyElementInfo;
			this.codePages = codePages;
			this.nameTable = new NameTable();
		}
		#region XmlReader implementation
		public override int AttributeCount
		{
			get { return 0; }
		}
		public override string BaseURI
		{
			get { return string.Empty; }
		}
		public override void Close()
		{
			if (this.readState != ReadState.Closed)
			{
				this.readState = ReadState.Closed;
				this.reader.Close();
			}
		}
		/// <summary>
		/// The stack count includes the current element if it was just pushed, so one is subtracted
		/// to give the element its parent's depth. Example: a root element with content gives count
		/// 1 and depth 0; text inside it keeps count 1 and gives depth 1; its end token pops to
		/// count 0 and depth 0.
		/// </summary>
		public override int Depth
		{
			get
			{
				int depth = this.elementStack.Count;
				if (nodeType == XmlNodeType.Element && !this.isEmptyElement)
					depth--;
				return depth;
			}
		}
		public override bool EOF
		{
			get { return this.readState == ReadState.EndOfFile; }
		}
		public override string GetAttribute(int i)
		{
			return null;
		}
		public override string GetAttribute(string name, string namespaceURI)
		{
			return null;
		}
		public override string GetAttribute(string name)
		{
			return null;
		}
		public override bool IsEmptyElement
		{
			get { return this.isEmptyElement; }
		}
		public override string LocalName
		{
			get { return this.currentElement == null ? null : this.currentElement.LocalName; }
		}
		public override string LookupNamespace(string prefix)
		{
			throw new NotImplementedException();
		}
		public override bool MoveToAttribute(string name, string ns)
		{
			return false;
		}
		public override bool MoveToAttribute(string name)
		{
			return false;
		}
		public override bool MoveToElement()
		{
			return false;
		}
		public override bool MoveToFirstAttribute()
		{
			return false;
		}
		public override bool MoveToNextAttribute()
		{
			return false;
		}
		public override XmlNameTable NameTable
		{
			get { return this.nameTable; }
		}
		public override string NamespaceURI
		{
			get { return this.currentElement == null ? null : this.currentElement.NamespaceURI; }
		}
		public override XmlNodeType NodeType
		{
			get { return this.nodeType; }
		}
		public override string Prefix
		{
			get { return this.currentElement == null ? null : this.currentElement.Prefix; }
		}
		/// <summary>
		/// Decodes a WBXML multibyte integer: 7 bits per byte, most significant group first, with
		/// the high bit set on every byte but the last. Example: the bytes 0x81 0x48 give 1, then
		/// (1 &lt;&lt; 7) + 72 = 200. The check before each shift throws once another 7-bit shift
		/// would pass int.MaxValue.
		/// </summary>
		private int ReadMultibyteInt()
		{
			int value = 0;
			byte b;
			do
			{
				if (value > (int.MaxValue >> 7))
					throw new InvalidDataException("Multibyte integer in WBXML data is too large.");
				value <<= 7;
				b = this.reader.ReadByte();
				value += b & 0x7F;


			} while ((b & 0x80) != 0);

			return value;
		}
		private string ReadNullTerminatedString()
		{
			// No encoding is specified in the WBXML, so we assume UTF-8.
			MemoryStream stream = new MemoryStream();
			byte b;
			// The zero terminator is consumed but not kept; a missing terminator ends in
			// EndOfStreamException, which Read handles.
			while ((b = reader.ReadByte()) != 0)
				stream.WriteByte(b);
			return Encoding.UTF8.GetString(stream.ToArray());
		}
		/// <summary>
		/// Copies up to count bytes in chunks of at most 4096; if the stream ends first, the
		/// shorter result is returned without error.
		/// </summary>
		private byte[] ReadOpaqueBytes(int count)
		{
			MemoryStream stream = new MemoryStream();
			byte[] buffer = new byte[4096];
			while (count > 0)
			{
				int read = this.reader.Read(buffer, 0, Math.Min(buffer.Length, count));
				if (read == 0)
					break;
				stream.Write(buffer, 0, read);
				count -= read;
			}
			return stream.ToArray();
		}
		public override bool Read()
		{
			try
			{
				// Header: the version byte and the next multibyte integer are read and ignored,
				// the following integer must be 0x6A, and the string table length must be 0
				// because table references are not supported.
				if (this.readState == ReadState.Initial)
				{
					this.reader.ReadByte();
					this.ReadMultibyteInt();
					int publicId = this.ReadMultibyteInt();
					if (publicId != 0x6A)
						throw new InvalidDataException("ASWBXML only supports UTF-8 encoded XML.");

					int stringTableLength = this.ReadMultibyteInt();
					if (0 != stringTableLength)
						throw new InvalidDataException("WBXML data contains a string table.");

					this.readState = ReadState.Interactive;
				}

				while (true)
				{
					// Reading from the base stream returns -1 at a clean end between tokens, where
					// BinaryReader would throw.
					int currentToken = reader.BaseStream.ReadByte();
					if (currentToken == -1)
					{
						this.readState = ReadState.EndOfFile;
						return false;
					}

					switch ((WbXmlToken)currentToken)
					{
						// A page switch produces no node, so the loop goes on to the next token;
						// the page byte must index into codePages.
						case WbXmlToken.SwitchPage:
							int codePage = this.reader.ReadByte();
							if (codePage < 0
								|| codePage >= this.codePages.Length)
							{
								throw new InvalidDataException(string.Format("Unknown code page ID 0x{0:X} encountered in WBXML", codePage));
							}
							this.currentCodePage = codePage;
							continue;

						// Popping restores the closed element's names, so LocalName and
						// NamespaceURI describe the end tag.
						case WbXmlToken.EndElement:
							if (this.elementStack.Count == 0)
								throw new InvalidDataException("Unexpected end element encountered in WBXML.");
							this.nodeType = XmlNodeType.EndElement;
							this.value = null;
							this.currentElement = this.elementStack.Pop();
							return true;

						// Opaque data is prefixed by a multibyte length and exposed as a CDATA
						// node decoded as UTF-8.
						case WbXmlToken.Opaque:
							int length = this.ReadMultibyteInt();

							this.nodeType = XmlNodeType.CDATA;
							this.value = Encoding.UTF8.GetString(this.ReadOpaqueBytes(length));
							this.currentElement = emptyElementInfo;
							return true;

						case WbXmlToken.InlineString:
							this.nodeType = XmlNodeType.Text;
							this.value = this.ReadNullTerminatedString();
							this.currentElement = emptyElementInfo;
							return true;

						// Every other global token, including string table references and
						// extensions, is rejected.
						case WbXmlToken.Entity:
						case WbXmlToken.Literal:
						case WbXmlToken.ExtI0:
						case WbXmlToken.ExtI1:
						case WbXmlToken.ExtI2:
						case WbXmlToken.ProcessingInstruction:
						case WbXmlToken.LiteralC:
						case WbXmlToken.ExtT0:
						case WbXmlToken.ExtT1:
						case WbXmlToken.ExtT2:
						case WbXmlToken.TableString:
						case WbXmlToken.LiteralA:
						case WbXmlToken.Ext0:
						case WbXmlToken.Ext1:
						case WbXmlToken.Ext2:
						case WbXmlToken.LiteralAC:
							throw new InvalidDataException(string.Format("Encountered unknown global token 0x{0:X}.", currentToken));
					}

					// Tag token layout: bit 7 marks attributes, bit 6 marks content and the low
					// six bits are the tag code. Example: 0x45 has content and code 0x05, while
					// 0x05 is an empty element with the same code.
					bool hasAttributes = (currentToken & 0x80) > 0;
					bool hasContent = (currentToken & 0x40) > 0;
					byte code = (byte)(currentToken & 0x3F);

					if (hasAttributes)
						throw new InvalidDataException(string.Format("Token 0x{0:X} has attributes.", currentToken));

					// An unmapped code still yields an element, named from its hex code, so
					// reading can continue.
					string tagName = this.codePages[this.currentCodePage].GetTag(code);
					if (tagName == null)
						tagName = string.Format("UNKNOWN_TAG_{0:X}", code);

					this.nodeType = XmlNodeType.Element;
					// Names come from the active code page and are interned in the reader's name
					// table.
					this.currentElement = new ElementInfo()
					{
						Prefix = nameTable.Add(this.codePages[this.currentCodePage].Xmlns),
						LocalName = nameTable.Add(tagName),
						NamespaceURI = nameTable.Add(this.codePages[this.currentCodePage].Namespace)
					};
					this.isEmptyElement = !hasContent;

					if (hasContent)
						this.elementStack.Push(this.currentElement);

					return true;
				}
			}
			catch (EndOfStreamException)
			{
				// Input that ends inside a token or the header is treated like the end of data
				// instead of being thrown to the caller.
				this.readState = ReadState.EndOfFile;
				return false;
			}
		}
		public override bool ReadAttributeValue()
		{
			return false;
		}
		public override ReadState ReadState
		{
			get { return this.readState; }
		}
		public override bool CanResolveEntity
		{
			get { return false; }
		}
		public override void ResolveEntity()
		{
			throw new InvalidOperationException();
		}
		public override bool HasValue
		{
			get { return this.value != null; }
		}
		public override string Value
		{
			get { return this.value; }
		} 
		#endregion
	}
}
