/*
 * Kinds of displayed message: a mail, an IM message, or a communication-history mail.
 */
namespace RenriVel.Mobile.UI.Web;

public enum MessageDisplayInfoType
{
    Mail,

    IMMessage,
    
    CommunicationHistoryMail
}
