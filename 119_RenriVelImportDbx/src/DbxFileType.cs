/*
 * Lists the dbx file kinds; Folder and POP3UIDL take the two codes after Message.
 */
namespace RenriVel.Import.Dbx;

internal enum DbxFileType
{
    Message = 1869938117,
    Folder,
    POP3UIDL
}
