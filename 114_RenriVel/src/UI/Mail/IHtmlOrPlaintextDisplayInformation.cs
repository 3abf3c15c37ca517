namespace RenriVel.UI.Mail;

/// <summary>
/// Represents the display information for HTML or Plaintext mail contents.
/// </summary>
public interface IHtmlOrPlaintextDisplayInformation : IDisplayInformation
{
    /// <summary>
    /// True means the body is shown as plain text, otherwise as HTML.
    /// </summary>
    bool IsPlain { get; }
}
