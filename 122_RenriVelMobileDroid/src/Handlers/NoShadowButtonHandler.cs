using Android.Animation;
using Google.Android.Material.Button;
using Microsoft.Maui.Handlers;

namespace RenriVel.Mobile.Droid.Handlers
{
    /// <summary>
    /// Represents a custom button handler that removes button shadows.
    /// </summary>
    public class NoShadowButtonHandler : ButtonHandler
    {
        /// <inheritdoc />
        protected override MaterialButton CreatePlatformView()
        {
            var platformView = base.CreatePlatformView();
            // Removing the state list animator removes the elevation change on press, which is
            // what draws the shadow.
            platformView.StateListAnimator = null;
            return platformView;
        }
    }
}
