/*
 * Shows a toolbar drop-down of mail accounts that can send, and lets the user pick one of each
 * account's sender addresses. Every menu item's Tag holds an AccountTuple that pairs the account
 * with a MailAddressTuple of From and Sender. Selecting an address means finding the matching item
 * and assigning SelectedAccountTuple. Extra addresses sit either in a submenu under the account's
 * first address or directly in the main list, depending on FlatLayout. Lists with eight or more
 * address items get a search box, and a key handler adds or deletes aliases in the account
 * configuration; a change to Aliases then makes RefreshAliases rebuild that account's items.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.ImageList;
using RenriVel.Mail;
using RenriVel.Protocols.Imap;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Controls.ToolStripButtons
{
    using Forms = RenriVel.Resources.UI.Forms;
    using MessageBox = RenriVel.Common.UI.MessageBox;

    public class ControlToolStripButtonMailAccounts : ControlToolStripButtonAccounts<MailAccount>
    {
        /// <summary>
        /// Set once the first drop-down passed to DropDownUpdated has DropDown_KeyDown attached, so
        /// later updates don't subscribe it again. Per-account submenus subscribe on their own in
        /// createAccountMenuItems.
        /// </summary>
        private bool dropDownKeyDownSet;

        /// <summary>
        /// Read from settings once per instance. True puts alias and shared-owner items directly
        /// into the returned item list; false nests them in the submenu of the account's first
        /// address.
        /// </summary>
        public bool FlatLayout { get; } = !Program.Settings.ShowAliasesInSubmenu;

        /// <summary>
        /// Use SelectAccount member to select account for button
        /// </summary>
        public ControlToolStripButtonMailAccounts()
        {
            // Accounts are loaded only when UIUtils reports that the control is not in design
            // mode.
            if (!UIUtils.DesignMode)
                LoadAccounts();
        }

        /// <summary>
        /// Selected mail address
        /// </summary>
        public MailAddressTuple SelectedMailAddress => SelectedAccountTuple?.Tag as MailAddressTuple;

        /// <summary>
        /// Selects the account's first address through the address overload; a null account clears
        /// the selection instead.
        /// </summary>
        public override void SelectAccount(MailAccount account)
        {
            if (account == null)
            {
                SelectedAccountTuple = null;

                return;
            }

            SelectAccount(account, account.MailAddresses[0]);
        }

        /// <summary>
        /// Looks for an item whose account equals the given one and whose From matches address
        /// through EqualAddress, and selects the first hit. With no hit, a temporary item is
        /// appended and selected, but only under the condition below; otherwise the selection is
        /// left as it was.
        /// </summary>
        public void SelectAccount(MailAccount account, MailAddress address, bool allowTemporaryAddress = false)
        {
            bool accountMatched = false;

            // Depth-first: an item's own tag is checked before its drop-down, so the main item is
            // tried before the aliases in its submenu. True stops the whole search.
            bool SearchItems(ToolStripItemCollection items)
            {
                foreach (ToolStripItem item in items)
                {
                    if (item.Tag is AccountTuple accountTuple)
                    {
                        var target = accountTuple.Account;

                        if (accountTuple.Tag is MailAddressTuple mailAddress && mailAddress.From is MailAddress source)
                        {
                            var sameAccount = account == target;

                            if (sameAccount)
                            {
                                // Set even when the address differs, so the catch-all branch below
                                // knows the account is present in the menu.
                                accountMatched = true;

                                if (address.EqualAddress(source))
                                {
                                    SelectedAccountTuple = accountTuple;

                                    return true;
                                }
                            }
                        }
                    }

                    // Descends into submenus, which hold aliases and shared owners when FlatLayout
                    // is false.
                    if (item is ToolStripMenuItem menu && menu.DropDown is ToolStripDropDown drop)
                        if (drop.Items is ToolStripItemCollection catAddress && catAddress.Count > 0)
                            if (SearchItems(catAddress))
                                return true;
                }

                return false;
            }

            bool foundAccount = SearchItems(DropDown.Items);
            
            if (foundAccount)
                return;

            // && binds tighter than ||, so this reads (accountMatched && CatchAllEnabled) ||
            // allowTemporaryAddress. A caller passing allowTemporaryAddress gets an item even for
            // an account not shown in the menu.
            if (accountMatched && account.CatchAllEnabled || allowTemporaryAddress)
            {
                var item = new ToolStripMenuItemEx(address.ToDisplayString().EscapeAmpersand());

                item.Image = AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16)));
                item.AllowImageInvert = false;

                // A TemporaryMailAddressTuple marks an address that is not in the configuration;
                // RefreshAliases and the Delete key handler treat it differently from real
                // aliases.
                var tag = new AccountTuple(account, new TemporaryMailAddressTuple() { From = address, Sender = address });

                item.Tag = tag;

                AddAccountMenuItem(item);

                SelectedAccountTuple = tag;
            }
        }

        /// <summary>
        /// After base scaling, each top-level AccountTuple item gets its avatar again at the new
        /// scaled 16x16 size. Nested submenu items are not visited. Nothing is done in design mode.
        /// </summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified);

            if (UIUtils.DesignMode)
                return;

            // Suspending layout lets all the image changes take effect in one layout pass at
            // ResumeLayout.
            DropDown.SuspendLayout();

            foreach (ToolStripItem item in DropDown.Items)
            {
                if (item.Tag is AccountTuple)
                {
                    var account = (item.Tag as AccountTuple)?.Account;

                    item.Image = AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16)));
                }
            }

            DropDown.ResumeLayout();
        }

        /// <summary>
        /// Returns no items when the account can't send or has no addresses. Otherwise the first
        /// address becomes the main item, and further addresses and IMAP shared owners go into its
        /// submenu or follow it in the returned list, as FlatLayout decides.
        /// </summary>
        protected override IEnumerable<ToolStripItem> createAccountMenuItems(MailAccount account)
        {
            var toolBarItems = new List<ToolStripItem>();

            if (account.CanSend && account.MailAddresses.Length > 0)
            {
                // One image list holding a 16 and a 32 pixel avatar serves the main item and its
                // alias items.
                var images = new RenriVel.Common.UI.ImageList.ImageList();
                images.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(16, 16))), new Size(16, 16));
                images.AddImageCustomSize(AccountAvatarCache.GetAccountImage(account, ScaleUtils.Scale(this, new Size(32, 32))), new Size(32, 32));

                var address = account.MailAddresses[0];
                
                var item = new ToolStripMenuItemEx(address.ToDisplayString().EscapeAmpersand()) { ImageList = images, AllowImageInvert = false, CanUseImageAsTemplate = false };

                var tag = new AccountTuple(account, new MailAddressTuple() { From = address, Sender = address });

                item.Tag = tag;

                toolBarItems.Add(item);

                if (account.MailAddresses.Length > 1)
                {
                    // Extra addresses listed in the configured Aliases keep their order from
                    // MailAddresses and come first. The rest are sorted by Name (current culture,
                    // ignoring case), then by Address (ordinal, ignoring case). Example: extras
                    // [z@x, "Bob" b@x, "Ann" a@x] with Aliases {z@x} give z@x, Ann, Bob.
                    var aliasSet = new HashSet<MailAddress>(account.MailConfiguration.Aliases);
                    IEnumerable<MailAddress> sortedAliases = account.MailAddresses.Skip(1).Where(aliasSet.Contains);
                    IEnumerable<MailAddress> otherAddresses = account.MailAddresses.Skip(1).Where(a => !aliasSet.Contains(a)).OrderBy(a => a.Name, StringComparer.CurrentCultureIgnoreCase).ThenBy(a => a.Address, StringComparer.OrdinalIgnoreCase);

                    foreach (var al in sortedAliases.Concat(otherAddresses))
                    {
                        var item2 = new ToolStripMenuItemEx(al.ToDisplayString().EscapeAmpersand()) { ImageList = images, AllowImageInvert = false, CanUseImageAsTemplate = false };
                        item2.Tag = new AccountTuple(account, new MailAddressTuple() { From = al, Sender = al });

                        if (!FlatLayout)
                            item.DropDown.Items.Add(item2);
                        else
                            toolBarItems.Add(item2);
                    }
                }

                // Only the first IMAP account attached to this mail account supplies shared
                // owners.
                var imapAccount = account.Accounts.OfType<ImapAccount>().FirstOrDefault();

                if (imapAccount != null)
                {
                    var sharedOwners = imapAccount.IMAPConfiguration.SharedOwners;

                    if (sharedOwners != null) 
                    {
                        foreach (string so in sharedOwners)
                        {
                            if (!string.IsNullOrWhiteSpace(so))
                            {
                                // A shared owner becomes the From address, while Sender stays the
                                // account's first address; for aliases From and Sender are equal.
                                // Blank entries are skipped.
                                var address2 = MailAddress.Create(so);

                                var item2 = new ToolStripMenuItemEx(address2.ToDisplayString().EscapeAmpersand()) { ImageList = images };

                                var tag2 = new AccountTuple(account, new MailAddressTuple() { From = address2, Sender = account.MailAddresses.First() });

                                item2.Tag = tag2;
                                item2.CanUseImageAsTemplate = false;
                                item2.AllowImageInvert = false;

                                if (!FlatLayout)
                                    item.DropDown.Items.Add(item2);
                                else
                                    toolBarItems.Add(item2);
                            }
                        }
                    }
                }

                // Handlers are attached only when the submenu has entries. Its Tag holds the
                // account, so DropDown_KeyDown can add an alias there even with no item selected.
                if (item.DropDown.Items.Count > 0)
                {
                    item.DropDown.Tag = account;
                    item.DropDown.ItemClicked += dropDown_ItemClicked;
                    item.DropDown.KeyDown += DropDown_KeyDown;

                    // Add special behaviors
                    if (item.DropDown.Items.Count >= 8)
                    {
                        // The count is taken before the search box is inserted at index 0, so only
                        // address items count toward the threshold of eight.
                        var searchItem = CreateSearchMenuItem();

                        item.DropDown.Items.Insert(0, searchItem);

                        // Each time the submenu closes, it is passed to ResetDropDown.
                        item.DropDown.Closed += (object s, ToolStripDropDownClosedEventArgs e) =>
                        {
                            var dropDown = (ToolStripDropDown) s;
                            ResetDropDown(dropDown);
                        };

                        // On every opening, the search box width is set to the width of the menu's
                        // text rectangle and its height is kept.
                        item.DropDown.Opening += ((object _, CancelEventArgs e) =>
                        {
                            if (item.DropDown is ToolStripDropDownMenu menu)
                            {
                                var size = searchItem.Size;

                                size.Width = menu.GetTextRectangle().Width;

                                searchItem.Size = size;
                            }
                        });
                    }
                }
            }

            return toolBarItems;
        }

        /// <summary>
        /// Keeps the search box in step with the number of AccountTuple items. At eight or more,
        /// one is inserted at index 0 if absent. Below eight, an existing box is removed and
        /// disposed. Example: eight account items add a box, and removing one of them drops it
        /// again.
        /// </summary>
        protected override void DropDownUpdated(ToolStripDropDown dropDown)
        {
            var count = dropDown.Items.OfType<ToolStripItem>().Count(i => i.Tag is AccountTuple);
            var searchItem = dropDown.Items.OfType<ToolStripSearchTextBox>().FirstOrDefault();

            if (count >= 8)
            {
                if (searchItem == null)
                    dropDown.Items.Insert(0, CreateSearchMenuItem());
            }
            else if (searchItem != null)
            {
                dropDown.Items.Remove(searchItem);
                searchItem.Dispose();
            }

            // Only the first drop-down passed in gets the key handler. Without the flag, each
            // update would subscribe it again and one key press would run the alias logic several
            // times.
            if (!dropDownKeyDownSet)
            {
                dropDownKeyDownSet = true;
                dropDown.KeyDown += DropDown_KeyDown;
            }
        }

        /// <summary>
        /// N with a modifier accepted by HasDisjointWithoutAltModifier opens formEditAlias, filled
        /// with the selected item's From or the account's email address. Delete removes a
        /// configured alias after a confirmation. The account comes from the drop-down's Tag in a
        /// per-account submenu, otherwise from the selected item.
        /// </summary>
        private void DropDown_KeyDown(object sender, KeyEventArgs e)
        {
            var dropDown = (ToolStripDropDown) sender;

            var acc = dropDown.Tag as MailAccount;

            if (e.Modifiers.HasDisjointWithoutAltModifier() && e.KeyCode == Keys.N)
            {
                var selectedItem = dropDown.Items.OfType<ToolStripItem>().Where(i => i.Selected && i.Tag is AccountTuple { Tag: MailAddressTuple }).FirstOrDefault();
                var selected = selectedItem?.Tag as AccountTuple;

                // A drop-down whose Tag isn't a MailAccount falls back to the selected item's
                // account.
                acc ??= selected?.Account;

                if (acc == null)
                    return;

                e.Handled = true;

                using (var dlg = new formEditAlias((selected?.Tag as MailAddressTuple)?.From ?? acc.MailConfiguration.EmailAddress) { Text = Forms.AddAlias })
                {
                    var form = FindForm();

                    if (dlg.ShowDialog(form) == DialogResult.OK)
                    {
                        var newAlias = dlg.Alias;

                        // Without Shift, the alias is checked against the primary address and all
                        // existing addresses and then appended to Aliases. With Shift, it is only
                        // selected as a temporary address and the configuration is left unchanged.
                        if (!e.Shift)
                        {
                            if (acc.MailConfiguration.EmailAddress.Equals(newAlias))
                            {
                                MessageBox.Show(form, UI_base.AliasMustBeDifferent, Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                return;
                            }

                            if (acc.MailAddresses.Any(ma => ma.Equals(newAlias)))
                            {
                                MessageBox.Show(form, UI_base.AliasAlreadyExists, Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);

                                return;
                            }

                            // A new array goes through the Aliases setter.
                            // Configuration_PropertyChangedInt reacts to an Aliases property
                            // change by rebuilding this account's items.
                            acc.MailConfiguration.Aliases = [.. acc.MailConfiguration.Aliases, newAlias];
                        }

                        // The selection is a newly built tuple, not the Tag of an existing menu
                        // item.
                        SelectedAccountTuple = new AccountTuple(
                            acc,
                            tag: !e.Shift
                                ? new MailAddressTuple() { From = newAlias, Sender = newAlias }
                                : new TemporaryMailAddressTuple() { From = newAlias, Sender = newAlias }
                        );
                    }
                }
            }
            else if (e.KeyCode.Compat() == Keys.Delete)
            {
                // Delete acts only on a selected, non-temporary address that is not the account's
                // email address and is listed in Aliases. In every other case it returns without
                // setting e.Handled.
                var selectedItem = dropDown.Items.OfType<ToolStripItem>().Where(i => i.Selected && i.Tag is AccountTuple { Tag: MailAddressTuple }).FirstOrDefault();
                var selected = selectedItem?.Tag as AccountTuple;

                acc = selected?.Account;

                if (acc == null || !(selected?.Tag is MailAddressTuple { From: MailAddress alias } address) || address is TemporaryMailAddressTuple)
                    return;

                if (acc.MailConfiguration.EmailAddress.Equals(alias))
                    return;

                if (!acc.MailConfiguration.Aliases.Any(a => a.Equals(alias)))
                    return;

                if (MessageBox.Show(FindForm(), string.Format(UI_base.DeleteAliasFromAccount, alias, acc.MailConfiguration.AccountName), UI_base.DeleteAlias, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    // Filtering by Equals removes every matching entry, and the new array goes
                    // through the same setter as the add path.
                    acc.MailConfiguration.Aliases = acc.MailConfiguration.Aliases.Where(a => !a.Equals(alias)).ToArray();
                }
            }
        }

        /// <summary>
        /// Only Aliases changes are handled. The rebuild is posted through SafeBeginInvoke, and the
        /// account is looked up by the configuration's UID; an id that yields no MailAccount is
        /// ignored.
        /// </summary>
        protected override void Configuration_PropertyChangedInt(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BindingAccountConfiguration.Aliases))
            {
                this.SafeBeginInvoke(() =>
                {
                    var account = Program.AccountManager.GetAccountById(((IAccountConfiguration) sender).ConfigurationUID) as MailAccount;

                    if (account != null)
                        RefreshAliases(account);
                });
            }
        }

        /// <summary>
        /// Rebuilds one account's items at their current place and tries to keep the selection. It
        /// notes the index of the account's first item, removes and re-adds the account's items at
        /// that index, then restores the earlier SelectedAccountTuple unless its From has left the
        /// account's addresses.
        /// </summary>
        internal void RefreshAliases(MailAccount mailAccount)
        {
            MailAddress selectedFrom;

            int selectedIndex = -1;
            bool removeTemporary = false;

            // Search selected from address
            if (dropDown != null)
            {
                // Finds the first item whose account is this one by reference. A temporary entry
                // is skipped unless its address is now one of the account's addresses; in that
                // case removeTemporary is set for RemoveAccounts.
                for (int i = 0; i < dropDown.Items.Count; i++)
                {
                    var item = dropDown.Items[i];

                    if (item is null)
                        continue;

                    if (item.Tag is not AccountTuple tuple)
                        continue;

                    var account = tuple.Account;
                    var address = tuple.Tag;

                    if (address is not MailAddressTuple mat)
                        continue;

                    if (ReferenceEquals(account, mailAccount))
                    {
                        if (mat is TemporaryMailAddressTuple)
                        {
                            if (!mailAccount.MailAddresses.Any(ma => ma.Equals(mat.From)))
                                continue;

                            removeTemporary = true;
                        }

                        selectedIndex = i;

                        break;
                    }
                }
            }

            var origAT = SelectedAccountTuple;

            RemoveAccounts(new IAccount[] { mailAccount }, removeTemporary, false);

            // Clamps the index to the count left after removal; for example 5 with 3 items left
            // gives 3. A -1 from no match stays -1.
            if (dropDown != null)
                selectedIndex = Math.Min(selectedIndex, dropDown.Items.Count);

            AddAccounts(new IAccount[] { mailAccount }, selectedIndex);

            // Select previously selected from address
            if (origAT != null && origAT.Tag is MailAddressTuple origMat &&
                (selectedFrom = origMat.From) != null &&
                !(origMat is TemporaryMailAddressTuple))
            {
                var selectedFromAddress = (from: selectedFrom, at: origAT);

                // A non-temporary earlier selection for this account whose From is no longer in
                // MailAddresses is cleared rather than restored.
                if (selectedFromAddress.at.Account == mailAccount && !mailAccount.MailAddresses.Any(ma => ma.Equals(selectedFromAddress.from)))
                {
                    SelectedAccountTuple = null;

                    return;
                }
            }

            // In every other case the earlier tuple object is assigned again, temporary ones
            // included.
            SelectedAccountTuple = origAT;
        }

        /// <summary>
        /// Builds a search box that filters its parent drop-down's AccountTuple items by
        /// case-insensitive substring match on their text. Menu items without an AccountTuple stay
        /// visible.
        /// </summary>
        private static ToolStripSearchTextBox CreateSearchMenuItem()
        {
            var searchTBox = new ToolStripSearchTextBox();

            searchTBox.SearchText = Forms.Search + '\u200c';

            void SearchTextBox_TextChanged(object sender, EventArgs a)
            {
                if (!(sender is ToolStripTextBox tox))
                    return;

                string filter = tox.Text.Trim();

                // The parent comes from GetCurrentParent, falling back to Owner. Nothing is
                // filtered if the parent is not a drop-down or holds only the search box.
                if (!((searchTBox.GetCurrentParent() ?? searchTBox.Owner) is ToolStripDropDown parent))
                    return;

                if (parent.Items.Count <= 1)
                    return;

                parent.SuspendLayout();

                foreach (var i in parent.Items.OfType<ToolStripMenuItem>())
                {
                    if (i.Tag is AccountTuple)
                    {
                        // An empty trimmed filter matches every text, so clearing the box shows
                        // all items again.
                        i.Available = i.Text.EnsureNotNull().Contains(filter, StringComparison.CurrentCultureIgnoreCase);

                        if (!i.Available)
                        {
                            // A non-matching item stays visible when any AccountTuple item in its
                            // submenu matches, so matching aliases can still be reached.
                            if (i.DropDown.Items.Count > 0)
                                i.Available = i.DropDown.Items.OfType<ToolStripMenuItem>()
                                    .Where(sub => sub.Tag is AccountTuple)
                                    .Any(sub => sub.Text.EnsureNotNull().Contains(filter, StringComparison.CurrentCultureIgnoreCase));
                        }
                    }
                    else
                    {
                        i.Available = true;
                    }
                }

                parent.ResumeLayout();
            }

            searchTBox.TextChanged += SearchTextBox_TextChanged;

            return searchTBox;
        }

        /// <summary>
        /// With an account selected, the text is the selected From address in display form. The Tag
        /// is cast, not type-tested, to MailAddressTuple.
        /// </summary>
        protected override string getDisplayText()
        {
            if (SelectedAccount == null)
                return base.getDisplayText();

            return ((MailAddressTuple)SelectedAccountTuple?.Tag)?.From?.ToDisplayString() ?? string.Empty;
        }
    }
}
