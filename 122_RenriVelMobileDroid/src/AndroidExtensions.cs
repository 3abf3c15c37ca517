/*
 * Android-only extension helpers that show or hide the soft keyboard for a view through the system
 * input method service, and that tint or recolour views inside RemoteViews. The colour overloads
 * chain System.Drawing to MAUI to Android colours, and only the last overload touches the
 * RemoteViews.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Color = Microsoft.Maui.Graphics.Color;
using Microsoft.Maui.Platform;
using RenriVel.Mobile.Utils;

namespace RenriVel.Mobile.Droid
{
	/// <summary>
	/// Contains utility functions that depend on Android and thus cannot be in RenriVel.Mobile that is commonly shared with other platforms.
	/// </summary>
	static class AndroidExtensions
	{
		/// <summary>
		/// Hides the keyboard associated with the specified input view.
		/// </summary>
		/// <param name="inputView">The input view that's associated with the keyoard to be hidden.</param>
		public static void HideKeyboard(this View inputView)
		{
			// A null view is rejected up front because its Context and WindowToken are read below.
			if (inputView == null)
				throw new ArgumentNullException("inputView must be set before the keyboard can be hidden.");

			// The service reference is disposed when the block ends. A null result is tolerated by
			// the check below, not by this cast.
			using (var inputManager = (InputMethodManager) inputView.Context.GetSystemService(Context.InputMethodService))
			{
				IBinder binder = inputView.WindowToken;
				// A view that is not attached to a window has no token, so nothing is hidden and
				// no error is raised.
				if (binder != null && inputManager != null)
					inputManager.HideSoftInputFromWindow(binder, HideSoftInputFlags.None);
			}
		}

		public static void ShowKeyboard(this View inputView)
		{
			if (inputView == null)
				throw new ArgumentNullException("inputView must be set before the keyboard can be shown.");

			using (var inputManager = (InputMethodManager) inputView.Context.GetSystemService(Context.InputMethodService))
			{
				if (inputView.WindowToken != null && inputManager != null)
				{
					// When the input method manager is active, the keyboard is requested for this
					// view. Otherwise it is toggled, which works without an active input
					// connection.
					if (inputManager.IsActive)
						inputManager.ShowSoftInput(inputView, ShowFlags.Implicit, null);
					else
						inputManager.ToggleSoftInput(ShowFlags.Implicit, HideSoftInputFlags.None);
				}
			}
		}

		/// <summary>
		/// Converts through the MAUI colour and then to the Android colour, so each colour type
		/// ends in the same RemoteViews call.
		/// </summary>
		public static void SetColorFilter(this RemoteViews rv, int viewId, System.Drawing.Color color) => SetColorFilter(rv, viewId, UIUtils.ToFormsColor(color));
		public static void SetColorFilter(this RemoteViews rv, int viewId, Color color) => SetColorFilter(rv, viewId, color.ToPlatform());
		public static void SetColorFilter(this RemoteViews rv, int viewId, Android.Graphics.Color color)
		{
			// RemoteViews can only call named setters on the remote view, so the colour is passed
			// as an int argument to the view's setColorFilter method.
			rv.SetInt(viewId, "setColorFilter", color);
		}

		public static void SetBackgroundColor(this RemoteViews rv, int viewId, System.Drawing.Color color) => SetBackgroundColor(rv, viewId, UIUtils.ToFormsColor(color));
		public static void SetBackgroundColor(this RemoteViews rv, int viewId, Color color) => SetBackgroundColor(rv, viewId, color.ToPlatform());
		public static void SetBackgroundColor(this RemoteViews rv, int viewId, Android.Graphics.Color color)
		{
			rv.SetInt(viewId, "setBackgroundColor", color);
		}
	}
}
