/*
 * Lists mail accounts that can send. Each account gets one item per mail address, plus one per
 * shared owner on the account's first IMAP sub-account, and every tag holds a MailAddressTuple of
 * From and Sender. A caller can select a specific address, and for catch-all accounts an unlisted
 * address is added as an extra item. The configuration of the selected account is watched so that
 * avatar changes refresh the images. The subscription moves on each selection change and is
 * dropped at dispose.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.ImageList;
using RenriVel.Mail;
using RenriVel.Protocols.Imap;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ToolStripItem = System.Windows.Forms.ToolStripItem;

namespace RenriVel.UI.Controls.ToolStripControls
{
    public class ControlToolStripButtonMailAccounts : ControlToolStripButtonAccounts<MailAccount>
    {
        /// <summary>
        /// From is the address shown and chosen. Sender is the account's own address; it equals
        /// From for the account's own addresses and is the account's first address for shared
        /// owners.
        /// </summary>
        public class MailAddressTuple
        {
            public MailAddress Sender;

            public MailAddress From;
        }

        /// <summary>
        /// The account whose Configuration currently has Configuration_PropertyChanged attached.
        /// </summary>
        private MailAccount oldAccount;

        public ControlToolStripButtonMailAccounts()
            : base()
        {
            if (!RenriVel.UI.UIUtils.DesignMode)
            {
                // Loading in the constructor sets accountsLoaded, so the base OnLoad does not load
                // the accounts again.
                LoadAccounts();
            }
        }

        /// <summary>
        /// Gets selected mail address. It refers to the account information of the account selected currently.
        /// </summary>
        /// <remarks>
        /// If the account selected is <c>null</c> this property will be <c>null</c>.
        /// </remarks>
        public MailAddressTuple SelectedMailAddress
        {
            get
            {
                // Returns null when nothing is selected or when the tag is not a MailAddressTuple,
                // as with the all-accounts entry's string tag.
                if (SelectedAccountTuple != null)
                    return SelectedAccountTuple.Tag as MailAddressTuple;

                return null;
            }
        }

        public override void SelectAccount(MailAccount account)
        {
            // Selects the account's first address. The account must have at least one address.
            SelectAccount(account, account.MailAddresses[0]);
        }

        /// <summary>
        /// Matches the account by reference and the address against each item's From, and selects
        /// the first match. Unlike the base method, it never saves a pending selection.
        /// </summary>
        public void SelectAccount(MailAccount account, MailAddress address)
        {
            bool mailAccountExists = false;

            foreach (object item in DropDown.Items)
            {
                AccountTuple tuple = ((ToolStripItem)item).Tag as AccountTuple;

                if (tuple != null)
                {
                    MailAccount accountFromDropDown = tuple.Account;
                    MailAddress addr;

                    if (tuple.Tag is MailAddressTuple mailAddressTuple)
                    {
                        addr = mailAddressTuple.From;

                        if (account == accountFromDropDown)
                        {
                            mailAccountExists = true;

                            if (address.EqualAddress(addr))
                            {
                                SelectedAccountTuple = tuple;
                                return;
                            }
                        }
                    }
                }
            }

            // For example, an account listed with a@x and b@x, asked for c@x with catch-all
            // enabled, gets a new "c@x" item that is selected at once. A later call then finds
            // that item. Any other case without a match leaves the selection unchanged.
            if (mailAccountExists && account.CatchAllEnabled)
            {
                ToolStripMenuItem itemCatchAll = new ToolStripMenuItemEx(address.ToDisplayString())
                {
                    Image = AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16))),
                    AllowImageInvert = false,
                };

                AccountTuple CatchAll = new AccountTuple(account, new MailAddressTuple() { From = address, Sender = address });

                itemCatchAll.Tag = CatchAll;
                AddAccountMenuItem(itemCatchAll);
                SelectedAccountTuple = CatchAll;
            }
        }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            if (UIUtils.DesignMode) return;

            // Re-renders every account item's image at the 16x16 size scaled for this control. The
            // base call has already rebuilt the button's own images.
            foreach (ToolStripItem item in DropDown.Items)
            {
                if (item.Tag is AccountTuple)
                {
                    item.Image = AccountAvatarCache.GetAccountImage(((AccountTuple)item.Tag).Account, ScaleUtils.Scale(this, new Size(16, 16)));
                }
            }
        }

        protected override IEnumerable<ToolStripMenuItem> createAccountMenuItems(MailAccount account)
        {
            List<ToolStripMenuItem> items = new List<ToolStripMenuItem>();

            // An account that cannot send produces no items, so it is not listed.
            if (account.CanSend)
            {
                foreach (MailAddress address in account.MailAddresses)
                {
                    RenriVel.Common.UI.ImageList.ImageList imageList = new RenriVel.Common.UI.ImageList.ImageList();
                    imageList.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16))), new Size(16, 16));
                    imageList.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(32, 32))), new Size(32, 32));

                    ToolStripMenuItemEx item = new ToolStripMenuItemEx(address.ToDisplayString())
                    {
                        ImageList = imageList,
                        AllowImageInvert = false,
                        CanUseImageAsTemplate = false,
                    };

                    AccountTuple tuple = new AccountTuple(account, new MailAddressTuple() { From = address, Sender = address });

                    item.Tag = tuple;
                    items.Add(item);
                }

                // Only the first IMAP sub-account's shared owners are used, and entries that are
                // null or whitespace are skipped.
                ImapAccount imapAccount = account.Accounts.OfType<ImapAccount>().FirstOrDefault();

                if (imapAccount != null)
                {
                    string[] sharedOwners = imapAccount.IMAPConfiguration.SharedOwners;
                    if (sharedOwners != null)
                    {
                        foreach (string sharedOwner in sharedOwners)
                        {
                            if (!string.IsNullOrWhiteSpace(sharedOwner))
                            {
                                RenriVel.Common.UI.ImageList.ImageList imageList = new RenriVel.Common.UI.ImageList.ImageList();
                                imageList.AddImageCustomSize(
                                    AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16))),
                                    new Size(16, 16));
                                imageList.AddImageCustomSize(
                                    AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(32, 32))),
                                    new Size(32, 32));

                                MailAddress sender = MailAddress.Create(sharedOwner);
                                var item = new ToolStripMenuItemEx(sender.ToDisplayString())
                                {
                                    ImageList = imageList
                                };
                                // The shared owner is shown and used as From, while the account's
                                // first address becomes Sender.
                                item.Tag = new AccountTuple(account, new MailAddressTuple() { From = sender, Sender = account.MailAddresses.First() });
                                item.CanUseImageAsTemplate = false;
                                item.AllowImageInvert = false;

                                items.Add(item);
                            }
                        }
                    }
                }
            }

            return items;
        }

        protected override string getDisplayText()
        {
            // SelectedAccount is null for the all-accounts entry, so that entry shows
            // AllAccountsText. The cast assumes any other selection carries a MailAddressTuple.
            if (SelectedAccount == null)
                return base.getDisplayText();

            return ((MailAddressTuple)SelectedAccountTuple.Tag).From.ToDisplayString();
        }

        protected override void SelectedAccountChanged()
        {
            // Moves the handler from the previous account to the current one. Switching between
            // two addresses of the same account removes and re-adds it, which leaves one
            // subscription.
            MailAccount currentAccount = SelectedAccount;

            if (oldAccount != null)
                oldAccount.Configuration.PropertyChanged -= Configuration_PropertyChanged;

            if (currentAccount != null)
                currentAccount.Configuration.PropertyChanged += Configuration_PropertyChanged;

            oldAccount = currentAccount;

            base.SelectedAccountChanged();
        }

        private void Configuration_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {            
            // Reacts only to avatar changes. The work is queued through SafeBeginInvoke, finds the
            // account by its configuration's UID, refreshes the button, and replaces the image of
            // the first menu item that belongs to that account.
            if (e.PropertyName == nameof(RenriVel.Accounts.AccountConfiguration.Avatar) || e.PropertyName == nameof(RenriVel.Accounts.AccountConfiguration.AvatarType))
            {
                this.SafeBeginInvoke(new MethodInvoker(() =>
                {
                    IAccountWithFolder account = RenriVel.Program.AccountManager.GetAccountById(((IAccountConfiguration)sender).ConfigurationUID) as IAccountWithFolder;
                    if (account != null)
                    {
                        refreshText();

                        foreach (object item in DropDown.Items)
                        {
                            ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                            if ((menuItem?.Tag as AccountTuple)?.Account == account)
                            {
                                menuItem.Image = AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16)));
                                break;
                            }
                        }
                    }
                }));
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Detaches from the selected account's configuration before the base dispose removes
            // the accounts.
            if (disposing && SelectedAccount != null)
            {
                SelectedAccount.Configuration.PropertyChanged -= Configuration_PropertyChanged;
            }

            base.Dispose(disposing);
        }
    }
}
