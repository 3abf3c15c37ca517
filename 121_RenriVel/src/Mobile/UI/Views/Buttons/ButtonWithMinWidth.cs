/*
 * A button whose measured width is raised to MinWidth whenever MinWidth is positive.
 */
using System;
using Application = Microsoft.Maui.Controls.Application;

namespace RenriVel.Mobile.UI.Views.Buttons;

public class ButtonWithMinWidth : Microsoft.Maui.Controls.Button
{
	public double MinWidth { get; set; } = -1;

	protected override Microsoft.Maui.Graphics.Size MeasureOverride(double widthConstraint, double heightConstraint)
	{
		Microsoft.Maui.Graphics.Size size = base.MeasureOverride(widthConstraint, heightConstraint);
		// The default of -1 turns this off; for example, MinWidth 120 raises a measured width of
		// 80 to 120 but leaves 150 unchanged.
		if (MinWidth > 0)
			size.Width = Math.Max(size.Width, MinWidth);
		return size;
	}
}
