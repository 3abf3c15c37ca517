/*
 * Parses a license XML string once, in the constructor, into read-only fields, and builds a
 * validity message from them. The hardware guid and the product id of the item whose product code
 * is DESKTOP are required, and the constructor throws if either node is missing. The version,
 * expiry dates and state are optional and stay null when absent. LicenseString then picks which
 * stored date to report.
 */
using System;
using System.Xml;
using System.IO;
using RenriVel.Resources;

namespace RenriVel.Licensing
{
    public class ZaltavexLicense
    {
        private string licenseXML;

        private string hwGuid;

        private string productId;

        private string serverVersion;

        private string expires_on;

        private string update_expires_on;

        private string state;

        public string LicenseXML
        {
            get { return licenseXML; }
        }

        public string HwGuid
        {
            get { return hwGuid; }
        }

        public string ProductId
        {
            get { return productId; }
        }

        public string ServerVersion
        {
            get { return serverVersion; }
        }

        public ZaltavexLicense(string licenseXML)
        {
            this.licenseXML = licenseXML;
            XmlDocument licenseDoc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or entities
            // referenced by the license text.
            licenseDoc.XmlResolver = null;
            XmlNamespaceManager icNamespace = new XmlNamespaceManager(licenseDoc.NameTable);
            // Elements under the license node sit in this namespace and need the ic prefix in
            // XPath. Unprefixed steps such as licenseinfo and version match only elements with no
            // namespace.
            icNamespace.AddNamespace("ic", "zaltavex:license:client");

            licenseDoc.Load(new StringReader(licenseXML));
            XmlReader reader = XmlReader.Create(new StringReader(licenseXML));

            XmlNode versionNode = licenseDoc.SelectSingleNode("/licenseinfo/version", icNamespace);
            if (versionNode != null)
            {
                serverVersion = versionNode.InnerText;
                // Drops everything from the first parenthesis on and trims, so "3.2.1 (build 7)"
                // becomes "3.2.1". Text without a parenthesis is kept whole.
                int pos = serverVersion.IndexOf('(');
                if (pos != -1)
                {
                    serverVersion = serverVersion.Substring(0, pos).Trim();
                }
            }

            // The predicate keeps the first item whose productcode child text is exactly DESKTOP.
            // Items with other codes are ignored.
            XmlNode productCodeNode = licenseDoc.SelectSingleNode("/licenseinfo/info/ic:license/ic:group/" +
                "ic:item[ic:productcode=\"DESKTOP\"]", icNamespace);

            if (productCodeNode == null)
            {
                throw new Exception(Licensing_base.ZaltavexProductNotFound);
            }

            // Although this path has no leading slash, it is evaluated from the document node, so
            // it resolves like the absolute paths used elsewhere.
            XmlNode guidNode = licenseDoc.SelectSingleNode("licenseinfo/info/ic:license/ic:header/ic:guid",
                icNamespace);

            if (guidNode == null)
            {
                throw new Exception("Hwguid not found.");
            }

            hwGuid = guidNode.InnerText;
            productId = productCodeNode.SelectSingleNode("ic:productid", icNamespace).InnerText;

            // The same variable is reused for three independent optional lookups. Each field is
            // assigned only when its node exists.
            XmlNode expires_on_node = licenseDoc.SelectSingleNode("/licenseinfo/expires_on", icNamespace);
            if (expires_on_node != null)
            {
                expires_on = expires_on_node.InnerText;
            }

            expires_on_node = licenseDoc.SelectSingleNode("/licenseinfo/update_expires_on", icNamespace);
            if (expires_on_node != null)
            {
                update_expires_on = expires_on_node.InnerText;
            }

            expires_on_node = licenseDoc.SelectSingleNode("/licenseinfo/state", icNamespace);
            if (expires_on_node != null)
            {
                state = expires_on_node.InnerText;
            }
        }

        public string LicenseString
        {
            get
            {
                // Priority order: an evaluation state or any expires_on reports expires_on,
                // otherwise update_expires_on is reported, and otherwise a fixed fallback is
                // reported. All four branches format the same resource message.
                if (!string.IsNullOrEmpty(state) && state == "evaluation")
                {
                    return string.Format(Licensing_base.ZaltavexYourLicenseIsValid, expires_on ?? "");
                }
                else if (!string.IsNullOrEmpty(expires_on))
                {
                    return string.Format(Licensing_base.ZaltavexYourLicenseIsValid, expires_on ?? "");
                }
                else if (!string.IsNullOrEmpty(update_expires_on))
                {
                    return string.Format(Licensing_base.ZaltavexYourLicenseIsValid, update_expires_on ?? "");
                }
                else
                {
                    return string.Format(Licensing_base.ZaltavexYourLicenseIsValid, "9999/01/01");
                }
            }
        } 
    }
}
