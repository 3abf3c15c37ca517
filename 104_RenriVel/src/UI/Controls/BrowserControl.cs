#region Usings

using HtmlInterop;
using RenriVel.Data.Contacts;
using RenriVel.Storage.Data;
using RenriVel.UI.Forms;

using System.Windows.Forms;

using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using RenriVel.UI.Services;
using RenriVel.Commands;
using RenriVel.Data;
using RenriVel.UI.Menus;
using RenriVel.Utils;
using RenriVel.Windows;
using Command = RenriVel.Commands.Command;
using RenriVel.Accounts;
using RenriVel.Messages.Rendering.View;
using RenriVel.Storage.Views;
using AddressBookExportLib = RenriVel.Data.Contacts;
using ExportType = RenriVel.Data.ExportType;
using RenriVel.Data.DataProviders;
using RenriVel.Interop;
using RenriVel.Data.Composers;
using RenriVel.Storage.Threading;

#endregion


namespace RenriVel.UI.Controls {
    /// <summary>
    /// Event handler delegate that is raised when the WebBrowser control fires NavigateError event.
    /// </summary>
    /// <param name="sender">WebBrowser object that raised the event.</param>
    /// <param name="e"><see cref="WebBrowserNavigateErrorEventArgs"/> that provides event data.</param>
    public delegate void WebBrowserNavigateErrorEventHandler(object sender, WebBrowserNavigateErrorEventArgs e);
}
