/*
 * Renders a browser's content to a temporary PDF through CEF, shows that PDF in a preview control,
 * and prints it or saves it. A change to any preview option reaches OnChanged, which calls
 * printToPdf unless the form is suspended. printToPdf writes a new temporary file, and its
 * PdfFinished callback calls load, which streams the file into the PdfEmbed control while
 * OnProgress advances the progress bar. The content-loaded and error handlers then either hide the
 * pending panel or show the failure label. currentUrl ties every event to the newest file, so
 * events that belong to older renders are dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Utils;
using RenriVel.UI.Controls;
using Xilium.CefGlue.WindowsForms;
using Xilium.CefGlue;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Printing;
using RenriVel.UI.Forms.PrintingForms;
using RenriVel.ErrorReporter;
using PathUtils = RenriVel.Utils.PathUtils;

namespace RenriVel.UI.Forms.PrintingForms
{
	public class FormPrintPreviewWebBrowserBase : FormPrintPreviewBase
	{
		private string filePath;
		/// <summary>
		/// Records that OnChanged ran while the form was suspended, so that Resume can run one
		/// deferred render.
		/// </summary>
		private bool onChangedRaisedWhileSuspended;
		protected readonly IPdfControl pdfControl;
		protected BrowserPrinter itemPrinter;

		/// <summary>
		/// Counts the loads that succeeded. Only the first one forces the fitToWidth zoom.
		/// </summary>
		protected int pdfLoadCount;
		/// <summary>
		/// True only if the print button was enabled at load time and this form disabled it. Only
		/// in that case is the button enabled again once a PDF finishes loading.
		/// </summary>
		private bool shouldReenablePrintButton;

		protected readonly CefWebBrowserEx baseWebBrowser;
		protected readonly ControlProgressBar pdfLoadProgressBar;
		protected readonly Label pdfLoadFailedLabel;
		protected readonly RenriVel.Common.UI.Controls.TableLayoutPanelEx pendingPreviewTableLayoutPanelEx;

		[Browsable(false)]
		public virtual string PageCaption
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// AbsolutePath of the file that is currently loading. It is compared with the URL carried
		/// by progress, error and content-loaded events, so stale events can be told apart.
		/// </summary>
		private string currentUrl = string.Empty;

		/// <summary>
		/// The base class receives the control built by GetPdfControl, and pdfControl casts
		/// PreviewControl back to IPdfControl. internalWebBrowser is the browser whose content gets
		/// rendered.
		/// </summary>
		public FormPrintPreviewWebBrowserBase(CefWebBrowserEx internalWebBrowser, BrowserPrinter itemPrinter) : base(GetPdfControl())
		{
			SaveAsPdfVisible = true;
			ShowHeaderFooterVisible = true;
			PrintSelectionVisible = true;
			PageRangeSelectionVisible = true;

			this.itemPrinter = itemPrinter;

			// This first temporary name is replaced every time printToPdf runs.
			filePath = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".pdf", false);
			baseWebBrowser = internalWebBrowser;
			pdfControl = (IPdfControl)PreviewControl;

			// While the preview is rendered and loaded, a progress bar, or after a failure a
			// message, covers the preview.
			pdfLoadProgressBar = new ControlProgressBar { Dock = DockStyle.Fill, Visible = false };
			pdfLoadFailedLabel = new Label { Text = "The preview could not be created.", AutoSize = true, Anchor = AnchorStyles.None, Visible = false };
			pendingPreviewTableLayoutPanelEx = new RenriVel.Common.UI.Controls.TableLayoutPanelEx { Dock = DockStyle.Fill, ColumnCount = 1, RowCount = 2, Visible = false };
			pendingPreviewTableLayoutPanelEx.Controls.Add(pdfLoadProgressBar, 0, 0);
			pendingPreviewTableLayoutPanelEx.Controls.Add(pdfLoadFailedLabel, 0, 1);
			panel_PreviewContainer.Controls.Add(pendingPreviewTableLayoutPanelEx);
			pendingPreviewTableLayoutPanelEx.BringToFront();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Suspends the form while the base load and the option setters run. Any OnChanged
			// raised in that time is only flagged, and Resume then replays it as one render.
			Suspend();

			base.OnLoad(e);

			SetZoomOptions(new List<Tuple<string, object>>
			{
				new Tuple<string, object>(Resources.Printing_base.ZoomFitToWidth, "fitToWidth"),
				new Tuple<string, object>(Resources.Printing_base.ZoomFitToPage, "fitToPage"),
			});

			var settings = MailPrintSettings.GetPrintSettings();
				// Each saved margin is multiplied by 100 and truncated, so 0.75 becomes 75.
				// getSettings reverses this by dividing by 100.
				PageMargins = new Margins(
					(int)(settings.MarginLeft * 100),
					(int)(settings.MarginRight * 100),
					(int)(settings.MarginTop * 100),
					(int)(settings.MarginBottom * 100));

			IsLandscape = settings.Landscape;


			ShowHeaderFooter = Program.Settings.MailPrintHeaderFooter;

			// PdfEmbed reports completion through PdfViewerContentLoaded, which carries a URL and
			// a status. Other controls report it through PdfDidLoad.
			if (pdfControl is PdfEmbed pdfEmbed)
			{
				if (stripButton_Print.Enabled)
				{
					shouldReenablePrintButton = true;
					stripButton_Print.Enabled = false; //Disable until the pdf is loaded
				}

				pdfEmbed.PdfViewerContentLoaded += PdfEmbed_PdfViewerContentLoaded;
			}
			else
			{
				pdfControl.PdfDidLoad += PdfDidLoad;
			}

			pdfControl.Error += PdfControl_Error;
			pdfControl.PageCountDidChange += PageCountDidChange;
			pdfControl.CurrentPageDidChange += CurrentPageDidChange;

			Resume();
		}

		protected override void DestroyHandle()
		{
			base.DestroyHandle();

			// Uses the same type test as OnLoad, so that exactly the handlers OnLoad added are
			// removed.
			if (pdfControl is PdfEmbed pdfEmbed)
			{
				pdfEmbed.PdfViewerContentLoaded -= PdfEmbed_PdfViewerContentLoaded;
			}
			else
			{
				pdfControl.PdfDidLoad -= PdfDidLoad;
			}

			pdfControl.Error -= PdfControl_Error;
			pdfControl.PageCountDidChange -= PageCountDidChange;
			pdfControl.CurrentPageDidChange -= CurrentPageDidChange;
		}

		protected override void OnZoomChanged()
		{
			// Only string tags such as "fitToWidth" or "fitToPage" reach the control. Any other
			// zoom value is ignored.
			var zoom = GetZoom() as string;
			if (zoom != null)
			{
				pdfControl.SetZoom(zoom);
			}
		}

		private void load()
		{
			currentUrl = new Uri(filePath).AbsolutePath;
			string uri = "file://" + currentUrl + "#view=FitH&toolbar=0";

			if (pdfControl is PdfEmbed pdfEmbed)
			{
				try
				{
					var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					// The maximum is the file length in bytes, so the progress bar counts bytes
					// read.
					pdfLoadProgressBar.Maximum = (int)fileStream.Length;

					// The URL is captured at the start, so OnProgress can recognise reports from
					// this stream after a later load has changed currentUrl.
					var _currentUrl = currentUrl;
					var progressStream = new Streams.ProgressReportReadStream(fileStream, (read) => OnProgress(read, _currentUrl));
					pdfEmbed.LoadPdf(progressStream, uri);
				}
				catch
				{
					// If the file cannot be opened, or the load cannot start, the progress bar is
					// replaced by the failure label.
					pdfLoadProgressBar.Visible = false;
					pdfLoadProgressBar.StopInfiniteProgress();
					pdfLoadFailedLabel.Visible = true;
				}
			}
			else
			{
				pdfControl.LoadPdf(uri);
			}
		}

		private void OnProgress(int read, string url)
		{
			// Progress reports touch controls, so the update is routed through SafeInvoke.
			RenriVel.Common.UI.Marshalling.SafeInvoke(this, (Action) (() =>
			{
				if (url != currentUrl)
					return;

				// Once the bar is full, any further reports are ignored.
				if (pdfLoadProgressBar.Value == pdfLoadProgressBar.Maximum)
					return;

				if (pdfLoadProgressBar.InfiniteOperationActive)
					pdfLoadProgressBar.StopInfiniteProgress();

				// The value is clamped at Maximum. For example, with Maximum 1000, Value 900 and
				// read 300 the value becomes 1000, and the bar switches to infinite progress until
				// the load handlers stop it.
				pdfLoadProgressBar.Value = Math.Min(pdfLoadProgressBar.Value + read, pdfLoadProgressBar.Maximum);

				if (pdfLoadProgressBar.Value == pdfLoadProgressBar.Maximum)
				{
					pdfLoadProgressBar.StartInfiniteProgress();
				}
			}));
		}

		private void PdfControl_Error(object sender, RenriVel.UI.Controls.ErrorEventArgs e)
		{
			// An error that carries a URL is dropped when it belongs to an older file. An error
			// without a URL is always shown.
			if (e is PdfEmbed.IUrlScopedEventArgs urlScoped)
			{
				var url = urlScoped.Url;
				if (url != currentUrl)
					return;
			}

			pdfLoadProgressBar.StopInfiniteProgress();
			pdfLoadProgressBar.Visible = false;
			pdfLoadFailedLabel.Visible = true;
		}

		private void printToPdf()
		{
			// Without a source browser nothing is rendered, and the current preview stays as it
			// is.
			if (baseWebBrowser?.Browser == null)
				return;

			pdfLoadFailedLabel.Visible = false;
			pdfLoadProgressBar.Value = 0;
			// Maximum stays 0 and the bar runs in infinite mode until load sets the maximum to the
			// file length.
			pdfLoadProgressBar.Maximum = 0;
			pdfLoadProgressBar.StartInfiniteProgress();
			pdfLoadProgressBar.Visible = true;

			pendingPreviewTableLayoutPanelEx.Visible = true;

			var callback = new PrintPreviewCallback();
			callback.PdfFinished += (sender, e) =>
			{
				load();
			};

			// Every render gets a fresh random file name, so currentUrl changes and events from
			// the previous file no longer match.
			filePath = TemporaryFilesManager.GetTemporaryFileName(Path.GetFileNameWithoutExtension(Path.GetRandomFileName()) + ".pdf", false);
			printToPdf(filePath, callback);
		}

		private void printToPdf(string path, PrintPreviewCallback callback = null)
		{
			callback ??= new PrintPreviewCallback();

			static CefRange PrintPagesRangeFromPageRange(RenriVel.Printing.PageRange r)
				=> new() { From = r.StartPage ?? 0, To = r.EndPage ?? 0 };

			var cefRanges = GetSelectedPageRanges()
				.Select(PrintPagesRangeFromPageRange)
				.ToArray();
			// The printer name travels in the callback's Options dictionary.
			callback.Options["PrinterName"] = PrinterSettings.PrinterName;
			using (CefBrowserHost host = baseWebBrowser?.Browser?.GetHost())
			{
				CefPdfPrintSettings settings = getSettings();
				host?.PrintToPdf(path, settings, callback);
			}
		}

		private void PrintingDidFinish(bool ok, bool useSystemDialog)
		{
			// An error is shown only for a failed silent print outside macOS. Every other result
			// closes the form with OK, including a failed print through the system dialog.
			if (!ok && !useSystemDialog && !OperatingSystem.IsMacOS())
			{
				ShowPrintError(null);
				return;
			}

			DialogResult = DialogResult.OK;
		}

		private void CurrentPageDidChange(object sender, RenriVel.UI.Controls.IntEventArgs args)
		{
			SetPage(args.Value);
		}

		private void PageCountDidChange(object sender, RenriVel.UI.Controls.IntEventArgs args)
		{
			// Pages are numbered from 1 up to the reported count.
			SetPageCount(1, args.Value);
		}

		private void PdfEmbed_PdfViewerContentLoaded(object sender, PdfEmbed.StrEventArgs e)
		{
			// Events for files other than the newest return here, before the print button is
			// enabled and before any file is deleted.
			if (new Uri(e.Url).AbsolutePath != currentUrl)
				return;

			if (shouldReenablePrintButton)
				stripButton_Print.Enabled = true;

			if(e.Value == "success")
			{
				pendingPreviewTableLayoutPanelEx.Visible = false;
				pdfLoadProgressBar.StopInfiniteProgress();

				// The post-increment means only the first successful load sets fitToWidth. Later
				// loads keep the user's zoom, which OnZoomChanged applies again.
				if (pdfLoadCount++ == 0)
				{
					SetZoom("fitToWidth");
				}

				OnZoomChanged();
			}
			else
			{
				pdfLoadProgressBar.Visible = false;
				pdfLoadProgressBar.StopInfiniteProgress();

				pdfLoadFailedLabel.Visible = true;
			}

			// The temporary file is deleted in the background whether the load succeeded or
			// failed. Deletion errors are swallowed.
			Task.Run(()=> 
			{
				try
				{
					File.Delete(filePath);
				}
				catch
				{
				}
			});
		}

		private void PdfDidLoad(object sender, EventArgs args)
		{
			pendingPreviewTableLayoutPanelEx.Visible = false;
			pdfLoadProgressBar.StopInfiniteProgress();

			if (pdfLoadCount++ == 0)
			{
				SetZoom("fitToWidth");
			}

			OnZoomChanged();
		}

		protected override void OnPageChanged(int pageIndex)
		{
			base.OnPageChanged(pageIndex);

			pdfControl.SetCurrentPage(pageIndex);
		}

		protected override void OnChanged()
		{
			if (Suspended)
			{
				onChangedRaisedWhileSuspended = true;
				return;
			}

			base.OnChanged();

			// Suspended is checked again after base.OnChanged, so a suspension that begins there
			// skips the render.
			if (!Suspended)
			{
				printToPdf();
			}
		}

		protected override void OnChangedPrintView()
		{
			if (Suspended)
				return;

			if (GetPrintView() is IBrowserPrintView printView)
			{
				// OnChanged is passed as the completion callback, so the preview is rendered again
				// once RefreshMessage reports back. Only an IBrowserPrintView gets here.
				itemPrinter?.RefreshMessage(baseWebBrowser, printView, (webBrowser, createdMail, somethingSelected) => OnChanged());
			}
		}

		public override void Resume()
		{
			base.Resume();

			// Any number of changes made while suspended lead to a single render here, once the
			// form is no longer suspended.
			if (!Suspended && onChangedRaisedWhileSuspended)
			{
				onChangedRaisedWhileSuspended = false;

				OnChanged();
			}
		}

		protected override void OnPrint()
		{
			base.OnPrint();

			// The settings are saved before printing, so OnLoad reads them back the next time a
			// preview opens.
			MailPrintSettings.SavePrintSettings(getSettings());

			// Prints from the preview control when it is a CefWebBrowserEx, and from the source
			// browser otherwise.
			Print(pdfControl as CefWebBrowserEx ?? baseWebBrowser);
		}

		protected override void OnPrintSystem()
		{
			base.OnPrintSystem();

			MailPrintSettings.SavePrintSettings(getSettings());

			Print(pdfControl as CefWebBrowserEx ?? baseWebBrowser, useSystemDialog: true);
		}

		protected void Print(CefWebBrowserEx browser, bool useSystemDialog = false)
		{
			if (browser?.Browser == null)
				return;

			try
			{
				static CefRange PrintPagesRangeFromPageRange(RenriVel.Printing.PageRange r)
					=> new() { From = r.StartPage ?? 0, To = r.EndPage ?? 0 };

				var callback = new PrintCallback((ok) => PrintingDidFinish(ok, useSystemDialog), getSettings());
				var cefRanges = GetSelectedPageRanges()
					.Select(PrintPagesRangeFromPageRange)
					.ToArray();
				callback.Options["Copies"] = PrinterSettings.Copies;
				using (CefBrowserHost host = browser.Browser.GetHost())
				{
					CefDictionaryValue settings = CefDictionaryValue.Create();
					// Silent printing with copies, collation and device name is requested only
					// when the system dialog is not used. With the dialog, the settings dictionary
					// stays empty.
					if (!useSystemDialog)
					{
						settings.SetBool("silent", true);
						settings.SetInt("copies", (int)PrinterSettings.Copies);
						settings.SetBool("collate", PrinterSettings.Collate);
						settings.SetString("deviceName", PrinterSettings.PrinterName);
					}

					host?.PrintWithSettings(settings, callback);
				}
			}
			catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or System.Drawing.Printing.InvalidPrinterException)
			{
				// Win32 errors and invalid-printer errors are reported silently and then shown to
				// the user. Any other exception propagates.
				Program.ErrorReporterFactory.Create().ReportException(ex, ReporterMode.Silent);
				ShowPrintError(ex);
			}
		}

		protected override void OnSaveToPdf()
		{
			base.OnSaveToPdf();

			using (var dlg = new SaveFileDialog())
			{
				var dir = CommonSettings.LastSaveDirectory;
				// The default name comes from PageCaption, or from "message" when the caption is
				// empty. For example, the caption "Tasks" gives "Tasks.pdf".
				var name = PathUtils.CreateValidFilename((string.IsNullOrEmpty(PageCaption) ? "message" : PageCaption) + ".pdf");
				dlg.InitialDirectory = dir;
				dlg.FileName = name;
				dlg.DefaultExt = Path.GetExtension(name);
				dlg.Filter = string.Format("{0} (*.pdf)|*.pdf", Resources.Printing_base.PDFFile);
				dlg.RestoreDirectory = true;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					CommonSettings.LastSaveDirectory = dlg.FileName;
					try
					{
						// Called without a callback, the PDF is written straight to the chosen
						// path, and the preview is not reloaded.
						printToPdf(dlg.FileName);
						return;
					}
					catch (SystemException ex)
					{
						RenriVel.Common.UI.MessageBox.Show(this, string.Format(Resources.UI.Mail.ErrorWhenSavingMessage, name, ex.Message), Resources.UI.Mail.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
		}

		/// <summary>
		/// Passes CEF's print-finished result to the delegate given at construction.
		/// </summary>
		private class PrintCallback : CefPrintCallback
		{
			public delegate void Callback(bool ok);

			private Callback callback;

			public CefPdfPrintSettings Settings { get; private set; }
			public Dictionary<string, object> Options { get; set; } = new Dictionary<string, object>();

			public PrintCallback(Callback callback, CefPdfPrintSettings settings)
			{
				this.callback = callback;
				this.Settings = settings;
			}

			protected override void OnPrintFinished(bool ok)
			{
				callback?.Invoke(ok);
			}

		}

		/// <summary>
		/// Raises PdfFinished whatever the outcome. If the file was not written, load's catch shows
		/// the failure label.
		/// </summary>
		private class PrintPreviewCallback : CefPdfPrintCallback
		{
			public event EventHandler PdfFinished;

			protected override void OnPdfPrintFinished(string path, bool ok)
			{
				PdfFinished?.Invoke(this, EventArgs.Empty);
			}

			public Dictionary<string, object> Options { get; set; } = new Dictionary<string, object>();
		}

		private CefPdfPrintSettings getSettings()
		{
			// Starts from the printer defaults and then overrides them with the form's options.
			var settings = BrowserPrinter.GetDefaultPdfPrintSettings();

			settings.Landscape = IsLandscape;

			settings.DisplayHeaderFooter = ShowHeaderFooter;
			settings.PrintBackground = PrintBackgroundGraphics;

			settings.SelectionOnly = PrintSelection;

			var pageRanges = GetSelectedPageRanges();
			if(pageRanges.Any())
			{
				// Single-page ranges collapse to one number. For example, ranges 1–1 and 3–5 give
				// "1,3-5".
				settings.PageRanges = string.Join(",", pageRanges.Select((r) =>
				{
					if(r.StartPage == r.EndPage)
					{
						return $"{r.StartPage}";
					}

					return $"{r.StartPage}-{r.EndPage}";
				}));
			}

			// Margins and paper size come from the printer's default page settings, divided by
			// 100. A margin of 75 becomes 0.75 and a paper width of 850 becomes 8.5. If reading
			// them throws, the defaults are kept.
			try
			{
				
				var defaultPageSettings = PrinterSettings.DefaultPageSettings;

				settings.MarginType = CefPdfPrintMarginType.Custom;
				settings.MarginLeft = defaultPageSettings.Margins.Left / 100f;
				settings.MarginRight = defaultPageSettings.Margins.Right / 100f;
				settings.MarginTop = defaultPageSettings.Margins.Top / 100f;
				settings.MarginBottom = defaultPageSettings.Margins.Bottom / 100f;

				settings.PaperWidth = defaultPageSettings.PaperSize.Width / 100f;
				settings.PaperHeight = defaultPageSettings.PaperSize.Height / 100f;
			}
			catch (Exception)
			{
			}

			return settings;
		}

		/// <summary>
		/// Derived forms supply the view. A null view makes OnChangedPrintView do nothing.
		/// </summary>
		protected virtual IPrintView GetPrintView()
		{
			return null;
		}

		/// <summary>
		/// Static because it runs in the base-constructor argument, before the instance exists.
		/// </summary>
		private static Control GetPdfControl()
		{
			var pdfEmbed = new PdfEmbed();
			return pdfEmbed.AsControl();
		}
	}
}
