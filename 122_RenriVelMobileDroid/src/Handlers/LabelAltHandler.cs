/*
 * Label handler that widens the measured size to at least ToPixels(40), keeping the height. For
 * example, at a density of 2 the minimum is 80, so a measured width of 50 becomes 80.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using NP = global::Android.Widget.ListPopupWindow;

namespace RenriVel.Mobile.Droid.Handlers;

public class LabelAltHandler : LabelHandler
{
	public override Size GetDesiredSize(double widthConstraint, double heightConstraint)
	{
		float min = base.Context!.ToPixels(40);

        Size size = base.GetDesiredSize(widthConstraint, heightConstraint);

        return new Size(Math.Max(min, size.Width), size.Height);
	}
}
