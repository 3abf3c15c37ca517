/*
 * Edits a distribution-list contact in a modeless window, keeping a working copy of its members in
 * a private list that only Save writes back. Existing lists go through a static registry so each
 * one has at most one open window, while new lists are never registered. Save checks the folder
 * and the name, fills the contact between BeginUpdate and EndUpdate, and for a new list adds it to
 * the target folder; OK closes the window only when Save succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Forms;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Edits a distribution list (a contact of type DistributionList): its name, its members (name
	/// and e-mail address) and its notes. A new list is stored in the folder it was opened for,
	/// an existing one in place.
	/// </summary>
	public class FormDistributionList : BaseForm
	{
		/// <summary>
		/// Windows open for existing contacts, matched with Equals; each window removes itself on
		/// FormClosed.
		/// </summary>
		private static readonly List<FormDistributionList> openedForms = new List<FormDistributionList>();

		private readonly ContactItem? contact;
		/// <summary>
		/// Target folder: the one passed in, or else the contact's own folder.
		/// </summary>
		private readonly Folder? folder;
		private readonly TextBox textName = new TextBox { Dock = DockStyle.Fill };
		private readonly ListBox listMembers = new ListBox { Dock = DockStyle.Fill, SelectionMode = SelectionMode.MultiExtended, IntegralHeight = false };
		private readonly TextBox textAddress = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox textNotes = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
		/// <summary>
		/// Working copy of the members; the list box shows them in the same order, so list indices
		/// and member indices match.
		/// </summary>
		private readonly List<ContactMember> members = new List<ContactMember>();

		private FormDistributionList(ContactItem? contact, Folder? folder)
		{
			this.contact = contact;
			this.folder = folder ?? contact?.Folder;

			Text = "Distribution list";
			ClientSize = new Size(460, 460);
			StartPosition = FormStartPosition.CenterParent;
			MinimumSize = new Size(360, 360);

			var buttonAdd = new Button { Text = "Add", AutoSize = true };
			var buttonRemove = new Button { Text = "Remove", AutoSize = true };
			var buttonOk = new Button { Text = "OK", AutoSize = true };
			var buttonCancel = new Button { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
			buttonAdd.Click += (s, e) => AddMember();
			buttonRemove.Click += (s, e) => RemoveSelectedMembers();
			buttonOk.Click += (s, e) =>
			{
				// A failed Save keeps the window open with everything entered.
				if (Save())
					Close();
			};
			// The window is shown modeless, so Cancel closes it explicitly.
			buttonCancel.Click += (s, e) => Close();
			textAddress.KeyDown += (s, e) =>
			{
				// Enter in the address box adds the member; SuppressKeyPress keeps the key from
				// reaching the box.
				if (e.KeyCode == Keys.Enter)
				{
					AddMember();
					e.SuppressKeyPress = true;
				}
			};

			// Rows: name label, name box, members list with Remove beside it, address box with
			// Add, notes, then OK and Cancel; the members and notes rows split the free height 60
			// to 40.
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 6, Padding = new Padding(8) };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 60));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 40));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

			layout.Controls.Add(new Label { Text = "Name:", AutoSize = true }, 0, 0);
			layout.Controls.Add(textName, 0, 1);
			layout.SetColumnSpan(textName, 2);
			layout.Controls.Add(listMembers, 0, 2);
			var memberButtons = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Dock = DockStyle.Fill };
			memberButtons.Controls.Add(buttonRemove);
			layout.Controls.Add(memberButtons, 1, 2);
			layout.Controls.Add(textAddress, 0, 3);
			layout.Controls.Add(buttonAdd, 1, 3);
			layout.Controls.Add(textNotes, 0, 4);
			layout.SetColumnSpan(textNotes, 2);
			var okCancel = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			okCancel.Controls.Add(buttonCancel);
			okCancel.Controls.Add(buttonOk);
			layout.Controls.Add(okCancel, 0, 5);
			layout.SetColumnSpan(okCancel, 2);
			Controls.Add(layout);
			AcceptButton = buttonOk;
			CancelButton = buttonCancel;

			if (contact != null)
			{
				// Without a display name the FileAs text is used.
				textName.Text = contact.Name?.DisplayName ?? contact.FileAs;
				textNotes.Text = contact.Comment;
				// Members are copied, so adding or removing here leaves the contact unchanged
				// until Save.
				members.AddRange(contact.Members);
			}
			RefreshMembers();
		}

		/// <summary>
		/// Opens a new, empty distribution list that is stored in <paramref name="folder"/>.
		/// </summary>
		public static FormDistributionList ShowDistributionListForm(IWin32Window? owner, Folder folder)
		{
			// New lists are not registered, so each call opens another window.
			var form = new FormDistributionList(null, folder);
			form.Show(owner);
			return form;
		}

		/// <summary>
		/// Opens the distribution list; with <paramref name="showNotes"/> the notes get the focus.
		/// A list already open brings its window to the front.
		/// </summary>
		public static FormDistributionList ShowDistributionListForm(ContactItem contact, bool showNotes = false)
		{
			var form = openedForms.FirstOrDefault(f => f.contact != null && f.contact.Equals(contact));
			if (form == null)
			{
				form = new FormDistributionList(contact, null);
				openedForms.Add(form);
				form.FormClosed += (s, e) => openedForms.Remove((FormDistributionList)s!);
				form.Show();
			}
			else
			{
				form.Activate();
			}
			if (showNotes)
				form.ActiveControl = form.textNotes;
			return form;
		}

		private void RefreshMembers()
		{
			listMembers.Items.Clear();
			foreach (var member in members)
			{
				// A member without a common name shows its e-mail or else the URI text; with both
				// it shows "Name <email>".
				listMembers.Items.Add(string.IsNullOrEmpty(member.CommonName)
					? member.Email ?? member.Address.OriginalString
					: member.Email == null ? member.CommonName : member.CommonName + " <" + member.Email + ">");
			}
		}

		/// <summary>
		/// Adds the address typed below the list ("Name &lt;address&gt;" or a plain address).
		/// </summary>
		private void AddMember()
		{
			string text = textAddress.Text.Trim();
			if (text.Length == 0)
				return;
			// An unparsable entry, or one with an empty address part, warns and leaves the text in
			// the box for correction.
			if (!MailAddress.TryParse(text, out MailAddress address) || string.IsNullOrEmpty(address.Address))
			{
				RenriVel.Common.UI.MessageBox.Show(this, string.Format("\"{0}\" is not a valid e-mail address.", text), Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			// The member's URI is a mailto: URI of the bare address; a missing display name
			// becomes an empty string.
			members.Add(new ContactMember(new Uri("mailto:" + address.Address, UriKind.Absolute), address.Address, address.Name ?? string.Empty));
			textAddress.Clear();
			RefreshMembers();
		}

		private void RemoveSelectedMembers()
		{
			// Removing from the highest index down keeps lower indices valid, e.g. with 1 and 3
			// selected, 3 goes first, then 1.
			foreach (int index in listMembers.SelectedIndices.Cast<int>().OrderByDescending(i => i))
				members.RemoveAt(index);
			RefreshMembers();
		}

		/// <summary>
		/// Writes the name, members and notes into the list and stores it.
		/// </summary>
		private bool Save()
		{
			// No target folder or a read-only one makes Save fail without a message.
			if (folder == null || folder.IsReadOnly)
				return false;
			if (textName.Text.Trim().Length == 0)
			{
				RenriVel.Common.UI.MessageBox.Show(this, Resources.UI.Forms.NoDistributionListName, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}

			// An existing contact is changed in place; a new list starts as an empty
			// DistributionList contact.
			var item = contact ?? new ContactItem(new ContactComposer(ContactType.DistributionList));
			item.BeginUpdate();
			try
			{
				// An existing ContactName keeps its other parts and only its display name changes.
				item.Name = (item.Name ?? new ContactName()).WithDisplayName(textName.Text.Trim());
				item.FileAs = textName.Text.Trim();
				item.Comment = textNotes.Text;
				// The members are replaced wholesale with the working copy.
				item.Members.Clear();
				foreach (var member in members)
					item.Members.Add(member);
			}
			finally
			{
				// EndUpdate runs in finally so the update is closed even when a setter throws.
				item.EndUpdate();
			}

			if (contact == null)
				folder.ContactItems.Add(item);
			return true;
		}
	}
}
