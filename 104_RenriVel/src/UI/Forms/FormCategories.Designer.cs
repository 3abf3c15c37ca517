using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.RestoreState;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.ToolStripButtons;

namespace RenriVel.UI.Forms
{
	partial class FormCategories
	{
		private System.ComponentModel.IContainer components;
		private RealPosition realPositionCategories;
		private ContextMenuStripEx contextMenuCategory;
		private ToolStripMenuItem menuItem_Context_Add;
		private ContextMenuStripEx contextMenuDataGrid;
		private ToolStripMenuItem menuItem_Context_Edit;
		private ToolStripMenuItem menuItem_Context_Remove;
		private ToolStripMenuItem menuItem_Context_RemoveColor;
		private ToolStripMenuItem menuItem_Context_MoveUp;
		private ToolStripMenuItem menuItem_Context_MoveDown;
		private ToolStripMenuItem menuItem_DataGrid_Add;
		private ControlMainToolStripButton stripButton_Add;
		private ControlMainToolStripButton stripButton_Edit;
		private ControlMainToolStripButton stripButton_Delete;
		private ControlMainToolStripButton stripButton_MoveUp;
		private ControlMainToolStripButton stripButton_MoveDown;
		private ControlPanelToolStripTabSwitcher tabSwitcher;
		private SwitchPanel tabContacts;
		private SwitchPanel tabMails;
		private SwitchPanel tabEvents;
		private SwitchPanel tabTasks;
		private ControlDataGrid dataGridCategories;
		private SwitchPanel tabNotes;
		private ControlToolStrip toolStrip_ItemType;
		private TableLayoutPanel tableLayoutTabs;
		private ControlToolStripUnderlinedButton stripButton_Mails;
		private ControlToolStripUnderlinedButton stripButton_Events;
		private ControlToolStripUnderlinedButton stripButton_Tasks;
		private ControlToolStripUnderlinedButton stripButton_Contacts;
		private ControlToolStripUnderlinedButton stripButton_Notes;
		private ControlToolStripButtonCategoriesAccounts stripButton_Accounts;
		private LabelEx label_PressShortcut;
		private ControlTextBox text_Shortcuts_Input;
		private ControlWithRemoveButton text_Shortcut_Removable;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCategories));
			contextMenuCategory = new ContextMenuStripEx(components);
			menuItem_Context_Add = new ToolStripMenuItem();
			menuItem_Context_Edit = new ToolStripMenuItem();
			menuItem_Context_Remove = new ToolStripMenuItem();
			menuItem_Context_RemoveColor = new ToolStripMenuItem();
			menuItem_Context_MoveUp = new ToolStripMenuItem();
			menuItem_Context_MoveDown = new ToolStripMenuItem();
			contextMenuDataGrid = new ContextMenuStripEx(components);
			menuItem_DataGrid_Add = new ToolStripMenuItem();
			stripButton_Accounts = new ControlToolStripButtonCategoriesAccounts();
			stripButton_Add = new ControlMainToolStripButton();
			stripButton_Edit = new ControlMainToolStripButton();
			stripButton_Delete = new ControlMainToolStripButton();
			stripButton_MoveUp = new ControlMainToolStripButton();
			stripButton_MoveDown = new ControlMainToolStripButton();
			realPositionCategories = new RealPosition(components);
			dataGridCategories = new ControlDataGrid();
			tabSwitcher = new ControlPanelToolStripTabSwitcher();
			toolStrip_ItemType = new ControlToolStrip();
			stripButton_Mails = new ControlToolStripUnderlinedButton();
			stripButton_Events = new ControlToolStripUnderlinedButton();
			stripButton_Tasks = new ControlToolStripUnderlinedButton();
			stripButton_Contacts = new ControlToolStripUnderlinedButton();
			stripButton_Notes = new ControlToolStripUnderlinedButton();
			tabMails = new SwitchPanel();
			tabEvents = new SwitchPanel();
			tabTasks = new SwitchPanel();
			tabContacts = new SwitchPanel();
			tabNotes = new SwitchPanel();
			tableLayoutTabs = new TableLayoutPanel();
			label_PressShortcut = new LabelEx();
			text_Shortcuts_Input = new ControlTextBox();
			text_Shortcut_Removable = new ControlWithRemoveButton(text_Shortcuts_Input);
			toolStrip_Center.SuspendLayout();
			panel_Content.SuspendLayout();
			contextMenuCategory.SuspendLayout();
			contextMenuDataGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)realPositionCategories).BeginInit();
			tabSwitcher.SuspendLayout();
			toolStrip_ItemType.SuspendLayout();
			tabMails.SuspendLayout();
			tableLayoutTabs.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			SuspendLayout();
			//
			// stripButton_ActionButton
			//
			resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
			stripButton_ActionButton.Click += stripButton_Save_Click;
			//
			// toolStrip_Center
			//
			toolStrip_Center.Controls.Add(stripButton_Add);
			toolStrip_Center.Controls.Add(stripButton_Edit);
			toolStrip_Center.Controls.Add(stripButton_Delete);
			toolStrip_Center.Controls.Add(stripButton_MoveUp);
			toolStrip_Center.Controls.Add(stripButton_MoveDown);
			toolStrip_Center.Items.Add(stripButton_Add);
			toolStrip_Center.Items.Add(stripButton_Edit);
			toolStrip_Center.Items.Add(stripButton_Delete);
			toolStrip_Center.Items.Add(stripButton_MoveUp);
			toolStrip_Center.Items.Add(stripButton_MoveDown);
			resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
			//
			// panel_Content
			//
			panel_Content.Controls.Add(tableLayoutTabs);
			resources.ApplyResources(panel_Content, "panel_Content");
			toolStrip_Center.Controls.Add(stripButton_Accounts);
			stripButton_Accounts.AlignmentKey = "left";
			toolStrip_Center.Items.Add(stripButton_Accounts);
			toolStrip_Center.Controls.SetChildIndex(stripButton_Accounts, 0);
			//
			// contextMenuCategory
			//
			contextMenuCategory.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_Context_Add, menuItem_Context_Edit, menuItem_Context_Remove, menuItem_Context_RemoveColor, menuItem_Context_MoveUp, menuItem_Context_MoveDown });
			contextMenuCategory.Name = "contextMenuCategory";
			resources.ApplyResources(contextMenuCategory, "contextMenuCategory");
			contextMenuCategory.Opening += contextMenuCategory_Opening;
			//
			// menuItem_Context_Add
			//
			menuItem_Context_Add.Name = "menuItem_Context_Add";
			resources.ApplyResources(menuItem_Context_Add, "menuItem_Context_Add");
			menuItem_Context_Add.Click += addToolStripMenuItem_Click;
			//
			// menuItem_Context_Edit
			//
			menuItem_Context_Edit.Name = "menuItem_Context_Edit";
			resources.ApplyResources(menuItem_Context_Edit, "menuItem_Context_Edit");
			menuItem_Context_Edit.Click += editToolStripMenuItem_Click;
			//
			// menuItem_Context_Remove
			//
			menuItem_Context_Remove.Name = "menuItem_Context_Remove";
			resources.ApplyResources(menuItem_Context_Remove, "menuItem_Context_Remove");
			menuItem_Context_Remove.Click += removeToolStripMenuItem_Click;
			//
			// menuItem_Context_RemoveColor
			//
			menuItem_Context_RemoveColor.Name = "menuItem_Context_RemoveColor";
			resources.ApplyResources(menuItem_Context_RemoveColor, "menuItem_Context_RemoveColor");
			menuItem_Context_RemoveColor.Click += removeColorToolStripMenuItem_Click;
			//
			// menuItem_Context_MoveUp
			//
			menuItem_Context_MoveUp.Name = "menuItem_Context_MoveUp";
			resources.ApplyResources(menuItem_Context_MoveUp, "menuItem_Context_MoveUp");
			menuItem_Context_MoveUp.Click += moveUpToolStripMenuItem_Click;
			//
			// menuItem_Context_MoveDown
			//
			menuItem_Context_MoveDown.Name = "menuItem_Context_MoveDown";
			resources.ApplyResources(menuItem_Context_MoveDown, "menuItem_Context_MoveDown");
			menuItem_Context_MoveDown.Click += moveDownToolStripMenuItem_Click;
			//
			// contextMenuDataGrid
			//
			contextMenuDataGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { menuItem_DataGrid_Add });
			contextMenuDataGrid.Name = "contextMenuDataGrid";
			resources.ApplyResources(contextMenuDataGrid, "contextMenuDataGrid");
			//
			// menuItem_DataGrid_Add
			//
			menuItem_DataGrid_Add.Name = "menuItem_DataGrid_Add";
			resources.ApplyResources(menuItem_DataGrid_Add, "menuItem_DataGrid_Add");
			menuItem_DataGrid_Add.Click += addToolStripMenuItem1_Click;
			//
			// stripButton_Add
			//
			resources.ApplyResources(stripButton_Add, "stripButton_Add");
			stripButton_Add.Name = "stripButton_Add";
			stripButton_Add.Click += stripButtonAdd_Click;
			//
			// stripButton_Edit
			//
			resources.ApplyResources(stripButton_Edit, "stripButton_Edit");
			stripButton_Edit.Name = "stripButton_Edit";
			stripButton_Edit.Click += stripButtonEdit_Click;
			//
			// stripButton_Delete
			//
			resources.ApplyResources(stripButton_Delete, "stripButton_Delete");
			stripButton_Delete.Name = "stripButton_Delete";
			stripButton_Delete.Click += stripButtonRemove_Click;
			//
			// stripButton_MoveUp
			//
			resources.ApplyResources(stripButton_MoveUp, "stripButton_MoveUp");
			stripButton_MoveUp.Name = "stripButton_MoveUp";
			stripButton_MoveUp.Click += stripButtonMoveUp_Click;
			//
			// stripButton_MoveDown
			//
			resources.ApplyResources(stripButton_MoveDown, "stripButton_MoveDown");
			stripButton_MoveDown.Name = "stripButton_MoveDown";
			stripButton_MoveDown.Click += stripButtonMoveDown_Click;
			//
			// realPositionCategories
			//
			realPositionCategories.Parent = this;
			//
			// dataGridCategories
			//
			dataGridCategories.AllowDrop = true;
			dataGridCategories.AllowRoundedCorners = false;
			dataGridCategories.AutomaticallyResizeColumnsToFit = true;
			dataGridCategories.ContextMenuStrip = contextMenuCategory;
			resources.ApplyResources(dataGridCategories, "dataGridCategories");
			dataGridCategories.FullRowSelect = true;
			dataGridCategories.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
			dataGridCategories.MultiSelect = true;
			dataGridCategories.Name = "dataGridCategories";
			dataGridCategories.NoDataContextMenuStrip = contextMenuDataGrid;
			dataGridCategories.FocusedIndexChanged += dataGridCategories_FocusedIndexChanged;
			dataGridCategories.CellDoubleClicked += dataGridCategories_CellDoubleClicked;
			dataGridCategories.ItemDrag += dataGridCategories_ItemDrag;
			dataGridCategories.DragDrop += dataGridCategories_DragDrop;
			dataGridCategories.DragEnter += dataGridCategories_DragEnter;
			dataGridCategories.KeyDown += dataGridCategories_KeyDown;
			dataGridCategories.ProcessCommandKeys += DataGridCategories_ProcessCommandKeys;
			//
			// tabSwitcher
			//
			tableLayoutTabs.SetColumnSpan(tabSwitcher, 2);
			resources.ApplyResources(tabSwitcher, "tabSwitcher");
			tabSwitcher.BorderStyle = RenriVel.Common.UI.Controls.ControlPanelSwitcher.BorderStyle.None;
			tabSwitcher.BoundToolStrip = toolStrip_ItemType;
			tabSwitcher.Controls.Add(tabMails);
			tabSwitcher.Controls.Add(tabEvents);
			tabSwitcher.Controls.Add(tabContacts);
			tabSwitcher.Controls.Add(tabTasks);
			tabSwitcher.Controls.Add(tabNotes);
			tabSwitcher.Name = "tabSwitcher";
			tabSwitcher.TabDisplayStyle = TabDisplayStyle.Image;
			tabSwitcher.TabSize = new Size(0, 0);
			tabSwitcher.BeforePanelActivated += tabSwitcher_BeforePanelActivated;
			tabSwitcher.AfterPanelActivated += tabSwitcher_AfterPanelActivated;
			//
			// stripButton_Accounts
			//
			stripButton_Accounts.AllowImageInvert = false;
			stripButton_Accounts.DropDownSplit = false;
			resources.ApplyResources(stripButton_Accounts, "controlToolStripButtonMailAccounts");
			stripButton_Accounts.Name = "controlToolStripButtonMailAccounts";
			stripButton_Accounts.NoAccountImage = null;
			//
			// toolStrip_ItemType
			//
			tableLayoutTabs.SetColumnSpan(toolStrip_ItemType, 2);
			resources.ApplyResources(toolStrip_ItemType, "toolStrip_ItemType");
			toolStrip_ItemType.Controls.Add(stripButton_Mails);
			toolStrip_ItemType.Controls.Add(stripButton_Events);
			toolStrip_ItemType.Controls.Add(stripButton_Contacts);
			toolStrip_ItemType.Controls.Add(stripButton_Tasks);
			toolStrip_ItemType.Controls.Add(stripButton_Notes);
			toolStrip_ItemType.Items.Add(stripButton_Mails);
			toolStrip_ItemType.Items.Add(stripButton_Events);
			toolStrip_ItemType.Items.Add(stripButton_Contacts);
			toolStrip_ItemType.Items.Add(stripButton_Tasks);
			toolStrip_ItemType.Items.Add(stripButton_Notes);
			toolStrip_ItemType.ItemsMargin = new Padding(3, 3, 3, 0);
			toolStrip_ItemType.ItemsPadding = new Padding(5, 8, 10, 8);
			toolStrip_ItemType.Name = "toolStrip_ItemType";
			//
			// stripButton_Mails
			//
			stripButton_Mails.AllowRoundedCorners = false;
			stripButton_Mails.Checked = true;
			resources.ApplyResources(stripButton_Mails, "stripButton_Mails");
			stripButton_Mails.Name = "stripButton_Mails";
			stripButton_Mails.Tag = "tabMails";
			//
			// stripButton_Events
			//
			stripButton_Events.AllowRoundedCorners = false;
			resources.ApplyResources(stripButton_Events, "stripButton_Events");
			stripButton_Events.Name = "stripButton_Events";
			stripButton_Events.Tag = "tabEvents";
			//
			// stripButton_Tasks
			//
			stripButton_Tasks.AllowRoundedCorners = false;
			resources.ApplyResources(stripButton_Tasks, "stripButton_Tasks");
			stripButton_Tasks.Name = "stripButton_Tasks";
			stripButton_Tasks.Tag = "tabTasks";
			//
			// stripButton_Contacts
			//
			stripButton_Contacts.AllowRoundedCorners = false;
			resources.ApplyResources(stripButton_Contacts, "stripButton_Contacts");
			stripButton_Contacts.Name = "stripButton_Contacts";
			stripButton_Contacts.Tag = "tabContacts";
			//
			// stripButton_Notes
			//
			stripButton_Notes.AllowRoundedCorners = false;
			resources.ApplyResources(stripButton_Notes, "stripButton_Notes");
			stripButton_Notes.Name = "stripButton_Notes";
			stripButton_Notes.Tag = "tabNotes";
			//
			// tabMails
			//
			tabMails.Controls.Add(dataGridCategories);
			resources.ApplyResources(tabMails, "tabMails");
			tabMails.Name = "tabMails";
			tabMails.TabStop = true;
			tabMails.Paint += tab_Paint;
			//
			// tabEvents
			//
			resources.ApplyResources(tabEvents, "tabEvents");
			tabEvents.Name = "tabEvents";
			tabEvents.TabStop = true;
			tabEvents.Paint += tab_Paint;
			//
			// tabTasks
			//
			resources.ApplyResources(tabTasks, "tabTasks");
			tabTasks.Name = "tabTasks";
			tabTasks.TabStop = true;
			tabTasks.Paint += tab_Paint;
			//
			// tabContacts
			//
			resources.ApplyResources(tabContacts, "tabContacts");
			tabContacts.Name = "tabContacts";
			tabContacts.TabStop = true;
			tabContacts.Paint += tab_Paint;
			//
			// tabNotes
			//
			resources.ApplyResources(tabNotes, "tabNotes");
			tabNotes.Name = "tabNotes";
			tabNotes.TabStop = true;
			tabNotes.Paint += tab_Paint;
			//
			// tableLayoutTabs
			//
			resources.ApplyResources(tableLayoutTabs, "tableLayoutTabs");
			tableLayoutTabs.Controls.Add(toolStrip_ItemType, 0, 0);
			tableLayoutTabs.Controls.Add(tabSwitcher, 0, 1);
			tableLayoutTabs.Controls.Add(label_PressShortcut, 0, 2);
			tableLayoutTabs.Controls.Add(text_Shortcut_Removable, 1, 2);
			tableLayoutTabs.Name = "tableLayoutTabs";
			//
			// label_PressShortcut
			//
			resources.ApplyResources(label_PressShortcut, "label_PressShortcut");
			label_PressShortcut.Name = "label_PressShortcut";
			//
			// text_Shortcuts_Input
			//
			resources.ApplyResources(text_Shortcuts_Input, "text_Shortcuts_Input");
			text_Shortcuts_Input.Name = "text_Shortcuts_Input";
			text_Shortcuts_Input.BorderStyle = System.Windows.Forms.BorderStyle.None;
			text_Shortcuts_Input.TextChanged += text_Shortcut_Input_TextChanged;
			text_Shortcuts_Input.KeyDown += text_Shortcuts_Input_KeyDown;
			//
			// text_Shortcut_Removable
			//
			resources.ApplyResources(text_Shortcut_Removable, "text_Shortcut_Removable");
			text_Shortcut_Removable.Name = "text_Shortcut_Removable";
			text_Shortcut_Removable.ButtonClicked += text_Shortcut_Removable_ButtonClicked;
			//
			// FormCategories
			//
			resources.ApplyResources(this, "$this");
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormCategories";
			realPositionCategories.SetRestoreLocation(this, true);
			ShowIcon = false;
			ShowInTaskbar = false;
			Controls.SetChildIndex(panel_Content, 0);
			toolStrip_Center.ResumeLayout(false);
			toolStrip_Center.PerformLayout();
			panel_Content.ResumeLayout(false);
			panel_Content.PerformLayout();
			contextMenuCategory.ResumeLayout(false);
			contextMenuDataGrid.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)realPositionCategories).EndInit();
			tabSwitcher.ResumeLayout(false);
			toolStrip_ItemType.ResumeLayout(false);
			toolStrip_ItemType.PerformLayout();
			tabMails.ResumeLayout(false);
			tableLayoutTabs.ResumeLayout(false);
			tableLayoutTabs.PerformLayout();
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
