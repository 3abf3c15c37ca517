namespace RenriVel.UI.Mail.Composing;

/// <summary>
/// The questions S/MIME signing and encryption ask the user when they fail; true means send the
/// mail without it.
/// </summary>
public interface ISmimeComposeProcessUIInteraction
{
    bool EncryptionFailedDoYouWantToSendUnencrypted(string exceptionMessage, string mightBeRelated);

    bool NoPrivateKeyForSigningWantToSendUnsigned(string certificateFriendlyIdentification);

    bool SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned(string certificateFriendlyIdentification);

    bool SigningFailedWantToSendUnsigned(string exceptionMessage);
}
