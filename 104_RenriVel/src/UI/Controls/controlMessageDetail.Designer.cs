using RenriVel.Common.UI;
using ExCSS;
using Microsoft.Win32.TaskScheduler;
using RenriVel.Storage.Security;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Remoting;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using RenriVel.IM;
using RenriVel.Storage.Template;
using RenriVel.UI.Forms;
using Xilium.CefGlue;
using RenriVel.Storage.Attachment;
using RenriVel.Security;
using RenriVel.Storage.Mail;
using RenriVel.Common.UI.Controls;
using RenriVel.Storage.Views;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.ToolStripControls;

namespace RenriVel.UI.Controls {
	/// <summary>
	/// Allows to view mail messages.
	/// </summary>
	public partial class controlMessageDetail
		: UserControl, IUIDispatcher, ICategoryGroupEditable {

		#region Designer

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlMessageDetail));
			this.loadingTimer = new System.Windows.Forms.Timer(this.components);
			this.menuContext = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_Context_AddToContacts = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_CopyImageToClipboard = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_SaveImageAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_CopyLinkAddress = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Copy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Find = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Reply = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ReplyAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Forward = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Forward_Forward = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Forward_ForwardAsAttachment = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Forward_ForwardAsOriginal = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Flag = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_MarkAsRead = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_MarkAsUnread = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Catgorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_Context_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator6 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Print = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_PrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator7 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_CreateMeetingFromMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_CreateTaskFromMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator8 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_ViewHeader = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ViewSource = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_Separator9 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Context_Zoom = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ZoomIncrease = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ZoomDecrease = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Context_ZoomOriginal = new System.Windows.Forms.ToolStripMenuItem();
			this.webBrowser = new RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
			this.panelCurtain = new System.Windows.Forms.Panel();
			this.antiphishingLinkView = new AntiphishingLinkView();
			this.controlWaiting = new ControlWaiting();
			this.header = new controlHeader();
			this.menuAddress = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_Address_SendMail = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Address_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Address_AddContact = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_AddAllContacts = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_CopyAddress = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_CopyAllAddresses = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Address_CommunicationHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_AttachmentHistory = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Address_CreateFilterFrom = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_Copy = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Address_SelectAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuAttachment = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuActions = new RenriVel.Common.UI.Controls.ContextMenuStripEx2(this.components);
			this.menuItem_Actions_Reply = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_ReplyAll = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Forward = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Forward_Forward = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Forward_ForwardAsAttachment = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Forward_ForwardAsOriginal = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Separator1 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Actions_Flag = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_MarkAsRead = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_MarkAsUnread = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Categorize = new RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize();
			this.menuItem_Actions_Separator2 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Actions_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Delete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Separator3 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Actions_Print = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_PrintPreview = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Separator4 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Actions_CreateMeetingFromMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_CreateTaskFromMessage = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_Separator5 = new System.Windows.Forms.ToolStripSeparator();
			this.menuItem_Actions_ViewMailHeader = new System.Windows.Forms.ToolStripMenuItem();
			this.menuItem_Actions_ViewMailSource = new System.Windows.Forms.ToolStripMenuItem();
			this.menuContext.SuspendLayout();
			this.menuAddress.SuspendLayout();
			this.menuActions.SuspendLayout();
			this.SuspendLayout();
			// 
			// loadingTimer
			// 
			this.loadingTimer.Interval = 500;
			this.loadingTimer.Tick += new System.EventHandler(this.loadingTimer_Tick);
			// 
			// menuContext
			// 
			this.menuContext.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_AddToContacts,
            this.menuItem_Context_Separator1,
            this.menuItem_Context_CopyImageToClipboard,
            this.menuItem_Context_SaveImageAs,
            this.menuItem_Context_CopyLinkAddress,
            this.menuItem_Context_Separator2,
            this.menuItem_Context_Copy,
            this.menuItem_Context_SelectAll,
            this.menuItem_Context_Find,
            this.menuItem_Context_Separator3,
            this.menuItem_Context_Reply,
            this.menuItem_Context_ReplyAll,
            this.menuItem_Context_Forward,
            this.menuItem_Context_Separator4,
            this.menuItem_Context_Flag,
            this.menuItem_Context_MarkAsRead,
            this.menuItem_Context_MarkAsUnread,
            this.menuItem_Context_Catgorize,
            this.menuItem_Context_Separator5,
            this.menuItem_Context_SaveAs,
            this.menuItem_Context_Delete,
            this.menuItem_Context_Separator6,
            this.menuItem_Context_Print,
            this.menuItem_Context_PrintPreview,
            this.menuItem_Context_Separator7,
            this.menuItem_Context_CreateMeetingFromMessage,
            this.menuItem_Context_CreateTaskFromMessage,
            this.menuItem_Context_Separator8,
            this.menuItem_Context_ViewHeader,
            this.menuItem_Context_ViewSource,
            this.menuItem_Context_Separator9,
            this.menuItem_Context_Zoom});
			this.menuContext.Name = "contextMenu";
			resources.ApplyResources(this.menuContext, "menuContext");
			this.menuContext.Opening += new System.ComponentModel.CancelEventHandler(this.menuContext_Opening);
			// 
			// menuItem_Context_AddToContacts
			// 
			this.menuItem_Context_AddToContacts.Name = "menuItem_Context_AddToContacts";
			resources.ApplyResources(this.menuItem_Context_AddToContacts, "menuItem_Context_AddToContacts");
			this.menuItem_Context_AddToContacts.Click += new System.EventHandler(this.menuItem_Context_AddToContacts_Click);
			// 
			// menuItem_Context_Separator1
			// 
			this.menuItem_Context_Separator1.Name = "menuItem_Context_Separator1";
			resources.ApplyResources(this.menuItem_Context_Separator1, "menuItem_Context_Separator1");
			// 
			// menuItem_Context_CopyImageToClipboard
			// 
			this.menuItem_Context_CopyImageToClipboard.Name = "menuItem_Context_CopyImageToClipboard";
			resources.ApplyResources(this.menuItem_Context_CopyImageToClipboard, "menuItem_Context_CopyImageToClipboard");
			this.menuItem_Context_CopyImageToClipboard.Click += new System.EventHandler(this.menuItem_Context_CopyImageToClipboard_Click);
			// 
			// menuItem_Context_SaveImageAs
			// 
			this.menuItem_Context_SaveImageAs.Name = "menuItem_Context_SaveImageAs";
			resources.ApplyResources(this.menuItem_Context_SaveImageAs, "menuItem_Context_SaveImageAs");
			this.menuItem_Context_SaveImageAs.Click += new System.EventHandler(this.menuItem_Context_SaveImageAs_Click);
			// 
			// menuItem_Context_CopyLinkAddress
			// 
			this.menuItem_Context_CopyLinkAddress.Name = "menuItem_Context_CopyLinkAddress";
			resources.ApplyResources(this.menuItem_Context_CopyLinkAddress, "menuItem_Context_CopyLinkAddress");
			this.menuItem_Context_CopyLinkAddress.Click += new System.EventHandler(this.menuItem_Context_CopyLinkAddress_Click);
			// 
			// menuItem_Context_Separator2
			// 
			this.menuItem_Context_Separator2.Name = "menuItem_Context_Separator2";
			resources.ApplyResources(this.menuItem_Context_Separator2, "menuItem_Context_Separator2");
			// 
			// menuItem_Context_Copy
			// 
			this.menuItem_Context_Copy.Name = "menuItem_Context_Copy";
			resources.ApplyResources(this.menuItem_Context_Copy, "menuItem_Context_Copy");
			this.menuItem_Context_Copy.Click += new System.EventHandler(this.menuItem_Context_Copy_Click);
			// 
			// menuItem_Context_SelectAll
			// 
			this.menuItem_Context_SelectAll.Name = "menuItem_Context_SelectAll";
			resources.ApplyResources(this.menuItem_Context_SelectAll, "menuItem_Context_SelectAll");
			this.menuItem_Context_SelectAll.Click += new System.EventHandler(this.menuItem_Context_SelectAll_Click);
			// 
			// menuItem_Context_Find
			// 
			this.menuItem_Context_Find.Name = "menuItem_Context_Find";
			resources.ApplyResources(this.menuItem_Context_Find, "menuItem_Context_Find");
			this.menuItem_Context_Find.Click += new System.EventHandler(this.menuItem_Context_Find_Click);
			// 
			// menuItem_Context_Separator3
			// 
			this.menuItem_Context_Separator3.Name = "menuItem_Context_Separator3";
			resources.ApplyResources(this.menuItem_Context_Separator3, "menuItem_Context_Separator3");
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
            this.menuItem_Context_Forward_ForwardAsAttachment,
            this.menuItem_Context_Forward_ForwardAsOriginal});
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
			// menuItem_Context_Forward_ForwardAsAttachment
			// 
			this.menuItem_Context_Forward_ForwardAsAttachment.Name = "menuItem_Context_Forward_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_Context_Forward_ForwardAsAttachment, "menuItem_Context_Forward_ForwardAsAttachment");
			this.menuItem_Context_Forward_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Context_ForwardAsAttachment_Click);
			// 
			// menuItem_Context_Forward_ForwardAsOriginal
			// 
			this.menuItem_Context_Forward_ForwardAsOriginal.Name = "menuItem_Context_Forward_ForwardAsOriginal";
			resources.ApplyResources(this.menuItem_Context_Forward_ForwardAsOriginal, "menuItem_Context_Forward_ForwardAsOriginal");
			this.menuItem_Context_Forward_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_Context_ForwardAsOriginal_Click);
			// 
			// menuItem_Context_Separator4
			// 
			this.menuItem_Context_Separator4.Name = "menuItem_Context_Separator4";
			resources.ApplyResources(this.menuItem_Context_Separator4, "menuItem_Context_Separator4");
			// 
			// menuItem_Context_Flag
			// 
			this.menuItem_Context_Flag.Name = "menuItem_Context_Flag";
			resources.ApplyResources(this.menuItem_Context_Flag, "menuItem_Context_Flag");
			this.menuItem_Context_Flag.Click += new System.EventHandler(this.menuItem_Context_FollowUp_Click);
			// 
			// menuItem_Context_MarkAsRead
			// 
			this.menuItem_Context_MarkAsRead.Name = "menuItem_Context_MarkAsRead";
			resources.ApplyResources(this.menuItem_Context_MarkAsRead, "menuItem_Context_MarkAsRead");
			this.menuItem_Context_MarkAsRead.Click += new System.EventHandler(this.menuItem_Context_MarkAsRead_Click);
			// 
			// menuItem_Context_MarkAsUnread
			// 
			this.menuItem_Context_MarkAsUnread.Name = "menuItem_Context_MarkAsUnread";
			resources.ApplyResources(this.menuItem_Context_MarkAsUnread, "menuItem_Context_MarkAsUnread");
			this.menuItem_Context_MarkAsUnread.Click += new System.EventHandler(this.menuItem_Context_MarkAsUnread_Click);
			// 
			// menuItem_Context_Catgorize
			// 
			this.menuItem_Context_Catgorize.Name = "menuItem_Context_Catgorize";
			resources.ApplyResources(this.menuItem_Context_Catgorize, "menuItem_Context_Catgorize");
			this.menuItem_Context_Catgorize.UseActiveItems = false;
			// 
			// menuItem_Context_Separator5
			// 
			this.menuItem_Context_Separator5.Name = "menuItem_Context_Separator5";
			resources.ApplyResources(this.menuItem_Context_Separator5, "menuItem_Context_Separator5");
			// 
			// menuItem_Context_SaveAs
			// 
			this.menuItem_Context_SaveAs.Name = "menuItem_Context_SaveAs";
			resources.ApplyResources(this.menuItem_Context_SaveAs, "menuItem_Context_SaveAs");
			this.menuItem_Context_SaveAs.Click += new System.EventHandler(this.menuItem_Context_Save_Click);
			// 
			// menuItem_Context_Delete
			// 
			this.menuItem_Context_Delete.Name = "menuItem_Context_Delete";
			resources.ApplyResources(this.menuItem_Context_Delete, "menuItem_Context_Delete");
			this.menuItem_Context_Delete.Click += new System.EventHandler(this.menuItem_Context_Delete_Click);
			// 
			// menuItem_Context_Separator6
			// 
			this.menuItem_Context_Separator6.Name = "menuItem_Context_Separator6";
			resources.ApplyResources(this.menuItem_Context_Separator6, "menuItem_Context_Separator6");
			// 
			// menuItem_Context_Print
			// 
			this.menuItem_Context_Print.Name = "menuItem_Context_Print";
			resources.ApplyResources(this.menuItem_Context_Print, "menuItem_Context_Print");
			this.menuItem_Context_Print.Click += new System.EventHandler(this.menuItem_Context_Print_Click);
			// 
			// menuItem_Context_PrintPreview
			// 
			this.menuItem_Context_PrintPreview.Name = "menuItem_Context_PrintPreview";
			resources.ApplyResources(this.menuItem_Context_PrintPreview, "menuItem_Context_PrintPreview");
			this.menuItem_Context_PrintPreview.Click += new System.EventHandler(this.menuItem_Context_PrintPreview_Click);
			// 
			// menuItem_Context_Separator7
			// 
			this.menuItem_Context_Separator7.Name = "menuItem_Context_Separator7";
			resources.ApplyResources(this.menuItem_Context_Separator7, "menuItem_Context_Separator7");
			// 
			// menuItem_Context_CreateMeetingFromMessage
			// 
			this.menuItem_Context_CreateMeetingFromMessage.Name = "menuItem_Context_CreateMeetingFromMessage";
			resources.ApplyResources(this.menuItem_Context_CreateMeetingFromMessage, "menuItem_Context_CreateMeetingFromMessage");
			this.menuItem_Context_CreateMeetingFromMessage.Click += new System.EventHandler(this.menuItem_Context_CreateMeetingFromMessage_Click);
			// 
			// menuItem_Context_CreateTaskFromMessage
			// 
			this.menuItem_Context_CreateTaskFromMessage.Name = "menuItem_Context_CreateTaskFromMessage";
			resources.ApplyResources(this.menuItem_Context_CreateTaskFromMessage, "menuItem_Context_CreateTaskFromMessage");
			this.menuItem_Context_CreateTaskFromMessage.Click += new System.EventHandler(this.menuItem_Context_CreateTaskFromMessage_Click);
			// 
			// menuItem_Context_Separator8
			// 
			this.menuItem_Context_Separator8.Name = "menuItem_Context_Separator8";
			resources.ApplyResources(this.menuItem_Context_Separator8, "menuItem_Context_Separator8");
			// 
			// menuItem_Context_ViewHeader
			// 
			this.menuItem_Context_ViewHeader.Name = "menuItem_Context_ViewHeader";
			resources.ApplyResources(this.menuItem_Context_ViewHeader, "menuItem_Context_ViewHeader");
			this.menuItem_Context_ViewHeader.Click += new System.EventHandler(this.menuItem_Context_ViewHeader_Click);
			// 
			// menuItem_Context_ViewSource
			// 
			this.menuItem_Context_ViewSource.Name = "menuItem_Context_ViewSource";
			resources.ApplyResources(this.menuItem_Context_ViewSource, "menuItem_Context_ViewSource");
			this.menuItem_Context_ViewSource.Click += new System.EventHandler(this.menuItem_Context_ViewSource_Click);
			// 
			// menuItem_Context_Separator9
			// 
			this.menuItem_Context_Separator9.Name = "menuItem_Context_Separator9";
			resources.ApplyResources(this.menuItem_Context_Separator9, "menuItem_Context_Separator9");
			// 
			// menuItem_Context_Zoom
			// 
			this.menuItem_Context_Zoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Context_ZoomIncrease,
            this.menuItem_Context_ZoomDecrease,
            this.menuItem_Context_ZoomOriginal});
			this.menuItem_Context_Zoom.Name = "menuItem_Context_Zoom";
			resources.ApplyResources(this.menuItem_Context_Zoom, "menuItem_Context_Zoom");
			// 
			// menuItem_Context_ZoomIncrease
			// 
			this.menuItem_Context_ZoomIncrease.Name = "menuItem_Context_ZoomIncrease";
			resources.ApplyResources(this.menuItem_Context_ZoomIncrease, "menuItem_Context_ZoomIncrease");
			this.menuItem_Context_ZoomIncrease.Click += new System.EventHandler(this.menuItem_Context_ZoomIncrease_Click);
			// 
			// menuItem_Context_ZoomDecrease
			// 
			this.menuItem_Context_ZoomDecrease.Name = "menuItem_Context_ZoomDecrease";
			resources.ApplyResources(this.menuItem_Context_ZoomDecrease, "menuItem_Context_ZoomDecrease");
			this.menuItem_Context_ZoomDecrease.Click += new System.EventHandler(this.menuItem_Context_ZoomDecrease_Click);
			// 
			// menuItem_Context_ZoomOriginal
			// 
			this.menuItem_Context_ZoomOriginal.Name = "menuItem_Context_ZoomOriginal";
			resources.ApplyResources(this.menuItem_Context_ZoomOriginal, "menuItem_Context_ZoomOriginal");
			this.menuItem_Context_ZoomOriginal.Click += new System.EventHandler(this.menuItem_Context_ZoomOriginal_Click);
			// 
			// webBrowser
			// 
			this.webBrowser.BrowserSettings = null;
			this.webBrowser.ContextMenuStrip = this.menuContext;
			resources.ApplyResources(this.webBrowser, "webBrowser");
			this.webBrowser.HandleZoom = false;
			this.webBrowser.Name = "webBrowser";
			this.webBrowser.ZoomChanged += new System.EventHandler<System.EventArgs>(this.webBrowser_ZoomChanged);
			this.webBrowser.KeyDown += new System.Windows.Forms.KeyEventHandler(this.webBrowser_KeyDown);
			this.webBrowser.MouseLeave += new System.EventHandler(this.webBrowser_MouseLeave);
			// 
			// panelCurtain
			// 
			resources.ApplyResources(this.panelCurtain, "panelCurtain");
			this.panelCurtain.Name = "panelCurtain";
			// 
			// antiphishingLinkView
			// 
			resources.ApplyResources(this.antiphishingLinkView, "antiphishingLinkView");
			this.antiphishingLinkView.DefaultWidth = AVATAR_SIZE;
			this.antiphishingLinkView.Name = "antiphishingLinkView";
			this.antiphishingLinkView.TabStop = false;
			// 
			// controlWaiting
			// 
			resources.ApplyResources(this.controlWaiting, "controlWaiting");
			this.controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
			this.controlWaiting.Name = "controlWaiting";
			this.controlWaiting.Style = RenriVel.Common.UI.Controls.ControlWaiting.WaitingStyle.Line;
			this.controlWaiting.TabStop = false;
			// 
			// header
			// 
			resources.ApplyResources(this.header, "header");
			this.header.DrawBottomLine = false;
			this.header.Name = "header";
			this.header.ReadOnly = false;
			this.header.TabStop = false;
			this.header.SubjectChanged += new System.EventHandler<SubjectChangedEventArgs>(this.header_SubjectChanged);
			// 
			// menuAddress
			// 
			this.menuAddress.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Address_SendMail,
            this.menuItem_Address_Separator1,
            this.menuItem_Address_Separator2,
            this.menuItem_Address_AddContact,
            this.menuItem_Address_AddAllContacts,
            this.menuItem_Address_CopyAddress,
            this.menuItem_Address_CopyAllAddresses,
            this.menuItem_Address_Separator3,
            this.menuItem_Address_CommunicationHistory,
            this.menuItem_Address_AttachmentHistory,
            this.menuItem_Address_Separator4,
            this.menuItem_Address_CreateFilterFrom,
            this.menuItem_Address_Copy,
            this.menuItem_Address_SelectAll});
			this.menuAddress.Name = "addressMenuStrip";
			resources.ApplyResources(this.menuAddress, "menuAddress");
			// 
			// menuItem_Address_SendMail
			// 
			this.menuItem_Address_SendMail.Name = "menuItem_Address_SendMail";
			resources.ApplyResources(this.menuItem_Address_SendMail, "menuItem_Address_SendMail");
			this.menuItem_Address_SendMail.Click += new System.EventHandler(this.menuItem_Address_SendMail_Click);
			// 
			// menuItem_Address_Separator1
			// 
			this.menuItem_Address_Separator1.Name = "menuItem_Address_Separator1";
			resources.ApplyResources(this.menuItem_Address_Separator1, "menuItem_Address_Separator1");
			// 
			// menuItem_Address_Separator2
			// 
			this.menuItem_Address_Separator2.Name = "menuItem_Address_Separator2";
			resources.ApplyResources(this.menuItem_Address_Separator2, "menuItem_Address_Separator2");
			// 
			// menuItem_Address_AddContact
			// 
			this.menuItem_Address_AddContact.Name = "menuItem_Address_AddContact";
			resources.ApplyResources(this.menuItem_Address_AddContact, "menuItem_Address_AddContact");
			this.menuItem_Address_AddContact.Click += new System.EventHandler(this.menuItem_Address_AddContact_Click);
			// 
			// menuItem_Address_AddAllContacts
			// 
			this.menuItem_Address_AddAllContacts.Name = "menuItem_Address_AddAllContacts";
			resources.ApplyResources(this.menuItem_Address_AddAllContacts, "menuItem_Address_AddAllContacts");
			this.menuItem_Address_AddAllContacts.Click += new System.EventHandler(this.menuItem_Address_AddAllContacts_Click);
			// 
			// menuItem_Address_CopyAddress
			// 
			this.menuItem_Address_CopyAddress.Name = "menuItem_Address_CopyAddress";
			resources.ApplyResources(this.menuItem_Address_CopyAddress, "menuItem_Address_CopyAddress");
			this.menuItem_Address_CopyAddress.Click += new System.EventHandler(this.menuItem_Address_CopyAddress_Click);
			// 
			// menuItem_Address_CopyAllAddresses
			// 
			this.menuItem_Address_CopyAllAddresses.Name = "menuItem_Address_CopyAllAddresses";
			resources.ApplyResources(this.menuItem_Address_CopyAllAddresses, "menuItem_Address_CopyAllAddresses");
			this.menuItem_Address_CopyAllAddresses.Click += new System.EventHandler(this.menuItem_Address_CopyAllAddresses_Click);
			// 
			// menuItem_Address_Separator3
			// 
			this.menuItem_Address_Separator3.Name = "menuItem_Address_Separator3";
			resources.ApplyResources(this.menuItem_Address_Separator3, "menuItem_Address_Separator3");
			// 
			// menuItem_Address_CommunicationHistory
			// 
			this.menuItem_Address_CommunicationHistory.Name = "menuItem_Address_CommunicationHistory";
			resources.ApplyResources(this.menuItem_Address_CommunicationHistory, "menuItem_Address_CommunicationHistory");
			this.menuItem_Address_CommunicationHistory.Click += new System.EventHandler(this.menuItem_Address_CommunicationHistory_Click);
			// 
			// menuItem_Address_AttachmentHistory
			// 
			this.menuItem_Address_AttachmentHistory.Name = "menuItem_Address_AttachmentHistory";
			resources.ApplyResources(this.menuItem_Address_AttachmentHistory, "menuItem_Address_AttachmentHistory");
			this.menuItem_Address_AttachmentHistory.Click += new System.EventHandler(this.menuItem_Address_AttachmentHistory_Click);
			// 
			// menuItem_Address_Separator4
			// 
			this.menuItem_Address_Separator4.Name = "menuItem_Address_Separator4";
			resources.ApplyResources(this.menuItem_Address_Separator4, "menuItem_Address_Separator4");
			// 
			// menuItem_Address_CreateFilterFrom
			// 
			this.menuItem_Address_CreateFilterFrom.Name = "menuItem_Address_CreateFilterFrom";
			resources.ApplyResources(this.menuItem_Address_CreateFilterFrom, "menuItem_Address_CreateFilterFrom");
			this.menuItem_Address_CreateFilterFrom.Click += new System.EventHandler(this.menuItem_Address_CreateFilterFrom_Click);
			// 
			// menuItem_Address_Copy
			// 
			this.menuItem_Address_Copy.Name = "menuItem_Address_Copy";
			resources.ApplyResources(this.menuItem_Address_Copy, "menuItem_Address_Copy");
			this.menuItem_Address_Copy.Click += new System.EventHandler(this.menuItem_Address_Copy_Click);
			// 
			// menuItem_Address_SelectAll
			// 
			this.menuItem_Address_SelectAll.Name = "menuItem_Address_SelectAll";
			resources.ApplyResources(this.menuItem_Address_SelectAll, "menuItem_Address_SelectAll");
			this.menuItem_Address_SelectAll.Click += new System.EventHandler(this.menuItem_Address_SelectAll_Click);
			// 
			// menuAttachment
			// 
			this.menuAttachment.Name = "menuAttachment";
			resources.ApplyResources(this.menuAttachment, "menuAttachment");
			// 
			// menuActions
			// 
			this.menuActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Actions_Reply,
            this.menuItem_Actions_ReplyAll,
            this.menuItem_Actions_Forward,
            this.menuItem_Actions_Separator1,
            this.menuItem_Actions_Flag,
            this.menuItem_Actions_MarkAsRead,
            this.menuItem_Actions_MarkAsUnread,
            this.menuItem_Actions_Categorize,
            this.menuItem_Actions_Separator2,
            this.menuItem_Actions_SaveAs,
            this.menuItem_Actions_Delete,
            this.menuItem_Actions_Separator3,
            this.menuItem_Actions_Print,
            this.menuItem_Actions_PrintPreview,
            this.menuItem_Actions_Separator4,
            this.menuItem_Actions_CreateMeetingFromMessage,
            this.menuItem_Actions_CreateTaskFromMessage,
            this.menuItem_Actions_Separator5,
            this.menuItem_Actions_ViewMailHeader,
            this.menuItem_Actions_ViewMailSource});
			this.menuActions.Name = "menuAttachment";
			resources.ApplyResources(this.menuActions, "menuActions");
			this.menuActions.Opening += new System.ComponentModel.CancelEventHandler(this.menuActions_Opening);
			// 
			// menuItem_Actions_Reply
			// 
			this.menuItem_Actions_Reply.Name = "menuItem_Actions_Reply";
			resources.ApplyResources(this.menuItem_Actions_Reply, "menuItem_Actions_Reply");
			this.menuItem_Actions_Reply.Click += new System.EventHandler(this.menuItem_Actions_Reply_Click);
			// 
			// menuItem_Actions_ReplyAll
			// 
			this.menuItem_Actions_ReplyAll.Name = "menuItem_Actions_ReplyAll";
			resources.ApplyResources(this.menuItem_Actions_ReplyAll, "menuItem_Actions_ReplyAll");
			this.menuItem_Actions_ReplyAll.Click += new System.EventHandler(this.menuItem_Actions_ReplyAll_Click);
			// 
			// menuItem_Actions_Forward
			// 
			this.menuItem_Actions_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Actions_Forward_Forward,
            this.menuItem_Actions_Forward_ForwardAsAttachment,
            this.menuItem_Actions_Forward_ForwardAsOriginal});
			this.menuItem_Actions_Forward.Name = "menuItem_Actions_Forward";
			resources.ApplyResources(this.menuItem_Actions_Forward, "menuItem_Actions_Forward");
			this.menuItem_Actions_Forward.Click += new System.EventHandler(this.menuItem_Actions_Forward_Click);
			// 
			// menuItem_Actions_Forward_Forward
			// 
			this.menuItem_Actions_Forward_Forward.Name = "menuItem_Actions_Forward_Forward";
			resources.ApplyResources(this.menuItem_Actions_Forward_Forward, "menuItem_Actions_Forward_Forward");
			this.menuItem_Actions_Forward_Forward.Click += new System.EventHandler(this.menuItem_Actions_Forward_Click);
			// 
			// menuItem_Actions_Forward_ForwardAsAttachment
			// 
			this.menuItem_Actions_Forward_ForwardAsAttachment.Name = "menuItem_Actions_Forward_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_Actions_Forward_ForwardAsAttachment, "menuItem_Actions_Forward_ForwardAsAttachment");
			this.menuItem_Actions_Forward_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_Actions_ForwardAsAttachment_Click);
			// 
			// menuItem_Actions_Forward_ForwardAsOriginal
			// 
			this.menuItem_Actions_Forward_ForwardAsOriginal.Name = "menuItem_Actions_Forward_ForwardAsOriginal";
			resources.ApplyResources(this.menuItem_Actions_Forward_ForwardAsOriginal, "menuItem_Actions_Forward_ForwardAsOriginal");
			this.menuItem_Actions_Forward_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_Actions_ForwardAsOriginal_Click);
			// 
			// menuItem_Actions_Separator1
			// 
			this.menuItem_Actions_Separator1.Name = "menuItem_Actions_Separator1";
			resources.ApplyResources(this.menuItem_Actions_Separator1, "menuItem_Actions_Separator1");
			// 
			// menuItem_Actions_Flag
			// 
			this.menuItem_Actions_Flag.Name = "menuItem_Actions_Flag";
			resources.ApplyResources(this.menuItem_Actions_Flag, "menuItem_Actions_Flag");
			this.menuItem_Actions_Flag.Click += new System.EventHandler(this.menuItem_Actions_FollowUp_Click);
			// 
			// menuItem_Actions_MarkAsRead
			// 
			this.menuItem_Actions_MarkAsRead.Name = "menuItem_Actions_MarkAsRead";
			resources.ApplyResources(this.menuItem_Actions_MarkAsRead, "menuItem_Actions_MarkAsRead");
			this.menuItem_Actions_MarkAsRead.Click += new System.EventHandler(this.menuItem_Actions_MarkAsRead_Click);
			// 
			// menuItem_Actions_MarkAsUnread
			// 
			this.menuItem_Actions_MarkAsUnread.Name = "menuItem_Actions_MarkAsUnread";
			resources.ApplyResources(this.menuItem_Actions_MarkAsUnread, "menuItem_Actions_MarkAsUnread");
			this.menuItem_Actions_MarkAsUnread.Click += new System.EventHandler(this.menuItem_Actions_MarkAsUnread_Click);
			// 
			// menuItem_Actions_Categorize
			// 
			this.menuItem_Actions_Categorize.Name = "menuItem_Actions_Categorize";
			resources.ApplyResources(this.menuItem_Actions_Categorize, "menuItem_Actions_Categorize");
			this.menuItem_Actions_Categorize.UseActiveItems = false;
			// 
			// menuItem_Actions_Separator2
			// 
			this.menuItem_Actions_Separator2.Name = "menuItem_Actions_Separator2";
			resources.ApplyResources(this.menuItem_Actions_Separator2, "menuItem_Actions_Separator2");
			// 
			// menuItem_Actions_SaveAs
			// 
			this.menuItem_Actions_SaveAs.Name = "menuItem_Actions_SaveAs";
			resources.ApplyResources(this.menuItem_Actions_SaveAs, "menuItem_Actions_SaveAs");
			this.menuItem_Actions_SaveAs.Click += new System.EventHandler(this.menuItem_Actions_SaveAs_Click);
			// 
			// menuItem_Actions_Delete
			// 
			this.menuItem_Actions_Delete.Name = "menuItem_Actions_Delete";
			resources.ApplyResources(this.menuItem_Actions_Delete, "menuItem_Actions_Delete");
			this.menuItem_Actions_Delete.Click += new System.EventHandler(this.menuItem_Actions_Delete_Click);
			// 
			// menuItem_Actions_Separator3
			// 
			this.menuItem_Actions_Separator3.Name = "menuItem_Actions_Separator3";
			resources.ApplyResources(this.menuItem_Actions_Separator3, "menuItem_Actions_Separator3");
			// 
			// menuItem_Actions_Print
			// 
			this.menuItem_Actions_Print.Name = "menuItem_Actions_Print";
			resources.ApplyResources(this.menuItem_Actions_Print, "menuItem_Actions_Print");
			this.menuItem_Actions_Print.Click += new System.EventHandler(this.menuItem_Actions_Print_Click);
			// 
			// menuItem_Actions_PrintPreview
			// 
			this.menuItem_Actions_PrintPreview.Name = "menuItem_Actions_PrintPreview";
			resources.ApplyResources(this.menuItem_Actions_PrintPreview, "menuItem_Actions_PrintPreview");
			this.menuItem_Actions_PrintPreview.Click += new System.EventHandler(this.menuItem_Actions_PrintPreview_Click);
			// 
			// menuItem_Actions_Separator4
			// 
			this.menuItem_Actions_Separator4.Name = "menuItem_Actions_Separator4";
			resources.ApplyResources(this.menuItem_Actions_Separator4, "menuItem_Actions_Separator4");
			// 
			// menuItem_Actions_CreateMeetingFromMessage
			// 
			this.menuItem_Actions_CreateMeetingFromMessage.Name = "menuItem_Actions_CreateMeetingFromMessage";
			resources.ApplyResources(this.menuItem_Actions_CreateMeetingFromMessage, "menuItem_Actions_CreateMeetingFromMessage");
			this.menuItem_Actions_CreateMeetingFromMessage.Click += new System.EventHandler(this.menuItem_Actions_CreateMeetingFromMessage_Click);
			// 
			// menuItem_Actions_CreateTaskFromMessage
			// 
			this.menuItem_Actions_CreateTaskFromMessage.Name = "menuItem_Actions_CreateTaskFromMessage";
			resources.ApplyResources(this.menuItem_Actions_CreateTaskFromMessage, "menuItem_Actions_CreateTaskFromMessage");
			this.menuItem_Actions_CreateTaskFromMessage.Click += new System.EventHandler(this.menuItem_Actions_CreateTaskFromMessage_Click);
			// 
			// menuItem_Actions_Separator5
			// 
			this.menuItem_Actions_Separator5.Name = "menuItem_Actions_Separator5";
			resources.ApplyResources(this.menuItem_Actions_Separator5, "menuItem_Actions_Separator5");
			// 
			// menuItem_Actions_ViewMailHeader
			// 
			this.menuItem_Actions_ViewMailHeader.Name = "menuItem_Actions_ViewMailHeader";
			resources.ApplyResources(this.menuItem_Actions_ViewMailHeader, "menuItem_Actions_ViewMailHeader");
			this.menuItem_Actions_ViewMailHeader.Click += new System.EventHandler(this.menuItem_Actions_ViewMailHeader_Click);
			// 
			// menuItem_Actions_ViewMailSource
			// 
			this.menuItem_Actions_ViewMailSource.Name = "menuItem_Actions_ViewMailSource";
			resources.ApplyResources(this.menuItem_Actions_ViewMailSource, "menuItem_Actions_ViewMailSource");
			this.menuItem_Actions_ViewMailSource.Click += new System.EventHandler(this.menuItem_Actions_ViewMailSource_Click);
			// 
			// controlMessageDetail
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.panelCurtain);
			this.Controls.Add(this.antiphishingLinkView);
			this.Controls.Add(this.webBrowser);
			this.Controls.Add(this.header);
			this.Controls.Add(this.controlWaiting);
			this.Name = "controlMessageDetail";
			this.Resize += new System.EventHandler(this.controlMessageDetail_Resize);
			this.menuContext.ResumeLayout(false);
			this.menuAddress.ResumeLayout(false);
			this.menuActions.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.ComponentModel.Container components;
		private System.Windows.Forms.Timer loadingTimer;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuContext;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_AddToContacts;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator1;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CopyImageToClipboard;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SaveImageAs;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CopyLinkAddress;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Copy;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SelectAll;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Find;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Reply;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ReplyAll;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Forward;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Forward_Forward;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Forward_ForwardAsAttachment;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Forward_ForwardAsOriginal;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator4;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Flag;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_MarkAsRead;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_MarkAsUnread;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Context_Catgorize;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator5;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_SaveAs;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator6;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Print;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_PrintPreview;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator7;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CreateMeetingFromMessage;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_CreateTaskFromMessage;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator8;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ViewHeader;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ViewSource;
		private System.Windows.Forms.ToolStripSeparator menuItem_Context_Separator9;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_Zoom;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ZoomIncrease;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ZoomDecrease;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Context_ZoomOriginal;
		private RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx webBrowser;
		private System.Windows.Forms.Panel panelCurtain;
		private AntiphishingLinkView antiphishingLinkView;
		private ControlWaiting controlWaiting;
		private controlHeader header;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuAddress;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_SendMail;
		private System.Windows.Forms.ToolStripSeparator menuItem_Address_Separator1;
		private System.Windows.Forms.ToolStripSeparator menuItem_Address_Separator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_AddContact;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_AddAllContacts;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_CopyAddress;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_CopyAllAddresses;
		private System.Windows.Forms.ToolStripSeparator menuItem_Address_Separator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_CommunicationHistory;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_AttachmentHistory;
		private System.Windows.Forms.ToolStripSeparator menuItem_Address_Separator4;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_CreateFilterFrom;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_Copy;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Address_SelectAll;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuAttachment;
		private RenriVel.Common.UI.Controls.ContextMenuStripEx2 menuActions;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Reply;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_ReplyAll;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Forward;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Forward_Forward;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Forward_ForwardAsAttachment;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Forward_ForwardAsOriginal;
		private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Separator1;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Flag;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_MarkAsRead;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_MarkAsUnread;
		private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Actions_Categorize;
		private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Separator2;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_SaveAs;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Delete;
		private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Separator3;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Print;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_PrintPreview;
		private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Separator4;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_CreateMeetingFromMessage;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_CreateTaskFromMessage;
		private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Separator5;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_ViewMailHeader;
		private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_ViewMailSource;
	}
}
