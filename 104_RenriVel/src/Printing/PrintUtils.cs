using System;
using System.Drawing.Printing;
using System.Windows.Forms;
using RenriVel.Common.UI.Integration;
using RenriVel.Resources;

namespace RenriVel.Printing
{
	/// <summary>
	/// Printing of a print view from a window, with the messages shown when it cannot print.
	/// </summary>
	public static class PrintUtils
	{
		/// <summary>
		/// Prints the view on the printer of its document. With no printer installed (checked
		/// everywhere but on Mac) or when printing fails, a message is shown instead.
		/// </summary>
		public static void Print(IDocumentPrintView printView, Control owner)
		{
			try
			{
				if (PrinterSettings.InstalledPrinters.Count == 0 && !owner.IsRunningOnMac())
				{
					RenriVel.Common.UI.MessageBox.Show(owner, Printing_base.CannotPrintNoPrinter, Printing_base.NoPritner, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			catch
			{
				// Enumerating the printers can fail; printing is tried anyway.
			}

			try
			{
				printView.Print();
			}
			catch (Exception ex)
			{
				RenriVel.Common.UI.MessageBox.Show(owner, string.Format(Resources.UI.Forms.CannotPrint, ex.Message), Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Lets the user pick the printer and its settings for the view's document, then prints;
		/// false when the choice is cancelled.
		/// </summary>
		public static bool PrintSelectPrinter(IDocumentPrintView printView, Control owner)
		{
			using (var dialog = new PrintDialog { UseEXDialog = true, Document = printView.PrintDocument ?? new PrintDocument() })
			{
				if (dialog.ShowDialog(owner) != DialogResult.OK)
					return false;

				printView.PrintDocument = dialog.Document;
				Print(printView, owner);
				return true;
			}
		}
	}
}
