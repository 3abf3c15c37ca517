/*
 * Message body format: HTML, plain text, or undetermined.
 */
namespace RenriVel.UI.Mail;

public enum MessageFormatType
{
    HTML,
    PlainText,
    Undetermined,
}
