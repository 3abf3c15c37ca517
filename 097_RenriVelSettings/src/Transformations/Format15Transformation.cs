/*
 * Converts settings between format 14 and format 15 by replacing one general setting with another.
 * Upgrade turns the boolean UseMainEmailAddressOfAccountForReplyAndForward into
 * EmailForRepliesAndForwards, true giving 2 and anything else 3; downgrade turns 2 back into true
 * and every other value into false. In both directions the allow-edit attribute carries over: the
 * new node gets allowEdit false only when the old attribute text was exactly false.
 */
using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 15 - RenriVel release 10.5.0 and later
    /// </summary>
    internal class Format15Transformation : AbstractFormatTransformation
    {
        internal Format15Transformation()
            : base(15, new Version("10.5.0.0"))
        {
        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion);

            UpgradeEmailForRepliesAndForwards(outputDocument);
            return outputDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion - 1);

            DowngradeEmailForRepliesAndForwards(outputDocument);
            return outputDocument;
        }
        private void UpgradeEmailForRepliesAndForwards(XmlDocument outputDocument)
        {
            var replaceNode = outputDocument.SelectSingleNode("//settings/general-settings/UseMainEmailAddressOfAccountForReplyAndForward");
            if (replaceNode == null)
            {
                return;
            }

            // Only the exact lowercase text true counts; True, 1 or an empty value map to 3 below.
            var useMainAccountEmailAddressForRepliesAndForwards = replaceNode.InnerText == "true";
            var allowEditUpgrade = replaceNode.Attributes?["allow-edit"]?.Value;

            // The old node is removed before AddNode creates its replacement, so its value and
            // allow-edit are read first.
            RemoveNodeIfExists(replaceNode);

            var value = useMainAccountEmailAddressForRepliesAndForwards ? "2" : "3";

            // Example: an old node with allow-edit false and text true becomes
            // EmailForRepliesAndForwards 2 with allowEdit false; a missing attribute gives null,
            // which is not false, so allowEdit is true.
            AddNode(outputDocument, "EmailForRepliesAndForwards", value, allowEdit: allowEditUpgrade != "false");
        }

        private void DowngradeEmailForRepliesAndForwards(XmlDocument outputDocument)
        {
            var replaceNode = outputDocument.SelectSingleNode("//settings/general-settings/EmailForRepliesAndForwards");
            if (replaceNode == null)
            {
                return;
            }

            var value = replaceNode.InnerText;
            var allowEditDowngrade = replaceNode.Attributes?["allow-edit"]?.Value;

            RemoveNodeIfExists(replaceNode);

            // Anything other than 2 becomes false, so a downgrade followed by an upgrade turns,
            // for example, 1 into 3.
            var useMainAccountEmailAddressForRepliesAndForwards = value == "2" ? "true" : "false";

            AddNode(outputDocument, "UseMainEmailAddressOfAccountForReplyAndForward", useMainAccountEmailAddressForRepliesAndForwards, allowEdit: allowEditDowngrade != "false");
        }
    }
}
