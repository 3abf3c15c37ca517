/*
 * An abstract tool-strip button whose drop-down lists accounts of type T taken from the global
 * account manager, with the menu items for each account built by a subclass. Every menu item is
 * tagged with an AccountTuple. Selection always passes through SelectedAccountTuple, which
 * refreshes the button text and image and then raises AccountChanged. The control follows the
 * manager's account collection and the child collections of binding accounts, and queues additions
 * and removals through SafeBeginInvoke. A selection requested before any items exist is held in
 * accountToSelect. OnLoad then loads the accounts, applies that selection and clears it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.ImageList;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI.Controls.ToolStripControls
{
    /// <summary>
    /// T must be a reference type that implements IAccount. AddAccounts skips accounts of any other
    /// type through its `as T` cast.
    /// </summary>
    public abstract class ControlToolStripButtonAccounts<T> : ControlToolStripButton where T : class, IAccount
	{
		/// <summary>
		/// Pairs an account with a tag chosen by the subclass, such as an address pair or
		/// ALL_ITEMS_TAG. The all-accounts entry uses a null Account.
		/// </summary>
		public class AccountTuple
		{
			public T Account { get; private set; }
			public object Tag { get; private set; }

			public AccountTuple(T account, object tag = null)
			{
				Account = account;
				Tag = tag;
			}

			public override string ToString()
			{
				return Tag.ToString();
			}

			/// <summary>
			/// Two tuples are equal when both their accounts and their tags are equal by
			/// object.Equals. The SelectedAccountTuple setter relies on this to ignore a new tuple
			/// that equals the current one.
			/// </summary>
			public override bool Equals(object obj)
			{
				AccountTuple objAccountTuple = obj as AccountTuple;
				if (objAccountTuple != null)
					return Equals(Account, objAccountTuple.Account) && Equals(Tag, objAccountTuple.Tag);

				return base.Equals(obj);
			}
		}

		private ContextMenuStripEx dropDown;
		private AccountTuple selectedAccount;
		private string noAccountText;
		private Image noAccountImage;
		/// <summary>
		/// Holds a selection that was requested while the drop-down had no items. AddAccounts does
		/// no automatic selection while this is set, and OnLoad clears it.
		/// </summary>
		protected T accountToSelect;

		private ToolStripMenuItem allAccountsItem;
		/// <summary>
		/// The tag of the all-accounts entry. getDisplayText checks for it to show AllAccountsText.
		/// </summary>
		private const string ALL_ITEMS_TAG = "all_items";
		private bool showAllAccounts;
		private string allAccountsText;

		private T oldSelectedAccount;
        /// <summary>
        /// Set by LoadAccounts so that OnLoad does not load accounts a second time. This matters
        /// for subclasses that load in their constructor.
        /// </summary>
        private bool accountsLoaded = false;

		/// <summary>
		/// May return zero, one or several items for an account. AddAccounts uses the tag of the
		/// first returned item for automatic selection, and an empty result leaves the account
		/// unlisted.
		/// </summary>
		protected abstract IEnumerable<ToolStripMenuItem> createAccountMenuItems(T account);

		[DefaultValue(typeof(Size), "20, 20")]
		public override Size ImageSize
		{
			get { return base.ImageSize; }
			set { base.ImageSize = value; }
		}

		protected AccountTuple SelectedAccountTuple
		{
			get
			{
				return selectedAccount;
			}
			set
			{
				oldSelectedAccount = SelectedAccount;

				// When the new tuple is equal to the current one, nothing is refreshed and no
				// event is raised. Otherwise the text and image are refreshed before
				// AccountChanged fires, so handlers see the new display.
				if (!Equals(selectedAccount, value))
				{
					selectedAccount = value;
					refreshText();

                    SelectedAccountChanged();
				}
			}
		}

		public T SelectedAccount
		{
			get
			{
				// Falls back to accountToSelect when nothing is selected or the selected tuple has
				// a null account, as with the all-accounts entry.
				return selectedAccount?.Account ?? accountToSelect;
			}
		}

		public IEnumerable<T> Accounts
		{
			get
			{
				// Skips items without an AccountTuple and the all-accounts entry, whose Account is
				// null. An account that has several items is yielded once per item.
				foreach (ToolStripMenuItem item in dropDown.Items)
				{
					AccountTuple tuple = item.Tag as AccountTuple;

					if (tuple != null && tuple.Account != null)
						yield return tuple.Account;
				}
			}
		}

		[Localizable(true)]
		public string NoAccountText
		{
			get { return noAccountText; }
			set
			{
				noAccountText = value;

				refreshText();
			}
		}

		public Image NoAccountImage
		{
			get { return noAccountImage; }
			set
			{
				noAccountImage = value;

				refreshText();
			}
		}

		[DefaultValue(false)]
		public bool ShowAllAccounts
		{
			get { return showAllAccounts; }
			set
			{
				if (showAllAccounts != value)
				{
					showAllAccounts = value;

					if (!UIUtils.DesignMode)
					{
                        // Enabling inserts the entry at index 0 with a null account and the
                        // ALL_ITEMS_TAG tag. Disabling only takes the item out of the drop-down,
                        // and in design mode the drop-down is not touched.
                        if (allAccountsItem == null && showAllAccounts)
                        {
                            allAccountsItem = new ToolStripMenuItem(AllAccountsText)
                            {
                                Tag = new AccountTuple(null, ALL_ITEMS_TAG)
                            };
                            dropDown.Items.Insert(0, allAccountsItem);
                        }
                        else if (allAccountsItem != null && !showAllAccounts)
                        {
                            dropDown.Items.Remove(allAccountsItem);
                        }
					}
				}
			}
		}

		[DefaultValue(null)]
		public string AllAccountsText
		{
			get { return allAccountsText; }
			set
			{
				allAccountsText = value;
				if (allAccountsItem != null) allAccountsItem.Text = value;
				refreshText();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		public event EventHandler AccountChanging;
		public event EventHandler AccountChanged;
		public event EventHandler<AccountEventArgs> AccountAdded;
		public event EventHandler<AccountEventArgs> AccountRemoved;

		/// <summary>
		/// The accounts menu is the button's drop-down.
		/// </summary>
		protected override ToolStripDropDown CreateDropDown() => dropDown;

		public ControlToolStripButtonAccounts()
			: base()
		{
			Image = null;
			dropDown = new ContextMenuStripEx();
			ImageSize = new Size(20, 20);
			AllowImageInvert = false;

			// Handlers are attached only at run time. Only the manager's top-level collection is
			// watched here, and AddAccounts subscribes to the child collections of binding
			// accounts.
			if (!UIUtils.DesignMode)
			{
				dropDown.ItemClicked += new ToolStripItemClickedEventHandler(dropDown_ItemClicked);

				Program.AccountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;
			}
		}

        protected override void Dispose(bool disposing)
		{
			dropDown?.Dispose();

            // Detaches from the manager and runs RemoveAccounts over every account, which raises
            // AccountRemoved for each listed item and unsubscribes binding accounts.
            if (!UIUtils.DesignMode && disposing)
			{
				Program.AccountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
                RemoveAccounts(Program.AccountManager.AllAccounts);
			}

			base.Dispose(disposing);
		}

        /// <summary>
        /// Matches by reference and selects the first matching item. If nothing matches, the
        /// selection stays unchanged. Passing null matches the all-accounts entry when it is shown.
        /// </summary>
        public virtual void SelectAccount(T account)
        {
            // Save account to select when loading only if dropDown items are currently missing,
            // to not select another account in case the button is already loaded
            if (dropDown.Items.Count == 0)
            {
                accountToSelect = account;
            }

            foreach (object item in dropDown.Items)
            {
                AccountTuple tuple = ((ToolStripItem)item).Tag as AccountTuple;

                if (tuple != null && tuple.Account == account)
                {
                    SelectedAccountTuple = tuple;
                    return;
                }
            }
        }

        /// <summary>
        /// Accounts are added first so that the saved accountToSelect can find its item. By then
        /// the drop-down has items, so SelectAccount does not save the account again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

            if (!accountsLoaded && !UIUtils.DesignMode)
			{
				LoadAccounts();
			}

            // Select account after loading, if account to select has been saved
            if (accountToSelect != null)
            {
                SelectAccount(accountToSelect);
            }

            // Forget account to select after loading
            accountToSelect = null;
		}

        protected void LoadAccounts()
        {
            accountsLoaded = true;
            AddAccounts(Program.AccountManager.AllAccounts);
        }

		protected virtual void OnAccountAdded(object sender, AccountEventArgs e)
		{
			AccountAdded?.Invoke(sender, e);
		}

		protected virtual void OnAccountRemoved(object sender, AccountEventArgs e)
		{
            AccountRemoved?.Invoke(sender, e);
		}

		/// <summary>
		/// Binding accounts are flattened so that their nested accounts are also added or removed.
		/// When an event carries both lists, the addition is queued before the removal.
		/// </summary>
		private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (e.NewItems != null)
			{
				this.SafeBeginInvoke(new MethodInvoker(() => AddAccounts(GetAllAccounts(e.NewItems))));
			}
			if (e.OldItems != null)
			{
				this.SafeBeginInvoke(new MethodInvoker(() => RemoveAccounts(GetAllAccounts(e.OldItems))));
			}
		}

		/// <summary>
		/// Recurses depth-first and yields each child before its binding account. For example, a
		/// binding X holding [Y, Z] yields Y, Z, X.
		/// </summary>
		private IEnumerable<IAccount> GetAllAccounts(IEnumerable<IAccount> accounts)
		{
			foreach (IAccount account in accounts)
			{
				if (account is IBindingAccount)
				{
					foreach (IAccount a in GetAllAccounts(((IBindingAccount)account).Accounts))
						yield return a;
				}

				yield return account;
			}
		}

		/// <summary>
		/// Picks at most one item to select. This is the first listed account, unless the default
		/// local account comes later. For example, [A, Default, B] selects Default's first item,
		/// and [A, B] selects A's. No selection is made while accountToSelect is set.
		/// </summary>
		protected void AddAccounts(IEnumerable<IAccount> accounts)
		{
			dropDown.SuspendLayout();
			AccountTuple selectAccountTuple = null;

			foreach (IAccount acc in accounts)
			{
				T associatedAccount = acc as T;
				ToolStripMenuItem item = null;

                if (associatedAccount != null && ShouldDisplay(associatedAccount))
				{
					// AccountAdded fires before the account's menu items are created.
					OnAccountAdded(this, new AccountEventArgs(acc));

					foreach (ToolStripMenuItem createdItem in createAccountMenuItems(associatedAccount))
					{
						if (item == null)
							item = createdItem;

						dropDown.Items.Add(createdItem);
					}
				}

				if (item != null && accountToSelect == null)
				{
					if (selectAccountTuple == null || associatedAccount == Program.AccountManager.DefaultLocalAccount)
						selectAccountTuple = item.Tag as AccountTuple;
				}

                // Binding accounts are subscribed whether or not they are of type T, so changes to
                // their nested accounts reach this control.
                if (acc is IBindingAccount newAccount)
                {
                    newAccount.Accounts.CollectionChanged += Accounts_CollectionChanged;
                }
            }

            if (selectAccountTuple != null)
				SelectedAccountTuple = selectAccountTuple;

			dropDown.ResumeLayout();
		}

		protected void AddAccountMenuItem(ToolStripMenuItem item)
		{
			dropDown.Items.Add(item);
		}

		protected void RemoveAccounts(IEnumerable<IAccount> accounts)
		{
			bool removalOfcurrentItem = false;

			foreach (IAccount acc in accounts)
			{
				// Walks the items backwards so that RemoveAt does not shift the indexes still to
				// visit. Every item belonging to the account is removed.
				for (int i = dropDown.Items.Count - 1; i >= 0; i--)
				{
					ToolStripItem item = dropDown.Items[i];

					if (item.Tag is AccountTuple)
					{
						AccountTuple tuple = (AccountTuple)item.Tag;

						if (acc == tuple.Account)
						{
							OnAccountRemoved(this, new AccountEventArgs(acc));

                            if (selectedAccount != null && selectedAccount.Account == acc)
							{
								removalOfcurrentItem = true;
							}

							dropDown.Items.RemoveAt(i);
						}
					}
				}

                if (acc is IBindingAccount newAccount)
                {
                    newAccount.Accounts.CollectionChanged -= Accounts_CollectionChanged;
                }
            }

            // If the selected account was removed, the first remaining item's tuple is selected,
            // which may be the all-accounts entry. With no items left, the selection becomes null.
            if (removalOfcurrentItem)
			{
				SelectedAccountTuple = (dropDown.Items.Count > 0) ? dropDown.Items[0].Tag as AccountTuple : null;
			}
		}

		protected virtual void SelectedAccountChanged()
		{
            AccountChanged?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// By default only mail accounts are listed. Subclasses can widen this.
		/// </summary>
		protected virtual bool ShouldDisplay(T account)
		{
			return account is Accounts.Mail.MailAccount;
		}

		protected virtual string getDisplayText()
		{
			// Only the all-accounts entry gets text here. Every other selection shows an empty
			// string unless a subclass overrides this method.
			if ((selectedAccount?.Tag as string) == ALL_ITEMS_TAG)
				return AllAccountsText;

			return string.Empty;
		}

		protected virtual Image getDisplayImage()
		{
			return null;
		}

        /// <summary>
        /// Builds two avatar entries for the selected account, one at ImageSize and one at
        /// CommonUIUtils.Mul(ImageSize, 2), each rendered at the size scaled for this control. It
        /// returns null when no account is selected.
        /// </summary>
        protected virtual RenriVel.Common.UI.ImageList.ImageList getDisplayImageList()
        {
            RenriVel.Common.UI.ImageList.ImageList imageList = null;

            if (SelectedAccount != null)
            {
                imageList = new RenriVel.Common.UI.ImageList.ImageList();
                imageList.AddImageCustomSize(
                    AccountAvatarCache.GetAccountImage(SelectedAccount, ScaleUtils.Scale(this, ImageSize)),
                    ImageSize);
                imageList.AddImageCustomSize(
                    AccountAvatarCache.GetAccountImage(SelectedAccount, ScaleUtils.Scale(this, CommonUIUtils.Mul(ImageSize, 2))),
                    CommonUIUtils.Mul(ImageSize, 2));
            }

            return imageList;
        }

		protected void refreshText()
		{
            // With a selection, the text, image and image list come from the virtual hooks.
            // Without one, NoAccountText and NoAccountImage are shown and the image list is left
            // unchanged.
            if (selectedAccount != null)
			{
                Text = getDisplayText();
                Image = getDisplayImage();
                ImageList = getDisplayImageList();
			}
			else
			{
				Text = noAccountText;
				Image = noAccountImage;
			}
		}

		private void dropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// AccountChanging fires on every click, even when the clicked item is already
			// selected. A menu item whose tag is not an AccountTuple sets the selection to null.
			AccountChanging?.Invoke(this, EventArgs.Empty);

			ToolStripMenuItem item = e.ClickedItem as ToolStripMenuItem;

			if (item != null)
				SelectedAccountTuple = item.Tag as AccountTuple;
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			base.ScaleControl(factor, specified);

            // Rebuilds the text and the avatar image list after a DPI change, so the images match
            // the new scale.
            refreshText();
		}

		protected override Size GetImageSizeForPreferredHeight()
		{
			// The preferred height is based on a scaled 16x16 image, whatever ImageSize is.
			return ScaleUtils.Scale(this, new Size(16, 16));
		}
	}
}
