using RenriVel.Common.UI.Controls.ControlToolStrip;
using System.ComponentModel;

namespace RenriVel.UI.Controls.ToolStripControls
{
    /// <summary>
    /// Main-window tool strip button that carries the command it triggers.
    /// </summary>
    public class ControlMainToolStripButton : ControlToolStripButton
	{
		///<summary>
		/// Gets or sets the command associated with this tool strip button.
		///</summary>
		[DefaultValue(FormMainCommand.None)]
        public FormMainCommand Command { get; set; }

        public ControlMainToolStripButton()
			: base()
		{ }
	}
}
