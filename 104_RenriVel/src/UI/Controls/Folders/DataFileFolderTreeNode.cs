/*
 * Root node for data files: a drop-accepting placeholder titled from resources, with Tag
 * "DataFiles", no checkbox, and the data-files image list.
 */
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.UI;
using static RenriVel.MultiResImageResources;

namespace RenriVel.UI.Controls.Folders;

public class DataFileFolderTreeNode : DummyDropFolderTreeNode {
   public DataFileFolderTreeNode(ControlFoldersBase control) : base(control, Resources.UI.Controls_base.DataFileRootNode, "DataFiles") {
      this.ShowCheckbox = false;
      Tag = "DataFiles";
      ImageList = Datafiles;
   }
}
