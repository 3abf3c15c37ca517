using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.Forms
{
	public partial class formEvent : AccountHeaderFormWithToolbar
	{
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(formEvent));
			this.selectableLabel_ReadOnly_Summary = new global::RenriVel.Common.UI.Controls.SelectableLabel();
			this.selectableLabel_ReadOnly_Location = new global::RenriVel.Common.UI.Controls.SelectableLabel();
			this.linkLabel_ReadOnly_Location = new global::RenriVel.Common.UI.Controls.LinkLabelEx();
			this.selectableLabel_ReadOnly_Start = new global::RenriVel.Common.UI.Controls.SelectableLabel();
			this.text_General_Summary = new global::RenriVel.UI.Controls.TextBox.ControlSpellCheckTextBox();
			this.text_General_Location = new global::RenriVel.UI.Controls.TextBox.ControlLocationTextBox();
			this.combo_General_Category = new global::RenriVel.UI.Controls.ComboBoxCategory();
			this.label_ShowAs = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.check_General_Private = new global::RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.date_General_StartDate = new global::RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.date_General_StartTime = new global::RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.check_General_AllDay = new global::RenriVel.Common.UI.Controls.ControlButtons.ControlToggle();
			this.realPosition1 = new global::RenriVel.RestoreState.RealPosition(this.components);
			this.scrollPanel_Content = new global::RenriVel.Common.UI.Controls.ScrollPanel();
			this.tableLayout_Main = new global::RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Title = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.tableLayoutPanelEx1 = new global::RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.label_Start = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.tableLayout_Start = new global::RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.comboBoxTimeZone_StartTimezone = new global::RenriVel.UI.Controls.ComboBoxTimeZone();
			this.linkLabel_AddTimeZone = new global::RenriVel.Common.UI.Controls.LinkLabelEx();
			this.label_End = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.tableLayout_End = new global::RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.date_General_EndDate = new global::RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.date_General_EndTime = new global::RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.selectableLabel_ReadOnly_End = new global::RenriVel.Common.UI.Controls.SelectableLabel();
			this.comboBoxTimeZone_EndTimezone = new global::RenriVel.UI.Controls.ComboBoxTimeZone();
			this.label_Google_Visibility = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.combo_Google_Visibility = new global::RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.combo_General_ShowAs = new global::RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.label_Category = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.label_Reminder = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.combo_General_Reminder = new global::RenriVel.UI.Controls.ComboBoxReminderAdvance();
			this.linkLabel_AddReminder = new global::RenriVel.Common.UI.Controls.LinkLabelEx();
			this.label_Recurrence = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.comboRecurrence = new global::RenriVel.UI.Controls.ComboRecurrence();
			this.label_ReadOnly_PartStat = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.combo_ReadOnly_ParticipationStatus = new global::RenriVel.UI.Controls.ComboBoxParticipationStatus();
			this.label_Location = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.label_OnlineMeeting = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.tableLayoutOnlineMeeting = new global::System.Windows.Forms.TableLayoutPanel();
			this.comboBox_OnlineMeetingProviders = new global::RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.LinkLabelOnlineMeeting = new global::RenriVel.Common.UI.Controls.SingleLineLinkLabel();
			this.contextMenuLinkLabelOnlineMeeting = new global::RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_LinkLabelOnlineMeeting_CopyLink = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.label_Participants = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.tableLayout_Participants = new global::RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.controlAttendeeTextBox = new global::RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox();
			this.stripButton_Schedule = new global::RenriVel.Common.UI.Controls.ControlButton();
			this.controlDisplayContactContainer = new global::RenriVel.UI.Controls.ControlDisplayContactContainer();
			this.label_Attachments = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.controlAttachments = new global::RenriVel.UI.Controls.ControlAttachmentsNonMail();
			this.toolStripButton_BrowseFiles = new global::RenriVel.Common.UI.Controls.ControlButton();
			this.label_Description = new global::RenriVel.Common.UI.Controls.RightAlignedLabel();
			this.text_General_Description = new global::RenriVel.UI.Controls.controlMessageEditor();
			this.stripButton_Attachment = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.linkLabel_AdvancedOptions = new global::RenriVel.Common.UI.Controls.LinkLabelEx();
			this.contextMenuPartStatus = new global::RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
			this.menuItem_PartStatus_Accepted = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PartStatus_Declined = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PartStatus_Tentative = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_PartStatus_NeedsAction = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripItemsLoader_HtmlEditor = new global::RenriVel.UI.ToolStripItemsLoader(this.components);
			this.stripButtonEventFolders_Folder = new global::RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonEventFolders();
			this.stripButton_Reply = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.menuItem_Reply_ReplyAll = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.stripButton_Forward = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.menuItem_Forward_ForwardAsICal = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.stripButton_StandardEvent = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
			this.stripButton_OnlineMeeting = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripUnderlinedButton();
			this.stripButton_OnlineMeetingProperties = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.menuItem_OnlineMeetingProperties_Recording = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_OnlineMeetingProperties_LobbyMode = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_OnlineMeetingProperties_SetCustomPassword = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_OnlineMeetingProperties_UseServerPassword = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.stripButton_JoinOnlineMeeting = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.controlToolStrip_Caption = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip();
			this.toolStripButton_Menu = new global::RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu();
			this.menuItem_Menu_File = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_File_Save = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_File_SaveAs = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator1 = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_File_Print = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator2 = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_File_Close = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event_Tag = new global::RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory();
			this.toolStripSeparator3 = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Event_SendEmail = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event_Reply = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event_ReplyAll = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event_Forward = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event_ForwardAsICal = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator4 = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Event_CopyToFolder = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Event_MoveToFolder = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator5 = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Event_ShowAsIcal = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.toolStripSeparator6 = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Event_Delete = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_SpellCheckLanguage = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_UseAutomaticSpellCheck = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_CheckSpelling = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_NextMisspelled = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.menuItem_Menu_Tools_MarkAllMisspelled = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.separator_Menu_Tools_Translate = new global::System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Menu_Tools_Translate = new global::RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
			this.stripButton_Signatures = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.stripButton_QuickTexts = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.stripSeparator_SignaturesQuickTexts = new global::RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator();
			this.toolStrip_Center.SuspendLayout();
			this.panel_Content.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this.realPosition1)).BeginInit();
			this.scrollPanel_Content.SuspendLayout();
			this.tableLayout_Main.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			this.tableLayout_Start.SuspendLayout();
			this.tableLayout_End.SuspendLayout();
			this.tableLayoutOnlineMeeting.SuspendLayout();
			this.contextMenuLinkLabelOnlineMeeting.SuspendLayout();
			this.tableLayout_Participants.SuspendLayout();
			this.contextMenuPartStatus.SuspendLayout();
			this.controlToolStrip_Caption.SuspendLayout();
			((global::System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// stripButton_ActionButton
			// 
			this.stripButton_ActionButton.DropDownArrowVisible = false;
			resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
			this.stripButton_ActionButton.Click += this.stripButton_ActionButton_Click;
			// 
			// toolStrip_Center
			// 
			this.toolStrip_Center.CenterItemsOnWholeToolbar = true;
			this.toolStrip_Center.Controls.Add(this.stripButtonEventFolders_Folder);
			this.toolStrip_Center.Controls.Add(this.stripButton_StandardEvent);
			this.toolStrip_Center.Controls.Add(this.stripButton_OnlineMeeting);
			this.toolStrip_Center.Controls.Add(this.stripButton_OnlineMeetingProperties);
			this.toolStrip_Center.Controls.Add(this.stripButton_JoinOnlineMeeting);
			this.toolStrip_Center.Controls.Add(this.stripButton_Reply);
			this.toolStrip_Center.Controls.Add(this.stripButton_Forward);
			this.toolStrip_Center.Items.Add(this.stripButton_StandardEvent);
			this.toolStrip_Center.Items.Add(this.stripButton_OnlineMeeting);
			this.toolStrip_Center.Items.Add(this.stripButton_OnlineMeetingProperties);
			this.toolStrip_Center.Items.Add(this.stripButton_JoinOnlineMeeting);
			this.toolStrip_Center.Items.Add(this.stripButton_Reply);
			this.toolStrip_Center.Items.Add(this.stripButton_Forward);
			this.toolStrip_Center.Items.Add(this.stripButtonEventFolders_Folder);
			this.toolStrip_Center.ItemsMargin = new global::System.Windows.Forms.Padding(3, 3, 3, 0);
			resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_Forward, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_Reply, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_JoinOnlineMeeting, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_OnlineMeetingProperties, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_OnlineMeeting, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_StandardEvent, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButton_ActionButton, 0);
			this.toolStrip_Center.Controls.SetChildIndex(this.stripButtonEventFolders_Folder, 0);
			// 
			// panel_Content
			// 
			this.panel_Content.Controls.Add(this.scrollPanel_Content);
			resources.ApplyResources(this.panel_Content, "panel_Content");
			// 
			// scrollPanel_Content
			// 
			this.scrollPanel_Content.Controls.Add(this.tableLayout_Main);
			resources.ApplyResources(this.scrollPanel_Content, "scrollPanel_Content");
			this.scrollPanel_Content.Name = "scrollPanel_Content";
			// 
			// selectableLabel_ReadOnly_Summary
			// 
			resources.ApplyResources(this.selectableLabel_ReadOnly_Summary, "selectableLabel_ReadOnly_Summary");
			this.selectableLabel_ReadOnly_Summary.Cursor = global::System.Windows.Forms.Cursors.IBeam;
			this.selectableLabel_ReadOnly_Summary.Name = "selectableLabel_ReadOnly_Summary";
			this.selectableLabel_ReadOnly_Summary.ShowCaret = false;
			this.selectableLabel_ReadOnly_Summary.UseMnemonic = false;
			// 
			// selectableLabel_ReadOnly_Location
			// 
			resources.ApplyResources(this.selectableLabel_ReadOnly_Location, "selectableLabel_ReadOnly_Location");
			this.selectableLabel_ReadOnly_Location.AutoEllipsis = true;
			this.tableLayout_Main.SetColumnSpan(this.selectableLabel_ReadOnly_Location, 4);
			this.selectableLabel_ReadOnly_Location.Cursor = global::System.Windows.Forms.Cursors.IBeam;
			this.selectableLabel_ReadOnly_Location.Name = "selectableLabel_ReadOnly_Location";
			this.selectableLabel_ReadOnly_Location.ShowCaret = false;
			this.selectableLabel_ReadOnly_Location.UseMnemonic = false;
			// 
			// linkLabel_ReadOnly_Location
			// 
			resources.ApplyResources(this.linkLabel_ReadOnly_Location, "linkLabel_ReadOnly_Location");
			this.linkLabel_ReadOnly_Location.AutoEllipsis = true;
			this.tableLayout_Main.SetColumnSpan(this.linkLabel_ReadOnly_Location, 4);
			this.linkLabel_ReadOnly_Location.Cursor = global::System.Windows.Forms.Cursors.IBeam;
			this.linkLabel_ReadOnly_Location.Name = "linkLabel_ReadOnly_Location";
			this.linkLabel_ReadOnly_Location.UseMnemonic = false;
			this.linkLabel_ReadOnly_Location.LinkClicked += this.linkLabel_ReadOnly_Location_LinkClicked;
			// 
			// selectableLabel_ReadOnly_Start
			// 
			this.selectableLabel_ReadOnly_Start.Cursor = global::System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.selectableLabel_ReadOnly_Start, "selectableLabel_ReadOnly_Start");
			this.selectableLabel_ReadOnly_Start.Name = "selectableLabel_ReadOnly_Start";
			this.selectableLabel_ReadOnly_Start.ShowCaret = false;
			this.selectableLabel_ReadOnly_Start.UseMnemonic = false;
			// 
			// text_General_Summary
			// 
			resources.ApplyResources(this.text_General_Summary, "text_General_Summary");
			this.text_General_Summary.Name = "text_General_Summary";
			this.text_General_Summary.TextChanged += this.text_General_Summary_TextChanged;
			// 
			// text_General_Location
			// 
			this.text_General_Location.AllowDrop = true;
			this.text_General_Location.AllowSuggestionWidthExceed = true;
			this.text_General_Location.AutoselectSuggestion = false;
			resources.ApplyResources(this.text_General_Location, "text_General_Location");
			this.text_General_Location.ItemType = global::RenriVel.Storage.Application.ItemType.Event;
			this.text_General_Location.Name = "text_General_Location";
			this.text_General_Location.SelectableTextBlockStyle = global::RenriVel.Common.UI.Controls.ControlTextBox.TextBlockStyle.Underline;
			this.text_General_Location.TextChanged += this.text_General_Location_TextChanged;
			// 
			// combo_General_Category
			// 
			resources.ApplyResources(this.combo_General_Category, "combo_General_Category");
			this.combo_General_Category.Name = "combo_General_Category";
			this.combo_General_Category.Tag = "advanced";
			this.combo_General_Category.SelectionChanged += this.itemControl_Changed;
			// 
			// label_ShowAs
			// 
			resources.ApplyResources(this.label_ShowAs, "label_ShowAs");
			this.label_ShowAs.Name = "label_ShowAs";
			this.label_ShowAs.Tag = "advanced";
			// 
			// check_General_Private
			// 
			this.tableLayout_Main.SetColumnSpan(this.check_General_Private, 2);
			resources.ApplyResources(this.check_General_Private, "check_General_Private");
			this.check_General_Private.Name = "check_General_Private";
			this.check_General_Private.Tag = "advanced";
			this.check_General_Private.CheckedChanged += this.itemControl_Changed;
			// 
			// date_General_StartDate
			// 
			resources.ApplyResources(this.date_General_StartDate, "date_General_StartDate");
			this.date_General_StartDate.DisabledBackColor = global::System.Drawing.SystemColors.ControlLight;
			this.date_General_StartDate.Format = global::System.Windows.Forms.DateTimePickerFormat.Short;
			this.date_General_StartDate.Name = "date_General_StartDate";
			this.date_General_StartDate.ValueChanged += this.date_General_StartDate_ValueChanged;
			// 
			// date_General_StartTime
			// 
			resources.ApplyResources(this.date_General_StartTime, "date_General_StartTime");
			this.date_General_StartTime.DisabledBackColor = global::System.Drawing.SystemColors.ControlLight;
			this.date_General_StartTime.Format = global::System.Windows.Forms.DateTimePickerFormat.Custom;
			this.date_General_StartTime.Name = "date_General_StartTime";
			this.date_General_StartTime.PopupTimeSelector = true;
			this.date_General_StartTime.ValueChanged += this.date_General_StartDate_ValueChanged;
			// 
			// check_General_AllDay
			// 
			resources.ApplyResources(this.check_General_AllDay, "check_General_AllDay");
			this.check_General_AllDay.GlyphAlignment = global::System.Windows.Forms.LeftRightAlignment.Right;
			this.check_General_AllDay.Name = "check_General_AllDay";
			this.check_General_AllDay.CheckedChanged += this.check_General_AllDay_CheckedChanged;
			// 
			// realPosition1
			// 
			this.realPosition1.Parent = this;
			// 
			// tableLayout_Main
			// 
			resources.ApplyResources(this.tableLayout_Main, "tableLayout_Main");
			this.tableLayout_Main.Controls.Add(this.label_Title, 0, 0);
			this.tableLayout_Main.Controls.Add(this.tableLayoutPanelEx1, 1, 0);
			this.tableLayout_Main.Controls.Add(this.label_Start, 0, 2);
			this.tableLayout_Main.Controls.Add(this.tableLayout_Start, 1, 2);
			this.tableLayout_Main.Controls.Add(this.comboBoxTimeZone_StartTimezone, 2, 2);
			this.tableLayout_Main.Controls.Add(this.linkLabel_AddTimeZone, 3, 2);
			this.tableLayout_Main.Controls.Add(this.label_End, 0, 3);
			this.tableLayout_Main.Controls.Add(this.tableLayout_End, 1, 3);
			this.tableLayout_Main.Controls.Add(this.comboBoxTimeZone_EndTimezone, 2, 3);
			this.tableLayout_Main.Controls.Add(this.check_General_Private, 1, 4);
			this.tableLayout_Main.Controls.Add(this.label_Google_Visibility, 0, 5);
			this.tableLayout_Main.Controls.Add(this.combo_Google_Visibility, 1, 5);
			this.tableLayout_Main.Controls.Add(this.label_ShowAs, 0, 6);
			this.tableLayout_Main.Controls.Add(this.combo_General_ShowAs, 1, 6);
			this.tableLayout_Main.Controls.Add(this.label_Category, 3, 6);
			this.tableLayout_Main.Controls.Add(this.combo_General_Category, 4, 6);
			this.tableLayout_Main.Controls.Add(this.label_Reminder, 0, 7);
			this.tableLayout_Main.Controls.Add(this.combo_General_Reminder, 1, 7);
			this.tableLayout_Main.Controls.Add(this.linkLabel_AddReminder, 1, 8);
			this.tableLayout_Main.Controls.Add(this.label_Recurrence, 3, 7);
			this.tableLayout_Main.Controls.Add(this.comboRecurrence, 4, 7);
			this.tableLayout_Main.Controls.Add(this.label_ReadOnly_PartStat, 3, 8);
			this.tableLayout_Main.Controls.Add(this.combo_ReadOnly_ParticipationStatus, 4, 8);
			this.tableLayout_Main.Controls.Add(this.label_Location, 0, 9);
			this.tableLayout_Main.Controls.Add(this.text_General_Location, 1, 9);
			this.tableLayout_Main.Controls.Add(this.label_OnlineMeeting, 3, 9);
			this.tableLayout_Main.Controls.Add(this.tableLayoutOnlineMeeting, 4, 9);
			this.tableLayout_Main.Controls.Add(this.selectableLabel_ReadOnly_Location, 1, 11);
			this.tableLayout_Main.Controls.Add(this.linkLabel_ReadOnly_Location, 1, 10);
			this.tableLayout_Main.Controls.Add(this.label_Participants, 0, 12);
			this.tableLayout_Main.Controls.Add(this.tableLayout_Participants, 1, 12);
			this.tableLayout_Main.Controls.Add(this.label_Attachments, 0, 13);
			this.tableLayout_Main.Controls.Add(this.controlAttachments, 1, 13);
			this.tableLayout_Main.Controls.Add(this.toolStripButton_BrowseFiles, 1, 14);
			this.tableLayout_Main.Controls.Add(this.label_Description, 0, 15);
			this.tableLayout_Main.Controls.Add(this.text_General_Description, 1, 15);
			this.tableLayout_Main.Controls.Add(this.stripButton_Attachment, 0, 16);
			this.tableLayout_Main.Controls.Add(this.linkLabel_AdvancedOptions, 0, 16);
			this.tableLayout_Main.Name = "tableLayout_Main";
			this.tableLayout_Main.Layout += this.tableLayout_Main_Layout;
			// 
			// label_Title
			// 
			resources.ApplyResources(this.label_Title, "label_Title");
			this.label_Title.Name = "label_Title";
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayout_Main.SetColumnSpan(this.tableLayoutPanelEx1, 4);
			this.tableLayoutPanelEx1.Controls.Add(this.text_General_Summary, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.selectableLabel_ReadOnly_Summary, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.check_General_AllDay, 1, 0);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// label_Start
			// 
			resources.ApplyResources(this.label_Start, "label_Start");
			this.label_Start.Name = "label_Start";
			// 
			// tableLayout_Start
			// 
			resources.ApplyResources(this.tableLayout_Start, "tableLayout_Start");
			this.tableLayout_Start.Controls.Add(this.date_General_StartDate, 0, 0);
			this.tableLayout_Start.Controls.Add(this.date_General_StartTime, 1, 0);
			this.tableLayout_Start.Controls.Add(this.selectableLabel_ReadOnly_Start, 2, 0);
			this.tableLayout_Start.Name = "tableLayout_Start";
			// 
			// comboBoxTimeZone_StartTimezone
			// 
			resources.ApplyResources(this.comboBoxTimeZone_StartTimezone, "comboBoxTimeZone_StartTimezone");
			this.comboBoxTimeZone_StartTimezone.Name = "comboBoxTimeZone_StartTimezone";
			this.comboBoxTimeZone_StartTimezone.SelectedIndexChanged += this.comboBoxTimeZone_StartTimezone_SelectedIndexChanged;
			// 
			// linkLabel_AddTimeZone
			// 
			resources.ApplyResources(this.linkLabel_AddTimeZone, "linkLabel_AddTimeZone");
			this.tableLayout_Main.SetColumnSpan(this.linkLabel_AddTimeZone, 2);
			this.linkLabel_AddTimeZone.Name = "linkLabel_AddTimeZone";
			this.linkLabel_AddTimeZone.TabStop = true;
			this.linkLabel_AddTimeZone.LinkClicked += this.linkLabel_AddTimeZone_LinkClicked;
			// 
			// label_End
			// 
			resources.ApplyResources(this.label_End, "label_End");
			this.label_End.Name = "label_End";
			// 
			// tableLayout_End
			// 
			resources.ApplyResources(this.tableLayout_End, "tableLayout_End");
			this.tableLayout_End.Controls.Add(this.date_General_EndDate, 0, 0);
			this.tableLayout_End.Controls.Add(this.date_General_EndTime, 1, 0);
			this.tableLayout_End.Controls.Add(this.selectableLabel_ReadOnly_End, 2, 0);
			this.tableLayout_End.Name = "tableLayout_End";
			// 
			// date_General_EndDate
			// 
			resources.ApplyResources(this.date_General_EndDate, "date_General_EndDate");
			this.date_General_EndDate.DisabledBackColor = global::System.Drawing.SystemColors.ControlLight;
			this.date_General_EndDate.Format = global::System.Windows.Forms.DateTimePickerFormat.Short;
			this.date_General_EndDate.Name = "date_General_EndDate";
			this.date_General_EndDate.ValueChanged += this.date_General_EndDate_ValueChanged;
			// 
			// date_General_EndTime
			// 
			resources.ApplyResources(this.date_General_EndTime, "date_General_EndTime");
			this.date_General_EndTime.DisabledBackColor = global::System.Drawing.SystemColors.ControlLight;
			this.date_General_EndTime.Format = global::System.Windows.Forms.DateTimePickerFormat.Custom;
			this.date_General_EndTime.Name = "date_General_EndTime";
			this.date_General_EndTime.PopupTimeSelector = true;
			this.date_General_EndTime.ValueChanged += this.date_General_EndDate_ValueChanged;
			// 
			// selectableLabel_ReadOnly_End
			// 
			this.selectableLabel_ReadOnly_End.Cursor = global::System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.selectableLabel_ReadOnly_End, "selectableLabel_ReadOnly_End");
			this.selectableLabel_ReadOnly_End.Name = "selectableLabel_ReadOnly_End";
			this.selectableLabel_ReadOnly_End.ShowCaret = false;
			this.selectableLabel_ReadOnly_End.UseMnemonic = false;
			// 
			// comboBoxTimeZone_EndTimezone
			// 
			resources.ApplyResources(this.comboBoxTimeZone_EndTimezone, "comboBoxTimeZone_EndTimezone");
			this.comboBoxTimeZone_EndTimezone.Name = "comboBoxTimeZone_EndTimezone";
			this.comboBoxTimeZone_EndTimezone.SelectedIndexChanged += this.comboBoxTimeZone_EndTimezone_SelectedIndexChanged;
			// 
			// label_Google_Visibility
			// 
			resources.ApplyResources(this.label_Google_Visibility, "label_Google_Visibility");
			this.label_Google_Visibility.Name = "label_Google_Visibility";
			this.label_Google_Visibility.Tag = "advanced";
			// 
			// combo_Google_Visibility
			// 
			resources.ApplyResources(this.combo_Google_Visibility, "combo_Google_Visibility");
			this.combo_Google_Visibility.Name = "combo_Google_Visibility";
			this.combo_Google_Visibility.Tag = "advanced";
			this.combo_Google_Visibility.SelectedIndexChanged += this.itemControl_Changed;
			// 
			// combo_General_ShowAs
			// 
			resources.ApplyResources(this.combo_General_ShowAs, "combo_General_ShowAs");
			this.combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items"));
			this.combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items1"));
			this.combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items2"));
			this.combo_General_ShowAs.Items.Add(resources.GetString("combo_General_ShowAs.Items3"));
			this.combo_General_ShowAs.Name = "combo_General_ShowAs";
			this.combo_General_ShowAs.Tag = "advanced";
			this.combo_General_ShowAs.SelectedIndexChanged += this.itemControl_Changed;
			// 
			// label_Category
			// 
			resources.ApplyResources(this.label_Category, "label_Category");
			this.label_Category.Name = "label_Category";
			this.label_Category.Tag = "advanced";
			// 
			// label_Reminder
			// 
			resources.ApplyResources(this.label_Reminder, "label_Reminder");
			this.label_Reminder.Name = "label_Reminder";
			// 
			// combo_General_Reminder
			// 
			resources.ApplyResources(this.combo_General_Reminder, "combo_General_Reminder");
			this.combo_General_Reminder.Editable = true;
			this.combo_General_Reminder.Name = "combo_General_Reminder";
			this.combo_General_Reminder.ShowAtStartup = true;
			this.combo_General_Reminder.ShowNoAdvance = true;
			this.combo_General_Reminder.SelectedIndexChanged += this.combo_General_Reminder_SelectedIndexChanged;
			this.combo_General_Reminder.EditedTextChanged += this.combo_General_Reminder_EditedTextChanged;
			this.combo_General_Reminder.TextChanged += this.itemControl_Changed;
			// 
			// linkLabel_AddReminder
			// 
			resources.ApplyResources(this.linkLabel_AddReminder, "linkLabel_AddReminder");
			this.tableLayout_Main.SetColumnSpan(this.linkLabel_AddReminder, 2);
			this.linkLabel_AddReminder.Name = "linkLabel_AddReminder";
			this.linkLabel_AddReminder.TabStop = true;
			this.linkLabel_AddReminder.LinkClicked += this.linkLabel_AddReminder_LinkClicked;
			// 
			// label_Recurrence
			// 
			resources.ApplyResources(this.label_Recurrence, "label_Recurrence");
			this.label_Recurrence.Name = "label_Recurrence";
			// 
			// comboRecurrence
			// 
			this.comboRecurrence.BackColor = global::System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.comboRecurrence, "comboRecurrence");
			this.comboRecurrence.DropDownAutoScaleMode = global::System.Windows.Forms.AutoScaleMode.None;
			this.comboRecurrence.Name = "comboRecurrence";
			// 
			// label_ReadOnly_PartStat
			// 
			resources.ApplyResources(this.label_ReadOnly_PartStat, "label_ReadOnly_PartStat");
			this.label_ReadOnly_PartStat.Name = "label_ReadOnly_PartStat";
			this.label_ReadOnly_PartStat.Tag = "";
			// 
			// combo_ReadOnly_ParticipationStatus
			// 
			resources.ApplyResources(this.combo_ReadOnly_ParticipationStatus, "combo_ReadOnly_ParticipationStatus");
			this.combo_ReadOnly_ParticipationStatus.Name = "combo_ReadOnly_ParticipationStatus";
			this.combo_ReadOnly_ParticipationStatus.Tag = "";
			this.combo_ReadOnly_ParticipationStatus.SelectedIndexChanged += this.combo_ReadOnly_ParticipationStatus_SelectedIndexChanged;
			// 
			// label_Location
			// 
			resources.ApplyResources(this.label_Location, "label_Location");
			this.label_Location.Name = "label_Location";
			// 
			// label_OnlineMeeting
			// 
			resources.ApplyResources(this.label_OnlineMeeting, "label_OnlineMeeting");
			this.label_OnlineMeeting.Name = "label_OnlineMeeting";
			// 
			// tableLayoutOnlineMeeting
			// 
			resources.ApplyResources(this.tableLayoutOnlineMeeting, "tableLayoutOnlineMeeting");
			this.tableLayoutOnlineMeeting.Controls.Add(this.comboBox_OnlineMeetingProviders, 0, 0);
			this.tableLayoutOnlineMeeting.Controls.Add(this.LinkLabelOnlineMeeting, 1, 0);
			this.tableLayoutOnlineMeeting.Name = "tableLayoutOnlineMeeting";
			// 
			// comboBox_OnlineMeetingProviders
			// 
			resources.ApplyResources(this.comboBox_OnlineMeetingProviders, "comboBox_OnlineMeetingProviders");
			this.comboBox_OnlineMeetingProviders.Name = "comboBox_OnlineMeetingProviders";
			this.comboBox_OnlineMeetingProviders.SelectedIndexChanged += this.ComboBox_OnlineMeetingProviders_SelectedIndexChanged;
			// 
			// LinkLabelOnlineMeeting
			// 
			resources.ApplyResources(this.LinkLabelOnlineMeeting, "LinkLabelOnlineMeeting");
			this.LinkLabelOnlineMeeting.AutoEllipsis = true;
			this.LinkLabelOnlineMeeting.ContextMenuStrip = this.contextMenuLinkLabelOnlineMeeting;
			this.LinkLabelOnlineMeeting.Name = "LinkLabelOnlineMeeting";
			this.LinkLabelOnlineMeeting.TabStop = true;
			this.LinkLabelOnlineMeeting.LinkClicked += this.LinkLabelOnlineMeeting_LinkClicked;
			// 
			// contextMenuLinkLabelOnlineMeeting
			// 
			this.contextMenuLinkLabelOnlineMeeting.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_LinkLabelOnlineMeeting_CopyLink});
			this.contextMenuLinkLabelOnlineMeeting.Name = "contextMenuLinkLabelOnlineMeeting";
			resources.ApplyResources(this.contextMenuLinkLabelOnlineMeeting, "contextMenuLinkLabelOnlineMeeting");
			// 
			// menuItem_LinkLabelOnlineMeeting_CopyLink
			// 
			this.menuItem_LinkLabelOnlineMeeting_CopyLink.Name = "menuItem_LinkLabelOnlineMeeting_CopyLink";
			resources.ApplyResources(this.menuItem_LinkLabelOnlineMeeting_CopyLink, "menuItem_LinkLabelOnlineMeeting_CopyLink");
			this.menuItem_LinkLabelOnlineMeeting_CopyLink.Click += this.menuItem_LinkLabelOnlineMeeting_CopyLink_Click;
			// 
			// label_Participants
			// 
			resources.ApplyResources(this.label_Participants, "label_Participants");
			this.label_Participants.Name = "label_Participants";
			// 
			// tableLayout_Participants
			// 
			resources.ApplyResources(this.tableLayout_Participants, "tableLayout_Participants");
			this.tableLayout_Main.SetColumnSpan(this.tableLayout_Participants, 4);
			this.tableLayout_Participants.Controls.Add(this.controlAttendeeTextBox, 0, 0);
			this.tableLayout_Participants.Controls.Add(this.stripButton_Schedule, 1, 0);
			this.tableLayout_Participants.Controls.Add(this.controlDisplayContactContainer, 0, 1);
			this.tableLayout_Participants.Name = "tableLayout_Participants";
			// 
			// controlAttendeeTextBox
			// 
			resources.ApplyResources(this.controlAttendeeTextBox, "controlAttendeeTextBox");
			this.controlAttendeeTextBox.DontShowContextMenuIfMouseOutOfPadding = true;
			this.controlAttendeeTextBox.ExpandDistributionListAfterSuggestionSelected = true;
			this.controlAttendeeTextBox.LookupAddressType = global::RenriVel.Accounts.AddressType.EmailAddress;
			this.controlAttendeeTextBox.Name = "controlAttendeeTextBox";
			this.controlAttendeeTextBox.SelectableTextBlockStyle = global::RenriVel.Common.UI.Controls.ControlTextBox.TextBlockStyle.Underline;
			this.controlAttendeeTextBox.ShowOnlineStatuses = false;
			this.controlAttendeeTextBox.AttendeesAdded += this.controlAttendeeTextBox_AttendeesAdded;
			this.controlAttendeeTextBox.TextChanged += this.controlAttendeeTextBox_TextChanged;
			// 
			// stripButton_Schedule
			// 
			resources.ApplyResources(this.stripButton_Schedule, "stripButton_Schedule");
			this.stripButton_Schedule.Name = "stripButton_Schedule";
			this.stripButton_Schedule.Click += this.stripButton_Schedule_Click;
			// 
			// controlDisplayContactContainer
			// 
			resources.ApplyResources(this.controlDisplayContactContainer, "controlDisplayContactContainer");
			this.controlDisplayContactContainer.Name = "controlDisplayContactContainer";
			this.controlDisplayContactContainer.ControlAdded += this.controlDisplayContactContainer_ControlAdded;
			this.controlDisplayContactContainer.ControlRemoved += this.controlDisplayContactContainer_ControlRemoved;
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
			this.tableLayout_Main.SetColumnSpan(this.controlAttachments, 4);
			resources.ApplyResources(this.controlAttachments, "controlAttachments");
			this.controlAttachments.Name = "controlAttachments";
			this.controlAttachments.Tag = "";
			this.controlAttachments.ItemsChanged += this.controlAttachments_AttachmentsChanged;
			// 
			// toolStripButton_BrowseFiles
			// 
			resources.ApplyResources(this.toolStripButton_BrowseFiles, "toolStripButton_BrowseFiles");
			this.toolStripButton_BrowseFiles.Name = "toolStripButton_BrowseFiles";
			this.toolStripButton_BrowseFiles.Tag = "";
			this.toolStripButton_BrowseFiles.Click += this.toolStripButton_BrowseFiles_Click;
			// 
			// label_Description
			// 
			resources.ApplyResources(this.label_Description, "label_Description");
			this.label_Description.Name = "label_Description";
			this.label_Description.Tag = "advanced";
			// 
			// text_General_Description
			// 
			resources.ApplyResources(this.text_General_Description, "text_General_Description");
			this.text_General_Description.BackColor = global::System.Drawing.Color.White;
			this.text_General_Description.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
			this.tableLayout_Main.SetColumnSpan(this.text_General_Description, 4);
			this.text_General_Description.ForeColor = global::System.Drawing.Color.FromArgb(40, 40, 40);
			this.text_General_Description.Name = "text_General_Description";
			this.text_General_Description.ShowInsertPlaceholder = false;
			this.text_General_Description.ShowInsertVariable = false;
			this.text_General_Description.Tag = "advanced";
			this.text_General_Description.TextBoxMode = true;
			this.text_General_Description.UseImageEmoticons = false;
			this.text_General_Description.ToolBarCustomizeNeeded += this.text_General_Description_ToolBarCustomizeNeeded;
			this.text_General_Description.ToolBarChanged += this.text_General_Description_ToolBarChanged;
			this.text_General_Description.ToolBarEditContextMenuOpening += this.Text_General_Description_ToolBarEditContextMenuOpening;
			// 
			// stripButton_Attachment
			// 
			this.stripButton_Attachment.GroupKey = "attachment";
			resources.ApplyResources(this.stripButton_Attachment, "stripButton_Attachment");
			this.stripButton_Attachment.Name = "stripButton_Attachment";
			this.stripButton_Attachment.Style = global::RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.stripButton_Attachment.Click += this.stripButton_Attachment_Click;
			// 
			// linkLabel_AdvancedOptions
			// 
			resources.ApplyResources(this.linkLabel_AdvancedOptions, "linkLabel_AdvancedOptions");
			this.tableLayout_Main.SetColumnSpan(this.linkLabel_AdvancedOptions, 4);
			this.linkLabel_AdvancedOptions.Name = "linkLabel_AdvancedOptions";
			this.linkLabel_AdvancedOptions.TabStop = true;
			this.linkLabel_AdvancedOptions.LinkClicked += this.linkLabel_AdvancedOptions_LinkClicked;
			// 
			// contextMenuPartStatus
			// 
			this.contextMenuPartStatus.Items.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_PartStatus_Accepted,
			this.menuItem_PartStatus_Declined,
			this.menuItem_PartStatus_Tentative,
			this.menuItem_PartStatus_NeedsAction});
			this.contextMenuPartStatus.Name = "contextMenuPartStatus";
			resources.ApplyResources(this.contextMenuPartStatus, "contextMenuPartStatus");
			this.contextMenuPartStatus.ItemClicked += this.contextMenuPartStatus_ItemClicked;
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
			// menuItem_PartStatus_NeedsAction
			// 
			this.menuItem_PartStatus_NeedsAction.Name = "menuItem_PartStatus_NeedsAction";
			resources.ApplyResources(this.menuItem_PartStatus_NeedsAction, "menuItem_PartStatus_NeedsAction");
			this.menuItem_PartStatus_NeedsAction.Tag = "5";
			// 
			// toolStripItemsLoader_HtmlEditor
			// 
			this.toolStripItemsLoader_HtmlEditor.HiddenItemPosition = global::RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
			this.toolStripItemsLoader_HtmlEditor.IgnoredGroups = "customize;addMention";
			this.toolStripItemsLoader_HtmlEditor.SettingsKey = "toolStripItems_HtmlEditor";
			// 
			// stripButtonEventFolders_Folder
			// 
			this.stripButtonEventFolders_Folder.AlignmentKey = "left";
			this.stripButtonEventFolders_Folder.AllowImageInvert = false;
			resources.ApplyResources(this.stripButtonEventFolders_Folder, "stripButtonEventFolders_Folder");
			this.stripButtonEventFolders_Folder.Name = "stripButtonEventFolders_Folder";
			this.stripButtonEventFolders_Folder.UseMnemonic = false;
			this.stripButtonEventFolders_Folder.FolderChanged += this.stripButtonEventFolders_Folder_FolderChanged;
			// 
			// stripButton_Reply
			// 
			this.stripButton_Reply.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Reply_ReplyAll});
			resources.ApplyResources(this.stripButton_Reply, "stripButton_Reply");
			this.stripButton_Reply.Name = "stripButton_Reply";
			this.stripButton_Reply.Click += this.stripButton_Reply_Click;
			// 
			// menuItem_Reply_ReplyAll
			// 
			this.menuItem_Reply_ReplyAll.Name = "menuItem_Reply_ReplyAll";
			resources.ApplyResources(this.menuItem_Reply_ReplyAll, "menuItem_Reply_ReplyAll");
			this.menuItem_Reply_ReplyAll.Click += this.menuItem_Reply_ReplyAll_Click;
			// 
			// stripButton_Forward
			// 
			this.stripButton_Forward.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Forward_ForwardAsICal});
			resources.ApplyResources(this.stripButton_Forward, "stripButton_Forward");
			this.stripButton_Forward.Name = "stripButton_Forward";
			this.stripButton_Forward.Click += this.stripButton_Forward_Click;
			// 
			// menuItem_Forward_ForwardAsICal
			// 
			this.menuItem_Forward_ForwardAsICal.Name = "menuItem_Forward_ForwardAsICal";
			resources.ApplyResources(this.menuItem_Forward_ForwardAsICal, "menuItem_Forward_ForwardAsICal");
			this.menuItem_Forward_ForwardAsICal.Click += this.menuItem_Forward_ForwardAsICal_Click;
			// 
			// stripButton_StandardEvent
			// 
			this.stripButton_StandardEvent.AllowRoundedCorners = false;
			this.stripButton_StandardEvent.Checked = true;
			resources.ApplyResources(this.stripButton_StandardEvent, "stripButton_StandardEvent");
			this.stripButton_StandardEvent.Name = "stripButton_StandardEvent";
			this.stripButton_StandardEvent.Click += this.stripButton_InPersonMeeting_Click;
			// 
			// stripButton_OnlineMeeting
			// 
			this.stripButton_OnlineMeeting.AllowRoundedCorners = false;
			resources.ApplyResources(this.stripButton_OnlineMeeting, "stripButton_OnlineMeeting");
			this.stripButton_OnlineMeeting.Name = "stripButton_OnlineMeeting";
			this.stripButton_OnlineMeeting.Click += this.stripButton_OnlineMeeting_Click;
			// 
			// stripButton_OnlineMeetingProperties
			// 
			this.stripButton_OnlineMeetingProperties.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_OnlineMeetingProperties_Recording,
			this.menuItem_OnlineMeetingProperties_LobbyMode,
			this.menuItem_OnlineMeetingProperties_SetCustomPassword,
			this.menuItem_OnlineMeetingProperties_UseServerPassword,
			this.menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount});
			this.stripButton_OnlineMeetingProperties.DropDownSplit = false;
			resources.ApplyResources(this.stripButton_OnlineMeetingProperties, "stripButton_OnlineMeetingProperties");
			this.stripButton_OnlineMeetingProperties.Name = "stripButton_OnlineMeetingProperties";
			// 
			// menuItem_OnlineMeetingProperties_Recording
			// 
			this.menuItem_OnlineMeetingProperties_Recording.CheckOnClick = true;
			this.menuItem_OnlineMeetingProperties_Recording.Name = "menuItem_OnlineMeetingProperties_Recording";
			resources.ApplyResources(this.menuItem_OnlineMeetingProperties_Recording, "menuItem_OnlineMeetingProperties_Recording");
			// 
			// menuItem_OnlineMeetingProperties_LobbyMode
			// 
			this.menuItem_OnlineMeetingProperties_LobbyMode.CheckOnClick = true;
			this.menuItem_OnlineMeetingProperties_LobbyMode.Name = "menuItem_OnlineMeetingProperties_LobbyMode";
			resources.ApplyResources(this.menuItem_OnlineMeetingProperties_LobbyMode, "menuItem_OnlineMeetingProperties_LobbyMode");
			// 
			// menuItem_OnlineMeetingProperties_SetCustomPassword
			// 
			this.menuItem_OnlineMeetingProperties_SetCustomPassword.Name = "menuItem_OnlineMeetingProperties_SetCustomPassword";
			resources.ApplyResources(this.menuItem_OnlineMeetingProperties_SetCustomPassword, "menuItem_OnlineMeetingProperties_SetCustomPassword");
			this.menuItem_OnlineMeetingProperties_SetCustomPassword.Click += this.menuItem_OnlineMeetingProperties_SetCustomPassword_Click;
			// 
			// menuItem_OnlineMeetingProperties_UseServerPassword
			// 
			this.menuItem_OnlineMeetingProperties_UseServerPassword.CheckOnClick = true;
			this.menuItem_OnlineMeetingProperties_UseServerPassword.Name = "menuItem_OnlineMeetingProperties_UseServerPassword";
			resources.ApplyResources(this.menuItem_OnlineMeetingProperties_UseServerPassword, "menuItem_OnlineMeetingProperties_UseServerPassword");
			// 
			// menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount
			// 
			this.menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.CheckOnClick = true;
			this.menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount.Name = "menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount";
			resources.ApplyResources(this.menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount, "menuItem_OnlineMeetingProperties_InviteOnlineMeetingAccount");
			// 
			// stripButton_JoinOnlineMeeting
			// 
			resources.ApplyResources(this.stripButton_JoinOnlineMeeting, "stripButton_JoinOnlineMeeting");
			this.stripButton_JoinOnlineMeeting.Name = "stripButton_JoinOnlineMeeting";
			this.stripButton_JoinOnlineMeeting.Click += this.stripButton_JoinOnlineMeeting_Click;
			// 
			// controlToolStrip_Caption
			// 
			resources.ApplyResources(this.controlToolStrip_Caption, "controlToolStrip_Caption");
			this.controlToolStrip_Caption.CenterItemsOnWholeToolbar = false;
			this.controlToolStrip_Caption.Controls.Add(this.toolStripButton_Menu);
			this.controlToolStrip_Caption.Items.Add(this.toolStripButton_Menu);
			this.controlToolStrip_Caption.MoreButtonKind = global::RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonVisibility.AlwaysShow;
			this.controlToolStrip_Caption.Name = "controlToolStrip_Caption";
			// 
			// toolStripButton_Menu
			// 
			this.toolStripButton_Menu.DropDownArrowVisible = false;
			this.toolStripButton_Menu.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Menu_File,
			this.menuItem_Menu_Event,
			this.menuItem_Menu_Tools});
			resources.ApplyResources(this.toolStripButton_Menu, "toolStripButton_Menu");
			this.toolStripButton_Menu.Name = "toolStripButton_Menu";
			this.toolStripButton_Menu.Style = global::RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			this.toolStripButton_Menu.DropDownOpening += this.toolStripButton_Menu_DropDownOpening;
			// 
			// menuItem_Menu_File
			// 
			this.menuItem_Menu_File.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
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
			this.menuItem_Menu_File_Save.Click += this.menuItem_Menu_File_Save_Click;
			// 
			// menuItem_Menu_File_SaveAs
			// 
			this.menuItem_Menu_File_SaveAs.Name = "menuItem_Menu_File_SaveAs";
			resources.ApplyResources(this.menuItem_Menu_File_SaveAs, "menuItem_Menu_File_SaveAs");
			this.menuItem_Menu_File_SaveAs.Click += this.menuItem_Menu_File_SaveAs_Click;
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
			this.menuItem_Menu_File_Print.Click += this.menuItem_Menu_File_Print_Click;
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
			this.menuItem_Menu_File_Close.Click += this.menuItem_Menu_File_Close_Click;
			// 
			// menuItem_Menu_Event
			// 
			this.menuItem_Menu_Event.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Menu_Event_Tag,
			this.toolStripSeparator3,
			this.menuItem_Menu_Event_SendEmail,
			this.menuItem_Menu_Event_Reply,
			this.menuItem_Menu_Event_ReplyAll,
			this.menuItem_Menu_Event_Forward,
			this.menuItem_Menu_Event_ForwardAsICal,
			this.toolStripSeparator4,
			this.menuItem_Menu_Event_CopyToFolder,
			this.menuItem_Menu_Event_MoveToFolder,
			this.toolStripSeparator5,
			this.menuItem_Menu_Event_ShowAsIcal,
			this.toolStripSeparator6,
			this.menuItem_Menu_Event_Delete});
			this.menuItem_Menu_Event.Name = "menuItem_Menu_Event";
			resources.ApplyResources(this.menuItem_Menu_Event, "menuItem_Menu_Event");
			// 
			// menuItem_Menu_Event_Tag
			// 
			this.menuItem_Menu_Event_Tag.Name = "menuItem_Menu_Event_Tag";
			resources.ApplyResources(this.menuItem_Menu_Event_Tag, "menuItem_Menu_Event_Tag");
			this.menuItem_Menu_Event_Tag.CategoryNamesChanged += this.MenuItem_Menu_Event_Tag_CategoriesChanged;
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// menuItem_Menu_Event_SendEmail
			// 
			this.menuItem_Menu_Event_SendEmail.Name = "menuItem_Menu_Event_SendEmail";
			resources.ApplyResources(this.menuItem_Menu_Event_SendEmail, "menuItem_Menu_Event_SendEmail");
			this.menuItem_Menu_Event_SendEmail.Click += this.menuItem_Menu_Event_SendEmail_Click;
			// 
			// menuItem_Menu_Event_Reply
			// 
			this.menuItem_Menu_Event_Reply.Name = "menuItem_Menu_Event_Reply";
			resources.ApplyResources(this.menuItem_Menu_Event_Reply, "menuItem_Menu_Event_Reply");
			this.menuItem_Menu_Event_Reply.Click += this.menuItem_Menu_Event_Reply_Click;
			// 
			// menuItem_Menu_Event_ReplyAll
			// 
			this.menuItem_Menu_Event_ReplyAll.Name = "menuItem_Menu_Event_ReplyAll";
			resources.ApplyResources(this.menuItem_Menu_Event_ReplyAll, "menuItem_Menu_Event_ReplyAll");
			this.menuItem_Menu_Event_ReplyAll.Click += this.menuItem_Menu_Event_ReplyAll_Click;
			// 
			// menuItem_Menu_Event_Forward
			// 
			this.menuItem_Menu_Event_Forward.Name = "menuItem_Menu_Event_Forward";
			resources.ApplyResources(this.menuItem_Menu_Event_Forward, "menuItem_Menu_Event_Forward");
			this.menuItem_Menu_Event_Forward.Click += this.menuItem_Menu_Event_Forward_Click;
			// 
			// menuItem_Menu_Event_ForwardAsICal
			// 
			this.menuItem_Menu_Event_ForwardAsICal.Name = "menuItem_Menu_Event_ForwardAsICal";
			resources.ApplyResources(this.menuItem_Menu_Event_ForwardAsICal, "menuItem_Menu_Event_ForwardAsICal");
			this.menuItem_Menu_Event_ForwardAsICal.Click += this.menuItem_Menu_Event_ForwardAsICal_Click;
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// menuItem_Menu_Event_CopyToFolder
			// 
			this.menuItem_Menu_Event_CopyToFolder.Name = "menuItem_Menu_Event_CopyToFolder";
			resources.ApplyResources(this.menuItem_Menu_Event_CopyToFolder, "menuItem_Menu_Event_CopyToFolder");
			this.menuItem_Menu_Event_CopyToFolder.Click += this.menuItem_Menu_Event_CopyToFolder_Click;
			// 
			// menuItem_Menu_Event_MoveToFolder
			// 
			this.menuItem_Menu_Event_MoveToFolder.Name = "menuItem_Menu_Event_MoveToFolder";
			resources.ApplyResources(this.menuItem_Menu_Event_MoveToFolder, "menuItem_Menu_Event_MoveToFolder");
			this.menuItem_Menu_Event_MoveToFolder.Click += this.menuItem_Menu_Event_MoveToFolder_Click;
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
			// 
			// menuItem_Menu_Event_ShowAsIcal
			// 
			this.menuItem_Menu_Event_ShowAsIcal.Name = "menuItem_Menu_Event_ShowAsIcal";
			resources.ApplyResources(this.menuItem_Menu_Event_ShowAsIcal, "menuItem_Menu_Event_ShowAsIcal");
			this.menuItem_Menu_Event_ShowAsIcal.Click += this.menuItem_Menu_Event_ShowAsIcal_Click;
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
			// 
			// menuItem_Menu_Event_Delete
			// 
			this.menuItem_Menu_Event_Delete.Name = "menuItem_Menu_Event_Delete";
			resources.ApplyResources(this.menuItem_Menu_Event_Delete, "menuItem_Menu_Event_Delete");
			this.menuItem_Menu_Event_Delete.Click += this.menuItem_Menu_Event_Delete_Click;
			// 
			// menuItem_Menu_Tools
			// 
			this.menuItem_Menu_Tools.DropDownItems.AddRange(new global::System.Windows.Forms.ToolStripItem[] {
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
			this.menuItem_Menu_Tools_UseAutomaticSpellCheck.Click += this.menuItem_Menu_Tools_UseAutomaticSpellCheck_Click;
			// 
			// menuItem_Menu_Tools_CheckSpelling
			// 
			this.menuItem_Menu_Tools_CheckSpelling.Name = "menuItem_Menu_Tools_CheckSpelling";
			resources.ApplyResources(this.menuItem_Menu_Tools_CheckSpelling, "menuItem_Menu_Tools_CheckSpelling");
			this.menuItem_Menu_Tools_CheckSpelling.Click += this.menuItem_Menu_Tools_CheckSpelling_Click;
			// 
			// menuItem_Menu_Tools_NextMisspelled
			// 
			this.menuItem_Menu_Tools_NextMisspelled.Name = "menuItem_Menu_Tools_NextMisspelled";
			resources.ApplyResources(this.menuItem_Menu_Tools_NextMisspelled, "menuItem_Menu_Tools_NextMisspelled");
			this.menuItem_Menu_Tools_NextMisspelled.Tag = "win:hidden=true";
			this.menuItem_Menu_Tools_NextMisspelled.Click += this.menuItem_Menu_Tools_NextMisspelled_Click;
			// 
			// menuItem_Menu_Tools_MarkAllMisspelled
			// 
			this.menuItem_Menu_Tools_MarkAllMisspelled.Name = "menuItem_Menu_Tools_MarkAllMisspelled";
			resources.ApplyResources(this.menuItem_Menu_Tools_MarkAllMisspelled, "menuItem_Menu_Tools_MarkAllMisspelled");
			this.menuItem_Menu_Tools_MarkAllMisspelled.Tag = "mac:alternate=true;win:hidden=true";
			this.menuItem_Menu_Tools_MarkAllMisspelled.Click += this.menuItem_Menu_Tools_MarkAllMisspelled_Click;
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
			this.menuItem_Menu_Tools_Translate.Click += this.menuItem_Menu_Tools_Translate_Click;
			// 
			// stripButton_Signatures
			// 
			this.stripButton_Signatures.DropDownSplit = false;
			this.stripButton_Signatures.GroupKey = "signQuick";
			resources.ApplyResources(this.stripButton_Signatures, "stripButton_Signatures");
			this.stripButton_Signatures.Name = "stripButton_Signatures";
			this.stripButton_Signatures.Style = global::RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			// 
			// stripButton_QuickTexts
			// 
			this.stripButton_QuickTexts.DropDownSplit = false;
			this.stripButton_QuickTexts.GroupKey = "signQuick";
			resources.ApplyResources(this.stripButton_QuickTexts, "stripButton_QuickTexts");
			this.stripButton_QuickTexts.Name = "stripButton_QuickTexts";
			this.stripButton_QuickTexts.Style = global::RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
			// 
			// stripSeparator_SignaturesQuickTexts
			// 
			this.stripSeparator_SignaturesQuickTexts.GroupKey = "signQuick";
			resources.ApplyResources(this.stripSeparator_SignaturesQuickTexts, "stripSeparator_SignaturesQuickTexts");
			this.stripSeparator_SignaturesQuickTexts.Name = "stripSeparator_SignaturesQuickTexts";
			this.stripSeparator_SignaturesQuickTexts.TabStop = false;
			// 
			// formEvent
			// 
			this.AcceptButton = this.stripButton_ActionButton;
			this.AllowDrop = true;
			resources.ApplyResources(this, "$this");
			this.CaptionToolStrip = this.controlToolStrip_Caption;
			this.Controls.Add(this.controlToolStrip_Caption);
			this.DoubleBuffered = true;
			this.HorizontallyCenteredButtons = true;
			this.IconLight = ((global::System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
			this.KeyPreview = true;
			this.Name = "formEvent";
			this.realPosition1.SetRestoreLocation(this, true);
			this.ShowIcon = false;
			this.FormClosing += this.formEvent_FormClosing;
			this.FormClosed += this.formEvent_FormClosed;
			this.Controls.SetChildIndex(this.panel_Content, 0);
			this.Controls.SetChildIndex(this.controlToolStrip_Caption, 0);
			this.toolStrip_Center.ResumeLayout(false);
			this.toolStrip_Center.PerformLayout();
			this.panel_Content.ResumeLayout(false);
			((global::System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
			this.scrollPanel_Content.ResumeLayout(false);
			this.scrollPanel_Content.PerformLayout();
			this.tableLayout_Main.ResumeLayout(false);
			this.tableLayout_Main.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			this.tableLayout_Start.ResumeLayout(false);
			this.tableLayout_Start.PerformLayout();
			this.tableLayout_End.ResumeLayout(false);
			this.tableLayout_End.PerformLayout();
			this.tableLayoutOnlineMeeting.ResumeLayout(false);
			this.tableLayoutOnlineMeeting.PerformLayout();
			this.contextMenuLinkLabelOnlineMeeting.ResumeLayout(false);
			this.tableLayout_Participants.ResumeLayout(false);
			this.tableLayout_Participants.PerformLayout();
			this.contextMenuPartStatus.ResumeLayout(false);
			this.controlToolStrip_Caption.ResumeLayout(false);
			this.controlToolStrip_Caption.PerformLayout();
			((global::System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
