/*
 * PGP encoding choice: automatic, PGP/MIME, inline, or undetermined.
 */
namespace RenriVel.UI.Mail.Composing;

public enum PgpFormatType
{
    Autoselect,
    PgpMime,
    PgpInline,
    Undetermined,
}
