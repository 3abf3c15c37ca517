using System;
using VObject.CalendarParameters;

namespace VObject
{
    /// <summary>
    /// Provides CalendarParameters instances.
    /// </summary>
    /// <remarks>
    /// Implements a Factory Method pattern.
    /// </remarks>
    public class CalendarParameterFactory 
    {
        /// <summary>
        /// Determines if associated parameter has address list value. 
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <returns></returns>
        /// <remarks>
        /// There are parameters (such as DELEGATED-TO) that can have more than one CAL-ADDRESS (Calendar Address) value. 
        /// Such parameters may have a list of addresses with values separated by commas (e.g. DELEGATED-TO='mailto:jsmith@example.com','mailto:jim@example.com').
        /// </remarks>
        public virtual bool IsAddressListParameter(string name)
        {
            // Names are matched without regard to case, so "delegated-to" counts as an address
            // list too; a null name throws instead of returning false.
            return name.Equals("DELEGATED-FROM", StringComparison.OrdinalIgnoreCase)
                || name.Equals("DELEGATED-TO", StringComparison.OrdinalIgnoreCase)
                || name.Equals("MEMBER", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Creates a parameter instance and initializes it with a specified value.
        /// </summary>
        /// <param name="name">The name of parameter.</param>
        /// <param name="value">The value of parameter.</param>
        /// <returns>An instance of <see cref="Parameter"/>.</returns>
        /// <remarks><see cref="Parameter"/> does not have empty value by the standard but can be initialized with empty value for convenience.</remarks>
        public virtual Parameter Create(string name, string value)
        {
            // The name is upper-cased with the invariant culture so the match does not depend on
            // the current culture; a null name throws here.
            switch (name.ToUpperInvariant())
            {
                case "ALTREP":
                    return new AltRep(value);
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
                    // A VALUE parameter whose value is exactly "text/html" becomes an FmtType
                    // rather than a ValueType. The check is exact and case-sensitive, so
                    // "TEXT/HTML" still gives a ValueType.
                    if (value == "text/html") {
                        return new FmtType(value);
                    }
                    else {
                        return new VObject.CalendarParameters.ValueType(value);
                    }
                default:
                    // Any name not listed, including X- names, becomes an XParameter that keeps
                    // the name as it was given, not upper-cased.
                    return new XParameter(name, value);
            }
        }

        /// <summary>
        /// Creates a parameter instance and initializes it with a specified addresses.
        /// </summary>
        /// <param name="name">The parameter name.</param>
        /// <param name="addresses">The addresses.</param>
        /// <returns>An instance of <see cref="Parameter"/>.</returns>
        /// <remarks><see cref="Parameter"/> does not have empty value by the standard but can be initialized with empty value for convenience.</remarks>
        public virtual Parameter Create(string name, Uri[] addresses)
        {
            // Only the three address-list names are accepted, matching IsAddressListParameter; any
            // other name throws ArgumentOutOfRangeException, so callers should check that method
            // first.
            switch (name.ToUpperInvariant())
            {
                case "DELEGATED-FROM":
                    return new DelegatedFrom(addresses);
                case "DELEGATED-TO":
                    return new DelegatedTo(addresses);
                case "MEMBER":
                    return new Member(addresses);
                default:
                    throw new ArgumentOutOfRangeException("name");
            }
        }
    }
}
