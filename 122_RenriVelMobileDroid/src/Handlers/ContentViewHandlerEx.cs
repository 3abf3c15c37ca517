/*
 * Disconnects a content view handler while catching any exception from the base disconnect. It
 * breaks into an attached debugger and writes the exception to the console instead of letting it
 * propagate.
 */
using Android.Views;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using System.Diagnostics;

namespace RenriVel.Mobile.Droid.Handlers
{
    //latest maui isn't liking detaching a contentview if focus is onscreen
    public class ContentViewHandlerEx : ContentViewHandler
    {
        protected override void DisconnectHandler(ContentViewGroup platformView)
        {
            try
            {
                base.DisconnectHandler(platformView);
            }
            catch(Exception ex)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                Console.WriteLine(ex);
            }
        }
    }
}
