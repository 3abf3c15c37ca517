/*
 * Builds a single-choice list of IM addresses from an account's contact folders and returns the
 * chosen one through SelectedContactIM when OK is pressed or an entry is double-clicked; OK stays
 * disabled until an entry is selected.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Picks one chat contact of an account: the contacts of the account's contact folders, each by
	/// its first IM address, sorted by name.
	/// </summary>
	public class FormSelectIMContact : BorderlessBaseForm
	{
		private ListBox listContacts;
		private Button buttonOk;
		private Button buttonCancel;
		private TableLayoutPanel tableLayout;

		public FormSelectIMContact(IIMAccount account)
		{
			InitializeComponent();
			SelectedAccount = account;

			// With a null account the title stays unset and the list stays empty.
			if (account == null)
				return;

			Text = account.Configuration.AccountName;
			listContacts.DisplayMember = nameof(UIContactIM.Label);
			// Contacts without an IM address are dropped, and a contact with several contributes
			// only its first. Sorting ignores case under the current culture.
			foreach (var item in account.GetHomeSet(FolderType.Contact)
				.SelectMany(folder => folder.ContactItems.Cast<ContactItem>())
				.Select(contact => contact.InstantMessengers.FirstOrDefault())
				.Where(im => im != null)
				.Select(im => new UIContactIM(im))
				.OrderBy(im => im.Label, StringComparer.CurrentCultureIgnoreCase))
			{
				listContacts.Items.Add(item);
			}
			// SelectedIndexChanged turns OK back on once an entry is selected.
			buttonOk.Enabled = false;
		}

		/// <summary>The account the contact was chosen from.</summary>
		public IIMAccount SelectedAccount { get; }

		/// <summary>The chosen contact's IM address; null until the dialog closes with OK.</summary>
		public ContactIM SelectedContactIM { get; private set; }

		private sealed class UIContactIM
		{
			public UIContactIM(ContactIM contactIM)
			{
				ContactIM = contactIM;
				// For example, name "Ann" with address "ann42" gives "Ann (ann42)"; an empty name,
				// or a name equal to the address, gives just "ann42".
				Label = string.IsNullOrEmpty(contactIM.DisplayName) || contactIM.DisplayName == contactIM.SpecificUin
					? contactIM.SpecificUin
					: contactIM.DisplayName + " (" + contactIM.SpecificUin + ")";
			}

			public ContactIM ContactIM { get; }

			public string Label { get; }
		}

		private void listContacts_SelectedIndexChanged(object sender, EventArgs e)
		{
			buttonOk.Enabled = listContacts.SelectedItem != null;
		}

		private void listContacts_DoubleClick(object sender, EventArgs e)
		{
			// A double-click with nothing selected does nothing; otherwise it acts like OK.
			if (listContacts.SelectedItem != null)
				buttonOk_Click(sender, e);
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			SelectedContactIM = (listContacts.SelectedItem as UIContactIM)?.ContactIM;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void InitializeComponent()
		{
			tableLayout = new TableLayoutPanel();
			listContacts = new ListBox();
			buttonOk = new Button();
			buttonCancel = new Button();
			tableLayout.SuspendLayout();
			SuspendLayout();

			tableLayout.ColumnCount = 2;
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			tableLayout.RowCount = 2;
			tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayout.Dock = DockStyle.Fill;
			tableLayout.Padding = new Padding(8);
			tableLayout.Controls.Add(listContacts, 0, 0);
			tableLayout.SetColumnSpan(listContacts, 2);
			tableLayout.Controls.Add(buttonOk, 0, 1);
			tableLayout.Controls.Add(buttonCancel, 1, 1);

			listContacts.Dock = DockStyle.Fill;
			listContacts.IntegralHeight = false;
			listContacts.SelectedIndexChanged += listContacts_SelectedIndexChanged;
			listContacts.DoubleClick += listContacts_DoubleClick;
			buttonOk.Text = Resources.UI.Controls_base.Ok;
			buttonOk.Anchor = AnchorStyles.Right;
			buttonOk.Click += buttonOk_Click;
			buttonCancel.Text = Resources.UI.Controls_base.Cancel;
			buttonCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = buttonOk;
			CancelButton = buttonCancel;
			ClientSize = new Size(320, 360);
			Controls.Add(tableLayout);
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			Name = "FormSelectIMContact";
			tableLayout.ResumeLayout(false);
			ResumeLayout(false);
		}
	}
}
