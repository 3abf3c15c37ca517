/*
 * Gives the base shortcode dictionary the Lithuanian culture, its packed byte data and a
 * 64-character key-length limit.
 */
using System.Globalization;
using System.Runtime.InteropServices;
using System;

namespace RenriVel.Emoji
{
    internal sealed partial class ShortCodes_lt : BinaryEncodedShortcodesDictionary
    {
        /// <summary>
        /// Reinterprets the packed data as raw bytes and keeps only the first 285168 bytes.
        /// </summary>
        private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData).Slice(0, 285168);
        public ShortCodes_lt() : base(CultureInfo.GetCultureInfo("lt")) { }
        protected override ReadOnlySpan<byte> GetData()
            => Data;
        protected override int MaxKeyLength => 64;
    }
}
