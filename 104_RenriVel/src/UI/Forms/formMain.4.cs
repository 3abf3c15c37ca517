/*
 * Switches the main form between its item views and keeps the left folder sidebar, toolbar, menus,
 * search header and right sidebar in step with that switch. Left spine box events lead to
 * ActivateFolders, which restores a folder or chat contact and calls RefreshActiveViewByFolder;
 * that method and the box handler both end in ActivateView. View controls are created on first
 * use, each inside its own SwitchPanel, and kept in displayItemViewToControl for later visits. The
 * methods share activatedItemView, activatedItemType, activeViewControl, expandedLeftBox and
 * activeControlFolders, plus several lookup dictionaries that are often searched in reverse.
 */
using System;
using System.Linq;
using System.Runtime.Versioning;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Themes;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Protocols.Slack;
using RenriVel.Protocols.Teams;
using RenriVel.Storage.Application;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Controls.LeftSpine;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Schedule;

#pragma warning disable 612, 618

namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        /// <summary>
        /// Makes displayItemView the current view. It records the item type for the search header
        /// and detaches the outgoing control. It then finds or creates the SwitchPanel hosting the
        /// view's control, applies toolbar and menu settings, and wires and refreshes the new
        /// control. With switchViewPanel false the control is prepared but its panel is not brought
        /// to the front, and AfterPanelActivated is not run.
        /// </summary>
        private void ActivateView(DisplayItemView displayItemView, bool switchViewPanel = true)
        {
            // A repeat call for the same view returns early only if the panel switcher already
            // shows a panel tagged with it. After an ActivateView(view, false) the tag differs, so
            // a later call with switching runs the full activation again.
            var activateRegardlessOfTag = displayItemView == activatedItemView;
            if (activateRegardlessOfTag)
            {
                var c = controlPanelSwitcher1.CurrentPanel;

                if (displayItemView.Equals(c?.Tag))
                    return;
            }

            // Two lookups chain here: view to DisplayItemType, then to ItemType. If either fails,
            // the search header type is reset and activatedItemType is left unchanged.
            if (displayItemViewToDisplayItemType.TryGetValue(displayItemView, out var type) &&displayItemTypeToItemType.TryGetValue(type, out var itemType))
            {
                // activeViewControl still holds the previous view's control at this point. So Chat
                // is narrowed to Slack or Teams only when the chat view was already the active
                // one.
                if (itemType == Storage.Application.ItemType.Chat)
                {
                    if (activeViewControl is ControlMainViewChat ctrl)
                    {
                        itemType = ctrl.SelectedAccount switch
                        {
                            SlackAccount => Storage.Application.ItemType.ChatSlack,
                            TeamsAccount => Storage.Application.ItemType.ChatTeams,
                            _ => Storage.Application.ItemType.Chat
                        };
                    }
                }

                controlSearchHeader.SearchedItemType = itemType;
                SetActivatedItemType(type);
            }
            else
            {
                controlSearchHeader.SearchedItemType = default;
            }

            activatedItemView = displayItemView;

            // The outgoing control gets Deactivated first. Its handlers are then removed so a
            // hidden view no longer raises toolbar, selection or folder updates.
            if (activeViewControl != null)
            {
                activeViewControl.Deactivated();
                activeViewControl.EventOccurred -= ActiveViewControl_EventOccurred;

                if (activeViewControl is IItemsViewControl itemsViewControl)
                {
                    itemsViewControl.SelectedItemsChanged -= activeViewControl_SelectedItemsChanged;
                    itemsViewControl.FolderChanged -= activeViewControl_FolderChanged;
                }
            }

            // If no control or panel is found below, this stays null and the search box is hidden
            // at the end.
            activeViewControl = null;

            SwitchPanel switchPanel = null;
            var appContextFormClassLoaded = false;

            if (displayItemViewToControl.TryGetValue(displayItemView, out var displayItemTypeToControlPair))
            {
                // Item1 is the control type and Item2 the created instance, so a null instance
                // means the first visit. If both are null, the else branch runs with no parent and
                // no panel is found.
                if (displayItemTypeToControlPair.Item1 != null && displayItemTypeToControlPair.Item2 == null) // Create Control
                {
                    // Activator.CreateInstance needs a public parameterless constructor on the
                    // mapped type.
                    var instance = (Control) Activator.CreateInstance(displayItemTypeToControlPair.Item1);

                    // The instance is stored before theming, so the next visit takes the activate
                    // branch instead of creating a second control.
                    displayItemViewToControl[displayItemView] = new Tuple<Type, Control>(
                        displayItemTypeToControlPair.Item1, instance);

                    // Layout is suspended on the instance, the new panel and the switcher so that
                    // adding, theming and scaling run one layout pass; they resume in reverse
                    // order.
                    instance.SuspendLayout();
                    instance.Dock = DockStyle.Fill;

                    controlPanelSwitcher1.SuspendLayout();
                    switchPanel = new SwitchPanel();
                    switchPanel.SuspendLayout();
                    switchPanel.Controls.Add(instance);
                    switchPanel.Tag = displayItemView;
                    switchPanel.ShowInAutomationControlView = false;
                    // The panel is added hidden and becomes visible only through ActivatePanel
                    // when switching is requested.
                    switchPanel.Visible = false;
                    controlPanelSwitcher1.Controls.Add(switchPanel);

                    var theme = ThemeManager.Instance.GetActiveTheme(this);
                    setThemeForControl(switchPanel, theme);
                    setThemeForChildControl(switchPanel, theme);
                    CommonUIUtils.ScaleNewlyCreatedControl(switchPanel);

                    instance.ResumeLayout();
                    switchPanel.ResumeLayout();
                    controlPanelSwitcher1.ResumeLayout();

                    // Marks a first creation, so the synthetic Created event and the view
                    // modifiers are applied once per control.
                    appContextFormClassLoaded = true;
                }
                else // Activate Control
                {
                    // The control may sit deeper than a direct child, so the search walks up its
                    // parents and takes the nearest SwitchPanel.
                    for (Control parent = displayItemTypeToControlPair.Item2?.Parent; parent != null; parent = parent.Parent)
                    {
                        if (parent is SwitchPanel asSwitchPanel)
                        {
                            switchPanel = asSwitchPanel;
                            break;
                        }
                    }
                }
            }

            if (switchPanel != null)
            {
                toolStrip_Center.SuspendLayout();
                
                // The indexer throws KeyNotFoundException if a view with a panel has no
                // configuration entry.
                ActivateToolStripConfiguration(displayItemViewToConfiguration[displayItemView]);
                ActivateMainMenuConfiguration(displayItemViewToConfiguration[displayItemView]);

                GetToolStripLoader()?.Load();

                // Only the panel's first child is checked; panels created above hold just the one
                // instance.
                if (switchPanel.Controls.Count > 0 && switchPanel.Controls[0] is IMainViewControl mainControl)
                {
                    activeViewControl = mainControl;
                    activeViewControl.EventOccurred += ActiveViewControl_EventOccurred;

                    if (appContextFormClassLoaded)
                    {
                        // The creation is reported through the same handler the control's own
                        // events use, after the subscription above.
                        ActiveViewControl_EventOccurred(activeViewControl,
                            new MainViewControlEventArgs("Created", null));
                        activeViewControl.SetViewModifiers(viewModifiers);
                    }

                    if (mainControl is IItemsViewControl itemsViewControl)
                    {
                        itemsViewControl.SelectedItemsChanged += activeViewControl_SelectedItemsChanged;
                        itemsViewControl.FolderChanged += activeViewControl_FolderChanged;
                    }

                    // EndUpdate sits in finally, so the control leaves update mode even if
                    // Activated or RefreshView throws.
                    mainControl.BeginUpdate();

                    try
                    {
                        mainControl.Activated();
                        mainControl.RefreshView();
                    }
                    finally
                    {
                        mainControl.EndUpdate();
                    }

                    updateButtonsEnabledState();
                }

                // When false, the toolbar and menus have already switched but the old panel stays
                // on screen.
                if (switchViewPanel)
                {
                    controlPanelSwitcher1.SuspendLayout();
                    controlPanelSwitcher1.ActivatePanel(switchPanel);
                    AfterPanelActivated();
                    controlPanelSwitcher1.ResumeLayout();
                    Invalidate(true);
                }

                toolStrip_Center.ResumeLayout();
            }

            // The search box is hidden when no view control is active or the control does not ask
            // for it.
            this.controlSearchHeader.Visible = (this.activeViewControl?.ShowSearchBox) ?? false;
        }

        /// <summary>
        /// Expands the sidebar box for displayItemType and activates its view. With
        /// ensureFolderSelected it also restores a folder, or a chat contact, before showing the
        /// view. Types without sidebar info are ignored.
        /// </summary>
        internal void ActivateFolders(DisplayItemType displayItemType, bool ensureFolderSelected = false)
        {
            if (displayTypeToSidebarInfo.TryGetValue(displayItemType, out var sidebarBoxInfo))
            {
                expandLeftSidebarBox(sidebarBoxInfo);

                // expandLeftSidebarBox may leave a different box expanded; in that case nothing is
                // activated.
                if (expandedLeftBox == null || sidebarBoxInfo.SidebarBoxType != expandedLeftBox.GetType())
                    return;

                // Reverse lookup of the view for this type. With no match, FirstOrDefault yields
                // the default view value as the key.
                var displayItemView = displayItemViewToDisplayItemType.Where(kvp => kvp.Value == displayItemType).FirstOrDefault().Key;

                // Filter, undo history and hide selections are reset only when moving to a
                // different view; re-activating the same view keeps them.
                if (activatedItemView != displayItemView)
                {
                    ResetFilter();
                    
                    UndoManager.UndoManager.Instance.Reset();

                    UpdateHideSelections(displayItemType);
                }

                if (ensureFolderSelected)
                {
                    // Pairs with the ResumeLayout near the end of this branch.
                    SuspendLayout();
                    // Captured before ActivateView, because ActivateView creates the control and
                    // fills Item2.
                    var alreadyActivated = displayItemViewToControl.TryGetValue(displayItemView, out var pair)
                                           && pair.Item2 != null;
                    // The view is prepared without switching panels; RefreshActiveViewByFolder
                    // below performs the visible switch, or shows NoItems instead.
                    ActivateView(displayItemView, false);

                    var selectedFolder = expandedLeftBox.ControlFolders?.SelectedFolder;
                    // A newly created control with a folder already selected in the tree replays
                    // FolderSelect so it loads that folder; an existing control skips this.
                    if (selectedFolder != null && !alreadyActivated)
                    {
                        ControlFolders_FolderSelect(expandedLeftBox.ControlFolders,
                            new FolderChangeEventArgs(selectedFolder, false));
                    }
                    else if (selectedFolder == null && lastSelectedFolderSettingsKeys.TryGetValue(displayItemType, out var settingsKey))
                    {
                        // With no selection, the last folder's virtual path is read from a
                        // per-type settings key. It is resolved first through the folder tree and
                        // then through the account manager.
                        var virtualPath = Program.Settings.GetDynamicKeyStringValue(settingsKey, string.Empty);

                        Folder folder = null;

                        if (!string.IsNullOrEmpty(virtualPath))
                        {
                            folder = expandedLeftBox.ControlFolders?.GetFolderFromVirtualPath(virtualPath);
                            folder ??= Program.AccountManager.GetFolder(virtualPath);
                        }

                        // folder may still be null here, for example when the stored path is empty
                        // or unresolved.
                        expandedLeftBox.ControlFolders?.SelectFolderOrDefault(folder);
                        selectedFolder = expandedLeftBox.ControlFolders?.SelectedFolder;
                    }

                    // For chat, the last account and contact stored in settings are restored. If
                    // that fails, the first contact in the chat tree is selected.
                    if(displayItemType == DisplayItemType.Chat)
                    {
                        if (expandedLeftBox.ControlFolders is controlChatFolders chatFolders)
                        {
                            var accountId = Program.Settings.GetDynamicKeyStringValue("LastSelectedChatAccount", string.Empty);
                            var contactUid = Program.Settings.GetDynamicKeyStringValue("LastSelectedChatFolder", string.Empty);
                            var contactSelected = false;

                            if (!accountId.IsNullOrEmpty() && !contactUid.IsNullOrEmpty() && Program.AccountManager.GetAccountById(accountId) is IIMAccount imAccount)
                            {
                                // The last chat's contact is looked up in the account's chat home set.
                                var contact = imAccount.GetHomeSet(FolderType.Chat).First().ContactItems.FindItemByComponentUid(contactUid);

                                if (contact != null)
                                {
                                    chatFolders.SelectContact(contact);
                                    contactSelected = true;
                                }
                            }

                            if (!contactSelected)
                            {
                                var firstContact = chatFolders.FindFirstContact();
                                if(firstContact != null)
                                {
                                    chatFolders.SelectContact(firstContact);
                                }
                            }
                        }
                    }

                    if (displayItemTypeToItemType.TryGetValue(displayItemType, out var itemType) &&
                        itemTypeToFolderType.TryGetValue(itemType, out var folderType))
                    {
                        // A folder select handler for the folder type may replace the folder that
                        // decides the view.
                        var folderSelectHandler = GetFolderSelectHandlerByType(folderType);

                        if (folderSelectHandler != null)
                            selectedFolder = folderSelectHandler.OverrideFolder(selectedFolder);
                    }

                    // The final folder decides whether the type's view or NoItems is shown.
                    RefreshActiveViewByFolder(selectedFolder);

                    ResumeLayout();
                }
                else
                    ActivateView(displayItemView);

                // Runs in both branches with the box that is now expanded.
                AfterFoldersSelected(expandedLeftBox.ControlFolders);
            }
        }

        /// <summary>
        /// Stores the type that CurrentItemType and RefreshActiveViewByFolder read, and activates
        /// the matching left spine box if there is one.
        /// </summary>
        private void SetActivatedItemType(DisplayItemType itemType)
        {
            activatedItemType = itemType;

            if (displayTypeToSidebarInfo.TryGetValue(itemType, out var sidebarBoxInfo))
            {
                leftSpine1.Activate(sidebarBoxInfo);
            }
        }

        /// <summary>
        /// Returns true when the view of activatedItemType is shown. It returns false when NoItems
        /// is shown instead or when the type has no item or folder type mapping, in which case no
        /// view changes.
        /// </summary>
        private bool RefreshActiveViewByFolder(Folder folder)
        {
            if (displayItemTypeToItemType.TryGetValue(activatedItemType, out var itemType) &&
                itemTypeToFolderType.TryGetValue(itemType, out var folderType))
            {
                // With FolderType.None, or a handler whose tree selects no folders (chat), the view
                // is shown even without a folder. Otherwise the folder must share at least one type
                // flag with the view's folder type, or the NoItems view is shown.
                if (folder != null && (folder.Type & folderType) != 0 || folderType == FolderType.None || GetFolderSelectHandlerByType(folderType)?.SupportsFolderSelection == false)
                {
                    // The view comes from activatedItemType, not from the folder. A matching
                    // folder only allows that view to be shown.
                    var displayItemView = displayItemViewToDisplayItemType.Where(kvp => kvp.Value == activatedItemType).FirstOrDefault().Key;

                    ActivateView(displayItemView);
                    return true;
                }
                else
                {
                    // With a folder type such as mail and a null folder, or a folder whose flags
                    // share none with it, this branch runs.
                    ActivateView(DisplayItemView.NoItems);
                }
            }

            return false;
        }

        /// <summary>
        /// Called only from ActivateView, right after the switcher shows the new panel and while
        /// the switcher's layout is suspended.
        /// </summary>
        private void AfterPanelActivated()
        {
            SetInformationBar();
            tryShowSidebar();
            SetFocusedControl();
            updateButtonsEnabledState();
            FolderSelectHandlersAfterPanelActivated();
            panelMain.Invalidate();
            splitterLeft.Invalidate();
            splitterRight.Invalidate();
            SetDatagridsStyles();
            UpdateActionsMenuTitle();
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException if the active display type has no item type
        /// mapping.
        /// </summary>
        public Storage.Application.ItemType CurrentItemType()
        {
            return displayItemTypeToItemType[activatedItemType];
        }

        /// <summary>
        /// License events may come from a non-UI thread, so the update is marshalled to the form.
        /// The OS version check matches the platform attribute on the method called.
        /// </summary>
        private void MicrosoftStoreLicenseSource_OnLicenseUpdate(object sender, LicenseChangesEventArgs args)
        {
            this.SafeInvoke(() =>
            {
                if(OperatingSystem.IsWindowsVersionAtLeast(10, 0, 14393, 0))
                    UpdateMicrosoftStoreLicenseMenuItems(args.Source);
            });
        }

        [SupportedOSPlatform("windows10.0.14393.0")]
        public void UpdateMicrosoftStoreLicenseMenuItems(MicrosoftStoreLicenseSource microsoftStoreLicenseSource)
        {
            // Exactly one of the buy and change subscription items is visible at a time.
            this.menuItem_Help_MSBuySubscription.Visible = !microsoftStoreLicenseSource.license.IsSubscriptionActive;
            this.menuItem_Help_MSChangeSubscription.Visible = microsoftStoreLicenseSource.license.IsSubscriptionActive;
        }

        public void ForceShowOutbox()
        {
            // Only sets the flag on the mail folder control.
            leftSpine1.ControlMailFolders.ForceShowOutbox = true;
        }

        /// <summary>
        /// Finds the display type whose SidebarBoxInfo is the sender. Widget has no folders and
        /// goes straight to its view; other types activate folders with a folder restore.
        /// </summary>
        private void leftSpine1_BoxActivated(object sender, EventArgs e)
        {
            var kvp = displayTypeToSidebarInfo.Where(kvp => kvp.Value == sender).FirstOrDefault();

            // When no entry matches, the default pair has a null Value and the event is ignored.
            if (kvp.Value != null)
            {
                if (kvp.Key == DisplayItemType.Widget)
                {
                    ActivateView(DisplayItemView.Widget);
                }
                else
                {
                    ActivateFolders(kvp.Key, true);
                }
            }
        }

        private void leftSpine1_BoxExpanded(object sender, EventArgs e)
        {
            // A sender that is not a LeftSpineSidebarBox leaves expandedLeftBox null; the old tree
            // is then unsubscribed and none is subscribed.
            expandedLeftBox = sender as LeftSpineSidebarBox;

            var controlFolders = expandedLeftBox?.ControlFolders;
            // NodePreferredHeightChanged is subscribed only on the expanded box's tree, moved when
            // the box changes.
            if (activeControlFolders != controlFolders)
            {
                if (activeControlFolders != null)
                {
                    activeControlFolders.TreeView.NodePreferredHeightChanged -= TreeView_NodePreferredHeightChanged;
                }

                activeControlFolders = controlFolders;

                if (activeControlFolders != null)
                {
                    activeControlFolders.TreeView.NodePreferredHeightChanged += TreeView_NodePreferredHeightChanged;
                }
            }

            SetTreeViewStylesForExpandedBox(true);
            SetTouchInputScaleForExpandedBox();
        }

        private void leftSpine1_BoxCreated(object sender, EventArgs e)
        {
            // The cast throws if the sender is not a LeftSpineSidebarBox. Boxes without a folder
            // control get no subscriptions.
            ControlFoldersBase controlFolders = ((LeftSpineSidebarBox) sender).ControlFolders;

            if (controlFolders != null)
            {
                controlFolders.FolderSelecting += ControlFolders_FolderSelecting;
                controlFolders.FolderSelect += ControlFolders_FolderSelect;
                controlFolders.SelectedFolderClicked += ControlFolders_SelectedFolderClicked;
                controlFolders.FolderCheck += ControlFolders_FolderCheck;
                controlFolders.FoldersReset += this.ControlFolders_FoldersReset;

                if (controlFolders is controlMailUserFolders controlMailFolders)
                {
                    controlMailFolders.FilteredGlobalFoldersInclusionChanged += ControlMailFolders_FilteredGlobalFoldersInclusionChanged;
                }
            }
        }

        private void leftSpine1_BoxRemoving(object sender, EventArgs e)
        {
            // Removes exactly the handlers added in leftSpine1_BoxCreated, including the mail-only
            // one, so a removed box stops calling into the form.
            ControlFoldersBase controlFolders = ((LeftSpineSidebarBox) sender).ControlFolders;

            if (controlFolders != null)
            {
                controlFolders.FolderSelecting -= ControlFolders_FolderSelecting;
                controlFolders.FolderSelect -= ControlFolders_FolderSelect;
                controlFolders.SelectedFolderClicked -= ControlFolders_SelectedFolderClicked;
                controlFolders.FolderCheck -= ControlFolders_FolderCheck;
                controlFolders.FoldersReset -= this.ControlFolders_FoldersReset;

                if (controlFolders is controlMailUserFolders controlMailFolders)
                {
                    controlMailFolders.FilteredGlobalFoldersInclusionChanged -= ControlMailFolders_FilteredGlobalFoldersInclusionChanged;
                }
            }
        }

        /// <summary>
        /// Walks three reverse lookups from the folder control's default folder type to a view.
        /// Each First throws InvalidOperationException when a step has no match. The result is null
        /// when that view's control has not been created yet.
        /// </summary>
        private IMainViewControl getMainViewControlByControlFolders(ControlFoldersBase folders)
        {
            var itemType = itemTypeToFolderType.Where(kvp => kvp.Value == folders.DefaultFolderType).Select(kvp => kvp.Key).First();
            var displayItemType = displayItemTypeToItemType.Where(kvp => kvp.Value == itemType).Select(kvp => kvp.Key).First();
            var displayItemView = displayItemViewToDisplayItemType.Where(kvp => kvp.Value == displayItemType).Select(kvp => kvp.Key).First();

            if (displayItemViewToControl.TryGetValue(displayItemView, out var pair))
            {
                return pair.Item2 as IMainViewControl;
            }

            return null;
        }
        
        private void invitations_InvitationCountChanged(object sender, InvitationEventArgs e)
        {
            // Queued to the UI thread. The first time the count is positive and the invitations
            // box can be shown, the right spine setting is turned on, a minimized sidebar is
            // expanded, and the one-time flag is set so this happens once.
            this.SafeBeginInvoke(() =>
            {
                if (e.InvitationCount > 0 && !Program.Settings.FirstTimeInvitationsDisplayed && SideBar.TryShowSidebarBox(typeof(ControlSidebarBoxInvitations)) != null)
                {
                    Program.Settings.ShowInvitationsInRightSpine = true;

                    if (SideBar.Visible && SideBar.Minimized)
                    {
                        SideBar.Expand(allowAnimations: true);
                    }

                    Program.Settings.FirstTimeInvitationsDisplayed = true;
                }

                // The count is pushed to the first invitations box only, and only if it exists.
                foreach (SidebarBoxInfo sidebarInfo in SideBar.BoxesInfo)
                {
                    if (sidebarInfo.SidebarBoxType == typeof(ControlSidebarBoxInvitations))
                    {
                        if (SideBar.GetBoxByInfo(sidebarInfo) is ControlSidebarBoxInvitations box)
                            box.InvitationCount = e.InvitationCount;

                        break;
                    }
                }
            });
        }

        public MailAccount GetCurrentlySelectedMailAccount()
        {
            MailAccount result = null;

            // Returns the mail account bound to the selected mail folder's account, or null when
            // no mail folder is selected.
            if (leftSpine1.ControlMailFolders.SelectedFolder is {} selectedFolder)
            {
                result = selectedFolder.Account.GetBindingAccount<MailAccount>();
            }

            return result;
        }

        public Folder GetCurrentlySelectedFolderOfType(FolderType type)
        {
            // Maps the folder type back to an item type and then to a display type; First throws
            // if no mapping exists.
            ItemType folderType = itemTypeToFolderType.Where(kvp => kvp.Value == type).Select(kvp => kvp.Key).First();
            DisplayItemType displayType = displayItemTypeToItemType.Where(kvp => kvp.Value == folderType).Select(kvp => kvp.Key).First();

            if (displayTypeToSidebarInfo.TryGetValue(displayType,out var info))
            {
                if (leftSpine1.GetBoxByInfo(info) is LeftSpineSidebarBox box)
                {
                    var controlFolders = box.ControlFolders;
                    if (controlFolders == null)
                        return null;

                    var selectedFolder = controlFolders.SelectedFolder;
                    // A non-physical folder selected through an account group node stands for a
                    // query. The first folder of that query is returned instead, or null if it has
                    // none.
                    if (selectedFolder != null && !selectedFolder.IsPhysicalOrCategory && controlFolders.TreeView.SelectedNode is AccountGroupTreeNode)
                    {
                        return selectedFolder.QueryTextAndFolders?.Folders?.FirstOrDefault();
                    }

                    return selectedFolder;
                }
            }

            return null;
        }

        public void ShowAccounts()
        {
            // With no accounts the new-account wizard opens; otherwise the account properties form
            // opens with no account preselected.
            if (!Program.AccountManager.Accounts.Any())
            {
                wizardInitial.NewAccount(this);
            }
            else
            {
                formAccounts.ShowAccountProperties(null);
            }
        }

        public void AddAccount()
        {
            // Unlike ShowAccounts, this always opens the new-account wizard.
            wizardInitial.NewAccount(this);
        }



    }
}
