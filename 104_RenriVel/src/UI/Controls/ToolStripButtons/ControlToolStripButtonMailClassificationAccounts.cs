/*
 * Lists, in an account-picker button, the accounts that can hold mail classifications, and adds or
 * removes an entry for the local-folders fallback account. ShouldDisplay filters accounts,
 * createAccountMenuItems builds at most one entry per account via CreateAccountMenuItem, and each
 * entry is tagged with an AccountTuple. OnLoad syncs ShowLocalFolders with settings and selects
 * the fallback account when nothing is selected and local folders are shown.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Protocols.Exchange;
using RenriVel.Protocols.Pop3;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	/// <summary>
	/// ToolStripButton with menu containing a list of accounts
	/// </summary>
	public class ControlToolStripButtonMailClassificationAccounts : ControlToolStripButtonAccounts<IAccount>
	{
		private bool showLocalFolders;

		/// <summary>
		/// Create new instance
		/// </summary>
		public ControlToolStripButtonMailClassificationAccounts() { }

		/// <inheritdoc />
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!UIUtils.DesignMode)
			{
				ShowLocalFolders = Program.Settings.ShowLocalFolders;
			}
			// In design mode the setting is not read, so this selection depends on whatever value
			// ShowLocalFolders already has.
			if (SelectedAccountTuple == null && ShowLocalFolders)
			{
				SelectAccount(Program.AccountManager.FallbackMailAccount);
			}
		}

		/// <summary>
		/// Gets or sets the show local folders.
		/// </summary>
		/// <value>
		///   <c>true</c> if [show local folders]; otherwise, <c>false</c>.
		/// </value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ShowLocalFolders
		{
			get { return showLocalFolders; }
			set
			{
				// Acts only on an actual change, so repeated assignments never add duplicate
				// entries or remove entries twice.
				if (showLocalFolders != value)
				{
					showLocalFolders = value;
					MailAccount localFoldersAccount = Program.AccountManager.FallbackMailAccount;
					if (value)
					{
						ToolStripMenuItem toolStripMenuItem = CreateAccountMenuItem(localFoldersAccount);
						// The fallback entry is added only if it can be built and no existing
						// entry is tagged with that account.
						if (toolStripMenuItem != null && !DropDown.Items.OfType<ToolStripMenuItem>().Any(i =>
								i.Tag is AccountTuple tuple && tuple.Account == localFoldersAccount))
						{
							AddAccountMenuItem(toolStripMenuItem);
						}
					}
					else
					{
						ToolStripMenuItem toolStripMenuItem =
							DropDown.Items.OfType<ToolStripMenuItem>()
								.FirstOrDefault(i => i.Tag is AccountTuple tuple && tuple.Account == localFoldersAccount);
						if (toolStripMenuItem != null)
						{
							DropDown.Items.Remove(toolStripMenuItem);
						}
					}
				}
			}
		}

		/// <inheritdoc />
		protected override IEnumerable<ToolStripItem> createAccountMenuItems(IAccount account)
		{
			ToolStripMenuItem toolStripMenuItem = CreateAccountMenuItem(account);
			return toolStripMenuItem != null ? new[] { toolStripMenuItem } : Array.Empty<ToolStripMenuItem>();
		}

		private ToolStripMenuItem CreateAccountMenuItem(IAccount account)
		{
			// ReSharper disable once SuspiciousTypeConversion.Global
			if (!(account is IAccountWithFolder iaccountWithFolder))
			{
				if (account.GetBindingAccount<MailAccount>() is MailAccount accountWithCategory)
				{
					iaccountWithFolder = accountWithCategory;
				}
				else
				{
					return null;
				}
			}

			// Returns null unless the account is a mail account and its folder account has a
			// classifications repository.
			if (!account.AccountType.HasFlag(AccountType.Mail) ||
				iaccountWithFolder.ItemRepositories.MailClassificationsRepository == null)
			{
				return null;
			}

			ImageList imageList = new ImageList();
			// Each icon is rendered at the control's scaled pixel size but registered under its
			// logical 16 or 32 size.
			imageList.AddImageCustomSize(getBitmap(account, ScaleUtils.Scale(this, new Size(16, 16))), new Size(16, 16));
			imageList.AddImageCustomSize(getBitmap(account, ScaleUtils.Scale(this, new Size(32, 32))), new Size(32, 32));

			ToolStripMenuItemEx toolStripMenuItem =
				new ToolStripMenuItemEx(
					(account is MailAccount mailAccount
					? AccountUtils.GetLocalizedAccountName(mailAccount.Configuration)
					: account.Configuration.AccountName + " (" + account.Configuration.ProtocolName + ")").EscapeAmpersand());
			toolStripMenuItem.Tag = new AccountTuple(iaccountWithFolder, null);
			toolStripMenuItem.ImageList = imageList;
			toolStripMenuItem.CanUseImageAsTemplate = false;
			toolStripMenuItem.AllowImageInvert = false;

			return toolStripMenuItem;
		}

		/// <summary>
		/// Gets the display text of the checked item
		/// </summary>
		/// <returns>Display text</returns>
		protected override string getDisplayText()
		{
			if (SelectedAccount == null)
			{
				return base.getDisplayText();
			}

			// A selected MailAccount gets its localized name; other accounts get their configured
			// name, or an empty string.
			if (SelectedAccountTuple?.Account is MailAccount mailAccount)
			{
				return AccountUtils.GetLocalizedAccountName(mailAccount.Configuration);
			}

			return SelectedAccountTuple?.Account?.Configuration.AccountName ?? string.Empty;
		}

		private Image getImage(IAccount account, Size size)
		{
			// A missing account or the account manager itself is pictured with the fallback mail
			// account's avatar.
			if (account == null || account is AccountManager)
			{
				account = Program.AccountManager.FallbackMailAccount;
			}
			return AccountAvatarCache.GetAccountImage(account, size);
		}

		private Bitmap getBitmap(IAccount account, Size size)
		{
			Image image = getImage(account, size);
			// Images that are not already Bitmaps are copied into a new Bitmap.
			return image as Bitmap ?? new Bitmap(image);
		}

		/// <summary>
		/// Gets if the specified account should be displayed to the user
		/// </summary>
		/// <returns>True if the account should be displayed; False if the account is not supported for this function</returns>
		protected override bool ShouldDisplay(IAccount account)
		{
			// Google accounts are excluded. Folder accounts pass only if they are not
			// MailAccounts, and other accounts pass only if they are POP3. The account must also
			// be a mail account and must not be an online Exchange account. Finally, the folder
			// account, direct or bound, needs a classifications repository: for a POP3 account,
			// that is its bound MailAccount's repository.
			bool accountIsSupported = !AccountUtils.IsGoogle(account);
			if (accountIsSupported)
			{
				accountIsSupported = account is IAccountWithFolder ? !(account is MailAccount) : account is Pop3Account;
			}
			if (accountIsSupported && account.AccountType.HasFlag(AccountType.Mail))
			{
				if (!(account is ExchangeAccount eAccount) || eAccount.ExchangeAccountType != ExchangeAccount.EwsAccountType.Online)
				{
					IAccountWithFolder accountWithCategory = account as IAccountWithFolder ?? account.GetBindingAccount<MailAccount>();
					return (accountWithCategory?.ItemRepositories.MailClassificationsRepository) != null;
				}
			}

			return false;
		}
	}
}
