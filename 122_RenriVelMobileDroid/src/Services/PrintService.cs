/*
 * Prints the native web view behind a MAUI WebView through the Android print manager on API 19 and
 * above; on older versions it does nothing. JavaScript and DOM storage are turned on and software
 * rendering is set before the print adapter is made. An empty job name is replaced by a default.
 * Errors are sent to Sentry, and the returned task is always already complete, since the system
 * print dialog runs on its own.
 */
using Android.OS;
using Android.Print;
using RenriVel.Mobile.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Sentry;
using System;
using System.Threading.Tasks;

namespace RenriVel.Mobile.Droid.Services;

public class PrintService : IPrintService
{
    public Task PrintAsync(WebView viewToPrint, string jobName)
    {
        try
        {
            if ((int)Build.VERSION.SdkInt >= 19)
            {
                var wv = viewToPrint.Handler.PlatformView as Android.Webkit.WebView;
                if (wv is null)
                    return Task.CompletedTask;

                wv.Settings.JavaScriptEnabled = true;
                wv.Settings.DomStorageEnabled = true;
                wv.SetLayerType(Android.Views.LayerType.Software, null);

                if (string.IsNullOrWhiteSpace(jobName))
                    jobName = "testprint";

                var manager = (PrintManager)Platform.CurrentActivity.GetSystemService(Android.Content.Context.PrintService);
                manager.Print(jobName, wv.CreatePrintDocumentAdapter(jobName), null);
            }
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }

        return Task.CompletedTask;
    }

    public bool CanPrint()
    {
        // https://developer.android.com/reference/android/print/PrintManager
        // Android API 19
        return (int)Build.VERSION.SdkInt >= 19;
    }
}
