/*
 * Encryption and decryption must agree on one layout: a 16-byte salt, then the IV, then the cipher
 * text. DecryptStringAES reads the salt back, derives the same key with the same iteration count
 * and takes the IV length from the AES block size, so changing SaltSize or Iterations leaves
 * earlier output unreadable.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace RenriVel.Utils.Security.Cryptography
{
    /// <summary>
    /// Encrypts a string with AES under a key derived from a shared secret (PBKDF2 with a random
    /// salt). The result is Base64 of salt, IV and cipher text, so the same secret decrypts it.
    /// </summary>
    public static class AESEncryptor
    {
        /// <summary>
        /// Salt length in bytes; it is also the offset of the IV in the decoded data.
        /// </summary>
        private const int SaltSize = 16;
        /// <summary>
        /// PBKDF2 iteration count; both methods must use the same value to derive the same key.
        /// </summary>
        private const int Iterations = 10000;

        public static string EncryptStringAES(string plainText, string sharedSecret)
        {
            // An empty string is rejected as well as null, with the same exception type.
            if (string.IsNullOrEmpty(plainText))
                throw new ArgumentNullException(nameof(plainText));
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException(nameof(sharedSecret));

            byte[] salt = new byte[SaltSize];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);

            using (var keyDerivation = new Rfc2898DeriveBytes(sharedSecret, salt, Iterations))
            using (var aes = Aes.Create())
            {
                // KeySize is in bits, so with the default 256-bit AES key this takes 32 bytes from
                // the derivation.
                aes.Key = keyDerivation.GetBytes(aes.KeySize / 8);
                aes.GenerateIV();
                using (var output = new MemoryStream())
                {
                    // Salt and IV are written unencrypted ahead of the cipher text, so decryption
                    // can read them from these fixed positions.
                    output.Write(salt, 0, salt.Length);
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (var encryptor = aes.CreateEncryptor())
                    using (var crypto = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(plainText);
                        crypto.Write(plain, 0, plain.Length);
                        // FlushFinalBlock writes the padded last block; the output array would
                        // lack it otherwise.
                        crypto.FlushFinalBlock();
                        return Convert.ToBase64String(output.ToArray());
                    }
                }
            }
        }

        public static string DecryptStringAES(string cipherText, string sharedSecret)
        {
            if (string.IsNullOrEmpty(cipherText))
                throw new ArgumentNullException(nameof(cipherText));
            if (string.IsNullOrEmpty(sharedSecret))
                throw new ArgumentNullException(nameof(sharedSecret));

            byte[] data = Convert.FromBase64String(cipherText);
            byte[] salt = new byte[SaltSize];
            Buffer.BlockCopy(data, 0, salt, 0, SaltSize);

            using (var keyDerivation = new Rfc2898DeriveBytes(sharedSecret, salt, Iterations))
            using (var aes = Aes.Create())
            {
                aes.Key = keyDerivation.GetBytes(aes.KeySize / 8);
                // With the 128-bit AES block the IV is 16 bytes, so the cipher text starts at byte
                // 32.
                byte[] iv = new byte[aes.BlockSize / 8];
                Buffer.BlockCopy(data, SaltSize, iv, 0, iv.Length);
                aes.IV = iv;
                int offset = SaltSize + iv.Length;
                using (var decryptor = aes.CreateDecryptor())
                using (var input = new MemoryStream(data, offset, data.Length - offset))
                using (var crypto = new CryptoStream(input, decryptor, CryptoStreamMode.Read))
                using (var reader = new StreamReader(crypto, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
