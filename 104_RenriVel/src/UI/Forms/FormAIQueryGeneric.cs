using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.UI.Controls;
using RenriVel.UI.Controls.TextBox;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// A window that takes a request in plain words and has the AI service turn it into a result
	/// (for example a search). The derived window names the texts, offers example requests and asks
	/// the service; the window shows the work running and closes with OK once a result came back.
	/// A failure leaves the window open, so the request can be changed and sent again.
	/// </summary>
	public abstract class FormAIQueryGeneric<TResult> : BorderlessBaseForm
	{
		protected readonly ControlTextSuggestionTextBox text_Prompt;
		private readonly Label label_Prompt;
		private readonly Button button_Confirm;
		private readonly Button button_Cancel;
		private CancellationTokenSource cancellation;

		protected FormAIQueryGeneric()
		{
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = false;
			MaximizeBox = false;
			ClientSize = new Size(480, 150);

			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 3, Padding = new Padding(12) };
			label_Prompt = new Label { AutoSize = true };
			text_Prompt = new ControlTextSuggestionTextBox { Dock = DockStyle.Fill };
			button_Confirm = new Button { AutoSize = true };
			button_Cancel = new Button { AutoSize = true, Text = "Cancel", DialogResult = DialogResult.Cancel };

			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
			buttons.Controls.Add(button_Cancel);
			buttons.Controls.Add(button_Confirm);

			layout.Controls.Add(label_Prompt, 0, 0);
			layout.Controls.Add(text_Prompt, 0, 1);
			layout.Controls.Add(buttons, 0, 2);
			Controls.Add(layout);

			AcceptButton = button_Confirm;
			CancelButton = button_Cancel;

			button_Confirm.Click += button_Confirm_Click;
			text_Prompt.SuggestionNeeded += text_Prompt_SuggestionNeeded;
		}

		/// <summary>
		/// What the service answered; set when the window closes with OK.
		/// </summary>
		public TResult Result { get; private set; }

		protected abstract string GetTitle();

		protected abstract string GetPlaceholderText();

		protected abstract string GetConfirmButtonText();

		protected abstract string GetLabelPrompt();

		/// <summary>
		/// Example requests for what is typed so far.
		/// </summary>
		protected abstract IEnumerable<ControlTextSuggestionTextBox.TextSuggestion> GetSuggestions();

		/// <summary>
		/// Asks the service; runs off the window's thread.
		/// </summary>
		protected abstract Task<TResult> GenerateResultAsync(string prompt, CancellationToken cancellationToken);

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			Text = GetTitle();
			label_Prompt.Text = GetLabelPrompt();
			text_Prompt.PlaceholderText = GetPlaceholderText();
			button_Confirm.Text = GetConfirmButtonText();
		}

		private void text_Prompt_SuggestionNeeded(object sender, SuggestionNeededEventArgs e)
		{
			text_Prompt.SetSuggestions(GetSuggestions().ToArray());
		}

		private async void button_Confirm_Click(object sender, EventArgs e)
		{
			string prompt = text_Prompt.Text?.Trim();
			if (string.IsNullOrEmpty(prompt))
				return;

			cancellation = new CancellationTokenSource();
			SetWorking(true);
			try
			{
				CancellationToken token = cancellation.Token;
				Result = await Task.Run(() => GenerateResultAsync(prompt, token), token);
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (OperationCanceledException)
			{
			}
			catch (RenriVel.Protocols.AI.AIException)
			{
				// The derived window has told the user already; the request may be changed.
			}
			catch (Exception ex) when (ex is InvalidOperationException || ex is System.Net.Http.HttpRequestException)
			{
				RenriVel.Common.UI.MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				if (!IsDisposed)
					SetWorking(false);
				cancellation.Dispose();
				cancellation = null;
			}
		}

		private void SetWorking(bool working)
		{
			UseWaitCursor = working;
			text_Prompt.Enabled = !working;
			button_Confirm.Enabled = !working;
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			cancellation?.Cancel();
			base.OnFormClosing(e);
		}
	}
}
