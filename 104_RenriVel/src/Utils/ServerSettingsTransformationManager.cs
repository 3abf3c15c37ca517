/*
 * Converts settings XML between format versions so that a document in any known format can be
 * delivered in the format a given application version understands. TryTransform first reads the
 * input format: the number in /settings/format-version, or 0 when only a bare settings root
 * exists. It maps the target application version to an output format, upgrades step by step to the
 * newest format, optionally drops setting keys the target version does not know, and then
 * downgrades step by step. The steps sit in a lazily built list indexed by format version, and
 * each entry pairs an upgrade to the next format with a downgrade to the previous one. Every
 * transformation step works on a new or cloned document and leaves its input untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenriVel.Utils
{
    /// <summary>
    /// Spravuje transformace nastaveni mezi verzemi.
    /// </summary>
    public static class ServerSettingsTransformationManager
    {
        /// <summary>
        /// Ve verzi 7.0.24210.0 byl naposledy pouzit stary format nastaveni, nove je tento soubor ve verzich
        /// oznacen jako 0. Pozdejsi formaty byly vytvoreny nove.
        /// </summary>
        private static readonly string[] SettingsNodeXPaths = new[]
        {
            "/export/settings",
            "/settings"
        };
        /// <summary>
        /// These are the boundaries that ParseOutputFormatVersion compares against the application
        /// version. A version below FORMAT_VERSION_1 gets format 0, one below FORMAT_VERSION_2 gets
        /// 1, one below FORMAT_VERSION_3 gets 2, and anything else gets 3.
        /// </summary>
        private const string FORMAT_VERSION_1 = "7.0.24210.0";
        private const string FORMAT_VERSION_2 = "7.0.25240.0";
        private const string FORMAT_VERSION_3 = "7.1.31692.0";
        private const string FORMAT_VERSION_TOP = "7.1.31692.0";

        /// <summary>
        /// Resolves both ends of a conversion when it is constructed: the format the input is
        /// written in and the format the target application version expects. The constructor throws
        /// ArgumentException when the input format is not recognised, and TryTransform turns that
        /// into a false result.
        /// </summary>
        private class TransformationVersions
        {
            public int inputFormatVersion;
            public Version applicationVersion;
            public int outputFormatVersion;

            public TransformationVersions(XmlDocument inputDocument, Version applicationVersion)
            {
                if (!TryParseInputFormatVersion(inputDocument, out inputFormatVersion))
                {
                    throw new ArgumentException("Format of the input XML was not recognised");
                }

                this.applicationVersion = applicationVersion;
                this.outputFormatVersion = this.ParseOutputFormatVersion();
            }

            /// <summary>
            /// Returns true with the number from /settings/format-version when that element exists
            /// and holds an integer; a non-integer value there gives false. Without that element,
            /// the input counts as format 0 only if /export/settings or /settings is present, so
            /// any other root yields false.
            /// </summary>
            private bool TryParseInputFormatVersion(XmlDocument document, out int inputFormatVersion)
            {
                XmlNode formatVersionNode = document.SelectSingleNode("/settings/format-version");
                if (formatVersionNode != null)
                {
                    return int.TryParse(formatVersionNode.InnerText, out inputFormatVersion);
                }
                // jina stara verze bez inforamce o verzi, zjistujeme podle obsahu
                inputFormatVersion = 0;
                foreach (var key in SettingsNodeXPaths)
                {
                    if (document.SelectSingleNode(key) != null)
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Example: application version 7.0.25000.0 is not below 7.0.24210.0 but is below
            /// 7.0.25240.0, so the output format is 1. Version 7.1.31692.0 itself is below no
            /// boundary and gets 3.
            /// </summary>
            private int ParseOutputFormatVersion()
            {
                if (applicationVersion < new Version(FORMAT_VERSION_1))
                {
                    return 0;
                }
                else if (applicationVersion < new Version(FORMAT_VERSION_2))
                {
                    return 1;
                }
                else if (applicationVersion < new Version(FORMAT_VERSION_3))
                {
                    return 2;
                }
                return 3;
            }
        }

        /// <summary>
        /// Keeps only those general-settings children whose names the schema marks as valid for the
        /// given application version, and keeps them in their original order. It expects the latest
        /// format layout. When general-settings is absent, the same input instance is returned;
        /// otherwise a filtered copy is returned.
        /// </summary>
        private static XmlDocument FilterUsedSettingKeys(XmlDocument inputDocument, Version currentVersion)
        {
            // pokud sobrana nastaveni vubec nejsou, nefiltrujeme nic dalsiho
            if (inputDocument.SelectSingleNode("/settings/general-settings") == null)
            {
                return inputDocument;
            }
            var outputDocument = (XmlDocument)inputDocument.CloneNode(true);
            var outputGeneralSettings = outputDocument.SelectSingleNode("/settings/general-settings") as XmlElement;
            // Setting IsEmpty to true removes every child of the cloned element, so the loop below
            // can refill it with only the allowed keys.
            outputGeneralSettings.IsEmpty = true;
            var validKeys = SettingsXSDProvider.Instance.GetCurrentValidSettingKeys(currentVersion);
            // The loop walks the original document, because the clone's children were just
            // removed. ImportNode is needed because these nodes belong to a different document.
            foreach(XmlNode node in inputDocument.SelectNodes("/settings/general-settings/*"))
            {
                if (validKeys.ContainsKey(node.Name))
                {
                    outputGeneralSettings.AppendChild(outputDocument.ImportNode(node, true));
                }
            }
            return outputDocument;
        }

        /// <summary>
        /// Same as the four-argument overload, with key filtering switched on.
        /// </summary>
        public static bool TryTransform(XmlDocument inputDocument, out XmlDocument outputDocument, Version outputVersion)
        {
            return TryTransform(inputDocument, out outputDocument, outputVersion, true);
        }

        /// <summary>
        /// Returns false only when the input format is not recognised. Example: a format 1 input
        /// aimed at a version that maps to format 2 is upgraded 1→2→3, filtered, and then
        /// downgraded 3→2.
        /// </summary>
        public static bool TryTransform(XmlDocument inputDocument, out XmlDocument outputDocument, Version outputVersion, bool filterOutSettingKeys)
        {
            // Assigned first so that the out parameter holds an empty document on the false path.
            outputDocument = new XmlDocument();

            TransformationVersions versionsInfo;
            try
            {
                versionsInfo= new TransformationVersions(inputDocument, outputVersion);
            }
            catch (ArgumentException)
            {
                return false;
            }

            outputDocument = Transformation.UpgradeToLatestFormat(inputDocument, versionsInfo.inputFormatVersion);
            if (filterOutSettingKeys)
            {
                // Filtering runs between the upgrade and the downgrade so that it always sees the
                // latest layout, where settings sit under /settings/general-settings.
                outputDocument = FilterUsedSettingKeys(outputDocument, versionsInfo.applicationVersion);
            }
            outputDocument = Transformation.DowngradeToOutputFormat(outputDocument, versionsInfo.outputFormatVersion);

            return true;
        }

        /// <summary>
        /// Each instance is one entry in the format chain. At list index n it holds the step from
        /// format n up to n+1 and the step from n down to n-1, with null where no such step exists.
        /// </summary>
        private class Transformation
        {
            /// <summary>
            /// Namespace of the Protocol element and of the Enabled element before format 3;
            /// queries register it under the prefix "protocol".
            /// </summary>
            private const string protocolElementNamespaceUri = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a";

            /// <summary>
            /// Namespace that format 3 gives to the Enabled element inside Protocol.
            /// </summary>
            private const string accountElementNamespaceUri = "http://licensing.zaltavik.com/XSD/accounts";

            internal delegate XmlDocument DocumentTrasformationDelegate (XmlDocument document);
            /// <summary>
            /// Built on first access by TransformationSteps. The list index equals the format
            /// version that the entry starts from.
            /// </summary>
            private static List<Transformation> transformationSteps = null;

            private ServerSettingsTransformationManager.Transformation.DocumentTrasformationDelegate upgradeFromThisVersion;
            private ServerSettingsTransformationManager.Transformation.DocumentTrasformationDelegate downgradeFromThisVersion;

            /// <summary>
            /// Appends a deep copy of the node under destinationParent. A missing node, or one with
            /// no children, is skipped so that empty sections are not carried over.
            /// </summary>
            private static void CopyNodeOnlyIfContainsData(XmlNode copiedNode, XmlNode destinationParent)
            {
                if (copiedNode != null && copiedNode.HasChildNodes)
                {
                    destinationParent.AppendChild(destinationParent.OwnerDocument.ImportNode(copiedNode, true));
                }
            }

            /// <summary>
            /// Copies the allow-refuse attribute of the root element, when present, onto the new
            /// document's root.
            /// </summary>
            private static void CopyAllowRefuseAttribute(XmlDocument originalDocument, XmlDocument destinationDocument)
            {
                XmlNode allowRefuseAttribute = originalDocument.DocumentElement.Attributes.GetNamedItem("allow-refuse");
                if (allowRefuseAttribute != null)
                {
                    destinationDocument.DocumentElement.Attributes.Append(destinationDocument.ImportNode(allowRefuseAttribute, true) as XmlAttribute);
                }
            }

            /// <summary>
            /// Detaches the node from its parent only when it has no child nodes; attributes alone
            /// do not keep it in place.
            /// </summary>
            private static void RemoveElementIfItHasNoChildren(XmlNode node)
            {
                if (!node.HasChildNodes)
                {
                    node.ParentNode.RemoveChild(node);
                }
            }

            /// <summary>
            /// Builds a fresh format 1 document. The server-settings content becomes
            /// general-settings, signatures and templates come from whichever settings root the
            /// input has, and rules and accounts are taken only from an /export root.
            /// </summary>
            public static XmlDocument TransformFrom0To1Format(XmlDocument inputDocument)
            {
                XmlDocument newDocument = new XmlDocument();
                newDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><settings><format-version/><general-settings/></settings>");

                // Picks /export/settings before /settings, following the order of the array.
                string settingsNodeXPath = SettingsNodeXPaths.FirstOrDefault(
                    (key) => inputDocument.SelectSingleNode(key) != null
                );

                CopyAllowRefuseAttribute(inputDocument, newDocument);
                // obsah je z puvodniho nastaveni
                newDocument.SelectSingleNode("/settings/general-settings").InnerXml = inputDocument.SelectSingleNode(settingsNodeXPath + "/server-settings")?.InnerXml;
                // An empty general-settings element is dropped rather than kept.
                RemoveElementIfItHasNoChildren(newDocument.SelectSingleNode("/settings/general-settings"));
                
                CopyNodeOnlyIfContainsData(inputDocument.SelectSingleNode(settingsNodeXPath + "/signatures"), newDocument.SelectSingleNode("/settings"));
                CopyNodeOnlyIfContainsData(inputDocument.SelectSingleNode(settingsNodeXPath + "/templates"), newDocument.SelectSingleNode("/settings"));
                CopyNodeOnlyIfContainsData(inputDocument.SelectSingleNode("/export/rules"), newDocument.SelectSingleNode("/settings"));
                CopyNodeOnlyIfContainsData(inputDocument.SelectSingleNode("/export/accounts"), newDocument.SelectSingleNode("/settings"));

                newDocument.SelectSingleNode("/settings/format-version").InnerText = "1";

                // Finds accounts whose protocol Type equals the fixed value in the XPath, either
                // directly under account or inside a nested Account element. They are gathered
                // first and removed afterwards so that the node list is not changed while it is
                // being enumerated.
                List<XmlElement> listToRemove = new List<XmlElement>();
                foreach (XmlElement currentNode in newDocument.SelectNodes("/settings/accounts/account"))
                {
                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(currentNode.OwnerDocument.NameTable);
                    nsmgr.AddNamespace("protocol", ServerSettingsTransformationManager.Transformation.protocolElementNamespaceUri);
                    if (currentNode.SelectNodes("protocol:Protocol[protocol:Type='X-OX-APPSUITE']|Account/protocol:Protocol[protocol:Type='X-OX-APPSUITE']", nsmgr).Count > 0)
                    {
                        listToRemove.Add(currentNode);
                    }
                }
                foreach (XmlElement nodeToRemove in listToRemove)
                {
                    nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
                }

                return newDocument;
            }

            /// <summary>
            /// Rebuilds the format 0 layout, which is recognised by having no format-version
            /// element. General-settings content goes to server-settings, and only signatures and
            /// templates are kept, so rules and accounts are lost.
            /// </summary>
            public static XmlDocument TransformFrom1To0Format(XmlDocument inputDocument)
            {
                XmlDocument newDocument = new XmlDocument();
                newDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><settings><server-settings/></settings>");

                CopyAllowRefuseAttribute(inputDocument, newDocument);
                // obsah je z puvodniho nastaveni
                XmlNode serverSettingsNode = newDocument.SelectSingleNode("/settings/server-settings");
                serverSettingsNode.InnerXml = inputDocument.SelectSingleNode("/settings/general-settings")?.InnerXml;
                RemoveElementIfItHasNoChildren(serverSettingsNode);
                
                CopyNodeOnlyIfContainsData(inputDocument.SelectSingleNode("/settings/signatures"), newDocument.SelectSingleNode("/settings"));
                CopyNodeOnlyIfContainsData(inputDocument.SelectSingleNode("/settings/templates"), newDocument.SelectSingleNode("/settings"));
                // If nothing was copied, the root itself is removed, which leaves a document
                // holding only the XML declaration.
                RemoveElementIfItHasNoChildren(newDocument.SelectSingleNode("/settings"));

                return newDocument;
            }

            /// <summary>
            /// In format 2, a missing allow-edit attribute stands for editable. The attribute is
            /// stripped from settings the schema never lets it restrict and from those set exactly
            /// to "true". Example: an element with allow-edit="false" stays as it is, while one
            /// with allow-edit="true" loses the attribute. The comparison is case-sensitive, so
            /// "True" is kept.
            /// </summary>
            public static XmlDocument TransformFrom1To2Format(XmlDocument inputDocument)
            {
                XmlDocument newDocument = (XmlDocument)inputDocument.CloneNode(true);

                foreach (XmlElement currentNode in newDocument.SelectNodes("/settings/general-settings/*"))
                {
                    if (SettingsXSDProvider.Instance.AlwaysEditableSettingKeys.ContainsKey(currentNode.Name)
                        || string.Equals(currentNode.GetAttribute("allow-edit"), "true"))
                    {
                        currentNode.RemoveAttribute("allow-edit");
                    }
                }
                newDocument.SelectSingleNode("/settings/format-version").InnerText = "2";

                return newDocument;
            }

            /// <summary>
            /// Reverses the format 2 convention by writing allow-edit="true" on every setting whose
            /// attribute is missing or empty, so settings left implicitly editable become
            /// explicitly editable again.
            /// </summary>
            public static XmlDocument TransformFrom2To1Format(XmlDocument inputDocument)
            {
                XmlDocument newDocument = (XmlDocument)inputDocument.CloneNode(true);

                foreach (XmlElement currentNode in newDocument.SelectNodes("/settings/general-settings/*"))
                {
                    if (string.IsNullOrEmpty(currentNode.GetAttribute("allow-edit")))
                    {
                        currentNode.SetAttribute("allow-edit", "true");
                    }
                }
                newDocument.SelectSingleNode("/settings/format-version").InnerText = "1";

                return newDocument;
            }

            /// <summary>
            /// Guards the one-time construction of the step list in TransformationSteps.
            /// </summary>
            private static object oLockTransformationSteps = new object();
            /// <summary>
            /// Moves the Enabled element of each Protocol from the protocol namespace into the
            /// account namespace. This covers Protocol elements directly under account and those
            /// under a nested Account. The replacement is appended, so Enabled ends up as the last
            /// child.
            /// </summary>
            public static XmlDocument TransformFrom2To3Format(XmlDocument inputDocument)
            {
                XmlDocument newDocument = (XmlDocument)inputDocument.CloneNode(true);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(newDocument.NameTable);
                namespaceManager.AddNamespace("protocol", protocolElementNamespaceUri);
                foreach (XmlElement currentProtocolNode in newDocument.SelectNodes("(/settings/accounts/account | /settings/accounts/account/Account)/protocol:Protocol", namespaceManager))
                {
                    XmlNode oldAcountEnabledNode = currentProtocolNode.SelectSingleNode("protocol:Enabled", namespaceManager);
                    if (oldAcountEnabledNode != null)
                    {
                        XmlElement newAccountEnabledNode = newDocument.CreateElement("Enabled", Transformation.accountElementNamespaceUri);
                        newAccountEnabledNode.InnerXml = oldAcountEnabledNode.InnerXml;
                        currentProtocolNode.RemoveChild(oldAcountEnabledNode);
                        currentProtocolNode.AppendChild(newAccountEnabledNode);
                    }
                }

                newDocument.SelectSingleNode("/settings/format-version").InnerText = "3";

                return newDocument;
            }

            /// <summary>
            /// Exact inverse of TransformFrom2To3Format: Enabled goes back to the protocol
            /// namespace and is again appended as the last child of Protocol.
            /// </summary>
            public static XmlDocument TransformFrom3To2Format(XmlDocument inputDocument)
            {
                XmlDocument newDocument = (XmlDocument)inputDocument.CloneNode(true);

                XmlNamespaceManager namespaceManager = new XmlNamespaceManager(newDocument.NameTable);
                namespaceManager.AddNamespace("protocol", protocolElementNamespaceUri);
                namespaceManager.AddNamespace("account", accountElementNamespaceUri);
                foreach (XmlElement currentProtocolNode in newDocument.SelectNodes("(/settings/accounts/account | /settings/accounts/account/Account)/protocol:Protocol", namespaceManager))
                {
                    XmlNode oldAcountEnabledNode = currentProtocolNode.SelectSingleNode("account:Enabled", namespaceManager);
                    if (oldAcountEnabledNode != null)
                    {
                        XmlElement newAccountEnabledNode = newDocument.CreateElement("Enabled", Transformation.protocolElementNamespaceUri);
                        newAccountEnabledNode.InnerXml = oldAcountEnabledNode.InnerXml;
                        currentProtocolNode.RemoveChild(oldAcountEnabledNode);
                        currentProtocolNode.AppendChild(newAccountEnabledNode);
                    }
                }

                newDocument.SelectSingleNode("/settings/format-version").InnerText = "2";

                return newDocument;
            }

            /// <summary>
            /// Uses double-checked lazy initialisation; the inner null test stops a thread that
            /// waited on the lock from rebuilding the list. Entry 0 has no downgrade and entry 3
            /// has no upgrade, and these gaps are what end the loops in UpgradeToLatestFormat and
            /// DowngradeToOutputFormat.
            /// </summary>
            private static List<Transformation> TransformationSteps
            {
                get
                {
                    if (transformationSteps == null)
                    {
                        lock (oLockTransformationSteps)
                        {
                            if (transformationSteps == null)
                            {
                                transformationSteps = new List<Transformation> {
												new Transformation(Transformation.TransformFrom0To1Format, null),
												new Transformation(Transformation.TransformFrom1To2Format, Transformation.TransformFrom1To0Format),
                                                new Transformation(Transformation.TransformFrom2To3Format, Transformation.TransformFrom2To1Format),
                                                new Transformation(null, Transformation.TransformFrom3To2Format)
                                                };
                            }
                        }
                    }
                    return transformationSteps;
                }
            }

            /// <summary>
            /// Applies upgrade steps, starting at the input's format, until it reaches an entry
            /// without one. Example: format 1 runs entry 1 (1→2) and entry 2 (2→3), then stops at
            /// entry 3. A format 3 input comes back as an unchanged copy.
            /// </summary>
            public static XmlDocument UpgradeToLatestFormat(XmlDocument inputDocument, int inputFormatVersion)
            {
                XmlDocument outputDocument = (XmlDocument)inputDocument.CloneNode(true);
                int i = inputFormatVersion;
                while (Transformation.TransformationSteps?[i].upgradeFromThisVersion != null)
                {
                    outputDocument = Transformation.TransformationSteps[i].upgradeFromThisVersion(outputDocument);
                    i++;
                }
                return outputDocument;
            }

            /// <summary>
            /// Walks down from the last entry, applying each entry's downgrade while its index is
            /// above the target. Example: target 1 applies entry 3 (3→2) and entry 2 (2→1), then
            /// stops. Target 0 also applies entry 1, and the missing downgrade of entry 0 is never
            /// reached.
            /// </summary>
            public static XmlDocument DowngradeToOutputFormat(XmlDocument inputDocument, int outputFormatVersion)
            {
                XmlDocument outputDocument = (XmlDocument)inputDocument.CloneNode(true);
                for (int i = Transformation.TransformationSteps.Count - 1; i > outputFormatVersion; i--)
                {
                    outputDocument = Transformation.TransformationSteps[i].downgradeFromThisVersion(outputDocument);
                }
                return outputDocument;
            }

            public Transformation(DocumentTrasformationDelegate upgradeFromThisVersion, DocumentTrasformationDelegate downgradeFromThisVersion)
            {
                this.upgradeFromThisVersion = upgradeFromThisVersion;
                this.downgradeFromThisVersion = downgradeFromThisVersion;
                
            }
        }
    }
}
