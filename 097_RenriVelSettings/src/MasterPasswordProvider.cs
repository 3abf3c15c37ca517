/*
 * Derives Base64 SHA-1 digests of a password in two schemes that differ in text encoding and
 * buffer size, so one password gives a different hash in each scheme.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Settings
{
    public class MasterPasswordProvider
    {
        public const string DefaultEncryptionPassword = "DefaultAhojClient";

        public static string GetPasswordHash(string password)
        {
            Encoding type = Encoding.UTF8;
            Encoder encoder = type.GetEncoder();
            // The buffer is sized for the worst case, not the actual encoded length, and the whole
            // buffer is hashed, trailing zero bytes included; changing this size changes every
            // hash produced.
            byte[] arrBytes = new byte[type.GetMaxByteCount(password.Length)];
            encoder.GetBytes(password.ToCharArray(), 0, password.Length, arrBytes, 0, true);
            using (SHA1 hasher = SHA1.Create()) {
                return Convert.ToBase64String(hasher.ComputeHash(arrBytes));
            }
        }
        
        public static string GetV7PasswordHash(string password)
        {
            Encoder encoder = Encoding.GetEncoding(0).GetEncoder();
            // The buffer holds two bytes per character whatever encoding is chosen; any bytes the
            // encoder leaves unused stay zero and are hashed too.
            byte[] arrBytes = new byte[password.Length * 2];
            encoder.GetBytes(password.ToCharArray(), 0, password.Length, arrBytes, 0, true);
#pragma warning disable SYSLIB0021
            using (SHA1CryptoServiceProvider hasher = new SHA1CryptoServiceProvider()) {
#pragma warning restore
                return Convert.ToBase64String(hasher.ComputeHash(arrBytes));
            }
        }
    }
}
