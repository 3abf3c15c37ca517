using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using RenriVel.Mail;
using RenriVel.Utils;
namespace RenriVel.IM.Emoticons
{
	public class EmoticonList : INestedFilter
	{
		private List<Emoticon> emoticonList;
		public List<Emoticon> Emoticons
		{
			get
			{
				return emoticonList;
			}
		}
		/// <summary>
		/// The last character of every representation, each listed once. A match is only looked for
		/// when the previous character is in this list, which avoids scanning every emoticon at
		/// every position.
		/// </summary>
		private List<char> lastEmoticonChars = new List<char>();

		/// <summary>
		/// Mail that contains all the emoticon images as MIME parts.
		/// </summary>
		private readonly MailComposer emoticonsMail;

		/// <summary>
		/// URL used when referring to emoticonsMail.
		/// </summary>
		private readonly string emoticonsMailId;

		public EmoticonList(Type resourcetype)
		{
			emoticonList = new List<Emoticon>();

			LoadEmoticons(resourcetype);

			// Create mail with all emoticon images as MIME parts.

			MailComposer.MimePart mimePart =
				new MailComposer.MimePart(Stream.Null);
			mimePart.MediaType = "multipart/mixed";

			foreach (Emoticon emoticon in emoticonList)
			{
				Streams.ScatteredMemoryStream stream =
					new Streams.ScatteredMemoryStream();
				emoticon.Image.Save(stream, ImageFormat.Png);
				stream.Seek(0, SeekOrigin.Begin);

				MailComposer.MimePart emoticonMimePart =
					new MailComposer.MimePart(stream);

				/*
				 * Convert string representation to BASE 64 for use as Content-ID.
				 * :)-having is a valid string representation while Content-IDs
				 * can't contain brackets.
				 * 
				 * We can get away with using ASCII, because the strings starts out
				 * as ASCII (for now).
				 */

				emoticonMimePart.ContentId = Convert.ToBase64String(
					Encoding.ASCII.GetBytes(emoticon.StringRepresentations[0]));

				emoticonMimePart.MediaType = "image/png";

				mimePart.Subparts.Add(emoticonMimePart);
			}

			MailAddress invalidAddress = MailAddress.Invalid;
			emoticonsMail = new MailComposer(
				new MailEnvelope(DateTime.MinValue, string.Empty, invalidAddress,
					invalidAddress, invalidAddress, new MailAddressCollection(),
					new MailAddressCollection(), new MailAddressCollection(),
					new MessageIdCollection(), new MessageIdCollection(),
					MessageId.Random),
				mimePart);

			emoticonsMailId = InternetProtocol.MsgProtocol.AddMessage(
				emoticonsMail, delegate { return true; }, null);
		}

		/// <summary>
		/// Takes the shared message back out when this list is collected.
		/// </summary>
		~EmoticonList()
		{
			InternetProtocol.MsgProtocol.RemoveMessage(emoticonsMailId);
		}

		private void LoadEmoticons(Type resourcetype)
		{
			ResourceManager rm = new ResourceManager(resourcetype);

			XmlReader reader = new XmlTextReader(new StringReader(
				rm.GetString("icondef")));

			XmlNodeType previousNodeType = XmlNodeType.None;
			String sCurrElementName = String.Empty;
			Emoticon em = null;

			while (reader.Read())
			{
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						// Text and object values fill the current icon. Reading them before any
						// icon element throws because em is still null.
						if (reader.Name == "icon") 
							em = new Emoticon();
						sCurrElementName = reader.Name;
						break;
					case XmlNodeType.EndElement:
						// An icon is kept only if it has an image and at least one representation.
						if (reader.Name == "icon" && em.Image != null && 
							em.StringRepresentations.Count > 0)
							emoticonList.Add(em);
						break;
					case XmlNodeType.Text:
						//Only read the text and object elements
						if (previousNodeType == XmlNodeType.Element)
						{
							if (sCurrElementName == "text")
							{
								string strRep = reader.Value;
								em.StringRepresentations.Add(strRep);
								if (strRep.Length > 0 &&
									!lastEmoticonChars.Contains(strRep[strRep.Length - 1])
									)
									lastEmoticonChars.Add((strRep)[strRep.Length - 1]);
							}
							else if (sCurrElementName == "object")
							{
								// Resource keys use '_' where the file names in the definition use
								// '-'.
								string emName =
									Path.GetFileNameWithoutExtension(reader.Value).Replace('-', '_');
								em.Image = (Bitmap)rm.GetObject(emName);
							}
						}
						break;
					default:
						break;
				}
				
				previousNodeType = reader.NodeType;
			}
		}

		public string ReplaceStringEmoticonsWithImages(string orig)
		{
			// The appended space is left in the returned string.
			string retstrIcons = orig + " ";
			char lastChar = '\0';
			
			for (int p = 0; p < retstrIcons.Length; p++)
			{
				char c = retstrIcons[p];
				
				if (lastChar != '\0')
				{
					// A match is tried only at a character that is not a letter or digit. The
					// trailing space added above lets a code at the very end of the input be
					// found.
					if (!char.IsLetterOrDigit(c) && lastEmoticonChars.Contains(lastChar))
					{
						//Find a suitable icon
						Emoticon em;
						string rep;
						
						if (FindSuitableEmoticon(retstrIcons, p, out rep, out em))
						{
							/*
							 * Use URI: "<Mail Id>/cid:<Content-ID>".
							 * 
							 * As noted somewhere else, all the emoticons are
							 * attached to the same mail with content-IDs equal
							 * to their base 64-encoded string representation.
							 */
							
							String strReplace =	String.Format(
								"<img src=\"msg://{0}/cid:{1}\" alt=\"{2}\"/>",
								emoticonsMailId,
								Convert.ToBase64String(
									Encoding.ASCII.GetBytes(
										em.StringRepresentations[0])),
								Text.HtmlEscape(rep));
							
							// Cuts out the matched representation, which ends just before p, and
							// splices in the img markup.
							retstrIcons = retstrIcons.Substring(0, p - rep.Length) +
								strReplace + (p < retstrIcons.Length ? retstrIcons.Substring(p) : "");
							
							// Moves p past the inserted markup so its characters are not scanned
							// for codes.
							p += strReplace.Length - 1;
						}
					}
				}

				lastChar = c;
			}

			return retstrIcons;
		}

		public IEnumerable<string> ProcessInput(string text, XmlWriter xmlWriter)
		{
			// The appended space gives a code at the end a following boundary character. The final
			// yield drops it again.
			string temp = text + " ";
			char lastChar = '\0';
			int position = 0;
			
			for (int index = 0; index < temp.Length;)
			{
				char ch = temp[index];

				if (lastChar != '\0')
				{
					if (!char.IsLetterOrDigit(ch) && lastEmoticonChars.Contains(lastChar))
					{
						// Find a suitable icon

						Emoticon emoticon;
						string representation;

						if (FindSuitableEmoticon(temp, index, out representation,
							out emoticon))
						{
							/*
							 * Use URI: "<Mail Id>/cid:<Content-ID>".
							 * 
							 * As noted somewhere else, all the emoticons are
							 * attached to the same mail with content-IDs equal
							 * to their base 64-encoded string representation.
							 */

							// This yield returns the previous text after an
							// emoticon, or can be the first text.
							yield return temp.Substring(position,
								index - representation.Length - position);

							xmlWriter.WriteRaw(String.Format(
								"<img src=\"msg://{0}/cid:{1}\" alt=\"{2}\"/>",
								emoticonsMailId, Convert.ToBase64String(
									Encoding.ASCII.GetBytes(
										emoticon.StringRepresentations[0])),
								representation));

							position = index;
							// prevent emoticons splitting another
							index++;
						}
					}
				}

				lastChar = ch;
				index++;
			}

			// Return the text from the last emoticon (or start of the input text)
			// to the end
			yield return temp.Substring(position, temp.Length - position - 1);
		}

		/// <summary>
		/// Call when a new message is loaded. This method dives in to the
		/// message and replaces any text consisting of emoticon representations
		/// and replaces them with images.
		/// </summary>
		public void ReplaceEmoticonsInHtmlElement(HtmlElement element)
		{
			try
			{
				HtmlInterop.IHTMLDOMNode node =
					element.DomElement as HtmlInterop.IHTMLDOMNode;
				HtmlInterop.IHTMLDocument2 document =
					element.Document.DomDocument as HtmlInterop.IHTMLDocument2;

				if (node != null && document != null)
				{
					ReplaceEmoticonsInHtmlChildNodes(node, document);
				}
			}
			// Catch all to prevent problems with parsing.
			catch
			{
			}
		}
		
		private void ReplaceEmoticonsInHtmlChildNodes(
			HtmlInterop.IHTMLDOMNode root, HtmlInterop.IHTMLDocument2 document)
		{
			// Walks the tree depth-first with a stack instead of recursion. Only #text nodes are
			// rewritten; other nodes contribute their children.
			Stack<object> stack = new Stack<object>(
				root.GetChildNodes().GetLength());
			
			foreach (object item in root.GetChildNodes())
				stack.Push(item);
			
			while (stack.Count > 0)
			{
				HtmlInterop.IHTMLDOMNode node =
					stack.Pop() as HtmlInterop.IHTMLDOMNode;
				
				if (node != null)
				{
					if (node.NodeName() == "#text")
					{
						ReplaceStringEmoticons(node, document);
					}
					else if (node.HasChildNodes())
					{
						foreach (object item in node.GetChildNodes())
							stack.Push(item);
					}
				}
			}
		}
		
		private void ReplaceStringEmoticons(HtmlInterop.IHTMLDOMNode node,
			HtmlInterop.IHTMLDocument2 document)
		{
			object obj = node.GetNodeValue();

			if (obj == null)
				return;

			// The node value is converted to a string and given a trailing boundary space.
			string retstrIcons = obj + " ";
			char lastChar = '\0';

			for (int p = 0; p < retstrIcons.Length; p++)
			{
				char c = retstrIcons[p];

				if (lastChar != '\0')
				{
					if (!char.IsLetterOrDigit(c) && lastEmoticonChars.Contains(lastChar))
					{
						//Find a suitable icon
						Emoticon em;
						string rep;

						if (FindSuitableEmoticon(retstrIcons, p, out rep, out em))
						{
							// The node keeps only the text from p on. The img element and then the
							// text before the code are inserted in front of it, giving the order
							// text, img, node.
							node.SetNodeValue(p < retstrIcons.Length ?
								retstrIcons.Substring(p) : "");
							
							HtmlInterop.IHTMLElement element =
								document.CreateElement("img");
							
							string imageSrc = string.Format("msg://{0}/cid:{1}",
								emoticonsMailId, Convert.ToBase64String(
									Encoding.ASCII.GetBytes(
										em.StringRepresentations[0])));
							element.SetAttribute("src", imageSrc, 1);
							element.SetAttribute("alt", rep, 1);
							
							node.GetParentNode().InsertBefore(
								(HtmlInterop.IHTMLDOMNode)element, node);
							
							HtmlInterop.IHTMLDocument3 document3 =
								(HtmlInterop.IHTMLDocument3)document;
							
							object textNode = document3.CreateTextNode(
								retstrIcons.Substring(0, p - rep.Length));
							
							node.GetParentNode().InsertBefore(
								(HtmlInterop.IHTMLDOMNode)textNode, element);
							
							/*
							 * There could be another emoticon to replace, so
							 * go through the entire text again.
							 * 
							 * Previous replaced text is ignored, because of
							 * the substring call above.
							 */
							
							ReplaceStringEmoticons(node, document);
							
							return;
						}
					}
				}

				lastChar = c;
			}
		}

		private bool FindSuitableEmoticon(string text, int index,
			out string representation, out Emoticon emoticon)
		{
			// Returns false with an empty representation and a null emoticon when nothing matches.
			bool matchfound = false;
			representation = "";
			emoticon = null;

			foreach (Emoticon em in emoticonList)
			{
				if (em.Image != null)
				{
					foreach (string strRep in em.StringRepresentations)
					{
						if (index >= strRep.Length)
						{
							// Compares the text ending just before index (not at it) with each
							// representation. The index >= length check keeps the start offset
							// from going negative.
							if (string.CompareOrdinal(text, index - strRep.Length,
								strRep, 0, strRep.Length) == 0)
							{
								// Keeps the longest representation that matches. A later one of
								// equal length does not replace an earlier one, so the first one
								// loaded wins ties. For example, if representations of length 2
								// and 3 both end at index, the length-3 one is chosen.
								if (!(matchfound && strRep.Length <= representation.Length))
								{
									matchfound = true;
									emoticon = em;
									representation = strRep;
								}
							}
						}
					}
				}
			}

			return matchfound;
		}

		public bool IsEmoticon(string iconString)
		{
			foreach(Emoticon emoticon in emoticonList)
			{
				foreach(string rep in emoticon.StringRepresentations)
				{
					if(rep == iconString)
						return true;
				}
			}
			return false;
		}
	}
}
