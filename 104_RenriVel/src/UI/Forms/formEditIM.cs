/*
 * Collects one instant-messaging contact from the user and exposes it through ContactIM once OK
 * succeeds. The type combo drives the form: its change handler refills the account list and
 * switches between the Jabber JID panel and the general contact-ID panel. On OK, SaveDataToContact
 * validates the entered ID, builds the contact and, when the roster box is checked, tries to add
 * it to the selected account's roster. Any validation or roster failure sets DialogResult to None,
 * which keeps the dialog open so the user can correct the input.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Contact;
using RenriVel.Resources;
using Sharp.Xmpp;
using System;
using System.Linq;
using System.Windows.Forms;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public partial class formEditIM : BorderlessBaseForm
    {
        /// <summary>
        /// Stays null until SaveDataToContact succeeds, and is reset to null when the roster add
        /// fails, so callers should read ContactIM only after an OK result.
        /// </summary>
        private ContactIM? contactIM;

        #region Properties

        public ContactIM? ContactIM => contactIM;

        #endregion

        #region Constructors

        public formEditIM()
        {
            InitializeComponent();

            Text = RenriVel.Resources.UI.Forms.AddIMContact;

            // Index 0 maps to Jabber in ComboIndexToIMType, so the form opens on the Jabber panel.
            comboIMType.SelectedIndex = 0;

            // The roster option is switched on only at run time and only when at least one local
            // IM account exists.
            if (!UIUtils.DesignMode && Program.AccountManager.LocalIMAccounts.Any())
            {
                cbAddContactToJabberRoster.Checked = true;
                cbAddContactToJabberRoster.Enabled = true;
            }
        }
        #endregion

        #region Methods

        private void SaveDataToContact()
        {
            var imType = ComboIndexToIMType(comboIMType.SelectedIndex);

            // language is the field name shown in the warning, such as "Jabber ID" for Jabber.
            string jid, language;
            if (imType == IMType.Jabber)
            {
                jid = text_Jabber_JID.Text;
                language = "Jabber ID";
            }
            else
            {
                jid = text_General_ContactID.Text;
                language = RenriVel.Resources.UI.Forms.ContactID;
            }

            if (string.IsNullOrEmpty(jid))
            {
                MessageBox.Show(this,
                    string.Format(RenriVel.Resources.UI.Forms.PleaseEnter0ofTheContact, language),
                    string.Format(RenriVel.Resources.UI.Forms.Enter0, language),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
                // The OK button's DialogResult would close the form, and resetting it to None
                // keeps the dialog open after the warning.
                DialogResult = DialogResult.None;
                return;
            }

            if (imType == IMType.Jabber && !Jid.IsValid(jid))
            {
                MessageBox.Show(RenriVel.Resources.UI.Forms.PleaseEnterValidJabberID,
                    Application.ProductName.EnsureNotNull(),
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                DialogResult = DialogResult.None;
                return;
            }

            // With an account selected, the contact can also be pushed to that account's roster;
            // without one, it is only built locally.
            if (comboAccount.SelectedItem != null)
            {
                string displayJid = jid;

                if (imType == IMType.Jabber && !Jid.IsValid(displayJid))
                {
                    MessageBox.Show(this, RenriVel.Resources.UI.Forms.PleaseEnterValidJabberID,
                        Application.ProductName.EnsureNotNull(),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    DialogResult = DialogResult.None;
                    return;
                }

                contactIM = new ContactIM(displayJid, imType, jid, string.Empty, displayJid, string.Empty);

                if (cbAddContactToJabberRoster.Checked)
                {
                    // When the roster add fails, the partly built contact is discarded so the
                    // caller does not receive a contact the roster never accepted.
                    if (!AddContactToRoster((IIMAccount)comboAccount.SelectedItem, contactIM))
                    {
                        contactIM = null;

                        MessageBox.Show(this, RenriVel.Resources.UI.Forms.UnableToAddIMContactToRoster,
                        Application.ProductName.EnsureNotNull(),
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                        DialogResult = DialogResult.None;
                        return;
                    }
                }
            }
            else
            {
                // Jabber contacts repeat the JID in the fifth argument, while Skype and ICQ
                // contacts leave it empty.
                if (imType == IMType.Jabber)
                    contactIM = new ContactIM(jid, imType, jid, string.Empty, jid, string.Empty);
                else
                    contactIM = new ContactIM(jid, imType, jid, "", "", "");
            }

        }

        /// <summary>
        /// Returns false when the account is offline or the add is aborted with AbortedException.
        /// Any other exception from AddContact is not caught and reaches the caller.
        /// </summary>
        private bool AddContactToRoster(IIMAccount account, ContactIM contactim)
        {
            if (account.IsConnected())
            {
                try
                {
                    account.AddContact(contactim);
                    return true;
                }
                catch (AbortedException)
                {
                    return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Must stay in step with the item order of comboIMType: 0 is Jabber, 1 is Skype, 2 is ICQ.
        /// Any other index, including -1 for no selection, throws.
        /// </summary>
        private static IMType ComboIndexToIMType(int index)
        {
            switch (index)
            {
                case 0:
                    return IMType.Jabber;
                case 1:
                    return IMType.Skype;
                case 2:
                    return IMType.ICQ;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion

        #region Events Handling

        private void buttonOk_Click(object sender, EventArgs e)
        {
            SaveDataToContact();
        }

        private void comboIMType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The account list is refilled before the panels are switched, so the Count check
            // below sees only accounts valid for the new type.
            FillSuitableAccountList(ComboIndexToIMType(comboIMType.SelectedIndex));

            var imType = ComboIndexToIMType(comboIMType.SelectedIndex);
            if (imType == IMType.Jabber)
            {
                table_Jabber.Visible = true;
                table_General.Visible = false;
                if (comboAccount.Items.Count > 0)
                {
                    cbAddContactToJabberRoster.Enabled = true;
                }
                comboAccount.Enabled = true;
            }
            else
            {
                // Non-Jabber types get an empty account list, so both the account combo and the
                // roster option are disabled.
                table_General.Visible = true;
                table_Jabber.Visible = false;
                cbAddContactToJabberRoster.Enabled = false;
                comboAccount.Enabled = false;
            }
        }

        private void FillSuitableAccountList(IMType type)
        {
            // The current selection is saved before Clear so it can be restored after the list is
            // rebuilt.
            IIMAccount? account = comboAccount.SelectedItem as IIMAccount;

            comboAccount.Items.Clear();
            switch (type)
            {
                case IMType.Jabber:
                    foreach (IIMAccount IMaccount in Program.AccountManager.LocalIMAccounts)
                    {
                        comboAccount.Items.Add(IMaccount);
                    }
                    if (comboAccount.Items.Count > 0)
                    {
                        if (account != null)
                        {
                            comboAccount.SelectedItem = account;
                        }
                        else
                        {
                            // With no earlier selection, the first local account is picked, so a
                            // Jabber list with accounts always has one selected.
                            comboAccount.SelectedIndex = 0;
                        }
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
        }

        private void button_Jabber_Select_Click(object sender, EventArgs e)
        {
            // Opens the contact picker scoped to the currently selected account.
            using var f = new FormSelectIMContact((IIMAccount)comboAccount.SelectedItem);
            if (f.ShowDialog(this) == DialogResult.OK)
            {
                // A picker result with no contact leaves the JID box empty.
                text_Jabber_JID.Text = f.SelectedContactIM?.SpecificUin ?? string.Empty;

                // The account chosen in the picker is matched against the combo items with Equals,
                // so the combo follows that account only if it is in the list.
                foreach (IIMAccount IMaccount in comboAccount.Items)
                {
                    if (IMaccount.Equals(f.SelectedAccount))
                    {
                        comboAccount.SelectedItem = IMaccount;
                    }
                }
            }
        }

        private void comboAccount_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The roster option is usable only while an account is selected. Its checked state is
            // left as it is.
            cbAddContactToJabberRoster.Enabled = comboAccount.SelectedItem != null;
        }
        #endregion
    }
}
