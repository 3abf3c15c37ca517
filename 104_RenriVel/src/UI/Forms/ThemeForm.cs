/*
 * Base form that applies the active theme and touch-input scaling to itself and to every nested
 * control. It raises input-language events from a Text Services Framework language-profile sink
 * instead of the standard WinForms path. The constructor sets the system message-box font and
 * registers the sink. OnLoad subscribes to theme and touch-setting changes and applies both once,
 * and Dispose removes those subscriptions and the sink. A language change reported while the form
 * is not active is held in a flag and replayed on the next activation.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using RenriVel.UI.Themes;
using RenriVel.Common.UI.Themes;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI;
using System.Collections.Generic;
using System.Reflection;
using TfInputProcessorProfilesInterop;
using System.Security.Permissions;
using RenriVel.Common.UI.Forms;

namespace RenriVel.UI.Forms
{
	public class ThemeForm : BaseForm, ITfLanguageProfileNotifySink
	{
		#region DataGridOriginalHeights
		/// <summary>
		/// Holds a grid's heights as they were before any touch scaling, so later scaling always
		/// starts from these values.
		/// </summary>
		private class DataGridOriginalHeights
		{
			private int originalRowHeight;
			private int originalHeaderHeight;
			private int originalGroupHeight;

			public int OriginalRowHeight
			{
				get { return originalRowHeight; }
			}
			public int OriginalHeaderHeight
			{
				get { return originalHeaderHeight; }
			}
			public int OriginalGroupHeight
			{
				get { return originalGroupHeight; }
			}

			public DataGridOriginalHeights(int originalRowHeight, int originalHeaderHeight, int originalGroupHeight)
			{
				this.originalRowHeight = originalRowHeight;
				this.originalHeaderHeight = originalHeaderHeight;
				this.originalGroupHeight = originalGroupHeight;
			} 
		}
		#endregion

		[DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern IntPtr GetKeyboardLayout(int dwLayout);
		
		[DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
		public static extern int GetCurrentThreadId();

		/// <summary>
		/// Thread that created the form; its keyboard layout is the one queried for the current
		/// input language.
		/// </summary>
		private int _dispatcherThreadId;
		/// <summary>
		/// Last input language seen, the low 16 bits of the keyboard layout handle; it lets the
		/// form skip change events when the language did not actually change.
		/// </summary>
		private short langid;
		private ITfSource inputSource;
		private bool postponeLangChangeUntilActivate;

		/// <summary>
		/// Reflection handle to Form's non-public CloseReason property, used by the public
		/// CloseReason property below.
		/// </summary>
		private static PropertyInfo formCloseReason = typeof(Form).GetProperty("CloseReason", BindingFlags.NonPublic | BindingFlags.Instance);
		
		public ThemeForm() : this(false)
		{
		}

		/// <summary>
		/// Cookie returned by AdviseSink; -1 means no sink is registered, which Dispose checks
		/// before unadvising.
		/// </summary>
		private int currentLanguageProfileNotifySinkCookie = -1;

		private FormWindowState oldWindowState;
		private bool ignoreTheme;
		private Dictionary<ControlDataGrid, DataGridOriginalHeights> originalDataGridHeights;
		/// <summary>
		/// Set around the constructor's font assignment so OnFontChanged does not pass that change
		/// on.
		/// </summary>
		private bool changingFont;
		
		public ThemeForm(bool ignoreTheme)
		{
			this.oldWindowState = this.WindowState;
			this.ignoreTheme = ignoreTheme;

			// Runtime-only setup: the font, the thread id and the language sink are skipped in the
			// designer.
			if (!UIUtils.DesignMode)
			{
				changingFont = true;
				this.Font = SystemFonts.MessageBoxFont;
				changingFont = false;
				
				_dispatcherThreadId = GetCurrentThreadId();
				
				// Any failure creating the input profile object or registering the sink is
				// swallowed; the form then gets no language notifications and the cookie stays -1.
				try
				{
					langid = getCurrentInputLanguage();
					TFInputProcessorProfilesCoClass thisInputProfile = new TFInputProcessorProfilesCoClass();
					inputSource = (ITfSource)thisInputProfile;
					Guid thisGuid = typeof(ITfLanguageProfileNotifySink).GUID;
					inputSource.AdviseSink(ref thisGuid, this, out currentLanguageProfileNotifySinkCookie);
				}
				catch { }
			}
		}

		protected override void OnFontChanged(EventArgs e)
		{
			if (!changingFont)
				base.OnFontChanged(e);
		}
		
		/// <summary>
		/// The theme and touch events are unsubscribed on both dispose paths, but the sink is
		/// released only on explicit disposal; resetting the cookie stops a second call from
		/// unadvising again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!ignoreTheme)
				ThemeManager.Instance.ThemeChanged -= new EventHandler(ThemeManager_ThemeChanged);

			RenriVel.Common.UI.DisplaySettingsManager.Instance.TouchInputEnabledChanged -= new EventHandler(DisplaySettingsManager_TouchInputEnabledChanged);

			if (disposing)
			{
				if (currentLanguageProfileNotifySinkCookie != -1 && inputSource != null)
				{
					inputSource.UnadviseSink(currentLanguageProfileNotifySinkCookie);
					currentLanguageProfileNotifySinkCookie = -1;
				}
			}
			
			base.Dispose(disposing);
		}

		/// <summary>
		/// Subscriptions happen here rather than in the constructor, so designer instances never
		/// attach to the managers; theme and touch scaling are applied before base.OnLoad raises
		/// Load.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (!UIUtils.DesignMode)
			{
				if (!ignoreTheme)
					ThemeManager.Instance.ThemeChanged += new EventHandler(ThemeManager_ThemeChanged);
				
				RenriVel.Common.UI.DisplaySettingsManager.Instance.TouchInputEnabledChanged += new EventHandler(DisplaySettingsManager_TouchInputEnabledChanged);
				
				setTheme();
				setTouchForControl(this);
			}

			base.OnLoad(e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// Repaints all children only when the window state changes (normal, minimized,
			// maximized), not on every resize.
			if (this.oldWindowState != this.WindowState)
			{
				this.Invalidate(true);
				this.oldWindowState = this.WindowState;
			}
		}

		private void ThemeManager_ThemeChanged(object sender, EventArgs e)
		{
			setTheme();
			this.Invalidate(true);
		}

		private void DisplaySettingsManager_TouchInputEnabledChanged(object sender, EventArgs e)
		{
			setTouchForControl(this);
		}

		/// <summary>
		/// Forces the alpha of the theme background to 255 so the form's back color is opaque, then
		/// themes the control tree.
		/// </summary>
		protected virtual void setTheme()
		{
			this.BackColor = Color.FromArgb(255, ThemeManager.Instance.ActiveTheme.FormBackground);
			this.ForeColor = ThemeManager.Instance.ActiveTheme.FormForeground;
			
			setThemeForControl(this);
		}

		/// <summary>
		/// Walks the whole control tree recursively; with ignoreTheme set it still recurses but
		/// changes nothing, so overrides can still act on each control.
		/// </summary>
		protected virtual void setThemeForControl(Control control)
		{
			if (!ignoreTheme)
				ThemeSetter.SetThemeForControl(control);
			
			foreach (Control child in control.Controls)
				setThemeForControl(child);
		}

		/// <summary>
		/// Scales each ControlDataGrid's row, column header and group header heights. The first
		/// visit records the unscaled heights, and later visits (such as after a touch setting
		/// change) scale from those recorded values, so repeated toggling does not compound.
		/// Example: a grid first seen with RowHeight 20 stores 20, and every later pass sets
		/// TouchScaleSmall(20) whatever the current height is.
		/// </summary>
		protected virtual void setTouchForControl(Control control)
		{
			if (control is ControlDataGrid)
			{
				if (this.originalDataGridHeights == null)
					this.originalDataGridHeights = new Dictionary<ControlDataGrid, DataGridOriginalHeights>();

				ControlDataGrid dataGrid = (ControlDataGrid)control;

				DataGridOriginalHeights dim;
				if (this.originalDataGridHeights.TryGetValue(dataGrid, out dim))
				{
					dataGrid.RowHeight = CommonTouchManager.TouchScaleSmall(dim.OriginalRowHeight);
					dataGrid.ColumnHeaderHeight = CommonTouchManager.TouchScaleSmall(dim.OriginalHeaderHeight);
					dataGrid.GroupHeaderHeight = CommonTouchManager.TouchScaleSmall(dim.OriginalGroupHeight);
				}
				else
				{
					this.originalDataGridHeights.Add(dataGrid, new DataGridOriginalHeights(dataGrid.RowHeight, dataGrid.ColumnHeaderHeight, dataGrid.GroupHeaderHeight));
					
					dataGrid.RowHeight = CommonTouchManager.TouchScaleSmall(dataGrid.RowHeight);
					dataGrid.ColumnHeaderHeight = CommonTouchManager.TouchScaleSmall(dataGrid.ColumnHeaderHeight);
					dataGrid.GroupHeaderHeight = CommonTouchManager.TouchScaleSmall(dataGrid.GroupHeaderHeight);
				}
			}

			foreach (Control child in control.Controls)
				setTouchForControl(child);
		}

		/// <summary>
		/// Reads and writes Form's internal close reason by reflection, so callers can see or
		/// override why the form is closing.
		/// </summary>
		public CloseReason CloseReason
		{
			get { return (CloseReason)formCloseReason.GetValue(this, null); }
			set { formCloseReason.SetValue(this, value, null); }
		}

		/// <summary>
		/// Casting the layout handle to short keeps its low 16 bits, which hold the language
		/// identifier.
		/// </summary>
		private short getCurrentInputLanguage()
		{
			return (short)GetKeyboardLayout(_dispatcherThreadId).ToInt64();
		}

		/// <summary>
		/// Both standard overrides are left empty so WinForms' own notifications raise nothing; the
		/// methods ending in 2 below raise the events instead, from the sink callbacks.
		/// </summary>
		protected override void OnInputLanguageChanged(InputLanguageChangedEventArgs e)
		{
			// Overridden only to hide the method
		}

		protected override void OnInputLanguageChanging(InputLanguageChangingEventArgs e)
		{
			// Overridden only to hide the method
		}

		protected virtual void OnInputLanguageChanged2(InputLanguageChangedEventArgs e)
		{
			base.OnInputLanguageChanged(e);
		}

		protected virtual void OnInputLanguageChanging2(InputLanguageChangingEventArgs e)
		{
			base.OnInputLanguageChanging(e);
		}

		/// <summary>
		/// Sink callback before a switch: it raises InputLanguageChanging with the proposed culture
		/// and reports acceptance as the inverse of Cancel, so a handler that sets Cancel vetoes
		/// the switch.
		/// </summary>
		public void OnLanguageChange(short langid, out bool bAccept)
		{
			System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(langid);

			InputLanguageChangingEventArgs inputLanguageChangingEventArgs = new InputLanguageChangingEventArgs(ci, true);
			OnInputLanguageChanging2(inputLanguageChangingEventArgs);

			bAccept = !inputLanguageChangingEventArgs.Cancel;
		}

		/// <summary>
		/// Sink callback after a switch: if another form is active, the change is deferred until
		/// this form's OnActivated.
		/// </summary>
		public void OnLanguageChanged()
		{
			if (Form.ActiveForm != this)
			{
				postponeLangChangeUntilActivate = true;
				return;
			}

			languageChangedInternal();
		}

		/// <summary>
		/// Re-reads the layout and raises InputLanguageChanged only when the language differs from
		/// the stored one, so duplicate notifications, or a replay with no net change, raise
		/// nothing.
		/// </summary>
		private void languageChangedInternal()
		{
			short langidChange = getCurrentInputLanguage();
			if (langid != langidChange)
			{
				langid = langidChange;
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(langid);

				InputLanguageChangedEventArgs e = new InputLanguageChangedEventArgs(ci, 0);
				OnInputLanguageChanged2(e);
			}
		}

		protected override void OnActivated(EventArgs e)
		{
			base.OnActivated(e);

			if (postponeLangChangeUntilActivate)
			{
				postponeLangChangeUntilActivate = false;
				languageChangedInternal();
			}
		}
	}
}
