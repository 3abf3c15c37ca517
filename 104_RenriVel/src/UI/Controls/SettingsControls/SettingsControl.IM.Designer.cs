namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsIM
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsIM));
            this.tableLayoutPanel25 = new Common.UI.Controls.TableLayoutPanelEx();
            this.group_IM_IM = new Common.UI.Controls.SeparatorBox();
            this.flowLayoutPanel_Chat = new Common.UI.Controls.FlowLayoutPanelEx();
            this.check_IM_SendMessageOnEnter = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_IM_ShowQuickAnswer = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_IM_UseAutoStatusChange = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.label_IM_SetAway = new Common.UI.Controls.LabelEx();
            this.numeric_IM_AwayInterval = new Common.UI.Controls.ControlNumericUpDown();
            this.label_IM_AwayMinutes = new Common.UI.Controls.LabelEx();
            this.label_IM_SetNA = new Common.UI.Controls.LabelEx();
            this.numeric_IM_NAInterval = new Common.UI.Controls.ControlNumericUpDown();
            this.label_IM_NAMinutes = new Common.UI.Controls.LabelEx();
            this.group_IM_FileTransfers = new Common.UI.Controls.SeparatorBox();
            this.tableLayout_IM_FileTransferDir = new Common.UI.Controls.TableLayoutPanelEx();
            this.check_IM_AutoAccept = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.label_IM_IncomingFilesDirectory = new Common.UI.Controls.LabelEx();
            this.text_IM_IncomingFilesDirectory = new Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.button_IM_BrowseDir = new Common.UI.Controls.ControlButton();
            this.separatorBox1 = new Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx1 = new Common.UI.Controls.TableLayoutPanelEx();
            this.label_IM_ClearChatHistory = new Common.UI.Controls.LabelEx();
            this.button_IM_ClearChatHistory = new Common.UI.Controls.ControlButton();
            this.group_Emojis = new Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx2 = new Common.UI.Controls.TableLayoutPanelEx();
            this.check_UseChatEmojiSuggestions = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_SuggestEmojisAfterTwoCharacters = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.check_UseChatRecentEmojiSuggestions = new Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.group_E2EEncryption = new Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx3 = new Common.UI.Controls.TableLayoutPanelEx();
            this.labelRememberPassphrase = new Common.UI.Controls.LabelEx();
            this.comboBoxWithDataGrid1 = new Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayoutPanel25.SuspendLayout();
            this.group_IM_IM.SuspendLayout();
            this.flowLayoutPanel_Chat.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_IM_AwayInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_IM_NAInterval)).BeginInit();
            this.group_IM_FileTransfers.SuspendLayout();
            this.tableLayout_IM_FileTransferDir.SuspendLayout();
            this.separatorBox1.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.group_Emojis.SuspendLayout();
            this.tableLayoutPanelEx2.SuspendLayout();
            this.group_E2EEncryption.SuspendLayout();
            this.tableLayoutPanelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel25
            // 
            resources.ApplyResources(this.tableLayoutPanel25, "tableLayoutPanel25");
            this.tableLayoutPanel25.Controls.Add(this.group_IM_IM, 0, 0);
            this.tableLayoutPanel25.Controls.Add(this.group_IM_FileTransfers, 0, 1);
            this.tableLayoutPanel25.Controls.Add(this.separatorBox1, 0, 2);
            this.tableLayoutPanel25.Controls.Add(this.group_Emojis, 0, 3);
            this.tableLayoutPanel25.Controls.Add(this.group_E2EEncryption, 0, 4);
            this.tableLayoutPanel25.Name = "tableLayoutPanel25";
            // 
            // group_IM_IM
            // 
            resources.ApplyResources(this.group_IM_IM, "group_IM_IM");
            this.group_IM_IM.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
            this.group_IM_IM.Controls.Add(this.flowLayoutPanel_Chat);
            this.group_IM_IM.Name = "group_IM_IM";
            // 
            // flowLayoutPanel_Chat
            // 
            resources.ApplyResources(this.flowLayoutPanel_Chat, "flowLayoutPanel_Chat");
            this.flowLayoutPanel_Chat.Controls.Add(this.check_IM_SendMessageOnEnter);
            this.flowLayoutPanel_Chat.Controls.Add(this.check_IM_ShowQuickAnswer);
            this.flowLayoutPanel_Chat.Controls.Add(this.check_IM_UseAutoStatusChange);
            this.flowLayoutPanel_Chat.Controls.Add(this.label_IM_SetAway);
            this.flowLayoutPanel_Chat.Controls.Add(this.numeric_IM_AwayInterval);
            this.flowLayoutPanel_Chat.Controls.Add(this.label_IM_AwayMinutes);
            this.flowLayoutPanel_Chat.Controls.Add(this.label_IM_SetNA);
            this.flowLayoutPanel_Chat.Controls.Add(this.numeric_IM_NAInterval);
            this.flowLayoutPanel_Chat.Controls.Add(this.label_IM_NAMinutes);
            this.flowLayoutPanel_Chat.Name = "flowLayoutPanel_Chat";
            this.flowLayoutPanel_Chat.SetFlowBreak(this.check_IM_SendMessageOnEnter, true);
            // 
            // check_IM_SendMessageOnEnter
            // 
            resources.ApplyResources(this.check_IM_SendMessageOnEnter, "check_IM_SendMessageOnEnter");
            this.check_IM_SendMessageOnEnter.Name = "check_IM_SendMessageOnEnter";
            this.flowLayoutPanel_Chat.SetFlowBreak(this.check_IM_ShowQuickAnswer, true);
            // 
            // check_IM_ShowQuickAnswer
            // 
            resources.ApplyResources(this.check_IM_ShowQuickAnswer, "check_IM_ShowQuickAnswer");
            this.check_IM_ShowQuickAnswer.Name = "check_IM_ShowQuickAnswer";
            this.flowLayoutPanel_Chat.SetFlowBreak(this.check_IM_UseAutoStatusChange, true);
            // 
            // check_IM_UseAutoStatusChange
            // 
            resources.ApplyResources(this.check_IM_UseAutoStatusChange, "check_IM_UseAutoStatusChange");
            this.check_IM_UseAutoStatusChange.Name = "check_IM_UseAutoStatusChange";
            this.check_IM_UseAutoStatusChange.CheckedChanged += new System.EventHandler(this.check_IM_UseAutoStatusChange_CheckedChanged);
            // 
            // label_IM_SetAway
            // 
            resources.ApplyResources(this.label_IM_SetAway, "label_IM_SetAway");
            this.label_IM_SetAway.Name = "label_IM_SetAway";
            // 
            // numeric_IM_AwayInterval
            // 
            this.numeric_IM_AwayInterval.BackColor = System.Drawing.SystemColors.Control;
            this.numeric_IM_AwayInterval.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.numeric_IM_AwayInterval, "numeric_IM_AwayInterval");
            this.numeric_IM_AwayInterval.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numeric_IM_AwayInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_IM_AwayInterval.Name = "numeric_IM_AwayInterval";
            this.numeric_IM_AwayInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label_IM_AwayMinutes
            // 
            resources.ApplyResources(this.label_IM_AwayMinutes, "label_IM_AwayMinutes");
            this.flowLayoutPanel_Chat.SetFlowBreak(this.label_IM_AwayMinutes, true);
            this.label_IM_AwayMinutes.Name = "label_IM_AwayMinutes";
            // 
            // label_IM_SetNA
            // 
            resources.ApplyResources(this.label_IM_SetNA, "label_IM_SetNA");
            this.label_IM_SetNA.Name = "label_IM_SetNA";
            // 
            // numeric_IM_NAInterval
            // 
            this.numeric_IM_NAInterval.BackColor = System.Drawing.SystemColors.Control;
            this.numeric_IM_NAInterval.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            resources.ApplyResources(this.numeric_IM_NAInterval, "numeric_IM_NAInterval");
            this.numeric_IM_NAInterval.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.numeric_IM_NAInterval.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numeric_IM_NAInterval.Name = "numeric_IM_NAInterval";
            this.numeric_IM_NAInterval.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label_IM_NAMinutes
            // 
            resources.ApplyResources(this.label_IM_NAMinutes, "label_IM_NAMinutes");
            this.label_IM_NAMinutes.Name = "label_IM_NAMinutes";
            // 
            // group_IM_FileTransfers
            // 
            resources.ApplyResources(this.group_IM_FileTransfers, "group_IM_FileTransfers");
            this.group_IM_FileTransfers.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
            this.group_IM_FileTransfers.Controls.Add(this.tableLayout_IM_FileTransferDir);
            this.group_IM_FileTransfers.Name = "group_IM_FileTransfers";
            // 
            // tableLayout_IM_FileTransferDir
            // 
            resources.ApplyResources(this.tableLayout_IM_FileTransferDir, "tableLayout_IM_FileTransferDir");
            this.tableLayout_IM_FileTransferDir.Controls.Add(this.check_IM_AutoAccept, 0, 0);
            this.tableLayout_IM_FileTransferDir.Controls.Add(this.label_IM_IncomingFilesDirectory, 0, 1);
            this.tableLayout_IM_FileTransferDir.Controls.Add(this.text_IM_IncomingFilesDirectory, 1, 1);
            this.tableLayout_IM_FileTransferDir.Controls.Add(this.button_IM_BrowseDir, 2, 1);
            this.tableLayout_IM_FileTransferDir.Name = "tableLayout_IM_FileTransferDir";
            this.tableLayout_IM_FileTransferDir.SetColumnSpan(this.check_IM_AutoAccept, 3);
            // 
            // check_IM_AutoAccept
            // 
            resources.ApplyResources(this.check_IM_AutoAccept, "check_IM_AutoAccept");
            this.check_IM_AutoAccept.Name = "check_IM_AutoAccept";
            // 
            // label_IM_IncomingFilesDirectory
            // 
            resources.ApplyResources(this.label_IM_IncomingFilesDirectory, "label_IM_IncomingFilesDirectory");
            this.label_IM_IncomingFilesDirectory.Name = "label_IM_IncomingFilesDirectory";
            // 
            // text_IM_IncomingFilesDirectory
            // 
            resources.ApplyResources(this.text_IM_IncomingFilesDirectory, "text_IM_IncomingFilesDirectory");
            this.text_IM_IncomingFilesDirectory.Name = "text_IM_IncomingFilesDirectory";
            // 
            // button_IM_BrowseDir
            // 
            resources.ApplyResources(this.button_IM_BrowseDir, "button_IM_BrowseDir");
            this.button_IM_BrowseDir.Name = "button_IM_BrowseDir";
            this.button_IM_BrowseDir.Click += new System.EventHandler(this.button_IM_BrowseDir_Click);
            // 
            // separatorBox1
            // 
            resources.ApplyResources(this.separatorBox1, "separatorBox1");
            this.separatorBox1.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
            this.separatorBox1.Controls.Add(this.tableLayoutPanelEx1);
            this.separatorBox1.Name = "separatorBox1";
            // 
            // tableLayoutPanelEx1
            // 
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.label_IM_ClearChatHistory, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.button_IM_ClearChatHistory, 0, 1);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            // 
            // label_IM_ClearChatHistory
            // 
            resources.ApplyResources(this.label_IM_ClearChatHistory, "label_IM_ClearChatHistory");
            this.label_IM_ClearChatHistory.Name = "label_IM_ClearChatHistory";
            // 
            // button_IM_ClearChatHistory
            // 
            resources.ApplyResources(this.button_IM_ClearChatHistory, "button_IM_ClearChatHistory");
            this.button_IM_ClearChatHistory.Name = "button_IM_ClearChatHistory";
            this.button_IM_ClearChatHistory.Click += new System.EventHandler(this.button_IM_ClearChatHistory_Click);
            // 
            // group_Emojis
            // 
            resources.ApplyResources(this.group_Emojis, "group_Emojis");
            this.group_Emojis.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
            this.group_Emojis.Controls.Add(this.tableLayoutPanelEx2);
            this.group_Emojis.Name = "group_Emojis";
            // 
            // tableLayoutPanelEx2
            // 
            resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
            this.tableLayoutPanelEx2.Controls.Add(this.check_UseChatEmojiSuggestions, 0, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.check_SuggestEmojisAfterTwoCharacters, 0, 1);
            this.tableLayoutPanelEx2.Controls.Add(this.check_UseChatRecentEmojiSuggestions, 0, 2);
            this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            // 
            // check_UseChatEmojiSuggestions
            // 
            resources.ApplyResources(this.check_UseChatEmojiSuggestions, "check_UseChatEmojiSuggestions");
            this.check_UseChatEmojiSuggestions.Name = "check_UseChatEmojiSuggestions";
            this.check_UseChatEmojiSuggestions.CheckedChanged += new System.EventHandler(this.check_UseChatEmojiSuggestions_CheckedChanged);
            // 
            // check_SuggestEmojisAfterTwoCharacters
            // 
            resources.ApplyResources(this.check_SuggestEmojisAfterTwoCharacters, "check_SuggestEmojisAfterTwoCharacters");
            this.check_SuggestEmojisAfterTwoCharacters.Name = "check_SuggestEmojisAfterTwoCharacters";
            // 
            // check_UseChatRecentEmojiSuggestions
            // 
            resources.ApplyResources(this.check_UseChatRecentEmojiSuggestions, "check_UseChatRecentEmojiSuggestions");
            this.check_UseChatRecentEmojiSuggestions.Name = "check_UseChatRecentEmojiSuggestions";
            // 
            // group_E2EEncryption
            // 
            resources.ApplyResources(this.group_E2EEncryption, "group_E2EEncryption");
            this.group_E2EEncryption.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Box;
            this.group_E2EEncryption.Controls.Add(this.tableLayoutPanelEx3);
            this.group_E2EEncryption.Name = "group_E2EEncryption";
            // 
            // tableLayoutPanelEx3
            // 
            resources.ApplyResources(this.tableLayoutPanelEx3, "tableLayoutPanelEx3");
            this.tableLayoutPanelEx3.Controls.Add(this.labelRememberPassphrase, 0, 0);
            this.tableLayoutPanelEx3.Controls.Add(this.comboBoxWithDataGrid1, 1, 0);
            this.tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
            // 
            // labelRememberPassphrase
            // 
            resources.ApplyResources(this.labelRememberPassphrase, "labelRememberPassphrase");
            this.labelRememberPassphrase.Name = "labelRememberPassphrase";
            // 
            // comboBoxWithDataGrid1
            // 
            resources.ApplyResources(this.comboBoxWithDataGrid1, "comboBoxWithDataGrid1");
            this.comboBoxWithDataGrid1.Name = "comboBoxWithDataGrid1";
            this.comboBoxWithDataGrid1.TextEllipsis = false;
            // 
            // ControlSettingsIM
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanel25);
            this.Name = "ControlSettingsIM";
            this.tableLayoutPanel25.ResumeLayout(false);
            this.tableLayoutPanel25.PerformLayout();
            this.group_IM_IM.ResumeLayout(false);
            this.group_IM_IM.PerformLayout();
            this.flowLayoutPanel_Chat.ResumeLayout(false);
            this.flowLayoutPanel_Chat.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_IM_AwayInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numeric_IM_NAInterval)).EndInit();
            this.group_IM_FileTransfers.ResumeLayout(false);
            this.group_IM_FileTransfers.PerformLayout();
            this.tableLayout_IM_FileTransferDir.ResumeLayout(false);
            this.tableLayout_IM_FileTransferDir.PerformLayout();
            this.separatorBox1.ResumeLayout(false);
            this.separatorBox1.PerformLayout();
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.group_Emojis.ResumeLayout(false);
            this.group_Emojis.PerformLayout();
            this.tableLayoutPanelEx2.ResumeLayout(false);
            this.tableLayoutPanelEx2.PerformLayout();
            this.group_E2EEncryption.ResumeLayout(false);
            this.group_E2EEncryption.PerformLayout();
            this.tableLayoutPanelEx3.ResumeLayout(false);
            this.tableLayoutPanelEx3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel25;
        private Common.UI.Controls.SeparatorBox separatorBox1;
        private Common.UI.Controls.ControlButton button_IM_ClearChatHistory;
        private Common.UI.Controls.LabelEx label_IM_ClearChatHistory;
        private Common.UI.Controls.SeparatorBox group_IM_FileTransfers;
        private Common.UI.Controls.TableLayoutPanelEx tableLayout_IM_FileTransferDir;
        private Common.UI.Controls.ControlButton button_IM_BrowseDir;
        private Common.UI.Controls.ControlTextBox.ControlTextBox text_IM_IncomingFilesDirectory;
        private Common.UI.Controls.LabelEx label_IM_IncomingFilesDirectory;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_IM_AutoAccept;
        private Common.UI.Controls.SeparatorBox group_IM_IM;
        private Common.UI.Controls.LabelEx label_IM_SetNA;
        private Common.UI.Controls.ControlNumericUpDown numeric_IM_NAInterval;
        private Common.UI.Controls.LabelEx label_IM_NAMinutes;
        private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel_Chat;
        private Common.UI.Controls.LabelEx label_IM_SetAway;
        private Common.UI.Controls.ControlNumericUpDown numeric_IM_AwayInterval;
        private Common.UI.Controls.LabelEx label_IM_AwayMinutes;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_IM_ShowQuickAnswer;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_IM_UseAutoStatusChange;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_IM_SendMessageOnEnter;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
        private Common.UI.Controls.SeparatorBox group_Emojis;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx2;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_UseChatEmojiSuggestions;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_SuggestEmojisAfterTwoCharacters;
        private Common.UI.Controls.ControlButtons.ControlCheckBox check_UseChatRecentEmojiSuggestions;
        private Common.UI.Controls.SeparatorBox group_E2EEncryption;
        private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx3;
        private Common.UI.Controls.LabelEx labelRememberPassphrase;
        private Common.UI.Controls.ComboBoxWithDataGrid comboBoxWithDataGrid1;
    }
}
