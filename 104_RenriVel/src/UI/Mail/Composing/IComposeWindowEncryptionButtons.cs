namespace RenriVel.UI.Mail.Composing
{
    /// <summary>
    /// The encrypt and sign buttons of a compose window, which the encryption and signing steps
    /// read and set.
    /// </summary>
    public interface IComposeWindowEncryptionButtons
    {
        bool EncryptButtonChecked { get; set; }

        bool SignButtonChecked { get; set; }
    }
}
