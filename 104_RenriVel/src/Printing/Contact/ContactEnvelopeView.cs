/*
 * Renders contacts as envelope pages. One absolutely positioned block holds the sender address
 * from the application settings, and another holds the recipient's organization, name and first
 * postal address. The sender and recipient offsets come from a StyleOption. The printer's
 * landscape setting decides between horizontal, left-anchored text and vertical right-to-left text
 * anchored at the right. Each qualifying contact is written as its own page-breaking table.
 */
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Resources;
using RenriVel.UI;
using RenriVel.UI.Forms.PrintingForms;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System;
using System.Resources;
using RenriVel.Settings;

namespace RenriVel.Printing.Contact
{
    public class ContactEnvelopeView : ContactPrintView
    {
        /// <summary>
        /// Read only for its default page orientation, which picks the CSS variant.
        /// </summary>
        private PrinterSettings printerSettings;
        /// <summary>
        /// Supplies the centimetre offsets placed in the sender and receiver CSS rules.
        /// </summary>
        private StyleOption styleOption;
        public ContactEnvelopeView(StyleOption styleOption, PrinterSettings printerSettings)
        {
            this.styleOption = styleOption;
            this.printerSettings = printerSettings;
        }

        public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
        {
            // With nothing to print, neither CSS nor body markup is written.
            if (Values == null || Values.Count == 0)
                return;

            // Each envelope table ends with a page break and fills the page, and its relative
            // positioning makes it the anchor for the absolutely placed address blocks.
            styleWriter.WriteLine("table.break { page-break-after:always; width: 99%; height: 99%; position: relative; }");
            // Landscape positions the blocks from the left with normal text direction, while
            // portrait positions them from the right and turns the text vertical.
            if (printerSettings.DefaultPageSettings.Landscape)
            {
                styleWriter.WriteLine($"div.sender {{ position: absolute; top: {styleOption.SenderAddressTopOffset}cm; left: {styleOption.SenderAddressRightOffset}cm; white-space: nowrap; }}");
                styleWriter.WriteLine($"div.receiver {{ position: absolute; top: {styleOption.ReceiverAddressRightOffset}cm; left: {styleOption.ReceiverAddressTopOffset}cm; white-space: nowrap; }}");
            }
            else
            {
                styleWriter.WriteLine($"div.sender {{ position: absolute; top: {styleOption.SenderAddressTopOffset}cm; right: {styleOption.SenderAddressRightOffset}cm; writing-mode: vertical-rl; white-space: nowrap; }}");
                styleWriter.WriteLine($"div.receiver {{ position: absolute; top: {styleOption.ReceiverAddressTopOffset}cm; right: {styleOption.ReceiverAddressRightOffset}cm; writing-mode: vertical-rl; white-space: nowrap; }}");
            }
            
            // Only ContactType.Contact entries get an envelope, so other contact types in Values
            // produce no page.
            var contacts = Values.Where(i => i.Type == ContactType.Contact);

            foreach (RenriVel.Contact.IContact ic in contacts)
            {
                bodyWriter.Write("<table class=\"break\"><tr><td>");
                bodyWriter.Write("<div class=\"sender\">");
                HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, Program.Settings.EnvelopeSenderAddress.AsSpan());
                // Joins the non-blank name parts in a fixed order, each followed by a space, so
                // Prefix "Dr", FirstName "Ann" and LastName "Lee" give "Dr Ann Lee ".
                var name = string.Empty;
                if (!string.IsNullOrWhiteSpace(ic.Name.Prefix))
                    name += ic.Name.Prefix + " ";
                if (!string.IsNullOrWhiteSpace(ic.Name.FirstName))
                    name += ic.Name.FirstName + " ";
                if (!string.IsNullOrWhiteSpace(ic.Name.MiddleName))
                    name += ic.Name.MiddleName + " ";
                if (!string.IsNullOrWhiteSpace(ic.Name.LastName))
                    name += ic.Name.LastName + " ";
                if (!string.IsNullOrWhiteSpace(ic.Name.Suffix))
                    name += ic.Name.Suffix + " ";

                // The receiver block is opened inside the still-open sender block.
                bodyWriter.Write("<div class=\"receiver\">");
                if (!string.IsNullOrWhiteSpace(ic.Organization))
                {
                    HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, ic.Organization.AsSpan());
                    bodyWriter.Write("<br/>");
                }
                HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, name.AsSpan());
                bodyWriter.Write("<br/>");

                // Only the first address is printed, and a contact without addresses gets just its
                // organization and name.
                var address = ic.Addresses.FirstOrDefault();
                if (address != null)
                {
                    var streetCount = 0;
                    // Street lines are split on newlines with empty entries dropped, and the
                    // callback writes only those whose index is below 4.
                    address.Street.AsSpan().SplitVoid('\n', StringSplitOptions.RemoveEmptyEntries, (str, i, a) =>
                    {
                        if (i < 4)
                        {
                            HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, str);
                            bodyWriter.Write("<br/>");
                            streetCount++;
                        }
                    });

                    // City and zip share one line, so City "Berlin" and Zip "10115" print as
                    // "Berlin 10115"; the zip is written only when the city is not empty.
                    if (address.City != string.Empty)
                    {
                        HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, (address.City + " " + address.Zip).AsSpan());
                        bodyWriter.Write("<br/>");
                    }

                    if (address.County != string.Empty)
                    {
                        HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, address.County.AsSpan());
                        bodyWriter.Write("<br/>");
                    }

                    if (address.Country != string.Empty)
                    {
                        HtmlConversion.HtmlConversion.WriteAsHtmlEscapedString(bodyWriter, address.Country.AsSpan());
                        bodyWriter.Write("<br/>");
                    }
                }
                // Closes the receiver block; the next line closes the sender block that encloses
                // it.
                bodyWriter.WriteLine("</div>");

                bodyWriter.WriteLine("</div>");

                bodyWriter.WriteLine("</td></tr></table>");
            }
        }
    }
}
