/*
 * A placeholder folder node that also takes drops of mail addresses. Each address in a dropped
 * ReadOnlyCollection of MailAddress becomes a search folder, and the parent control is switched to
 * show search folders. Subclasses override both drag methods and call these first.
 */
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Mail;
using RenriVel.UI.Mail;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.Folders;

public class DummyDropFolderTreeNode : DummyFolderTreeNode, IDropTreeNode {
   public DummyDropFolderTreeNode(ControlFoldersBase control, string displayName, string settingsKey)
      : base(control, displayName, settingsKey) {
   }

   #region IDropTreeNode Members
   public virtual void DragDrop(DragEventArgs e) {
      if (e.Data.GetDataPresent(typeof(ReadOnlyCollection<MailAddress>))) {
         foreach (MailAddress address in ((ReadOnlyCollection<MailAddress>)e.Data.GetData(typeof(ReadOnlyCollection<MailAddress>)).EnsureNotNull())) {
            CommonOperations.CreateSearchFolderFromMailAddress(address);
            
            // Search folders are turned on only if a controlFolders parent has them hidden, so the
            // new folders become visible.
            if (this.parentControl is controlFolders { ShowSearchFolders: false }) {
               (this.parentControl as controlFolders)!.ShowSearchFolders = true;
            }
         }
      }

   }
   public virtual void DragOver(DragEventArgs e) {
      // Link is offered only while Effect is still None, so an effect set earlier is kept.
      if (e.Effect == DragDropEffects.None && e.Data.GetDataPresent(typeof(ReadOnlyCollection<MailAddress>)))
         e.Effect = DragDropEffects.Link;
   }
   #endregion
}
