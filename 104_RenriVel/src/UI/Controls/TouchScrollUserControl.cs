using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlScrollbar;
using Timer = System.Windows.Forms.Timer;

namespace RenriVel.Common.UI.Controls
{
	/// <summary>
	/// User control with a vertical and a horizontal scroll bar of its own whose content can be
	/// scrolled by touch panning (WM_GESTURE pan). Panning past either end of the vertical range
	/// moves the content by <see cref="TouchScrollPixelOffset"/> instead, which springs back to zero
	/// once the pan has ended. Derived controls lay the scroll bars out and draw their content
	/// shifted by the scroll value and the offset.
	/// </summary>
	public class TouchScrollUserControl : AutomationViewUserControl
	{
		private const int WM_GESTURE = 0x0119;
		private const int GID_END = 2;
		private const int GID_PAN = 4;
		private const int GF_BEGIN = 1;
		private const int GF_END = 4;
		/// <summary>
		/// Pixels the overscroll springs back per timer tick, as the data grid does.
		/// </summary>
		private const int SpringBackStep = 10;

		[StructLayout(LayoutKind.Sequential)]
		private struct GESTUREINFO
		{
			public int cbSize;
			public int dwFlags;
			public int dwID;
			public IntPtr hwndTarget;
			public short x;
			public short y;
			public int dwInstanceID;
			public int dwSequenceID;
			public ulong ullArguments;
			public int cbExtraArgs;
		}

		[DllImport("user32.dll", SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool GetGestureInfo(IntPtr hGestureInfo, ref GESTUREINFO pGestureInfo);

		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		private static extern bool CloseGestureInfoHandle(IntPtr hGestureInfo);

		private readonly Timer timerTouchScroll;
		private int touchScrollPixelOffset;
		private int lastPanX;
		private int lastPanY;

		public TouchScrollUserControl()
		{
			// No layout yet: the derived control lays the bars out once its own constructor ran.
			SuspendLayout();
			VScrollBar = new ControlVScrollBar { Visible = false };
			HScrollBar = new ControlHScrollBar { Visible = false };
			Controls.Add(VScrollBar);
			Controls.Add(HScrollBar);
			ResumeLayout(false);

			timerTouchScroll = new Timer { Interval = 30 };
			timerTouchScroll.Tick += timerTouchScroll_Tick;
		}

		/// <summary>
		/// The vertical scroll bar; derived controls place it and set its range.
		/// </summary>
		public ControlVScrollBar VScrollBar { get; }

		/// <summary>
		/// The horizontal scroll bar; derived controls place it and set its range.
		/// </summary>
		public ControlHScrollBar HScrollBar { get; }

		/// <summary>
		/// How far a pan has pulled the content past the end of the vertical range: negative above the
		/// top, positive below the bottom, zero when not overscrolled.
		/// </summary>
		protected int TouchScrollPixelOffset
		{
			get { return touchScrollPixelOffset; }
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_GESTURE && handleGesture(m.LParam))
			{
				CloseGestureInfoHandle(m.LParam);
				m.Result = IntPtr.Zero;
				return;
			}

			base.WndProc(ref m);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timerTouchScroll.Dispose();
			}
			base.Dispose(disposing);
		}

		private bool handleGesture(IntPtr gestureInfoHandle)
		{
			var info = new GESTUREINFO { cbSize = Marshal.SizeOf(typeof(GESTUREINFO)) };
			if (!GetGestureInfo(gestureInfoHandle, ref info))
				return false;

			if (info.dwID == GID_END)
			{
				endPan();
				return false;
			}

			if (info.dwID != GID_PAN)
				return false;

			if ((info.dwFlags & GF_BEGIN) != 0)
			{
				timerTouchScroll.Stop();
				lastPanX = info.x;
				lastPanY = info.y;
				return true;
			}

			// Moving the finger down moves the content down, i.e. towards smaller scroll values.
			int deltaY = lastPanY - info.y;
			int deltaX = lastPanX - info.x;
			lastPanX = info.x;
			lastPanY = info.y;

			panVertically(deltaY);
			if (HScrollBar.Visible && deltaX != 0)
				HScrollBar.Value = HScrollBar.Value + deltaX;

			if ((info.dwFlags & GF_END) != 0)
				endPan();
			return true;
		}

		private void panVertically(int delta)
		{
			if (delta == 0)
				return;

			int maximumValue = Math.Max(VScrollBar.Minimum, VScrollBar.Maximum - VScrollBar.LargeChange + 1);
			bool scrollable = VScrollBar.Visible;

			// While overscrolled, a pan back first takes up the overscroll.
			if (touchScrollPixelOffset != 0 && Math.Sign(delta) != Math.Sign(touchScrollPixelOffset))
			{
				int taken = Math.Sign(delta) * Math.Min(Math.Abs(delta), Math.Abs(touchScrollPixelOffset));
				touchScrollPixelOffset += taken;
				delta -= taken;
				Invalidate();
			}

			if (delta == 0)
				return;

			int target = VScrollBar.Value + delta;
			if (scrollable && target >= VScrollBar.Minimum && target <= maximumValue)
			{
				VScrollBar.Value = target;
				return;
			}

			// Past the end (or nothing to scroll): the content follows the finger a third of the way,
			// at most a third of the control's height.
			int rest = scrollable ? (target < VScrollBar.Minimum ? target - VScrollBar.Minimum : target - maximumValue) : delta;
			if (scrollable)
				VScrollBar.Value = target < VScrollBar.Minimum ? VScrollBar.Minimum : maximumValue;
			int limit = Math.Max(1, Height / 3);
			touchScrollPixelOffset = Math.Max(-limit, Math.Min(limit, touchScrollPixelOffset + rest / 3));
			Invalidate();
		}

		private void endPan()
		{
			if (touchScrollPixelOffset != 0)
				timerTouchScroll.Start();
		}

		private void timerTouchScroll_Tick(object sender, EventArgs e)
		{
			if (touchScrollPixelOffset < 0)
				touchScrollPixelOffset = Math.Min(0, touchScrollPixelOffset + SpringBackStep);
			else if (touchScrollPixelOffset > 0)
				touchScrollPixelOffset = Math.Max(0, touchScrollPixelOffset - SpringBackStep);

			if (touchScrollPixelOffset == 0)
				timerTouchScroll.Stop();
			Invalidate();
		}
	}
}
