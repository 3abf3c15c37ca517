using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;

using RenriVel.Utils;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;

namespace RenriVel.UI.Forms;

/// <summary>
/// Toolbar variant of the borderless base form; besides the shared behaviour it keeps the centre
/// toolbar alignment of non-main forms in line with settings.
/// </summary>
public class BorderlessBaseFormWithToolbar : Common.UI.Forms.BorderlessFormWithToolbar
{
	private static bool waitingForAppearanceChange;

	private readonly ProfileHeaderColorHelper profileColors = new();

	private Dictionary<ControlDataGrid, DataGridOriginalHeights> originalDataGridHeights = new Dictionary<ControlDataGrid, DataGridOriginalHeights>();

	/// <summary>
	/// The area under the toolbar that holds the form's own controls.
	/// </summary>
	protected Panel panel_Content;

	/// <summary>
	/// The form's main action (save, send, add...) at the left end of the toolbar; derived forms set
	/// its image and text and handle its click.
	/// </summary>
	protected Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_ActionButton;

	public BorderlessBaseFormWithToolbar()
	{
		panel_Content = new Panel { Name = "panel_Content", Dock = DockStyle.Fill };
		stripButton_ActionButton = new Common.UI.Controls.ControlToolStrip.ControlToolStripButton { Name = "stripButton_ActionButton" };
		// The first item of the centre toolbar: the forms' designers order it among their own buttons there.
		toolStrip_Center.Items.Add(stripButton_ActionButton);
		Controls.Add(panel_Content);
		// The fill panel comes first in z-order so that it takes the room the toolbar row leaves.
		panel_Content.BringToFront();

		if (!CommonUIUtils.DesignMode)
		{
			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
			// Keep toolbar alignment in sync with settings at runtime
			UISettingsManager.SettingsChanged += SettingsManager_SettingsChanged;
		}
	}

	/// <summary>
	/// Whether the form hides the native title bar of the system and shows only its own caption.
	/// </summary>
	public virtual bool HideNativeTitle => false;

	/// <summary>
	/// The tag under which telemetry records the use of a control of this form: the control's name.
	/// </summary>
	public virtual string GetTelemetryTag(Control control) => control.Name;

	/// <summary>
	/// The text of the form's caption: its Text unless the form composes its own.
	/// </summary>
	protected virtual string GetCaptionText() => Text;

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
			UISettingsManager.SettingsChanged -= SettingsManager_SettingsChanged;
		}

		base.Dispose(disposing);
	}

	protected override void WndProc(ref Message m)
	{
		if (!UIUtils.DesignMode)
		{
			RenriVel.Program.Telemetry?.ProcessMessage(m);

			// Messages 0x11 and 0x16 are only logged; because of the else, they never reach the
			// close deferral or theme checks.
			if (m.Msg == 0x11 || m.Msg == 0x16)
			{
				RenriVel.Program.Logger?.LogMessage(m);
			}
			else
			{
				//system menu clicked
				if (m.Msg == 0x112 && m.WParam == (IntPtr)0xF060)
				{
					// The message is copied because a ref parameter cannot be captured by the
					// deferred delegate.
					Message savedMessage = m;

					this.BeginInvoke((MethodInvoker)(() =>
					{
						base.WndProc(ref savedMessage);
					}));
					// Returning here skips the base call below, so the command runs only once,
					// from the queued delegate.
					m.Result = IntPtr.Zero;
					return;
				}

				//https://github.com/dotnet/runtime/issues/55952#issuecomment-811926019
				if (m.Msg == 0x001A && (Marshal.PtrToStringAuto(m.LParam) == "ImmersiveColorSet") && !waitingForAppearanceChange)
				{
					// Shared across all instances of this form type: the first qualifying message
					// schedules the refresh and later ones are ignored until it finishes.
					waitingForAppearanceChange = true;
					Task.Run(() =>
					{
						// A 250 ms delay on a worker thread lets the system finish switching
						// before the theme is re-read.
						System.Threading.Thread.Sleep(250);
						Marshalling.SafeBeginInvoke(this, () =>
						{
							ThemeManager.Instance.OnSystemAppearanceChanged();
							waitingForAppearanceChange = false;
						});
					});
				}
			}
		}
		base.WndProc(ref m);
	}

	/// <summary>
	/// Why the form is closing: recorded from each FormClosing, so the FormClosing handlers of derived
	/// forms read the reason of the close in progress.
	/// </summary>
	public CloseReason CloseReason { get; set; }

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		CloseReason = e.CloseReason;
		base.OnFormClosing(e);
	}

	protected override void OnLoad(EventArgs e)
	{
		try
		{
			// The designers put the caption row in front of the content panel; docked after it, the row would lie over
			// the content. A content panel that holds the form's controls is docked last, in what the rows leave.
			if (panel_Content.Controls.Count > 0)
				panel_Content.BringToFront();

			base.OnLoad(e);

			// Apply toolbar alignment override (applies to all forms except the main form)
			if (!(this is formMain) && !UIUtils.DesignMode)
			{
				// A setting value of 0 means left alignment; any other value means right.
				toolStrip_Center.ItemsAlignment = (int)CommonSettings.ToolbarAlignment_Other == 0
					? Common.UI.Controls.ControlToolStrip.ToolStripAlignment.LeftOrTop
					: Common.UI.Controls.ControlToolStrip.ToolStripAlignment.RightOrBottom;
			}
		}
		catch (Exception exception)
		{
			RenriVel.Program.ExceptionHandler(exception);
		}
	}

	/// <summary>
	/// Settings can change while the form is open, so alignment is reapplied here using the same
	/// rule as on load.
	/// </summary>
	private void SettingsManager_SettingsChanged(object sender, EventArgs e)
	{
		// Keep other forms in sync when alignment changes in settings
		if (!(this is formMain))
		{
			toolStrip_Center.ItemsAlignment = (int)CommonSettings.ToolbarAlignment_Other == 0
				? Common.UI.Controls.ControlToolStrip.ToolStripAlignment.LeftOrTop
				: Common.UI.Controls.ControlToolStrip.ToolStripAlignment.RightOrBottom;
		}
	}

	private void CultureChanger_CultureChanged(object sender, EventArgs e)
	{
		setButtonToolTips();
	}

	protected override void setThemeForControl(Control control, IColorTheme theme)
	{
		if (!IgnoreTheme)
			UI.Themes.ThemeSetter.SetThemeForControl(control, theme);
	}

	protected override void setTouchForControl(Control control)
	{
		if (control is ControlDataGrid dataGrid)
		{

			// The first seen heights are kept as the baseline so touch sizing does not stack on
			// already enlarged values.
			if (!originalDataGridHeights.TryGetValue(dataGrid, out var heights))
			{
				heights = new DataGridOriginalHeights(dataGrid.RowHeight, dataGrid.ColumnHeaderHeight, dataGrid.GroupHeaderHeight);
				originalDataGridHeights.Add(dataGrid, heights);
			}

			CommonTouchManager.SetTouchForDataGrid(dataGrid, heights.OriginalRowHeight, heights.OriginalHeaderHeight, heights.OriginalGroupHeight);
		}
		else
		{
			CommonTouchManager.SetTouchForControl(control);
		}
	}

	protected override void SetProfile(Common.UI.Profiles.StartupProfile profile)
	{
		base.SetProfile(profile);
		profileColors.SetProfile(this, profile);
	}

	protected override void ApplyHeaderColors(Common.UI.Themes.IColorTheme theme)
	{
		profileColors.ApplyProfileHeaderColors(this, theme);
	}
}
