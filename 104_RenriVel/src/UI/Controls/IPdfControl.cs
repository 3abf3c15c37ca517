/*
 * A PDF viewer that loads by URL, sets zoom as text and the current page, and reports load, page
 * count changes, page changes and errors through events.
 */
using System;
using System.Windows.Forms;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Controls
{
    public interface IPdfControl
    {
        void LoadPdf(string url);
        void SetZoom(string zoom);
        void SetCurrentPage(int index);
        /// <summary>
        /// Returns the WinForms control so it can be placed in a layout.
        /// </summary>
        Control AsControl();

        event EventHandler PdfDidLoad;
        event EventHandler<IntEventArgs> PageCountDidChange;
        event EventHandler<IntEventArgs> CurrentPageDidChange;
        event EventHandler<ErrorEventArgs> Error;
    }
}
