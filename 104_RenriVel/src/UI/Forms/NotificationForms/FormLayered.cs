/*
 * A borderless tool window that shows a bitmap as a per-pixel-alpha layered window. UpdateWindow
 * copies the image to the screen with a constant opacity, WndProc turns mouse button presses into
 * Click, and activation is handed back to the other window.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using RenriVel.Common.UI.Forms;
using WinApi;

namespace RenriVel.UI.Forms.NotificationForms
{
	internal class FormLayered : BaseForm
	{
		const int HWND_TOPMOST = -1;
		const uint SWP_NOACTIVATE = 0x0010;
		const int WM_ACTIVATE = 0x0006;
		const int WA_INACTIVE = 0;
		const int WM_SETCURSOR = 0x20;

		[DllImport("user32.dll")]
		private static extern IntPtr SetActiveWindow(IntPtr handle);

		public FormLayered()
		{
			ShowInTaskbar = false;
			FormBorderStyle = FormBorderStyle.None;
			MinimizeBox = false;
			MaximizeBox = false;
			ControlBox = false;
		}

		public void UpdateWindow(Bitmap image, byte opacity)
		{
			UpdateWindow(image, opacity, -1, -1, Location);
		}

		/// <summary>
		/// A width or height of -1 shows the full image; otherwise the size is clipped to the
		/// image. For a 200x100 image, 150x80 gives 150x80, and 150 with -1 gives 200x100.
		/// </summary>
		public void UpdateWindow(Bitmap image, byte opacity, int width, int height, Point pos)
		{
			IntPtr screenDc = Win32.GetWindowDC(Handle);
			IntPtr memDc = Win32.CreateCompatibleDC(screenDc);

			IntPtr hBitmap = image.GetHbitmap(Color.FromArgb(0));
			IntPtr hOldBitmap = Win32.SelectObject(memDc, hBitmap);

			Size snapshotSize = new Size(0, 0);
			Point snapshotPt = new Point(0, 0);
			if(width == -1 || height == -1)
			{
				snapshotSize.Width = image.Width;
				snapshotSize.Height = image.Height;
			}
			else
			{
				snapshotSize.Width = Math.Min(image.Width, width);
				snapshotSize.Height = Math.Min(image.Height, height);
			}

			Win32.BLENDFUNCTION blend = new Win32.BLENDFUNCTION();
			blend.BlendOp = 0;
			blend.SourceConstantAlpha = opacity;
			// AlphaFormat 1 uses the bitmap's own alpha channel, and SourceConstantAlpha scales it
			// from 0 to 255.
			blend.AlphaFormat = 1;
			blend.BlendFlags = 0;

			Win32.UpdateLayeredWindow(Handle, screenDc, ref pos, ref snapshotSize,
				memDc, ref snapshotPt, 0, ref blend, Win32.BlendFlags.ULW_ALPHA);

			// GDI objects are released in reverse order of creation, and the old bitmap is
			// restored before deleting.
			Win32.SelectObject(memDc, hOldBitmap);
			Win32.DeleteObject(hBitmap);
			Win32.DeleteDC(memDc);
			Win32.ReleaseDC(Handle, screenDc);
		}

		protected override void WndProc(ref Message m)
		{
			if(m.Msg == WM_SETCURSOR)
			{
				Win32.SetCursor(Win32.LoadCursor(IntPtr.Zero, SystemCursor.IDC_ARROW));

				bool processed = false;
				// The high word of lParam holds the mouse message that triggered the cursor
				// request; button presses raise Click.
				int msg = (int)m.LParam >> 16;
				switch(msg)
				{
				case 0x0201: // WM_LBUTTONDOWN
					processed = true;
					break;
				case 0x0207: // WM_MBUTTONDOWN
					processed = true;
					break;
				case 0x0204: // WM_RBUTTONDOWN
					processed = true;
					break;
				case 0x020B: // WM_XBUTTONDOWN
					processed = true;
					break;
				}

				if(processed)
				{
					OnClick(EventArgs.Empty);
				}
			}
			else if(m.Msg == WM_ACTIVATE)
			{
				// When this window becomes active, activation is passed to the window in lParam.
				if(((int)m.WParam & 0xFFFF) != 0)
				{
					if(m.LParam != IntPtr.Zero)
					{
						SetActiveWindow(m.LParam);
					}
					else
					{
						SetActiveWindow(IntPtr.Zero);
					}
				}
			}
			base.WndProc(ref m);
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				cp.ExStyle |= 0x80000; // WS_EX_LAYERED
				cp.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW
				return cp;
			}
		}

	}
}
