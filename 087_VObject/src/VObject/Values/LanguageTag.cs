using System;

namespace VObject.Values
{
    /// <summary>
    /// String that conforms to one of the Language-Tag syntax defined in RFC 1766.
    /// It is used in RFC 5545 for the language of text strings and in RFC 6350 for the language parameter.
    /// </summary>
    public class LanguageTag : Text
    {
        /// <summary>
        /// Initializes a new instance of the LanguageTag class with the specified value.
        /// </summary>
        /// <param name="value">Language tag string.</param>
        public LanguageTag(string value)
            : base(value)
        {
        }
    }
}
