/*
 * Converts settings between format 13 and format 14. Upgrade stamps version 14 and rewrites an
 * UndoSend value of 8 to 7; downgrade only stamps version 13 and leaves UndoSend unchanged.
 */
using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 14 - RenriVel release 10.4.4410 and later
    /// </summary>
    internal class Format14Transformation : AbstractFormatTransformation
    {
        internal Format14Transformation()
            : base(14, new Version("10.4.4410.0"))
        {

        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion);

            var node = outputDocument.SelectSingleNode("//settings/general-settings/UndoSend");
            // Exact text match on the first UndoSend under general-settings; a missing node or any
            // other value is left as is. Example: 8 becomes 7, 5 stays 5.
            if (node != null && node.InnerText == "8")
            {
                node.InnerText = "7";
            }

            return outputDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion - 1);

            return outputDocument;
        }
    }
}
