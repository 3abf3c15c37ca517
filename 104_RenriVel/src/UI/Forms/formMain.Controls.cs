/*
 * Glue logic for the main form's chrome. It lets the user drag the left and right sidebar
 * splitters, reacts to changes in the active view, applies the conversations mode, cycles keyboard
 * focus between the main panes and applies sidebar, profile-menu and AI visibility settings. The
 * splitter handlers share a re-entrancy counter, settingSplitterPosition, and a splitterMouseDown
 * flag. Together these keep moves made by code from being treated as user drags and saved. The
 * other parts read settings and push them into spines, toolbars and menus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Profiles;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.QuickActions;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Mail;
using RenriVel.UI.AI;
using RenriVel.UI.CommandPalette;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.LeftSpine;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.Profiles;
using RenriVel.UI.Notifications;


using RenriVel.Accounts;
using RenriVel.Accounts.AutoDiscover;
using RenriVel.Logging;
using Microsoft.Extensions.DependencyInjection;

namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        #region Left Right panel

        /// <summary>
        /// Adds the minimum content width, both spines' minimized-width boundaries and the width of
        /// each visible splitter, then checks that panelMain is at least that wide. Example:
        /// content 400, boundaries 60 and 60, two visible 4px splitters gives 528, so a 600px-wide
        /// panel returns true.
        /// </summary>
        private bool CanFitBothExpandedSidebars()
        {
            int rightFree = GetMinContentWidth() + leftSpine1.MinimizedWidthBoundary + rightSpine.MinimizedWidthBoundary;
            if (splitterLeft.Visible)
            {
                rightFree += splitterLeft.Width;
            }
            if (splitterRight.Visible)
            {
                rightFree += splitterRight.Width;
            }

            return panelMain.ClientSize.Width >= rightFree;
        }

        /// <summary>
        /// Only in Collapse mode is the spine resized live during the drag. The width is measured
        /// from the spine's left edge to the split point. At or below the boundary the split snaps
        /// to the minimized width, otherwise the spine follows the mouse. Example: Left 0, SplitX
        /// 50, boundary 60 snaps SplitX to MinimizedWidth.
        /// </summary>
        private void splitterLeft_SplitterMoving(object sender, SplitterEventArgs e)
        {
            if (splitterLeft.SplitterMode == RenriVel.Common.UI.Controls.SplitterEx.SplitterEx.SplitterModes.Collapse)
            {
                var width = e.SplitX - leftSpine1.Left;
                if (width <= leftSpine1.MinimizedWidthBoundary)
                {
                    e.SplitX = leftSpine1.MinimizedWidth;
                }
                else
                {
                    leftSpine1.Width = width;
                }

                panelMain.Invalidate();
                splitterLeft.Invalidate();
            }
        }

        /// <summary>
        /// Repaint happens before the guard so even moves made by code redraw. A nonzero counter
        /// means the move came from code setting the position, so the mouse flag and saved state
        /// are left untouched.
        /// </summary>
        private void splitterLeft_SplitterMoved(object sender, SplitterEventArgs e)
        {
            panelMain.Invalidate();
            splitterLeft.Invalidate();

            if (settingSplitterPosition > 0)
                return;

            splitterMouseDown = false;

            try
            {
                // The counter is raised before e.SplitX may be changed and lowered in finally, so
                // the early snap-back return also releases it.
                settingSplitterPosition += 1;

                var width = e.SplitX - leftSpine1.Left;
                if (width <= leftSpine1.MinimizedWidthBoundary)
                {
                    e.SplitX = leftSpine1.MinimizedWidth;
                    // Returning before MaximizedWidth is stored keeps the last expanded width when
                    // the user drags into the collapse zone.
                    return;
                }

                leftSpine1.MaximizedWidth = width;

                if (!LeftSidebarForceMinimized)
                    SaveSidebarStateAndSize();

            }
            finally
            {
                settingSplitterPosition -= 1;
            }
        }

        /// <summary>
        /// Mirror of the left handler, but width is measured from the split point to the spine's
        /// right edge. Example: Right 1000, SplitX 950 gives width 50. With boundary 60 the split
        /// moves to 1000 minus MinimizedWidth, so the spine stays pinned to the right edge.
        /// </summary>
        private void splitterRight_SplitterMoving(object sender, SplitterEventArgs e)
        {
            if (splitterRight.SplitterMode == RenriVel.Common.UI.Controls.SplitterEx.SplitterEx.SplitterModes.Collapse)
            {
                var width = rightSpine.Right - e.SplitX;
                if (width <= rightSpine.MinimizedWidthBoundary)
                {
                    e.SplitX = rightSpine.Right - rightSpine.MinimizedWidth;
                }
                else
                {
                    rightSpine.Width = width;
                }

                panelMain.Invalidate();
                splitterRight.Invalidate();
            }
        }

        private void splitterRight_SplitterMoved(object sender, SplitterEventArgs e)
        {
            panelMain.Invalidate();
            splitterRight.Invalidate();

            if (settingSplitterPosition > 0)
                return;

            splitterMouseDown = false;

            try
            {
                settingSplitterPosition += 1;

                var width = rightSpine.Right - e.SplitX;
                // Same snap-back rule as the left splitter: small widths keep the previous
                // MaximizedWidth and skip saving.
                if (width <= rightSpine.MinimizedWidthBoundary)
                {
                    e.SplitX = rightSpine.Right - rightSpine.MinimizedWidth;
                    return;
                }

                rightSpine.MaximizedWidth = width;

                if (!RightSidebarForceMinimized)
                    SaveSidebarStateAndSize();
            }
            finally
            {
                settingSplitterPosition -= 1;
            }
        }

        private void splitter_MouseDown(object sender, MouseEventArgs e)
        {
            // Set on press and cleared by the SplitterMoved handlers once a user-driven move
            // completes.
            splitterMouseDown = true;
        }

        #endregion

        #region Views controls

        private void activeViewControl_SelectedItemsChanged(object sender, EventArgs e)
        {
            updateButtonsEnabledState();
        }

        /// <summary>
        /// Layout of the center toolbar is suspended while search and toolbar buttons change, so it
        /// is laid out once. The search header is hidden when there is no active view control.
        /// </summary>
        private void activeViewControl_FolderChanged(object sender, RenriVel.Storage.Application.ViewProviderEventArgs e)
        {
            toolStrip_Center.SuspendLayout();

            UpdateSearchOnFolderChange(e.ViewProvider);

            UpdateToolbarButtons(e.ViewProvider);

            toolStrip_Center.ResumeLayout();

            controlSearchHeader.Visible = activeViewControl?.ShowSearchBox ?? false;

            updateCurrentFolderInfo();
        }

        /// <summary>
        /// Sets conversations mode for all views
        /// </summary>
        internal void SetUseConversations(ConversationsModeOptions mode, bool focusActiveView = false)
        {
            // Only Everywhere turns on conversations in the mail folder tree. The original mode,
            // whatever it is, is still passed on to every view below.
            bool value = mode == ConversationsModeOptions.Everywhere;

            bool changed = false;

            // changed stays false when no mail folder control exists, so the filter reset happens
            // only when the folder tree actually flips its setting. settingSelectedFolder is
            // raised around the assignment.
            if (leftSpine1.TryGetMailFolders(out var mailFolders))
            {
                changed = mailFolders.UseConversations != value;
                settingSelectedFolder = true;
                mailFolders.UseConversations = value;
                settingSelectedFolder = false;
            }

            if (changed)
            {
                //need to set to all grids on the end, before refill to avoid too much refills 
                ResetFilter();
            }

            // Each registered view control that implements IMainViewControl receives the mode.
            // Others are skipped.
            foreach (var control in displayItemViewToControl.Values.Select(v => v.Item2))
            {
                if (control is RenriVel.UI.Controls.MainViewControls.IMainViewControl mainViewControl)
                {
                    mainViewControl.PerformCommand(FormMainCommand.SetConversations, mode);
                }
            }

            SetDatagridsStyles();

            // Persisted only after the views have been updated.
            CommonSettings.ConversationsMode = mode;

            if (focusActiveView)
            {
                SetFocusedControl();
            }
        }
        #endregion

        #region UI

        /// <summary>
        /// Cycles focus through a fixed pane list that depends on whether the mail view is active.
        /// It walks up from activeControl through its parents until it hits a list member or the
        /// form itself. If nothing matches, the first pane (the left spine) gets focus.
        /// </summary>
        private void SelectMainUIView(Control activeControl, bool next)
        {
            if (activeControl == null)
                return;

            List<Control> list;
            //used to navigation between controls
            if (activeViewControl is ControlMainViewMail mail)
            {
                list = new List<Control>()
                {
                    leftSpine1,
                    mail.DataGrid,
                    mail.MessageDetail
                };
            }
            else
            {
                list = new List<Control>()
                {
                    leftSpine1,
                    controlPanelSwitcher1
                };
            }

            Control current = null;

            Control parent = activeControl;
            do
            {
                if (list.Contains(parent))
                {
                    current = parent;
                    break;
                }
                parent = parent.Parent;
            } while (parent != null && parent != this);

            if (current == null)
            {
                list[0].Focus();
            }
            else
            {
                // Example with the mail list of three: focus in the data grid (index 1) moves next
                // to the message detail (2). Moving back from the spine (0) wraps to index 2.
                // Math.Max keeps the index non-negative.
                var index = list.IndexOf(current);
                int targetIndex = 0;
                if (next)
                {
                    targetIndex = (index + 1) % list.Count;
                }
                else
                {
                    targetIndex = index - 1;
                    if (targetIndex < 0)
                        targetIndex = list.Count - 1;
                }

                targetIndex = Math.Max(0, targetIndex);
                list[targetIndex].Focus();
            }
        }

        private void UpdateRightSidebarState()
        {
            // Hidden hides both the spine and its splitter. Minimized and Expanded are then
            // applied, and any other value only affects visibility.
            rightSpine.Visible = splitterRight.Visible = RenriVel.Program.Settings.SidebarStateOptions != SidebarState.Hidden;

            switch (RenriVel.Program.Settings.SidebarStateOptions)
            {
                case SidebarState.Minimized:
                    rightSpine.Minimize();
                    break;
                case SidebarState.Expanded:
                    rightSpine.Expand(true);
                    break;
            }

            panelMain.Invalidate();
        }

        private void UpdateLeftSidebarState()
        {
            // The stored width is in 96-DPI units and is scaled to the device DPI. Multiplying
            // before the integer division keeps precision. Example: 200 at 144 DPI gives 300.
            int leftSpineWidth = RenriVel.Program.Settings.GetLeftSpineWidth(defaultSidebarMaxWidth) * CommonUIUtils.GetDeviceDpi(this) / 96;
            leftSpine1.MaximizedWidth = leftSpineWidth;

            // Forced minimization overrides a saved expanded state.
            if (RenriVel.Program.Settings.LeftSpineMinimized || LeftSidebarForceMinimized)
                leftSpine1.Minimize();
            else
                leftSpine1.Expand(guiInitialized);

            // Width is set explicitly because MaximizedWidth alone does not resize the spine here.
            leftSpine1.Width = leftSpine1.Minimized ? leftSpine1.MinimizedWidth :
                leftSpineWidth;
        }

        public void ShowQuickActionsToolstripButton()
        {
            // Does nothing unless the branding feature flags include QuickActions.
            if (!RenriVel.BrandingUtils.Features.HasFlag(RenriVel.ApplicationFeatures.QuickActions))
                return;

            stripButton_QuickActions.Position = ToolStripItemPosition.ShowInToolStrip;

            // The loader's current toolbar and hidden sets are saved again, with separators
            // excluded from both, so the button's new position persists.
            var mailItems = toolStripItemsLoader_Mail.Items.Where(item => item.Position == ToolStripItemPosition.ShowInToolStrip && !(item is ControlToolStripSeparator));
            var hiddenItems = toolStripItemsLoader_Mail.Items.Where(item => item.Position == toolStripItemsLoader_Mail.HiddenItemPosition && !(item is ControlToolStripSeparator));

            toolStripItemsLoader_Mail.Save(mailItems, hiddenItems);
        }
        #endregion

        #region Calendar

        internal void GoToCalendar(Folder calendar, DateTime dt)
        {
            // The event view is activated first so that activeControlFolders and activeViewControl
            // refer to the calendar view before they are used.
            ActivateView(DisplayItemView.Event, true);
            if (calendar != null && activeControlFolders != null)
            {
                FolderTreeNode folderNode = activeControlFolders.GetNodeFromFolder(calendar);
                if (folderNode != null)
                {
                    // Checking the node makes the requested calendar visible. Already checked
                    // nodes are left alone.
                    if (!folderNode.Checked)
                        folderNode.Checked = true;
                }
            }

            if (activeViewControl is RenriVel.UI.Controls.MainViewControls.ControlMainViewEvent eventControl)
            {
                eventControl.ControlCalendar.SelectedDate = dt;
            }
        }

        #endregion

        #region Profiles

        private void ProfilesChanged(object sender, EventArgs e)
        {
            UpdateProfilesMenu();
        }

        private void ProfileImagesChanged(object sender, EventArgs e)
        {
            UpdateProfilesMenu();
        }

        private void UpdateProfilesMenu()
        {
            ProfilesMenuBuilder.Populate(menuItem_Profiles.DropDownItems, this);
            // The menu is shown only when population yields more than one drop-down item. The
            // header picker may be null.
            menuItem_Profiles.Visible = this.menuItem_Profiles.DropDownItems.Count > 1;

            profilesHeaderPicker?.UpdateProfiles();
        }

        private void UpdateActiveProfileInMenu()
        {
            foreach (var item in this.menuItem_Profiles.DropDownItems.OfType<ToolStripMenuItemEx>())
            {
                StartupProfile profile = (item.Tag as StartupProfile);
                // Items whose Tag is not a StartupProfile are unchecked.
                item.Checked = profile != null && profile.IsCurrent();
            }
        }


        #endregion



        private void ApplyAISettings()
        {
            var isEnabled = AISettingsUtils.AIEnabled;

            menuItem_Actions_Reply_ReplyWithAI.Available = isEnabled;
            menuItem_Actions_ReplyAll_ReplyWithAI.Available = isEnabled;

            ApplyAIToolStripSettings();

            // The Tag switches between two fixed directive strings depending on whether AI is
            // enabled.
            menuItem_Tools_NaturalLanguageQuery.Tag = isEnabled
                ? "mac:global=true"
                : "win:hidden=true;mac:global=true,hidden=true";
            menuItem_Tools_NaturalLanguageQuery.Visible = isEnabled;
        }

        private void ApplyAIToolStripSettings()
        {
            var isEnabled = AISettingsUtils.AIEnabled;
            var mailGroupKey = displayItemViewToConfiguration[DisplayItemView.Mail];

            foreach (var menuItem in new[] { stripButton_SummarizeMessage, stripButton_ReplyWithAI, stripButton_ReplyAllWithAI })
            {
                // When AI is enabled, the three AI buttons join the mail toolbar group. When
                // disabled, they get an empty group and a hidden tag. The current configuration is
                // then reapplied so the change shows at once.
                menuItem.GroupKey = isEnabled ? mailGroupKey : string.Empty;
                menuItem.Tag = isEnabled ? mailGroupKey : "hidden=true";
                ApplyToolStripConfiguration(menuItem, currentToolStripConfiguration);
            }

            UpdateSummarizeToolbarButtonVisibility();
            updateButtonsMenuPairs(DisplayItemType.Mail);
        }

        private void openCommandPalette(bool stayOpenWhenInactive = false)
        {
            IApplicationCommand command = null;

            // The palette comes from the service provider and is disposed before any command runs.
            // A command is taken only when the dialog returns OK.
            using (var frm = RenriVel.Program.ServiceProvider.GetRequiredService<formCommandPalette>())
            {
                frm.CloseWhenInactive = !stayOpenWhenInactive;

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    command = frm.CommandToExecute;
                }
            }

            if (command != null)
            {
                // Focus returns to the main form. The async execution is started without awaiting,
                // so its completion or failure is not observed here.
                Activate();
                _ = RenriVel.Program.Mediator.ExecuteAsync(command);
            }
        }

        /// <summary>
        /// Null when the active view is not a mail view control.
        /// </summary>
        public IMailMessageItem CurrentMessage => (activeViewControl as IMainViewControlMail)?.CurrentMessage;
    }
}
