/*
 * Replaces the default touch handling of an AccountSelector on Android with a native popup menu
 * that lists its accounts. A touch-down is intercepted, and the popup is built item by item with
 * each item's index as its menu id. Icons are loaded through MAUI's image source services and
 * clipped to ovals. A click maps the menu id back to the item and selects it, so the selector's
 * item order must stay the same until the click arrives.
 */
using AndroidX.AppCompat.Widget;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Platform;

using RenriVel.Mobile.Droid.Extensions;
using RenriVel.Mobile.UI.Views;

namespace RenriVel.Mobile.Droid.Handlers
{
    public class AccountSelectorRenderer : ViewRenderer
    {
        public AccountSelectorRenderer(Android.Content.Context context) : base(context)
        {
        }

        /// <summary>
        /// Consumes every touch-down on an AccountSelector, so child views never see it; other
        /// events and other elements fall through to the base renderer.
        /// </summary>
        public override bool OnInterceptTouchEvent(Android.Views.MotionEvent? ev)
        {
            if (ev is not null && ev.Action == Android.Views.MotionEventActions.Down && Element is AccountSelector selector)
            {
                // With zero or one account there is nothing to choose, so the touch is swallowed
                // but no popup opens.
                if (selector.Items.Count <= 1)
                {
                    return true;
                }

                ShowPopup();
                return true;
            }
            return base.OnInterceptTouchEvent(ev);
        }

        private async void ShowPopup()
        {
            var selector = (AccountSelector)Element;

            var popupMenu = new PopupMenu(Context, this, (int)(Android.Views.GravityFlags.Bottom | Android.Views.GravityFlags.Left));

            var anyIcon = false;
            // Menu ids run 0, 1, 2 ... in Items order, which lets PopupMenu_MenuItemClick use the
            // id directly as an index into Items.
            var position = 0;

            var imageSourceServiceProvider = MauiContext.Services.GetRequiredService<Microsoft.Maui.IImageSourceServiceProvider>();

            // The theme's foreground color is read once and used as the tint for every icon whose
            // item allows tinting.
            var attrs = Context!.ObtainStyledAttributes([Android.Resource.Attribute.ColorForeground]);
            var colorStateList = attrs.GetColorStateList(0);

            foreach (var item in selector.Items)
            {
                var menuItem = popupMenu.Menu!.Add(0, position++, 0, item.FullTitle);

                var imageSourceService = imageSourceServiceProvider.GetImageSourceService(item.Image);

                if (imageSourceService != null)
                {
                    // Icons are awaited one after another, so the popup opens only after the last
                    // image has loaded.
                    var drawableResult = await imageSourceService.GetDrawableAsync(item.Image, Context!);

                    if (drawableResult?.Value is Android.Graphics.Drawables.Drawable drawable)
                    {
                        var circularDrawable = GetCircularDrawable(drawable);

                        if (circularDrawable != null)
                        {
                            // The size limit is 24 dp converted by display density, e.g. 72 px at
                            // density 3.
                            circularDrawable = circularDrawable.ClampSize((int)Context!.ToPixels(24));
                            menuItem.SetIcon(circularDrawable);
                            if (item.AllowTint)
                            {
                                menuItem.Icon?.SetTintList(colorStateList);
                            }
                            anyIcon = true;
                        }
                    }
                }
            }

            // PopupMenu hides icons by default; forcing them visible needs API 29 and is done only
            // when at least one entry got an icon.
            if (anyIcon && (int)Android.OS.Build.VERSION.SdkInt >= (int)Android.OS.BuildVersionCodes.Q)
            {
                popupMenu.SetForceShowIcon(true);
            }

            popupMenu.MenuItemClick += PopupMenu_MenuItemClick;
            popupMenu.Show();
        }

        /// <summary>
        /// Layer lists are converted layer by layer, bitmaps are clipped to an oval, and other
        /// drawables are returned unchanged. Any exception yields null, and the menu item then
        /// stays without an icon.
        /// </summary>
        private Android.Graphics.Drawables.Drawable? GetCircularDrawable(Android.Graphics.Drawables.Drawable drawable)
        {
            try
            {
                if (drawable is Android.Graphics.Drawables.LayerDrawable layerDrawable)
                {
                    return GetCircularDrawable(layerDrawable);
                }
                else if (drawable is Android.Graphics.Drawables.BitmapDrawable bitmapDrawable)
                {
                    return GetCircularDrawable(bitmapDrawable);
                }
                else
                {
                    return drawable;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Layers that convert to null are dropped, and if none remain the result is null. The
        /// rebuilt drawable copies the original bounds.
        /// </summary>
        private Android.Graphics.Drawables.LayerDrawable? GetCircularDrawable(Android.Graphics.Drawables.LayerDrawable drawable)
        {
            var drawables = drawable.NumberOfLayers;

            var res = new List<Android.Graphics.Drawables.Drawable>(drawables);

            for (var i = 0; i < drawables; i++)
            {
                var d = drawable.GetDrawable(i)!;

                var c = GetCircularDrawable(d);

                if (c != null)
                {
                    res.Add(c);
                }
            }

            if (res.Count == 0)
            {
                return null;
            }

            var layerDrawable = new Android.Graphics.Drawables.LayerDrawable(res.ToArray()!);
            layerDrawable.Bounds = new Android.Graphics.Rect(
                drawable.Bounds.Left,
                drawable.Bounds.Top,
                drawable.Bounds.Right,
                drawable.Bounds.Bottom
            );

            return layerDrawable;
        }

        /// <summary>
        /// Fills only the oval inscribed in the bitmap, painted through a shader onto a transparent
        /// canvas of the same size: 96x96 becomes a circle, 96x64 an ellipse. Returns null when
        /// there is no bitmap.
        /// </summary>
        private Android.Graphics.Drawables.BitmapDrawable? GetCircularDrawable(Android.Graphics.Drawables.BitmapDrawable drawable)
        {
            var bitmap = drawable.Bitmap;

            if (bitmap == null)
            {
                return null;
            }

            var width = bitmap.Width;
            var height = bitmap.Height;

            var circularBitmap = Android.Graphics.Bitmap.CreateBitmap(width, height, Android.Graphics.Bitmap.Config.Argb8888!);
            var shader = new Android.Graphics.BitmapShader(bitmap, Android.Graphics.Shader.TileMode.Clamp, Android.Graphics.Shader.TileMode.Clamp);

            var paint = new Android.Graphics.Paint();
            paint.SetShader(shader);
            paint.AntiAlias = true;

            var canvas = new Android.Graphics.Canvas(circularBitmap);

            var source = new Android.Graphics.RectF(0.0f, 0.0f, width, height);

            canvas.DrawOval(source, paint);

            return new Android.Graphics.Drawables.BitmapDrawable(this.Resources, circularBitmap);
        }

        private void PopupMenu_MenuItemClick(object? sender, PopupMenu.MenuItemClickEventArgs e)
        {
            if (Element is AccountSelector selector && e.Item != null)
            {
                selector.SelectItem(selector.Items[e.Item.ItemId]);
            }
        }
    }
}
