/*
 * A toolbar button that carries a FormMainCommand, which the designer treats as None by default.
 */
using System.ComponentModel;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlMainToolStripButton : ControlToolStripButton
	{
		[DefaultValue(FormMainCommand.None)]
		public FormMainCommand Command { get; set; }
	}
}
