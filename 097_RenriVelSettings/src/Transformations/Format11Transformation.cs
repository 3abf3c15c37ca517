/*
 * Converts settings between format 10 and format 11. Upgrade only stamps version 11 on a deep
 * clone. Downgrade stamps version 10 and, under each account's Protocol element, deletes the
 * Subaccounts block and the delegated-account, public-folder and ignored-path settings.
 */
using System;
using System.Linq;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 11 - RenriVel 10.0.1
    /// </summary>
    internal class Format11Transformation : AbstractFormatTransformation
    {
        internal Format11Transformation()
            : base(11, new Version("10.0.1.0"))
        {

        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion);
            return outputDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion - 1);
            // Both steps use the protocol and accounts prefixes, which must be known to nsm for
            // the XPath queries to resolve.
            DowngradeSubaccounts(outputDocument, nsm);
            DowngradeImapAccounts(outputDocument, nsm);

            return outputDocument;
        }

        /// <summary>
        /// Absolute path: every Subaccounts element directly under
        /// /settings/accounts/account/Account/protocol:Protocol is removed, not just the first.
        /// </summary>
        private void DowngradeSubaccounts(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // Subaccounts
            foreach (var subaccounts in outputDocument.SelectNodes("/settings/accounts/account/Account/protocol:Protocol/accounts:Subaccounts", nsm).OfType<XmlNode>())
            {
                RemoveNodeIfExists(subaccounts);
            }
        }

        private void DowngradeImapAccounts(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // IMAP ACCOUNTS
            foreach (var protocol in outputDocument.SelectNodes("/settings/accounts/account/Account/protocol:Protocol", nsm).OfType<XmlNode>())
            {
                // Lookups are relative to the current Protocol, so each removes at most one
                // element from that account only.
                RemoveNodeIfExists(protocol.SelectSingleNode("accounts:AutodetectDelegatedAccounts", nsm));
                RemoveNodeIfExists(protocol.SelectSingleNode("accounts:AutodetectPublicFolders", nsm));
                RemoveNodeIfExists(protocol.SelectSingleNode("accounts:DelegatedAccountPaths", nsm));
                RemoveNodeIfExists(protocol.SelectSingleNode("accounts:PublicFolderPaths", nsm));
                RemoveNodeIfExists(protocol.SelectSingleNode("accounts:IgnoredPaths", nsm));
                
            }
        }
    }
}
