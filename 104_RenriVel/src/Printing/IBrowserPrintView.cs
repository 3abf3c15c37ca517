/*
 * A print view for browser printing with plain text and no-links flags, composing body and style
 * through separate writers.
 */
using RenriVel.Logging;
using RenriVel.Mail;
using RenriVel.Settings;
using System.Windows.Forms;

namespace RenriVel.Printing
{
    public interface IBrowserPrintView : IPrintView
    {
        bool PlainText();
        bool NoLinks();
        void ComposePrintMessage(System.IO.StreamWriter bodyWriter, System.IO.StreamWriter styleWriter);
    }
}
