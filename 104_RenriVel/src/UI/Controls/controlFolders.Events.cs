/*
 * Event handlers that drive the folder tree: selection, keyboard shortcuts, label editing, check
 * boxes, expand and collapse, drag and drop, and the context menu. Selection can check the
 * selected folder automatically, and unchecking the selected folder moves the selection, so the
 * selection and checking handlers call into each other. The checkingInternal flag is set while one
 * handler rewrites check states, so that the check-change handlers skip their own propagation
 * logic during that work. Expanded and checked nodes are tracked by settings key in expandPaths
 * and checkedPaths. The context menu is rebuilt from the focused node each time it opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Interop;
using RenriVel.Common.UI.Controls;
using RenriVel.Collections;
using RenriVel.Storage.Application;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
using RenriVel.UI.Widgets;
using RenriVel.Resources.UI;
using ControlTreeView = RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.UI.Controls
{
	public partial class controlFolders
	{
		/// <summary>
		/// In combo box mode, selection changes coming from the combo box are ignored. Otherwise
		/// the selected folder may be auto-checked, and then listeners are notified.
		/// </summary>
		private void treeView_NodeSelected(object sender, ControlTreeView.TreeViewNodeSelectedEventArgs e)
		{
			if (comboBoxMode && e.Action.Method == ControlTreeView.TreeViewActionMethod.ComboBox)
			{
				return;
			}
			// && binds tighter than ||, so this is true for a mouse selection while
			// selectingNodeByMouse is set, or for any selection made through a method call.
			bool isUserAction = e.Action.Method == ControlTreeView.TreeViewActionMethod.Mouse && selectingNodeByMouse || e.Action.Method == ControlTreeView.TreeViewActionMethod.Method;
			// The auto-check runs only when there was no previously selected node, the suppression
			// counter is zero, the newly selected node is unchecked and
			// selectedFolderAlwaysChecked is on.
			if ((oldSelectedNode == null) && (suppressFolderCheckSelect == 0) && (treeView.SelectedNode != null) && !treeView.SelectedNode.Checked && selectedFolderAlwaysChecked)
			{
				OnFolderSelectingChanged(isUserAction);
				if (treeView.SelectedNode != null && treeView.ShowCheckboxes)
				{
					FolderTreeNode selectedNode = e.Node as FolderTreeNode;
					if (selectedNode != null)
					{
						if (selectedNode.ShowCheckbox)
						{
							// While this flag is set, NodeCheckedChanging skips its smart
							// unchecking and NodeCheckedChanged skips subfolder propagation for
							// the checks changed below.
							checkingInternal = true;
							// A plain selection first clears every other checked folder, so the
							// selected folder becomes the only checked one. A Ctrl+mouse selection
							// keeps the existing checks and adds this one.
							if (!selectingNodeByMouse || (Control.ModifierKeys & Keys.Control) != Keys.Control)
							{
								// The loop runs over a copied list rather than the dictionary
								// itself, because unchecking raises events while the loop is
								// running.
								List<FolderTreeNode> folderNodes = new List<FolderTreeNode>(this.folderToNode.Values);
								foreach (FolderTreeNode folderNode in folderNodes)
								{
									if (folderNode.Checked)
									{
										folderNode.Checked = false;
									}
								}
							}
							// The hidden checkbox node is never checked; NodeCheckedChanging would
							// cancel the change anyway.
							if (treeView.SelectedNode != hiddenCheckboxNode)
							{
								treeView.SelectedNode.Checked = true;
							}
							checkingInternal = false;
						}
					}
				}
			}
			// The flag is passed by ref so that OnFolderSelectChanged can change whether focus
			// follows the selection, and the result is written back to the event args.
			bool setFocusAfterSelect = e.SetFocusAfterSelect;
			OnFolderSelectChanged(isUserAction, ref setFocusAfterSelect);
			e.SetFocusAfterSelect = setFocusAfterSelect;
		}

		private void treeView_KeyDown(object sender, KeyEventArgs e)
		{
			// When the tree has already handled the key, the matching KeyPress is suppressed too,
			// so the character is not processed a second time.
			e.SuppressKeyPress = e.Handled;
		}

		/// <summary>
		/// Intercepts shortcuts before normal key dispatch. Returning true consumes the key; any
		/// key not handled here falls through to the base implementation.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyEventArgs e = new KeyEventArgs(keyData);
			if (comboBoxMode)
			{
				if (e.KeyCode == Keys.Enter)
				{
					// In combo box mode, Enter commits the current selection as a non-user action
					// and asks for focus to follow it.
					bool setFocusAfterSelect = true;
					OnFolderSelectChanged(false, ref setFocusAfterSelect);
					return true;
				}
			}
			else if (SelectedFolder != null)
			{
				if (e.KeyCode == Keys.Delete)
				{
					DeleteFolder(SelectedFolder);
					return true;
				}
				else if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control || e.KeyCode == Keys.Insert && e.Modifiers == Keys.Control)
				{
					// The display path goes on the clipboard as Unicode text with autoConvert, for
					// other applications. The internal path goes under a custom format with no
					// conversion, and paste reads that format.
					DataObject o = new DataObject();
					o.SetData(DataFormats.UnicodeText, true, SelectedFolder.DisplayPath);
					o.SetData("zaltaVik/Folder", false, SelectedFolder.Path);
					try
					{
						// SetDataObject throws ExternalException when the clipboard cannot be
						// opened. The failure is ignored and the key is still consumed.
						Clipboard.SetDataObject(o);
					}
					catch (ExternalException)
					{
					}
					return true;
				}
				else if (e.KeyCode == Keys.V && e.Modifiers == Keys.Control || e.KeyCode == Keys.Insert && e.Modifiers == Keys.Shift)
				{
					try
					{
						// Only data in the custom folder format is acted on. Any other clipboard
						// content, a null path or a path AccountManager cannot resolve falls
						// through to the base handler without being consumed.
						if (Clipboard.GetDataObject().GetDataPresent("zaltaVik/Folder"))
						{
							string path = (string)Clipboard.GetDataObject().GetData("zaltaVik/Folder", true);
							if (path != null)
							{
								Folder sourceFolder = Program.AccountManager.GetFolder(path);
								if (sourceFolder != null)
								{
									try
									{
										// SelectedFolder is read once into a local, so the lambda
										// copies into the folder that was selected when the key
										// was pressed rather than reading the property again when
										// it runs.
										Folder selectedF = SelectedFolder;
										FormLongOperation.InitOperation(Resources.UI.Forms.CopyingItems, cancellationToken =>
										{
											sourceFolder.Copy(selectedF, cancellationToken);
										});
									}
									catch (TargetInvocationException ex) when (ex.InnerException is Storage.Application.OperationException innerEx) 
									{
										// Errors raised inside the long operation arrive wrapped
										// in TargetInvocationException. Only those wrapping an
										// OperationException are caught and shown here; any other
										// wrapped error propagates.
										Common.UI.MessageBox.Show(innerEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
									}
									return true;
								}
							}
						}
					}
					catch (ExternalException)
					{
						// A clipboard access failure shows a paste-failed message. The key then
						// falls through to base.ProcessCmdKey.
						Common.UI.MessageBox.Show(Resources.UI.Forms.PasteOperationFailed, Resources.UI.Forms.PasteFailed, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Returns true when the node may be renamed. Custom special nodes are always editable,
		/// using their physical folder. A plain folder node is editable only if its special type is
		/// Custom and it has a physical data object. displayName is set only when the node text
		/// differs from the folder's DisplayName, so that the editor starts from the folder's name.
		/// </summary>
		protected virtual bool allowTreeNodeLabelEdit(ControlTreeView.TreeNode node, out string displayName)
		{
			displayName = null;
			CustomSpecialFolderTreeNode specialNode;
			if ((specialNode = node as CustomSpecialFolderTreeNode) != null)
			{
				Folder folder = GetPhysicalFolder(specialNode.Folder);
				if (node.Text != folder.DisplayName)
				{
					displayName = folder.DisplayName;
				}
				return true;
			}
			else
			{
				FolderTreeNode folderNode;
				if ((folderNode = node as FolderTreeNode) != null)
				{
					Folder folder = folderNode.Folder;
					if (folder.SpecialType == SpecialFolderType.Custom && folder.HasPhysicalDataObject)
					{
						if (node.Text != folder.DisplayName)
						{
							displayName = folder.DisplayName;
						}
						return true;
					}
				}
			}
			return false;
		}

		private void treeView_LabelEditing(object sender, ControlTreeView.TreeViewLabelEditEventArgs e)
		{
			string displayName;
			// Edits allowed by allowTreeNodeLabelEdit begin with the folder's display name when it
			// differs from the node text; all other nodes have the edit cancelled.
			if (allowTreeNodeLabelEdit(e.Node, out displayName))
			{
				e.Cancel = false;
				if (displayName != null)
				{
					e.Text = displayName;
				}
			}
			else
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// The hidden node and nodes without a visible checkbox can never change check state. Smart
		/// unchecking only applies when the user, rather than internal code, unchecks the currently
		/// selected node; e.Node.Checked is still true here because the change has not been applied
		/// yet.
		/// </summary>
		private void treeView_NodeCheckedChanging(object sender, ControlTreeView.TreeViewCancelEventArgs e)
		{
			if (e.Node == hiddenCheckboxNode || (e.Node is FolderTreeNode && !((FolderTreeNode)e.Node).ShowCheckbox))
			{
				e.Cancel = true;
				return;
			}
			if (checkingInternal || e.Node != treeView.SelectedNode || !e.Node.Checked)
			{
				return;
			}
			if (smartNodesUnchecking)
			{
				// With checkSubfolders on, the root-level entry that equals e.Node is left out of
				// the scan. Otherwise every root is passed to getCheckedNodes.
				List<ControlTreeView.TreeNode> checkedNodes = new List<ControlTreeView.TreeNode>();
				if (checkSubfolders)
				{
					foreach (ControlTreeView.TreeNode node in treeView.Nodes)
					{
						if (node != e.Node)
						{
							getCheckedNodes(node, checkedNodes);
						}
					}
				}
				else
				{
					foreach (ControlTreeView.TreeNode node in treeView.Nodes)
					{
						getCheckedNodes(node, checkedNodes);
					}
				}
				// With several checked nodes, the selection moves to the one after e.Node in
				// collected order, or wraps to the first. Example: with [A, B, C] checked,
				// unchecking B selects C, and unchecking C selects A.
				if (checkedNodes.Count > 1)
				{
					int index = checkedNodes.IndexOf(e.Node);
					if (index >= 0 && index < checkedNodes.Count - 1)
					{
						treeView.SelectedNode = checkedNodes[index + 1];
					}
					else
					{
						treeView.SelectedNode = checkedNodes[0];
					}
				}
				else
				{
					// Otherwise the selection moves to the parent folder. If that selection
					// changed this node's check state through the auto-check in NodeSelected, the
					// pending change is cancelled so the two do not conflict.
					if (e.Node.Parent is FolderTreeNode)
					{
						bool check = e.Node.Checked;
						treeView.SelectedNode = e.Node.Parent;
						if (check != e.Node.Checked) e.Cancel = true;
					}
				}
			}
		}

		private void treeView_NodeCheckedChanged(object sender, ControlTreeView.TreeNodeEventArgs e)
		{
			FolderTreeNode folderNode = e.Node as FolderTreeNode;
			// Propagation runs only for changes not made internally. The flag is held during
			// propagation so the child check changes it causes do not propagate again.
			if (checkSubfolders && !checkingInternal)
			{
				checkingInternal = true;
				if (folderNode != null)
				{
					// The whole subtree is populated before SwitchSubnodes, so that subfolders not
					// yet loaded also receive the new state.
					PopulateNodeRecursive(e.Node as FolderTreeNode);
				}
				SwitchSubnodes(e.Node, e.Node.Checked);
				// For changes not made with the mouse, a root folder node is checked only when all
				// of its children are. Example: with children A checked and B unchecked, the root
				// ends up unchecked.
				if (e.Action.Method != ControlTreeView.TreeViewActionMethod.Mouse && e.Node.Parent != null && e.Node.Parent is RootFolderTreeNode)
				{
					bool check = true;
					foreach (ControlTreeView.TreeNode node in e.Node.Parent.Nodes)
					{	
						check = check && node.Checked;
					}
					e.Node.Parent.Checked = check;
				}

				checkingInternal = false;
			}
			// Nodes that are not folder nodes report a null folder to listeners.
			OnFolderCheck(new FolderChangeEventArgs(folderNode != null ? folderNode.Folder : null, e.Node.Checked));
			string expandKey = GetNodeSettingsKey(e.Node);
			// checkedPaths is kept free of duplicates. Nodes with no settings key are not
			// recorded.
			if (expandKey != null)
			{
				if (e.Node.Checked)
				{
					if (!checkedPaths.Contains(expandKey))
					{
						checkedPaths.Add(expandKey);
					}
				}
				else
				{
					checkedPaths.Remove(expandKey);
				}
			}
		}

		private void treeView_NodeExpanding(object sender, RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs e)
		{
			// The expanded state is remembered by settings key, and folder nodes load their
			// children lazily when they expand.
			string expandKey = GetNodeSettingsKey(e.Node);
			if (expandKey != null && !expandPaths.Contains(expandKey))
			{
				expandPaths.Add(expandKey);
			}
			if (e.Node is FolderTreeNode)
			{
				PopulateNode(e.Node as FolderTreeNode);
			}
		}

		/// <summary>
		/// Folder nodes are keyed by folder path, and dummy nodes by their Tag string. Every other
		/// node returns null, and callers then skip saving any state for it.
		/// </summary>
		protected virtual string GetNodeSettingsKey(ControlTreeView.TreeNode node)
		{
			FolderTreeNode folderNode;
			if ((folderNode = node as FolderTreeNode) != null)
			{
				return folderNode.Folder.Path;
			}
			DummyFolderTreeNode dummyNode;
			if ((dummyNode = node as DummyFolderTreeNode) != null && dummyNode.Tag != null)
			{
				return (string)dummyNode.Tag;
			}
			return null;
		}

		private void treeView_NodeCollapsing(object sender, RenriVel.Common.UI.Controls.ControlTreeView.TreeViewCancelEventArgs e)
		{
			// Collapsing removes the key, so the node is not restored as expanded.
			string expandKey = GetNodeSettingsKey(e.Node);
			if (expandKey != null)
			{
				expandPaths.Remove(expandKey);
			}
		}

		protected virtual void treeView_LabelEdited(object sender, RenriVel.Common.UI.Controls.ControlTreeView.TreeViewLabelEditEventArgs e)
		{
			// An empty or null label leaves the folder name unchanged. A rename rejected with
			// OperationException shows the message and cancels the edit.
			if (!String.IsNullOrEmpty(e.Text))
			{
				try
				{
					((FolderTreeNode)e.Node).Folder.Name = e.Text;
				}
				catch (Storage.Application.OperationException exception)
				{
					Common.UI.MessageBox.Show(this.ParentForm, exception.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					e.Cancel = true;
				}
			}
		}

		private void treeView_ColorChanged(object sender, RenriVel.Common.UI.Controls.ControlTreeView.TreeViewColorChangedEventArgs e)
		{
			// Only a change to the first-level fore color matters. It resets the icons of category
			// folders and of folders whose type includes every Supported bit.
			if (e.ColorName == "FirstLevelNodeForeColor")
			{
				if (folderToNode != null)
				{
					foreach (KeyValuePair<Storage.Application.Folder, FolderTreeNode> kvp in folderToNode)
					{
						if (kvp.Key.SpecialType == Storage.Application.SpecialFolderType.CategoryFolder || ((kvp.Key.Type & Storage.Application.FolderType.Supported) == Storage.Application.FolderType.Supported))
						{
							if (kvp.Value != null)
							{
								kvp.Value.ResetIcon(this);
							}
						}
					}
				}
			}
		}

		private void treeView_ItemDrag(object sender, ControlTreeView.TreeNodeEventArgs e)
		{
			FolderTreeNode folderNode = e.Node as FolderTreeNode;
			if (folderNode != null)
			{
				// Dragging a folder node wraps it in a clipboard object and offers copy, move and
				// link.
				FolderTreeNodeClipboardObject o = new FolderTreeNodeClipboardObject { Node = folderNode };
				treeView.DoDragDrop(o, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link);
			}
		}

		protected virtual void treeView_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				// Drop coordinates arrive in screen space and are converted to tree client
				// coordinates. A drop that lands off a folder node does nothing.
				Point targetPoint = treeView.PointToClient(new Point(e.X, e.Y));
				FolderTreeNode node = treeView.GetNodeAtPoint(targetPoint) as FolderTreeNode;
				if (node == null)
				{
					return;
				}
				BaseDataObject baseDataObject = e.Data as BaseDataObject;
				if (baseDataObject != null)
				{
					// The chosen effect is stored on the data object before the node handles the
					// drop.
					baseDataObject.PreferredDropEffect = e.Effect;
				}
				node.DragDrop(e);
			}
			catch (TargetInvocationException ex) when (ex.InnerException is Storage.Application.OperationException innerEx)
			{
				Common.UI.MessageBox.Show(innerEx.Message, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			}
			catch (Storage.Application.OperationException ex)
			{
				Common.UI.MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		protected virtual void treeView_DragEnter(object sender, DragEventArgs e)
		{
			// Files and mail attachments always copy. In KeyState, bit 8 is the Ctrl key, so mail,
			// schedule, contact and folder-node data move unless Ctrl is held. Any other data is
			// refused.
			if (e.Data.GetDataPresent(DataFormats.FileDrop) || MailAttachmentDataObject.IsMailAttachmentDataObject(e.Data))
			{
				e.Effect = DragDropEffects.Copy;
			}
			else if (MailDataObject.IsMailDataObject(e.Data))
			{
				e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else if (ScheduleDataObject.IsScheduleDataObject(e.Data))
			{
				e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else if (ContactDataObject.IsContactDataObject(e.Data))
			{
				e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else if (e.Data.GetDataPresent(typeof(FolderTreeNodeClipboardObject)))
			{
				e.Effect = (e.KeyState & 8) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		protected virtual void treeView_DragOver(object sender, DragEventArgs e)
		{
			Point targetPoint = treeView.PointToClient(new Point(e.X, e.Y));
			FolderTreeNode node = treeView.GetNodeAtPoint(targetPoint) as FolderTreeNode;

			// The timer restarts whenever the pointer reaches a different node, including leaving
			// all nodes, so it measures the hover time over the current target.
			if (node != dropNode)
			{
				timerDragDrop.Stop();
				timerDragDrop.Start();
			}

			dropNode = node;
			if (dropNode != null)
			{
				FolderTreeNode folderNode = dropNode as FolderTreeNode;
				if (folderNode != null)
				{
					folderNode.DragOver(e);
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
		}

		/// <summary>
		/// Returns false for an empty tree, which cancels the menu. Otherwise it sets the text,
		/// visibility and enabled state of the items for the given node and folder, either of which
		/// may be null.
		/// </summary>
		protected virtual bool FilterContextMenuItems(ControlTreeView.TreeNode node, Folder folder)
		{
            if (TreeView.Nodes.Count == 0) return false;

            bool isFolderSingle = folder != null;
			bool isFolderValid = folder != null && folder.HasPhysicalDataObject;
			bool customFolder = node is CustomSpecialFolderTreeNode;
			bool isCustomRoot = node != null && node == customRootNode;
			bool isCategory = node is CategorySpecialFolderTreeNode;
			bool isMail = folder != null && (folder.Type & Storage.Application.FolderType.Mail) == Storage.Application.FolderType.Mail;
			bool isCalendar = folder != null && (folder.Type & Storage.Application.FolderType.Calendar) == Storage.Application.FolderType.Calendar;
			bool isTasks = folder != null && (folder.Type & Storage.Application.FolderType.Task) == Storage.Application.FolderType.Task;
			bool isContacts = folder != null && (folder.Type & Storage.Application.FolderType.Contact) == Storage.Application.FolderType.Contact;
			bool isCustomFolder = folder != null && (folder.Type & Storage.Application.FolderType.Supported) == Storage.Application.FolderType.Supported;
			bool isSpecialCustom = folder != null && folder.SpecialType == Storage.Application.SpecialFolderType.Custom;
			bool isSpecialDeleted = folder != null && folder.SpecialType == Storage.Application.SpecialFolderType.Deleted;
			bool isSpecialJunk = folder != null && folder.SpecialType == Storage.Application.SpecialFolderType.Junk;
			// True when any mapped folder is physical; this lets New Folder appear on non-folder
			// nodes.
			bool hasPhysicalFolders = false;
			foreach (Folder f in folderToNode.Keys)
			{
				if (f.IsPhysical)
				{
					hasPhysicalFolders = true;
					break;
				}
			}

			// The menu starts with all four item types. If DefaultFolderType has bits outside
			// Supported, the set is narrowed to it. Example: with DefaultFolderType set to
			// Calendar, the switch picks the Calendar labels; a value that stays a combination
			// uses the default labels.
			Storage.Application.FolderType defaultFolderType = Storage.Application.FolderType.Mail | Storage.Application.FolderType.Contact | Storage.Application.FolderType.Calendar | Storage.Application.FolderType.Task;
			if ((DefaultFolderType & ~(Storage.Application.FolderType.Supported)) > 0)
			{
				defaultFolderType &= DefaultFolderType;
			}
			if (folder != null && (folder.Type & ~(Storage.Application.FolderType.Supported)) > 0)
			{
				defaultFolderType &= DefaultFolderType;
			}

			switch (defaultFolderType)
			{
				case Storage.Application.FolderType.Calendar:
					menuItem_Context_NewItem.Text = Resources.UI.Controls_base.NewEvent;
					menuItem_Context_NewFolder.Text = Resources.UI.Controls_base.NewCalendar;
					break;
				case Storage.Application.FolderType.Contact:
					menuItem_Context_NewItem.Text = Resources.UI.Controls_base.NewContact;
					menuItem_Context_NewFolder.Text = Resources.UI.Controls_base.NewContactFolder;
					break;
				case Storage.Application.FolderType.Mail:
					menuItem_Context_NewItem.Text = Resources.UI.Controls_base.NewMail;
					menuItem_Context_NewFolder.Text = Resources.UI.Controls_base.NewFolder;
					break;
				case Storage.Application.FolderType.Task:
					menuItem_Context_NewItem.Text = Resources.UI.Controls_base.NewTask;
					menuItem_Context_NewFolder.Text = Resources.UI.Controls_base.NewFolder;
					break;
				default:
					menuItem_Context_NewItem.Text = Resources.UI.Controls_base.NewItem;
					menuItem_Context_NewFolder.Text = Resources.UI.Controls_base.NewFolder;
					break;
			}

			// The custom root's New Folder entry creates a search folder, overriding the label
			// chosen above.
			if (isCustomRoot)
			{
				menuItem_Context_NewFolder.Text = Resources.UI.Controls_base.NewSearchFolder;
			}

			menuItem_Context_NewItem.Enabled = true;
			menuItem_Context_NewItem.Visible = isFolderValid && (isCalendar || isTasks || isContacts) && !isMail;
			menuItem_Context_NewDistributionList.Enabled = true;
			menuItem_Context_NewDistributionList.Visible = isFolderValid && isContacts && !customFolder && !isMail;
			// New Folder is offered on a valid folder, on the custom root, or on any non-folder
			// node other than the more/less node once a physical folder exists.
			menuItem_Context_NewFolder.Enabled = isFolderValid || isCustomRoot || ((!(node is MoreLessTreeNode) && !isFolderSingle) && hasPhysicalFolders);
			menuItem_Context_NewFolder.Visible = isFolderValid || isCustomRoot || ((!(node is MoreLessTreeNode) && !isFolderSingle) && hasPhysicalFolders);
			menuItem_Context_Rename.Enabled = (customFolder || isFolderValid && isSpecialCustom) || isCategory;
			menuItem_Context_Rename.Visible = (customFolder || isFolderValid && isSpecialCustom) || isCategory;
			menuItem_Context_CopyFolder.Enabled = isFolderValid && !isCustomFolder && !customFolder;
			menuItem_Context_CopyFolder.Visible = isFolderValid;
			menuItem_Context_MoveFolder.Enabled = (isFolderValid && !isCustomFolder && !customFolder) && isSpecialCustom;
			menuItem_Context_MoveFolder.Visible = isFolderValid;
			// Delete stays visible on valid or custom nodes, but is enabled only for Custom
			// special folders, so built-in folders show it disabled.
			menuItem_Context_Delete.Enabled = (isFolderValid || customFolder) && isSpecialCustom && !isCustomFolder;
			menuItem_Context_Delete.Visible = (isFolderValid || customFolder) && !isCustomFolder;
			menuItem_Context_Properties.Enabled = true;
			menuItem_Context_Properties.Visible = isFolderValid || customFolder;

			menuItem_Context_Mail_EmptyDeleted.Enabled = true;
			menuItem_Context_Mail_EmptyDeleted.Visible = isSpecialDeleted;
			menuItem_Context_Mail_DeleteJunkMessages.Enabled = true;
			menuItem_Context_Mail_DeleteJunkMessages.Visible = isSpecialJunk;
			menuItem_Context_Mail_MarkAllMessagesAsRead.Enabled = true;
			menuItem_Context_Mail_MarkAllMessagesAsRead.Visible = isMail;
			menuItem_Context_Mail_ApplyRule.Enabled = true;
			menuItem_Context_Mail_ApplyRule.Visible = isMail;

			menuItem_Context_SelectSubfolders.Enabled = true;
			menuItem_Context_SelectSubfolders.Visible = (isCalendar || isTasks || isContacts) && !customFolder && !isMail;
			menuItem_Context_DeselectSubfolders.Enabled = true;
			menuItem_Context_DeselectSubfolders.Visible = (isCalendar || isTasks || isContacts) && !customFolder && !isMail;

			menuItem_Context_CollapseAll.Enabled = true;
			menuItem_Context_CollapseAll.Visible = true;
			menuItem_Context_ExpandSubtree.Enabled = false;
			menuItem_Context_ExpandSubtree.Visible = false;
			menuItem_Context_GlobalFoldersHide.Enabled = false;
			menuItem_Context_GlobalFoldersHide.Visible = false;
			menuItem_Context_GlobalFoldersDisplay.Enabled = false;
			menuItem_Context_GlobalFoldersDisplay.Visible = false;
			menuItem_Context_GlobalFoldersDummyItem.Enabled = true;
			menuItem_Context_GlobalFoldersDummyItem.Visible = true;

			menuItem_Context_ManageCategories.Enabled = true;
			menuItem_Context_ManageCategories.Visible = false;

			// Importing holidays requires that the control's DefaultFolderType is exactly
			// Calendar.
			menuItem_Context_ImportHolidays.Enabled = menuItem_Context_ImportHolidays.Visible = 
				((isCalendar || isCustomFolder) && (DefaultFolderType == Storage.Application.FolderType.Calendar));

			menuItem_Context_CalendarColor.Visible = isCalendar && isSpecialCustom;
			if (isCalendar)
			{
				menuItem_Context_CalendarColor.Color = UI.UIUtils.GetFolderColor(folder);
			}

			// Delegation appears for CalDAV accounts that report delegation support, and for every
			// Exchange account.
			menuItem_Context_Delegation.Visible = (folder != null) && ((folder.Account is Protocols.CalDav.CalDavAccount && ((Protocols.CalDav.CalDavAccount)folder.Account).SupportsDelegation) || folder.Account is Protocols.Exchange.ExchangeAccount);
			menuItem_Context_PublicFolders.Visible = (folder != null) && (folder.Account is Protocols.Exchange.ExchangeAccount);
			menuItem_Context_Share.Visible = (folder != null) && folder.CanShare;
			
			// Visibility choices apply only to valid folders placed directly under a more/less
			// node or a root node. For all other nodes, Hidden is only a default used for the
			// Checked states of items that are not shown.
			bool isFolderInMoreLess = isFolderSingle && isFolderValid && (node.Parent is MoreLessTreeNode || node.Parent is RootFolderTreeNode);
			Storage.FolderVisibility visibility = isFolderInMoreLess ? folder.Visibility : Storage.FolderVisibility.Hidden;
			menuItem_Context_VisibilitySeparator.Visible = isFolderInMoreLess || node is RootFolderTreeNode;
			menuItem_Context_VisibilityShow.Visible = isFolderInMoreLess;
			menuItem_Context_VisibilityShow.Checked = (visibility == Storage.FolderVisibility.Visible);
			menuItem_Context_VisibilityShowIfUnread.Visible = isFolderInMoreLess && isMail;
			menuItem_Context_VisibilityShowIfUnread.Checked = (visibility == Storage.FolderVisibility.ShowIfUnread);
			menuItem_Context_VisibilityHide.Visible = isFolderInMoreLess;
			menuItem_Context_VisibilityHide.Checked = (visibility == Storage.FolderVisibility.Hidden);
			menuItem_Context_VisibilityShowHide.Visible = node is RootFolderTreeNode;

			return true;
		}

		private void menuContext_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// In combo box mode the menu is cancelled, but the items are still filtered below.
			if (comboBoxMode)
			{
				e.Cancel = true;
			}
			FolderTreeNode currNode = treeView.FocusedNode as FolderTreeNode;
			Folder currFolder;
			if (currNode != null)
			{
				currFolder = currNode.Folder;
			}
			else
			{
				currFolder = null;
			}
			// The node and folder are captured when the menu opens, so that the chosen menu
			// command applies to them even if focus moves afterwards.
			contextMenuNode = treeView.FocusedNode;
			contextMenuFolder = currFolder;
			if (!FilterContextMenuItems(contextMenuNode, contextMenuFolder))
			{
				e.Cancel = true;
			}
			// Separator visibility is updated last, after every item's visibility has been
			// settled.
			UIUtils.UpdateContextMenuSeparatorVisibility(menuContext.Items);
		}
	}
}
