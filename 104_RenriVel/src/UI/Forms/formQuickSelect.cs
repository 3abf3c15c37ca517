/*
 * Shows a small popup with a search box whose suggestions come from the supplied provider, and
 * reports the chosen value in SelectedValue with DialogResult OK. The form starts as a strip one
 * textbox high, centred on its owner. When the textbox reports that its suggestion list was shown
 * or hidden, UpdateSuggestionLayout grows or shrinks the client area by the list height, capped by
 * the screen. collapsedClientHeight is measured once and reused for every resize. The popup also
 * closes on certain window messages, on Escape, and on Enter when a value was preselected.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Forms;
using RenriVel.Common.UI.ImageList;
using ImageList = RenriVel.Common.UI.ImageList.ImageList;
using RenriVel.UI.Controls.TextBox;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms;

internal partial class formQuickSelect : BorderlessBaseForm
{
	/// <summary>
	/// Client height with the suggestion list hidden; 0 means it has not been measured yet.
	/// </summary>
	private int collapsedClientHeight;

	/// <summary>
	/// Set while UpdateSuggestionLayout runs, so a nested call returns at once instead of resizing
	/// again.
	/// </summary>
	private bool updatingSuggestionLayout;

	public object SelectedValue { get; private set; }

	protected override void WndProc(ref Message m)
	{
		// For these two messages (the first only when WParam is 0) the form closes itself after
		// 250 ms, with the close marshalled back to the UI thread. The message still reaches the
		// base handler.
		if ((m.Msg == 134 && m.WParam.ToInt32() == 0) || m.Msg == 28)
		{
			Task.Run(async delegate
			{
				await Task.Delay(250);
				Marshalling.SafeBeginInvoke(this, Close);
			});
		}
		base.WndProc(ref m);
	}

	public formQuickSelect(Func<string, Suggestion[]> suggestionProvider, string placeholder, ImageList imagelist, object preselectedValue = null)
	{
		InitializeComponent();
		textbox_QuickSearch.BorderStyle = BorderStyle.None;
		textbox_QuickSearch.PlaceholderText = placeholder;
		textbox_QuickSearch.ImageList = imagelist;
		textbox_QuickSearch.PreselectedValue = preselectedValue;
		textbox_QuickSearch.SuggestionProvider = suggestionProvider;
		textbox_QuickSearch.SuggestionHost = panel_SuggestionsHost;
		textbox_QuickSearch.SuggestionListVisibilityChanged += textbox_QuickSearch_SuggestionListVisibilityChanged;
		requestedHeaderHeight = 0;
		base.ControlBox = true;
		base.ShowCloseButton = false;
		// On macOS the window has no control box and no border; elsewhere it is sizable.
		if (OperatingSystem.IsMacOS())
		{
			base.ControlBox = false;
			base.FormBorderStyle = FormBorderStyle.None;
		}
		else
		{
			base.FormBorderStyle = FormBorderStyle.Sizable;
		}
	}

	protected override CreateParams CreateParams
	{
		get
		{
			CreateParams createParams = base.CreateParams;
			// Clears only the bit with value 128 from the extended window style, since -129 is its
			// bitwise complement.
			createParams.ExStyle &= -129;
			return createParams;
		}
	}

	protected override void OnCreateControl()
	{
		base.OnCreateControl();
		Form form = ParentForm ?? base.Owner;
		int border = (OperatingSystem.IsMacOS() ? 2 : getCurrentBorderSize());
		if (form != null)
		{
			// Width is the smaller of 800 scaled pixels and 80% of the owner's client width: an
			// owner 900 wide with scaling returning 800 gives min(800, 720) = 720. Height fits the
			// textbox plus one border on each side.
			base.Size = new Size(Math.Min(ScaleUtils.Scale(this, 800), (int)((double)form.ClientSize.Width * 0.8)), textbox_QuickSearch.Height + 2 * border);
			base.Location = new Point(form.Left + (form.Width - base.Width) / 2, form.Top + (form.Height - base.Height) / 2);
		}
		else
		{
			base.Size = new Size(ScaleUtils.Scale(this, 800), textbox_QuickSearch.Height + 2 * border);
		}
		// The collapsed height is measured from this first size, before the layout is put in its
		// collapsed state.
		EnsureCollapsedClientHeight();
		UpdateSuggestionLayout(suggestionsVisible: false, Size.Empty);
	}

	protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
	{
		if (keyData == Keys.Escape || keyData.IsCloseWindow())
		{
			base.DialogResult = DialogResult.Cancel;
			Close();
			return true;
		}
		// Enter returns the preselected value at once, without a suggestion being chosen. Without
		// a preselected value, Enter falls through to normal key handling.
		if (keyData == Keys.Return && textbox_QuickSearch.PreselectedValue != null)
		{
			SelectedValue = textbox_QuickSearch.PreselectedValue;
			base.DialogResult = DialogResult.OK;
			Close();
			return true;
		}
		return base.ProcessCmdKey(ref msg, keyData);
	}

	protected override void OnDrawCaption(BorderlessForm.DrawCaptionEventArgs args)
	{
		// Handled is set before the base call, so the base receives the caption event already
		// marked handled.
		args.Handled = true;
		base.OnDrawCaption(args);
	}

	protected override void setTheme(Common.UI.Themes.IColorTheme theme)
	{
		base.setTheme(theme);
		// Set after base.setTheme, so this value is the one left in place.
		textbox_QuickSearch.FocusedBorderColor = Color.Transparent;
	}

	private void textbox_QuickSearch_SuggestionChosen(object sender, SuggestionChosenEventArgs e)
	{
		SelectedValue = e.Suggestion.Value;
		base.DialogResult = DialogResult.OK;
		Close();
	}

	private void textbox_QuickSearch_SuggestionListVisibilityChanged(object sender, SuggestionListVisibilityChangedEventArgs e)
	{
		UpdateSuggestionLayout(e.Visible, e.PreferredSize);
	}

	private void UpdateSuggestionLayout(bool suggestionsVisible, Size preferredSuggestionSize)
	{
		if (updatingSuggestionLayout)
		{
			return;
		}
		updatingSuggestionLayout = true;
		// Layout stays suspended across both branches. The finally block resumes it with a layout
		// pass and clears the guard even if a step throws.
		SuspendLayout();
		try
		{
			EnsureCollapsedClientHeight();
			if (suggestionsVisible)
			{
				int suggestionHostHeight = GetSuggestionHostHeight(preferredSuggestionSize.Height);
				((Control)(object)textbox_QuickSearch).Dock = DockStyle.Top;
				((Control)(object)textbox_QuickSearch).Height = collapsedClientHeight;
				((Control)(object)panel_SuggestionsHost).Visible = true;
				((Control)(object)panel_SuggestionsHost).Height = suggestionHostHeight;
				// The textbox is pinned to the top at the collapsed height, and the client grows
				// by the list height, e.g. 40 + 300 = 340.
				base.ClientSize = new Size(base.ClientSize.Width, collapsedClientHeight + suggestionHostHeight);
			}
			else
			{
				((Control)(object)panel_SuggestionsHost).Visible = false;
				// The client shrinks back to the collapsed height, and the textbox fills it again.
				base.ClientSize = new Size(base.ClientSize.Width, collapsedClientHeight);
				((Control)(object)textbox_QuickSearch).Dock = DockStyle.Fill;
			}
		}
		finally
		{
			ResumeLayout(performLayout: true);
			updatingSuggestionLayout = false;
		}
	}

	private int GetSuggestionHostHeight(int preferredHeight)
	{
		Rectangle workingArea = Screen.FromControl(this).WorkingArea;
		// Caps the list so the form's bottom stays inside the screen's working area. With Bottom
		// 1040, Top 300 and collapsed 40 the maximum is 700, so a preferred 900 yields 700 and a
		// negative preference yields 0.
		int maxHeight = Math.Max(0, workingArea.Bottom - base.Top - collapsedClientHeight);
		return Math.Min(Math.Max(0, preferredHeight), maxHeight);
	}

	private void EnsureCollapsedClientHeight()
	{
		if (collapsedClientHeight <= 0)
		{
			// Width is measured as at least 1 pixel. The cached height is the largest of the
			// current client height, the textbox height and the textbox's preferred height.
			int preferredHeight = textbox_QuickSearch.GetPreferredSize(new Size(Math.Max(1, base.ClientSize.Width), 0)).Height;
			collapsedClientHeight = Math.Max(base.ClientSize.Height, Math.Max(((Control)(object)textbox_QuickSearch).Height, preferredHeight));
		}
	}
}
