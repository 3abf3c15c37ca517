namespace RenriVel.UI.Controls.SettingsControls
{
	partial class ControlSettingsNotificationsMail
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsNotificationsMail));
			this.accountSelector = new RenriVel.UI.Controls.SettingsControls.ControlNotificationAccountSelector();
			this.separatorIncomingMail = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutIncomingMail = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.checkShowIncomingMailNotification = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState();
			this.checkUseCustomActionsForNewMailNotification = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState();
			this.flowLayoutMailNotificationActions = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.buttonNewMailAction1 = new RenriVel.Common.UI.Controls.ControlButton();
			this.buttonNewMailAction2 = new RenriVel.Common.UI.Controls.ControlButton();
			this.buttonNewMailAction3 = new RenriVel.Common.UI.Controls.ControlButton();
			this.buttonNewMailAction4 = new RenriVel.Common.UI.Controls.ControlButton();
			this.buttonNewMailAction5 = new RenriVel.Common.UI.Controls.ControlButton();
			this.buttonAddNewMailAction = new RenriVel.Common.UI.Controls.ControlButton();
			this.notificationBasicsIncomingMail = new RenriVel.UI.Controls.SettingsControls.ControlNotificationSettingsBasics();
			this.flowLayout_GroupNewMailNotifications = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.check_NewMailsGroupNotifications = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState();
			this.upDown_NewMailsMinGroupCount = new RenriVel.Common.UI.Controls.ControlNumericUpDown();
			this.label_NewMailsGroupNotifications = new RenriVel.Common.UI.Controls.LabelEx();
			this.check_NewMailGroupAccountsSeparately = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState();
			this.tableLayout_NewMailsOnlyForClassifications = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.check_NewMailsClassificationBlacklist = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState();
			this.comboBox_NewMailsClassificationBlacklist = new RenriVel.UI.Controls.SettingsControls.ComboBoxMailClassification();
			this.tableLayout_NewMailsOnlyForTag = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.check_NewMailsOnlyForTag = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState();
			this.comboBox_NewMailsAllowedTags = new RenriVel.UI.Controls.ComboBoxCategory();
			this.separatorWatchForReply = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.notificationBasicsWatchForReply = new RenriVel.UI.Controls.SettingsControls.ControlNotificationSettingsBasics();
			this.separatorUnsnoozedMail = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.notificationBasicsUnsnoozedMail = new RenriVel.UI.Controls.SettingsControls.ControlNotificationSettingsBasics();
			this.separatorIncomingMail.SuspendLayout();
			this.tableLayoutIncomingMail.SuspendLayout();
			this.flowLayoutMailNotificationActions.SuspendLayout();
			this.flowLayout_GroupNewMailNotifications.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDown_NewMailsMinGroupCount)).BeginInit();
			this.tableLayout_NewMailsOnlyForClassifications.SuspendLayout();
			this.tableLayout_NewMailsOnlyForTag.SuspendLayout();
			this.separatorWatchForReply.SuspendLayout();
			this.separatorUnsnoozedMail.SuspendLayout();
			this.SuspendLayout();
			// 
			// accountSelector
			// 
			resources.ApplyResources(this.accountSelector, "accountSelector");
			this.accountSelector.Name = "accountSelector";
			this.accountSelector.SelectedAccountChanged += new System.EventHandler<RenriVel.Accounts.IAccount?>(this.accountSelector_SelectedAccountChanged);
			// 
			// separatorIncomingMail
			// 
			resources.ApplyResources(this.separatorIncomingMail, "separatorIncomingMail");
			this.separatorIncomingMail.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Content;
			this.separatorIncomingMail.Controls.Add(this.tableLayoutIncomingMail);
			this.separatorIncomingMail.Name = "separatorIncomingMail";
			// 
			// tableLayoutIncomingMail
			// 
			resources.ApplyResources(this.tableLayoutIncomingMail, "tableLayoutIncomingMail");
			this.tableLayoutIncomingMail.Controls.Add(this.checkShowIncomingMailNotification, 0, 0);
			this.tableLayoutIncomingMail.Controls.Add(this.checkUseCustomActionsForNewMailNotification, 0, 1);
			this.tableLayoutIncomingMail.Controls.Add(this.flowLayoutMailNotificationActions, 0, 2);
			this.tableLayoutIncomingMail.Controls.Add(this.notificationBasicsIncomingMail, 0, 3);
			this.tableLayoutIncomingMail.Controls.Add(this.flowLayout_GroupNewMailNotifications, 0, 4);
			this.tableLayoutIncomingMail.Controls.Add(this.check_NewMailGroupAccountsSeparately, 0, 5);
			this.tableLayoutIncomingMail.Controls.Add(this.tableLayout_NewMailsOnlyForClassifications, 0, 6);
			this.tableLayoutIncomingMail.Controls.Add(this.tableLayout_NewMailsOnlyForTag, 0, 7);
			this.tableLayoutIncomingMail.Name = "tableLayoutIncomingMail";
			// 
			// checkShowIncomingMailNotification
			// 
			resources.ApplyResources(this.checkShowIncomingMailNotification, "checkShowIncomingMailNotification");
			this.checkShowIncomingMailNotification.Name = "checkShowIncomingMailNotification";
			this.checkShowIncomingMailNotification.CheckStateChanged += new System.EventHandler(this.ControlChanged);
			this.checkShowIncomingMailNotification.CheckedChanged += new System.EventHandler(this.checkShowIncomingMailNotification_CheckedChanged);
			// 
			// checkUseCustomActionsForNewMailNotification
			// 
			resources.ApplyResources(this.checkUseCustomActionsForNewMailNotification, "checkUseCustomActionsForNewMailNotification");
			this.checkUseCustomActionsForNewMailNotification.Name = "checkUseCustomActionsForNewMailNotification";
			this.checkUseCustomActionsForNewMailNotification.CheckStateChanged += new System.EventHandler(this.checkUseCustomActionsForNewMailNotification_CheckedChanged);
			// 
			// flowLayoutMailNotificationActions
			// 
			resources.ApplyResources(this.flowLayoutMailNotificationActions, "flowLayoutMailNotificationActions");
			this.flowLayoutMailNotificationActions.Controls.Add(this.buttonNewMailAction1);
			this.flowLayoutMailNotificationActions.Controls.Add(this.buttonNewMailAction2);
			this.flowLayoutMailNotificationActions.Controls.Add(this.buttonNewMailAction3);
			this.flowLayoutMailNotificationActions.Controls.Add(this.buttonNewMailAction4);
			this.flowLayoutMailNotificationActions.Controls.Add(this.buttonNewMailAction5);
			this.flowLayoutMailNotificationActions.Controls.Add(this.buttonAddNewMailAction);
			this.flowLayoutMailNotificationActions.Name = "flowLayoutMailNotificationActions";
			// 
			// buttonNewMailAction1
			// 
			resources.ApplyResources(this.buttonNewMailAction1, "buttonNewMailAction1");
			this.buttonNewMailAction1.Name = "buttonNewMailAction1";
			this.buttonNewMailAction1.Click += new System.EventHandler(this.buttonNewMailAction_Click);
			// 
			// buttonNewMailAction2
			// 
			resources.ApplyResources(this.buttonNewMailAction2, "buttonNewMailAction2");
			this.buttonNewMailAction2.Name = "buttonNewMailAction2";
			this.buttonNewMailAction2.Click += new System.EventHandler(this.buttonNewMailAction_Click);
			// 
			// buttonNewMailAction3
			// 
			resources.ApplyResources(this.buttonNewMailAction3, "buttonNewMailAction3");
			this.buttonNewMailAction3.Name = "buttonNewMailAction3";
			this.buttonNewMailAction3.Click += new System.EventHandler(this.buttonNewMailAction_Click);
			// 
			// buttonNewMailAction4
			// 
			resources.ApplyResources(this.buttonNewMailAction4, "buttonNewMailAction4");
			this.buttonNewMailAction4.Name = "buttonNewMailAction4";
			this.buttonNewMailAction4.Click += new System.EventHandler(this.buttonNewMailAction_Click);
			// 
			// buttonNewMailAction5
			// 
			resources.ApplyResources(this.buttonNewMailAction5, "buttonNewMailAction5");
			this.buttonNewMailAction5.Name = "buttonNewMailAction5";
			this.buttonNewMailAction5.Click += new System.EventHandler(this.buttonNewMailAction_Click);
			// 
			// buttonAddNewMailAction
			// 
			resources.ApplyResources(this.buttonAddNewMailAction, "buttonAddNewMailAction");
			this.buttonAddNewMailAction.Name = "buttonAddNewMailAction";
			this.buttonAddNewMailAction.Click += new System.EventHandler(this.buttonAddNewMailAction_Click);
			// 
			// notificationBasicsIncomingMail
			// 
			resources.ApplyResources(this.notificationBasicsIncomingMail, "notificationBasicsIncomingMail");
			this.notificationBasicsIncomingMail.Name = "notificationBasicsIncomingMail";
			this.notificationBasicsIncomingMail.ShowDisplayPopup = false;
			this.notificationBasicsIncomingMail.Changed += new System.EventHandler(this.ControlChanged);
			this.notificationBasicsIncomingMail.BeforeSoundFileChanged += new System.EventHandler<RenriVel.UI.Controls.SettingsControls.ControlNotificationSettingsBasics.SoundPathEventArgs>(this.notificationBasicsIncomingMail_BeforeSoundFileChanged);
			// 
			// flowLayout_GroupNewMailNotifications
			// 
			resources.ApplyResources(this.flowLayout_GroupNewMailNotifications, "flowLayout_GroupNewMailNotifications");
			this.flowLayout_GroupNewMailNotifications.Controls.Add(this.check_NewMailsGroupNotifications);
			this.flowLayout_GroupNewMailNotifications.Controls.Add(this.upDown_NewMailsMinGroupCount);
			this.flowLayout_GroupNewMailNotifications.Controls.Add(this.label_NewMailsGroupNotifications);
			this.flowLayout_GroupNewMailNotifications.Name = "flowLayout_GroupNewMailNotifications";
			// 
			// check_NewMailsGroupNotifications
			// 
			resources.ApplyResources(this.check_NewMailsGroupNotifications, "check_NewMailsGroupNotifications");
			this.check_NewMailsGroupNotifications.Name = "check_NewMailsGroupNotifications";
			this.check_NewMailsGroupNotifications.CheckedChanged += new System.EventHandler(this.check_NewMailsGroupNotifications_CheckedChanged);
			// 
			// upDown_NewMailsMinGroupCount
			// 
			this.upDown_NewMailsMinGroupCount.BackColor = System.Drawing.SystemColors.Control;
			this.upDown_NewMailsMinGroupCount.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
			resources.ApplyResources(this.upDown_NewMailsMinGroupCount, "upDown_NewMailsMinGroupCount");
			this.upDown_NewMailsMinGroupCount.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.upDown_NewMailsMinGroupCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.upDown_NewMailsMinGroupCount.Name = "upDown_NewMailsMinGroupCount";
			this.upDown_NewMailsMinGroupCount.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
			// 
			// label_NewMailsGroupNotifications
			// 
			resources.ApplyResources(this.label_NewMailsGroupNotifications, "label_NewMailsGroupNotifications");
			this.label_NewMailsGroupNotifications.Name = "label_NewMailsGroupNotifications";
			// 
			// check_NewMailGroupAccountsSeparately
			// 
			resources.ApplyResources(this.check_NewMailGroupAccountsSeparately, "check_NewMailGroupAccountsSeparately");
			this.check_NewMailGroupAccountsSeparately.Name = "check_NewMailGroupAccountsSeparately";
			// 
			// tableLayout_NewMailsOnlyForClassifications
			// 
			resources.ApplyResources(this.tableLayout_NewMailsOnlyForClassifications, "tableLayout_NewMailsOnlyForClassifications");
			this.tableLayout_NewMailsOnlyForClassifications.Controls.Add(this.check_NewMailsClassificationBlacklist, 0, 0);
			this.tableLayout_NewMailsOnlyForClassifications.Controls.Add(this.comboBox_NewMailsClassificationBlacklist, 1, 0);
			this.tableLayout_NewMailsOnlyForClassifications.Name = "tableLayout_NewMailsOnlyForClassifications";
			// 
			// check_NewMailsClassificationBlacklist
			// 
			resources.ApplyResources(this.check_NewMailsClassificationBlacklist, "check_NewMailsClassificationBlacklist");
			this.check_NewMailsClassificationBlacklist.Name = "check_NewMailsClassificationBlacklist";
			this.check_NewMailsClassificationBlacklist.CheckStateChanged += new System.EventHandler(this.check_NewMailsClassificationBlacklist_CheckStateChanged);
			// 
			// comboBox_NewMailsClassificationBlacklist
			// 
			resources.ApplyResources(this.comboBox_NewMailsClassificationBlacklist, "comboBox_NewMailsClassificationBlacklist");
			this.comboBox_NewMailsClassificationBlacklist.Name = "comboBox_NewMailsClassificationBlacklist";
			this.comboBox_NewMailsClassificationBlacklist.SelectionChanged += new System.EventHandler<System.EventArgs>(this.comboBox_NewMailsClassificationBlacklist_SelectionChanged);
			// 
			// tableLayout_NewMailsOnlyForTag
			// 
			resources.ApplyResources(this.tableLayout_NewMailsOnlyForTag, "tableLayout_NewMailsOnlyForTag");
			this.tableLayout_NewMailsOnlyForTag.Controls.Add(this.check_NewMailsOnlyForTag, 0, 0);
			this.tableLayout_NewMailsOnlyForTag.Controls.Add(this.comboBox_NewMailsAllowedTags, 1, 0);
			this.tableLayout_NewMailsOnlyForTag.Name = "tableLayout_NewMailsOnlyForTag";
			// 
			// check_NewMailsOnlyForTag
			// 
			resources.ApplyResources(this.check_NewMailsOnlyForTag, "check_NewMailsOnlyForTag");
			this.check_NewMailsOnlyForTag.Name = "check_NewMailsOnlyForTag";
			this.check_NewMailsOnlyForTag.CheckedChanged += new System.EventHandler(this.check_NewMailsOnlyForTag_CheckedChanged);
			// 
			// comboBox_NewMailsAllowedTags
			// 
			this.comboBox_NewMailsAllowedTags.DisableNoCategory = true;
			resources.ApplyResources(this.comboBox_NewMailsAllowedTags, "comboBox_NewMailsAllowedTags");
			this.comboBox_NewMailsAllowedTags.Name = "comboBox_NewMailsAllowedTags";
			this.comboBox_NewMailsAllowedTags.SelectionChanged += new System.EventHandler<System.EventArgs>(this.ControlChanged);
			// 
			// separatorWatchForReply
			// 
			resources.ApplyResources(this.separatorWatchForReply, "separatorWatchForReply");
			this.separatorWatchForReply.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Content;
			this.separatorWatchForReply.Controls.Add(this.notificationBasicsWatchForReply);
			this.separatorWatchForReply.Name = "separatorWatchForReply";
			// 
			// notificationBasicsWatchForReply
			// 
			resources.ApplyResources(this.notificationBasicsWatchForReply, "notificationBasicsWatchForReply");
			this.notificationBasicsWatchForReply.Name = "notificationBasicsWatchForReply";
			this.notificationBasicsWatchForReply.Changed += new System.EventHandler(this.ControlChanged);
			this.notificationBasicsWatchForReply.BeforeSoundFileChanged += new System.EventHandler<RenriVel.UI.Controls.SettingsControls.ControlNotificationSettingsBasics.SoundPathEventArgs>(this.notificationBasicsWatchForReply_BeforeSoundFileChanged);
			// 
			// separatorUnsnoozedMail
			// 
			resources.ApplyResources(this.separatorUnsnoozedMail, "separatorUnsnoozedMail");
			this.separatorUnsnoozedMail.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Content;
			this.separatorUnsnoozedMail.Controls.Add(this.notificationBasicsUnsnoozedMail);
			this.separatorUnsnoozedMail.Name = "separatorUnsnoozedMail";
			// 
			// notificationBasicsUnsnoozedMail
			// 
			resources.ApplyResources(this.notificationBasicsUnsnoozedMail, "notificationBasicsUnsnoozedMail");
			this.notificationBasicsUnsnoozedMail.Name = "notificationBasicsUnsnoozedMail";
			this.notificationBasicsUnsnoozedMail.Changed += new System.EventHandler(this.ControlChanged);
			this.notificationBasicsUnsnoozedMail.BeforeSoundFileChanged += new System.EventHandler<RenriVel.UI.Controls.SettingsControls.ControlNotificationSettingsBasics.SoundPathEventArgs>(this.notificationBasicsUnsnoozedMail_BeforeSoundFileChanged);
			// 
			// ControlSettingsNotificationsMail
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.separatorWatchForReply);
			this.Controls.Add(this.separatorUnsnoozedMail);
			this.Controls.Add(this.separatorIncomingMail);
			this.Controls.Add(this.accountSelector);
			this.Name = "ControlSettingsNotificationsMail";
			this.separatorIncomingMail.ResumeLayout(false);
			this.separatorIncomingMail.PerformLayout();
			this.tableLayoutIncomingMail.ResumeLayout(false);
			this.tableLayoutIncomingMail.PerformLayout();
			this.flowLayoutMailNotificationActions.ResumeLayout(false);
			this.flowLayoutMailNotificationActions.PerformLayout();
			this.flowLayout_GroupNewMailNotifications.ResumeLayout(false);
			this.flowLayout_GroupNewMailNotifications.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.upDown_NewMailsMinGroupCount)).EndInit();
			this.tableLayout_NewMailsOnlyForClassifications.ResumeLayout(false);
			this.tableLayout_NewMailsOnlyForClassifications.PerformLayout();
			this.tableLayout_NewMailsOnlyForTag.ResumeLayout(false);
			this.tableLayout_NewMailsOnlyForTag.PerformLayout();
			this.separatorWatchForReply.ResumeLayout(false);
			this.separatorWatchForReply.PerformLayout();
			this.separatorUnsnoozedMail.ResumeLayout(false);
			this.separatorUnsnoozedMail.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private SettingsControls.ControlNotificationAccountSelector accountSelector;

		private Common.UI.Controls.SeparatorBox separatorIncomingMail;

		private Common.UI.Controls.SeparatorBox separatorWatchForReply;

		private Common.UI.Controls.TableLayoutPanelEx tableLayoutIncomingMail;

		private Common.UI.Controls.FlowLayoutPanelEx flowLayoutMailNotificationActions;

		private Common.UI.Controls.TableLayoutPanelEx tableLayout_NewMailsOnlyForClassifications;

		private Common.UI.Controls.TableLayoutPanelEx tableLayout_NewMailsOnlyForTag;

		private ComboBoxMailClassification comboBox_NewMailsClassificationBlacklist;

		private ComboBoxCategory comboBox_NewMailsAllowedTags;

		private Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState check_NewMailsClassificationBlacklist;

		private Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState check_NewMailsOnlyForTag;

		private Common.UI.Controls.FlowLayoutPanelEx flowLayout_GroupNewMailNotifications;

		private Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState check_NewMailsGroupNotifications;

		private Common.UI.Controls.ControlNumericUpDown upDown_NewMailsMinGroupCount;

		private Common.UI.Controls.LabelEx label_NewMailsGroupNotifications;

		private Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState check_NewMailGroupAccountsSeparately;

		private Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState checkUseCustomActionsForNewMailNotification;
		private Common.UI.Controls.ControlButtons.ControlCheckBoxWithDefaultState checkShowIncomingMailNotification;
		private Common.UI.Controls.ControlButton buttonNewMailAction1;
		private Common.UI.Controls.ControlButton buttonNewMailAction2;
		private Common.UI.Controls.ControlButton buttonNewMailAction3;
		private Common.UI.Controls.ControlButton buttonNewMailAction4;
		private Common.UI.Controls.ControlButton buttonNewMailAction5;
		private Common.UI.Controls.ControlButton buttonAddNewMailAction;
		private ControlNotificationSettingsBasics notificationBasicsIncomingMail;
		private Common.UI.Controls.SeparatorBox separatorUnsnoozedMail;
		private ControlNotificationSettingsBasics notificationBasicsUnsnoozedMail;
		private ControlNotificationSettingsBasics notificationBasicsWatchForReply;
	}
}
