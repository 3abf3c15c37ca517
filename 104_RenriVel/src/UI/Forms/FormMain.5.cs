using RenriVel.Accounts;
using RenriVel.Attachments.Abstraction;
using RenriVel.Attachments.Enums.ProtectedToRelease;
using RenriVel.Common.UI.Controls.ControlToolstrip.Enums;
using RenriVel.Common.UI.Controls.ControlToolStrip.Enums;
using RenriVel.Common.UI.Controls.ControlWidget.Enums;
using RenriVel.Common.UI.Enums;
using RenriVel.Common.UI.ExtensionMethods;
using RenriVel.Contact;
using RenriVel.Contacts;
using RenriVel.Core.Client;
using RenriVel.Core.Client.Enums;
using RenriVel.Core.Client.Security;
using RenriVel.Core.Client.Security.Provider.ProtectedFolderPasswordLock.Abstraction;
using RenriVel.Core.Invokation;
using RenriVel.Core.Services;
using RenriVel.ErrorReporter;
using RenriVel.HtmlOperations;
using RenriVel.Indexer.Server.Abstraction;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Mail.Message.Content;
using RenriVel.Mail.Message.Content.Html;
using RenriVel.Main.Calendar;
using RenriVel.Main.Export;
using RenriVel.Main.Import;
using RenriVel.Main.Notes;
using RenriVel.Main.Options.Dialogs;
using RenriVel.Main.Options.Security.MasterPassword.Dialogs;
using RenriVel.Main.Options.Security.TrustedCertificates;
using RenriVel.Main.OrganizationReputation;
using RenriVel.Main.Tasks;
using RenriVel.Main.UI.Controls.ControlContactsFake;
using RenriVel.Main.UI.Controls.ControlContactsFake.Enums;
using RenriVel.Main.UI.Controls.ControlFolderViewFake;
using RenriVel.Main.UI.Controls.ControlMailViewer;
using RenriVel.Main.UI.Controls.ControlMailViewerFake;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events;
using RenriVel.Main.UI.Controls.ControlNoItemsFake.Viewmodels;
using RenriVel.Main.UI.Controls.ControlNotesViewFake;
using RenriVel.Main.UI.Controls.ControlNotesViewFake.Enums;
using RenriVel.Main.UI.Controls.ControlPreferences;
using RenriVel.Main.UI.Controls.ControlPreferences.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Shared.Interface;
using RenriVel.Main.UI.Controls.ControlTagsViewFake;
using RenriVel.Main.UI.Controls.ControlTagsViewFake.Enums;
using RenriVel.Main.UI.Controls.ControlWidgetFake;
using RenriVel.Main.UI.Controls.ControlWidgetFake.Enums;
using RenriVel.Main.UI.Controls.CryptoOptions;
using RenriVel.Main.UI.Controls.CryptoOptions.Carriers;
using RenriVel.Main.UI.Controls.CryptoPassword;
using RenriVel.Main.UI.Controls.CryptoPassword.Carriers;
using RenriVel.Main.UI.Controls.FolderView;
using RenriVel.Main.UI.Controls.MailMessage;
using RenriVel.Main.UI.Controls.MailMessage.Carriers;
using RenriVel.Main.UI.Controls.MailMessageFake.Carriers;
using RenriVel.Main.UI.Controls.NoteMessage;
using RenriVel.Main.UI.Controls.NoteMessage.Carriers;
using RenriVel.Main.UI.Controls.NoteMessageFake;
using RenriVel.Main.UI.Controls.NoteMessageFake.Carriers;
using RenriVel.Main.UI.Controls.Panels;
using RenriVel.Main.UI.Controls.QuickActions;
using RenriVel.Main.UI.Controls.QuickActions.Viewmodels.Providers.Collection.Items;
using RenriVel.Main.UI.Controls.QuickSwitchPanel;
using RenriVel.Main.UI.Controls.QuickSwitchPanel.Carriers;
using RenriVel.Main.UI.Menu;
using RenriVel.Main.UI.Menu.Enums;
using RenriVel.Main.UI.Menu.Extensions;
using RenriVel.Main.UI.Tasks;
using RenriVel.Main.UI.Tasks.Enums.TaskHelper;
using RenriVel.Mail.AutomaticReplies;
using RenriVel.Mail.Cryptography.Carriers;
using RenriVel.Mail.Cryptography.Certificate.Data.Enums;
using RenriVel.Mail.Cryptography.Certificate.Data.Store;
using RenriVel.Mail.Cryptography.EncryptionAlgorithm.Enums;
using RenriVel.Mail.Cryptography.Keys.Carriers;
using RenriVel.Mail.Cryptography.Password.Model;
using RenriVel.Mail.Cryptography.Password.Model.Enums;
using RenriVel.Mail.Cryptography.Publickey.Enums;
using RenriVel.Mail.Delivery;
using RenriVel.Mail.Duplicates;
using RenriVel.Mail.Enums.ProtectedToRelease;
using RenriVel.Mail.Filtering.Rule.Que.Check;
using RenriVel.Mail.Folders;
using RenriVel.Mail.Folders.Abstraction;
using RenriVel.Mail.Folders.TagCloud;
using RenriVel.Mail.Folders.TagCloud.Carriers;
using RenriVel.Mail.Folders.TagCloud.Enums;
using RenriVel.Mail.Folders.TagCloud.Resources;
using RenriVel.Mail.Folders.TagCloud.Resources.Enums;
using RenriVel.Mail.Folders.TagCloud.Resources.Get.Enums;
using RenriVel.Mail.Forwarding;
using RenriVel.Mail.Foundation.POP3Abstraction.Enums;
using RenriVel.Mail.Indexing.Engine;
using RenriVel.Mail.Message;
using RenriVel.Mail.Message.Attachment.PDFDownloader;
using RenriVel.Mail.Message.Enums;
using RenriVel.Mail.Message.Enums.Owner;
using RenriVel.Mail.Message.Tag;
using RenriVel.Main.UI.Controls.ControlAIChat.Carriers;
using RenriVel.Main.UI.Controls.ControlEditFolder.Enums;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Preferences.AIAssistant.Controls.ControlAIChatPanel.Carriers;
using RenriVel.Mail.Message.Format.Owner.Dao;
using RenriVel.Mail.NaturalLanguageQuery.Parsing.Carriers;
using RenriVel.Mail.NaturalLanguageQuery.Parsing.Enums;
using RenriVel.Mail.QuickText;
using RenriVel.Main.About;
using RenriVel.Main.Account.Obtain;
using RenriVel.Main.Contact;
using RenriVel.Main.Dialog.Enums;
using RenriVel.Main.UI.Controls.ControlGlobalSearch;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events.Arguments.Actions.HTML;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events.Arguments.Actions.Index;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events.Arguments.Item;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events.Arguments.Item.Action;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events.Arguments.Updater;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Viewmodels;
using RenriVel.Main.UI.Controls.ControlNotesViewFake.Events;
using RenriVel.Main.UI.Controls.ControlNotesViewFake.Events.Enums;
using RenriVel.Main.UI.Controls.ControlNotesViewFake.Events.ResolutionRenderer.Enums;
using RenriVel.Main.UI.Controls.ControlPreferences.Events;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.TrustedCertificates;
using RenriVel.Main.UI.Controls.ControlTagsViewFake.Events;
using RenriVel.Main.UI.Controls.ControlTagsViewFake.EventsArgs.Actions;
using RenriVel.Main.UI.Controls.ControlTagsViewFake.EventsArguments;
using RenriVel.Main.UI.Controls.ControlWidgetFake.EventsActions;
using RenriVel.Main.UI.Controls.FolderView.Enums;
using RenriVel.Mail.Account.UserForm.Dialogs;
using RenriVel.Main.UI.Controls.ControlEditFolder.Dialogs;
using RenriVel.Main.UI.Controls.ControlMailViewer.Events.Arguments;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Viewmodels.UpdaterArgumentsProvider;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Viewmodels.UpdaterArgumentsProvider.Enums;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Viewmodels.UpdaterArgumentsProvider.Mail;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Viewmodels.UpdaterArgumentsProvider.Selection;
using RenriVel.Main.UI.Controls.ControlNotesViewFake.Events.ResolutionRenderer;
using RenriVel.Main.UI.Controls.ControlNotesViewFake.Events.ResolutionRenderer.RenderAction;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.CustomizedCertificates;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.CustomizedCertificates;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.Enums.Governor;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.Enums.PasswordTemplate;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.ImportExport.Display;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.ImportExport.Import;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Dialogs.PasswordTemplate;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Mail;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Mail.QuickText.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Mail.Rule.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.MasterPassword.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Mask.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.RemoteData.Dialogs;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.RemoteData.Enums;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.RemoteData.Nextcloud;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.Tags;
using RenriVel.Main.UI.Controls.ControlRemoteData.Carriers;
using RenriVel.Main.UI.Controls.ControlRemoteData.Carriers.Enums;
using RenriVel.Main.UI.Controls.ControlSecondaryMail.Operations.Move;
using RenriVel.Main.UI.Controls.NoteMessage.Events;
using RenriVel.Mail.Account.UserForm.Dialogs.ControlProtocol.AI.Viewmodels;
using RenriVel.Mail.Account.UserForm.Dialogs.ControlProtocol;
using RenriVel.Mail.Account.UserForm.Dialogs.ControlProtocol.AI;
using RenriVel.Mail.Cryptography.Carriers.Connection;
using RenriVel.Mail.Cryptography.Keys.Repository;
using RenriVel.Mail.Cryptography.Password.SafeStore;
using RenriVel.Mail.Export;
using RenriVel.Mail.Folders.TagCloud.Resources.Filter;
using RenriVel.Mail.Folders.TagCloud.Resources.Post;
using RenriVel.Mail.Folders.TagCloud.Resources.Serialize;
using RenriVel.Mail.Header;
using RenriVel.Mail.Import;
using RenriVel.Mail.Interface.Delete;
using RenriVel.Mail.Message.Data.Flag.ProtectedResources;
using RenriVel.Mail.Message.Data.Login.ProtectedResources;
using RenriVel.Mail.Message.Data.Quote;
using RenriVel.Mail.NaturalLanguageQuery;
using RenriVel.Mail.NaturalLanguageQuery.Processing.Carriers;
using RenriVel.Mail.NaturalLanguageQuery.Processing.Engines;
using RenriVel.Mail.NaturalLanguageQuery.Processing.Engines.Data;
using RenriVel.Mail.NaturalLanguageQuery.Processing.Enums;
using RenriVel.Mail.NaturalLanguageQuery.Processing.SqlCompiler;
using RenriVel.Mail.NaturalLanguageQuery.Processing.SqlCompiler.Carriers;
using RenriVel.Mail.NaturalLanguageQuery.Processing.Translators;
using RenriVel.Mail.ProxyMessage;
using RenriVel.Mail.QuickText.Processing;
using RenriVel.Mail.Security.Cryptography;
using RenriVel.Protocols;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.Caldav;
using RenriVel.Protocols.CloudStorage;
using RenriVel.Protocols.CloudStorage.WebDAV;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Response;
using RenriVel.Protocols.Owner.Interface;
using RenriVel.Protocols.Structures.Structures.Contact;
using RenriVel.Protocols.Structures.Structures.Message;
using RenriVel.Settings;
using RenriVel.Settings.Client.Main.Customization.CustomizedCertificates.Carriers.PublicKeyInfrastructure;
using RenriVel.Settings.Client.Main.Preferences.Operations;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.AIAssistance.Json;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Mail.Json;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Security.MasterPassword.Json;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Security.MasterPassword.Sub;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Sub;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Sub.Data;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Sub.Data.Enums;
using RenriVel.Settings.Client.Main.Preferences.Operations.Provider;
using RenriVel.Settings.Client.Main.Preferences.Operations.Provider.Quick;
using RenriVel.Settings.Client.Main.Preferences.Operations.Provider.Sub;
using RenriVel.Settings.Client.Main.Preferences.Operations.Provider.Sub.Data;
using RenriVel.TextProcessing;
using RenriVel.Themes;
using RenriVel.UI;
using RenriVel.Utils.Imaging;
using RenriVel.UI.ExtensionMethods;
using RenriVel.Contacts.ExtensionMethods;
using RenriVel.Common.Formats.ExtensionMethods;
using RenriVel.IM;
using RenriVel.Accounts.Responses;
using RenriVel.Contacts.Responses;
using RenriVel.Accounts.Requests;
using RenriVel.Common.Guard;
using RenriVel.Common.Json;
using RenriVel.Common.StringEncoding;
using RenriVel.Contacts.Requests;
using RenriVel.Core.Client.Security.Provider.ProtectedFolderPasswordLock;
using RenriVel.Core.Client.Security.Provider.ProtectedFolderPasswordLock.Common;
using RenriVel.Main.UI.Controls.ControlMailViewer.Events;
using RenriVel.Mail.Export.Result;
using RenriVel.Mail.ProxyMessage.Events;
using RenriVel.Settings.Client.Plugins;
using RenriVel.Settings.Operations;
using RenriVel.Settings.Servers;
using RenriVel.Protocols.Structures.Request.Attachement;
using RenriVel.Protocols.Structures.Request.Message;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.Events.Arguments.Actions.Index.Enums;
using RenriVel.IM.Exceptions;
using RenriVel.IM.Messages;
using RenriVel.IM.Messages.Receiver;
using RenriVel.IM.Messages.Receiver.Carriers;
using RenriVel.Protocols.Message.Loader;
using RenriVel.Protocols.Message.Loader.Carriers;
using RenriVel.Protocols.Message.Loader.Content.Imap.Store.Carriers;
using RenriVel.Abstractions.Controls;
using RenriVel.ErrorReporter.Exceptions;
using RenriVel.Attachments.Abstraction.Enums;
using RenriVel.Mail.Errors;
using RenriVel.Protocols.AI.Plugin;
using RenriVel.Protocols.AI.Plugin.Carriers;
using RenriVel.Protocols.Clients.Contact;
using RenriVel.Protocols.Clients.Message;
using RenriVel.Mail.Message.OfflineExport.Carriers;
using RenriVel.Mail.Message.OfflineExport.Enums;
using System.Net.Http.Headers;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Request.Provider.Download;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Details;
using RenriVel.Protocols.Light;
using RenriVel.Protocols.CloudStorage.WebDAV.Errors;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Request.Provider.Date;
using RenriVel.Protocols.Structures.Structures.Message.File;
using RenriVel.Protocols.Structures.Helper.Structures;
using RenriVel.Mail.ProxyMessage.Carriers;
using RenriVel.Mail.ProxyMessage.Carriers.Request;
using RenriVel.Mail.CalendarRequest;
using RenriVel.Mail.CalendarRequest.Carriers;
using RenriVel.Mail.CalendarRequest.Processing;
using RenriVel.Mail.CalendarRequest.Processing.Resources;
using RenriVel.Main.UI.Controls.Resources.Controls.Rule.QuickApply.Carriers;
using RenriVel.Mail.Folders.TagCloud.Resources.Model;
using RenriVel.Main.UI.Controls.ControlWidgetFake;
using RenriVel.Common.UI.ExtensionMethods;
using RenriVel.Attachments.Enums;
using RenriVel.Common.UI.Controls.ControlWidget.Enums;
using RenriVel.Main.UI.Controls.ControlGlobalSearch.Enums;
using RenriVel.Main.UI.Controls.ControlGlobalSearch.Carriers;
using RenriVel.Main.UI.Controls.ControlRemoteData.Carriers.Enums;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Request.Provider.Upload;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Request.Provider.Create.Directory;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Request.Processing.Tree;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Request.Processing.Details;
using RenriVel.Protocols.Interface;
using RenriVel.Common.Formats.Dto;
using RenriVel.Contacts.Dto;
using RenriVel.Main.UI.Controls.ControlMail.Attachment;
using RenriVel.Main.UI.Controls.ControlMailViewerFake.EventActions;
using RenriVel.Protocols.OnlineMeeting.Providers;
using RenriVel.Protocols.OnlineMeeting.Response;
using RenriVel.Common.DateTime;
using RenriVel.Mail.Message.Content.Icalendar;
using RenriVel.Mail.Folders.Abstraction.Property;
using RenriVel.Protocols.AI.Model.Local.Ollama;
using RenriVel.Protocols.AI.Model.Local.LmStudio;
using RenriVel.Protocols.AI.Model.Http;
using RenriVel.Protocols.AI.Carriers;
using RenriVel.Protocols.AI.Plugin.Collection;
using RenriVel.Protocols.Clients.Authentication;
using RenriVel.Protocols.Clients.Authentication.Password;
using RenriVel.Protocols.Clients.Authentication.AccessToken;
using RenriVel.Protocols.Clients.Interface;
using RenriVel.Protocols.CloudStorage.WebDAV.Carriers.Details.Abstraction;
using System.Timers;
using RenriVel.Protocols.Light.Structures.Request.File.Download;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Account;
using RenriVel.Common.Collections;
using RenriVel.Mail.Message.OfflineExport.Nextcloud;
using RenriVel.Mail.Log;
using RenriVel.IM.Dialogs;
using RenriVel.IM.Login;
using RenriVel.IM.Channel.Login;
using RenriVel.IM.Receive.Data;
using RenriVel.IM.Receive.UI;
using RenriVel.UI.Controls.ControlChat.Messages;
using RenriVel.IM.Messages.Changed;
using RenriVel.UI.Controls.ControlChat.Event;
using RenriVel.UI.Controls.ControlChat.Event.Arguments;
using RenriVel.Settings.Client.Main.Customization.Chat;
using RenriVel.IM.Channel;
using RenriVel.IM.Channel.Message.Draft;
using RenriVel.IM.Channel.Message.Draft.Carriers;
using RenriVel.Main.UI.Controls.ControlPreferences.Pages.InstantMessagingChat;
using RenriVel.IM.Protocols.TenorGif.Provider.Search.Carriers;
using RenriVel.Accounts.Abstraction;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Instant.Messaging.Chat;
using RenriVel.Contact.Enums;
using RenriVel.IM.Channel.Message.Reply;
using RenriVel.UI.ExtensionMethods.Panel;
using RenriVel.Storage.Abstractions.Adapters.Json;
using RenriVel.Common.Json.Converters;
using RenriVel.Common.IO;
using RenriVel.Settings.Enums;
using RenriVel.Calendar;
using RenriVel.Calendar.Account;
using RenriVel.Calendar.Authentication;
using RenriVel.Common.Http.Extensions;
using RenriVel.Calendar.Adapters.Kantora;
using RenriVel.Calendar.Responses.Main;
using RenriVel.Calendar.Responses;
using System.Text.Json;
using RenriVel.ErrorReporter.Reports;
using RenriVel.ErrorReporter.Mail;
using RenriVel.ErrorReporter.Platform;
using RenriVel.ErrorReporter.Mail.Http;
using RenriVel.ErrorReporter.Platform.Http;
using RenriVel.Main.UI.Controls.EventActions;
using RenriVel.ErrorReporter.Forms;
using RenriVel.ErrorReporter.Configuration;
using RenriVel.Common.Http.Enums;
using RenriVel.Settings.Client.Main.Preferences.Operations.Collection.Sub.Setting;
using RenriVel.Mail.Enums.Caldav;
using RenriVel.Mail.Enums;
using RenriVel.Main.UI.Reminders;
using RenriVel.Settings.Client.Main.Preferences.Operations.Logging;

namespace RenriVel.UI.Forms
{
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
		/// <summary>
		/// Sets up the Tools, Go, Help and New menus, the refresh and operations buttons, and the
		/// reply and forward buttons with their AI tone submenus. It only sets properties and wires
		/// events. Nothing here runs a command.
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
			this.stripButton_Operations.Visibility = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Always;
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
			this.menuItem_Reply_ReplyWithAI.Tag = ReplyWithAI.Regular;
			this.menuItem_Reply_ReplyWithAI.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_Reply
			// 
			this.menuItem_Reply_ReplyWithAI_Reply.Name = "menuItem_Reply_ReplyWithAI_Reply";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_Reply, "menuItem_Reply_ReplyWithAI_Reply");
			this.menuItem_Reply_ReplyWithAI_Reply.Tag = ReplyWithAI.Regular;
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
			this.menuItem_Reply_ReplyWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_Reply_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_TellMeMore_Interested
			// 
			this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_Reply_ReplyWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested, "menuItem_Reply_ReplyWithAI_TellMeMore_Interested");
			this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_Reply_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_TellMeMore_NotSure
			// 
			this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_Reply_ReplyWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure, "menuItem_Reply_ReplyWithAI_TellMeMore_NotSure");
			this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.AmbiguousMail;
			this.menuItem_Reply_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_NotInterested
			// 
			this.menuItem_Reply_ReplyWithAI_NotInterested.Name = "menuItem_Reply_ReplyWithAI_NotInterested";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_NotInterested, "menuItem_Reply_ReplyWithAI_NotInterested");
			this.menuItem_Reply_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime,
				this.menuItem_Reply_ReplyWithAI_NotInterested_Never});
			this.menuItem_Reply_ReplyWithAI_NotInterested.Tag = ReplyWithAI.NotInterested;
			this.menuItem_Reply_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime
			// 
			this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime");
			this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Tag = ReplyWithAI.NotNow;
			this.menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			// 
			// menuItem_Reply_ReplyWithAI_NotInterested_Never
			// 
			this.menuItem_Reply_ReplyWithAI_NotInterested_Never.Name = "menuItem_Reply_ReplyWithAI_NotInterested_Never";
			resources.ApplyResources(this.menuItem_Reply_ReplyWithAI_NotInterested_Never, "menuItem_Reply_ReplyWithAI_NotInterested_Never");
			this.menuItem_Reply_ReplyWithAI_NotInterested_Never.Tag = ReplyWithAI.NotInterested;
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
			this.menuItem_ReplyAll_ReplyWithAI.Tag = ReplyWithAI.Regular;
			this.menuItem_ReplyAll_ReplyWithAI.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_Reply
			//
			this.menuItem_ReplyAll_ReplyWithAI_Reply.Name = "menuItem_ReplyAll_ReplyWithAI_Reply";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_Reply, "menuItem_ReplyAll_ReplyWithAI_Reply");
			this.menuItem_ReplyAll_ReplyWithAI_Reply.Tag = ReplyWithAI.Regular;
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
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested
			//
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested, "menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested");
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure
			//
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure, "menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure");
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.AmbiguousMail;
			this.menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_NotInterested
			//
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.Name = "menuItem_ReplyAll_ReplyWithAI_NotInterested";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_NotInterested, "menuItem_ReplyAll_ReplyWithAI_NotInterested");
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				   this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime,
				   this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never});
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.Tag = ReplyWithAI.NotInterested;
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime
			//
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime");
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Tag = ReplyWithAI.NotNow;
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAll_ReplyWithAI_NotInterested_Never
			//
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never.Name = "menuItem_ReplyAll_ReplyWithAI_NotInterested_Never";
			resources.ApplyResources(this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never, "menuItem_ReplyAll_ReplyWithAI_NotInterested_Never");
			this.menuItem_ReplyAll_ReplyWithAI_NotInterested_Never.Tag = ReplyWithAI.NotInterested;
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
			this.stripButton_ReplyWithAI.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.Right;
			this.stripButton_ReplyWithAI.Tag = "mail";
			this.stripButton_ReplyWithAI.Click += new System.EventHandler(this.stripButton_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_Reply
			//
			this.menuItem_ReplyWithAI_Reply.Name = "menuItem_ReplyWithAI_Reply";
			resources.ApplyResources(this.menuItem_ReplyWithAI_Reply, "menuItem_ReplyWithAI_Reply");
			this.menuItem_ReplyWithAI_Reply.Tag = ReplyWithAI.Regular;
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
			this.menuItem_ReplyWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_ReplyWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_TellMeMore_Interested
			//
			this.menuItem_ReplyWithAI_TellMeMore_Interested.Name = "menuItem_ReplyWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_ReplyWithAI_TellMeMore_Interested, "menuItem_ReplyWithAI_TellMeMore_Interested");
			this.menuItem_ReplyWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_ReplyWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_TellMeMore_NotSure
			//
			this.menuItem_ReplyWithAI_TellMeMore_NotSure.Name = "menuItem_ReplyWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_ReplyWithAI_TellMeMore_NotSure, "menuItem_ReplyWithAI_TellMeMore_NotSure");
			this.menuItem_ReplyWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.AmbiguousMail;
			this.menuItem_ReplyWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_NotInterested
			//
			this.menuItem_ReplyWithAI_NotInterested.Name = "menuItem_ReplyWithAI_NotInterested";
			resources.ApplyResources(this.menuItem_ReplyWithAI_NotInterested, "menuItem_ReplyWithAI_NotInterested");
			this.menuItem_ReplyWithAI_NotInterested.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime,
				this.menuItem_ReplyWithAI_NotInterested_Never});
			this.menuItem_ReplyWithAI_NotInterested.Tag = ReplyWithAI.NotInterested;
			this.menuItem_ReplyWithAI_NotInterested.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_NotInterested_MaybeNextTime
			//
			this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime.Name = "menuItem_ReplyWithAI_NotInterested_MaybeNextTime";
			resources.ApplyResources(this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime, "menuItem_ReplyWithAI_NotInterested_MaybeNextTime");
			this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime.Tag = ReplyWithAI.NotNow;
			this.menuItem_ReplyWithAI_NotInterested_MaybeNextTime.Click += new System.EventHandler(this.menuItem_Reply_ReplyWithAI_Click);
			//
			// menuItem_ReplyWithAI_NotInterested_Never
			//
			this.menuItem_ReplyWithAI_NotInterested_Never.Name = "menuItem_ReplyWithAI_NotInterested_Never";
			resources.ApplyResources(this.menuItem_ReplyWithAI_NotInterested_Never, "menuItem_ReplyWithAI_NotInterested_Never");
			this.menuItem_ReplyWithAI_NotInterested_Never.Tag = ReplyWithAI.NotInterested;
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
			this.stripButton_ReplyAllWithAI.Position = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripItemPosition.Right;
			this.stripButton_ReplyAllWithAI.Tag = "mail";
			this.stripButton_ReplyAllWithAI.Click += new System.EventHandler(this.stripButton_ReplyAllWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_Reply
			//
			this.menuItem_ReplyAllWithAI_Reply.Name = "menuItem_ReplyAllWithAI_Reply";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_Reply, "menuItem_ReplyAllWithAI_Reply");
			this.menuItem_ReplyAllWithAI_Reply.Tag = ReplyWithAI.Regular;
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
			this.menuItem_ReplyAllWithAI_TellMeMore.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_ReplyAllWithAI_TellMeMore.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_TellMeMore_Interested
			//
			this.menuItem_ReplyAllWithAI_TellMeMore_Interested.Name = "menuItem_ReplyAllWithAI_TellMeMore_Interested";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_TellMeMore_Interested, "menuItem_ReplyAllWithAI_TellMeMore_Interested");
			this.menuItem_ReplyAllWithAI_TellMeMore_Interested.Tag = ReplyWithAI.TellMeMore;
			this.menuItem_ReplyAllWithAI_TellMeMore_Interested.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_TellMeMore_NotSure
			//
			this.menuItem_ReplyAllWithAI_TellMeMore_NotSure.Name = "menuItem_ReplyAllWithAI_TellMeMore_NotSure";
			resources.ApplyResources(this.menuItem_ReplyAllWithAI_TellMeMore_NotSure, "menuItem_ReplyAllWithAI_TellMeMore_NotSure");
			this.menuItem_ReplyAllWithAI_TellMeMore_NotSure.Tag = ReplyWithAI.AmbiguousMail;
			this.menuItem_ReplyAllWithAI_TellMeMore_NotSure.Click += new System.EventHandler(this.menuItem_ReplyAll_ReplyWithAI_Click);
			//
			// menuItem_ReplyAllWithAI_NotInterested
			//
			this.menuItem_ReplyAllWithAI_NotInterested.Name = "menuItem_ReplyAllWithAI_NotInterested";
        }
    }
}
