/*
 * Root of the favorites area: a drop placeholder without a checkbox that also turns dragged folder
 * nodes into favorites. Base handling of mail addresses runs first in both methods. DragDrop adds
 * a mail folder as a favorite folder, or a category node with a category as a favorite category,
 * through the controlMailUserFolders parent. Search-style folders with query text are excluded.
 * DragOver offers Link only to physical mail folders without query text, so category nodes are not
 * shown as droppable even though DragDrop accepts them.
 */
using RenriVel.Common.UI.Controls.ControlTreeView;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Folders;

public class SmartFoldersRootTreeNode : DummyDropFolderTreeNode {
   public SmartFoldersRootTreeNode(ControlFoldersBase control, string displayName, string settingsKey) : base(control, displayName, settingsKey) {
      this.ShowCheckbox = false;
   }

   public override void DragDrop(DragEventArgs e) {
      base.DragDrop(e);

      if (e.Data.GetDataPresent(typeof(TreeNodeDataObject))) {
         TreeNodeDataObject idata = (TreeNodeDataObject) e.Data.GetData(typeof(TreeNodeDataObject)).EnsureNotNull();

         if(idata.Node is not FolderTreeNode node) {
            return;
         }

         CategorySpecialFolderTreeNode? categoryNode = node as CategorySpecialFolderTreeNode;
         bool isPhysicalFolder = node.Folder.HasPhysicalDataObject;
         // A node counts as a category only when it is a CategorySpecialFolderTreeNode whose
         // Category is non-null, which excludes internal nodes built from a folder.
         bool isCategory = categoryNode is not null && categoryNode.Category is not null;

         // Both kinds must be mail folders with no QueryTextAndFolders. A category wins over
         // physical-folder handling, and -1 is passed as the position for AddFavoriteCategory.
         if ((isPhysicalFolder | isCategory) && node.Folder.QueryTextAndFolders == null && node.Folder.Type.HasFlag(Storage.Application.FolderType.Mail)) {
            if (isCategory) {
               ((controlMailUserFolders) parentControl).AddFavoriteCategory(categoryNode!.Category!, -1);
            } else {
               ((controlMailUserFolders) parentControl).AddFavoriteFolder(node.Folder);
            }
         }
      }
   }
   
   public override void DragOver(DragEventArgs e) {
      base.DragOver(e);
		
      // When the base has already set an effect, such as Link for mail addresses, that effect is
      // kept.
      if(e.Effect != DragDropEffects.None)
         return;

      if (e.Data.GetDataPresent(typeof(TreeNodeDataObject))) {
         TreeNodeDataObject idata = (TreeNodeDataObject) e.Data.GetData(typeof(TreeNodeDataObject)).EnsureNotNull();

         if(idata.Node is not FolderTreeNode node) {
            return;
         }

         if (node.Folder.HasPhysicalDataObject && node.Folder.QueryTextAndFolders == null && node.Folder.Type.HasFlag(Storage.Application.FolderType.Mail)) {
            e.Effect = DragDropEffects.Link;
         }

      }
   }
}
