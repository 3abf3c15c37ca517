using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography;
using System.Collections.Concurrent;
using RenriVel.Security;
using RenriVel.Mail;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Information about a cryptographical algorithm
    /// </summary>
    public class AlgorithmInfo
    {
        /// <summary>
        /// Gets the friendly name of this algorithm
        /// </summary>
        public string FriendlyName { get; private set; }
        
        /// <summary>
        /// Gets the value (OID) of this algorithm
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Gets the length of a key in bits of this algorithm
        /// </summary>
        public int KeyLength { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlgorithmInfo"/> class
        /// </summary>
        /// <param name="friendlyName">The friendly name</param>
        /// <param name="value">The value (OID)</param>
        /// <param name="keyLength">The key length in bits</param>
        public AlgorithmInfo(string friendlyName, string value, int keyLength)
        {
            // Values are stored as given and only change through the private setters, so the
            // instance is fixed after construction.
            this.FriendlyName = friendlyName;
            this.Value = value;
            this.KeyLength = keyLength;
        }
        
        /// <summary>
        /// Creates a new AlgorithmInfo from an AlgorithmIdentifier
        /// </summary>
        public static AlgorithmInfo FromAlgorithmIdentifier(AlgorithmIdentifier identifier)
        {
            // The key length comes from the identifier as given; the friendly name may be empty or
            // null when the platform has no name for the OID.
            return new AlgorithmInfo(
                identifier.Oid.FriendlyName,
                identifier.Oid.Value,
                identifier.KeyLength
            );
        }
        
        /// <summary>
        /// Creates a new AlgorithmInfo from an OID
        /// </summary>
        public static AlgorithmInfo FromOid(Oid oid)
        {
            // An OID carries no key length, so zero here means the length is not known rather than
            // a zero-bit key.
            return new AlgorithmInfo(
                oid.FriendlyName,
                oid.Value,
                0
            );
        }
    }
}
