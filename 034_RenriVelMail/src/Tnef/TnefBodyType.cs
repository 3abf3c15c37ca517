/*
 * Names the body formats a TNEF message may carry: plain text, HTML or RTF.
 */
using RenriVel.Storage;

namespace RenriVel.Mail.Tnef;

enum TnefBodyType
{
    Text,
    Html,
    Rtf,
}
