/*
 * A MenuStrip that, with ClickThrough on, turns a click that would only activate the window into
 * one that also reaches the menu.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	using ThisType = RenriVel.UI.Controls.MenuStripEx;

	public class MenuStripEx : MenuStrip
	{
		private bool clickThrough = false;
		public bool ClickThrough {
			get { return clickThrough; }
			set { clickThrough = value; }
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			// This runs after base.WndProc, so it rewrites the reply the base already chose.
			if (clickThrough && m.Msg == 0x0021 /*WM_MOUSEACTIVATE*/)
			{
				if (m.Result == (IntPtr)2 /*MA_ACTIVATEANDEAT*/)
				{
					m.Result = (IntPtr)1 /*MA_ACTIVATE*/;
				}
			}
		}
	}
}
