/*
 * Root node over the filtered global Inbox folder, with the settings key "Global_Inbox_" and a
 * caller-supplied display name.
 */
using RenriVel.Storage.Application;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Folders;

public class InboxesRootTreeNode : SpecialFolderTreeNode {
   public InboxesRootTreeNode(ControlFoldersBase control, string displayName)
      : base(control, Program.AccountManager.FilteredGlobalFolders[SpecialFolderType.Inbox], SpecialFolderType.Inbox, "Global_" + SpecialFolderType.Inbox + "_", displayName) {
   }
}
