/*
 * Converts a settings XML document between format 9 and format 10. Upgrade deep-clones the input,
 * stamps version 10, then strips allow-edit from each general-settings child whose name the
 * compiled server settings schema does not declare with that attribute. Downgrade deep-clones,
 * stamps version 9, deletes the quickActions block and the mail classification and custom HTML
 * header style settings, and maps reply and forward header styles 3 and 4 back to 0. Every step
 * edits the clone, which is returned, leaving the input document as it was.
 */
using RenriVel.Settings.Schema;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 10 - RenriVel 10.0.0
    /// </summary>
    internal class Format10Transformation : AbstractFormatTransformation
    {
        internal Format10Transformation()
            : base(10, new Version("10.0.0.0"))
        {
        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            // Deep clone, so the caller's document is not changed; all later edits go to this
            // copy.
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);

            CreateNamespaceManager(outputDocument);
            ChangeVersion(outputDocument, FormatVersion);

            // Runs after the version stamp; it is the only content change made on upgrade.
            RemoveForbiddenAllowEditAttributes(outputDocument);

            return outputDocument;
        }

        /// <summary>
        /// Takes every direct child of any general-settings element that carries allow-edit and
        /// removes the attribute when the child's name is not in the schema-derived set. Example:
        /// if the schema declares allow-edit only on ShowMailClassificationTabs, then an UndoSend
        /// element with allow-edit loses the attribute while ShowMailClassificationTabs keeps it.
        /// Matching uses XmlElement.Name, the qualified name including any prefix.
        /// </summary>
        private XmlDocument RemoveForbiddenAllowEditAttributes(XmlDocument outputDocument)
        {
            // ToArray materialises the matches before any attribute is removed; a null node list
            // becomes an empty array, so the loop simply does nothing.
            var allowEditElements = outputDocument.SelectNodes("//general-settings/*[@allow-edit]")?.OfType<XmlElement>().ToArray() ?? Array.Empty<XmlElement>();
            // HashSet gives constant-time name lookups and collapses duplicate names coming from
            // several schemas.
            var elementsAllowedToHaveAllowEdit = new HashSet<string>(GetElementsWithAttribute("allow-edit"));
            var forbiddenAllowEditElements = allowEditElements.Where(x => !elementsAllowedToHaveAllowEdit.Contains(x.Name));
            foreach (var element in forbiddenAllowEditElements)
            {
                element.Attributes.RemoveNamedItem("allow-edit");
            }
            return outputDocument;
        }

        /// <summary>
        /// Walks the compiled server settings schema set: schemas in the settings target namespace,
        /// their top-level complex type named SettingsType, that type's particle, and its element
        /// declarations. It keeps elements whose inline complex type has simple content extended
        /// with an attribute named targetAttribute and returns their names. An element whose type
        /// is referenced by name rather than declared inline, or an attribute that arrives through
        /// an attribute group, contributes nothing, because only the SchemaType and directly listed
        /// XmlSchemaAttribute items are inspected.
        /// </summary>
        private List<string> GetElementsWithAttribute(string targetAttribute)
        {
            string settingsNamespace = "http://licensing.zaltavik.com/XSD/settings";
            return Schema.ServerSettings.SchemaSet.Schemas()
            .OfType<XmlSchema>()
            .Where(x => x.TargetNamespace == settingsNamespace)
            .SelectMany(x => x.Items.OfType<XmlSchemaObject>())
            .Where(x => x is XmlSchemaComplexType type && type.Name == "SettingsType")
            .Select(x => ((XmlSchemaComplexType)x).Particle)
            .SelectMany(x =>
                {
                    // Only an xs:all particle yields child elements; a sequence or choice gives an
                    // empty list here.
                    if (x is XmlSchemaAll childElement)
                    {
                        return childElement.Items.OfType<XmlSchemaElement>();
                    }
                    return Array.Empty<XmlSchemaElement>();
                })
            .Where(element =>
            {
                var complexType = element.SchemaType as XmlSchemaComplexType;
                if (complexType != null)
                {
                    var simpleContent = complexType.ContentModel as XmlSchemaSimpleContent;
                    if (simpleContent != null)
                    {
                        var extension = simpleContent.Content as XmlSchemaSimpleContentExtension;
                        if (extension != null)
                        {
                            // Exact, case-sensitive comparison of the attribute's local name.
                            return extension.Attributes.OfType<XmlSchemaAttribute>().Any(attribute => attribute.Name == targetAttribute);
                        }
                    }
                }
                return false;
            })
            .Select(x => x.Name).ToList();
        }

        /// <summary>
        /// The three steps touch disjoint nodes (quickActions, classification settings, header
        /// style settings), so their order does not change the result.
        /// </summary>
        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion - 1);

            DowngradeQuickActions(outputDocument, nsm);
            DowngradeMailClassification(outputDocument, nsm);
            DowngradeHtmlHeaderStyle(outputDocument, nsm);

            return outputDocument;
        }

        /// <summary>
        /// Removes twelve mail classification settings from general-settings by name; each is
        /// looked up with SelectSingleNode, so only the first match in the document is removed.
        /// </summary>
        private void DowngradeMailClassification(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // general-settings
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/ShowMailClassificationTabs", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultMailClassificationTab", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultMailClassificationTabsGmail", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultCustomMailClassificationTabsGmail", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultMailClassificationTabsNonGmail", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultCustomMailClassificationTabsNonGmail", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultMailClassificationTabsGlobalFolders", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/DefaultCustomMailClassificationTabsGlobalFolders", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/MailClassificationTabsCountStyle", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/MailClassificationTabsRecentCount", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/MailClassificationTabsUnreadCount", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/AskBeforeMailReclassification", nsm));
        }

        private void DowngradeEmojiSuggestions(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // general-settings
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/UseMailEmojiSuggestions", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/MailEmojiSuggestionsRequireTwoCharacters", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/UseMailRecentEmojiSuggestions", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/UseChatEmojiSuggestions", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/ChatEmojiSuggestionsRequireTwoCharacters", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/UseChatRecentEmojiSuggestions", nsm));
        }

        private void DowngradeQuickActions(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // No namespace manager is passed here; the first quickActions element under any
            // settings element is removed together with its whole subtree.
            var quickActionsNode = outputDocument.SelectSingleNode("//settings/quickActions");
            RemoveNodeIfExists(quickActionsNode);
        }

        private void DowngradeHtmlHeaderStyle(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // The custom HTML style settings are deleted before the style selectors are reset.
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/ReplyHeaderCustomHtmlStyle", nsm));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/ForwardHeaderCustomHtmlStyle", nsm));

            var replyHeaderStyle = outputDocument.SelectSingleNode("//settings/general-settings/ReplyHeaderStyle", nsm);
            var replyHeaderStyleValue = replyHeaderStyle?.InnerText;
            // Textual comparison: only exactly 3 or 4 are rewritten to 0; other values stay, and a
            // missing element gives null, which matches neither. Example: ReplyHeaderStyle 4
            // becomes 0, 2 stays 2.
            if (replyHeaderStyleValue == "3" || replyHeaderStyleValue == "4")
            {
                replyHeaderStyle.InnerText = "0";
            }
            var forwardHeaderStyle = outputDocument.SelectSingleNode("//settings/general-settings/ForwardHeaderStyle", nsm);
            var forwardHeaderStyleValue = forwardHeaderStyle?.InnerText;
            // Same mapping for the forward header style.
            if (forwardHeaderStyleValue == "3" || forwardHeaderStyleValue == "4")
            {
                forwardHeaderStyle.InnerText = "0";
            }
        }
    }
}
