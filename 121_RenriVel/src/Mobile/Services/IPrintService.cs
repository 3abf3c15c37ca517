/*
 * Prints a WebView's content as a named job; CanPrint reports whether printing is possible.
 */
using Microsoft.Maui.Controls;
using System.Threading.Tasks;

namespace RenriVel.Mobile.Services;

public interface IPrintService
{
    Task PrintAsync(WebView webView, string jobName);

    bool CanPrint();
}
