/*
 * A print view that renders into a PrintDocument, exposing the page count, a chosen subset of
 * pages, cancellation of drawing and an event raised per printed page.
 */
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.UI;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RenriVel.Printing
{
    public interface IDocumentPrintView : IPrintView
    {
        void Print();
        void CancelDrawing();
        PrintDocument PrintDocument { get; set; }
        int PageCount { get; }
        IEnumerable<int> PagesToPrint { get; set; }
        event EventHandler PagePrinted;
    }
}
