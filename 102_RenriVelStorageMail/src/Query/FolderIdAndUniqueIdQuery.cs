/*
 * Joins a FolderIdQuery and a UniqueIdQuery into one BooleanQuery; the two constructors differ
 * only in whether the unique ids are strings or unsigned numbers.
 */
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Mail.Query;

public class FolderIdAndUniqueIdQuery : BooleanQuery
{
    public FolderIdAndUniqueIdQuery(ulong folderId,
        IReadOnlyList<string> uniqueIds) : base(true, new FolderIdQuery(folderId), new UniqueIdQuery<string>(uniqueIds))
    {
    }
    public FolderIdAndUniqueIdQuery(ulong folderId,
        IReadOnlyList<ulong> uniqueIds) : base(true, new FolderIdQuery(folderId), new UniqueIdQuery<ulong>(uniqueIds))
    {
    }
}
