using System;
using System.Runtime.Serialization;

namespace RenriVel.Storage.Query;

/// <summary>
/// Represents a query used for querying mail addresses.
/// </summary>
[Serializable]
public class MailAddressQuery : QueryCondition, ISerializable {
    private bool allowWildcards;
    private MailAddressType type;
    private string? displayName;
    private string? address;

    /// <summary>
    /// Constructor used when deserializing this class.
    /// </summary>
    /// <param name="info">The information about the serialized class.</param>
    /// <param name="context">The streaming context.</param>
    protected MailAddressQuery(SerializationInfo info, StreamingContext context) {
        // Older saved forms may lack this entry; the field then keeps its default of false.
        try {
            allowWildcards = info.GetBoolean("allowWildcards");
        } catch (SerializationException) {
        }

        // Missing string entries fall back to an empty string rather than null, so queries from
        // older forms always carry non-null strings.
        try {
            displayName = info.GetString("displayName");
        } catch (SerializationException) {
            displayName = string.Empty;
        }

        try {
            address = info.GetString("address");
        } catch (SerializationException) {
            address = string.Empty;
        }

        // "type2" holds the current enum value. Data that has only "type" uses the older
        // numbering, which is mapped below; if neither entry exists, the exception from the
        // fallback read escapes the constructor.
        try {
            type = (MailAddressType)info.GetInt32("type2");
        } catch (SerializationException) {
            // Codes 1 to 6 are translated one by one to their current members; any other old code
            // is cast through unchanged.
            int old = info.GetInt32("type");
            switch (old) {
                case 1:
                    type = MailAddressType.From;
                    break;

                case 2:
                    type = MailAddressType.Sender;
                    break;

                case 3:
                    type = MailAddressType.ReplyTo;
                    break;

                case 4:
                    type = MailAddressType.To;
                    break;

                case 5:
                    type = MailAddressType.Cc;
                    break;

                case 6:
                    type = MailAddressType.Bcc;
                    break;

                default:
                    type = (MailAddressType)old;
                    break;
            }
        }
    }

    /// <summary>
    /// Constructs a new mail address query with the specified parameters.
    /// </summary>
    /// <param name="type">The mail address type to query.</param>
    /// <param name="displayName">The display name to query.</param>
    /// <param name="address">The address to query.</param>
    public MailAddressQuery(MailAddressType type, string displayName, string address)
        : this(type, displayName, address, false) {
    }

    /// <summary>
    /// Constructs a new mail address query with the specified parameters.
    /// </summary>
    /// <param name="type">The mail address type to query.</param>
    /// <param name="displayName">The display name to query.</param>
    /// <param name="address">The address to query.</param>
    /// <param name="allowWildcards">
    /// A value indicating whether to allow wildcards in the strings. Default is no.
    /// </param>
    public MailAddressQuery(MailAddressType type, string displayName, string address, bool allowWildcards) {
        // At least one of the two strings must be given; a single null is accepted, and the
        // getters and equality both allow for it.
        if (displayName == null && address == null) {
            throw new ArgumentNullException();
        }
        this.type = type;
        this.displayName = displayName;
        this.address = address;
        this.allowWildcards = allowWildcards;
    }

    /// <summary>
    /// Gets a value indicating whether to allow wildcards in the seach or not.
    /// </summary>
    public bool AllowWildcards {
        get { return allowWildcards; }
    }

    /// <summary>
    /// Gets the mail address type this query is searching for.
    /// </summary>
    public MailAddressType Type {
        get { return type; }
    }

    /// <summary>
    /// Gets the display name that we are searching for.
    /// </summary>
    public string DisplayName {
        get { return displayName; }
    }

    /// <summary>
    /// Gets the address this query is searching for.
    /// </summary>
    public string Address {
        get { return address; }
    }

    /// <inheritdoc/>
    public override int GetHashCode() {
        // XOR of the four parts matches the fields compared in Equals, so equal queries always
        // hash alike.
        return AllowWildcards.GetHashCode() ^ Type.GetHashCode() ^
            (DisplayName == null ? 0 : DisplayName.GetHashCode()) ^
            (Address == null ? 0 : Address.GetHashCode());
    }

    /// <inheritdoc/>
    public override bool Equals(object obj) {
        MailAddressQuery query = obj as MailAddressQuery;
        if (query == null) {
            // A non-query argument is passed to the base comparison instead of returning false
            // directly.
            return base.Equals(obj);
        }

        return AllowWildcards.Equals(query.AllowWildcards) &&
            Type.Equals(query.Type) &&
            string.Equals(DisplayName, query.DisplayName) &&
            string.Equals(Address, query.Address);
    }

    /// <summary>
    /// Get's the function used for serializing this class. This is used for serializing the
    /// class into the <see cref="SerializationInfo"/> object.
    /// </summary>
    /// <param name="info">The seriation info object to add the data to.</param>
    /// <param name="context">The streaming context.</param>
    public void GetObjectData(SerializationInfo info, StreamingContext context) {
        // The type is always written under "type2" so that the deserializing constructor never
        // takes the old-code mapping for data written here.
        info.AddValue("allowWildcards", allowWildcards);
        info.AddValue("type2", (int)type);
        info.AddValue("displayName", displayName);
        info.AddValue("address", address);
    }
}
