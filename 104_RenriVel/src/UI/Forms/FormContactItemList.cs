/*
 * Shows a contact collection in a sorted two-column list and rebuilds every row from the
 * collection after each change. With allowEdit, Add asks for one address and adds a contact
 * holding only that address, and Remove deletes the contacts of the selected rows; both write to
 * the collection straight away, so Close has nothing to save. Without allowEdit both buttons stay
 * hidden.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI.Forms;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Shows the contacts of a contact collection (name and e-mail address); when editing is
	/// allowed, addresses can be added to it as new contacts and contacts removed from it. Changes
	/// go to the collection at once.
	/// </summary>
	public class FormContactItemList : BaseForm
	{
		private readonly ContactItemCollection items;
		private readonly ListView listContacts;
		private readonly Button buttonRemove;

		public FormContactItemList(ContactItemCollection items, bool allowEdit)
		{
			this.items = items;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Size = new Size(480, 400);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;

			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2, Padding = new Padding(8) };
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

			// Ascending sort orders the rows by their first column, the FileAs name.
			this.listContacts = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, Sorting = SortOrder.Ascending };
			this.listContacts.Columns.Add(RenriVel.Resources.UI.Controls_base.Name, 200);
			this.listContacts.Columns.Add(RenriVel.Resources.UI.Forms.EmailAddress, 230);

			var buttons = new FlowLayoutPanel { AutoSize = true, Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
			// The single Close button is both accept and cancel button, so Enter and Escape each
			// close the form with OK.
			var buttonClose = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Forms.Close, DialogResult = DialogResult.OK };
			buttons.Controls.Add(buttonClose);
			this.buttonRemove = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Controls_base.Remove, Enabled = false, Visible = allowEdit };
			this.buttonRemove.Click += (s, e) => this.removeSelected();
			buttons.Controls.Add(this.buttonRemove);
			var buttonAdd = new Button { AutoSize = true, Text = RenriVel.Resources.UI.Controls_base.AddNewContact, Visible = allowEdit };
			buttonAdd.Click += (s, e) => this.addAddress();
			buttons.Controls.Add(buttonAdd);
			// Only an editable list tracks selection, and selection is the one thing that enables
			// Remove.
			if (allowEdit)
				this.listContacts.SelectedIndexChanged += (s, e) => this.buttonRemove.Enabled = this.listContacts.SelectedItems.Count > 0;

			layout.Controls.Add(this.listContacts, 0, 0);
			layout.Controls.Add(buttons, 0, 1);
			this.Controls.Add(layout);
			this.AcceptButton = buttonClose;
			this.CancelButton = buttonClose;

			this.fillList();
		}

		private void fillList()
		{
			this.listContacts.BeginUpdate();
			this.listContacts.Items.Clear();
			// ToList takes a snapshot of the collection; each row's Tag holds its ContactItem so
			// removal can find it again.
			foreach (ContactItem contact in this.items.ToList())
				this.listContacts.Items.Add(new ListViewItem(new[] { contact.FileAs, contact.PrimaryEmailAddress }) { Tag = contact });
			this.listContacts.EndUpdate();
		}

		/// <summary>
		/// Asks for an address and adds it as a new contact, the way senders are added to the safe
		/// senders from a message.
		/// </summary>
		private void addAddress()
		{
			using (var input = new FormInputBox(RenriVel.Resources.UI.Forms.EmailAddress, RenriVel.Resources.UI.Forms.EmailAddress))
			{
				if (input.ShowDialog(this) != DialogResult.OK)
					return;
				// The input is trimmed before parsing; on failure the untrimmed text is shown as
				// the error and nothing is added.
				if (!MailAddress.TryCreate(input.Result.Trim(), out MailAddress address))
				{
					RenriVel.Common.UI.MessageBox.Show(this, input.Result, MessageBoxIcon.Error);
					return;
				}
				// The new contact carries just the one address and no name.
				IContact contact = new ContactComposer(ContactType.Contact);
				contact.Emails.Add(new ContactEmail(address, string.Empty, string.Empty, 1));
				this.items.Add(new ContactItem(contact));
			}
			this.fillList();
		}

		private void removeSelected()
		{
			// Contacts are taken from the row tags before RemoveRange, since fillList afterwards
			// replaces every row.
			var selected = this.listContacts.SelectedItems.Cast<ListViewItem>().Select(i => (ContactItem)i.Tag).ToList();
			if (selected.Count == 0)
				return;
			this.items.RemoveRange(selected);
			this.fillList();
		}
	}
}
