/*
 * Shows a print preview in a WinForms PrintPreviewControl bound to one shared PrintDocument, and
 * prints it either directly or through the system print dialog. Subclasses supply the page
 * renderer through GetPrintView. Each settings change replaces that renderer, attaches the shared
 * document to it and refreshes the preview. While the form is suspended, changes are only
 * recorded, and Resume replays them once.
 */
using RenriVel.Common.UI;
using RenriVel.Common.UI.Integration;
using RenriVel.Printing;
using RenriVel.Resources;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace RenriVel.UI.Forms.PrintingForms
{
	public class FormPrintPreviewControlBase : FormPrintPreviewBase
	{
		private IDocumentPrintView printView;
		/// <summary>
		/// Set when OnChanged arrives during suspension, so Resume can rebuild the view a single
		/// time.
		/// </summary>
		private bool onChangedRaisedWhileSuspended;

		public PrintDocument PrintDocument
		{
			get
			{
				return printDocument;
			}
		}
		private PrintDocument printDocument = new PrintDocument() { OriginAtMargins = false };

		public FormPrintPreviewControlBase()
			: base(new PrintPreviewControl() { UseAntiAlias = true })
		{
			if (this.IsRunningOnMac())
			{
				ExtraPadding = new Padding(0, -10, 0, 0);
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			// Suspending during setup turns any OnChanged raised by the zoom and document steps
			// into one deferred rebuild at Resume.
			Suspend();

			SetZoomOptions(new List<Tuple<string, dynamic>>() { new Tuple<string, dynamic>(Printing_base.ZoomAuto, "auto") });
			SetZoom("auto");

			((PrintPreviewControl)PreviewControl).Document = printDocument;

			base.OnLoad(e);

			Resume();
		}

		protected override void OnPrint()
		{
			// The selected pages and printer settings are copied into the view and document just
			// before printing.
			printView.PagesToPrint = GetSelectedPages();
			printDocument.PrinterSettings = PrinterSettings;

			PrintUtils.Print(printView, this);

			DialogResult = DialogResult.OK;
		}

		protected override void OnPrintSystem()
		{
			base.OnPrintSystem();
			using (var pd = new PrintDialog())
			{
				pd.UseEXDialog = true;
				pd.Document = printDocument;
				if (pd.ShowDialog() == DialogResult.OK)
				{
					PrintUtils.Print(printView, this);
					DialogResult = DialogResult.OK;
				}
				else
				{
					OnChanged();
				}
			}
		}

		protected override void OnChanged()
		{
			if (Suspended)
			{
				onChangedRaisedWhileSuspended = true;
				return;
			}

			if (printView != null)
			{
				// Stops the outgoing view's drawing before it is replaced by a new one.
				printView.CancelDrawing();
			}

			printView = GetPrintView();
			// Page settings follow the current printer settings on every rebuild.
			PrintDocument.DefaultPageSettings = PrinterSettings.DefaultPageSettings;
			printView.PrintDocument = PrintDocument;
			printView.PagePrinted += printView_PagePrinted;
			((PrintPreviewControl)PreviewControl).InvalidatePreview();
		}


		public override void Resume()
		{
			base.Resume();
			// Replays only when base Resume has left the form unsuspended.
			if (!Suspended && onChangedRaisedWhileSuspended)
			{
				onChangedRaisedWhileSuspended = false;
				OnChanged();
			}
		}

		protected override void OnPageChanged(int pageIndex)
		{
			((PrintPreviewControl)PreviewControl).StartPage = pageIndex;
		}

		protected override void OnZoomChanged()
		{
			dynamic zoom = GetZoom();

			double zoomValue;
			// A numeric zoom is a percentage, so "150" becomes 1.5; anything else, such as "auto",
			// switches to AutoZoom.
			if (double.TryParse(zoom.ToString(), out zoomValue))
			{
				((PrintPreviewControl)PreviewControl).Zoom = zoomValue / 100.0;
			}
			else
			{
				((PrintPreviewControl)PreviewControl).AutoZoom = true;
			}
		}

		protected virtual IDocumentPrintView GetPrintView()
		{
			return null;
		}

		private void printView_PagePrinted(object sender, EventArgs e)
		{
			// Updates the page count after each printed page.
			SetPageCount(printView.PageCount, printView.PageCount);
		}
	}
}
