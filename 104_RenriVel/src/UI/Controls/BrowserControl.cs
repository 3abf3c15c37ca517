#region Usings

using RenriVel.Storage.Data;
using RenriVel.UI.Forms;

using System.Windows.Forms;

using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using RenriVel.Commands;
using RenriVel.Utils;
using Command = RenriVel.Commands.Command;
using RenriVel.Accounts;
using RenriVel.Storage.Views;
using RenriVel.Interop;

#endregion


namespace RenriVel.UI.Controls {
    /// <summary>
    /// Event handler delegate that is raised when the WebBrowser control fires NavigateError event.
    /// </summary>
    /// <param name="sender">WebBrowser object that raised the event.</param>
    /// <param name="e"><see cref="WebBrowserNavigateErrorEventArgs"/> that provides event data.</param>
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
}
