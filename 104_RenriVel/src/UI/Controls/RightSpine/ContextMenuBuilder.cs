/*
 * Builds the instant-messaging, mail and phone entries of a contact's right-click menu and handles
 * clicks on them. The public Create methods insert items into a caller's ToolStripItemCollection
 * at a ref position and advance it, so several builders can fill one menu in order. Each item
 * carries its context in Tag: a ContactIMTag (account plus contact item) for IM actions, the
 * ContactIM for Skype actions, or the ContactEmail or ContactTelephone entry. Click handlers read
 * that Tag back and call the account, IMManager, SkypeListener or a form. FocusedContact must be
 * set before CreateIMContextMenu runs, because that method reads its folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Protocols.Jabber;
using RenriVel.Resources.UI;
using RenriVel.SkypeInterop;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Views;
using RenriVel.UI.Forms;
using RenriVel.UI.IM;
using IMManager = RenriVel.IM.IMManager;
using OnlineStatusManager = RenriVel.UI.IM.OnlineStatusManager;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.RightSpine
{
	/// <summary>
	/// Holds no menu of its own; it only fills collections passed in, and one instance can serve
	/// repeated menu openings as long as FocusedContact is updated first.
	/// </summary>
	public class ContextMenuBuilder
	{
		public ContextMenuBuilder(Control parentControl)
		{
			this.parentControl = parentControl;
		}

		/// <summary>
		/// Used only to scale the 16x16 status icons of the per-IM submenu headers to the control's
		/// display scaling.
		/// </summary>
		private Control parentControl;

		/// <summary>
		/// Read by CreateIMContextMenu to find the folder and its account; a null value makes that
		/// method throw before any item is added.
		/// </summary>
		private ContactItem focusedContact;
		public ContactItem FocusedContact { get { return focusedContact; } set { focusedContact = value; } }

		/// <summary>
		/// Takes all of the contact's instant messengers, copied into a new list, and hands them to
		/// the overload below.
		/// </summary>
		public void CreateIMContextMenu(IContact contact, ToolStripItemCollection items, IViewProvider folder, ref int position)
		{
			CreateIMContextMenu(contact, new List<ContactIM>(contact.InstantMessengers), items, folder, ref position);
		}

		/// <summary>
		/// Chooses one of three layouts from the mix of IM types: Skype only, exactly one non-Skype
		/// IM, or a submenu per IM when there are several or the types are mixed. An empty ims list
		/// adds nothing and leaves position unchanged.
		/// </summary>
		public void CreateIMContextMenu(IContact contact, IList<ContactIM> ims, ToolStripItemCollection items, IViewProvider folder, ref int position)
		{
			// Both parts read focusedContact.Folder, so FocusedContact and its Folder must be
			// non-null here; the result also decides whether the Jabber-only group and pairing
			// items are built below.
			bool isJabber = (focusedContact.Folder.Type | FolderType.Chat) != 0 && focusedContact.Folder.Account is JabberAccount;
			
			// Items tagged with the string "contact" already in the collection are hidden for this
			// case and shown again otherwise, so repeated builds of the same menu keep them in
			// step with the current contact.
			foreach (ToolStripItem item in items)
			{
				if (item.Tag != null && item.Tag is string && (string)item.Tag == "contact")
					item.Visible = !isJabber;
			}
			 
			// One pass classifies the list; for example Skype plus XMPP sets both flags, which
			// skips the first two branches and takes the per-IM submenu layout.
			bool hasNonSkype = false;
			bool hasSkype = false;
			foreach (ContactIM im in ims)
			{
				if (im.IMType == IMType.Skype)
					hasSkype = true;
				else
					hasNonSkype = true;
			}
			// Skype-only contacts get flat Skype items for the first Skype entry alone; any
			// further Skype entries add nothing.
			if (hasSkype && !hasNonSkype)
			{
				foreach (ContactIM im in ims)
				{
					if (im.IMType == IMType.Skype)
					{
						addSkypeMenuItems(im, items, ref position);
						return;
					}
				}
			}
			else if (!hasSkype && hasNonSkype && ims.Count == 1)
			{
				foreach (ContactIM im in ims)
				{
					ContactItem server;
					// Also yields, through server, the contact item that the actions act on; it is
					// stored in the tag next to the account.
					IIMAccount account = RenriVel.IM.Common.GetSuitableIMAccount(contact, im, out server);
					if (account != null)
					{
						// One tag object is shared by every item built in this branch, so all
						// handlers see the same account and contact item.
						ContextMenuBuilder.ContactIMTag itemTag = new ContextMenuBuilder.ContactIMTag(account, server);
						
						ToolStripMenuItemEx menuItem = new ToolStripMenuItemEx(string.Format(Resources.UI.Controls_base.SendChatMessage, RenriVel.IM.Common.IMTypeToString(im.IMType)));
						menuItem.Tag = itemTag;
						menuItem.AllowImageInvert = false;
						// The status image list is copied onto the item rather than assigned, and
						// inversion is turned off so the status colours are kept.
						menuItem.ImageList.Copy(OnlineStatusManager.GetOnlineStatusImageList(account, im));
						menuItem.Click += new EventHandler(menuItem_SendIMChatMessage_Click);
						items.Insert(position, menuItem);
						position++;

						menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.SendFile);
						menuItem.Tag = itemTag;
						menuItem.ImageList.Copy(MultiResImageResources.Save);
						menuItem.Click += new EventHandler(menuItem_SendFileMessage_Click);
						// account is known to be non-null inside this block, so the enabling test
						// reduces to the account's FileTransfer capability bit.
						menuItem.Enabled = account !=  null && (account.Capabilities & IMAccountCapabilities.FileTransfer) != 0;
						items.Insert(position, menuItem);
						position++;

						menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.ShowOnlineStatusMessage);
						menuItem.Tag = itemTag;
						menuItem.Click += new EventHandler(menuItem_ShowOnlineStatusMessage_Click);
						items.Insert(position, menuItem);
						position++;

						menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.ShowUserProfile);
						menuItem.Tag = itemTag;
						menuItem.Click += new EventHandler(menuItem_ShowProfile_Click);
						items.Insert(position, menuItem);
						position++;

						menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.Rename);
						menuItem.Tag = itemTag;
						menuItem.Click += new EventHandler(menuItem_Rename_Click);
						menuItem.Enabled = account != null && (account.Capabilities & IMAccountCapabilities.ContactRenaming) != 0;
						items.Insert(position, menuItem);
						position++;

						// Group and pairing items are only offered for the Jabber case; the group
						// item also needs a folder to gather existing group names from.
						if (isJabber)
						{
							if (folder != null)
							{
								menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.Group);
								menuItem.Tag = itemTag;
								menuItem.Enabled = account != null && (account.Capabilities & IMAccountCapabilities.UserGroups) != 0;
								items.Insert(position, menuItem);
								// Without the UserGroups capability the item stays disabled and
								// gets no submenu.
								if (account != null && (account.Capabilities & IMAccountCapabilities.UserGroups) != 0)
									createGroupsMenu(menuItem, itemTag, folder);
								// position advances after the submenu is filled, so the group item
								// keeps its place whether or not children were added.
								position++;
							}

							menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.PairWithContact);
							menuItem.Tag = itemTag;
							menuItem.Click += new EventHandler(menuItem_PairWithContact_Click);
							items.Insert(position, menuItem);
							position++;
						}

						// Each optional block advances position itself, so the chat-history item
						// below always lands after whatever was inserted.
						if (account != null && (account.Capabilities & IMAccountCapabilities.Authorization) != 0)
							addIMAuthorizationContextMenu(itemTag, items, ref position);

						if (account != null && (account.Capabilities & IMAccountCapabilities.PrivacyLists) != 0)
							addIMPrivacyContextMenu(itemTag, items, ref position);

						menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.DeleteChatHistory);
						menuItem.Tag = itemTag;
						menuItem.Click += new EventHandler(menuItem_DeleteChatHistory_Click);
						menuItem.Enabled = true;
						items.Insert(position, menuItem);
						position++;

						return;
					}
				}
			}
			else if (hasNonSkype)
				foreach (ContactIM im in ims)
				{
					ToolStripMenuItemEx menuItem = new ToolStripMenuItemEx(string.Format("{0} ({1})", RenriVel.IM.Common.IMTypeToString(im.IMType), im.DisplayName));
					int itemPosition = 0;
					ContactItem server;
					IIMAccount account = RenriVel.IM.Common.GetSuitableIMAccount(contact, im, out server);
					// account may be null here; the tag is still built, and every IM handler then
					// does nothing because it checks Account first.
					ContextMenuBuilder.ContactIMTag itemTag = new ContextMenuBuilder.ContactIMTag(account, server);
					menuItem.Tag = itemTag;
					items.Insert(position, menuItem);
					position++;

					if (im.IMType == IMType.Skype)
					{
						// Skype entries get the invisible-status icon and the two Skype actions
						// instead of account-based items.
						menuItem.Image = OnlineStatusManager.GetOnlineStatusBitmap(OnlineStatus.Invisible, ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)));
						addSkypeMenuItems(im, menuItem.DropDownItems, ref itemPosition);
					}
					else
					{
						menuItem.Image = OnlineStatusManager.GetOnlineStatusBitmap(account, im, ScaleUtils.Scale(parentControl, new System.Drawing.Size(16, 16)));
						ToolStripMenuItemEx dropDownMenuItem = new ToolStripMenuItemEx(string.Format(Resources.UI.Controls_base.SendChatMessage, RenriVel.IM.Common.IMTypeToString(im.IMType)));
						dropDownMenuItem.Tag = itemTag;
						dropDownMenuItem.Click += new EventHandler(menuItem_SendIMChatMessage_Click);
						menuItem.DropDownItems.Add(dropDownMenuItem);

						dropDownMenuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.SendFile);
						dropDownMenuItem.Tag = itemTag;
						dropDownMenuItem.Click += new EventHandler(menuItem_SendFileMessage_Click);
						menuItem.DropDownItems.Add(dropDownMenuItem);

						dropDownMenuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.ShowOnlineStatusMessage);
						dropDownMenuItem.Tag = itemTag;
						dropDownMenuItem.Click += new EventHandler(menuItem_ShowOnlineStatusMessage_Click);
						menuItem.DropDownItems.Add(dropDownMenuItem);
						
						dropDownMenuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.ShowUserProfile);
						dropDownMenuItem.Tag = itemTag;
						dropDownMenuItem.Click += new EventHandler(menuItem_ShowProfile_Click);
						menuItem.DropDownItems.Add(dropDownMenuItem);

						// Starts after the four fixed entries so that the authorization and
						// privacy items are appended at the end of the submenu.
						itemPosition = menuItem.DropDownItems.Count;
						// Unlike the single-IM layout, these are added without checking account
						// capabilities; the privacy method still skips itself when there is no
						// account or privacy list.
						addIMAuthorizationContextMenu(itemTag, menuItem.DropDownItems, ref itemPosition);
						addIMPrivacyContextMenu(itemTag, menuItem.DropDownItems, ref itemPosition);
					}
				}
		}

		/// <summary>
		/// Fills the group submenu with "None", a separator, the sorted distinct group names of
		/// other contacts in the folder, a second separator only if there were any names, and
		/// "Create new". Example: folder groups Work, Family, Work and empty, with the contact
		/// itself in Work, yield just Family.
		/// </summary>
		private void createGroupsMenu(ToolStripMenuItem parentMenuItem, ContextMenuBuilder.ContactIMTag tag, IViewProvider folder)
		{
			List<string> groups = new List<string>();
			// The view is built with a dispatcher that drops UI callbacks and with no
			// cancellation, so it is read once synchronously; tag.Contact and its PrimaryIM must
			// be non-null for the comparison below.
			foreach (ContactItem item in folder.CreateContactView(DiscardingUIDispatcher.Instance, CancellationToken.None))
			{
				if (item.PrimaryIM != null && !string.IsNullOrEmpty(item.PrimaryIM.Group) && item.PrimaryIM.Group != tag.Contact.PrimaryIM.Group && !groups.Contains(item.PrimaryIM.Group))
					groups.Add(item.PrimaryIM.Group);
			}
			// Ordinal order depends on List.Sort with the default string comparer, which is
			// culture-sensitive.
			groups.Sort();
			
			ToolStripMenuItemEx menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.None);
			menuItem.Tag = tag;
			menuItem.Click += new EventHandler(menuItem_RemoveGroup_Click);
			parentMenuItem.DropDownItems.Add(menuItem);

			ToolStripSeparator separatoritem = new ToolStripSeparator();
			parentMenuItem.DropDownItems.Add(separatoritem);

			foreach (string group in groups)
			{
				menuItem = new ToolStripMenuItemEx(group);
				menuItem.Tag = tag;
				menuItem.Click += new EventHandler(menuItem_Group_Click);
				parentMenuItem.DropDownItems.Add(menuItem);
			}
			if (groups.Count > 0)
			{
				separatoritem = new ToolStripSeparator();
				parentMenuItem.DropDownItems.Add(separatoritem);
			}

			menuItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.CreateNew);
			menuItem.Tag = tag;
			menuItem.Click += new EventHandler(menuItem_CreateNewGroup_Click);
			parentMenuItem.DropDownItems.Add(menuItem);
		}

		/// <summary>
		/// Inserts one Authorization item with request, grant and remove subitems and advances
		/// position by exactly one.
		/// </summary>
		private void addIMAuthorizationContextMenu(ContextMenuBuilder.ContactIMTag tag, ToolStripItemCollection items, ref int position)
		{
			ToolStripMenuItem item = new ToolStripMenuItemEx(Resources.UI.Controls_base.Authorization);
			item.Tag = tag;
			items.Insert(position, item);

			ToolStripMenuItem subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.RequestAuthorization);
			subItem.Tag = tag;
			subItem.Click += new EventHandler(menuItem_RequestAuthorization_Click);
			item.DropDownItems.Add(subItem);

			subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.GrantAuthorization);
			subItem.Tag = tag;
			subItem.Click += new EventHandler(menuItem_GrantAuthorization_Click);
			item.DropDownItems.Add(subItem);

			subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.RemoveAuthorization);
			subItem.Tag = tag;
			subItem.Click += new EventHandler(menuItem_RemoveAuthorization_Click);
			item.DropDownItems.Add(subItem);

			position++;
		}

		/// <summary>
		/// Adds a Privacy item only when the account exists and has a current privacy list;
		/// otherwise nothing is inserted and position stays as it was.
		/// </summary>
		private void addIMPrivacyContextMenu(ContextMenuBuilder.ContactIMTag tag, ToolStripItemCollection items, ref int position)
		{
			if (tag.Account != null && tag.Account.CurrentPrivacyList != null)
			{
				ToolStripMenuItem item = new ToolStripMenuItemEx(Resources.UI.Controls_base.Privacy);
				item.Tag = tag;
				items.Insert(position, item);
				// The item is found by the contact's specific uin, and its flags are read directly
				// to choose each toggle below.
				PrivacyItem privacyItem = tag.Account.CurrentPrivacyList.FindPrivacyItem(tag.Contact.PrimaryIM.SpecificUin, true);
				
				ToolStripMenuItem subItem;
				// For each of the three flags the entry shown is the one whose handler writes the
				// opposite state: when the flag is set, the handler called passes false and clears
				// it, and when it is clear, the other handler passes true.
				if ((privacyItem.Flags & PrivacyItemFlags.IgnoreUsersStatus) == PrivacyItemFlags.IgnoreUsersStatus)
				{
					subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.IgnoreUsersStatusChanges);
					subItem.Tag = tag;
					subItem.Click += new EventHandler(menuItem_IgnoreUserStatusChanges_Click);
					item.DropDownItems.Add(subItem);
				}
				else
				{
					subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.StopIgnoringUsersStatusChanges);
					subItem.Tag = tag;
					subItem.Click += new EventHandler(menuItem_StopIgnoringUserStatusChanges_Click);
					item.DropDownItems.Add(subItem);
				}
				if ((privacyItem.Flags & PrivacyItemFlags.IgnoreMessages) == PrivacyItemFlags.IgnoreMessages)
				{
					subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.IgnoreMessages);
					subItem.Tag = tag;
					subItem.Click += new EventHandler(menuItem_IgnoreMessages_Click);
					item.DropDownItems.Add(subItem);
				}
				else
				{
					subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.StopIgnoringMessages);
					subItem.Tag = tag;
					subItem.Click += new EventHandler(menuItem_StopIgnoringMessages_Click);
					item.DropDownItems.Add(subItem);
				}

				if ((privacyItem.Flags & PrivacyItemFlags.BecomeInvisible) == PrivacyItemFlags.BecomeInvisible)
				{
					subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.BecomeInvisibleForTheUser);
					subItem.Tag = tag;
					subItem.Click += new EventHandler(menuItem_BecomeInvisible_Click);
					item.DropDownItems.Add(subItem);
				}
				else
				{
					subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.BecomeVisibleForTheUser);
					subItem.Tag = tag;
					subItem.Click += new EventHandler(menuItem_BecomeVisible_Click);
					item.DropDownItems.Add(subItem);
				}

				item.DropDownItems.Add(new ToolStripSeparator());
				// position counts only the one Privacy item; the separator and the two bulk
				// entries below are inside its submenu.
				position++;

				subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.IgnoreEverything);
				subItem.Tag = tag;
				subItem.Click += new EventHandler(menuItem_IgnoreEverything_Click);
				item.DropDownItems.Add(subItem);

				subItem = new ToolStripMenuItemEx(Resources.UI.Controls_base.IgnoreNothing);
				subItem.Tag = tag;
				subItem.Click += new EventHandler(menuItem_IgnoreNothing_Click);
				item.DropDownItems.Add(subItem);
			}
		}

		/// <summary>
		/// One item per address, in collection order, each tagged with its ContactEmail; an empty
		/// collection adds nothing.
		/// </summary>
		public void CreateMailContextMenu(ICollection<ContactEmail> emails, ToolStripItemCollection items, ref int position)
		{
			foreach (ContactEmail email in emails)
			{
				ToolStripMenuItemEx menuItem = new ToolStripMenuItemEx(string.Format(Resources.UI.Controls_base.SendMailTo, email.Email.Address));
				menuItem.Tag = email;
				menuItem.Click += new EventHandler(menuItem_SendMail_Click);
				items.Insert(position, menuItem);
				position++;
			}
		}
		
		/// <summary>
		/// One call item per number, tagged with its ContactTelephone so the click handler can dial
		/// that number through Skype.
		/// </summary>
		public void CreatePhoneContextMenu(ICollection<ContactTelephone> phones, ToolStripItemCollection items, ref int position)
		{
			foreach (ContactTelephone phone in phones)
			{
				ToolStripMenuItemEx menuItem = new ToolStripMenuItemEx(string.Format(Resources.UI.Controls_base.Call, phone.Telephone));
				menuItem.Tag = phone;
				menuItem.Click += new EventHandler(menuItem_Phone_Click);
				items.Insert(position, menuItem);
				position++;
			}
		}

		/// <summary>
		/// Inserts a chat item and a call item and advances position by two; the tag is the
		/// ContactIM itself, not a ContactIMTag.
		/// </summary>
		private void addSkypeMenuItems(ContactIM tag, ToolStripItemCollection items, ref int position)
		{
			ToolStripMenuItem item = new ToolStripMenuItemEx(Resources.UI.Controls_base.SendSkypeChatMessage);
			item.Tag = tag;
			item.Click += new EventHandler(menuItem_SendSkypeChatMessage_Click);
			items.Insert(position, item);
			position++;

			item = new ToolStripMenuItemEx(Resources.UI.Controls_base.MakeASkypeCall);
			item.Tag = tag;
			item.Click += new EventHandler(menuItem_MakeASkypeCall_Click);
			items.Insert(position, item);
			position++;
		}

		/// <summary>
		/// Pairs the account to act through with the contact item to act on; handlers read
		/// Contact.PrimaryIM for uin, group and display name.
		/// </summary>
		public class ContactIMTag
		{
			public ContactIMTag(IIMAccount account, ContactItem contact)
			{
				Account = account;
				Contact = contact;
			}

			public IIMAccount Account { get; private set; }

			public ContactItem Contact { get; private set; }
		}

		/// <summary>
		/// Like most IM handlers here: a null account makes the click a no-op, and a disconnected
		/// account shows an error box instead of acting.
		/// </summary>
		private void menuItem_ShowProfile_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					IMManager.ShowProfile(tag.Account, tag.Contact.PrimaryIM.SpecificUin);
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_Rename_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					using (FormInputBox inputBox = new FormInputBox(Resources.UI.Controls_base.IMContactRename, Resources.UI.Controls_base.PleaseEnterNewName, tag.Contact.PrimaryIM.DisplayName))
					{
						// A cancelled dialog or a name of only whitespace leaves the contact
						// unchanged; the accepted name is passed untrimmed.
						if (inputBox.ShowDialog(UIUtils.GetMainInvokeControl()) == DialogResult.OK && inputBox.Result.Trim() != string.Empty)
							tag.Account.RenameContact(tag.Contact.PrimaryIM, inputBox.Result);
					}
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_RequestAuthorization_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
					tag.Account.RequestAuthorization(tag.Contact.PrimaryIM);
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_GrantAuthorization_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				// Passes false as the second argument of GrantAuthorization.
				if (tag.Account.IsConnected())
					tag.Account.GrantAuthorization(tag.Contact.PrimaryIM, false);
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_RemoveAuthorization_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
					tag.Account.RemoveAuthorization(tag.Contact.PrimaryIM);
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Gated on the contact item rather than the account, so history can be deleted while
		/// offline; a Yes confirmation is required first.
		/// </summary>
		private void menuItem_DeleteChatHistory_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Contact != null)
			{
				if (MessageBox.Show(string.Format(Resources.UI.Controls_base.AreYouSureYouWantToDeleteChatHistoryFor0, tag.Contact.PrimaryIM.DisplayName), Resources.UI.Controls_base.DeleteChatHistory, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
				{
					// Deletion is keyed on the IM type and Uin, not SpecificUin.
					RenriVel.IM.IMManager.Instance.DeleteMessageHistory(tag.Contact.PrimaryIM.IMType, tag.Contact.PrimaryIM.Uin);
					MessageBox.Show(string.Format(Resources.UI.Controls_base.ChatHistoryOf0HasBeenDeleted, tag.Contact.PrimaryIM.DisplayName), Resources.UI.Controls_base.DeleteChatHistory);
				}
			}
		}

		/// <summary>
		/// Sets or clears one flag on this contact's privacy item, starting from the list's default
		/// flags when the contact has no item. Example: defaults IgnoreMessages plus
		/// BecomeInvisible, flag IgnoreMessages, newValue false gives (defaults &amp;
		/// ~IgnoreMessages) | 0, leaving only BecomeInvisible.
		/// </summary>
		private void changePrivacyItemFlags(ContactIMTag tag, PrivacyItemFlags flag, bool newValue)
		{
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					PrivacyItem privacyItem = tag.Account.CurrentPrivacyList.FindPrivacyItem(tag.Contact.PrimaryIM.SpecificUin);
					if (privacyItem == null)
					{
						PrivacyItemFlags flags = (tag.Account.CurrentPrivacyList.DefaultPrivacyItemFlags &  ~flag) | (newValue ? flag : (PrivacyItemFlags)0);
						privacyItem = new PrivacyItem(PrivacyItemType.UIN, tag.Contact.PrimaryIM.SpecificUin, flags);
						tag.Account.CurrentPrivacyList.Items.Add(privacyItem);
					}
					else
					{
						PrivacyItemFlags flags = (privacyItem.Flags & ~flag) | (newValue ? flag : (PrivacyItemFlags)0);
						// The existing item is removed and a copy with the new flags added in its
						// place, rather than changed in place.
						tag.Account.CurrentPrivacyList.Items.Remove(privacyItem);
						tag.Account.CurrentPrivacyList.Items.Add(privacyItem.WithFlags(flags));
					}
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_IgnoreUserStatusChanges_Click(object sender, EventArgs e)
		{
			changePrivacyItemFlags((ContactIMTag)((ToolStripMenuItem)sender).Tag, PrivacyItemFlags.IgnoreUsersStatus, false);
		}

		private void menuItem_StopIgnoringUserStatusChanges_Click(object sender, EventArgs e)
		{
			changePrivacyItemFlags((ContactIMTag)((ToolStripMenuItem)sender).Tag, PrivacyItemFlags.IgnoreUsersStatus, true);
		}

		private void menuItem_IgnoreMessages_Click(object sender, EventArgs e)
		{
			changePrivacyItemFlags((ContactIMTag)((ToolStripMenuItem)sender).Tag, PrivacyItemFlags.IgnoreMessages, false);
		}

		private void menuItem_StopIgnoringMessages_Click(object sender, EventArgs e)
		{
			changePrivacyItemFlags((ContactIMTag)((ToolStripMenuItem)sender).Tag, PrivacyItemFlags.IgnoreMessages, true);
		}

		private void menuItem_BecomeInvisible_Click(object sender, EventArgs e)
		{
			changePrivacyItemFlags((ContactIMTag)((ToolStripMenuItem)sender).Tag, PrivacyItemFlags.BecomeInvisible, false);
		}

		private void menuItem_BecomeVisible_Click(object sender, EventArgs e)
		{
			changePrivacyItemFlags((ContactIMTag)((ToolStripMenuItem)sender).Tag, PrivacyItemFlags.BecomeInvisible, true);
		}

		/// <summary>
		/// Runs the three flag changes between BeginUpdate and EndUpdate so they are applied to the
		/// list as one batch; each call repeats the account and connection checks.
		/// </summary>
		private void menuItem_IgnoreEverything_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					tag.Account.CurrentPrivacyList.BeginUpdate();
					changePrivacyItemFlags(tag, PrivacyItemFlags.BecomeInvisible, false);
					changePrivacyItemFlags(tag, PrivacyItemFlags.IgnoreUsersStatus, false);
					changePrivacyItemFlags(tag, PrivacyItemFlags.IgnoreMessages, false);
					tag.Account.CurrentPrivacyList.EndUpdate();
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Same as the handler above but with true for each flag, the opposite value.
		/// </summary>
		private void menuItem_IgnoreNothing_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					tag.Account.CurrentPrivacyList.BeginUpdate();
					changePrivacyItemFlags(tag, PrivacyItemFlags.BecomeInvisible, true);
					changePrivacyItemFlags(tag, PrivacyItemFlags.IgnoreUsersStatus, true);
					changePrivacyItemFlags(tag, PrivacyItemFlags.IgnoreMessages, true);
					tag.Account.CurrentPrivacyList.EndUpdate();
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_SendIMChatMessage_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
					IMManager.Instance.StartChat(tag.Account, tag.Contact);
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}
		
		/// <summary>
		/// Lets the user pick one existing file and opens a non-modal transfer form for it;
		/// cancelling the dialog does nothing.
		/// </summary>
		private void menuItem_SendFileMessage_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					using (OpenFileDialog browseFileDialog = new OpenFileDialog())
					{
						browseFileDialog.RestoreDirectory = true;
						browseFileDialog.CheckFileExists = true;
						browseFileDialog.CheckPathExists = true;
						browseFileDialog.Multiselect = false;
						if (browseFileDialog.ShowDialog(UIUtils.GetMainInvokeControl()) == DialogResult.OK)
						{
							FormIMOutgoingFileTransfer form = new FormIMOutgoingFileTransfer(tag.Account, tag.Contact.PrimaryIM, browseFileDialog.FileName);
							form.Show();
						}
					}
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_ShowOnlineStatusMessage_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					// The form is shown non-modally and is not disposed here.
					FormIMChangeStatusMessage form = new FormIMChangeStatusMessage(tag.Account, tag.Contact.PrimaryIM);
					form.Show();
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Skype handlers read a ContactIM from Tag and call SkypeListener directly, without any
		/// account or connection check.
		/// </summary>
		private void menuItem_MakeASkypeCall_Click(object sender, EventArgs e)
		{
			ContactIM im = (ContactIM) ((ToolStripMenuItem) sender).Tag;
			SkypeListener.StartCall(im.Uin, SkypeListener.CallType.User);
		}

		private void menuItem_SendSkypeChatMessage_Click(object sender, EventArgs e)
		{
			ContactIM im = (ContactIM) ((ToolStripMenuItem) sender).Tag;
			SkypeListener.OpenChatWindow(im.Uin);
		}
		
		/// <summary>
		/// An InvalidOperationException from creating or showing the mail form is ignored, so such
		/// a click simply has no effect.
		/// </summary>
		private void menuItem_SendMail_Click(object sender, EventArgs e)
		{
			ContactEmail im = (ContactEmail)((ToolStripMenuItem)sender).Tag;
			try
			{
				formSendMail.CreateNew(im.Email).Show();
			}
			catch (InvalidOperationException)
			{ }
		}

		/// <summary>
		/// Adds this IM to the chosen contact's instant messengers unless one with the same
		/// specific uin is already there, so repeated pairing adds no duplicate; no account or
		/// connection is needed.
		/// </summary>
		private void menuItem_PairWithContact_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			using (var form = new formSelectContact(formSelectContact.SelectContactType.ChooseContact, false))
			{
				if (form.ShowDialog(UIUtils.GetMainInvokeControl()) == DialogResult.OK)
				{
					if (form.SelectedContact != null)
					{
						ContactItem contact = form.SelectedContact;
						bool found = false;
						foreach (ContactIM im in contact.InstantMessengers)
							if (im.SpecificUin == tag.Contact.PrimaryIM.SpecificUin)
							{
								found = true;
								break;
							}
						if (!found)
							contact.InstantMessengers.Add(tag.Contact.PrimaryIM);
					}
				}
			}
		}

		private void menuItem_Group_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
					tag.Account.SetContactGroup(tag.Contact.PrimaryIM, ((ToolStripMenuItem)sender).Text);
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_RemoveGroup_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
					tag.Account.SetContactGroup(tag.Contact.PrimaryIM, string.Empty);
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		private void menuItem_CreateNewGroup_Click(object sender, EventArgs e)
		{
			ContactIMTag tag = (ContactIMTag)((ToolStripMenuItem)sender).Tag;
			if (tag.Account != null)
			{
				if (tag.Account.IsConnected())
				{
					using (FormInputBox inputBox = new FormInputBox(Resources.UI.Controls_base.CreateNewGroup, Resources.UI.Controls_base.PleaseEnterNewGroupName, string.Empty))
					{
						if (inputBox.ShowDialog(UIUtils.GetMainInvokeControl()) == DialogResult.OK && inputBox.Result.Trim() != string.Empty)
						{
							// Connection is checked again because the modal dialog may stay open
							// while the account disconnects.
							if (tag.Account.IsConnected())
								tag.Account.SetContactGroup(tag.Contact.PrimaryIM, inputBox.Result);
							else
								MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
						}
					}
				}
				else
					MessageBox.Show(Resources.UI.Controls_base.YouAreNotConnectedToJabberAccount, Resources.UI.Controls_base.Error, MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

		/// <summary>
		/// Dials the stored number through Skype as a number call rather than a user call.
		/// </summary>
		private void menuItem_Phone_Click(object sender, EventArgs e)
		{
			ContactTelephone telephone = (ContactTelephone)((ToolStripMenuItem)sender).Tag;
			SkypeListener.StartCall(telephone.Telephone, SkypeListener.CallType.Number);
		}
	}
}
