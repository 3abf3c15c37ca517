/*
 * A tree node that handles drag-over and drop through DragEventArgs.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Folders
{
    public interface IDropTreeNode
    {
        void DragOver(DragEventArgs e);
        void DragDrop(DragEventArgs e);
    }
}
