/*
 * Contract for a toolstrip item exposing a settable InflatableSize Size value.
 */
using System.Drawing;

using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;

namespace RenriVel.Common.UI.Controls.ControlToolStrip
{
	public interface IInflatableToolStripItem
	{
		Size InflatableSize { get; set; }
	}
}
