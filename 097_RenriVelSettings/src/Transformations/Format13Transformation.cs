/*
 * Converts settings between format 12 and format 13. Upgrade only stamps version 13 on a deep
 * clone; downgrade stamps version 12 and deletes every DisableHybridMode element in the accounts
 * namespace, wherever it appears in the document.
 */
using System;
using System.Linq;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 13 - RenriVel 10.3.4200
    /// </summary>
    internal class Format13Transformation : AbstractFormatTransformation
    {
        internal Format13Transformation()
            : base(13, new Version("10.3.4200.0"))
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

            DowngradeHybridMode(outputDocument, nsm);

            return outputDocument;
        }

        /// <summary>
        /// The descendant search spans the whole document; ToArray snapshots the matches so
        /// removals do not disturb the loop.
        /// </summary>
        private void DowngradeHybridMode(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            // account
            foreach (var node in outputDocument.SelectNodes("//accounts:DisableHybridMode", nsm).OfType<XmlNode>().ToArray())
            {
                RemoveNodeIfExists(node);
            }
        }
    }
}
