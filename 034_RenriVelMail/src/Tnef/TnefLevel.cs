/*
 * Marks whether a TNEF attribute belongs to the message or to an attachment.
 */
namespace RenriVel.Mail.Tnef;

enum TnefLevel
{
    Message = 0x01,
    Attachment = 0x02
}
