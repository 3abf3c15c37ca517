/*
 * Shows a dialog that lists the bundled HTML snippet files from a resource folder chosen by
 * snippet type, previews the focused file in an embedded browser and returns the choice as a
 * Snippet. On load, file names become display names, which are sorted and bound to the grid, and
 * the first row is selected. The form closes if licensing restricts the feature. Previews wait
 * until the browser reports it is created, then the focus handler is replayed so the current row
 * shows. Add or a double-click sets DialogResult to OK, and callers then read SelectedSnippet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Licensing.Restrictions;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Data;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Mail;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Forms
{
	class FormSnippetLibrary : BorderlessBaseForm
	{
		/// <summary>
		/// Focus changes that arrive before this is set are ignored, and browser_BrowserCreated
		/// replays the handler to catch up.
		/// </summary>
		private bool browserCreated = false;
		/// <summary>
		/// Not cached: each read rereads the focused row's file from disk, and it is null when
		/// nothing is focused.
		/// </summary>
		public Snippet SelectedSnippet
		{
			get
			{
				return GetSnippetFromSelection();
			}
		}

		/// <summary>
		/// Stays QuickText only for the private constructor; the public one overwrites it.
		/// </summary>
		private readonly SnippetType snippetType = SnippetType.QuickText;

		private FormSnippetLibrary()
		{
			InitializeComponent();

			if (!UIUtils.DesignMode)
			{
				doubleBufferPanel1.Padding = new Padding(1);
				browser.DefaultBackColor = ThemeManager.Instance.GetActiveTheme(this).MailBackground;
			}

			browser.ZoomInKeys = CommonUIUtils.ZoomInKeys;
			browser.ZoomOutKeys = CommonUIUtils.ZoomOutKeys;
			browser.ZoomOriginalKeys = CommonUIUtils.ZoomResetKeys;

			browser.BrowserCreated += browser_BrowserCreated;
			browser.BeforeBrowse += browser_BeforeBrowse;
		}

		private void browser_BrowserCreated(object sender, EventArgs e)
		{
			browserCreated = true;

			if (!UIUtils.DesignMode)
			{
				// Replays the focus change so the row selected during Load is rendered once HTML
				// can be set.
				datagrid_QuickTexts_FocusedIndexChanged(this, new DataGridFocusedIndexChangedEventArgs(FocusedIndexChangedOrigin.Internal));
			}
		}

		private void browser_BeforeBrowse(object sender, Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs e)
		{
			// Navigation is cancelled whenever the shared handler returns true.
			e.Cancel = CommonOperations.HandleBrowseAction(browser, e);
		}

		public FormSnippetLibrary(SnippetType snippetType) : this()
		{
			this.snippetType = snippetType;
			this.Text = snippetType == SnippetType.QuickText ? Resources.UI.Forms.QuickTextLibrary : Resources.UI.Forms.SignatureLibrary;
		}

		private void FormSnippetLibrary_Load(object sender, EventArgs e)
		{
			var nameColumn = new DataGridColumn(Resources.UI.Forms.Name, 100);
			nameColumn.SetBinding<UIFile>(item => item.Name, (item, value) => item.Name = value as string ?? string.Empty);
			this.datagrid_QuickTexts.Columns.Add(nameColumn);

			// The folder name is relative to Program.ResourcePath, and each snippet type has its
			// own folder.
			string folderName = this.snippetType == SnippetType.QuickText ? "QuickTextLibrary" : "SignatureLibrary";

			var di = System.IO.Directory.GetFiles(Path.Combine(Program.ResourcePath, folderName));
			List<UIFile> newFiles = new List<UIFile>();

			foreach (var file in di.Where(f => f.EndsWith(".html")))
			{
				// For example, "Thanks--Best_Regards.html" becomes "Thanks - Best Regards".
				string name = Path.GetFileNameWithoutExtension(file).Replace("--", " - ").Replace("_", " ");
				newFiles.Add(new UIFile(name, file));
			}

			// Orders rows with UIFile.CompareTo, so the grid is sorted by display name.
			newFiles.Sort();

			this.datagrid_QuickTexts.SetDataSource<UIFile>(new Collections.BindableList<UIFile>(newFiles), null);
			this.datagrid_QuickTexts.SelectFirst();

			// Checked after binding, so a restricted user still sees the list briefly before the
			// form closes itself.
			if (Program.LicensingManager.IsFeatureRestricted(this, this.snippetType == SnippetType.Signature ? FeatureRestriction.RestrictedFeature.SignatureLibrary : FeatureRestriction.RestrictedFeature.QuickTextLibrary, true))
			{
				this.Close();
			}
		}

		private void datagrid_QuickTexts_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
		{
			if (!browserCreated)
			{
				return;
			}

			var content = GetFocusedContent();

			if (content != null)
			{
				if (Program.Settings.ReplaceEmoticonsOnRead)
				{
					// Emoticon substitution depends on the form's scale factor and only touches
					// the preview copy.
					content = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(content, this.GetScaleFactor());
				}

				this.browser.SetDocumentHtml(content);
			}

			// Runs even when content is null, so the browser keeps its styling.
			MailCss.AppendCss(browser, MailCssType.GenericContentStyle);
		}

		string GetFocusedContent()
		{
			UIFile selection = this.datagrid_QuickTexts.FocusedItem as UIFile;

			if (selection == null)
			{
				return default;
			}

			// Reads the path captured at load, and I/O errors are not caught here.
			return System.IO.File.ReadAllText(selection.RelativePath);
		}

		private void doubleBufferPanel1_Paint(object sender, PaintEventArgs e)
		{
			CommonPaintUtils.DrawControlRectangle(e.Graphics, browser);
		}

		private void button_Add_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.Close();
		}

		private Snippet GetSnippetFromSelection()
		{
			var content = this.GetFocusedContent();

			if (content != null)
			{
				// The grid's display name becomes the snippet name, falling back to "Snippet", and
				// the file's HTML becomes the content.
				return new Snippet(this.snippetType, ((datagrid_QuickTexts.FocusedItem as UIFile)?.Name ?? "Snippet"), 0, true, content, string.Empty, null, null, null, null, 0, DataSource.Local);
			}

			return default;
		}

		private void button_Close_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void datagrid_QuickTexts_CellDoubleClicked(object sender, Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs e)
		{
			// A double-click behaves exactly like pressing Add.
			button_Add_Click(this, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormSnippetLibrary));
			this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
			this.splitContainer = new RenriVel.UI.Controls.SplitContainerEx(this.components);
			this.datagrid_QuickTexts = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
			this.browser = new RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
			this.button_Add = new RenriVel.Common.UI.Controls.ControlButton();
			this.button_Close = new RenriVel.Common.UI.Controls.ControlButton();
			this.doubleBufferPanel1 = new RenriVel.UI.Controls.DoubleBufferPanel();
			this.tableLayoutPanelEx1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.doubleBufferPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// tableLayoutPanelEx1
			// 
			resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
			this.tableLayoutPanelEx1.Controls.Add(this.splitContainer, 0, 0);
			this.tableLayoutPanelEx1.Controls.Add(this.button_Add, 1, 1);
			this.tableLayoutPanelEx1.Controls.Add(this.button_Close, 2, 1);
			this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
			this.tableLayoutPanelEx1.SetColumnSpan(this.splitContainer, 3);
			// 
			// splitContainer
			// 
			resources.ApplyResources(this.splitContainer, "splitContainer");
			this.splitContainer.Name = "splitContainer";
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.datagrid_QuickTexts);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.doubleBufferPanel1);
			// 
			// datagrid_QuickTexts
			// 
			this.datagrid_QuickTexts.AutomaticallyResizeColumnsToFit = true;
			this.datagrid_QuickTexts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.datagrid_QuickTexts, "datagrid_QuickTexts");
			this.datagrid_QuickTexts.FullRowSelect = true;
			this.datagrid_QuickTexts.Name = "datagrid_QuickTexts";
			this.datagrid_QuickTexts.ShowColumnHeader = false;
			this.datagrid_QuickTexts.FocusedIndexChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(this.datagrid_QuickTexts_FocusedIndexChanged);
			this.datagrid_QuickTexts.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.datagrid_QuickTexts_CellDoubleClicked);
			// 
			// browser
			// 
			resources.ApplyResources(this.browser, "browser");
			this.browser.Name = "browser";
			// 
			// button_Add
			// 
			resources.ApplyResources(this.button_Add, "button_Add");
			this.button_Add.IsHighlighted = true;
			this.button_Add.Name = "button_Add";
			this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
			// 
			// button_Close
			// 
			resources.ApplyResources(this.button_Close, "button_Close");
			this.button_Close.Name = "button_Close";
			this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
			// 
			// doubleBufferPanel1
			// 
			this.doubleBufferPanel1.Controls.Add(this.browser);
			resources.ApplyResources(this.doubleBufferPanel1, "doubleBufferPanel1");
			this.doubleBufferPanel1.Name = "doubleBufferPanel1";
			this.doubleBufferPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.doubleBufferPanel1_Paint);
			// 
			// FormSnippetLibrary
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tableLayoutPanelEx1);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormSnippetLibrary";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.FormSnippetLibrary_Load);
			this.tableLayoutPanelEx1.ResumeLayout(false);
			this.tableLayoutPanelEx1.PerformLayout();
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
			this.splitContainer.ResumeLayout(false);
			this.doubleBufferPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.ComponentModel.IContainer components;
		private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
		private RenriVel.UI.Controls.SplitContainerEx splitContainer;
		private RenriVel.Common.UI.Controls.ControlButton button_Add;
		private RenriVel.Common.UI.Controls.ControlButton button_Close;
		private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid datagrid_QuickTexts;
		private RenriVel.Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx browser;
		private RenriVel.UI.Controls.DoubleBufferPanel doubleBufferPanel1;

		/// <summary>
		/// Pairs a display name with the file path found at load. In CompareTo, a non-UIFile sorts
		/// before this item.
		/// </summary>
		private class UIFile : IComparable
		{
			public UIFile(string name, string relativePath)
			{
				this.Name = name;
				this.RelativePath = relativePath;
			}

			public string Name { get; set; }
			public string RelativePath { get; set; }

			public int CompareTo(object obj)
			{
				if (obj is not UIFile file)
					return 1;

				return this.Name.CompareTo(file.Name);
			}
		}
	}
}
