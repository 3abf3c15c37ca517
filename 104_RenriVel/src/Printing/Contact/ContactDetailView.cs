/*
 * Adds no layout of its own: both constructors defer to ContactPrintView, so printing uses its
 * field-table output, with the list constructor passing the contacts on to the base.
 */
using RenriVel.Common.UI;
using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Resources;
using RenriVel.UI;
using RenriVel.UI.Contacts;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Security;
using RenriVel.Utils.Text;
using Microsoft.Win32;
using System.Buffers;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RenriVel.Printing.Contact
{
	public class ContactDetailView : ContactPrintView
	{		
		/// <summary>
		/// Leaves the contact list to be assigned later, as ContactPrinter does before it prints.
		/// </summary>
		public ContactDetailView()
		{
		}

		public ContactDetailView(List<RenriVel.Contact.IContact> values) : base(values)
		{
		}
	}
}
