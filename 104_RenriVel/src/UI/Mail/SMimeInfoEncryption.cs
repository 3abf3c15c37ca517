using System;

namespace RenriVel.UI.Mail
{
    /// <summary>
    /// Encryption state of an S/MIME message (the S/MIME side of <see cref="EncryptionInfo"/>, as
    /// <see cref="SMimeInfoSignature"/> is of the signature).
    /// </summary>
    public class SMimeInfoEncryption : EncryptionInfo
    {
        public SMimeInfoEncryption(DateTime effectiveDate) : base(effectiveDate)
        {
        }
    }
}
