namespace RenriVel.Authentication {
    using System;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Security.Authentication.ExtendedProtection;
    using System.Text;

    /// <summary>
    ///   Reads the TLS channel binding data (RFC 5929) of a transport for the mechanisms that bind
    ///   the authentication to the channel (SCRAM-*-PLUS).
    /// </summary>
    public static class ChannelBindingHelper {
        const string EndpointPrefix = "tls-server-end-point:";

        /// <summary>
        ///   Gets the "tls-server-end-point" binding data (the hash of the server certificate), or
        ///   null when the transport gives none.
        /// </summary>
        public static byte[] GetEndpointChannelBinding (TransportContext context)
        {
            if (context == null)
                return null;

            ChannelBinding binding;
            try {
                binding = context.GetChannelBinding (ChannelBindingKind.Endpoint);
            } catch (NotSupportedException) {
                return null;
            } catch (NotImplementedException) {
                return null;
            }

            if (binding == null || binding.IsInvalid || binding.Size <= 32)
                return null;

            using (binding) {
                // The handle holds a SEC_CHANNEL_BINDINGS structure; the application data it points
                // to is "tls-server-end-point:" followed by the certificate hash.
                var ptr = binding.DangerousGetHandle ();
                int length = Marshal.ReadInt32 (ptr, 24);
                int offset = Marshal.ReadInt32 (ptr, 28);
                if (length <= 0 || offset + length > binding.Size)
                    return null;

                var data = new byte[length];
                Marshal.Copy (IntPtr.Add (ptr, offset), data, 0, length);

                var prefix = Encoding.ASCII.GetBytes (EndpointPrefix);
                if (data.Length > prefix.Length && Encoding.ASCII.GetString (data, 0, prefix.Length) == EndpointPrefix) {
                    var hash = new byte[data.Length - prefix.Length];
                    Buffer.BlockCopy (data, prefix.Length, hash, 0, hash.Length);
                    return hash;
                }

                return data;
            }
        }
    }
}
