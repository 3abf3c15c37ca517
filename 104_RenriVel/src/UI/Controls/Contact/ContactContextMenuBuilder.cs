/*
 * Builds WinForms menu items for a contact's instant-messenger entries, e-mail addresses and phone
 * numbers, and holds the click handlers that run the matching action. Callers pass a
 * ToolStripItemCollection and a position by reference; each builder inserts its items there and
 * moves the position past them, so several builders can be chained to fill one menu in order. Most
 * items are created through CreateLocalizedMenuItem, which re-reads the label whenever the UI
 * culture changes. IM items carry a ContactIMTag with the resolved account and contact; every IM
 * handler reads that tag back from the clicked item and does nothing when the account is missing.
 * FocusedContact must be set before the IM builder runs, and parentControl owns the dialogs the
 * handlers open.
 */
using RenriVel.Accounts;
using RenriVel.Accounts.IM;
using RenriVel.Accounts.Mail;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Views;
using RenriVel.UI.Forms;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.Contact
{
    /// <summary>
    /// Helper with builder methods for creating contact related
    /// menu items which can be inserted in main menu, context menus or standalone 
    /// menu toolstrips.
    /// </summary>
    public class ContactContextMenuBuilder
    {
        /// <summary>
        /// The focused contact.
        /// If not null, contact specific menu items are generated
        /// with the focused contact being the contact who has the focus.
        /// </summary>
        private ContactItem focusedContact = null;

        /// <summary>
        /// The parent control of the dialog we are creating.
        /// </summary>
        private Control parentControl;

        /// <summary>
        /// Gets or sets the focused contact.
        /// (i.e. the contact to creates message for.)
        /// </summary>
        /// <value>
        /// The focused contact.
        /// </value>
        public ContactItem FocusedContact
        {
            // Plain backing-field accessors: no validation, so null can be stored, but
            // CreateIMContextMenu dereferences this value without a null check.
            get { return focusedContact; }
            set { focusedContact = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContactContextMenuBuilder"/> class.
        /// </summary>
        /// <param name="parentControl">The parent UI control, which will be used for positioning of dialogs etc.</param>
        public ContactContextMenuBuilder(Control parentControl)
        {
            // Kept for the life of the builder and used as the owner of every dialog and message
            // box the handlers show, and for DPI scaling of the status image.
            this.parentControl = parentControl;
        }

        /// <summary>
        /// Creates an item whose text is computed once now and again on every culture change, so
        /// getText must keep working for as long as the item lives.
        /// </summary>
        private ToolStripMenuItemEx CreateLocalizedMenuItem(Func<string> getText)
        {
            ToolStripMenuItemEx item = new ToolStripMenuItemEx(getText());
            LocalizeMenuItem(item, getText);
            return item;
        }

        /// <summary>
        /// Subscribes to the application-wide culture event and removes the subscription when the
        /// item is disposed, so the singleton stops calling into the item after that. The handler
        /// is a local function, so the same delegate instance is added and removed and the closure
        /// captures this item and its text getter.
        /// </summary>
        private static void LocalizeMenuItem(ToolStripMenuItem item, Func<string> getText)
        {
            CultureChanger.Instance.CultureChanged += HandleCultureChanged;

            item.Disposed += delegate
            {
                CultureChanger.Instance.CultureChanged -= HandleCultureChanged;
            };

            void HandleCultureChanged(object sender, EventArgs e)
            {
                item.Text = getText();
            }
        }

        /// <summary>
        /// This method creates menu items for a contact based on its available IMs
        /// and inserts them into passed items collection at the indicated position.
        /// </summary>
        /// <param name="contact">The contact for which the menu will be created.</param>
        /// <param name="items">The menu items collection.</param>
        /// <param name="position">The menu position.</param>
        public void CreateIMContextMenu(IContact contact, ToolStripItemCollection items, IViewProvider folder, ref int position)
        {
            // Null IM entries are dropped here before the list overload runs; that overload does
            // not filter nulls itself.
            CreateIMContextMenu(contact, contact.InstantMessengers.Where(im => im != null).ToList(), items, folder, ref position);
        }
        
        /// <summary>
        /// This method creates menu items for a contact based on passed IM list
        /// and inserts them into passed items collection at the indicated position.
        /// </summary>
        /// <param name="contact">The contact for which the menu will be created.</param>
        /// <param name="ims">The IM list to use.</param>
        /// <param name="items">The menu items collection.</param>
        /// <param name="position">The menu position.</param>
        public void CreateIMContextMenu(IContact contact, IList<ContactIM> ims, ToolStripItemCollection items, IViewProvider folder, ref int position)
        {
            // Requires FocusedContact and its folder to be set. For a Jabber account, existing
            // items tagged "contact" are hidden and the Group and Pair entries below are offered
            // in their place.
            bool suppressContactEntryItems = focusedContact.Folder.Account is Protocols.Jabber.JabberAccount;

            // Scans every item already in the collection, not just the ones this call inserts, so
            // a caller's pre-built "contact" entries are shown or hidden on each call.
            foreach (var item in items)
            {
                if (item is ToolStripItem menuItem)
                {
                    if (menuItem.Tag is string s && (string) menuItem.Tag == "contact")
                    {
                        menuItem.Visible = !suppressContactEntryItems;
                    }
                }
            }

            // Entries whose IM type is Unknown get no menu. With zero valid entries nothing is
            // inserted; with one, the items go flat into the menu; with two or more, each IM gets
            // its own submenu.
            var validIms = ims.Where(im => im.IMType != IMType.Unknown).ToList();
            if(validIms.Count == 1)
            {
                // If there's only one IM entry, just add the IM menu items without the parent item.
                foreach (var im in validIms)
                {
                    // The single-entry loop runs once and always exits through a break. If no
                    // suitable account is found, no items are inserted for this IM.
                    var imAccount = RenriVel.IM.Common.GetSuitableIMAccount(contact, im, out var suitableContact);

                    if (imAccount  != null)
                    {
                        // OpenChat decides whether the Rename and Group items appear in this flat
                        // layout.
                        var allowIMEntryItems = imAccount.Capabilities.HasFlag(IMAccountCapabilities.OpenChat);
                        // One tag instance is shared by all items built for this IM, so every
                        // handler sees the same account and the same resolved contact.
                        var tag = new ContactIMTag(imAccount, suitableContact);

                        var item = CreateLocalizedMenuItem(() => string.Format(Resources.UI.Controls_base.SendChatMessage, RenriVel.IM.Common.IMTypeToString(im.IMType)));

                        item.Tag = tag;
                        item.AllowImageInvert = false;
                        // The item's icon comes from the IM's online-status image list, and image
                        // inversion is turned off for it.
                        item.ImageList = IM.OnlineStatusManager.GetOnlineStatusImageList(imAccount, im);
                        item.Click += menuItem_SendIMChatMessage_Click;

                        // Insert-then-increment keeps items in creation order. For example,
                        // starting at 3, Send chat goes to 3, Send file to 4, Show status to 5 and
                        // Show profile to 6, leaving position at 7.
                        items.Insert(position, item);
                        position++;

                        item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.SendFile);
                        item.Tag = tag;
                        item.ImageList = MultiResImageResources.Save;
                        item.Click += menuItem_SendFileMessage_Click;
                        // The file item is still added but greyed out when the account lacks
                        // file-transfer capability.
                        item.Enabled = imAccount != null && imAccount.Capabilities.HasFlag(IMAccountCapabilities.FileTransfer);
                        
                        items.Insert(position, item);
                        position++;

                        item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.ShowOnlineStatusMessage);
                        item.Tag = tag;
                        item.Click += menuItem_ShowOnlineStatusMessage_Click;

                        items.Insert(position, item);
                        position++;

                        item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.ShowUserProfile);
                        item.Tag = tag;
                        item.Click += menuItem_ShowProfile_Click;
                        item.Enabled = imAccount != null && imAccount.Capabilities.HasFlag(IMAccountCapabilities.ProfileInfo);

                        items.Insert(position, item);
                        position++;

                        if (allowIMEntryItems)
                        {   
                            item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.Rename);
                            item.Tag = tag;
                            item.Click += menuItem_Rename_Click;
                            item.Enabled = imAccount != null;

                            items.Insert(position, item);
                            position++;
                        }

                        // Group and Pair with contact are added only when the focused contact's
                        // account is Jabber, replacing the hidden "contact" items.
                        if (suppressContactEntryItems)
                        {
                            if (folder != null && allowIMEntryItems)
                            {
                                item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.Group);
                                item.Tag = tag;
                                item.Enabled = imAccount != null;

                                // The Group item is inserted before its submenu is filled. It has
                                // no click handler of its own; only the entries that
                                // CreateGroupsMenu adds act.
                                items.Insert(position, item);

                                if (imAccount != null)
                                {
                                    CreateGroupsMenu(item, tag, folder);
                                }

                                position++;
                            }

                            item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.PairWithContact);
                            item.Tag = tag;
                            item.Click += menuItem_PairWithContact_Click;

                            items.Insert(position, item);
                            position++;
                        }

                        if (imAccount == null)
                        {
                            break;
                        }

                        // Accounts that report channel support get no Authorization submenu.
                        if (!imAccount.SupportsChannels())
                        {
                            addIMAuthorizationContextMenu(tag, items, ref position);
                        }

                        // When the account keeps a message archive, the method stops here, so the
                        // Delete chat history item is left out.
                        if(imAccount.Capabilities.HasFlag(IMAccountCapabilities.MessageArchive))
                        {
                            break;
                        }

                        item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.DeleteChatHistory);
                        item.Tag = tag;
                        item.Click += menuItem_DeleteChatHistory_Click;
                        item.Enabled = true;

                        items.Insert(position, item);
                        position++;

                        break;
                    }
                }
            }
            else if (validIms.Count > 1)
            {
                // Add each IM to a separate sub-menu.
                foreach (var im in validIms)
                {
                    // The label is rebuilt from the captured IM on each culture change. Each
                    // foreach iteration has its own im variable, so every submenu keeps the text
                    // of its own IM, for example "Jabber (Alice)".
                    var parentMenuItem = CreateLocalizedMenuItem(() => $"{RenriVel.IM.Common.IMTypeToString(im.IMType)} ({im.DisplayName})");
                    // Holds the insertion point inside this IM's submenu; it starts at zero but is
                    // set from the submenu count before it is used.
                    int parentMenuPosition = 0;

                    var imAccount = RenriVel.IM.Common.GetSuitableIMAccount(contact, im, out var suitableContact);

                    // Unlike the single-entry layout, the submenu is built even when no suitable
                    // account was found. The tag then holds a null account, so every handler that
                    // checks Account does nothing.
                    var tag = new ContactContextMenuBuilder.ContactIMTag(imAccount, suitableContact);
                    parentMenuItem.Tag = tag;

                    // Only the parent item goes into the caller's collection, so each IM moves the
                    // caller's position by exactly one.
                    items.Insert(position, parentMenuItem);
                    position++;

                    // Uses a single bitmap scaled from 16x16 to the parent control's DPI instead
                    // of an image list.
                    parentMenuItem.Image = IM.OnlineStatusManager.GetOnlineStatusBitmap(imAccount, im, ScaleUtils.Scale(parentControl, new Size(16, 16)));
                    parentMenuItem.AllowImageInvert = false;

                    ToolStripMenuItemEx item = CreateLocalizedMenuItem(() => string.Format(Resources.UI.Controls_base.SendChatMessage, RenriVel.IM.Common.IMTypeToString(im.IMType)));

                    item.Tag = tag;
                    item.Click += menuItem_SendIMChatMessage_Click;

                    parentMenuItem.DropDownItems.Add(item);

                    item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.SendFile);
                    item.Tag = tag;
                    item.Click += menuItem_SendFileMessage_Click;

                    parentMenuItem.DropDownItems.Add(item);

                    item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.ShowOnlineStatusMessage);
                    item.Tag = tag;
                    item.Click += menuItem_ShowOnlineStatusMessage_Click;

                    parentMenuItem.DropDownItems.Add(item);

                    item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.ShowUserProfile);
                    item.Tag = tag;
                    item.Click += menuItem_ShowProfile_Click;
                    // In this layout only the profile item's enabled state depends on an account
                    // capability.
                    item.Enabled = imAccount != null && imAccount.Capabilities.HasFlag(IMAccountCapabilities.ProfileInfo);

                    parentMenuItem.DropDownItems.Add(item);

                    // Points the authorization insert at the end of the four submenu items, so it
                    // appears last.
                    parentMenuPosition = parentMenuItem.DropDownItems.Count;

                    if (imAccount != null)
                    {
                        if (!imAccount.SupportsChannels())
                        {
                            addIMAuthorizationContextMenu(tag, parentMenuItem.DropDownItems, ref parentMenuPosition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Insert items containing mail addresses in to the passed-in items collection at the indicated position.
        /// This method localize the menu items and setup custom actions.
        /// </summary>
        /// <param name="emails">The e-mail list.</param>
        /// <param name="items">The menu items collection.</param>
        /// <param name="position">The menu position.</param>
        public void CreateMailContextMenu(ICollection<ContactEmail> emails, ToolStripItemCollection items, ref int position)
        {
            // Send e-mail to...
            foreach (var email in emails)
            {
                // The address is escaped because ToolStrip text treats an ampersand as a mnemonic
                // marker. The ContactEmail is stored as the tag for the click handler.
                ToolStripMenuItem menuItem = CreateLocalizedMenuItem(() => string.Format(Resources.UI.Controls_base.SendMailTo, email.Email.Address.EscapeAmpersand()));

                menuItem.Tag = email;
                menuItem.Click += menuItem_SendMail_Click;

                items.Insert(position, menuItem);
                position++;
            }
        }

        /// <summary>
        /// Insert items containing phone numbers in to the passed-in items collection at the indicated position.
        /// This method localize the menu items and setup custom actions.
        /// </summary>
        /// <param name="phones">The telephone list.</param>
        /// <param name="items">The menu items collection.</param>
        /// <param name="position">The menu position.</param>
        /// <param name="showCopy">Indicates if Copy action is available or not</param>
        public void CreatePhoneContextMenu(ICollection<ContactTelephone> phones, ToolStripItemCollection items, ref int position, bool showCopy)
        {
            // Call...
            foreach (var phone in phones)
            {
                // Each phone yields a Call item and, with showCopy, a Copy item right after it.
                // With two phones and showCopy, the order is Call, Copy, Call, Copy and position
                // advances by four.
                ToolStripMenuItem menuItem = CreateLocalizedMenuItem(() => string.Format(Resources.UI.Controls_base.Call, phone.Telephone.EscapeAmpersand()));
                menuItem.Tag = phone;
                menuItem.Click += menuItem_Phone_Click;

                items.Insert(position, menuItem);
                position++;
                if (showCopy)
                {
                    // The Copy item is a plain ToolStripMenuItem whose text is set once, so unlike
                    // Call it is not relabelled when the culture changes.
                    menuItem = new ToolStripMenuItem(Resources.UI.Controls_base.Copy);
                    menuItem.Tag = phone;
                    menuItem.Click += itemCopyPhone_Click;

                    items.Insert(position, menuItem);
                    position++;
                }
            }
        }

        /// <summary>
        /// Puts Send and Copy at fixed indexes 0 and 1, always at the top of the given menu,
        /// whatever it already holds. Accepts either a MailAddress or a ContactEmail; any other
        /// value adds nothing. The labels are set once and not relabelled on culture change.
        /// </summary>
        public static void AddContextMenuForEmail(ContextMenuStrip contextMenu, ContactItem contact, object value)
        {
            if (value is MailAddress)
            {
                MailAddress addr = (MailAddress)value;

                // Send e-mail to...
                ToolStripMenuItem itemSendMail = new ToolStripMenuItem(string.Format(Resources.UI.Controls_base.SendMailTo, addr.Address));
                itemSendMail.Tag = addr;
                itemSendMail.Click += delegate (object sender, EventArgs e)
                {
                    // A bare address opens a new mail to that address with no contact attached.
                    formSendMail.CreateNew(addr).Show();
                };

                contextMenu.Items.Insert(0, itemSendMail);

                // Copy e-mail...
                itemSendMail = new ToolStripMenuItem(string.Format(Resources.UI.Controls_base.CopyAddress, addr.Address));
                itemSendMail.Tag = addr;
                itemSendMail.Click += itemCopyAddress_Click;

                contextMenu.Items.Insert(1, itemSendMail);
            }
            else if (value is ContactEmail email)
            {
                // Send e-mail to...
                ToolStripMenuItem itemSendMail = new ToolStripMenuItem(string.Format(Resources.UI.Controls_base.SendMailTo, email.Email.Address));
                itemSendMail.Tag = email;
                itemSendMail.Click += delegate (object sender, EventArgs e)
                {
                    // For a ContactEmail, the contact passed to this method is sent along with the
                    // address.
                    formSendMail.CreateNew(contact, email).Show();
                };

                contextMenu.Items.Insert(0, itemSendMail);

                // Copy e-mail address.
                itemSendMail = new ToolStripMenuItem(string.Format(Resources.UI.Controls_base.CopyAddress, email.Email.Address));
                itemSendMail.Tag = email;
                itemSendMail.Click += itemCopyAddress_Click;

                contextMenu.Items.Insert(1, itemSendMail);
            }
        }

        /// <summary>
        /// Shared by both branches above: it tries the MailAddress tag first, then ContactEmail,
        /// and copies nothing if the tag is neither.
        /// </summary>
        private static void itemCopyAddress_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem itemCopy = (ToolStripMenuItem)sender;
            // The direct cast above throws if the sender is not a ToolStripMenuItem. After it, the
            // conditional access only guards a null sender.
            MailAddress address = itemCopy?.Tag as MailAddress;
            if (address != null)
            {
                CommonUIUtils.SetTextToClipboard(address.Address);
            }
            else
            {
                ContactEmail email = itemCopy?.Tag as ContactEmail;
                if (email != null)
                {
                    CommonUIUtils.SetTextToClipboard(email.Email.Address);
                }
            }
        }

        /// <summary>
        /// Copies the raw telephone string from the tag; the clipboard is left unchanged when the
        /// tag is not a ContactTelephone.
        /// </summary>
        private static void itemCopyPhone_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem itemCopy = (ToolStripMenuItem)sender;
            ContactTelephone phone = itemCopy?.Tag as ContactTelephone;
            if (phone != null)
            {
                CommonUIUtils.SetTextToClipboard(phone.Telephone);
            }
        }

        /// <summary>
        /// Fills parentMenuItem with No group, a separator, the other known groups, a second
        /// separator only when there are groups, and Create new. Each item shares the given tag.
        /// </summary>
        public void CreateGroupsMenu(ToolStripMenuItem parentMenuItem, ContactIMTag tag, IViewProvider folder)
        {
            // Create new sub-menu for selecting contact groups
            // Load unique IM groups from Addressbook
            var gList = new List<string>();
            // Walks every contact in the folder's view with no cancellation. Only primary IM
            // groups are collected, and the tagged contact's current group is left out.
            foreach (var c in folder.CreateContactView(DiscardingUIDispatcher.Instance, CancellationToken.None))
            {
                if (c.PrimaryIM != null && !string.IsNullOrEmpty(c.PrimaryIM.Group))
                {
                    // Deduplicates by exact string match. For example, groups Work, Family, Work
                    // with a current group of Family give just Work.
                    if (c.PrimaryIM.Group != tag.Contact?.PrimaryIM?.Group && !gList.Contains(c.PrimaryIM.Group))
                    {
                        gList.Add(c.PrimaryIM.Group);
                    }
                }
            }

            // Sorted with the default string comparer, so the group items appear in culture-aware
            // alphabetical order.
            gList.Sort();

            // Removing group...
            var item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.NoGroup);
            item.Tag = tag;
            item.Click += menuItem_RemoveGroup_Click;

            parentMenuItem.DropDownItems.Add(item);

            var separator = new ToolStripSeparator();
            parentMenuItem.DropDownItems.Add(separator);

            // Adding to group...
            foreach (var group in gList)
            {
                // The group name is not a resource, so the lambda returns the same escaped text
                // after a culture change.
                item = CreateLocalizedMenuItem(() => group.EscapeAmpersand());
                item.Tag = tag;
                item.Click += menuItem_Group_Click;

                parentMenuItem.DropDownItems.Add(item);
            }

            if (gList.Count > 0)
            {
                separator = new ToolStripSeparator();
                parentMenuItem.DropDownItems.Add(separator);
            }

            item = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.CreateNew);
            item.Tag = tag;
            item.Click += menuItem_CreateNewGroup_Click;

            parentMenuItem.DropDownItems.Add(item);
        }

        /// <summary>
        /// Inserts one Authorization parent holding Request, Grant and Remove, and advances the
        /// caller's position by exactly one, since the three entries live in the parent's dropdown.
        /// </summary>
        public void addIMAuthorizationContextMenu(ContactIMTag tag, ToolStripItemCollection items, ref int position)
        {
            // Authorization...
            ToolStripMenuItem authorizationMenu = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.Authorization);
            authorizationMenu.Tag = tag;
            items.Insert(position, authorizationMenu);

            // Request Authorization...
            ToolStripMenuItem requestAuthorizationMenu = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.RequestAuthorization);
            requestAuthorizationMenu.Tag = tag;
            requestAuthorizationMenu.Click += menuItem_RequestAuthorization_Click;

            authorizationMenu.DropDownItems.Add(requestAuthorizationMenu);

            // Grant Authorization...
            requestAuthorizationMenu = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.GrantAuthorization);
            requestAuthorizationMenu.Tag = tag;
            requestAuthorizationMenu.Click += menuItem_GrantAuthorization_Click;

            authorizationMenu.DropDownItems.Add(requestAuthorizationMenu);

            // Remove Authorization...
            requestAuthorizationMenu = CreateLocalizedMenuItem(() => Resources.UI.Controls_base.RemoveAuthorization);
            requestAuthorizationMenu.Tag = tag;
            requestAuthorizationMenu.Click += menuItem_RemoveAuthorization_Click;

            authorizationMenu.DropDownItems.Add(requestAuthorizationMenu);

            position++;
        }

        /// <summary>
        /// Like the other IM handlers, this casts the tag directly to ContactIMTag, so it relies on
        /// being attached only to items built above.
        /// </summary>
        private void menuItem_ShowProfile_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                // The contact's UIN is passed with null-conditionals, so a contact without a
                // primary IM still opens the profile call with a null UIN.
                RenriVel.IM.IMManager.ShowProfile(tag.Account, tag.Contact?.PrimaryIM?.SpecificUin);
            }
        }

        /// <summary>
        /// Opens a modal input box prefilled with the primary IM display name. Cancel or blank and
        /// whitespace-only input leaves the name unchanged; otherwise the entered text becomes the
        /// contact's nickname.
        /// </summary>
        private void menuItem_Rename_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                using (FormInputBox dbox = new FormInputBox(Resources.UI.Controls_base.IMContactRename, 
                    Resources.UI.Controls_base.PleaseEnterNewName, tag.Contact.PrimaryIM.EnsureNotNull().DisplayName, false))
                {
                    if(dbox.ShowDialog(parentControl) == DialogResult.OK && dbox.Result.Trim() != String.Empty)
                    {
                        tag.Contact.Name = tag.Contact.Name.WithNickName(dbox.Result);
                    }
                }
            }
        }

        /// <summary>
        /// Sends the request only while the account is connected; otherwise it shows an error owned
        /// by parentControl.
        /// </summary>
        private void menuItem_RequestAuthorization_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                if (tag.Account.IsConnected())
                {
                    tag.Account.RequestAuthorization(tag.Contact.PrimaryIM.EnsureNotNull());
                }
                else
                {
                    MessageBox.Show(parentControl, Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Unlike Request, Grant and Remove below are sent without checking the connection first.
        /// </summary>
        private void menuItem_GrantAuthorization_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                tag.Account.GrantAuthorization(tag.Contact.PrimaryIM, false);
            }
        }

        private void menuItem_RemoveAuthorization_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                tag.Account.RemoveAuthorization(tag.Contact.PrimaryIM);
            }
        }

        /// <summary>
        /// Guarded on the contact rather than the account, so this works even when the account is
        /// null.
        /// </summary>
        private void menuItem_DeleteChatHistory_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Contact != null)
            {
                // Deletes only after a Yes answer, keyed by the primary IM's type and UIN, then
                // confirms with a message naming that IM.
                if (MessageBox.Show(parentControl, string.Format(Resources.UI.Controls_base.AreYouSureYouWantToDeleteChatHistoryFor0, tag.Contact.PrimaryIM.EnsureNotNull().DisplayName), Resources.UI.Controls_base.DeleteChatHistory, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    RenriVel.IM.IMManager.Instance.DeleteMessageHistory(tag.Contact.PrimaryIM.EnsureNotNull().IMType, tag.Contact.PrimaryIM.EnsureNotNull().Uin);
                    RenriVel.Common.UI.MessageBox.Show(parentControl,
                        string.Format(Resources.UI.Controls_base.ChatHistoryOf0HasBeenDeleted, tag.Contact.PrimaryIM.EnsureNotNull().DisplayName),
                        Resources.UI.Controls_base.DeleteChatHistory, MessageBoxButtons.OK);
                }
            }
        }

        private void menuItem_SendIMChatMessage_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                if (tag.Account.IsConnected())
                {
                    // Opens the chat through the shared IM manager with parentControl as owner,
                    // only while connected.
                    RenriVel.IM.IMManager.Instance.StartChat(parentControl, tag.Account, tag.Contact, null, false);
                }
                else
                {
                    MessageBox.Show(parentControl, Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// This method opens an OpenFileDialog and then opens an outgoing file transfer window for sending
        /// the selected file to the contact of the clicked menu item.
        /// </summary>
        private async void menuItem_SendFileMessage_Click(object sender, EventArgs e)
        {
            // async void so the click handler can await the file dialog without blocking the UI
            // thread.
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                if (tag.Account.IsConnected())
                {
                    // The using block spans the await, so the dialog is disposed only after it
                    // closes and FileName has been read.
                    using (OpenFileDialog ofd = new OpenFileDialog())
                    {
                        ofd.RestoreDirectory = true;
                        ofd.CheckFileExists = true;
                        ofd.CheckPathExists = true;
                        ofd.Multiselect = false;

                        if (await RenriVel.Common.UI.CommonUIUtils.ShowDialogAsync(ofd, parentControl) == DialogResult.OK)
                        {
                            // The transfer window is shown modelessly and outlives this handler.
                            var sft = new FormIMOutgoingFileTransfer(tag.Account, tag.Contact.PrimaryIM.EnsureNotNull(), ofd.FileName);
                            sft.Show();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(parentControl, Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void menuItem_ShowOnlineStatusMessage_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                if (tag.Account.IsConnected())
                {
                    // Opens the status-message window modelessly, only while connected.
                    FormIMChangeStatusMessage dlg = new FormIMChangeStatusMessage(tag.Account, tag.Contact.PrimaryIM.EnsureNotNull());
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    dlg.Show();
                }
                else
                {
                    MessageBox.Show(parentControl, Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The direct casts assume a ContactEmail tag set by CreateMailContextMenu. An
        /// InvalidOperationException while creating or showing the mail form is swallowed, so the
        /// click then has no visible effect.
        /// </summary>
        private void menuItem_SendMail_Click(object sender, EventArgs e)
        {
            // Send mail...
            var email = (ContactEmail)((ToolStripMenuItem)sender)?.Tag;

            try
            { 
                formSendMail.CreateNew(email.Email).Show();
            }
            catch (InvalidOperationException)
            { }
        }

        /// <summary>
        /// Lets the user choose an existing contact and attaches the tagged contact's primary IM to
        /// it, unless that contact already has an IM with the same specific UIN. Unlike the other
        /// IM handlers, this does not check the account.
        /// </summary>
        private void menuItem_PairWithContact_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            using (formSelectContact dbox = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false))
            {
                if (dbox.ShowDialog(parentControl) == DialogResult.OK && dbox.SelectedContact != null)
                {
                    var contact = dbox.SelectedContact;
                    bool exists = false;
                    foreach (ContactIM im in contact.InstantMessengers)
                    {
                        // Matches on SpecificUin only, so a matching UIN counts as already paired
                        // whatever its IM type.
                        if (im.SpecificUin == tag.Contact.PrimaryIM.SpecificUin)
                        {
                            exists = true;
                            break;
                        }
                    }

                    if (!exists)
                    {
                        contact.InstantMessengers.Add(tag.Contact.PrimaryIM);
                    }
                }
            }
        }

        /// <summary>
        /// The group name is taken from the clicked item's displayed text. Nothing happens when the
        /// account is disconnected.
        /// </summary>
        private void menuItem_Group_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null && tag.Account.IsConnected())
            {
                tag.Contact.PrimaryIMGroup = (((ToolStripMenuItem)sender)?.Text) ?? string.Empty;
            }
        }

        /// <summary>
        /// An empty string is used to mean no group, the same value the No group entry stands for.
        /// </summary>
        private void menuItem_RemoveGroup_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                tag.Contact.PrimaryIMGroup = String.Empty;
            }
        }

        /// <summary>
        /// Prompts for a name and stores it as entered; the trim applies only to the blank check.
        /// </summary>
        private void menuItem_CreateNewGroup_Click(object sender, EventArgs e)
        {
            var tag = (ContactIMTag)((ToolStripMenuItem)sender)?.Tag;
            if (tag?.Account != null)
            {
                using (FormInputBox dbox = new FormInputBox(Resources.UI.Controls_base.CreateNewGroup, Resources.UI.Controls_base.PleaseEnterNewGroupName, String.Empty, false))
                {
                    if (dbox.ShowDialog(parentControl) == DialogResult.OK && dbox.Result.Trim() != String.Empty)
                    {
                        tag.Contact.PrimaryIMGroup = dbox.Result; 
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the number from a ContactTelephone tag, then a string tag, and only then the
        /// item's own text, which for items built here is the localized Call label.
        /// </summary>
        private void menuItem_Phone_Click(object sender, EventArgs e)
        {
            var menuItem = sender as ToolStripMenuItem;
            string phoneNumber = (menuItem?.Tag as ContactTelephone)?.Telephone ?? menuItem?.Tag as string;

            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                phoneNumber = menuItem?.Text;
            }

            if (string.IsNullOrWhiteSpace(phoneNumber))
            {
                return;
            }

            // The number is percent-escaped into a tel: URI, so "555 123" becomes "tel:555%20123"
            // before the system opens it.
            UIUtils.OpenUrl("tel:" + Uri.EscapeDataString(phoneNumber));
        }

        /// <summary>
        /// Read-only pair attached to IM menu items. Account is null when no suitable IM account
        /// was found in the multi-IM layout.
        /// </summary>
        public class ContactIMTag
        {
            public ContactIMTag(IIMAccount account, ContactItem contact)
            {
                Account = account;
                Contact = contact;
            }

            public IIMAccount Account { get; }
            public ContactItem Contact { get; }
        }
    }
}
