/*
 * Handles the AI chat sidebar's menu and toolbar events, along with the confirmation dialogs that
 * guard them. Model switches, session resets and session compaction ask the user through
 * TaskDialogs. Where such a dialog offers a "don't ask again" box, ticking it clears the matching
 * flag in Program.Settings and saves at once. Effort changes update the shared effort field, pass
 * it to the engine together with the current model, and persist it. Display toggles forward a
 * fixed key to UpdateDisplaySettings, and BuildBrowserHtml builds the intro page, whose links use
 * the aichat: scheme.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RenriVel.AI.Chat;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.ControlSidebar;
using RenriVel.UI.Controls.RightSpine;
using Microsoft.Extensions.AI;
using Microsoft.Extensions.Logging;

namespace RenriVel.UI.Controls.RightSpine
{
	public partial class ControlSidebarBoxAIChat : ControlSidebarBox, IAIChatContextSource
	{
		/// <summary>
		/// Returns true without asking when the setting is off; transfersHistory picks between the
		/// two question texts. The display name falls back to the raw id when availableModels has
		/// no match. The opt-out flag is saved only after a Yes, so ticking it and answering No
		/// keeps the prompt enabled.
		/// </summary>
		private bool ConfirmModelSwitch(string selectedModel, bool transfersHistory)
		{
			if(!Program.Settings.AskAIChatModelSwitch)
			{
				return true;
			}

			string displayName = availableModels.FirstOrDefault(m => m.Id == selectedModel)?.DisplayName ?? selectedModel;

			TaskDialog dialog = new TaskDialog()
			{
				WindowTitle = AIAssistant.AIChatModelSwitchTitle,
				Content = string.Format(transfersHistory ? AIAssistant.AIChatModelSwitchQuestion : AIAssistant.AIChatServiceModelSwitchQuestion, displayName),
				MainIcon = MessageBoxIcon.Question,
				CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
				DefaultButton = 4,
				VerificationFlagChecked = false,
				VerificationText = Resources.UI.Controls_base.DontAskMeAgain
			};

			if(dialog.Show(this) != (int)DialogResult.Yes)
			{
				return false;
			}

			if(dialog.VerificationFlagChecked)
			{
				Program.Settings.AskAIChatModelSwitch = false;
				Program.Settings.ForceSave();
			}

			return true;
		}


		/// <summary>
		/// Unlike ConfirmModelSwitch, this dialog has no opt-out and ignores the
		/// AskAIChatModelSwitch setting; it returns true only on Yes.
		/// </summary>
		private bool ConfirmModelSwitchResetsSession(string selectedModel)
		{
			string displayName = availableModels.FirstOrDefault(m => m.Id == selectedModel)?.DisplayName ?? selectedModel;

			TaskDialog dialog = new TaskDialog()
			{
				WindowTitle = AIAssistant.AIChatResetSessionTitle,
				Content = string.Format(AIAssistant.AIChatModelSwitchResetQuestion, displayName),
				MainIcon = MessageBoxIcon.Question,
				CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
				DefaultButton = 4
			};

			return dialog.Show(this) == (int)DialogResult.Yes;
		}


		/// <summary>
		/// Clicks from items not tagged with a ReasoningEffort, and reselecting the current effort,
		/// return early, so nothing is logged, sent or saved.
		/// </summary>
		private void menuItem_Effort_Click(object sender, EventArgs e)
		{
			if(sender is not ToolStripMenuItemEx item || item.Tag is not ReasoningEffort newEffort)
			{
				return;
			}

			if(newEffort == effort)
			{
				return;
			}

			// Logged before the field is overwritten so that both the old and the new effort are
			// recorded.
			AIChatLog.EffortChanged(logger, effort, newEffort);
			effort = newEffort;
			// The engine takes model and effort together, so the current model field is sent again
			// unchanged.
			engine.SetModel(model, effort);
			UpdateSelectedEffortMenuItem();
			// Stored as the enum member name under a dynamic settings key.
			Program.Settings.SetDynamicKeyStringValue("__AiChat_ReasoningEffort", effort.ToString());
			Program.Settings.ForceSave();
		}


		private void menuItem_AISettings_Click(object sender, EventArgs e)
		{
			OpenSettings();
		}


		private async void stripButton_Attachment_Click(object sender, EventArgs e)
		{
			await controlAttachments.ShowAddDialogAsync(FindForm());
		}


		private void controlAttachments_AttachmentsChanged(object sender, EventArgs e)
		{
			// With no attachments the strip is hidden, and the plan mode panel gets a 10-pixel top
			// margin instead of 0.
			controlAttachments.Visible = controlAttachments.HasItems;
			tableLayoutPanel_PlanMode.Margin = new Padding(0, (controlAttachments.Visible ? 0 : 10), 0, 0);
		}


		private void menuItem_AIOptions_Show_Sources_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDisplaySettings("ShowSources", menuItem_AIOptions_Show_Sources.Checked);
		}


		private void menuItem_AIOptions_Show_ToolCalls_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDisplaySettings("ShowToolCalls", menuItem_AIOptions_Show_ToolCalls.Checked);
		}


		private void menuItem_AIOptions_Show_Reasoning_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDisplaySettings("ShowReasoning", menuItem_AIOptions_Show_Reasoning.Checked);
		}


		private void menuItem_AIOptions_Show_CodeInterpreter_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDisplaySettings("ShowCode", menuItem_AIOptions_Show_CodeInterpreter.Checked);
		}


		private void menuItem_AIOptions_Show_Usage_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDisplaySettings("ShowUsage", menuItem_AIOptions_Show_Usage.Checked);
		}


		private void menuItem_AIOptions_Show_WebSearches_CheckedChanged(object sender, EventArgs e)
		{
			UpdateDisplaySettings("ShowWebSearches", menuItem_AIOptions_Show_WebSearches.Checked);
		}


		/// <summary>
		/// With prompting on, the reset happens only on Yes; ticking the box and answering No
		/// changes nothing.
		/// </summary>
		private void menuItem_AIOptions_ResetSession_Click(object sender, EventArgs e)
		{
			if(Program.Settings.AskAIChatResetSession)
			{
				TaskDialog dialog = new TaskDialog()
				{
					WindowTitle = AIAssistant.AIChatResetSessionTitle,
					Content = AIAssistant.AIChatResetSessionQuestion,
					MainIcon = MessageBoxIcon.Question,
					CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
					DefaultButton = 2,
					VerificationFlagChecked = false,
					VerificationText = Resources.UI.Controls_base.DontAskMeAgain
				};

				if(dialog.Show(this) == (int)DialogResult.Yes)
				{
					if(dialog.VerificationFlagChecked)
					{
						Program.Settings.AskAIChatResetSession = false;
						Program.Settings.ForceSave();
					}

					ResetSessionByUser();
				}
			}


			// No prompt, just reset the session directly
			else
			{
				ResetSessionByUser();
			}
		}


		private async void menuItem_AIOptions_CompactSession_Click(object sender, EventArgs e)
		{
			// Does nothing while a prompt is running (its token source is non-null) or when the
			// engine reports it cannot compact.
			if(promptCancellationTokenSource != null || !engine.CanCompactSession)
			{
				return;
			}

			if(Program.Settings.AskAIChatCompactSession)
			{
				TaskDialog dialog = new TaskDialog()
				{
					WindowTitle = AIAssistant.AIChatCompactSessionTitle,
					Content = AIAssistant.AIChatCompactSessionQuestion,
					MainIcon = MessageBoxIcon.Question,
					CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
					DefaultButton = 2,
					VerificationFlagChecked = false,
					VerificationText = Resources.UI.Controls_base.DontAskMeAgain
				};

				if(dialog.Show(this) != (int)DialogResult.Yes)
				{
					return;
				}

				if(dialog.VerificationFlagChecked)
				{
					Program.Settings.AskAIChatCompactSession = false;
					Program.Settings.ForceSave();
				}
			}

			// This handler is async void, so an unhandled exception would be raised on the UI
			// thread; failures are logged here instead.
			try
			{
				await CompactSessionAsync();
			}
			catch(Exception ex)
			{
				AIChatLog.SessionCompactionUIFailed(logger, ex);
			}
		}


		private void ResetSessionByUser()
		{
			ResetSession();
		}


		/// <summary>
		/// Builds the page skeleton: an intro div holding a hero block, four action links and a
		/// help footer link, followed by an empty chat div.
		/// </summary>
		private string BuildBrowserHtml()
		{
			StringBuilder content = new StringBuilder();

			content.Append(
				"<html>\r\n" +
				"	<head>\r\n" +
				"	</head>\r\n" +
				"	<body>\r\n" +
				"	<div id=\"intro\">");

			content.Append("	<div class=\"hero\" ></div>");
			AppendActionLink(content, "action1");
			AppendActionLink(content, "action2");
			AppendActionLink(content, "action3");
			AppendActionLink(content, "action4");
			content.Append("		<a class=\"footer-link\" href=\"aichat:help\" ></a>\r\n" +
				"	</div>\r\n" +
				"	<div id=\"chat\"></div>\r\n" +
				"	</body>\r\n" +
				"</html>");

			return content.ToString();
		}


		private static void AppendActionLink(StringBuilder builder, string actionKey)
		{
			// For "action2" this appends class "action action2" and href "aichat:action2".
			builder.Append($"<a class=\"action {actionKey}\" href=\"aichat:{actionKey}\" ></a>");
		}


		private void WebBrowser_ProcessCommandKeys(object sender, KeyEventArgs e)
		{
			// A paste key combination is sent to the browser's main frame and marked handled. It
			// stays handled even when there is no main frame and nothing is pasted.
			if(e.KeyData.IsPaste())
			{
				webBrowser.Browser.GetMainFrame()?.Paste();
				e.Handled = true;
			}
		}


		/// <summary>
		/// Splits a format string at its first "{0}" into at most two parts; for example "Use {0}
		/// now" gives ("Use", "now"). A message without the placeholder yields two empty strings.
		/// The prefix is trimmed on both sides, the suffix only at its start.
		/// </summary>
		private static (string Prefix, string Suffix) SplitMessageAroundPlaceholder(string message)
		{
			string[] parts = message.Split("{0}", 2);
			if(parts.Length != 2)
			{
				return (string.Empty, string.Empty);
			}

			return (parts[0].Trim(), parts[1].TrimStart());
		}
	}
}
