/*
 * Puts a marked block of cloud-attachment sharing notices at the start of an HTML body, one entry
 * per shared link, by streaming nodes through HtmlRewriter in a single loop. A flag, set by any
 * div carrying the x-em-cloudAttachments attribute, makes every following node go to Handled until
 * the matching div end clears it. Parse errors return the input unchanged.
 */
using RenriVel.HtmlOperations;
using RenriVel.Attachments.CloudAttachmnet;
using Sgml;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenriVel.Utils
{
	public class HtmlCloudAttachmentsRewriter
	{
		private readonly string html;
		/// <summary>
		/// This sequence is enumerated several times: by Any, by the foreach, and again by the null
		/// checks in the catch block. A lazy sequence is therefore re-evaluated on each pass.
		/// </summary>
		private readonly IEnumerable<SentSharedLink> sharedLinks;

		public HtmlCloudAttachmentsRewriter(string html, IEnumerable<SentSharedLink> sharedLinks)
		{
			this.html = html;
			this.sharedLinks = sharedLinks;
		}

		public string RewriteHtml()
		{
			bool isCloudAttachmentsBlock = false;
			HtmlRewriter rewriter = new HtmlRewriter(html);
			try
			{
				while (rewriter.Read())
				{
					if (rewriter.Reader.NodeType == XmlNodeType.Element
						&& rewriter.Reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase))
					{
						// Reads one node ahead so that an existing marked div placed directly
						// after the opening body tag is recognised here. The new block is then
						// written while that node is current.
						rewriter.Read();
						if (rewriter.Reader.NodeType == XmlNodeType.Element
							&& rewriter.Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
							&& rewriter.Reader.GetAttribute("x-em-cloudAttachments") != null)
						{
							isCloudAttachmentsBlock = true;
						}
						if (sharedLinks.Any())
						{
							rewriter.Writer.WriteStartElement("div");
							// The null value writes the marker attribute with no value.
							// GetAttribute then returns non-null for it, which is how a later run
							// over this output finds the block.
							rewriter.Writer.WriteAttributeString("x-em-cloudAttachments", null);
							foreach (SentSharedLink sharedLink in sharedLinks)
							{
								// Each link becomes one div holding the first sharing text, a link
								// showing the filename, and the provider text. The password and
								// expiration sentences are appended only when set, and a br
								// follows the div.
								rewriter.Writer.WriteStartElement("div");
								rewriter.Writer.WriteString(Protocols.CloudStorage.Resources.Base.SharingTextInEmailFirstPart + " ");
								rewriter.Writer.WriteStartElement("a");
								rewriter.Writer.WriteAttributeString("href", sharedLink.Link.ToString());
								rewriter.Writer.WriteString(sharedLink.Filename);
								rewriter.Writer.WriteEndElement();
								rewriter.Writer.WriteString(" " + String.Format(Protocols.CloudStorage.Resources.Base.SharingTextInEmailSecondPartWithProviderName, sharedLink.Provider));
								if (sharedLink.PasswordProtected)
								{
									rewriter.Writer.WriteString(" " + Protocols.CloudStorage.Resources.Base.SharingTextInEmailPasswordProtection);
								}
								if (sharedLink.ExpirationDate.HasValue)
								{
									rewriter.Writer.WriteString(" " + String.Format(Protocols.CloudStorage.Resources.Base.SharingTextInEmailExpiration, sharedLink.ExpirationDate.Value));
								}
								rewriter.Writer.WriteEndElement();
								rewriter.Writer.WriteStartElement("br");
								rewriter.Writer.WriteEndElement();
							}
							rewriter.Writer.WriteStartElement("hr");
							rewriter.Writer.WriteEndElement();
							rewriter.Writer.WriteEndElement();
						}
					}
					else if (rewriter.Reader.NodeType == XmlNodeType.Element
						&& rewriter.Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
						&& rewriter.Reader.GetAttribute("x-em-cloudAttachments") != null)
					{
						isCloudAttachmentsBlock = true;
					}
					else if (rewriter.Reader.NodeType == XmlNodeType.EndElement
						&& rewriter.Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
						&& rewriter.Reader.GetAttribute("x-em-cloudAttachments") != null)
					{
						rewriter.Handled();
						isCloudAttachmentsBlock = false;
					}
					if (isCloudAttachmentsBlock)
					{
						rewriter.Handled();
						continue;
					}
				}
			}
			catch (SgmlParseException)
			{
				return html;
			}
			catch (NullReferenceException ex)
			{
				// The checks run in this order, and only the first matching cause is recorded in
				// ex.Data. The bare throw then keeps the original stack trace.
				if (sharedLinks == null)
				{
					ex.Data["SharedLinks"] = "null";
				}
				else if (sharedLinks.Any(s => s == null))
				{
					ex.Data["SharedLinksContains"] = "null";
				}
				else if (sharedLinks.Any(s => s.Link == null))
				{
					ex.Data["SharedLinksContainsNullLink"] = "null";
				}
				else if (sharedLinks.Any(s => s.Provider == null))
				{
					ex.Data["SharedLinksContainsNullProvider"] = "null";
				}
				else
				{
					ex.Data["SomethingElse"] = "null";
				}
				throw;
			}
			rewriter.Close();
			return rewriter.GetRewrittenHtml();
		}
	}
}
