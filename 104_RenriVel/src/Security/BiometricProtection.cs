/*
 * Gates actions behind a Windows Hello consent prompt and encrypts byte arrays with a key taken
 * from a Windows Hello key credential. Encrypt creates a credential named after the purpose and
 * database location, has it sign a fixed byte string, and uses the start of the signature as an
 * AES key. Decrypt opens the same credential and signs again to rebuild that key. On Windows
 * builds older than 10.0.10240 each operation returns NotAvailable, false or null.
 */
using RenriVel.UI.Mail;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Windows.Security.Credentials;
using Windows.Security.Credentials.UI;
using Windows.Security.Cryptography;

namespace RenriVel.Security
{
    public class BiometricProtection
    {
        /// <summary>
        /// Set only when a non-blank database location was given. When it is null, credential names
        /// are the bare purpose.
        /// </summary>
        private readonly string dbLocationHash;
        /// <summary>
        /// Fixed challenge that both Encrypt and Decrypt have the credential sign. Decrypt only
        /// rebuilds the key if the same credential signing these bytes returns the same signature.
        /// </summary>
        private static readonly byte[] EncryptionSecret = Encoding.ASCII.GetBytes("ENCRYPTION_SECRET_PLACEHOLDER");

        public BiometricProtection(string dbLocation)
        {
            if (!string.IsNullOrWhiteSpace(dbLocation))
            {
                dbLocationHash = MailTranslationsCache.HashMD5(dbLocation);
            }
        }

        public async Task<UserVerificationResult> VerifyUserAsync(IWin32Window owner, string reason)
        {
            var message = string.Format(Resources.UI.Security.VerifyUserIdentityMessageFormat, BrandingUtils.ShortBrandName, reason);

            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240))
            {
                return UserVerificationResult.NotAvailable;
            }

            try
            {
                // A null owner passes IntPtr.Zero, so the prompt has no parent window.
                var result = await UserConsentVerifierInterop.RequestVerificationForWindowAsync(
                    owner?.Handle ?? IntPtr.Zero,
                    message).AsTask().ConfigureAwait(false);

                // Cancel, a busy device and exhausted retries count as Failure. Missing hardware,
                // policy blocks, no enrolment and unknown results count as NotAvailable.
                switch (result)
                {
                    case UserConsentVerificationResult.Verified:
                        return UserVerificationResult.Success;

                    case UserConsentVerificationResult.Canceled:
                    case UserConsentVerificationResult.DeviceBusy:
                        return UserVerificationResult.Failure;

                    case UserConsentVerificationResult.DeviceNotPresent:
                    case UserConsentVerificationResult.DisabledByPolicy:
                    case UserConsentVerificationResult.NotConfiguredForUser:
                        return UserVerificationResult.NotAvailable;

                    case UserConsentVerificationResult.RetriesExhausted:
                        return UserVerificationResult.Failure;

                    default:
                        return UserVerificationResult.NotAvailable;
                };
            }
            catch
            {
                // Any exception from the interop call is reported as NotAvailable instead of being
                // propagated.
                return UserVerificationResult.NotAvailable;
            }
        }

        public async Task<bool> DataProtectionAvaiableAsync()
        {
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240))
            {
                return false;
            }

            return await KeyCredentialManager.IsSupportedAsync().AsTask().ConfigureAwait(false);
        }

        public async Task<byte[]> Encrypt(byte[] data, string purpose)
        {
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240))
            {
                return null;
            }

            // ReplaceExisting makes a new key pair on every call, so only the output of the latest
            // Encrypt for a given purpose and database stays decryptable.
            var credsResult = await KeyCredentialManager.RequestCreateAsync(GetName(purpose), KeyCredentialCreationOption.ReplaceExisting)
                .AsTask().ConfigureAwait(false);

            if (credsResult.Status != KeyCredentialStatus.Success)
            {
                return null;
            }

            var sigResult = await credsResult.Credential.RequestSignAsync(CryptographicBuffer.CreateFromByteArray(EncryptionSecret))
                .AsTask().ConfigureAwait(false);

            if (sigResult.Status != KeyCredentialStatus.Success)
            {
                return null;
            }

            CryptographicBuffer.CopyToByteArray(sigResult.Result, out var key);
            using var aes = Aes.Create();
            // Aes.Create defaults to a 256-bit key, so the first 32 bytes of the signature become
            // the key. Each call gets a fresh random 16-byte IV.
            aes.Key = key.AsSpan(0, aes.KeySize / 8).ToArray();
            aes.GenerateIV();
            var ivEncrypted = aes.EncryptCbc(data, aes.IV, PaddingMode.PKCS7);
            var iv = aes.IV;

            // The output is the IV followed by the ciphertext. For example, 20 bytes of data pad
            // to 32 under PKCS7, giving a 48-byte message; Decrypt depends on the 16-byte prefix.
            var message = new byte[iv.Length + ivEncrypted.Length];
            int index = 0;

            int size = iv.Length;
            new ReadOnlySpan<byte>(iv).CopyTo(message.AsSpan(index, size));
            index += size;

            size = ivEncrypted.Length;
            new ReadOnlySpan<byte>(ivEncrypted).CopyTo(message.AsSpan(index, size));
            index += size;

            return message;
        }

        public async Task<byte[]> Decrypt(byte[] data, string purpose)
        {
            if (!OperatingSystem.IsWindowsVersionAtLeast(10, 0, 10240))
            {
                return null;
            }

            var openResult = await KeyCredentialManager.OpenAsync(GetName(purpose))
                .AsTask().ConfigureAwait(false);

            if (openResult.Status != KeyCredentialStatus.Success)
            {
                return null;
            }

            var sigResult = await openResult.Credential.RequestSignAsync(CryptographicBuffer.CreateFromByteArray(EncryptionSecret))
                .AsTask().ConfigureAwait(false);

            if (sigResult.Status != KeyCredentialStatus.Success)
            {
                return null;
            }

            CryptographicBuffer.CopyToByteArray(sigResult.Result, out var key);
            using var aes = Aes.Create();
            aes.Key = key.AsSpan(0, aes.KeySize / 8).ToArray();
            // Splits the input at byte 16 into IV and ciphertext, as Encrypt laid it out. Input
            // shorter than 16 bytes makes AsSpan throw, and a key mismatch normally fails the
            // padding check with a CryptographicException.
            return aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16), PaddingMode.PKCS7);
        }

        private string GetName(string purpose)
        {
            // Throws for blank purposes and for purposes with leading or trailing whitespace. For
            // purpose "vault" and hash "ab12" the name is "vault.ab12".
            if (string.IsNullOrWhiteSpace(purpose) || purpose != purpose.Trim())
            {
                throw new ArgumentException("Invalid purpose string");
            }

            return dbLocationHash != null ? $"{purpose}.{dbLocationHash}" : purpose;
        }
    }
}
