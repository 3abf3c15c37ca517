using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenriVel.Settings.Transformations {
    internal class Format8Transformation : AbstractFormatTransformation {
        internal Format8Transformation() : base(8, new Version("9.0.0.0")) {
        }

        /// <summary>
        /// The version is stamped before Upgrade runs, and all content changes happen in Upgrade.
        /// Because work is done on a clone, a step that throws leaves the input document as it was.
        /// </summary>
        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument) {
            XmlDocument xmlcp = (XmlDocument)inputDocument.CloneNode(true);

            XmlNamespaceManager nsm = CreateNamespaceManager(xmlcp);

            ChangeVersion(xmlcp, FormatVersion);

            Upgrade(xmlcp, nsm);

            return xmlcp;
        }

        /// <summary>
        /// Stamps FormatVersion - 1 on the clone. The credential rewrite and certificate removal
        /// run here, and Downgrade then strips the remaining format-8 fields.
        /// </summary>
        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument) {
            XmlDocument xmlcp = (XmlDocument)inputDocument.CloneNode(true);

            XmlNamespaceManager nsm = CreateNamespaceManager(xmlcp);

            ChangeVersion(xmlcp, FormatVersion - 1);

            // Credentials are rewritten only when the crypted marker reads exactly "plain". The
            // marker is then set to "yes" to match the rewritten values. Any other marker text, or
            // no marker, leaves every password and token as stored.
            XmlNode credentialsPlain = xmlcp.SelectSingleNode("/settings/accounts/crypted");
            if (credentialsPlain != null && credentialsPlain.InnerText == "plain") {
                credentialsPlain.InnerText = "yes";

                // Each account element is visited whether or not it wraps an inner Account
                // element. Empty passwords and tokens are skipped, so an empty value stays empty
                // rather than being encoded.
                foreach (XmlNode node in xmlcp.SelectNodes("//settings/accounts/account")) {
                    XmlNode accountNode = node.SelectSingleNode("Account");
                    if (accountNode != null) {
                        XmlNode password = accountNode.SelectSingleNode("Password");
                        if (password != null && !string.IsNullOrEmpty(password.InnerText)) {
                            password.InnerText = Obfuscation.ObfuscateString(password.InnerText, "OBFUSCATION_KEY_PLACEHOLDER");
                        }

                        XmlNode oAuthRefreshToken = accountNode.SelectSingleNode("OAuthRefreshToken");
                        if (oAuthRefreshToken != null && !string.IsNullOrEmpty(oAuthRefreshToken.InnerText)) {
                            oAuthRefreshToken.InnerText = Obfuscation.ObfuscateString(oAuthRefreshToken.InnerText, "OBFUSCATION_KEY_PLACEHOLDER");
                        }
                    }

                    // Protocol children are matched by local name only, so their namespace is
                    // ignored. They are searched under the inner Account element or, when that is
                    // absent, directly under the account element.
                    foreach (XmlNode protocolNode in (accountNode ?? node).ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Protocol")) {
                        // ToList fixes the set of Password and OAuthRefreshToken elements before
                        // their text is replaced.
                        foreach (XmlNode n in protocolNode.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == "Password" || e.LocalName == "OAuthRefreshToken").ToList()) {
                            if (!string.IsNullOrEmpty(n.InnerText)) {
                                n.InnerText = Obfuscation.ObfuscateString(n.InnerText, "OBFUSCATION_KEY_PLACEHOLDER");
                            }
                        }
                    }
                }
            }

            // The whole certificates section is removed together with all of its children.
            XmlNode certificates = xmlcp.SelectSingleNode("/settings/certificates");
            if (certificates != null) {
                certificates.ParentNode.RemoveChild(certificates);
            }

            Downgrade(xmlcp, nsm);

            return xmlcp;
        }

        /// <summary>
        /// Applies the format-8 content changes to the already-stamped clone. Protocol-level
        /// changes come first, then three general settings are translated into their replacements.
        /// </summary>
        private void Upgrade(XmlDocument xml, XmlNamespaceManager nsm) {
            IEnumerable<XmlNode> protocolNodes = GetProtocolNodes(xml, nsm);
            foreach (XmlNode pn in protocolNodes) {
                // Recreates protocol:CredentialsMode in AccountsNamespaceUri. Protocols that have
                // no CredentialsMode are left alone inside the helper.
                ChangeCredentialsModeNamespace(xml, pn, nsm, "protocol", AccountsNamespaceUri);

                // For GDATA protocols, with the type compared case-insensitively,
                // ShowRandomColorForLabelsWithoutColor is appended as "false" only when missing.
                // An existing value is kept, so a second run adds no duplicate.
                if ("GDATA".Equals(pn.SelectSingleNode("protocol:Type", nsm)?.InnerText, System.StringComparison.OrdinalIgnoreCase) && pn.SelectSingleNode("accounts:ShowRandomColorForLabelsWithoutColor", nsm) == null) {
                    XmlElement autoLabelColorNode = xml.CreateElement("ShowRandomColorForLabelsWithoutColor", AccountsNamespaceUri);
                    autoLabelColorNode.InnerText = "false";
                    pn.AppendChild(autoLabelColorNode);
                }
            }

            // SidebarToDoTaskWindow is added with -365 only when SidebarToDoShowTasks is exactly
            // "false". The old node stays, and the new element is created without a namespace and
            // appended as the last child of general-settings.
            XmlNode sidebarTasksShow = xml.SelectSingleNode("//settings/general-settings/SidebarToDoShowTasks");
            if (sidebarTasksShow != null && sidebarTasksShow.InnerText == "false") {
                XmlElement tasksWindowNode = xml.CreateElement("SidebarToDoTaskWindow");
                tasksWindowNode.InnerText = "-365";
                sidebarTasksShow.ParentNode.AppendChild(tasksWindowNode);
            }

            // DisplayUnsafeContentForContacts is translated as follows: "1" gives
            // PrivacyExternalContent 1 plus PrivacyExternalContentBlockExceptions 2, and "all"
            // gives PrivacyExternalContent 3. Any other value adds nothing. In every case the old
            // node is removed afterwards.
            XmlNode externalContentSender = xml.SelectSingleNode("//settings/general-settings/DisplayUnsafeContentForContacts");
            if (externalContentSender != null) {
                string val = externalContentSender.InnerText;
                if (val == "1") {
                    XmlElement externalContentNode = xml.CreateElement("PrivacyExternalContent");
                    externalContentNode.InnerText = "1";
                    externalContentSender.ParentNode.AppendChild(externalContentNode);
                    externalContentNode = xml.CreateElement("PrivacyExternalContentBlockExceptions");
                    externalContentNode.InnerText = "2";
                    externalContentSender.ParentNode.AppendChild(externalContentNode);
                } else if (val == "all") {
                    XmlElement externalContentNode = xml.CreateElement("PrivacyExternalContent");
                    externalContentNode.InnerText = "3";
                    externalContentSender.ParentNode.AppendChild(externalContentNode);
                }

                RemoveNodeIfExists(externalContentSender.ParentNode, "DisplayUnsafeContentForContacts");
            }

            // When CopyToSentFolder is "false", each Account gets SaveSentMessageToSentFolder
            // "false" inserted before its first protocol:Protocol child, so the flag lands inside
            // Account. An Account with no Protocol child gets nothing. The global node is removed
            // whatever its value.
            XmlNode copyToSent = xml.SelectSingleNode("//settings/general-settings/CopyToSentFolder");
            if (copyToSent != null) {
                if (copyToSent.InnerText == "false") {
                    foreach (XmlNode n in xml.SelectNodes("//settings/accounts/account/Account/protocol:Protocol[1]", nsm)) {
                        XmlElement saveSentNode = xml.CreateElement("SaveSentMessageToSentFolder");
                        saveSentNode.InnerText = "false";
                        n.ParentNode.InsertBefore(saveSentNode, n);
                    }
                }

                RemoveNodeIfExists(copyToSent.ParentNode, "CopyToSentFolder");
            }
        }

        /// <summary>
        /// Protocol fields are cleaned and CredentialsMode moved back first. After that,
        /// account-level, signature, quick text, template and general settings are trimmed.
        /// </summary>
        private void Downgrade(XmlDocument xml, XmlNamespaceManager nsm) {
            IEnumerable<XmlNode> protocolNodes = GetProtocolNodes(xml, nsm);
            foreach (XmlNode pn in protocolNodes) {
                RemoveNewProtocolFields(pn, nsm);
                // With no target URI, the helper recreates CredentialsMode in the protocol
                // element's own namespace, which is the reverse of the move made in Upgrade.
                ChangeCredentialsModeNamespace(xml, pn, nsm, "accounts");
            }

            // The unprefixed XPath matches only Account elements that are in no namespace.
            foreach (XmlNode account in xml.SelectNodes("//settings/accounts/account/Account")) {
                RemoveNodeIfExists(account, "SaveSentMessageToSentFolder");
                RemoveNodeIfExists(account, "SignaturePositions");
            }

            XmlNode sidebarTaskWindow = xml.SelectSingleNode("//settings/general-settings/SidebarToDoTaskWindow");
            if (sidebarTaskWindow != null) {
                RemoveNodeIfExists(sidebarTaskWindow.ParentNode, "SidebarToDoTaskWindow");
            }

            // The priority attribute is removed from signatures, quick texts and templates
            // anywhere in the document. The predicate selects only elements that carry it.
            foreach (XmlNode signatureNode in xml.SelectNodes("//signatures/signature[@priority]")) {
                signatureNode.Attributes.RemoveNamedItem("priority");
            }

            foreach (XmlNode quickTextNode in xml.SelectNodes("//quicktexts/quicktext[@priority]")) {
                quickTextNode.Attributes.RemoveNamedItem("priority");
            }

            foreach (XmlNode templateNode in xml.SelectNodes("//templates/template[@priority]")) {
                templateNode.Attributes.RemoveNamedItem("priority");
            }

            // Each general setting below is removed by XPath when present, and absent ones are
            // skipped.
            RemoveNodeIfExists(xml, "//settings/general-settings/ShowTaskTagBar");
            RemoveNodeIfExists(xml, "//settings/general-settings/DefaultRuleType");
            RemoveNodeIfExists(xml, "//settings/general-settings/EventInvitation");
            RemoveNodeIfExists(xml, "//settings/general-settings/TaskInvitation");
            RemoveNodeIfExists(xml, "//settings/general-settings/ShowEmailTrackingBar");
            RemoveNodeIfExists(xml, "//settings/general-settings/PrivacyExternalContent");
            RemoveNodeIfExists(xml, "//settings/general-settings/PrivacyExternalContentBlockExceptions");
            RemoveNodeIfExists(xml, "//settings/general-settings/CopyToSentFolder");
            RemoveNodeIfExists(xml, "//settings/general-settings/DeleteSpamOnExitOlderThanDays");
            RemoveNodeIfExists(xml, "//settings/general-settings/DeleteSpamOnExitPending");
            RemoveNodeIfExists(xml, "//settings/general-settings/SendAllApplicationClosing");
            RemoveNodeIfExists(xml, "//settings/general-settings/MailComposeSelectedAccountPolicy");
            RemoveNodeIfExists(xml, "//settings/general-settings/ShowAliasesInSubmenu");
            RemoveNodeIfExists(xml, "//settings/general-settings/MarkMessagesReadMovedToTrash");
            RemoveNodeIfExists(xml, "//settings/general-settings/MarkMessagesReadMovedToSpam");
        }

        /// <summary>
        /// Removes a fixed list of accounts-namespace children from one protocol element.
        /// SelectSingleNode returns a single node, so only the first element of each name is
        /// removed.
        /// </summary>
        private static void RemoveNewProtocolFields(XmlNode protocolNode, XmlNamespaceManager nsm) {
            XmlNode node;
            if ((node = protocolNode.SelectSingleNode("accounts:ServerType", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:ServerSupportsTags", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:LimitedSyncEnabled", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:LimitedSyncWindow", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:ShowRandomColorForLabelsWithoutColor", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:GmailSpecialTags", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:AutodetectFolderNames", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:AllPath", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:SentPath", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:DraftsPath", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:TrashPath", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:SpamPath", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }

            if ((node = protocolNode.SelectSingleNode("accounts:ArchivePath", nsm)) != null) {
                protocolNode.RemoveChild(node);
            }
        }

        /// <summary>
        /// A node's namespace cannot be changed in place. A new CredentialsMode element is
        /// therefore created in the target namespace, given the old InnerText, inserted at the old
        /// position, and the old node is removed. Attributes are not carried over. For example,
        /// alias "protocol" with AccountsNamespaceUri turns protocol:CredentialsMode into an
        /// accounts element at the same child index.
        /// </summary>
        private static void ChangeCredentialsModeNamespace(XmlDocument xml, XmlNode protocolNode, XmlNamespaceManager nsm, string fromNsAlias, string toNsUri = null) {
            XmlNode node;
            // A null or empty alias makes the lookup use an unprefixed CredentialsMode name.
            string fromNsAliasPrefix = String.IsNullOrEmpty(fromNsAlias) ? string.Empty : fromNsAlias + ":";
            if ((node = protocolNode.SelectSingleNode(fromNsAliasPrefix + "CredentialsMode", nsm)) == null) {
                return;
            }

            XmlElement credentialsModeNode = xml.CreateElement("CredentialsMode", toNsUri ?? protocolNode.NamespaceURI);
            credentialsModeNode.InnerText = node.InnerText;

            protocolNode.InsertBefore(credentialsModeNode, node);
            protocolNode.RemoveChild(node);
        }

        private static IEnumerable<XmlNode> GetProtocolNodes(XmlNode xml, XmlNamespaceManager nsm) {
            // ToArray snapshots the matches, so callers can add or remove children while looping
            // over them. A null result from SelectNodes becomes an empty array.
            return xml.SelectNodes("/settings/accounts/account/Account/protocol:Protocol", nsm)?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>();
        }
    }
}
