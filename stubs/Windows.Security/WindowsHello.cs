// Stand-in for the Windows Runtime's Windows Hello APIs (Windows.Security.Credentials,
// Windows.Security.Credentials.UI, Windows.Security.Cryptography), which cannot run here: no
// verifier device is present and no key credential is supported, created or found.
using System;
using System.Threading.Tasks;


namespace Windows.Security.Credentials.UI
{
    public enum UserConsentVerificationResult
    {
        Verified,
        DeviceNotPresent,
        NotConfiguredForUser,
        DisabledByPolicy,
        DeviceBusy,
        RetriesExhausted,
        Canceled
    }

    public static class UserConsentVerifierInterop
    {
        /// <summary>
        /// Always answers DeviceNotPresent without showing a prompt, whatever window and message
        /// are given, whereas Windows asks the user to verify with Windows Hello.
        /// </summary>
        public static Windows.Security.Credentials.WinRTOperation<UserConsentVerificationResult> RequestVerificationForWindowAsync(IntPtr appWindow, string message) =>
            new Windows.Security.Credentials.WinRTOperation<UserConsentVerificationResult>(UserConsentVerificationResult.DeviceNotPresent);
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
    }
}

namespace Windows.Security.Cryptography
{
    internal sealed class ByteBuffer : Windows.Storage.Streams.IBuffer
    {
        internal ByteBuffer(byte[] data)
        {
            Data = data;
        }

        internal byte[] Data { get; }
    }

    public static class CryptographicBuffer
    {
        public static Windows.Storage.Streams.IBuffer CreateFromByteArray(byte[] value) => new ByteBuffer((byte[])value.Clone());

        public static void CopyToByteArray(Windows.Storage.Streams.IBuffer buffer, out byte[] value) => value = (byte[])((ByteBuffer)buffer).Data.Clone();
    }
}

namespace Windows.Security.Credentials
{
    /// <summary>
    /// A finished asynchronous operation of the stand-in, awaited through AsTask.
    /// </summary>
    public sealed class WinRTOperation<T>
    {
        private readonly T result;

        public WinRTOperation(T result)
        {
            this.result = result;
        }

        public Task<T> AsTask() => Task.FromResult(result);
    }

    public enum KeyCredentialStatus
    {
        Success,
        UnknownError,
        NotFound,
        UserCanceled,
        UserPrefersPassword,
        CredentialAlreadyExists,
        SecurityDeviceLocked
    }

    public enum KeyCredentialCreationOption
    {
        ReplaceExisting,
        FailIfExists
    }

    public sealed class KeyCredentialOperationResult
    {
        public KeyCredentialStatus Status { get; internal set; }

        public Windows.Storage.Streams.IBuffer Result { get; internal set; }
    }

    public sealed class KeyCredential
    {
        private KeyCredential()
        {
        }

        public WinRTOperation<KeyCredentialOperationResult> RequestSignAsync(Windows.Storage.Streams.IBuffer data) =>
            new WinRTOperation<KeyCredentialOperationResult>(new KeyCredentialOperationResult { Status = KeyCredentialStatus.UnknownError });
    }

    public sealed class KeyCredentialRetrievalResult
    {
        public KeyCredentialStatus Status { get; internal set; }

        public KeyCredential Credential { get; internal set; }
    }

    public static class KeyCredentialManager
    {
        /// <summary>
        /// Always false in this stub, whereas Windows reports whether Windows Hello is set up for
        /// the user.
        /// </summary>
        public static WinRTOperation<bool> IsSupportedAsync() => new WinRTOperation<bool>(false);

        /// <summary>
        /// Creates nothing and gives NotFound with no credential, while Windows makes a key
        /// credential under the name.
        /// </summary>
        public static WinRTOperation<KeyCredentialRetrievalResult> RequestCreateAsync(string name, KeyCredentialCreationOption option) =>
            new WinRTOperation<KeyCredentialRetrievalResult>(new KeyCredentialRetrievalResult { Status = KeyCredentialStatus.NotFound });

        public static WinRTOperation<KeyCredentialRetrievalResult> OpenAsync(string name) =>
            new WinRTOperation<KeyCredentialRetrievalResult>(new KeyCredentialRetrievalResult { Status = KeyCredentialStatus.NotFound });
    }
}
