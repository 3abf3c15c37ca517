/*
 * Reads and sets the checked state of the encrypt and sign buttons.
 */
namespace RenriVel.Mobile.UI.Mail.Composing;

interface IComposeWindowEncryptionButtons
{
    bool EncryptButtonChecked { get; set; }

    bool SignButtonChecked { get; set; }
}
