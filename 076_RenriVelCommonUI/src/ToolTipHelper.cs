using System;
using System.Windows.Forms;

namespace RenriVel.Common.UI
{
	/// <summary>
	/// Provides better tooltip handling.
	/// </summary>
	public class ToolTipHelper
	{
		/// <summary>
		/// Represents the <see cref="ToolTipHelper" /> shown-state.
		/// </summary>
		public enum TimerState
		{
			/// <summary>
			/// Represents the Hidden-state.
			/// </summary>
			Hidden,

			/// <summary>
			/// Represents the InitialDelay-state.
			/// </summary>
			InitialDelay,

			/// <summary>
			/// Represents the Shown-state.
			/// </summary>
			Shown
		}

		/// <summary>
		/// Represents the delegate for getting the text source.
		/// </summary>
		/// <returns></returns>
		public delegate string DelegateNeedToolTipText();

		private enum TextSource
		{
			TextProperty,
			Delegate
		}

		private static ToolTip? activeToolTip;
		private static IWin32Window? activeToolTipWindow;

		/// <summary>
		/// Gets the active tooltip.
		/// </summary>
		public static ToolTip? ActiveToolTip => activeToolTip;

		/// <summary>
		/// Gets the element on which the active tooltip is shown.
		/// </summary>
		public static IWin32Window? ActiveToolTipWindow => activeToolTipWindow;

		private readonly System.Windows.Forms.Timer timer;
		private readonly ToolTip toolTip;
		private string text = string.Empty;
		private int x;
		private int y;
		private TimerState state;

		private readonly IWin32Window window;

		private TextSource textSource;

		private DelegateNeedToolTipText? needToolTipText;

		/// <summary>
		/// Gets the used <see cref="ToolTip"/> instance.
		/// </summary>
		public ToolTip ToolTip => toolTip;

		/// <summary>
		/// Gets the current <see cref="ToolTipHelper"/> state.
		/// </summary>
		public TimerState State => state;

		/// <summary>
		/// Initializes a new instance of the <see cref="ToolTipHelper" /> class.
		/// </summary>
		/// <param name="toolTip">The tooltip.</param>
		/// <param name="window">The containing window.</param>
		public ToolTipHelper(ToolTip toolTip, IWin32Window window)
		{
			this.toolTip = toolTip;
			this.window = window;


			state = TimerState.Hidden;
			timer = new System.Windows.Forms.Timer();
			timer.Enabled = false;

			timer.Tick += timer_Tick;
			this.toolTip.Disposed += toolTip_Disposed;
		}

		/// <summary>
		/// When the ToolTip is disposed, the helper detaches and disposes its timer, so no further
		/// ticks reach a dead tooltip.
		/// </summary>
		private void toolTip_Disposed(object? sender, EventArgs e)
		{
			Hide();
			timer.Tick -= timer_Tick;
			toolTip.Disposed -= toolTip_Disposed;
			timer.Dispose();
		}

		/// <summary>
		/// InitialDelay shows the tooltip and rearms the timer for AutoPopDelay. Shown ends the
		/// cycle by hiding it.
		/// </summary>
		private void timer_Tick(object? sender, EventArgs e)
		{
			switch (state)
			{
				case TimerState.InitialDelay:
					realShow();
					state = TimerState.Shown;
					timer.Interval = toolTip.AutoPopDelay;
					timer.Start();
					return;

				case TimerState.Shown:
					Hide();
					return;
			}
		}

		/// <summary>
		/// Shows the tooltip with the specified text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		public void Show(string text, int x, int y)
		{
			this.x = x;
			this.y = y;
			this.text = text;
			textSource = TextSource.TextProperty;
			startShowTimer();
		}

		/// <summary>
		/// Shows the tooltip with a provided delegate.
		/// </summary>
		/// <param name="needToolTip">The delegate that provides the tooltip text.</param>
		/// <param name="x">The X coordinate.</param>
		/// <param name="y">The Y coordinate.</param>
		public void Show(DelegateNeedToolTipText needToolTip, int x, int y)
		{
			this.x = x;
			this.y = y;
			text = string.Empty;
			textSource = TextSource.Delegate;
			needToolTipText = needToolTip;
			startShowTimer();
		}

		/// <summary>
		/// A repeated Show during the delay restarts the wait, and during Shown it updates the
		/// tooltip at once. Exceptions are swallowed so that a tooltip failure never breaks mouse
		/// handling.
		/// </summary>
		private void startShowTimer()
		{
			try
			{
				switch (state)
				{
					case TimerState.Hidden:
						state = TimerState.InitialDelay;
						timer.Interval = toolTip.InitialDelay;
						timer.Start();
						break;

					case TimerState.InitialDelay:
						timer.Stop();
						timer.Start();
						break;

					case TimerState.Shown:
						realShow();
						break;
				}
			}
			catch
			{
				// ignored
			}
		}


		private void realShow()
		{
			if (toolTip != null)
			{
				// Delegate text is fetched only when the tooltip actually appears, so costly text
				// is not built for hovers that end early.
				string? toolTipText = textSource == TextSource.TextProperty ? text : needToolTipText?.Invoke();
				var maxToolTipLength = 1024;
				// Text is capped at 1024 characters with an ellipsis appended. Null or empty text
				// shows nothing and leaves the active tooltip unchanged.
				if (toolTipText != null && toolTipText.Length > maxToolTipLength)
				{
					toolTipText = $"{toolTipText.Substring(0, maxToolTipLength)}…";
				}

				if (!string.IsNullOrEmpty(toolTipText))
				{
					toolTip.Show(toolTipText, window, x, y);
					activeToolTip = toolTip;
					activeToolTipWindow = window;
				}
			}
		}

		/// <summary>
		/// Hides the tooltip.
		/// </summary>
		public void Hide()
		{
			timer.Stop();
			if (toolTip != null)
			{
				if (window is Control {IsDisposed: true})
				{
					// we may be here because a cell was removed from the grid,
					// in which case the invoke isn't done properly in the finalizer fix.
					// We can ignore this.
					return;
				}

				switch (state)
				{
					case TimerState.InitialDelay:
					case TimerState.Shown:
						// The static active references are cleared right away, but the actual Hide
						// runs later on the invoke form's thread. The state becomes Hidden only if
						// that hide succeeds.
						activeToolTip = null;
						activeToolTipWindow = null;
						// If there is no invoke form, the state is left as it was, and the next
						// Show goes straight to realShow.
						var invokeForm = Marshalling.InvokeForm;
						if (invokeForm != null)
						{
							Marshalling.SafeInvoke(invokeForm, () =>
							{
								if (window is Control {IsDisposed: true})
								{
									// we may be here because a cell was removed from the grid,
									// in which case the invoke isn't done properly in the finalizer fix.
									// We can ignore this.
									return;
								}

								try
								{
									toolTip.Hide(window);
									state = TimerState.Hidden;
								}
								catch
								{
									// ignored
								}
							});
						}


						break;
				}
			}
		}
	}
}
