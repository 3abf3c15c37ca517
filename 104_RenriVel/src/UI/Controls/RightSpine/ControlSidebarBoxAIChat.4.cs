/*
 * Builds the chat sidebar's controls and handles their events. InitializeComponent creates an
 * embedded browser, an attachments list, a plan-mode banner, a prompt editor and four toolbar
 * buttons, and hooks each one to a handler below. Theme, back color, font, culture and
 * bound-object changes each re-render the browser content. OnBackColorChanged and OnThemeChanged
 * share the backColorChanged flag. promptCancellationTokenSource decides whether Send starts a
 * prompt or cancels the one in progress. The model field links the model menu, the engine and the
 * saved settings.
 */
using System.ComponentModel;
using RenriVel.AI.Chat;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.UI.Controls.Chat;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Security;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Threading;

namespace RenriVel.UI.Controls.RightSpine;

public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
{
	/// <summary>
	/// The main table stacks four rows: browser in row 0, attachments in row 1, plan banner in row
	/// 2 and editor in row 3. Layout stays suspended until every property is set.
	/// </summary>
	private void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSidebarBoxAIChat));

		this.tableLayoutPanel_Main = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		this.webBrowser = new RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
		this.controlAttachments = new ControlAttachmentsNonMail();
		this.tableLayoutPanel_PlanMode = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
		this.pictureBox_PlanMode = new RenriVel.Common.UI.Controls.PictureBoxEx();
		this.linkLabel_PlanMode = new RenriVel.Common.UI.Controls.LinkLabelEx();
		this.editorPrompt = new ControlHtmlEditor();
		this.stripButton_Attachment = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
		this.stripButton_AIOptions = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
		this.menuItem_AIOptions_Model = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Effort = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_Effort_None = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_Effort_Low = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_Effort_Medium = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_Effort_High = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_Effort_ExtraHigh = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show_Sources = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show_ToolCalls = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show_CodeInterpreter = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show_Reasoning = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show_WebSearches = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_Show_Usage = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_PlanMode = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.toolStripSeparator_AIOptions_BeforeResetSession = new System.Windows.Forms.ToolStripSeparator();
		this.menuItem_AIOptions_CompactSession = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.menuItem_AIOptions_ResetSession = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.toolStripSeparator_AIOptions_AfterResetSession = new System.Windows.Forms.ToolStripSeparator();
		this.menuItem_AIOptions_Settings = new RenriVel.Common.UI.Controls.ToolStripMenuItemEx();
		this.stripButton_Send = new RenriVel.UI.Controls.Chat.ControlToolStripButtonSendMessage();
		this.stripButton_StoredPrompts = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();

		this.tableLayoutPanel_Main.SuspendLayout();
		this.tableLayoutPanel_PlanMode.SuspendLayout();
		this.SuspendLayout();

		// 
		// tableLayoutPanel_Main
		// 
		resources.ApplyResources(this.tableLayoutPanel_Main, "tableLayoutPanel_Main");
		this.tableLayoutPanel_Main.Controls.Add(this.webBrowser, 0, 0);
		this.tableLayoutPanel_Main.Controls.Add(this.controlAttachments, 0, 1);
		this.tableLayoutPanel_Main.Controls.Add(this.tableLayoutPanel_PlanMode, 0, 2);
		this.tableLayoutPanel_Main.Controls.Add(this.editorPrompt, 0, 3);
		this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";

		// 
		// webBrowser
		// 
		resources.ApplyResources(this.webBrowser, "webBrowser");
		this.webBrowser.Name = "webBrowser";

		// 
		// controlAttachments
		// 
		this.controlAttachments.AllowDrop = true;
		resources.ApplyResources(this.controlAttachments, "controlAttachments");
		this.controlAttachments.Name = "controlAttachments";
		this.controlAttachments.Tag = "";
		this.controlAttachments.ItemsChanged += this.controlAttachments_AttachmentsChanged;

		// 
		// tableLayoutPanel_PlanMode
		// 
		resources.ApplyResources(this.tableLayoutPanel_PlanMode, "tableLayoutPanel_PlanMode");
		this.tableLayoutPanel_PlanMode.Controls.Add(this.pictureBox_PlanMode, 0, 0);
		this.tableLayoutPanel_PlanMode.Controls.Add(this.linkLabel_PlanMode, 1, 0);
		this.tableLayoutPanel_PlanMode.Name = "tableLayoutPanel_PlanMode";

		// 
		// pictureBox_PlanMode
		// 
		resources.ApplyResources(this.pictureBox_PlanMode, "pictureBox_PlanMode");
		this.pictureBox_PlanMode.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
		this.pictureBox_PlanMode.ImageListDefaultSize = new System.Drawing.Size(16, 16);
		this.pictureBox_PlanMode.Name = "pictureBox_PlanMode";
		this.pictureBox_PlanMode.TabStop = false;

		// 
		// linkLabel_PlanMode
		// 
		resources.ApplyResources(this.linkLabel_PlanMode, "linkLabel_PlanMode");
		this.linkLabel_PlanMode.Name = "linkLabel_PlanMode";
		this.linkLabel_PlanMode.TabStop = true;
		this.linkLabel_PlanMode.UseCompatibleTextRendering = true;
		this.linkLabel_PlanMode.LinkClicked += this.linkLabel_PlanMode_Disable_LinkClicked;

		// 
		// editorPrompt
		// 
		this.editorPrompt.AllowImageInsertion = false;
		resources.ApplyResources(this.editorPrompt, "editorPrompt");
		this.editorPrompt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.tableLayoutPanel_Main.SetColumnSpan(this.editorPrompt, 2);
		this.editorPrompt.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
		this.editorPrompt.Name = "editorPrompt";
		this.editorPrompt.ShowInsertPlaceholder = false;
		this.editorPrompt.ShowInsertVariable = false;
		this.editorPrompt.ShowPasteAsQuote = false;
		this.editorPrompt.KeyDown += this.EditorPrompt_KeyDown;

		// 
		// stripButton_Attachment
		// 
		resources.ApplyResources(this.stripButton_Attachment, "stripButton_Attachment");
		this.stripButton_Attachment.Name = "stripButton_Attachment";
		this.stripButton_Attachment.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
		this.stripButton_Attachment.Click += this.stripButton_Attachment_Click;

		// 
		// stripButton_AIOptions
		// 
		this.stripButton_AIOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_AIOptions_Model,
			this.menuItem_AIOptions_Effort,
			this.menuItem_AIOptions_Show,
			this.menuItem_PlanMode,
			this.toolStripSeparator_AIOptions_BeforeResetSession,
			this.menuItem_AIOptions_CompactSession,
			this.menuItem_AIOptions_ResetSession,
			this.toolStripSeparator_AIOptions_AfterResetSession,
			this.menuItem_AIOptions_Settings});
		this.stripButton_AIOptions.DropDownSplit = false;
		resources.ApplyResources(this.stripButton_AIOptions, "stripButton_AIOptions");
		this.stripButton_AIOptions.Name = "stripButton_AIOptions";
		this.stripButton_AIOptions.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
		this.stripButton_AIOptions.DropDownOpening += this.stripButton_AIOptions_DropDownOpening;

		// 
		// menuItem_AIOptions_Model
		// 
		this.menuItem_AIOptions_Model.Name = "menuItem_AIOptions_Model";
		resources.ApplyResources(this.menuItem_AIOptions_Model, "menuItem_AIOptions_Model");
		this.menuItem_AIOptions_Model.DropDownOpening += this.menuItem_AIOptions_Model_DropDownOpening;
		this.menuItem_AIOptions_Model.DropDownItemClicked += this.menuItem_AIOptions_Model_DropDownItemClicked;

		// 
		// menuItem_AIOptions_Effort
		// 
		this.menuItem_AIOptions_Effort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_Effort_None,
			this.menuItem_Effort_Low,
			this.menuItem_Effort_Medium,
			this.menuItem_Effort_High,
			this.menuItem_Effort_ExtraHigh});
		this.menuItem_AIOptions_Effort.Name = "menuItem_AIOptions_Effort";
		resources.ApplyResources(this.menuItem_AIOptions_Effort, "menuItem_AIOptions_Effort");

		// 
		// menuItem_Effort_None
		// 
		this.menuItem_Effort_None.Name = "menuItem_Effort_None";
		resources.ApplyResources(this.menuItem_Effort_None, "menuItem_Effort_None");
		this.menuItem_Effort_None.Click += this.menuItem_Effort_Click;

		// 
		// menuItem_Effort_Low
		// 
		this.menuItem_Effort_Low.Name = "menuItem_Effort_Low";
		resources.ApplyResources(this.menuItem_Effort_Low, "menuItem_Effort_Low");
		this.menuItem_Effort_Low.Click += this.menuItem_Effort_Click;

		// 
		// menuItem_Effort_Medium
		// 
		this.menuItem_Effort_Medium.Name = "menuItem_Effort_Medium";
		resources.ApplyResources(this.menuItem_Effort_Medium, "menuItem_Effort_Medium");
		this.menuItem_Effort_Medium.Click += this.menuItem_Effort_Click;

		// 
		// menuItem_Effort_High
		// 
		this.menuItem_Effort_High.Name = "menuItem_Effort_High";
		resources.ApplyResources(this.menuItem_Effort_High, "menuItem_Effort_High");
		this.menuItem_Effort_High.Click += this.menuItem_Effort_Click;

		// 
		// menuItem_Effort_ExtraHigh
		// 
		this.menuItem_Effort_ExtraHigh.Name = "menuItem_Effort_ExtraHigh";
		resources.ApplyResources(this.menuItem_Effort_ExtraHigh, "menuItem_Effort_ExtraHigh");
		this.menuItem_Effort_ExtraHigh.Click += this.menuItem_Effort_Click;

		// 
		// menuItem_AIOptions_Show
		// 
		this.menuItem_AIOptions_Show.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuItem_AIOptions_Show_Sources,
			this.menuItem_AIOptions_Show_ToolCalls,
			this.menuItem_AIOptions_Show_CodeInterpreter,
			this.menuItem_AIOptions_Show_Reasoning,
			this.menuItem_AIOptions_Show_WebSearches,
			this.menuItem_AIOptions_Show_Usage});
		this.menuItem_AIOptions_Show.Name = "menuItem_AIOptions_Show";
		resources.ApplyResources(this.menuItem_AIOptions_Show, "menuItem_AIOptions_Show");

		// 
		// menuItem_AIOptions_Show_Sources
		// 
		this.menuItem_AIOptions_Show_Sources.CheckOnClick = true;
		this.menuItem_AIOptions_Show_Sources.Name = "menuItem_AIOptions_Show_Sources";
		resources.ApplyResources(this.menuItem_AIOptions_Show_Sources, "menuItem_AIOptions_Show_Sources");
		this.menuItem_AIOptions_Show_Sources.CheckedChanged += this.menuItem_AIOptions_Show_Sources_CheckedChanged;

		// 
		// menuItem_AIOptions_Show_ToolCalls
		// 
		this.menuItem_AIOptions_Show_ToolCalls.CheckOnClick = true;
		this.menuItem_AIOptions_Show_ToolCalls.Name = "menuItem_AIOptions_Show_ToolCalls";
		resources.ApplyResources(this.menuItem_AIOptions_Show_ToolCalls, "menuItem_AIOptions_Show_ToolCalls");
		this.menuItem_AIOptions_Show_ToolCalls.CheckedChanged += this.menuItem_AIOptions_Show_ToolCalls_CheckedChanged;

		// 
		// menuItem_AIOptions_Show_CodeInterpreter
		// 
		this.menuItem_AIOptions_Show_CodeInterpreter.CheckOnClick = true;
		this.menuItem_AIOptions_Show_CodeInterpreter.Name = "menuItem_AIOptions_Show_CodeInterpreter";
		resources.ApplyResources(this.menuItem_AIOptions_Show_CodeInterpreter, "menuItem_AIOptions_Show_CodeInterpreter");
		this.menuItem_AIOptions_Show_CodeInterpreter.CheckedChanged += this.menuItem_AIOptions_Show_CodeInterpreter_CheckedChanged;

		// 
		// menuItem_AIOptions_Show_Reasoning
		// 
		this.menuItem_AIOptions_Show_Reasoning.CheckOnClick = true;
		this.menuItem_AIOptions_Show_Reasoning.Name = "menuItem_AIOptions_Show_Reasoning";
		resources.ApplyResources(this.menuItem_AIOptions_Show_Reasoning, "menuItem_AIOptions_Show_Reasoning");
		this.menuItem_AIOptions_Show_Reasoning.CheckedChanged += this.menuItem_AIOptions_Show_Reasoning_CheckedChanged;

		// 
		// menuItem_AIOptions_Show_WebSearches
		// 
		this.menuItem_AIOptions_Show_WebSearches.CheckOnClick = true;
		this.menuItem_AIOptions_Show_WebSearches.Name = "menuItem_AIOptions_Show_WebSearches";
		resources.ApplyResources(this.menuItem_AIOptions_Show_WebSearches, "menuItem_AIOptions_Show_WebSearches");
		this.menuItem_AIOptions_Show_WebSearches.CheckedChanged += this.menuItem_AIOptions_Show_WebSearches_CheckedChanged;

		// 
		// menuItem_AIOptions_Show_Usage
		// 
		this.menuItem_AIOptions_Show_Usage.CheckOnClick = true;
		this.menuItem_AIOptions_Show_Usage.Name = "menuItem_AIOptions_Show_Usage";
		resources.ApplyResources(this.menuItem_AIOptions_Show_Usage, "menuItem_AIOptions_Show_Usage");
		this.menuItem_AIOptions_Show_Usage.CheckedChanged += this.menuItem_AIOptions_Show_Usage_CheckedChanged;

		// 
		// menuItem_PlanMode
		// 
		this.menuItem_PlanMode.CheckOnClick = true;
		this.menuItem_PlanMode.Name = "menuItem_PlanMode";
		resources.ApplyResources(this.menuItem_PlanMode, "menuItem_PlanMode");
		this.menuItem_PlanMode.CheckedChanged += this.menuItem_PlanMode_CheckedChanged;

		// 
		// toolStripSeparator_AIOptions_BeforeResetSession
		// 
		this.toolStripSeparator_AIOptions_BeforeResetSession.Name = "toolStripSeparator_AIOptions_BeforeResetSession";
		resources.ApplyResources(this.toolStripSeparator_AIOptions_BeforeResetSession, "toolStripSeparator_AIOptions_BeforeResetSession");

		// 
		// menuItem_AIOptions_CompactSession
		// 
		this.menuItem_AIOptions_CompactSession.Name = "menuItem_AIOptions_CompactSession";
		resources.ApplyResources(this.menuItem_AIOptions_CompactSession, "menuItem_AIOptions_CompactSession");
		this.menuItem_AIOptions_CompactSession.Click += this.menuItem_AIOptions_CompactSession_Click;

		// 
		// menuItem_AIOptions_ResetSession
		// 
		this.menuItem_AIOptions_ResetSession.Name = "menuItem_AIOptions_ResetSession";
		resources.ApplyResources(this.menuItem_AIOptions_ResetSession, "menuItem_AIOptions_ResetSession");
		this.menuItem_AIOptions_ResetSession.Click += this.menuItem_AIOptions_ResetSession_Click;

		// 
		// toolStripSeparator_AIOptions_AfterResetSession
		// 
		this.toolStripSeparator_AIOptions_AfterResetSession.Name = "toolStripSeparator_AIOptions_AfterResetSession";
		resources.ApplyResources(this.toolStripSeparator_AIOptions_AfterResetSession, "toolStripSeparator_AIOptions_AfterResetSession");

		// 
		// menuItem_AIOptions_Settings
		// 
		this.menuItem_AIOptions_Settings.Name = "menuItem_AIOptions_Settings";
		resources.ApplyResources(this.menuItem_AIOptions_Settings, "menuItem_AIOptions_Settings");
		this.menuItem_AIOptions_Settings.Click += this.menuItem_AISettings_Click;

		// 
		// stripButton_Send
		// 
		this.stripButton_Send.IsHighlighted = true;
		resources.ApplyResources(this.stripButton_Send, "stripButton_Send");
		this.stripButton_Send.Name = "stripButton_Send";
		this.stripButton_Send.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
		this.stripButton_Send.Click += this.stripButton_Send_Click;

		// 
		// stripButton_StoredPrompts
		// 
		this.stripButton_StoredPrompts.DropDownSplit = false;
		resources.ApplyResources(this.stripButton_StoredPrompts, "stripButton_StoredPrompts");
		this.stripButton_StoredPrompts.Name = "stripButton_StoredPrompts";
		this.stripButton_StoredPrompts.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
		this.stripButton_StoredPrompts.DropDownOpening += this.stripButton_StoredPrompts_DropDownOpening;

		// 
		// ControlSidebarBoxAIChat
		// 
		this.Controls.Add(this.stripButton_StoredPrompts);
		this.Controls.Add(this.stripButton_Send);
		this.Controls.Add(this.stripButton_Attachment);
		this.Controls.Add(this.stripButton_AIOptions);
		this.Controls.Add(this.tableLayoutPanel_Main);
		this.Name = "ControlSidebarBoxAIChat";
		resources.ApplyResources(this, "$this");
		this.tableLayoutPanel_Main.ResumeLayout (false);
		this.tableLayoutPanel_Main.PerformLayout();
		this.tableLayoutPanel_PlanMode.ResumeLayout (false);
		this.tableLayoutPanel_PlanMode.PerformLayout();
		this.ResumeLayout (false);
		this.PerformLayout();
	}

	protected override void BoundObjectChanged()
	{
		RefreshBrowserContent();
	}

	protected override void OnBackColorChanged(EventArgs e)
	{
		base.OnBackColorChanged(e);

		// Inverts the plan-mode icon on dark backgrounds so it stays visible.
		pictureBox_PlanMode.Invert = BackColor.IsDarkColor();

		RefreshBrowserContent();
		// Lets the next OnThemeChanged skip its refresh, because this method has already
		// re-rendered.
		backColorChanged = true;
	}

	protected override void OnThemeChanged()
	{
		base.OnThemeChanged();
		SetComposerBrowserBackground();
		RefreshIcons();

		// Removes the internal stylesheet before appending it again, so the editor takes on the
		// new theme.
		editorPrompt.WebBrowser.RemoveStyleWithTitle(MailCss.InternalCssId);
		MailCss.AppendCss(editorPrompt.WebBrowser, MailCssType.Generic);

		// Refreshes only when no back color change has already done it. The flag is then cleared
		// for the next theme change.
		if (!backColorChanged)
		{
			RefreshBrowserContent();
		}
		backColorChanged = false;
	}

	protected override void OnDpiChangedAfterParent(EventArgs e)
	{
		base.OnDpiChangedAfterParent(e);

		RefreshIcons();
	}

	protected override void OnFontChanged(EventArgs e)
	{
		base.OnFontChanged(e);

		RefreshBrowserContent();
	}

	private void CultureChanged(object sender, EventArgs e)
	{
		RefreshBrowserContent();
	}

	private void AISettingsProvider_ConfigurationChanged(object sender, EventArgs e)
	{
		// The session resets only when the provider choice changes. With a custom endpoint it also
		// resets when the key, endpoint, web-search flag or model list differs. A null model list
		// compares as empty.
		if (useCustomEndpoint != Program.Settings.UseThirdPartyAIProvider ||
			(useCustomEndpoint && (apiKey != CustomAIApiKey ||
				endpoint != CustomAIEndpoint ||
				webSearchAllowed != Program.Settings.ThirdPartyAIWebSearch ||
				!availableModels.SequenceEqual(CustomAIModels ?? []))))
		{
			// Queued to the UI thread, where the session is reset before the agent is reconfigured
			// and the models reloaded.
			this.SafeBeginInvoke(() =>
			{
				ResetSession();
				ConfigureAgent();
				LoadAvailableModels();
			});
		}
	}

	private void BalloonManager_BalloonShown(object sender, EventArgs e)
	{
		balloonPointerTimer.Start();
	}

	private void BalloonManager_BalloonHidden(object sender, EventArgs e)
	{
		balloonPointerTimer.Stop();
	}

	private void BalloonPointerTimer_Tick(object sender, EventArgs e)
	{
		// Stops the timer if the balloon closed without a hidden event.
		if (!balloonManager.IsBalloonShown)
		{
			balloonPointerTimer.Stop();
			return;
		}

		HideBalloonIfPointerLeftBrowser();
	}

	private void BalloonPointer_MouseLeave(object sender, EventArgs e)
	{
		HideBalloonIfPointerLeftBrowser();
	}

	private void linkLabel_PlanMode_Disable_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Clearing the check raises menuItem_PlanMode_CheckedChanged, which hides the banner.
		menuItem_PlanMode.Checked = false;
	}

	private void menuItem_PlanMode_CheckedChanged(object sender, EventArgs e)
	{
		tableLayoutPanel_PlanMode.Visible = menuItem_PlanMode.Checked;
	}

	private async void EditorPrompt_KeyDown(object sender, KeyEventArgs e)
	{
		var tcs = new TaskCompletionSource();

		if (e.KeyCode == Keys.Enter &&
			SendMessageOnEnter &&
			!e.Shift &&
			!e.Alt &&
			(e.Modifiers & Keys.Control) != Keys.Control)
		{
			// A plain Enter asks the editor page whether sending is allowed. If it is, the key
			// press is suppressed and Send is queued. The task completes either way, so the await
			// finishes.
			editorPrompt.WebBrowser.EvaluateJavaScript("canSendOnEnterPress()", msg =>
			{
				if (msg.Arguments!.GetBool(0))
				{
					e.SuppressKeyPress = true;
					this.SafeBeginInvokeNoCheck(Send);
				}

				tcs.SetResult();
			});

			await tcs.Task;
		}
	}

	private void stripButton_Send_Click(object sender, EventArgs e)
	{
		// While a prompt is running, the button cancels it and is disabled so it can't be clicked
		// again.
		if (promptCancellationTokenSource != null)
		{
			stripButton_Send.Enabled = false;
			promptCancellationTokenSource.CancelSafely();
		}
		else
		{
			Send();
		}
	}

	private void stripButton_StoredPrompts_DropDownOpening(object sender, CancelEventArgs e)
	{
		var items = stripButton_StoredPrompts.DropDownItems;

		// The menu is rebuilt on every opening, so changes made in the Manage dialog show up the
		// next time it opens.
		items.Clear();

		var existing = Program.StoredPrompts.SortedPrompts
			.Select(prompt => new ToolStripMenuItemEx(prompt.Name, null, (s, _) => InsertStoredPrompt(prompt)))
			.ToArray();

		items.AddRange(existing);

		// The separator is added only when at least one stored prompt sits above Manage.
		if (existing.Length > 0)
		{
			items.Add(new ToolStripSeparator());
		}

		items.Add(new ToolStripMenuItemEx(RenriVel.Resources.UI.Forms.Manage2, null, stripButton_StoredPrompts_ManageClick));
	}

	private void stripButton_StoredPrompts_ManageClick(object sender, EventArgs e)
	{
		using (var form = new FormStoredPrompts())
		{
			form.ShowDialog(this);

			FocusPromptEditor();
		}
	}

	private void stripButton_AIOptions_DropDownOpening(object sender, CancelEventArgs e)
	{
		// Compact is offered only when no prompt is running and the engine allows it.
		menuItem_AIOptions_CompactSession.Visible = promptCancellationTokenSource == null && engine.CanCompactSession;
	}

	private void menuItem_AIOptions_Model_DropDownOpening(object sender, EventArgs e)
	{
		menuItem_AIOptions_Model.DropDownItems.Clear();

		foreach (var entry in availableModels)
		{
			var item = new ToolStripMenuItemEx(entry.DisplayName) {
				CheckOnClick = true,
				Checked = string.Equals(entry.Id, model, StringComparison.Ordinal),
				Tag = entry.Id
			};

			var hints = new List<string>();

			if (entry.Factor > 0)
			{
				// A factor of 1.5 shows as "1.5x" and a factor of 2 as "2x".
				hints.Add(string.Format(RenriVel.Resources.UI.AIAssistant.AIChatQuotaUsage, $"{entry.Factor:0.#}x"));
			}

			if (engine.IsChatOnlyModel(entry.Id))
			{
				hints.Add(RenriVel.Resources.UI.AIAssistant.AIChatModelChatOnly);
			}

			if (hints.Count > 0)
			{
				item.ShortcutKeyDisplayString = string.Join(", ", hints);
			}

			menuItem_AIOptions_Model.DropDownItems.Add(item);
		}
	}

	private void menuItem_AIOptions_Model_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
	{
		// Ignores items without a string Tag and clicks on the current model.
		if (e.ClickedItem?.Tag is string id && id != model)
		{
			var dropsReasoning = engine.WouldTransferConversation(id);

			// Asks for confirmation when the switch would transfer or reprocess the conversation.
			// Declining leaves the model unchanged.
			if ((dropsReasoning || engine.WouldReprocessConversation(id)) && !ConfirmModelSwitch(id, dropsReasoning))
			{
				return;
			}

			if (engine.WouldDropConversation(id) && !ConfirmModelSwitchResetsSession(id))
			{
				return;
			}

			AIChatLog.ModelChanged(logger, model, id);

			model = id;

			// A true result from SetModel means the session must be reset.
			if (engine.SetModel(model, effort))
			{
				ResetSession();
			}

			UpdateEffortMenuVisibility();

			// Saves the choice right away so it is restored later.
			Program.Settings.SetDynamicKeyStringValue(AiChatSettingsModelKey, model);
			Program.Settings.ForceSave();
		}
	}
}
