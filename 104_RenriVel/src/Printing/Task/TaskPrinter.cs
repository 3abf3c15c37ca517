using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Forms.PrintingForms;

namespace RenriVel.Printing.Task
{
	/// <summary>
	/// Prints tasks through the browser printer, directly or after a preview.
	/// </summary>
	public class TaskPrinter : BrowserPrinter
	{
		private readonly TaskPrintView printView;

		protected TaskPrinter(Control owner, IEnumerable<TaskItem> tasks, TaskPrintView printView, PrintStyle printStyle)
			: base(owner, printStyle)
		{
			this.printView = printView;
			printView.Values = tasks.ToList();
		}

		/// <summary>
		/// The view the tasks are printed in; the preview starts with it.
		/// </summary>
		public TaskPrintView PrintView => printView;

		public static void Print(Control owner, TaskItem task, TaskPrintView printView, bool showPreview)
		{
			PrintMultiple(owner, new List<TaskItem> { task }, printView, showPreview);
		}

		public static void PrintMultiple(Control owner, IEnumerable<TaskItem> tasks, TaskPrintView printView, bool showPreview)
		{
			new TaskPrinter(owner, tasks, printView, showPreview ? PrintStyle.PrintPreview : PrintStyle.Print).Print();
		}

		protected void Print()
		{
			if (preventSecondPrint)
				return;

			try
			{
				// Printing straight to the printer needs one; a preview or a file does not.
				if (printStyle == PrintStyle.Print && PrinterSettings.InstalledPrinters.Count == 0 && !OperatingSystem.IsMacOS())
				{
					RenriVel.Common.UI.MessageBox.Show(owner, Resources.Printing_base.CannotPrintNoPrinter, Resources.Printing_base.NoPritner,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			catch (System.ComponentModel.Win32Exception)
			{
			}

			ComposePrintMessage(printView, printStyle == PrintStyle.PrintPreview ? (webBrowser, createdMail, somethingSelected) =>
			{
				using (var form = new FormTaskPrintPreview(webBrowser, this))
				{
					form.FormClosed += (s, e) => webBrowser.Dispose();
					form.ShowDialog(owner);
				}
			} : null);
		}

		protected override string GetTitle()
		{
			return Resources.Printing_base.Tasks;
		}
	}
}
