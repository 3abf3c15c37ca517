/*
 * Binds the privacy settings page to stored settings: the external image policy with its exception
 * flags, the email tracking option, the compose confirmation and avatar lookup. LoadSettings
 * copies stored values into the controls, and SaveSettingsInternal writes the controls back.
 * UpdateExternalImagesRadioButtons enables each radio's sub-options only while that radio is
 * selected and enabled. ValidateFeatureBlocked runs on changes that need the MailTracking feature
 * and undoes them while that feature is restricted. GetAllowedControls maps setting names to the
 * controls each one covers.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlButtons;

namespace RenriVel.UI.Controls.SettingsControls;

public partial class ControlSettingsPrivacy : ControlSettingsBase {

    public ControlSettingsPrivacy() {
        InitializeComponent();
    }


    #region Public Methods

    /// <summary>
    /// Reads Program.Settings, CommonSettings and ServerSettings. The three switch default branches
    /// throw for any enum value outside the handled cases.
    /// </summary>
    public override void LoadSettings() {
        var option = Program.Settings.PrivacyExternalContentOption;

        // DisplayImagesWhenTrackingNotDetected depends on the MailTracking feature. When it is restricted, the
        // stored value is shown as BlockExternalImages. The stored setting changes only if
        // the page is saved.
        if (option == Settings.PrivacyExternalContentOption.DisplayImagesWhenTrackingNotDetected &&
            Program.LicensingManager.IsFeatureRestricted(null,
                RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.MailTracking, false)) {
            // Example: a stored DisplayImagesWhenTrackingNotDetected with MailTracking restricted
            // checks radio_ExternalImages_Block instead of
            // radio_ExternalImages_DisplayUnsafeContent.
            option = Settings.PrivacyExternalContentOption.BlockExternalImages;
        }

        switch (option) {
            case Settings.PrivacyExternalContentOption.BlockExternalImages:
                radio_ExternalImages_Block.Checked = true;
                break;

            case Settings.PrivacyExternalContentOption.DisplayImagesWhenTrackingNotDetected:
                radio_ExternalImages_DisplayUnsafeContent.Checked = true;
                break;

            case Settings.PrivacyExternalContentOption.AlwaysShowExternalContent:
                radio_ExternalImages_DisplayAllUnsafeContent.Checked = true;
                break;

            default:
                throw new NotImplementedException();
        }

        // Each exception checkbox reflects one bit of a flags value. A stored Whitelist |
        // PeopleInContactList checks the first two boxes and leaves the tracking box clear.
        check_ExternalImages_Block_Whitelist.Checked =
            Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(Settings.PrivacyExternalContentBlockExceptionsOptions.Whitelist);

        check_ExternalImages_Block_ContactList.Checked =
            Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(Settings.PrivacyExternalContentBlockExceptionsOptions.PeopleInContactList);

        // While MailTracking is restricted, this box loads unchecked even if the
        // EmailTrackingDetected bit is stored. Saving the page then drops that bit from the
        // rebuilt flags.
        check_ExternalImages_Block_TrackingDetected.Checked = !Program.LicensingManager.IsFeatureRestricted(null,
                        RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.MailTracking, false) &&
                        Program.Settings.PrivacyExternalContentBlockExceptionsOptions.HasFlag(
                Settings.PrivacyExternalContentBlockExceptionsOptions.EmailTrackingDetected);

        // While MailTracking is restricted, none of the three tracking radios is checked here. The
        // unknown-value exception is only reached when the feature is available.
        if (!Program.LicensingManager.IsFeatureRestricted(null,
                RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.MailTracking, false)) {
            switch (Program.Settings.PrivacyTrackingOption) {
                case Settings.PrivacyTrackingOptions.AlwaysAsk:
                    radio_EmailTracking_AlwaysAsk.Checked = true;
                    break;

                case Settings.PrivacyTrackingOptions.AlwaysBlock:
                    radio_EmailTracking_AlwaysBlock.Checked = true;
                    break;

                case Settings.PrivacyTrackingOptions.AlwaysAllow:
                    radio_EmailTracking_AlwaysAllow.Checked = true;
                    break;

                default:
                    throw new NotImplementedException();
            }
        }

        check_ExternalImages_DisplayUnsafeContent_Whitelist.Checked =
            Program.Settings.PrivacyExternalContentDisplayWhitelistSenders;

        check_Confirmations_AskComposeBeforeDownloadingExternalContent.Checked =
            Program.Settings.AskComposeBeforeDownloadingExternalContent;
        // The checkbox keeps its loaded value but can be edited only when ServerSettings allows
        // editing this named setting. The avatar checkbox below follows the same rule.
        check_Confirmations_AskComposeBeforeDownloadingExternalContent.Enabled =
            ServerSettings.Instance.IsSettingAllowedToEdit("AskComposeBeforeDownloadingExternalContent");

        check_AvatarLookup_Enabled.Checked = CommonSettings.UseAvatarLookup;
        check_AvatarLookup_Enabled.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("UseAvatarLookup");

        // Runs after the radios are set, so the sub-option enabled states match the radio that was
        // just checked.
        UpdateExternalImagesRadioButtons();
    }

    /// <summary>
    /// Each radio group is written with independent ifs. If no radio in a group is checked, that
    /// stored option is left unchanged.
    /// </summary>
    public override void SaveSettingsInternal() {
        if (radio_ExternalImages_Block.Checked) {
            Program.Settings.PrivacyExternalContentOption = Settings.PrivacyExternalContentOption.BlockExternalImages;
        }

        if (radio_ExternalImages_DisplayUnsafeContent.Checked) {
            Program.Settings.PrivacyExternalContentOption = Settings.PrivacyExternalContentOption.DisplayImagesWhenTrackingNotDetected;
        }

        if (radio_ExternalImages_DisplayAllUnsafeContent.Checked) {
            Program.Settings.PrivacyExternalContentOption = Settings.PrivacyExternalContentOption.AlwaysShowExternalContent;
        }


        // Starts from no flags and adds one bit per checked box, so a cleared box always removes
        // its bit. Example: Whitelist and TrackingDetected checked gives Whitelist |
        // EmailTrackingDetected.
        Settings.PrivacyExternalContentBlockExceptionsOptions exceptions = 0;

        if (check_ExternalImages_Block_Whitelist.Checked) {
            exceptions |= Settings.PrivacyExternalContentBlockExceptionsOptions.Whitelist;
        }

        if (check_ExternalImages_Block_ContactList.Checked) {
            exceptions |= Settings.PrivacyExternalContentBlockExceptionsOptions.PeopleInContactList;
        }

        if (check_ExternalImages_Block_TrackingDetected.Checked) {
            exceptions |= Settings.PrivacyExternalContentBlockExceptionsOptions.EmailTrackingDetected;
        }

        Program.Settings.PrivacyExternalContentBlockExceptionsOptions = exceptions;

        // When MailTracking is restricted and no tracking radio was checked, none of these three
        // ifs runs and PrivacyTrackingOption keeps its previous value.
        if (radio_EmailTracking_AlwaysAsk.Checked) {
            Program.Settings.PrivacyTrackingOption = Settings.PrivacyTrackingOptions.AlwaysAsk;
        }

        if (radio_EmailTracking_AlwaysBlock.Checked) {
            Program.Settings.PrivacyTrackingOption = Settings.PrivacyTrackingOptions.AlwaysBlock;
        }

        if (radio_EmailTracking_AlwaysAllow.Checked) {
            Program.Settings.PrivacyTrackingOption = Settings.PrivacyTrackingOptions.AlwaysAllow;
        }

        Program.Settings.PrivacyExternalContentDisplayWhitelistSenders =
            check_ExternalImages_DisplayUnsafeContent_Whitelist.Checked;

        Program.Settings.AskComposeBeforeDownloadingExternalContent =
            check_Confirmations_AskComposeBeforeDownloadingExternalContent.Checked;

        CommonSettings.UseAvatarLookup = check_AvatarLookup_Enabled.Checked;
    }

    /// <summary>
    /// Keys are setting names. Each array lists the controls that present that setting, with all
    /// seven external-image controls grouped under one key.
    /// </summary>
    protected override Dictionary<string, Control[]> GetAllowedControls() => new Dictionary<string, Control[]>() {
        { "PrivacyExternalContent", new Control[]
            {
                radio_ExternalImages_Block,
                check_ExternalImages_Block_Whitelist,
                check_ExternalImages_Block_ContactList,
                check_ExternalImages_Block_TrackingDetected,
                radio_ExternalImages_DisplayUnsafeContent,
                check_ExternalImages_DisplayUnsafeContent_Whitelist,
                radio_ExternalImages_DisplayAllUnsafeContent
            }
        },
        { "PrivacyTracking", new Control[]
            {
                radio_EmailTracking_AlwaysAsk,
                radio_EmailTracking_AlwaysBlock,
                radio_EmailTracking_AlwaysAllow,
            }
        },
        {
            "AskComposeBeforeDownloadingExternalContent", new Control[]{
                check_Confirmations_AskComposeBeforeDownloadingExternalContent
            }
        },
        {
            "UseAvatarLookup", new Control[]{
                check_AvatarLookup_Enabled
            }
        }
    };

    #endregion Public Methods


    #region Event Handlers

    /// <summary>
    /// Opens a modal contact list over the whitelist folder's contacts, titled from resources. The
    /// using block disposes the form once the dialog closes.
    /// </summary>
    private void btn_ExternalImages_Block_ManageWhitelist_Click(object sender, EventArgs e) {
        using (var form = new Forms.FormContactItemList(Program.AccountManager.UnsafeContentWhitelistFolder.ContactItems, true) {
            Text = Resources.UI.Forms.SafeSendersFormTitle
        }) {
            form.ShowDialog(this);
        }
    }

    /// <summary>
    /// Opens the branding info URL after appending the standard query. The tracking link below does
    /// the same with its own URL.
    /// </summary>
    private void linkLabel_ExternalImages_MoreInfo_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e) {
        UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.ExternalContentInfoUrl));
    }

    private void linkLabel_EmailTracking_MoreInfo_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e) {
        UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.EmailTrackingInfoUrl));
    }

    /// <summary>
    /// Only the Block radio has this handler. The DisplayUnsafeContent radio refreshes the same
    /// states through ValidateFeatureBlocked.
    /// </summary>
    private void radio_ExternalImages_Block_CheckedChanged(object sender, EventArgs e) {
        UpdateExternalImagesRadioButtons();
    }

    /// <summary>
    /// A radio's options are enabled only when that radio is both enabled and checked. Example:
    /// with DisplayUnsafeContent checked, the three block checkboxes are disabled while the display
    /// whitelist checkbox and the manage button stay enabled.
    /// </summary>
    private void UpdateExternalImagesRadioButtons() {
        bool radio_ExternalImages_Block_Options_Enabled = radio_ExternalImages_Block.Enabled && radio_ExternalImages_Block.Checked;
        bool radio_ExternalImages_DisplayUnsafeContent_Options_Enabled = radio_ExternalImages_DisplayUnsafeContent.Enabled && radio_ExternalImages_DisplayUnsafeContent.Checked;

        check_ExternalImages_Block_Whitelist.Enabled = radio_ExternalImages_Block_Options_Enabled;
        check_ExternalImages_Block_ContactList.Enabled = radio_ExternalImages_Block_Options_Enabled;
        check_ExternalImages_Block_TrackingDetected.Enabled = radio_ExternalImages_Block_Options_Enabled;

        // The whitelist manager applies to both the blocking mode and the display-unsafe mode, so
        // either radio's options enable it.
        btn_ExternalImages_Block_ManageWhitelist.Enabled = radio_ExternalImages_Block_Options_Enabled |
                            radio_ExternalImages_DisplayUnsafeContent_Options_Enabled;

        check_ExternalImages_DisplayUnsafeContent_Whitelist.Enabled = radio_ExternalImages_DisplayUnsafeContent_Options_Enabled;
    }

    /// <summary>
    /// Refreshes dependent enabled states first, so they stay current even when the method returns
    /// early.
    /// </summary>
    private void ValidateFeatureBlocked(object sender, EventArgs e) {
        UpdateExternalImagesRadioButtons();

        // don't do anything if a button is being unchecked
        if (sender is ControlButtonBase button && !button.Checked) {
            // Unchecking never needs the feature, so only a control that has just become checked
            // is validated.
            return;
        }

        // Unlike LoadSettings, this passes the control and true to IsFeatureRestricted.
        if (Program.LicensingManager.IsFeatureRestricted(this,
            RenriVel.Licensing.Restrictions.FeatureRestriction.RestrictedFeature.MailTracking, true)) {

            if (sender is ControlRadioButton rb) {
                if (rb.Group == "ExternalImages") {
                    // Falls back to the blocking option for any external-images radio that needs
                    // the restricted feature.
                    radio_ExternalImages_Block.Checked = true;
                }
                else if (rb.Group == "EmailTracking") {
                    // Leaves every tracking radio unchecked, matching how LoadSettings shows this
                    // group when the feature is restricted.
                    radio_EmailTracking_AlwaysAsk.Checked = false;
                    radio_EmailTracking_AlwaysBlock.Checked = false;
                    radio_EmailTracking_AlwaysAllow.Checked = false;
                }
            }
            else if (sender is ControlCheckBox cb) {
                // Reverts the tracking-detected checkbox. It is the only checkbox wired to this
                // handler.
                cb.Checked = false;
            }
        }
    }

    #endregion Event Handlers
}
