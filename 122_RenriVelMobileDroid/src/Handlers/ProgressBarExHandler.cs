/*
 * Renders a progress value as a horizontal Android ProgressBar that fills a RelativeLayout.
 * CreatePlatformView applies the starting color, progress and indeterminate state, and the static
 * mappers push later changes onto the same bar. The bar's range is fixed at 10000 steps, so a
 * fractional progress is scaled before it is assigned.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using RenriVel.Mobile.UI.Views;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace RenriVel.Mobile.Droid.Handlers;

class ProgressBarExHandler : ViewHandler<IProgress, ViewGroup>
{
    public static IPropertyMapper<ProgressBarEx, ProgressBarExHandler> PropertyMapper =
        new PropertyMapper<ProgressBarEx, ProgressBarExHandler>(ViewHandler.ViewMapper)
        {
            [nameof(ProgressBarEx.Indeterminate)] = MapIndeterminate,
            [nameof(ProgressBarEx.ProgressColor)] = MapProgressColor,
            [nameof(ProgressBarEx.Progress)] = MapProgress
        };

    /// <summary>
    /// Assigned in CreatePlatformView; the mappers dereference it without a check, so they rely on
    /// the platform view already existing.
    /// </summary>
    Android.Widget.ProgressBar? nativeProgressBar;

    public ProgressBarExHandler() : base(PropertyMapper, null)
    {
    }

    protected override ViewGroup CreatePlatformView()
    {
        ViewGroup layout = new RelativeLayout(Context!);
        
        nativeProgressBar = new Android.Widget.ProgressBar(Context!, null, Android.Resource.Attribute.ProgressBarStyleHorizontal);

        // A 10000-step maximum gives the fractional progress four decimal places of resolution.
        nativeProgressBar.Max = 10000;

        // Without a ProgressColor the bar keeps its default tint.
        if (VirtualView.ProgressColor != null)
        {
            var color = Android.Content.Res.ColorStateList.ValueOf(VirtualView.ProgressColor.ToPlatform());

            nativeProgressBar.ProgressTintList = color;
            nativeProgressBar.IndeterminateTintList = color;
        }

        // SrcIn makes the indeterminate animation take the tint color.
        nativeProgressBar.IndeterminateTintMode = PorterDuff.Mode.SrcIn;

        // Progress is scaled to the 0 to 10000 range and truncated: 0.25 becomes 2500 and 0.33339
        // becomes 3333.
        nativeProgressBar.Progress = (int)(VirtualView.Progress * 10000);
        nativeProgressBar.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

        // Indeterminate is only read when the virtual view is a ProgressBarEx; for any other
        // IProgress the bar starts determinate.
        if (VirtualView is ProgressBarEx backingView)
        {
            nativeProgressBar.Indeterminate = backingView.Indeterminate;
        }

        layout.AddView(nativeProgressBar);

        return layout;
    }

    public static void MapProgressColor(ProgressBarExHandler handler, ProgressBarEx view)
    {
        if (view.ProgressColor != null)
        {
            var color = Android.Content.Res.ColorStateList.ValueOf(view.ProgressColor.ToPlatform());

            // Both tint lists are set so the color applies in determinate and indeterminate modes
            // alike.
            handler.nativeProgressBar!.ProgressTintList = color;
            handler.nativeProgressBar!.IndeterminateTintList = color;
        }
    }

    public static void MapProgress(ProgressBarExHandler handler, ProgressBarEx view)
    {
        handler.nativeProgressBar!.Progress = (int)(view.Progress * 10000);
    }

    public static void MapIndeterminate(ProgressBarExHandler handler, ProgressBarEx view)
    {
        handler.nativeProgressBar!.Indeterminate = view.Indeterminate;
    }
}
