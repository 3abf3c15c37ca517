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
	public class ContactMemoView : ContactPrintView
	{		
		public ContactMemoView()
		{
		}

		public ContactMemoView(List<RenriVel.Contact.IContact> values) : base(values)
		{
		}
	}
}
