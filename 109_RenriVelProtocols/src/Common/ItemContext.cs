/*
 * Base for per-folder item contexts: it gives subclasses the folder and exposes the folder's
 * content version id, and setting a new id writes only that field of the folder record back to
 * storage.
 */
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.Common;

public class ItemContext : IItemContext
{
    protected static readonly string[] MODIFIED_CONTENTVERSIONID = ["contentVersionId"];

    private readonly Folder folder;

    protected ItemContext(Folder folder)
    {
        this.folder = folder;
    }

    protected Folder Folder
    {
        get => folder;
    }

    public object? ContentVersionId
    {
        get => folder.dataObject.ContentVersionId;
        set
        {
            // Setting the value already stored makes no storage call, so repeated sets of the same
            // id are free.
            if (!Equals(folder.dataObject.ContentVersionId, value))
            {
                folder.dataObject.ContentVersionId = value;
                folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, MODIFIED_CONTENTVERSIONID);
            }
        }
    }
}
