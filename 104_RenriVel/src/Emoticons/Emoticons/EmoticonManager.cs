/*
 * Loads emoticon definitions from the "icondef" XML resource and turns textual emoticons such as
 * ":)" into markup, either in C# or through a script run in a Chromium frame. The constructor
 * parses the definitions, fills the shared static lists, prebuilds the JavaScript array literals
 * and registers each emoticon's images with the image protocol under "emoticon_" plus its key.
 * Text is cut at spaces, and SplitWordIntoParts scans each word from its end, asking
 * FindSuitableEmoticon for the longest representation that ends at a candidate char. When the OS
 * major version is 10 or higher, emoticons become spans holding a Unicode character; otherwise
 * they become img elements.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Xml;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.HtmlConversion;
using RenriVel.HtmlOperations;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using Xilium.CefGlue;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.Emoticons.Emoticons;

public class EmoticonManager
{
	/// <summary>
	/// Distinct last characters of all representations; a char not in this list can never end an
	/// emoticon, so the scans skip matching there. It is static and never cleared, so every manager
	/// shares it.
	/// </summary>
	private static readonly List<char> lastEmoticonChars = new();

	public static readonly string EMOTICON_PREFIX = "emoticon_";

	private static readonly Size DefaultEmoticonSize = new(20, 20);

	/// <summary>
	/// Static, so each new manager replaces the list that every instance reads through Emoticons
	/// and the matching methods.
	/// </summary>
	private static List<Emoticon>? emoticonList;

	/// <summary>
	/// JavaScript array literals built once by LoadEmoticons and pasted into the script that
	/// ReplaceEmoticons runs.
	/// </summary>
	private string jsEmoticonsArray = string.Empty;
	private string jsLastEmoticonChars = string.Empty;

	public List<Emoticon> Emoticons => emoticonList ?? new List<Emoticon>();

	/// <summary>
	/// Decides at load time whether a definition takes its Unicode text object or its image object,
	/// and at replace time whether a span or an img is emitted.
	/// </summary>
	public static bool UnicodeEmoticonsSupported => Environment.OSVersion.Version.Major >= 10;

	public EmoticonManager()
	{
		emoticonList = new List<Emoticon>();

		LoadEmoticons(typeof(RenriVel.Resources.Emoticons.Emoticons));

		foreach (var icon in emoticonList)
		{
			if (icon.ImageList != null)
				InternetProtocol.ImageProtocol.AddImageList(GetKey(icon), icon.ImageList);
			else if (icon.Image != null)
				InternetProtocol.ImageProtocol.AddImage(GetKey(icon), icon.Image);
		}
	}

	private static string GetKey(Emoticon icon)
	{
		return EMOTICON_PREFIX + icon.ImageKey;
	}

	/// <summary>
	/// Reads the definitions with a forward-only reader: an icon element starts a new entry, its
	/// text children add representations, and its object children give either an image list or a
	/// Unicode char depending on UnicodeEmoticonsSupported.
	/// </summary>
	private void LoadEmoticons(Type resourcetype)
	{
		var reader = new XmlTextReader(new StringReader(new System.Resources.ResourceManager(resourcetype).GetString("icondef")));
		Emoticon pix = null;
		while (reader.Read())
		{
			switch (reader.NodeType)
			{
				case XmlNodeType.Element:
					if (reader.Name == "icon")
					{
						pix = new Emoticon();
					}
					else if (reader.Name == "text" && pix != null)
					{
						// Steps onto the text node inside the element, so Value is the
						// representation itself.
						reader.Read();
						var stringRepresentation = reader.Value;
						pix.StringRepresentations.Add(stringRepresentation);

						// Only the final char is recorded, e.g. ":-)" adds ')', which is the char
						// the backward scan tests first.
						if (stringRepresentation.Length > 0 && !lastEmoticonChars.Contains(stringRepresentation[^1]))
						{
							lastEmoticonChars.Add(stringRepresentation[^1]);
						}
					}
					else if (reader.Name == "object" && pix != null)
					{
						if (reader.GetAttribute("type") == "img"
							&& !UnicodeEmoticonsSupported)
						{
							reader.Read();
							var key = reader.Value;

							pix.ImageKey = key;

							// The key is capitalised and looked up case-insensitively as a public
							// static property of MultiResEmoticons; with no such property the
							// entry gets no image list.
							if (key.Length > 0)
								key = key.FirstLetterUpper();

							var prop = typeof(MultiResEmoticons).GetProperty(key, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase);

							if (prop != null)
							{
								var emoticonImageList = prop.GetValue(null, null) as ImageList;
								pix.ImageList = emoticonImageList;
							}
						}
						else if (reader.GetAttribute("type") == "text"
							&& UnicodeEmoticonsSupported)
						{
							reader.Read();
							pix.UnicodeChar = reader.Value;
						}
					}
					break;
				case XmlNodeType.EndElement:
					// An icon is kept only when it has something to show and at least one text
					// that triggers it; otherwise it is dropped.
					if (reader.Name == "icon")
					{
						if (pix.Image != null || pix.ImageList != null || pix.UnicodeChar != null)
						{
							if (pix.StringRepresentations.Count > 0)
							{
								emoticonList.Add(pix);
							}
						}
						pix = null;
					}
					break;
			}
		}

		// let's prepare javascript objects with emoticon definitions
		var emoticonsArray = new StringBuilder();
		var emoticonArray = new StringBuilder();

		emoticonsArray.Append("new Array(");

		// Each emoticon becomes new Array(key, unicodeChar, rep1, rep2, ...), the layout the
		// script reads as emoticon[0], emoticon[1] and emoticon[2] onward; every value is
		// JavaScript-encoded because it sits inside single quotes.
		for (var i = 0; i < emoticonList.Count; i++)
		{
			emoticonArray.Clear();
			var em = emoticonList[i];

			_ = emoticonArray.Append("\r\n new Array(");
			_ = emoticonArray.Append($"'{GetKey(em).JavaScriptStringEncodeNoXmlEmbed()}', '{em.UnicodeChar.JavaScriptStringEncodeNoXmlEmbed()}'");

			for (var j = 0; j < em.StringRepresentations.Count; j++)
				_ = emoticonArray.Append($", '{em.StringRepresentations[j].JavaScriptStringEncodeNoXmlEmbed()}'");

			_ = emoticonArray.Append(")");

			// A comma goes before every entry except the first.
			if (i > 0)
				_ = emoticonsArray.Append(", ");

			_ = emoticonsArray.Append(emoticonArray);
		}

		_ = emoticonsArray.Append(")");

		jsEmoticonsArray = emoticonsArray.ToString();

		// last emotiocn chars
		var charsArray = new StringBuilder();
		_ = charsArray.Append("new Array(");
		for (var i = 0; i < lastEmoticonChars.Count; i++)
		{
			if (i > 0)
				_ = charsArray.Append(", ");

			_ = charsArray.Append("'");
			_ = charsArray.Append(lastEmoticonChars[i]
				.ToString()
				.JavaScriptStringEncodeNoXmlEmbed());
			_ = charsArray.Append("'");
		}

		_ = charsArray.Append(")");
		jsLastEmoticonChars = charsArray.ToString();
	}

	public string ReplaceStringEmoticonsWithImages(string orig, SizeF scaleFactor, bool useBase64 = false)
	{
		return ReplaceStringEmoticonsWithImages(orig, scaleFactor, useBase64, false);
	}

	/// <summary>
	/// Appends a space so the last word also ends at a space, then handles each space-delimited
	/// piece together with its trailing space; the added space is dropped by ending the final piece
	/// one char earlier. For "a b" the pieces are "a " and "b". With escapeText, plain text parts
	/// are HTML-escaped while markup parts pass through unchanged.
	/// </summary>
	private string ReplaceStringEmoticonsWithImages(string orig, SizeF scaleFactor, bool useBase64, bool escapeText)
	{
		var result = new StringBuilder();
		var temp = orig + " ";
		var lastSpaceIndex = -1;
		int spaceIndex;

		while ((spaceIndex = temp.IndexOf(" ", lastSpaceIndex + 1, StringComparison.Ordinal)) >= 0)
		{
			// if the last submitted char is a space, just move to the last char of the substring
			var index = spaceIndex == temp.Length - 1 ? spaceIndex - 1 : spaceIndex;

			foreach (var part in SplitWordIntoParts(temp[(lastSpaceIndex + 1)..(index + 1)], scaleFactor, useBase64))
				_ = result.Append(escapeText && part.Type == TextPartType.Text ? part.Text.HtmlEscape() : part.Text);

			lastSpaceIndex = spaceIndex;
		}

		return result.ToString();
	}

	/// <summary>
	/// Scans the word from its end so a match can be tried at every char that may end an emoticon.
	/// ch holds the char right after the current one, and a match is tried only when that char is
	/// absent or not a letter or digit, so in "a:)b" the ":)" stays text. Trace "hi:)" with ":)"
	/// defined: at index 3 the match pushes the empty text after it and then the image, index drops
	/// to 1, and the final push adds "hi"; the stack then yields "hi", the image, "".
	/// </summary>
	internal IEnumerable<InputTextPart> SplitWordIntoParts(string word, SizeF scaleFactor, bool useBase64 = false)
	{
		// output will be returned in reverse order (like a string stack)
		var splittedParts = new Stack<InputTextPart>();

		var index = word.Length - 1;
		var lastWordLength = index;

		var ch = '\0';

		while (index >= 0)
		{
			var currentChar = word[index];

			if (lastEmoticonChars.Contains(currentChar) && (ch == '\0' || !char.IsLetterOrDigit(ch)))
			{
				// try to find an emoticon in the set of found emoticons of possible emoticons
				if (FindSuitableEmoticon(word, index, out var representation, out var icon))
				{
					// Text between this match and the previous one (or the word end) is pushed
					// first, so after popping it comes after the emoticon.
					splittedParts.Push(new InputTextPart(TextPartType.Text, word[(index + 1)..(lastWordLength + 1)]));

					// there is an emoticon found, we need to replace it with image
					if (UnicodeEmoticonsSupported && icon.UnicodeChar != null)
					{
						splittedParts.Push(new InputTextPart(TextPartType.Xml, "<span class=\"emoticon\" original=\"" + representation.HtmlEscape() + "\">"
							+ icon.UnicodeChar.HtmlEscape()
							+ "</span>"));
					}
					else
					{
						string src;
						if (useBase64)
						{
							// Embeds the image as a PNG data URI, chosen for the scaled 20x20
							// size, instead of a protocol URL.
							var builder = StringBuilderCache.Acquire();
							builder.Append("data:image/png;base64,");
							InternetProtocol.ImageProtocol.GetImageList(GetKey(icon))
								?.GetSuitableImageForSize(scaleFactor.Scale(DefaultEmoticonSize), false)
								.SaveAsBase64(builder);
							src = builder.ToString();
						}
						else
						{
							src = InternetProtocol.ImageProtocol.GetImageUrl(GetKey(icon), scaleFactor.Scale(DefaultEmoticonSize));
						}

						splittedParts.Push(new InputTextPart(TextPartType.Xml,
							"<img src=\"" + src
							+ "\" alt=\"" + representation.HtmlEscape() + "\""
							+ " height=\"" + DefaultEmoticonSize.Width + "\" width=\"" + DefaultEmoticonSize.Height + "\""
							+ " style=\"vertical-align: text-bottom\""
							+ " />"));
					}
					// Jumps past the whole matched representation and resets ch, so the char
					// before the match is tried as if it ended the word.
					index -= representation.Length;
					ch = '\0';
					lastWordLength = index;
					continue;
				}
				index--;
				ch = currentChar;
				continue;
			}

			index--;
			ch = currentChar;
		}

		// When the loop ends index is -1, so this takes the first lastWordLength + 1 chars, the
		// text before the leftmost emoticon.
		splittedParts.Push(new InputTextPart(TextPartType.Text, word[..(lastWordLength - index)]));

		// Enumerating a Stack yields the last pushed part first, which restores left-to-right
		// order.
		foreach (var part in splittedParts)
			yield return part;
	}

	/// <summary>
	/// Rewrites only text nodes; the result is written raw, which is why plain text is escaped here
	/// and the emoticon markup is not.
	/// </summary>
	public string ReplaceEmoticonsInHtmlFragment(string html, SizeF scaleFactor)
	{
		using var rewriter = new HtmlRewriter(html);
		while (rewriter.Read())
		{
			if (rewriter.Reader.NodeType == XmlNodeType.Text)
			{
				var transformed = ReplaceStringEmoticonsWithImages(rewriter.Reader.Value, scaleFactor, false, true);
				rewriter.Writer.WriteRaw(transformed);
				rewriter.Handled(); // do not copy current disapeared content to the output
			}
		}
		return rewriter.GetRewrittenHtml();
	}

	/// <summary>
	/// Both overloads run the same EmoticonHtmlRewriterHandler; this one returns a string, while
	/// the other streams from a reader to a writer and flushes at the end.
	/// </summary>
	public string ConvertEmoticonsToTextInHtmlFragment(string html)
	{
		var emoticonHandler = new EmoticonHtmlRewriterHandler();

		using var rewriter = new HtmlRewriter(html);
		rewriter.Rewrite(emoticonHandler);
		return rewriter.GetRewrittenHtml();
	}

	public void ConvertEmoticonsToTextInHtmlFragment(TextReader htmlInput, TextWriter convertedOutput)
	{
		var emoticonHandler = new EmoticonHtmlRewriterHandler();

		using var rewriter = new HtmlRewriter(htmlInput, convertedOutput);
		rewriter.Rewrite(emoticonHandler);
		rewriter.Flush();
	}

	public void ReplaceEmoticons(CefWebBrowserEx browser, CefFrame frame)
	{
		var emSize = DefaultEmoticonSize.Scale(browser);
		var sizeQueryString = "?width=" + emSize.Width + "&height=" + emSize.Height;

		var processEmoticonsJs = StringBuilderCache.Acquire()
			.Append("var emoticonsArray = ").Append(jsEmoticonsArray).Append(";\r\n")
			.Append("var mailId = '';\r\n")
			.Append("var lastEmoticonChars = ").Append(jsLastEmoticonChars).Append(";\r\n")
			.Append("var sizeQueryString = '").Append(sizeQueryString).Append("';\r\n")
			.Append("var defaultWidth = '").Append(DefaultEmoticonSize.Width).Append("';\r\n")
			.Append("var defaultHeight = '").Append(DefaultEmoticonSize.Height).Append("';\r\n")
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
										var emoticon = emoticonsArray[k];

										for (var l = 2; l < emoticon.length; l++)
										{
											var rep = emoticon[l];
											if (charIndex >= rep.length - 1 && emoStr.substr(charIndex - rep.length + 1, rep.length) === rep)
											{
												if (!found || rep.length > representation.length)
												{
													// the first item in the array is the image key, second is unicode char
													toRet1 = emoticon[0]
													toRet2 = emoticon[1];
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
												var unicodeChar = emoticon[1];

												var newNode;

												if (unicodeChar)
												{
													newNode = document.createElement('span');
													newNode.className = 'emoticon';
													newNode.setAttribute('original', rep);
													newNode.innerText = unicodeChar;
												}
												else
												{
													newNode = document.createElement('img');
													newNode.src = 'img://' + key + sizeQueryString;
													newNode.alt = rep;
													newNode.width = defaultWidth;
													newNode.height = defaultHeight;
													newNode.style.verticalAlign = 'text-bottom';
												}

												var textNode = document.createTextNode(nodeVal.substr(index + 1, lastWordIndex - index));
												currentNode.parentNode.insertBefore(textNode, currentNode.nextSibling);

												currentNode.parentNode.insertBefore(newNode, textNode);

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

									var newValue = nodeVal.substr(lastSpaceIndex + 1, lastWordIndex - lastSpaceIndex);
									if (newValue != currentNode.nodeValue)
										currentNode.nodeValue = newValue;

									lastSpaceIndex = spaceIndex;
								}");

		browser.ExecuteJavaScript(processEmoticonsJs.GetStringAndRelease(), frame);
	}

	// returns true if at least one emoticon was found (in which case representation holds the longest matching text)
	// returns false if emoticon was not found (in which case representation is always string.Empty)
	private bool FindSuitableEmoticon(string text, int index, out string representation, [NotNullWhen(true)] out Emoticon emoticon)
	{
		var found = false;
		representation = string.Empty;
		emoticon = default;

		foreach (var e in emoticonList)
		{
			foreach (var s in e.StringRepresentations)
			{
				// index >= s.Length - 1 keeps the candidate start inside the text.
				if (index >= s.Length - 1 && string.CompareOrdinal(text, index - s.Length + 1, s, 0, s.Length) == 0)
				{
					if (!found || s.Length > representation.Length)
					{
						found = true;
						emoticon = e;
						representation = s;
					}
				}
			}
		}

		return found;
	}

	/// <summary>
	/// Exact, case-sensitive match against any representation of any emoticon.
	/// </summary>
	public bool IsEmoticon(string iconString)
	{
		foreach (var e in emoticonList)
		{
			foreach (var s in e.StringRepresentations)
			{
				if (s == iconString)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// One piece of a split word: Text parts hold plain text, Xml parts hold finished markup that
	/// is written raw.
	/// </summary>
	internal class InputTextPart
	{
		private readonly TextPartType type;
		private readonly string text;

		public TextPartType Type => type;
		public string Text => text;

		public InputTextPart(TextPartType type, string text)
		{
			this.text = text;
			this.type = type;
		}
	}

	internal enum TextPartType
	{
		Text,
		Xml
	}
}
