// Replacement for the one-shot CBC methods of SymmetricAlgorithm (EncryptCbc/DecryptCbc, .NET 6+),
// which net48 lacks and no package serves: done through the algorithm's encryptor/decryptor.
using System.Security.Cryptography;

namespace System.Security.Cryptography
{
    public static class SymmetricAlgorithmCbcExtensions
    {
        public static byte[] EncryptCbc(this SymmetricAlgorithm algorithm, byte[] plaintext, byte[] iv, PaddingMode paddingMode = PaddingMode.PKCS7)
        {
            // Unlike .NET's one-shot CBC methods, which leave Mode and Padding untouched, this
            // stub sets both on the algorithm, here and in DecryptCbc.
            algorithm.Mode = CipherMode.CBC;
            algorithm.Padding = paddingMode;
            using (ICryptoTransform encryptor = algorithm.CreateEncryptor(algorithm.Key, iv))
                return encryptor.TransformFinalBlock(plaintext, 0, plaintext.Length);
        }

        public static byte[] DecryptCbc(this SymmetricAlgorithm algorithm, byte[] ciphertext, byte[] iv, PaddingMode paddingMode = PaddingMode.PKCS7)
        {
            algorithm.Mode = CipherMode.CBC;
            algorithm.Padding = paddingMode;
            using (ICryptoTransform decryptor = algorithm.CreateDecryptor(algorithm.Key, iv))
                return decryptor.TransformFinalBlock(ciphertext, 0, ciphertext.Length);
        }

        public static byte[] DecryptCbc(this SymmetricAlgorithm algorithm, ReadOnlySpan<byte> ciphertext, ReadOnlySpan<byte> iv, PaddingMode paddingMode = PaddingMode.PKCS7)
        {
            return DecryptCbc(algorithm, ciphertext.ToArray(), iv.ToArray(), paddingMode);
        }
    }
}
