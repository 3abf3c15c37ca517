/*
 * The settings page for instant messaging, incoming file transfers, chat history, emoji
 * suggestions and how long end-to-end chat passphrases are remembered. LoadSettings copies values
 * from Program.Settings into the controls, and SaveSettingsInternal writes them back, also pushing
 * the status-change values into the running IMManager and asking the encryption key manager to
 * update passphrases. The passphrase combo box's index is cast to and from
 * PassphraseStoragePolicy, so the order of items added in SetComboBoxItems must match the enum's
 * order. The CheckedChanged handlers keep dependent controls enabled only while their parent
 * checkbox is checked.
 */
using RenriVel.IM;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenriVel.UI.FileFolderBrowserDialogEx;

namespace RenriVel.UI.Controls.SettingsControls
{
    public partial class ControlSettingsIM : ControlSettingsBase
    {
        #region Construct

        public ControlSettingsIM()
        {
            InitializeComponent();
            
            // Items are added only outside design mode; LoadSettings later sets the combo index,
            // which needs these items to exist first.
            if(!UIUtils.DesignMode)
            {
                SetComboBoxItems();
            }
        }

        #endregion

        #region Public methods
        
        /// <summary>
        /// Reloads the settings control.
        /// </summary>
        public override void Reload()
        {
            // Rebuilding the items re-reads the resource strings while SetComboBoxItems keeps the
            // current selection.
            SetComboBoxItems();
        }

        public override void LoadSettings()
        {
            //InstantMessaging section.
            check_IM_UseAutoStatusChange.Checked = Program.Settings.AutoStatusChanging;
            // Called explicitly so the enabled states are applied even if setting Checked raised
            // no CheckedChanged event.
            setAutomaticStatusChange();

            // The designer limits both intervals to the range 1 to 60.
            numeric_IM_AwayInterval.Value = Program.Settings.AutoAwayInterval;
            numeric_IM_NAInterval.Value = Program.Settings.AutoNAInterval;            
            check_IM_ShowQuickAnswer.Checked = Program.Settings.ShowQuickAnswerInNotification;            
            // The Downloads path is passed to the getter, and a null result is shown as an empty
            // text box.
            text_IM_IncomingFilesDirectory.Text = Program.Settings.GetIncomingFilesDir(Utils.Utils.GetDownloadsPath()) ?? string.Empty;
            
            check_IM_AutoAccept.Checked = Program.Settings.AutoAcceptIncomingFiles;
            check_IM_SendMessageOnEnter.Checked = Program.Settings.SendMessageOnEnter;

            //Emojis
            check_UseChatEmojiSuggestions.Checked = Program.Settings.UseChatEmojiSuggestions;
            check_SuggestEmojisAfterTwoCharacters.Checked = Program.Settings.ChatEmojiSuggestionsRequireTwoCharacters;
            // The two sub-options are editable only while emoji suggestions are on, the same rule
            // the CheckedChanged handler applies.
            check_SuggestEmojisAfterTwoCharacters.Enabled = check_UseChatEmojiSuggestions.Checked;
            check_UseChatRecentEmojiSuggestions.Checked = Program.Settings.UseChatRecentEmojiSuggestions;
            check_UseChatRecentEmojiSuggestions.Enabled = check_UseChatEmojiSuggestions.Checked;

            // The stored policy's numeric value is used directly as the item index, so policy
            // value 2 selects the third item added in SetComboBoxItems.
            comboBoxWithDataGrid1.SelectedIndex = (int)Program.Settings.ChatEndToEndPassphraseRemember;
        }

        public override void SaveSettingsInternal()
        {
            Program.Settings.AutoStatusChanging = check_IM_UseAutoStatusChange.Checked;
            // The numeric boxes step by 1, so converting their decimal values to int gives whole
            // numbers.
            Program.Settings.AutoAwayInterval = System.Convert.ToInt32(numeric_IM_AwayInterval.Value);
            Program.Settings.AutoNAInterval = System.Convert.ToInt32(numeric_IM_NAInterval.Value);
            Program.Settings.ShowQuickAnswerInNotification = check_IM_ShowQuickAnswer.Checked;
            Program.Settings.AutoAcceptIncomingFiles = check_IM_AutoAccept.Checked;

            Program.Settings.SetIncomingFilesDir(text_IM_IncomingFilesDirectory.Text);
            Program.Settings.SendMessageOnEnter = check_IM_SendMessageOnEnter.Checked;

            // Besides being saved, the same three values go to the live status changer so they
            // take effect in the running session.
            IMManager.Instance.AutomaticStatusChanger.UseAutoStatusChanging = check_IM_UseAutoStatusChange.Checked;
            IMManager.Instance.AutomaticStatusChanger.AwayStatusChangeInterval = System.Convert.ToInt32(numeric_IM_AwayInterval.Value);
            IMManager.Instance.AutomaticStatusChanger.NAStatusChangeInterval = System.Convert.ToInt32(numeric_IM_NAInterval.Value);

            //Emojis.
            Program.Settings.UseChatEmojiSuggestions = check_UseChatEmojiSuggestions.Checked;
            Program.Settings.ChatEmojiSuggestionsRequireTwoCharacters = check_SuggestEmojisAfterTwoCharacters.Checked;
            Program.Settings.UseChatRecentEmojiSuggestions = check_UseChatRecentEmojiSuggestions.Checked;

            //Encryption settings.
            var manager = Program.EndToEndEncryptionKeyManager;
            // The selected index is cast back to the policy enum, mirroring LoadSettings, and is
            // stored before the key manager is asked to update passphrases.
            Program.Settings.ChatEndToEndPassphraseRemember = (RenriVel.Security.PassphraseStoragePolicy)comboBoxWithDataGrid1.SelectedIndex;
            manager.UpdateChatEndToEndPassphrases();
        }

        /// <summary>
        /// Gets controls which this settings control modifies.
        /// </summary>
        /// <returns>Dictionary where setting name is the key.</returns>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            // Maps each setting name to the controls that edit it; the two interval names are the
            // same keys setAutomaticStatusChange checks with IsSettingAllowedToEdit. Emoji and
            // passphrase settings are not in the map.
            Dictionary<string, Control[]> controls = new Dictionary<string, Control[]>();
            controls.Add("AutoAcceptIncomingFiles", new Control[] { check_IM_AutoAccept });
            controls.Add("AutoAwayInterval", new Control[] { numeric_IM_AwayInterval });
            controls.Add("AutoNAInterval", new Control[] { numeric_IM_NAInterval });
            controls.Add("AutoStatusChanging", new Control[] { check_IM_UseAutoStatusChange });
            controls.Add("SendMessageOnEnter", new Control[] { check_IM_SendMessageOnEnter });
            controls.Add("ShowQuickAnswerInNotification", new Control[] { check_IM_ShowQuickAnswer });
            return controls;
        }

        #endregion

        #region Private methods

        private void SetComboBoxItems()
        {
            // Clear resets the selection, so it is saved first. On the first call from the
            // constructor it is -1, and because -1 is less than 4 it is assigned back, leaving
            // nothing selected.
            int selectionIndex = this.comboBoxWithDataGrid1.SelectedIndex;

            this.comboBoxWithDataGrid1.Items.Clear();
            this.comboBoxWithDataGrid1.Items.Add(global::RenriVel.Resources.UI.Forms.UntilApplicationExit);
            this.comboBoxWithDataGrid1.Items.Add(global::RenriVel.Resources.UI.Forms.For5Minutes);
            this.comboBoxWithDataGrid1.Items.Add(global::RenriVel.Resources.UI.Forms.Never);
            this.comboBoxWithDataGrid1.Items.Add(global::RenriVel.Resources.UI.Forms.SaveCertificatePasswordForever);

            // The old index is restored only if it still fits the new item count.
            if(selectionIndex < comboBoxWithDataGrid1.Items.Count)
            {
                comboBoxWithDataGrid1.SelectedIndex = selectionIndex;
            }
        }

        #endregion

        #region UI Events

        private void check_IM_UseAutoStatusChange_CheckedChanged(object sender, EventArgs e)
        {
            setAutomaticStatusChange();
        }

        private void setAutomaticStatusChange()
        {
            // The interval boxes are toggled only when the server allows editing them; otherwise
            // their Enabled state is left as it is, while the labels always follow the checkbox.
            if (ServerSettings.Instance.IsSettingAllowedToEdit("AutoAwayInterval"))
                numeric_IM_AwayInterval.Enabled = check_IM_UseAutoStatusChange.Checked;

            if (ServerSettings.Instance.IsSettingAllowedToEdit("AutoNAInterval"))
                numeric_IM_NAInterval.Enabled = check_IM_UseAutoStatusChange.Checked;

            label_IM_SetAway.Enabled = label_IM_SetNA.Enabled =
                label_IM_NAMinutes.Enabled = label_IM_AwayMinutes.Enabled = check_IM_UseAutoStatusChange.Checked;
        }

        private void button_IM_BrowseDir_Click(object sender, EventArgs e)
        {
            // The dialog opens at the current path, and the text box changes only when the user
            // confirms with OK.
            using (var folderDialog = new FolderBrowserDialogEx())
            {
                folderDialog.SelectedPath = text_IM_IncomingFilesDirectory.Text;

                if (folderDialog.ShowDialog() == DialogResult.OK)
                {
                    this.text_IM_IncomingFilesDirectory.Text = folderDialog.SelectedPath;
                }
            }
        }

        private void button_IM_ClearChatHistory_Click(object sender, EventArgs e)
        {
            // The history is deleted only after a Yes answer, followed by a message saying it was
            // cleared.
            if (Common.UI.MessageBox.Show(this.ParentForm, global::RenriVel.Resources.UI.Forms.AreYouSureYouWantToClearChatHistory,
                            global::RenriVel.Resources.UI.Forms.ClearChatHistory, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) ==
                            DialogResult.Yes)
            {
                IMManager.Instance.DeleteMessageHistory();
                Common.UI.MessageBox.Show(global::RenriVel.Resources.UI.Forms.ChatHistoryHasBeenCleared, global::RenriVel.Resources.UI.Forms.ClearChatHistory, MessageBoxButtons.OK);
            }
        }

        private void check_UseChatEmojiSuggestions_CheckedChanged(object sender, EventArgs e)
        {
            // Both sub-option checkboxes are enabled or disabled together; their checked values
            // are kept either way.
            check_SuggestEmojisAfterTwoCharacters.Enabled = check_UseChatRecentEmojiSuggestions.Enabled = check_UseChatEmojiSuggestions.Checked;
        }
        #endregion
    }
}
