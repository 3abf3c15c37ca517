/*
 * Hosts a chat pane (ControlChat) under a header row that shows the channel title, description,
 * member avatars, an icon and a status emoji, and routes main-window commands and searches into
 * that pane. Each way of showing content (a contact channel, a message deep in history, a special
 * folder, search results) builds a ChatProperties and a history provider and passes them to
 * ShowConversation, which clears the pane, sets the header, loads the channel and records the last
 * selection in settings. The views share state in selectedAccount (an explicit override, otherwise
 * the chat's own account), selectedSpecialChannel, the search flag, prevSearchChannel and
 * selectedContact, and selectedContact also owns a subscription to its folder's refresh event.
 * Global account, IM and culture events are hooked in the constructor and unhooked in Dispose, and
 * presence handlers follow accounts as they are added or removed.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes;
using RenriVel.Contact;
using RenriVel.Emoji.Slack;
using RenriVel.IM;
using static RenriVel.MultiResImageResources;
using RenriVel.QuickActions;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Query;
using RenriVel.UI.Chat;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Forms;
using RenriVel.UI.Themes;
using RenriVel.Utils;
using ChatResources = RenriVel.Resources.UI.Chat;

namespace RenriVel.UI.Controls.MainViewControls;

public partial class ControlMainViewChat : AutomationViewUserControl, IMainViewControl, IItemsViewControl
{
	// No width limit on the Navigator Pane splitter: this view's content is not cut off.
	int IMainViewControl.MinimumContentWidth => 0;
	// A click on the already selected folder changes nothing in this view.
	void IItemsViewControl.SelectedFolderClicked(Folder folder) { }

	/// <summary>
	/// Explicit account set by SetAccount; SelectChannel, ShowMessage and a removed account reset
	/// it to null so that SelectedAccount falls back to the chat's account.
	/// </summary>
	private IIMAccount selectedAccount;
	private IViewProvider viewProvider;
	/// <summary>
	/// Channel that was open before a search started; ResetSearch restores it, and
	/// SetCurrentChannelSearch uses it as the search scope while results are shown.
	/// </summary>
	private ContactItem prevSearchChannel;
	/// <summary>
	/// Non-zero while a special folder view is shown and 0 otherwise; it picks the header icon and
	/// is re-applied on a culture change.
	/// </summary>
	private ChatSpecialFolderType selectedSpecialChannel;
	/// <summary>
	/// True while search results fill the pane; it selects the search icon and the search branch of
	/// the culture refresh.
	/// </summary>
	private bool search;
	/// <summary>
	/// Contact whose conversation is open, or null for special folders and searches; while it is
	/// set, this control is subscribed to RefreshItems on its folder's ContactItems.
	/// </summary>
	private ContactItem selectedContact;
	/// <summary>
	/// Created in the constructor, not in InitializeComponent, so Dispose has to unhook its events
	/// itself.
	/// </summary>
	private ControlChat controlChat1;

	public bool IsSearchActive => this.search;

	public ControlMainViewChat()
	{
		this.InitializeComponent();

		// The chat pane is built in code and docked into borderPanel1, so it fills the area below
		// the header row and splitter.
		ControlChat chat = new ControlChat();
		chat.Dock = DockStyle.Fill;
		chat.SelectedMessageChanged += this.OnSelectedItemsChanged;
		chat.SelectedChannelChanged += this.OnSelectedChannelChanged;
		// Themes the chat and, through the recursion in SetThemeForControl, every child control it
		// holds at this point.
		this.SetThemeForControl(chat);
		this.controlChat1 = chat;

		this.borderPanel1.Controls.Add(this.controlChat1);

		this.splitterEx1.Invalidate();
		this.pictureBoxEx1.Paint += this.PictureBoxEx1_Paint;
		this.pictureBoxEx2.Paint += this.PictureBoxEx2_Paint;

		// Design-time instances skip the application-wide subscriptions, so the designer never
		// touches Program or IMManager.
		if (!UIUtils.DesignMode)
		{
			RenriVel.Program.AccountManager.Accounts.CollectionChanged += this.Accounts_CollectionChanged;
			IMManager.Instance.IMStatusChanged += IMManager_IMStatusChanged;
			IMManager.Instance.IMChatStateChanged += this.IMManager_IMChatStateChanged;
			CultureChanger.Instance.CultureChanged += this.CultureChanger_CultureChanged;

			// Only accounts present now are hooked here; accounts added later are hooked by
			// Accounts_CollectionChanged.
			foreach (var account in RenriVel.Program.AccountManager.LocalIMAccounts)
				account.PresenceChanged += this.Account_PresenceChanged;
		}
	}

	/// <summary>
	/// Reverses the constructor's and ShowConversation's subscriptions so the global singletons
	/// stop holding this control once it is disposed.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			this.components?.Dispose();
			this.controlChat1.SelectedMessageChanged -= this.OnSelectedItemsChanged;
			this.controlChat1.SelectedChannelChanged -= this.OnSelectedChannelChanged;

			this.pictureBoxEx1.Paint -= this.PictureBoxEx1_Paint;
			this.pictureBoxEx2.Paint -= this.PictureBoxEx2_Paint;

			// Only the folder of the current contact carries the OnContactChanged handler, because
			// ShowContactConversation and ShowConversation move it whenever the folder changes.
			if (this.selectedContact != null)
				this.selectedContact.Folder.ContactItems.RefreshItems -= this.OnContactChanged;

			RenriVel.Program.AccountManager.Accounts.CollectionChanged -= this.Accounts_CollectionChanged;
			IMManager.Instance.IMStatusChanged -= IMManager_IMStatusChanged;
			IMManager.Instance.IMChatStateChanged -= this.IMManager_IMChatStateChanged;
			CultureChanger.Instance.CultureChanged -= this.CultureChanger_CultureChanged;

			foreach (var account in RenriVel.Program.AccountManager.LocalIMAccounts)
				account.PresenceChanged -= this.Account_PresenceChanged;
		}

		base.Dispose(disposing);
	}

	/// <summary>
	/// Example: after SelectChannel the field is null, so the open chat's account is returned;
	/// after SetAccount(a), a is returned even when the chat shows a channel of another account.
	/// </summary>
	public IIMAccount SelectedAccount => this.selectedAccount ?? this.controlChat1.Account;

	public IIMMessage SelectedMessage => this.controlChat1.SelectedMessage;

	public IContact SelectedChannel => this.controlChat1.Channel;

	/// <summary>
	/// Raised only by the SetView command, which passes its value on under the name "ViewChanged".
	/// </summary>
	public event EventHandler<MainViewControlEventArgs> EventOccurred;

	#region IMainViewControl implementation

	public QueryCondition SubViewQuery => null;

	public IViewProvider ViewProvider => this.viewProvider;

	/// <summary>
	/// False when no account resolves, because null never matches the type pattern.
	/// </summary>
	public bool ShowSearchBox => this.SelectedAccount is IChatAccountWithSearch;

	public void Activated()
	{
		//We want to restore the selected channel status if we were showing a different panel
		IMManager.Instance.OnSelectedChannelChanged();
	}

	public void BeginUpdate()
	{
		//nothing here
	}

	public void Deactivated()
	{
		//nothing here
	}

	public void EndUpdate()
	{
		//nothing here
	}

	/// <summary>
	/// Because this is async void, the caller cannot await Delete or MarkMessage; control returns
	/// to the caller at the first await.
	/// </summary>
	public async void PerformCommand(FormMainCommand command, object value = null)
	{
		switch (command)
		{
			case FormMainCommand.Delete:
				await this.controlChat1.DeleteSelectedMessageAsync();
				break;
			case FormMainCommand.ThreadReply:
				this.controlChat1.OpenSelectedMessageThread();
				break;
			case FormMainCommand.AddReaction:
				this.controlChat1.AddReaction(this.controlChat1.SelectedMessage);
				break;
			case FormMainCommand.RemindMeMessage:
				this.controlChat1.RemindMeMessage(this.controlChat1.SelectedMessage);
				break;
			case FormMainCommand.ShareMessage:
				RenriVel.Common.UI.MessageBox.Show("Not implemented yet");
				break;
			case FormMainCommand.MarkMessage:
				await this.controlChat1.SaveMessage(this.controlChat1.SelectedMessage);
				break;
			case FormMainCommand.InviteMember:
				this.ShowInviteMemberForm();
				break;
			case FormMainCommand.SetView:
				// This view does not change itself here; it only forwards the value to subscribers
				// of EventOccurred.
				this.EventOccurred?.Invoke(this, new MainViewControlEventArgs("ViewChanged", value));
				break;
			case FormMainCommand.AddChatContact:
				this.AddContactToRoster();
				break;
			case FormMainCommand.ChatAuthorizationRequests:
				UIUtils.ShowCenteredOn(FormIMContactSubscription.Instance, this.ParentForm);
				break;
			case FormMainCommand.ChatFileTransfers:
				FormIMFileTransfers.ShowFileTransfersForm(this.ParentForm);
				break;
			case FormMainCommand.ChatContactPairing:
				this.ShowContactPairingAssistant();
				break;

			case FormMainCommand.ChatShowProfile:
				// Does nothing when neither an explicit account nor the chat's account is
				// available.
				var account = this.SelectedAccount;
				if (account != null)
					IMManager.ShowProfile(account, null);
				break;
		}
	}

	/// <summary>
	/// Reports every command as disabled, whatever the current selection is.
	/// </summary>
	public CommandArgs QueryCommandState(FormMainCommand command) => new CommandArgs { Enabled = false };

	public void RefreshData()
	{
	}

	public void RefreshGroups()
	{
	}

	public void RefreshView()
	{
	}

	public void SetHeaderHeight(int value)
	{
	}

	public void SetViewModifiers(ViewModifiers viewModifiers)
	{
	}

	/// <summary>
	/// Raised when the chat's message selection changes, and by ClearControlChat and
	/// ShowConversation so that dependent UI refreshes.
	/// </summary>
	public event EventHandler SelectedItemsChanged;
	public event EventHandler<ViewProviderEventArgs> FolderChanged;
	public event EventHandler SelectedItemsRefreshed;

	public void SetFolder(IViewProvider provider, object tag = null)
	{
		// Only stores the provider; SetViewProviderAccount and OnSelectedChannelChanged read it
		// later.
		this.viewProvider = provider;
	}

	public void SetAccount(IIMAccount account)
	{
		// Stores the override first so SelectedAccount returns it before the provider is
		// retargeted.
		this.selectedAccount = account;
		SetViewProviderAccount(account);
	}

	public void SelectChannel(IContact contact, bool forceShow = false, bool focusComposer = true)
	{
		// Contacts that are not ContactItem instances are ignored and leave the view unchanged.
		if (contact is ContactItem contactItem)
		{
			// Clearing the override, the special folder and the search flag first makes
			// SelectedAccount resolve through controlChat1.Account once the conversation is
			// loaded.
			this.selectedAccount = null;
			this.selectedSpecialChannel = 0;
			this.search = false;
			this.ShowContactConversation(contactItem, forceShow, focusComposer);
			// At this point SelectedAccount is the account of the channel just opened, so the view
			// provider follows that account.
			if (this.SelectedAccount != null)
				SetViewProviderAccount(this.SelectedAccount);
		}
	}

	/// <summary>
	/// Opens a contact's history at a given message without marking it read, and clears the same
	/// state as SelectChannel first.
	/// </summary>
	public void ShowMessage(IContact contact, string messageId)
	{
		if (contact is ContactItem contactItem)
		{
			this.selectedAccount = null;
			this.selectedSpecialChannel = 0;
			this.search = false;
			IIMAccount account = (IIMAccount)contactItem.Folder.Account;

			// History is loaded around messageId, and PreselectedMessageId below selects that
			// message once it is shown.
			OldMessageHistoryProvider channelHistoryProvider = new OldMessageHistoryProvider(account, contactItem, messageId);

			ChatProperties props = new ChatProperties(account, contact)
			{
				PreselectedMessageId = messageId,
				UpdateLastRead = false,
				EnableMessageSelection = account.SupportsChannels(),
				CanReplyToMessage = account.CanReplyToMessage(contactItem.PrimaryIM)
			};

			this.ShowConversation(contactItem, account, props, [], channelHistoryProvider);

			Program.Settings.SetDynamicKeyStringValue("LastSelectedChatFolder", contactItem.ComponentUid);
			Program.Settings.SetDynamicKeyStringValue("LastSelectedChatAccount", contactItem.AccountId);
		}
	}

	public void SelectSpecialChannel(IIMAccount account, ChatSpecialFolderType type)
	{
		// HasFlag is true when every bit of type is also set in FolderCategories, so category
		// nodes return here with the view unchanged; None (0) returns here as well, because
		// HasFlag(0) is always true.
		if (ChatSpecialFolderType.FolderCategories.HasFlag(type))
			return;

		this.selectedSpecialChannel = type;
		this.search = false;

		SpecialFolderHistoryProvider channelHistoryProvider = new SpecialFolderHistoryProvider(account, type);

		// Properties use SelectedAccount and no channel, while the history provider above reads
		// from the account argument; each flag follows from type, so Threads sets only
		// ShowThreadReplies, Mentions only ShowMyMentions and Stars only ShowStarred.
		ChatProperties props = new ChatProperties(this.SelectedAccount, null)
		{
			ShowChannelLink = true,
			UpdateLastRead = false,
			ShowThreadReplies = type == ChatSpecialFolderType.Threads,
			ShowMyMentions = type == ChatSpecialFolderType.Mentions,
			ShowStarred = type == ChatSpecialFolderType.Stars,
			CanReplyToMessage = true
		};

		// Localized folder name for the header; types without a resource show their enum name.
		string channelLabel = GetFolderTypeText(type);

		this.ShowConversation(null, this.SelectedAccount, props, [], channelHistoryProvider, channelLabel);
	}

	public void SetFolderNew(Folder folderNew)
	{
	}

	/// <summary>
	/// Does nothing unless the provider is an AggregatedFolderHelper; in that case its contents are
	/// replaced with the account's first mail home-set folder, and it is left as it was when the
	/// account has none.
	/// </summary>
	private void SetViewProviderAccount(IIMAccount account)
	{
		if (this.viewProvider is AggregatedFolderHelper aggregatedFolderHelper)
		{
			Folder folder = account.GetHomeSet(FolderType.Mail).FirstOrDefault();
			if (folder != null)
				aggregatedFolderHelper.ClearAndAdd(folder);
		}
	}

	public void SetFolderColumns(Folder folderColumns)
	{
	}

	public void WaitForSetFolderAsync()
	{
		//nothing here
	}

	public bool IsAnyItemSelected() => false; //there is no item selected

	public bool CanPrintAll() => false; //let other controls take care of printing

	public bool CanPaste(IDataObject clipboardObject) => false; //we can't paste anywhere

	public void GetFlaggedState(out bool hasFlagged, out bool hasUnflagged)
	{
		//nothing selected
		hasFlagged = false;
		hasUnflagged = false;
	}

	/// <summary>
	/// Both checks show an error box and stop before anything changes; the provider and folder
	/// arguments are not read.
	/// </summary>
	public void SetSearch(string searchTerm, IViewProvider provider, Folder folderNew, Folder folderColumns)
	{
		IIMAccount account = this.SelectedAccount;

		if (account == null)
		{
			Common.UI.MessageBox.Show(this.ParentForm, ChatResources.NoSearchAccountSelected, ChatResources.Error,
				buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
			return;
		}

		if (account is not IChatAccountWithSearch)
		{
			Common.UI.MessageBox.Show(this.ParentForm, string.Format(ChatResources.SearchNotSupported, account), ChatResources.Error,
				buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
			return;
		}

		//This is always a free text search
		this.SetSearch(searchTerm, null);
	}
	/// <summary>
	/// Same checks as SetSearch, but the search is scoped to a channel.
	/// </summary>
	public void SetCurrentChannelSearch(string searchTerm, IViewProvider provider)
	{
		IIMAccount account = this.SelectedAccount;

		if (account == null)
		{
			Common.UI.MessageBox.Show(this.ParentForm, ChatResources.NoSearchAccountSelected, ChatResources.Error,
				buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
			return;
		}

		if (account is not IChatAccountWithSearch)
		{
			Common.UI.MessageBox.Show(this.ParentForm, string.Format(ChatResources.SearchNotSupported, account), ChatResources.Error,
				buttons: MessageBoxButtons.OK, icon: MessageBoxIcon.Error);
			return;
		}

		// While results are shown, SelectedChannel is null, so the channel remembered before the
		// search keeps the scope; when neither value is a ContactItem, currentChannel is null and
		// the search covers the whole account.
		IContact channel = this.SelectedChannel ?? this.prevSearchChannel;

		ContactItem item = channel as ContactItem;

		this.SetSearch(searchTerm, item?.PrimaryIM);
	}

	/// <summary>
	/// Accounts without search support return here silently, because the public entry points have
	/// already warned the user.
	/// </summary>
	private void SetSearch(string searchTerm, ContactIM currentChannel)
	{
		if (this.SelectedAccount is IChatAccountWithSearch account)
		{
			//search is running
			this.selectedSpecialChannel = 0;
			this.search = true;
			// Keeps the first channel from before the search across repeated searches:
			// SelectedChannel is null while results are open, so the remembered channel is not
			// overwritten.
			this.prevSearchChannel = this.SelectedChannel as ContactItem ?? this.prevSearchChannel;

			ChatProperties props = new ChatProperties(this.SelectedAccount, null)
			{
				ShowChannelLink = true,
				UpdateLastRead = false,
				CanReplyToMessage = true,
				HighlightText = searchTerm
			};

			SearchHistoryProvider channelHistoryProvider = new SearchHistoryProvider(account, searchTerm, null, false, currentChannel);
			this.ShowConversation(null, this.SelectedAccount, props, [], channelHistoryProvider, RenriVel.Resources.UI.Controls_base.ChatSearchResults);
		}
	}

	public void ResetSearch()
	{
		// ClearControlChat can itself set prevSearchChannel to null, in which case the code falls
		// through to the header-blanking branch instead of restoring a channel.
		this.ClearControlChat();

		if (this.prevSearchChannel != null)
		{
			// Restores the channel from before the search; forceShow is false, so nothing reloads
			// if it is still open.
			this.ShowContactConversation(this.prevSearchChannel, forceShow: false, focusComposer: true);
			this.prevSearchChannel = null;
		}
		else if (this.search)
		{
			this.labelChannelName.Text = string.Empty;
			this.labelDescription.Text = string.Empty;
			this.search = false;
		}
	}

	#endregion

	#region IItemsViewControl implementation

	public event EventHandler<ItemsCountChangedEventArgs> ItemsCountChanged;

	public void GetItemsCount(out int unread, out int total)
	{
		unread = 3;
		total = 15;
	}

	#endregion

	#region Account handling

	/// <summary>
	/// This handler is also attached to the inner collections of binding accounts by
	/// GetAllIMAccounts, so nested additions and removals arrive here too.
	/// </summary>
	private void Accounts_CollectionChanged(object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<IAccount> e)
	{
		if (this.Disposing || this.IsDisposed)
			return;

		// The removal check runs before unhooking, so the view is cleared when the account it
		// shows goes away.
		if (e.OldItems != null && this.SelectedAccount != null)
			this.CheckAccountsRemoved(e.OldItems);
		if (e.OldItems != null)
			foreach (var account in this.GetAllIMAccounts(e.OldItems, removeCallback: true))
				account.PresenceChanged -= this.Account_PresenceChanged;
		if (e.NewItems != null)
			foreach (var account in this.GetAllIMAccounts(e.NewItems, false))
				account.PresenceChanged += this.Account_PresenceChanged;
	}

	/// <summary>
	/// Flattens binding accounts recursively and yields their IM accounts, plus the account itself
	/// when it is an IIMAccount. As an iterator it attaches or detaches the CollectionChanged
	/// handlers only while it is enumerated, so callers must enumerate it fully, as the loops above
	/// do.
	/// </summary>
	private IEnumerable<IIMAccount> GetAllIMAccounts(IEnumerable<IAccount> accounts, bool removeCallback)
	{
		foreach (IAccount account in accounts)
		{
			// Account is a bind account, so we can recursive handle the accounts
			if (account is IBindingAccount bindingAccount)
			{
				if (removeCallback)
					bindingAccount.Accounts.CollectionChanged -= this.Accounts_CollectionChanged;
				else
					bindingAccount.Accounts.CollectionChanged += this.Accounts_CollectionChanged;

				foreach (IIMAccount bindAccount in this.GetAllIMAccounts(bindingAccount.Accounts, removeCallback))
					yield return bindAccount;
			}
			
			if (account is IIMAccount chatAccount)
				yield return chatAccount;
		}
	}

	/// <summary>
	/// Matches removed accounts to the selected account by ConfigurationUID and clears the view
	/// when one matches.
	/// </summary>
	private void CheckAccountsRemoved(IEnumerable<IAccount> accounts)
	{
		foreach (IAccount account in accounts)
		{
			// Account is a bind account, so we can recursive check if a single 
			// account did not removed itself
			if (account is BindingAccountBase bindingAccount &&
				((IAccount)this.SelectedAccount)?.Configuration is IBindableAccountConfiguration currAccount &&
				bindingAccount.Configuration.ConfigurationUID == currAccount.BindingConfigurationUID)
			{
				this.CheckAccountsRemoved([this.SelectedAccount]);
				return;
			}

			// Accounts that are not the selected one are skipped.
			if (account.Configuration.ConfigurationUID != ((IAccount)this.SelectedAccount)?.Configuration.ConfigurationUID)
				continue;

			if (account is not IIMAccount chatAccount)
				continue;

			// The clearing is posted with BeginInvoke, so it runs on the control's UI thread after
			// this handler returns.
			this.BeginInvoke(() =>
			{
				this.selectedContact = null;
				this.ClearControlChat();

				// An empty label with no contact hides the member strip and the status box and
				// leaves an empty title.
				this.SetChannelTitle(chatAccount, null, null, string.Empty);

				this.controlChat1.CloseChat(hideMessageComposer: true, cleanHtml: true, saveDraft: true);
			});
		}
	}

	private void Account_PresenceChanged(object sender, PresenceStatusEventArgs e)
	{
		// Only presence changes of the selected account refresh the main form's status display,
		// and that refresh is posted to the form's thread.
		if (sender == this.SelectedAccount && this.ParentForm is RenriVel.UI.Forms.formMain f)
			f.SafeBeginInvoke(f.UpdateChatAccountStatus);
	}

	private void IMManager_IMStatusChanged(object sender, IMContactAndStatusEventArgs e)
	{
		// Repaints the avatar and the status emoji when the change concerns the contact that is
		// shown; account and contact are compared by hash code.
		if (e.Contact is ContactItem contact &&
			e.Account.GetHashCode() == selectedContact?.Folder.Account.GetHashCode() &&
			this.selectedContact.GetHashCode() == contact.GetHashCode())
		{
			this.pictureBoxEx1.Invalidate();
			this.pictureBoxEx2.Invalidate();
		}

		if (e.Account == this.SelectedAccount && this.ParentForm is RenriVel.UI.Forms.formMain f)
			f.UpdateChatAccountStatus();
	}

	private void CultureChanger_CultureChanged(object sender, EventArgs e)
	{
		//refresh titles that has not been previously translated - culture change runs after InitializeComponent is called
		//so all titles would be left in the previous culture language otherwise
		if (this.search && this.controlChat1.HistoryProvider is SearchHistoryProvider aggregatedHistoryProvider)
		{
			this.labelChannelName.Text = RenriVel.Resources.UI.Controls_base.ChatSearchResults;
			// Runs the search again with its stored query and the chat's current channel, which
			// rebuilds the properties and the localized header.
			this.SetSearch(aggregatedHistoryProvider.Query, this.controlChat1.ContactIM);
		}
		else if (this.selectedSpecialChannel != 0 && this.selectedAccount != null)
		{
			// Selecting the folder again rebuilds its label from the resources of the new culture.
			this.SelectSpecialChannel(this.selectedAccount, this.selectedSpecialChannel);
		}
		else if (this.controlChat1.Channel is { } channel)
		{
			// forceShow skips the "already open" shortcut, so the header is rebuilt even though
			// the channel is unchanged.
			this.SelectChannel(channel, forceShow: true, focusComposer: true);
		}
	}

	private void IMManager_IMChatStateChanged(object sender, IMChatStateChangedEventArgs e)
	{
		if (e.Account == this.SelectedAccount && this.ParentForm is RenriVel.UI.Forms.formMain f)
			f.UpdateChatAccountStatus();
	}

	#endregion

	#region Control Functions

	private void OnSelectedItemsChanged(object sender, IIMMessage message)
	{
		// The message argument is dropped; subscribers only learn that the selection changed.
		this.SelectedItemsChanged?.Invoke(sender, EventArgs.Empty);
	}

	private void OnFolderChanged(object sender, ViewProviderEventArgs e)
	{
		this.FolderChanged?.Invoke(sender, e);
	}

	private void OnItemsCountChanged(object sender, ItemsCountChangedEventArgs e)
	{
		this.ItemsCountChanged?.Invoke(sender, e);
	}

	private void OnSelectedItemsRefreshed(object sender, EventArgs e)
	{
		this.SelectedItemsRefreshed?.Invoke(sender, e);
	}

	private void OnSelectedChannelChanged(object sender, EventArgs e)
	{
		// A channel switch inside the chat is reported to the host as a folder change that carries
		// the current view provider.
		this.FolderChanged?.Invoke(sender, new ViewProviderEventArgs(this.ViewProvider));
	}

	/// <summary>
	/// Closes the chat only when no channel is open (search or special folder display), the account
	/// supports search, and RemoveSearchCache returns false; otherwise the pane stays for
	/// SetChannel to replace.
	/// </summary>
	private void ClearControlChat()
	{
		this.splitterEx1.Invalidate();

		if (this.controlChat1.Channel == null
			&& this.controlChat1.Account is IChatAccountWithSearch search && !search.RemoveSearchCache())
		{
			this.prevSearchChannel = null;
			this.controlChat1.CloseChat(hideMessageComposer: true, cleanHtml: true, saveDraft: true);
			this.controlChannelMembers1.Channel = null;
		}
		this.OnSelectedItemsChanged(this, null); //refreshes Minutes and lock
	}

	private void ShowContactConversation(ContactItem contact, bool forceShow, bool focusComposer)
	{
		if (!forceShow)
		{
			//we won't do anything if it's already open
			if (this.SelectedAccount?.Configuration.ConfigurationUID == contact.AccountId &&
				this.SelectedChannel?.GetHashCode() == contact.GetHashCode())
			{
				return;
			}
		}

		// Moves the folder subscription only when the folder changes; together with the matching
		// check in ShowConversation, a folder holds at most one handler, so switching between two
		// contacts in the same folder keeps the single subscription.
		if (this.selectedContact != null && contact.Folder.ContactItems != this.selectedContact.Folder.ContactItems)
			//we are in a different folder
			this.selectedContact.Folder.ContactItems.RefreshItems -= this.OnContactChanged;

		IIMAccount account = (IIMAccount)contact.Folder.Account;

		// Message selection is enabled only for accounts that support channels, and replies depend
		// on the contact's primary IM.
		ChatProperties props = new ChatProperties(account, contact)
		{
			EnableMessageSelection = account.SupportsChannels(),
			CanReplyToMessage = account.CanReplyToMessage(contact.PrimaryIM),
			FocusComposer = focusComposer
		};
		ChannelHistoryProvider channelHistoryProvider = new ChannelHistoryProvider(account, contact, 30);

		this.ShowConversation(contact, account, props, [], channelHistoryProvider);
	}

	/// <summary>
	/// The steps run in order: clear the pane, set the header, load the channel, optionally push
	/// messages, focus the composer, move the folder subscription, store the contact, notify, then
	/// save the last selection.
	/// </summary>
	private void ShowConversation(ContactItem contact, IIMAccount account, ChatProperties chatProperties, IIMMessage[] messages, IMessageHistoryProvider historyProvider, string channelLabel = "")
	{
		this.ClearControlChat();
		this.SetChannelTitle(account, contact, contact?.PrimaryIM ?? null, channelLabel);
		this.controlChat1.SetChannel(chatProperties, historyProvider);

		if (messages.Any())
			this.controlChat1.ShowMessages(messages);

		this.controlChat1.TextBox.Focus();

		if (contact != null)
		{
			// Compares against the previous selectedContact, which is overwritten only below; with
			// no previous contact the new folder is always subscribed.
			if (contact.Folder.ContactItems != this.selectedContact?.Folder.ContactItems)
				contact.Folder.ContactItems.RefreshItems += this.OnContactChanged;
		}

		this.selectedContact = contact;

		this.SelectedItemsChanged?.Invoke(this, EventArgs.Empty);//refreshes Minutes and lock
		// Lets IMManager react to the new channel after the pane and header are updated.
		IMManager.Instance.OnSelectedChannelChanged();

		if (contact != null)
		{
			// Only real contacts are saved as the last selection; special folders and searches
			// leave the saved values as they were.
			Program.Settings.SetDynamicKeyStringValue("LastSelectedChatFolder", contact.ComponentUid);
			Program.Settings.SetDynamicKeyStringValue("LastSelectedChatAccount", contact.AccountId);
		}
	}

	private void SetChannelTitle(IIMAccount account, ContactItem contact, ContactIM contactIM, string channelLabel)
	{
		// Without a contact or its IM, the header shows only the label, the member strip and
		// status box are hidden, and the repaint of pictureBoxEx1 draws the special-folder image.
		if (contact == null || contactIM == null)
		{
			this.labelChannelName.Text = channelLabel;
			this.labelDescription.Text = string.Empty;

			this.controlChannelMembers1.Account = null;
			this.controlChannelMembers1.Channel = null;
			this.controlChannelMembers1.Visible = false;

			this.pictureBoxEx1.Invalidate();
			this.pictureBoxEx2.Visible = false;

			return;
		}

		string fileAs = contact.FileAs;
		// Encrypted channels get a padlock appended to the displayed name.
		if (contactIM.Flags.HasFlag(ContactChatFlags.IsEncrypted))
			fileAs += " 🔒";

		this.labelChannelName.Text = fileAs;
		this.labelDescription.Text = contact.Comment;

		this.controlChannelMembers1.Account = account;
		this.controlChannelMembers1.Channel = contact;
		// Member avatars appear only for accounts that support channels and for contacts that are
		// not one-to-one chats.
		this.controlChannelMembers1.Visible = account.SupportsChannels() && contactIM.ContactType != IMContactType.Chat;

		this.pictureBoxEx1.Invalidate();
		this.splitterEx1.Invalidate();

		// The status box is shown only for Contact and Chat types, the same test
		// PictureBoxEx2_Paint makes.
		bool shouldDrawOnlineStatus = contactIM.ContactType is IMContactType.Contact or IMContactType.Chat;
		pictureBoxEx2.Visible = shouldDrawOnlineStatus;
		pictureBoxEx2.Invalidate();

		if (shouldDrawOnlineStatus && contact.PrimaryIM != null)
		{
			// The tooltip is set only when the status box is shown and the contact has a primary
			// IM.
			ExtendedOnlineStatus onlineStatus = account.GetUinOnlineStatus(contact.PrimaryIM);
			toolTip1.SetToolTip(pictureBoxEx2, onlineStatus.Text);
		}
	}

	/// <summary>
	/// Read-only and one-way channels draw a lock when private and a topic icon otherwise, rooms
	/// draw the multichat icon, other types draw the avatar with a status dot, and with no contact
	/// the special-folder or search icon is drawn.
	/// </summary>
	private void PictureBoxEx1_Paint(object sender, PaintEventArgs e)
	{
		if (selectedContact != null && selectedContact.PrimaryIM != null)
		{
			ContactIM contactIM = selectedContact.PrimaryIM;
			IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

			if (contactIM.ContactType is IMContactType.ReadOnlyChannel or IMContactType.OneWayChannel)
			{
				RenriVel.Common.UI.ImageList.ImageList image = selectedContact.PrivacyClass.Class == StandardContactClass.Private
					? MultiResImageResources.Encryption
					: MultiResImageResources.Topic;

				Image imgEncryption = image.GetSuitableImageForSize(pictureBoxEx1.Size, theme.IsDarkTheme);

				if (imgEncryption != null)
					e.Graphics.DrawImage(imgEncryption, new Point(0, 0));
			}
			else if (contactIM.ContactType == IMContactType.Room)
			{
				Image imgMulti = MultiResImageResources.Multichat.GetSuitableImageForSize(this.pictureBoxEx1.Size, theme.IsDarkTheme);
				if (imgMulti != null)
					e.Graphics.DrawImage(imgMulti, new Point(0, 0));
			}
			else
			{
				using UIAvatar avatar = AvatarHelper.GetAvatarWithFallback(selectedContact, null, Program.AvatarManager);
				Image img = avatar.GetImage(this.pictureBoxEx1.Size);
				Rectangle srcRect = new Rectangle(Point.Empty, this.pictureBoxEx1.Size);
				Rectangle imageRect = new Rectangle(Point.Empty, img.Size);

				// Snoozed statuses are drawn as Snooze whatever the underlying status is.
				ExtendedOnlineStatus onlineStatus = ((IIMAccount)this.selectedContact.Folder.Account).GetUinOnlineStatus(contactIM);

				AvatarPaintUtils.DrawAvatar(e.Graphics, img, srcRect, imageRect);
				AvatarPaintUtils.DrawOnlineStatusWithAvatar(
					e.Graphics,
					null,
					onlineStatus.Snoozed ? OnlineStatus.Snooze : onlineStatus.Status,
					new Rectangle(0, 0, this.pictureBoxEx1.Width - 2, this.pictureBoxEx1.Height),
					this.BackColor,
					scaleFactor: ScaleUtils.GetScaleFactor(this),
					drawSnooze: false,
					statusOffset: 10,
					statusBorder: 3);
			}
		}
		else
		{
			Image img = GetSpecialChannelImage(this.selectedSpecialChannel);
			if (img != null)
				e.Graphics.DrawImage(img, new Rectangle(new Point(), this.pictureBoxEx1.Size));
		}
	}


	private void PictureBoxEx2_Paint(object sender, PaintEventArgs e)
	{
		//Draw status for 1-on-1 chats only.
		bool shouldDrawOnlineStatus = selectedContact != null &&
			selectedContact.PrimaryIM?.ContactType is IMContactType.Contact or IMContactType.Chat;

		if (shouldDrawOnlineStatus)
		{
			var account = (IIMAccount)selectedContact.Folder.Account;
			ExtendedOnlineStatus onlineStatus = account.GetUinOnlineStatus(selectedContact.PrimaryIM);

			// With no status emoji the box stays blank.
			if (onlineStatus.Emoji.IsNullOrEmpty())
				return;

			// Trim(':') removes colons at both ends, so ":coffee:" becomes "coffee" for the
			// lookup.
			string shortName = onlineStatus.Emoji.Trim(':');

			SlackEmojiParser.SlackEmoji slackEmoji = SlackEmojiParser.Instance.GetEmojiByShortName(shortName);

			Image imgEmoji = null;
			if (slackEmoji != null)
			{
				// Standard emoji are rendered at 20 pixels, scaled to the control's DPI, and
				// centered: in a 30x30 box a 20x20 image is drawn at (5, 5).
				Image img = EmojiRenderer.Instance.GetEmojiImage(slackEmoji.ToString(), ScaleUtils.Scale(this, 20));

				if (img != null)
					imgEmoji = img;

				if (imgEmoji != null)
				{
					Point topLeft =
						new Point((pictureBoxEx2.Width - imgEmoji.Width) / 2, (pictureBoxEx2.Height - imgEmoji.Height) / 2);
					e.Graphics.DrawImage(imgEmoji, topLeft);
				}
			}
			else if (account.CustomEmoji.ContainsKey(shortName))
			{
				_ = account.CustomEmoji[shortName];
				imgEmoji = InternetProtocol.ImageProtocol.GetImage(shortName);

				if (imgEmoji != null)
				{
					e.Graphics.DrawImage(imgEmoji, new Rectangle(new Point(0, 0), this.pictureBoxEx1.Size));
				}
			}
		}
	}

	internal void SetAccountStatus(OnlineStatus status)
	{
		IIMAccount account = this.SelectedAccount;

		if (account != null)
		{
			//this should happen before setting the online status to Online with SN re-enabling
			GUIStatus.Instance.HideErrors(account);

			// The status is stored in the configuration, then applied live together with the
			// stored status text, or an empty text when none is stored.
			account.IMConfiguration.UserStatus = status;

			string statusText = account.IMConfiguration.UserStatusText ?? string.Empty;
			account.Status = new ExtendedOnlineStatus(status, statusText);
		}
	}

	#endregion

	#region Rendering

	/// <summary>
	/// Returns null for any type not listed, and nothing is drawn in that case.
	/// </summary>
	private Image GetSpecialChannelImage(ChatSpecialFolderType specialFolder)
	{
		IColorTheme theme = ThemeManager.Instance.GetActiveTheme(this);

		// A search has no special folder, so it is recognized by the search flag together with
		// None.
		if (specialFolder == ChatSpecialFolderType.None && this.search)
			return MultiResImageResources.AdvancedSearch.GetSuitableImageForSize(this.pictureBoxEx1.Size, theme.IsDarkTheme);

		return specialFolder switch
		{
			ChatSpecialFolderType.Channels => MultiResImageResources.Topic.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.DirectMessages => MultiResImageResources.Topic.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.Multichat => MultiResImageResources.Chat.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.Threads => MultiResImageResources.Threads.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.Mentions => MultiResImageResources.Mention.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.MentionsReactions => MultiResImageResources.Mention.GetSuitableImageForSize(
				this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.Drafts => MultiResImageResources.FolderDraft.GetSuitableImageForSize(
				this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.StarredMessages => MultiResImageResources.Star.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			ChatSpecialFolderType.Stars => MultiResImageResources.Star.GetSuitableImageForSize(this.pictureBoxEx1.Size,
				theme.IsDarkTheme),
			_ => null
		};
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		// The layout hook is attached at load time, after InitializeComponent has placed both
		// labels.
		this.tableLayoutPanelEx2.DidLayout += this.tableLayoutPanelEx2_DidLayout;
		// Top padding is the font's extra ascent rounded up, and the left padding is 4 for the
		// name and 12 for the description.
		this.labelChannelName.NoClipping = this.labelDescription.NoClipping = true;
		//not 0 since maybe there is a emoji
		this.labelChannelName.Padding = new Padding(4,
			(int)Math.Ceiling(this.labelChannelName.Font.GetExtraAscent()),0,0);
		this.labelDescription.Padding = new Padding(12,
			(int)Math.Ceiling(this.labelDescription.Font.GetExtraAscent()),0,0);
	}

	private void tableLayoutPanelEx2_DidLayout(object sender, LayoutEventArgs e)
	{
		//if we have a smaller or equal label height, we need to ensure the descent is aligned - otherwise they have
		//different offsets, and they won't be centered - not mentioning the text will move around
		if (this.labelDescription.Height < this.labelChannelName.Height)
		{
			this.tableLayoutPanelEx2.SuspendLayout();
			// Aligns both baselines: name top + floor(name baseline) - ceil(description baseline);
			// with a top of 6 and baselines of 18.4 and 12.7, y = 6 + 18 - 13 = 11.
			int y = this.labelChannelName.Top +
				(int)Math.Floor(this.labelChannelName.GetBaselineOffset()) -
				(int)Math.Ceiling(this.labelDescription.GetBaselineOffset());
			this.labelDescription.Location =
				new Point(this.labelDescription.Location.X, y);

			// Resumes without forcing a new layout pass, so the adjusted position is not
			// recomputed at once.
			this.tableLayoutPanelEx2.ResumeLayout(false);
		}
	}

	/// <summary>
	/// Themes the control and its whole subtree as it exists at the time of the call.
	/// </summary>
	private void SetThemeForControl(Control control)
	{
		ThemeSetter.SetThemeForControl(control);
		foreach (Control childControl in control.Controls)
		{
			SetThemeForControl(childControl);
		}
	}

	#endregion
	
	/// <summary>
	/// Clicking the member avatars opens the same members page as the InviteMember command.
	/// </summary>
	private void controlChannelMembers1_Click(object sender, EventArgs e)
	{
		this.ShowInviteMemberForm();
	}

	private void ShowInviteMemberForm()
	{
		// With no contact shown (special folder or search) nothing opens.
		if (this.selectedContact != null)
		{
			var formProperties = new FormChatProperties(this.selectedContact);
			formProperties.ShowMembers(this);
		}
	}

	private void AddContactToRoster()
	{
		using FormAddContactToRoster form = new FormAddContactToRoster(this.SelectedAccount, null);
		form.StartPosition = FormStartPosition.CenterParent;
		form.ShowDialog(this);
	}

	private void ShowContactPairingAssistant()
	{
		using FormIMContactImport form = new(this.SelectedAccount, FormIMContactImport.DefaultPairMode.Pair);
		form.StartPosition = FormStartPosition.CenterParent;
		form.ShowDialog(this);
	}

	private void splitterEx1_Paint(object sender, PaintEventArgs e)
	{
		using Pen p = new Pen(ThemeManager.Instance.GetActiveTheme(this).LightLine);
		e.Graphics.DrawLine(p, 0, this.splitterEx1.Height / 2, this.splitterEx1.Width, this.splitterEx1.Height / 2);
	}

	/// <summary>
	/// Mentions uses the mentions-and-reactions label; types not listed fall back to their enum
	/// name.
	/// </summary>
	static string GetFolderTypeText(ChatSpecialFolderType type) => type switch
	{
		ChatSpecialFolderType.Threads => RenriVel.Resources.UI.Controls_base.ChatNodeThreads,
		ChatSpecialFolderType.Mentions => RenriVel.Resources.UI.Controls_base.ChatNodeMentionsReactions,
		ChatSpecialFolderType.Drafts => RenriVel.Resources.UI.Controls_base.ChatNodeDrafts,
		ChatSpecialFolderType.Channels => RenriVel.Resources.UI.Controls_base.ChatNodeChannels,
		ChatSpecialFolderType.DirectMessages => RenriVel.Resources.UI.Controls_base.ChatNodeMessages,
		ChatSpecialFolderType.Multichat => RenriVel.Resources.UI.Controls_base.ChatNodeMultichat,
		ChatSpecialFolderType.Stars => RenriVel.Resources.UI.Controls_base.ChatNodeStars,
		_ => type.ToString()
	};

	/// <summary>
	/// Reacts only to name, comment or home page changes that include the contact shown, then
	/// rebuilds the header on the UI thread through SafeBeginInvoke.
	/// </summary>
	private void OnContactChanged(object sender, ItemPropertyChangedEventArgs<ContactItem> e)
	{
		if (this.selectedContact != null)
		{
			if ((e.PropertyNames.Contains("homePages") || e.PropertyNames.Contains("name") ||
				 e.PropertyNames.Contains("comment")) && e.Items.Contains(this.selectedContact))
			{
				this.SafeBeginInvoke(() =>
				{
					this.SetChannelTitle((IIMAccount)selectedContact.Folder.Account, this.selectedContact,
						this.selectedContact.PrimaryIM, this.selectedContact.FileAs);
					this.controlChannelMembers1.PerformLayout();
				});
			}
		}
	}
}
