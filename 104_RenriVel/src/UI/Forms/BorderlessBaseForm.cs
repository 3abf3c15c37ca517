/*
 * Base for the borderless forms that have no toolbar. It filters window messages for telemetry,
 * logging, deferred closing and debounced system theme changes. It refreshes button tooltips when
 * the culture changes, and it passes theming, touch sizing and profile header colours to the
 * application's helpers. The constructor subscribes to CultureChanger and Dispose unsubscribes, so
 * each instance must be disposed to drop that reference.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenriVel.Common.UI;
using RenriVel.Utils;
using System.Windows.Forms;

namespace RenriVel.UI.Forms;

public class BorderlessBaseForm : Common.UI.Forms.BorderlessForm
{
	/// <summary>
	/// Static, so it is shared by every instance of this class: a burst of colour-set notifications
	/// schedules a single theme refresh across all open forms.
	/// </summary>
	private static bool waitingForAppearanceChange;

	/// <summary>
	/// Holds the heights each grid had the first time it passed through setTouchForControl, so
	/// every later touch pass starts from those recorded values; entries stay for the form's
	/// lifetime.
	/// </summary>
	private readonly Dictionary<Common.UI.Controls.ControlDataGrid.ControlDataGrid, DataGridOriginalHeights> originalDataGridHeights = new();

	private readonly ProfileHeaderColorHelper profileColors = new();

	public BorderlessBaseForm()
	{
		if (!CommonUIUtils.DesignMode)
		{
			CultureChanger.Instance.CultureChanged += CultureChanger_CultureChanged;
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			CultureChanger.Instance.CultureChanged -= CultureChanger_CultureChanged;
		}
		base.Dispose(disposing);
	}

	protected override void WndProc(ref Message m)
	{
		if (!UIUtils.DesignMode)
		{
			RenriVel.Program.Telemetry?.ProcessMessage(m);
			// WM_QUERYENDSESSION (17) and WM_ENDSESSION (22) are logged, and they still reach the
			// base handler below.
			if (m.Msg == 17 || m.Msg == 22)
			{
				RenriVel.Program.Logger?.LogMessage(m);
			}
			// WM_SYSCOMMAND with SC_CLOSE: a copy of the message is handed to the base handler
			// later through BeginInvoke, and returning a zero result now lets the current message
			// finish before the close runs.
			if (m.Msg == 274 && m.WParam == (IntPtr)61536)
			{
				Message savedMessage = m;
				BeginInvoke((MethodInvoker)delegate
				{
					base.WndProc(ref savedMessage);
				});
				m.Result = IntPtr.Zero;
				return;
			}
			// WM_SETTINGCHANGE naming ImmersiveColorSet: after a 250 ms wait on a pool thread, the
			// refresh is marshalled to the UI thread, and the flag is cleared only there. This
			// message also falls through to the base handler.
			if (m.Msg == 26 && System.Runtime.InteropServices.Marshal.PtrToStringAuto(m.LParam) == "ImmersiveColorSet" && !waitingForAppearanceChange)
			{
				waitingForAppearanceChange = true;
				Task.Run(delegate
				{
					System.Threading.Thread.Sleep(250);
					Marshalling.SafeBeginInvoke(this, delegate
					{
						Common.UI.Themes.ThemeManager.Instance.OnSystemAppearanceChanged();
						waitingForAppearanceChange = false;
					});
				});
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
			base.OnLoad(e);
		}
		catch (Exception exception)
		{
			// An exception from the Load handlers goes to the program's handler instead of
			// escaping from showing the form.
			RenriVel.Program.ExceptionHandler(exception);
		}
	}

	private void CultureChanger_CultureChanged(object sender, EventArgs e)
	{
		setButtonToolTips();
	}

	protected override void setThemeForControl(Control control, Common.UI.Themes.IColorTheme theme)
	{
		if (!IgnoreTheme)
		{
			UI.Themes.ThemeSetter.SetThemeForControl(control, theme);
		}
	}

	protected override void setTouchForControl(Control control)
	{
		if (control is Common.UI.Controls.ControlDataGrid.ControlDataGrid controlDataGrid)
		{
			if (!originalDataGridHeights.TryGetValue(controlDataGrid, out var value))
			{
				value = new DataGridOriginalHeights(controlDataGrid.RowHeight, controlDataGrid.ColumnHeaderHeight, controlDataGrid.GroupHeaderHeight);
				originalDataGridHeights.Add(controlDataGrid, value);
			}
			CommonTouchManager.SetTouchForDataGrid(controlDataGrid, value.OriginalRowHeight, value.OriginalHeaderHeight, value.OriginalGroupHeight);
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
