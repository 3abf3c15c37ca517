/*
 * Shows and edits who shares this Microsoft Graph account: either the other mailboxes bound to it
 * as subaccounts, or the users granted access to its own calendar. The constructor builds the list
 * and buttons, with OK, Add and Remove disabled. OnLoad fills `entries`, from the account's
 * configurations or from the Graph calendar permissions, and ShowEntries draws them and enables
 * the buttons. Add and Remove change only `entries` and `removed`, so nothing reaches the
 * configuration or the server until ButtonOk_Click. An entry that has neither a configuration nor
 * a permission is one added in this dialog, and OK creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Graph.Models;
using RenriVel.Accounts;
using RenriVel.UI.Forms;
using CalDav_base = RenriVel.Resources.Protocols.CalDav_base;

namespace RenriVel.Protocols.MSGraph
{
    /// <summary>
    /// The delegation of a Microsoft Graph account, in the shape of the Exchange one. With <c>mine</c> false it lists
    /// the other mailboxes this account opens as subaccounts (their <see cref="MSGraphAccountConfiguration.MailboxId"/>);
    /// with <c>mine</c> true the users the own calendar is shared with (Graph calendar permissions). Add asks for an
    /// address, Remove drops the selected entries; OK applies the changes.
    /// </summary>
    internal sealed class FormDelegation : Form
    {
        private readonly MSGraphAccount account;
        private readonly bool mine;
        private readonly ListBox listPrincipals;
        private readonly Button buttonOk;
        private readonly Button buttonAdd;
        private readonly Button buttonRemove;
        /// <summary>
        /// Cancelled in OnFormClosed, so a permission request still running in OnLoad stops when
        /// the dialog closes before the answer arrives.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// What the list shows: the entries loaded in OnLoad plus any added in this session, kept
        /// sorted by ShowEntries.
        /// </summary>
        private readonly List<Entry> entries = new List<Entry>();
        /// <summary>
        /// Loaded entries the user removed; ButtonOk_Click deletes their subaccount configuration
        /// or their calendar permission.
        /// </summary>
        private readonly List<Entry> removed = new List<Entry>();

        public FormDelegation(MSGraphAccount account, bool mine)
        {
            this.account = account;
            this.mine = mine;

            Text = account.Configuration.AccountName;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 320);

            listPrincipals = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, SelectionMode = SelectionMode.MultiExtended };
            // OK, Add and Remove stay disabled until ShowEntries runs, so after a failed or
            // cancelled load nothing can be applied.
            buttonOk = new Button { Text = RenriVel.Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, Enabled = false, AutoSize = true };
            var buttonCancel = new Button { Text = RenriVel.Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            buttonAdd = new Button { Text = RenriVel.Resources.UI.Controls_base.AddName, Enabled = false, AutoSize = true };
            buttonRemove = new Button { Text = RenriVel.Resources.UI.Forms.Remove, Enabled = false, AutoSize = true };
            buttonOk.Click += ButtonOk_Click;
            buttonAdd.Click += ButtonAdd_Click;
            buttonRemove.Click += ButtonRemove_Click;

            // With right-to-left flow the first control added sits rightmost, so the row reads
            // Add, Remove, OK, Cancel from left to right.
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            buttons.Controls.Add(buttonRemove);
            buttons.Controls.Add(buttonAdd);
            Controls.Add(listPrincipals);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// async void: the subaccount branch finishes at once, while the permission branch awaits
        /// Graph and must check afterwards that the form still exists.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (!mine)
            {
                // This branch reads only the configurations already held by the account and makes
                // no server request.
                foreach (var configuration in account.MSGraphConfiguration.AccountConfigurations.OfType<MSGraphAccountConfiguration>())
                {
                    // Public folder subaccounts are not delegations.
                    if (configuration.MailboxId != null && configuration.ListedFolderIds.Length == 0)
                    {
                        entries.Add(new Entry(configuration.AccountName, configuration, null));
                    }
                }
                ShowEntries();
                return;
            }

            // Placeholder text while the request runs; ShowEntries or the error branch clears it.
            listPrincipals.Items.Add(CalDav_base.DelegationLoading);
            try
            {
                var response = await account.GraphServiceClient.Me.Calendar.CalendarPermissions.GetAsync(cancellationToken: cancellationTokenSource.Token);
                // The dialog may have been closed while the request ran, and its controls must not
                // be touched then.
                if (IsDisposed)
                {
                    return;
                }
                // The owner's own entry and the organisation's default entry cannot be removed and are no delegates.
                foreach (var permission in response?.Value ?? new List<CalendarPermission>())
                {
                    if (permission.IsRemovable == true && permission.EmailAddress?.Address != null)
                    {
                        // The list shows the name when Graph gives one, otherwise the address.
                        entries.Add(new Entry(permission.EmailAddress.Name ?? permission.EmailAddress.Address, null, permission));
                    }
                }
                ShowEntries();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                // The error replaces the list and the buttons stay disabled, so a failed load
                // cannot be applied.
                if (!IsDisposed)
                {
                    listPrincipals.Items.Clear();
                    listPrincipals.Items.Add(string.Format(CalDav_base.DelegationListError, exception.Message));
                }
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            cancellationTokenSource.Cancel();
            base.OnFormClosed(e);
        }

        private void ShowEntries()
        {
            // Sorted again on every call, so an added entry lands in its place by current-culture
            // display name.
            entries.Sort((a, b) => string.Compare(a.DisplayName, b.DisplayName, StringComparison.CurrentCulture));
            listPrincipals.Items.Clear();
            // The Entry objects themselves go into the list; their ToString supplies the text, and
            // ButtonRemove_Click reads them back from SelectedItems.
            listPrincipals.Items.AddRange(entries.ToArray());
            if (entries.Count == 0)
            {
                // This placeholder is a plain string, so the OfType<Entry> filter in
                // ButtonRemove_Click skips it if the user selects it.
                listPrincipals.Items.Add(CalDav_base.DelegationNoUsers);
            }
            buttonOk.Enabled = buttonAdd.Enabled = buttonRemove.Enabled = true;
        }

        private void ButtonAdd_Click(object? sender, EventArgs e)
        {
            using (FormInputBox dialog = new FormInputBox(RenriVel.Resources.UI.Forms.EnterEmailAddress, RenriVel.Resources.UI.Forms.EnterEmailAddress))
            {
                // A cancelled dialog or text that does not parse as an address adds nothing.
                if (dialog.ShowDialog(this) != DialogResult.OK || !RenriVel.Mail.MailAddress.TryCreateFromDisplay(dialog.Result, out RenriVel.Mail.MailAddress address) || address == null)
                {
                    return;
                }
                // An address already listed is not added twice.
                if (entries.Any(entry => string.Equals(entry.Address, address.Address, StringComparison.OrdinalIgnoreCase)))
                {
                    return;
                }
                // Address is set by hand because the constructor derives it only from a
                // configuration or a permission, and a new entry has neither.
                entries.Add(new Entry(address.ToString(), null, null) { Address = address.Address });
                ShowEntries();
            }
        }

        private void ButtonRemove_Click(object? sender, EventArgs e)
        {
            // The selection is copied before the loop, because ShowEntries clears and refills the
            // list.
            foreach (Entry entry in listPrincipals.SelectedItems.OfType<Entry>().ToList())
            {
                entries.Remove(entry);
                // Entries added in this session only leave the list.
                if (entry.Configuration != null || entry.Permission != null)
                {
                    removed.Add(entry);
                }
            }
            ShowEntries();
        }

        private void ButtonOk_Click(object? sender, EventArgs e)
        {
            // New entries are the ones with neither a configuration nor a permission, that is, the
            // ones added since the dialog opened.
            var added = entries.Where(entry => entry.Configuration == null && entry.Permission == null).ToList();
            if (!mine)
            {
                foreach (var entry in removed)
                {
                    // In this mode every removed entry came from OnLoad's configuration loop, so
                    // Configuration is set.
                    account.MSGraphConfiguration.AccountConfigurations.Remove(entry.Configuration);
                }
                foreach (var entry in added)
                {
                    // Each new address becomes a subaccount that opens that mailbox through this
                    // account, using this account's credentials through the binding UID.
                    account.MSGraphConfiguration.AccountConfigurations.Add(new MSGraphAccountConfiguration(entry.DisplayName,
                        CredentialsConfiguration.None, true, 0, CredentialsModelTypes.UseBindingAccount, new NotificationSettingCollection())
                    {
                        MailboxId = entry.Address,
                        BindingConfigurationUID = account.Configuration.ConfigurationUID,
                    });
                }
                // The dialog then closes through the button's DialogResult.
                return;
            }

            // The form's own token is cancelled when the form closes right after OK, so the requests do not take it.
            var permissions = account.GraphServiceClient.Me.Calendar.CalendarPermissions;
            // Deletions run before additions and one request at a time, so a failing request stops
            // the remaining ones.
            Program.LongOperationService.AwaitTaskAsLongOperation(CalDav_base.DelegationLoading, async (CancellationToken ct) =>
            {
                foreach (var entry in removed)
                {
                    // Removed entries here all came from the permission loop, so Permission is
                    // set.
                    await permissions[entry.Permission!.Id].DeleteAsync(cancellationToken: ct);
                }
                foreach (var entry in added)
                {
                    // Each added address receives write access to the calendar.
                    await permissions.PostAsync(new CalendarPermission
                    {
                        EmailAddress = new EmailAddress { Address = entry.Address },
                        Role = CalendarRoleType.Write,
                    }, cancellationToken: ct);
                }
                return true;
            });
        }

        /// <summary>
        /// One row of the list; a loaded row holds either the subaccount configuration or the Graph
        /// permission behind it.
        /// </summary>
        private sealed class Entry
        {
            public Entry(string displayName, MSGraphAccountConfiguration? configuration, CalendarPermission? permission)
            {
                DisplayName = displayName;
                Configuration = configuration;
                Permission = permission;
                // A loaded entry takes its address from the subaccount's MailboxId or from the
                // permission's email address.
                Address = configuration?.MailboxId ?? permission?.EmailAddress?.Address;
            }

            public string DisplayName { get; }

            public MSGraphAccountConfiguration? Configuration { get; }

            public CalendarPermission? Permission { get; }

            /// <summary>
            /// Settable so that an entry added in the dialog can carry the address typed by the
            /// user.
            /// </summary>
            public string? Address { get; set; }

            public override string ToString() => DisplayName;
        }
    }
}
