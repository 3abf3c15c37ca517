/*
 * Edits one contact across several pages of rows. LoadContact copies the contact into fixed fields
 * and into FieldRow entries that AddRow places in the page tables. The menus add more rows; the
 * Tag of each menu item gives the purpose type or detail key. SaveContact rebuilds the contact's
 * emails, phones, edited URIs, addresses, keys and details from those rows, then adds the contact
 * to the chosen folder or moves it there. The flags loading and changed decide when closing asks
 * to save. The static openedForms list lets ShowContactForm bring back the window that already
 * shows a contact.
 */
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using WinTextBox = System.Windows.Forms.TextBox;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// The contact editor's behaviour: opening it for a new or an existing contact, filling the
	/// fields from the contact, the rows added from the "add" menus (their Tag names the field),
	/// and saving back into the chosen contact folder.
	/// </summary>
	public partial class formContact
	{
		/// <summary>The pages a caller can open the editor on.</summary>
		public enum UIContactPage
		{
			General,
			Details,
			Addresses
		}

		/// <summary>One row added to a page: kind is EMAIL, TEL, URL, IM, ADR or the detail key.</summary>
		private sealed class FieldRow
		{
			/// <summary>
			/// Kind decides how SaveContact writes the row back. Purpose is the numbered purpose
			/// such as "HOME_2"; for detail rows it is the detail key itself. Address keeps the
			/// loaded address so that parts with no box of their own survive a save.
			/// </summary>
			public string Kind;
			public string Purpose;
			public Label Label;
			public WinTextBox Box;
			public ContactAddress Address;
		}

		/// <summary>
		/// Holds the open windows for existing contacts, matched with Equals. A window for a new
		/// contact joins the list only after its first save, and every window leaves it in
		/// FormClosed.
		/// </summary>
		private static readonly List<formContact> openedForms = new List<formContact>();

		private readonly List<FieldRow> fieldRows = new List<FieldRow>();
		private readonly BindableList<X509Certificate2> certificates = new BindableList<X509Certificate2>();
		private ContactItem contact;
		private Folder folder;
		/// <summary>
		/// Set by any edit outside loading and cleared after a successful save or a delete. When
		/// set, closing asks whether to save.
		/// </summary>
		private bool changed;
		/// <summary>
		/// True while LoadContact fills the fields, so that rows and text changes made by loading
		/// do not count as user edits.
		/// </summary>
		private bool loading;

		public formContact()
		{
			InitializeComponent();
			InitializeCertificateGrid();
		}

		private formContact(ContactItem contact, Folder folder)
			: this()
		{
			this.contact = contact;
			// If the given folder is not a contact folder, the account's default contact folder is
			// used, falling back to the given folder when there is none. With no folder given, the
			// contact's own folder is used. For example, opening from a mail folder selects the
			// account's contact folder.
			this.folder = folder != null && (folder.Type & FolderType.Contact) == 0 ? folder.Account?.GetSpecialFolder(SpecialFolderType.DefaultContacts, false) ?? folder : folder ?? contact?.Folder;
			stripButtonContactFolders_Folder.SelectedFolder = this.folder;
			LoadContact(contact ?? new ContactItem());
			UpdateCaption();
			// The caption and the fields set above may have raised change events, so the window
			// always starts unchanged.
			changed = false;
		}

		protected override RenriVel.Accounts.IAccount HeaderAccount => stripButtonContactFolders_Folder.SelectedFolder?.Account;

		protected override RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton HeaderMenuButton => toolStripButton_Menu;

		#region Showing

		public static formContact ShowContactForm(Folder folder) => ShowContactForm((IWin32Window)null, folder);

		public static formContact ShowContactForm(IWin32Window owner, Folder folder)
		{
			var form = new formContact(null, folder);
			form.Show(owner);
			return form;
		}

		/// <summary>A new contact filled with the sender of the mail.</summary>
		public static formContact ShowContactForm(Folder folder, IMail mail)
		{
			var from = mail?.Envelope?.From;
			return from == null ? ShowContactForm(folder) : ShowContactFromMailAddress(from, folder);
		}

		/// <summary>Opens the contact; a contact already open brings its window to the front.</summary>
		public static formContact ShowContactForm(IContact contact, Folder targetFolder = null, UIContactPage page = UIContactPage.General)
		{
			var item = contact as ContactItem ?? new ContactItem(contact);
			// A contact that is already open is not opened twice. Its existing window is switched
			// to the requested page and restored.
			var form = openedForms.FirstOrDefault(f => f.contact != null && f.contact.Equals(item));
			if (form == null)
			{
				form = new formContact(item, targetFolder);
				openedForms.Add(form);
			}
			form.ShowPage(page);
			CommonUIUtils.Restore(form);
			return form;
		}

		/// <summary>A new contact with the name and address of the mail address.</summary>
		public static formContact ShowContactFromMailAddress(MailAddress address, Folder folder)
		{
			var form = new formContact(null, folder);
			form.text_Overview_FullName.Text = address.Name;
			// This row is added after loading has ended, so the window starts as changed and
			// closing it asks whether to save the prefilled contact.
			form.AddRow(form.tableLayoutPanel_Overview_Left, "EMAIL", "EMAIL_1", address.Address);
			form.Show();
			return form;
		}

		private void ShowPage(UIContactPage page)
		{
			switch (page)
			{
				case UIContactPage.Details:
					controlPanelTabSwitcher1.ActivatePanel(tabDetails);
					break;
				case UIContactPage.Addresses:
					controlPanelTabSwitcher1.ActivatePanel(tabAddresses);
					break;
				default:
					controlPanelTabSwitcher1.ActivatePanel(tabOverview);
					break;
			}
		}

		#endregion

		#region Loading and saving

		private void LoadContact(ContactItem item)
		{
			loading = true;
			try
			{
				text_Overview_FullName.Text = item.Name.DisplayName;
				text_Overview_Company.Text = item.Organization;
				text_Overview_JobTitle.Text = item.Title;
				text_Details_Notes.Text = item.Comment;
				check_Details_Private.Checked = item.PrivacyClass?.Class == StandardContactClass.Private;
				controlAvatar.Avatar = item.Avatar == null ? null : System.Drawing.Image.FromStream(new System.IO.MemoryStream(item.Avatar));
				combo_Overview_Category.SetItemAsSource(item, ItemType.Contact);
				controlAttachments.LoadAttachments(item);

				foreach (var email in item.Emails)
					AddRow(tableLayoutPanel_Overview_Left, "EMAIL", email.Purpose, email.Email?.Address);
				foreach (var phone in item.Telephones)
					AddRow(tableLayoutPanel_Overview_Left, "TEL", phone.Purpose, phone.Telephone);
				foreach (var uri in item.HomePageURLs)
					AddRow(tableLayoutPanel_Overview_Left, "URL", uri.Purpose, uri.Url);
				foreach (var address in item.Addresses)
					AddRow(tableLayout_Addresses, "ADR", address.Purpose, address.Street?.Replace("\n", "\r\n")).Address = address;

				foreach (var key in item.Keys.Where(k => k.Content != null))
					certificates.Add(new X509Certificate2(key.Content));

				// Only details that have a value get a row. Empty details are offered through the
				// Details menus instead.
				foreach (var key in detailKeys)
				{
					var value = GetDetail(item, key);
					if (!string.IsNullOrEmpty(value))
						AddRow(tableLayout_Details, key, key, value);
				}
			}
			finally
			{
				loading = false;
			}
		}

		private static readonly string[] editedUriTypes = { "URL", "FBURL", "CALURI", "CALADRURI" };

		private static readonly string[] detailKeys =
		{
			"FILE_AS", "SALUTATION", "NICKNAME", "SPOUSE", "CHILDREN", "BIRTHDAY", "ANNIVERSARY", "HOBBIES", "GENDER", "LANGUAGES",
			"DEPARTMENT", "OFFICE", "PROFESSION", "MANAGER_NAME", "MANAGER_PHONE", "ASSISTANT_NAME", "ASSISTANT_PHONE", "REFERRED_BY",
			"BANK_ACCOUNT", "FBURL", "CALURI", "CALREQURI"
		};

		private static string GetDetail(ContactItem item, string key)
		{
			switch (key)
			{
				case "FILE_AS": return item.FileAs;
				case "SALUTATION": return item.Name.Salutation;
				case "NICKNAME": return item.Name.NickName;
				case "SPOUSE": return item.Spouse;
				case "CHILDREN": return item.Children;
				// DateTime.MinValue stands for "no date", as does the default Gender below. Such
				// values show no row.
				case "BIRTHDAY": return item.Birthday == DateTime.MinValue ? null : item.Birthday.ToShortDateString();
				case "ANNIVERSARY": return item.Anniversary == DateTime.MinValue ? null : item.Anniversary.ToShortDateString();
				case "HOBBIES": return item.Hobbies;
				case "GENDER": return item.Gender == default(Gender) ? null : item.Gender.ToString();
				// The languages are joined with ", ", and SetDetail splits them again. For
				// example, "de, en" becomes the two entries "de" and "en".
				case "LANGUAGES": return string.Join(", ", item.LanguageList);
				case "DEPARTMENT": return item.Department;
				case "OFFICE": return item.Office;
				case "PROFESSION": return item.Profession;
				case "MANAGER_NAME": return item.ManagersName;
				case "MANAGER_PHONE": return item.ManagersPhone;
				case "ASSISTANT_NAME": return item.AssistantsName;
				case "ASSISTANT_PHONE": return item.AssistantsPhone;
				case "REFERRED_BY": return item.ReferredBy;
				case "BANK_ACCOUNT": return item.BankAccount;
				case "FBURL": return item.FreeBusyURIs.FirstOrDefault()?.Url;
				case "CALURI": return item.CalendarURIs.FirstOrDefault()?.Url;
				case "CALREQURI": return item.CalendarRequestURIs.FirstOrDefault()?.Url;
			}
			return null;
		}

		private static void SetDetail(ContactItem item, string key, string value)
		{
			switch (key)
			{
				case "FILE_AS": item.FileAs = value; break;
				case "SALUTATION": item.Name = item.Name.WithSalutation(value); break;
				case "NICKNAME": item.Name = item.Name.WithNickName(value); break;
				case "SPOUSE": item.Spouse = value; break;
				case "CHILDREN": item.Children = value; break;
				// A date that does not parse is stored as MinValue, so the row disappears the next
				// time the contact is loaded.
				case "BIRTHDAY": item.Birthday = DateTime.TryParse(value, out var birthday) ? birthday : DateTime.MinValue; break;
				case "ANNIVERSARY": item.Anniversary = DateTime.TryParse(value, out var anniversary) ? anniversary : DateTime.MinValue; break;
				case "HOBBIES": item.Hobbies = value; break;
				case "GENDER": item.Gender = Enum.TryParse<Gender>(value, true, out var gender) ? gender : default(Gender); break;
				case "LANGUAGES":
					item.LanguageList.Clear();
					// Splitting on commas with empty entries removed means "de,,en " gives "de"
					// and "en", and an empty box gives no languages.
					foreach (var language in value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
						item.LanguageList.Add(language.Trim());
					break;
				case "DEPARTMENT": item.Department = value; break;
				case "OFFICE": item.Office = value; break;
				case "PROFESSION": item.Profession = value; break;
				case "MANAGER_NAME": item.ManagersName = value; break;
				case "MANAGER_PHONE": item.ManagersPhone = value; break;
				case "ASSISTANT_NAME": item.AssistantsName = value; break;
				case "ASSISTANT_PHONE": item.AssistantsPhone = value; break;
				case "REFERRED_BY": item.ReferredBy = value; break;
				case "BANK_ACCOUNT": item.BankAccount = value; break;
				// These URIs are added after SaveContact has removed the old FBURL, CALURI and
				// CALADRURI URIs, so each one is replaced rather than duplicated.
				case "FBURL": item.URIs.Add(new ContactHomepage(value, "FBURL_1", string.Empty)); break;
				case "CALURI": item.URIs.Add(new ContactHomepage(value, "CALURI_1", string.Empty)); break;
				case "CALREQURI": item.URIs.Add(new ContactHomepage(value, "CALADRURI_1", string.Empty)); break;
			}
		}

		/// <summary>
		/// Writes the fields into the contact and stores it: a new contact is added to the chosen
		/// folder, an existing one is moved there when another folder was chosen.
		/// </summary>
		private bool SaveContact()
		{
			// With no target folder, or a read-only one, nothing is written and false is returned,
			// so the callers neither close the window nor clear changed.
			var target = stripButtonContactFolders_Folder.SelectedFolder;
			if (target == null || target.IsReadOnly)
				return false;

			// BeginUpdate opens an update on the item that the finally below always closes with
			// EndUpdate, even if saving the attachments throws.
			var item = contact ?? new ContactItem();
			item.BeginUpdate();
			// A name typed anew is split into its parts, as the contact list's name cell does (ActiveSync carries only them).
			var typedName = (item.Name ?? new ContactName()).WithDisplayName(text_Overview_FullName.Text);
			// When WithDisplayName gives a different object than the stored name, the typed text
			// is parsed into name parts where possible. Otherwise the existing name object is kept
			// as it is.
			item.Name = !ReferenceEquals(typedName, item.Name) && ContactName.TryParse(text_Overview_FullName.Text, out var parsedName) ? parsedName : typedName;
			item.Organization = text_Overview_Company.Text;
			item.Title = text_Overview_JobTitle.Text;
			item.Comment = text_Details_Notes.Text;
			item.PrivacyClass = new ContactClass(check_Details_Private.Checked ? StandardContactClass.Private : StandardContactClass.Public);
			if (controlAvatar.Avatar == null)
				item.Avatar = null;
			else
				using (var stream = new System.IO.MemoryStream())
				{
					controlAvatar.Avatar.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
					item.Avatar = stream.ToArray();
				}
			item.CategoryNames.Clear();
			foreach (var name in combo_Overview_Category.AllSelectedItemsNotNull)
				item.CategoryNames.Add(name);

			// The lists edited through rows are emptied first and then rebuilt from fieldRows in
			// row order. Their numbers run 1, 2, … from the current count.
			item.Emails.Clear();
			item.Telephones.Clear();
			// Only the web pages and the calendar addresses are edited here; other URIs (photo...) stay.
			foreach (var uri in item.URIs.Where(u => Array.IndexOf(editedUriTypes, PurposeType(u.Purpose)) >= 0).ToList())
				item.URIs.Remove(uri);
			item.Addresses.Clear();
			// Only keys with content are replaced, by the certificates in the grid. Each gets the
			// next number after the keys that remain.
			foreach (var key in item.Keys.Where(k => k.Content != null).ToList())
				item.Keys.Remove(key);
			foreach (var certificate in certificates)
				item.Keys.Add(new ContactKey("X509", item.Keys.Count + 1, "application/pkix-cert", certificate.RawData));
			foreach (var row in fieldRows)
			{
				var value = row.Box.Text.Trim();
				switch (row.Kind)
				{
					case "EMAIL":
						// Empty email, phone, web and IM rows are dropped. A blank row therefore
						// removes that value from the contact.
						if (value.Length > 0)
							item.Emails.Add(new ContactEmail(new MailAddress(value), row.Purpose, string.Empty, item.Emails.Count + 1));
						break;
					case "TEL":
						if (value.Length > 0)
							item.Telephones.Add(new ContactTelephone(string.Empty, value, string.Empty, row.Purpose, string.Empty, item.Telephones.Count + 1));
						break;
					case "URL":
						if (value.Length > 0)
							item.URIs.Add(new ContactHomepage(value, row.Purpose, string.Empty));
						break;
					case "IM":
						if (value.Length > 0)
							item.InstantMessengers.Add(new ContactIM(value, IMType.Jabber, value));
						break;
					// An address row is written even when its box is empty. City, zip, country and
					// the other parts come from the loaded address, or are empty for a new row.
					case "ADR":
						var old = row.Address;
						item.Addresses.Add(new ContactAddress(old?.MailingName ?? string.Empty, value.Replace("\r\n", "\n"), old?.City ?? string.Empty, old?.County ?? string.Empty, old?.Country ?? string.Empty,
							old?.Zip ?? string.Empty, row.Purpose, old?.Description ?? string.Empty, old?.GEO ?? string.Empty, item.Addresses.Count + 1));
						break;
					// Every other kind is a detail key, which SetDetail maps onto the matching
					// contact property.
					default:
						SetDetail(item, row.Kind, value);
						break;
				}
			}

			try
			{
				controlAttachments.SaveAttachments(item);
			}
			finally
			{
				item.EndUpdate();
			}

			// A contact that has no folder yet is added to the target and becomes this window's
			// contact. It is also registered in openedForms so that ShowContactForm finds it from
			// now on.
			if (contact == null || contact.Folder == null)
			{
				target.ContactItems.Add(item);
				contact = item;
				folder = target;
				openedForms.Add(this);
			}
			else if (contact.Folder != null && contact.Folder.IsPhysical && contact.Folder != target)
			{
				// A contact already stored in a physical folder is moved when another folder was
				// picked. The true argument selects move rather than copy.
				CommonOperations.MoveOrCopyToFolder(this, new List<ContactItem> { contact }, target, true, contact.Folder);
				folder = target;
			}

			changed = false;
			return true;
		}

		#endregion

		#region Rows

		/// <summary>Adds a labelled text row for the field kind and purpose to the page's table.</summary>
		private FieldRow AddRow(TableLayoutPanel table, string kind, string purpose, string value)
		{
			var row = new FieldRow
			{
				Kind = kind,
				Purpose = purpose,
				Label = new Label { Text = GetRowCaption(kind, purpose), AutoSize = true, Anchor = AnchorStyles.Right },
				Box = new WinTextBox { Multiline = kind == "ADR", Text = value ?? string.Empty, Dock = DockStyle.Fill }
			};
			row.Box.TextChanged += (s, e) => control_ChangeOccurred(s, e);

			// The row goes just above the "add" link of its column, which moves one row down; the
			// label stands left of the link's column and the text in it.
			LinkLabel link = table == tableLayout_Details
				? (IsBusinessDetail(kind) ? linkLabel_BusinessDetails : linkLabel_PersonalDetails)
				: table == tableLayout_Addresses ? linkLabel_AddAddress : linkLabel_AddContactInformation;
			// The new row takes the link's current row and the link moves one row down. The label
			// goes one column left of the link, or into column 0 if the link is in the first
			// column, and the box goes into the link's column.
			int index = table.GetRow(link);
			int column = Math.Max(table.GetColumn(link) - 1, 0);
			table.RowCount++;
			table.SetRow(link, index + 1);
			table.Controls.Add(row.Label, column, index);
			table.Controls.Add(row.Box, column + 1, index);
			fieldRows.Add(row);
			// Rows added by LoadContact do not mark the window as changed; rows added from a menu
			// do.
			if (!loading)
				changed = true;
			return row;
		}

		/// <summary>The purpose type without its number: "HOME_2" gives "HOME".</summary>
		private static string PurposeType(string purpose)
		{
			// Only a number after the last underscore is cut off. "CAR_PHONE" stays unchanged,
			// "_1" stays unchanged because the underscore is at index 0, and null gives null.
			int index = purpose?.LastIndexOf('_') ?? -1;
			return index > 0 && int.TryParse(purpose.Substring(index + 1), out _) ? purpose.Substring(0, index) : purpose;
		}

		/// <summary>The next numbered purpose of the type, as the contact stores them ("HOME_1", "HOME_2").</summary>
		private string NewPurpose(string kind, string type)
		{
			// The number is one more than the count of rows of the same kind and type. With rows
			// HOME_1 and HOME_2 present, the next purpose is "HOME_3".
			return type + "_" + (fieldRows.Count(r => r.Kind == kind && PurposeType(r.Purpose) == type) + 1);
		}

		/// <summary>
		/// The add menus use this check to disable a type while a blank row of that type is still
		/// waiting, so blank rows do not pile up.
		/// </summary>
		private bool HasEmptyRow(string kind, string type)
		{
			return fieldRows.Any(r => r.Kind == kind && PurposeType(r.Purpose) == type && r.Box.Text.Trim().Length == 0);
		}

		/// <summary>
		/// Details from DEPARTMENT onward in detailKeys count as business details; earlier ones are
		/// personal. A key not in the list gets index -1 and counts as personal.
		/// </summary>
		private static bool IsBusinessDetail(string kind) => Array.IndexOf(detailKeys, kind) >= Array.IndexOf(detailKeys, "DEPARTMENT");

		private static string GetRowCaption(string kind, string purpose)
		{
			switch (kind)
			{
				case "EMAIL": return CommonOperations.GetEmailTypeNameFromPurpose(purpose);
				case "TEL": return CommonOperations.GetPhoneTypeNameFromPurpose(purpose);
				case "URL": return CommonOperations.GetURLTypeNameFromPurpose(purpose);
				case "ADR": return CommonOperations.GetAddressTypeNameFromPurpose(purpose);
			}
			// For details and IM rows the caption is the key itself. The Details menu handlers
			// overwrite it with the menu item's text.
			return purpose;
		}

		/// <summary>The detail fields already shown are not offered again.</summary>
		private void HideShownDetails(ToolStrip menu)
		{
			// Menu items without a string Tag, such as separators, always stay visible.
			foreach (ToolStripItem menuItem in menu.Items)
				menuItem.Visible = !(menuItem.Tag is string key) || !fieldRows.Any(r => r.Kind == key);
		}

		#endregion

		#region Event handlers

		private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			var link = (LinkLabel)sender;
			link.ContextMenuStrip?.Show(link, 0, link.Height);
		}

		private void contextMenu_ContactInformation_Opening(object sender, CancelEventArgs e)
		{
			// One web page per contact; a second is added on the Details page.
			toolStripMenuItem_Webpage.Enabled = !fieldRows.Any(r => r.Kind == "URL" && PurposeType(r.Purpose) == "URL");
		}

		private void toolStripMenuItem_Email_DropDownOpening(object sender, EventArgs e)
		{
			// The Tag of each submenu item is the purpose type, for example "HOME", that is
			// checked for a blank row.
			foreach (ToolStripItem menuItem in toolStripMenuItem_Email.DropDownItems)
				menuItem.Enabled = !HasEmptyRow("EMAIL", (string)menuItem.Tag);
		}

		private void toolStripMenuItem_Phone_DropDownOpening(object sender, EventArgs e)
		{
			foreach (ToolStripItem menuItem in toolStripMenuItem_Phone.DropDownItems)
				menuItem.Enabled = !HasEmptyRow("TEL", (string)menuItem.Tag);
		}

		private void toolStripButton_AddEmail_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			AddRow(tableLayoutPanel_Overview_Left, "EMAIL", NewPurpose("EMAIL", (string)e.ClickedItem.Tag), null).Box.Focus();
		}

		private void toolStripButton_AddPhone_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			AddRow(tableLayoutPanel_Overview_Left, "TEL", NewPurpose("TEL", (string)e.ClickedItem.Tag), null).Box.Focus();
		}

		private void toolStripMenuItem_Webpage_Click(object sender, EventArgs e)
		{
			AddRow(tableLayoutPanel_Overview_Left, "URL", NewPurpose("URL", (string)toolStripMenuItem_Webpage.Tag), null).Box.Focus();
		}

		private void toolStripMenuItem_IM_Click(object sender, EventArgs e)
		{
			AddRow(tableLayoutPanel_Overview_Left, "IM", "IM", null).Box.Focus();
		}

		private void contextMenu_PersonalDetails_Opening(object sender, CancelEventArgs e)
		{
			HideShownDetails(contextMenu_PersonalDetails);
		}

		private void contextMenu_BusinessDetails_Opening(object sender, CancelEventArgs e)
		{
			HideShownDetails(contextMenu_BusinessDetails);
		}

		private void contextMenu_PersonalDetails_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Both the kind and the purpose of a detail row are the detail key. This is why
			// HideShownDetails can find the row by Kind.
			AddRow(tableLayout_Details, (string)e.ClickedItem.Tag, (string)e.ClickedItem.Tag, null).Label.Text = e.ClickedItem.Text;
		}

		private void contextMenu_BusinessDetails_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			AddRow(tableLayout_Details, (string)e.ClickedItem.Tag, (string)e.ClickedItem.Tag, null).Label.Text = e.ClickedItem.Text;
		}

		private void contextMenu_Addresses_Opening(object sender, CancelEventArgs e)
		{
			foreach (ToolStripItem menuItem in contextMenu_Addresses.Items)
				menuItem.Enabled = !HasEmptyRow("ADR", (string)menuItem.Tag);
		}

		private void contextMenu_Addresses_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			AddRow(tableLayout_Addresses, "ADR", NewPurpose("ADR", (string)e.ClickedItem.Tag), null).Box.Focus();
		}

		private void control_ChangeOccurred(object sender, EventArgs e)
		{
			if (!loading)
				changed = true;
		}

		private void text_Overview_Company_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e) => control_ChangeOccurred(sender, e);

		private void text_Overview_JobTitle_TextChanged(object sender, RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs e) => control_ChangeOccurred(sender, e);

		private void text_Overview_Company_Enter(object sender, EventArgs e)
		{
			text_Overview_Company.SelectAll();
		}

		private void text_Overview_Company_Leave(object sender, EventArgs e)
		{
			text_Overview_Company.Text = text_Overview_Company.Text.Trim();
		}

		private void text_Overview_FullName_Enter(object sender, EventArgs e)
		{
			text_Overview_FullName.SelectAll();
		}

		private void text_Overview_FullName_Leave(object sender, EventArgs e)
		{
			text_Overview_FullName.Text = text_Overview_FullName.Text.Trim();
			UpdateCaption();
		}

		/// <summary>The name button files the contact under the typed name.</summary>
		private void text_Overview_FullName_ButtonClicked(object sender, EventArgs e)
		{
			// The file-as row is reused if it exists, otherwise added. Its text is composed from
			// the typed name and the company.
			var row = fieldRows.FirstOrDefault(r => r.Kind == "FILE_AS") ?? AddRow(tableLayout_Details, "FILE_AS", "FILE_AS", null);
			row.Label.Text = menuItem_AddPersonalDetails_FileAs.Text;
			row.Box.Text = CommonOperations.ComposeAlias(new ContactName().WithDisplayName(text_Overview_FullName.Text), text_Overview_Company.Text);
		}

		private void UpdateCaption()
		{
			Text = text_Overview_FullName.Text;
		}

		private void controlAvatar_AvatarChanged(object sender, EventArgs e)
		{
			menuItem_Avatar_RemovePicture.Enabled = menuItem_Avatar_Copy.Enabled = controlAvatar.Avatar != null;
			control_ChangeOccurred(sender, e);
		}

		private void changePictureToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlAvatar.ChoosePicture();
		}

		private void removePictureToolStripMenuItem_Click(object sender, EventArgs e)
		{
			controlAvatar.Avatar = null;
		}

		private void copyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (controlAvatar.Avatar != null)
				Clipboard.SetImage(controlAvatar.Avatar);
		}

		private void check_Details_Private_CheckChanged(object sender, EventArgs e) => control_ChangeOccurred(sender, e);

		private void controlAttachments_AttachmentsChanged(object sender, EventArgs e) => control_ChangeOccurred(sender, e);

		private async void toolStripButton_BrowseFiles_Click(object sender, EventArgs e)
		{
			await controlAttachments.ShowAddDialogAsync(this);
		}

		private async void stripButton_Attachment_Click(object sender, EventArgs e)
		{
			await controlAttachments.ShowAddDialogAsync(this);
		}

		private void MenuItem_Menu_Contact_Tag_CategoriesChanged(object sender, EventArgs e)
		{
			combo_Overview_Category.VisibleSelectedItems = menuItem_Menu_Contact_Tag.SelectedCategoryNames.ToList<string?>();
			control_ChangeOccurred(sender, e);
		}

		private void toolStripButton_Menu_DropDownOpening(object sender, CancelEventArgs e)
		{
			menuItem_Menu_Contact_Tag.RefreshSubmenu();
			menuItem_Menu_Contact_Tag.SelectedCategoryNames = combo_Overview_Category.AllSelectedItemsNotNull.ToList();
			// Delete and move need a contact stored in a physical folder. Copy, forwarding and the
			// vCard view only need a contact object.
			bool stored = contact?.Folder != null && contact.Folder.IsPhysical;
			menuItem_Menu_Contact_Delete.Enabled = menuItem_Menu_Contact_MoveToFolder.Enabled = stored;
			menuItem_Menu_Contact_CopyToFolder.Enabled = menuItem_Menu_Contact_ForwardAsAttachment.Enabled = menuItem_Menu_Contact_ShowAsVCard.Enabled = contact != null;
		}

		private void stripButton_ActionButton_Click(object sender, EventArgs e)
		{
			// The window closes only when the save succeeded. A read-only or missing folder keeps
			// it open.
			if (SaveContact())
				Close();
		}

		private void menuItem_Menu_File_Save_Click(object sender, EventArgs e)
		{
			SaveContact();
		}

		private void menuItem_Menu_File_SaveAs_Click(object sender, EventArgs e)
		{
			if (contact != null)
				CommonOperations.SaveAs(this, contact);
		}

		private void menuItem_Menu_File_Print_Click(object sender, EventArgs e)
		{
			if (contact != null)
				RenriVel.Printing.Contact.ContactPrinter.Print(this, contact, new RenriVel.Printing.Contact.ContactDetailView(), true);
		}

		private void menuItem_Menu_File_Close_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void menuItem_Menu_Contact_Delete_Click(object sender, EventArgs e)
		{
			// A contact that is not stored has nothing to delete. After deleting, changed is
			// cleared so that closing does not offer to save it again.
			if (contact?.Folder == null || !contact.Folder.IsPhysical)
				return;

			if (UIUtils.AllowDelete(ItemType.Contact, contact.Caption))
			{
				contact.Folder.ContactItems.Remove(contact);
				changed = false;
				Close();
			}
		}

		private void menuItem_Menu_Contact_MoveToFolder_Click(object sender, EventArgs e) => MoveOrCopy(true);

		private void menuItem_Menu_Contact_CopyToFolder_Click(object sender, EventArgs e) => MoveOrCopy(false);

		private void MoveOrCopy(bool move)
		{
			// The folder picker is shown by MoveOrCopyToFolder itself.
			CommonOperations.MoveOrCopyToFolder(this, new List<ContactItem> { contact }, null, move, contact.Folder);
		}

		private void menuItem_Menu_Contact_ForwardAsAttachment_Click(object sender, EventArgs e)
		{
			CommonOperations.SendContacts(new[] { contact });
		}

		private void menuItem_Menu_Contact_ShowAsVCard_Click(object sender, EventArgs e)
		{
			formSource.CreateVCardView(contact).Show();
		}

		private void menuItem_Menu_Tools_CheckSpelling_Click(object sender, EventArgs e)
		{
			text_Details_Notes.ShowSpellCheckForm();
		}

		private void menuItem_Menu_Tools_MarkAllMisspelled_Click(object sender, EventArgs e)
		{
			text_Details_Notes.SpellChecker.Recheck();
		}

		private void menuItem_Menu_Tools_NextMisspelled_Click(object sender, EventArgs e)
		{
			text_Details_Notes.SpellChecker.FindNextMisspelled(false);
		}

		private void menuItem_Menu_Tools_UseAutomaticSpellCheck_Click(object sender, EventArgs e)
		{
			text_Details_Notes.SpellCheckerActive = !text_Details_Notes.SpellCheckerActive;
		}

		private void menuItem_Menu_Tools_Translate_Click(object sender, EventArgs e)
		{
			UIUtils.ShowTranslateDialog(text_Details_Notes.WebBrowser);
		}

		private void Text_General_Notes_ToolBarEditContextMenuOpening(object sender, RenriVel.UI.Controls.ControlHtmlEditor.ToolBarEditContextMenuOpeningEventArgs e)
		{
			e.RemoveButtonEnabled = !(e.ToolStripItem == stripButton_Attachment);
		}

		private void text_Details_Notes_ToolBarChanged(object sender, EventArgs e)
		{
			toolStripItemsLoader_HtmlEditor.Save();
		}

		private void text_Details_Notes_ToolBarCustomizeNeeded(object sender, EventArgs e)
		{
			using (var form = new FormEditToolStripItems(toolStripItemsLoader_HtmlEditor))
				form.ShowDialog(this);
		}

		private void stripButtonContactFolders_Folder_FolderChanged(object sender, EventArgs e)
		{
			UpdateHeaderColor();
			control_ChangeOccurred(sender, e);
		}

		private void controlPanelTabSwitcher1_AfterPanelActivated(object sender, RenriVel.Common.UI.Controls.ControlPanelSwitcher.PanelEventArgs e)
		{
			stripButton_Overview.Checked = e.Panel == tabOverview;
			stripButton_Details.Checked = e.Panel == tabDetails;
			stripButton_Addresses.Checked = e.Panel == tabAddresses;
			stripButton_Certificate.Checked = e.Panel == tabCertificate;
		}

		private void tableLayoutPanel_Overview_General_SizeChanged(object sender, EventArgs e)
		{
			tableLayoutPanel_Overview_General.PerformLayout();
		}

		/// <summary>The contact information and the work details share the width equally.</summary>
		private void tableLayoutPanel_Overview_General_Layout(object sender, LayoutEventArgs e)
		{
			var styles = tableLayoutPanel_Overview_General.ColumnStyles;
			foreach (int index in new[] { 0, 2 })
			{
				// Columns 0 and 2 are set to 50 percent only when they differ from that. Otherwise
				// they are left alone, so repeated layout passes do not rewrite the styles.
				if (index < styles.Count && (styles[index].SizeType != SizeType.Percent || styles[index].Width != 50))
				{
					styles[index].SizeType = SizeType.Percent;
					styles[index].Width = 50;
				}
			}
		}

		/// <summary>The picture stays square over the rows it spans.</summary>
		private void tableLayoutPanel_Overview_BasicInfo_Layout(object sender, LayoutEventArgs e)
		{
			if (controlAvatar.Width != controlAvatar.Height)
				controlAvatar.Width = controlAvatar.Height;
		}

		/// <summary>Each address box is as high as its lines.</summary>
		private void tableLayout_Addresses_Layout(object sender, LayoutEventArgs e)
		{
			foreach (var row in fieldRows.Where(r => r.Kind == "ADR"))
			{
				// The box height is at least three lines, or one more than its line count, plus 6
				// pixels. With a 15-pixel font, a 4-line address gives 5 × 15 + 6 = 81, and a
				// 1-line address gives 3 × 15 + 6 = 51.
				int height = Math.Max(3, row.Box.Lines.Length + 1) * row.Box.Font.Height + 6;
				if (row.Box.Height != height)
					row.Box.Height = height;
			}
		}

		private void tableLayout_Details_SizeChanged(object sender, EventArgs e)
		{
			tableLayout_Details.PerformLayout();
		}

		private void controlDataGrid_Security_Certificates_SelectedIndicesChanged(object sender, EventArgs e)
		{
			button_Security_ViewCertificate.Enabled = button_Security_CertificatesRemove.Enabled = controlDataGrid_Security_Certificates.SelectedItems.Any();
		}

		private void button_Security_ViewCertificate_Click(object sender, EventArgs e)
		{
			if (controlDataGrid_Security_Certificates.FocusedItem is X509Certificate2 certificate)
				RenriVel.UI.Security.CertificateUI.DisplayCertificate(certificate, Handle);
		}

		private void button_Security_CertificatesImport_Click(object sender, EventArgs e)
		{
			using (var dialog = new OpenFileDialog { Filter = "*.cer;*.crt;*.der;*.pem|*.cer;*.crt;*.der;*.pem|*.*|*.*" })
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;
				// An import marks the window as changed directly. Certificates are only written to
				// the contact's keys by SaveContact.
				certificates.Add(new X509Certificate2(dialog.FileName));
				changed = true;
			}
		}

		private void button_Security_CertificatesRemove_Click(object sender, EventArgs e)
		{
			// The selection is copied first because removing items changes it.
			foreach (var certificate in controlDataGrid_Security_Certificates.SelectedItems.OfType<X509Certificate2>().ToList())
				certificates.Remove(certificate);
			changed = true;
		}

		/// <summary>The certificate grid lists the subject and issuer of the contact's certificates.</summary>
		private void InitializeCertificateGrid()
		{
			var column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(Resources.UI.Forms.Subject, 100);
			column.Binding = "Subject";
			controlDataGrid_Security_Certificates.Columns.Add(column);
			column = new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn(Resources.UI.Forms.Issuer, 100);
			column.Binding = "Issuer";
			controlDataGrid_Security_Certificates.Columns.Add(column);
			controlDataGrid_Security_Certificates.SetDataSource(certificates);
		}

		private void formContact_FormClosing(object sender, FormClosingEventArgs e)
		{
			// The focus is moved to the form before the values are read, so a field being edited
			// loses the focus first and its Leave handler runs.
			Focus();
			if (!changed || stripButtonContactFolders_Folder.SelectedFolder?.IsReadOnly == true)
				return;

			// At Windows shutdown the changes are saved without asking.
			var result = CloseReason == CloseReason.WindowsShutDown
				? DialogResult.Yes
				: RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.DoYouWantToSaveChanges, Resources.UI.Forms.SaveChanges, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

			// Choosing Cancel, or choosing Yes when the save fails, keeps the window open.
			// Choosing No closes it without saving.
			if (result == DialogResult.Cancel || (result == DialogResult.Yes && !SaveContact()))
				e.Cancel = true;
		}

		private void formContact_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Removing the window here means a later ShowContactForm for the same contact opens a
			// new window rather than a disposed one.
			openedForms.Remove(this);
		}

		#endregion
	}
}
