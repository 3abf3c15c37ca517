namespace RenriVel.UI.Forms
{
	partial class FormAutomaticReplies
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAutomaticReplies));
			this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.labelAccount = new RenriVel.Common.UI.Controls.LabelEx();
			this.stripButtonAccounts = new RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonAutomaticRepliesAccounts();
			this.checkAutomaticReplies = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.flowLayoutPanelBaseSetting = new System.Windows.Forms.FlowLayoutPanel();
			this.labelOptions = new RenriVel.Common.UI.Controls.LabelEx();
			this.comboBoxOptions = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.controlNumericTextBox = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.labelNumericTextBox = new RenriVel.Common.UI.Controls.LabelEx();
			this.checkBoxRespondOnlyToMe = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.flowLayoutPanelSpecificDates = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.checkBoxUseSpecificDate = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.checkBoxUseSpecificEndDate = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.labelFirstDay = new RenriVel.Common.UI.Controls.LabelEx();
			this.tableLayoutPaneDateFrom = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.dateFirstDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.timeFirstDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.labelLastDay = new RenriVel.Common.UI.Controls.LabelEx();
			this.tableLayoutPanelDateTo = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.dateLastDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.timeLastDate = new RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker();
			this.labelSubject = new RenriVel.Common.UI.Controls.LabelEx();
			this.textSubject = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			this.labelMessage = new RenriVel.Common.UI.Controls.LabelEx();
			this.textMessage = new RenriVel.UI.Controls.controlMessageEditor();
			this.checkBoxSendToExternalSenders = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.tableLayoutPanelExternalOptions = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radioButtonAllExternalSenders = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.radioButtonExternalSendersInContactList = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.radioButtonSpecificMessageOutsideMyOrganisation = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.tableLayoutExternalMessage = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.labelExternalMessage = new RenriVel.Common.UI.Controls.LabelEx();
			this.textExternalMessage = new RenriVel.UI.Controls.controlMessageEditor();
			this.checkBoxDeleteOriginalMessage = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.flowLayoutPanelButtons = new RenriVel.Common.UI.Controls.OkSaveCancelFlowLayoutPanel();
			this.stripButtonCancel = new RenriVel.Common.UI.Controls.ControlButton();
			this.stripButtonOk = new RenriVel.Common.UI.Controls.ControlButton();
			this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
			this.checkBoxRespondOnlyToFriends = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.checkBoxRespondOnlyToLocalUsers = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.tableLayoutPanel.SuspendLayout();
			this.flowLayoutPanelBaseSetting.SuspendLayout();
			this.flowLayoutPanelSpecificDates.SuspendLayout();
			this.tableLayoutPaneDateFrom.SuspendLayout();
			this.tableLayoutPanelDateTo.SuspendLayout();
			this.tableLayoutPanelExternalOptions.SuspendLayout();
			this.tableLayoutExternalMessage.SuspendLayout();
			this.flowLayoutPanelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.labelAccount, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.stripButtonAccounts, 1, 0);
			this.tableLayoutPanel.Controls.Add(this.checkAutomaticReplies, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelBaseSetting, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.checkBoxRespondOnlyToMe, 0, 3);
			this.tableLayoutPanel.Controls.Add(this.checkBoxRespondOnlyToFriends, 0, 4);
			this.tableLayoutPanel.Controls.Add(this.checkBoxRespondOnlyToLocalUsers, 0, 5);
			this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelSpecificDates, 0, 6);
			this.tableLayoutPanel.Controls.Add(this.labelFirstDay, 0, 7);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutPaneDateFrom, 1, 7);
			this.tableLayoutPanel.Controls.Add(this.labelLastDay, 0, 8);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelDateTo, 1, 8);
			this.tableLayoutPanel.Controls.Add(this.labelSubject, 0, 9);
			this.tableLayoutPanel.Controls.Add(this.textSubject, 1, 9);
			this.tableLayoutPanel.Controls.Add(this.labelMessage, 0, 10);
			this.tableLayoutPanel.Controls.Add(this.textMessage, 1, 10);
			this.tableLayoutPanel.Controls.Add(this.checkBoxSendToExternalSenders, 0, 11);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutPanelExternalOptions, 1, 12);
			this.tableLayoutPanel.Controls.Add(this.tableLayoutExternalMessage, 1, 13);
			this.tableLayoutPanel.Controls.Add(this.checkBoxDeleteOriginalMessage, 0, 14);
			this.tableLayoutPanel.Controls.Add(this.flowLayoutPanelButtons, 1, 15);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// labelAccount
			// 
			resources.ApplyResources(this.labelAccount, "labelAccount");
			this.labelAccount.Name = "labelAccount";
			// 
			// stripButtonAccounts
			// 
			this.stripButtonAccounts.AllowImageInvert = false;
			this.stripButtonAccounts.CanUseNativeControl = false;
			this.stripButtonAccounts.DropDownSplit = false;
			resources.ApplyResources(this.stripButtonAccounts, "stripButtonAccounts");
			this.stripButtonAccounts.Name = "stripButtonAccounts";
			this.stripButtonAccounts.NoAccountImage = null;
			this.stripButtonAccounts.TextAlignment = System.Windows.Forms.HorizontalAlignment.Left;
			this.stripButtonAccounts.DropDownOpening += new System.ComponentModel.CancelEventHandler(this.stripButtonAccounts_DropDownOpening);
			// 
			// checkAutomaticReplies
			// 
			this.tableLayoutPanel.SetColumnSpan(this.checkAutomaticReplies, 2);
			resources.ApplyResources(this.checkAutomaticReplies, "checkAutomaticReplies");
			this.checkAutomaticReplies.Name = "checkAutomaticReplies";
			this.checkAutomaticReplies.CheckedChanged += new System.EventHandler(this.checkAutomaticReplies_CheckedChanged);
			// 
			// flowLayoutPanelBaseSetting
			// 
			resources.ApplyResources(this.flowLayoutPanelBaseSetting, "flowLayoutPanelBaseSetting");
			this.tableLayoutPanel.SetColumnSpan(this.flowLayoutPanelBaseSetting, 2);
			this.flowLayoutPanelBaseSetting.Controls.Add(this.labelOptions);
			this.flowLayoutPanelBaseSetting.Controls.Add(this.comboBoxOptions);
			this.flowLayoutPanelBaseSetting.Controls.Add(this.controlNumericTextBox);
			this.flowLayoutPanelBaseSetting.Controls.Add(this.labelNumericTextBox);
			this.flowLayoutPanelBaseSetting.Name = "flowLayoutPanelBaseSetting";
			// 
			// labelOptions
			// 
			resources.ApplyResources(this.labelOptions, "labelOptions");
			this.labelOptions.Name = "labelOptions";
			// 
			// comboBoxOptions
			// 
			resources.ApplyResources(this.comboBoxOptions, "comboBoxOptions");
			this.comboBoxOptions.Name = "comboBoxOptions";
			this.comboBoxOptions.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.ComboBoxOptions_SelectedIndexChanged);
			// 
			// controlNumericTextBox
			// 
			resources.ApplyResources(this.controlNumericTextBox, "controlNumericTextBox");
			this.controlNumericTextBox.Name = "controlNumericTextBox";
			this.controlNumericTextBox.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.controlNumericTextBox_TextChanged);
			// 
			// labelNumericTextBox
			// 
			resources.ApplyResources(this.labelNumericTextBox, "labelNumericTextBox");
			this.labelNumericTextBox.Name = "labelNumericTextBox";
			// 
			// checkBoxRespondOnlyToMe
			// 
			this.tableLayoutPanel.SetColumnSpan(this.checkBoxRespondOnlyToMe, 2);
			resources.ApplyResources(this.checkBoxRespondOnlyToMe, "checkBoxRespondOnlyToMe");
			this.checkBoxRespondOnlyToMe.Name = "checkBoxRespondOnlyToMe";
			this.checkBoxRespondOnlyToMe.CheckedChanged += new System.EventHandler(this.checkBoxRespondOnlyToMe_CheckedChanged);
			// 
			// checkBoxRespondOnlyToFriends
			// 
			this.tableLayoutPanel.SetColumnSpan(this.checkBoxRespondOnlyToFriends, 2);
			resources.ApplyResources(this.checkBoxRespondOnlyToFriends, "checkBoxRespondOnlyToFriends");
			this.checkBoxRespondOnlyToFriends.Name = "checkBoxRespondOnlyToFriends";
			this.checkBoxRespondOnlyToFriends.CheckedChanged += new System.EventHandler(this.checkBoxRespondOnlyToFriends_CheckedChanged);
			// 
			// checkBoxRespondOnlyToLocalUsers
			// 
			this.tableLayoutPanel.SetColumnSpan(this.checkBoxRespondOnlyToLocalUsers, 2);
			resources.ApplyResources(this.checkBoxRespondOnlyToLocalUsers, "checkBoxRespondOnlyToLocalUsers");
			this.checkBoxRespondOnlyToLocalUsers.Name = "checkBoxRespondOnlyToLocalUsers";
			this.checkBoxRespondOnlyToLocalUsers.CheckedChanged += new System.EventHandler(this.checkBoxRespondOnlyToLocalUsers_CheckedChanged);
			// 
			// flowLayoutPanelSpecificDates
			// 
			resources.ApplyResources(this.flowLayoutPanelSpecificDates, "flowLayoutPanelSpecificDates");
			this.tableLayoutPanel.SetColumnSpan(this.flowLayoutPanelSpecificDates, 2);
			this.flowLayoutPanelSpecificDates.Controls.Add(this.checkBoxUseSpecificDate);
			this.flowLayoutPanelSpecificDates.Controls.Add(this.checkBoxUseSpecificEndDate);
			this.flowLayoutPanelSpecificDates.Name = "flowLayoutPanelSpecificDates";
			// 
			// checkBoxUseSpecificDate
			// 
			resources.ApplyResources(this.checkBoxUseSpecificDate, "checkBoxUseSpecificDate");
			this.checkBoxUseSpecificDate.Name = "checkBoxUseSpecificDate";
			this.checkBoxUseSpecificDate.CheckedChanged += new System.EventHandler(this.checkBoxUseSpecificDate_CheckedChanged);
			// 
			// checkBoxUseSpecificEndDate
			// 
			resources.ApplyResources(this.checkBoxUseSpecificEndDate, "checkBoxUseSpecificEndDate");
			this.checkBoxUseSpecificEndDate.Name = "checkBoxUseSpecificEndDate";
			this.checkBoxUseSpecificEndDate.CheckedChanged += new System.EventHandler(this.checkBoxUseSpecificEndDate_CheckedChanged);
			// 
			// labelFirstDay
			// 
			resources.ApplyResources(this.labelFirstDay, "labelFirstDay");
			this.labelFirstDay.Name = "labelFirstDay";
			// 
			// tableLayoutPaneDateFrom
			// 
			resources.ApplyResources(this.tableLayoutPaneDateFrom, "tableLayoutPaneDateFrom");
			this.tableLayoutPaneDateFrom.Controls.Add(this.dateFirstDate, 0, 0);
			this.tableLayoutPaneDateFrom.Controls.Add(this.timeFirstDate, 1, 0);
			this.tableLayoutPaneDateFrom.Name = "tableLayoutPaneDateFrom";
			// 
			// dateFirstDate
			// 
			resources.ApplyResources(this.dateFirstDate, "dateFirstDate");
			this.dateFirstDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
			this.dateFirstDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateFirstDate.Name = "dateFirstDate";
			this.dateFirstDate.NullableValue = new System.DateTime(2016, 2, 29, 11, 56, 54, 516);
			this.dateFirstDate.Value = new System.DateTime(2016, 2, 29, 11, 56, 54, 516);
			this.dateFirstDate.ValueChanged += new System.EventHandler(this.dateFirstDate_ValueChanged);
			// 
			// timeFirstDate
			// 
			resources.ApplyResources(this.timeFirstDate, "timeFirstDate");
			this.timeFirstDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
			this.timeFirstDate.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.timeFirstDate.Name = "timeFirstDate";
			this.timeFirstDate.NullableValue = new System.DateTime(2019, 11, 28, 9, 16, 33, 516);
			this.timeFirstDate.PopupTimeSelector = true;
			this.timeFirstDate.Value = new System.DateTime(2019, 11, 28, 9, 16, 33, 516);
			this.timeFirstDate.ValueChanged += new System.EventHandler(this.timeFirstDate_ValueChanged);
			// 
			// labelLastDay
			// 
			resources.ApplyResources(this.labelLastDay, "labelLastDay");
			this.labelLastDay.Name = "labelLastDay";
			// 
			// tableLayoutPanelDateTo
			// 
			resources.ApplyResources(this.tableLayoutPanelDateTo, "tableLayoutPanelDateTo");
			this.tableLayoutPanelDateTo.Controls.Add(this.dateLastDate, 0, 0);
			this.tableLayoutPanelDateTo.Controls.Add(this.timeLastDate, 1, 0);
			this.tableLayoutPanelDateTo.Name = "tableLayoutPanelDateTo";
			// 
			// dateLastDate
			// 
			resources.ApplyResources(this.dateLastDate, "dateLastDate");
			this.dateLastDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
			this.dateLastDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
			this.dateLastDate.Name = "dateLastDate";
			this.dateLastDate.NullableValue = new System.DateTime(2016, 2, 29, 11, 56, 54, 519);
			this.dateLastDate.Value = new System.DateTime(2016, 2, 29, 11, 56, 54, 519);
			this.dateLastDate.ValueChanged += new System.EventHandler(this.dateLastDate_ValueChanged);
			// 
			// timeLastDate
			// 
			resources.ApplyResources(this.timeLastDate, "timeLastDate");
			this.timeLastDate.DisabledBackColor = System.Drawing.SystemColors.ControlLight;
			this.timeLastDate.Format = System.Windows.Forms.DateTimePickerFormat.Time;
			this.timeLastDate.Name = "timeLastDate";
			this.timeLastDate.NullableValue = new System.DateTime(2019, 11, 28, 9, 16, 33, 531);
			this.timeLastDate.PopupTimeSelector = true;
			this.timeLastDate.Value = new System.DateTime(2019, 11, 28, 9, 16, 33, 531);
			this.timeLastDate.ValueChanged += new System.EventHandler(this.timeLastDate_ValueChanged);
			// 
			// labelSubject
			// 
			resources.ApplyResources(this.labelSubject, "labelSubject");
			this.labelSubject.Name = "labelSubject";
			// 
			// textSubject
			// 
			resources.ApplyResources(this.textSubject, "textSubject");
			this.textSubject.Name = "textSubject";
			this.textSubject.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.textSubject_TextChanged);
			// 
			// labelMessage
			// 
			resources.ApplyResources(this.labelMessage, "labelMessage");
			this.labelMessage.Name = "labelMessage";
			// 
			// textMessage
			// 
			this.textMessage.AllowImageInsertion = false;
			this.textMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textMessage, "textMessage");
			this.textMessage.Name = "textMessage";
			this.textMessage.ShowEditItemsInContextMenu = false;
			this.textMessage.stripButton_Emoticons.ShowStickers = false;
			// 
			// checkBoxSendToExternalSenders
			// 
			this.tableLayoutPanel.SetColumnSpan(this.checkBoxSendToExternalSenders, 2);
			resources.ApplyResources(this.checkBoxSendToExternalSenders, "checkBoxSendToExternalSenders");
			this.checkBoxSendToExternalSenders.Name = "checkBoxSendToExternalSenders";
			this.checkBoxSendToExternalSenders.CheckedChanged += new System.EventHandler(this.checkBoxSendToExternalSenders_CheckedChanged);
			// 
			// tableLayoutPanelExternalOptions
			// 
			resources.ApplyResources(this.tableLayoutPanelExternalOptions, "tableLayoutPanelExternalOptions");
			this.tableLayoutPanelExternalOptions.Controls.Add(this.radioButtonAllExternalSenders, 0, 0);
			this.tableLayoutPanelExternalOptions.Controls.Add(this.radioButtonExternalSendersInContactList, 0, 1);
			this.tableLayoutPanelExternalOptions.Controls.Add(this.radioButtonSpecificMessageOutsideMyOrganisation, 0, 2);
			this.tableLayoutPanelExternalOptions.Name = "tableLayoutPanelExternalOptions";
			// 
			// radioButtonAllExternalSenders
			// 
			this.radioButtonAllExternalSenders.Checked = true;
			resources.ApplyResources(this.radioButtonAllExternalSenders, "radioButtonAllExternalSenders");
			this.radioButtonAllExternalSenders.Name = "radioButtonAllExternalSenders";
			this.radioButtonAllExternalSenders.CheckedChanged += new System.EventHandler(this.radioButtonAllExternalSenders_CheckedChanged);
			// 
			// radioButtonExternalSendersInContactList
			// 
			resources.ApplyResources(this.radioButtonExternalSendersInContactList, "radioButtonExternalSendersInContactList");
			this.radioButtonExternalSendersInContactList.Name = "radioButtonExternalSendersInContactList";
			this.radioButtonExternalSendersInContactList.CheckedChanged += new System.EventHandler(this.radioButtonExternalSendersInContactList_CheckedChanged);
			// 
			// radioButtonSpecificMessageOutsideMyOrganisation
			// 
			resources.ApplyResources(this.radioButtonSpecificMessageOutsideMyOrganisation, "radioButtonSpecificMessageOutsideMyOrganisation");
			this.radioButtonSpecificMessageOutsideMyOrganisation.Name = "radioButtonSpecificMessageOutsideMyOrganisation";
			this.radioButtonSpecificMessageOutsideMyOrganisation.CheckedChanged += new System.EventHandler(this.radioButtonSpecificMessageOutsideMyOrganisation_CheckedChanged);
			// 
			// tableLayoutExternalMessage
			// 
			resources.ApplyResources(this.tableLayoutExternalMessage, "tableLayoutExternalMessage");
			this.tableLayoutExternalMessage.Controls.Add(this.labelExternalMessage, 0, 0);
			this.tableLayoutExternalMessage.Controls.Add(this.textExternalMessage, 1, 0);
			this.tableLayoutExternalMessage.Name = "tableLayoutExternalMessage";
			// 
			// labelExternalMessage
			// 
			resources.ApplyResources(this.labelExternalMessage, "labelExternalMessage");
			this.labelExternalMessage.Name = "labelExternalMessage";
			// 
			// textExternalMessage
			// 
			this.textExternalMessage.AllowImageInsertion = false;
			this.textExternalMessage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.textExternalMessage, "textExternalMessage");
			this.textExternalMessage.Name = "textExternalMessage";
			this.textExternalMessage.ShowEditItemsInContextMenu = false;
			this.textExternalMessage.stripButton_Emoticons.ShowStickers = false;
			// 
			// checkBoxDeleteOriginalMessage
			// 
			this.tableLayoutPanel.SetColumnSpan(this.checkBoxDeleteOriginalMessage, 2);
			resources.ApplyResources(this.checkBoxDeleteOriginalMessage, "checkBoxDeleteOriginalMessage");
			this.checkBoxDeleteOriginalMessage.Name = "checkBoxDeleteOriginalMessage";
			this.checkBoxDeleteOriginalMessage.CheckedChanged += new System.EventHandler(this.checkBoxDeleteOriginalMessage_CheckedChanged);
			// 
			// flowLayoutPanelButtons
			// 
			resources.ApplyResources(this.flowLayoutPanelButtons, "flowLayoutPanelButtons");
			this.flowLayoutPanelButtons.Controls.Add(this.stripButtonCancel);
			this.flowLayoutPanelButtons.Controls.Add(this.stripButtonOk);
			this.flowLayoutPanelButtons.Controls.Add(this.controlWaiting);
			this.flowLayoutPanelButtons.Name = "flowLayoutPanelButtons";
			// 
			// stripButtonCancel
			// 
			this.stripButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.stripButtonCancel, "stripButtonCancel");
			this.stripButtonCancel.Name = "stripButtonCancel";
			// 
			// stripButtonOk
			// 
			resources.ApplyResources(this.stripButtonOk, "stripButtonOk");
			this.stripButtonOk.Name = "stripButtonOk";
			this.stripButtonOk.Click += new System.EventHandler(this.stripButton_Ok_Click);
			// 
			// controlWaiting
			// 
			resources.ApplyResources(this.controlWaiting, "controlWaiting");
			this.controlWaiting.BackColor = System.Drawing.Color.Transparent;
			this.controlWaiting.Name = "controlWaiting";
			this.controlWaiting.ShowInAutomationContentView = false;
			this.controlWaiting.TabStop = false;
			// 
			// FormAutomaticReplies
			// 
			this.AcceptButton = this.stripButtonOk;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.stripButtonCancel;
			this.Controls.Add(this.tableLayoutPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAutomaticReplies";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAutomaticReplies_FormClosing);
			this.Load += new System.EventHandler(this.FormAutomaticReplies_Load);
			this.Shown += new System.EventHandler(this.FormAutomaticReplies_Shown);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.flowLayoutPanelBaseSetting.ResumeLayout(false);
			this.flowLayoutPanelBaseSetting.PerformLayout();
			this.flowLayoutPanelSpecificDates.ResumeLayout(false);
			this.flowLayoutPanelSpecificDates.PerformLayout();
			this.tableLayoutPaneDateFrom.ResumeLayout(false);
			this.tableLayoutPaneDateFrom.PerformLayout();
			this.tableLayoutPanelDateTo.ResumeLayout(false);
			this.tableLayoutPanelDateTo.PerformLayout();
			this.tableLayoutPanelExternalOptions.ResumeLayout(false);
			this.tableLayoutPanelExternalOptions.PerformLayout();
			this.tableLayoutExternalMessage.ResumeLayout(false);
			this.tableLayoutExternalMessage.PerformLayout();
			this.flowLayoutPanelButtons.ResumeLayout(false);
			this.flowLayoutPanelButtons.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
		private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonAutomaticRepliesAccounts stripButtonAccounts;
		private Common.UI.Controls.LabelEx labelAccount;
		private Common.UI.Controls.LabelEx labelFirstDay;
		private Common.UI.Controls.LabelEx labelLastDay;
		private Common.UI.Controls.ControlTextBox.ControlTextBox textSubject;
		private Common.UI.Controls.LabelEx labelSubject;
		private Common.UI.Controls.LabelEx labelMessage;
		private Common.UI.Controls.OkSaveCancelFlowLayoutPanel flowLayoutPanelButtons;
		private Common.UI.Controls.ControlButton stripButtonCancel;
		private Common.UI.Controls.ControlButton stripButtonOk;
		private Common.UI.Controls.ControlWaiting controlWaiting;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxSendToExternalSenders;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelExternalOptions;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radioButtonExternalSendersInContactList;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radioButtonAllExternalSenders;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radioButtonSpecificMessageOutsideMyOrganisation;
		private UI.Controls.controlMessageEditor textMessage;
		private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker dateFirstDate;
		private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker dateLastDate;
		private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker timeFirstDate;
		private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker timeLastDate;
		private Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelSpecificDates;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxUseSpecificDate;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxUseSpecificEndDate;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutExternalMessage;
		private UI.Controls.controlMessageEditor textExternalMessage;
		private Common.UI.Controls.LabelEx labelExternalMessage;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelBaseSetting;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkAutomaticReplies;
		private Common.UI.Controls.ComboBoxWithDataGrid comboBoxOptions;
		private Common.UI.Controls.LabelEx labelOptions;
		private Common.UI.Controls.ControlTextBox.ControlTextBox controlNumericTextBox;
		private Common.UI.Controls.LabelEx labelNumericTextBox;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxRespondOnlyToMe;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelDateTo;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPaneDateFrom;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxRespondOnlyToFriends;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxRespondOnlyToLocalUsers;
		private Common.UI.Controls.ControlButtons.ControlCheckBox checkBoxDeleteOriginalMessage;
	}
}
