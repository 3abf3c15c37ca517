using System;
using System.Linq;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    internal class Format6Transformation : AbstractFormatTransformation
	{
		internal Format6Transformation()
			: base(6, new Version("8.0.0.0"))
		{
		}

		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			var doc = (XmlDocument)inputDocument.CloneNode(true);

			ChangeVersion(doc, FormatVersion);

			var signatureNode = doc.SelectSingleNode("//settings/signatures");
			if (signatureNode is not null)
			{
				// The rebuilt node is a clone of the old one and is owned by the same document, so
				// ReplaceChild can swap it in place and keep its position among the settings'
				// children.
				var newSignaturesNode = UpgradeSignaturesNode(doc, signatureNode);

				if (newSignaturesNode is not null)
				{
					signatureNode.ParentNode?.ReplaceChild(newSignaturesNode, signatureNode);
				}
			}

			var goOnStartupNode = doc.SelectSingleNode("//settings/general-settings/GoOnStartup");
			if (goOnStartupNode is not null && int.TryParse(goOnStartupNode.InnerText, out int currentValue))
			{
				// Values other than 6, 7 and 8, and any non-numeric text, are left unchanged.
				switch (currentValue)
				{
					case 6:
						goOnStartupNode.InnerText = "8";
						break;

					case 7:
						goOnStartupNode.InnerText = "10";
						break;

					case 8:
						goOnStartupNode.InnerText = "9";
						break;
				}
			}

			return doc;
		}

		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			var doc = (XmlDocument)inputDocument.CloneNode(true);

			ChangeVersion(doc, FormatVersion - 1);

			// settings/signatures

			var signatureNodes = doc.SelectNodes("//settings/signatures/signature");

			if (signatureNodes is not null)
			{
				foreach (XmlNode node in signatureNodes)
				{
					var oldTextNode = node.SelectSingleNode("content");
					// Restores the version 5 shape, in which the HTML is a text child at the front
					// of signature. A signature without a content element gets an empty text node.
					var textNode = doc.CreateTextNode(oldTextNode?.InnerText ?? string.Empty);
					node.PrependChild(textNode);

					if (oldTextNode is not null)
					{
						node.RemoveChild(oldTextNode);
					}

					var targetMailAttribute = node.Attributes?["targetMail"];
					var useForNodes = node.SelectNodes("UseFor")?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>();
					var useForNew          = useForNodes.FirstOrDefault(e => e.Attributes?["type"].Value == "New");
					// Only the New recipient survives: it is written back into targetMail unless
					// that attribute already says all. The Reply and Forward values are dropped
					// along with the UseFor elements below.
					if (useForNew is not null && (targetMailAttribute is null || targetMailAttribute.Value != "all"))
					{
						if (targetMailAttribute is null)
						{
							var attribute = doc.CreateAttribute("targetMail");
							attribute.Value = useForNew.InnerText;
							node.Attributes?.Append(attribute);
						}
						else
						{
							targetMailAttribute.InnerText = useForNew.InnerText;
						}
					}

					foreach (var useForNode in useForNodes)
					{
						node.RemoveChild(useForNode);
					}
				}
			}

			// settings/templates

			var templateNodes = doc.SelectNodes("//settings/templates/template");
			if (templateNodes is not null)
			{
				foreach (XmlNode node in templateNodes)
				{
					RemoveNodeIfExists(node, "addresses");
				}
			}

			// settings/accounts

			var accountNodes = doc.SelectNodes("//settings/accounts/account");

			if (accountNodes is not null)
			{
				foreach (XmlNode node in accountNodes)
				{
					var accountDataNode = node.SelectSingleNode("Account");
					if (accountDataNode is not null)
					{
						RemoveNodeIfExists(accountDataNode, "AvatarType");
						RemoveNodeIfExists(accountDataNode, "Avatar");
						RemoveNodeIfExists(accountDataNode, "CryptedOAuthRefreshToken");
					}

					// Protocol elements are matched by local name in any namespace, under the
					// Account child when it exists and otherwise directly under account.
					var protocoNodes=(accountDataNode ?? node).ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Protocol");
					foreach (var protocolNode in protocoNodes)
					{
						// ToList snapshots the matches so that removing them does not disturb
						// enumeration of the live ChildNodes collection.
						var nodesToRemove= protocolNode.ChildNodes.OfType<XmlElement>().Where(e =>
                        e.LocalName == "AvatarType" ||
                        e.LocalName == "Avatar" ||
                        e.LocalName == "CryptedOAuthRefreshToken").ToList();

						foreach(var nodeToRemove in nodesToRemove)
						{
							nodeToRemove.ParentNode?.RemoveChild(nodeToRemove);
						}
					}
				}
			}

			var goOnStartupNode = doc.SelectSingleNode("//settings/general-settings/GoOnStartup");
			if (goOnStartupNode is not null && int.TryParse(goOnStartupNode.InnerText, out int currentValue))
			{
				switch (currentValue)
				{
					case 8:
						goOnStartupNode.InnerText = "6";
						break;

					case 9:
						goOnStartupNode.InnerText = "8";
						break;

					case 10:
						goOnStartupNode.InnerText = "7";
						break;

					// The values 6 and 7, and anything above 10, are reset to 0, and the sibling
					// StartupFolder setting is removed. Values 0 to 5 and non-numeric text pass
					// through unchanged.
					case 6:
					case 7:
					case > 10:
						var parent = goOnStartupNode.ParentNode;
						goOnStartupNode.InnerText = "0";
						if (parent is not null)
						{
							RemoveNodeIfExists(parent, "StartupFolder");
						}
						break;
				}
			}

			return doc;
		}

		/// <summary>
		/// Returns a converted deep clone of rootNode, or null when rootNode is null. xmlDoc must
		/// own rootNode so the new elements can be added to the clone. For each signature, the
		/// first text or CDATA child becomes a trimmed content element appended last. A targetMail
		/// other than none or all becomes three UseFor elements placed at the front, and the
		/// attribute is removed; for example, targetMail="X" yields UseFor New, Reply and Forward,
		/// in that order, each holding X.
		/// </summary>
		internal override XmlNode? UpgradeSignaturesNode(XmlDocument xmlDoc, XmlNode rootNode)
		{
			if (rootNode is null)
			{
				return null;
			}

			var newSignaturesNode = (XmlNode)rootNode.CloneNode(true);

			foreach (XmlNode node in newSignaturesNode.SelectNodes("//signature"))
			{
                var contentNode = (XmlNode?)node.ChildNodes.OfType<XmlNode>().FirstOrDefault(c => c.NodeType == XmlNodeType.Text || c.NodeType == XmlNodeType.CDATA);

				// upgrade html text element
				var htmlTextElement = xmlDoc.CreateElement("content");
				htmlTextElement.InnerText = contentNode?.InnerText.Trim() ?? string.Empty;
				node.AppendChild(htmlTextElement);

				if (contentNode is not null)
				{
					node.RemoveChild(contentNode);
				}

				// upgrade targetMail attribute
				var emailAttr = node.Attributes["targetMail"];
				if ((emailAttr is not null) &&
				((emailAttr.Value != "none") &&
				(emailAttr.Value != "all")))
				{
					var useForNewElement = xmlDoc.CreateElement("UseFor");
					var attribute = xmlDoc.CreateAttribute("type");
					attribute.Value = "New";
					useForNewElement.InnerText = emailAttr.InnerText;
					useForNewElement.Attributes.Append(attribute);

					var useForReplyElement = xmlDoc.CreateElement("UseFor");
					attribute = xmlDoc.CreateAttribute("type");
					attribute.Value = "Reply";
					useForReplyElement.InnerText = emailAttr.InnerText;
					useForReplyElement.Attributes.Append(attribute);

					var useForForwardElement = xmlDoc.CreateElement("UseFor");
					attribute = xmlDoc.CreateAttribute("type");
					attribute.Value = "Forward";
					useForForwardElement.InnerText = emailAttr.InnerText;
					useForForwardElement.Attributes.Append(attribute);

					node.PrependChild(useForForwardElement);
					node.PrependChild(useForReplyElement);
					node.PrependChild(useForNewElement);

					node.Attributes.Remove(emailAttr);
				}
			}

			return newSignaturesNode;
		}
	}
}
