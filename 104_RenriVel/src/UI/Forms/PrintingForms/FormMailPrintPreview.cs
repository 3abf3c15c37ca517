using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Printing;
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.PrintingForms
{
    /// <summary>
    /// Represents a form containg the print preview information.
    /// </summary>
    public class FormMailPrintPreview : FormPrintPreviewWebBrowserBase
    {        
        /// <summary>
        /// Gets a title of the page.
        /// </summary>
        public override string PageCaption
        {
            // The getter never returns null: the constructor turns a null subject into an empty
            // string, so callers can use the caption without a null check.
            get
            {
                // The value is fixed at construction and never changes afterwards, so the caption
                // shown stays the subject passed in.
                return pageCaption;
            }
        }

        //Text on the print page.
        private string pageCaption = string.Empty;
        
        /// <summary>
        /// An empty constructor of the form. This constructor needed.
        /// </summary>
        /// <remarks>You must never use this constructor manually.</remarks>
        private FormMailPrintPreview() : this(null, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMailPrintPreview"/> class.
        /// </summary>
        /// <param name="internalWebBrowser">A web browser to print.</param>
        public FormMailPrintPreview(CefWebBrowserEx internalWebBrowser)
            : this(internalWebBrowser, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMailPrintPreview"/> class.
        /// </summary>
        /// <param name="internalWebBrowser">The web browser to print.</param>
        /// <param name="itemPrinter">The object implements printting.</param>
        /// <param name="allowSelection">Allow printing only selected content.</param>
        public FormMailPrintPreview(CefWebBrowserEx internalWebBrowser, BrowserPrinter itemPrinter, bool allowSelection)
            : this(internalWebBrowser, itemPrinter, allowSelection, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FormMailPrintPreview"/> class.
        /// </summary>
        /// <param name="internalWebBrowser">The web browser to print.</param>
        /// <param name="itemPrinter">The object implements printting.</param>
        /// <param name="allowSelection">Allow printing only selected content.</param>
        /// <param name="messageSubject">Subject of the message.</param>
        public FormMailPrintPreview(CefWebBrowserEx internalWebBrowser, BrowserPrinter itemPrinter, bool allowSelection, string messageSubject)
            : base(internalWebBrowser, itemPrinter)
        {
            //Graphics must be visible to print.
            this.PrintBackgroundGraphicsVisible = true;

            //Allows select content when printing.
            this.PrintSelectionEnabled = allowSelection;

            //A text of the page caption for displaying in the form caption.
            this.pageCaption = messageSubject ?? string.Empty;
        }
    }
}
