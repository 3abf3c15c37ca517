using System.Windows.Forms;

namespace RenriVel.Common.UI.Controls.SplitterEx;

/// <summary>
/// Extends the <see cref="SplitterEx"/> to improve probles with
/// double buffering and transparent background.
/// </summary>
public class TransparentSplitter : SplitterEx
{
	public TransparentSplitter()
	{
		SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
	}

	protected override void OnSplitterMoved(SplitterEventArgs sevent)
	{
		base.OnSplitterMoved(sevent);

		// Repaint after every move so the transparent background is redrawn at the new position.
		Invalidate();
	}
}
