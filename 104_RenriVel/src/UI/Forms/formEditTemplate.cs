/*
 * Edits a message template in a dialog laid out as a grid of labelled text boxes above an HTML
 * editor. The editing constructor runs the plain one first, then fills the boxes and reloads the
 * editor with the template's body. OK runs SaveTemplate, which asks the browser for the cleaned
 * styles and then the body, both through callbacks. It then moves back onto the form's thread to
 * create the template or update the edited one, and closes the form with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Forms;
using RenriVel.Storage.Application.Template;
using RenriVel.UI.Controls;
using RenriVel.UI.Mail;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
	/// <summary>
	/// Edits a message template: its name, the subject and recipients it fills in, and its body.
	/// Without a template it creates a new one and stores it in Program.Templates; with one it
	/// changes that template in place.
	/// </summary>
	public class formEditTemplate : BaseForm
	{
		private readonly TextBox textName = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox textSubject = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox textTo = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox textCc = new TextBox { Dock = DockStyle.Fill };
		private readonly TextBox textBcc = new TextBox { Dock = DockStyle.Fill };
		private readonly controlMessageEditor htmlEditorControl = new controlMessageEditor { Dock = DockStyle.Fill };
		/// <summary>
		/// Set by the editing constructor, or by SaveTemplate once it creates a template;
		/// SaveTemplate chooses between creating and updating by whether this is null.
		/// </summary>
		private Template? template;

		/// <summary>
		/// The edited template; null until a new one has been stored.
		/// </summary>
		public Template? Template => template;

		public formEditTemplate()
		{
			Text = RenriVel.Resources.UI.Controls_base.Edit;
			ClientSize = new Size(720, 560);
			MinimumSize = new Size(480, 400);
			StartPosition = FormStartPosition.CenterParent;

			// Rows 0 to 4 hold the five fields, row 5 the editor, which takes all remaining
			// height, and row 6 the buttons.
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 7, Padding = new Padding(8) };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			for (int i = 0; i < 5; i++)
				layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));

			AddRow(layout, 0, "Name:", textName);
			AddRow(layout, 1, "Subject:", textSubject);
			AddRow(layout, 2, "To:", textTo);
			AddRow(layout, 3, "Cc:", textCc);
			AddRow(layout, 4, "Bcc:", textBcc);
			layout.Controls.Add(htmlEditorControl, 0, 5);
			layout.SetColumnSpan(htmlEditorControl, 2);

			var buttonOk = new Button { Text = "OK", AutoSize = true };
			// Cancel closes the form through its DialogResult; OK has none, because saving
			// finishes in a callback that sets the result itself.
			var buttonCancel = new Button { Text = "Cancel", AutoSize = true, DialogResult = DialogResult.Cancel };
			buttonOk.Click += (s, e) => SaveTemplate();
			var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
			buttons.Controls.Add(buttonCancel);
			// In a right-to-left flow, Cancel (added first) sits at the right edge and OK to its
			// left.
			buttons.Controls.Add(buttonOk);
			layout.Controls.Add(buttons, 0, 6);
			layout.SetColumnSpan(buttons, 2);
			Controls.Add(layout);
			CancelButton = buttonCancel;

			// The handler reads the template field when a load ends, not when it is hooked, so the
			// editing constructor's reload also gets the template's styles.
			htmlEditorControl.WebBrowser.LoadEnd += delegate (object sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
			{
				if (template != null)
					htmlEditorControl.WebBrowser.InsertStyle(template.Styles);
				MailCss.AppendCss(htmlEditorControl.WebBrowser, MailCssType.Send);
				htmlEditorControl.WebBrowser.SetCaretOnStart();
			};
			// Gives a new template an empty, ready editor; the editing constructor loads the
			// document again with the body.
			htmlEditorControl.LoadDocument(string.Empty, true);
			ActiveControl = textName;
		}

		public formEditTemplate(Template template)
			: this()
		{
			this.template = template;
			textName.Text = template.Name;
			textSubject.Text = template.Subject;
			textTo.Text = template.To;
			textCc.Text = template.Cc;
			textBcc.Text = template.Bcc;
			// A null body is loaded as an empty document.
			htmlEditorControl.LoadDocument(template.Body ?? string.Empty, true);
		}

		private static void AddRow(TableLayoutPanel layout, int row, string label, Control box)
		{
			layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
			layout.Controls.Add(box, 1, row);
		}

		/// <summary>
		/// Reads the body from the editor, then creates and stores a new template or updates the
		/// edited one; an empty name is refused.
		/// </summary>
		private void SaveTemplate()
		{
			// Only an empty name is refused; a name of spaces passes.
			if (textName.Text.Length == 0)
			{
				MessageBox.Show(this, RenriVel.Resources.UI.Forms.ItemNameMustBeSetText, RenriVel.Resources.UI.Forms.ItemNameMustBeSetTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}

			// The styles are fetched first and the body inside their callback, so both are at hand
			// when the template is built.
			htmlEditorControl.WebBrowser.GetCleanedStyles(delegate (string styles)
			{
				htmlEditorControl.WebBrowser.GetCleanedInnerHtml(delegate (string innerHtml)
				{
					// The browser's callback is moved onto the form's thread before it reads the
					// text boxes or touches Program.Templates.
					Marshalling.SafeBeginInvoke(this, new MethodInvoker(() =>
					{
						// Emoticons in the body are turned back into text before it is stored.
						innerHtml = Program.EmoticonManager.ConvertEmoticonsToTextInHtmlFragment(innerHtml ?? string.Empty);
						if (template == null)
						{
							var font = UIUtils.GetFontFromSettingsWithOverridden(UIUtils.FontType.MessageSend);
							// The font comes from the send-message font setting, and its size is
							// cut to whole points (10.5 pt becomes 10).
							var newTemplate = new Template(textName.Text, 0, true, innerHtml, styles, textTo.Text, textCc.Text, textBcc.Text,
								textSubject.Text, font.Name, (int)font.SizeInPoints, font.Bold, font.Italic, null, null, null, 0,
								Array.Empty<RenriVel.Attachments.IAttachment>(), RenriVel.Storage.Data.DataSource.Local);
							Program.Templates.Add(newTemplate);
							// Keeping the new template makes the Template property return it to
							// the caller.
							template = newTemplate;
						}
						else
						{
							// The edited instance is changed in place and is not added to
							// Program.Templates again.
							template.Name = textName.Text;
							template.Subject = textSubject.Text;
							template.To = textTo.Text;
							template.Cc = textCc.Text;
							template.Bcc = textBcc.Text;
							template.Body = innerHtml;
							template.Styles = styles;
						}

						// The result is set only after the template is saved; a refused or pending
						// save leaves the form open.
						DialogResult = DialogResult.OK;
						Close();
					}));
				}, CefWebBrowserEx.HtmlCleanType.Body);
			});
		}
	}
}
