using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Accounts.Mail;

namespace RenriVel.UI.Controls.ToolStripControls
{
	public class ToolStripLookAccounts : ToolStripLookButton
	{
		ContextMenuStripEx dropDown;
		AccountAddressTuple selectedAccount;
		string noAccountText;
		Image noAccountImage;

		#region Properties

		public MailAccount SelectedAccount
		{
			get
			{
				if (selectedAccount == null)
					return null;
				return selectedAccount.Account;
			}
		}

		public MailAddress SelectedMailAddress
		{
			get
			{
				if (selectedAccount == null)
					return null;
				return selectedAccount.Address;
			}
		}

		/// <summary>
		/// Sets the text which is shown on the button when no send enabled
		/// accounts have been configured.
		/// </summary>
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

		/// <summary>
		/// Gets or sets the image which is shown when no account has been configured.
		/// </summary>
		public Image NoAccountImage
		{
			get { return noAccountImage; }
			set
			{
				noAccountImage = value;
				refreshText();
			}
		}

		#endregion

		#region Events

		public event EventHandler AccountChanged;

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ToolStripLookAccounts()
		{
			//No accounts initially
			Image = null;

			if (!UIUtils.DesignMode)
			{
				dropDown = new ContextMenuStripEx();
				dropDown.ItemClicked += new ToolStripItemClickedEventHandler(dropDown_ItemClicked);
				this.DropDownContextMenu = dropDown;

				// The handler is attached to a shared manager, so Dispose must detach it or the
				// manager keeps this control alive.
				Program.AccountManager.Accounts.CollectionChanged += LocalAccounts_AccountsAdded;

				// Accounts already present are loaded now; later ones arrive through
				// AccountsAdded.
				AddAccounts(Program.AccountManager.Accounts);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (dropDown != null)
				dropDown.Dispose();

			// In design mode nothing was subscribed, so there is nothing to detach.
			if (!UIUtils.DesignMode)
			{
				if (disposing)
					Program.AccountManager.Accounts.CollectionChanged -= LocalAccounts_AccountsAdded;
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Selects the specified account.
		/// </summary>
		/// <param name="account">Account to select.</param>
		public void SelectAccount(MailAccount account)
		{
			//If account has at least one mail address
			if (account.MailAddresses.Length > 0)
			{
				//Select the first mail address of the account
				SelectAccount(account, account.MailAddresses[0]);
			}
		}

		public void SelectAccount(MailAccount account, MailAddress address)
		{
			//Find the item
			foreach (ToolStripItem item in dropDown.Items)
			{
				AccountAddressTuple tag = item.Tag as AccountAddressTuple;
				if (tag != null)
				{
					//Check if the item is the one to select
					if (tag.Account == account && tag.Address.Address == address.Address)
					{
						//Select the account
						selectedAccount = tag;
						refreshText();
						break;
					}
				}
			}
		}

		void LocalAccounts_AccountsAdded(object sender, RenriVel.Collections.NotifyCollectionChangedEventArgs<IAccount> e)
		{
			if (e.Action == RenriVel.Collections.NotifyCollectionChangedAction.Add && e.NewItems != null)
				AddAccounts(e.NewItems);
		}

		/// <summary>
		/// Adds one or more accounts to the control.
		/// </summary>
		/// <param name="accounts">Accounts to add.</param>
		void AddAccounts(IEnumerable<IAccount> accounts)
		{
			foreach (IAccount account in accounts)
			{
				//Check if this is mail account
				MailAccount mailAccount = account as MailAccount;
				if (mailAccount != null)
				{
					//Check if this account is enabled and can send
					if (mailAccount.Configuration.Enabled && mailAccount.CanSend)
					{
						//Create item for each mail address
						foreach (MailAddress address in mailAccount.MailAddresses)
						{
							//Create menu item
							ToolStripMenuItem item = new ToolStripMenuItem(
								address.Address, UIUtils.GetAccountImage(mailAccount));
							AccountAddressTuple tag = new AccountAddressTuple(mailAccount, address);
							item.Tag = tag;
							dropDown.Items.Add(item);

							//Select the item if none is selected
							if (selectedAccount == null)
								selectedAccount = tag;
						}
					}
				}
			}

			//Finally refresh text
			refreshText();
		}

		/// <summary>
		/// Refreshes the text and the image shown on the button.
		/// </summary>
		void refreshText()
		{
			//Check if account was selected
			if (selectedAccount != null)
			{
				//Update text and the image
				Text = selectedAccount.Address.Address;

				//Update image based on the account type
				Image = UIUtils.GetAccountImage(selectedAccount.Account);
			}
			else
			{
				//No selected account, so update the text
				//and the image
				Text = noAccountText;
				Image = noAccountImage;
			}
		}

		void dropDown_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			//Update the menu item
			ToolStripMenuItem item = e.ClickedItem as ToolStripMenuItem;
			// Any clicked item that is not a menu item with a tuple tag clears the selection, and
			// AccountChanged is still raised.
			if (item != null)
				selectedAccount = item.Tag as AccountAddressTuple;

			//Update the text
			refreshText();

			//Raise the event
			if (AccountChanged != null)
				AccountChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Class that bundles mail account and mail address together.
		/// </summary>
		class AccountAddressTuple
		{
			public AccountAddressTuple(MailAccount account, MailAddress address)
			{
				Account = account;
				Address = address;
			}

			/// <summary>
			/// Account.
			/// </summary>
			public MailAccount Account { get; private set; }

			/// <summary>
			/// Address.
			/// </summary>
			public MailAddress Address { get; private set; }

			public override string ToString()
			{
				// Used as the display text, so it shows the address string only.
				return Address.Address;
			}
		}
	}
}
