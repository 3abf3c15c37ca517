/*
 * On connect, MailProgressBar views get a top margin of -7, which replaces any earlier margin;
 * other progress bars are left unchanged.
 */
using Android.Views;

using Google.Android.Material.ProgressIndicator;

using RenriVel.Mobile.UI.Views;

using Microsoft.Maui;
using Microsoft.Maui.Handlers;

using _Rect = Android.Graphics.Rect;

namespace RenriVel.Mobile.Droid.Handlers;

internal class MailProgressBarHandler : ProgressBarHandler
{
    protected override void ConnectHandler(Android.Widget.ProgressBar platformView)
    {
        base.ConnectHandler(platformView);

        if (VirtualView is MailProgressBar pb)
            pb.Margin = new Microsoft.Maui.Thickness(0, -7, 0, 0);
    }
}
