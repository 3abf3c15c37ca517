using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    internal class Format4Transformation : AbstractFormatTransformation
	{
		internal Format4Transformation()
			: base(4, new Version("7.2.32484.0"))
		{
		}

		/// <summary>
		/// Normalises a boolean child of rootNode: the inner XML is lower-cased and kept only if it
		/// is exactly true or false. For example, "True" becomes "true", while "yes" or " true" is
		/// removed. The XPath must select a direct child, since RemoveChild is called on rootNode.
		/// </summary>
		private void SanitizeBoolTypeElement(XmlNode rootNode, string elementXPath, XmlNamespaceManager namespaceManager)
		{
			XmlNode element = rootNode.SelectSingleNode(elementXPath, namespaceManager);

			if (element != null)
			{
				var originalValue = element.InnerXml.ToLowerInvariant();

				if (originalValue == "true" || originalValue == "false")
				{
					element.InnerXml = originalValue;
				}
				else
				{
					rootNode.RemoveChild(element);
				}
			}
		}

		/// <summary>
		/// Removes the element when its inner XML does not parse as an int or lies outside
		/// minInclusive..maxInclusive; a valid value is left exactly as written. With the bounds 1
		/// and 100000 used below, "0", "100001" and "ten" are removed while "30" stays.
		/// </summary>
		private void SanitizeIntegerTypeElement(XmlNode rootNode, string elementXPath, XmlNamespaceManager namespaceManager, int minInclusive, int maxInclusive)
		{
			XmlNode element = rootNode.SelectSingleNode(elementXPath, namespaceManager);

			if (element != null)
			{

				if (!int.TryParse(element.InnerXml, out int originalValue) || originalValue < minInclusive || originalValue > maxInclusive)
				{
					rootNode.RemoveChild(element);
				}
			}
		}

		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/NotifyLargeMessageOnSendSize");

			XmlNamespaceManager ns = CreateNamespaceManager(destinationDocument);

			// settings/accounts/account/Account/protocol:Protocol/protocol:LeaveMessagesOnServer
			// settings/accounts/account/Account/protocol:Protocol/protocol:RemoveWhenDeleted
			// settings/accounts/account/Account/protocol:Protocol/protocol:DeleteMessageInDays
			foreach (XmlElement protocolNode in destinationDocument.SelectNodes("/settings/accounts/account/Account/protocol:Protocol", ns))
			{
				SanitizeBoolTypeElement(protocolNode, "protocol:LeaveMessagesOnServer", ns);
				SanitizeBoolTypeElement(protocolNode, "protocol:RemoveWhenDeleted", ns);

				SanitizeIntegerTypeElement(protocolNode, "protocol:DeleteMessageInDays", ns, 1, 100000);
			}

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = FormatVersion.ToString();

			return destinationDocument;
		}

		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			// A namespace manager with no added prefixes is enough here because the paths below
			// use only unprefixed names.
			XmlNamespaceManager ns = new XmlNamespaceManager(destinationDocument.NameTable);

			XmlNode categoriesNode = destinationDocument.SelectSingleNode("/settings/categories", ns);
			if (categoriesNode != null)
			{
				destinationDocument.DocumentElement.RemoveChild(categoriesNode);
			}

			// settings/accounts/account/Account/Authentication
			foreach (XmlNode accountNode in destinationDocument.SelectNodes("/settings/accounts/account/Account", ns))
			{
				RemoveNodeIfExists(accountNode, "Authentication");
			}

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = (FormatVersion - 1).ToString();

			return destinationDocument;
		}
	}
}
