using System;
using System.Linq;

namespace RenriVel.VObject.Values
{
    /// <summary>
    /// Inline binary data (VALUE=BINARY, or ENCODING=b / BASE64 in vCard 3.0 and earlier).
    /// </summary>
    public class Binary : Value
    {
        private readonly byte[] value;

        public Binary(byte[] value)
        {
            if (value == null) { throw new ArgumentNullException(nameof(value)); }
            this.value = value;
        }

        public byte[] Value => value;

        public override bool Equals(object obj)
        {
            return obj is Binary rhs && rhs.value.SequenceEqual(value);
        }

        public override int GetHashCode()
        {
            return value.Length;
        }
    }
}
