/*
 * Binds toolbar loaders, buttons and chat status menus to resources and handlers, then adds child
 * controls and resumes suspended layout.
 */
using RenriVel.Import;
using RenriVel.Common.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Settings;
using RenriVel.IM;
using Microsoft.Extensions.DependencyInjection;

namespace RenriVel.UI.Forms;

partial class formMain
{
    private void InitializeComponentPart6()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
            this.toolStripItemsLoader_Mail.SettingsKey = "toolStripItems_Main_Mail";
            this.toolStripItemsLoader_Mail.ToolStrip = this.toolStrip_Center;
            this.toolStripItemsLoader_Mail.Loaded += new System.EventHandler(this.toolStripItemsLoader_Mail_Loaded);
            this.toolStripItemsLoader_Note.AllowedGroups = "any;note;mailNote;nonAttachment;eventTaskContactNote";
            this.toolStripItemsLoader_Note.SettingsKey = "toolStripItems_Main_Note";
            this.toolStripItemsLoader_Note.ToolStrip = this.toolStrip_Center;
            this.toolStripItemsLoader_Note.Loaded += new System.EventHandler(this.toolStripItemsLoader_Note_Loaded);
            this.toolStripItemsLoader_Attachments.AllowedGroups = "any;attachment";
            this.toolStripItemsLoader_Attachments.SettingsKey = "toolStripItems_Main_Attachments";
            this.toolStripItemsLoader_Attachments.ToolStrip = this.toolStrip_Center;
            this.toolStripItemsLoader_Chat.AllowedGroups = "chat";
            this.toolStripItemsLoader_Chat.SettingsKey = "toolStripItems_Main_Chat";
            this.toolStripItemsLoader_Chat.ToolStrip = this.toolStrip_Center;
            this.toolStripItemsLoader_Chat.Loaded += new System.EventHandler(this.toolStripItemsLoader_Chat_Loaded);
            //
            // stripButton_People
            //
            this.stripButton_People.AllowRoundedCorners = false;
            this.stripButton_People.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_People.GroupKey = "contact";
            resources.ApplyResources(this.stripButton_People, "stripButton_People");
            this.stripButton_People.Name = "stripButton_People";
            this.stripButton_People.Tag = "contact";
            this.stripButton_People.VisualGroupKey = "contact_view";
            this.stripButton_People.Click += new System.EventHandler(this.stripButton_People_Click);
            //
            // stripButton_List
            //
            this.stripButton_List.AllowRoundedCorners = false;
            this.stripButton_List.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_List_Phone,
            this.menuItem_List_ByCompany,
            this.menuItem_List_ByLocation,
            this.menuItem_List_Custom});
            this.stripButton_List.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_List.GroupKey = "contact";
            resources.ApplyResources(this.stripButton_List, "stripButton_List");
            this.stripButton_List.Name = "stripButton_List";
            this.stripButton_List.Tag = "contact";
            this.stripButton_List.VisualGroupKey = "contact_view";
            this.stripButton_List.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.StripButton_List_DropDownItemClicked);
            this.stripButton_List.Click += new System.EventHandler(this.stripButton_List_Click);
            //
            // menuItem_List_Phone
            //
            this.menuItem_List_Phone.Name = "menuItem_List_Phone";
            resources.ApplyResources(this.menuItem_List_Phone, "menuItem_List_Phone");
            //
            // menuItem_List_ByCompany
            //
            this.menuItem_List_ByCompany.Name = "menuItem_List_ByCompany";
            resources.ApplyResources(this.menuItem_List_ByCompany, "menuItem_List_ByCompany");
            //
            // menuItem_List_ByLocation
            //
            this.menuItem_List_ByLocation.Name = "menuItem_List_ByLocation";
            resources.ApplyResources(this.menuItem_List_ByLocation, "menuItem_List_ByLocation");
            //
            // menuItem_List_Custom
            //
            this.menuItem_List_Custom.Name = "menuItem_List_Custom";
            resources.ApplyResources(this.menuItem_List_Custom, "menuItem_List_Custom");
            //
            // stripButton_Offline
            //            
            resources.ApplyResources(this.stripButton_Offline, "stripButton_Offline");
            this.stripButton_Offline.Name = "stripButton_Offline";
            this.stripButton_Offline.Visibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;
            this.stripButton_Offline.Click += new System.EventHandler(this.stripButton_Offline_Click);
            //
            // stripButton_Edit
            //
            this.stripButton_Edit.Command = RenriVel.UI.FormMainCommand.Open;
            this.stripButton_Edit.GroupKey = "eventTaskContactNote";
            resources.ApplyResources(this.stripButton_Edit, "stripButton_Edit");
            this.stripButton_Edit.Name = "stripButton_Edit";
            this.stripButton_Edit.Tag = "event;task;contact;note";
            //
            // stripButton_TaskDetail
            //
            this.stripButton_TaskDetail.AllowRoundedCorners = false;
            this.stripButton_TaskDetail.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_TaskDetail.GroupKey = "task";
            resources.ApplyResources(this.stripButton_TaskDetail, "stripButton_TaskDetail");
            this.stripButton_TaskDetail.Name = "stripButton_TaskDetail";
            this.stripButton_TaskDetail.Tag = "task";
            this.stripButton_TaskDetail.Click += new System.EventHandler(this.stripButton_TaskDetail_Click);
            //
            // stripButton_TaskList
            //
            this.stripButton_TaskList.AllowRoundedCorners = false;
            this.stripButton_TaskList.FocusRingPadding = new System.Windows.Forms.Padding(0, 0, 0, 8);
            this.stripButton_TaskList.GroupKey = "task";
            resources.ApplyResources(this.stripButton_TaskList, "stripButton_TaskList");
            this.stripButton_TaskList.Name = "stripButton_TaskList";
            this.stripButton_TaskList.Tag = "task";
            this.stripButton_TaskList.Click += new System.EventHandler(this.stripButton_TaskList_Click);
            //
            // stripButton_ChatThreadReply
            //
            this.stripButton_ChatThreadReply.Command = RenriVel.UI.FormMainCommand.ThreadReply;
            this.stripButton_ChatThreadReply.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatThreadReply, "stripButton_ChatThreadReply");
            this.stripButton_ChatThreadReply.Name = "stripButton_ChatThreadReply";
            this.stripButton_ChatThreadReply.Tag = "chat";
            //
            // stripButton_ChatAddReaction
            //
            this.stripButton_ChatAddReaction.Command = RenriVel.UI.FormMainCommand.AddReaction;
            this.stripButton_ChatAddReaction.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatAddReaction, "stripButton_ChatAddReaction");
            this.stripButton_ChatAddReaction.Name = "stripButton_ChatAddReaction";
            this.stripButton_ChatAddReaction.Tag = "chat";
            //
            // stripButton_ChatShareMessage
            //
            this.stripButton_ChatShareMessage.Command = RenriVel.UI.FormMainCommand.ShareMessage;
            this.stripButton_ChatShareMessage.GroupKey = "-";
            resources.ApplyResources(this.stripButton_ChatShareMessage, "stripButton_ChatShareMessage");
            this.stripButton_ChatShareMessage.Name = "stripButton_ChatShareMessage";
            this.stripButton_ChatShareMessage.Tag = "-";
            //
            // stripButton_ChatSaveMessage
            //
            this.stripButton_ChatSaveMessage.Command = RenriVel.UI.FormMainCommand.MarkMessage;
            this.stripButton_ChatSaveMessage.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatSaveMessage, "stripButton_ChatSaveMessage");
            this.stripButton_ChatSaveMessage.Name = "stripButton_ChatSaveMessage";
            this.stripButton_ChatSaveMessage.Tag = "chat";
            //
            // stripButton_ChatRemindMeMessage
            //
            this.stripButton_ChatRemindMeMessage.Command = RenriVel.UI.FormMainCommand.RemindMeMessage;
            this.stripButton_ChatRemindMeMessage.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatRemindMeMessage, "stripButton_ChatRemindMeMessage");
            this.stripButton_ChatRemindMeMessage.Name = "stripButton_ChatRemindMeMessage";
            this.stripButton_ChatRemindMeMessage.Tag = "chat";
            //
            // stripButton_ChatInviteMemberMessage
            //
            this.stripButton_ChatInviteMemberMessage.Command = RenriVel.UI.FormMainCommand.InviteMember;
            this.stripButton_ChatInviteMemberMessage.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatInviteMemberMessage, "stripButton_ChatInviteMemberMessage");
            this.stripButton_ChatInviteMemberMessage.Name = "stripButton_ChatInviteMemberMessage";
            this.stripButton_ChatInviteMemberMessage.Tag = "chat";
            //
            // stripButton_ChatAddContacts
            //
            this.stripButton_ChatAddContacts.Command = RenriVel.UI.FormMainCommand.AddChatContact;
            this.stripButton_ChatAddContacts.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatAddContacts, "stripButton_ChatAddContacts");
            this.stripButton_ChatAddContacts.Name = "stripButton_ChatAddContacts";
            this.stripButton_ChatAddContacts.Tag = "chat";
            //
            // stripButton_ChatShowProfile
            //
            this.stripButton_ChatShowProfile.Command = RenriVel.UI.FormMainCommand.ChatShowProfile;
            this.stripButton_ChatShowProfile.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatShowProfile, "stripButton_ChatShowProfile");
            this.stripButton_ChatShowProfile.Name = "stripButton_ChatShowProfile";
            this.stripButton_ChatShowProfile.Tag = "chat";
            //
            // stripButton_ChatChangeStatus
            //
            this.stripButton_ChatChangeStatus.AllowImageInvert = false;
            this.stripButton_ChatChangeStatus.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatChangeStatus, "stripButton_ChatChangeStatus");
            this.stripButton_ChatChangeStatus.Name = "stripButton_ChatChangeStatus";
            this.stripButton_ChatChangeStatus.Tag = "chat";
            this.stripButton_ChatChangeStatus.Click += new System.EventHandler(this.stripButton_ChatChangeStatus_Click);
            this.stripButton_ChatChangeStatus.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_ChatChangeStatus_DropDownOpening);
            this.stripButton_ChatChangeStatus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ChatStatus_Online,
            this.menuItem_ChatStatus_FreeForChat,
            this.menuItem_ChatStatus_Away,
            this.menuItem_ChatStatus_NotAvailable,
            this.menuItem_ChatStatus_DoNotDisturb,
            this.menuItem_ChatStatus_Offline,
            this.menuItem_ChatStatus_Separator1,
            this.menuItem_ChatStatus_ChangeStatusText});
            //
            // stripButton_ChatAuthorizationRequests
            //
            this.stripButton_ChatAuthorizationRequests.Command = RenriVel.UI.FormMainCommand.ChatAuthorizationRequests;
            this.stripButton_ChatAuthorizationRequests.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatAuthorizationRequests, "stripButton_ChatAuthorizationRequests");
            this.stripButton_ChatAuthorizationRequests.Name = "stripButton_ChatAuthorizationRequests";
            this.stripButton_ChatAuthorizationRequests.Tag = "chat";
            // 
            // stripButton_ChatFileTransfers
            //            
            this.stripButton_ChatFileTransfers.Command = RenriVel.UI.FormMainCommand.ChatFileTransfers;
            this.stripButton_ChatFileTransfers.GroupKey = "chat";
            resources.ApplyResources(this.stripButton_ChatFileTransfers, "stripButton_ChatFileTransfers");
            this.stripButton_ChatFileTransfers.Name = "stripButton_ChatFileTransfers";
            this.stripButton_ChatFileTransfers.Tag = "chat";
            //
            // stripButton_ChatContactPairing
            //            
            resources.ApplyResources(this.stripButton_ChatContactPairing, "stripButton_ChatContactPairing");
            this.stripButton_ChatContactPairing.Name = "stripButton_ChatContactPairing";
            //
            // menuItem_ChatStatus_Online
            //
            this.menuItem_ChatStatus_Online.AllowImageInvert = false;
            this.menuItem_ChatStatus_Online.Name = "menuItem_ChatStatus_Online";
            this.menuItem_ChatStatus_Online.Tag = OnlineStatus.Online;
            this.menuItem_ChatStatus_Online.CanUseImageAsTemplate = false;
            resources.ApplyResources(this.menuItem_ChatStatus_Online, "menuItem_ChatStatus_Online");
            this.menuItem_ChatStatus_Online.Click += new System.EventHandler(this.menuItem_ChatStatusChange_Click);
            //
            // menuItem_ChatStatus_FreeForChat
            //
            this.menuItem_ChatStatus_FreeForChat.AllowImageInvert = false;
            this.menuItem_ChatStatus_FreeForChat.Name = "menuItem_ChatStatus_FreeForChat";
            this.menuItem_ChatStatus_FreeForChat.Tag = OnlineStatus.FreeForChat;
            this.menuItem_ChatStatus_FreeForChat.CanUseImageAsTemplate = false;
            resources.ApplyResources(this.menuItem_ChatStatus_FreeForChat, "menuItem_ChatStatus_FreeForChat");
            this.menuItem_ChatStatus_FreeForChat.Click += new System.EventHandler(this.menuItem_ChatStatusChange_Click);
            //
            // menuItem_ChatStatus_Away
            //
            this.menuItem_ChatStatus_Away.AllowImageInvert = false;
            this.menuItem_ChatStatus_Away.Name = "menuItem_ChatStatus_Away";
            this.menuItem_ChatStatus_Away.Tag = OnlineStatus.Away;
            this.menuItem_ChatStatus_Away.CanUseImageAsTemplate = false;
            resources.ApplyResources(this.menuItem_ChatStatus_Away, "menuItem_ChatStatus_Away");
            this.menuItem_ChatStatus_Away.Click += new System.EventHandler(this.menuItem_ChatStatusChange_Click);
            //
            // menuItem_ChatStatus_NotAvailable
            //
            this.menuItem_ChatStatus_NotAvailable.AllowImageInvert = false;
            this.menuItem_ChatStatus_NotAvailable.Name = "menuItem_ChatStatus_NotAvailable";
            this.menuItem_ChatStatus_NotAvailable.Tag = OnlineStatus.NotAvailable;
            this.menuItem_ChatStatus_NotAvailable.CanUseImageAsTemplate = false;
            resources.ApplyResources(this.menuItem_ChatStatus_NotAvailable, "menuItem_ChatStatus_NotAvailable");
            this.menuItem_ChatStatus_NotAvailable.Click += new System.EventHandler(this.menuItem_ChatStatusChange_Click);
            //
            // menuItem_ChatStatus_DoNotDisturb
            //
            this.menuItem_ChatStatus_DoNotDisturb.AllowImageInvert = false;
            this.menuItem_ChatStatus_DoNotDisturb.Name = "menuItem_ChatStatus_DoNotDisturb";
            this.menuItem_ChatStatus_DoNotDisturb.Tag = OnlineStatus.DoNotDisturb;
            this.menuItem_ChatStatus_DoNotDisturb.CanUseImageAsTemplate = false;
            resources.ApplyResources(this.menuItem_ChatStatus_DoNotDisturb, "menuItem_ChatStatus_DoNotDisturb");
            this.menuItem_ChatStatus_DoNotDisturb.Click += new System.EventHandler(this.menuItem_ChatStatusChange_Click);
            //
            // menuItem_ChatStatus_Offline
            //
            this.menuItem_ChatStatus_Offline.AllowImageInvert = false;
            this.menuItem_ChatStatus_Offline.Name = "menuItem_ChatStatus_Offline";
            this.menuItem_ChatStatus_Offline.Tag = OnlineStatus.Offline;
            this.menuItem_ChatStatus_Offline.CanUseImageAsTemplate = false;
            resources.ApplyResources(this.menuItem_ChatStatus_Offline, "menuItem_ChatStatus_Offline");
            this.menuItem_ChatStatus_Offline.Click += new System.EventHandler(this.menuItem_ChatStatusChange_Click);
            //
            // menuItem_ChatStatus_Separator1
            //
            this.menuItem_ChatStatus_Separator1.Name = "menuItem_ChatStatus_Separator1";
            resources.ApplyResources(this.menuItem_ChatStatus_Separator1, "menuItem_ChatStatus_Separator1");
            //
            // menuItem_ChatStatus_ChangeStatusText
            //
            this.menuItem_ChatStatus_ChangeStatusText.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText.Name = "menuItem_ChatStatus_ChangeStatusText";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText, "menuItem_ChatStatus_ChangeStatusText");
            this.menuItem_ChatStatus_ChangeStatusText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_ChatStatus_ChangeStatusText_InMeeting,
            this.menuItem_ChatStatus_ChangeStatusText_Commuting,
            this.menuItem_ChatStatus_ChangeStatusText_Sick,
            this.menuItem_ChatStatus_ChangeStatusText_Vacationing,
            this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely,
            this.menuItem_ChatStatus_Separator2,
            this.menuItem_ChatStatus_ChangeStatusText_Custom});
            //
            // menuItem_ChatStatus_ChangeStatusText_InMeeting
            //
            this.menuItem_ChatStatus_ChangeStatusText_InMeeting.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText_InMeeting.CanUseImageAsTemplate = false;
            this.menuItem_ChatStatus_ChangeStatusText_InMeeting.Name = "menuItem_ChatStatus_ChangeStatusText_InMeeting";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText_InMeeting, "menuItem_ChatStatus_ChangeStatusText_InMeeting");
            this.menuItem_ChatStatus_ChangeStatusText_InMeeting.Click += new System.EventHandler(this.menuItem_ChatStatus_ChangeStatusText_InMeeting_Click);
            //
            // menuItem_ChatStatus_ChangeStatusText_Commuting
            //
            this.menuItem_ChatStatus_ChangeStatusText_Commuting.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText_Commuting.CanUseImageAsTemplate = false;
            this.menuItem_ChatStatus_ChangeStatusText_Commuting.Name = "menuItem_ChatStatus_ChangeStatusText_Commuting";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText_Commuting, "menuItem_ChatStatus_ChangeStatusText_Commuting");
            this.menuItem_ChatStatus_ChangeStatusText_Commuting.Click += new System.EventHandler(this.menuItem_ChatStatus_ChangeStatusText_Commuting_Click);
            //
            // menuItem_ChatStatus_ChangeStatusText_Sick
            //
            this.menuItem_ChatStatus_ChangeStatusText_Sick.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText_Sick.CanUseImageAsTemplate = false;
            this.menuItem_ChatStatus_ChangeStatusText_Sick.Name = "menuItem_ChatStatus_ChangeStatusText_Sick";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText_Sick, "menuItem_ChatStatus_ChangeStatusText_Sick");
            this.menuItem_ChatStatus_ChangeStatusText_Sick.Click += new System.EventHandler(this.menuItem_ChatStatus_ChangeStatusText_Sick_Click);
            //
            // menuItem_ChatStatus_ChangeStatusText_Vacationing
            //
            this.menuItem_ChatStatus_ChangeStatusText_Vacationing.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText_Vacationing.CanUseImageAsTemplate = false;
            this.menuItem_ChatStatus_ChangeStatusText_Vacationing.Name = "menuItem_ChatStatus_ChangeStatusText_Vacationing";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText_Vacationing, "menuItem_ChatStatus_ChangeStatusText_Vacationing");
            this.menuItem_ChatStatus_ChangeStatusText_Vacationing.Click += new System.EventHandler(this.menuItem_ChatStatus_ChangeStatusText_Vacationing_Click);
            //
            // menuItem_ChatStatus_ChangeStatusText_WorkingRemotely
            //
            this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely.CanUseImageAsTemplate = false;
            this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely.Name = "menuItem_ChatStatus_ChangeStatusText_WorkingRemotely";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely, "menuItem_ChatStatus_ChangeStatusText_WorkingRemotely");
            this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely.Click += new System.EventHandler(this.menuItem_ChatStatus_ChangeStatusText_WorkingRemotely_Click);
            //
            // menuItem_ChatStatus_Separator2
            //
            this.menuItem_ChatStatus_Separator2.Name = "menuItem_ChatStatus_Separator2";
            resources.ApplyResources(this.menuItem_ChatStatus_Separator2, "menuItem_ChatStatus_Separator2");
            //
            // menuItem_ChatStatus_ChangeStatusText_Custom
            //
            this.menuItem_ChatStatus_ChangeStatusText_Custom.AllowImageInvert = false;
            this.menuItem_ChatStatus_ChangeStatusText_Custom.CanUseImageAsTemplate = false;
            this.menuItem_ChatStatus_ChangeStatusText_Custom.Name = "menuItem_ChatStatus_ChangeStatusText_Custom";
            resources.ApplyResources(this.menuItem_ChatStatus_ChangeStatusText_Custom, "menuItem_ChatStatus_ChangeStatusText_Custom");
            this.menuItem_ChatStatus_ChangeStatusText_Custom.Click += new System.EventHandler(this.menuItem_ChatStatus_ChangeStatusText_Custom_Click);
            //
            // menuItem_Tools_Splitter5
            //
            this.menuItem_Tools_Splitter5.Name = "menuItem_Tools_Splitter5";
            resources.ApplyResources(this.menuItem_Tools_Splitter5, "menuItem_Tools_Splitter5");
            //
            // menuItem_Tools_QRExport
            //
            this.menuItem_Tools_QRExport.Name = "menuItem_Tools_QRExport";
            resources.ApplyResources(this.menuItem_Tools_QRExport, "menuItem_Tools_QRExport");
            this.menuItem_Tools_QRExport.Click += new System.EventHandler(this.menuItem_Tools_QRExport_Click);
            //
            // formMain
            // 

            resources.ApplyResources(this, "$this");
            this.CaptionToolStrip = this.controlToolStrip_Caption;
            this.ShowIcon = false;
            this.Controls.Add(this.controlSearchHeader);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.controlToolStrip_Caption);
            this.HorizontallyCenteredButtons = true;
            this.KeyPreview = true;
            this.Name = "formMain";
            this.realPosition1.SetRestoreLocation(this, true);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.formMain_FormClosed);
            this.Controls.SetChildIndex(this.panel_Content, 0);
            this.Controls.SetChildIndex(this.controlToolStrip_Caption, 0);
            this.Controls.SetChildIndex(this.panelMain, 0);
            this.Controls.SetChildIndex(this.controlSearchHeader, 0);
            this.toolStrip_Center.ResumeLayout(false);
            this.toolStrip_Center.PerformLayout();
            this.controlPanelSwitcher1.ResumeLayout(false);
            this.panelNoItems.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.realPosition1)).EndInit();
            this.panelMain.ResumeLayout(false);
            this.panelMain.PerformLayout();
            this.contextMenu_Customize.ResumeLayout(false);
            this.controlToolStrip_Caption.ResumeLayout(false);
            this.controlToolStrip_Caption.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
    }
}
