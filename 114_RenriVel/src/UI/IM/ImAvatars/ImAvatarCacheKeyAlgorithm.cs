/*
 * Builds a SHA-1-based hex cache key for a conversation avatar from optional base64 image data and
 * the participants' descriptors serialized to JSON; with neither input the key is an empty string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using System.Security.Cryptography;
using BigInteger = System.Numerics.BigInteger;

namespace RenriVel.UI.IM.ImAvatars
{
    public static class ImAvatarCacheKeyAlgorithm
    {
        public static string Calculate(IReadOnlyList<ParticipantAvatarDescriptor> descriptors, string? imImageData)
        {
            ArgumentNullException.ThrowIfNull(descriptors);

            string? settingsJson = descriptors.Count == 0 ? null : JsonSerializer.Serialize(descriptors);
            
            byte[]? hash;
            // With the image only, the hash covers the decoded image bytes; with descriptors, it
            // covers the image bytes, if any, followed by the UTF-8 JSON. Null and empty image
            // data are treated alike.
            if (settingsJson == null)
            {
                hash = string.IsNullOrEmpty(imImageData)
                    ? null
                    : SHA1.HashData(Convert.FromBase64String(imImageData));
            }
            else
            {
                using var hasher = IncrementalHash.CreateHash(HashAlgorithmName.SHA1);

                if (imImageData != null && imImageData.Length != 0)
                    hasher.AppendData(Convert.FromBase64String(imImageData));

                hasher.AppendData(Encoding.UTF8.GetBytes(settingsJson));

                hash = hasher.GetHashAndReset();
            }

            // Reversing the bytes and appending a zero makes BigInteger read the hash as a
            // positive big-endian number. Its hex form drops leading zero digits and adds a 0 when
            // the top bit is set, so a hash starting 0x0A gives "A…" and one starting 0x8F gives
            // "08F…".
            return hash == null
                ? string.Empty
                : new BigInteger(hash.Reverse().Concat(new byte[] { 0 }).ToArray()).ToString("X");
        }
    }
}
