/*
 * Edits four AI feature flags at two levels: global defaults held in RenriVel.Program.Settings,
 * and per-account values stored on account configurations that implement
 * IAccountConfigurationWithAISettings. LoadSettings snapshots the defaults into a working copy and
 * drops cached account copies. Picking an account refills the check boxes from that account's
 * working copy, which is read from its configuration the first time it is shown. User edits go
 * through ControlChanged into whichever copy is selected, and fillState keeps programmatic fills
 * from counting as edits. DidSettingsChange compares the working copies with freshly read stored
 * values, and SaveSettingsInternal writes them back.
 */
using RenriVel.Accounts;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    public partial class ControlSettingsAIFeatures : ControlSettingsBase
    {
        /// <summary>
        /// Wrapped in using blocks around every programmatic fill; ControlChanged checks IsFilling
        /// so check box events raised while filling are ignored.
        /// </summary>
        private readonly NotificationSettingsFillState fillState = new NotificationSettingsFillState();
        /// <summary>
        /// Working copy of the global values; GetTempSettings returns this same instance for a null
        /// account, so edits in the default view change it in place.
        /// </summary>
        private AccountAISettings defaultSettings = new AccountAISettings();
        /// <summary>
        /// Holds only accounts that have been shown since the last load, because entries are
        /// created lazily; unvisited accounts are neither compared nor saved.
        /// </summary>
        private readonly Dictionary<IAccount, AccountAISettings> accountSettings = new Dictionary<IAccount, AccountAISettings>();

        public ControlSettingsAIFeatures()
        {
            InitializeComponent();
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }

            base.Dispose(disposing);
        }


        public override void LoadSettings()
        {
            Enabled = SharedSettings.EnableArtificialIntelligence;

            using (fillState.BeginFill())
            {
                // Clearing makes every account reread its stored configuration, which discards
                // unsaved overrides from a previous load.
                accountSettings.Clear();
                defaultSettings = GetCurrentDefaultSettings();
                // A null account selects the default view, in which the boxes are two-state.
                FillSettings(null);
            }
        }

        public override bool DidSettingsChange()
        {
            // Defaults are checked first; for example, a global flag stored as false but ticked in
            // the working copy returns true here without visiting any account.
            if (!defaultSettings.CleanValuesEquals(GetCurrentDefaultSettings()))
            {
                return true;
            }

            foreach (var (account, settings) in accountSettings)
            {
                if (!settings.CleanValuesEquals(GetCurrentSettings(account)))
                {
                    return true;
                }
            }

            return false;
        }

        protected override void OnSharedSettingsValueStored(object sender, KeyValueStore.ValueStoredEventArgs e)
        {
            Enabled = SharedSettings.EnableArtificialIntelligence;
        }

        protected override bool HandleValueChanged(Control control) => false;


        public override void SaveSettingsInternal()
        {
            // Comparing with true maps a null working value to false, since the global setting has
            // no inherited third state.
            RenriVel.Program.Settings.ShowAISummarizeButton = defaultSettings.ShowAISummarizeButton == true;
            RenriVel.Program.Settings.EnableContextualReplies = defaultSettings.EnableContextualReplies == true;
            RenriVel.Program.Settings.EnableAITaskDetection = defaultSettings.EnableAITaskDetection == true;
            RenriVel.Program.Settings.EnableAIEventDetection = defaultSettings.EnableAIEventDetection == true;

            foreach (var (account, settings) in accountSettings)
            {
                // Accounts without this configuration interface are skipped; their cached copies
                // only ever hold the values read from null.
                if (account.Configuration is IAccountConfigurationWithAISettings config)
                {
                    config.ShowAISummarizeButton = settings.ShowAISummarizeButton;
                    config.EnableContextualReplies = settings.EnableContextualReplies;
                    config.EnableAITaskDetection = settings.EnableAITaskDetection;
                    config.EnableAIEventDetection = settings.EnableAIEventDetection;
                }
            }
        }

        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            return new Dictionary<string, Control[]>
            {
                { nameof(RenriVel.Settings.Settings.ShowAISummarizeButton), new Control[] { check_SummarizeButton } },
                { nameof(RenriVel.Settings.Settings.EnableContextualReplies), new Control[] { check_ContextualReplies } },
                { nameof(RenriVel.Settings.Settings.EnableAITaskDetection), new Control[] { check_TaskDetection } },
                { nameof(RenriVel.Settings.Settings.EnableAIEventDetection), new Control[] { check_EventDetection } },
            };
        }

        /// <summary>
        /// Before the control is loaded, validation passes without calling the base check.
        /// </summary>
        public override bool CheckSettings() => !IsLoaded || base.CheckSettings();


        private AccountAISettings GetTempSettings(IAccount account)
        {
            if (account == null)
            {
                return defaultSettings;
            }

            if (!accountSettings.TryGetValue(account, out var settings))
            {
                // First access snapshots the stored configuration; later edits change this cached
                // instance, which DidSettingsChange compares against a new snapshot.
                accountSettings[account] = settings = GetCurrentSettings(account);
            }

            return settings;
        }

        private static AccountAISettings GetCurrentDefaultSettings()
        {
            return new AccountAISettings
            {
                ShowAISummarizeButton = RenriVel.Program.Settings.ShowAISummarizeButton,
                EnableContextualReplies = RenriVel.Program.Settings.EnableContextualReplies,
                EnableAITaskDetection = RenriVel.Program.Settings.EnableAITaskDetection,
                EnableAIEventDetection = RenriVel.Program.Settings.EnableAIEventDetection
            };
        }

        private static AccountAISettings GetCurrentSettings(IAccount account)
        {
            // A configuration without AI settings gives a copy whose four values are all null.
            var config = account.Configuration as IAccountConfigurationWithAISettings;
            return new AccountAISettings(
                account,
                config?.ShowAISummarizeButton,
                config?.EnableContextualReplies,
                config?.EnableAITaskDetection,
                config?.EnableAIEventDetection);
        }

        private void FillSettings(IAccount account)
        {
            var tempSettings = GetTempSettings(account);
            // Only account views may leave a box indeterminate, meaning no override is stored.
            bool allowOverride = account != null;

            // Each box receives the current global working value as its DefaultChecked value, with
            // null counted as false.
            FillCheckBox(check_SummarizeButton, tempSettings.ShowAISummarizeButton, defaultSettings.ShowAISummarizeButton == true, allowOverride);
            FillCheckBox(check_ContextualReplies, tempSettings.EnableContextualReplies, defaultSettings.EnableContextualReplies == true, allowOverride);
            FillCheckBox(check_TaskDetection, tempSettings.EnableAITaskDetection, defaultSettings.EnableAITaskDetection == true, allowOverride);
            FillCheckBox(check_EventDetection, tempSettings.EnableAIEventDetection, defaultSettings.EnableAIEventDetection == true, allowOverride);
        }

        private static void FillCheckBox(ControlCheckBoxWithDefaultState checkBox, bool? value, bool defaultValue, bool allowOverride)
        {
            checkBox.AllowOverride = allowOverride;
            if (allowOverride)
            {
                checkBox.DefaultChecked = defaultValue;
                checkBox.CheckState = ToCheckState(value);
            }
            else
            {
                // In the two-state default view a null value is shown as unchecked.
                checkBox.Checked = value == true;
            }
        }

        private void accountSelector_SelectedAccountChanged(object sender, IAccount account)
        {
            using (fillState.BeginFill())
            {
                FillSettings(account);
            }
        }

        private void ControlChanged(object sender, EventArgs e)
        {
            // Without this guard, each assignment made in FillCheckBox would fire this handler and
            // overwrite the working copy with a mix of old and new box states.
            if (fillState.IsFilling)
            {
                return;
            }

            // All four boxes are read back on any single change, so the copy always mirrors the
            // whole panel.
            var tempSettings = GetTempSettings(accountSelector.SelectedAccount);
            tempSettings.ShowAISummarizeButton = GetCheckBoxValue(check_SummarizeButton);
            tempSettings.EnableContextualReplies = GetCheckBoxValue(check_ContextualReplies);
            tempSettings.EnableAITaskDetection = GetCheckBoxValue(check_TaskDetection);
            tempSettings.EnableAIEventDetection = GetCheckBoxValue(check_EventDetection);
        }

        private static bool? GetCheckBoxValue(ControlCheckBoxWithDefaultState checkBox)
        {
            // For example, an indeterminate box in an account view yields null, while in the
            // default view only Checked is read, giving true or false.
            return checkBox.AllowOverride ? ToNullableBool(checkBox.CheckState) : checkBox.Checked;
        }

        private static CheckState ToCheckState(bool? value)
        {
            // Maps true to Checked, false to Unchecked and null to Indeterminate; ToNullableBool
            // reverses it, with any other state becoming null.
            return value.HasValue ? (value.Value ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
        }

        private static bool? ToNullableBool(CheckState checkState)
        {
            switch (checkState)
            {
                case CheckState.Unchecked:
                    return false;

                case CheckState.Checked:
                    return true;

                default:
                    return null;
            }
        }


        /// <summary>
        /// Working copy of the four flags for one account, or for the defaults when Account is
        /// null; a null flag means no value is stored.
        /// </summary>
        private sealed class AccountAISettings
        {
            public AccountAISettings(IAccount account = null, bool? showAISummarizeButton = default, bool? enableContextualReplies = default, bool? enableAITaskDetection = default, bool? enableAIEventDetection = default)
            {
                Account = account;
                ShowAISummarizeButton = showAISummarizeButton;
                EnableContextualReplies = enableContextualReplies;
                EnableAITaskDetection = enableAITaskDetection;
                EnableAIEventDetection = enableAIEventDetection;
            }

            public IAccount Account { get; }

            public bool? ShowAISummarizeButton { get; set; }

            public bool? EnableContextualReplies { get; set; }

            public bool? EnableAITaskDetection { get; set; }

            public bool? EnableAIEventDetection { get; set; }


            /// <summary>
            /// Account is compared with ==, so default copies, which both have a null Account,
            /// compare equal when all four flags match.
            /// </summary>
            public bool CleanValuesEquals(AccountAISettings other)
            {
                return
                    other != null &&
                    Account == other.Account &&
                    ShowAISummarizeButton == other.ShowAISummarizeButton &&
                    EnableContextualReplies == other.EnableContextualReplies &&
                    EnableAITaskDetection == other.EnableAITaskDetection &&
                    EnableAIEventDetection == other.EnableAIEventDetection;
            }
        }
    }
}
