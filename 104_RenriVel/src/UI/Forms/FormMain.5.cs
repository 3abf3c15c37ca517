/*
 * Builds part of the main form's menus and toolbar buttons: names items, applies resource
 * properties to most of them, nests submenus, sets Tag strings and attaches click handlers.
 */
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.ErrorReporter;
using RenriVel.HtmlOperations;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Settings;
using RenriVel.UI;
using RenriVel.IM;
using System.Net.Http.Headers;
using System.Timers;
using System.Text.Json;
namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
		/// <summary>
		/// The AI reply items share one click handler and differ only in their ReplyWithAI Tag, and
		/// a parent such as NotInterested carries its NotInterestedNever child's value.
		/// </summary>
		private void InitializeComponentPart4()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(formMain));
			// 
			// menuItem_Tools_QuickActions
			// 
			this.menuItem_Tools_QuickActions.Name = "menuItem_Tools_QuickActions";
			resources.ApplyResources(this.menuItem_Tools_QuickActions, "menuItem_Tools_QuickActions");
			this.menuItem_Tools_QuickActions.Click += new System.EventHandler(this.menuItem_Tools_QuickActions_Click);
			//
			// menuItem_Tools_Tags
			//
			this.menuItem_Tools_Tags.Name = "menuItem_Tools_Tags";
			resources.ApplyResources(this.menuItem_Tools_Tags, "menuItem_Tools_Tags");
			this.menuItem_Tools_Tags.Click += new System.EventHandler(this.menuItem_Tools_Categories_Click);
			// 
			// menuItem_Tools_Reminders
			// 
			this.menuItem_Tools_Reminders.Name = "menuItem_Tools_Reminders";
			resources.ApplyResources(this.menuItem_Tools_Reminders, "menuItem_Tools_Reminders");
			this.menuItem_Tools_Reminders.Click += new System.EventHandler(this.menuItem_Tools_Reminders_Click);
			//
			// menuItem_Tools_Splitter2
			//
			this.menuItem_Tools_Splitter2.Name = "menuItem_Tools_Splitter2";
			resources.ApplyResources(this.menuItem_Tools_Splitter2, "menuItem_Tools_Splitter2");
			this.menuItem_Tools_Splitter2.Tag = "win:hidden=true";
			// 
			// menuItem_Tools_Deduplicator
			// 
			this.menuItem_Tools_Deduplicator.Name = "menuItem_Tools_Deduplicator";
			this.menuItem_Tools_Deduplicator.Tag = "mac:global=true";
			resources.ApplyResources(this.menuItem_Tools_Deduplicator, "menuItem_Tools_Deduplicator");
			this.menuItem_Tools_Deduplicator.Click += new System.EventHandler(this.menuItem_Tools_Deduplicator_Click);
			//
			// menuItem_Tools_NaturalLanguageQuery
			//
			this.menuItem_Tools_NaturalLanguageQuery.Name = "menuItem_Tools_NaturalLanguageQuery";
			this.menuItem_Tools_NaturalLanguageQuery.Tag = "mac:global=true";
			resources.ApplyResources(this.menuItem_Tools_NaturalLanguageQuery, "menuItem_Tools_NaturalLanguageQuery");
			this.menuItem_Tools_NaturalLanguageQuery.Click += new System.EventHandler(this.menuItem_Tools_NaturalLanguageQuery_Click);
			//
			// menuItem_Tools_Splitter3
			//
			this.menuItem_Tools_Splitter3.Name = "menuItem_Tools_Splitter3";
			resources.ApplyResources(this.menuItem_Tools_Splitter3, "menuItem_Tools_Splitter3");
			//
			// menuItem_Tools_AutomaticReplies
			//
			this.menuItem_Tools_AutomaticReplies.Name = "menuItem_Tools_AutomaticReplies";
			this.menuItem_Tools_AutomaticReplies.Tag = "mac:global=true";
			resources.ApplyResources(this.menuItem_Tools_AutomaticReplies, "menuItem_Tools_AutomaticReplies");
			this.menuItem_Tools_AutomaticReplies.Click += new System.EventHandler(this.menuItem_Tools_AutomaticReplies_Click);
			//
			// menuItem_Tools_MailForwarder
			// 
			this.menuItem_Tools_MailForwarder.Name = "menuItem_Tools_MailForwarder";
			this.menuItem_Tools_MailForwarder.Tag = "mac:global=true";
			resources.ApplyResources(this.menuItem_Tools_MailForwarder, "menuItem_Tools_MailForwarder");
			this.menuItem_Tools_MailForwarder.Click += new System.EventHandler(this.menuItem_Tools_MailForwarder_Click);
			//
			// menuItem_Tools_Splitter4
			//
			this.menuItem_Tools_Splitter4.Name = "menuItem_Tools_Splitter4";
			resources.ApplyResources(this.menuItem_Tools_Splitter4, "menuItem_Tools_Splitter4");
            this.menuItem_Tools_Splitter4.Tag = "hidden=true";
            //
            // menuItem_Tools_Preferences
            //
            this.menuItem_Tools_Preferences.Name = "menuItem_Tools_Preferences";
			this.menuItem_Tools_Preferences.Tag = "hidden=true";
			resources.ApplyResources(this.menuItem_Tools_Preferences, "menuItem_Tools_Preferences");
			this.menuItem_Tools_Preferences.Click += new System.EventHandler(this.menuItem_Tools_Preferences_Click);
			//
			// menuItem_Tools_Accounts
			//
			this.menuItem_Tools_Accounts.Name = "menuItem_Tools_Accounts";
			this.menuItem_Tools_Accounts.Tag = "hidden=true";
			resources.ApplyResources(this.menuItem_Tools_Accounts, "menuItem_Tools_Accounts");
			this.menuItem_Tools_Accounts.Click += new System.EventHandler(this.menuItem_Tools_Accounts_Click);
			//
			// menuItem_Tools_DataAccounts
			//
			this.menuItem_Tools_DataAccounts.Name = "menuItem_Tools_DataAccounts";
			this.menuItem_Tools_DataAccounts.Tag = "hidden=true";
			resources.ApplyResources(this.menuItem_Tools_DataAccounts, "menuItem_Tools_DataAccounts");
			this.menuItem_Tools_DataAccounts.Click += new System.EventHandler(this.menuItem_Tools_DataAccounts_Click);
			//
			// menuItem_Tools_ThemeEditor 
			//
			this.menuItem_Tools_ThemeEditor.Name = "menuItem_Tools_ThemeEditor";
			resources.ApplyResources(this.menuItem_Tools_ThemeEditor, "menuItem_Tools_ThemeEditor");
			this.menuItem_Tools_ThemeEditor.Click += new System.EventHandler(this.menuItem_Tools_ThemeEditor_Click);
			// 
			// menuItem_Go
			// 
			this.menuItem_Go.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Go_Next,
			this.menuItem_Go_Previous,
			this.menuItem_Go_Today,
			this.menuItem_Go_CustomDate,
			this.menuItem_Go_QuickSwitchSplitter,
			this.menuItem_Go_QuickSwitch,
			this.menuItem_Go_Home});
			this.menuItem_Go.Name = "menuItem_Go";
			resources.ApplyResources(this.menuItem_Go, "menuItem_Go");
			// 
			// menuItem_Go_Next
			// 
			this.menuItem_Go_Next.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Go_Next_Message,
            this.menuItem_Go_Next_UnreadMessage});
			this.menuItem_Go_Next.Name = "menuItem_Go_Next";
			this.menuItem_Go_Next.Tag = "mail";
			resources.ApplyResources(this.menuItem_Go_Next, "menuItem_Go_Next");
			// 
			// menuItem_Go_Next_Message
			// 
			this.menuItem_Go_Next_Message.Name = "menuItem_Go_Next_Message";
			resources.ApplyResources(this.menuItem_Go_Next_Message, "menuItem_Go_Next_Message");
			this.menuItem_Go_Next_Message.Click += new System.EventHandler(this.menuItem_Go_Next_Message_Click);
			// 
			// menuItem_Go_Next_UnreadMessage
			// 
			this.menuItem_Go_Next_UnreadMessage.Name = "menuItem_Go_Next_UnreadMessage";
			resources.ApplyResources(this.menuItem_Go_Next_UnreadMessage, "menuItem_Go_Next_UnreadMessage");
			this.menuItem_Go_Next_UnreadMessage.Click += new System.EventHandler(this.menuItem_Go_Next_UnreadMessage_Click);
			// 
			// menuItem_Go_Previous
			// 
			this.menuItem_Go_Previous.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItem_Go_Previous_Message,
            this.menuItem_Go_Previous_UnreadMessage});
			this.menuItem_Go_Previous.Name = "menuItem_Go_Previous";
			this.menuItem_Go_Previous.Tag = "mail";
			resources.ApplyResources(this.menuItem_Go_Previous, "menuItem_Go_Previous");
			// 
			// menuItem_Go_Previous_Message
			// 
			this.menuItem_Go_Previous_Message.Name = "menuItem_Go_Previous_Message";
			resources.ApplyResources(this.menuItem_Go_Previous_Message, "menuItem_Go_Previous_Message");
			this.menuItem_Go_Previous_Message.Click += new System.EventHandler(this.menuItem_Go_Previous_Message_Click);
			// 
			// menuItem_Go_Previous_UnreadMessage
			// 
			this.menuItem_Go_Previous_UnreadMessage.Name = "menuItem_Go_Previous_UnreadMessage";
			resources.ApplyResources(this.menuItem_Go_Previous_UnreadMessage, "menuItem_Go_Previous_UnreadMessage");
			this.menuItem_Go_Previous_UnreadMessage.Click += new System.EventHandler(this.menuItem_Go_Previous_UnreadMessage_Click);
			// 
			// menuItem_Go_Today
			// 
			this.menuItem_Go_Today.Name = "menuItem_Go_Today";
			resources.ApplyResources(this.menuItem_Go_Today, "menuItem_Go_Today");
			this.menuItem_Go_Today.Tag = "event";
			this.menuItem_Go_Today.Click += new System.EventHandler(this.menuItem_Go_Today_Click);
			// 
			// menuItem_Go_CustomDate
			// 
			this.menuItem_Go_CustomDate.Name = "menuItem_Go_CustomDate";
			resources.ApplyResources(this.menuItem_Go_CustomDate, "menuItem_Go_CustomDate");
			this.menuItem_Go_CustomDate.Tag = "event";
			this.menuItem_Go_CustomDate.Click += new System.EventHandler(this.menuItem_Go_CustomDate_Click);
			// 
			// menuItem_Go_QuickSwitchSplitter
			// 
			this.menuItem_Go_QuickSwitchSplitter.Name = "menuItem_Go_QuickSwitchSplitter";
			this.menuItem_Go_QuickSwitchSplitter.Tag = "mail,event";
			resources.ApplyResources(this.menuItem_Go_QuickSwitchSplitter, "menuItem_Go_QuickSwitchSplitter");
			// 
			// menuItem_Go_QuickSwitch
			// 
			this.menuItem_Go_QuickSwitch.Name = "menuItem_Go_QuickSwitch";
			resources.ApplyResources(this.menuItem_Go_QuickSwitch, "menuItem_Go_QuickSwitch");
			this.menuItem_Go_QuickSwitch.Tag = "mail,event,task,contact,note,chat";
			this.menuItem_Go_QuickSwitch.Click += new System.EventHandler(this.menuItem_Go_QuickSwitch_Click);
			// 
			// menuItem_Go_Home
			// 
			this.menuItem_Go_Home.Name = "menuItem_Go_Home";
			resources.ApplyResources(this.menuItem_Go_Home, "menuItem_Go_Home");
			this.menuItem_Go_Home.Click += new System.EventHandler(this.menuItem_Go_Home_Click);
			// 
			// menuItem_Help
			// 
			this.menuItem_Help.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Help_Content,
			this.menuItem_Help_Faq,
			this.menuItem_Help_VideoTutorials,
			this.menuItem_Help_Blog,
			this.menuItem_Help_OpenForum,
			this.menuItem_Help_LicenseSeparator,
			this.menuItem_Help_BuyPRO,
			this.menuItem_Help_License,
			this.menuItem_Help_MSBuySubscription,
			this.menuItem_Help_MSChangeSubscription,
			this.menuItem_Help_GetSupport,
			this.menuItem_Help_SendFeedback,
			this.menuItem_Help_LogSeparator,
			this.menuItem_Help_OpenLogDirectory,
			this.menuItem_Help_Profile,
			this.menuItem_Help_DumpHeap,
			this.menuItem_Help_TermsOfUseSeparator,
			this.menuItem_Help_TermsOfUse,
			this.menuItem_Help_PrivacyPolicy,
			this.menuItem_Help_ShareWithFriendsSeparator,
			this.menuItem_Help_ShareWithFriends,
			this.menuItem_Help_AboutSeparator,
			this.menuItem_Help_About});
			this.menuItem_Help.Name = "menuItem_Help";
			resources.ApplyResources(this.menuItem_Help, "menuItem_Help");
			this.menuItem_Help.DropDownOpening += new System.EventHandler(this.menuItem_Help_DropDownOpening);
			// 
			// menuItem_Help_Content
			// 
			this.menuItem_Help_Content.Name = "menuItem_Help_Content";
			resources.ApplyResources(this.menuItem_Help_Content, "menuItem_Help_Content");
			this.menuItem_Help_Content.Click += new System.EventHandler(this.menuItem_Help_Content_Click);
			// 
			// menuItem_Help_Faq
			// 
			this.menuItem_Help_Faq.Name = "menuItem_Help_Faq";
			resources.ApplyResources(this.menuItem_Help_Faq, "menuItem_Help_Faq");
			this.menuItem_Help_Faq.Click += new System.EventHandler(this.menuItem_Help_Faq_Click);
			// 
			// menuItem_Help_VideoTutorials
			// 
			this.menuItem_Help_VideoTutorials.Name = "menuItem_Help_VideoTutorials";
			resources.ApplyResources(this.menuItem_Help_VideoTutorials, "menuItem_Help_VideoTutorials");
			this.menuItem_Help_VideoTutorials.Click += new System.EventHandler(this.menuItem_Help_VideoTutorials_Click);
			// 
			// menuItem_Help_Blog
			// 
			this.menuItem_Help_Blog.Name = "menuItem_Help_Blog";
			resources.ApplyResources(this.menuItem_Help_Blog, "menuItem_Help_Blog");
			this.menuItem_Help_Blog.Click += new System.EventHandler(this.menuItem_Help_Blog_Click);
			// 
			// menuItem_Help_LicenseSeparator
			// 
			this.menuItem_Help_LicenseSeparator.Name = "menuItem_Help_LicenseSeparator";
			resources.ApplyResources(this.menuItem_Help_LicenseSeparator, "menuItem_Help_LicenseSeparator");
			// 
			// menuItem_Help_BuyPRO
			// 
			this.menuItem_Help_BuyPRO.Name = "menuItem_Help_BuyPRO";
			resources.ApplyResources(this.menuItem_Help_BuyPRO, "menuItem_Help_BuyPRO");
			this.menuItem_Help_BuyPRO.Click += new System.EventHandler(this.menuItem_Help_BuyPRO_Click);
			// 
			// menuItem_Help_License
			// 
			this.menuItem_Help_License.Name = "menuItem_Help_License";
			resources.ApplyResources(this.menuItem_Help_License, "menuItem_Help_License");
			this.menuItem_Help_License.Click += new System.EventHandler(this.menuItem_Help_License_Click);
			// 
			// menuItem_Help_MSBuySubscription
			// 
			this.menuItem_Help_MSBuySubscription.Name = "menuItem_Help_MSBuySubscription";
			resources.ApplyResources(this.menuItem_Help_MSBuySubscription, "menuItem_Help_MSBuySubscription");
			this.menuItem_Help_MSBuySubscription.Click += new System.EventHandler(this.menuItem_Help_MSBuySubscription_Click);
			// 
			// menuItem_Help_MSChangeSubscription
			// 
			this.menuItem_Help_MSChangeSubscription.Name = "menuItem_Help_MSChangeSubscription";
			resources.ApplyResources(this.menuItem_Help_MSChangeSubscription, "menuItem_Help_MSChangeSubscription");
			this.menuItem_Help_MSChangeSubscription.Click += new System.EventHandler(this.menuItem_Help_MSChangeSubscription_Click);
			// 
			// menuItem_Help_OpenForum
			// 
			this.menuItem_Help_OpenForum.Name = "menuItem_Help_OpenForum";
			resources.ApplyResources(this.menuItem_Help_OpenForum, "menuItem_Help_OpenForum");
			this.menuItem_Help_OpenForum.Click += new System.EventHandler(this.menuItem_Help_OpenForum_Click);
			// 
			// menuItem_Help_TermsOfUseSeparator
			// 
			this.menuItem_Help_TermsOfUseSeparator.Name = "menuItem_Help_TermsOfUseSeparator";
			resources.ApplyResources(this.menuItem_Help_TermsOfUseSeparator, "menuItem_Help_TermsOfUseSeparator");
			// 
			// menuItem_Help_TermsOfUse
			// 
			this.menuItem_Help_TermsOfUse.Name = "menuItem_Help_TermsOfUse";
			resources.ApplyResources(this.menuItem_Help_TermsOfUse, "menuItem_Help_TermsOfUse");
			this.menuItem_Help_TermsOfUse.Click += new System.EventHandler(this.menuItem_Help_TermsOfUse_Click);
			// 
			// menuItem_Help_PrivacyPolicy
			// 
			this.menuItem_Help_PrivacyPolicy.Name = "menuItem_Help_PrivacyPolicy";
			resources.ApplyResources(this.menuItem_Help_PrivacyPolicy, "menuItem_Help_PrivacyPolicy");
			this.menuItem_Help_PrivacyPolicy.Click += new System.EventHandler(this.menuItem_Help_PrivacyPolicy_Click);
			// 
			// menuItem_Help_GetSupport
			// 
			this.menuItem_Help_GetSupport.Name = "menuItem_Help_GetSupport";
			resources.ApplyResources(this.menuItem_Help_GetSupport, "menuItem_Help_GetSupport");
			this.menuItem_Help_GetSupport.Click += new System.EventHandler(this.menuItem_Help_GetSupport_Click);
			// 
			// menuItem_Help_SendFeedback
			// 
			this.menuItem_Help_SendFeedback.Name = "menuItem_Help_SendFeedback";
			resources.ApplyResources(this.menuItem_Help_SendFeedback, "menuItem_Help_SendFeedback");
			this.menuItem_Help_SendFeedback.Click += new System.EventHandler(this.menuItem_Help_SendFeedback_Click);
			// 
			// menuItem_Help_ShareWithFriendsSeparator
			// 
			this.menuItem_Help_ShareWithFriendsSeparator.Name = "menuItem_Help_ShareWithFriendsSeparator";
			resources.ApplyResources(this.menuItem_Help_ShareWithFriendsSeparator, "menuItem_Help_ShareWithFriendsSeparator");
			// 
			// menuItem_Help_ShareWithFriends
			// 
			this.menuItem_Help_ShareWithFriends.Name = "menuItem_Help_ShareWithFriends";
			resources.ApplyResources(this.menuItem_Help_ShareWithFriends, "menuItem_Help_ShareWithFriends");
			this.menuItem_Help_ShareWithFriends.Click += new System.EventHandler(this.menuItem_Help_ShareWithFriends_Click);
			// 
			// menuItem_Help_LogSeparator
			// 
			this.menuItem_Help_LogSeparator.Name = "menuItem_Help_LogSeparator";
			resources.ApplyResources(this.menuItem_Help_LogSeparator, "menuItem_Help_LogSeparator");
			// 
			// menuItem_Help_OpenLogDirectory
			// 
			this.menuItem_Help_OpenLogDirectory.Name = "menuItem_Help_OpenLogDirectory";
			this.menuItem_Help_OpenLogDirectory.Click += new System.EventHandler(this.menuItem_Help_OpenLogDirectory_Click);
			// 
			// menuItem_Help_Profile
			// 
			this.menuItem_Help_Profile.Name = "menuItem_Help_Profile";
			this.menuItem_Help_Profile.Click += new System.EventHandler(this.menuItem_Help_Profile_Click);
			// 
			// menuItem_Help_DumpHeap
			// 
			this.menuItem_Help_DumpHeap.Name = "menuItem_Help_DumpHeap";
			this.menuItem_Help_DumpHeap.Click += new System.EventHandler(this.menuItem_Help_DumpHeap_Click);
			// 
			// menuItem_Help_AboutSeparator
			// 
			this.menuItem_Help_AboutSeparator.Name = "menuItem_Help_AboutSeparator";
			resources.ApplyResources(this.menuItem_Help_AboutSeparator, "menuItem_Help_AboutSeparator");
			// 
			// menuItem_Help_About
			// 
			this.menuItem_Help_About.Name = "menuItem_Help_About";
			resources.ApplyResources(this.menuItem_Help_About, "menuItem_Help_About");
			this.menuItem_Help_About.Click += new System.EventHandler(this.menuItem_Help_About_Click);
			//
			// menuSeparator5
			//
			this.menuSeparator5.Name = "menuSeparator5";
			resources.ApplyResources(this.menuSeparator5, "menuSeparator5");
			//
			// menuItem_Exit
			//
			this.menuItem_Exit.Name = "menuItem_Exit";
			resources.ApplyResources(this.menuItem_Exit, "menuItem_Exit");
			this.menuItem_Exit.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
			//
			// menuItem_Edit_Splitter3
			//
			this.menuItem_Edit_Splitter3.Name = "menuItem_Edit_Splitter3";
			resources.ApplyResources(this.menuItem_Edit_Splitter3, "menuItem_Edit_Splitter3");
			this.menuItem_Edit_Splitter3.Tag = "mail,event,task,contact";
			//
			// menuItem_New_Mail
			//
			this.menuItem_New_Mail.Name = "menuItem_New_Mail";
			this.menuItem_New_Mail.Tag = "mac:global=true";
			resources.ApplyResources(this.menuItem_New_Mail, "menuItem_New_Mail");
			this.menuItem_New_Mail.Click += new System.EventHandler(this.menuItem_New_Mail_Click);
			//
			// menuItem_New_Event
			//
			this.menuItem_New_Event.Name = "menuItem_New_Event";
			resources.ApplyResources(this.menuItem_New_Event, "menuItem_New_Event");
			this.menuItem_New_Event.Click += new System.EventHandler(this.menuItem_New_Event_Click);
			//
			// menuItem_New_Task
			//
			this.menuItem_New_Task.Name = "menuItem_New_Task";
			resources.ApplyResources(this.menuItem_New_Task, "menuItem_New_Task");
			this.menuItem_New_Task.Click += new System.EventHandler(this.menuItem_File_New_Task_Click);
			//
			// menuItem_New_Contact
			//
			this.menuItem_New_Contact.Name = "menuItem_New_Contact";
			resources.ApplyResources(this.menuItem_New_Contact, "menuItem_New_Contact");
			this.menuItem_New_Contact.Click += new System.EventHandler(this.menuItem_New_Contact_Click);
			//
			// menuItem_New_DistributionList
			//
			this.menuItem_New_DistributionList.Name = "menuItem_New_DistributionList";
			resources.ApplyResources(this.menuItem_New_DistributionList, "menuItem_New_DistributionList");
			this.menuItem_New_DistributionList.Click += new System.EventHandler(this.menuItem_New_DistributionList_Click);
			//
			// menuItem_New_Note
			//
			this.menuItem_New_Note.Name = "menuItem_New_Note";
			resources.ApplyResources(this.menuItem_New_Note, "menuItem_New_Note");
			this.menuItem_New_Note.Click += new System.EventHandler(this.menuItem_New_Note_Click);
			//
			// menuItem_New_OnlineMeeting
			//
			this.menuItem_New_OnlineMeeting.Name = "menuItem_New_OnlineMeeting";
			resources.ApplyResources(this.menuItem_New_OnlineMeeting, "menuItem_New_OnlineMeeting");
			this.menuItem_New_OnlineMeeting.Click += new System.EventHandler(this.menuItem_New_OnlineMeeting_Click);
			//
			// menuItem_New_ChatMessage
			//
			this.menuItem_New_ChatMessage.Name = "menuItem_New_ChatMessage";
			resources.ApplyResources(this.menuItem_New_ChatMessage, "menuItem_New_ChatMessage");
			this.menuItem_New_ChatMessage.Click += new System.EventHandler(this.menuItem_New_ChatMessage_Click);
			//
			// menuItem_New_ChatChannel
			//
			this.menuItem_New_ChatChannel.Name = "menuItem_New_ChatChannel";
			resources.ApplyResources(this.menuItem_New_ChatChannel, "menuItem_New_ChatChannel");
			this.menuItem_New_ChatChannel.Click += new System.EventHandler(this.menuItem_New_ChatChannel_Click);
			//
			// stripButton_Refresh
			//
			this.stripButton_Refresh.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Refresh_ShowOperations,
				this.menuItem_Refresh_Separator1,
				this.menuItem_Refresh_SendAndReceiveAll,
				this.menuItem_Refresh_ReceiveAll,
				this.menuItem_Refresh_SendAll,
				this.menuItem_Refresh_Separator2});
			resources.ApplyResources(this.stripButton_Refresh, "stripButton_Refresh");
			this.stripButton_Refresh.Name = "stripButton_Refresh";
			this.stripButton_Refresh.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButton_Refresh_DropDownOpening);
			this.stripButton_Refresh.Click += new System.EventHandler(this.stripButton_Refresh_Click);
			// 
			// menuItem_Refresh_ShowOperations
			// 
			this.menuItem_Refresh_ShowOperations.Name = "menuItem_Refresh_ShowOperations";
			resources.ApplyResources(this.menuItem_Refresh_ShowOperations, "menuItem_Refresh_ShowOperations");
			this.menuItem_Refresh_ShowOperations.Click += new System.EventHandler(this.menuItem_Refresh_ShowOperations_Click);
			//
			// menuItem_Refresh_Separator1
			//
			this.menuItem_Refresh_Separator1.Name = "menuItem_Refresh_Separator1";
			resources.ApplyResources(this.menuItem_Refresh_Separator1, "menuItem_Refresh_Separator1");
			//
			// menuItem_Refresh_SendAndReceiveAll
			//
			this.menuItem_Refresh_SendAndReceiveAll.Name = "menuItem_Refresh_SendAndReceiveAll";
			resources.ApplyResources(this.menuItem_Refresh_SendAndReceiveAll, "menuItem_Refresh_SendAndReceiveAll");
			this.menuItem_Refresh_SendAndReceiveAll.Click += new System.EventHandler(this.menuItem_SendAndReceiveAll_Click);
			//
			// menuItem_Refresh_ReceiveAll
			//
			this.menuItem_Refresh_ReceiveAll.Name = "menuItem_Refresh_ReceiveAll";
			resources.ApplyResources(this.menuItem_Refresh_ReceiveAll, "menuItem_Refresh_ReceiveAll");
			this.menuItem_Refresh_ReceiveAll.Click += new System.EventHandler(this.menuItem_ReceiveAll_Click);
			//
			// menuItem_Refresh_SendAll
			//
			this.menuItem_Refresh_SendAll.Name = "menuItem_Refresh_SendAll";
			resources.ApplyResources(this.menuItem_Refresh_SendAll, "menuItem_Refresh_SendAll");
			this.menuItem_Refresh_SendAll.Click += new System.EventHandler(this.menuItem_SendAll_Click);
			//
			// menuItem_Refresh_Separator2
			//
			this.menuItem_Refresh_Separator2.Name = "menuItem_Refresh_Separator2";
			resources.ApplyResources(this.menuItem_Refresh_Separator2, "menuItem_Refresh_Separator2");
			//
			// stripButton_Operations
			//
			this.stripButton_Operations.AllowImageInvert = false;
			resources.ApplyResources(this.stripButton_Operations, "stripButton_Operations");
			this.stripButton_Operations.Name = "stripButton_Operations";
			this.stripButton_Operations.Visibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;
			this.stripButton_Operations.Click += new System.EventHandler(this.stripButton_Operations_Click);
			//
			// contextMenu_Customize
			//
			this.contextMenu_Customize.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Customize_Customize});
			this.contextMenu_Customize.Name = "contextMenu_Customize";
			resources.ApplyResources(this.contextMenu_Customize, "contextMenu_Customize");
			this.contextMenu_Customize.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Customize_Opening);
			// 
			// menuItem_Customize_Customize
			// 
			this.menuItem_Customize_Customize.Name = "menuItem_Customize_Customize";
			resources.ApplyResources(this.menuItem_Customize_Customize, "menuItem_Customize_Customize");
			this.menuItem_Customize_Customize.Click += new System.EventHandler(this.toolStripMenuItem_Customize_Click);
			// 
			// stripButton_Save
			// 
			this.stripButton_Save.Command = FormMainCommand.Save;
			resources.ApplyResources(this.stripButton_Save, "stripButton_Save");
			this.stripButton_Save.GroupKey = "note";
			this.stripButton_Save.Name = "stripButton_Save";
			this.stripButton_Save.Tag = "note";
			// 
			// stripButton_Reply
			// 
			this.stripButton_Reply.Command = FormMainCommand.Reply;
			this.stripButton_Reply.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Reply_ReplyAll,
			this.menuItem_Reply_ReplyWithAI,
			this.menuItem_Reply_ReplyWithQuickText});
			this.stripButton_Reply.GroupKey = "mail";
			resources.ApplyResources(this.stripButton_Reply, "stripButton_Reply");
			this.stripButton_Reply.Name = "stripButton_Reply";
			this.stripButton_Reply.Tag = "mail";
			// 
			// menuItem_Reply_ReplyAll
			// 
			this.menuItem_Reply_ReplyAll.Name = "menuItem_Reply_ReplyAll";
			resources.ApplyResources(this.menuItem_Reply_ReplyAll, "menuItem_Reply_ReplyAll");
			this.menuItem_Reply_ReplyAll.Click += new System.EventHandler(this.menuItem_Reply_ReplyAll_Click);
			// 
			// menuItem_Reply_ReplyWithAI
			// 
			this.menuItem_Reply_ReplyWithAI.Name = "menuItem_Reply_ReplyWithAI";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI, "menuItem_Reply_ReplyWithAI");
			this.menuItem_Reply_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Reply_ReplyWithAI_Reply,
				this.menuItem_Reply_ReplyWithAI_ReplyWithPrompt,
				this.menuItem_Reply_ReplyWithAI_ThankYou,
				this.menuItem_Reply_ReplyWithAI_NotInterested,
				this.menuItem_Reply_ReplyWithAI_TellMeMore,
				this.menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse});
			this.menuItem_Reply_ReplyWithAI.Tag = ReplyWithAI.Reply;
			this.menuItem_Reply_ReplyWithAI.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_Reply
			// 
			this.menuItem_Reply_ReplyWithAI_Reply.Name = "menuItem_Reply_ReplyWithAI_Reply";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_Reply, "menuItem_Reply_ReplyWithAI_Reply");
			this.menuItem_Reply_ReplyWithAI_Reply.Tag = ReplyWithAI.Reply;
			this.menuItem_Reply_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_ReplyWithPrompt
			// 
			this.menuItem_Reply_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_Reply_ReplyWithAI_ReplyWithPrompt";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_ReplyWithPrompt, "menuItem_Reply_ReplyWithAI_ReplyWithPrompt");
			this.menuItem_Reply_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithPrompt_Click);
			// 
			// menuItem_Reply_ReplyWithAI_ThankYou
			// 
			this.menuItem_Reply_ReplyWithAI_ThankYou.Name = "menuItem_Reply_ReplyWithAI_ThankYou";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_ThankYou, "menuItem_Reply_ReplyWithAI_ThankYou");
			this.menuItem_Reply_ReplyWithAI_ThankYou.Tag = ReplyWithAI.ThankYou;
			this.menuItem_Reply_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_TellMeMore
			// 
			this.menuItem_Reply_ReplyWithAI_TellMeMore.Name = "menuItem_Reply_ReplyWithAI_TellMeMore";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_TellMeMore, "menuItem_Reply_ReplyWithAI_TellMeMore");
			this.menuItem_Reply_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested,
				this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure});
			this.menuItem_Reply_ReplyWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_Reply_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_TellMeMore_Interested
			// 
			this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Reply_ReplyWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested, "menuItem_Reply_ReplyWithAI_TellMeMore_Interested");
			this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_TellMeMore_NotSure
			// 
			this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Reply_ReplyWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure, "menuItem_Reply_ReplyWithAI_TellMeMore_NotSure");
			this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.TellMeMoreNotSure;
			this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_NotInterested
			// 
			this.menuItem_Reply_ReplyWithAI_NotInterested.Name = "menuItem_Reply_ReplyWithAI_NotInterested";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_NotInterested, "menuItem_Reply_ReplyWithAI_NotInterested");
			this.menuItem_Reply_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime,
				this.menuItem_Reply_ReplyWithAI_NotInterested_Never});
			this.menuItem_Reply_ReplyWithAI_NotInterested.Tag = ReplyWithAI.NotInterestedNever;
			this.menuItem_Reply_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime
			// 
			this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime");
			this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Tag = ReplyWithAI.NotInterestedMaybeNextTime;
			this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_NotInterested_Never
			// 
			this.menuItem_Reply_ReplyWithAI_NotInterested_Never.Name = "menuItem_Reply_ReplyWithAI_NotInterested_Never";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_NotInterested_Never, "menuItem_Reply_ReplyWithAI_NotInterested_Never");
			this.menuItem_Reply_ReplyWithAI_NotInterested_Never.Tag = ReplyWithAI.NotInterestedNever;
			this.menuItem_Reply_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse
			// 
			this.menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse");
			this.menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse.Tag = ReplyWithAI.ResolveWithSomeoneElse;
			this.menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithQuickText
			// 
			this.menuItem_Reply_ReplyWithQuickText.Name = "menuItem_Reply_ReplyWithQuickText";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithQuickText, "menuItem_Reply_ReplyWithQuickText");
			this.menuItem_Reply_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				new System.Windows.Forms.ToolStripMenuItem("-")});
			this.menuItem_Reply_ReplyWithQuickText.DropDownOpening += new System.EventHandler(this.ReplyWithQuickTextsOpening);
			// 
			// stripButton_ReplyAll
			// 
			this.stripButton_ReplyAll.Command = FormMainCommand.ReplyAll;
			this.stripButton_ReplyAll.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				   this.menuItem_ReplyAll_ReplyWithAI,
				   this.menuItem_ReplyAll_ReplyWithQuickText});
			this.stripButton_ReplyAll.GroupKey = "mail";
			resources.ApplyResources(this.stripButton_ReplyAll, "stripButton_ReplyAll");
			this.stripButton_ReplyAll.Name = "stripButton_ReplyAll";
			this.stripButton_ReplyAll.Tag = "mail";
			//
			// menuItem_ReplyAll_ReplyWithAI
			//
			this.menuItem_ReplyAll_ReplyWithAI.Name = "menuItem_ReplyAll_ReplyWithAI";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI, "menuItem_ReplyAll_ReplyWithAI");
			this.menuItem_ReplyAll_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				   this.menuItem_ReplyAll_ReplyWithAI_Reply,
				   this.menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt,
				   this.menuItem_ReplyAll_ReplyWithAI_ThankYou,
				   this.menuItem_ReplyAll_ReplyWithAI_NotInterested,
				   this.menuItem_ReplyAll_ReplyWithAI_TellMeMore,
				   this.menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse});
			this.menuItem_ReplyAll_ReplyWithAI.Tag = ReplyWithAI.Reply;
			this.menuItem_ReplyAll_ReplyWithAI.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_Reply
			//
			this.menuItem_ReplyAll_ReplyWithAI_Reply.Name = "menuItem_ReplyAll_ReplyWithAI_Reply";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_Reply, "menuItem_ReplyAll_ReplyWithAI_Reply");
			this.menuItem_ReplyAll_ReplyWithAI_Reply.Tag = ReplyWithAI.Reply;
			this.menuItem_ReplyAll_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt
			//
			this.menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt, "menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt");
			this.menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithPrompt_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_ThankYou
			//
			this.menuItem_ReplyAll_ReplyWithAI_ThankYou.Name = "menuItem_ReplyAll_ReplyWithAI_ThankYou";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_ThankYou, "menuItem_ReplyAll_ReplyWithAI_ThankYou");
			this.menuItem_ReplyAll_ReplyWithAI_ThankYou.Tag = ReplyWithAI.ThankYou;
			this.menuItem_ReplyAll_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_TellMeMore
			//
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore.Name = "menuItem_ReplyAll_ReplyWithAI_TellMeMore";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_TellMeMore, "menuItem_ReplyAll_ReplyWithAI_TellMeMore");
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				   this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested,
				   this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure});
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested
			//
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested, "menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested");
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure
			//
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure, "menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure");
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.TellMeMoreNotSure;
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_NotInterested
			//
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.Name = "menuItem_ReplyAll_ReplyWithAI_NotInterested";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_NotInterested, "menuItem_ReplyAll_ReplyWithAI_NotInterested");
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				   this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime,
				   this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never});
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.Tag = ReplyWithAI.NotInterestedNever;
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime
			//
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime");
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Tag = ReplyWithAI.NotInterestedMaybeNextTime;
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_NotInterested_Never
			//
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never.Name = "menuItem_ReplyAll_ReplyWithAI_NotInterested_Never";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never, "menuItem_ReplyAll_ReplyWithAI_NotInterested_Never");
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never.Tag = ReplyWithAI.NotInterestedNever;
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse
			//
			this.menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse");
			this.menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Tag = ReplyWithAI.ResolveWithSomeoneElse;
			this.menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithQuickText
			//
			this.menuItem_ReplyAll_ReplyWithQuickText.Name = "menuItem_ReplyAll_ReplyWithQuickText";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithQuickText, "menuItem_ReplyAll_ReplyWithQuickText");
			this.menuItem_ReplyAll_ReplyWithQuickText.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				new System.Windows.Forms.ToolStripMenuItem("-")});
			this.menuItem_ReplyAll_ReplyWithQuickText.DropDownOpening += new System.EventHandler(this.ReplyAllWithQuickTextsOpening);
			//
			// stripButton_Forward
			//
			this.stripButton_Forward.Command = FormMainCommand.Forward;
			this.stripButton_Forward.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Forward_Forward,
				this.menuItem_Forward_ForwardAsAttachment,
				this.menuItem_Forward_ForwardAsOriginal,
				this.menuItem_Forward_Resend});
			this.stripButton_Forward.GroupKey = "mailNote";
			resources.ApplyResources(this.stripButton_Forward, "stripButton_Forward");
			this.stripButton_Forward.Name = "stripButton_Forward";
			this.stripButton_Forward.Tag = "mail;note";
			//
			// menuItem_Forward_Forward
			//
			this.menuItem_Forward_Forward.Name = "menuItem_Forward_Forward";
			resources.ApplyResources(this.menuItem_Forward_Forward, "menuItem_Forward_Forward");
			this.menuItem_Forward_Forward.Click += new System.EventHandler(this.menuItem_ForwardAppended_Click);
			//
			// menuItem_Forward_ForwardAsAttachment
			//
			this.menuItem_Forward_ForwardAsAttachment.Name = "menuItem_Forward_ForwardAsAttachment";
			resources.ApplyResources(this.menuItem_Forward_ForwardAsAttachment, "menuItem_Forward_ForwardAsAttachment");
			this.menuItem_Forward_ForwardAsAttachment.Click += new System.EventHandler(this.menuItem_ForwardAsAttachment_Click);
			//
			// menuItem_Forward_ForwardAsOriginal
			//
			this.menuItem_Forward_ForwardAsOriginal.Name = "menuItem_Forward_ForwardAsOriginal";
			resources.ApplyResources(this.menuItem_Forward_ForwardAsOriginal, "menuItem_Forward_ForwardAsOriginal");
			this.menuItem_Forward_ForwardAsOriginal.Click += new System.EventHandler(this.menuItem_ForwardAsOriginal_Click);
			//
			// menuItem_Forward_Resend
			//
			this.menuItem_Forward_Resend.Name = "menuItem_Forward_Resend";
			resources.ApplyResources(this.menuItem_Forward_Resend, "menuItem_Forward_Resend");
			this.menuItem_Forward_Resend.Click += new System.EventHandler(this.menuItem_Forward_Resend_Click);
			//
			// stripButton_ReplyWithAI
			//
			this.stripButton_ReplyWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_ReplyWithAI_Reply,
				this.menuItem_ReplyWithAI_ReplyWithPrompt,
				this.menuItem_ReplyWithAI_ThankYou,
				this.menuItem_ReplyWithAI_NotInterested,
				this.menuItem_ReplyWithAI_TellMeMore,
				this.menuItem_ReplyWithAI_ResolveWithSomeoneElse});
			this.stripButton_ReplyWithAI.GroupKey = "mail";
			resources.ApplyResources(this.stripButton_ReplyWithAI, "stripButton_ReplyWithAI");
			this.stripButton_ReplyWithAI.Name = "stripButton_ReplyWithAI";
			this.stripButton_ReplyWithAI.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
			this.stripButton_ReplyWithAI.Tag = "mail";
			this.stripButton_ReplyWithAI.Click += new System.EventHandler(this.stripButton_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_Reply
			//
			this.menuItem_ReplyWithAI_Reply.Name = "menuItem_ReplyWithAI_Reply";
			resources.ApplyResources(this.menuItem_ReplyWithAI_Reply, "menuItem_ReplyWithAI_Reply");
			this.menuItem_ReplyWithAI_Reply.Tag = ReplyWithAI.Reply;
			this.menuItem_ReplyWithAI_Reply.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_ReplyWithPrompt
			//
			this.menuItem_ReplyWithAI_ReplyWithPrompt.Name = "menuItem_ReplyWithAI_ReplyWithPrompt";
			resources.ApplyResources(this.menuItem_ReplyWithAI_ReplyWithPrompt, "menuItem_ReplyWithAI_ReplyWithPrompt");
			this.menuItem_ReplyWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithPrompt_Click);
			//
			// menuItem_ReplyWithAI_ThankYou
			//
			this.menuItem_ReplyWithAI_ThankYou.Name = "menuItem_ReplyWithAI_ThankYou";
			resources.ApplyResources(this.menuItem_ReplyWithAI_ThankYou, "menuItem_ReplyWithAI_ThankYou");
			this.menuItem_ReplyWithAI_ThankYou.Tag = ReplyWithAI.ThankYou;
			this.menuItem_ReplyWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_TellMeMore
			//
			this.menuItem_ReplyWithAI_TellMeMore.Name = "menuItem_ReplyWithAI_TellMeMore";
			resources.ApplyResources(this.menuItem_ReplyWithAI_TellMeMore, "menuItem_ReplyWithAI_TellMeMore");
			this.menuItem_ReplyWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_ReplyWithAI_TellMeMore_Interested,
				this.menuItem_ReplyWithAI_TellMeMore_NotSure});
			this.menuItem_ReplyWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_TellMeMore_Interested
			//
			this.menuItem_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_ReplyWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_ReplyWithAI_TellMeMore_Interested, "menuItem_ReplyWithAI_TellMeMore_Interested");
			this.menuItem_ReplyWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_TellMeMore_NotSure
			//
			this.menuItem_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_ReplyWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_ReplyWithAI_TellMeMore_NotSure, "menuItem_ReplyWithAI_TellMeMore_NotSure");
			this.menuItem_ReplyWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.TellMeMoreNotSure;
			this.menuItem_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_NotInterested
			//
			this.menuItem_ReplyWithAI_NotInterested.Name = "menuItem_ReplyWithAI_NotInterested";
			resources.ApplyResources(this.menuItem_ReplyWithAI_NotInterested, "menuItem_ReplyWithAI_NotInterested");
			this.menuItem_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime,
				this.menuItem_ReplyWithAI_NotInterested_Never});
			this.menuItem_ReplyWithAI_NotInterested.Tag = ReplyWithAI.NotInterestedNever;
			this.menuItem_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_NotInterested_MaybeNextTime
			//
			this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_ReplyWithAI_NotInterested_MaybeNextTime";
			resources.ApplyResources(this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_ReplyWithAI_NotInterested_MaybeNextTime");
			this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime.Tag = ReplyWithAI.NotInterestedMaybeNextTime;
			this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_NotInterested_Never
			//
			this.menuItem_ReplyWithAI_NotInterested_Never.Name = "menuItem_ReplyWithAI_NotInterested_Never";
			resources.ApplyResources(this.menuItem_ReplyWithAI_NotInterested_Never, "menuItem_ReplyWithAI_NotInterested_Never");
			this.menuItem_ReplyWithAI_NotInterested_Never.Tag = ReplyWithAI.NotInterestedNever;
			this.menuItem_ReplyWithAI_NotInterested_Never.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_ResolveWithSomeoneElse
			//
			this.menuItem_ReplyWithAI_ResolveWithSomeoneElse.Name = "menuItem_ReplyWithAI_ResolveWithSomeoneElse";
			resources.ApplyResources(this.menuItem_ReplyWithAI_ResolveWithSomeoneElse, "menuItem_ReplyWithAI_ResolveWithSomeoneElse");
			this.menuItem_ReplyWithAI_ResolveWithSomeoneElse.Tag = ReplyWithAI.ResolveWithSomeoneElse;
			this.menuItem_ReplyWithAI_ResolveWithSomeoneElse.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// stripButton_ReplyAllWithAI
			//
			this.stripButton_ReplyAllWithAI.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_ReplyAllWithAI_Reply,
				this.menuItem_ReplyAllWithAI_ReplyWithPrompt,
				this.menuItem_ReplyAllWithAI_ThankYou,
				this.menuItem_ReplyAllWithAI_NotInterested,
				this.menuItem_ReplyAllWithAI_TellMeMore,
				this.menuItem_ReplyAllWithAI_ResolveWithSomeoneElse});
			this.stripButton_ReplyAllWithAI.GroupKey = "mail";
			resources.ApplyResources(this.stripButton_ReplyAllWithAI, "stripButton_ReplyAllWithAI");
			this.stripButton_ReplyAllWithAI.Name = "stripButton_ReplyAllWithAI";
			this.stripButton_ReplyAllWithAI.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.ShowUnderMore;
			this.stripButton_ReplyAllWithAI.Tag = "mail";
			this.stripButton_ReplyAllWithAI.Click += new System.EventHandler(this.stripButton_ReplyAllWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_Reply
			//
			this.menuItem_ReplyAllWithAI_Reply.Name = "menuItem_ReplyAllWithAI_Reply";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_Reply, "menuItem_ReplyAllWithAI_Reply");
			this.menuItem_ReplyAllWithAI_Reply.Tag = ReplyWithAI.Reply;
			this.menuItem_ReplyAllWithAI_Reply.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_ReplyWithPrompt
			//
			this.menuItem_ReplyAllWithAI_ReplyWithPrompt.Name = "menuItem_ReplyAllWithAI_ReplyWithPrompt";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_ReplyWithPrompt, "menuItem_ReplyAllWithAI_ReplyWithPrompt");
			this.menuItem_ReplyAllWithAI_ReplyWithPrompt.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithPrompt_Click);
			//
			// menuItem_ReplyAllWithAI_ThankYou
			//
			this.menuItem_ReplyAllWithAI_ThankYou.Name = "menuItem_ReplyAllWithAI_ThankYou";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_ThankYou, "menuItem_ReplyAllWithAI_ThankYou");
			this.menuItem_ReplyAllWithAI_ThankYou.Tag = ReplyWithAI.ThankYou;
			this.menuItem_ReplyAllWithAI_ThankYou.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_TellMeMore
			//
			this.menuItem_ReplyAllWithAI_TellMeMore.Name = "menuItem_ReplyAllWithAI_TellMeMore";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_TellMeMore, "menuItem_ReplyAllWithAI_TellMeMore");
			this.menuItem_ReplyAllWithAI_TellMeMore.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_ReplyAllWithAI_TellMeMore_Interested,
				this.menuItem_ReplyAllWithAI_TellMeMore_NotSure});
			this.menuItem_ReplyAllWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_ReplyAllWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_TellMeMore_Interested
			//
			this.menuItem_ReplyAllWithAI_TellMeMore_Interested.Name = "menuItem_ReplyAllWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_TellMeMore_Interested, "menuItem_ReplyAllWithAI_TellMeMore_Interested");
			this.menuItem_ReplyAllWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMoreInterested;
			this.menuItem_ReplyAllWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_TellMeMore_NotSure
			//
			this.menuItem_ReplyAllWithAI_TellMeMore_NotSure.Name = "menuItem_ReplyAllWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_TellMeMore_NotSure, "menuItem_ReplyAllWithAI_TellMeMore_NotSure");
			this.menuItem_ReplyAllWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.TellMeMoreNotSure;
			this.menuItem_ReplyAllWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_NotInterested
			//
			this.menuItem_ReplyAllWithAI_NotInterested.Name = "menuItem_ReplyAllWithAI_NotInterested";
        }
    }
}
