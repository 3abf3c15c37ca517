/*
 * Loads emoticon definitions from an embedded XML resource into a static list and registers each
 * one's image list or bitmap with the image protocol under a prefixed key. It also builds
 * JavaScript array literals of keys, representations and final characters. Plain text and the text
 * nodes of HTML fragments are split at spaces, and each word is scanned right to left for
 * representations, which become img tags. Those tags can later be turned back into their alt text.
 * ReplaceEmoticons injects a script that runs a similar scan in a live browser frame. The emoticon
 * list and final-character set are static, so every instance shares them, and each new manager
 * replaces the list.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Resources;
using RenriVel.HtmlOperations;
using RenriVel.HtmlConversion;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using RenriVel.Common.UI;
using RenriVel.Common.UI.ImageList;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using System.Windows.Forms;
using RenriVel.Utils.Text;
using Xilium.CefGlue;

namespace RenriVel.IM.Emoticons
{
	public class EmoticonManager
	{
		/// <summary>
		/// Xml parts are written raw as markup; Text parts are written as escaped strings by
		/// ReplaceEmoticonsInHtmlFragment.
		/// </summary>
		internal enum TextPartType
		{
			Text,
			Xml
		}

		internal class InputTextPart
		{

			private TextPartType type;
			private string text;

			public TextPartType Type {
				get {
					return type;
				}
			}

			public string Text
			{
				get
				{
					return text;
				}
			}

			public InputTextPart(TextPartType type, string text)
			{
				this.text = text;
				this.type = type;
			}
		}

		/// <summary>
		/// Holds only icons that have an image or image list and at least one text representation,
		/// in document order.
		/// </summary>
		private static List<Emoticon> emoticonList;
		/// <summary>
		/// Distinct final characters of all representations, used as a cheap filter before the full
		/// match in FindSuitableEmoticon.
		/// </summary>
		private static List<char> lastEmoticonChars = new List<char>();
		/// <summary>
		/// JavaScript literal in which each inner array starts with the prefixed key, followed by
		/// that emoticon's representations.
		/// </summary>
		private string jsEmoticonsArray;
		private string jsLastEmoticonChars;

		public List<Emoticon> Emoticons
		{
			get { return EmoticonManager.emoticonList; }
		}

		/// <summary>
		/// The scaled size goes into image URLs, while the img width and height attributes keep
		/// this unscaled 20x20.
		/// </summary>
		private static readonly System.Drawing.Size DefaultEmoticonSize = new System.Drawing.Size(20, 20);

		/// <summary>
		/// For example, an ImageKey of "smile" gives "emoticon_smile". The same key is used for
		/// registration, for URLs and in the script array.
		/// </summary>
		private static string GetKey(Emoticon emoticon)
		{
			return EMOTICON_PREFIX + emoticon.ImageKey;
		}

		public static readonly string EMOTICON_PREFIX = "emoticon_";

		/// <summary>
		/// An image list takes precedence over a single bitmap when registering.
		/// </summary>
		public EmoticonManager()
		{
			EmoticonManager.emoticonList = new List<Emoticon>();

			// load emoticons and icons
			LoadEmoticons(typeof(Resources.IM.Emoticons));

			foreach (var emoticon in EmoticonManager.emoticonList)
			{
				if (emoticon.ImageList != null)
				{
					InternetProtocol.ImageProtocol.AddImageList(GetKey(emoticon), emoticon.ImageList);
				}
				else if (emoticon.Image != null)
				{
					InternetProtocol.ImageProtocol.AddImage(GetKey(emoticon), emoticon.Image);
				}
			}
		}

		/// <summary>
		/// Reads the XML as a flat stream. key holds the name of the latest start tag, and text is
		/// used only when it comes directly after a start tag, so the text inside &lt;text&gt; or
		/// &lt;object&gt; is read under that tag's name.
		/// </summary>
		private void LoadEmoticons(Type resourcetype)
		{
			var rm = new ResourceManager(resourcetype);

			var icondef = rm.GetString("icondef");

			var reader = new StringReader(icondef);
			//load definitions of icons
			var xmlReader = new XmlTextReader(reader);
			// Node type of the previous node, so that text following an end tag is ignored.
			var prevnt = XmlNodeType.None;
			var key = string.Empty;
			Emoticon emoticon = null;

			while (xmlReader.Read())
			{
				switch (xmlReader.NodeType)
				{
					case XmlNodeType.Element:
						if (xmlReader.Name == "icon")
						{
							emoticon = new Emoticon();
						}
						key = xmlReader.Name;
						break;
					case XmlNodeType.EndElement:
						if (xmlReader.Name == "icon")
						{
							// Image is never set while loading, so an icon is kept only when its
							// object name resolved to a non-null image list.
							if (emoticon.Image != null || emoticon.ImageList != null)
							{
								if (emoticon.StringRepresentations.Count > 0)
								{
									emoticonList.Add(emoticon);
								}
							}
						}
						break;
					case XmlNodeType.Text:
						if (prevnt == XmlNodeType.Element)
						{
							if (key == "text")
							{
								string text = xmlReader.Value;

								emoticon.StringRepresentations.Add(text);

								// Records the representation's last character, e.g. ')' for ":)",
								// once per distinct character.
								if (text.Length > 0 && !lastEmoticonChars.Contains(text[text.Length - 1]))
								{
									lastEmoticonChars.Add(text[text.Length - 1]);
								}
							}
							else if (key == "object")
							{
								var objectName = xmlReader.Value;
								// ImageKey keeps the name as written, while the property lookup
								// uses it with the first letter upper-cased, e.g. "smile" becomes
								// "Smile".
								emoticon.ImageKey = objectName;

								if (objectName.Length > 0)
								{
									// capitalize first letter
									objectName = objectName[0].ToString().ToUpper() + objectName.Substring(1);
								}

								// A missing property, or one that is not an ImageList, leaves
								// ImageList null, so the icon is dropped at its end tag.
								var prop = typeof(MultiResEmoticons).GetProperty(objectName, BindingFlags.Static | BindingFlags.Public);
								if (prop != null)
								{
									var obj = prop.GetValue(null, null) as RenriVel.Common.UI.ImageList.ImageList;
									emoticon.ImageList = obj;
								}
							}
						}
						break;
				}
				prevnt = xmlReader.NodeType;
			}

			// Produces e.g. new Array(\r\n new Array('emoticon_smile', ':)', ':-)'), ...) with
			// every string JavaScript-encoded.
			var sb = new StringBuilder();
			var emoticonSB = new StringBuilder();
			sb.Append("new Array(");

			for (var i = 0; i < emoticonList.Count; i++)
			{
				emoticonSB.Clear();
				var e = emoticonList[i];
				emoticonSB.Append("\r\n new Array(");
				emoticonSB.Append("'" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(GetKey(e)) + "'");
				for (var j = 0; j < e.StringRepresentations.Count; j++)
				{
					emoticonSB.Append(", '" + JsUtils.JavaScriptStringEncodeNoXmlEmbed(e.StringRepresentations[j]) + "'");
				}
				emoticonSB.Append(")");

				if (i > 0)
				{
					sb.Append(", ");
				}
				sb.Append(emoticonSB);

			}
			sb.Append(")");
			jsEmoticonsArray = sb.ToString();

			// Produces e.g. new Array(')', 'D') from the final-character set.
			var sbChar = new StringBuilder();
			sbChar.Append("new Array(");

			for (var i = 0; i < lastEmoticonChars.Count; i++)
			{
				if (i > 0)
				{
					sbChar.Append(", ");
				}
				sbChar.Append("'");
				sbChar.Append(JsUtils.JavaScriptStringEncodeNoXmlEmbed(lastEmoticonChars[i].ToString()));
				sbChar.Append("'");
			}

			sbChar.Append(")");
			jsLastEmoticonChars = sbChar.ToString();
		}

		/// <summary>
		/// Joins all parts in order; text parts are appended unescaped, next to the generated img
		/// markup.
		/// </summary>
		public string ReplaceStringEmoticonsWithImages(string orig, SizeF scaleFactor)
		{
			var str = new StringBuilder();

			foreach (var part in SplitTextIntoParts(orig, scaleFactor))
			{
				str.Append(part.Text);
			}

			return str.ToString();
		}

		/// <summary>
		/// Splits at spaces, keeping each space on the word before it. For "hi :)" the padded
		/// string is "hi :) ", giving the words "hi " and ":)", and the added space is dropped. An
		/// empty input yields one empty word.
		/// </summary>
		private IEnumerable<InputTextPart> SplitTextIntoParts(string orig, SizeF scaleFactor)
		{
			//add space at the end, so we don't have to check whether any emoticon is at the very end of the string
			var textChanges = orig + " ";
			int prevText = -1;
			int index;

			while ((index = textChanges.IndexOf(" ", prevText + 1)) >= 0)
			{
				// At the added final space, end steps back one so that space is not included in
				// the last word.
				int end = index == textChanges.Length - 1 ? index - 1 : index;
				foreach (var part in SplitWordIntoParts(textChanges.Substring(prevText + 1, end - prevText), scaleFactor))
				{
					yield return part;
				}

				prevText = index;
			}
		}

		/// <summary>
		/// Scans the word right to left. firstChar marks the rightmost character not yet emitted,
		/// and parts are pushed on a stack so that enumeration returns them left to right. For
		/// "a:)", this yields "a", the img part for ":)", and an empty text part.
		/// </summary>
		internal IEnumerable<InputTextPart> SplitWordIntoParts(string word, SizeF scaleFactor)
		{
			var result = new Stack<InputTextPart>();

			char prevCh = '\0';
			int end = word.Length - 1;
			int firstChar = end;

			while (end >= 0)
			{
				char ch = word[end];

				// do not search for an emoticon if the previous character is a letter or digit
				if (lastEmoticonChars.Contains(ch) && (prevCh == '\0' || !Char.IsLetterOrDigit(prevCh)))
				{
					string representation;
					Emoticon emoticon;

					if (this.FindSuitableEmoticon(word, end, out representation, out emoticon))
					{
						// Emits the text between the match and the previous match or the word's
						// end; this can be empty.
						result.Push(new InputTextPart(TextPartType.Text, word.Substring(end + 1, firstChar - end)));

						var src = InternetProtocol.ImageProtocol.GetImageUrl(
							GetKey(emoticon), 
							ScaleUtils.Scale(scaleFactor, DefaultEmoticonSize),
							false );

						result.Push(new InputTextPart(TextPartType.Xml,
							String.Format(
								 "<img src=\"{0}\" alt=\"{1}\" height=\"{2}\" width=\"{3}\" style=\"vertical-align: text-bottom\" />",
								src,
								RenriVel.HtmlConversion.HtmlConversion.HtmlEscape(representation),
								DefaultEmoticonSize.Width,
								DefaultEmoticonSize.Height)));

						// Jumps to the character just left of the match. Resetting prevCh lets
						// that character end another emoticon directly.
						end -= representation.Length;
						prevCh = '\0';
						firstChar = end;

						continue;
					}
				}

				end -= 1;
				prevCh = ch;
			}

			// Emits whatever remains at the left of the word, which is the whole word if nothing
			// matched.
			result.Push(new InputTextPart(TextPartType.Text, word.Substring(0, firstChar - end)));

			foreach (var part in result)
			{
				yield return part;
			}
		}


		/// <summary>
		/// Rewrites only text nodes: img markup is written raw, and non-empty text is written
		/// through WriteString so it is escaped.
		/// </summary>
		public string ReplaceEmoticonsInHtmlFragment(string html, SizeF scaleFactor)
		{
			using (var rewriter = new HtmlRewriter(html))
			{
				while (rewriter.Read())
				{
					if (rewriter.Reader.NodeType == System.Xml.XmlNodeType.Text)
					{
						string plain = rewriter.Reader.Value;
						foreach (var part in SplitTextIntoParts(plain, scaleFactor))
						{
							if (part.Type == TextPartType.Xml)
							{
								rewriter.Writer.WriteRaw(part.Text);
							}
							else if (part.Text.Length > 0)
							{
								rewriter.Writer.WriteString(part.Text);
							}
						}
						rewriter.Handled();
					}
				}
				return rewriter.GetRewrittenHtml();
			}
		}

		/// <summary>
		/// Only self-closing img elements whose alt exactly matches a known representation are
		/// replaced by that alt text; any other image is left alone.
		/// </summary>
		public string ConvertEmoticonsToTextInHtmlFragment(string html)
		{
			using (var rewriter = new HtmlRewriter(html))
			{
				while (rewriter.Read())
				{
					if (rewriter.Reader.NodeType == System.Xml.XmlNodeType.Element
						&& rewriter.Reader.IsEmptyElement
						&& rewriter.Reader.Name.Equals("img", StringComparison.InvariantCultureIgnoreCase))
					{
						var alt = rewriter.Reader.GetAttribute("alt");
						if (!String.IsNullOrEmpty(alt) && this.IsEmoticon(alt))
						{
							rewriter.Writer.WriteString(alt);
							rewriter.Handled();
						}
					}
				}
				return rewriter.GetRewrittenHtml();
			}
		}

		public void ReplaceEmoticons(CefWebBrowserEx browser, CefFrame frame)
		{
			var size = ScaleUtils.Scale(browser, DefaultEmoticonSize);
			var sizeQueryString = String.Format("?width={0}&height={1}", size.Width, size.Height);

			// The script collects the body's text nodes, scans each from the right for
			// representations whose next character is not a letter or digit, inserts an img and
			// the following text after the node, and trims the node to the text left of the match.
			var script = StringBuilderCache.Acquire(16)
				.Append("var emoticonsArray = ", this.jsEmoticonsArray, ";\r\n")
				.Append("var mailId = '';\r\n")
				.Append("var lastEmoticonChars = ", this.jsLastEmoticonChars, ";\r\n")
				.Append("var sizeQueryString = '", sizeQueryString, "';\r\n")
				.Append("var defaultWidth = '", DefaultEmoticonSize.Width.ToString(), "';\r\n")
				.Append("var defaultHeight = '", DefaultEmoticonSize.Height.ToString(), "';\r\n")
				.Append(@"var node, textNodes = [];
								var emoticonReplaced;
								if (document.body)
								{
									var walk=document.createTreeWalker(document.body, NodeFilter.SHOW_TEXT, null, false); 
									while(node = walk.nextNode()) textNodes.push(node); 
								}

								function findSuitableEmoticon(emoStr, charIndex)
								{
									var found = false;
									var toRet1 = null;
									var toRet2 = null;
									var toRet3 = null;
									var representation = '';
;

									for (var k = 0; k < emoticonsArray.length; k++)
									{
										var representations = emoticonsArray[k];

										for (var l = 1; l < representations.length; l++)
										{
											var rep = representations[l];
											if (charIndex >= rep.length - 1 && emoStr.substr(charIndex - rep.length + 1, rep.length) === rep)
											{
												if (!found || rep.length > representation.length)
												{
													// the first item in the array is the key
													if (representations.length > 0)
														toRet1 = representations[0]

													toRet2 = representations;
													toRet3 = rep;
				
													found = true;
													representation = rep;
													break;
												}
											}
										}

										if (found)
											break;
									}

									if (found)
										return [toRet1, toRet2, toRet3];
									else
										return null;
								}

								for (var i = 0; i < textNodes.length; i++)
								{
									var currentNode = textNodes[i];

									if (currentNode.nodeValue.length == 0) 
										break;

									
									//we will add whitespace char at the end, so we don't have to check whether any emoticon is at the very end of the string which siplifies the process quite a lot
									var nodeVal = currentNode.nodeValue + ' ';

									var lastSpaceIndex = -1;
									var spaceIndex = nodeVal.lastIndexOf(' ', nodeVal.Length);

									var index = spaceIndex - 1;

									var lastWordIndex = spaceIndex == nodeVal.length - 1 ? spaceIndex - 1 : spaceIndex;	//we have added a space before
									var lastChar = '';

									while (index > lastSpaceIndex)
									{
										var ch = nodeVal[index];

										// do not search for an emoticon if the following character (lastChar) is a letter or digit
										if (lastEmoticonChars.indexOf(ch) >= 0 && (lastChar == '' || lastChar.trim() === '' || lastChar.replace(/[^0-9a-z]/gi, '') === ''))
										{

											var emoticon = findSuitableEmoticon(nodeVal, index);
											if (emoticon)
											{
												var rep = emoticon[2];
												var key = emoticon[0];

												var img = document.createElement('img');
												img.src = 'img://' + key + sizeQueryString;
												img.alt = rep;
												img.width = defaultWidth;
												img.height = defaultHeight;
												img.style.verticalAlign = 'text-bottom';

												var textNode = document.createTextNode(nodeVal.substr(index + 1, lastWordIndex - index));
												currentNode.parentNode.insertBefore(textNode, currentNode.nextSibling);

												currentNode.parentNode.insertBefore(img, textNode);

												index -= rep.length;
												lastWordIndex = index;
												lastChar = '';
											}
											else
											{
												index--;
												lastChar = ch;
											}
										}
										else
										{
											index--;
											lastChar = ch;
										}
									}

									var newValue=  nodeVal.substr(lastSpaceIndex + 1, lastWordIndex - lastSpaceIndex);
									if (newValue != currentNode.nodeValue)
										currentNode.nodeValue = newValue;

									lastSpaceIndex = spaceIndex;
								}");

			// Runs the assembled script in the given frame of the browser.
			browser.ExecuteJavaScript(StringBuilderCache.GetStringAndRelease(script), frame);
		}

		/// <summary>
		/// Checks every representation of every emoticon for one ending at index. The longest one
		/// wins, and on equal length the first found is kept, so ":-)" beats ")" at the same
		/// position. The index check keeps the start from going below zero, and the comparison is
		/// ordinal.
		/// </summary>
		private bool FindSuitableEmoticon(string text, int index, out string representation, out Emoticon emoticon)
		{
			bool found = false;
			representation = "";
			emoticon = null;

			foreach (var emo in emoticonList)
			{
				foreach (var rep in emo.StringRepresentations)
				{
					if (index >= rep.Length - 1 && string.CompareOrdinal(text, index - rep.Length + 1, rep, 0, rep.Length) == 0)
					{
						if (!found || rep.Length > representation.Length)
						{
							found = true;
							emoticon = emo;
							representation = rep;
						}
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Case-sensitive exact match against any representation of any loaded emoticon.
		/// </summary>
		public bool IsEmoticon(string iconString)
		{
			foreach (var emoticon in emoticonList)
			{
				foreach (var emoString in emoticon.StringRepresentations)
				{
					if (emoString == iconString)
					{
						return true;
					}
				}
			}
			return false;
		}
	}
}
