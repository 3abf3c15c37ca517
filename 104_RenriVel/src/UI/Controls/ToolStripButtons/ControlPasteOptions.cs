/*
 * Builds the paste options drop-down from a set of paste format flags and turns clicks into
 * events. Each assignment to AvailableFormats clears the panel and adds, in a fixed order, a flat
 * button for each flag present, then the set-default link, so the list always matches the last
 * value assigned. Each button reports the format it was built for through FormatSelected, and the
 * link raises SettingDefaultOptionNeeded for the host to act on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	/// <summary>
	/// The drop-down of the paste options button: one entry per available paste format (keep
	/// formatting, text only, as quotation, as image) and an entry that sets the default choice.
	/// Clicking a format, or Enter on the focused one, raises <see cref="FormatSelected"/>.
	/// </summary>
	public class ControlPasteOptions : UserControl
	{
		private readonly FlowLayoutPanel panel;
		private HtmlEditorControl.PasteFormat availableFormats;

		public class FormatSelectedEventArgs : EventArgs
		{
			public HtmlEditorControl.PasteFormat Format { get; set; }
		}

		public event EventHandler<FormatSelectedEventArgs> FormatSelected;

		public event EventHandler SettingDefaultOptionNeeded;

		public ControlPasteOptions(HtmlEditorControl.PasteFormat availableFormats)
		{
			panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
			Controls.Add(panel);
			AutoSize = true;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
			AvailableFormats = availableFormats;
		}

		public HtmlEditorControl.PasteFormat AvailableFormats
		{
			get => availableFormats;
			set
			{
				availableFormats = value;
				rebuild();
			}
		}

		private void rebuild()
		{
			panel.SuspendLayout();
			panel.Controls.Clear();
			addFormat(HtmlEditorControl.PasteFormat.FormattedText, Resources.UI.Forms.DefaultPasteKeepFormatting);
			addFormat(HtmlEditorControl.PasteFormat.PlainText, Resources.UI.Forms.DefaultPasteKeepText);
			addFormat(HtmlEditorControl.PasteFormat.QuotedText, "Paste as quotation");
			addFormat(HtmlEditorControl.PasteFormat.Image, "Paste as image");

			var setDefault = new LinkLabel { Text = Resources.UI.Controls_base.PasteOptions, AutoSize = true, Margin = new Padding(6, 6, 6, 6) };
			setDefault.LinkClicked += (s, e) => SettingDefaultOptionNeeded?.Invoke(this, EventArgs.Empty);
			panel.Controls.Add(setDefault);
			panel.ResumeLayout();
		}

		private void addFormat(HtmlEditorControl.PasteFormat format, string text)
		{
			// Formats are bit flags, and a button is added only when its bit is set. For example,
			// with FormattedText | PlainText the panel shows two buttons followed by the link.
			if ((availableFormats & format) == 0)
				return;

			var button = new Button { Text = text, AutoSize = true, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleLeft, Margin = new Padding(3, 2, 3, 2) };
			button.FlatAppearance.BorderSize = 0;
			// The lambda captures this call's format, so each button reports its own format and
			// not the last one added.
			button.Click += (s, e) => FormatSelected?.Invoke(this, new FormatSelectedEventArgs { Format = format });
			panel.Controls.Add(button);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			// Focus is handed to the first entry. When no format is available, that entry is the
			// set-default link.
			if (panel.Controls.Count > 0)
				panel.Controls[0].Focus();
		}
	}
}
