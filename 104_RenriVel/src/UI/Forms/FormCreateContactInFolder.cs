/*
 * Lets the user tick which mail addresses become contacts and choose the contact folder to store
 * them in. The addresses are copied into a list in the same order as the check list, so a checked
 * index leads straight back to its address. OK stays disabled until a folder is set, by the
 * constructor or the folder picker; pressing it adds one contact per ticked address to that
 * folder, records them in CreatedContacts and closes with OK.
 */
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
    /// Makes contacts of mail addresses: the user ticks the addresses and picks the contact folder;
    /// OK stores a contact (name and address) for each ticked address in that folder.
    /// </summary>
    public class FormCreateContactInFolder : BaseForm
    {
        private readonly List<MailAddress> addresses;
        private readonly CheckedListBox listAddresses;
        private readonly Button buttonFolder;
        private readonly Button buttonOk;
        private Folder folder;

        /// <summary>The contacts stored when the form closed with OK.</summary>
        public IReadOnlyList<ContactItem> CreatedContacts { get; private set; } = new List<ContactItem>();

        public FormCreateContactInFolder(ICollection<MailAddress> addresses, Folder folder)
        {
            this.addresses = addresses.ToList();
            Text = Resources.UI.Controls.ControlSidebar_base.AddToContacts;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(420, 300);

            listAddresses = new CheckedListBox { Left = 12, Top = 12, Width = 396, Height = 200, CheckOnClick = true };
            foreach (var address in this.addresses)
                listAddresses.Items.Add(string.IsNullOrEmpty(address.Name) ? address.Address : $"{address.Name} <{address.Address}>", true);

            var labelFolder = new Label { Left = 12, Top = 226, Width = 80, Text = Resources.UI.Forms.Folder };
            buttonFolder = new Button { Left = 96, Top = 221, Width = 312, Height = 26, TextAlign = ContentAlignment.MiddleLeft };
            buttonFolder.Click += (s, e) => chooseFolder();

            buttonOk = new Button { Left = 252, Top = 262, Width = 75, Text = Resources.UI.Forms.Ok };
            buttonOk.Click += (s, e) => createContacts();
            var buttonCancel = new Button { Left = 333, Top = 262, Width = 75, Text = Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel };

            Controls.AddRange(new Control[] { listAddresses, labelFolder, buttonFolder, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            setFolder(folder);
        }

        private void setFolder(Folder value)
        {
            folder = value;
            buttonFolder.Text = folder?.Name ?? string.Empty;
            // OK is enabled only with a folder set, which is what lets createContacts use folder
            // without a null check.
            buttonOk.Enabled = folder != null;
        }

        private void chooseFolder()
        {
            // The picker opens at the current folder, or at
            // formSelectFolder.LastSelectedContactFolder when none is set; cancelling or picking
            // nothing keeps the current choice.
            using var dialog = new formSelectFolder(folder ?? formSelectFolder.LastSelectedContactFolder, FolderType.Contact);
            if (dialog.ShowDialog(this) == DialogResult.OK && dialog.SelectedFolder != null)
                setFolder(dialog.SelectedFolder);
        }

        private void createContacts()
        {
            var created = new List<ContactItem>();
            // With nothing ticked the loop adds nothing and the dialog still closes with OK and an
            // empty CreatedContacts.
            foreach (int index in listAddresses.CheckedIndices)
            {
                var address = addresses[index];
                IContact contact = new ContactComposer(ContactType.Contact);
                // The name is parsed from the display name, falling back to the address text
                // itself when the display name is empty, and whatever TryParse hands out is
                // assigned.
                ContactName.TryParse(string.IsNullOrEmpty(address.Name) ? address.Address : address.Name, out var name);
                contact.Name = name;
                contact.Emails.Add(new ContactEmail(address, string.Empty, string.Empty, 1));
                var item = new ContactItem(contact);
                // Each contact is added to the folder as soon as it is built, before the dialog
                // closes.
                folder.ContactItems.Add(item);
                created.Add(item);
            }
            CreatedContacts = created;
            // OK has no DialogResult of its own; setting it here closes the dialog.
            DialogResult = DialogResult.OK;
        }
    }
}
