/*
 * Builds the calendar control's child components and connects their events. These are a context
 * menu of item and view commands, three WinForms timers, an inline edit text box, a vertical
 * scroll bar, a tooltip and an animated popup. Text, images and layout for each piece come from
 * the control's resource file through ComponentResourceManager.ApplyResources, so most visible
 * properties are not set in code. The timers, menu and tooltip go into the components container,
 * while the text box, scroll bar and popup are added to Controls. Layout is suspended while items
 * are configured, then resumed and performed once at the end.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.ErrorReporter;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.Security;
using RenriVel.Logging;
using RenriVel.Filters;
using RenriVel.UI.Categories;
using RenriVel.Abstractions.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using ControlScrollBar = RenriVel.Common.UI.Controls.ControlScrollbar.ControlScrollBar;

namespace RenriVel.UI.Controls.Calendar
{
    public partial class controlCalendar : AutomationViewUserControl, IUIDispatcher, ICategoryGroupEditable,
        IItemsCountObserver, IControlWithPopup, IControlCalendar
    {
        /// <summary>
        /// Because the array is public and static readonly, the reference cannot change, but any
        /// caller can still overwrite its ten ascending entries, which run from 5 to 240.
        /// </summary>
        public static readonly int[] CalendarGranularityValues = {5, 10, 15, 20, 30, 45, 60, 90, 120, 240};

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(controlCalendar));
            this.menuContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx(this.components);
            this.menuItem_Context_Open = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_NewEvent = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_NewAllDayEvent = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Tag = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
            this.menuItem_Context_Private = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowAs_Free = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowAs_Tentative = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowAs_Busy = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ShowAs_OutOfOffice = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Reminder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_InviteAttendees = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SeparatorReplyForward = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Reply = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ReplyAll = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_ForwardAsiCal = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Forward_Forward = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SendEmail = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_SeparatorOnlineMeeting = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ChangeToOnlineMeeting = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_JoinOnlineMeeting = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_SaveAs = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Delete = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_MoveToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_CopyToFolder = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Print = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_PrintSelected = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_ShowAsICalendar = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Today = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_GoToDate = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Accepted = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Declined = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Tentative = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Completed = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_InProgress = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItem_Context_Preferences = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.timerMinute = new System.Windows.Forms.Timer(this.components);
            this.timerMidnight = new System.Windows.Forms.Timer(this.components);
            this.timerTouchScroll = new System.Windows.Forms.Timer(this.components);
            this.textBoxEdit = new TextBoxExCalendar();
            this.scrollBar = new RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.eventSavedPopup = new RenriVel.UI.Controls.ControlAnimatedPopUp();
            this.menuItem_Context_Properties = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
            this.menuContext.SuspendLayout();
            this.SuspendLayout();
            //
            // menuContext
            //
            this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuItem_Context_Open,
                this.menuItem_Context_NewEvent,
                this.menuItem_Context_NewAllDayEvent,
                this.menuItem_Context_Separator1,
                this.menuItem_Context_Tag,
                this.menuItem_Context_Private,
                this.menuItem_Context_ShowAs,
                this.menuItem_Context_Reminder,
                this.menuItem_Context_InviteAttendees,
                this.menuItem_Context_SeparatorReplyForward,
                this.menuItem_Context_SendEmail,
                this.menuItem_Context_Reply,
                this.menuItem_Context_ReplyAll,
                this.menuItem_Context_Forward,
                this.menuItem_Context_SeparatorOnlineMeeting,
                this.menuItem_Context_ChangeToOnlineMeeting,
                this.menuItem_Context_JoinOnlineMeeting, 
                this.menuItem_Context_Separator2,
                this.menuItem_Context_SaveAs,
                this.menuItem_Context_Delete,
                this.menuItem_Context_Separator3,
                this.menuItem_Context_MoveToFolder,
                this.menuItem_Context_CopyToFolder,
                this.menuItem_Context_Separator4,
                this.menuItem_Context_Print,
                this.menuItem_Context_PrintSelected,
                this.menuItem_Context_Separator5,
                this.menuItem_Context_Properties,
                this.menuItem_Context_ShowAsICalendar,
                this.menuItem_Context_Separator6,
                this.menuItem_Context_Today,
                this.menuItem_Context_GoToDate,
                this.menuItem_Context_Separator7,
                this.menuItem_Context_Accepted,
                this.menuItem_Context_Declined,
                this.menuItem_Context_Tentative,
                this.menuItem_Context_Completed,
                this.menuItem_Context_InProgress,
                this.menuItem_Context_Separator8,
                this.menuItem_Context_Preferences});
            this.menuContext.Name = "contextMenuStrip";
            resources.ApplyResources(this.menuContext, "menuContext");
            this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuContext_Opening);
            //
            // menuItem_Context_Open
            //
            this.menuItem_Context_Open.Name = "menuItem_Context_Open";
            resources.ApplyResources(this.menuItem_Context_Open, "menuItem_Context_Open");
            this.menuItem_Context_Open.Click += new System.EventHandler(this.menuItem_Context_Open_Click);
            //
            // menuItem_Context_NewEvent
            //
            this.menuItem_Context_NewEvent.Name = "menuItem_Context_NewEvent";
            resources.ApplyResources(this.menuItem_Context_NewEvent, "menuItem_Context_NewEvent");
            this.menuItem_Context_NewEvent.Click += new System.EventHandler(this.newEventToolStripMenuItem_Click);
            //
            // menuItem_Context_NewAllDayEvent
            //
            this.menuItem_Context_NewAllDayEvent.Name = "menuItem_Context_NewAllDayEvent";
            resources.ApplyResources(this.menuItem_Context_NewAllDayEvent, "menuItem_Context_NewAllDayEvent");
            this.menuItem_Context_NewAllDayEvent.Click += new System.EventHandler(this.newAllDayEventToolStripMenuItem_Click);
            //
            // menuItem_Context_Separator1
            //
            this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
            resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
            //
            // menuItem_Context_Tag
            //
            this.menuItem_Context_Tag.Name = "menuItem_Context_Tag";
            resources.ApplyResources(this.menuItem_Context_Tag, "menuItem_Context_Tag");
            this.menuItem_Context_Tag.UseActiveItems = false;
            //
            // menuItem_Context_Private
            //
            this.menuItem_Context_Private.Name = "menuItem_Context_Private";
            resources.ApplyResources(this.menuItem_Context_Private, "menuItem_Context_Private");
            this.menuItem_Context_Private.Click += new System.EventHandler(this.menuItem_Context_Private_Click);
            //
            // menuItem_Context_ShowAs
            //
            this.menuItem_Context_ShowAs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuItem_Context_ShowAs_Free,
                this.menuItem_Context_ShowAs_Tentative,
                this.menuItem_Context_ShowAs_Busy,
                this.menuItem_Context_ShowAs_OutOfOffice});
            this.menuItem_Context_ShowAs.Name = "menuItem_Context_ShowAs";
            resources.ApplyResources(this.menuItem_Context_ShowAs, "menuItem_Context_ShowAs");
            //
            // menuItem_Context_ShowAs_Free
            //
            this.menuItem_Context_ShowAs_Free.Name = "menuItem_Context_ShowAs_Free";
            resources.ApplyResources(this.menuItem_Context_ShowAs_Free, "menuItem_Context_ShowAs_Free");
            this.menuItem_Context_ShowAs_Free.Click += new System.EventHandler(this.menuItem_Context_ShowAs_Free_Click);
            //
            // menuItem_Context_ShowAs_Tentative
            //
            this.menuItem_Context_ShowAs_Tentative.Name = "menuItem_Context_ShowAs_Tentative";
            resources.ApplyResources(this.menuItem_Context_ShowAs_Tentative, "menuItem_Context_ShowAs_Tentative");
            this.menuItem_Context_ShowAs_Tentative.Click += new System.EventHandler(this.menuItem_Context_ShowAs_Tentative_Click);
            //
            // menuItem_Context_ShowAs_Busy
            //
            this.menuItem_Context_ShowAs_Busy.Name = "menuItem_Context_ShowAs_Busy";
            resources.ApplyResources(this.menuItem_Context_ShowAs_Busy, "menuItem_Context_ShowAs_Busy");
            this.menuItem_Context_ShowAs_Busy.Click += new System.EventHandler(this.menuItem_Context_ShowAs_Busy_Click);
            //
            // menuItem_Context_ShowAs_OutOfOffice
            //
            this.menuItem_Context_ShowAs_OutOfOffice.Name = "menuItem_Context_ShowAs_OutOfOffice";
            resources.ApplyResources(this.menuItem_Context_ShowAs_OutOfOffice, "menuItem_Context_ShowAs_OutOfOffice");
            this.menuItem_Context_ShowAs_OutOfOffice.Click += new System.EventHandler(this.menuItem_Context_ShowAs_OutOfOffice_Click);
            //
            // menuItem_Context_Reminder
            //
            this.menuItem_Context_Reminder.Name = "menuItem_Context_Reminder";
            resources.ApplyResources(this.menuItem_Context_Reminder, "menuItem_Context_Reminder");
            this.menuItem_Context_Reminder.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.menuItem_Context_Reminder_DropDownItemClicked);
            //
            // menuItem_Context_InviteAttendees
            //
            this.menuItem_Context_InviteAttendees.Name = "menuItem_Context_InviteAttendees";
            resources.ApplyResources(this.menuItem_Context_InviteAttendees, "menuItem_Context_InviteAttendees");
            this.menuItem_Context_InviteAttendees.Click += new System.EventHandler(this.menuItem_Context_InviteAttendees_Click);
            //
            // menuItem_Context_SeparatorReplyForward
            //
            this.menuItem_Context_SeparatorReplyForward.Name = "menuItem_Context_SeparatorReplyForward";
            resources.ApplyResources(this.menuItem_Context_SeparatorReplyForward, "menuItem_Context_SeparatorReplyForward");
            //
            // menuItem_Context_Reply
            //
            this.menuItem_Context_Reply.Name = "menuItem_Context_Reply";
            resources.ApplyResources(this.menuItem_Context_Reply, "menuItem_Context_Reply");
            this.menuItem_Context_Reply.Click += new System.EventHandler(this.menuItem_Context_Reply_Click);
            //
            // menuItem_Context_ReplyAll
            //
            this.menuItem_Context_ReplyAll.Name = "menuItem_Context_ReplyAll";
            resources.ApplyResources(this.menuItem_Context_ReplyAll, "menuItem_Context_ReplyAll");
            this.menuItem_Context_ReplyAll.Click += new System.EventHandler(this.menuItem_Context_ReplyAll_Click);
            //
            // menuItem_Context_Forward
            //
            this.menuItem_Context_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.menuItem_Context_Forward_Forward,
                this.menuItem_Context_ForwardAsiCal});
            this.menuItem_Context_Forward.Name = "menuItem_Context_Forward";
            resources.ApplyResources(this.menuItem_Context_Forward, "menuItem_Context_Forward");
            this.menuItem_Context_Forward.Click += new System.EventHandler(this.menuItem_Context_Forward_Click);
            //
            // menuItem_Context_Forward_Forward
            //
            this.menuItem_Context_Forward_Forward.Name = "menuItem_Context_Forward_Forward";
            resources.ApplyResources(this.menuItem_Context_Forward_Forward, "menuItem_Context_Forward_Forward");
            this.menuItem_Context_Forward_Forward.Click += new System.EventHandler(this.menuItem_Context_Forward_Click);
            //
            // menuItem_Context_ForwardAsiCal
            //
            this.menuItem_Context_ForwardAsiCal.Name = "menuItem_Context_ForwardAsiCal";
            resources.ApplyResources(this.menuItem_Context_ForwardAsiCal, "menuItem_Context_ForwardAsiCal");
            this.menuItem_Context_ForwardAsiCal.Click += new System.EventHandler(this.menuItem_Context_ForwardAsiCal_Click);
            //
            // menuItem_Context_SendEmail
            //
            this.menuItem_Context_SendEmail.Name = "menuItem_Context_SendEmail";
            resources.ApplyResources(this.menuItem_Context_SendEmail, "menuItem_Context_SendEmail");
            this.menuItem_Context_SendEmail.Click += new System.EventHandler(this.menuItem_Context_SendEmail_Click);
            //
            // menuItem_Context_SeparatorOnlineMeeting
            //
            this.menuItem_Context_SeparatorOnlineMeeting.Name = "menuItem_Context_SeparatorOnlineMeeting";
            resources.ApplyResources(this.menuItem_Context_SeparatorOnlineMeeting, "menuItem_Context_SeparatorOnlineMeeting");
            //
            // menuItem_Context_ChangeToOnlineMeeting
            //
            this.menuItem_Context_ChangeToOnlineMeeting.Name = "menuItem_Context_ChangeToOnlineMeeting";
            resources.ApplyResources(this.menuItem_Context_ChangeToOnlineMeeting, "menuItem_Context_ChangeToOnlineMeeting");
            this.menuItem_Context_ChangeToOnlineMeeting.Click += new System.EventHandler(this.menuItem_Context_ChangeToOnlineMeeting_Click);
            //
            // menuItem_Context_JoinOnlineMeeting
            //
            this.menuItem_Context_JoinOnlineMeeting.Name = "menuItem_Context_JoinOnlineMeeting";
            resources.ApplyResources(this.menuItem_Context_JoinOnlineMeeting, "menuItem_Context_JoinOnlineMeeting");
            this.menuItem_Context_JoinOnlineMeeting.Click += new System.EventHandler(this.menuItem_Context_JoinOnlineMeeting_Click);
            //
            // menuItem_Context_Separator2
            //
            this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
            resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
            //
            // menuItem_Context_SaveAs
            //
            this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
            resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
            this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_SaveAs_Click);
            //
            // menuItem_Context_Delete
            //
            this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
            resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
            this.menuItem_Context_Delete.Click += new System.EventHandler(this.deleteToolStripMenu_Click);
            //
            // menuItem_Context_Separator3
            //
            this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
            resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
            //
            // menuItem_Context_MoveToFolder
            //
            this.menuItem_Context_MoveToFolder.Name = "menuItem_Context_MoveToFolder";
            resources.ApplyResources(this.menuItem_Context_MoveToFolder, "menuItem_Context_MoveToFolder");
            this.menuItem_Context_MoveToFolder.Click += new System.EventHandler(this.menuItem_Context_MoveToFolder_Click);
            //
            // menuItem_Context_CopyToFolder
            //
            this.menuItem_Context_CopyToFolder.Name = "menuItem_Context_CopyToFolder";
            resources.ApplyResources(this.menuItem_Context_CopyToFolder, "menuItem_Context_CopyToFolder");
            this.menuItem_Context_CopyToFolder.Click += new System.EventHandler(this.menuItem_Context_CopyToFolder_Click);
            //
            // menuItem_Context_Separator4
            //
            this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
            resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
            //
            // menuItem_Context_Print
            //
            this.menuItem_Context_Print.Name = "menuItem_Context_Print";
            resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
            this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
            //
            // menuItem_Context_PrintSelected
            //
            this.menuItem_Context_PrintSelected.Name = "menuItem_Context_PrintSelected";
            resources.ApplyResources(this.menuItem_Context_PrintSelected, "menuItem_Context_PrintSelected");
            this.menuItem_Context_PrintSelected.Click += new System.EventHandler(this.menuItem_Context_PrintSelected_Click);
            //
            // menuItem_Context_Separator5
            //
            this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
            resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
            //
            // menuItem_Context_Properties
            //
            this.menuItem_Context_Properties.Name = "menuItem_Context_Properties";
            resources.ApplyResources(this.menuItem_Context_Properties, "menuItem_Context_Properties");
            this.menuItem_Context_Properties.Click += new System.EventHandler(this.menuItem_Context_Properties_Click);
            //
            // menuItem_Context_ShowAsICalendar
            //
            this.menuItem_Context_ShowAsICalendar.Name = "menuItem_Context_ShowAsICalendar";
            resources.ApplyResources(this.menuItem_Context_ShowAsICalendar, "menuItem_Context_ShowAsICalendar");
            this.menuItem_Context_ShowAsICalendar.Click += new System.EventHandler(this.menuItem_Context_ShowAsICalendar_Click);
            //
            // menuItem_Context_Separator6
            //
            this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
            resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
            //
            // menuItem_Context_Today
            //
            this.menuItem_Context_Today.Name = "menuItem_Context_Today";
            resources.ApplyResources(this.menuItem_Context_Today, "menuItem_Context_Today");
            this.menuItem_Context_Today.Click += new System.EventHandler(this.todayToolStripMenuItem_Click);
            //
            // menuItem_Context_GoToDate
            //
            this.menuItem_Context_GoToDate.Name = "menuItem_Context_GoToDate";
            resources.ApplyResources(this.menuItem_Context_GoToDate, "menuItem_Context_GoToDate");
            this.menuItem_Context_GoToDate.Click += new System.EventHandler(this.goToDateToolStripMenuItem_Click);
            //
            // menuItem_Context_Separator7
            //
            this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
            resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
            //
            // menuItem_Context_Accepted
            //
            this.menuItem_Context_Accepted.Name = "menuItem_Context_Accepted";
            resources.ApplyResources(this.menuItem_Context_Accepted, "menuItem_Context_Accepted");
            this.menuItem_Context_Accepted.Click += new System.EventHandler(this.menuItem_Context_Accepted_Click);
            //
            // menuItem_Context_Declined
            //
            this.menuItem_Context_Declined.Name = "menuItem_Context_Declined";
            resources.ApplyResources(this.menuItem_Context_Declined, "menuItem_Context_Declined");
            this.menuItem_Context_Declined.Click += new System.EventHandler(this.menuItem_Context_Declined_Click);
            //
            // menuItem_Context_Tentative
            //
            this.menuItem_Context_Tentative.Name = "menuItem_Context_Tentative";
            resources.ApplyResources(this.menuItem_Context_Tentative, "menuItem_Context_Tentative");
            this.menuItem_Context_Tentative.Click += new System.EventHandler(this.menuItem_Context_Tentative_Click);
            //
            // menuItem_Context_Completed
            //
            this.menuItem_Context_Completed.Name = "menuItem_Context_Completed";
            resources.ApplyResources(this.menuItem_Context_Completed, "menuItem_Context_Completed");
            this.menuItem_Context_Completed.Click += new System.EventHandler(this.menuItem_Context_Completed_Click);
            //
            // menuItem_Context_InProgress
            //
            this.menuItem_Context_InProgress.Name = "menuItem_Context_InProgress";
            resources.ApplyResources(this.menuItem_Context_InProgress, "menuItem_Context_InProgress");
            this.menuItem_Context_InProgress.Click += new System.EventHandler(this.menuItem_Context_InProgress_Click);
            //
            // menuItem_Context_Separator8
            //
            this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
            resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
            //
            // menuItem_Context_Preferences
            //
            this.menuItem_Context_Preferences.Name = "menuItem_Context_Preferences";
            resources.ApplyResources(this.menuItem_Context_Preferences, "menuItem_Context_Preferences");
            this.menuItem_Context_Preferences.Click += new System.EventHandler(this.calendarPreferencesToolStripMenuItem_Click);
            //
            // timerMinute
            //
            this.timerMinute.Enabled = true;
            this.timerMinute.Interval = 60000;
            this.timerMinute.Tick += new System.EventHandler(this.timerMinute_Tick);
            //
            // timerMidnight
            //
            this.timerMidnight.Enabled = true;
            this.timerMidnight.Tick += new System.EventHandler(this.timerMidnight_Tick);
            //
            // timerTouchScroll
            //
            this.timerTouchScroll.Interval = 30;
            this.timerTouchScroll.Tick += new System.EventHandler(this.timerTouchScroll_Tick);
            //
            // textBoxEdit
            //
            this.textBoxEdit.BackColor = System.Drawing.Color.White;
            this.textBoxEdit.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBoxEdit.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.textBoxEdit, "textBoxEdit");
            this.textBoxEdit.Name = "textBoxEdit";
            this.textBoxEdit.PlaceholderTextColor = System.Drawing.Color.Empty;
            this.textBoxEdit.Leave += new System.EventHandler(this.textBoxEdit_Leave);
            this.textBoxEdit.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.TextBoxEdit_PreviewKeyDown);
            this.textBoxEdit.OnKeyDownHandler += new System.Windows.Forms.KeyEventHandler(this.textBoxEdit_KeyDown);
            //
            // scrollBar
            //
            resources.ApplyResources(this.scrollBar, "scrollBar");
            this.scrollBar.BackColor = System.Drawing.Color.Transparent;
            this.scrollBar.Name = "scrollBar";
            this.scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBar_Scroll);
            //
            // eventSavedPopup
            //
            resources.ApplyResources(this.eventSavedPopup, "eventSavedPopup");
            this.eventSavedPopup.Name = "eventSavedPopup";
            //
            // controlCalendar
            //
            this.AllowDrop = true;
            this.Controls.Add(this.eventSavedPopup);
            this.Controls.Add(this.textBoxEdit);
            this.Controls.Add(this.scrollBar);
            this.Name = "controlCalendar";
            resources.ApplyResources(this, "$this");
            this.Load += new System.EventHandler(this.controlCalendar_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.controlCalendar_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.controlCalendar_DragEnter);
            this.DragLeave += new System.EventHandler(this.controlCalendar_DragLeave);
            this.DragOver += new System.Windows.Forms.DragEventHandler(this.controlCalendar_DragOver);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.controlCalendar_Paint);
            this.Enter += new System.EventHandler(this.controlCalendar_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.controlCalendar_KeyDown);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.controlCalendar_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.controlCalendar_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.controlCalendar_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controlCalendar_MouseUp);
            this.Resize += new System.EventHandler(this.controlCalendar_Resize);
            this.menuContext.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The menu shows items in the order of the AddRange array, not the order of these fields,
        /// so Properties appears after Separator5 and SendEmail appears before Reply.
        /// menuContext_Opening runs before each display and can cancel it through the
        /// CancelEventArgs.
        /// </summary>
        private RenriVel.Common.UI.Controls.ContextMenuStripEx menuContext;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Open;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewEvent;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_NewAllDayEvent;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
        /// <summary>
        /// Categorize item set with UseActiveItems false; no Click handler is wired to it here.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Context_Tag;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Private;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAs;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAs_Free;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAs_Tentative;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAs_Busy;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAs_OutOfOffice;
        /// <summary>
        /// Handles DropDownItemClicked rather than Click, so one handler serves every reminder
        /// subitem and gets the clicked item from its event args; none of its subitems are added
        /// here.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reminder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_InviteAttendees;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_SeparatorReplyForward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ReplyAll;
        /// <summary>
        /// Forward and its first dropdown entry share menuItem_Context_Forward_Click, so clicking
        /// either one runs the same handler; the other entry uses
        /// menuItem_Context_ForwardAsiCal_Click.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ForwardAsiCal;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Forward_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SendEmail;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_SeparatorOnlineMeeting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ChangeToOnlineMeeting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_JoinOnlineMeeting;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_SaveAs;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Delete;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_MoveToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_CopyToFolder;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Print;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_PrintSelected;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator5;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_ShowAsICalendar;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Today;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_GoToDate;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator7;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Accepted;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Declined;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Tentative;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Completed;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_InProgress;
        private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator8;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Preferences;
        /// <summary>
        /// Enabled at creation with a 60000 ms interval, so timerMinute_Tick fires once a minute
        /// while the message loop runs.
        /// </summary>
        private System.Windows.Forms.Timer timerMinute;
        /// <summary>
        /// Enabled at creation, but no Interval is set here, so it ticks at the WinForms default of
        /// 100 ms until something assigns an interval.
        /// </summary>
        private System.Windows.Forms.Timer timerMidnight;
        /// <summary>
        /// Starts disabled with a 30 ms interval, so timerTouchScroll_Tick runs only after the
        /// timer is started.
        /// </summary>
        private System.Windows.Forms.Timer timerTouchScroll;
        /// <summary>
        /// Borderless text box with black text on white; its Leave, PreviewKeyDown and
        /// OnKeyDownHandler events go to this control's handlers.
        /// </summary>
        private TextBoxExCalendar textBoxEdit;
        /// <summary>
        /// Internal rather than private, so other types in the same assembly can reach it; its
        /// Scroll event goes to scrollBar_Scroll.
        /// </summary>
        internal RenriVel.Common.UI.Controls.ControlScrollbar.ControlVScrollBar scrollBar;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Added to Controls before the text box and scroll bar, so under WinForms z-order it draws
        /// on top of them where they overlap.
        /// </summary>
        private RenriVel.UI.Controls.ControlAnimatedPopUp eventSavedPopup;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Context_Properties;
    }
}
