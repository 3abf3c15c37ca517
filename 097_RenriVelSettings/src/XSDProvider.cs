/*
 * Reads an XML Schema that describes the settings and answers queries on it: which setting names
 * exist, which are always editable, which are valid for a product version, and what value type
 * each has. The constructor registers the schema's own namespace prefixes and indexes each element
 * of the SettingsType all group by name. Every query then runs XPath against those indexed nodes.
 */
namespace RenriVel.Settings
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.XPath;

    public class XSDProvider
    {
        public List<string> AllSettingNames => this.AllSettings.Keys.ToList();

        /// <summary>
        /// A setting counts as always editable when its type declares no allow-edit attribute on
        /// its simple-content extension.
        /// </summary>
        public List<string> AlwaysEditableSettings => (from keyValPair in this.AllSettings
                                                        where keyValPair.Value.SelectSingleNode("xs:complexType/xs:simpleContent/xs:extension/xs:attribute[@name='allow-edit']", this.NamespaceManager) == null
                                                        select keyValPair.Key).ToList();

        private Dictionary<string, XmlNode> AllSettings;

        private XmlDocument Document { get; }

        private XmlNamespaceManager NamespaceManager { get; }

        /// <summary>
        /// With no version given, every setting that has an added version is returned and removal
        /// is ignored. Otherwise added must be at or below the version, and removed, if present,
        /// must be above it: a setting added in 7.0 and removed in 7.2 matches 7.1 but not 7.2.
        /// Settings without an added marker are never returned, and version text that cannot be
        /// parsed throws.
        /// </summary>
        public List<string> GetValidSettingKeys(Version zaltaVikVersion = null)
        {
            var retList = new List<string>();
            foreach (var keyValPair in this.AllSettings)
            {
                var addedNode = keyValPair.Value.SelectSingleNode("xs:complexType/xs:annotation/xs:appinfo/meta:added/@version", this.NamespaceManager);
                var removedNode = keyValPair.Value.SelectSingleNode("xs:complexType/xs:annotation/xs:appinfo/meta:removed/@version", this.NamespaceManager);
                if (addedNode != null && (zaltaVikVersion == null || new Version(addedNode.InnerText) <= zaltaVikVersion))
                {
                    if (zaltaVikVersion == null || removedNode == null || new Version(removedNode.InnerText) > zaltaVikVersion)
                    {
                        retList.Add(keyValPair.Key);
                    }
                }
            }
            return retList;
        }

        public string GetSettingValueType(string settingName)
        {
            XmlNode settingElement;
            if (!this.AllSettings.TryGetValue(settingName, out settingElement))
            {
                throw new ArgumentException($"Setting with name '{settingName}' not found ");
            }

            // A setting without a simple-content base type yields an empty string rather than
            // null.
            return settingElement.SelectSingleNode("xs:complexType/xs:simpleContent/xs:extension/@base", this.NamespaceManager)?.Value ?? string.Empty;
        }

        public XSDProvider(XmlDocument document)
        {
            this.Document = document;
            this.NamespaceManager = new XmlNamespaceManager(Document.NameTable);

            // The schema is parsed again only to read the namespaces in scope at its root element,
            // so prefixes such as xs and meta work in the queries only if the schema itself
            // declares them.
            var xpathDocument = new XPathDocument(new StringReader(document.OuterXml));
            var xpathNavigator = xpathDocument.CreateNavigator();
            xpathNavigator.MoveToFollowing(XPathNodeType.Element);

            // This line below will add all namespaces from xml to our namespace manager
            foreach (var entry in xpathNavigator.GetNamespacesInScope(XmlNamespaceScope.All))
            {
                this.NamespaceManager.AddNamespace(entry.Key, entry.Value);
            }

            this.AllSettings = new Dictionary<string, XmlNode>();
            var settingElements = this.Document.SelectNodes("/xs:schema/xs:complexType[@name='SettingsType']/xs:all/xs:element", this.NamespaceManager);

            foreach (XmlElement settingElement in settingElements)
            {
                // A duplicate setting name makes Dictionary.Add throw.
                this.AllSettings.Add(settingElement.GetAttribute("name"), settingElement);
            }
        }
    }
}
