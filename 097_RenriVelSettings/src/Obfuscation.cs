using System;
using System.Text;

namespace RenriVel.Settings
{
    public static class Obfuscation
    {
        /// <summary>The established key of the one-argument methods, used when no password is given.</summary>
        public const string DefaultPassword = "RenriVel";

        public static string ObfuscateString(string originalString) => 
            Convert.ToBase64String(XORArray(Encoding.UTF8.GetBytes(originalString), DefaultPassword));
        
        public static string DeobfuscateString(string originalString) =>
            Encoding.UTF8.GetString(XORArray(Convert.FromBase64String(originalString), DefaultPassword));

        public static string ObfuscateString(string originalString, string pass) =>
            Convert.ToBase64String(XORArray(Encoding.UTF8.GetBytes(originalString), pass));

        public static string DeobfuscateString(string originalString, string pass) =>
            Encoding.UTF8.GetString(XORArray(Convert.FromBase64String(originalString), pass));

        /// <summary>
        /// The key is taken as ASCII bytes and cycled: with the 8-byte default key, the ninth
        /// source byte (index 8) reuses key byte 0. An empty key throws IndexOutOfRangeException
        /// for any non-empty input.
        /// </summary>
        private static byte[] XORArray(byte[] source, string key) 
        {
            int i = 0;
            byte[] returnedBytes = new byte[source.Length];
            byte[] keyBytes = Encoding.ASCII.GetBytes(key);

            for (int j = 0; j < source.Length; j++) 
            {
                returnedBytes[j] = (byte) (source[j] ^ keyBytes[i]);
                i++;

                if (i >= keyBytes.Length)
                {
                    i = 0;
                }
            }

            return returnedBytes;
        }
    }
}
