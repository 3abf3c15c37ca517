/*
 * The underlined variant of the toolbar button, which also carries a FormMainCommand with None as
 * its designer default.
 */
using System.ComponentModel;
using RenriVel.Common.UI.Controls.ControlToolStrip;

namespace RenriVel.UI.Controls.ToolStripButtons
{
	public class ControlMainToolStripUnderlinedButton : ControlToolStripUnderlinedButton
	{
		[DefaultValue(FormMainCommand.None)]
		public FormMainCommand Command { get; set; }
	}
}
