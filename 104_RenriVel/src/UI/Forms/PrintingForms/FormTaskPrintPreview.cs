/*
 * Builds a task print preview on top of the browser-based preview form. The constructor picks the
 * starting style from the printer's current view type. OnLoad hides the selection and background
 * options, forces background graphics on, fills the sort and style lists, and selects the starting
 * style, all between Suspend and Resume so the changes lead to a single render. Each GetPrintView
 * call builds a new table or detail view from the chosen style, carries over the previous view's
 * Values and applies the chosen sort.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Printing;
using RenriVel.Printing.Task;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms.PrintingForms
{
	public class FormTaskPrintPreview : FormPrintPreviewWebBrowserBase
	{
		private readonly string startupView = "tableview";
		private PrintView<TaskItem> printView;

		[Browsable(false)]
		public override string PageCaption
		{
			get { return Resources.Printing_base.Tasks; }
		}

		/// <summary>
		/// With no browser and no printer, printView stays null and the preview starts in
		/// "tableview".
		/// </summary>
		public FormTaskPrintPreview() : base(null, null)
		{
		}

		public FormTaskPrintPreview(CefWebBrowserEx baseWebBrowser, TaskPrinter itemPrinter) : base(baseWebBrowser, itemPrinter)
		{
			printView = itemPrinter.PrintView;

			if (printView is TaskDetailView)
			{
				startupView = "detailview";
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			Suspend();

			PrintSelectionVisible = false;
			PrintBackgroundGraphicsVisible = false;
			// Background graphics are always printed, while their option is hidden.
			PrintBackgroundGraphics = true;

			base.OnLoad(e);

			SetSortOptions(new List<Tuple<string, object>>
			{
				new Tuple<string, object>(Resources.Printing_base.SortStart, SortParameter.Start),
				new Tuple<string, object>(Resources.Printing_base.SortDue, SortParameter.Due),
				new Tuple<string, object>(Resources.Printing_base.SortPercentage, SortParameter.Percentage),
				new Tuple<string, object>(Resources.Printing_base.SortLocation, SortParameter.Location),
				new Tuple<string, object>(Resources.UI_base.Title, SortParameter.Summary),
			});

			SetStyleOptions(new List<Tuple<string, object>>
			{
				new Tuple<string, object>(Resources.Printing_base.StyleTableView, "tableview"),
				new Tuple<string, object>(Resources.Printing_base.StyleDetailView, "detailview"),
			});
			SetStyle(startupView);

			Resume();
		}

		protected override IPrintView GetPrintView()
		{
			base.GetPrintView();

			var oldPrintView = printView;

			if (GetStyle()?.Tag as string == "tableview")
			{
				printView = new TaskTableView();
			}
			else
			{
				printView = new TaskDetailView();
			}

			// Switching styles keeps the previous view's Values.
			if (oldPrintView != null)
			{
				printView.Values = oldPrintView.Values;
			}

			var sort = GetSort();
			// A sort is applied only when the selected tag is a SortParameter.
			if (sort is SortParameter sortParameter)
			{
				printView.SortBy = sortParameter;
			}

			return printView;
		}
	}
}
