/*
 * A drop-down tool strip button lists accounts of type T from Program.AccountManager, lets the
 * user pick one, and shows the picked account's text and avatar on the button face. Outside design
 * mode, OnLoad loads the accounts through AddAccounts. AddAccounts asks the derived class for menu
 * items and tags each account entry with an AccountTuple. Later additions and removals arrive
 * through CollectionChanged events from the manager and from binding accounts, and are queued to
 * the UI thread. The current choice lives in SelectedAccountTuple; setting it redraws the button
 * through refreshText and raises AccountChanged, and a choice made before items exist waits in
 * accountToSelect until OnLoad.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.UI.Mail;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI.Controls.ToolStripButtons;

/// <summary>
/// Derived classes supply the menu items through createAccountMenuItems and can change behaviour
/// through ShouldDisplay, DropDownUpdated and the getDisplay hooks.
/// </summary>
public abstract class ControlToolStripButtonAccounts<T> : ControlToolStripButton
    where T : class, IAccount
{
    /// <summary>
    /// Created in the constructor and returned by CreateDropDown, so it is the button's own
    /// drop-down; Dispose disposes it together with its items.
    /// </summary>
    protected readonly ContextMenuStripEx dropDown;

    /// <summary>
    /// Null means nothing is selected, and refreshText then shows noAccountText and noAccountImage.
    /// </summary>
    private AccountTuple selectedAccount;
    private Image? noAccountImage;
    /// <summary>
    /// Exists only while ShowAllAccounts is true outside design mode. Its tuple has a default
    /// account, so Accounts skips it.
    /// </summary>
    private ToolStripMenuItemEx allAccountsItem;
    private string? allAccountsText;
    private const string ALL_ITEMS_TAG = "all_items";
    private bool showAllAccounts;
    /// <summary>
    /// Holds an account requested before the drop-down had items. SelectedAccount falls back to it,
    /// and OnLoad applies it and then clears it. While it is set, AddAccounts does not choose a
    /// default account.
    /// </summary>
    protected T accountToSelect;
    private bool accountsLoaded;
    /// <summary>
    /// Mail accounts whose Configuration.PropertyChanged is subscribed; the set stops a second
    /// subscription and lets RemoveAccounts and Dispose unsubscribe.
    /// </summary>
    private HashSet<MailAccount> mailaccounts = new();
	private string? noAccountText = string.Empty;
    private ImageList allAccountsImageList = new();

    public event EventHandler AccountChanging;
    public event EventHandler AccountChanged;
    public event EventHandler<AccountEventArgs> AccountAdded;
    public event EventHandler<AccountEventArgs> AccountRemoved;

	[DefaultValue(typeof(Size), "20, 20")]
	public new System.Drawing.Size ImageSize
	{
		get => base.ImageSize;
		set => base.ImageSize = value;
	}

    protected AccountTuple SelectedAccountTuple
    {
        get => selectedAccount;
        set
        {
            // AccountTuple.Equals compares both account and tag, so assigning an equal new tuple
            // neither redraws nor raises AccountChanged.
            if (!object.Equals(selectedAccount, value))
            {
                selectedAccount = value;
                refreshText();
                SelectedAccountChanged();
            }
        }
    }

    /// <summary>
    /// For the All accounts tuple the account is default, so this falls back to accountToSelect.
    /// </summary>
    public T SelectedAccount => selectedAccount?.Account ?? accountToSelect;

    public IEnumerable<T> Accounts
    {
        get
        {
            // Walks nested drop-downs too, so an account appears once for every item tagged with
            // it.
            foreach (var tuple in GetAccountTuples(dropDown.Items))
            {
                if (tuple.Account != null)
                {
                    yield return tuple.Account;
                }
            }
        }
    }

    [Localizable(true)]
    [DefaultValue("")]
    public string? NoAccountText
    {
        get => noAccountText;
        set
        {
            noAccountText = value;
            refreshText();
        }
    }

    [DefaultValue(null)]
    public Image? NoAccountImage
    {
        get => noAccountImage;
        set
        {
            noAccountImage = value;
            refreshText();
        }
    }

    [DefaultValue(false)]
    public bool ShowAllAccounts
    {
        get => showAllAccounts;
        set
        {
            if (showAllAccounts != value)
            {
                showAllAccounts = value;

                // In design mode only the flag is stored and no item is created.
                if (!UIUtils.DesignMode)
                {
                    bool changed = false;
                    if (allAccountsItem == null && showAllAccounts)
                    {
                        allAccountsItem = new ToolStripMenuItemEx(AllAccountsText ?? string.Empty)
                        {
                            Tag = new AccountTuple(default!, ALL_ITEMS_TAG)
                        };
                        allAccountsItem.ImageList = allAccountsImageList;
                        // Index 0 keeps the All accounts entry at the head of the list.
                        dropDown.Items.Insert(0, allAccountsItem);
                        changed = true;
                    }
                    else if (allAccountsItem != null && !showAllAccounts)
                    {
                        dropDown.Items.Remove(allAccountsItem);
                        allAccountsItem.Dispose();
                        allAccountsItem = null;
                        changed = true;
                    }

                    if (changed)
                    {
                        // Lets the derived control adjust the list after the entry was added or
                        // removed.
                        DropDownUpdated(dropDown);
                    }
                }
            }
        }
    }

    [DefaultValue(null)]
    public string? AllAccountsText
    {
        get => allAccountsText;
        set
        {
            allAccountsText = value;
            if (allAccountsItem != null)
            {
                allAccountsItem.Text = value;
            }

            refreshText();
        }
    }

    [DefaultValue(null)]
    public ImageList AllAccountsImageList
    {
        get => allAccountsImageList;
        set
        {
            // A null value becomes an empty ImageList, so neither the button nor the All accounts
            // item ever holds null here.
            allAccountsImageList = value ?? new ImageList();

            if (allAccountsItem != null)
            {
                allAccountsItem.ImageList = allAccountsImageList;
            }

            refreshText();
        }
    }

    /// <summary>
    /// Hidden from the designer because refreshText sets the text at run time.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override string Text
    {
        get => base.Text;
        [param: AllowNull]
        set => base.Text = value;
    }

    /// <summary>
    /// The accounts menu is the button's drop-down.
    /// </summary>
    protected override ToolStripDropDown CreateDropDown() => dropDown;

    /// <summary>
    /// The event subscriptions made here are undone in Dispose under the same design-mode
    /// condition.
    /// </summary>
    public ControlToolStripButtonAccounts()
    {
        base.Image = null;
        dropDown = new ContextMenuStripEx();

        ImageSize = new Size(20, 20);
        AllowImageInvert = false;

        UseMnemonic = false;

        // We have to check for designmode here as the designer must not load the "AccountManager".
        if (!UIUtils.DesignMode)
        {
            this.dropDown.ItemClicked += dropDown_ItemClicked;
            this.dropDown.KeyPress += DropDown_KeyPress;
            this.dropDown.Opening += DropDown_Opening;
            this.dropDown.Closed += DropDown_Closed;
            Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged; ;
        }
    }

    protected override void Dispose(bool disposing)
    {
        // The drop-down is a control of the UI thread: only an explicit Dispose may clear it, not the finalizer.
        if (disposing && dropDown != null)
        {
            CommonUIUtils.ClearAndDispose(dropDown.Items);
            dropDown.Dispose();
        }

        // Removing all accounts also unsubscribes every binding account collection and mail
        // configuration that AddAccounts subscribed.
        if ((!UIUtils.DesignMode) & disposing)
        {
            Program.AccountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
            RemoveAccounts(Program.AccountManager.AllAccounts);
        }

        if (disposing)
        {
            // Mail accounts still in the set are unsubscribed here as well.
            foreach (var mailaccount in mailaccounts)
            {
                mailaccount.Configuration.PropertyChanged -= Configuration_PropertyChanged;
            }
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// When the drop-down is still empty, the account is kept for OnLoad. Otherwise the first tuple
    /// holding that account is selected. An account without a menu item leaves the selection
    /// unchanged.
    /// </summary>
    public virtual void SelectAccount(T account)
    {
        if (dropDown.Items.Count == 0)
        {
            accountToSelect = account;
        }

        var t = GetAccountTuples(this.dropDown.Items).FirstOrDefault(tuple => tuple.Account == account);
        if (t != null)
        {
            this.SelectedAccountTuple = t;
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        // accountsLoaded keeps a repeated OnLoad from adding every account a second time.
        if (!accountsLoaded)
        {
            // We have to check for designmode here as the designer must not load the "AccountManager".
            if (!UIUtils.DesignMode)
            {
                LoadAccounts();
            }
        }

        if (accountToSelect != null)
        {
            SelectAccount(accountToSelect);
        }

        // Cleared even when no matching item was found, so a stale request cannot block later
        // automatic selection in AddAccounts.
        this.accountToSelect = null;
    }

    protected void LoadAccounts()
    {
        // Set before adding, so the flag holds even if LoadAccounts is called directly.
        accountsLoaded = true;

        AddAccounts(GetAllAccounts(Program.AccountManager.Accounts));
    }

    protected virtual void OnAccountAdded(object sender, AccountEventArgs e)
    {
        this.AccountAdded?.Invoke(sender, e);
    }

    protected virtual void OnAccountRemoved(object sender, AccountEventArgs e)
    {
        this.AccountRemoved?.Invoke(sender, e);
    }

    /// <summary>
    /// Changes can be raised off the UI thread, so they are queued with SafeBeginInvoke. Additions
    /// are queued before removals from the same event, and nested accounts of binding accounts are
    /// included.
    /// </summary>
    private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
    {
        if (e.NewItems != null)
        {
            this.SafeBeginInvoke((Action)(() => AddAccounts(GetAllAccounts(e.NewItems))));
        }

        if (e.OldItems != null)
        {
            this.SafeBeginInvoke((Action)(() => RemoveAccounts(GetAllAccounts(e.OldItems))));
        }
    }

    /// <summary>
    /// Depth-first, with each parent before its children. Example: a binding account B holding A1
    /// and A2 yields B, A1, A2, and any binding account inside recurses the same way.
    /// </summary>
    protected static IEnumerable<IAccount> GetAllAccounts(IEnumerable<IAccount> accounts)
    {
        foreach (var account in accounts)
        {
            yield return account;

            if (account is IBindingAccount ba)
            {
                foreach (var acc in GetAllAccounts(ba.Accounts))
                {
                    yield return acc;
                }
            }
        }
    }

    /// <summary>
    /// A position of -1 appends. Otherwise items are inserted at position and the counter rises, so
    /// they keep their order; two items at position 2 land at indexes 2 and 3.
    /// </summary>
    protected void AddAccounts(IEnumerable<IAccount> accounts, int position = -1)
    {
        dropDown.SuspendLayout();

        AccountTuple accountTupleToSelect = null;
        foreach (var account in accounts)
        {
            // Accounts that are not of type T, or that ShouldDisplay rejects, get no items and no
            // AccountAdded event, but a binding account is still subscribed below.
            var a = account as T;
            ToolStripItem? firstMenuItem = null;
            if (a != null && (ShouldDisplay(a)))
            {
                foreach (var menuItem in createAccountMenuItems(a))
                {
                    // Only items tagged with an AccountTuple count as candidates for selection, so
                    // separators or service items are passed over.
                    if (firstMenuItem == null && menuItem.Tag is AccountTuple)
                        firstMenuItem = menuItem;

                    if (position < 0)
                    {
                        this.dropDown.Items.Add(menuItem);
                    }
                    else
                    {
                        this.dropDown.Items.Insert(position++, menuItem);
                    }
                }

                var mailac = AccountUtils.GetBindingAccount<MailAccount>(account);
                if (mailac != null && !mailaccounts.Contains(mailac))
                {
                    mailac.Configuration.PropertyChanged += Configuration_PropertyChanged;
                    mailaccounts.Add(mailac);
                }

                OnAccountAdded(this, new AccountEventArgs(account));
            }

            // Automatic selection happens only when nothing is selected and no request is pending.
            // The first displayed account wins unless the default local account comes later.
            // Example: A, DefaultLocalAccount, C selects DefaultLocalAccount.
            if (this.SelectedAccountTuple == null && firstMenuItem != null &&
                this.accountToSelect == null)
            {
                if (accountTupleToSelect == null || (object?)a == Program.AccountManager.DefaultLocalAccount)
                {
                    accountTupleToSelect = firstMenuItem.Tag as AccountTuple;
                }
            }

            if (account is IBindingAccount iba)
            {
                // Subscribing here means changes inside a binding account reach this control too;
                // RemoveAccounts unsubscribes.
                iba.Accounts.CollectionChanged += Accounts_CollectionChanged;
            }
        }

        if (accountTupleToSelect != null)
        {
            // Applied once after the loop, so refreshText and AccountChanged run a single time per
            // batch.
            SelectedAccountTuple = accountTupleToSelect;
        }

        // Let the derived control update the drop down (add service buttons).
        DropDownUpdated(this.dropDown);

        dropDown.ResumeLayout();
    }

    protected void AddAccountMenuItem(ToolStripMenuItem item)
    {
        dropDown.Items.Add(item);
    }

    /// <summary>
    /// Items whose Tag is an AccountTuple count as account entries for selection, Accounts and
    /// automatic selection.
    /// </summary>
    protected abstract IEnumerable<ToolStripItem> createAccountMenuItems(T account);

    /// <summary>
    /// Recurses into submenus and yields a parent's tuple before the tuples of its children.
    /// </summary>
    private static IEnumerable<AccountTuple> GetAccountTuples(ToolStripItemCollection items)
    {
        foreach (var item in items.OfType<ToolStripItem>())
        {
            if (item.Tag is AccountTuple at)
            {
                yield return at;
            }

            // Check child items.
            if (item is ToolStripMenuItem menuItem && menuItem.DropDown?.Items is
                { Count: > 0 } childItems)
            {
                foreach (var res in GetAccountTuples(childItems))
                {
                    yield return res;
                }
            }
        }
    }

    /// <summary>
    /// Only top-level items are scanned, in reverse order, so RemoveAt does not shift indexes that
    /// are still to be visited. Passing includeTemporaryAddresses as false keeps tuples whose tag
    /// is a TemporaryMailAddressTuple. Passing updateDropDown as false skips the DropDownUpdated
    /// hook.
    /// </summary>
    protected void RemoveAccounts(IEnumerable<IAccount> accounts, bool includeTemporaryAddresses = true,
        bool updateDropDown = true)
    {
        bool updateSelectedMailAddress = false;

        dropDown.SuspendLayout();
        foreach (var account in accounts)
        {
            for (var i = this.dropDown.Items.Count - 1; i >= 0; i--)
            {
                var res = this.dropDown.Items[i].Tag as AccountTuple;
                if (res != null && account == res.Account)
                {
                    if (includeTemporaryAddresses || !(res.Tag is TemporaryMailAddressTuple))
                    {
                        if (selectedAccount != null && selectedAccount.Account == account)
                        {
                            updateSelectedMailAddress = true;

                        }
                        this.dropDown.Items.RemoveAt(i);

                        // Raised once for every removed item, so an account with several items
                        // raises it several times.
                        OnAccountRemoved(this, new AccountEventArgs(account));
                    }
                }
            }

            var mailAccount = AccountUtils.GetBindingAccount<MailAccount>(account);
            if (mailAccount != null && mailaccounts.Contains(mailAccount))
            {
                mailAccount.Configuration.PropertyChanged -= Configuration_PropertyChanged;
                mailaccounts.Remove(mailAccount);
            }

            if (account is IBindingAccount iba)
            {
                iba.Accounts.CollectionChanged -= Accounts_CollectionChanged;
            }
        }

        if (updateDropDown)
        {
            DropDownUpdated(dropDown);
        }

        dropDown.ResumeLayout();

        // Select a different "AccountTuple".
        if (updateSelectedMailAddress)
        {
            // The selection moves to the first top-level tuple, which may be the All accounts
            // item. If no tuple is left, it becomes null and the no-account text is shown.
            this.SelectedAccountTuple = this.dropDown.Items.OfType<ToolStripItem>()
                .Select(i => i.Tag as AccountTuple)
                .OfType<AccountTuple>().FirstOrDefault(at => at != null);
        }
    }

	/// <summary>
	/// Runs from the SelectedAccountTuple setter after refreshText; an override that skips base
	/// suppresses AccountChanged.
	/// </summary>
	protected virtual void SelectedAccountChanged()
	{
        AccountChanged?.Invoke(this, EventArgs.Empty);
	}
    /// <summary>
    /// Hook for every property change of a subscribed mail configuration. It runs on the thread
    /// that raised the event, not through SafeBeginInvoke.
    /// </summary>
    protected virtual void Configuration_PropertyChangedInt(object sender, PropertyChangedEventArgs e)
    {

    }
    /// <summary>
    /// Only avatar changes trigger a redraw, posted to the UI thread. For each top-level item whose
    /// binding mail account matches, it rebuilds an ImageList sized ImageSize and twice ImageSize
    /// (20x20 and 40x40 by default) and sets a 16x16 scaled Image.
    /// </summary>
    private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
	{
        if (e.PropertyName == nameof(AccountConfiguration.Avatar) || e.PropertyName == nameof(AccountConfiguration.AvatarType))
        {
			this.SafeBeginInvoke(() =>
			{
				// Get account
				var account = Program.AccountManager.GetAccountById((sender as IAccountConfiguration).ConfigurationUID) as IAccountWithFolder;
				if (account != null)
				{
                    refreshText();
                    // Find its menu items
                    foreach (var child in this.DropDown.Items)
					{
                        var tuple = (child as ToolStripMenuItem)?.Tag as AccountTuple;
                        var ac = AccountUtils.GetBindingAccount<MailAccount>(tuple?.Account);
                        if (ac != null && ac == account)
                        {
                            if (child is ToolStripMenuItemEx itemEx)
                            {
                                var img = new ImageList();
                                img.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, this.ImageSize)), this.ImageSize);
                                img.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, CommonUIUtils.Mul(this.ImageSize, 2))), CommonUIUtils.Mul(this.ImageSize, 2));
                                itemEx.ImageList = img;
                            }
                            (child as ToolStripMenuItem).Image = AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16)));
                        }
                    }
				}
			});
		}

        Configuration_PropertyChangedInt(sender, e);
    }

    /// <summary>
    /// By default only MailAccount instances get menu items.
    /// </summary>
    protected virtual bool ShouldDisplay(T account)
    {
        return account is MailAccount;
    }

    protected virtual void DropDownUpdated(ToolStripDropDown dropDown)
    {

    }

    /// <summary>
    /// Shows AllAccountsText only for the All accounts entry and empty text otherwise; derived
    /// classes override this to show account text.
    /// </summary>
    protected virtual string? getDisplayText()
    {
        return selectedAccount?.Tag as string == ALL_ITEMS_TAG ? (this.AllAccountsText ?? string.Empty) : string.Empty;
    }

    protected virtual Image? getDisplayImage()
    {
        return null;
    }

    /// <summary>
    /// Two entries, at ImageSize and at double that size, for example 20x20 and 40x40. Each avatar
    /// is drawn at the DPI-scaled size and registered at the unscaled one.
    /// </summary>
    protected virtual ImageList? getDisplayImageList(IAccount? account)
    {
        if (account != null)
        {
            var imgs = new ImageList();
            imgs.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, ImageSize)), ImageSize);
            imgs.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, CommonUIUtils.Mul(ImageSize, 2))), CommonUIUtils.Mul(ImageSize, 2));
            return imgs;
        }

        return null;
    }

    /// <summary>
    /// Called from the selection and property setters, from scaling and from avatar changes.
    /// AllowImageInvert is reset every time and enabled only for the All accounts entry.
    /// </summary>
    protected void refreshText()
    {
        AllowImageInvert = false;

        if (selectedAccount != null)
        {
            Text = getDisplayText();
            this.Image = getDisplayImage();

            // If it is the "All accounts" item we use special settings.
            if (selectedAccount?.Tag?.ToString() == ALL_ITEMS_TAG)
            {
                this.ImageList = this.allAccountsImageList;
                AllowImageInvert = true;
            }
            else
            {
                // SelectedAccount may fall back to accountToSelect. A null result becomes an empty
                // ImageList.
                this.ImageList = getDisplayImageList(this.SelectedAccount) ?? new ImageList();
            }
        }
        else
        {
            Text = noAccountText;
            this.Image = this.noAccountImage;
            this.ImageList = new ImageList();
        }
    }

    /// <summary>
    /// AccountChanging is raised before any change, even for clicks on items that are not account
    /// entries. A clicked menu item without an AccountTuple sets the selection to null.
    /// </summary>
    protected void dropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
        // Fire "AccountChanging" events.
        if (AccountChanging != null)
        {
            AccountChanging(this, EventArgs.Empty);
        }

        if (e.ClickedItem is ToolStripMenuItem menuItem)
        {
            SelectedAccountTuple = menuItem.Tag as AccountTuple;
            DropDown?.Close();
        }
    }

    /// <summary>
    /// Typing while the menu is open moves focus to the first search box and sends it the
    /// character. e.Handled stops the drop-down from processing the key further.
    /// </summary>
    private void DropDown_KeyPress(object sender, KeyPressEventArgs e)
    {
        if (this.dropDown == null)
            return;

        var tsTextBox = this.dropDown.Items.OfType<ToolStripSearchTextBox>().FirstOrDefault();
        if (tsTextBox == null)
            return;

        if (tsTextBox.Focused)
            return;

        tsTextBox.Focus();

        // Just append the pressed char to the search box, no need for selection and removing of chars
        // as this handles the ESC char.
        if (tsTextBox.Text == tsTextBox.SearchText)
            tsTextBox.Text = e.KeyChar.ToString() ?? "";
        else tsTextBox.Text += e.KeyChar;

        tsTextBox.SelectionStart = tsTextBox.Text.Length;
        tsTextBox.SelectionLength = 0;

        e.Handled = true;
    }

    private void DropDown_Opening(object sender, CancelEventArgs e)
    {
        // Check if there is a search text box.
        if (sender is ToolStripDropDownMenu tsddm)
        {
            // Only the first search box is widened; its height is kept.
            var txtBox = tsddm.Items.OfType<ToolStripSearchTextBox>().FirstOrDefault();
            if (txtBox != null)
            {
                // Resize it to be as width as the dropdown.
                var size = txtBox.Size;
                size.Width = tsddm.DisplayRectangle.Width;
                txtBox.Size = size;
            }
        }
    }

    private void DropDown_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
        if (this.dropDown == null)
            return;

        // Undoes the filtering done through the search box so the next opening shows every item.
        ResetDropDown(this.dropDown);
    }

    /// <summary>
    /// Recurses into submenus; an item with children is never treated as a text box because of the
    /// continue.
    /// </summary>
    protected void ResetDropDown(ToolStripDropDown dropDown)
    {
        // Reset the items by making them available and reset the search string.
        foreach (var item in dropDown.Items.OfType<ToolStripItem>())
        {
            item.Available = true;

            if (item is ToolStripMenuItem menuItem && menuItem.DropDown?.Items is
                { Count: > 0 } childItems)
            {
                ResetDropDown(menuItem.DropDown);
                continue;
            }

            if (item is ToolStripTextBox txtBox)
            {
                txtBox.Text = string.Empty;

                if (txtBox is ToolStripSearchTextBox ssTextBox)
                {
                    // This will reset the background image.
                    ssTextBox.SearchText = ssTextBox.SearchText;
                }
            }
        }
    }

	/// <summary>
	/// Avatar images depend on scaled sizes, so they are rebuilt after DPI scaling.
	/// </summary>
	protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
	{
		base.ScaleControl(factor, specified);
        this.refreshText();
	}

	/// <summary>
	/// The preferred height uses a 16x16 image scaled for DPI, whatever ImageSize is set to.
	/// </summary>
	protected override Size GetImageSizeForPreferredHeight()
	{
		return ScaleUtils.Scale(this, new Size(16, 16));
	}

	/// <summary>
	/// Identifies a menu entry by account and tag. Equals and GetHashCode both use the pair, and
	/// ToString returns the tag text that refreshText checks against ALL_ITEMS_TAG.
	/// </summary>
	public class AccountTuple
    {
        public AccountTuple(T account, object tag = null)
        {
            Account = account;
            Tag = tag;
        }

        public T Account { get; }

        public object Tag { get; }

        public override string? ToString()
        {
            return Tag?.ToString();
        }

        public override bool Equals(object obj)
        {
            if (obj is AccountTuple at)
            {
                return Equals(Account, at.Account) && Equals(Tag, at.Tag);
            }

            // obj is not an AccountTuple here, so reference equality makes it compare unequal.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Account, Tag);
        }
    }

    /// <summary>
    /// RemoveAccounts looks for this type in a tuple's Tag so it can keep such entries when
    /// includeTemporaryAddresses is false.
    /// </summary>
    protected class TemporaryMailAddressTuple : MailAddressTuple
    {
        public TemporaryMailAddressTuple() : base()
        {

        }
    }
}

/// <summary>
/// Carries the account for AccountAdded, raised once for each displayed account that is added, and
/// for AccountRemoved, raised once for each removed item.
/// </summary>
public class AccountEventArgs : EventArgs
{
    public IAccount Account { get; private set; }

    public AccountEventArgs(IAccount account)
    {
        Account = account;
    }
}
