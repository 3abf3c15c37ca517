/*
 * Manages parts of the folder tree: it adds and removes a "custom" dummy root, switches special
 * folder nodes on and off, stores path lists as newline-separated text, briefly blocks label
 * editing when the tree gains focus, checks or unchecks whole subtrees, and expands a drag target
 * after a delay. enableSpecialFolder and disableSpecialFolder work as a pair. The first registers
 * the node in folderToNode and subscribes folder_PropertyChanged on its physical folder, and the
 * second undoes both. FolderTreeNode wraps a storage folder and raises property-change reports for
 * its warning-triangle state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;
using RenriVel.Common.UI.Forms;
using RenriVel.Contact;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Category;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Schedule;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.HtmlOperations;
using RenriVel.Mail;
using AccountType = RenriVel.Accounts.AccountType;
using RenriVel.UI.Controls.Folders;

namespace RenriVel.UI.Controls
{
    public partial class controlFolders : AutomationViewUserControl
    {
        /// <summary>
        /// Does nothing when the custom root already exists. Otherwise it builds the node, adds it
        /// to allDummyRootNodes, re-sorts that list with TreeViewItemComparer, and adds it to
        /// SearchFoldersParentCollection.
        /// </summary>
        private void enableCustomRoot()
        {
            if (customRootNode != null)
                return;
            customRootNode = new DummyFolderTreeNode(this, getCustomRootNodeDisplayName(), "custom");
            customRootNode.Priority = -1;
            customRootNode.Tag = "Custom";
            customRootNode.ShowCheckbox = false;
            allDummyRootNodes.Add(customRootNode);
            allDummyRootNodes.Sort(
                new TreeViewItemComparer(this).Compare);
            SearchFoldersParentCollection.Add(customRootNode);

            customRootNode.ShowCheckbox = false;
        }

        /// <summary>
        /// Inverse of enableCustomRoot. It removes the node from both collections and clears the
        /// field, so a later enableCustomRoot builds a fresh node.
        /// </summary>
        private void disableCustomRoot()
        {
            if (customRootNode == null)
                return;
            allDummyRootNodes.Remove(customRootNode);
            SearchFoldersParentCollection.Remove(customRootNode);
            customRootNode = null;
        }

        /// <summary>
        /// Restores expansion from expandPaths using the node's settings key, maps the folder to
        /// the node, and subscribes to the physical folder's changes. Each call should be matched
        /// by disableSpecialFolder, which undoes the mapping and the subscription.
        /// </summary>
        protected void enableSpecialFolder(SpecialFolderTreeNode node)
        {
            node.Tag = null;
            SpecializeFolderNode(node);
            node.Activate();
            string key = GetNodeSettingsKey(node);
            // A null key means no saved state, so the node keeps its current expansion.
            if (key != null)
            {
                if (expandPaths.Contains(key))
                    node.Expand();
                else
                    node.CollapseAll();
            }
            folderToNode.Add(node.Folder, node);
            var phyFolder = GetPhysicalFolder(node.Folder);
            if (phyFolder != null)
                phyFolder.PropertyChanged += folder_PropertyChanged;
            node.ResetIcon(this);
        }

        /// <summary>
        /// Unsubscribing here keeps a deactivated node from still receiving folder_PropertyChanged.
        /// </summary>
        protected void disableSpecialFolder(SpecialFolderTreeNode node)
        {
            node.Deactivate();
            folderToNode.Remove(node.Folder);
            var phyFolder = GetPhysicalFolder(node.Folder);
            if (phyFolder != null)
                phyFolder.PropertyChanged -= folder_PropertyChanged;
        }

        /// <summary>
        /// Adds a trailing newline, so ["a","b"] becomes "a\nb\n" and an empty list becomes "\n".
        /// </summary>
        private static string serializeFolderList(List<string> list)
        {
            return string.Join("\n", list.ToArray()) + "\n";
        }

        /// <summary>
        /// RemoveEmptyEntries drops the trailing newline, so "a\nb\n" becomes ["a","b"] and "\n"
        /// becomes an empty list. Distinct keeps the first copy of each repeated path.
        /// </summary>
        private static List<string> deserializePathList(string data)
        {
            return new List<string>(data.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Distinct());
        }

        private void treeView_Enter(object sender, EventArgs e)
        {
            suspendLabelEdit();
        }

        /// <summary>
        /// Acts only if editing is on or the timer is already running. It turns editing off and
        /// restarts the timer for one double-click interval, so repeated calls push the re-enable
        /// point further out.
        /// </summary>
        private void suspendLabelEdit()
        {
            if (treeView.LabelEdit || timerLabelEdit.Enabled)
            {
                treeView.LabelEdit = false;
                timerLabelEdit.Enabled = false;
                timerLabelEdit.Interval = SystemInformation.DoubleClickTime;
                timerLabelEdit.Enabled = true;
            }
        }

        /// <summary>
        /// One-shot: it turns label editing back on and stops the timer.
        /// </summary>
        private void timerLabelEdit_Tick(object sender, EventArgs e)
        {
            treeView.LabelEdit = true;
            timerLabelEdit.Enabled = false;
        }

        /// <summary>
        /// Sets Checked only when it differs from state. PopulateNode runs before the child loop,
        /// so any children it adds are visited too.
        /// </summary>
        private void setSubtreeChecked(FolderTreeNode root, bool state)
        {
            if (root.Checked != state)
                root.Checked = state;
            PopulateNode(root);
            foreach (FolderTreeNode child in root.Nodes)
                setSubtreeChecked(child, state);
        }

        /// <summary>
        /// One-shot with the 1300 ms interval set in the designer; it expands the node under the
        /// drag if one is still recorded.
        /// </summary>
        private void timerDragDrop_Tick(object sender, EventArgs e)
        {
            timerDragDrop.Stop();
            if (dropNode != null)
                dropNode.Expand();
        }

        protected class FolderTreeNodeClipboardObject
        {
            public FolderTreeNode Node { get; set; }
        }

        protected internal partial class FolderTreeNode : RenriVel.Common.UI.Controls.ControlTreeView.TreeNode, IPriorityTreeNode
        {
            /// <summary>
            /// For mail views, a non-special folder that has an account is labelled with its
            /// account type, e.g. "Archive (X)" where X is the account type text. NoSelect folders
            /// other than the root are drawn gray in fontNoSelect.
            /// </summary>
            public FolderTreeNode(controlFolders control, Storage.Application.Folder folder)
                : base(control.DefaultFolderType == FolderType.Mail
                       && folder.SpecialType == SpecialFolderType.None
                       && folder.Account != null
                           ? string.Format("{0} ({1})", folder.DisplayName,
                                           ((IAccount)folder.Account).AccountType.AccountTypeToString())
                           : folder.DisplayName)
            {
                this.folder = folder;
                this.control = control;
                if ((folder.dataObject.Flags & MessageFolderFlags.NoSelect) != 0 &&
                    (folder.SpecialType != SpecialFolderType.Root))
                {
                    NodeFont = control.fontNoSelect;
                    ForeColor = SystemColors.GrayText;
                }
                ResetIcon(control);
                // Holds the folder name without the account-type suffix added to the label.
                OriginalDisplayName = folder.DisplayName;
            }

            private readonly controlFolders control;
            private Storage.Application.Folder folder;
            internal bool hasDummyChildren;
            private int priority;

            public virtual int Priority
            {
                get { return priority; }
                set { priority = value; }
            }

            /// <summary>
            /// Gets the physical or logical folder.
            /// </summary>
            public Storage.Application.Folder Folder
            {
                get { return folder; }
            }

            /// <summary>
            /// Gets the view provider for this folder.
            /// </summary>
            public IViewProvider ViewProvider
            {
                // Returns the same folder object as Folder, seen through IViewProvider.
                get { return folder; }
            }

            /// <summary>
            /// Gets or sets the display name of the node. Allow editing.
            /// </summary>
            public string OriginalDisplayName { get; set; }

            /// <summary>
            /// Reading gives the folder's name. Setting always throws unless a subclass overrides
            /// the property.
            /// </summary>
            public virtual string DisplayName
            {
                get { return Folder.DisplayName; }
                set { throw new NotSupportedException(); }
            }

            /// <summary>
            /// Gets or sets whether the warning triangle should be shown.
            /// </summary>
            private bool showWarning;
            /// <summary>
            /// Each of these setters reports a change only when the value actually differs;
            /// assigning the current value raises nothing.
            /// </summary>
            public bool ShowWarning
            {
                get { return showWarning; }
                set
                {
                    if (showWarning != value)
                    {
                        showWarning = value;
                        ReportPropertyChanged("ShowWarning");
                    }
                }
            }

            /// <summary>
            /// Gets or sets whether the mouse is over the warning triangle.
            /// </summary>
            private bool warningHover;
            public bool WarningHover
            {
                get { return warningHover; }
                set
                {
                    if (warningHover != value)
                    {
                        warningHover = value;
                        ReportPropertyChanged("WarningHover");
                    }
                }
            }

            /// <summary>
            /// Gets or sets the bounds of the warning triangle for hit testing.
            /// </summary>
            private Rectangle warningBounds;
            public Rectangle WarningBounds
            {
                get { return warningBounds; }
                set
                {
                    if (warningBounds != value)
                    {
                        warningBounds = value;
                        ReportPropertyChanged("WarningBounds");
                    }
                }
            }
        }
    }

}
