/*
 * Converts legacy export documents into format 1 and back. Upgrading builds a fresh settings
 * document and locates the legacy settings branch from a caller-supplied list of candidate XPath
 * locations. It copies general settings, signatures, templates, rules and accounts into the new
 * document, stamps the format number, and then drops accounts that use the app-suite protocol.
 * Downgrading builds a server-settings document that carries only the general settings, signatures
 * and templates.
 */
namespace RenriVel.Settings.Transformation
{
    using System;
    using System.Collections.Generic;
    using System.Xml;

    internal class Format1Transformation : AbstractFormatTransformation
    {
        /// <summary>
        /// XPath locations tried in order; the first one that exists in the input becomes the
        /// prefix for server-settings, signatures and templates.
        /// </summary>
        private IEnumerable<string> legacySettingsNodeLocations;

        /// <summary>
        /// Deep-imports the node into the destination's document before appending it, since a node
        /// cannot be appended directly to another document; null or childless nodes are skipped.
        /// </summary>
        private static void CopyNodeIfNotEmpty(XmlNode copiedNode, XmlNode destinationParent)
        {
            if (copiedNode != null && copiedNode.HasChildNodes)
            {
                destinationParent.AppendChild(destinationParent.OwnerDocument.ImportNode(copiedNode, true));
            }
        }

        private static void CopyAllowRefuseAttribute(XmlDocument originalDocument, XmlDocument destinationDocument)
        {
            // Both documents must have a root element, and the attribute has to be imported into
            // the destination document before it can be attached.
            var allowRefuseAttribute = originalDocument.DocumentElement.Attributes.GetNamedItem("allow-refuse");
            if (allowRefuseAttribute != null)
            {
                destinationDocument.DocumentElement.Attributes.Append(destinationDocument.ImportNode(allowRefuseAttribute, true) as XmlAttribute);
            }
        }

        /// <summary>
        /// Removes the node from its parent when it has no children, so an empty section is not
        /// written out.
        /// </summary>
        private static void RemoveNodeIfNotEmpty(XmlNode node)
        {
            if (node != null && !node.HasChildNodes)
            {
                node.ParentNode.RemoveChild(node);
            }
        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var newDocument = new XmlDocument();
            newDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><settings><format-version/><general-settings/></settings>");
            var legacySettingsNodePath = string.Empty;
            foreach (var legacySettingsNodeLocation in legacySettingsNodeLocations)
            {
                if (inputDocument.SelectSingleNode(legacySettingsNodeLocation) != null)
                {
                    legacySettingsNodePath = legacySettingsNodeLocation;
                    break;
                }
            }

            CopyAllowRefuseAttribute(inputDocument, newDocument);
            // Only the contents of server-settings are copied, so general-settings receives its
            // children and not the server-settings wrapper itself.
            newDocument.SelectSingleNode("/settings/general-settings").InnerXml = inputDocument.SelectSingleNode($"{legacySettingsNodePath}/server-settings")?.InnerXml;
            RemoveNodeIfNotEmpty(newDocument.SelectSingleNode("/settings/general-settings"));
            CopyNodeIfNotEmpty(inputDocument.SelectSingleNode($"{legacySettingsNodePath}/signatures"), newDocument.SelectSingleNode("/settings"));
            CopyNodeIfNotEmpty(inputDocument.SelectSingleNode($"{legacySettingsNodePath}/templates"), newDocument.SelectSingleNode("/settings"));
            // Rules and accounts are read from the fixed /export root, not from the located legacy
            // branch.
            CopyNodeIfNotEmpty(inputDocument.SelectSingleNode("/export/rules"), newDocument.SelectSingleNode("/settings"));
            CopyNodeIfNotEmpty(inputDocument.SelectSingleNode("/export/accounts"), newDocument.SelectSingleNode("/settings"));
            newDocument.SelectSingleNode("/settings/format-version").InnerText = this.FormatVersion.ToString();

            // App-suite protocols are matched both directly under an account and inside a nested
            // Account element; matches are collected first and removed after the loop, so the node
            // list being walked is not changed during iteration.
            var appSuiteProtocolNodes = new List<XmlElement>();
            foreach (XmlElement accountNode in newDocument.SelectNodes("/settings/accounts/account"))
            {
                var namespaceManager = new XmlNamespaceManager(accountNode.OwnerDocument.NameTable);
                namespaceManager.AddNamespace("protocol", protocolElementNamespaceUri);
                if (accountNode.SelectNodes("protocol:Protocol[protocol:Type='X-OX-APPSUITE']|Account/protocol:Protocol[protocol:Type='X-OX-APPSUITE']", namespaceManager).Count > 0)
                {
                    appSuiteProtocolNodes.Add(accountNode);
                }
            }

            foreach (var nodeToDelete in appSuiteProtocolNodes)
            {
                nodeToDelete.ParentNode.RemoveChild(nodeToDelete);
            }

            return newDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var newDocument = new XmlDocument();
            newDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><settings><server-settings/></settings>");
            // Rules, accounts and the format-version element are not carried into the downgraded
            // document.
            CopyAllowRefuseAttribute(inputDocument, newDocument);
            var serverSettingsNode = newDocument.SelectSingleNode("/settings/server-settings");
            serverSettingsNode.InnerXml = inputDocument.SelectSingleNode("/settings/general-settings")?.InnerXml;
            RemoveNodeIfNotEmpty(serverSettingsNode);
            CopyNodeIfNotEmpty(inputDocument.SelectSingleNode("/settings/signatures"), newDocument.SelectSingleNode("/settings"));
            CopyNodeIfNotEmpty(inputDocument.SelectSingleNode("/settings/templates"), newDocument.SelectSingleNode("/settings"));
            // If nothing was copied at all, the root element itself is removed, leaving only the
            // XML declaration.
            RemoveNodeIfNotEmpty(newDocument.SelectSingleNode("/settings"));

            return newDocument;
        }

        internal Format1Transformation(IEnumerable<string> legacySettingsNodeLocations) : base(1, new Version("7.0.24210.0"))
        {
            this.legacySettingsNodeLocations = legacySettingsNodeLocations;
        }
    }
}
