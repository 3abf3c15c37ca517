/*
 * Moves the Enabled element of each account protocol between the protocol namespace, used up to
 * format 2, and the account namespace, used in format 3. Both directions work on a deep clone and
 * expect /settings/format-version to exist. Apart from the moved Enabled nodes, only that
 * element's number changes.
 */
namespace RenriVel.Settings.Transformation
{
    using System;
    using System.Xml;

    internal class Format3Transformation : AbstractFormatTransformation
    {
        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var newDocument = (XmlDocument)inputDocument.CloneNode(true);
            var namespaceManager = new XmlNamespaceManager(newDocument.NameTable);
            namespaceManager.AddNamespace("protocol", protocolElementNamespaceUri);
            // Protocol elements are found both directly under each account and under a nested
            // Account element, the same two places format 1 checks for the app-suite protocol.
            foreach (XmlElement protocolNode in newDocument.SelectNodes("(/settings/accounts/account | /settings/accounts/account/Account)/protocol:Protocol", namespaceManager))
            {
                // Only the first Enabled child of each protocol is moved.
                var enabledNode = protocolNode.SelectSingleNode("protocol:Enabled", namespaceManager);
                if (enabledNode != null)
                {
                    // Only the inner content is copied, not the old element's attributes. The
                    // replacement is appended, so Enabled ends up as the protocol's last child.
                    var newElement = newDocument.CreateElement("Enabled", accountElementNamespaceUri);
                    newElement.InnerXml = enabledNode.InnerXml;
                    protocolNode.RemoveChild(enabledNode);
                    protocolNode.AppendChild(newElement);
                }
            }
            newDocument.SelectSingleNode("/settings/format-version").InnerText = this.FormatVersion.ToString();
            return newDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var newDocument = (XmlDocument)inputDocument.CloneNode(true);
            var namespaceManager = new XmlNamespaceManager(newDocument.NameTable);
            namespaceManager.AddNamespace("protocol", protocolElementNamespaceUri);
            namespaceManager.AddNamespace("account", accountElementNamespaceUri);
            foreach (XmlElement protocolNode in newDocument.SelectNodes("(/settings/accounts/account | /settings/accounts/account/Account)/protocol:Protocol", namespaceManager))
            {
                // The account prefix resolves to the namespace the upgrade writes into, so this
                // reverses exactly what the upgrade produced.
                var enabledNode = protocolNode.SelectSingleNode("account:Enabled", namespaceManager);
                if (enabledNode != null)
                {
                    var newElement = newDocument.CreateElement("Enabled", protocolElementNamespaceUri);
                    newElement.InnerXml = enabledNode.InnerXml;
                    protocolNode.RemoveChild(enabledNode);
                    protocolNode.AppendChild(newElement);
                }
            }
            newDocument.SelectSingleNode("/settings/format-version").InnerText = (this.FormatVersion - 1).ToString();
            return newDocument;
        }

        internal Format3Transformation() : base(3, new Version("7.2.31692.0"))
        {
        }
    }
}
