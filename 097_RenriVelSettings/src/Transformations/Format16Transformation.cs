/*
 * Converts settings between format 15 and format 16. Upgrade only stamps version 16 on a deep
 * clone. Downgrade stamps version 15 and strips or rewrites format 16 content: contextual reply
 * and MCP settings, current-account search folders, rule invocations, notification settings, swipe
 * action 11, filtered global folder inclusion flags, SaveSentReplyToOriginalFolder, DAV and
 * MSGraph subaccounts, and the shortcuts block. Most helpers share the namespace manager created
 * at the start of the downgrade; RemoveFilteredGlobalFoldersInclusion builds its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 16 - RenriVel release 10.99.0
    /// </summary>
    internal class Format16Transformation : AbstractFormatTransformation
    {
        internal Format16Transformation()
            : base(16, new Version("10.99.0.0"))
        {
        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            ChangeVersion(outputDocument, FormatVersion);

            return outputDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var namespaceManager = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion - 1);

            // Overload taking the document and an absolute XPath under /settings/general-settings.
            RemoveNodeIfExists(outputDocument, "/settings/general-settings/EnableContextualReplies");
            RemoveNodeIfExists(outputDocument, "/settings/general-settings/EnableMCP");
            RemoveNodeIfExists(outputDocument, "/settings/general-settings/MCPSecret");
            RemoveNodeIfExists(outputDocument, "/settings/general-settings/LogMcp");

            // Search folders and rules are rewritten in place rather than removed.
            DowngradeSearchFolderCurrentAccount(outputDocument);
            DowngradeRuleInvocations(outputDocument);

            DowngradeMailNotifications(outputDocument, namespaceManager);
            DowngradeMailSwipeActions(outputDocument);

            RemoveFilteredGlobalFoldersInclusion(outputDocument);
            RemoveLocalFoldersFilteredGlobalFoldersInclusion(outputDocument);
            RemoveSaveSentReplyToOriginalFolder(outputDocument);
            RemoveDavAndMSGraphSubaccounts(outputDocument, namespaceManager);

            // The shortcuts element goes last, with its whole subtree.
            RemoveNodeIfExists(outputDocument.SelectSingleNode("/settings/shortcuts"));
            return outputDocument;
        }

        private void DowngradeRuleInvocations(XmlDocument outputDocument)
        {
            foreach (XmlNode node in outputDocument.SelectNodes("/settings/rules/rule/invocation"))
            {
                // Every invocation ends up as OnSend or OnReceive: text equal to OnSend ignoring
                // case and surrounding whitespace becomes OnSend, anything else, including empty
                // text, becomes OnReceive. Example: " onsend " gives OnSend.
                node.InnerText = "OnSend".Equals(node.InnerText?.Trim(), StringComparison.OrdinalIgnoreCase)
                    ? "OnSend"
                    : "OnReceive";
            }
        }

        private void RemoveDavAndMSGraphSubaccounts(XmlDocument outputDocument, XmlNamespaceManager namespaceManager)
        {
            // Selects subaccounts whose Type child is DAV-Delegated-Account or MSGRAPH-Subaccount,
            // snapshotted with ToArray before removal. After each removal the parent Subaccounts
            // element is removed too once it has no Subaccount child left. Example: a container
            // with two DAV subaccounts keeps itself after the first removal and is removed after
            // the second; one that also holds another type keeps its container.
            foreach (var subaccountNode in outputDocument.SelectNodes("//accounts:Subaccounts/accounts:Subaccount[accounts:Type='DAV-Delegated-Account' or accounts:Type='MSGRAPH-Subaccount']", namespaceManager)?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>())
            {
                // The parent is read before the removal, which detaches the node from it.
                var subaccounts = subaccountNode.ParentNode;
                RemoveNodeIfExists(subaccountNode);

                if (subaccounts?.SelectSingleNode("accounts:Subaccount", namespaceManager) == null)
                {
                    RemoveNodeIfExists(subaccounts);
                }
            }
        }

        private void RemoveSaveSentReplyToOriginalFolder(XmlDocument outputDocument)
        {
            // Unprefixed path: for each Account, its SaveSentReplyToOriginalFolder child is
            // removed through the overload taking a parent node and a relative name.
            foreach (XmlNode account in outputDocument.SelectNodes("/settings/accounts/account/Account"))
            {
                RemoveNodeIfExists(account, "SaveSentReplyToOriginalFolder");
            }
        }

        private void DowngradeMailSwipeActions(XmlDocument outputDocument)
        {
            var swipeLeftNode = outputDocument.SelectSingleNode("/settings/general-settings/MailSwipeLeftAction");
            // Value 11 is replaced: 2 for a left swipe, 0 for a right swipe; any other value
            // stays.
            if (swipeLeftNode != null && swipeLeftNode.InnerText == "11")
            {
                swipeLeftNode.InnerText = "2";
            }

            var swipeRightNode = outputDocument.SelectSingleNode("/settings/general-settings/MailSwipeRightAction");
            if (swipeRightNode != null && swipeRightNode.InnerText == "11")
            {
                swipeRightNode.InnerText = "0";
            }
        }

        private void DowngradeSearchFolderCurrentAccount(XmlDocument outputDocument)
        {
            // For each search folder with a current-account child, any existing accounts element
            // is replaced by a new one holding a single account built from the non-blank uid, name
            // and email children of current-account, in that order; current-account is then
            // deleted. Folders without current-account are skipped unchanged.
            foreach (XmlNode searchFolderNode in outputDocument.SelectNodes("//settings/search-folders/search-folder"))
            {
                var currentAccount = searchFolderNode.SelectSingleNode("current-account");
                if (currentAccount == null)
                {
                    continue;
                }

                var accountsNode = searchFolderNode.SelectSingleNode("accounts");
                if (accountsNode != null)
                {
                    RemoveNodeIfExists(accountsNode);
                }

                var accounts = outputDocument.CreateElement("accounts");
                var account = outputDocument.CreateElement("account");

                foreach (var fieldName in new[] { "uid", "name", "email" })
                {
                    // The string indexer returns the first child element with that name, or null
                    // when there is none.
                    var fieldNode = currentAccount[fieldName];
                    if (fieldNode == null)
                    {
                        continue;
                    }

                    var value = fieldNode.InnerText;
                    // Blank fields are dropped, so the account may end up empty. Example: uid and
                    // email set, name blank gives an account with uid then email children.
                    if (string.IsNullOrWhiteSpace(value))
                    {
                        continue;
                    }

                    var downgradedNode = outputDocument.CreateElement(fieldName);
                    downgradedNode.InnerText = value;
                    account.AppendChild(downgradedNode);
                }

                accounts.AppendChild(account);
                // The rebuilt accounts element is appended as the folder's last child.
                searchFolderNode.AppendChild(accounts);

                RemoveNodeIfExists(currentAccount);
            }
        }

        private void DowngradeMailNotifications(XmlDocument outputDocument, XmlNamespaceManager namespaceManager)
        {
            // Removes sixteen general-settings entries by name, first match only for each.
            foreach (var nodeName in new[]
            {
                "GroupNewMailNotificationsOver",
                "GroupNewMailNotificationsByAccount",
                "DefaultMailNotificationClassificationBlacklist",
                "DefaultMailNotificationActions",
                "notification_UnsnoozedMailNotificationHandler_popup",
                "notification_UnsnoozedMailNotificationHandler_notifyIcon",
                "notification_UnsnoozedMailNotificationHandler_playSound",
                "notification_WatchForReplyNotificationHandler_popup",
                "notification_WatchForReplyNotificationHandler_playSound",
                "notification_ChatChannelMessageNotificationHandler_popup",
                "notification_ChatChannelMessageNotificationHandler_notifyIcon",
                "notification_ChatChannelMessageNotificationHandler_playSound",
                "notification_BackupFinishedNotificationHandler_popup",
                "notification_BackupFinishedNotificationHandler_playSound",
                "notification_ScheduleObjectReminderNotificationHandler_popup",
                "notification_ScheduleObjectReminderNotificationHandler_playSound",
            })
            {
                RemoveNodeIfExists(outputDocument.SelectSingleNode("//settings/general-settings/" + nodeName));
            }

            // First pass removes the unprefixed names under each Account; the namespace-wide sweep
            // that follows catches accounts-namespace copies anywhere in the document.
            foreach (var accountNode in GetAccountNodes(outputDocument, namespaceManager))
            {
                RemoveNodeIfExists(accountNode, "NotificationsClassificationBlacklist");
                RemoveNodeIfExists(accountNode, "CustomNotificationActions");
            }

            // Union of two descendant searches, snapshotted with ToArray before removal; a null
            // list becomes empty.
            foreach (var nodeToRemove in outputDocument.SelectNodes("//accounts:NotificationsClassificationBlacklist | //accounts:CustomNotificationActions", namespaceManager)?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>())
            {
                RemoveNodeIfExists(nodeToRemove);
            }

            foreach (var protocolNode in GetProtocolNodes(outputDocument, namespaceManager))
            {
                // Relative path from each Protocol: only ShowNotificationsForLabels is removed,
                // and GmailSpecialTags itself stays.
                RemoveNodeIfExists(protocolNode, "accounts:GmailSpecialTags/accounts:ShowNotificationsForLabels");
            }
        }

        /// <summary>
        /// Returns an array rather than the node list, so callers can remove children while
        /// looping; a null list gives an empty array.
        /// </summary>
        private static IEnumerable<XmlNode> GetAccountNodes(XmlNode xml, XmlNamespaceManager namespaceManager)
        {
            return xml.SelectNodes("/settings/accounts/account/Account", namespaceManager)?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>();
        }

        private static IEnumerable<XmlNode> GetProtocolNodes(XmlNode xml, XmlNamespaceManager namespaceManager)
        {
            return xml.SelectNodes("/settings/accounts/account/Account/protocol:Protocol", namespaceManager)?.Cast<XmlNode>().ToArray() ?? Array.Empty<XmlNode>();
        }

        /// <summary>
        /// Removes IncludeInFilteredGlobalFolders at three levels: unprefixed directly under each
        /// Account, and in the accounts namespace under any Protocol and any Subaccount.
        /// </summary>
        private void RemoveFilteredGlobalFoldersInclusion(XmlDocument outputDocument)
        {
            var namespaceManager = CreateNamespaceManager(outputDocument);

            foreach (XmlNode accountNode in outputDocument.SelectNodes("/settings/accounts/account/Account/IncludeInFilteredGlobalFolders", namespaceManager))
            {
                RemoveNodeIfExists(accountNode);
            }

            foreach (XmlNode protocolNode in outputDocument.SelectNodes("//protocol:Protocol/accounts:IncludeInFilteredGlobalFolders", namespaceManager))
            {
                RemoveNodeIfExists(protocolNode);
            }

            foreach (XmlNode subaccountNode in outputDocument.SelectNodes("//accounts:Subaccount/accounts:IncludeInFilteredGlobalFolders", namespaceManager))
            {
                RemoveNodeIfExists(subaccountNode);
            }
        }

        private void RemoveLocalFoldersFilteredGlobalFoldersInclusion(XmlDocument outputDocument)
        {
            // The same setting name is removed from both general-settings and server-settings,
            // first match in each.
            RemoveNodeIfExists(outputDocument.SelectSingleNode("/settings/general-settings/IncludeLocalFoldersInFilteredGlobalFolders"));
            RemoveNodeIfExists(outputDocument.SelectSingleNode("/settings/server-settings/IncludeLocalFoldersInFilteredGlobalFolders"));
        }
    }
}
