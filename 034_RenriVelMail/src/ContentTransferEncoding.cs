/*
 * Names the transfer encodings that a MIME part's content may declare.
 */
namespace RenriVel.Mail;

public enum ContentTransferEncoding
{
    SevenBit,
    EightBit,
    Binary,
    Base64,
    QuotedPrintable,
    Other,
    Unspecified,
    UUEncode
}
