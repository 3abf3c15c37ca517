/*
 * A decoded mail that is itself an IMail, keeping the original mail and its cryptographic details.
 */
using RenriVel.Mail;

namespace RenriVel.UI.Mail;

public interface ICryptographicDecoder : IMail
{
    IMail OriginalMail { get; }
    
    CryptographicInfo Info { get; }
}
