/*
 * Hands the base shortcode dictionary a static byte table for the "zh" culture, plus a key length
 * limit of 60.
 */
using RenriVel.Emoji;
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.Runtime.InteropServices;

#nullable enable

namespace RenriVel.Emoji
{
    /// <summary>
    /// A binary-encoded emoji shortcodes dictionary for the Chinese culture.
    /// </summary>
    internal sealed partial class ShortCodes_zh : BinaryEncodedShortcodesDictionary
    {
        /// <summary>
        /// PackedData is viewed as raw bytes without copying and cut to its first 301049 bytes, so
        /// any bytes past that are never exposed.
        /// </summary>
        private static ReadOnlySpan<byte> Data => MemoryMarshal.AsBytes(PackedData)[..301049];

        public ShortCodes_zh() : base(CultureInfo.GetCultureInfo("zh"))
        {
        }

        protected override ReadOnlySpan<byte> GetData() => Data;
        protected override int MaxKeyLength => 60;
    }
}
