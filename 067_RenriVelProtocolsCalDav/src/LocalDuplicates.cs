/*
 * Finds items in one repository folder whose unique id is a URI's text and that match a given
 * condition, returning their object ids without the excluded one.
 */
using System.Diagnostics.CodeAnalysis;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Protocols.CalDav;

internal static class LocalDuplicates
{
    public static ulong[] FindByUri<TStorageItem>(IRepository<TStorageItem> repository, ulong folderId, Uri uri,
        ulong excludedOid, QueryCondition isPrimaryQuery) where TStorageItem : IRepositoryItem
    {
        // Matches the URI's original text, not its canonical form.
        var query = BooleanQuery.MatchAll(new FolderIdQuery(folderId), new UniqueIdQuery<string>(uri.OriginalString),
            isPrimaryQuery);
        var matching = repository.Find(query, null, null);

        return matching.Select(i => i.Oid).Where(oid => oid != excludedOid).ToArray();
    }
}
