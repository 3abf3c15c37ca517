using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    internal class Format3Transformation : AbstractFormatTransformation
	{
		internal Format3Transformation()
			: base(3, new Version("7.1.32646.0"))
		{
		}

		internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			XmlNamespaceManager ns = CreateNamespaceManager(destinationDocument);

			// move  /settings/accounts/account/protocol:Protocol/protocol:Enabled to /settings/accounts/account/Account/protocol:Protocol/accounts:Enabled
			foreach (XmlElement protocolNode in destinationDocument.SelectNodes("(/settings/accounts/account | /settings/accounts/account/Account)/protocol:Protocol", ns))
			{
				// Only the first Enabled in the protocol namespace is moved. The new element keeps
				// its inner XML but not the old element's attributes, and it is appended, so it
				// ends up as the Protocol's last child rather than in its old position.
				XmlNode enabledNode = protocolNode.SelectSingleNode("protocol:Enabled", ns);

				if (enabledNode != null)
				{
					XmlElement destinationEnabledNode = destinationDocument.CreateElement("Enabled", AccountsNamespaceUri);

					destinationEnabledNode.InnerXml = enabledNode.InnerXml;

					protocolNode.RemoveChild(enabledNode);
					protocolNode.AppendChild(destinationEnabledNode);
				}
			}

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = FormatVersion.ToString();

			return destinationDocument;
		}

		internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
		{
			XmlDocument destinationDocument = (XmlDocument)inputDocument.CloneNode(true);

			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/CalendarGranularity");
			RemoveNodeIfExists(destinationDocument, "/settings/general-settings/CalendarShowRange");

			XmlNamespaceManager ns = CreateNamespaceManager(destinationDocument);

			// copy /settings/accounts/account/Account/protocol:Protocol/accounts:Enabled to /settings/accounts/account/protocol:Protocol/protocol:Enabled
			foreach (XmlElement protocolNode in destinationDocument.SelectNodes("(/settings/accounts/account | /settings/accounts/account/Account)/protocol:Protocol", ns))
			{
				// Mirror of the upgrade: the accounts-namespace Enabled is replaced by a
				// protocol-namespace one holding the same inner XML, appended at the end of the
				// same Protocol element.
				XmlNode enabledNode = protocolNode.SelectSingleNode("accounts:Enabled", ns);

				if (enabledNode != null)
				{
					XmlElement destEnabledNode = destinationDocument.CreateElement("Enabled", ProtocolNamespaceUri);

					destEnabledNode.InnerXml = enabledNode.InnerXml;

					protocolNode.RemoveChild(enabledNode);
					protocolNode.AppendChild(destEnabledNode);
				}
			}

			// remove /settings/accounts/account/Account/SigningEncryptionPresets
			foreach (XmlElement accountNode in destinationDocument.SelectNodes("/settings/accounts/account/Account", ns))
			{
				// Applied per Account element with a relative path, so the lookup is scoped to
				// that single account.
				RemoveNodeIfExists(accountNode, "SigningEncryptionPresets");
			}

			// update format version node
			destinationDocument.SelectSingleNode("/settings/format-version").InnerText = (FormatVersion - 1).ToString();

			return destinationDocument;
		}
	}
}
