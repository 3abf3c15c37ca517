/*
 * Runs a tool window that sends the user's instruction text to a chat AI service and streams the
 * returned text into a read-only box. A static list keeps at most one window per opening send-mail
 * form: ShowAIForm restores a registered window or creates and registers a new one, and closing
 * the window removes it. The first window also starts a background load of language names into
 * static fields, which the options drop-down later turns into a language submenu. The Start/Stop
 * button reads the chosen action, length, tone and language and runs generation on a worker task.
 * The cancellation source field serves as the "running" flag checked by Start/Stop and the Enter
 * key.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Protocols.AI;
using System.ComponentModel;
using System.Globalization;

namespace RenriVel.UI.Forms
{
	public class FormAIMAil : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// Pairs each opening form with its AI window and is shared by all instances. ShowAIForm
		/// matches keys with Equals, and form_FormClosed removes entries by matching the window
		/// reference.
		/// </summary>
		private static readonly List<KeyValuePair<formSendMail, Form>> openedForms = new List<KeyValuePair<formSendMail, Form>>();

		/// <summary>
		/// Non-null only while a generation is active; both the worker's finally block and
		/// CancelGeneration set it back to null.
		/// </summary>
		private CancellationTokenSource generateCancellationTokenSource;

		private FormAIMAil()
		{
			InitializeComponent();
			// Resource images and service calls are skipped when the form is opened in the
			// designer.
			if (!UIUtils.DesignMode)
			{
				stripButton_ActionButton.ImageList = MultiResImageResources.Save;
				stripButton_StartStop.ImageList = MultiResImageResources.PlayOutlined;
				stripButton_Options.ImageList = MultiResImageResources.Customize;
				menuItem_AI_GenerateText.ImageList = MultiResImageResources.GenerateText;
				menuItem_AI_Shorten.ImageList = MultiResImageResources.Shorten;
				menuItem_AI_Lengthen.ImageList = MultiResImageResources.Lengthen;
				menuItem_AI_Rephrase.ImageList = MultiResImageResources.Rephrase;
				menuItem_AI_Proofread.ImageList = MultiResImageResources.Proofread;
				menuItem_AI_RewriteInMyVoice.ImageList = MultiResImageResources.Rewrite;
				menuItem_AI_Translate.ImageList = MultiResImageResources.Translate;
				UpdateAIOptions();
				// The static task and dictionary make the load happen once per process. Names are
				// requested in the UI language's two-letter code and sorted by display name; until
				// the task finishes, languages stays null and the options menu hides the language
				// entry.
				if (loadLanguagesTask == null && languages == null)
				{
					loadLanguagesTask = Task.Run(async () =>
					{
						languages = (await Program.TranslateHelper.GetLanguageNamesAsync(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)).OrderBy(l => l.Value).ToDictionary(l => l.Key, l => l.Value);
					});
				}
			}
		}

		private FormAIMAil(AIInstruction instruction, Tone tone, string textInstruction)
			: this()
		{
			// If no action item carries this instruction in its Tag, the item is null:
			// AIActionChange then unchecks every item, and UpdateAIOptions falls back to the first
			// one.
			ToolStripMenuItemEx instructionMenu = stripButton_AIOptions.DropDownItems.OfType<ToolStripMenuItemEx>().FirstOrDefault(a => (AIInstruction)a.Tag.EnsureNotNull() == instruction);
			AIActionChange(instructionMenu, new EventArgs());
			// Friendly and any other tone keep the designer default, which has Friendly checked.
			switch (tone)
			{
				case Tone.Formal:
					OptionToneChanged(menuItem_Options_Tone_Formal, new EventArgs());
					break;

				case Tone.Strict:
					OptionToneChanged(menuItem_Options_Tone_Strict, new EventArgs());
					break;

				default:
					break;
			}
			// A non-blank instruction starts generation at once, through the same handler a user
			// click uses.
			if (!string.IsNullOrWhiteSpace(textInstruction))
			{
				textbox_Instructions.Text = textInstruction;
				stripButton_StartStop.PerformClick();
			}
		}

		/// <summary>
		/// Returns null when a window is already registered for openingForm; that window is
		/// restored instead, so callers must handle null.
		/// </summary>
		public static FormAIMAil ShowAIForm(formSendMail openingForm, AIInstruction instruction, Tone tone, string textInstruction)
		{
			//Dont allow multiple instances, focus already opened form instead
			foreach (KeyValuePair<formSendMail, Form> openedForm in openedForms)
			{
				if (openedForm.Key.Equals(openingForm))
				{
					openedForm.Value.Restore();
					return null;
				}
			}

			FormAIMAil ret = new FormAIMAil(instruction, tone, textInstruction);
			openedForms.Add(new KeyValuePair<formSendMail, Form>(openingForm, ret));
			ret.FormClosed += form_FormClosed;
			return ret;
		}

		/// <summary>
		/// Only the first entry whose window is the sender is removed.
		/// </summary>
		private static void form_FormClosed(object sender, FormClosedEventArgs e)
		{
			for (int i = 0; i < openedForms.Count; i++)
			{
				KeyValuePair<formSendMail, Form> openedForm = openedForms[i];
				if (openedForm.Value == sender)
				{
					openedForms.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// The instruction box gets matching read-only colours, so it looks the same while
		/// generation makes it read-only.
		/// </summary>
		protected override void setTheme(RenriVel.Common.UI.Themes.IColorTheme theme)
		{
			base.setTheme(theme);
			controlWaiting.BackColor = theme.FormBackground;
			textbox_GeneratedText.PlaceholderColor = textbox_GeneratedText.ReadOnlyForeColor;
			textbox_Instructions.ReadOnlyForeColor = textbox_Instructions.ForeColor;
			textbox_Instructions.ReadOnlyBackColor = textbox_Instructions.BackColor;
		}

		/// <summary>
		/// Copies the checked action item's text, Tag and image onto the drop-down button; the
		/// start handler reads the AIInstruction from that Tag. Shorten and Lengthen imply a
		/// length, so choosing either hides the three length items and the tone separator.
		/// </summary>
		private void UpdateAIOptions()
		{
			ToolStripMenuItemEx selected = stripButton_AIOptions.DropDownItems.OfType<ToolStripMenuItemEx>().FirstOrDefault(i => i.Checked);
			if (selected == null)
			{
				selected = stripButton_AIOptions.DropDownItems.OfType<ToolStripMenuItemEx>().First();
			}
			stripButton_AIOptions.Text = selected.Text;
			stripButton_AIOptions.Tag = selected.Tag;
			stripButton_AIOptions.ImageList = selected.ImageList;
			AIInstruction inst = (AIInstruction)stripButton_AIOptions.Tag.EnsureNotNull();
			// The generate item is tagged Generate, so that value selects the generate label;
			// every other action uses the non-generate label.
			lbl_Instructions.Text = inst == AIInstruction.Generate ? Resources.UI.Forms.FormAILabelGenerate : Resources.UI.Forms.FormAILabelNonGenerate;

			bool hideLength = inst == AIInstruction.Shorten || inst == AIInstruction.Lengthen;
			menuItem_Options_Length_Long.Visible = menuItem_Options_SeparatorTone.Visible = !hideLength;
			menuItem_Options_Length_Medium.Visible = menuItem_Options_Length_Short.Visible = !hideLength;
		}

		/// <summary>
		/// Gives the action items radio-button behaviour: only the sender stays checked.
		/// </summary>
		private void AIActionChange(object sender, EventArgs e)
		{
			foreach (ToolStripMenuItemEx item in stripButton_AIOptions.DropDownItems.OfType<ToolStripMenuItemEx>())
			{
				ToolStripMenuItem tsitem = (ToolStripMenuItem)item;
				tsitem.Checked = tsitem == sender;
			}
			UpdateAIOptions();
		}

		/// <summary>
		/// If the sender is none of the three items, all end up unchecked, and the start handler
		/// then uses Short.
		/// </summary>
		private void OptionLengthChanged(object sender, EventArgs e)
		{
			menuItem_Options_Length_Short.Checked = menuItem_Options_Length_Short == sender;
			menuItem_Options_Length_Medium.Checked = menuItem_Options_Length_Medium == sender;
			menuItem_Options_Length_Long.Checked = menuItem_Options_Length_Long == sender;
		}

		/// <summary>
		/// Same radio rule as the length items; with none checked, the start handler uses Friendly.
		/// </summary>
		private void OptionToneChanged(object sender, EventArgs e)
		{
			menuItem_Options_Tone_Friendly.Checked = menuItem_Options_Tone_Friendly == sender;
			menuItem_Options_Tone_Formal.Checked = menuItem_Options_Tone_Formal == sender;
			menuItem_Options_Tone_Strict.Checked = menuItem_Options_Tone_Strict == sender;
		}

		/// <summary>
		/// Closing through here also runs OnClosing, which cancels any active generation.
		/// </summary>
		private void stripButton_AcceptAndClose_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// While a run is active, this click disables the button and cancels; the worker's finally
		/// block enables it again.
		/// </summary>
		private void stripButton_StartStop_Click(object sender, EventArgs e)
		{
			if (generateCancellationTokenSource != null)
			{
				stripButton_StartStop.Enabled = false;
				CancelGeneration();
				return;
			}

			// The handler returns silently when there is no action, the instruction is blank, or
			// no chat service is available.
			if (stripButton_AIOptions.Tag == null)
				return;
			AIInstruction instructionType = (AIInstruction)stripButton_AIOptions.Tag;
			string instruction = textbox_Instructions.Text;

			if (string.IsNullOrWhiteSpace(instruction))
				return;
			if (!RenriVel.UI.AI.AISettingsUtils.TryGetChatService(Program.AIServiceManager, this, out IChatAIService chatService))
				return;

			// The form switches to its running state before the task starts, and creating the
			// source marks the run as active.
			controlWaiting.Visible = true;
			textbox_Instructions.ReadOnly = true;
			stripButton_Options.Enabled = false;
			stripButton_StartStop.ImageList = MultiResImageResources.StopOutlined;
			stripButton_StartStop.Text = Resources.UI.Forms.FormAIStripButtonStartStopStop;
			generateCancellationTokenSource = new CancellationTokenSource();
			textbox_GeneratedText.Text = string.Empty;

			// Short, which is checked by default, is the length when no other is checked, and
			// Friendly the tone below.
			TextLength length = TextLength.Short;
			if (menuItem_Options_Length_Medium.Checked)
				length = TextLength.Medium;
			else if (menuItem_Options_Length_Long.Checked)
				length = TextLength.Long;

			Tone tone = Tone.Friendly;
			if (menuItem_Options_Tone_Formal.Checked)
				tone = Tone.Formal;
			else if (menuItem_Options_Tone_Strict.Checked)
				tone = Tone.Strict;

			// Despite its name, this holds the language code from the checked language item's Tag.
			// It falls back to the UI culture's code when no item is checked or the submenu has
			// not been built.
			string toneStr = (menuItem_Options_Language.DropDownItems.OfType<ToolStripMenuItem>().FirstOrDefault(ts => ts.Checked)?.Tag?.ToString());
			if (string.IsNullOrWhiteSpace(toneStr))
				toneStr = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

			string language;
			// Turns the code into an English language name for the service, for example "de"
			// becomes "German". An unknown code throws, and the UI culture's English name is used
			// instead.
			try
			{
				var culture = new CultureInfo(toneStr);
				language = culture.EnglishName;
			}
			catch
			{
				language = Thread.CurrentThread.CurrentUICulture.EnglishName;
			}

			// Generation runs off the UI thread; every control update goes back through
			// SafeInvoke. The token is read from the field, so this must stay paired with
			// the source created just above.
			Task.Run(async() =>
			{
				try
				{
					// Chunks are appended as they arrive; the first one hides the waiting
					// indicator and shows the output box.
					await foreach (string? message in chatService.TextTransformAsync(instructionType, length, tone, instruction, language, null, generateCancellationTokenSource.Token))
					{
						this.SafeInvoke(() =>
						{
							controlWaiting.Visible = false;
							textbox_GeneratedText.Visible = true;
							textbox_GeneratedText.AddText(message, false, false);
						});
					}
				}
				catch (AIException aiException)
				{
					this.SafeInvoke(() =>
					{
						Program.LicensingManager.Source.ShowAIError(this, aiException);
					});
				}
				catch (Exception e)
				{
					this.SafeInvoke(() =>
					{
						textbox_GeneratedText.AddText(e.Message, false, false);
					});
				}
				finally
				{
					// Restores the idle state, re-enables the Start button that Stop disabled, and
					// clears the field so Enter or Start can begin a new run.
					this.SafeInvoke(() =>
					{
						controlWaiting.Visible = false;
						textbox_Instructions.ReadOnly = false;
						stripButton_StartStop.ImageList = MultiResImageResources.PlayOutlined;
						stripButton_StartStop.Text = Resources.UI.Forms.FormAIStripButtonStartStopStart;
						stripButton_StartStop.Enabled = true;
						stripButton_Options.Enabled = true;
						stripButton_ActionButton.Enabled = true;
						generateCancellationTokenSource?.Dispose();
						generateCancellationTokenSource = null;
					});
				}
			});
		}

		/// <summary>
		/// Cancel is requested only once. The field is cleared immediately, so the form counts as
		/// idle before the worker finishes, and any exception is swallowed so stopping and closing
		/// never throw.
		/// </summary>
		private void CancelGeneration()
		{
			try
			{
				if (generateCancellationTokenSource?.IsCancellationRequested == false)
				{
					generateCancellationTokenSource?.Cancel();
				}
				generateCancellationTokenSource = null;
			}
			catch
			{
				//suppress
			}
		}

		/// <summary>
		/// Escape closes with Cancel even during a run, since OnClosing cancels it. Enter without
		/// modifiers starts only when idle, and the key still goes on to the base handler.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			KeyEventArgs e = new KeyEventArgs(keyData);
			if (e.KeyCode == Keys.Escape && e.Modifiers == Keys.None)
			{
				DialogResult = DialogResult.Cancel;
				Close();
				return true;
			}
			else if (e.KeyCode == Keys.Enter && e.Modifiers == Keys.None && generateCancellationTokenSource == null)
			{
				stripButton_StartStop.PerformClick();
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		/// <summary>
		/// Cancelling here covers every way the window can close, including Escape and the accept
		/// button.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			CancelGeneration();
		}

		/// <summary>
		/// Shared by all windows and null until the background load completes.
		/// </summary>
		private static Dictionary<string, string> languages = null;
		private static Task loadLanguagesTask = null;
		/// <summary>
		/// Hides the language entry until names are loaded, then builds the submenu once per
		/// window. The item whose key matches the UI language starts checked; for example, a UI
		/// culture of "fr" checks the item keyed "fr".
		/// </summary>
		private void stripButton_Options_DropDownOpening(object sender, CancelEventArgs e)
		{
			if (languages == null)
			{
				menuItem_Options_SeparatorLanguage.Visible = false;
				menuItem_Options_Language.Visible = false;
				return;
			}

			if (menuItem_Options_Language.DropDownItems.Count == 0)
			{
				foreach (KeyValuePair<string, string> lang in languages)
				{
					ToolStripMenuItemEx itemEx = new ToolStripMenuItemEx(lang.Value) {
						Tag = lang.Key,
						Checked = lang.Key.Equals(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, StringComparison.OrdinalIgnoreCase)
					};
					itemEx.Click += OptionLanguageChanged;
					menuItem_Options_Language.DropDownItems.Add(itemEx);
				}
			}
			menuItem_Options_SeparatorLanguage.Visible = true;
			menuItem_Options_Language.Visible = true;
		}

		/// <summary>
		/// Radio behaviour: clears every language item, then checks the sender.
		/// </summary>
		private void OptionLanguageChanged(object sender, EventArgs e)
		{
			foreach (ToolStripMenuItem ts in menuItem_Options_Language.DropDownItems.OfType<ToolStripMenuItem>())
			{
				ts.Checked = false;
			}
			if (sender is ToolStripMenuItem ts0)
			{
				ts0.Checked = true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the layout and wires the click handlers. Short, Friendly and Generate start
		/// checked, and each action item's Tag holds its AIInstruction value for UpdateAIOptions.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAIMAil));
			tableLayoutPanel1 = new TableLayoutPanelEx();
			lbl_Instructions = new LabelEx();
			textbox_Instructions = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			tableLayoutPanel2 = new TableLayoutPanelEx();
			lbl_GeneratedText = new LabelEx();
			controlWaiting = new ControlWaiting();
			textbox_GeneratedText = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
			stripButton_StartStop = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			stripButton_Options = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			menuItem_Options_Length_Short = new ToolStripMenuItemEx();
			menuItem_Options_Length_Medium = new ToolStripMenuItemEx();
			menuItem_Options_Length_Long = new ToolStripMenuItemEx();
			menuItem_Options_SeparatorTone = new ToolStripSeparator();
			menuItem_Options_Tone_Friendly = new ToolStripMenuItemEx();
			menuItem_Options_Tone_Formal = new ToolStripMenuItemEx();
			menuItem_Options_Tone_Strict = new ToolStripMenuItemEx();
			menuItem_Options_SeparatorLanguage = new ToolStripSeparator();
			menuItem_Options_Language = new ToolStripMenuItemEx();
			stripButton_AIOptions = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			menuItem_AI_GenerateText = new ToolStripMenuItemEx();
			menuItem_AI_Shorten = new ToolStripMenuItemEx();
			menuItem_AI_Lengthen = new ToolStripMenuItemEx();
			menuItem_AI_Proofread = new ToolStripMenuItemEx();
			menuItem_AI_Rephrase = new ToolStripMenuItemEx();
			menuItem_AI_RewriteInMyVoice = new ToolStripMenuItemEx();
			menuItem_AI_Translate = new ToolStripMenuItemEx();
			splitContainer = new RenriVel.UI.Controls.SplitContainerEx(components);
			toolStrip_Center.SuspendLayout();
			panel_Content.SuspendLayout();
			toolStrip_Left.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)splitContainer).BeginInit();
			splitContainer.Panel1.SuspendLayout();
			splitContainer.Panel2.SuspendLayout();
			splitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// stripButton_ActionButton
			// 
			resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
			stripButton_ActionButton.Click += new EventHandler(stripButton_AcceptAndClose_Click);
			// 
			// toolStrip_Center
			// 
			toolStrip_Center.Items.Add(stripButton_StartStop);
			toolStrip_Center.Items.Add(stripButton_Options);
			resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
			// 
			// panel_Content
			// 
			panel_Content.Controls.Add(splitContainer);
			resources.ApplyResources(panel_Content, "panel_Content");
			// 
			// toolStrip_Left
			// 
			toolStrip_Left.Items.Add(stripButton_AIOptions);
			resources.ApplyResources(toolStrip_Left, "toolStrip_Left");
			toolStrip_Left.Controls.SetChildIndex(stripButton_AIOptions, 0);
			toolStrip_Left.Controls.SetChildIndex(stripButton_ActionButton, 0);
			// 
			// tableLayoutPanel1
			// 
			tableLayoutPanel1.Controls.Add(lbl_Instructions, 0, 0);
			tableLayoutPanel1.Controls.Add(textbox_Instructions, 0, 1);
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// lbl_Instructions
			// 
			resources.ApplyResources(lbl_Instructions, "lbl_Instructions");
			lbl_Instructions.Name = "lbl_Instructions";
			// 
			// textbox_Instructions
			// 
			textbox_Instructions.AllowEnterKey = true;
			resources.ApplyResources(textbox_Instructions, "textbox_Instructions");
			textbox_Instructions.Multiline = true;
			textbox_Instructions.Name = "textbox_Instructions";
			// 
			// tableLayoutPanel2
			// 
			resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
			tableLayoutPanel2.Controls.Add(lbl_GeneratedText, 0, 0);
			tableLayoutPanel2.Controls.Add(controlWaiting, 1, 0);
			tableLayoutPanel2.Controls.Add(textbox_GeneratedText, 0, 1);
			tableLayoutPanel2.Name = "tableLayoutPanel2";
			// 
			// lbl_GeneratedText
			// 
			resources.ApplyResources(lbl_GeneratedText, "lbl_GeneratedText");
			lbl_GeneratedText.Name = "lbl_GeneratedText";
			// 
			// controlWaiting
			// 
			resources.ApplyResources(controlWaiting, "controlWaiting");
			controlWaiting.Name = "controlWaiting";
			controlWaiting.ShowInAutomationContentView = false;
			controlWaiting.TabStop = false;
			// 
			// textbox_GeneratedText
			// 
			textbox_GeneratedText.AllowEnterKey = true;
			tableLayoutPanel2.SetColumnSpan(textbox_GeneratedText, 3);
			resources.ApplyResources(textbox_GeneratedText, "textbox_GeneratedText");
			textbox_GeneratedText.Multiline = true;
			textbox_GeneratedText.MultilineMaxLinesCount = 10;
			textbox_GeneratedText.Name = "textbox_GeneratedText";
			textbox_GeneratedText.ReadOnly = true;
			// 
			// stripButton_StartStop
			// 
			resources.ApplyResources(stripButton_StartStop, "stripButton_StartStop");
			stripButton_StartStop.Name = "stripButton_StartStop";
			stripButton_StartStop.Click += new EventHandler(stripButton_StartStop_Click);
			// 
			// stripButton_Options
			// 
			stripButton_Options.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				menuItem_Options_Length_Short,
				menuItem_Options_Length_Medium,
				menuItem_Options_Length_Long,
				menuItem_Options_SeparatorTone,
				menuItem_Options_Tone_Friendly,
				menuItem_Options_Tone_Formal,
				menuItem_Options_Tone_Strict,
				menuItem_Options_SeparatorLanguage,
				menuItem_Options_Language});
			resources.ApplyResources(stripButton_Options, "stripButton_Options");
			stripButton_Options.Name = "stripButton_Options";
			stripButton_Options.DropDownOpening += new CancelEventHandler(stripButton_Options_DropDownOpening);
			// 
			// menuItem_Options_Length_Short
			// 
			menuItem_Options_Length_Short.Checked = true;
			menuItem_Options_Length_Short.CheckState = CheckState.Checked;
			menuItem_Options_Length_Short.Name = "menuItem_Options_Length_Short";
			resources.ApplyResources(menuItem_Options_Length_Short, "menuItem_Options_Length_Short");
			menuItem_Options_Length_Short.Click += new EventHandler(OptionLengthChanged);
			// 
			// menuItem_Options_Length_Medium
			// 
			menuItem_Options_Length_Medium.Name = "menuItem_Options_Length_Medium";
			resources.ApplyResources(menuItem_Options_Length_Medium, "menuItem_Options_Length_Medium");
			menuItem_Options_Length_Medium.Click += new EventHandler(OptionLengthChanged);
			// 
			// menuItem_Options_Length_Long
			// 
			menuItem_Options_Length_Long.Name = "menuItem_Options_Length_Long";
			resources.ApplyResources(menuItem_Options_Length_Long, "menuItem_Options_Length_Long");
			menuItem_Options_Length_Long.Click += new EventHandler(OptionLengthChanged);
			// 
			// menuItem_Options_SeparatorTone
			// 
			menuItem_Options_SeparatorTone.Name = "menuItem_Options_SeparatorTone";
			resources.ApplyResources(menuItem_Options_SeparatorTone, "menuItem_Options_SeparatorTone");
			// 
			// menuItem_Options_Tone_Friendly
			// 
			menuItem_Options_Tone_Friendly.Checked = true;
			menuItem_Options_Tone_Friendly.CheckState = CheckState.Checked;
			menuItem_Options_Tone_Friendly.Name = "menuItem_Options_Tone_Friendly";
			resources.ApplyResources(menuItem_Options_Tone_Friendly, "menuItem_Options_Tone_Friendly");
			menuItem_Options_Tone_Friendly.Click += new EventHandler(OptionToneChanged);
			// 
			// menuItem_Options_Tone_Formal
			// 
			menuItem_Options_Tone_Formal.Name = "menuItem_Options_Tone_Formal";
			resources.ApplyResources(menuItem_Options_Tone_Formal, "menuItem_Options_Tone_Formal");
			menuItem_Options_Tone_Formal.Click += new EventHandler(OptionToneChanged);
			// 
			// menuItem_Options_Tone_Strict
			// 
			menuItem_Options_Tone_Strict.Name = "menuItem_Options_Tone_Strict";
			resources.ApplyResources(menuItem_Options_Tone_Strict, "menuItem_Options_Tone_Strict");
			menuItem_Options_Tone_Strict.Click += new EventHandler(OptionToneChanged);
			// 
			// menuItem_Options_SeparatorLanguage
			// 
			menuItem_Options_SeparatorLanguage.Name = "menuItem_Options_SeparatorLanguage";
			resources.ApplyResources(menuItem_Options_SeparatorLanguage, "menuItem_Options_SeparatorLanguage");
			// 
			// menuItem_Options_Language
			// 
			menuItem_Options_Language.Name = "menuItem_Options_Language";
			resources.ApplyResources(menuItem_Options_Language, "menuItem_Options_Language");
			// 
			// stripButton_AIOptions
			// 
			stripButton_AIOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				menuItem_AI_GenerateText,
				menuItem_AI_Shorten,
				menuItem_AI_Lengthen,
				menuItem_AI_Proofread,
				menuItem_AI_Rephrase,
				menuItem_AI_RewriteInMyVoice,
				menuItem_AI_Translate});
			resources.ApplyResources(stripButton_AIOptions, "stripButton_AIOptions");
			stripButton_AIOptions.Name = "stripButton_AIOptions";
			// 
			// menuItem_AI_GenerateText
			// 
			menuItem_AI_GenerateText.Checked = true;
			menuItem_AI_GenerateText.CheckState = CheckState.Checked;
			menuItem_AI_GenerateText.Name = "menuItem_AI_GenerateText";
			menuItem_AI_GenerateText.Tag = AIInstruction.Generate;
			resources.ApplyResources(menuItem_AI_GenerateText, "menuItem_AI_GenerateText");
			menuItem_AI_GenerateText.Click += new EventHandler(AIActionChange);
			// 
			// menuItem_AI_Shorten
			// 
			menuItem_AI_Shorten.Name = "menuItem_AI_Shorten";
			menuItem_AI_Shorten.Tag = AIInstruction.Shorten;
			resources.ApplyResources(menuItem_AI_Shorten, "menuItem_AI_Shorten");
			menuItem_AI_Shorten.Click += new EventHandler(AIActionChange);
			// 
			// menuItem_AI_Lengthen
			// 
			menuItem_AI_Lengthen.Name = "menuItem_AI_Lengthen";
			menuItem_AI_Lengthen.Tag = AIInstruction.Lengthen;
			resources.ApplyResources(menuItem_AI_Lengthen, "menuItem_AI_Lengthen");
			menuItem_AI_Lengthen.Click += new EventHandler(AIActionChange);
			// 
			// menuItem_AI_Proofread
			// 
			menuItem_AI_Proofread.Name = "menuItem_AI_Proofread";
			menuItem_AI_Proofread.Tag = AIInstruction.Proofread;
			resources.ApplyResources(menuItem_AI_Proofread, "menuItem_AI_Proofread");
			menuItem_AI_Proofread.Click += new EventHandler(AIActionChange);
			// 
			// menuItem_AI_Rephrase
			// 
			menuItem_AI_Rephrase.Name = "menuItem_AI_Rephrase";
			menuItem_AI_Rephrase.Tag = AIInstruction.Rephrase;
			resources.ApplyResources(menuItem_AI_Rephrase, "menuItem_AI_Rephrase");
			menuItem_AI_Rephrase.Click += new EventHandler(AIActionChange);
			// 
			// menuItem_AI_RewriteInMyVoice
			// 
			menuItem_AI_RewriteInMyVoice.Name = "menuItem_AI_RewriteInMyVoice";
			menuItem_AI_RewriteInMyVoice.Tag = AIInstruction.RewriteInMyVoice;
			resources.ApplyResources(menuItem_AI_RewriteInMyVoice, "menuItem_AI_RewriteInMyVoice");
			menuItem_AI_RewriteInMyVoice.Click += new EventHandler(AIActionChange);
			// 
			// menuItem_AI_Translate
			// 
			menuItem_AI_Translate.Name = "menuItem_AI_Translate";
			menuItem_AI_Translate.Tag = AIInstruction.Translate;
			resources.ApplyResources(menuItem_AI_Translate, "menuItem_AI_Translate");
			menuItem_AI_Translate.Click += new EventHandler(AIActionChange);
			// 
			// splitContainer
			// 
			resources.ApplyResources(splitContainer, "splitContainer");
			splitContainer.Name = "splitContainer";
			splitContainer.Panel1.Controls.Add(tableLayoutPanel1);
			splitContainer.Panel2.Controls.Add(tableLayoutPanel2);
			// 
			// FormAIMAil
			// 
			resources.ApplyResources(this, "$this");
			DoubleBuffered = true;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormAIMAil";
			ShowInTaskbar = false;
			Controls.SetChildIndex(panel_Content, 0);
			toolStrip_Center.ResumeLayout(false);
			toolStrip_Center.PerformLayout();
			panel_Content.ResumeLayout(false);
			toolStrip_Left.ResumeLayout(false);
			toolStrip_Left.PerformLayout();
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			splitContainer.Panel1.ResumeLayout(false);
			splitContainer.Panel2.ResumeLayout(false);
			splitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
			splitContainer.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		private LabelEx lbl_GeneratedText;
		private LabelEx lbl_Instructions;
		private TableLayoutPanelEx tableLayoutPanel1;
		private TableLayoutPanelEx tableLayoutPanel2;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_StartStop;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Options;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_AIOptions;
		private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textbox_Instructions;
		private ToolStripMenuItemEx menuItem_AI_GenerateText;
		private ToolStripMenuItemEx menuItem_AI_Shorten;
		private ToolStripMenuItemEx menuItem_AI_Lengthen;
		private ToolStripMenuItemEx menuItem_AI_Proofread;
		private ToolStripMenuItemEx menuItem_AI_Rephrase;
		private ToolStripMenuItemEx menuItem_AI_RewriteInMyVoice;
		private ToolStripMenuItemEx menuItem_AI_Translate;
		/// <summary>
		/// The only public control field, so code outside this class can read the generated text.
		/// </summary>
		public RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textbox_GeneratedText;
		private ToolStripMenuItemEx menuItem_Options_Length_Short;
		private ToolStripMenuItemEx menuItem_Options_Length_Medium;
		private ToolStripMenuItemEx menuItem_Options_Length_Long;
		private ToolStripSeparator menuItem_Options_SeparatorTone;
		private ToolStripMenuItemEx menuItem_Options_Tone_Friendly;
		private ToolStripMenuItemEx menuItem_Options_Tone_Formal;
		private ToolStripMenuItemEx menuItem_Options_Tone_Strict;
		private ToolStripSeparator menuItem_Options_SeparatorLanguage;
		private ToolStripMenuItemEx menuItem_Options_Language;
		/// <summary>
		/// Visible from the start of a run until the first chunk arrives or the run ends.
		/// </summary>
		private ControlWaiting controlWaiting;
		private RenriVel.UI.Controls.SplitContainerEx splitContainer;
	}
}
