/*
 * Lays out a print preview form. The given preview control fills a container panel, and a
 * right-docked, scrolling column holds buttons, combo boxes, page fields and check boxes, many of
 * them hidden until a derived window turns them on through the ...Visible and Show... properties.
 * Each user action goes to a virtual hook that does nothing here, and the style combo's hook is
 * skipped while Suspend calls outnumber Resume calls. Combo entries are Option objects that pair a
 * shown text with a tag, so callers set and read choices by tag. Typed page ranges are parsed on
 * request against the page count last given to SetPageCount.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Printing;
using RenriVel.Resources;

namespace RenriVel.UI.Forms.PrintingForms
{
	/// <summary>
	/// The print preview window: the preview fills the window; beside it stand the printer's
	/// options (style, sort, zoom, pages, orientation, header and footer, background, selection)
	/// and the buttons to print, to print through the system's dialog and to save as PDF. Derived
	/// windows fill the preview and react to the options through the On... methods; while
	/// suspended, they hold back their rebuilds.
	/// </summary>
	public class FormPrintPreviewBase : BorderlessBaseForm
	{
		private readonly ComboBox comboStyle;
		private readonly ComboBox comboSort;
		private readonly ComboBox comboZoom;
		private readonly TextBox textPages;
		private readonly Label labelPages;
		private readonly Label labelPage;
		private readonly Label labelSort;
		private readonly CheckBox checkLandscape;
		private readonly CheckBox checkHeaderFooter;
		private readonly CheckBox checkBackground;
		private readonly CheckBox checkSelection;
		private readonly Button buttonSettings;
		private readonly Button buttonSystemPrint;
		private readonly Button buttonSaveToPdf;
		private readonly FlowLayoutPanel panelOptions;

		/// <summary>
		/// Holds the preview control; ExtraPadding sets this panel's padding, which shows as room
		/// around the preview.
		/// </summary>
		protected readonly Panel panel_PreviewContainer;
		protected readonly Button stripButton_Print;

		/// <summary>
		/// Kept in the same order as comboStyle's items, so an index found here is also the combo
		/// index that SetStyle selects.
		/// </summary>
		private List<StyleOption> styleOptions = new List<StyleOption>();
		/// <summary>
		/// Counts nested Suspend calls; Suspended stays true until every Suspend has had its
		/// Resume.
		/// </summary>
		private int suspendCount;
		/// <summary>
		/// The last page given to SetPageCount, never below zero; it closes open-ended page ranges
		/// and fills the "Page x of y" text.
		/// </summary>
		private int pageCount;
		private Padding extraPadding;

		/// <summary>
		/// Without a preview control of its own, a plain panel fills the preview area.
		/// </summary>
		public FormPrintPreviewBase()
			: this(new Panel())
		{
		}

		public FormPrintPreviewBase(Control previewControl)
		{
			Text = "Print preview";
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(900, 640);

			PreviewControl = previewControl;
			previewControl.Dock = DockStyle.Fill;
			// The preview fills an inner panel, so padding on that panel leaves space around the
			// preview without resizing the form.
			panel_PreviewContainer = new Panel { Dock = DockStyle.Fill };
			panel_PreviewContainer.Controls.Add(previewControl);

			// Controls flow top to bottom in one column without wrapping, and the panel scrolls
			// when they don't fit.
			panelOptions = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 220, FlowDirection = FlowDirection.TopDown, WrapContents = false, Padding = new Padding(8), AutoScroll = true };

			stripButton_Print = new Button { Text = "Print", Width = 190 };
			buttonSystemPrint = new Button { Text = "Print with system dialog…", Width = 190 };
			buttonSaveToPdf = new Button { Text = Printing_base.PDFFile, Width = 190, Visible = false };
			comboStyle = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 190, Visible = false };
			labelSort = new Label { Text = "Sort", AutoSize = true, Visible = false };
			comboSort = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 190, Visible = false };
			comboZoom = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 190 };
			labelPages = new Label { AutoSize = true };
			labelPage = new Label { AutoSize = true };
			textPages = new TextBox { Width = 190 };
			checkLandscape = new CheckBox { Text = "Landscape", AutoSize = true };
			checkHeaderFooter = new CheckBox { Text = "Header and footer", AutoSize = true, Visible = false };
			checkBackground = new CheckBox { Text = "Background graphics", AutoSize = true, Visible = false };
			checkSelection = new CheckBox { Text = "Selection only", AutoSize = true, Visible = false };
			buttonSettings = new Button { Text = "Settings…", Width = 190, Visible = false };

			panelOptions.Controls.AddRange(new Control[]
			{
				stripButton_Print, buttonSystemPrint, buttonSaveToPdf, comboStyle, labelSort, comboSort, comboZoom,
				labelPage, labelPages, textPages, checkLandscape, checkHeaderFooter, checkBackground, checkSelection, buttonSettings
			});

			// The fill panel is added before the right-docked one; WinForms docks the later-added
			// control first, so the options column takes its 220 pixels and the preview fills what
			// remains.
			Controls.Add(panel_PreviewContainer);
			Controls.Add(panelOptions);

			stripButton_Print.Click += (s, e) => OnPrint();
			buttonSystemPrint.Click += (s, e) => OnPrintSystem();
			buttonSaveToPdf.Click += (s, e) => OnSaveToPdf();
			buttonSettings.Click += (s, e) => OnPrintSettingsNeeded();
			// Only the style change honours Suspended here; the other options call their hooks at
			// once and leave the check to the derived window.
			comboStyle.SelectedIndexChanged += (s, e) => { if (!Suspended) OnChangedPrintView(); };
			comboSort.SelectedIndexChanged += (s, e) => OnChanged();
			comboZoom.SelectedIndexChanged += (s, e) => OnZoomChanged();
			// The page range is applied when the box loses focus, not on each keystroke.
			textPages.Leave += (s, e) => OnChanged();
			checkLandscape.CheckedChanged += (s, e) =>
			{
				// The orientation goes into the printer's default page settings before OnChanged,
				// so the rebuilt preview already sees it.
				PrinterSettings.DefaultPageSettings.Landscape = checkLandscape.Checked;
				OnChanged();
			};
			checkHeaderFooter.CheckedChanged += (s, e) => OnChanged();
			checkBackground.CheckedChanged += (s, e) => OnChanged();
			checkSelection.CheckedChanged += (s, e) => OnChanged();
		}

		/// <summary>
		/// The control that shows the preview.
		/// </summary>
		protected Control PreviewControl { get; }

		/// <summary>
		/// The printer the printout goes to and its page settings.
		/// </summary>
		public PrinterSettings PrinterSettings { get; } = new PrinterSettings();

		/// <summary>
		/// Room added around the preview.
		/// </summary>
		protected Padding ExtraPadding
		{
			get => extraPadding;
			set
			{
				extraPadding = value;
				panel_PreviewContainer.Padding = value;
			}
		}

		public Margins PageMargins
		{
			get => PrinterSettings.DefaultPageSettings.Margins;
			set
			{
				PrinterSettings.DefaultPageSettings.Margins = value;
				// Setting the margins rebuilds the preview like any other option change.
				OnChanged();
			}
		}

		public bool IsLandscape
		{
			get => checkLandscape.Checked;
			set => checkLandscape.Checked = value;
		}

		public bool ShowHeaderFooter
		{
			get => checkHeaderFooter.Checked;
			set => checkHeaderFooter.Checked = value;
		}

		public bool ShowHeaderFooterVisible
		{
			get => checkHeaderFooter.Visible;
			set => checkHeaderFooter.Visible = value;
		}

		public bool PrintBackgroundGraphics
		{
			get => checkBackground.Checked;
			set => checkBackground.Checked = value;
		}

		public bool PrintBackgroundGraphicsVisible
		{
			get => checkBackground.Visible;
			set => checkBackground.Visible = value;
		}

		public bool PrintSelection
		{
			get => checkSelection.Checked;
			set => checkSelection.Checked = value;
		}

		public bool PrintSelectionVisible
		{
			get => checkSelection.Visible;
			set => checkSelection.Visible = value;
		}

		public bool PrintSelectionEnabled
		{
			get => checkSelection.Enabled;
			set => checkSelection.Enabled = value;
		}

		public bool PageRangeSelectionVisible
		{
			get => textPages.Visible;
			// The label and the text box show and hide together, while the getter reads only the
			// text box.
			set => labelPages.Visible = textPages.Visible = value;
		}

		public bool SaveAsPdfVisible
		{
			get => buttonSaveToPdf.Visible;
			set => buttonSaveToPdf.Visible = value;
		}

		public bool ShowSort
		{
			get => comboSort.Visible;
			set => labelSort.Visible = comboSort.Visible = value;
		}

		/// <summary>
		/// Whether the printer's own settings (a dialog of the derived window) are offered.
		/// </summary>
		public bool ShowPrintSettings
		{
			get => buttonSettings.Visible;
			set => buttonSettings.Visible = value;
		}

		public bool Suspended => suspendCount > 0;

		/// <summary>
		/// Holds back the rebuilds while several options are set.
		/// </summary>
		public void Suspend()
		{
			suspendCount++;
		}

		public virtual void Resume()
		{
			// An extra Resume is ignored, so the counter never goes below zero.
			if (suspendCount > 0)
				suspendCount--;
		}

		public void SetZoomOptions(List<Tuple<string, object>> options)
		{
			SetOptions(comboZoom, options);
		}

		public void SetZoom(object tag)
		{
			SelectOption(comboZoom, tag);
		}

		public object GetZoom()
		{
			return (comboZoom.SelectedItem as Option)?.Tag;
		}

		public void SetSortOptions(List<Tuple<string, object>> options)
		{
			SetOptions(comboSort, options);
		}

		public object GetSort()
		{
			return (comboSort.SelectedItem as Option)?.Tag;
		}

		public void SetStyleOptions(List<Tuple<string, object>> options)
		{
			// Each tuple becomes a StyleOption, and the combo entry's tag is that StyleOption, not
			// the tuple's own tag; GetStyle relies on this.
			styleOptions = options.Select(o => new StyleOption(o.Item1, o.Item2)).ToList();
			comboStyle.Items.Clear();
			foreach (StyleOption option in styleOptions)
				comboStyle.Items.Add(new Option(option.Name, option));
			// A single style needs no choice, so the combo shows only when there are two styles or
			// more.
			comboStyle.Visible = styleOptions.Count > 1;
			// When no item is selected, the first style is chosen; this can raise the style hook
			// unless the form is suspended.
			if (comboStyle.Items.Count > 0 && comboStyle.SelectedIndex < 0)
				comboStyle.SelectedIndex = 0;
		}

		public void SetStyle(string tag)
		{
			// The tag is compared with Equals, so strings match by value; an unknown tag leaves
			// the selection as it is.
			int index = styleOptions.FindIndex(o => Equals(o.Tag, tag));
			if (index >= 0)
				comboStyle.SelectedIndex = index;
		}

		public StyleOption GetStyle()
		{
			return (comboStyle.SelectedItem as Option)?.Tag as StyleOption;
		}

		/// <summary>
		/// Shows which pages there are; the page range starts as all of them.
		/// </summary>
		public void SetPageCount(int firstPage, int lastPage)
		{
			// A negative last page counts as no pages, while the label still shows the numbers as
			// given.
			pageCount = Math.Max(lastPage, 0);
			labelPages.Text = $"Pages ({firstPage}-{lastPage})";
		}

		/// <summary>
		/// Shows the page the preview is on.
		/// </summary>
		public void SetPage(int page)
		{
			labelPage.Text = $"Page {page} of {pageCount}";
		}

		/// <summary>
		/// The pages the user asked for (from 1): "1-3, 5" gives 1, 2, 3 and 5; empty gives all.
		/// </summary>
		public IEnumerable<int> GetSelectedPages()
		{
			// An open start means page 1 and an open end means the last page: with 5 pages, "3-"
			// gives 3, 4, 5 and "-2" gives 1, 2.
			foreach (PageRange range in GetSelectedPageRanges())
			{
				int start = range.StartPage ?? 1;
				int end = range.EndPage ?? pageCount;
				for (int page = start; page <= end; page++)
					yield return page;
			}
		}

		public IEnumerable<PageRange> GetSelectedPageRanges()
		{
			string text = textPages.Text?.Trim() ?? string.Empty;
			// An empty box means every page. With no known page count the end stays open, and
			// GetSelectedPages then closes it at zero and yields nothing.
			if (text.Length == 0)
				return new[] { new PageRange(1, pageCount > 0 ? pageCount : (int?)null) };

			var ranges = new List<PageRange>();
			// Commas and semicolons separate parts, so "1-3; 5" gives the ranges 1 to 3 and 5 to
			// 5. A single part that isn't a number is skipped, and so is a part with two or more
			// dashes, while an unreadable bound of a two-part range stays open.
			foreach (string part in text.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] bounds = part.Split('-');
				if (bounds.Length == 1 && int.TryParse(bounds[0].Trim(), out int single))
				{
					ranges.Add(new PageRange(single, single));
				}
				else if (bounds.Length == 2)
				{
					int? from = int.TryParse(bounds[0].Trim(), out int f) ? f : (int?)null;
					int? to = int.TryParse(bounds[1].Trim(), out int t) ? t : (int?)null;
					ranges.Add(new PageRange(from, to));
				}
			}

			return ranges;
		}

		/// <summary>
		/// Tells the user that printing failed.
		/// </summary>
		protected void ShowPrintError(Exception exception)
		{
			// Without an exception or its message, the resource text for a failed print to the
			// printer is shown.
			RenriVel.Common.UI.MessageBox.Show(this, exception?.Message ?? Printing_base.CannotPrintToPrinter, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// The hooks below do nothing here; a derived window overrides the ones its options and
		/// buttons need.
		/// </summary>
		protected virtual void OnPrint()
		{
		}

		protected virtual void OnPrintSystem()
		{
		}

		protected virtual void OnSaveToPdf()
		{
		}

		/// <summary>
		/// An option changed; the preview is built again.
		/// </summary>
		protected virtual void OnChanged()
		{
		}

		/// <summary>
		/// Another style was chosen; the view is made anew.
		/// </summary>
		protected virtual void OnChangedPrintView()
		{
			// By default a new style is handled like any other option change.
			OnChanged();
		}

		protected virtual void OnPageChanged(int pageIndex)
		{
		}

		protected virtual void OnZoomChanged()
		{
		}

		protected virtual void OnPrintSettingsNeeded()
		{
		}

		/// <summary>
		/// Replaces the items without selecting one; SelectOption or the user picks one afterwards.
		/// </summary>
		private static void SetOptions(ComboBox comboBox, List<Tuple<string, object>> options)
		{
			comboBox.Items.Clear();
			foreach (var option in options)
				comboBox.Items.Add(new Option(option.Item1, option.Item2));
		}

		private static void SelectOption(ComboBox comboBox, object tag)
		{
			// The first item with an equal tag is selected; if nothing matches, the combo stays as
			// it was.
			for (int i = 0; i < comboBox.Items.Count; i++)
			{
				if (Equals((comboBox.Items[i] as Option)?.Tag, tag))
				{
					comboBox.SelectedIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// A combo box item: the box shows ToString, so the user sees Text while code reads Tag.
		/// </summary>
		private sealed class Option
		{
			public Option(string text, object tag)
			{
				Text = text;
				Tag = tag;
			}

			public string Text { get; }

			public object Tag { get; }

			public override string ToString() => Text;
		}
	}
}
