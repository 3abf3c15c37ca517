/*
 * Implements the MAUI device display interface on Android. It reads real pixel size, density,
 * orientation, rotation and refresh rate from the default display, and sets or clears a window
 * flag on the current activity. A static snapshot of the metrics is taken when the first change
 * subscriber attaches. OnConfigurationChanged must be called with each new configuration; it
 * raises the change event only when the metrics differ from that snapshot.
 */
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;
using System;

namespace RenriVel.Mobile.Droid.Services
{
    class DeviceDisplayService : IDeviceDisplay
	{	
		public bool KeepScreenOn
		{
			// Reports whether the flag is set on the current activity's window, and false when
			// there is no activity or window.
			get => ActivityStateManager.Default.GetCurrentActivity()?.Window?.Attributes?.Flags.HasFlag((WindowManagerFlags)128) ?? false;
			set
			{
				var window = ActivityStateManager.Default.GetCurrentActivity()?.Window;
				if (value)
					window?.AddFlags((WindowManagerFlags)128);
				else
					window?.ClearFlags((WindowManagerFlags)128);
			}
		}
		
		static DisplayInfo GetDisplayInfo(Configuration config)
		{
			// GetRealMetrics fills in the full display size; if no display is found, the metrics
			// object keeps its constructed values.
			using (var metrics = new DisplayMetrics())
			{
				var defaultDisplay = GetDefaultDisplay();
				defaultDisplay?.GetRealMetrics(metrics);

				var width = metrics?.WidthPixels ?? 0;
				var height = metrics?.HeightPixels ?? 0;
				var density = metrics?.Density ?? 1;
				var orientation = CalculateOrientation(config);
				var rotation = CalculateRotation(defaultDisplay);
				var refreshRate = defaultDisplay?.RefreshRate ?? 0;

				return new DisplayInfo(width, height, density, orientation, rotation, refreshRate);
			}
		}

		public DisplayInfo MainDisplayInfo => GetDisplayInfo(Android.App.Application.Context.Resources?.Configuration);

		static DisplayRotation CalculateRotation(Display display) =>
			display?.Rotation switch
			{
				SurfaceOrientation.Rotation270 => DisplayRotation.Rotation270,
				SurfaceOrientation.Rotation180 => DisplayRotation.Rotation180,
				SurfaceOrientation.Rotation90 => DisplayRotation.Rotation90,
				SurfaceOrientation.Rotation0 => DisplayRotation.Rotation0,
				_ => DisplayRotation.Unknown,
			};

		/// <summary>
		/// Square configurations are reported as portrait.
		/// </summary>
		static DisplayOrientation CalculateOrientation(Configuration config) =>
			config.Orientation switch
			{
				Orientation.Portrait => DisplayOrientation.Portrait,
				Orientation.Landscape => DisplayOrientation.Landscape,
				Orientation.Square => DisplayOrientation.Portrait,
				_ => DisplayOrientation.Unknown,
			};

		static Display GetDefaultDisplay()
		{
			try
			{
				// Any failure while getting the window manager yields a null display, which
				// callers handle with null checks.
				using (var service = Android.App.Application.Context.GetSystemService("window"))
				using (var windowManager = service?.JavaCast<IWindowManager>())
				{
					return windowManager?.DefaultDisplay;
				}
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChangedInternal;

		public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged
		{
			add
			{
				// The first subscriber takes a baseline snapshot, so the first configuration
				// change has something to compare against.
				if (MainDisplayInfoChangedInternal == null)
				{
					_currentMetrics = MainDisplayInfo;
				}
				MainDisplayInfoChangedInternal += value;

			}
			remove
			{
				MainDisplayInfoChangedInternal -= value;
			}
		}

		/// <summary>
		/// Rebuilds the display info from the new configuration; for example, a rotation that swaps
		/// width and height makes it unequal to the snapshot and raises the event with a null
		/// sender.
		/// </summary>
		internal static void OnConfigurationChanged(Configuration newConfig)
		{
			var metrics = GetDisplayInfo(newConfig);

			// device metrics didn't change
			if (_currentMetrics.Equals(metrics))
				return;

			// remember new value
			_currentMetrics = metrics;

			MainDisplayInfoChangedInternal?.Invoke(null, new DisplayInfoChangedEventArgs(metrics));
		}

		static DisplayInfo _currentMetrics;
	}
}
