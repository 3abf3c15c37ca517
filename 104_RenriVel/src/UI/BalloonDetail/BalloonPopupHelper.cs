using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.UI.Forms;

namespace RenriVel.UI.BalloonDetail
{
	/// <summary>
	/// Represents a helper to show or close the balloon detail popup window.
	/// </summary>
	public class BalloonPopupHelper : NativeWindow
	{
		#region Constants
		private const int WM_ACTIVATE = 0x0006;
		private const int WM_ACTIVATEAPP = 0x001C;
		private const int WM_NCACTIVATE = 0x0086;
		private const int KEYEVENTF_KEYUP = 0x0002;
		#endregion

		#region DLL Functions
		[DllImport("user32", CharSet=CharSet.Auto)]
		private static extern int SendMessage(
			IntPtr handle,
			int msg,
			int wParam,
			IntPtr lParam);

		[DllImport("user32", CharSet=CharSet.Auto)]
		private static extern int PostMessage(
			IntPtr handle,
			int msg,
			int wParam,
			IntPtr lParam);

		[DllImport("user32")]
		private static extern void keybd_event(
		   byte bVk,
		   byte bScan,
		   int dwFlags,
		   int dwExtraInfo);
		#endregion

		#region Fields
		private FormBalloonDetail popup;
		private Form owner;
		#endregion

		#region Public Members
		/// <summary>
		/// Shows a popup window.
		/// </summary>
		/// <param name="owner">Owner form of the popup.</param>
		/// <param name="popup">Popup form.</param>
		/// <param name="location">Location where to show the popup.</param>
		public void ShowPopup(
			Form owner,
			FormBalloonDetail popup,
			Point location)
		{
			this.owner = owner;
			this.popup = popup;

			popup.StartPosition = FormStartPosition.Manual;

			popup.Location = location;
			popup.Show(owner);
		}

		/// <summary>
		/// Handles popup messages.
		/// </summary>
		/// <param name="m">Message.</param>
		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);

			// These checks run only while a popup is showing; with none visible, every message
			// passes through unchanged.
			if(popup != null && popup.Visible)
			{
				if (m.Msg == BalloonPopupHelper.WM_NCACTIVATE)
				{
					if((int)m.WParam == 0)
					{
						// When the owner is told to draw its frame inactive because the popup took
						// focus, it is sent an active frame instead, so the owner keeps looking
						// active while the popup is open.
						SendMessage(Handle, WM_NCACTIVATE, 1, IntPtr.Zero);
						return;
					}
				}
				else if(m.Msg == BalloonPopupHelper.WM_ACTIVATEAPP)
				{
					// When the whole application loses activation, the popup is closed and the
					// owner's frame is then switched to inactive.
					if((int)m.WParam == 0)
					{
						this.ClosePopup();
						// Posted rather than sent, so the inactive frame is applied after this
						// message finishes, once the popup is gone and the check above no longer
						// applies.
						PostMessage(Handle, WM_NCACTIVATE, 0, IntPtr.Zero);
					}
				}
			}
		}

		/// <summary>
		/// Closes the popup.
		/// </summary>
		public void ClosePopup()
		{
			// Both fields are cleared only when the popup still exists; a disposed popup leaves
			// them set.
			if(popup != null && !popup.IsDisposed)
			{
				popup.Hide();
				
				popup = null;
				owner = null;
			}
		}
		#endregion

	}
}
