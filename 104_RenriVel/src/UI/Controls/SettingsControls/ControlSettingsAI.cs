/*
 * Binds one stored application setting, whether AI features are enabled, to a checkbox, and offers
 * a button that fetches the remaining AI quota and shows it in a task dialog. LoadSettings copies
 * the stored value into the checkbox and SaveSettingsInternal writes it back. The checkbox handler
 * recomputes the quota button's visibility with the same condition LoadSettings uses. The three
 * description labels are filled from localized resources at construction and again on each culture
 * change, so the constructor subscribes to the shared CultureChanger instance and Dispose
 * unsubscribes.
 */
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Licensing;
using RenriVel.Licensing.MicrosoftStore;
using RenriVel.Protocols.AI;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.Protocols.AI.Resources;
using RenriVel.Resources.UI;
using RenriVel.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
	public class ControlSettingsAI : ControlSettingsBase
	{
		private IContainer components;

		private RenriVel.Common.UI.Controls.SeparatorBox group_General_General;

		private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanel23;

		private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_EnableAI;

		private RenriVel.Common.UI.Controls.LabelEx label_Info1;

		private RenriVel.Common.UI.Controls.LinkLabelEx linkLabel_MoreInfo;

		private RenriVel.Common.UI.Controls.LabelEx label_Info2;

		private RenriVel.Common.UI.Controls.LabelEx label_Info3;

		private RenriVel.Common.UI.Controls.ControlButton button_CheckQuota;

		public ControlSettingsAI()
		{
			InitializeComponent();

			// When UIUtils.DesignMode is set, no texts are loaded and no culture handler is
			// attached.
			if (!UIUtils.DesignMode)
			{
				loadTexts();
				CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			// This runs even when disposing is false, so the long-lived CultureChanger.Instance no
			// longer references this control and cannot call loadTexts on its disposed labels.
			CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
			base.Dispose(disposing);
		}

		public override void LoadSettings()
		{
			check_EnableAI.Checked = Program.Settings.EnableArtificialIntelligence;

			try
			{
				// The quota button shows only when AI is enabled, the zaltaVik chat service is
				// active and the license does not come from the Microsoft Store. If any of these
				// lookups throws, the button stays hidden.
				button_CheckQuota.Visible = check_EnableAI.Checked && Program.AIServiceManager.GetChatService() is zaltaVikService && !(Program.LicensingManager.Source is MicrosoftStoreLicenseSource);
			}
			catch
			{
				button_CheckQuota.Visible = false;
			}
		}

		public override void SaveSettingsInternal()
		{
			Program.Settings.EnableArtificialIntelligence = check_EnableAI.Checked;
		}

		protected override Dictionary<string, Control[]> GetAllowedControls()
		{
			// The only entry maps the setting name EnableArtificialIntelligence to the checkbox
			// that edits it.
			Dictionary<string, Control[]> dictionary = new Dictionary<string, Control[]>();
			dictionary.Add("EnableArtificialIntelligence", new Control[1] { check_EnableAI });
			return dictionary;
		}

		public override bool CheckSettings()
		{
			// Before the page is loaded there are no edited values, so the check passes without
			// calling the base class.
			if (!IsLoaded)
			{
				return true;
			}

			return base.CheckSettings();
		}

		private void linkLabel_MoreInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.AIInfoUrl));
		}

		private void button_CheckQuota_Click(object sender, EventArgs e)
		{
			// Only the zaltaVik chat service reports a remaining quota; with any other service the
			// button does nothing.
			if (!(Program.AIServiceManager.GetChatService() is zaltaVikService zaltaVikService))
			{
				return;
			}

			// Any exception from the quota call, the dialog or opening the URL is swallowed by the
			// empty catch below, so a failure shows no message.
			try
			{
				// Blocks until GetRemainingQuota finishes as a long operation titled with the
				// checking-quota text; a null result ends the click silently.
				RemainingQuota obj = Program.LongOperationService.AwaitTaskAsLongOperation(RenriVel.Protocols.AI.Resources.Base.CheckingQuotaTitle, zaltaVikService.GetRemainingQuota);

				if (obj == null)
				{
					return;
				}

				// TokensUsed or KeysUsed is shown as the license source's AI error instead of the
				// quota dialog; any other non-OK type still reaches the quota dialog.
				if (obj.Type != AiQuotaType.OK)
				{
					AIException exception = null;

					if (obj.Type == AiQuotaType.TokensUsed)
					{
						exception = new AIException(AIError.TokenLimitExceeded);
					}
					else if (obj.Type == AiQuotaType.KeysUsed)
					{
						exception = new AIException(AIError.KeysLimitExceeded);
					}

					if (exception != null)
					{
						Program.LicensingManager.Source.ShowAIError(this, exception);
						return;
					}
				}

				List<TaskDialogButton> list = new List<TaskDialogButton>();

				// The buy button (result 100) is offered only with a zaltaVik license source; the
				// close button (101) is always present.
				if (Program.LicensingManager.Source is zaltaVikLicenseSource)
				{
					list.Add(new TaskDialogButton(100, RenriVel.Protocols.AI.Resources.Base.AIQuotaBuyExtraCredits));
				}

				list.Add(new TaskDialogButton(101, RenriVel.Resources.UI.Forms.Close));
				TaskDialog taskDialog = new TaskDialog
				{
					WindowTitle = RenriVel.Protocols.AI.Resources.Base.AIQuotaTitle,
					MainInstruction = RenriVel.Protocols.AI.Resources.Base.AIQuotaTitle,
					Content = string.Format(RenriVel.Protocols.AI.Resources.Base.AiQuotaDescription, obj.RemainingAiTokens, obj.RefillDate?.ToShortDateString() ?? "N/A"),
					MainIcon = MessageBoxIcon.Asterisk,
					Buttons = list.ToArray()
				};

				// Only result 100, the buy button, opens the purchase URL with the activated
				// license's extra parameters.
				if (taskDialog.Show(this) == 100)
				{
					UIUtils.OpenUrl(UIUtils.AddStandardUrlQuery(BrandingUtils.BuyExtraAICreditsUrl, zaltaVikLicenseSource.GetActivatedLicenseAdditionalParameters()));
				}
			}
			catch
			{
			}
		}

		private void check_EnableAI_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Same condition as in LoadSettings, so toggling the box shows or hides the button
				// at once, before the setting is saved.
				button_CheckQuota.Visible = check_EnableAI.Checked && Program.AIServiceManager.GetChatService() is zaltaVikService && !(Program.LicensingManager.Source is MicrosoftStoreLicenseSource);
			}
			catch
			{
				button_CheckQuota.Visible = false;
			}
		}

		private void CultureChanger_CultureChanged(object sender, EventArgs e)
		{
			loadTexts();
		}

		private void loadTexts()
		{
			// Each resource string receives the short brand name as its single format argument.
			label_Info1.Text = string.Format(Resources.UI.Controls_base.ControlSettingsAIDescription1, BrandingUtils.ShortBrandName);
			label_Info2.Text = string.Format(Resources.UI.Controls_base.ControlSettingsAIDescription2, BrandingUtils.ShortBrandName);
			label_Info3.Text = string.Format(Resources.UI.Controls_base.ControlSettingsAIDescription3, BrandingUtils.ShortBrandName);
		}

		/// <summary>
		/// Flow breaks after the checkbox and after the link start new rows at the first label and
		/// at the quota button. Layout is suspended until every child has been added.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsAI));
			this.group_General_General = new global::RenriVel.Common.UI.Controls.SeparatorBox();
			this.flowLayoutPanel23 = new global::RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.check_EnableAI = new global::RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
			this.label_Info1 = new global::RenriVel.Common.UI.Controls.LabelEx();
			this.label_Info2 = new global::RenriVel.Common.UI.Controls.LabelEx();
			this.label_Info3 = new global::RenriVel.Common.UI.Controls.LabelEx();
			this.linkLabel_MoreInfo = new global::RenriVel.Common.UI.Controls.LinkLabelEx();
			this.button_CheckQuota = new global::RenriVel.Common.UI.Controls.ControlButton();
			this.group_General_General.SuspendLayout();
			this.flowLayoutPanel23.SuspendLayout();
			this.SuspendLayout();
			// 
			// group_General_General
			// 
			resources.ApplyResources(this.group_General_General, "group_General_General");
			this.group_General_General.BoxStyle = global::RenriVel.Common.UI.Controls.SeparatorBox.Style.GroupBox;
			this.group_General_General.Controls.Add(this.flowLayoutPanel23);
			this.group_General_General.Name = "group_General_General";
			// 
			// flowLayoutPanel23
			// 
			resources.ApplyResources(this.flowLayoutPanel23, "flowLayoutPanel23");
			this.flowLayoutPanel23.Controls.Add(this.check_EnableAI);
			this.flowLayoutPanel23.Controls.Add(this.label_Info1);
			this.flowLayoutPanel23.Controls.Add(this.label_Info2);
			this.flowLayoutPanel23.Controls.Add(this.label_Info3);
			this.flowLayoutPanel23.Controls.Add(this.linkLabel_MoreInfo);
			this.flowLayoutPanel23.Controls.Add(this.button_CheckQuota);
			this.flowLayoutPanel23.Name = "flowLayoutPanel23";
			this.flowLayoutPanel23.SetFlowBreak(this.check_EnableAI, true);
			// 
			// check_EnableAI
			// 
			resources.ApplyResources(this.check_EnableAI, "check_EnableAI");
			this.check_EnableAI.Name = "check_EnableAI";
			this.check_EnableAI.CheckedChanged += new System.EventHandler(this.check_EnableAI_CheckedChanged);
			// 
			// label_Info1
			// 
			resources.ApplyResources(this.label_Info1, "label_Info1");
			this.label_Info1.Name = "label_Info1";
			// 
			// label_Info2
			// 
			resources.ApplyResources(this.label_Info2, "label_Info2");
			this.label_Info2.Name = "label_Info2";
			// 
			// label_Info3
			// 
			resources.ApplyResources(this.label_Info3, "label_Info3");
			this.label_Info3.Name = "label_Info3";
			// 
			// linkLabel_MoreInfo
			// 
			resources.ApplyResources(this.linkLabel_MoreInfo, "linkLabel_MoreInfo");
			this.flowLayoutPanel23.SetFlowBreak(this.linkLabel_MoreInfo, true);
			this.linkLabel_MoreInfo.Name = "linkLabel_MoreInfo";
			this.linkLabel_MoreInfo.TabStop = true;
			this.linkLabel_MoreInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_MoreInfo_LinkClicked);
			// 
			// button_CheckQuota
			// 
			resources.ApplyResources(this.button_CheckQuota, "button_CheckQuota");
			this.button_CheckQuota.Name = "button_CheckQuota";
			this.button_CheckQuota.Click += new System.EventHandler(this.button_CheckQuota_Click);
			// 
			// ControlSettingsAI
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.group_General_General);
			this.Name = "ControlSettingsAI";
			this.group_General_General.ResumeLayout(false);
			this.group_General_General.PerformLayout();
			this.flowLayoutPanel23.ResumeLayout(false);
			this.flowLayoutPanel23.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
