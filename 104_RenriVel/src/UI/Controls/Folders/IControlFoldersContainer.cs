/*
 * Gives access to the folders control held by the implementer.
 */
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Folders
{
    internal interface IControlFoldersContainer
    {
        ControlFoldersBase ControlFolders { get; }
    }
}
