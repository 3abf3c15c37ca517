/*
 * Sets up a contact print preview. The constructor picks the starting style from the type of view
 * the printer already holds. OnLoad fills the sort and style choices while rebuilds are suspended.
 * GetPrintView makes a fresh view for the chosen style and sort each time it is asked for one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Printing;
using RenriVel.Printing.Contact;

namespace RenriVel.UI.Forms.PrintingForms
{
	/// <summary>
	/// Contact preview offering a detail, phone list or memo style and a choice of sort field.
	/// </summary>
	public class FormContactPrintPreview : FormPrintPreviewWebBrowserBase
	{
		private const string DetailView = "detailview";
		private const string PhoneListView = "phonelistview";
		private const string MemoView = "memoview";

		private readonly string startupView = DetailView;
		/// <summary>
		/// Holds the last view made, so its contact values can move to the next one.
		/// </summary>
		private ContactPrintView printView;

		[Browsable(false)]
		public override string PageCaption
		{
			get { return Resources.Printing_base.Contacts; }
		}

		public FormContactPrintPreview(CefWebBrowserEx baseWebBrowser, ContactPrinter itemPrinter) : base(baseWebBrowser, itemPrinter)
		{
			printView = itemPrinter.PrintView;

			// The starting style follows the view the printer already uses.
			if (printView is ContactPhoneListView)
				startupView = PhoneListView;
			else if (printView is ContactMemoView)
				startupView = MemoView;
		}

		protected override void OnLoad(EventArgs e)
		{
			// Suspending first means that selecting the starting style below doesn't rebuild the
			// view through the style combo's handler; Resume ends that.
			Suspend();

			PrintSelectionVisible = false;

			base.OnLoad(e);

			SetSortOptions(new List<Tuple<string, object>>
			{
				new Tuple<string, object>(Resources.Printing_base.SortName, SortParameter.Name),
				new Tuple<string, object>(Resources.Printing_base.SortFiledAs, SortParameter.FiledAs),
				new Tuple<string, object>(Resources.Printing_base.SortCompany, SortParameter.Company),
				new Tuple<string, object>(Resources.Printing_base.SortDepartment, SortParameter.Department),
				new Tuple<string, object>(Resources.Printing_base.SortOffice, SortParameter.Office),
				new Tuple<string, object>(Resources.Printing_base.SortProfession, SortParameter.Profession),
			});

			SetStyleOptions(new List<Tuple<string, object>>
			{
				new Tuple<string, object>(Resources.Printing_base.StyleDetailView, DetailView),
				new Tuple<string, object>(Resources.Printing_base.StylePhoneList, PhoneListView),
				new Tuple<string, object>(Resources.Printing_base.StyleContactMemoView, MemoView),
			});
			SetStyle(startupView);

			Resume();
		}

		protected override IPrintView GetPrintView()
		{
			base.GetPrintView();

			// A new view is made on each call; the previous view's contacts are carried over.
			var oldPrintView = printView;

			// The style's tag is one of the three view constants; no selection or an unknown tag
			// gives the detail view.
			switch (GetStyle()?.Tag as string)
			{
				case PhoneListView:
					printView = new ContactPhoneListView();
					break;
				case MemoView:
					printView = new ContactMemoView();
					break;
				default:
					printView = new ContactDetailView();
					break;
			}

			if (oldPrintView != null)
			{
				// The values move over so that switching style keeps the same contacts in the new
				// view.
				printView.Values = oldPrintView.Values;
			}

			// Without a chosen sort, the new view keeps its own SortBy.
			if (GetSort() is SortParameter sortParameter)
			{
				printView.SortBy = sortParameter;
			}

			return printView;
		}
	}
}
