/*
 * Manages the program's template collection in a dialog: a grid lists each template wrapped as a
 * UITemplate, and a CEF browser shows a preview of the selected one. A change of selection
 * re-registers the template's inline attachments and loads about:blank; the LoadEnd handler then
 * writes the selected template into the browser, so the preview is always drawn on a fresh blank
 * page. Creating, editing, importing and deleting all change Program.Templates, rebuild the grid
 * through RefreshList and set WasChanged. Moving a row up or down reorders only the grid's list
 * and renumbers Priority from top to bottom. A nested dialog exports the selected templates as QR
 * codes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.TaskDialog;
using RenriVel.Common.UI.Themes;
using RenriVel.Exporters.Settings;
using RenriVel.HtmlConversion;
using RenriVel.Import.Msg;
using RenriVel.Mail;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.RestoreState;
using RenriVel.Settings;
using RenriVel.Storage.Application.Template;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;
using Xilium.CefGlue.WindowsForms;
using LoadEndEventArgs = Xilium.CefGlue.WindowsForms.LoadEndEventArgs;
using MessageBox = RenriVel.Common.UI.MessageBox;
using TaskDialog = RenriVel.Common.UI.TaskDialog.TaskDialog;
using ResourcesUI = RenriVel.Resources.UI;
using RenriVel.UI.Controls;

namespace RenriVel.UI.Forms
{
	public class formTemplates : BorderlessBaseFormWithToolbar
	{
		/// <summary>
		/// The template whose attachments are held by loadedInlineContent; the selection handler
		/// compares against it so that selecting the same template again does not register its
		/// attachments a second time.
		/// </summary>
		private Template lastSelectedTemplate;
		/// <summary>
		/// Handle returned by MsgProtocol.AddContent for one template's attachments; it is disposed
		/// before each replacement and on close, so at most one set is registered at a time.
		/// </summary>
		private IDisposable loadedInlineContent;

		private IContainer components;
		private LabelEx labelTemplates;
		private LabelEx labelTemplatePreview;
		private ControlDataGrid controlDataGridTemplates;
		private TableLayoutPanelEx tableLayoutPanel1;
		private CefWebBrowserEx cefWebBrowserEx;
		private RealPosition realPosition1;
		private DoubleBufferPanel doubleBufferPanel1;
		private DoubleBufferPanel doubleBufferPanel2;
		private ControlToolStripButton stripButton_Import;
		private ControlToolStripButton stripButton_Delete;
		private ControlToolStripButton stripButton_SaveAs;
		private ControlToolStripButton stripButton_QRExport;
		private ControlToolStripButton stripButton_Edit;
		private ControlMainToolStripButton stripButton_MoveUp;
		private ControlMainToolStripButton stripButton_MoveDown;

		/// <summary>
		/// Set to true after an edit, a new template, an import or a deletion succeeds, so the
		/// caller can check it once the dialog has closed.
		/// </summary>
		public bool WasChanged { get; private set; }

		/// <summary>
		/// The grid's data source, rebuilt from Program.Templates on every RefreshList and
		/// reordered in place by the move buttons.
		/// </summary>
		private readonly BindableList<UITemplate> templates = new();

		public formTemplates()
		{
			InitializeComponent();

			stripButton_ActionButton.ImageList = MultiResImageResources.New;

			stripButton_Import.ImageList = MultiResImageResources.Import;
			stripButton_SaveAs.ImageList = MultiResImageResources.Save;
			stripButton_QRExport.ImageList = MultiResImageResources.QRCodeTransparent;
			stripButton_Edit.ImageList = MultiResImageResources.Edit;
			stripButton_Delete.ImageList = MultiResImageResources.Trash;
			stripButton_MoveUp.ImageList = MultiResImageResources.Up;
			stripButton_MoveDown.ImageList = MultiResImageResources.Down;

			// The designer gives the move buttons ImageAndText; at runtime they start disabled and
			// image-only until UpdateUpDownButtons enables them.
			if (!UIUtils.DesignMode)
			{
				stripButton_MoveUp.Enabled = false;
				stripButton_MoveUp.Style = ButtonDisplayStyle.Image;
				stripButton_MoveDown.Enabled = false;
				stripButton_MoveDown.Style = ButtonDisplayStyle.Image;
			}

			var nameColumn = new DataGridColumn("name", 50)
			{
				MayContainEmoji = true,
			};
			nameColumn.SetBinding<UITemplate>(item => item.Name);
			controlDataGridTemplates.Columns.Add(nameColumn);

			// The row font follows each item's IsReadOnly value, with bold as the highlighted
			// style, so read-only templates stand apart from editable ones.
			controlDataGridTemplates.UseBindingFontSelection = true;
			controlDataGridTemplates.BindingFontSelectionProperty = nameof(UITemplate.IsReadOnly);
			controlDataGridTemplates.HighlightedFontStyle = FontStyleEx.Bold;

			if (!UIUtils.DesignMode)
			{
				cefWebBrowserEx.DefaultBackColor = ThemeManager.Instance.GetActiveTheme(this).MailBackground;

				if (!FormQRExport.QRExportAvailable)
				{
					stripButton_QRExport.Visibility = ToolStripItemVisibility.Hide;
				}
			}

			// LoadEnd drives InsertTemplate, and that is where the preview content is actually
			// written.
			cefWebBrowserEx.DocumentChange += CefWebBrowserEx_DocumentChange;
			cefWebBrowserEx.BeforeBrowse += CefWebBrowserEx_BeforeBrowse;
			cefWebBrowserEx.LoadEnd += CefWebBrowserEx_LoadEnd;
		}

		/// <summary>
		/// Ctrl+A selects every row, while both Escape and Enter close the form; the browser's
		/// KeyDown handler also routes keys through here.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			var e = new KeyEventArgs(keyData);

			if (keyData.IsSelectAll())
			{
				controlDataGridTemplates.SelectAll();
				return true;
			}

			if (e.KeyCode == Keys.Escape)
			{
				Close();
				return true;
			}
			else if (e.KeyCode == Keys.Enter)
			{
				Close();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Selection is not kept across the rebuild, so callers restore it afterwards through
		/// RefreshItem or SelectedIndices. Edit, Save As and QR export are enabled only while at
		/// least one template exists.
		/// </summary>
		private void RefreshList()
		{
			controlDataGridTemplates.BeginUpdate();
			templates.Clear();

			foreach (var t in Program.Templates)
			{
				templates.Add(new UITemplate(t));
			}
			templates.Sort();

			controlDataGridTemplates.SetDataSource(templates);
			controlDataGridTemplates.EndUpdate();

			stripButton_Edit.Enabled = stripButton_SaveAs.Enabled = stripButton_QRExport.Enabled = templates.Count > 0;

			UpdateUpDownButtons();
		}

		/// <summary>
		/// Selects the first row whose Name matches and re-registers that template's attachments;
		/// with inlineContentOnly it stops before applying the template to the browser. If no name
		/// matches, nothing changes.
		/// </summary>
		private void RefreshItem(string name, bool inlineContentOnly = false)
		{
			foreach (var t in templates)
			{
				if (t.Name == name)
				{
					controlDataGridTemplates.SelectedItems = new List<object>() { t };

					loadedInlineContent?.Dispose();
					loadedInlineContent = InternetProtocol.MsgProtocol.AddContent(t.Template.ContentAttachments);

					if (inlineContentOnly)
					{
						break;
					}

					t.Template.ApplyAll(cefWebBrowserEx);
					break;
				}
			}
		}

		/// <summary>
		/// Read-only templates only get an information message. Otherwise the editor opens modally,
		/// and on OK the list is rebuilt and the row is found again by the edited name, falling
		/// back to the name from before the edit when the editor has no Template.
		/// </summary>
		private void Modify(UITemplate temp)
		{
			if (temp.IsReadOnly)
			{
				MessageBox.Show(this, ResourcesUI.Forms.TemplateIsNotAllowedToModify, ResourcesUI.Controls_base.Edit,
					MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			var originalName = temp.Template.Name;

			var edit_temp = new formEditTemplate(temp.Template);
			edit_temp.ShowDialog(this);

			// On cancel the list is not rebuilt; only the attachment registration is redone for
			// that template.
			if (edit_temp.DialogResult == DialogResult.OK)
			{
				RefreshList();

				RefreshItem(edit_temp.Template?.Name ?? originalName);
				WasChanged = true;
			}
			else
			{
				// Important: inlineContentOnly = true
				RefreshItem(edit_temp.Template?.Name ?? originalName, true);
			}

			edit_temp.Dispose();
		}

		/// <summary>
		/// Read-only entries are dropped first, and a notice appears if any were dropped. For
		/// example, with three selected and one read-only, the user sees the notice and then a
		/// prompt for two templates. Ticking "don't ask again" clears AskBeforeDeletingTemplate,
		/// but only when the answer is Yes.
		/// </summary>
		private void Remove(IReadOnlyList<UITemplate> templates)
		{
			if (templates.Count == 0)
			{
				return;
			}

			var filteredTemplates = templates.Where(t => !t.IsReadOnly).ToList();

			if (filteredTemplates.Count < templates.Count)
			{
				MessageBox.Show(this, ResourcesUI.Forms.TemplateIsNotAllowedToRemove,
					ResourcesUI.Controls_base.Remove, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			if (filteredTemplates.Count == 0)
			{
				return;
			}

			if (Program.Settings.AskBeforeDeletingTemplate)
			{
				var td = new TaskDialog()
				{
					Content = filteredTemplates.Count == 1
						? string.Format(ResourcesUI.Forms.AreYouSureYouWantToDelete3, filteredTemplates[0].Name) //value
						: string.Format(ResourcesUI.Forms.AreYouSureYouWantToDeleteTemplates, filteredTemplates.Count), //multi value
					MainIcon = MessageBoxIcon.Question,
					WindowTitle = ResourcesUI.Controls_base.Delete,
					CommonButtons = TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No,
					DefaultButton = (int)DialogResult.Yes,
					VerificationFlagChecked = false,
					VerificationText = ResourcesUI.Controls_base.DontAskMeAgain
				};

				if (td.Show(this) != (int)DialogResult.Yes)
				{
					return;
				}

				Program.Settings.AskBeforeDeletingTemplate = !(td.VerificationFlagChecked);
			}

			// The position is recorded before removal so the selection can land on the same row
			// afterwards. Deleting row 4 of five leaves four rows, and row Math.Min(4, 3) = 3 is
			// selected.
			var firstIndex = controlDataGridTemplates.FocusedIndex;
			if (firstIndex < 0 && controlDataGridTemplates.SelectedItemsCount > 0)
			{
				firstIndex = controlDataGridTemplates.SelectedIndices.First();
			}

			foreach (var t in filteredTemplates)
			{
				// If a removed template owns the registered attachments, they are released and the
				// cached template is cleared, so a later selection registers them again.
				if (lastSelectedTemplate != null && lastSelectedTemplate == t.Template)
				{
					lastSelectedTemplate = null;
					loadedInlineContent?.Dispose();
					loadedInlineContent = null;
				}

				Program.Templates.Remove(t.Template);
				// The preview is cleared because the displayed template may be one that is being
				// deleted.
				cefWebBrowserEx.SetDocumentHtml("");
				this.templates.Remove(t);
				WasChanged = true;
			}

			RefreshList();

			if (firstIndex >= 0 && this.templates.Count > 0)
			{
				controlDataGridTemplates.SelectedIndices = new int[] { Math.Min(firstIndex, this.templates.Count - 1) };
			}
		}

		/// <summary>
		/// The list is filled before SelectFirst so there is a row to select. The one-pixel padding
		/// leaves room for the border that the panel Paint handlers draw around the grid and the
		/// browser.
		/// </summary>
		private void formTemplates_Load(object sender, EventArgs e)
		{
			RefreshList();

			if (!UIUtils.DesignMode)
			{
				doubleBufferPanel1.Padding = new Padding(1);
				doubleBufferPanel2.Padding = new Padding(1);
			}

			controlDataGridTemplates.SelectFirst();
			ActiveControl = controlDataGridTemplates;
		}

		/// <summary>
		/// Only the key code is passed on, without modifier bits, so Escape or Enter pressed in the
		/// preview closes the form.
		/// </summary>
		private void cefWebBrowserEx_KeyDown(object sender, KeyEventArgs e)
		{
			if (ProcessDialogKey(e.KeyCode))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Runs on every document change: emoticons are replaced when the setting asks for it, and
		/// then the editor-response CSS is appended.
		/// </summary>
		private void CefWebBrowserEx_DocumentChange(object sender, CefWebBrowserEx.DocumentChangeEventArgs e)
		{
			if (Program.Settings.ReplaceEmoticonsOnRead)
			{
				Program.EmoticonManager.ReplaceEmoticons(cefWebBrowserEx, cefWebBrowserEx.Browser.GetMainFrame().EnsureNotNull());
			}

			MailCss.AppendCss(cefWebBrowserEx, MailCssType.EditorResponse);
		}

		/// <summary>
		/// The navigation is cancelled whenever HandleBrowseAction returns true.
		/// </summary>
		private void CefWebBrowserEx_BeforeBrowse(object sender, BrowseEventArgs e)
		{
			e.Cancel = CommonOperations.HandleBrowseAction(cefWebBrowserEx, e);
		}

		private void CefWebBrowserEx_LoadEnd(object sender, LoadEndEventArgs e)
		{
			InsertTemplate();
		}

		/// <summary>
		/// Delete removes every selected row; Enter edits only the first selected row, because the
		/// loop breaks after one call.
		/// </summary>
		private void controlDataGridTemplates_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode.Compat() == Keys.Delete)
			{
				Remove(controlDataGridTemplates.SelectedItems.OfType<UITemplate>().ToList());
			}
			else if (e.KeyCode == Keys.Enter)
			{
				foreach (UITemplate t in controlDataGridTemplates.SelectedItems)
				{
					Modify(t);
					break;
				}
			}
		}

		/// <summary>
		/// Marking Enter as an input key lets it reach KeyDown as a normal key instead of going to
		/// ProcessDialogKey, which would close the form.
		/// </summary>
		private void controlDataGridTemplates_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.IsInputKey = true;
			}
		}

		private void controlDataGridTemplates_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
		{
			Modify((UITemplate)e.BoundObject.EnsureNotNull());
		}

		/// <summary>
		/// Attachments are swapped only when the selected template differs from the cached one, and
		/// set to null when nothing is selected. The blank page is loaded in every case, so LoadEnd
		/// redraws the preview even when the selection stays the same.
		/// </summary>
		private void controlDataGridTemplates_SelectedIndicesChanged(object sender, EventArgs e)
		{
			var t = (controlDataGridTemplates.SelectedItems.FirstOrDefault() as UITemplate)?.Template;

			if (t != lastSelectedTemplate)
			{
				loadedInlineContent?.Dispose();

				if (t != null)
				{
					loadedInlineContent = InternetProtocol.MsgProtocol.AddContent(t.ContentAttachments);
				}
				else
				{
					loadedInlineContent = null;
				}

				lastSelectedTemplate = t;
			}

			cefWebBrowserEx.Load("about:blank");

			stripButton_Delete.Enabled = controlDataGridTemplates.SelectedItemsCount > 0;
			UpdateUpDownButtons();
		}

		protected override void OnClosed(EventArgs e)
		{
			loadedInlineContent?.Dispose();
			base.OnClosed(e);
		}

		/// <summary>
		/// Only the first selected template is shown. An empty body is replaced by sample text, and
		/// in a dark theme the contrast check runs only if the page defines that function.
		/// </summary>
		private void InsertTemplate()
		{
			foreach (UITemplate t in controlDataGridTemplates.SelectedItems)
			{
				t.Template.ApplyAll(cefWebBrowserEx);

				if (string.IsNullOrEmpty(t.Template.Body))
				{
					cefWebBrowserEx.SetInnerHtml(ResourcesUI.Forms.SampleText);
				}

				if (ColorCache.Shared.IsDarkTheme)
				{
					cefWebBrowserEx.ExecuteJavaScript(
						"if (typeof (checkContrastOfTextAndBackground) !== 'undefined') checkContrastOfTextAndBackground();");
				}

				break;
			}
		}

		private void doubleBufferPanel2_Paint(object sender, PaintEventArgs e)
		{
			CommonPaintUtils.DrawControlRectangle(e.Graphics, cefWebBrowserEx);
		}

		private void doubleBufferPanel1_Paint(object sender, PaintEventArgs e)
		{
			CommonPaintUtils.DrawControlRectangle(e.Graphics, controlDataGridTemplates);
		}

		/// <summary>
		/// The new template is selected by its name once the rebuilt list contains it.
		/// </summary>
		private void StripButton_New_Click(object sender, EventArgs e)
		{
			var template = new formEditTemplate();
			template.ShowDialog(this);

			if (template.DialogResult == DialogResult.OK)
			{
				RefreshList();
				RefreshItem(template.Template?.Name);
				WasChanged = true;
			}

			template.Dispose();
		}

		/// <summary>
		/// Each chosen file is parsed according to the type GetItemType reports; files of any other
		/// type leave template null and are skipped. Any exception stops the loop for the remaining
		/// files and shows the error message.
		/// </summary>
		private void StripButton_Import_Click(object sender, EventArgs e)
		{
			try
			{
				var dlg_open = new OpenFileDialog
				{
					DefaultExt = "emlt",
					Filter = $"{ResourcesUI.Mail.TemplateFile} (*.emlt)|*.emlt|" +
							 $"{ResourcesUI.Mail.TemplateFile} (*.oft)|*.oft|" +
							 $"{ResourcesUI.Forms.HTMLFile} (*.htm, *.html)|*.htm;*.html",
					CheckFileExists = true,
					Multiselect = true
				};

				if (dlg_open.ShowDialog(this) == DialogResult.OK)
				{
					foreach (var filename in dlg_open.FileNames)
					{
						var open_type = UIUtils.GetItemType(filename);

						using var f = File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read | FileShare.Delete);

						Template template = null;
						if (open_type == UIUtils.FileItemType.Template)
						{
							template = new MailParser(f).FromMail();

						}
						else if (open_type == UIUtils.FileItemType.OutlookTemplate)
						{
							template = new RenriVel.Importers.Msg.MsgParser(f).FromMail();
						}
						else if (open_type == UIUtils.FileItemType.Html)
						{
							using var encStream = new HtmlFilterStream(f);
							template = encStream.FromHtml(Path.GetFileNameWithoutExtension(filename));
						}

						if (template != null)
						{
							// duplicate check
							var name = template.Name;

							// The suffix is always added to the imported name, not to the previous
							// try: if "Reply" and "Reply_1" both exist, the result is "Reply_2".
							int index = 1;
							while (Program.Templates.Where(t => t.Name == name).Any())
							{
								name = $"{template.Name}_{index}";
								index++;
							}

							template.Name = name;

							Program.Templates.Add(template);
						}
					}

					RefreshList();
					WasChanged = true;
				}

				dlg_open.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ResourcesUI.Forms.ErrorWhenOpeningFile + ex.Message,
					ResourcesUI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// One selected template goes to SaveTemplateAs; several go together to SaveTemplatesAs.
		/// </summary>
		private void StripButton_SaveAs_Click(object sender, EventArgs e)
		{
			var temp = controlDataGridTemplates.SelectedItems.Cast<UITemplate>();
			if (!temp.Any())
			{
				return;
			}

			// Single Template
			if (temp.Count() == 1)
			{
				CommonOperations.SaveTemplateAs(this, temp.First().Template);
				return;
			}

			// Multiple Templates
			CommonOperations.SaveTemplatesAs(this, temp.Select(t => t.Template));
		}

		/// <summary>
		/// The dialog receives the Template objects behind the selected rows.
		/// </summary>
		private void StripButton_QRExport_Click(object sender, EventArgs e)
		{
			var templates = controlDataGridTemplates.SelectedItems.Cast<UITemplate>().Select(t => t.Template).ToList();
			if (templates.Count == 0)
			{
				return;
			}

			using var dialog = new FormTemplatesQRExport(templates);
			dialog.ShowDialog(this);
		}

		private void StripButton_Delete_Click(object sender, EventArgs e)
		{
			Remove(controlDataGridTemplates.SelectedItems.Cast<UITemplate>().ToList());
		}

		private void stripButton_Edit_Click(object sender, EventArgs e)
		{
			if (controlDataGridTemplates.FocusedItem is UITemplate t)
			{
				Modify(t);
			}
		}

		/// <summary>
		/// Both buttons need more than one template and at most one selected row. Up also needs an
		/// index above 0, and down needs one below Count-1. When exactly one row is selected but
		/// none has focus, the selected index is used instead. For example, with three templates
		/// and index 2, up is enabled and down is disabled.
		/// </summary>
		private void UpdateUpDownButtons()
		{
			int count = controlDataGridTemplates.SelectedItemsCount;
			var focusedIndex = controlDataGridTemplates.FocusedIndex;

			if (count == 1 && focusedIndex < 0)
			{
				focusedIndex = controlDataGridTemplates.SelectedIndices.First();
			}

			stripButton_MoveUp.Enabled = templates.Count > 1 && focusedIndex > 0 && count <= 1;
			stripButton_MoveDown.Enabled = templates.Count > 1 && focusedIndex >= 0 && focusedIndex < templates.Count - 1 && count <= 1;
		}

		private void controlDataGridTemplates_FocusedIndexChanged(object sender,
			DataGridFocusedIndexChangedEventArgs e)
		{
			UpdateUpDownButtons();
		}

		/// <summary>
		/// The row moves up by one, then Priority is renumbered so the top row gets Count and the
		/// bottom row gets 1; three rows get 3, 2 and 1. The moved row is focused and selected
		/// again, and focus goes back to the grid.
		/// </summary>
		private void stripButton_MoveUp_Click(object sender, EventArgs e)
		{
			if (controlDataGridTemplates.SelectedItemsCount == 1)
			{
				var t = controlDataGridTemplates.SelectedItems.First() as UITemplate;
				if (t != null)
				{
					var index = controlDataGridTemplates.SelectedIndices.First();
					if (index > 0)
					{
						controlDataGridTemplates.BeginUpdate();
						templates.RemoveAt(index);
						templates.Insert(index - 1, t);

						for (int i = 0; i < templates.Count; i++)
						{
							templates[i].Priority = templates.Count - i;
						}

						controlDataGridTemplates.FocusedIndex = index - 1;
						controlDataGridTemplates.SelectedRows.Clear();
						controlDataGridTemplates.SelectedRows.Add(index - 1);
						controlDataGridTemplates.EndUpdate();
						controlDataGridTemplates.EnsureVisible();
					}
				}
			}

			controlDataGridTemplates.Select();
		}

		/// <summary>
		/// Mirrors the move-up handler, moving the single selected row one place down and
		/// renumbering Priority the same way.
		/// </summary>
		private void stripButton_MoveDown_Click(object sender, EventArgs e)
		{
			if (controlDataGridTemplates.SelectedItemsCount == 1)
			{
				var t = controlDataGridTemplates.SelectedItems.First() as UITemplate;
				if (t != null)
				{
					var index = controlDataGridTemplates.SelectedIndices.First();
					if (index >= 0 && index < templates.Count - 1)
					{
						controlDataGridTemplates.BeginUpdate();
						templates.RemoveAt(index);
						templates.Insert(index + 1, t);

						for (int i = 0; i < templates.Count; i++)
						{
							templates[i].Priority = templates.Count - i;
						}

						controlDataGridTemplates.FocusedIndex = index + 1;
						controlDataGridTemplates.SelectedRows.Clear();
						controlDataGridTemplates.SelectedRows.Add(index + 1);
						controlDataGridTemplates.EndUpdate();
						controlDataGridTemplates.EnsureVisible();
					}
				}
			}

			controlDataGridTemplates.Select();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer

		/// <summary>
		/// Builds the layout: each toolbar button is added to both Controls and Items of
		/// toolStrip_Center, the grid and browser sit inside bordered panels, and realPosition1
		/// restores the window location.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			var resources = new ComponentResourceManager(typeof(formTemplates));
			tableLayoutPanel1 = new TableLayoutPanelEx();
			labelTemplates = new LabelEx();
			doubleBufferPanel1 = new DoubleBufferPanel();
			controlDataGridTemplates = new ControlDataGrid();
			labelTemplatePreview = new LabelEx();
			doubleBufferPanel2 = new DoubleBufferPanel();
			cefWebBrowserEx = new CefWebBrowserEx();
			realPosition1 = new RealPosition(components);
			stripButton_Import = new ControlToolStripButton();
			stripButton_SaveAs = new ControlToolStripButton();
			stripButton_QRExport = new ControlToolStripButton();
			stripButton_Edit = new ControlToolStripButton();
			stripButton_Delete = new ControlToolStripButton();
			stripButton_MoveUp = new ControlMainToolStripButton();
			stripButton_MoveDown = new ControlMainToolStripButton();
			toolStrip_Center.SuspendLayout();
			panel_Content.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			doubleBufferPanel1.SuspendLayout();
			doubleBufferPanel2.SuspendLayout();
			((ISupportInitialize)realPosition1).BeginInit();
			((ISupportInitialize)this).BeginInit();
			SuspendLayout();
			// 
			// stripButton_ActionButton
			// 
			resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
			stripButton_ActionButton.Click += StripButton_New_Click;
			// 
			// toolStrip_Center
			// 
			toolStrip_Center.Controls.Add(stripButton_Import);
			toolStrip_Center.Controls.Add(stripButton_SaveAs);
			toolStrip_Center.Controls.Add(stripButton_QRExport);
			toolStrip_Center.Controls.Add(stripButton_Edit);
			toolStrip_Center.Controls.Add(stripButton_Delete);
			toolStrip_Center.Controls.Add(stripButton_MoveUp);
			toolStrip_Center.Controls.Add(stripButton_MoveDown);
			toolStrip_Center.Items.Add(stripButton_Import);
			toolStrip_Center.Items.Add(stripButton_SaveAs);
			toolStrip_Center.Items.Add(stripButton_QRExport);
			toolStrip_Center.Items.Add(stripButton_Edit);
			toolStrip_Center.Items.Add(stripButton_Delete);
			toolStrip_Center.Items.Add(stripButton_MoveUp);
			toolStrip_Center.Items.Add(stripButton_MoveDown);
			toolStrip_Center.ItemsWithoutTextPadding = new Padding(5);
			resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
			// 
			// panel_Content
			// 
			panel_Content.Controls.Add(tableLayoutPanel1);
			resources.ApplyResources(panel_Content, "panel_Content");
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(labelTemplates, 0, 0);
			tableLayoutPanel1.Controls.Add(doubleBufferPanel1, 1, 0);
			tableLayoutPanel1.Controls.Add(labelTemplatePreview, 0, 3);
			tableLayoutPanel1.Controls.Add(doubleBufferPanel2, 1, 3);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// labelTemplates
			// 
			resources.ApplyResources(labelTemplates, "labelTemplates");
			labelTemplates.Name = "labelTemplates";
			// 
			// doubleBufferPanel1
			// 
			doubleBufferPanel1.Controls.Add(controlDataGridTemplates);
			resources.ApplyResources(doubleBufferPanel1, "doubleBufferPanel1");
			doubleBufferPanel1.Name = "doubleBufferPanel1";
			doubleBufferPanel1.Paint += doubleBufferPanel1_Paint;
			// 
			// controlDataGridTemplates
			// 
			controlDataGridTemplates.AllowRoundedCorners = false;
			controlDataGridTemplates.AutomaticallyResizeColumnsToFit = true;
			controlDataGridTemplates.ContentTooltipMode = ControlDataGrid.ToolTipMode.ForLongTextsOnly;
			resources.ApplyResources(controlDataGridTemplates, "controlDataGridTemplates");
			controlDataGridTemplates.MultiSelect = true;
			controlDataGridTemplates.Name = "controlDataGridTemplates";
			controlDataGridTemplates.ShowColumnHeader = false;
			controlDataGridTemplates.UseRoundCorners = false;
			controlDataGridTemplates.FullRowSelect = true;
			controlDataGridTemplates.FocusedIndexChanged += controlDataGridTemplates_FocusedIndexChanged;
			controlDataGridTemplates.SelectedIndicesChanged += controlDataGridTemplates_SelectedIndicesChanged;
			controlDataGridTemplates.CellDoubleClicked += controlDataGridTemplates_CellDoubleClicked;
			controlDataGridTemplates.KeyDown += controlDataGridTemplates_KeyDown;
			controlDataGridTemplates.PreviewKeyDown += controlDataGridTemplates_PreviewKeyDown;
			// 
			// labelTemplatePreview
			// 
			resources.ApplyResources(labelTemplatePreview, "labelTemplatePreview");
			labelTemplatePreview.Name = "labelTemplatePreview";
			// 
			// doubleBufferPanel2
			// 
			doubleBufferPanel2.Controls.Add(cefWebBrowserEx);
			resources.ApplyResources(doubleBufferPanel2, "doubleBufferPanel2");
			doubleBufferPanel2.Name = "doubleBufferPanel2";
			doubleBufferPanel2.Paint += doubleBufferPanel2_Paint;
			// 
			// cefWebBrowserEx
			// 
			resources.ApplyResources(cefWebBrowserEx, "cefWebBrowserEx");
			cefWebBrowserEx.Name = "cefWebBrowserEx";
			cefWebBrowserEx.ChangeColorsWhenDark = true;
			cefWebBrowserEx.KeyDown += cefWebBrowserEx_KeyDown;
			// 
			// realPosition1
			// 
			realPosition1.Parent = this;
			// 
			// stripButton_Import
			// 
			resources.ApplyResources(stripButton_Import, "stripButton_Import");
			stripButton_Import.Name = "stripButton_Import";
			stripButton_Import.Click += StripButton_Import_Click;
			// 
			// stripButton_SaveAs
			// 
			resources.ApplyResources(stripButton_SaveAs, "stripButton_SaveAs");
			stripButton_SaveAs.Name = "stripButton_SaveAs";
			stripButton_SaveAs.Click += StripButton_SaveAs_Click;
			// 
			// stripButton_QRExport
			// 
			resources.ApplyResources(stripButton_QRExport, "stripButton_QRExport");
			stripButton_QRExport.Name = "stripButton_QRExport";
			stripButton_QRExport.Click += StripButton_QRExport_Click;
			// 
			// stripButton_Edit
			// 
			resources.ApplyResources(stripButton_Edit, "stripButton_Edit");
			stripButton_Edit.Name = "stripButton_Edit";
			stripButton_Edit.Click += stripButton_Edit_Click;
			// 
			// stripButton_Delete
			// 
			resources.ApplyResources(stripButton_Delete, "stripButton_Delete");
			stripButton_Delete.Name = "stripButton_Delete";
			stripButton_Delete.Click += StripButton_Delete_Click;
			// 
			// stripButton_MoveUp
			// 
			resources.ApplyResources(stripButton_MoveUp, "stripButton_MoveUp");
			stripButton_MoveUp.Name = "stripButton_MoveUp";
			stripButton_MoveUp.Style = ButtonDisplayStyle.ImageAndText;
			stripButton_MoveUp.Click += stripButton_MoveUp_Click;
			// 
			// stripButton_MoveDown
			// 
			resources.ApplyResources(stripButton_MoveDown, "stripButton_MoveDown");
			stripButton_MoveDown.Name = "stripButton_MoveDown";
			stripButton_MoveDown.Style = ButtonDisplayStyle.ImageAndText;
			stripButton_MoveDown.Click += stripButton_MoveDown_Click;
			// 
			// formTemplates
			// 
			resources.ApplyResources(this, "$this");
			MinimizeBox = false;
			Name = "formTemplates";
			realPosition1.SetRestoreLocation(this, true);
			ShowIcon = false;
			ShowInTaskbar = false;
			Load += formTemplates_Load;
			toolStrip_Center.ResumeLayout(false);
			toolStrip_Center.PerformLayout();
			panel_Content.ResumeLayout(false);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			doubleBufferPanel1.ResumeLayout(false);
			doubleBufferPanel2.ResumeLayout(false);
			((ISupportInitialize)realPosition1).EndInit();
			((ISupportInitialize)this).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		#region FormTemplatesQRExport

		/// <summary>
		/// The generic QR export dialog with its own title and description, plus a checkbox,
		/// checked by default, that decides whether template uses are included.
		/// </summary>
		private class FormTemplatesQRExport : FormQRExport
		{
			private readonly List<Template> templates;
			private readonly ControlCheckBox checkIncludeUses;

			/// <summary>
			/// Builds the extra option and texts; the public constructor chains here and then
			/// stores the template list.
			/// </summary>
			private FormTemplatesQRExport() : base()
			{
				checkIncludeUses = new ControlCheckBox
				{
					Checked = true,
					Text = QRCodeExport.Templates_IncludeUsesOption
				};

				labelCaption.Text = QRCodeExport.Templates_Title;
				labelDescription.Text = QRCodeExport.Templates_Description;
				panelOptions.Controls.Add(checkIncludeUses);
			}

			public FormTemplatesQRExport(List<Template> templates) : this()
			{
				this.templates = templates;
			}

			/// <summary>
			/// Exports a copy of the given templates only, leaves signatures out, and includes
			/// template uses according to the checkbox.
			/// </summary>
			protected override SettingsExport GetExporter()
			{
				return new SettingsExport
				{
					ExplicitTemplates = templates.ToList(),
					ExportSignaturesAndTemplates = ExportSet.ReferencedByAccountsOnly,
					IncludeSignatures = false,
					IncludeTemplates = true,
					IncludeTemplateUses = checkIncludeUses.Checked,
				};
			}
		}
		#endregion
	}
}
