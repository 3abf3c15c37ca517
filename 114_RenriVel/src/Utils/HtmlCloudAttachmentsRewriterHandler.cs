/*
 * Writes a block of cloud-storage share links as the first content of the HTML body. Rewrite is
 * called node by node with a shared reader and writer. The inBody flag is set on the body start
 * tag, which makes the next node the insertion point. The method returns true for the start and
 * end tags of a div carrying the marker attribute, including one found right after body.
 */
using RenriVel.HtmlOperations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RenriVel.Attachments;
using CloudAttachment = RenriVel.Attachments.CloudAttachment;

namespace RenriVel.Utils;

public class HtmlCloudAttachmentsRewriterHandler : IHtmlRewriterHandler
{
	private const string CloudAttachmentNodeName = "x-em-cloudAttachments";

	private readonly IEnumerable<CloudAttachment.SentSharedLink> sharedLinks;

	/// <summary>
	/// True only from the body start tag until the next call to Rewrite.
	/// </summary>
	private bool inBody= false;

	public HtmlCloudAttachmentsRewriterHandler(IEnumerable<CloudAttachment.SentSharedLink> sharedLinks) =>
		this.sharedLinks = sharedLinks;

	public bool Rewrite(XmlReader Reader, XmlWriter Writer)
	{
		bool rewriteCurrentNode = false;

		if (Reader.NodeType == XmlNodeType.Element && Reader.Name.Equals("body", StringComparison.InvariantCultureIgnoreCase))
			inBody = true;
		else if (inBody)
		{
			inBody = false;

			// The first node after body may already be a marker div. It is flagged, and the new
			// block is still written.
			if (Reader.NodeType == XmlNodeType.Element && Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
				&& Reader.GetAttribute(CloudAttachmentNodeName) != null)
			{
				rewriteCurrentNode = true;
			}

			// With no links, no block is written at all.
			if (sharedLinks.Any())
			{
				Writer.WriteStartElement("div");
				// The marker attribute has a null value; the same attribute name is what the
				// checks here detect.
				Writer.WriteAttributeString(CloudAttachmentNodeName, null);

				foreach (var link in sharedLinks)
				{
					Writer.WriteStartElement("div");
					Writer.WriteString(Protocols.CloudStorage.Resources.Base.SharingTextInEmailFirstPart + " ");
					Writer.WriteStartElement("a");
					Writer.WriteAttributeString("href", link.Link.ToString());
					Writer.WriteString(link.Filename);
					Writer.WriteEndElement();
					Writer.WriteString(" " + String.Format(Protocols.CloudStorage.Resources.Base.SharingTextInEmailSecondPartWithProviderName, link.Provider));

					if (link.PasswordProtected)
						Writer.WriteString(" " + Protocols.CloudStorage.Resources.Base.SharingTextInEmailPasswordProtection);

					// The expiration text is added only when a date is present, and the password
					// note only for protected links.
					if (link.ExpirationDate is DateTime expDate)
						Writer.WriteString(" " + String.Format(Protocols.CloudStorage.Resources.Base.SharingTextInEmailExpiration, expDate));

					Writer.WriteEndElement(); // div
					Writer.WriteStartElement("br");
					Writer.WriteEndElement();
				}
				Writer.WriteStartElement("hr");
				Writer.WriteEndElement();

				Writer.WriteEndElement(); // div
			}
		}
		else if (Reader.NodeType == XmlNodeType.Element && Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
						&& Reader.GetAttribute(CloudAttachmentNodeName) != null)
		{
			rewriteCurrentNode = true;
		}
		else if (Reader.NodeType == XmlNodeType.EndElement && Reader.Name.Equals("div", StringComparison.InvariantCultureIgnoreCase)
						&& Reader.GetAttribute(CloudAttachmentNodeName) != null)
		{
			rewriteCurrentNode = true;
		}

		return rewriteCurrentNode;
	}
}
