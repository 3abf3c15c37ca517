/*
 * Replaces the Acr.UserDialogs implementation so that toasts appear as Material snackbars and
 * bottom-sheet action sheets draw custom icons. Init installs an instance as UserDialogs.Instance,
 * and that instance looks up the current top activity on each call. Toasting builds the snackbar
 * on the UI thread, records it as the current snackbar and raises SnackbarWillAppear. A shared
 * callback then raises SnackbarAppeared and SnackbarDisappeared, and it clears the current fields
 * only for the snackbar that is still current. The fallback toast path skips activities that are
 * missing, finishing or destroyed.
 */
using System;
using System.Collections.Generic;
using Acr.UserDialogs;
using Acr.UserDialogs.Fragments;
using Acr.UserDialogs.Infrastructure;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.Graphics;
using AndroidX.Core.Graphics.Drawable;
using Google.Android.Material.Snackbar;
using RenriVel.Mobile.UI;
using RenriVel.Mobile.UI.Behaviors;
using RenriVel.Utils;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid
{
	internal class CustomUserDialogsImpl : UserDialogsImpl, ISnackbarTracker
	{
		public static void Init(Activity activity)
		{
			ActivityLifecycleCallbacks.Register(activity);
			// The lambda is evaluated on each dialog call, so dialogs go to whichever activity is
			// on top at that moment, not to the activity passed here.
			UserDialogs.Instance = new CustomUserDialogsImpl(() => ActivityLifecycleCallbacks.CurrentTopActivity);
		}

		public CustomUserDialogsImpl(Func<Activity> getTopActivity) : base(getTopActivity)
		{
			ProgressDialogConfig.DefaultCancelButtonAndroidStyleId = 2131886426;

		}

		protected override IDisposable ToastAppCompat(AppCompatActivity activity, ToastConfig cfg)
		{
			Snackbar snackBar = null;
			activity.SafeRunOnUi(() =>
			{
				var vg = activity.Window.DecorView.RootView;
				var root = vg.FindViewById(Android.Resource.Id.Content);
				Android.Text.ISpanned message = GetSnackbarText(cfg);
				// TimeSpan.MaxValue means the snackbar stays until it is dismissed. Any other
				// duration becomes milliseconds, so 3 seconds gives 3000.
				snackBar = Snackbar.Make(root, message, cfg.Duration == TimeSpan.MaxValue ? Snackbar.LengthIndefinite : (int)cfg.Duration.TotalMilliseconds);

				if (cfg.BackgroundColor != null)
					snackBar.View.SetBackgroundColor(cfg.BackgroundColor.Value.ToNative());

				if (cfg.Position == ToastPosition.Top)
				{
					var viewLayoutParam = snackBar.View.LayoutParameters as Android.Widget.FrameLayout.LayoutParams;

					if (viewLayoutParam != null)
					{
						viewLayoutParam.Gravity = Android.Views.GravityFlags.Top;

						// Only views whose parameters are FrameLayout ones are moved. They are
						// pushed to the top with an 80 pixel top margin.
						viewLayoutParam.SetMargins(0, 80, 0, 0);

						snackBar.View.LayoutParameters = viewLayoutParam;
					}
				}

				if (cfg.Action != null)
				{
					snackBar.SetAction(cfg.Action.Text, x =>
					                   {
										   cfg.Action?.Action?.Invoke();
										   snackBar.Dismiss(); // we don't want to have ACTION button visible all the time, so we dismiss after it's used
									   });
					if (cfg.Action.TextColor != null)
						snackBar.SetActionTextColor(cfg.Action.TextColor.Value.ToNative());
				}

				// One callback instance is created lazily and added to every snackbar, so all show
				// and dismiss events reach this object.
				snackBar.AddCallback(snackbarCallback ?? (snackbarCallback = new SnackbarCallback(this)));

				currentSnackbarConfig = cfg;
				currentSnackbar = snackBar;
				// This is raised before Show, so listeners learn of the snackbar before
				// SnackbarShown confirms it.
				SnackbarWillAppear?.Invoke(this, EventArgs.Empty);

				snackBar.Show();
			});
			// Disposing may happen before the UI action has run, in which case snackBar is still
			// null and the null-conditional call does nothing.
			return new DisposableAction(() =>
			{
				/*
				Dispose will be called from a background thread with a
				ChangeWithoutThrowingTokenSource
				In that case we need to switch to a main thread before the eventual
				Dismiss from the snackbar
				 */
				activity.SafeRunOnUi(() => {
					snackBar?.Dismiss();
				});
			});
		}

		private SnackbarCallback snackbarCallback;

		private class SnackbarCallback : Google.Android.Material.Snackbar.Snackbar.Callback
		{
			private readonly CustomUserDialogsImpl tracker;

			public SnackbarCallback(CustomUserDialogsImpl tracker)
			{
				this.tracker = tracker;
			}

			public override void OnShown(Google.Android.Material.Snackbar.Snackbar sb)
			{
				tracker.SnackbarShown();
			}

			public override void OnDismissed(Google.Android.Material.Snackbar.Snackbar transientBottomBar, int e)
			{
				tracker.SnackbarDismissed(transientBottomBar);
			}
		}

		public Snackbar currentSnackbar;
		public ToastConfig currentSnackbarConfig;
		public DateTime? currentSnackbarShownAt;

		private void SnackbarShown()
		{
			currentSnackbarShownAt = DateTime.Now;
			SnackbarAppeared?.Invoke(this, EventArgs.Empty);
		}

		private void SnackbarDismissed(Snackbar transientBottomBar)
		{
			// A late dismissal of an older snackbar arrives after a newer one became current. It
			// must not clear the newer one's state or raise SnackbarDisappeared.
			if (transientBottomBar == currentSnackbar)
			{
				currentSnackbar = null;
				currentSnackbarConfig = null;
				SnackbarDisappeared?.Invoke(this, EventArgs.Empty);
			}
		}

		public event EventHandler SnackbarWillAppear; // May not be very responsive - so we will also emit SnackbarAppeared when we get a confirmation from UserDialogs that it'll be shown
		public event EventHandler SnackbarAppeared;
		public event EventHandler SnackbarDisappeared;

		
		private class CustomBottomSheetDialogFragment : BottomSheetDialogFragment
		{
			protected override View GetIcon(string icon, uint? iconTint = null, object tag = null)
			{
				LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(DpToPixels(32), DpToPixels(32))
				{
					TopMargin = DpToPixels(0),
					BottomMargin = DpToPixels(0),
					LeftMargin = DpToPixels(8),
					RightMargin = DpToPixels(8),
					Gravity = GravityFlags.Center,
				};

				bool isChecked = tag is RenriVel.Mobile.UI.Views.ToolbarItemWithCheck c && c.IsChecked;

				// The capacity counts two background layers when checked and one icon layer when
				// an icon name is given. Checked with an icon gives 3.
				List<Drawable> drawables = new(capacity: (isChecked ? 2 : 0) + (icon != null ? 1 : 0));

				if (isChecked)
				{
					Android.Graphics.Color clrPrimary = AppColors.DefaultText.ToPlatform();

					// The fill uses the text colour at alpha 100 of 255, which makes a translucent
					// highlight under a solid stroke outline of the same colour.
					Android.Graphics.Color bgColor = Color.Argb(100, (int)clrPrimary.R, (int)clrPrimary.G, (int)clrPrimary.B);
					int rad = 16;
					var radiiAll = new float[] { rad, rad, rad, rad, rad, rad, rad, rad };
					var bg = new ShapeDrawable(new RoundRectShape(radiiAll, null, null));
					bg.Paint.SetStyle(Android.Graphics.Paint.Style.FillAndStroke);
					bg.Paint.Color = bgColor;

					var bg2 = new ShapeDrawable(new RoundRectShape(radiiAll, null, null));
					bg2.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
					bg2.Paint.StrokeWidth = 2;
					bg2.Paint.Color = clrPrimary;

					drawables.Add(bg);
					drawables.Add(bg2);
				}

				Drawable optionImageIcon = null;
				if (icon != null)
				{
					var img = ImageLoader.Load(icon);
					if (img != null)
					{
						if (iconTint != null)
						{
							Drawable imgWrapped = DrawableCompat.Wrap(img).Mutate();
							optionImageIcon = imgWrapped.GetConstantState().NewDrawable();
						}
						else
							optionImageIcon = img;
					}
					else
					{
						// When the image loader cannot resolve the name, the name is treated as a
						// content URI. Any failure while reading it is swallowed and leaves the
						// icon empty.
						Android.Net.Uri uri = Android.Net.Uri.Parse(icon);
						if (uri != null)
						{
							try
							{
								using (var data = Activity.ContentResolver.OpenInputStream(uri))
								{
									if (data != null)
										optionImageIcon = Drawable.CreateFromStream(data, icon);
								}
							}
							catch
							{
							}
						}
					}
				}

				if (optionImageIcon != null)
				{
					// 10000 is the top of Android's drawable level range, so level-based drawables
					// draw in full.
					optionImageIcon.SetLevel(10000);

					drawables.Add(optionImageIcon);

					if (iconTint != null)
						optionImageIcon.SetColorFilter(BlendModeColorFilterCompat.CreateBlendModeColorFilterCompat((int)iconTint.Value, BlendModeCompat.SrcAtop));
				}

				// The layer order is the list order: the backgrounds sit beneath and the icon sits
				// on top.
				LayerDrawable ld = new LayerDrawable(drawables.ToArray());


				if (isChecked)
				{
					ld.SetLayerInset(0, 2, 2, 2, 2);
					ld.SetLayerInset(1, 2, 2, 2, 2);
				}

				if (optionImageIcon != null)
					ld.SetLayerInset(drawables.Count - 1, 8, 8, 8, 8);

				View icn = new View(Activity) { LayoutParameters = layoutParams, Background = ld };

				return icn;
			}
		}

		public override IDisposable ActionSheet(ActionSheetConfig config)
		{
			var activity = this.TopActivityFunc() as AndroidX.AppCompat.App.AppCompatActivity;

			// The custom fragment is used only when a bottom sheet is requested and the top
			// activity is an AppCompat one. Every other case uses the base action sheet.
			if (activity != null && config.UseBottomSheet)
				return ShowDialog<CustomBottomSheetDialogFragment, ActionSheetConfig>(activity, config);

			return base.ActionSheet(config);
		}

		protected override IDisposable ToastFallback(Android.App.Activity activity, ToastConfig cfg)
		{
			try
			{
				if (activity == null)
					return ActionDisposable.Noop;
				
				if (activity.IsFinishing || activity.IsDestroyed)
					return ActionDisposable.Noop;

				return base.ToastFallback(activity, cfg);
			}
			catch (Java.Lang.RuntimeException) when (activity.IsFinishing || activity.IsDestroyed) // Don't attempt to toast on a finished activity, since throws InvalidOperationException: This Activity is already finished
			{
				return ActionDisposable.Noop;
			}
		}
	}
}
