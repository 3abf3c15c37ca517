/*
 * Settings page for how long a PGP passphrase is kept, which PGP message format is used, and
 * whether the encryption page appears during account setup. Both combo lists are filled at run
 * time by setComboBoxItems, first in the constructor and again on Reload. LoadSettings turns the
 * stored values into list positions, and SaveSettingsInternal writes the positions back. The order
 * in which items are added therefore decides the value each choice stores.
 */
using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Resources.UI;
using RenriVel.Security;
using System;

namespace RenriVel.UI.Controls.SettingsControls;

/// <summary>
///     Controls for configuration of signing and encryption settings.
/// </summary>
public partial class ControlSettingsSigningEncryption : ControlSettingsBase
{
    #region constants

    /// <summary>
    ///     <c>Default</c> value for the <see cref="Program.Settings.SigningEncryptionEnabled" /> setting.
    /// </summary>
    public const bool DefaultSigningEncryptionEnabled = true;

    /// <summary>
    ///     Name of the <c>'ShowEncryptionPageDuringAccountSetup'</c> setting.
    /// </summary>
    public const string SettingsShowEncryptionPageDuringAccountSetup = "ShowEncryptionPageDuringAccountSetup";

    #endregion

    /// <summary>
    ///     Constructor.
    /// </summary>
    public ControlSettingsSigningEncryption()
    {
        InitializeComponent();

        // In designer mode the lists are left empty, so they are only filled when the program
        // runs.
        if (!UIUtils.DesignMode)
        {
            setComboBoxItems();
        }
    }

    #region method LoadSettings

    /// <inheritdoc />
    public override void LoadSettings()
    {
        base.LoadSettings();

        // The stored value is clamped to the last item so that a value too large for the list
        // cannot select past its end; for example, a stored policy of 7 with 4 items gives index
        // 3.
        combo_Signing_PassphraseRemember.SelectedIndex =
            Math.Min(combo_Signing_PassphraseRemember.Items.Count - 1, (int)Program.Settings.PGPPassphraseRemember);

        combo_Signing_PGPFormat.SelectedIndex =
            Math.Min(combo_Signing_PGPFormat.Items.Count - 1, Program.Settings.PGPFormat);

        check_Signing_ShowEncryptionPageDuringAccountSetup.Checked = Program.Settings.ShowEncryptionPageDuringAccountSetup;

        // Only the two combos are gated here by the server settings; the checkbox is instead
        // listed in GetAllowedControls.
        combo_Signing_PassphraseRemember.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.PGPPassphraseRemember));
        combo_Signing_PGPFormat.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(nameof(Program.Settings.PGPFormat));
    }

    /// <inheritdoc />
    protected override System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control[]> GetAllowedControls()
    {
        var controls = new System.Collections.Generic.Dictionary<string, System.Windows.Forms.Control[]>();

        // Pairs the setting name with the checkbox it governs; it is the only entry in the
        // returned map.
        controls.Add(SettingsShowEncryptionPageDuringAccountSetup, [check_Signing_ShowEncryptionPageDuringAccountSetup]);

        return controls;
    }

    #endregion

    #region method SaveSettingsInternal

    /// <inheritdoc />
    public override void SaveSettingsInternal()
    {
        // The index is cast straight to the enum, so index 2 (the "Never" item) is saved as policy
        // value 2.
        Program.Settings.PGPPassphraseRemember = (PassphraseStoragePolicy)combo_Signing_PassphraseRemember.SelectedIndex;
        Program.Settings.PGPFormat = combo_Signing_PGPFormat.SelectedIndex;
        Program.Settings.ShowEncryptionPageDuringAccountSetup = check_Signing_ShowEncryptionPageDuringAccountSetup.Checked;
    }

    #endregion

    #region method Reload

    /// <inheritdoc />
    public override void Reload()
    {
        setComboBoxItems();
    }

    #region Utilities

    private void setComboBoxItems()
    {
        // Keeps the current choice, because clearing the items would otherwise drop the selection
        // when the lists are rebuilt.
        int selectedIndex = combo_Signing_PassphraseRemember.SelectedIndex;

        combo_Signing_PassphraseRemember.Items.Clear();
        combo_Signing_PassphraseRemember.Items.Add(global::RenriVel.Resources.UI.Forms.UntilApplicationExit);
        combo_Signing_PassphraseRemember.Items.Add(global::RenriVel.Resources.UI.Forms.For5Minutes);
        combo_Signing_PassphraseRemember.Items.Add(global::RenriVel.Resources.UI.Forms.Never);
        combo_Signing_PassphraseRemember.Items.Add(global::RenriVel.Resources.UI.Forms.SaveCertificatePasswordForever);

        // Restores the old index only if it still fits the new list; an index of -1 (nothing
        // selected) passes this check and is restored as no selection.
        if (selectedIndex < combo_Signing_PassphraseRemember.Items.Count)
        {
            combo_Signing_PassphraseRemember.SelectedIndex = selectedIndex;
        }

        // The same keep, rebuild and restore steps are repeated for the format list, whose index
        // is saved as PGPFormat.
        selectedIndex = combo_Signing_PGPFormat.SelectedIndex;


        combo_Signing_PGPFormat.Items.Clear();
        combo_Signing_PGPFormat.Items.Add(global::RenriVel.Resources.UI.Forms.AutoSelectPgpMime);
        combo_Signing_PGPFormat.Items.Add(global::RenriVel.Resources.UI.Forms.OnlyUsePgpMime);
        combo_Signing_PGPFormat.Items.Add(global::RenriVel.Resources.UI.Forms.OnlyUseInlinePgp);

        if (selectedIndex < combo_Signing_PGPFormat.Items.Count)
        {
            combo_Signing_PGPFormat.SelectedIndex = selectedIndex;
        }
    }

    #endregion

    #endregion

    #region Event handling

    /// <summary>
    /// Index 3 is the fourth item added, the one for saving the password forever, so choosing it
    /// brings up a warning; the choice itself is kept.
    /// </summary>
    private void combo_Signing_PassphraseRemember_SelectionChangeCommitted(object sender, EventArgs e)
    {
        if (combo_Signing_PassphraseRemember.SelectedIndex == 3)
        {
            RenriVel.Common.UI.MessageBox.Show(ParentForm, global::RenriVel.Resources.UI.Forms.SaveCertificatePasswordForeverMessage, string.Empty,
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

        }
    }

    #endregion
}
