/*
 * Prints a phone list. A heading comes first; then, for each contact with at least one telephone,
 * a two-column row shows the contact's caption and every number with its type. Contacts are walked
 * in the current order of Values. A group label is emitted whenever getGroup's value changes, so
 * headings come out as intended only when Values has been sorted by the same SortBy parameter.
 */
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Resources;
using RenriVel.UI;
using RenriVel.UI.Contacts;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.Utils.Text;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RenriVel.Printing.Contact
{
	public class ContactPhoneListView : ContactPrintView
	{
		/// <summary>
		/// Strips mnemonic markers before HTML-escaping, since resource texts and captions may
		/// contain them.
		/// </summary>
		private string EscapeString(string str)
		{
			return HtmlConversion.HtmlConversion.HtmlEscape(str.RemoveMnemonic());
		}

		public override void ComposePrintMessage(StreamWriter bodyWriter, StreamWriter styleWriter)
		{
			// The heading is written even when there are no contacts, so an empty list still
			// prints a titled page.
			bodyWriter.WriteLine("<section class=\"one\">");
			bodyWriter.Write("<h1>");
			bodyWriter.Write(EscapeString(Printing_base.Contacts));
			bodyWriter.WriteLine("</h1>");
			bodyWriter.WriteLine("</section>");

			if (Values == null || Values.Count == 0)
				return;

			// Both width ranges set a single column, so the list always prints in one column.
			styleWriter.WriteLine(@"
			@media(max-width: 400px) {
				.two { column-count: 1; }
				}

			@media(min-width: 400px) {
				.two { column-count: 1; }
				}");
			styleWriter.WriteLine(".one { column-count: 1; }");
			styleWriter.WriteLine("h1 { font-style: italic; border-bottom: 1px solid black; }");
			styleWriter.WriteLine("div { text-overflow: ellipsis; white-space: nowrap; overflow: hidden; }");
			styleWriter.WriteLine(".contact_group { background-color: black; color: white; font-size: 16pt; min-width: 20px; display: inline-block; padding: 0px 5px 0px 5px; }");
			styleWriter.WriteLine(".group_container { margin: 5px 0px 10px 0px; break-after: avoid; }");
			styleWriter.WriteLine(".contact_content { margin: 0px 5px 5px 0px; }");
			styleWriter.WriteLine(".contact { break-inside: avoid - column; }");
			styleWriter.WriteLine("table { border: 0; table-layout:fixed; width: 99%; }");
			styleWriter.WriteLine("table,td,tr { margin: 0; padding: 0; border-spacing: 0 1; }");
			styleWriter.WriteLine("td { font-family: 'Segoe UI', Helvetica; font-size: 10pt; padding - right: 15px; vertical-align:top; text-overflow: ellipsis; white-space: nowrap; overflow: hidden; }");
			styleWriter.WriteLine(".contact_name_cell { width: 40%; min-width: 40%; max-width: 40% }");

			bodyWriter.WriteLine("<section class=\"two\">");

			// Starts at "-" so that the first contact normally differs and opens the first group
			// label.
			var group = "-";
			// Contacts without telephones are skipped entirely and never open a group.
			foreach (RenriVel.Contact.IContact ic in Values.Where(i => i.Telephones.Any()))
			{
				var currentGroup = getGroup(ic);
				// IgnoreNonSpace ignores diacritics, so "É" and "E" compare equal and an "É"
				// contact stays under an existing "E" label instead of starting a new one.
				var groupChanged = string.Compare(group, currentGroup, CultureInfo.CurrentCulture, CompareOptions.IgnoreNonSpace) != 0;

				bodyWriter.Write("<div class=\"contact\">");
				if (groupChanged)
				{
					group = currentGroup;
					bodyWriter.Write("<div class=\"group_container\"><span class=\"contact_group\">");
					bodyWriter.Write(EscapeString(currentGroup));
					bodyWriter.WriteLine("</span></div>");
				}

				bodyWriter.WriteLine("<div class=\"contact_content\">");

				bodyWriter.Write("<table class=\"contact_table\">");
				bodyWriter.Write("<tr>");

				bodyWriter.Write("<td class=\"contact_name_cell\">");
				// The FileAs text is shown only in FileAs sort mode and only when it is set;
				// otherwise the contact's Caption is used.
				var caption = this.SortBy == SortParameter.FiledAs && !string.IsNullOrEmpty(ic.FileAs) ?
					ic.FileAs.Trim()
					: ic.Caption;
				bodyWriter.Write(EscapeString(caption));
				bodyWriter.WriteLine("</td>");

				bodyWriter.WriteLine("<td>");
				foreach (var tel in ic.Telephones)
				{
					bodyWriter.Write("<div>");
					// Puts the number before its type name, so number "555 1234" with type "Work"
					// prints "555 1234 (Work)".
					var line = string.Format("{1} ({0})", CommonOperations.GetPhoneTypeNameFromPurpose(tel.Purpose), tel.Telephone);
					bodyWriter.Write(EscapeString(line));
					bodyWriter.WriteLine("</div>");
				}
				bodyWriter.WriteLine("</td>");

				bodyWriter.WriteLine("</tr>");
				bodyWriter.WriteLine("</table>");

				bodyWriter.WriteLine("</div>");
				bodyWriter.WriteLine("</div>");
			}
			bodyWriter.WriteLine("</section>");
		}
	}
}
