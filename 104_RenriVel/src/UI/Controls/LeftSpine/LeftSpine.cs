/*
 * Builds the left navigation sidebar with boxes for mail, events, contacts, tasks, indexed
 * attachments, notes, widgets, file sync and chat on top of the base sidebar, and gives typed
 * access to the folder controls inside those boxes. InitializeComponent creates one
 * LeftSpineBoxInfo per box and adds them to BoxesInfo in a fixed order. The constructor then sets
 * visibility from branding features and settings, and assigns icons. Accessors that go through
 * GetSidebarBox call tryCreateBoxFromInfo, while TryGetMailFolders and IsFoldersControlCreated
 * only read boxInfoDict. A shared context menu stores the right-clicked button in its Tag, and the
 * menu item handlers read it back from there.
 */
#region

using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Themes;
using RenriVel.Licensing.Restrictions;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.Calendar;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ControlSidebarWithAdditionalInfo = RenriVel.UI.Controls.ControlSidebar.ControlSidebarWithAdditionalInfo.ControlSidebarWithAdditionalInfo;

#endregion

namespace RenriVel.UI.Controls.LeftSpine
{
    public class LeftSpine : ControlSidebarWithAdditionalInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// One descriptor per navigation box; InitializeComponent sets each one's DisplayItemType
        /// and SidebarBoxType and adds them to BoxesInfo in this same order.
        /// </summary>
        private LeftSpineBoxInfo sidebarBoxInfoMails;
        private LeftSpineBoxInfo sidebarBoxInfoEvents;
        private LeftSpineBoxInfo sidebarBoxInfoContacts;
        private LeftSpineBoxInfo sidebarBoxInfoTasks;
        private LeftSpineBoxInfo sidebarBoxInfoIndexedAttachments;
        private LeftSpineBoxInfo sidebarBoxInfoNotes;
        private LeftSpineBoxInfo sidebarBoxInfoWidgets;
        private LeftSpineBoxInfo sidebarBoxInfoFileSync;
        private LeftSpineBoxInfo sidebarBoxInfoChat;
        /// <summary>
        /// Context menu of the box selector; its Tag holds the item last right-clicked, stored by
        /// SidebarBoxesSelector_BeforeContextMenuOpen before any menu item handler runs.
        /// </summary>
        private ContextMenuStripEx contextMenu_SidebarItems;
        private ToolStripMenuItem openInNewWindowToolStripMenuItem;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem customizeToolStripMenuItem;

        /// <summary>
        /// Gets an object that is shown on the Mail sidebar.
        /// </summary>
        public controlMailUserFolders ControlMailFolders => (controlMailUserFolders)GetSidebarBox(MailsInfo).ContainedControl;

        /// <summary>
        /// Looks up the mail box without creating it. It returns true only when boxInfoDict has an
        /// entry for MailsInfo that is a LeftSpineSidebarBox whose contained control is a
        /// controlMailUserFolders; otherwise the out value is null and the result is false. The
        /// assignment inside the parentheses both fills the out parameter and feeds the null
        /// comparison.
        /// </summary>
        public bool TryGetMailFolders([NotNullWhen(true)] out controlMailUserFolders? controlMailFolders) =>
            (controlMailFolders = (boxInfoDict!.TryGetValue(MailsInfo, out var canidate) ? (canidate as
                LeftSpineSidebarBox)?.ContainedControl as controlMailUserFolders : null)) != null;

        /// <summary>
        /// Gets an object that is shown on the Contacts sidebar.
        /// </summary>
        public controlContactFolders ControlContactFolders => (controlContactFolders)GetSidebarBox(ContactsInfo).ContainedControl;

        /// <summary>
        /// Gets an object that is shown on the Events sidebar.
        /// </summary>
        public controlEventFolders ControlEventFolders => ((CalendarCompositePanel)GetSidebarBox(EventsInfo).ContainedControl).EventFolders;

        /// <summary>
        /// Gets an object that is shown on the Events sidebar.
        /// </summary>
        public RenriVel.UI.Controls.Calendar.ControlDateSelector DateSelector => ((CalendarCompositePanel)GetSidebarBox(EventsInfo).ContainedControl).DateSelector;

        /// <summary>
        /// Gets an object that is shown on the Tasks sidebar.
        /// </summary>
        public controlTaskFolders ControlTaskFolders => (controlTaskFolders)GetSidebarBox(TasksInfo).ContainedControl;

        /// <summary>
        /// Gets an object that is shown on the Notes sidebar.
        /// </summary>
        public controlNoteFolders ControlNoteFolders => (controlNoteFolders)GetSidebarBox(NotesInfo).ContainedControl;

        /// <summary>
        /// Gets an object that is shown on the indexed attachments sidebar.
        /// </summary>
        public controlIndexedAttachmentFolders ControlIndexedAttachmentsFolders => (controlIndexedAttachmentFolders)GetSidebarBox(IndexedAttachmentsInfo).ContainedControl;

        /// <summary>
        /// Gets an object that is shown on the chat sidebar.
        /// </summary>
        public controlChatFolders ControlChatFolders => (controlChatFolders)GetSidebarBox(ChatInfo).ContainedControl;

        /// <summary>
        /// Gets an object that is buttoned with Mails.
        /// </summary>
        public SidebarBoxInfo MailsInfo => sidebarBoxInfoMails;

        /// <summary>
        /// Gets an object that is buttoned with Events.
        /// </summary>
        public SidebarBoxInfo EventsInfo => sidebarBoxInfoEvents;

        /// <summary>
        /// Gets an object that is buttoned with Tasks.
        /// </summary>
        public SidebarBoxInfo TasksInfo => sidebarBoxInfoTasks;

        /// <summary>
        /// Gets an object that is buttoned with indexed attachments.
        /// </summary>
        public SidebarBoxInfo IndexedAttachmentsInfo => sidebarBoxInfoIndexedAttachments;

        /// <summary>
        /// Gets an object that is buttoned with Notes.
        /// </summary>
        public SidebarBoxInfo NotesInfo => sidebarBoxInfoNotes;

        /// <summary>
        /// Gets an object that is buttoned with Contacts.
        /// </summary>
        public SidebarBoxInfo ContactsInfo => sidebarBoxInfoContacts;

        /// <summary>
        /// Gets an object that is buttoned with Widgets.
        /// </summary>
        public SidebarBoxInfo WidgetsInfo => sidebarBoxInfoWidgets;

        /// <summary>
        /// Gets an object that is buttoned with file sync.
        /// </summary>
        public SidebarBoxInfo FileSyncInfo => sidebarBoxInfoFileSync;

        /// <summary>
        /// Gets an object that is buttoned with chat.
        /// </summary>
        public SidebarBoxInfo ChatInfo => sidebarBoxInfoChat;

        /// <summary>
        /// Field initializers run before the constructor body, so these flags are already set when
        /// visibility is decided there; each is true when the branding feature mask has its bit
        /// set.
        /// </summary>
        private readonly bool CanUseTeamChatFeature =
            (BrandingUtils.Features & RenriVel.ApplicationFeatures.ShowTeamChatInLeftSpine) != RenriVel.ApplicationFeatures.None;

        private readonly bool CanUseFileSyncFeature =
            (BrandingUtils.Features & RenriVel.ApplicationFeatures.ShowFileSyncInLeftSpine) !=
            RenriVel.ApplicationFeatures.None;

        public LeftSpine()
        {
            BoxesOrderSettingsKey = "leftSpine_BoxOrder";
            this.InitializeComponent();
            this.ExpandOnBoxActivate = false;

            // File sync is shown only when ZaltaVexIntegration reports it installed, and then only
            // if both the user setting and CanUseFileSyncFeature are true; for example, installed
            // with the setting off gives false.
            sidebarBoxInfoFileSync.IsVisible = !ZaltaVexIntegration.IsFileSyncInstalled ? false :
                CommonSettings.ShowFileSyncInLeftSpine && CanUseFileSyncFeature;

            // Chat visibility depends only on the Chat branding flag.
            sidebarBoxInfoChat.IsVisible = BrandingUtils.Features.HasFlag(RenriVel.ApplicationFeatures.Chat);

            // Icons and the theme subscription are skipped in design mode; the file sync box gets
            // no image list here.
            if (!UIUtils.DesignMode)
            {
                sidebarBoxInfoMails.ImageList = MultiResImageResources.Mail;
                sidebarBoxInfoEvents.ImageList = MultiResImageResources.Month;
                sidebarBoxInfoContacts.ImageList = MultiResImageResources.UserOutline;
                sidebarBoxInfoTasks.ImageList = MultiResImageResources.Task;
                sidebarBoxInfoIndexedAttachments.ImageList = MultiResImageResources.Attachment;
                sidebarBoxInfoNotes.ImageList = MultiResImageResources.Note;
                sidebarBoxInfoWidgets.ImageList = MultiResImageResources.Widgets;
                sidebarBoxInfoChat.ImageList = MultiResImageResources.Chat;
                // Removed again in Dispose.
                ThemeManager.Instance.ThemeChanged += this.ThemeManager_ThemeChanged;
            }
        }

        /// <summary>
        /// Reports whether a box for info already exists, without creating one: true only when the
        /// dictionary has the key and its value is non-null.
        /// </summary>
        public bool IsFoldersControlCreated(SidebarBoxInfo info) =>
            boxInfoDict!.TryGetValue(info, out var box) && box is not null;

        /// <summary>
        /// Marks the info's button as the active one in the box selector.
        /// </summary>
        public void Activate(SidebarBoxInfo info) => sidebarBoxesSelector.SetActiveBoxInfo(info);

        /// <summary>
        /// Always creates the box first through GetSidebarBox. For events, the contained control is
        /// a CalendarCompositePanel, so the folders come from its ControlFolders. For other boxes,
        /// it returns the contained control when that derives from ControlFoldersBase, and null
        /// otherwise.
        /// </summary>
        public ControlFoldersBase? GetFoldersByBoxInfo(SidebarBoxInfo info)
        {
            var create = GetSidebarBox(info);

            if (info == EventsInfo)
            {
                return (GetSidebarBox(EventsInfo).ContainedControl as CalendarCompositePanel)?.ControlFolders;
            }

            return create.ContainedControl as ControlFoldersBase;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The theme handler is unsubscribed only in this branch, that is, when disposing with
            // a non-null components container.
            if (disposing && (this.components != null))
            {
                ThemeManager.Instance.ThemeChanged -= this.ThemeManager_ThemeChanged;
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void ThemeManager_ThemeChanged(object? sender, EventArgs e)
        {
            // Repaints the background with the active theme's maximized sidebar start colour.
            this.BackColor = ThemeManager.Instance.GetActiveTheme(this).SidebarMaximizedBackgroundStart;
        }

        private LeftSpineSidebarBox GetSidebarBox(SidebarBoxInfo boxInfo)
        {
            // Every typed accessor relies on boxes of this spine being LeftSpineSidebarBox; a box
            // of another type makes this cast throw InvalidCastException.
            return (LeftSpineSidebarBox)this.tryCreateBoxFromInfo(boxInfo)!;
        }

        private void OpenInNewWindowToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            // Returns unless the right-clicked item is a box button whose BoxInfo is a
            // LeftSpineBoxInfo.
            if (contextMenu_SidebarItems.Tag is not ControlSidebarBoxInfoButton { BoxInfo: LeftSpineBoxInfo info })
                return;

            // The attachment and notes boxes consult the licensing manager first; a restricted
            // result cancels opening the window.
            if (info.SidebarBoxType == typeof(ControlSidebarBoxIndexedAttachmentFolders) &&
                Program.LicensingManager.IsFeatureRestricted(this,
                    Licensing.Restrictions.FeatureRestriction.RestrictedFeature.AttachmentView, true))
                return;
            if (info.SidebarBoxType == typeof(ControlSidebarBoxNoteFolders) && Program.LicensingManager.IsFeatureRestricted(this,
                    Licensing.Restrictions.FeatureRestriction.RestrictedFeature.Notes, true))
                return;

            // Opens a new main form for the box's item type with no starting folder.
            var newForm = formMain.CreateNew(info.DisplayItemType, (RenriVel.Storage.Application.Folder)null);
            ((Control)newForm).Show();
        }

        private void SettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same Tag check as the open-in-new-window handler.
            if (contextMenu_SidebarItems.Tag is not ControlSidebarBoxInfoButton { BoxInfo: LeftSpineBoxInfo info })
                return;

            // Goes through tryCreateBoxFromInfo, so the box is created if needed before its
            // settings open; a null result skips the call.
            this.tryCreateBoxFromInfo(info)?.OpenSettings();
        }

        private void CustomizeToolStripMenuItem_Click(object? sender, EventArgs e)
        {
            // Ignored while ReadOnly.
            if (!this.ReadOnly)
                this.ShowEditBoxesOrderDialog();
        }

        private void SidebarBoxesSelector_BeforeContextMenuOpen(object sender, BeforeContextMenuOpenEventArgs e)
        {
            // Open in new window, settings and the separator are hidden when the right-clicked
            // item is the More button; customize stays available for it.
            openInNewWindowToolStripMenuItem.Available =
            settingsToolStripMenuItem.Available =
                toolStripMenuItem1.Available =
                    !this.sidebarBoxesSelector.IsMoreButton(e.SelectedItem as ControlToolStripButton);

            // Saved so the Click handlers know which box button was right-clicked.
            contextMenu_SidebarItems.Tag = e.SelectedItem;
        }

        private void SidebarBoxesSelector_MoreDropDownOpening(object sender, CancelEventArgs e)
        {
            var div = (ControlToolStripButton)sender;

            // Each opening appends a separator and a Navigation Options item to the More button's
            // drop-down.
            div.DropDownItems.Add(new ToolStripSeparator());

            var customizeNavBarItem = new ToolStripMenuItem(Controls_base.NavigationOptions);
            // This path opens the order dialog without the ReadOnly check that
            // CustomizeToolStripMenuItem_Click applies.
            customizeNavBarItem.Click += this.NavOptionsMenuItem_Click;
            div.DropDownItems.Add(customizeNavBarItem);
        }

        private void NavOptionsMenuItem_Click(object? sender, EventArgs e)
        {
            this.ShowEditBoxesOrderDialog();
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(LeftSpine));
            this.sidebarBoxInfoMails = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoEvents = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoContacts = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoTasks = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoIndexedAttachments = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoNotes = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoWidgets = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoFileSync = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.sidebarBoxInfoChat = new RenriVel.UI.Controls.LeftSpine.LeftSpineBoxInfo(this.components);
            this.contextMenu_SidebarItems = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.openInNewWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.customizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu_SidebarItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // controlSidebarAdditionalInfoSelector2
            // 
            resources.ApplyResources(this.controlSidebarAdditionalInfoSelector2, "controlSidebarAdditionalInfoSelector2");
            // 
            // controlSidebarAdditionalInfoSelector1
            // 
            resources.ApplyResources(this.controlSidebarAdditionalInfoSelector1, "controlSidebarAdditionalInfoSelector1");
            // 
            // sidebarBoxesSelector
            // 
            this.sidebarBoxesSelector.ContextMenuStrip = this.contextMenu_SidebarItems;
            resources.ApplyResources(this.sidebarBoxesSelector, "sidebarBoxesSelector");
            this.sidebarBoxesSelector.BeforeContextMenuOpen += new System.EventHandler<RenriVel.Common.UI.Controls.ControlToolStrip.BeforeContextMenuOpenEventArgs>(this.SidebarBoxesSelector_BeforeContextMenuOpen);
            this.sidebarBoxesSelector.MoreDropDownOpening += this.SidebarBoxesSelector_MoreDropDownOpening;
            // 
            // sidebarBoxInfoMails
            // 
            this.sidebarBoxInfoMails.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Mail;
            this.sidebarBoxInfoMails.Name = "sidebarBoxInfoMails";
            this.sidebarBoxInfoMails.SidebarBoxType = typeof(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBoxMailFolders);
            resources.ApplyResources(this.sidebarBoxInfoMails, "sidebarBoxInfoMails");
            // 
            // sidebarBoxInfoEvents
            // 
            this.sidebarBoxInfoEvents.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Event;
            this.sidebarBoxInfoEvents.Name = "sidebarBoxInfoEvents";
            this.sidebarBoxInfoEvents.SidebarBoxType = typeof(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBoxEventFolders);
            resources.ApplyResources(this.sidebarBoxInfoEvents, "sidebarBoxInfoEvents");
            // 
            // sidebarBoxInfoContacts
            // 
            this.sidebarBoxInfoContacts.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Contact;
            this.sidebarBoxInfoContacts.Name = "sidebarBoxInfoContacts";
            this.sidebarBoxInfoContacts.SidebarBoxType = typeof(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBoxContactsPanel);
            resources.ApplyResources(this.sidebarBoxInfoContacts, "sidebarBoxInfoContacts");
            // 
            // sidebarBoxInfoTasks
            // 
            this.sidebarBoxInfoTasks.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Task;
            this.sidebarBoxInfoTasks.Name = "sidebarBoxInfoTasks";
            this.sidebarBoxInfoTasks.SidebarBoxType = typeof(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBoxTaskFolders);
            resources.ApplyResources(this.sidebarBoxInfoTasks, "sidebarBoxInfoTasks");
            // 
            // sidebarBoxInfoIndexedAttachments
            // 
            this.sidebarBoxInfoIndexedAttachments.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.IndexedAttachment;
            this.sidebarBoxInfoIndexedAttachments.Name = "sidebarBoxInfoIndexedAttachments";
            this.sidebarBoxInfoIndexedAttachments.SidebarBoxType = typeof(RenriVel.UI.Controls.LeftSpine.ControlSidebarBoxIndexedAttachmentFolders);
            resources.ApplyResources(this.sidebarBoxInfoIndexedAttachments, "sidebarBoxInfoIndexedAttachments");
            // 
            // sidebarBoxInfoNotes
            // 
            this.sidebarBoxInfoNotes.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Note;
            this.sidebarBoxInfoNotes.Name = "sidebarBoxInfoNotes";
            this.sidebarBoxInfoNotes.SidebarBoxType = typeof(RenriVel.UI.Controls.LeftSpine.ControlSidebarBoxNoteFolders);
            resources.ApplyResources(this.sidebarBoxInfoNotes, "sidebarBoxInfoNotes");
            // 
            // sidebarBoxInfoWidgets
            // 
            this.sidebarBoxInfoWidgets.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Widget;
            this.sidebarBoxInfoWidgets.Expandable = false;
            this.sidebarBoxInfoWidgets.Name = "sidebarBoxInfoWidgets";
            this.sidebarBoxInfoWidgets.SidebarBoxType = typeof(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBoxWidgets);
            resources.ApplyResources(this.sidebarBoxInfoWidgets, "sidebarBoxInfoWidgets");
            // 
            // sidebarBoxInfoFileSync
            // 
            this.sidebarBoxInfoFileSync.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Initial;
            this.sidebarBoxInfoFileSync.Name = "sidebarBoxInfoFileSync";
            this.sidebarBoxInfoFileSync.SidebarBoxType = typeof(RenriVel.UI.Controls.ControlSidebar.ControlSidebarBoxFileSync);
            resources.ApplyResources(this.sidebarBoxInfoFileSync, "sidebarBoxInfoFileSync");
            // 
            // sidebarBoxInfoChat
            // 
            this.sidebarBoxInfoChat.DisplayItemType = RenriVel.UI.Forms.formMain.DisplayItemType.Chat;
            this.sidebarBoxInfoChat.Name = "sidebarBoxInfoChat";
            this.sidebarBoxInfoChat.SidebarBoxType = typeof(RenriVel.UI.Controls.LeftSpine.ControlSidebarBoxChat);
            resources.ApplyResources(this.sidebarBoxInfoChat, "sidebarBoxInfoChat");
            // 
            // contextMenu_SidebarItems
            // 
            this.contextMenu_SidebarItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openInNewWindowToolStripMenuItem,
            this.settingsToolStripMenuItem,
            this.toolStripMenuItem1,
            this.customizeToolStripMenuItem});
            this.contextMenu_SidebarItems.Name = "contextMenu_SidebarItems";
            resources.ApplyResources(this.contextMenu_SidebarItems, "contextMenu_SidebarItems");
            // 
            // openInNewWindowToolStripMenuItem
            // 
            this.openInNewWindowToolStripMenuItem.Name = "openInNewWindowToolStripMenuItem";
            resources.ApplyResources(this.openInNewWindowToolStripMenuItem, "openInNewWindowToolStripMenuItem");
            this.openInNewWindowToolStripMenuItem.Click += this.OpenInNewWindowToolStripMenuItem_Click;
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            resources.ApplyResources(this.settingsToolStripMenuItem, "settingsToolStripMenuItem");
            this.settingsToolStripMenuItem.Click += this.SettingsToolStripMenuItem_Click;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // customizeToolStripMenuItem
            // 
            this.customizeToolStripMenuItem.Name = "customizeToolStripMenuItem";
            resources.ApplyResources(this.customizeToolStripMenuItem, "customizeToolStripMenuItem");
            this.customizeToolStripMenuItem.Click += this.CustomizeToolStripMenuItem_Click;
            // 
            // LeftSpine
            // 
            this.BoxesInfo.Add(this.sidebarBoxInfoMails);
            this.BoxesInfo.Add(this.sidebarBoxInfoEvents);
            this.BoxesInfo.Add(this.sidebarBoxInfoContacts);
            this.BoxesInfo.Add(this.sidebarBoxInfoTasks);
            this.BoxesInfo.Add(this.sidebarBoxInfoIndexedAttachments);
            this.BoxesInfo.Add(this.sidebarBoxInfoNotes);
            this.BoxesInfo.Add(this.sidebarBoxInfoWidgets);
            this.BoxesInfo.Add(this.sidebarBoxInfoFileSync);
            this.BoxesInfo.Add(this.sidebarBoxInfoChat);
            this.Name = "LeftSpine";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.controlSidebarAdditionalInfoSelector1, 0);
            this.Controls.SetChildIndex(this.controlSidebarAdditionalInfoSelector2, 0);
            this.Controls.SetChildIndex(this.sidebarBoxesSelector, 0);
            this.contextMenu_SidebarItems.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
