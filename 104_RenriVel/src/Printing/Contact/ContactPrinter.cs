using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Contact;
using RenriVel.ErrorReporter;
using RenriVel.IM;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Contact.Data;
using RenriVel.Streams;
using RenriVel.UI;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.Utils.Buffers;
using RenriVel.Utils.Text;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Drawing.Printing;

using System;
using Windows.Win32;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace RenriVel.Printing.Contact
{
	/// <summary>
	/// Printer for the contact module. Creates HTML from contacts and calls automatically the CefGlue web engine to print the
	/// contact items. It offers also the option to print to PDF files. 
	/// </summary>
	public class ContactPrinter : BrowserPrinter
	{
		/// <summary>
		/// This is the view that was passed in, so callers such as the preview form can read it.
		/// </summary>
		public ContactPrintView PrintView
		{
			get { return printView; }
		}

		/// <summary>
		/// Prints the contact within the passed print view.
		/// </summary>
		/// <param name="owner">Required for dialogs</param>
		/// <param name="contact">The contact to print</param>
		/// <param name="printView">The print view that should be used</param>
		/// <param name="showPreview">If true, follows up a print preview before printing.</param>
		public static void Print(Control owner, IContact contact, ContactPrintView printView, bool showPreview)
		{
			// A single contact is wrapped in a one-item list so that it goes through the same path
			// as a batch.
			PrintMultiple(owner,
				new List<IContact>() { contact }, 
				showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, printView);
		}

		/// <summary>
		/// Prints multiple contacts in the passed print view.
		/// </summary>
		/// <param name="owner">Required for dialogs</param>
		/// <param name="contact">The contacts to print</param>
		/// <param name="printView">The print view that should be used</param>
		/// <param name="showPreview">If true, follows up a print preview before printing.</param>
		public static void PrintMultiple(Control owner, List<IContact> contacts, ContactPrintView printView, bool showPreview)
		{
			PrintMultiple(owner, contacts, 
				showPreview ? PrintStyle.PrintPreview : PrintStyle.Print, printView);
		}

		/// <summary>
		/// Saves the passed contacts within the printview to a pdf file.
		/// </summary>
		/// <param name="owner">Required for dialogs</param>
		/// <param name="contact">the contacts that should be printed</param>
		/// <param name="printView">The print view that should be used for the pdf creation</param>
		/// <param name="filePath">The target location of the file.</param>
		public static void PrintToPdf(Control owner, IEnumerable<IContact> contacts, ContactPrintView printView, string filePath)
		{
			// Values is taken as a copy of contacts, and the view renders from that copy.
			printView.Values = contacts.ToList();
			var printer = new ContactPrinter(
				owner, 
				contacts, 
				PrintStyle.PrintToPdf,
				printView,
				filePath
				);
			printer.Print();
		}
		
		/// <summary>
		/// Saves the passed contact as HTML file
		/// </summary>
		/// <param name="owner">Required for dialogs</param>
		/// <param name="contact">the contacts that should be printed</param>
		/// <param name="printView">The print view for serving additional parameters</param>
		/// <param name="filePath">The target location of the file.</param>
		public static void SaveToHtml(Control owner, IEnumerable<IContact> contacts, ContactPrintView printView, string filePath)
		{
			printView.Values = contacts.ToList();
			var printer = new ContactPrinter(
				owner, 
				contacts, 
				PrintStyle.PrintToHtml,
				printView,
				filePath
			);
			printer.Print();
		}

		/// <summary>
		/// Prints contacts based on the print parameter printStyle. The main printing method. 
		/// </summary>
		/// <param name="owner">The calling window</param>
		/// <param name="contacts">The items that should be printed</param>
		/// <param name="printStyle">The printstyle to print the contacts</param>
		/// <param name="printView">The view to use while printing</param>
		protected static void PrintMultiple(Control owner, IEnumerable<IContact> contacts, PrintStyle printStyle, ContactPrintView printView)
		{
			// The view must receive its Values before Print runs, because both rendering and
			// GetTitle read them.
			printView.Values = contacts.ToList();
			var printer = new ContactPrinter(owner, contacts, printStyle, printView);
			printer.Print();
		}

		protected ContactPrinter(Control owner, IEnumerable<RenriVel.Contact.IContact> contacts, PrintStyle printStyle, ContactPrintView printView) 
			: base(owner, printStyle)
		{
			this.printView = printView;
			this.tasks = contacts;
			this.printStyle = printStyle;
		}

		protected ContactPrinter(Control owner, IEnumerable<RenriVel.Contact.IContact> contacts, PrintStyle printStyle, ContactPrintView printView, string filePath)
			: base(owner, printStyle, filePath)
		{
			this.printView = printView;
			this.tasks = contacts;
			// The file-target constructor does not assign printStyle here; it relies on the base
			// constructor, which receives printStyle.
			this.currentBrowser = null;
			this.frame = null;
		}

		protected IEnumerable<IContact> tasks;
		private ContactPrintView printView;

		protected void Print()
		{
			// Once the flag is set, any further call returns without printing anything.
			if (this.preventSecondPrint)
			{
				return;
			}
			try
			{
				// The printer check applies only to direct printing, because preview, PDF and HTML
				// output need no installed printer. Any exception from enumerating printers is
				// swallowed, and printing then proceeds.
				if (printStyle == PrintStyle.Print && PrinterSettings.InstalledPrinters.Count == 0 && !OperatingSystem.IsMacOS())
				{
					RenriVel.Common.UI.MessageBox.Show(this.owner, Printing_base.CannotPrintNoPrinter, Printing_base.NoPritner, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			catch
			{ }

			if (printStyle == PrintStyle.PrintToHtml)
			{
				// HTML output is written straight to the file without a browser, and File.Create
				// overwrites an existing file.
				using (var fs = File.Create(this.filePath))
				{
					var abort = false;
					WriteHtmlToStream(fs, this.printView, null, ref abort, null, CancellationToken.None);
				}
			}
			else
			{
				// The callback exists only for preview. It shows the modal preview and disposes of
				// the browser when the form closes. For other styles a null callback is passed.
				this.ComposePrintMessage(this.printView,
					this.printStyle == PrintStyle.PrintPreview ? (webBrowser, createdMail, somethingSelected) =>
					{
						using (var preview = new FormContactPrintPreview(webBrowser, this))
						{
							preview.FormClosed += (s, fe) => { webBrowser.Dispose(); };
							preview.ShowDialog();
						}
					} : (Action<CefWebBrowserEx, IMail, bool>)null);
			}
		}

		/// <summary>
		/// GetBasicCss
		/// </summary>
		protected override string GetBasicCss()
		{
			return "body { font-family: 'Segoe UI', Helvetica; font-size: 10pt;}";
		}

		/// <summary>
		/// Returns a title for the printview. 
		/// If all contacts has the same parent folder, the name of the folder gets used.
		/// If they are in different folders, it returns the text for multiple folders.
		/// </summary>
		/// <returns>The title </returns>
		protected override string GetTitle()
		{
			// The field is copied to a local so that the null check and the loop read the same
			// instance.
			var printView = this.printView;
			if (printView != null)
			{
				Folder folder = null;
				foreach (IContact c in printView.Values)
				{
					// If any entry is not a ContactItem, the title is empty, because no folder can
					// be determined. An empty Values list also yields an empty title.
					if (c is not ContactItem con)
						return string.Empty;
					if (folder is null)
						folder = con.Folder;
					else if (folder != con.Folder)
						return RenriVel.Resources.Printing_base.MultipleFolders;
				}
				return folder is not null ? folder.DisplayName : string.Empty;
			}
			else
			{
				return base.GetTitle();
			}
		}
	}
}
