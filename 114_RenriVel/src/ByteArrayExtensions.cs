using System.Text;
using System.Globalization;

namespace RenriVel {
    /// <summary>
    /// Class that contains extension methods for byte arrays.
    /// </summary>
    public static class ByteArrayExtensions {
        /// <summary>
        /// Method extension that returns the value of array as string with hexadecimal format.
        /// If the value is not defined the method will returns empty string.
        /// </summary>
        /// <param name="array">Byte array that needs convert to hex string.</param>
        /// <returns>String value of array with hexadecimal format.</returns>
        public static string ToHex(this byte[] array) {
            if (array == null) {
                return string.Empty;
            }
            // Capacity is exact, two hex characters per byte. A 3-byte array gives a 6-character
            // string such as "0AFF10".
            StringBuilder str = new StringBuilder(array.Length * 2);
            foreach (byte b in array) {
                // "X2" gives upper-case, zero-padded pairs. The invariant culture keeps the output
                // the same whatever the user's locale is.
                str.Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return str.ToString();
        }
    }
}
