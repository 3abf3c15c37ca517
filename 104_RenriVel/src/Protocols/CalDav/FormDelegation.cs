/*
 * Fetches from the CalDAV server the principals who delegate calendar access to this account, and
 * lets the user choose which of them become linked accounts. OnLoad starts GetDelegatesAsync with
 * a token that OnFormClosed cancels. The callback hands the result to the UI thread, where
 * ShowPrincipals fills entries and the checked list in the same order and enables OK.
 * ButtonOk_Click pairs entries and checkboxes by index to add or remove configurations in
 * account.CalDavConfiguration.AccountConfigurations. A principal counts as linked when a
 * configuration's PrincipalUri equals its UniqueId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Commands;
using CalDav_base = RenriVel.Resources.Protocols.CalDav_base;

namespace RenriVel.Protocols.CalDav
{
    /// <summary>
    /// Lists the users who share their calendars with this account, read-only or read-write, and
    /// which of them are shown as linked accounts. OK adds a linked account for each newly checked
    /// user and removes the linked accounts of the unchecked ones. OK stays disabled until the
    /// server has answered.
    /// </summary>
    internal sealed class FormDelegation : Form
    {
        private readonly CalDavAccount account;
        private readonly CheckedListBox listPrincipals;
        private readonly Button buttonOk;
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Kept parallel to listPrincipals.Items: entry i is the principal behind checkbox i, with
        /// whether that principal grants only read access.
        /// </summary>
        private readonly List<(Principal Principal, bool ReadOnly)> entries = new List<(Principal Principal, bool ReadOnly)>();

        public FormDelegation(CalDavAccount account)
        {
            this.account = account;

            Text = account.Configuration.AccountName;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new System.Drawing.Size(420, 320);

            listPrincipals = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
            // Starts disabled; ShowPrincipals enables it once entries is filled, so OK cannot act
            // while the list is still empty.
            buttonOk = new Button { Text = RenriVel.Resources.UI.Forms.Ok, DialogResult = DialogResult.OK, Enabled = false, AutoSize = true };
            var buttonCancel = new Button { Text = RenriVel.Resources.UI.Forms.Cancel, DialogResult = DialogResult.Cancel, AutoSize = true };
            // The handler runs as part of the OK click, before the modal dialog closes on its
            // DialogResult.
            buttonOk.Click += ButtonOk_Click;

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.Add(buttonCancel);
            buttons.Controls.Add(buttonOk);
            Controls.Add(listPrincipals);
            Controls.Add(buttons);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            account.GetDelegatesAsync(cancellationTokenSource.Token, (args, readOnlyPrincipals, readWritePrincipals) =>
            {
                // A failed or cancelled request leaves the list empty and OK disabled; the
                // IsDisposed test drops an answer that arrives after the form is gone.
                if (IsDisposed || args.CompletionStatus != CompletionStatus.RanToCompletion)
                {
                    return;
                }

                // The callback may run off the UI thread, so the controls are filled through
                // BeginInvoke.
                BeginInvoke(new Action(() => ShowPrincipals(readOnlyPrincipals, readWritePrincipals)));
            });
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cancelling the token tells a still-running GetDelegatesAsync that its answer is no
            // longer wanted.
            cancellationTokenSource.Cancel();
            base.OnFormClosed(e);
        }

        /// <summary>A user who grants both kinds of access is listed once, as read-write.</summary>
        private void ShowPrincipals(IList<Principal> readOnlyPrincipals, IList<Principal> readWritePrincipals)
        {
            foreach (var principal in readWritePrincipals)
            {
                entries.Add((principal, false));
            }

            // Contains uses Principal's equality. If A is in both lists and B only in the
            // read-only one, entries becomes A (read-write) and B (read-only).
            foreach (var principal in readOnlyPrincipals.Where(p => !readWritePrincipals.Contains(p)))
            {
                entries.Add((principal, true));
            }

            // Sorted by display name before any item is added, so each list index still matches
            // its entries index.
            entries.Sort((a, b) => string.Compare(a.Principal.DisplayName, b.Principal.DisplayName, StringComparison.CurrentCulture));

            foreach (var entry in entries)
            {
                string access = entry.ReadOnly ? CalDav_base.DelegationReadOnly : CalDav_base.DelegationReadWrite;
                // The box starts checked when a linked configuration already exists for the
                // principal.
                listPrincipals.Items.Add(entry.Principal.DisplayName + " (" + access + ")", FindConfiguration(entry.Principal) != null);
            }

            buttonOk.Enabled = true;
        }

        private CalDavAccountConfiguration FindConfiguration(Principal principal)
        {
            return account.CalDavConfiguration.AccountConfigurations.OfType<CalDavAccountConfiguration>().FirstOrDefault(c => c.PrincipalUri == principal.UniqueId);
        }

        /// <summary>
        /// A new linked account inherits the host and option mask, locates its address through SRV
        /// records and is bound to this account's configuration.
        /// </summary>
        private void ButtonOk_Click(object sender, EventArgs e)
        {
            for (int index = 0; index < entries.Count; index++)
            {
                var (principal, readOnly) = entries[index];
                var configuration = FindConfiguration(principal);
                // Index i of the checked list names entries[i], because both were filled from the
                // same sorted order.
                bool show = listPrincipals.GetItemChecked(index);

                // Only changes act: a checked principal without a configuration gets one, and an
                // unchecked principal with one loses it. The other two cases leave the
                // configurations as they are.
                if (show && configuration == null)
                {
                    account.CalDavConfiguration.AccountConfigurations.Add(new CalDavAccountConfiguration(
                        accountName: principal.DisplayName,
                        credentials: CredentialsConfiguration.None,
                        enabled: true,
                        host: account.CalDavConfiguration.Host,
                        accountCredentialsModel: CredentialsModelTypes.UseAccountDefaults,
                        notificationSettings: new NotificationSettingCollection(),
                        priority: 0)
                    {
                        UseSrvBootstrap = true,
                        DavOptionsMask = account.CalDavConfiguration.DavOptionsMask,
                        PrincipalUri = principal.UniqueId,
                        ReadOnly = readOnly,
                        BindingConfigurationUID = account.Configuration.ConfigurationUID,
                    });
                }
                else if (!show && configuration != null)
                {
                    // The loop walks entries, not AccountConfigurations, so removing here does not
                    // disturb the iteration.
                    account.CalDavConfiguration.AccountConfigurations.Remove(configuration);
                }
            }
        }
    }
}
