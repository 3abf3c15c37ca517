/*
 * Shows one account's folder as a node, labeled with the account's localized name. The icon comes
 * from resetAvatar: the account whose configuration UID is "Local Folders" uses the shared Local
 * image list, and every other account gets its own list holding a 128x128 avatar. ResetAppearance
 * redraws the icon and the check color. The display name cannot be changed, and dragged tree nodes
 * are refused.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.ImageList;
using RenriVel.Storage.Application;
using System.Drawing;
using System.Windows.Forms;
using static RenriVel.MultiResImageResources;

namespace RenriVel.UI.Controls.Folders;

public class InboxesFolderTreeNode : FolderTreeNode {
   public InboxesFolderTreeNode(controlFolders control, Folder folder)
      : base(control, folder, ((IAccount)folder.Account).Configuration.GetLocalizedAccountName()) {
      // The avatar is loaded in the constructor only for accounts that report IsSet; otherwise it
      // waits for ResetAppearance.
      if(((IAccount) folder.Account).IsSet())
         resetAvatar();
   }
   
   private void resetAvatar() {
      if (((IAccount) Folder.Account).Configuration.ConfigurationUID == "Local Folders") {
         this.ImageList = Local;
         this.AllowImageInvert = true;
      } else {
         this.ImageList = new RenriVel.Common.UI.ImageList.ImageList();
         // A new image list is made for each call, holding a single 128x128 avatar from
         // AccountAvatarCache.
         this.ImageList.AddImage(AccountAvatarCache.GetAccountImage((IAccount) this.Folder.Account, new Size(128, 128)), ImageListSize.Size128x128);
         this.AllowImageInvert = false;
      }
   }

	public override void ResetAppearance() {
      this.resetAvatar();
      
      if(!this.parentControl.IgnoreCheckboxColor)
         this.CheckColor = UIUtils.GetFolderColor(this.Folder, true);
   }

	public override string DisplayName {
		get => ((IAccount) Folder.Account).Configuration.GetLocalizedAccountName();
	   set {/* not supported on main nodes */}
	}

	public override void DragOver(DragEventArgs e) {
		// Any drag carrying a TreeNodeDataObject is refused before base handling, so folder nodes
		// cannot be dropped onto an account node.
		if (e.Data?.GetDataPresent(typeof(TreeNodeDataObject)) ?? false) {
			e.Effect = DragDropEffects.None;
			return;
		}

		base.DragOver(e);
	}
}
