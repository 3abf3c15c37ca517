/*
 * Switches the main activity between following the user's rotation setting and being locked to
 * portrait; if another activity is in front, it does nothing.
 */
using Android.Content.PM;
using RenriVel.Mobile.Services;
using Microsoft.Maui.ApplicationModel;

namespace RenriVel.Mobile.Droid.Services;

public class RotationService : IRotationService
{
    public void EnableRotation()
    {
        if (Platform.CurrentActivity is MainActivity mainActivity)
            mainActivity!.RequestedOrientation = ScreenOrientation.User;
    }

    public void DisableRotation()
    {
        if (Platform.CurrentActivity is MainActivity mainActivity)
            mainActivity!.RequestedOrientation = ScreenOrientation.Portrait;
    }
}
