/*
 * Edits the send options: what happens to queued messages when the application closes, delayed
 * sending, an undo-send countdown, a sound played on send, and whether messages go out at once or
 * on the synchronization interval. LoadSettings copies Program.Settings into the controls, and
 * SaveSettingsInternal maps the controls back, using index tables that must stay exact inverses of
 * each other. The combo item lists are filled by SetComboBoxItems from the constructor and Reload,
 * and they must exist before LoadSettings assigns any SelectedIndex. The two checkbox handlers
 * keep send-later and undo-send from both being on, check the licence before send-later is turned
 * on, and rebuild the send-messages combo through UpdateSendMessagesState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Licensing.Restrictions;
using RenriVel.Resources.UI;
using RenriVel.Settings;
using RenriVel.UI.Notifications;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Controls.SettingsControls
{
    /// <summary>
    /// Settings page for sending; the base class drives the loading and saving through the
    /// overrides below.
    /// </summary>
    public class ControlSettingsSend : ControlSettingsBase
    {
        #region Constructors

        public ControlSettingsSend()
        {
            this.InitializeComponent();

            // The designer creates the control without a running program, so the resource-backed
            // combo items are filled only at run time.
            if (UIUtils.DesignMode)
                return;
            
            // Create default values for UI.
            this.SetComboBoxItems();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Fallback sound name passed to FixSoundPath on load, save and browse; being public
        /// static, any code can change it for every instance.
        /// </summary>
        public static string DefaultSendMailSoundPath = "swoosh.wav";

        #endregion

        #region Methods

        /// <summary>
        /// Writes stored settings into the controls, section by section; the combos must already
        /// hold their items or the SelectedIndex assignments fail.
        /// </summary>
        public override void LoadSettings()
        {
            //
            // Send messages when closing application
            //
            this.combo_SendMessagesBeforeClose.SelectedIndex = (int)Program.Settings.SendMessagesBeforeCloseOptions;
            // The combo is editable only when the server settings allow this key.
            this.combo_SendMessagesBeforeClose.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit("SendMessagesBeforeClose");

            //
            // Send message later
            //
            SendLaterOption sendLaterOptions = Program.Settings.SendLaterOptions;

            // One chained assignment keeps the combo's Enabled state equal to the checkbox;
            // anything other than SendImmediately counts as on.
            this.check_SendLater.Checked = this.combo_SendLater.Enabled = sendLaterOptions != SendLaterOption.SendImmediately;

            if (this.check_SendLater.Checked)
            {
                // In1Minute, In2Minutes, In3Minutes, In5Minutes and In10Minutes map to combo
                // positions 0 to 4. Any other stored value throws. The table in
                // SaveSettingsInternal is the reverse and must be kept in the same order.
                switch (sendLaterOptions)
                {
                    // Not reachable here, because Checked is true only when the option differs
                    // from SendImmediately.
                    case SendLaterOption.SendImmediately:
                        throw new NotImplementedException();
                    case SendLaterOption.In1Minute:
                        this.combo_SendLater.SelectedIndex = 0;
                        break;
                    case SendLaterOption.In2Minutes:
                        this.combo_SendLater.SelectedIndex = 1;
                        break;
                    case SendLaterOption.In3Minutes:
                        this.combo_SendLater.SelectedIndex = 2;
                        break;
                    case SendLaterOption.In5Minutes:
                        this.combo_SendLater.SelectedIndex = 3;
                        break;
                    case SendLaterOption.In10Minutes:
                        this.combo_SendLater.SelectedIndex = 4;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            //
            // Undo Send
            //
            UndoSendOption undoSendOptions = Program.Settings.UndoSendOptions;

            // Same pattern as send-later: the countdown combo is enabled exactly when undo send is
            // on.
            this.check_EnableUndoSend.Checked = this.combo_UndoSend.Enabled = undoSendOptions != UndoSendOption.SendImmediately;

            if (this.check_EnableUndoSend.Checked)
            {
                // In3Seconds to In45Seconds map to combo positions 0 to 6. Any other stored value
                // throws. This must stay the inverse of the switch in SaveSettingsInternal.
                switch (undoSendOptions)
                {
                    case UndoSendOption.SendImmediately:
                        throw new NotImplementedException();
                    case UndoSendOption.In3Seconds:
                        this.combo_UndoSend.SelectedIndex = 0;
                        break;
                    case UndoSendOption.In5Seconds:
                        this.combo_UndoSend.SelectedIndex = 1;
                        break;
                    case UndoSendOption.In10Seconds:
                        this.combo_UndoSend.SelectedIndex = 2;
                        break;
                    case UndoSendOption.In15Seconds:
                        this.combo_UndoSend.SelectedIndex = 3;
                        break;
                    case UndoSendOption.In20Seconds:
                        this.combo_UndoSend.SelectedIndex = 4;
                        break;
                    case UndoSendOption.In30Seconds:
                        this.combo_UndoSend.SelectedIndex = 5;
                        break;
                    case UndoSendOption.In45Seconds:
                        this.combo_UndoSend.SelectedIndex = 6;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            //
            // Play sound when message was sent
            //
            this.check_Play_Sound.Checked = Program.Settings.PlaySoundOnSend;
            // Goes through the same FixSoundPath helper, with the same default, as Save and the
            // browse button, so the text box and the stored value are built alike.
            this.textbox_sound_path.Text = UINotificationSetting.FixSoundPath(Program.Settings.PlaySoundOnSendFilename, DefaultSendMailSoundPath);

            //
            // Send messages immediately
            //
            this.UpdateSendMessagesState();

            // Index 0 is the first item (the immediate or countdown entry) and index 1 is the
            // synchronization-interval entry. Example: SendImmediately false selects index 1.
            this.combo_SendMessages.SelectedIndex = Program.Settings.SendImmediately ? 0 : 1;
        }

        /// <summary>
        /// Reads every control back into Program.Settings; each combo index must match the item
        /// order set in SetComboBoxItems.
        /// </summary>
        public override void SaveSettingsInternal()
        {
            //
            // Send messages when closing application
            //
            Program.Settings.SendMessagesBeforeCloseOptions = (SendBeforeClose)this.combo_SendMessagesBeforeClose.SelectedIndex;
            // Only index 0 means immediate sending; index 1, or -1 with nothing selected, stores
            // false.
            Program.Settings.SendImmediately = this.combo_SendMessages.SelectedIndex == 0;

            //
            // Send message later
            //
            SendLaterOption sendLaterOption = SendLaterOption.SendImmediately;

            // With the box unchecked the option stays SendImmediately, which LoadSettings reads as
            // off. Example: checked with combo index 3 stores In5Minutes. An index outside 0 to 4,
            // including -1 for no selection, throws.
            if (this.check_SendLater.Checked)
            {
                switch (this.combo_SendLater.SelectedIndex)
                {
                    case 0:
                        sendLaterOption = SendLaterOption.In1Minute;
                        break;
                    case 1:
                        sendLaterOption = SendLaterOption.In2Minutes;
                        break;
                    case 2:
                        sendLaterOption = SendLaterOption.In3Minutes;
                        break;
                    case 3:
                        sendLaterOption = SendLaterOption.In5Minutes;
                        break;
                    case 4:
                        sendLaterOption = SendLaterOption.In10Minutes;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            Program.Settings.SendLaterOptions = sendLaterOption;

            //
            // Undo Send
            //
            UndoSendOption undoSendOption = UndoSendOption.SendImmediately;

            // Unchecked stores SendImmediately as the off value. Example: checked with index 2
            // stores In10Seconds. Any index outside 0 to 6 throws.
            if (this.check_EnableUndoSend.Checked)
            {
                switch (this.combo_UndoSend.SelectedIndex)
                {
                    case 0:
                        undoSendOption = UndoSendOption.In3Seconds;
                        break;
                    case 1:
                        undoSendOption = UndoSendOption.In5Seconds;
                        break;
                    case 2:
                        undoSendOption = UndoSendOption.In10Seconds;
                        break;
                    case 3:
                        undoSendOption = UndoSendOption.In15Seconds;
                        break;
                    case 4:
                        undoSendOption = UndoSendOption.In20Seconds;
                        break;
                    case 5:
                        undoSendOption = UndoSendOption.In30Seconds;
                        break;
                    case 6:
                        undoSendOption = UndoSendOption.In45Seconds;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }

            Program.Settings.UndoSendOptions = undoSendOption;


            //
            // Play sound when message was sent
            //
            Program.Settings.PlaySoundOnSend = this.check_Play_Sound.Checked;
            
            // Save filepath.
            Program.Settings.PlaySoundOnSendFilename = UINotificationSetting.FixSoundPath(this.textbox_sound_path.Text, DefaultSendMailSoundPath);
        }
        /// <summary>
        /// Each call builds a new map from a setting key to the controls tied to that setting, so a
        /// key's entry covers both its checkbox or label and its combo.
        /// </summary>
        protected override Dictionary<string, Control[]> GetAllowedControls()
        {
            return new Dictionary<string, Control[]>
            {
                {
                    "DontShowFormApplicationClosing", new Control[] { this.combo_SendMessagesBeforeClose }
                },
                {
                    "SendImmediately", new Control[] { this.label_SendAllMessagesWhenClosingApplication, this.combo_SendMessages }
                },
                {
                    "SendLater", new Control[] { this.check_SendLater, this.combo_SendLater }
                },
                {
                    "UndoSend", new Control[] { this.check_EnableUndoSend, this.combo_UndoSend }
                },
            };
        }

        /// <summary>
        /// Rebuilds the three fixed combo lists from resource strings, keeping each previous
        /// selection when it still fits. The order of Add calls is the contract with the switch
        /// tables in LoadSettings and SaveSettingsInternal.
        /// </summary>
        private void SetComboBoxItems()
        {
            // 
            // BEFORE CLOSING APPLICATION
            // 
            int selectedIndex = this.combo_SendMessagesBeforeClose.SelectedIndex;

            // Clearing resets the selection, which is why the index is captured first.
            this.combo_SendMessagesBeforeClose.Items.Clear();

            this.combo_SendMessagesBeforeClose.Items.Add(global::RenriVel.Resources.UI.Forms.Close_Ask);
            this.combo_SendMessagesBeforeClose.Items.Add(global::RenriVel.Resources.UI.Forms.Close_CloseImmediately);
            this.combo_SendMessagesBeforeClose.Items.Add(global::RenriVel.Resources.UI.Forms.Close_SendAndClose);

            if (selectedIndex < this.combo_SendLater.Items.Count)
                this.combo_SendMessagesBeforeClose.SelectedIndex = selectedIndex;



            // 
            // SEND LATER
            // 
            selectedIndex = this.combo_SendLater.SelectedIndex;

            this.combo_SendLater.Items.Clear();

            this.combo_SendLater.Items.Add(global::RenriVel.Resources.UI.Forms.SendLaterComboBox1Minute);
            this.combo_SendLater.Items.Add(global::RenriVel.Resources.UI.Forms.SendLaterComboBox2Minutes);
            this.combo_SendLater.Items.Add(global::RenriVel.Resources.UI.Forms.SendLaterComboBox3Minutes);
            this.combo_SendLater.Items.Add(global::RenriVel.Resources.UI.Forms.SendLaterComboBox5Minutes);
            this.combo_SendLater.Items.Add(global::RenriVel.Resources.UI.Forms.SendLaterComboBox10Minutes);

            // On the first call from the constructor the captured index is -1, which passes this
            // check and is written back, leaving nothing selected.
            if (selectedIndex < this.combo_SendLater.Items.Count)
                this.combo_SendLater.SelectedIndex = selectedIndex;



            // 
            // UNDO SEND
            // 
            selectedIndex = this.combo_UndoSend.SelectedIndex;

            this.combo_UndoSend.Items.Clear();

            // Seven entries, in the order In3Seconds through In45Seconds expected by both switch
            // tables.
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._3Seconds);
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._5Seconds);
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._10Seconds);
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._15Seconds);
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._20Seconds);
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._30Seconds);
            this.combo_UndoSend.Items.Add(global::RenriVel.Resources.UI.Forms._45Seconds);

            // Example: index 6 is restored because 6 < 7; a larger stale index is dropped.
            if (selectedIndex < this.combo_UndoSend.Items.Count)
                this.combo_UndoSend.SelectedIndex = selectedIndex;
        }

        /// <summary>
        /// Only re-creates the combo item text; stored settings are not read again here.
        /// </summary>
        public override void Reload()
        {
            this.SetComboBoxItems();
        }
        #endregion

        #region Events

        /// <summary>
        /// Turning send-later on asks the licensing manager first. If the feature is restricted,
        /// the box is unchecked again, which re-enters this handler with Checked false and takes
        /// the else branch.
        /// </summary>
        private void check_SendLater_CheckedChanged(object sender, EventArgs e)
        {
            if (this.check_SendLater.Checked &&
                Program.LicensingManager.IsFeatureRestricted(this, FeatureRestriction.RestrictedFeature.SendLater, true))
            {
                this.check_SendLater.Checked = false;
                return;
            }
            else
            {
                // Turning send-later on while undo send is on shows a notice and unchecks undo
                // send. That raises the other handler with Checked false, so no second notice
                // appears.
                this.combo_SendLater.Enabled = this.check_SendLater.Checked;

                if (this.check_EnableUndoSend.Checked && this.check_SendLater.Checked)
                {
                    MessageBox.Show(
                        this,
                        global::RenriVel.Resources.UI.Forms.UndoSendHasBeenDisabled,
                        global::RenriVel.Resources.UI.Forms.OptionDisabled,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Information);

                    this.check_EnableUndoSend.Checked = false;
                }
            }

            // Runs on every path except the restricted one, where the nested call made by the
            // uncheck has already run it.
            this.UpdateSendMessagesState();
        }

        /// <summary>
        /// Mirror of the send-later handler without a licence check: enabling undo send switches
        /// send-later off after a notice.
        /// </summary>
        private void check_EnableUndoSend_CheckedChanged(object sender, EventArgs e)
        {
            this.combo_UndoSend.Enabled = this.check_EnableUndoSend.Checked;
            // Unchecking send-later here re-enters check_SendLater_CheckedChanged with Checked
            // false, which only disables its combo and refreshes the send-messages combo.
            if (this.check_EnableUndoSend.Checked && this.check_SendLater.Checked)
            {
                MessageBox.Show(
                    this,
                    global::RenriVel.Resources.UI.Forms.SendLaterHasBeenDisabled,
                    global::RenriVel.Resources.UI.Forms.OptionDisabled,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);

                this.check_SendLater.Checked = false;
            }

            this.UpdateSendMessagesState();
        }

        /// <summary>
        /// The sound text box is read-only, so this dialog is the only way to change the path from
        /// this page.
        /// </summary>
        private void btn_select_sound_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.RestoreDirectory = true;
                // The stored text is expanded first so the dialog opens in the folder of the
                // current sound.
                dialog.InitialDirectory = Path.GetDirectoryName(UINotificationSetting.ExpandSoundPath(this.textbox_sound_path.Text));
                // A name with no extension gets ".wav". Example: "swoosh" becomes "swoosh.wav";
                // only the file part of the path is used.
                dialog.FileName = Path.GetFileName(Path.HasExtension(this.textbox_sound_path.Text) ?
                    this.textbox_sound_path.Text :
                    this.textbox_sound_path.Text + ".wav");
                dialog.CheckFileExists = true;
                dialog.CheckPathExists = true;
                dialog.Multiselect = false;
                dialog.DefaultExt = "wav";
                dialog.Filter = $"{RenriVel.Resources.UI.Forms.SoundFilesDescription}|*.wav;*.mp3;*.wma";

                // On cancel the text box keeps its old value.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.textbox_sound_path.Text = UINotificationSetting.FixSoundPath(dialog.FileName, DefaultSendMailSoundPath);
                }
            }
        }

        #endregion

        #region Methods


        /// <summary>
        /// Rebuilds combo_SendMessages so its first entry matches undo send (countdown or
        /// immediate), and hides the row while send-later is on.
        /// </summary>
        private void UpdateSendMessagesState()
        {
            // Layout is suspended so that the visibility changes and the item rebuild cause one
            // relayout, at ResumeLayout.
            this.SuspendLayout();

            // Set the correct index before remove items from list.
            if (this.check_SendLater.Checked)
            {
                // Forces the immediate entry while send-later is on; this index is captured below
                // and restored after the rebuild.
                this.combo_SendMessages.SelectedIndex = 0;

                this.label_SendMessages.Visible = this.combo_SendMessages.Visible = false;
            }
            else
            {
                // We are not using send later option so make controls visible.
                this.label_SendMessages.Visible = this.combo_SendMessages.Visible = true;
            }


            // Clearing the items resets the selection, so the index is kept in order to restore
            // it.
            int selectedIndex = this.combo_SendMessages.SelectedIndex;
            this.combo_SendMessages.Items.Clear();

            if (this.check_EnableUndoSend.Checked)
            {
                this.combo_SendMessages.Items.Add(Controls_base.ControlSettingsSendAfterUndoSendCountdown);
            }
            else
            {
                this.combo_SendMessages.Items.Add(Controls_base.ControlSettingsSendSendImmediately);
            }


            this.combo_SendMessages.Items.Add(Controls_base.ControlSettingsSendWithSynchronizationInterval);

            // The list always has two entries, so indices 0 and 1 are restored; -1 is written back
            // as no selection.
            if (selectedIndex < this.combo_SendMessages.Items.Count)
                this.combo_SendMessages.SelectedIndex = selectedIndex;

            this.ResumeLayout();
        }

        #endregion

        #region Disposing

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components can be null when no designer container was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsSend));
            this.group_Send = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutSend = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_SendAllMessagesWhenClosingApplication = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_SendMessagesBeforeClose = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.check_Play_Sound = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.textbox_sound_path = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.btn_select_sound = new RenriVel.Common.UI.Controls.ControlButton();
            this.check_EnableUndoSend = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.combo_UndoSend = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.check_SendLater = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.combo_SendLater = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.combo_SendMessages = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_SendMessages = new RenriVel.Common.UI.Controls.LabelEx();
            this.tableLayoutMain = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.controlCheckBox1 = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.group_Send.SuspendLayout();
            this.tableLayoutSend.SuspendLayout();
            this.tableLayoutMain.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Send
            // 
            resources.ApplyResources(this.group_Send, "group_Send");
            this.group_Send.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Plugin;
            this.group_Send.Controls.Add(this.tableLayoutSend);
            this.group_Send.Name = "group_Send";
            // 
            // tableLayoutSend
            // 
            resources.ApplyResources(this.tableLayoutSend, "tableLayoutSend");
            this.tableLayoutSend.Controls.Add(this.label_SendAllMessagesWhenClosingApplication, 0, 0);
            this.tableLayoutSend.Controls.Add(this.combo_SendMessagesBeforeClose, 1, 0);
            this.tableLayoutSend.Controls.Add(this.check_Play_Sound, 0, 1);
            this.tableLayoutSend.Controls.Add(this.textbox_sound_path, 1, 1);
            this.tableLayoutSend.Controls.Add(this.btn_select_sound, 2, 1);
            this.tableLayoutSend.Controls.Add(this.check_EnableUndoSend, 0, 2);
            this.tableLayoutSend.Controls.Add(this.combo_UndoSend, 1, 2);
            this.tableLayoutSend.Controls.Add(this.check_SendLater, 0, 3);
            this.tableLayoutSend.Controls.Add(this.combo_SendLater, 1, 3);
            this.tableLayoutSend.Controls.Add(this.label_SendMessages, 0, 4);
            this.tableLayoutSend.Controls.Add(this.combo_SendMessages, 1, 4);
            this.tableLayoutSend.Name = "tableLayoutSend";
            // 
            // label_SendAllMessagesWhenClosingApplication
            // 
            resources.ApplyResources(this.label_SendAllMessagesWhenClosingApplication, "label_SendAllMessagesWhenClosingApplication");
            this.label_SendAllMessagesWhenClosingApplication.Name = "label_SendAllMessagesWhenClosingApplication";
            // 
            // combo_SendMessagesBeforeClose
            // 
            this.tableLayoutSend.SetColumnSpan(this.combo_SendMessagesBeforeClose, 2);
            resources.ApplyResources(this.combo_SendMessagesBeforeClose, "combo_SendMessagesBeforeClose");
            this.combo_SendMessagesBeforeClose.Name = "combo_SendMessagesBeforeClose";
            this.combo_SendMessagesBeforeClose.TextEllipsis = false;
            // 
            // check_Play_Sound
            // 
            resources.ApplyResources(this.check_Play_Sound, "check_Play_Sound");
            this.check_Play_Sound.Name = "check_Play_Sound";
            // 
            // textbox_sound_path
            // 
            resources.ApplyResources(this.textbox_sound_path, "textbox_sound_path");
            this.textbox_sound_path.Name = "textbox_sound_path";
            this.textbox_sound_path.ReadOnly = true;
            // 
            // btn_select_sound
            // 
            resources.ApplyResources(this.btn_select_sound, "btn_select_sound");
            this.btn_select_sound.Name = "btn_select_sound";
            this.btn_select_sound.Click += new System.EventHandler(this.btn_select_sound_Click);
            // 
            // check_EnableUndoSend
            // 
            resources.ApplyResources(this.check_EnableUndoSend, "check_EnableUndoSend");
            this.check_EnableUndoSend.Name = "check_EnableUndoSend";
            this.check_EnableUndoSend.CheckedChanged += new System.EventHandler(this.check_EnableUndoSend_CheckedChanged);
            // 
            // combo_UndoSend
            // 
            this.tableLayoutSend.SetColumnSpan(this.combo_UndoSend, 2);
            resources.ApplyResources(this.combo_UndoSend, "combo_UndoSend");
            this.combo_UndoSend.Name = "combo_UndoSend";
            this.combo_UndoSend.TextEllipsis = false;
            // 
            // check_SendLater
            // 
            resources.ApplyResources(this.check_SendLater, "check_SendLater");
            this.check_SendLater.Name = "check_SendLater";
            this.check_SendLater.CheckedChanged += new System.EventHandler(this.check_SendLater_CheckedChanged);
            // 
            // combo_SendLater
            // 
            this.tableLayoutSend.SetColumnSpan(this.combo_SendLater, 2);
            resources.ApplyResources(this.combo_SendLater, "combo_SendLater");
            this.combo_SendLater.Name = "combo_SendLater";
            this.combo_SendLater.TextEllipsis = false;
            // 
            // combo_SendMessages
            // 
            this.tableLayoutSend.SetColumnSpan(this.combo_SendMessages, 2);
            resources.ApplyResources(this.combo_SendMessages, "combo_SendMessages");
            this.combo_SendMessages.Name = "combo_SendMessages";
            this.combo_SendMessages.TextEllipsis = false;
            // 
            // label_SendMessages
            // 
            resources.ApplyResources(this.label_SendMessages, "label_SendMessages");
            this.label_SendMessages.Name = "label_SendMessages";
            // 
            // tableLayoutMain
            // 
            resources.ApplyResources(this.tableLayoutMain, "tableLayoutMain");
            this.tableLayoutMain.Controls.Add(this.group_Send, 0, 0);
            this.tableLayoutMain.Name = "tableLayoutMain";
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.controlCheckBox1, 0, 0);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // controlCheckBox1
            // 
            resources.ApplyResources(this.controlCheckBox1, "controlCheckBox1");
            this.controlCheckBox1.Name = "controlCheckBox1";
            // 
            // ControlSettingsSend
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutMain);
            this.Name = "ControlSettingsSend";
            this.group_Send.ResumeLayout(false);
            this.group_Send.PerformLayout();
            this.tableLayoutSend.ResumeLayout(false);
            this.tableLayoutSend.PerformLayout();
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private RenriVel.Common.UI.Controls.SeparatorBox group_Send;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutMain;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox controlCheckBox1;
        private TableLayoutPanelEx tableLayoutSend;
        /// <summary>
        /// The item order of these combos is fixed by SetComboBoxItems and UpdateSendMessagesState,
        /// not by the designer.
        /// </summary>
        private ComboBoxWithDataGrid combo_SendMessagesBeforeClose;
        private LabelEx label_SendAllMessagesWhenClosingApplication;
        private ComboBoxWithDataGrid combo_UndoSend;
        private ControlCheckBox check_EnableUndoSend;
        private ControlCheckBox check_Play_Sound;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textbox_sound_path;
        private ControlButton btn_select_sound;
        private ComboBoxWithDataGrid combo_SendMessages;
        private ControlCheckBox check_SendLater;
        private ComboBoxWithDataGrid combo_SendLater;
        private LabelEx label_SendMessages;
    }
}
