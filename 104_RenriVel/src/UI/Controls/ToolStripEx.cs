/*
 * A ToolStrip whose ClickThrough lets a first click on an inactive window both activate it and
 * reach the strip.
 */
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
	public class ToolStripEx : ToolStrip
	{
		private bool clickThrough = false;
		public bool ClickThrough {
			get { return clickThrough; }
			set { clickThrough = value; }
		}

		protected override void WndProc(ref Message m)
		{
			// The base handles the message first; only its result is changed afterwards.
			base.WndProc(ref m);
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
