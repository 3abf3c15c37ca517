/*
 * Identifies TNEF attributes by 32-bit codes held in a ulong enum. The upper 16 bits equal a
 * TnefDataType code and the lower 16 bits hold the attribute ID. For example, Subject 0x00018004
 * has type 0x0001 String and ID 0x8004, while TnefVersion 0x00089006 has type 0x0008 Dword.
 */
namespace RenriVel.Mail.Tnef;

enum TnefAttributeType : ulong
{
    Owner = 0x00060000,
    SentFor = 0x00060001,
    Delegate = 0x00060002,

    DateStart = 0x00030006,
    DateEnd = 0x00030007,
    AidOwner = 0x00050008,
    RequestRes = 0x00040009,

    From = 0x00008000,
    Subject = 0x00018004,

    DateSent = 0x00038005,
    DateReceived = 0x00038006,

    MessageStatus = 0x00068007,
    MessageClass = 0x00078008,

    MessageId = 0x00018009,
    ParentId = 0x0001800A,
    ConversationId = 0x0001800B,

    Body = 0x0002800C,
    Priority = 0x0004800D,

    AttachData = 0x0006800F,
    AttachTitle = 0x00018010,
    AttachMetafile = 0x00028011,

    AttachCreateDate = 0x00038012,
    AttachModifyDate = 0x00038013,

    DateModified = 0x00038020,

    AttachTransportFilename = 0x00069001,
    AttachRendData = 0x00069002,
    MessageProperties = 0x00069003,

    RecipTable = 0x00069004,
    Attachment = 0x00069005,

    TnefVersion = 0x00089006,
    OemCodepage = 0x00069007
}
