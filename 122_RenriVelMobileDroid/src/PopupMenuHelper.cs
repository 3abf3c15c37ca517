/*
 * Builds and shows native Android popup menus from lists of MAUI menu items. CreatePopupMenu turns
 * each item that is not a separator into a native menu entry. It loads icons asynchronously
 * through MAUI image source services, tints them, and draws a rounded background behind checked
 * items. A dictionary maps each native entry back to its MAUI item, so a click runs the callback
 * and activates the item. ShowPopupMenu first places a 1x1 transparent anchor view at the
 * requested position, builds the menu on that anchor and shows it. On dismiss it removes the
 * anchor and disposes both the anchor and the menu. The anchor lives in a static field shared
 * across calls; while it is set, later calls reuse it without moving it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;

using AndroidX.AppCompat.Widget;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Platform;

using RenriVel.Mobile.Droid;
using RenriVel.Mobile.Droid.Effects.Helpers;
using RenriVel.Mobile.Droid.Extensions;
using RenriVel.Mobile.UI.Views;
using RenriVel.Mobile.Utils;

using System.Linq;

using SharpColor = Microsoft.Maui.Graphics.Color;
using AndroidColor = Android.Graphics.Color;
using AndroidColorStateList = Android.Content.Res.ColorStateList;
using View = Android.Views.View;
using Android.Runtime;
using Android.App;

namespace RenriVel.Mobile.Droid
{
	public static class PopupMenuHelper
	{
		/// <summary>
		/// Shared anchor for the menu that is currently open; it is reset to null in the dismiss
		/// handler of ShowPopupMenu.
		/// </summary>
		private static View currentPopupMenuView;

		public static async Task<PopupMenu> CreatePopupMenu(Context context, View view, IReadOnlyList<MenuItem> menuItems, bool showIcons = true, Action<MenuItem> menuItemSelected = null, SharpColor imageTint = null)
		{
			// Maps each native menu entry to the MAUI item it came from, for lookup when an entry
			// is clicked; it holds entries with and without icons.
			var items = new Dictionary<IMenuItem, MenuItem>();

			var toggleMenu = new PopupMenu(context, view);
			toggleMenu.MenuItemClick += ShowMenuItemClicked;
			toggleMenu.DismissEvent += DismissPopupMenu;
			toggleMenu.Menu.Clear();

			var hasIcons = false;

			var mauiContext = Microsoft.Maui.Controls.Application.Current?.MainPage?.Handler?.MauiContext;
			var imageSourceServiceProvider = mauiContext?.Services.GetRequiredService<IImageSourceServiceProvider>();

			// Reads the theme's foreground color; this list tints icons when no explicit tint
			// color applies.
			var themedContext = context.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ColorForeground });
			var iconColorList = themedContext.GetColorStateList(0);

			// Group id for the entries: each separator increments it, so, for example, [A, B,
			// separator, C] puts A and B in group 0 and C in group 1.
			int idx = 0;
			foreach (var item in menuItems)
			{
				if (item is SeparatorMenuItem)
				{
					idx++;
					continue;
				}

				var menuItem = toggleMenu.Menu.Add(idx, Android.Views.Menu.None, Android.Views.Menu.None, item.Text);
				if (showIcons && item.IconImageSource != null && imageSourceServiceProvider != null)
				{
					var imageSourceService = imageSourceServiceProvider.GetImageSourceService(item.IconImageSource);
					if (imageSourceService != null)
					{
						var image = await imageSourceService.GetDrawableAsync(item.IconImageSource, context);

						if (image?.Value is Drawable drawable)
						{
							// Limits the icon to 24 dp, converted to pixels for this context.
							drawable = drawable.ClampSize((int)context.ToPixels(24));
							menuItem.SetIcon(drawable);
							// Tint precedence: the ImageTint of a ToolbarItemWithCheck, then the
							// imageTint argument if it is not default, otherwise the theme
							// foreground list; Transparent means "no explicit tint".
							var allowTintColoring = true;
							var tintColor = Microsoft.Maui.Graphics.Colors.Transparent;
							if (item is ToolbarItemWithCheck toolbarMenuItemWithCheck)
							{
								allowTintColoring = toolbarMenuItemWithCheck.AllowTint;
								tintColor = toolbarMenuItemWithCheck.ImageTint;
							}
							Drawable drawableTint = null;
							if (allowTintColoring)
							{
								if (tintColor == Microsoft.Maui.Graphics.Colors.Transparent && imageTint != null && !imageTint.IsDefault())
									tintColor = imageTint;

								if (tintColor != Microsoft.Maui.Graphics.Colors.Transparent)
								{
									// Wraps and mutates the icon so the color filter applies to
									// this copy's state and not to drawable state shared with
									// other uses of the image.
									var wrapIcon = DrawableCompat.Wrap(menuItem.Icon).Mutate();
									wrapIcon.SetColorFilter(tintColor.ToPlatform(), Android.Graphics.PorterDuff.Mode.SrcAtop);
									drawableTint = wrapIcon;
								}
								else
								{
									menuItem.Icon?.SetTintList(iconColorList);
								}
							}

							if (item is ToolbarItemWithCheck tb && tb.IsChecked)
							{
								var drawableShape = drawableTint ?? DrawableCompat.Wrap(menuItem.Icon).Mutate();

								// Eight radii give the x and y radius of each of the four corners;
								// null inset and inner radii make a filled rounded rectangle.
								var shape = new ShapeDrawable(new RoundRectShape(new float[] { 4, 4, 4, 4, 4, 4, 4, 4 }, null, null));
								shape.Paint.SetStyle(Android.Graphics.Paint.Style.Fill);
								// Alpha 200 of 255 leaves the checked background slightly
								// translucent.
								shape.Paint.Color = UIUtils.GetColor(ThemeColors.CheckedToolbarButtonBackground).WithAlpha(200).ToPlatform();

								// The scale drawable centres the icon; level 10000 is the highest
								// level a drawable takes.
								var scaleDrawable = new ScaleDrawable(drawableShape, GravityFlags.Center, 96, 96);
								scaleDrawable.SetLevel(10000);
								// Layers draw in array order, so the background shape sits under
								// the icon.
								var layer = new LayerDrawable(new Drawable[] { shape, scaleDrawable });

								menuItem.SetIcon(layer);

								drawableShape?.Dispose();
							}
							else if (drawableTint != null)
							{
								menuItem.SetIcon(drawableTint);
							}
							hasIcons = true;
						}
					}
				}

				items[menuItem] = item;
			}

			// Shows dividers between the groups built from separators.
			MenuCompat.SetGroupDividerEnabled(toggleMenu.Menu, true);

			// Forces icons to show only when at least one icon was set, and only on API level 29
			// or higher.
			if (hasIcons && (int)Android.OS.Build.VERSION.SdkInt >= 29)
			{
				toggleMenu.SetForceShowIcon(true);
			}

			return toggleMenu;

			// Local handler that captures items and menuItemSelected; the caller's callback runs
			// before the MAUI item is activated.
			void ShowMenuItemClicked(object sender, PopupMenu.MenuItemClickEventArgs e)
			{
				if (items != null && items.TryGetValue(e.Item, out var mi))
				{
					menuItemSelected?.Invoke(mi);

					((IMenuItemController)mi)?.Activate();
				}
			}

			void DismissPopupMenu(object sender, PopupMenu.DismissEventArgs e)
			{
				// Unhooks both handlers on dismiss unless the native menu has already been
				// disposed.
				if (toggleMenu != null && !toggleMenu.IsDisposed())
				{
					toggleMenu.MenuItemClick -= ShowMenuItemClicked;
					toggleMenu.DismissEvent -= DismissPopupMenu;
				}
			}
		}

		public static async Task<PopupMenu> ShowPopupMenu(IMauiContext mauiContext, View control, Element e, Point position, List<MenuItem> items, bool showIcons = true, Action<MenuItem> menuItemSelected = null, Action onDismissed = null, SharpColor imageTint = null)
		{
			var context = mauiContext.Context;

			// A new anchor is created only when no menu anchor is outstanding.
			if (currentPopupMenuView == null)
			{
				currentPopupMenuView = new View(context);
				currentPopupMenuView.LayoutParameters = new ViewGroup.LayoutParams(1, 1);
				currentPopupMenuView.SetBackgroundColor(AndroidColor.Transparent);

				if (control is ViewGroup vg)
				{
					vg.AddView(currentPopupMenuView);
					// Converts the position from device-independent units to pixels and adds the
					// scroll offset; for example, X 10 at density 2 with ScrollX 100 gives 120.
					currentPopupMenuView.SetX((float)context.ToPixels(position.X) + vg.ScrollX);
					currentPopupMenuView.SetY((float)context.ToPixels(position.Y) + vg.ScrollY);
				}
				else if (e is VisualElement ve)
				{
					// The element is converted to its platform view so a container can be found
					// for the anchor.
					var bindableObject = ve.ToPlatform(mauiContext);
					if (bindableObject is ViewGroup toolbarVg)
					{
						toolbarVg.AddView(currentPopupMenuView);
						currentPopupMenuView.SetX((float)context.ToPixels(position.X) + toolbarVg.ScrollX);
						currentPopupMenuView.SetY((float)context.ToPixels(position.Y) + toolbarVg.ScrollY);
					}
					else if (bindableObject is View v)
					{
						//walk up the parents until we find one that is a view group
						var viewParent = v.Parent;
						// The view's own X and Y are added to the requested position, so the
						// anchor is placed relative to the view inside the ancestor that holds it.
						var viewPosition = new Point(v.GetX(), v.GetY());
						while (viewParent != null)
						{
							if (viewParent is ViewGroup vg2)
								break;
							else
								viewParent = viewParent.Parent;
						}

						if (viewParent is ViewGroup vg3)
						{
							vg3.AddView(currentPopupMenuView);
							currentPopupMenuView.SetX((float)(context.ToPixels(position.X) + viewPosition.X));
							currentPopupMenuView.SetY((float)(context.ToPixels(position.Y) + viewPosition.Y));
						}
					}
				}
			}

			var toggleMenu = await CreatePopupMenu(context, currentPopupMenuView, items, showIcons, menuItemSelected, imageTint);
			// Subscribed in addition to the dismiss handler attached in CreatePopupMenu, so both
			// run on dismiss.
			toggleMenu.DismissEvent += DidDismiss;
			try
			{
				// Any exception from Show is discarded, and the menu is returned either way.
				toggleMenu.Show();
			}
			catch (Exception)
			{
			}

			return toggleMenu;

			// Runs the caller's callback, detaches and disposes the anchor, and clears the static
			// field so the next call builds a new anchor. It then unhooks and disposes the menu;
			// nulling it makes a repeated dismiss do nothing.
			void DidDismiss(object sender, PopupMenu.DismissEventArgs e)
			{
				if (toggleMenu != null)
				{
					onDismissed?.Invoke();

					// remove the view from old parent
					var parent = currentPopupMenuView?.Parent as ViewGroup;
					if (parent != null)
					{
						parent.RemoveView(currentPopupMenuView);
					}
					// dispose of the disposable reference for create parent
					currentPopupMenuView?.Dispose();
					currentPopupMenuView = null;

					toggleMenu.DismissEvent -= DidDismiss;
					toggleMenu.Dispose();
					toggleMenu = null;
				}
			}
		}
	}
}
