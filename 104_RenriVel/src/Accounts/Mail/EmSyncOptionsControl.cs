/*
 * A captioned box with one checkbox that controls whether an account configuration is included in
 * eM Sync. On construction it records the current inclusion state as a baseline and, while the
 * account is included, takes a snapshot of its synced state. A change to SyncServerVersion retakes
 * that snapshot. Apply hands the old state, the new state and the snapshot payload to
 * ApplyChanges, which creates, deletes or only reports a change on the server. It then resets the
 * baseline, so Modified is false again. The static helpers take their dependencies as parameters.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Sync;
using RenriVel.UI;

#nullable enable
namespace RenriVel.Accounts.Mail;

/// <summary>
/// Reusable control for including an account in eM Sync.
/// </summary>
internal sealed class EmSyncOptionsControl : SeparatorBox
{
    private readonly IAccountConfiguration accountConfiguration;
    private readonly IEmSyncSynchronizer synchronizer;

    private readonly ControlCheckBox check_IncludeInEmSync;
    /// <summary>
    /// Baseline that Modified compares the checkbox against; Apply overwrites it with the state
    /// that was actually applied.
    /// </summary>
    private bool wasIncludedInEmSync;
    /// <summary>
    /// Held only while the account is included; its payload is passed to ApplyChanges as the state
    /// before editing.
    /// </summary>
    private EmSyncAccountSnapshot? emSyncSnapshot;

    /// <summary>
    /// Reads the synchronizer and the current membership from Program.AccountManager; the internal
    /// overload takes them as arguments instead.
    /// </summary>
    public EmSyncOptionsControl(IAccountConfiguration accountConfiguration):
        this(accountConfiguration, Program.AccountManager.EmSyncSynchronizer, IsIncludedInEmSync(accountConfiguration),
             Program.AccountManager.SyncAccount is not null)
    {
    }

    internal EmSyncOptionsControl(IAccountConfiguration accountConfiguration,
        IEmSyncSynchronizer synchronizer,
        bool isIncludedInEmSync,
        bool isEmSyncAvailable)
    {
        this.accountConfiguration = accountConfiguration;
        this.synchronizer = synchronizer;

        BoxStyle = SeparatorBox.Style.Caption;
        AutoSize = true;
        AutoSizeMode = AutoSizeMode.GrowAndShrink;
        Dock = DockStyle.Top;
        Margin = new Padding(3, 6, 3, 3);
        Text = GetResourceString("group_EmSync.Text", "eM Sync");

        FlowLayoutPanelEx panel = new()
        {
            AutoSize = true,
            Dock = DockStyle.Top,
            WrapContents = false
        };

        check_IncludeInEmSync = new ControlCheckBox()
        {
            AutoSize = true,
            Margin = new Padding(3, 5, 3, 3),
            Text = GetResourceString("check_IncludeInEmSync.Text", "Include account in eM Sync")
        };

        panel.Controls.Add(check_IncludeInEmSync);
        Controls.Add(panel);

        wasIncludedInEmSync = isIncludedInEmSync;
        check_IncludeInEmSync.Checked = wasIncludedInEmSync;
        emSyncSnapshot = GetEmSyncSnapshot(wasIncludedInEmSync);
        // Hidden unless a sync account exists and the configuration is eligible, but the checkbox
        // and snapshot are still set up.
        Visible = isEmSyncAvailable && CanIncludeInEmSync(accountConfiguration);

        // Removed again in Dispose, so the configuration does not keep a reference to a disposed
        // control.
        accountConfiguration.PropertyChanged += AccountConfiguration_PropertyChanged;
    }

    public bool Modified => check_IncludeInEmSync.Checked != wasIncludedInEmSync;

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            accountConfiguration.PropertyChanged -= AccountConfiguration_PropertyChanged;
        }

        base.Dispose(disposing);
    }

    private void AccountConfiguration_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        // The handler is posted to the control's thread before the snapshot field is replaced.
        this.SafeBeginInvoke(() =>
        {
            // Only a new server version triggers a new snapshot; the inclusion baseline stays
            // unchanged.
            if (e.PropertyName == nameof(IAccountConfiguration.SyncServerVersion))
            {
                emSyncSnapshot = GetEmSyncSnapshot(wasIncludedInEmSync);
            }
        });
    }

    public void Apply(bool accountConfigurationModified, IWin32Window? owner)
    {
        bool isIncludedInEmSync = ApplyChanges(accountConfiguration, synchronizer,
            wasIncludedInEmSync, check_IncludeInEmSync.Checked,
            accountConfigurationModified,
            () => EmSyncDialogs.ShouldDeleteAccountFromServer(accountConfiguration, synchronizer, owner),
            emSyncSnapshot?.GetPayloadFor(accountConfiguration));

        // The checkbox is set to the applied result, so a declined deletion puts the check back.
        check_IncludeInEmSync.Checked = isIncludedInEmSync;
        wasIncludedInEmSync = isIncludedInEmSync;
        emSyncSnapshot = GetEmSyncSnapshot(isIncludedInEmSync);
    }

    private EmSyncAccountSnapshot? GetEmSyncSnapshot(bool isIncludedInEmSync)
    {
        return GetEmSyncSnapshot(accountConfiguration, synchronizer, isIncludedInEmSync);
    }

    internal static EmSyncAccountSnapshot? GetEmSyncSnapshot(IAccountConfiguration accountConfiguration,
        IEmSyncSynchronizer synchronizer,
        bool isIncludedInEmSync)
    {
        return isIncludedInEmSync
            ? EmSyncAccountChangeNotifier.TakeSnapshot(accountConfiguration, synchronizer)
            : null;
    }

    internal static bool IsIncludedInEmSync(IAccountConfiguration accountConfiguration)
    {
        Protocols.DravaNor.DravaNorAccount? emSyncAccount = Program.AccountManager.SyncAccount as Protocols.DravaNor.DravaNorAccount;
        return IsIncludedInEmSync(accountConfiguration, emSyncAccount?.DravaNorConfiguration.AccountsToSync
                                                        ?? []);
    }

    internal static bool IsIncludedInEmSync(IAccountConfiguration accountConfiguration,
        System.Collections.Generic.IReadOnlyCollection<Guid> accountsToSync)
    {
        // A ConfigurationUID that does not parse as a Guid is never reported as included.
        return Guid.TryParse(accountConfiguration.ConfigurationUID, out Guid syncAccountId)
               && accountsToSync.Contains(syncAccountId);
    }

    internal static bool CanIncludeInEmSync(IAccountConfiguration accountConfiguration)
    {
        // A DravaNorAccountConfiguration, or any configuration without a Guid id, cannot be
        // offered.
        return accountConfiguration is not Protocols.DravaNor.DravaNorAccountConfiguration
               && Guid.TryParse(accountConfiguration.ConfigurationUID, out _);
    }

    internal static bool ApplyChanges(IAccountConfiguration accountConfiguration,
        IEmSyncSynchronizer synchronizer,
        bool wasIncludedInEmSync,
        bool isIncludedInEmSync,
        bool accountConfigurationModified,
        Func<bool> confirmDelete,
        string? originalPayload = null)
    {
        // No change in membership means no create or delete; the configuration edit is only
        // reported, using the prior payload.
        if (isIncludedInEmSync == wasIncludedInEmSync)
        {
            EmSyncAccountChangeNotifier.NotifyAppliedAccountConfigurationChange(accountConfiguration,
                synchronizer, isIncludedInEmSync, accountConfigurationModified, originalPayload);
            return isIncludedInEmSync;
        }

        if (isIncludedInEmSync)
        {
            synchronizer.CreateOnServer(accountConfiguration);
            return true;
        }

        // Unchecking deletes the account from the server only if the user confirms. If the user
        // declines, the account stays included, the edit is reported as for an included account,
        // and true is returned.
        if (confirmDelete())
        {
            synchronizer.DeleteOnServer(accountConfiguration);
            return false;
        }

        EmSyncAccountChangeNotifier.NotifyAppliedAccountConfigurationChange(accountConfiguration,
            synchronizer, true, accountConfigurationModified, originalPayload);
        return true;
    }

    private static string GetResourceString(string name, string fallback)
    {
        return ResourceManager.GetString(name) ?? fallback;
    }

    /// <summary>
    /// Strings come from MailOptionsControl's resources; any name that is missing there falls back
    /// to the English text given at the call site.
    /// </summary>
    private static readonly ComponentResourceManager ResourceManager =
        new(typeof(MailOptionsControl));
}
