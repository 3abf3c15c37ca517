using System;

namespace RenriVel.Protocols.AirSync.Protocol
{
    /// <summary>
    /// Exception thrown when the requested protocol version is not supported by the server.
    /// </summary>
    class VersionNotSupportedException : Exception
    {
        public string[] SupportedVersions { get; }

        public VersionNotSupportedException(string[] supportedVersions)
            : base("The server does not support the requested protocol version.")
        {
            SupportedVersions = supportedVersions;
        }

        /// <summary>
        /// Only status 138 means the version was rejected; every other status passes through, so
        /// callers handle it themselves.
        /// </summary>
        public static void ThrowIfVersionNotSupported(int status, IXmlCommandResponse response)
        {
            if (status == 138)
            {
                // The server does not support the requested protocol version.
                // Use one of the values in SupportedVersions.
                throw new VersionNotSupportedException(response.SupportedProtocolVersions);
            }
        }
    }
}
