using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.UI.Controls.ControlSidebar;
namespace RenriVel.UI.Controls
{
    partial class LeftSpine
    {
        private System.ComponentModel.IContainer components;
        private ContextMenuStripEx contextMenuDisplay;
        private ToolStripMenuItem menuItem_Display_Mail;
        private ToolStripMenuItem menuItem_Display_Calendar;
        private ToolStripMenuItem menuItem_Display_Tasks;
        private ToolStripMenuItem menuItem_Display_Contacts;
        private ToolStripMenuItem menuItem_Display_Widgets;
        private ToolStripMenuItem menuItem_Display_TeamChat;
        private ToolStripMenuItem menuItem_Display_FileSync;
        private ControlSidebarBoxMailFolders controlSidebarBoxMailFolders;
        private ControlSidebarBoxEventFolders controlSidebarBoxEventFolders;
        private ControlSidebarBoxTaskFolders controlSidebarBoxTaskFolders;
        private ControlSidebarBoxContactsPanel controlSidebarBoxContacts;
        private ControlSidebarBoxWidgets controlSidebarBoxWidgets;
        private ControlSidebarBoxTeamChat controlSidebarBoxTeamChat;
        private ControlSidebarBoxFileSync controlSidebarBoxFileSync;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LeftSpine));
            this.contextMenuDisplay = new ContextMenuStripEx(this.components);
            this.menuItem_Display_Mail = new ToolStripMenuItem();
            this.menuItem_Display_Calendar = new ToolStripMenuItem();
            this.menuItem_Display_Tasks = new ToolStripMenuItem();
            this.menuItem_Display_Contacts = new ToolStripMenuItem();
            this.menuItem_Display_Widgets = new ToolStripMenuItem();
            this.menuItem_Display_TeamChat = new ToolStripMenuItem();
            this.menuItem_Display_FileSync = new ToolStripMenuItem();
            this.controlSidebarBoxMailFolders = new ControlSidebarBoxMailFolders();
            this.controlSidebarBoxEventFolders = new ControlSidebarBoxEventFolders();
            this.controlSidebarBoxTaskFolders = new ControlSidebarBoxTaskFolders();
            this.controlSidebarBoxContacts = new ControlSidebarBoxContactsPanel();
            this.controlSidebarBoxWidgets = new ControlSidebarBoxWidgets();
            this.controlSidebarBoxTeamChat = new ControlSidebarBoxTeamChat();
            this.controlSidebarBoxFileSync = new ControlSidebarBoxFileSync();
            this.contextMenuDisplay.SuspendLayout();
            this.SuspendLayout();
            //
            // contextMenuDisplay
            //
            this.contextMenuDisplay.Items.AddRange(new ToolStripItem[] {
                this.menuItem_Display_Mail,
                this.menuItem_Display_Calendar,
                this.menuItem_Display_Tasks,
                this.menuItem_Display_Contacts,
                this.menuItem_Display_Widgets,
                this.menuItem_Display_TeamChat,
                this.menuItem_Display_FileSync});
            this.contextMenuDisplay.Name = "contextMenuDisplay";
            resources.ApplyResources(this.contextMenuDisplay, "contextMenuDisplay");
            //
            // menuItem_Display_Mail
            //
            this.menuItem_Display_Mail.Checked = true;
            this.menuItem_Display_Mail.CheckOnClick = true;
            this.menuItem_Display_Mail.CheckState = CheckState.Checked;
            this.menuItem_Display_Mail.Name = "menuItem_Display_Mail";
            resources.ApplyResources(this.menuItem_Display_Mail, "menuItem_Display_Mail");
            this.menuItem_Display_Mail.CheckedChanged += new System.EventHandler(this.menuItem_Display_Mail_CheckedChanged);
            //
            // menuItem_Display_Calendar
            //
            this.menuItem_Display_Calendar.Checked = true;
            this.menuItem_Display_Calendar.CheckOnClick = true;
            this.menuItem_Display_Calendar.CheckState = CheckState.Checked;
            this.menuItem_Display_Calendar.Name = "menuItem_Display_Calendar";
            resources.ApplyResources(this.menuItem_Display_Calendar, "menuItem_Display_Calendar");
            this.menuItem_Display_Calendar.CheckedChanged += new System.EventHandler(this.menuItem_Display_Calendar_CheckedChanged);
            //
            // menuItem_Display_Tasks
            //
            this.menuItem_Display_Tasks.Checked = true;
            this.menuItem_Display_Tasks.CheckOnClick = true;
            this.menuItem_Display_Tasks.CheckState = CheckState.Checked;
            this.menuItem_Display_Tasks.Name = "menuItem_Display_Tasks";
            resources.ApplyResources(this.menuItem_Display_Tasks, "menuItem_Display_Tasks");
            this.menuItem_Display_Tasks.CheckedChanged += new System.EventHandler(this.menuItem_Display_Tasks_CheckedChanged);
            //
            // menuItem_Display_Contacts
            //
            this.menuItem_Display_Contacts.Checked = true;
            this.menuItem_Display_Contacts.CheckOnClick = true;
            this.menuItem_Display_Contacts.CheckState = CheckState.Checked;
            this.menuItem_Display_Contacts.Name = "menuItem_Display_Contacts";
            resources.ApplyResources(this.menuItem_Display_Contacts, "menuItem_Display_Contacts");
            this.menuItem_Display_Contacts.CheckedChanged += new System.EventHandler(this.menuItem_Display_Contacts_CheckedChanged);
            //
            // menuItem_Display_Widgets
            //
            this.menuItem_Display_Widgets.Checked = true;
            this.menuItem_Display_Widgets.CheckOnClick = true;
            this.menuItem_Display_Widgets.CheckState = CheckState.Checked;
            this.menuItem_Display_Widgets.Name = "menuItem_Display_Widgets";
            resources.ApplyResources(this.menuItem_Display_Widgets, "menuItem_Display_Widgets");
            this.menuItem_Display_Widgets.CheckedChanged += new System.EventHandler(this.menuItem_Display_Widgets_CheckedChanged);
            //
            // menuItem_Display_TeamChat
            //
            this.menuItem_Display_TeamChat.Checked = true;
            this.menuItem_Display_TeamChat.CheckOnClick = true;
            this.menuItem_Display_TeamChat.CheckState = CheckState.Checked;
            this.menuItem_Display_TeamChat.Name = "menuItem_Display_TeamChat";
            resources.ApplyResources(this.menuItem_Display_TeamChat, "menuItem_Display_TeamChat");
            this.menuItem_Display_TeamChat.CheckedChanged += new System.EventHandler(this.menuItem_Display_TeamChat_CheckedChanged);
            //
            // menuItem_Display_FileSync
            //
            this.menuItem_Display_FileSync.Checked = true;
            this.menuItem_Display_FileSync.CheckOnClick = true;
            this.menuItem_Display_FileSync.CheckState = CheckState.Checked;
            this.menuItem_Display_FileSync.Name = "menuItem_Display_FileSync";
            resources.ApplyResources(this.menuItem_Display_FileSync, "menuItem_Display_FileSync");
            this.menuItem_Display_FileSync.CheckedChanged += new System.EventHandler(this.menuItem_Display_FileSync_CheckedChanged);
            //
            // controlSidebarBoxMailFolders
            //
            this.controlSidebarBoxMailFolders.AllowDrop = true;
            this.controlSidebarBoxMailFolders.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxMailFolders, "controlSidebarBoxMailFolders");
            this.controlSidebarBoxMailFolders.Expanded = false;
            this.controlSidebarBoxMailFolders.Name = "controlSidebarBoxMailFolders";
            this.controlSidebarBoxMailFolders.PercentualHeight = 50;
            this.controlSidebarBoxMailFolders.Sidebar = this;
            //
            // controlSidebarBoxEventFolders
            //
            this.controlSidebarBoxEventFolders.AllowDrop = true;
            this.controlSidebarBoxEventFolders.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxEventFolders, "controlSidebarBoxEventFolders");
            this.controlSidebarBoxEventFolders.Expanded = false;
            this.controlSidebarBoxEventFolders.Name = "controlSidebarBoxEventFolders";
            this.controlSidebarBoxEventFolders.PercentualHeight = 50;
            this.controlSidebarBoxEventFolders.Sidebar = this;
            //
            // controlSidebarBoxTaskFolders
            //
            this.controlSidebarBoxTaskFolders.AllowDrop = true;
            this.controlSidebarBoxTaskFolders.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxTaskFolders, "controlSidebarBoxTaskFolders");
            this.controlSidebarBoxTaskFolders.Expanded = false;
            this.controlSidebarBoxTaskFolders.Name = "controlSidebarBoxTaskFolders";
            this.controlSidebarBoxTaskFolders.PercentualHeight = 50;
            this.controlSidebarBoxTaskFolders.Sidebar = this;
            //
            // controlSidebarBoxContacts
            //
            this.controlSidebarBoxContacts.AllowDrop = true;
            this.controlSidebarBoxContacts.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxContacts, "controlSidebarBoxContacts");
            this.controlSidebarBoxContacts.Expanded = false;
            this.controlSidebarBoxContacts.Name = "controlSidebarBoxContacts";
            this.controlSidebarBoxContacts.PercentualHeight = 50;
            this.controlSidebarBoxContacts.Sidebar = this;
            //
            // controlSidebarBoxWidgets
            //
            this.controlSidebarBoxWidgets.CanBeExpanded = false;
            this.controlSidebarBoxWidgets.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxWidgets, "controlSidebarBoxWidgets");
            this.controlSidebarBoxWidgets.Expanded = false;
            this.controlSidebarBoxWidgets.Name = "controlSidebarBoxWidgets";
            this.controlSidebarBoxWidgets.PercentualHeight = 50;
            this.controlSidebarBoxWidgets.Sidebar = this;
            //
            // controlSidebarBoxTeamChat
            //
            this.controlSidebarBoxTeamChat.CanBeExpanded = false;
            this.controlSidebarBoxTeamChat.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxTeamChat, "controlSidebarBoxTeamChat");
            this.controlSidebarBoxTeamChat.Expanded = false;
            this.controlSidebarBoxTeamChat.Name = "controlSidebarBoxTeamChat";
            this.controlSidebarBoxTeamChat.PercentualHeight = 50;
            this.controlSidebarBoxTeamChat.Sidebar = this;
            //
            // controlSidebarBoxFileSync
            //
            this.controlSidebarBoxFileSync.CanBeExpanded = false;
            this.controlSidebarBoxFileSync.Detached = false;
            resources.ApplyResources(this.controlSidebarBoxFileSync, "controlSidebarBoxFileSync");
            this.controlSidebarBoxFileSync.Expanded = false;
            this.controlSidebarBoxFileSync.Name = "controlSidebarBoxFileSync";
            this.controlSidebarBoxFileSync.PercentualHeight = 50;
            this.controlSidebarBoxFileSync.Sidebar = this;
            //
            // LeftSpine
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.controlSidebarBoxTeamChat);
            this.Controls.Add(this.controlSidebarBoxFileSync);
            this.Controls.Add(this.controlSidebarBoxWidgets);
            this.Controls.Add(this.controlSidebarBoxContacts);
            this.Controls.Add(this.controlSidebarBoxTaskFolders);
            this.Controls.Add(this.controlSidebarBoxEventFolders);
            this.Controls.Add(this.controlSidebarBoxMailFolders);
            this.Name = "LeftSpine";
            this.SidebarBoxes.Add(this.controlSidebarBoxMailFolders);
            this.SidebarBoxes.Add(this.controlSidebarBoxEventFolders);
            this.SidebarBoxes.Add(this.controlSidebarBoxTaskFolders);
            this.SidebarBoxes.Add(this.controlSidebarBoxContacts);
            this.SidebarBoxes.Add(this.controlSidebarBoxWidgets);
            this.SidebarBoxes.Add(this.controlSidebarBoxTeamChat);
            this.SidebarBoxes.Add(this.controlSidebarBoxFileSync);
            this.contextMenuDisplay.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
