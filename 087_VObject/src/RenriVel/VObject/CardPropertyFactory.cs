/*
 * Supplies per-name vCard rules: the value type a property defaults to for a given vCard version,
 * the typed property class built from parsed parameters and values, and whether a name holds a
 * structured or multi-valued value. Names are upper-cased and then matched against the _Property
 * constants. Any name without a case falls back to Text as its type and to XProperty as its
 * object, so unknown and extension properties are still kept.
 */
using RenriVel.VObject.Properties;

namespace RenriVel.VObject;
using RenriVel.VObject.CardParameters;
using RenriVel.VObject.CardProperties;

/// <summary>
/// A property factory for card properties.
/// </summary>
public class CardPropertyFactory
{
    /// <summary>
    /// Picks the default type from the upper-cased name. The version matters only for the Photo,
    /// Logo, Uid and Key cases and for the default branch, where a major version of 3 or below
    /// selects the older type; for example, Photo gives Binary for version 3.0 and Uri for 4.0.
    /// </summary>
    public virtual ValueType GetDefaultValueType(System.Version version, string name, Encoding? encoding = default)
    {
        switch (name.ToUpperInvariant())
        {
            case _Property.Source:
                return ValueType.Uri;

            case _Property.Kind:
                return ValueType.Text;

            case _Property.Xml:
                return ValueType.Text;

            case _Property.Fn:
                return ValueType.Text;

            case _Property.N:
                return ValueType.Text;

            case _Property.Nickname:
                return ValueType.Text;

            case _Property.Photo:
                // not support in 4.0
                if (version.Major <= 3)
                {
                    return ValueType.Binary;
                }

                return ValueType.Uri;

            // Bday and Anniversary default to DateAndOrTime, Lang to LanguageTag and Rev to
            // Timestamp; the other unversioned names map to Text or Uri.
            case _Property.Bday:
                return ValueType.DateAndOrTime;

            case _Property.Anniversary:
                return ValueType.DateAndOrTime;

            case _Property.Gender:
                return ValueType.Text;

            case _Property.Adr:
                return ValueType.Text;

            case _Property.Tel:
                return ValueType.Text;

            case _Property.Email:
                return ValueType.Text;

            case _Property.Impp:
                return ValueType.Uri;

            case _Property.Lang:
                return ValueType.LanguageTag;

            case _Property.Tz:
                return ValueType.Text;

            case _Property.Geo:
                return ValueType.Uri;

            case _Property.Title:
                return ValueType.Text;

            case _Property.Role:
                return ValueType.Text;

            case _Property.Logo:
                // not support in 4.0
                if (version.Major <= 3)
                {
                    return ValueType.Binary;
                }

                return ValueType.Uri;

            case _Property.Org:
                return ValueType.Text;

            case _Property.Member:
                return ValueType.Uri;

            case _Property.Related:
                return ValueType.Uri;

            case _Property.Categories:
                return ValueType.Text;

            case _Property.Note:
                return ValueType.Text;

            case _Property.XAltNote:
                return ValueType.Text;

            case _Property.ProdId:
                return ValueType.Text;

            case _Property.Rev:
                return ValueType.Timestamp;

            case _Property.Sound:
                return ValueType.Uri;

            case _Property.Uid:
                // TEXT in VCard 3.0
                if (version.Major <= 3)
                {
                    // Like the Photo, Logo and Key cases, any version whose Major is above 3 falls
                    // through to Uri.
                    return ValueType.Text;
                }

                return ValueType.Uri;

            case _Property.ClientPidMap:
                return ValueType.Text;

            case _Property.Url:
                return ValueType.Uri;

            case _Property.Version:
                return ValueType.Text;

            case _Property.Key:
                // BINARY in VCard 3.0
                if (version.Major <= 3)
                {
                    return ValueType.Binary;
                }

                return ValueType.Uri;

            case _Property.FbUrl:
                return ValueType.Uri;

            case _Property.CalAdrUri:
                return ValueType.Uri;

            case _Property.CalUri:
                return ValueType.Uri;

            case _Property.SortString:
                return ValueType.Text;

            case _Property.Attach:
                return ValueType.Uri;

            default:
                // Base64 is not supported by vCard version above 3.0 so use binary instead
                if (encoding != null && Equals(encoding, CardParameters.Encoding.Base64) && version.Major <= 3)
                {
                    return ValueType.Binary;
                }

                return ValueType.Text;
        }
    }

    /// <summary>
    /// Wraps the single value in a one-element array so that both overloads share one mapping.
    /// </summary>
    public Property Create(string name, ParameterCollection parameters, Value value) => Create(name, parameters, new[] { value });

    public virtual Property Create(string name, ParameterCollection parameters, Value[] values)
    {
        // An empty array gives single-value properties null instead of throwing.
        var value = values.Length > 0 ? values[0] : null;
        switch (name.ToUpperInvariant())
        {
            case _Property.Source:
                return new Source(parameters, value);

            case _Property.Kind:
                return new Kind(parameters, value);

            case _Property.Xml:
                return new Xml(parameters, value);

            case _Property.Fn:
                return new Fn(parameters, value);

            case _Property.N:
                // The classes that take the whole array (N, Nickname, Gender, Adr, Org and
                // Categories) receive every value; all others receive only the first.
                return new N(parameters, values);

            case _Property.Nickname:
                return new Nickname(parameters, values);

            case _Property.Photo:
                return new Photo(parameters, value);

            case _Property.Bday:
                return new Bday(parameters, value);

            case _Property.Anniversary:
                return new Anniversary(parameters, value);

            case _Property.Gender:
                return new Gender(parameters, values);

            case _Property.Adr:
                return new Adr(parameters, values);

            case _Property.Tel:
                return new Tel(parameters, value);

            case _Property.Email:
                return new Email(parameters, value);

            case _Property.Impp:
                return new Impp(parameters, value);

            case _Property.Tz:
                return new Tz(parameters, value);

            case _Property.Geo:
                return new Geo(parameters, value);

            case _Property.Title:
                return new Title(parameters, value);

            case _Property.Role:
                return new Role(parameters, value);

            case _Property.Logo:
                return new Logo(parameters, value);

            case _Property.Org:
                return new Org(parameters, values);

            case _Property.Member:
                return new Member(parameters, value);

            case _Property.Related:
                return new Related(parameters, value);

            case _Property.Categories:
                return new Categories(parameters, values);

            case _Property.Note:
                return new CardProperties.Note(parameters, value);

            case _Property.XAltNote:
                return new AlternateNote(parameters, value);

            case _Property.ProdId:
                return new ProdId(parameters, value);

            case _Property.Rev:
                return new Rev(parameters, value);

            case _Property.Sound:
                return new Sound(parameters, value);

            case _Property.Uid:
                return new Uid(parameters, value);

            case _Property.Url:
                return new Url(parameters, value);

            case _Property.Version:
                return new Version(parameters, value);

            case _Property.Key:
                return new Key(parameters, value);

            case _Property.FbUrl:
                return new FbUrl(parameters, value);

            case _Property.CalAdrUri:
                return new CalAdrUri(parameters, value);

            case _Property.CalUri:
                return new CalUri(parameters, value);

            case _Property.SortString:
                return new SortString(parameters, value);

            default:
                // Names with no case here, including the _Property.Lang, ClientPidMap and Attach
                // names that GetDefaultValueType knows, become an XProperty that keeps the name
                // exactly as given along with all values.
                return new XProperty(name, parameters, values);
        }
    }

    /// <summary>
    /// Gets whether the specified property name is a structured value.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <returns>True if composite value, false otherwise.</returns>
    public virtual bool IsStructuredValue(string name)
    {
        // Compares with ordinal, case-insensitive rules; only the N, Gender, Adr and Org names
        // count as structured, and every other name returns false.
        return
            string.Equals(name, _Property.N, System.StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, _Property.Gender, System.StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, _Property.Adr, System.StringComparison.OrdinalIgnoreCase) ||
            string.Equals(name, _Property.Org, System.StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Gets whether the specified property name is a multi valued.
    /// </summary>
    public virtual bool IsMultiValued(string name)
    {
        // RFC 6350 - Note Shall Not Be Multi-Valued
        if (name == _Property.Note)
        {
            // This check is case-sensitive, unlike IsStructuredValue, so only an exact match with
            // _Property.Note is single-valued; every other name, known or unknown, returns true.
            return false;
        }

        return true;
    }
}
