/*
 * Turns license XML from the server into a read-only object and answers expiry questions about it.
 * ParseFromXml loads the document, requires four header fields and a DESKTOP product item, then
 * reads optional state, version and the two dates. Because the setters are private, values come
 * only from that parse or from the public constructor, which sets LicenseXml alone.
 */
using System.Xml;

namespace Licensing.Zaltavex;

public class ZaltavexLicense
{
    private ZaltavexLicense()
    {
    }

    public static ZaltavexLicense ParseFromXml(string licenseXml)
    {
        var doc = new XmlDocument();
        var xmlns = new XmlNamespaceManager(doc.NameTable);
        // Every ic: prefix in the XPath queries resolves through this mapping to the client
        // namespace, so the license XML may use any prefix or a default namespace for it.
        xmlns.AddNamespace("ic", "zaltavex:license:client");
        doc.Load(new StringReader(licenseXml));

        var license = new ZaltavexLicense { LicenseXml = licenseXml };

        // Each required header field throws if its node is missing; an empty element still yields
        // an empty string.
        license.HwGuid =
            doc.SelectSingleNode("ic:license/ic:header/ic:uid", xmlns)?.InnerText
            ?? throw new ZaltavexLicensingException("uid not found in XML");

        license.Secret =
            doc.SelectSingleNode("ic:license/ic:header/ic:secret", xmlns)?.InnerText
            ?? throw new ZaltavexLicensingException("Secret not found in XML");

        license.CustomerEmail =
            doc.SelectSingleNode("ic:license/ic:header/ic:customeremail", xmlns)?.InnerText
            ?? throw new ZaltavexLicensingException("CustomerEmail not found in XML");

        license.PurchaseId =
            doc.SelectSingleNode("ic:license/ic:header/ic:purchaseid", xmlns)?.InnerText
            ?? throw new ZaltavexLicensingException("PurchaseId not found in XML");

        // State and version are read under an unprefixed licenseinfo root rather than ic:license;
        // a missing node leaves State null and ServerVersion empty.
        license.State = doc.SelectSingleNode("/licenseinfo/state", xmlns)?.InnerText;

        license.ServerVersion = LoadVersion(doc, xmlns);
        license.ProductId = LoadProductId(doc, xmlns);

        license.ExpiresOn = LoadDate(doc, xmlns, "/ic:license/ic:header/ic:expireson");
        license.UpdateExpiresOn = LoadDate(doc, xmlns, "/ic:license/ic:header/ic:updateexpireson");

        return license;
    }

    public ZaltavexLicense(string licenseXml)
    {
        LicenseXml = licenseXml;
    }

    private static string LoadProductId(XmlNode xml, XmlNamespaceManager ns)
    {
        // The leading // searches the whole document; the DESKTOP item is required, but its
        // productid child is not, giving null when absent.
        var desktopLicenseItemNode = xml.SelectSingleNode("//ic:license/ic:group/ic:item[ic:productcode=\"DESKTOP\"]", ns)
            ?? throw new ZaltavexLicensingException("productcode not found in XML");
        return desktopLicenseItemNode.SelectSingleNode("ic:productid", ns)?.InnerText;
    }

    private static string LoadVersion(XmlNode xml, XmlNamespaceManager ns)
    {
        var versionNode = xml.SelectSingleNode("/licenseinfo/version", ns);
        if (versionNode == null)
        {
            return string.Empty;
        }

        var version = versionNode.InnerText;
        // Cuts at the first opening bracket and trims, so "7.2.1 (build 55)" becomes "7.2.1"; text
        // without a bracket is kept as is.
        var bracketIndex = version.IndexOf('(');
        if (bracketIndex != -1)
        {
            version = version[..bracketIndex].Trim().ToString();
        }

        return version;
    }

    private static DateTime? LoadDate(XmlNode xml, XmlNamespaceManager ns, string xpath)
    {
        var node = xml.SelectSingleNode(xpath, ns);
        // A missing node gives null; otherwise DateTime.Parse uses the current culture and throws
        // FormatException on text it cannot read, which aborts the whole parse.
        if (node?.InnerText == null)
        {
            return null;
        }

        return DateTime.Parse(node.InnerText);
    }

    public string LicenseXml { get; private set; }
    public string HwGuid { get; private set; }
    public string ProductId { get; private set; }
    public string ServerVersion { get; private set; }
    public string CustomerEmail { get; private set; }
    public string Secret { get; private set; }
    public DateTime? ExpiresOn { get; private set; }
    public DateTime? UpdateExpiresOn { get; private set; }
    public string State { get; private set; }
    public string PurchaseId { get; private set; }

    /// <remarks>
    /// License with neither expiresOn nor updateExpiresOn is considered to be valid indefinitely.
    /// </remarks>
    public bool IsExpired()
    {
        // ExpiresOn wins when both are set; with ExpiresOn null and UpdateExpiresOn set, expiry
        // falls at UpdateExpiresOn.
        var expirationDate = ExpiresOn ?? UpdateExpiresOn ?? DateTime.MaxValue;

        return DateTime.UtcNow >= expirationDate;
    }

    public string ExpirationDate
    {
        get
        {
            // Evaluation licenses show only the date of ExpiresOn, or an empty string, ignoring
            // UpdateExpiresOn; other licenses fall back through ExpiresOn, UpdateExpiresOn, then a
            // fixed far-future text.
            if (State == "evaluation")
            {
                return ExpiresOn?.Date.ToShortDateString() ?? "";
            }

            if (ExpiresOn is not null)
            {
                return ExpiresOn.Value.ToShortDateString();
            }

            if (UpdateExpiresOn is not null)
            {
                return UpdateExpiresOn.Value.ToShortDateString();
            }

            return "9999/01/01";
        }
    }
}
