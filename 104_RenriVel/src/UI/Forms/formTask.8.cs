/*
 * Builds the task editor's controls, applies localized resource values, places them in grid cells
 * and hooks their events to the form's handlers, all while layout is suspended so positions are
 * computed once at the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Streams;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Controls.ToolStripMenuItems;
using RenriVel.Contact;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.RestoreState;

namespace RenriVel.UI.Forms {
    public partial class formTask : AccountHeaderFormWithToolbar {

        #region Methods

        /// <summary>
        /// The status menu items carry string Tags "0" to "4" in menu order, and several fields are
        /// tagged "advanced".
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formTask));
            this.text_General_Location = new ControlLocationTextBox();
            this.label_Location = new RightAlignedLabel();
            this.label_Notes = new RightAlignedLabel();
            this.text_General_Description = new controlMessageEditor();
            this.text_General_Subject = new ControlSpellCheckTextBox();
            this.label_Title = new RightAlignedLabel();
            this.label_Category = new RightAlignedLabel();
            this.combo_General_Category = new ComboBoxCategory();
            this.label_Start = new RightAlignedLabel();
            this.label_Due = new RightAlignedLabel();
            this.date_General_StartDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
            this.date_General_DueDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
            this.label_Complete = new RightAlignedLabel();
            this.label_Status = new RightAlignedLabel();
            this.numeric_General_Percent = new ComboBoxPercentage();
            this.date_General_ReminderTime = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
            this.date_General_ReminderDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
            this.label_Reminder = new RightAlignedLabel();
            this.check_Private = new ControlCheckBox();
            this.realPosition1 = new RenriVel.RestoreState.RealPosition(this.components);
            this.scrollPanel_Content = new RenriVel.Common.UI.Controls.ScrollPanel();
            this.tableLayoutPanel_Main = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Recurrence = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.comboRecurrence = new RenriVel.UI.Controls.ComboRecurrence();
            this.combo_General_Status = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayoutPanel2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.linkLabel_AddReminder = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.label_AssignTo = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.tableLayout_Assign = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.controlAttendeeTextBox = new RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox();
            this.controlDisplayContactContainer = new RenriVel.UI.Controls.ControlDisplayContactContainer();
            this.label_Attachments = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.controlAttachments = new RenriVel.UI.Controls.ControlAttachmentsNonMail();
            this.toolStripButton_BrowseFiles = new RenriVel.Common.UI.Controls.ControlButton();
            this.stripButton_Attachment = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.linkLabel_AdvancedOptions = new RenriVel.Common.UI.Controls.LinkLabelEx();
            this.contextMenuPartStatus = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_PartStatus_Accepted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_PartStatus_Declined = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_PartStatus_Tentative = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_PartStatus_Completed = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_PartStatus_InProgress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripItemsLoader_HtmlEditor = new RenriVel.UI.ToolStripItemsLoader(this.components);
            this.stripButtonTaskFolders_Folder = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonTaskFolders();
            this.menuItem_Menu_Task = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Task_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_Task_SendEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Task_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Task_ReplyAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Task_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Task_ForwardAsICal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_Task_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Task_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_Task_ShowAsIcal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_Task_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_File = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_File_Save = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_File_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_File_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_File_Close = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Tools = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Tools_SpellCheckLanguage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Tools_UseAutomaticSpellCheck = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Tools_CheckSpelling = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Tools_NextMisspelled = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Menu_Tools_MarkAllMisspelled = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.separator_Menu_Tools_Translate = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Menu_Tools_Translate = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.controlToolStrip_Caption = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
            this.toolStripButton_Menu = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu();
            this.stripButton_Signatures = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripButton_QuickTexts = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.stripSeparator_SignaturesQuickTexts = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator();
            this.toolStrip_Center.SuspendLayout();
            this.panel_Content.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
            this.scrollPanel_Content.SuspendLayout();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayout_Assign.SuspendLayout();
            this.contextMenuPartStatus.SuspendLayout();
            this.controlToolStrip_Caption.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            this.stripButton_ActionButton.DropDownArrowVisible = false;
            resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
            this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButton_ActionButton_Click);
            // 
            // toolStrip_Center
            // 
            this.toolStrip_Center.CenterItemsOnWholeToolbar = true;
            this.toolStrip_Center.Controls.Add(this.stripButtonTaskFolders_Folder);
            this.toolStrip_Center.Items.Add(this.stripButtonTaskFolders_Folder);
            this.toolStrip_Center.ItemsMargin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
            this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_ActionButton, 0);
            this.toolStrip_Center.Controls.SetChildIndex(this.stripButtonTaskFolders_Folder, 0);
            // 
            // panel_Content
            // 
            this.panel_Content.Controls.Add(this.scrollPanel_Content);
            resources.ApplyResources(this.panel_Content, "panel_Content");
            // 
            // scrollPanel_Content
            // 
            this.scrollPanel_Content.Controls.Add(this.tableLayoutPanel_Main);
            resources.ApplyResources(this.scrollPanel_Content, "scrollPanel_Content");
            this.scrollPanel_Content.Name = "scrollPanel_Content";
            // 
            // text_General_Location
            // 
            this.text_General_Location.AutoselectSuggestion = false;
            this.tableLayoutPanel_Main.SetColumnSpan(this.text_General_Location, 4);
            resources.ApplyResources(this.text_General_Location, "text_General_Location");
            this.text_General_Location.ItemType = RenriVel.Storage.Application.ItemType.Task;
            this.text_General_Location.Name = "text_General_Location";
            this.text_General_Location.Tag = "advanced";
            this.text_General_Location.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.text_General_Location_TextChanged);
            // 
            // label_Location
            // 
            resources.ApplyResources(this.label_Location, "label_Location");
            this.label_Location.Name = "label_Location";
            this.label_Location.Tag = "advanced";
            // 
            // label_Notes
            // 
            resources.ApplyResources(this.label_Notes, "label_Notes");
            this.label_Notes.Name = "label_Notes";
            this.label_Notes.Tag = "advanced";
            // 
            // text_General_Description
            // 
            this.text_General_Description.BackColor = System.Drawing.Color.White;
            this.text_General_Description.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tableLayoutPanel_Main.SetColumnSpan(this.text_General_Description, 4);
            resources.ApplyResources(this.text_General_Description, "text_General_Description");
            this.text_General_Description.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.text_General_Description.Name = "text_General_Description";
            this.text_General_Description.ShowInsertPlaceholder = false;
            this.text_General_Description.ShowInsertVariable = false;
            this.text_General_Description.Tag = "advanced";
            this.text_General_Description.TextBoxMode = true;
            this.text_General_Description.UseImageEmoticons = false;
            this.text_General_Description.ToolBarCustomizeNeeded += new EventHandler(this.text_General_Description_ToolBarCustomizeNeeded);
            this.text_General_Description.ToolBarChanged += new EventHandler(this.text_General_Description_ToolBarChanged);
            this.text_General_Description.ToolBarEditContextMenuOpening += this.Text_General_Description_ToolBarEditContextMenuOpening;
            // 
            // text_General_Subject
            // 
            this.tableLayoutPanel_Main.SetColumnSpan(this.text_General_Subject, 4);
            resources.ApplyResources(this.text_General_Subject, "text_General_Subject");
            this.text_General_Subject.Name = "text_General_Subject";
            this.text_General_Subject.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.text_General_Subject_TextChanged);
            // 
            // label_Title
            // 
            resources.ApplyResources(this.label_Title, "label_Title");
            this.label_Title.Name = "label_Title";
            // 
            // label_Category
            // 
            resources.ApplyResources(this.label_Category, "label_Category");
            this.label_Category.Name = "label_Category";
            this.label_Category.Tag = "advanced";
            // 
            // combo_General_Category
            // 
            resources.ApplyResources(this.combo_General_Category, "combo_General_Category");
            this.tableLayoutPanel_Main.SetColumnSpan(this.combo_General_Category, 4);
            this.combo_General_Category.Name = "combo_General_Category";
            this.combo_General_Category.Tag = "advanced";
            this.combo_General_Category.SelectionChanged += new System.EventHandler<System.EventArgs>(this.itemControl_Changed);
            // 
            // label_Start
            // 
            resources.ApplyResources(this.label_Start, "label_Start");
            this.label_Start.Name = "label_Start";
            // 
            // label_Due
            // 
            resources.ApplyResources(this.label_Due, "label_Due");
            this.label_Due.Name = "label_Due";
            // 
            // date_General_StartDate
            // 
            this.date_General_StartDate.AllowEnterNullValue = true;
            resources.ApplyResources(this.date_General_StartDate, "date_General_StartDate");
            this.date_General_StartDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.date_General_StartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.date_General_StartDate.Name = "date_General_StartDate";
            this.date_General_StartDate.ValueChanged += new System.EventHandler(this.date_General_StartDate_ValueChanged);
            // 
            // date_General_DueDate
            // 
            this.date_General_DueDate.AllowEnterNullValue = true;
            resources.ApplyResources(this.date_General_DueDate, "date_General_DueDate");
            this.date_General_DueDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.date_General_DueDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.date_General_DueDate.Name = "date_General_DueDate";
            this.date_General_DueDate.ValueChanged += new System.EventHandler(this.date_General_DueDate_ValueChanged);
            // 
            // label_Complete
            // 
            resources.ApplyResources(this.label_Complete, "label_Complete");
            this.label_Complete.Name = "label_Complete";
            // 
            // label_Status
            // 
            resources.ApplyResources(this.label_Status, "label_Status");
            this.label_Status.Name = "label_Status";
            // 
            // numeric_General_Percent
            // 
            resources.ApplyResources(this.numeric_General_Percent, "numeric_General_Percent");
            this.numeric_General_Percent.Editable = true;
            this.numeric_General_Percent.Name = "numeric_General_Percent";
            this.numeric_General_Percent.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.numPercent_ValueChanged);
            // 
            // date_General_ReminderTime
            // 
            this.date_General_ReminderTime.AllowEnterNullValue = true;
            resources.ApplyResources(this.date_General_ReminderTime, "date_General_ReminderTime");
            this.date_General_ReminderTime.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.date_General_ReminderTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.date_General_ReminderTime.Name = "date_General_ReminderTime";
            this.date_General_ReminderTime.PopupTimeSelector = true;
            this.date_General_ReminderTime.ValueChanged += new System.EventHandler(this.dtReminder_ValueChanged);
            // 
            // date_General_ReminderDate
            // 
            this.date_General_ReminderDate.AllowEnterNullValue = true;
            resources.ApplyResources(this.date_General_ReminderDate, "date_General_ReminderDate");
            this.date_General_ReminderDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
            this.date_General_ReminderDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.date_General_ReminderDate.Name = "date_General_ReminderDate";
            this.date_General_ReminderDate.ValueChanged += new System.EventHandler(this.dtReminder_ValueChanged);
            // 
            // label_Reminder
            // 
            resources.ApplyResources(this.label_Reminder, "label_Reminder");
            this.label_Reminder.Name = "label_Reminder";
            // 
            // check_Private
            // 
            this.tableLayoutPanel_Main.SetColumnSpan(this.check_Private, 4);
            resources.ApplyResources(this.check_Private, "check_Private");
            this.check_Private.Name = "check_Private";
            this.check_Private.Tag = "advanced";
            this.check_Private.CheckedChanged += new System.EventHandler(this.itemControl_Changed);
            // 
            // realPosition1
            // 
            this.realPosition1.Parent = this;
            // 
            // tableLayoutPanel_Main
            // 
            resources.ApplyResources(this.tableLayoutPanel_Main, "tableLayoutPanel_Main");
            this.tableLayoutPanel_Main.Controls.Add(this.label_Title, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.text_General_Subject, 1, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Location, 0, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.text_General_Location, 1, 1);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Category, 0, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.combo_General_Category, 1, 2);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Start, 0, 4);
            this.tableLayoutPanel_Main.Controls.Add(this.date_General_StartDate, 1, 4);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Recurrence, 3, 4);
            this.tableLayoutPanel_Main.Controls.Add(this.comboRecurrence, 4, 4);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Due, 0, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.date_General_DueDate, 1, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Status, 3, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.combo_General_Status, 4, 5);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Reminder, 0, 6);
            this.tableLayoutPanel_Main.Controls.Add(this.tableLayoutPanel2, 1, 6);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Complete, 3, 6);
            this.tableLayoutPanel_Main.Controls.Add(this.numeric_General_Percent, 4, 6);
            this.tableLayoutPanel_Main.Controls.Add(this.linkLabel_AddReminder, 1, 7);
            this.tableLayoutPanel_Main.Controls.Add(this.label_AssignTo, 0, 9);
            this.tableLayoutPanel_Main.Controls.Add(this.tableLayout_Assign, 1, 9);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Attachments, 0, 10);
            this.tableLayoutPanel_Main.Controls.Add(this.controlAttachments, 1, 10);
            this.tableLayoutPanel_Main.Controls.Add(this.toolStripButton_BrowseFiles, 1, 11);
            this.tableLayoutPanel_Main.Controls.Add(this.label_Notes, 0, 12);
            this.tableLayoutPanel_Main.Controls.Add(this.text_General_Description, 1, 12);
            this.tableLayoutPanel_Main.Controls.Add(this.check_Private, 1, 3);
            this.tableLayoutPanel_Main.Controls.Add(this.stripButton_Attachment, 0, 13);
            this.tableLayoutPanel_Main.Controls.Add(this.linkLabel_AdvancedOptions, 0, 13);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            // 
            // label_Recurrence
            // 
            resources.ApplyResources(this.label_Recurrence, "label_Recurrence");
            this.label_Recurrence.Name = "label_Recurrence";
            // 
            // comboRecurrence
            // 
            this.comboRecurrence.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.comboRecurrence, "comboRecurrence");
            this.comboRecurrence.DropDownAutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.comboRecurrence.Name = "comboRecurrence";
            // 
            // combo_General_Status
            // 
            resources.ApplyResources(this.combo_General_Status, "combo_General_Status");
            this.combo_General_Status.Items.Add(resources.GetString("combo_General_Status.Items"));
            this.combo_General_Status.Items.Add(resources.GetString("combo_General_Status.Items1"));
            this.combo_General_Status.Items.Add(resources.GetString("combo_General_Status.Items2"));
            this.combo_General_Status.Items.Add(resources.GetString("combo_General_Status.Items3"));
            this.combo_General_Status.Items.Add(resources.GetString("combo_General_Status.Items4"));
            this.combo_General_Status.Name = "combo_General_Status";
            this.combo_General_Status.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.cbStatus_SelectedIndexChanged);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.date_General_ReminderDate, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.date_General_ReminderTime, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.ShowInAutomationContentView = true;
            this.tableLayoutPanel2.ShowInAutomationControlView = true;
            // 
            // linkLabel_AddReminder
            // 
            resources.ApplyResources(this.linkLabel_AddReminder, "linkLabel_AddReminder");
            this.tableLayoutPanel_Main.SetColumnSpan(this.linkLabel_AddReminder, 2);
            this.linkLabel_AddReminder.Name = "linkLabel_AddReminder";
            this.linkLabel_AddReminder.TabStop = true;
            this.linkLabel_AddReminder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_AddReminder_LinkClicked);
            // 
            // label_AssignTo
            // 
            resources.ApplyResources(this.label_AssignTo, "label_AssignTo");
            this.label_AssignTo.Name = "label_AssignTo";
            this.label_AssignTo.Tag = "advanced";
            // 
            // tableLayout_Assign
            // 
            resources.ApplyResources(this.tableLayout_Assign, "tableLayout_Assign");
            this.tableLayoutPanel_Main.SetColumnSpan(this.tableLayout_Assign, 4);
            this.tableLayout_Assign.Controls.Add(this.controlAttendeeTextBox, 0, 0);
            this.tableLayout_Assign.Controls.Add(this.controlDisplayContactContainer, 0, 1);
            this.tableLayout_Assign.Name = "tableLayout_Assign";
            this.tableLayout_Assign.Tag = "advanced";
            // 
            // controlAttendeeTextBox
            // 
            resources.ApplyResources(this.controlAttendeeTextBox, "controlAttendeeTextBox");
            this.controlAttendeeTextBox.DontShowContextMenuIfMouseOutOfPadding = true;
            this.controlAttendeeTextBox.ExpandDistributionListAfterSuggestionSelected = true;
            this.controlAttendeeTextBox.LookupAddressType = RenriVel.Accounts.AddressType.None;
            this.controlAttendeeTextBox.Name = "controlAttendeeTextBox";
            this.controlAttendeeTextBox.SelectableTextBlockStyle = RenriVel.Common.UI.Controls.ControlTextBox.TextBlockStyle.Underline;
            this.controlAttendeeTextBox.ShowOnlineStatuses = false;
            this.controlAttendeeTextBox.Tag = "";
            this.controlAttendeeTextBox.AttendeesAdded += new System.EventHandler<RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox.AttendeesAddedEventArgs>(this.controlAttendeeTextBox_AttendeesAdded);
            this.controlAttendeeTextBox.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.controlAttendeeTextBox_TextChanged);
            // 
            // controlDisplayContactContainer
            // 
            resources.ApplyResources(this.controlDisplayContactContainer, "controlDisplayContactContainer");
            this.controlDisplayContactContainer.Name = "controlDisplayContactContainer";
            this.controlDisplayContactContainer.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.controlDisplayContactContainer_ControlAdded);
            this.controlDisplayContactContainer.ControlRemoved += new System.Windows.Forms.ControlEventHandler(this.controlDisplayContactContainer_ControlRemoved);
            // 
            // label_Attachments
            // 
            resources.ApplyResources(this.label_Attachments, "label_Attachments");
            this.label_Attachments.Name = "label_Attachments";
            this.label_Attachments.Tag = "";
            // 
            // controlAttachments
            // 
            this.controlAttachments.AllowDrop = true;
            this.tableLayoutPanel_Main.SetColumnSpan(this.controlAttachments, 4);
            resources.ApplyResources(this.controlAttachments, "controlAttachments");
            this.controlAttachments.Name = "controlAttachments";
            this.controlAttachments.Tag = "";
            this.controlAttachments.ItemsChanged += new System.EventHandler(this.controlAttachments_AttachmentsChanged);
            // 
            // toolStripButton_BrowseFiles
            // 
            resources.ApplyResources(this.toolStripButton_BrowseFiles, "toolStripButton_BrowseFiles");
            this.toolStripButton_BrowseFiles.Name = "toolStripButton_BrowseFiles";
            this.toolStripButton_BrowseFiles.Tag = "";
            this.toolStripButton_BrowseFiles.Click += new System.EventHandler(this.toolStripButton_BrowseFiles_Click);
            // 
            // stripButton_Attachment
            // 
            this.stripButton_Attachment.GroupKey = "attachment";
            resources.ApplyResources(this.stripButton_Attachment, "stripButton_Attachment");
            this.stripButton_Attachment.Name = "stripButton_Attachment";
            this.stripButton_Attachment.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            this.stripButton_Attachment.Click += new System.EventHandler(this.stripButton_Attachment_Click);
            // 
            // linkLabel_AdvancedOptions
            // 
            resources.ApplyResources(this.linkLabel_AdvancedOptions, "linkLabel_AdvancedOptions");
            this.tableLayoutPanel_Main.SetColumnSpan(this.linkLabel_AdvancedOptions, 4);
            this.linkLabel_AdvancedOptions.Name = "linkLabel_AdvancedOptions";
            this.linkLabel_AdvancedOptions.TabStop = true;
            this.linkLabel_AdvancedOptions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_AdvancedOptions_LinkClicked);
            // 
            // contextMenuPartStatus
            // 
            this.contextMenuPartStatus.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_PartStatus_Accepted,
            this.menuItem_PartStatus_Declined,
            this.menuItem_PartStatus_Tentative,
            this.menuItem_PartStatus_Completed,
      this.menuItem_PartStatus_InProgress});
            this.contextMenuPartStatus.Name = "contextMenuPartStatus";
            resources.ApplyResources(this.contextMenuPartStatus, "contextMenuPartStatus");
            this.contextMenuPartStatus.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.contextMenuPartStatus_ItemClicked);
            // 
            // menuItem_PartStatus_Accepted
            // 
            this.menuItem_PartStatus_Accepted.Name = "menuItem_PartStatus_Accepted";
            resources.ApplyResources(this.menuItem_PartStatus_Accepted, "menuItem_PartStatus_Accepted");
            this.menuItem_PartStatus_Accepted.Tag = "0";
            // 
            // menuItem_PartStatus_Declined
            // 
            this.menuItem_PartStatus_Declined.Name = "menuItem_PartStatus_Declined";
            resources.ApplyResources(this.menuItem_PartStatus_Declined, "menuItem_PartStatus_Declined");
            this.menuItem_PartStatus_Declined.Tag = "1";
            // 
            // menuItem_PartStatus_Tentative
            // 
            this.menuItem_PartStatus_Tentative.Name = "menuItem_PartStatus_Tentative";
            resources.ApplyResources(this.menuItem_PartStatus_Tentative, "menuItem_PartStatus_Tentative");
            this.menuItem_PartStatus_Tentative.Tag = "2";
            // 
            // menuItem_PartStatus_Completed
            // 
            this.menuItem_PartStatus_Completed.Name = "menuItem_PartStatus_Completed";
            resources.ApplyResources(this.menuItem_PartStatus_Completed, "menuItem_PartStatus_Completed");
            this.menuItem_PartStatus_Completed.Tag = "3";
            // 
            // menuItem_PartStatus_InProgress
            // 
            this.menuItem_PartStatus_InProgress.Name = "menuItem_PartStatus_InProgress";
            resources.ApplyResources(this.menuItem_PartStatus_InProgress, "menuItem_PartStatus_InProgress");
            this.menuItem_PartStatus_InProgress.Tag = "4";
            // 
            // toolStripItemsLoader_HtmlEditor
            // 
            this.toolStripItemsLoader_HtmlEditor.HiddenItemPosition = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
            this.toolStripItemsLoader_HtmlEditor.IgnoredGroups = "customize;addMention";
            this.toolStripItemsLoader_HtmlEditor.SettingsKey = "toolStripItems_HtmlEditor";
            // 
            // stripButtonTaskFolders_Folder
            // 
            this.stripButtonTaskFolders_Folder.AlignmentKey = "left";
            this.stripButtonTaskFolders_Folder.AllowImageInvert = false;
            resources.ApplyResources(this.stripButtonTaskFolders_Folder, "stripButtonTaskFolders_Folder");
            this.stripButtonTaskFolders_Folder.Name = "stripButtonTaskFolders_Folder";
            this.stripButtonTaskFolders_Folder.UseMnemonic = false;
            this.stripButtonTaskFolders_Folder.FolderChanged += this.stripButtonTaskFolders_Folder_FolderChanged;
            // 
            // menuItem_Menu_Task
            // 
            this.menuItem_Menu_Task.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_Task_Tag,
            this.toolStripSeparator3,
            this.menuItem_Menu_Task_SendEmail,
            this.menuItem_Menu_Task_Reply,
            this.menuItem_Menu_Task_ReplyAll,
            this.menuItem_Menu_Task_Forward,
            this.menuItem_Menu_Task_ForwardAsICal,
            this.toolStripSeparator4,
            this.menuItem_Menu_Task_CopyToFolder,
            this.menuItem_Menu_Task_MoveToFolder,
            this.toolStripSeparator5,
            this.menuItem_Menu_Task_ShowAsIcal,
            this.toolStripSeparator6,
            this.menuItem_Menu_Task_Delete});
            this.menuItem_Menu_Task.Name = "menuItem_Menu_Task";
            resources.ApplyResources(this.menuItem_Menu_Task, "menuItem_Menu_Task");
            // 
            // menuItem_Menu_Task_Tag
            // 
            this.menuItem_Menu_Task_Tag.Name = "menuItem_Menu_Task_Tag";
            resources.ApplyResources(this.menuItem_Menu_Task_Tag, "menuItem_Menu_Task_Tag");
            this.menuItem_Menu_Task_Tag.CategoryNamesChanged += this.MenuItem_Menu_Task_Tag_CategoriesChanged;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // menuItem_Menu_Task_SendEmail
            // 
            this.menuItem_Menu_Task_SendEmail.Name = "menuItem_Menu_Task_SendEmail";
            resources.ApplyResources(this.menuItem_Menu_Task_SendEmail, "menuItem_Menu_Task_SendEmail");
            this.menuItem_Menu_Task_SendEmail.Click += new System.EventHandler(this.menuItem_Menu_Task_SendEmail_Click);
            // 
            // menuItem_Menu_Task_Reply
            // 
            this.menuItem_Menu_Task_Reply.Name = "menuItem_Menu_Task_Reply";
            resources.ApplyResources(this.menuItem_Menu_Task_Reply, "menuItem_Menu_Task_Reply");
            this.menuItem_Menu_Task_Reply.Click += new System.EventHandler(this.menuItem_Menu_Task_Reply_Click);
            // 
            // menuItem_Menu_Task_ReplyAll
            // 
            this.menuItem_Menu_Task_ReplyAll.Name = "menuItem_Menu_Task_ReplyAll";
            resources.ApplyResources(this.menuItem_Menu_Task_ReplyAll, "menuItem_Menu_Task_ReplyAll");
            this.menuItem_Menu_Task_ReplyAll.Click += new System.EventHandler(this.menuItem_Menu_Task_ReplyAll_Click);
            // 
            // menuItem_Menu_Task_Forward
            // 
            this.menuItem_Menu_Task_Forward.Name = "menuItem_Menu_Task_Forward";
            resources.ApplyResources(this.menuItem_Menu_Task_Forward, "menuItem_Menu_Task_Forward");
            this.menuItem_Menu_Task_Forward.Click += new System.EventHandler(this.menuItem_Menu_Task_Forward_Click);
            // 
            // menuItem_Menu_Task_ForwardAsICal
            // 
            this.menuItem_Menu_Task_ForwardAsICal.Name = "menuItem_Menu_Task_ForwardAsICal";
            resources.ApplyResources(this.menuItem_Menu_Task_ForwardAsICal, "menuItem_Menu_Task_ForwardAsICal");
            this.menuItem_Menu_Task_ForwardAsICal.Click += new System.EventHandler(this.menuItem_Menu_Task_ForwardAsICal_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // menuItem_Menu_Task_CopyToFolder
            // 
            this.menuItem_Menu_Task_CopyToFolder.Name = "menuItem_Menu_Task_CopyToFolder";
            resources.ApplyResources(this.menuItem_Menu_Task_CopyToFolder, "menuItem_Menu_Task_CopyToFolder");
            this.menuItem_Menu_Task_CopyToFolder.Click += new System.EventHandler(this.menuItem_Menu_Task_CopyToFolder_Click);
            // 
            // menuItem_Menu_Task_MoveToFolder
            // 
            this.menuItem_Menu_Task_MoveToFolder.Name = "menuItem_Menu_Task_MoveToFolder";
            resources.ApplyResources(this.menuItem_Menu_Task_MoveToFolder, "menuItem_Menu_Task_MoveToFolder");
            this.menuItem_Menu_Task_MoveToFolder.Click += new System.EventHandler(this.menuItem_Menu_Task_MoveToFolder_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // menuItem_Menu_Task_ShowAsIcal
            // 
            this.menuItem_Menu_Task_ShowAsIcal.Name = "menuItem_Menu_Task_ShowAsIcal";
            resources.ApplyResources(this.menuItem_Menu_Task_ShowAsIcal, "menuItem_Menu_Task_ShowAsIcal");
            this.menuItem_Menu_Task_ShowAsIcal.Click += new System.EventHandler(this.menuItem_Menu_Task_ShowAsIcal_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // menuItem_Menu_Task_Delete
            // 
            this.menuItem_Menu_Task_Delete.Name = "menuItem_Menu_Task_Delete";
            resources.ApplyResources(this.menuItem_Menu_Task_Delete, "menuItem_Menu_Task_Delete");
            this.menuItem_Menu_Task_Delete.Click += new System.EventHandler(this.menuItem_Menu_Task_Delete_Click);
            // 
            // menuItem_Menu_File
            // 
            this.menuItem_Menu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_File_Save,
            this.menuItem_Menu_File_SaveAs,
            this.toolStripSeparator1,
            this.menuItem_Menu_File_Print,
            this.toolStripSeparator2,
            this.menuItem_Menu_File_Close});
            this.menuItem_Menu_File.Name = "menuItem_Menu_File";
            resources.ApplyResources(this.menuItem_Menu_File, "menuItem_Menu_File");
            // 
            // menuItem_Menu_File_Save
            // 
            this.menuItem_Menu_File_Save.Name = "menuItem_Menu_File_Save";
            resources.ApplyResources(this.menuItem_Menu_File_Save, "menuItem_Menu_File_Save");
            this.menuItem_Menu_File_Save.Click += new System.EventHandler(this.menuItem_Menu_File_Save_Click);
            // 
            // menuItem_Menu_File_SaveAs
            // 
            this.menuItem_Menu_File_SaveAs.Name = "menuItem_Menu_File_SaveAs";
            resources.ApplyResources(this.menuItem_Menu_File_SaveAs, "menuItem_Menu_File_SaveAs");
            this.menuItem_Menu_File_SaveAs.Click += new System.EventHandler(this.menuItem_Menu_File_SaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuItem_Menu_File_Print
            // 
            this.menuItem_Menu_File_Print.Name = "menuItem_Menu_File_Print";
            resources.ApplyResources(this.menuItem_Menu_File_Print, "menuItem_Menu_File_Print");
            this.menuItem_Menu_File_Print.Click += new System.EventHandler(this.menuItem_Menu_File_Print_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // menuItem_Menu_File_Close
            // 
            this.menuItem_Menu_File_Close.Name = "menuItem_Menu_File_Close";
            resources.ApplyResources(this.menuItem_Menu_File_Close, "menuItem_Menu_File_Close");
            this.menuItem_Menu_File_Close.Click += new System.EventHandler(this.menuItem_Menu_File_Close_Click);
            // 
            // menuItem_Menu_Tools
            // 
            this.menuItem_Menu_Tools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_Tools_SpellCheckLanguage,
            this.menuItem_Menu_Tools_UseAutomaticSpellCheck,
            this.menuItem_Menu_Tools_CheckSpelling,
            this.menuItem_Menu_Tools_NextMisspelled,
            this.menuItem_Menu_Tools_MarkAllMisspelled,
            this.separator_Menu_Tools_Translate,
            this.menuItem_Menu_Tools_Translate});
            this.menuItem_Menu_Tools.Name = "menuItem_Menu_Tools";
            resources.ApplyResources(this.menuItem_Menu_Tools, "menuItem_Menu_Tools");
            // 
            // menuItem_Menu_Tools_SpellCheckLanguage
            // 
            this.menuItem_Menu_Tools_SpellCheckLanguage.Name = "menuItem_Menu_Tools_SpellCheckLanguage";
            resources.ApplyResources(this.menuItem_Menu_Tools_SpellCheckLanguage, "menuItem_Menu_Tools_SpellCheckLanguage");
            // 
            // menuItem_Menu_Tools_UseAutomaticSpellCheck
            // 
            this.menuItem_Menu_Tools_UseAutomaticSpellCheck.Name = "menuItem_Menu_Tools_UseAutomaticSpellCheck";
            resources.ApplyResources(this.menuItem_Menu_Tools_UseAutomaticSpellCheck, "menuItem_Menu_Tools_UseAutomaticSpellCheck");
            this.menuItem_Menu_Tools_UseAutomaticSpellCheck.Click += new System.EventHandler(this.menuItem_Menu_Tools_UseAutomaticSpellCheck_Click);
            // 
            // menuItem_Menu_Tools_CheckSpelling
            // 
            this.menuItem_Menu_Tools_CheckSpelling.Name = "menuItem_Menu_Tools_CheckSpelling";
            resources.ApplyResources(this.menuItem_Menu_Tools_CheckSpelling, "menuItem_Menu_Tools_CheckSpelling");
            this.menuItem_Menu_Tools_CheckSpelling.Click += new System.EventHandler(this.menuItem_Menu_Tools_CheckSpelling_Click);
            // 
            // menuItem_Menu_Tools_NextMisspelled
            // 
            this.menuItem_Menu_Tools_NextMisspelled.Name = "menuItem_Menu_Tools_NextMisspelled";
            resources.ApplyResources(this.menuItem_Menu_Tools_NextMisspelled, "menuItem_Menu_Tools_NextMisspelled");
            this.menuItem_Menu_Tools_NextMisspelled.Tag = "win:hidden=true";
            this.menuItem_Menu_Tools_NextMisspelled.Click += new System.EventHandler(this.menuItem_Menu_Tools_NextMisspelled_Click);
            // 
            // menuItem_Menu_Tools_MarkAllMisspelled
            // 
            this.menuItem_Menu_Tools_MarkAllMisspelled.Name = "menuItem_Menu_Tools_MarkAllMisspelled";
            resources.ApplyResources(this.menuItem_Menu_Tools_MarkAllMisspelled, "menuItem_Menu_Tools_MarkAllMisspelled");
            this.menuItem_Menu_Tools_MarkAllMisspelled.Tag = "mac:alternate=true;win:hidden=true";
            this.menuItem_Menu_Tools_MarkAllMisspelled.Click += new System.EventHandler(this.menuItem_Menu_Tools_MarkAllMisspelled_Click);
            // 
            // separator_Menu_Tools_Translate
            // 
            this.separator_Menu_Tools_Translate.Name = "separator_Menu_Tools_Translate";
            resources.ApplyResources(this.separator_Menu_Tools_Translate, "separator_Menu_Tools_Translate");
            // 
            // menuItem_Menu_Tools_Translate
            // 
            this.menuItem_Menu_Tools_Translate.Name = "menuItem_Menu_Tools_Translate";
            resources.ApplyResources(this.menuItem_Menu_Tools_Translate, "menuItem_Menu_Tools_Translate");
            this.menuItem_Menu_Tools_Translate.Click += new System.EventHandler(this.menuItem_Menu_Tools_Translate_Click);
            // 
            // controlToolStrip_Caption
            // 
            resources.ApplyResources(this.controlToolStrip_Caption, "controlToolStrip_Caption");
            this.controlToolStrip_Caption.CenterItemsOnWholeToolbar = false;
            this.controlToolStrip_Caption.Controls.Add(this.toolStripButton_Menu);
            this.controlToolStrip_Caption.Items.Add(this.toolStripButton_Menu);
            this.controlToolStrip_Caption.MoreButtonKind = RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonVisibility.AlwaysShow;
            this.controlToolStrip_Caption.Name = "controlToolStrip_Caption";
            // 
            // toolStripButton_Menu
            // 
            this.toolStripButton_Menu.DropDownArrowVisible = false;
            this.toolStripButton_Menu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Menu_File,
            this.menuItem_Menu_Task,
            this.menuItem_Menu_Tools});
            resources.ApplyResources(this.toolStripButton_Menu, "toolStripButton_Menu");
            this.toolStripButton_Menu.Name = "toolStripButton_Menu";
            this.toolStripButton_Menu.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            this.toolStripButton_Menu.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.toolStripButton_Menu_DropDownOpening);
            // 
            // stripButton_Signatures
            // 
            this.stripButton_Signatures.DropDownSplit = false;
            this.stripButton_Signatures.GroupKey = "signQuick";
            resources.ApplyResources(this.stripButton_Signatures, "stripButton_Signatures");
            this.stripButton_Signatures.Name = "stripButton_Signatures";
            this.stripButton_Signatures.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // stripButton_QuickTexts
            // 
            this.stripButton_QuickTexts.DropDownSplit = false;
            this.stripButton_QuickTexts.GroupKey = "signQuick";
            resources.ApplyResources(this.stripButton_QuickTexts, "stripButton_QuickTexts");
            this.stripButton_QuickTexts.Name = "stripButton_QuickTexts";
            this.stripButton_QuickTexts.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Text;
            // 
            // stripSeparator_SignaturesQuickTexts
            // 
            this.stripSeparator_SignaturesQuickTexts.GroupKey = "signQuick";
            resources.ApplyResources(this.stripSeparator_SignaturesQuickTexts, "stripSeparator_SignaturesQuickTexts");
            this.stripSeparator_SignaturesQuickTexts.Name = "stripSeparator_SignaturesQuickTexts";
            this.stripSeparator_SignaturesQuickTexts.TabStop = false;
            // 
            // formTask
            // 
            this.AcceptButton = this.stripButton_ActionButton;
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.CaptionToolStrip = this.controlToolStrip_Caption;
            this.Controls.Add(this.controlToolStrip_Caption);
            this.DoubleBuffered = true;
            this.HorizontallyCenteredButtons = true;
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.KeyPreview = true;
            this.Name = "formTask";
            this.realPosition1.SetRestoreLocation(this, true);
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.formTask_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formTask_FormClosed);
            this.Controls.SetChildIndex(this.panel_Content, 0);
            this.Controls.SetChildIndex(this.controlToolStrip_Caption, 0);
            this.toolStrip_Center.ResumeLayout(false);
            this.toolStrip_Center.PerformLayout();
            this.panel_Content.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            this.scrollPanel_Content.ResumeLayout(false);
            this.scrollPanel_Content.PerformLayout();
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.tableLayoutPanel_Main.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayout_Assign.ResumeLayout(false);
            this.tableLayout_Assign.PerformLayout();
            this.contextMenuPartStatus.ResumeLayout(false);
            this.controlToolStrip_Caption.ResumeLayout(false);
            this.controlToolStrip_Caption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
