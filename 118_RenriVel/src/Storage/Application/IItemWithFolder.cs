/*
 * Item that knows its folder and whether it is a ghost.
 */
namespace RenriVel.Storage.Application;

public interface IItemWithFolder {
    Folder Folder { get; }
    bool IsGhost { get; }
}
