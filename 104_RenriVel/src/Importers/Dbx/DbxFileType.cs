/*
 * Names the three DBX file kinds by their numeric type codes.
 */
namespace RenriVel.Importers.Dbx
{
    internal enum DbxFileType
    {
        Message = 1869938117,
        Folder = 1869938118,
        POP3UIDL = 1869938119,
    }
}
