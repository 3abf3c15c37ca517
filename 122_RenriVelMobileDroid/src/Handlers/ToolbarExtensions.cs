/*
 * Styles toolbar menu icons. Icons load asynchronously and are copied before tinting, fading when
 * disabled and framing when checked. Overflow icons and the overflow menu follow the page's icon
 * colour.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using AndroidX.AppCompat.View.Menu;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Graphics.Drawable;
using Google.Android.Material.BottomNavigation;
using RenriVel.Mobile.Droid.Effects.Helpers;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.Utils;
using RenriVel.Mobile.UI.Views;

namespace RenriVel.Mobile.Droid.Handlers;

class ToolbarExtensions
{
	const int DefaultDisabledToolbarAlpha = 127; // 50%

	/// <summary>
	/// Runs in the load callback, which can fire after the menu item is gone, hence the liveness
	/// check before touching it.
	/// </summary>
	internal static void UpdateMenuItemIcon(IMauiContext mauiContext, IMenuItem menuItem, ToolbarItem toolBarItem, Microsoft.Maui.Graphics.Color tintColor)
	{
		toolBarItem.IconImageSource.LoadImage(mauiContext, result =>
		{
			var drawable = result?.Value;

			if (menuItem == null || !menuItem.IsAlive())
			{
				return;
			}

			if (drawable != null)
			{
				// A copy from the constant state, mutated, keeps tint and alpha from changing
				// other users of the same cached image.
				using var constantState = drawable.GetConstantState();
				using var newDrawable = constantState.NewDrawable();
				using var mutated = newDrawable.Mutate();

				var toolbarItemWithCheck = toolBarItem as ToolbarItemWithCheck;

				// A non-transparent ImageTint replaces tintColor only when tinting is allowed, and
				// AllowTint false below suppresses any tint.
				if (toolbarItemWithCheck != null && toolbarItemWithCheck.ImageTint != Colors.Transparent &&
					toolbarItemWithCheck.AllowTint)
				{
					tintColor = toolbarItemWithCheck.ImageTint;
				}

				if (tintColor is not null)
				{
					if (toolbarItemWithCheck is null || toolbarItemWithCheck.AllowTint)
					{
						mutated.SetColorFilter(tintColor.ToPlatform(Colors.White), PorterDuff.Mode.SrcAtop);
					}
				}

				if (!menuItem.IsEnabled)
				{
					mutated.Mutate().SetAlpha(DefaultDisabledToolbarAlpha);
				}

				if (toolbarItemWithCheck != null && toolbarItemWithCheck.IsChecked)
				{
					var drawableBackground = mutated;
					// Eight radii are x/y pairs for the four corners, so every corner is rounded
					// by 16 px.
					float[] rad = new[] { 16f, 16f, 16f, 16f, 16f, 16f, 16f, 16f };
					ShapeDrawable shapefill = new ShapeDrawable(new RoundRectShape(rad, null, null));
					shapefill.Paint.SetStyle(Android.Graphics.Paint.Style.FillAndStroke);
					shapefill.Paint.Color = UIUtils.GetColor(ThemeColors.CheckedToolbarButtonBackground)
						.WithAlpha(200).ToPlatform();
					ShapeDrawable shape = new ShapeDrawable(new RoundRectShape(rad, null, null));
					shape.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
					shape.Paint.StrokeWidth = 2f;
					shape.Paint.Color = UIUtils.GetColor(ThemeColors.CheckedToolbarButtonBackground).ToPlatform();

					// Level 10000 draws the wrapped icon at its full bounds; at level 0 a
					// ScaleDrawable draws nothing.
					var scaleDrawable = new ScaleDrawable(drawableBackground, GravityFlags.Center, 96, 96);
					scaleDrawable.SetLevel(10000);

					LayerDrawable layerDrawable = new LayerDrawable(new Drawable[]
					{
					shapefill, shape, scaleDrawable
					});
					// Insets layer 2, the icon, by 6 px on each side so the rounded fill and
					// outline show around it.
					layerDrawable.SetLayerInset(2, 6, 6, 6, 6);

					menuItem.SetIcon(layerDrawable);
				}
				else
				{
					menuItem.SetIcon(mutated);
				}
			}
		});
	}

	/// <summary>
	/// Tints a wrapped, mutated copy of the overflow icon only when the page defines an icon
	/// colour, then enables icons in the overflow menu.
	/// </summary>
	public static void FixupToolbarTheme(Page page, AndroidX.AppCompat.Widget.Toolbar _toolbar)
	{
		var iconColorForPage = page.GetIconColorForPage();

		if (iconColorForPage != null)
		{
			var drawable = DrawableCompat.Wrap(_toolbar.OverflowIcon).Mutate();
			drawable.SetColorFilter(iconColorForPage.ToPlatform(), PorterDuff.Mode.SrcAtop);
			_toolbar.OverflowIcon = drawable;
		}

		(_toolbar.Menu as MenuBuilder)?.SetOptionalIconsVisible(true);
	}
}
