/*
 * Asks the user, through Yes/No confirmation dialogs, whether a message should still be sent when
 * S/MIME encryption or signing cannot be applied. Each method runs its dialog on the main thread
 * and blocks the calling thread with GetAwaiter().GetResult() until the user answers. A Yes answer
 * also clears the matching toggle on the compose window's encryption buttons, so the window
 * matches what will be sent, and returns true. A No answer returns false and leaves the toggles
 * unchanged.
 */
using RenriVel.UI.Mail.Composing;

namespace RenriVel.Mobile.UI.Security;

class SmimeComposeProcessUIInteraction
    : ISmimeComposeProcessUIInteraction
{
    /// <summary>
    /// Compose window's encrypt and sign toggles, given once in the constructor and shared by all
    /// four prompts.
    /// </summary>
    readonly RenriVel.Mobile.UI.Mail.Composing.IComposeWindowEncryptionButtons encryptionButtonsUI;

    public SmimeComposeProcessUIInteraction(RenriVel.Mobile.UI.Mail.Composing.IComposeWindowEncryptionButtons encryptionButtonsUI)
    {

        this.encryptionButtonsUI = encryptionButtonsUI;
    }

    /// <summary>
    /// The dialog text fills three placeholders: the exception message, the related hint, and a
    /// fixed send-without-encryption sentence. Only a Yes answer turns the Encrypt toggle off.
    /// </summary>
    public bool EncryptionFailedDoYouWantToSendUnencrypted(string exceptionMessage, string mightBeRelated) => MainThread.InvokeOnMainThreadAsync(async () =>
    {
        if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(
            string.Format(RenriVel.Resources.UI.Security.EncryptionMessageErrorContent, exceptionMessage, mightBeRelated, RenriVel.Resources.UI.Security.EncryptionMessageErrorSendWithoutEncryption),
            Mobile.Resources.UI.UI_base.Yes,
            noText: Mobile.Resources.UI.UI_base.No))
        {
            encryptionButtonsUI.EncryptButtonChecked = false;
            return true;
        }
        return false;
    }).GetAwaiter().GetResult();

    public bool NoPrivateKeyForSigningWantToSendUnsigned(string certificateFriendlyIdentification) => MainThread.InvokeOnMainThreadAsync(async () =>
    {
        if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(
            string.Format(RenriVel.Resources.UI.Security.SigningNoPrivateKeyWantToSendUnsigned, certificateFriendlyIdentification),
            Mobile.Resources.UI.UI_base.Yes,
            noText: Mobile.Resources.UI.UI_base.No))
        {
            encryptionButtonsUI.SignButtonChecked = false;
            return true;
        }
        return false;
    }).GetAwaiter().GetResult();

    /// <summary>
    /// Same flow as the other prompts, but the answer goes into a local first; the Sign toggle is
    /// cleared only when it is true.
    /// </summary>
    public bool SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned(string certificateFriendlyIdentification)
    {
        bool sendUnsigned = false;
        return MainThread.InvokeOnMainThreadAsync(async () =>
        {
            sendUnsigned = await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(
                string.Format(RenriVel.Resources.UI.Security.SigningPublicKeyAlgorithmUnsupportedWantToSendUnsigned, certificateFriendlyIdentification),
                Mobile.Resources.UI.UI_base.Yes,
                noText: Mobile.Resources.UI.UI_base.No);
            if (sendUnsigned)
            {
                encryptionButtonsUI.SignButtonChecked = false;
            }
            return sendUnsigned;
        }).GetAwaiter().GetResult();
    }

    public bool SigningFailedWantToSendUnsigned(string exceptionMessage)
    {
        // The message is trimmed so stray leading or trailing whitespace does not reach the
        // formatted dialog text.
        exceptionMessage = exceptionMessage.Trim();
        return MainThread.InvokeOnMainThreadAsync(async () =>
        {
            if (await Acr.UserDialogs.UserDialogs.Instance.ConfirmAsync(
                string.Format(RenriVel.Resources.UI.Security.SigningMessageExceptionWantToSendUnsigned, exceptionMessage),
                Mobile.Resources.UI.UI_base.Yes,
                noText: Mobile.Resources.UI.UI_base.No))
            {
                encryptionButtonsUI.SignButtonChecked = false;
                return true;
            }
            return false;
        }).GetAwaiter().GetResult();
    }
}
