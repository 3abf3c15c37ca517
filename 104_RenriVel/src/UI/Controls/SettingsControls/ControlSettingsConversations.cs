/*
 * Settings page for conversation behaviour: LoadSettings copies the conversation mode from
 * CommonSettings and the remaining options from Program.Settings into radio buttons, check boxes
 * and a combo box, and SaveSettingsInternal writes the same controls back. GetAllowedControls
 * tells the base class which controls belong to which setting name. InitializeComponent must run
 * first, from the constructor, because the other methods use the control fields it assigns.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
	public class ControlSettingsConversations : ControlSettingsBase
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public ControlSettingsConversations() : base()
		{
			this.InitializeComponent();
		}

		/// <inheritdoc />
		public override void LoadSettings()
		{
			// basic settings
			switch (CommonSettings.ConversationsMode)
			{
				// Only these three modes select a radio button; any other value leaves the
				// designer default, ShowInAllViews, checked.
				case Settings.ConversationsModeOptions.Everywhere:
					this.radio_Conversations_ShowInAllViews.Checked = true;
					break;
				case Settings.ConversationsModeOptions.Disable:
					this.radio_Conversations_Disable.Checked = true;
					break;
				case Settings.ConversationsModeOptions.MessageDetail:
					this.radio_Conversations_ShowInMessageDetail.Checked = true;
					break;
			}

			// Only LatestOnTop is set here; LatestOnBottom is its pair in the same panel, so
			// clearing this one relies on the pair to show the other order.
			this.radio_ConversationsOrder_LatestOnTop.Checked = Program.Settings.ConversationsOrderLatestOnTop;

			// Index 0 means oldest to newest and index 1 the reverse, matching the two items added
			// in InitializeComponent.
			this.combo_Preferences_OrderOfParticipants.SelectedIndex = Program.Settings.ConversationsParticipantsFromOldestToNewest ? 0 : 1;
			this.check_Preferences_IncludeMeInParticipants.Checked = Program.Settings.ConversationsParticipantsIncludeMe;
			this.check_Preferences_ShowMessagesFromOtherFolders.Checked = Program.Settings.ConversationsShowMessagesFromOtherFolders;
			this.check_Preferences_AlwaysExpandSelectedConversation.Checked = Program.Settings.ConversationsAlwaysExpandSelectedConversation;
		}

		/// <inheritdoc />
		public override void SaveSettingsInternal()
		{
			// basic settings
			if (this.radio_Conversations_ShowInAllViews.Checked)
			{
				// If none of the three radios is checked, no branch runs and the stored mode stays
				// unchanged.
				CommonSettings.ConversationsMode = Settings.ConversationsModeOptions.Everywhere;
			}
			else if (this.radio_Conversations_Disable.Checked)
			{
				CommonSettings.ConversationsMode = Settings.ConversationsModeOptions.Disable;
			}
			else if (this.radio_Conversations_ShowInMessageDetail.Checked)
			{
				CommonSettings.ConversationsMode = Settings.ConversationsModeOptions.MessageDetail;
			}

			Program.Settings.ConversationsOrderLatestOnTop = this.radio_ConversationsOrder_LatestOnTop.Checked;

			// Any index other than 0, including -1 when nothing is selected, saves false.
			Program.Settings.ConversationsParticipantsFromOldestToNewest = this.combo_Preferences_OrderOfParticipants.SelectedIndex == 0;
			Program.Settings.ConversationsParticipantsIncludeMe = this.check_Preferences_IncludeMeInParticipants.Checked;
			Program.Settings.ConversationsShowMessagesFromOtherFolders = this.check_Preferences_ShowMessagesFromOtherFolders.Checked;
			Program.Settings.ConversationsAlwaysExpandSelectedConversation = this.check_Preferences_AlwaysExpandSelectedConversation.Checked;
		}

		/// <inheritdoc />
		protected override Dictionary<string, Control[]> GetAllowedControls()
		{
			// Keys come from nameof, so each key is the exact property name of the setting its
			// controls edit.
			Dictionary<string, Control[]> controls = new Dictionary<string, Control[]>();

			// Only the mode and sort-order settings are listed; the preference check boxes and
			// combo box have no entry.
			controls.Add(nameof(CommonSettings.ConversationsMode), new Control[]
				{
					this.radio_Conversations_ShowInAllViews, this.radio_Conversations_ShowInMessageDetail, this.radio_Conversations_Disable,
				});
			controls.Add(nameof(Program.Settings.ConversationsOrderLatestOnTop), new Control[]
				{
					this.radio_ConversationsOrder_LatestOnTop, this.radio_ConversationsOrder_LatestOnBottom,
				});
			
			return controls;
		}

		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// components stays null unless something assigns it, so the check skips disposal in
			// that case.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout is suspended on every container before children are added and resumed afterwards,
		/// so the panels arrange their controls once and not after each Add. ApplyResources loads
		/// text and layout from the resource file under each control's name. The Checked values set
		/// here are only defaults, and LoadSettings overwrites them.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsConversations));
			this.tableLayoutPanel23 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.group_Conversations = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanelEx2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radio_Conversations_ShowInAllViews = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.radio_Conversations_ShowInMessageDetail = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.radio_Conversations_Disable = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.group_SortOrder = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.radio_ConversationsOrder_LatestOnBottom = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.radio_ConversationsOrder_LatestOnTop = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
			this.group_Preferences = new RenriVel.Common.UI.Controls.SeparatorBox();
			this.tableLayoutPanelEx3 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.check_Preferences_IncludeMeInParticipants = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_Preferences_ShowMessagesFromOtherFolders = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.check_Preferences_AlwaysExpandSelectedConversation = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.combo_Preferences_OrderOfParticipants = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
			this.label_Preferences_OrderOfParticipants = new RenriVel.Common.UI.Controls.LabelEx();
			this.tableLayoutPanel23.SuspendLayout();
			this.group_Conversations.SuspendLayout();
			this.tableLayoutPanelEx2.SuspendLayout();
			this.group_SortOrder.SuspendLayout();
			this.tableLayoutPanelEx1.SuspendLayout();
			this.group_Preferences.SuspendLayout();
			this.tableLayoutPanelEx3.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel23
			// 
			resources.ApplyResources(this.tableLayoutPanel23, "tableLayoutPanel23");
			this.tableLayoutPanel23.Controls.Add(this.group_Conversations, 0, 0);
			this.tableLayoutPanel23.Controls.Add(this.group_SortOrder, 0, 1);
			this.tableLayoutPanel23.Controls.Add(this.group_Preferences, 0, 2);
			this.tableLayoutPanel23.Name = "tableLayoutPanel23";
			// 
			// group_Conversations
			// 
			resources.ApplyResources(this.group_Conversations, "group_Conversations");
			this.group_Conversations.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
			this.group_Conversations.Controls.Add(this.tableLayoutPanelEx2);
			this.group_Conversations.Name = "group_Conversations";
			// 
			// tableLayoutPanelEx2
			// 
			resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
			this.tableLayoutPanelEx2.Controls.Add(this.radio_Conversations_ShowInAllViews, 0, 0);
			this.tableLayoutPanelEx2.Controls.Add(this.radio_Conversations_ShowInMessageDetail, 0, 1);
			this.tableLayoutPanelEx2.Controls.Add(this.radio_Conversations_Disable, 0, 2);
			this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
			// 
			// radio_Conversations_ShowInAllViews
			// 
			this.radio_Conversations_ShowInAllViews.Checked = true;
			resources.ApplyResources(this.radio_Conversations_ShowInAllViews, "radio_Conversations_ShowInAllViews");
			this.radio_Conversations_ShowInAllViews.Name = "radio_Conversations_ShowInAllViews";
			// 
			// radio_Conversations_ShowInMessageDetail
			// 
			resources.ApplyResources(this.radio_Conversations_ShowInMessageDetail, "radio_Conversations_ShowInMessageDetail");
			this.radio_Conversations_ShowInMessageDetail.Name = "radio_Conversations_ShowInMessageDetail";
			// 
			// radio_Conversations_Disable
			// 
			resources.ApplyResources(this.radio_Conversations_Disable, "radio_Conversations_Disable");
			this.radio_Conversations_Disable.Name = "radio_Conversations_Disable";
			// 
			// group_SortOrder
			// 
			resources.ApplyResources(this.group_SortOrder, "group_SortOrder");
			this.group_SortOrder.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
			this.group_SortOrder.Controls.Add(this.tableLayoutPanelEx1);
			this.group_SortOrder.Name = "group_SortOrder";
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.radio_ConversationsOrder_LatestOnBottom, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.radio_ConversationsOrder_LatestOnTop, 0, 1);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			// 
			// radio_ConversationsOrder_LatestOnBottom
			// 
			this.radio_ConversationsOrder_LatestOnBottom.Checked = true;
			resources.ApplyResources(this.radio_ConversationsOrder_LatestOnBottom, "radio_ConversationsOrder_LatestOnBottom");
			this.radio_ConversationsOrder_LatestOnBottom.Name = "radio_ConversationsOrder_LatestOnBottom";
			// 
			// radio_ConversationsOrder_LatestOnTop
			// 
			resources.ApplyResources(this.radio_ConversationsOrder_LatestOnTop, "radio_ConversationsOrder_LatestOnTop");
			this.radio_ConversationsOrder_LatestOnTop.Name = "radio_ConversationsOrder_LatestOnTop";
			// 
			// group_Preferences
			// 
			resources.ApplyResources(this.group_Preferences, "group_Preferences");
			this.group_Preferences.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
			this.group_Preferences.Controls.Add(this.tableLayoutPanelEx3);
			this.group_Preferences.Name = "group_Preferences";
			// 
			// tableLayoutPanelEx3
			// 
			resources.ApplyResources(this.tableLayoutPanelEx3, "tableLayoutPanelEx3");
			this.tableLayoutPanelEx3.Controls.Add(this.label_Preferences_OrderOfParticipants, 0, 0);
			this.tableLayoutPanelEx3.Controls.Add(this.combo_Preferences_OrderOfParticipants, 1, 0);
			this.tableLayoutPanelEx3.Controls.Add(this.check_Preferences_IncludeMeInParticipants, 0, 1);
			this.tableLayoutPanelEx3.Controls.Add(this.check_Preferences_ShowMessagesFromOtherFolders, 0, 2);
			this.tableLayoutPanelEx3.Controls.Add(this.check_Preferences_AlwaysExpandSelectedConversation, 0, 3);
			this.tableLayoutPanelEx3.Name = "tableLayoutPanelEx3";
			// 
			// check_Preferences_IncludeMeInParticipants
			// 
			this.check_Preferences_IncludeMeInParticipants.Checked = true;
			this.check_Preferences_IncludeMeInParticipants.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tableLayoutPanelEx3.SetColumnSpan(this.check_Preferences_IncludeMeInParticipants, 2);
			resources.ApplyResources(this.check_Preferences_IncludeMeInParticipants, "check_Preferences_IncludeMeInParticipants");
			this.check_Preferences_IncludeMeInParticipants.Name = "check_Preferences_IncludeMeInParticipants";
			// 
			// check_Preferences_ShowMessagesFromOtherFolders
			// 
			this.check_Preferences_ShowMessagesFromOtherFolders.Checked = true;
			this.check_Preferences_ShowMessagesFromOtherFolders.CheckState = System.Windows.Forms.CheckState.Checked;
			this.tableLayoutPanelEx3.SetColumnSpan(this.check_Preferences_ShowMessagesFromOtherFolders, 2);
			resources.ApplyResources(this.check_Preferences_ShowMessagesFromOtherFolders, "check_Preferences_ShowMessagesFromOtherFolders");
			this.check_Preferences_ShowMessagesFromOtherFolders.Name = "check_Preferences_ShowMessagesFromOtherFolders";
			// 
			// check_Preferences_AlwaysExpandSelectedConversation
			// 
			this.tableLayoutPanelEx3.SetColumnSpan(this.check_Preferences_AlwaysExpandSelectedConversation, 2);
			resources.ApplyResources(this.check_Preferences_AlwaysExpandSelectedConversation, "check_Preferences_AlwaysExpandSelectedConversation");
			this.check_Preferences_AlwaysExpandSelectedConversation.Name = "check_Preferences_AlwaysExpandSelectedConversation";
			// 
			// combo_Preferences_OrderOfParticipants
			// 
			resources.ApplyResources(this.combo_Preferences_OrderOfParticipants, "combo_Preferences_OrderOfParticipants");
			this.combo_Preferences_OrderOfParticipants.Items.Add(resources.GetString("combo_Preferences_OrderOfParticipants.Items"));
			this.combo_Preferences_OrderOfParticipants.Items.Add(resources.GetString("combo_Preferences_OrderOfParticipants.Items1"));
			this.combo_Preferences_OrderOfParticipants.Name = "combo_Preferences_OrderOfParticipants";
			this.combo_Preferences_OrderOfParticipants.TextEllipsis = false;
			// 
			// label_Preferences_OrderOfParticipants
			// 
			resources.ApplyResources(this.label_Preferences_OrderOfParticipants, "label_Preferences_OrderOfParticipants");
			this.label_Preferences_OrderOfParticipants.Name = "label_Preferences_OrderOfParticipants";
			// 
			// ControlSettingsConversations
			// 
			this.Controls.Add(this.tableLayoutPanel23);
			this.Name = "ControlSettingsConversations";
			resources.ApplyResources(this, "$this");
			this.tableLayoutPanel23.ResumeLayout(false);
			this.tableLayoutPanel23.PerformLayout();
			this.group_Conversations.ResumeLayout(false);
			this.group_Conversations.PerformLayout();
			this.tableLayoutPanelEx2.ResumeLayout(false);
			this.tableLayoutPanelEx2.PerformLayout();
			this.group_SortOrder.ResumeLayout(false);
			this.group_SortOrder.PerformLayout();
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			this.group_Preferences.ResumeLayout(false);
			this.group_Preferences.PerformLayout();
			this.tableLayoutPanelEx3.ResumeLayout(false);
			this.tableLayoutPanelEx3.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Controls created in InitializeComponent; the radio, check and combo fields are the ones
		/// read and written by the load and save methods.
		/// </summary>
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel23;
		private Common.UI.Controls.SeparatorBox group_Conversations;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx2;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radio_Conversations_ShowInAllViews;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radio_Conversations_ShowInMessageDetail;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radio_Conversations_Disable;
		private Common.UI.Controls.SeparatorBox group_SortOrder;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radio_ConversationsOrder_LatestOnBottom;
		private Common.UI.Controls.ControlButtons.ControlRadioButton radio_ConversationsOrder_LatestOnTop;
		private Common.UI.Controls.SeparatorBox group_Preferences;
		private Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx3;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Preferences_ShowMessagesFromOtherFolders;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Preferences_AlwaysExpandSelectedConversation;
		private Common.UI.Controls.ControlButtons.ControlCheckBox check_Preferences_IncludeMeInParticipants;
		private Common.UI.Controls.ComboBoxWithDataGrid combo_Preferences_OrderOfParticipants;
		private Common.UI.Controls.LabelEx label_Preferences_OrderOfParticipants;
	}
}
