/*
 * Builds Parameter objects for calendar property parameters from a name and either a raw string or
 * a list of address URIs, matching names case-insensitively. IsAddressListParameter names exactly
 * the three parameters that the Uri[] overload of Create accepts. That overload throws for any
 * other name, while the string overload falls back to XParameter for unrecognised names.
 */
using System;

using RenriVel.VObject.CalendarParameters;
using RenriVel.VObject.SharedParameters;

using Range = RenriVel.VObject.CalendarParameters.Range;
using ValueType = RenriVel.VObject.CalendarParameters.ValueType;

namespace RenriVel.VObject;

/// <summary>
///   A class to provided IParameter implementations for calendaring parameters
/// </summary>
public class CalendarParameterFactory
{
    /// <summary>
    ///   Returns true if IParameter is an address list parameter
    /// </summary>
    /// <param name = "name"></param>
    /// <returns></returns>
    public virtual bool IsAddressListParameter(string name)
    {
        // A null name throws NullReferenceException here before any comparison.
        return name.Equals("DELEGATED-FROM", StringComparison.OrdinalIgnoreCase) ||
               name.Equals("DELEGATED-TO", StringComparison.OrdinalIgnoreCase) ||
               name.Equals("MEMBER", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    ///   Parameterized constructor to create new IParameters
    /// </summary>
    /// <param name = "name"></param>
    /// <param name = "value"></param>
    /// <returns></returns>
    public virtual Parameter Create(string name, string value)
    {
        // Upper-casing makes 'cn' and 'CN' reach the same case, while unmatched names keep their
        // original spelling in the XParameter.
        switch (name.ToUpperInvariant())
        {
            case "ALTREP":
                // The string is parsed as a System.Uri, which throws UriFormatException for text
                // that is not an absolute URI and ArgumentNullException for null.
                return new AltRep(new Uri(value));
            case "CN":
                return new Cn(value);
            case "CUTYPE":
                return new CuType(value);
            case "DIR":
                return new Dir(value);
            case "ENCODING":
                return new Encoding(value);
            case "FMTTYPE":
                return new FmtType(value);
            case "FBTYPE":
                return new FbType(value);
            case "LANGUAGE":
                return new Language(value);
            case "PARTSTAT":
                return new PartStat(value);
            case "RANGE":
                return new Range(value);
            case "RELATED":
                return new Related(value);
            case "RELTYPE":
                return new RelType(value);
            case "ROLE":
                return new Role(value);
            case "RSVP":
                return new Rsvp(value);
            case "SENT-BY":
                return new SentBy(value);
            case "TZID":
                return new TzId(value);
            case "VALUE":
                // The comparison is exact and case-sensitive: VALUE=text/html yields an FmtType,
                // while VALUE=TEXT/HTML or VALUE=DATE yields a ValueType.
                if (value == "text/html")
                {
                    return new FmtType(value);
                }
                else
                {
                    return new ValueType(value);
                }
            default:
                return new XParameter(name, value);
        }
    }

    /// <summary>
    ///   Parameterized constructor to create new IParameters
    /// </summary>
    /// <param name = "name"></param>
    /// <param name = "addresses"></param>
    /// <returns></returns>
    public virtual Parameter Create(string name, Uri[] addresses)
    {
        switch (name.ToUpperInvariant())
        {
            case "DELEGATED-FROM":
                return new DelegatedFrom(addresses);
            case "DELEGATED-TO":
                return new DelegatedTo(addresses);
            case "MEMBER":
                return new Member(addresses);
            default:
                // Reached for any name other than the three address-list parameters.
                throw new ArgumentOutOfRangeException(nameof(name));
        }
    }
}
