/*
 * Bit flags for search text tokens. Each member is one bit, so a mask such as Value | QuotedValue
 * tests several kinds at once.
 */
using System;

namespace RenriVel.Storage.Query.TextConversion {

    [Flags]
    public enum TokenType {
        None = 0,

        Name = 1 << 0,
        Value = 1 << 1,
        QuotedValue = 1 << 2,

        NameValueSeparator = 1 << 3,
        ValueSeparator = 1 << 4,
        NameSeparator = 1 << 5,
        Whitespace = 1 << 6,

        Negation = 1 << 7,
        OrStart = 1 << 8,
        OrEnd = 1 << 9
    }

}
