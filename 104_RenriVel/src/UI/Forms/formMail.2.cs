/*
 * Shows one mail or one conversation in its own window, with toolbar and menu commands,
 * previous/next buttons and a message detail control. The static ShowMailForm overloads keep one
 * window per item in static lists. Asking for an item that already has a window restores that
 * window, and form_FormClosed removes the entry when a window closes. The constructors chain: the
 * parameterless one builds the shared UI and subscribes to app-wide events, the view constructor
 * stores the navigation context, and the item constructors set the item. loadMail and
 * loadConversation later fill the detail control, title and tag, flag and pin state. Dispose
 * undoes the event subscriptions made in the constructor and in OnLoad.
 */
using RenriVel.Attachments;
using RenriVel.IM;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Security;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Views;
using RenriVel.UI.AI;
using RenriVel.UI.Categories;
using RenriVel.UI.Controls.ControlMessageDetail;
using RenriVel.UI.Mail;
using RenriVel.UI.Shortcuts;
using RenriVel.Utils;
using RenriVel.QuickActions;
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Categories;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Mail.Data;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms
{
	public partial class formMail : BorderlessBaseForm, ICategoryGroupEditable, IUIDispatcher, IToolStripEditable
	{
		/// <summary>
		/// Pairs each toolbar button with the menu item for the same command. It is filled once, in
		/// the constructor, in the order listed there.
		/// </summary>
		private readonly List<ToolStripPair> mailToolStripPairs = new List<ToolStripPair>();

		/// <summary>
		/// Builds the UI shared by every item constructor. Work that reaches app-wide services sits
		/// behind design-mode checks, so the designer can create the form without it.
		/// </summary>
		internal formMail()
		{
			InitializeComponent();

			// Captures the button colours as InitializeComponent left them, before any later code
			// changes them.
			defaultLightButtonColor = LightButtonColor;
			defaultDarkButtonColor = DarkButtonColor;

			if(!UIUtils.DesignMode)
				ShortcutManager.ChangeShortcutsForForm(this);

			// The Mark button's category menu reports its changes to the same handler used for
			// category changes on the form.
			markButtonCategoryMenu = new MarkButtonCategoriesHelper(stripButton_Mark);
			markButtonCategoryMenu.CategoryChanged += StripButton_Category_CategoriesChanged;

			mailToolStripPairs.Add(new ToolStripPair(stripButton_ReplyAll, menuItem_Reply_ReplyAll));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_Forward, menuItem_Forward_Forward));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_ForwardAsAttachment, menuItem_Forward_ForwardAsAttachment));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_ForwardAsOriginal, menuItem_Forward_ForwardAsOriginal));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_Resend, menuItem_Forward_Resend));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_FollowUp, menuItem_Mark_FollowUp));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_MarkAsRead, menuItem_Mark_MarkAsRead));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_MarkAsUnread, menuItem_Mark_MarkAsUnread));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_MoveToArchive, menuItem_Mark_MoveToArchive));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_MoveToJunk, menuItem_Mark_MoveToJunk));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_MoveToInbox, menuItem_Mark_MoveToInbox));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_ReplyWithAI, menuItem_Reply_ReplyWithAI));
			mailToolStripPairs.Add(new ToolStripPair(stripButton_ReplyAllWithAI, menuItem_ReplyAll_ReplyWithAI));

			// Starting background only; setTheme replaces it with the theme's mail-form colour.
			BackColor = System.Windows.Forms.ProfessionalColors.ToolStripContentPanelGradientEnd;

			if(!UIUtils.DesignMode)
			{
				// ApplyAISettings sets IgnoredGroups on the loader, so it runs before Load here,
				// and in the same order in UISettingsManager_SettingsChanged.
				ApplyAISettings();
				toolStripItemsLoader_Mail.Load();

				// These are app-wide event sources, so Dispose must remove these handlers, or the
				// sources would keep a closed form reachable.
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
				UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;

				controlMessageDetail1.WebBrowser.LoadEnd += WebBrowser_LoadEnd;
				// Navigation starts disabled. OnLoad also disables the Previous and Next buttons
				// when no view provider was given.
				menuItem_View_Previous.Enabled = false;
				menuItem_View_Next.Enabled = false;
				stripButton_Previous.Enabled = false;
				stripButton_Next.Enabled = false;

				stripButton_Reply.ImageList = MultiResImageResources.Reply;
				stripButton_Forward.ImageList = MultiResImageResources.Forward;
				stripButton_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				stripButton_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				stripButton_Delete.ImageList = MultiResImageResources.Trash;
				stripButton_Previous.ImageList = MultiResImageResources.Up;
				stripButton_Next.ImageList = MultiResImageResources.Down;
				stripButton_Tag.ImageList = MultiResImageResources.TagOutline;
				stripButton_FollowUp.ImageList = MultiResImageResources.FlagOutline;
				stripButton_Pin.ImageList = Common.UI.ImageResources.Pin;
				stripButton_Print.ImageList = MultiResImageResources.Print;
				stripButton_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
				stripButton_MoveToInbox.ImageList = MultiResImageResources.MoveToInbox;
				stripButton_MoveToJunk.ImageList = MultiResImageResources.Junk;
				stripButton_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
				stripButton_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
				stripButton_ReplyAllWithAI.ImageList = MultiResImageResources.AIReplyAll;
				stripButton_CreateTaskFromMessage.ImageList = MultiResImageResources.CreateTask;
				stripButton_CreateEventFromMessage.ImageList = MultiResImageResources.CreateEvent;
				stripButton_MoveToArchive.ImageList = MultiResImageResources.Archive;
				stripButton_MarkAsRead.ImageList = MultiResImageResources.Read;
				stripButton_MarkAsUnread.ImageList = MultiResImageResources.Unread;
				stripButton_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
				stripButton_Snooze.ImageList = MultiResImageResources.Snooze;
				stripButton_WatchForReply.ImageList = MultiResImageResources.WatchOutline;
				stripButton_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				stripButton_EditNote.ImageList = MultiResImageResources.Note;
				stripButton_Mark.ImageList = MultiResImageResources.Mark;
				stripButton_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				stripButton_Resend.ImageList = MultiResImageResources.Resend;

				menuItem_Main_File_Print.ImageList = MultiResImageResources.Print;
				menuItem_Main_File_SaveAs.ImageList = MultiResImageResources.Save;
				menuItem_Actions_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
				menuItem_Actions_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
				menuItem_Actions_Tag.ImageList = MultiResImageResources.TagOutline;
				menuItem_Actions_Classification.ImageList = MultiResImageResources.Categories;
				menuItem_Actions_Delete.ImageList = MultiResImageResources.Trash;
				menuItem_Actions_Reply.ImageList = MultiResImageResources.Reply;
				menuItem_Actions_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
				menuItem_Actions_Forward.ImageList = MultiResImageResources.Forward;
				menuItem_Actions_Forward1.ImageList = MultiResImageResources.Forward;
				menuItem_Actions_Resend.ImageList = MultiResImageResources.Resend;
				menuItem_Actions_Flag.ImageList = MultiResImageResources.FlagOutline;
				menuItem_Actions_Pin.ImageList = Common.UI.ImageResources.Pin;
				menuItem_Actions_Snooze.ImageList = MultiResImageResources.Snooze;
				menuItem_Context_WatchForReply.ImageList = MultiResImageResources.WatchOutline;
				menuItem_Actions_MoveToInbox.ImageList = MultiResImageResources.MoveToInbox;
				menuItem_Actions_MoveToJunk.ImageList = MultiResImageResources.Junk;
				menuItem_Actions_MoveToArchive.ImageList = MultiResImageResources.Archive;
				menuItem_Actions_MarkAsRead.ImageList = MultiResImageResources.Read;
				menuItem_Actions_MarkAsUnread.ImageList = MultiResImageResources.Unread;
				menuItem_Actions_Meeting.ImageList = MultiResImageResources.CreateEvent;
				menuItem_Actions_Task.ImageList = MultiResImageResources.CreateTask;
				menuItem_Actions_EditNote.ImageList = MultiResImageResources.Note;
				menuItem_Forward_Resend.ImageList = MultiResImageResources.Resend;
				menuItem_Forward_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				menuItem_Forward_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				menuItem_Reply_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
				menuItem_ReplyAll_ReplyWithAI.ImageList = MultiResImageResources.AIReplyAll;
				menuItem_Reply_Reply.ImageList = MultiResImageResources.Reply;
				menuItem_ReplyAll_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
				menuItem_Reply_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
				menuItem_ReplyAll_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
				menuItem_Actions_Reply_ReplyWithAI.ImageList = MultiResImageResources.AIReply;
				menuItem_Actions_ReplyAll_ReplyWithAI.ImageList = MultiResImageResources.AIReplyAll;
				menuItem_Actions_Reply_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
				menuItem_Actions_ReplyAll_ReplyWithQuickText.ImageList = MultiResImageResources.Quicktext;
				menuItem_Actions_ForwardAsAttachment.ImageList = MultiResImageResources.ForwardAsAttachment;
				menuItem_Actions_ForwardAsOriginal.ImageList = MultiResImageResources.ForwardAsOriginal;
				menuItem_Forward_Forward.ImageList = MultiResImageResources.Forward;

				// The first argument to MoveOrCopyToFolder selects the action: true moves the item
				// to the chosen folder and false copies it.
				Program.MoveToFolderHistory.SetupStripButtonEvents(stripButton_MoveToFolder, FolderType.Mail, f => MoveOrCopyToFolder(true, f));
				Program.CopyToFolderHistory.SetupStripButtonEvents(stripButton_CopyToFolder, FolderType.Mail, f => MoveOrCopyToFolder(false, f));
				Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Actions_MoveToFolder, FolderType.Mail, f => MoveOrCopyToFolder(true, f));
				Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Actions_CopyToFolder, FolderType.Mail, f => MoveOrCopyToFolder(false, f));
				// Adds one empty entry so the Classification drop-down is not empty.
				menuItem_Actions_Classification.DropDownItems.Add(string.Empty);
			}
		}

		/// <summary>
		/// A null sortFields becomes an empty array, so later code can enumerate it without a null
		/// check. viewProvider may be null, as in the single-argument ShowMailForm.
		/// </summary>
		private formMail(IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields) : this()
		{
			this.sortFields = sortFields ?? Array.Empty<SortField>();
			this.viewProvider = viewProvider;
			this.viewModifiers = viewModifiers;
		}

		/// <summary>
		/// Only stores the mail and refreshes the buttons; the detail control is filled by
		/// loadMail, not here.
		/// </summary>
		private formMail(IMail mail, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields) : this(viewProvider, viewModifiers, sortFields)
		{
			this.mail = mail;
			refreshToolStripButtons();
		}

		/// <summary>
		/// The conversation is both the current messageItem and the conversation, so code that
		/// checks either one sees it.
		/// </summary>
		private formMail(ConversationItem conversation, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields) : this(viewProvider, viewModifiers, sortFields)
		{
			messageItem = this.conversation = conversation;
			refreshToolStripButtons();
		}

		/// <summary>
		/// Cleanup runs only on an explicit dispose with designer components present. Each item
		/// view is unsubscribed before it is disposed and nulled, so it cannot call back into a
		/// disposed form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				SetObservedHeaderAccountConfiguration(null);

				// ShortcutsChanged is subscribed in OnLoad, not in the constructor, but is removed
				// here together with the others.
				ShortcutManager.ShortcutsChanged -= ShortcutManager_ShortcutsChanged;
				CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
				UISettingsManager.SettingsChanged -= UISettingsManager_SettingsChanged;
				components.Dispose();

				if (mailItemsView != null)
				{
					mailItemsView.CollectionChanged -= mailItemsView_CollectionChanged;
					mailItemsView.Dispose();
					mailItemsView = null;
				}

				if (conversationItemsView != null)
				{
					conversationItemsView.CollectionChanged -= conversationItemsView_CollectionChanged;
					conversationItemsView.Dispose();
					conversationItemsView = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Opens a mail with no view provider, default modifiers and no sort fields, so Previous
		/// and Next stay disabled.
		/// </summary>
		public static formMail ShowMailForm(IMail mail) => ShowMailForm(mail, null, ViewModifiers.Default, null);

		/// <summary>
		/// Keeps one window per mail, matched with Equals. A match is restored and returned as it
		/// is, and the view provider, modifiers and sort fields passed in are not applied to it.
		/// The list is created lazily on first use, when there is nothing to search.
		/// </summary>
		public static formMail ShowMailForm(IMail mail, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields)
		{
			formMail result;

			if(openedMailForms == null)
				openedMailForms = new List<Tuple<IMail, formMail>>();
			else
				foreach(Tuple<IMail, formMail> tuple in openedMailForms)
					if(tuple.Item1.Equals(mail))
					{
						RenriVel.Common.UI.CommonUIUtils.Restore(tuple.Item2);
						return tuple.Item2;
					}

			result = new formMail(mail, viewProvider, viewModifiers, sortFields);
			openedMailForms.Add(new Tuple<IMail, formMail>(mail, result));
			result.FormClosed += form_FormClosed;

			// The new window is restored only if construction did not leave it disposed.
			if(!result.IsDisposed)
				RenriVel.Common.UI.CommonUIUtils.Restore(result);

			return result;
		}

		/// <summary>
		/// Same one-window-per-item logic as the mail overload, keyed by conversation and kept in a
		/// separate list.
		/// </summary>
		public static formMail ShowMailForm(ConversationItem conversation, IViewProvider viewProvider, ViewModifiers viewModifiers, SortField[] sortFields)
		{
			formMail result;

			if(openedConversationForms == null)
				openedConversationForms = new List<Tuple<ConversationItem, formMail>>();
			else
				foreach(Tuple<ConversationItem, formMail> tuple in openedConversationForms)
					if(tuple.Item1.Equals(conversation))
					{
						RenriVel.Common.UI.CommonUIUtils.Restore(tuple.Item2);
						return tuple.Item2;
					}

			result = new formMail(conversation, viewProvider, viewModifiers, sortFields);
			openedConversationForms.Add(new Tuple<ConversationItem, formMail>(conversation, result));
			result.FormClosed += form_FormClosed;
			RenriVel.Common.UI.CommonUIUtils.Restore(result);
			return result;
		}

		/// <summary>
		/// Shared FormClosed handler. It removes the sender from whichever list holds it.
		/// </summary>
		private static void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			if(openedMailForms != null)
				foreach(Tuple<IMail, formMail> tuple in openedMailForms)
					if(tuple.Item2 == sender)
					{
						// Breaking right after Remove is required: continuing a foreach over a
						// List after changing it throws InvalidOperationException.
						openedMailForms.Remove(tuple);
						break;
					}

			if(openedConversationForms != null)
				foreach(Tuple<ConversationItem, formMail> tuple in openedConversationForms)
					if(tuple.Item2 == sender)
					{
						openedConversationForms.Remove(tuple);
						break;
					}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Zoom comes from settings each time the form loads.
			controlMessageDetail1.Zoom = Program.Settings.EmailViewZoomFactor;
			// GetCustomShortcut signals "no custom shortcut" with -1, which is mapped to Keys.None
			// rather than used as a key value.
			Keys val = ShortcutManager.GetCustomShortcut(GetType(), "FollowUp");
			menuItem_Actions_Flag.ShortcutKeys = ((int)val == -1) ? Keys.None : val;

			// A ToolbarAlignment_Other of 0 places the items at the left/top; any other value
			// places them at the right/bottom.
			toolStrip_Main.ItemsAlignment = CommonSettings.ToolbarAlignment_Other == 0 ? Common.UI.Controls.ControlToolStrip.ToolStripAlignment.LeftOrTop : Common.UI.Controls.ControlToolStrip.ToolStripAlignment.RightOrBottom;

			if(viewProvider == null)
			{
				stripButton_Previous.Enabled = false;
				stripButton_Next.Enabled = false;
			}

			ShortcutManager.ShortcutsChanged += ShortcutManager_ShortcutsChanged;
			// Set last, so setTheme re-renders the item only once loading is complete.
			loaded = true;
		}

		/// <summary>
		/// Shows or hides the AI reply menu items and toolbar buttons together. When AI is off, the
		/// loader also ignores the AI toolbar group; when it is on, no group is ignored.
		/// </summary>
		private void ApplyAISettings()
		{
			bool enabled = AI.AISettingsUtils.AIEnabled;
			menuItem_Actions_Reply_ReplyWithAI.Available =
				menuItem_Actions_ReplyAll_ReplyWithAI.Available = enabled;

			stripButton_ReplyWithAI.Visibility =
				stripButton_ReplyAllWithAI.Visibility = enabled ? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show : Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;

			toolStripItemsLoader_Mail.IgnoredGroups = enabled ? string.Empty : AIToolStripGroupKey;
		}

		/// <summary>
		/// Re-applies the AI visibility, reloads the toolbar items and re-reads the alignment, in
		/// that order.
		/// </summary>
		private void UISettingsManager_SettingsChanged(object sender, EventArgs e)
		{
			ApplyAISettings();

			toolStripItemsLoader_Mail.Load();

			toolStrip_Main.ItemsAlignment = CommonSettings.ToolbarAlignment_Other == 0 ? Common.UI.Controls.ControlToolStrip.ToolStripAlignment.LeftOrTop : Common.UI.Controls.ControlToolStrip.ToolStripAlignment.RightOrBottom;
		}

		/// <summary>
		/// After a culture change the detail control is forced to refresh.
		/// </summary>
		private void CultureChanger_CultureChanged(object sender, EventArgs e) => controlMessageDetail1.ForceRefresh();

		/// <summary>
		/// Colours are applied at once. The item is re-rendered only after load: the detail control
		/// is cleared with a null item, then given the current one again. A conversation takes
		/// precedence over a mail.
		/// </summary>
		protected override void setTheme(Common.UI.Themes.IColorTheme theme)
		{
			base.setTheme(theme);

			BackColor = Common.UI.CommonPaintUtils.EnsureOpaqueOnWindows(theme.ReadMailFormBackground);
			toolStrip_Main.BackColor = BackColor;
			UpdateHeaderColor(theme);

			if(loaded)
			{
				if(conversation != null)
				{
					controlMessageDetail1.Refresh((ConversationItem)null, null);
					controlMessageDetail1.Refresh(conversation, null);
				}
				else if(mail != null)
				{
					controlMessageDetail1.Refresh((IMail)null, null);
					controlMessageDetail1.Refresh(mail, null);
				}
			}
		}

		/// <summary>
		/// Gives focus to the web browser, if it is still a child of this form, before the base
		/// closing logic runs.
		/// </summary>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if(Contains(controlMessageDetail1.WebBrowser))
				ActiveControl = controlMessageDetail1.WebBrowser;

			base.OnFormClosing(e);
		}

		/// <summary>
		/// Keys are checked in a fixed order: Escape closes the window, N with a disjoint modifier
		/// opens a new message, and delete keys on macOS delete. Plain keys in editable controls
		/// pass through. Then come menu shortcuts, category shortcuts, F3 for Find and the Delete
		/// shortcut, before the base class.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);

			if(keyEventArgs.KeyCode == Keys.Escape && keyEventArgs.Modifiers == Keys.None)
			{
				Close();
				return true;
			}
			else
			{
				if(keyEventArgs.KeyCode == Keys.N && keyData.IsDisjointModifier())
				{
					UIUtils.ShowNewMessage(null);
					return true;
				}

				// commandPressed puts false in the second argument and otherwise null. Examples:
				// Command+Delete calls delete(false, false), Shift+Backspace calls delete(true,
				// null), and Shift+Command+Delete calls delete(true, false).
				if(OperatingSystem.IsMacOS() && (keyEventArgs.KeyCode == Keys.Delete || keyEventArgs.KeyCode == Keys.Back))
				{
					bool isMac = RuntimeInformation.IsOSPlatform(OSPlatform.OSX);
					bool commandPressed = isMac && ModifierKeys.HasDisjointModifier();
					var shiftPressed = ModifierKeys.HasFlag(Keys.Shift);
					delete(shiftPressed, commandPressed ? false : (bool?)null);
					return true;
				}

				Control ctrl = Control.FromChildHandle(msg.HWnd);
				// Returning false lets an editable control receive plain keystrokes, so typing
				// into it is not taken as a shortcut.
				if(keyData.IsPlain() && ctrl != null && ctrl.IsEditableEx())
					return false;
				else
				{
					// The first menu item whose shortcut matches the key data is clicked, and the
					// key is consumed.
					foreach(ToolStripMenuItem dropDownItem in toolStripButton_Menu.DropDownItems)
						if(ShortcutManager.FindAndClickOnMenuItemWithShortcut(dropDownItem, keyEventArgs.KeyData))
							return true;

					if(!keyEventArgs.Handled)
					{
						// The whole key combination, cast to int, is looked up as a category
						// shortcut. Only categories that apply to mail are toggled on the tag
						// button.
						CategoryItem categoryItem = Program.CategoryManager.GetCategory((int)keyEventArgs.KeyData);

						if(categoryItem != null && categoryItem.ParentTypes.HasFlag(ItemType.Mail))
						{
							stripButton_Tag.ToggleCategory(categoryItem);
							return true;
						}
					}

					if(!keyEventArgs.Handled && keyEventArgs.Modifiers == Keys.None && keyEventArgs.KeyCode == Keys.F3)
					{
						menuItem_Edit_Find_Click(this, EventArgs.Empty);
						return true;
					}

					// Holding only Shift passes true as delete's first argument, like the macOS
					// branch.
					if(ShortcutManager.IsValidMenuShortcut(typeof(formMail), menuItem_Actions_Delete, keyData))
					{
						delete(ModifierKeys == Keys.Shift, null);
						return true;
					}
					return base.ProcessCmdKey(ref msg, keyData);
				}
			}
		}

		/// <summary>
		/// Layout is suspended while the title, detail control, header colour and buttons change.
		/// storedMail is null when the mail is not a MailItem, and then the tag, flag and pin
		/// controls are left unchanged.
		/// </summary>
		private void loadMail(IMail mail)
		{
			SuspendLayout();
			this.mail = mail;
			Text = mail.Envelope.Subject;

			messageItem = storedMail = mail as MailItem;

			// The tag, flag and pin state is set only for a stored mail whose folder is not marked
			// read-only.
			if(storedMail != null && storedMail.Folder?.IsReadOnly != true)
			{
				stripButton_Tag.Visibility = Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;
				stripButton_Tag.SetSource(storedMail, ItemType.Mail, storedMail.Folder.Account as RenriVel.Accounts.ICategoryAccount);
				menuItem_Mark_FollowUp.Checked = stripButton_FollowUp.Checked = storedMail.Flagged;
				stripButton_Pin.Checked = storedMail.IsPinned;
			}

			controlMessageDetail1.Refresh(mail, null);
			UpdateHeaderColor();

			refreshToolStripButtons();
			ResumeLayout();
		}

		/// <summary>
		/// Picks the folder to archive from, in this order: the view provider when it is a Folder,
		/// then the stored mail's folder, then the conversation's folder. It returns null when none
		/// of these exists. For example, a view provider that is not a Folder falls through to the
		/// mail's own folder.
		/// </summary>
		private Folder GetArchiveSourceFolder()
		{
			Folder result = viewProvider as Folder;
			if(result == null)
			{
				result = storedMail?.Folder;

				if(result == null)
				{
					ConversationItem conversationItem = conversation;
					if(conversationItem == null)
						return null;

					result = conversationItem.Folder;
				}
			}

			return result;
		}

		/// <summary>
		/// One state drives both menu items and the toolbar button, so all three agree on
		/// visibility and on enabled state.
		/// </summary>
		private void SetArchiveButtonState(UI.Mail.ArchiveButtonState state)
		{
			menuItem_Mark_MoveToArchive.Visible =
				menuItem_Actions_MoveToArchive.Visible = state.Visible;

			stripButton_MoveToArchive.Visibility = state.Visible
				? Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show
				: Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Hide;

			menuItem_Mark_MoveToArchive.Enabled =
				menuItem_Actions_MoveToArchive.Enabled =
				stripButton_MoveToArchive.Enabled = state.Enabled;
		}

		/// <summary>
		/// Unlike loadMail, the tag button is shown here without a read-only check, and the
		/// conversation's folder may be null.
		/// </summary>
		private void loadConversation(ConversationItem conversation)
		{
			SuspendLayout();
			messageItem = this.conversation = conversation;
			Text = conversation.Subject;

			stripButton_Tag.Visibility = Common.UI.Controls.ControlToolStrip.ToolStripItemVisibility.Show;
			stripButton_Tag.SetSource(conversation, ItemType.Mail, conversation.Folder?.Account as RenriVel.Accounts.ICategoryAccount);
			menuItem_Mark_FollowUp.Checked = stripButton_FollowUp.Checked = conversation.IsFlagged;
			stripButton_Pin.Checked = conversation.IsPinned;

			// When the view is a Folder, its type decides which messages the detail control
			// expands. A Drafts folder expands drafts, a Sent folder expands sent messages, and
			// any other folder expands unread ones. For a view that is not a Folder, the flags
			// keep their earlier values.
			if(viewProvider is Folder folder)
			{
				controlMessageDetail1.ExpandDraft = folder.SpecialType == SpecialFolderType.Draft;
				controlMessageDetail1.ExpandSent = folder.SpecialType == SpecialFolderType.Sent;
				controlMessageDetail1.ExpandUnread = !controlMessageDetail1.ExpandDraft && !controlMessageDetail1.ExpandSent;
			}

			controlMessageDetail1.Refresh(conversation, null);
			UpdateHeaderColor();

			refreshToolStripButtons();
			ResumeLayout();
		}

		/// <summary>
		/// Uses the theme currently active for this form; setTheme passes its new theme to the
		/// other overload directly.
		/// </summary>
		private void UpdateHeaderColor() =>
			UpdateHeaderColor(Common.UI.Themes.ThemeManager.Instance.GetActiveTheme(this));
	}
}
