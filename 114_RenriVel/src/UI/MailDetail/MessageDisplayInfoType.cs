/*
 * Kind of displayed message: mail, IM message, or communication-history mail.
 */
namespace RenriVel.UI.MailDetail;

public enum MessageDisplayInfoType
{
    Mail,
    IMMessage,
    CommunicationHistoryMail
}
