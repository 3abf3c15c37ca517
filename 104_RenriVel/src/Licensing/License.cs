using RenriVel.Streams;
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Xml;

namespace RenriVel.Licensing;

/// <summary>
/// License
/// </summary>
public record License
{
    /// <summary>
    /// Name
    /// </summary>
    public readonly string Name;

    /// <summary>
    /// Organization
    /// </summary>
    public readonly string Organization;

    /// <summary>
    /// Issue date
    /// </summary>
    public readonly DateTime IssueDate;

    /// <summary>
    /// Expiration date
    /// </summary>
    public readonly DateTime ExpirationDate;

    /// <summary>
    /// Number of users
    /// </summary>
    public readonly int NumberOfUsers;

    /// <summary>
    /// Highest allowed version
    /// </summary>
    public readonly string HighestAllowedVersion;

    /// <summary>
    /// Allowed major version
    /// </summary>
    public readonly string? AllowedMajorVersion;

    /// <summary>
    /// The actual license type. Though, nowadays we use the <see cref="TypeAsString"/>.
    /// </summary>
    public readonly LicenseType Type;
    /// <summary>
    /// License type in its string format.
    /// </summary>
    public readonly string TypeAsString;
    /// <summary>
    /// A license can be of custom type now, hence only its name will be shown in the user interface.
    /// </summary>
    public readonly string? TypeDisplayedValue;
    /// <summary>
    /// Can be <see langword="null"/>, <c>true</c> or <c>false</c> from the XML license. Try to use <see cref="HasLifetime"/> for a more accurate value using both this field and <see cref="Type"/>.
    /// </summary>
    private readonly bool? hasLifetimeInXml;

    /// <summary>
    /// Has lifetime?
    /// </summary>
    public bool HasLifetime => hasLifetimeInXml == true || Type == LicenseType.NormalWithLifetimeUpdates;
    /// <summary>
    /// Expired?
    /// </summary>
    public bool Expired => DateTime.UtcNow > ExpirationDate || DateTime.UtcNow < IssueDate;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="name">Name</param>
    /// <param name="organization">Organization</param>
    /// <param name="issueDate">Issue date</param>
    /// <param name="expirationDate">Expiration date</param>
    /// <param name="numberOfUsers">Number of users</param>
    /// <param name="highestAllowedVersion">Highest allowed version</param>
    /// <param name="allowedMajorVersion">Allowed major version</param>
    /// <param name="type">The actual license type. Though, nowadays we use the <see cref="TypeAsString"/>.</param>
    /// <param name="typeAsString">License type in its string format.</param>
    /// <param name="typeDisplayedValue">A license can be of custom type now, hence only its name will be shown in the user interface.</param>
    /// <param name="hasLifetime">
    /// Can be <see langword="null"/> or <see cref="bool"/>.
    /// <para xml:space="preserve">If the given <paramref name="type"/> is a <see cref="LicenseType.NormalWithLifetimeUpdates"/>, 
    /// then it does not matter which <paramref name="hasLifetime"/> value we give. 
    /// This means a product has lifetime and no expiration.</para>
    /// </param>
    public License(string name, string organization, DateTime issueDate, DateTime expirationDate, int numberOfUsers, string highestAllowedVersion, string? allowedMajorVersion, LicenseType type, string typeAsString = "Unknown", string? typeDisplayedValue = null, bool? hasLifetime = null)
    {
        Name = name;
        Organization = organization;
        IssueDate = issueDate;
        ExpirationDate = expirationDate;
        NumberOfUsers = numberOfUsers;
        HighestAllowedVersion = highestAllowedVersion;
        AllowedMajorVersion = allowedMajorVersion;
        Type = type;
        TypeAsString = typeAsString;
        TypeDisplayedValue = typeDisplayedValue;

        this.hasLifetimeInXml = hasLifetime;
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="name">Name</param>
    /// <param name="organization">Organization</param>
    /// <param name="issueDate">Issue date</param>
    /// <param name="expirationDate">Expiration date</param>
    /// <param name="numberOfUsers">Number of users</param>
    /// <param name="highestAllowedVersion">Highest allowed version</param>
    /// <param name="type">Type</param>
    public License(string name, string organization, DateTime issueDate, DateTime expirationDate, int numberOfUsers, string highestAllowedVersion, LicenseType type) :
        this(name, organization, issueDate, expirationDate, numberOfUsers, highestAllowedVersion, null, type)
    {
    }

    /// <summary>
    /// Returns a represenation of the <see cref="License"/> in a format that is later parsed by <see cref="License.ParseFromXml"/>.
    /// </summary>
    /// <returns>XML represenation of the license that can later be used for compressing and encrypting.</returns>
    public string GenerateLicenseXML()
    {
        // GenerateLicenseXML writes only Type, Name, Organization, both dates, seat count and
        // highest version, so AllowedMajorVersion and HasLifetime do not survive a write and a
        // later ParseFromXml.
        StringWriter stringWriter = new();

        XmlTextWriter writer = new(stringWriter)
        {

        };
        writer.WriteStartElement("License");

        // Type
        writer.WriteStartElement("Type");
        
        // The DisplayedValue attribute is written only when it is set, and ParseFromXml reads it
        // back as null when it is absent.
        if (this.TypeDisplayedValue != null)
            writer.WriteAttributeString("DisplayedValue", this.TypeDisplayedValue);

        // The stored string is written, not the enum, so a custom type name round-trips even
        // though it maps to Unknown.
        writer.WriteString(this.TypeAsString);
        writer.WriteEndElement();

        // Name
        writer.WriteElementString("Name", this.Name);

        // Organization
        writer.WriteElementString("Organization", this.Organization);

        // Issue date
        writer.WriteElementString("IssueDate", this.IssueDate.ToString("yyyy-MM-dd"));

        // Expiration date
        writer.WriteElementString("ExpirationDate", this.ExpirationDate.ToString("yyyy-MM-dd"));

        // Number of users
        writer.WriteElementString("NumberOfUsers", this.NumberOfUsers.ToString());

        // Highest allowed version
        writer.WriteElementString("HighestAllowedVersion", this.HighestAllowedVersion);

        writer.WriteEndElement();
        writer.Close();

        return stringWriter.ToString();
    }

    /// <summary>
    /// Returns a string representation of the <see cref="LicenseType"/>, but using a pre-defined format.
    /// </summary>
    /// <returns>The value in <paramref name="type"/> if being one of the known types like <see cref="LicenseType.Normal"/>, otherwise the string <c>Unknown</c>.</returns>
    public static string LicenseTypeToString(LicenseType type)
    {
        // These strings must match LicenseTypeFromString exactly, because the parser maps Type
        // text back through that method.
        return type switch
        {
            LicenseType.Normal => "Normal",
            LicenseType.NormalWithLifetimeUpdates => "Normal with Lifetime Updates",
            LicenseType.Free => "Free",
            LicenseType.NotForResale => "Not For Resale",
            LicenseType.Subscription => "Subscription",
            LicenseType.Demo => "Demo",
            _ => "Unknown",
        };
    }

    /// <summary>
    /// Returns an instance of an enum value based on the <paramref name="type"/> string.
    /// </summary>
    /// <param name="type">String representation of the <see cref="LicenseType"/></param>
    /// <returns>The enum equivalent of the value in <paramref name="type"/>.</returns>
    public static LicenseType LicenseTypeFromString(string type)
    {
        // The match is exact and case-sensitive, so "normal" or extra whitespace gives Unknown.
        return type switch
        {
            "Normal" => LicenseType.Normal,
            "Normal with Lifetime Updates" => LicenseType.NormalWithLifetimeUpdates,
            "Free" => LicenseType.Free,
            "Not For Resale" => LicenseType.NotForResale,
            "Subscription" => LicenseType.Subscription,
            "Demo" => LicenseType.Demo,
            _ => LicenseType.Unknown,
        };
    }

    /// <summary>
    /// Parses the given XML data and returns a <see cref="License"/> object.
    /// </summary>
    /// <param name="data">XML internal format for our licenses.</param>
    /// <returns>A <see cref="License"/> object built from the XML data given.</returns>
    public static License? ParseFromXml(string data)
    {
        XmlTextReader reader = new(new StringReader(data)) { DtdProcessing = DtdProcessing.Prohibit };

        string name = string.Empty;
        string organization = string.Empty;
        // These defaults stay when an element is missing; MinValue dates make Expired true as soon
        // as the current time is past the minimum date, and a missing seat count stays
        // int.MinValue.
        DateTime issueDate = DateTime.MinValue;
        DateTime expirationDate = DateTime.MinValue;
        int numberOfUsers = int.MinValue;
        string highestAllowedVersion = string.Empty;
        LicenseType type = LicenseType.Unknown;
        string typeAsString = string.Empty;
        string? typeDisplayedValue = null;
        string? allowedMajorVersion = null;
        bool? hasLifetime = null;

        bool isLicense = false;
        string currentElement = string.Empty;

        while (reader.Read())
        {
            switch (reader.NodeType)
            {
                case XmlNodeType.Element:
                    // Text is matched against the most recent start element, so text that follows
                    // a closing tag is still credited to that element.
                    currentElement = reader.Name;

                    // This is true for any element other than lowercase "license", including the
                    // root "License", so any document with at least one element produces a
                    // License.
                    if (currentElement != "license")
                    {
                        isLicense = true;
                    }

                    if (currentElement == "Type")
                    {
                        // The attribute has to be read here, while the reader is still on the Type
                        // element; once it has moved to the text node the attribute is gone.
                        typeDisplayedValue = reader.GetAttribute("DisplayedValue");
                    }

                    break;
                case XmlNodeType.Text:
                    if (currentElement == "Name")
                    {
                        name = reader.Value;
                    }
                    else if (currentElement == "Organization")
                    {
                        organization = reader.Value;
                    }
                    else if (currentElement == "IssueDate")
                    {
                        // A malformed date throws FormatException, and a malformed seat count in
                        // Convert.ToInt32 does the same, rather than returning null.
                        issueDate = DateTime.ParseExact(reader.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                    else if (currentElement == "ExpirationDate")
                    {
                        expirationDate = DateTime.ParseExact(reader.Value, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    }
                    else if (currentElement == "NumberOfUsers")
                    {
                        numberOfUsers = Convert.ToInt32(reader.Value);
                    }
                    else if (currentElement == "HighestAllowedVersion")
                    {
                        highestAllowedVersion = reader.Value;
                    }
                    else if (currentElement == "AllowedMajorVersion")
                    {
                        allowedMajorVersion = reader.Value;
                    }
                    else if(currentElement == "Type")
                    {
                        typeAsString = reader.Value;
                        type = LicenseTypeFromString(typeAsString);
                    }
                    else if (currentElement == "HasLifetime")
                    {
                        // Only true/1 and false/0 are recognised, in any letter case; anything
                        // else leaves the value null, and HasLifetime then depends on Type alone.
                        hasLifetime = reader.Value.ToLowerInvariant() switch
                        {
                            "true" or "1" => true,
                            "false" or "0" => false,
                            _ => null
                        };
                    }
                    break;
            }
        }

        if (!isLicense)
        {
            return null;
        }

        return new License(name, organization, issueDate, expirationDate, numberOfUsers, highestAllowedVersion, allowedMajorVersion, 
            type, typeAsString, typeDisplayedValue, hasLifetime);
    }

    /// <summary>
    /// Compresses the given string value and returns the compressed form.
    /// </summary>
    /// <param name="value">The string to compress.</param>
    public static string Zip(string value)
    {
        // ASCII encoding turns non-ASCII characters in names into '?' before compression.
        byte[] buffer = Encoding.ASCII.GetBytes(value);
        ScatteredMemoryStream output = new();
        GZipStream compress = new(output, CompressionMode.Compress, false);
        compress.Write(buffer, 0, buffer.Length);
        // The gzip stream has to be closed before the buffer is read so that the final block and
        // the trailer are flushed into output.
        compress.Close();

        // GetBuffer may return more than the written length, so any trailing bytes become part of
        // the Base64 text.
        return Convert.ToBase64String(output.GetBuffer());
    }

    private static string Unzip(string value)
    {
        // Unzip reads with StreamReader's default UTF-8 detection, which is a superset of the
        // ASCII that Zip writes.
        StreamReader reader = new(new GZipStream(new ScatteredMemoryStream(Convert.FromBase64String(value)), CompressionMode.Decompress, false));
        return reader.ReadToEnd();
    }
}
