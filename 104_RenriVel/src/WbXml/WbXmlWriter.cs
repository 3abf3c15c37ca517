/*
 * Writes XML as WBXML through the XmlWriter interface, choosing tag tokens from code pages matched
 * by namespace. The constructor writes the header at once. A start tag is held back until
 * something else is written: content calls emit it with the content bit set, while ending the
 * element first emits it bare, marking an empty element with no end token. A depth counter and a
 * stack of namespaces track open elements, and a child element with no namespace inherits its
 * parent's. Attributes, entities, base64 and processing instructions throw
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace WbXml
{
	class WbXmlWriter : XmlWriter
	{
		private readonly BinaryWriter writer;
		private readonly WbXmlCodePage[] codePages;
		private WriteState writeState;
		private int currentCodePage;
		/// <summary>
		/// Pending tag token not yet written; 0 means none is pending.
		/// </summary>
		private byte currentElement;
		private int depth;
		/// <summary>
		/// Namespace of each open element, so a child with no namespace can use its parent's.
		/// </summary>
		private readonly Stack<string> namespaceStack;

		public WbXmlWriter(Stream stream, WbXmlCodePage[] codePages)
		{
			this.writer = new BinaryWriter(stream);
			this.codePages = codePages;

			this.writeState = WriteState.Start;
			this.currentCodePage = 0;
			this.depth = 0;
			this.namespaceStack = new Stack<string>();

			writer.Write((byte)0x03); // version 1.3
			writer.Write((byte)0x01); // unknown/missing public id identifier
			writer.Write((byte)0x6A); // UTF-8
			writer.Write((byte)0x00); // empty string table
		}

		#region XmlWriter implementation
		public override void Close()
		{
			if (this.writeState != WriteState.Closed)
			{
				this.writer.Close();
				this.writeState = WriteState.Closed;
			}
		}
		public override void Flush()
		{
			this.writer.Flush();
		}
		/// <summary>
		/// Encodes the value in 7-bit groups, most significant first, with the high bit set on all
		/// but the last byte. Example: 200 yields 0x48 first, then 1 with the flag (0x81) inserted
		/// in front, giving 0x81 0x48. Zero writes a single 0x00.
		/// </summary>
		private void WriteMultibyteInt(int value)
		{
			List<byte> intBytes = new List<byte>();
			
			do
			{
				byte x = (byte)(value & 0x7F);
				if(intBytes.Count > 0)
					x |= 0x80;

				intBytes.Insert(0, x);
				value >>= 7;
			} while(value > 0);

			this.writer.Write(intBytes.ToArray());
		}
		/// <summary>
		/// Flushes a pending start tag with bit 0x40 set, declaring that content follows and that
		/// an end token will close it.
		/// </summary>
		private void WriteElement()
		{
			if(this.currentElement != 0)
			{
				this.writer.Write((byte)(this.currentElement | 0x40));
				this.currentElement = 0;
			}
		}

		public override string LookupPrefix(string ns)
		{
			if (ns == @"http://www.w3.org/2001/XMLSchema-instance")
				return "xsi";
			else if (ns == @"http://www.w3.org/2001/XMLSchema")
				return "xsd";
			else
				throw new NotImplementedException();
		}
		public override void WriteBase64(byte[] buffer, int index, int count)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Written as an opaque block: the token, the multibyte byte length, then the raw UTF-8
		/// bytes.
		/// </summary>
		public override void WriteCData(string text)
		{
			this.WriteElement();

			this.writer.Write((byte)WbXmlToken.Opaque);

			byte[] content = Encoding.UTF8.GetBytes(text);
			this.WriteMultibyteInt(content.Length);
			this.writer.Write(content);

			this.writeState = WriteState.Content;
		}
		public override void WriteCharEntity(char ch)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Inline string: the token, the UTF-8 bytes, then a zero terminator, which is the form the
		/// reader expects.
		/// </summary>
		public override void WriteChars(char[] buffer, int index, int count)
		{
			this.WriteElement();

			this.writer.Write((byte)WbXmlToken.InlineString);

			byte[] content = Encoding.UTF8.GetBytes(buffer, index, count);
			this.writer.Write(content);

			this.writer.Write((byte)WbXmlToken.String_Terminator);

			this.writeState = WriteState.Content;
		}
		public override void WriteComment(string text)
		{
			// Do nothing
		}
		public override void WriteDocType(string name, string pubid, string sysid, string subset)
		{
			this.writeState = WriteState.Prolog;
		}
		public override void WriteEndAttribute()
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Closes each element still open, one end per level counted by depth.
		/// </summary>
		public override void WriteEndDocument()
		{
			while (depth > 0)
				WriteEndElement();
		}
		/// <summary>
		/// If the tag is still pending, it is written without the content bit as an empty element
		/// and no end token follows; otherwise the element already had content and the end token
		/// closes it.
		/// </summary>
		public override void WriteEndElement()
		{
			if(this.currentElement != 0)
				writer.Write(this.currentElement);
			else
				writer.Write((byte)WbXmlToken.EndElement);

			this.currentElement = 0;
			this.depth--;
			this.namespaceStack.Pop();

			this.writeState = WriteState.Element;
		}
		public override void WriteEntityRef(string name)
		{
			throw new NotImplementedException();
		}
		/// <summary>
		/// Writes any pending tag with the content bit, then an end token, so the element gets an
		/// explicit end even with no content.
		/// </summary>
		public override void WriteFullEndElement()
		{
			this.WriteElement();

			this.writer.Write((byte)WbXmlToken.EndElement);

			this.depth--;
			this.namespaceStack.Pop();

			this.writeState = WriteState.Content;
		}
		public override void WriteProcessingInstruction(string name, string text)
		{
			throw new NotImplementedException();
		}
		public override void WriteRaw(string data)
		{
			this.WriteString(data);
		}
		public override void WriteRaw(char[] buffer, int index, int count)
		{
			throw new NotImplementedException();
		}
		public override void WriteStartAttribute(string prefix, string localName, string ns)
		{
			throw new NotImplementedException();
		}
		public override void WriteStartDocument(bool standalone)
		{
			this.writeState = WriteState.Prolog;
		}
		public override void WriteStartDocument()
		{
			this.writeState = WriteState.Prolog;
		}
		/// <summary>
		/// Flushes any pending parent tag first, since a child is content of its parent.
		/// </summary>
		public override void WriteStartElement(string prefix, string localName, string ns)
		{
			this.WriteElement();

			if (ns == null && this.namespaceStack.Count > 0)
				ns = this.namespaceStack.Peek();

			// A switch-page token is written only when the namespace differs from the active
			// page's and some page declares it; the page index goes out as a single byte.
			if (ns != null)
			{
				if(currentCodePage == -1 || this.codePages[this.currentCodePage].Namespace != ns)
				{
					for(int i = 0; i < this.codePages.Length; i++)
					{
						if(string.Equals(ns, this.codePages[i].Namespace))
						{
							this.currentCodePage = i;
							this.writer.Write((byte)WbXmlToken.SwitchPage);
							this.writer.Write((byte)this.currentCodePage);
							break;
						}
					}

					// if no code page matches, the current one is kept
				}
			}

			// The token is held rather than written, until content or the end of the element
			// decides whether the content bit is set.
			this.currentElement = this.codePages[this.currentCodePage].GetToken(localName);

			this.depth++;
			this.namespaceStack.Push(ns);

			this.writeState = WriteState.Element;
		}
		public override WriteState WriteState
		{
			get { return writeState; }
		}
		public override void WriteString(string text)
		{
			this.WriteElement();

			this.writer.Write((byte)WbXmlToken.InlineString);

			byte[] content = Encoding.UTF8.GetBytes(text);
			this.writer.Write(content);

			this.writer.Write((byte)WbXmlToken.String_Terminator);

			this.writeState = WriteState.Content;
		}
		public override void WriteSurrogateCharEntity(char lowChar, char highChar)
		{
			throw new NotImplementedException();
		}
		public override void WriteWhitespace(string ws)
		{
			this.writeState = WriteState.Content;
		}
		#endregion
	}
}
