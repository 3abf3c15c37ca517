
/*
 * A tree node with a read-only integer priority.
 */
namespace RenriVel.UI.Controls.Folders
{
    public interface IPriorityTreeNode
    {
        int Priority { get; }
    }
}
