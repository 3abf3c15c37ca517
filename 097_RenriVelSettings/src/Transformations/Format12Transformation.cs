/*
 * Converts settings between format 11 and format 12, each direction on a deep clone. In format 12
 * the crypted element sits directly under /settings instead of inside /settings/accounts; upgrade
 * moves it up and also rewrites the calendar default view SingleDay View to Day View. Downgrade
 * stamps version 11 and moves crypted back to be the first child of accounts.
 */
using System;
using System.Xml;

namespace RenriVel.Settings.Transformations
{
    /// <summary>
    /// Format version 12 - RenriVel 10.3.3250
    /// </summary>
    internal class Format12Transformation : AbstractFormatTransformation
    {
        internal Format12Transformation()
            : base(12, new Version("10.3.3250.0"))
        {

        }

        internal override XmlDocument UpgradeToVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion);

            UpgradeEncryption(outputDocument, nsm);
            UpgradeSettings(outputDocument, nsm);

            return outputDocument;
        }

        internal override XmlDocument DowngradeFromVersion(XmlDocument inputDocument)
        {
            var outputDocument = (XmlDocument)inputDocument.CloneNode(deep: true);
            var nsm = CreateNamespaceManager(outputDocument);

            ChangeVersion(outputDocument, FormatVersion - 1);

            DowngradeEncryption(outputDocument, nsm);

            return outputDocument;
        }

        private void DowngradeEncryption(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            var crypted = outputDocument.SelectSingleNode("/settings/crypted", nsm);
            var accounts = outputDocument.SelectSingleNode("/settings/accounts", nsm);
            if (crypted != null && accounts != null)
            {
                // InsertBefore with a node already in the document detaches it from /settings
                // first, so this moves rather than copies; if accounts has no children, FirstChild
                // is null and the node is appended.
                accounts.InsertBefore(crypted, accounts.FirstChild);
            }
        }
        private void UpgradeEncryption(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            var crypted = outputDocument.SelectSingleNode("/settings/accounts/crypted", nsm);
            var settings = outputDocument.SelectSingleNode("/settings", nsm);
            if (crypted != null && settings != null)
            {
                // Moves crypted out of accounts to sit right after the first child of /settings.
                // Example: with general-settings first and accounts second, crypted lands between
                // them.
                settings.InsertAfter(crypted, settings.FirstChild);
            }
        }

        private void UpgradeSettings(XmlDocument outputDocument, XmlNamespaceManager nsm)
        {
            var calendarDefaultView = outputDocument.SelectSingleNode("//settings/general-settings/CalendarDefaultView", nsm);
            // Only the exact text SingleDay View is rewritten; other values and a missing element
            // are left alone.
            if (calendarDefaultView != null && calendarDefaultView.InnerText == "SingleDay View")
            {
                calendarDefaultView.InnerText = "Day View";
            }
        }
    }
}
