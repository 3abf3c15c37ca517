/*
 * Carries what a PaintTab or PaintDropDownSwitch handler needs: the Graphics to draw on, the panel
 * whose tab is painted (null for the drop-down switch) and that rectangle in switcher client
 * coordinates.
 */
using System;
using System.Drawing;
using RenriVel.Common.UI.Controls.ControlPanelSwitcher;

namespace RenriVel.UI.Controls
{
	public class PaintTabEventArgs : EventArgs
	{
		private Graphics graphics;

		private SwitchPanel control;

		private Rectangle tabRectangle;

		public Graphics Graphics
		{
			get
			{
				return this.graphics;
			}
		}

		public Rectangle TabRectangle
		{
			get
			{
				return this.tabRectangle;
			}
			set
			{
				this.tabRectangle = value;
			}
		}

		public SwitchPanel Control
		{
			get
			{
				return this.control;
			}
			set
			{
				this.control = value;
			}
		}

		public PaintTabEventArgs(Graphics gr, SwitchPanel ctrl, Rectangle rect)
		{
			this.graphics = gr;
			this.control = ctrl;
			this.tabRectangle = rect;
		}
	}
}
