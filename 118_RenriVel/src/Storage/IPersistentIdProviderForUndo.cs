/*
 * Gives an object's persistent id as a string, for undo handling.
 */
namespace RenriVel.Storage {

    public interface IPersistentIdProviderForUndo
    {
        string GetPersistentId();
    }

}
