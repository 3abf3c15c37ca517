namespace RenriVel.UI.Controls.Folders
{
    /// <summary>
    /// Marks a chat tree node that stays in the tree when its last child node is removed, as an
    /// account node does; other group nodes are removed once empty.
    /// </summary>
    public interface IEmptyChatNode
    {
    }
}
