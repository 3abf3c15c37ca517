using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RenriVel.Settings.Schema;

namespace RenriVel.Settings.Transformations {
    internal class Format9Transformation : AbstractFormatTransformation {
        /// <summary>
        /// These constants serve as defaults for missing values and as the fall-through result of
        /// each mapping. DefaultSendMessagesBeforeClose also decides DontShowFormApplicationClosing
        /// on downgrade.
        /// </summary>
        private const string DefaultMailPanelPosition = "right";
        private const string DefaultSidebarState = "minimized";
        private const string DefaultSendMessagesBeforeClose = "alwaysAsk";

        internal Format9Transformation() : base(9, new Version("9.2.0.0")) {
        }

        /// <summary>
        /// Each step reads and writes its own settings, so no step depends on nodes written by
        /// another.
        /// </summary>
        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument) {
            XmlDocument xmlcp = (XmlDocument)inputDocument.CloneNode(true);

            XmlNamespaceManager nsm = CreateNamespaceManager(xmlcp);

            ChangeVersion(xmlcp, FormatVersion);

            UpgradeMailPanelPosition(xmlcp, nsm);
            UpgradeSidebarState(xmlcp, nsm);
            UpgradeSendMessagesBeforeClose(xmlcp, nsm);
            UpgradeDeleteSpamOnExit(xmlcp, nsm);
            UpgradeGDataSubaccounts(xmlcp, nsm);

            return xmlcp;
        }

        /// <summary>
        /// Stamps FormatVersion - 1, then undoes each change. Signature positions, search folders
        /// and uids are only ever removed here, with no matching upgrade step.
        /// </summary>
        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument) {
            XmlDocument xmlcp = (XmlDocument)inputDocument.CloneNode(true);

            XmlNamespaceManager nsm = CreateNamespaceManager(xmlcp);

            ChangeVersion(xmlcp, FormatVersion - 1);

            DowngradeMailPanelPosition(xmlcp, nsm);
            DowngradeSidebarState(xmlcp, nsm);
            DowngradeSendMessagesBeforeClose(xmlcp, nsm);
            DowngradeDeleteSpamOnExit(xmlcp, nsm);
            DowngradeSignaturePositions(xmlcp, nsm);
            DowngradeSearchFolders(xmlcp, nsm);
            DowngradeConfigurationUIDs(xmlcp, nsm);
            DowngradeGDataSubaccounts(xmlcp, nsm);

            return xmlcp;
        }

        /// <summary>
        /// Settings named in GeneralSettings.AlwaysEditableSettings are always editable regardless
        /// of their attribute.
        /// </summary>
        private bool GetNodeAllowEdit(XmlNode node) {
            if (!string.IsNullOrEmpty(node?.Name) && GeneralSettings.AlwaysEditableSettings.Contains(node.Name)) {
                return true;
            }

            // A null node or a missing allow-edit attribute counts as editable. Only the exact
            // text "true" counts as editable, so "True" or "1" gives false.
            return (node?.Attributes?["allow-edit"]?.Value ?? "true") == "true";
        }

        /// <summary>
        /// Splits MailPanelPosition back into two booleans written through AddNode with the old
        /// node's allow-edit flag. The method returns early when the node is missing, so nothing is
        /// added.
        /// </summary>
        private void DowngradeMailPanelPosition(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode mailPanelPositionNode = outputDocument.SelectSingleNode("//settings/general-settings/MailPanelPosition", nsm);
            if (mailPanelPositionNode == null) {
                return;
            }

            string mailPanelPosition = mailPanelPositionNode?.InnerText ?? DefaultMailPanelPosition;
            bool allowEdit = GetNodeAllowEdit(mailPanelPositionNode);

            RemoveNodeIfExists(mailPanelPositionNode);

            // Example: "hidden" gives ShowMailPanel false and MailPanelOnBottom false, "bottom"
            // gives true and true, and "right" or any other text gives true and false.
            bool showMailPanel = mailPanelPosition != "hidden";
            bool mailPanelOnBottom = mailPanelPosition == "bottom";

            AddNode(outputDocument, "ShowMailPanel", showMailPanel.ToString().ToLowerInvariant(), allowEdit);
            AddNode(outputDocument, "MailPanelOnBottom", mailPanelOnBottom.ToString().ToLowerInvariant(), allowEdit);
        }

        /// <summary>
        /// Runs when at least one of the two old settings exists. A missing one takes its default:
        /// ShowMailPanel true, MailPanelOnBottom false.
        /// </summary>
        private void UpgradeMailPanelPosition(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode showMailPanelNode = outputDocument.SelectSingleNode("//settings/general-settings/ShowMailPanel");
            XmlNode mailPanelOnBottomNode = outputDocument.SelectSingleNode("//settings/general-settings/MailPanelOnBottom");
            if (showMailPanelNode == null && mailPanelOnBottomNode == null) {
                return;
            }

            bool showMailPanel = (showMailPanelNode?.InnerText ?? "true") == "true";
            bool showMailPanelAllowEdit = GetNodeAllowEdit(showMailPanelNode);
            bool mailPanelOnBottom = (mailPanelOnBottomNode?.InnerText ?? "false") == "true";
            bool mailPanelOnBottomAllowEdit = GetNodeAllowEdit(mailPanelOnBottomNode);

            // The merged setting is editable only if both old settings were editable.
            bool allowEdit = showMailPanelAllowEdit && mailPanelOnBottomAllowEdit;

            // Example: ShowMailPanel "false" gives "hidden" whatever MailPanelOnBottom says. True
            // with bottom true gives "bottom", and true with bottom false gives "right".
            string mailPanelPosition = showMailPanel ? (mailPanelOnBottom ? "bottom" : DefaultMailPanelPosition) : "hidden";
            AddNode(outputDocument, "MailPanelPosition", mailPanelPosition, allowEdit);

            RemoveNodeIfExists(showMailPanelNode);
            RemoveNodeIfExists(mailPanelOnBottomNode);
        }

        /// <summary>
        /// Splits SidebarState back into SidebarVisible and SidebarMinimized, keeping the node's
        /// allow-edit flag.
        /// </summary>
        private void DowngradeSidebarState(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode sidebarStateNode = outputDocument.SelectSingleNode("//settings/general-settings/SidebarState", nsm);
            if (sidebarStateNode == null) {
                return;
            }

            string sidebarState = sidebarStateNode?.InnerText ?? DefaultSidebarState;
            bool allowEdit = GetNodeAllowEdit(sidebarStateNode);

            RemoveNodeIfExists(sidebarStateNode);

            // Example: "hidden" gives visible false and minimized true, "expanded" gives true and
            // false, and "minimized" or any other text gives true and true.
            string sidebarVisible = sidebarState == "hidden" ? "false" : "true";
            string sidebarMinimized = sidebarState == "expanded" ? "false" : "true";

            AddNode(outputDocument, "SidebarVisible", sidebarVisible, allowEdit);
            AddNode(outputDocument, "SidebarMinimized", sidebarMinimized, allowEdit);
        }

        /// <summary>
        /// Both old settings default to "true" when missing, and the method runs as long as at
        /// least one of them exists.
        /// </summary>
        private void UpgradeSidebarState(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode sidebarVisibleNode = outputDocument.SelectSingleNode("//settings/general-settings/SidebarVisible");
            XmlNode sidebarMinimizedNode = outputDocument.SelectSingleNode("//settings/general-settings/SidebarMinimized");
            if (sidebarVisibleNode == null && sidebarMinimizedNode == null) {
                return;
            }

            bool sidebarVisible = (sidebarVisibleNode?.InnerText ?? "true") == "true";
            bool sidebarVisibleAllowEdit = GetNodeAllowEdit(sidebarVisibleNode);
            bool sidebarMinimized = (sidebarMinimizedNode?.InnerText ?? "true") == "true";
            bool sidebarMinimizedAllowEdit = GetNodeAllowEdit(sidebarMinimizedNode);

            bool allowEdit = sidebarVisibleAllowEdit && sidebarMinimizedAllowEdit;

            // Example: visible false gives "hidden". Visible with minimized true gives
            // "minimized", and visible with minimized false gives "expanded".
            string sidebarState = sidebarVisible ? (sidebarMinimized ? DefaultSidebarState : "expanded") : "hidden";
            AddNode(outputDocument, "SidebarState", sidebarState, allowEdit);

            RemoveNodeIfExists(sidebarVisibleNode);
            RemoveNodeIfExists(sidebarMinimizedNode);
        }

        private void UpgradeFontInvariants(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            string[] nodes = new[] {
                "//settings/general-settings/DefaultSendMessageFont",
                "//settings/general-settings/DefaultMessageFont",
                "//settings/general-settings/FolderListsFont",
                "//settings/general-settings/ListsFont",
                "//settings/general-settings/ListsGroupFont"
            };

            foreach (string node in nodes) {
                RemoveNodeIfExists(outputDocument, node);
            }
        }

        /// <summary>
        /// Splits SendMessagesBeforeClose back into the two application-closing flags, keeping the
        /// node's allow-edit flag.
        /// </summary>
        private void DowngradeSendMessagesBeforeClose(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode sendMessagesBeforeCloseNode = outputDocument.SelectSingleNode("//settings/general-settings/SendMessagesBeforeClose", nsm);
            if (sendMessagesBeforeCloseNode == null) {
                return;
            }

            string sendMessagesBeforeClose = sendMessagesBeforeCloseNode?.InnerText ?? DefaultSendMessagesBeforeClose;
            bool allowEdit = GetNodeAllowEdit(sendMessagesBeforeCloseNode);

            RemoveNodeIfExists(sendMessagesBeforeCloseNode);

            // Example: "alwaysAsk" gives false and false, "sendAndClose" gives true and true, and
            // "closeWithoutSending" or any other text gives true and false.
            bool dontShowFormApplicationClosing = sendMessagesBeforeClose != DefaultSendMessagesBeforeClose;
            bool sendAllApplicationClosing = sendMessagesBeforeClose == "sendAndClose";

            AddNode(outputDocument, "DontShowFormApplicationClosing", dontShowFormApplicationClosing.ToString().ToLowerInvariant(), allowEdit);
            AddNode(outputDocument, "SendAllApplicationClosing", sendAllApplicationClosing.ToString().ToLowerInvariant(), allowEdit);
        }

        /// <summary>
        /// Both old flags default to "false" when missing, and the combined setting is editable
        /// only if both were editable.
        /// </summary>
        private void UpgradeSendMessagesBeforeClose(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode dontShowFormApplicationClosingNode = outputDocument.SelectSingleNode("//settings/general-settings/DontShowFormApplicationClosing");
            XmlNode sendAllApplicationClosingNode = outputDocument.SelectSingleNode("//settings/general-settings/SendAllApplicationClosing");
            if (dontShowFormApplicationClosingNode == null && sendAllApplicationClosingNode == null) {
                return;
            }

            bool dontShowFormApplicationClosing = (dontShowFormApplicationClosingNode?.InnerText ?? "false") == "true";
            bool dontShowFormApplicationClosingAllowEdit = GetNodeAllowEdit(dontShowFormApplicationClosingNode);
            bool sendAllApplicationClosing = (sendAllApplicationClosingNode?.InnerText ?? "false") == "true";
            bool sendAllApplicationClosingAllowEdit = GetNodeAllowEdit(sendAllApplicationClosingNode);

            bool allowEdit = dontShowFormApplicationClosingAllowEdit && sendAllApplicationClosingAllowEdit;

            // When DontShowFormApplicationClosing is false, the result is "alwaysAsk" and
            // SendAllApplicationClosing is ignored. Otherwise SendAllApplicationClosing chooses
            // between "sendAndClose" and "closeWithoutSending", matching the downgrade mapping.
            string sendMessagesBeforeClose; 
            if (dontShowFormApplicationClosing) {
                sendMessagesBeforeClose = sendAllApplicationClosing ? "sendAndClose" : "closeWithoutSending";
            } else {
                sendMessagesBeforeClose = DefaultSendMessagesBeforeClose;
            }

            AddNode(outputDocument, "SendMessagesBeforeClose", sendMessagesBeforeClose, allowEdit);

            RemoveNodeIfExists(dontShowFormApplicationClosingNode);
            RemoveNodeIfExists(sendAllApplicationClosingNode);
        }

        /// <summary>
        /// Adds DeleteSpamOnExit "true" when DeleteSpamOnExitOlderThanDays holds 0 or more. For
        /// example "30" adds it and "-1" does not. The days node itself is kept.
        /// </summary>
        private void UpgradeDeleteSpamOnExit(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode deleteSpamOnExitNode = outputDocument.SelectSingleNode("//settings/general-settings/DeleteSpamOnExitOlderThanDays", nsm);
            if (deleteSpamOnExitNode == null) {
                return;
            }

            // int.Parse throws on text that is not an integer.
            int deleteSpamOnExit = int.Parse(deleteSpamOnExitNode?.InnerText ?? "-1");
            // The allow-edit attribute is read directly, so the AlwaysEditableSettings list used
            // by GetNodeAllowEdit is not consulted here.
            bool allowEdit = (deleteSpamOnExitNode?.Attributes?["allow-edit"]?.Value ?? "true") == "true";
            if (deleteSpamOnExit > -1) {
                AddNode(outputDocument, "DeleteSpamOnExit", "true", allowEdit);
            }
        }

        /// <summary>
        /// Only the DeleteSpamOnExit flag is removed. The days setting it was derived from is left
        /// in place.
        /// </summary>
        private void DowngradeDeleteSpamOnExit(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode deleteSpamOnExitNode = outputDocument.SelectSingleNode("//settings/general-settings/DeleteSpamOnExit", nsm);
            if (deleteSpamOnExitNode == null) {
                return;
            }

            RemoveNodeIfExists(deleteSpamOnExitNode);
        }

        private void DowngradeSignaturePositions(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            // Removes the position attribute from every UseFor element under a signature. Elements
            // without that attribute are not selected.
            foreach (XmlElement el in outputDocument.SelectNodes("//settings/signatures/signature/UseFor[@position]").OfType<XmlElement>()) {
                el.RemoveAttribute("position");
            }
        }

        /// <summary>
        /// Removes the whole search-folders section, including its children.
        /// </summary>
        private void DowngradeSearchFolders(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            XmlNode searchFoldersNode = outputDocument.SelectSingleNode("//settings/search-folders");
            RemoveNodeIfExists(searchFoldersNode);
        }

        /// <summary>
        /// Strips uid attributes from Account elements and their Protocol children, rule accounts,
        /// internet calendars, holidays, signatures, quick texts and templates. RemoveNamedItem on
        /// an Account with no uid removes nothing.
        /// </summary>
        private void DowngradeConfigurationUIDs(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            foreach (XmlNode accountNode in outputDocument.SelectNodes("/settings/accounts/account/Account", nsm).Cast<XmlNode>()) {
                accountNode.Attributes.RemoveNamedItem("uid");

                foreach (XmlNode protocolNode in accountNode.SelectNodes("protocol:Protocol[@uid]", nsm).Cast<XmlNode>()) {
                    protocolNode.Attributes.RemoveNamedItem("uid");
                }
            }
            foreach (XmlNode filterNode in outputDocument.SelectNodes("/settings/rules/rule/account[@uid]", nsm).Cast<XmlNode>()) {
                filterNode.Attributes.RemoveNamedItem("uid");
            }

            foreach (XmlNode calendarNode in outputDocument.SelectNodes("/settings/internet-calendars/InternetCalendar[@uid]", nsm).Cast<XmlNode>()) {
                calendarNode.Attributes.RemoveNamedItem("uid");
            }

            foreach (XmlNode holidaysNode in outputDocument.SelectNodes("/settings/internet-calendars/Holidays[@uid]", nsm).Cast<XmlNode>()) {
                holidaysNode.Attributes.RemoveNamedItem("uid");
            }

            foreach (XmlNode signatures in outputDocument.SelectNodes("/settings/signatures/signature[@uid]", nsm).Cast<XmlNode>()) {
                signatures.Attributes.RemoveNamedItem("uid");
            }

            foreach (XmlNode signatures in outputDocument.SelectNodes("/settings/quicktexts/quicktext[@uid]", nsm).Cast<XmlNode>()) {
                signatures.Attributes.RemoveNamedItem("uid");
            }

            foreach (XmlNode signatures in outputDocument.SelectNodes("/settings/templates/template[@uid]", nsm).Cast<XmlNode>()) {
                signatures.Attributes.RemoveNamedItem("uid");
            }
        }

        /// <summary>
        /// For GDATA protocols only, removes the three accounts-namespace sub-account flags added
        /// on upgrade.
        /// </summary>
        private void DowngradeGDataSubaccounts(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            foreach (XmlNode pn in GetProtocolNodes(outputDocument, nsm)) {
                if ("GDATA".Equals(pn.SelectSingleNode("protocol:Type", nsm)?.InnerText, StringComparison.OrdinalIgnoreCase)) {
                    RemoveNodeIfExists(pn, "accounts:SettingsEnabled");
                    RemoveNodeIfExists(pn, "accounts:CalendarEnabled");
                    RemoveNodeIfExists(pn, "accounts:ContactsEnabled");
                }
            }
        }

        /// <summary>
        /// For each GDATA protocol, adds SettingsEnabled, CalendarEnabled and ContactsEnabled in
        /// the accounts namespace. Flags that already exist are kept, so a repeated run adds no
        /// duplicates.
        /// </summary>
        private void UpgradeGDataSubaccounts(XmlDocument outputDocument, XmlNamespaceManager nsm) {
            foreach (XmlNode pn in GetProtocolNodes(outputDocument, nsm)) {
                if ("GDATA".Equals(pn.SelectSingleNode("protocol:Type", nsm)?.InnerText, StringComparison.OrdinalIgnoreCase)) {
                    // The flag value comes from this lookup and falls back to "true" when it
                    // yields null.
                    string isEnabled = pn.SelectSingleNode("Enabled", nsm)?.Value ?? "true";

                    if (!NodeExists(pn, "accounts:SettingsEnabled")) {
                        AddNode("SettingsEnabled", isEnabled);
                    }

                    if (!NodeExists(pn, "accounts:CalendarEnabled")) {
                        AddNode("CalendarEnabled", isEnabled);
                    }

                    if (!NodeExists(pn, "accounts:ContactsEnabled")) {
                        AddNode("ContactsEnabled", isEnabled);
                    }

                    // This local AddNode hides the base-class AddNode and appends the element to
                    // the current protocol element pn rather than to general settings.
                    void AddNode(string name, string value) {
                        XmlElement el = outputDocument.CreateElement(name, AccountsNamespaceUri);
                        el.InnerText = value;
                        pn.AppendChild(el);
                    }
                }
            }
        }

        /// <summary>
        /// Matches are copied into an array so the loops above can append children while iterating.
        /// A null SelectNodes result becomes an empty array.
        /// </summary>
        private static IEnumerable<XmlNode> GetProtocolNodes(XmlNode xml, XmlNamespaceManager nsm) {
            return xml.SelectNodes("/settings/accounts/account/Account/protocol:Protocol", nsm)?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>();
        }
    }
}
