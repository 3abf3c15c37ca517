/*
 * Names TNEF data types, each of which is the upper half of a TnefAttributeType code.
 */
namespace RenriVel.Mail.Tnef;

enum TnefDataType : ushort
{
    Triples = 0x0000,
    String = 0x0001,
    Text = 0x0002,
    Date = 0x0003,
    Short = 0x0004,
    Long = 0x0005,
    Byte = 0x0006,
    Word = 0x0007,
    Dword = 0x0008,
}
