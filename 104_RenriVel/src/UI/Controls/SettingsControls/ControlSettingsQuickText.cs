using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.CefWebBrowserEx;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Themes;
using RenriVel.Resources;
using RenriVel.Resources.UI;
using RenriVel.Storage.Application.Snippet;
using RenriVel.Storage.Snippet.Data;
using RenriVel.UI.Forms;
using RenriVel.UI.Mail;

namespace RenriVel.UI.Controls.SettingsControls
{
    /// <summary>
    /// Settings page listing quick texts with an HTML preview. It has nothing to save itself,
    /// because editing and deleting write straight to Program.Snippets.
    /// </summary>
    public class ControlSettingsQuickText : ControlSettingsBase
    {
        #region Private Fields

        /// <summary>
        /// This is the grid's data source. It is cleared and refilled in place rather than
        /// replaced, so the grid keeps the same list instance.
        /// </summary>
        private readonly BindableList<UISnippet> quickTexts = new BindableList<UISnippet>();

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlSettingsQuickText"/> class.
        /// </summary>
        public ControlSettingsQuickText()
        {
            // InitializeComponent must run first because the browser control set below is created
            // there.
            InitializeComponent();

            // Subscribe events
            ThemeManager.Instance.ThemeChanged += Instance_ThemeChanged;

            // Check if in design mode
            if (!UIUtils.DesignMode)
            {
                // Set background color based on theme
                this.cefWebBrowserEx.DefaultBackColor = ThemeManager.Instance.GetActiveTheme(this).MailBackground;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Releases the unmanaged resources used by the Control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // The theme handler is only unsubscribed when components exist; ThemeManager is a
            // singleton and would otherwise keep this control reachable.
            if (disposing && this.components != null)
            {
                // Unsubscribe events
                ThemeManager.Instance.ThemeChanged -= Instance_ThemeChanged;

                // Dispose components
                this.components.Dispose();
            }

            // Call base dispose method
            base.Dispose(disposing);
        }

        /// <summary>
        /// Occurs when active theme is changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void Instance_ThemeChanged(object sender, EventArgs e)
        {
            // Set control padding
            setPanelPadding();

            // Load blank page
            this.cefWebBrowserEx.Load("about:blank");
        }

        /// <summary>
        /// Loads the control data/settings.
        /// </summary>
        public override void LoadSettings()
        {
            // Call method
            LoadQuickTextSettings();
        }

        /// <summary>
        /// Saves the control data/settings.
        /// </summary>
        public override void SaveSettingsInternal()
        {
        }

        /// <summary>
        /// This method is called by the Control.Scale method and performs the actual work of sizing this control and its children. When overriding
        /// this method in a derived class, it is important to call the base class's implementation of ScaleControl to ensure proper operation of the
        /// control. In forms where scaling is not being explicitly set by the developer, this is called only when the user changes the Windows font
        /// size through the system control panel.
        /// </summary>
        /// <param name="factor">The Factor to apply to this control's current dimensions.</param>
        /// <param name="specified">The BoundsSpecified value that specifies the bounds of the control to use when defining its size and position.</param>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            // Columns are rebuilt after base scaling so their widths follow the new scale, and
            // padding is reset because the corner radius may have changed.
            base.ScaleControl(factor, specified);

            // Define columns
            defineQuickTextDatagridColumns();

            // Set control padding
            setPanelPadding();
        }

        /// <summary>
        /// Raises the <see cref="Control.Load" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            // Call base method
            base.OnLoad(e);

            // Check if in design mode
            if (!UIUtils.DesignMode)
            {
                // Define columns
                defineQuickTextDatagridColumns();

                // Set control padding
                setPanelPadding();
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Refreshes the quick text list.
        /// </summary>
        /// <summary>
        /// The first selected quick text; setting one selects the row of the same snippet (none
        /// when it is not listed).
        /// </summary>
        internal UISnippet? SelectedSnippet
        {
            get => controlDataGridQuickTexts.SelectedItems.OfType<UISnippet>().FirstOrDefault();
            set => controlDataGridQuickTexts.SelectedItems = quickTexts.Where(s => value != null && s.Snippet == value.Snippet).ToArray();
        }

        private void refreshQuickTextList()
        {
            // The grid is held in update mode while the list is cleared and refilled, so it does
            // not redraw for each added item. BeginUpdate and EndUpdate must stay paired.
            controlDataGridQuickTexts.BeginUpdate();

            // Each refresh creates new UISnippet wrappers, so earlier selected references no
            // longer match list items; callers reselect by name or by the snippet the dialog
            // returns.
            this.quickTexts.Clear();

            // Only quick texts are listed here, not other snippet types.
            foreach (Snippet snippet in Program.Snippets.QuickTexts)
            {
                this.quickTexts.Add(new UISnippet(snippet));
            }

            // Sorting happens before binding so the grid shows the list in UISnippet's own sort
            // order.
            this.quickTexts.Sort();

            // The data source is set again after refilling, so the grid rebinds to the new
            // contents.
            controlDataGridQuickTexts.SetDataSource(this.quickTexts);
            controlDataGridQuickTexts.EndUpdate();
        }

        /// <summary>
        /// Refreshes the quick text with the specified name.
        /// </summary>
        /// <param name="name">The name of the quick text.</param>
        private void refreshQuickText(string name)
        {
            // Loop items in the list
            foreach (UISnippet item in this.quickTexts)
            {
                // Check if this is requested item
                if (item.Name == name)
                {
                    // Set as selected
                    controlDataGridQuickTexts.SelectedItems = new List<object>
                    {
                        item
                    };

                    // Stop processing
                    return;
                }
            }
        }

        /// <summary>
        /// Modifies the quick text.
        /// </summary>
        /// <param name="sign">The quick text.</param>
        private void modifyQuickText(UISnippet sign)
        {
            // Check if it is possible to edit this
            if (!sign.Snippet.AllowEdit)
            {
                // Show information
                Common.UI.MessageBox.Show(this, RenriVel.Resources.UI.Forms.QuickTextIsNotAllowedToModify, Controls_base.Edit, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Stop processing
                return;
            }
            
            // Create form
            using (var form = new FormEditSnippet(sign.Snippet))
            {
                // Show form
                form.ShowDialog(this);

                // Check result
                if (form.DialogResult == DialogResult.OK)
                {
                    // Refresh list
                    refreshQuickTextList();

                    // Select quick text
                    refreshQuickText(form.Snippet.Name);
                }
            }
        }

        /// <summary>
        /// Sets the panel padding.
        /// </summary>
        private void setPanelPadding()
        {
            // Padding matches the grid's corner radius, with at least one pixel, so the browser
            // never covers the border painted by the panel.
            this.doubleBufferPanel2.Padding = new Padding(Math.Max(1, this.controlDataGridQuickTexts.RoundedCornerRadius));
        }

        /// <summary>
        /// Occurs when button for manage quick texts is clicked.
        /// </summary>
        /// <param name="sender">The button.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void button_ManageQuickTexts_Click(object sender, EventArgs e)
        {
            // Create form
            using (var form = new FormSnippets(SnippetType.QuickText))
            {
                // Set snippet to select
                form.SelectedSnippet = controlDataGridQuickTexts.SelectedItems.OfType<UISnippet>().FirstOrDefault();

                // Show form
                form.ShowDialog(this);

                // Refresh list
                refreshQuickTextList();

                // Check if nothing is selected
                if (controlDataGridQuickTexts.SelectedItemsCount == 0)
                {
                    // Get snippet
                    UISnippet snippet = form.SelectedSnippet;

                    // Check if snippet is found
                    if (snippet != null)
                    {
                        // Set selected item
                        controlDataGridQuickTexts.SelectedItems = new[] { snippet };
                    }

                    // Load blank page
                    this.cefWebBrowserEx.Load("about:blank");
                }
            }
        }

        /// <summary>
        /// Occurs before control processes key down.
        /// </summary>
        /// <param name="sender">The data grid.</param>
        /// <param name="e">The <see cref="PreviewKeyDownEventArgs"/> instance containing the event data.</param>
        private void controlDataGridQuickTexts_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Check if key is Return
            if (e.KeyCode == Keys.Enter)
            {
                // Set as input key
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Occurs when item in data grid is double clicked.
        /// </summary>
        /// <param name="sender">The data grid.</param>
        /// <param name="e">The clicked cell.</param>
        private void controlDataGridQuickTexts_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            // Edit item
            modifyQuickText((UISnippet)e.BoundObject.EnsureNotNull());
        }

        /// <summary>
        /// Occurs when selection in data grid is changed.
        /// </summary>
        /// <param name="sender">The data grid.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void controlDataGridQuickTexts_SelectedIndicesChanged(object sender, EventArgs e)
        {
            // Load blank page to force re-render
            this.cefWebBrowserEx.Load("about:blank");
        }

        /// <summary>
        /// Renders the preview from the first selected snippet only; the loop returns after one
        /// item, so with several rows selected only the first is shown, and with none the page
        /// stays blank. It runs from LoadEnd, so the snippet is injected after the blank page has
        /// finished loading rather than navigated to directly.
        /// </summary>
        private void InsertSnippet()
        {
            // Loop selected items
            foreach (UISnippet item in controlDataGridQuickTexts.SelectedItems)
            {
                // Insert style
                this.cefWebBrowserEx.InsertStyle(item.Snippet.Styles);

                // Define body
                string body = item.Snippet.Body;

                // Check if emoticons should be replaced
                if (Program.Settings.ReplaceEmoticonsOnRead)
                {
                    // Emoticon replacement uses the control's scale factor, so replacement images
                    // are sized for the current DPI of this control.
                    body = Program.EmoticonManager.ReplaceEmoticonsInHtmlFragment(body, this.GetScaleFactor());
                }

                // Set body
                this.cefWebBrowserEx.SetInnerHtml(body);

                // Stop processing
                return;
            }

        }

        /// <summary>
        /// Loads the quick text settings.
        /// </summary>
        private void LoadQuickTextSettings()
        {
            // Allow font changing per row
            controlDataGridQuickTexts.UseBindingFontSelection = true;
            // Rows whose IsReadonly property is true get the highlighted font style, which here is
            // italic.
            controlDataGridQuickTexts.BindingFontSelectionProperty = nameof(UISnippet.IsReadonly);
            // Italic is the style applied to the rows chosen by the property named above.
            controlDataGridQuickTexts.HighlightedFontStyle = FontStyleEx.Italic;

            // Refresh quick text list
            refreshQuickTextList();

            // Select first quick text
            controlDataGridQuickTexts.SelectFirst();
        }

        /// <summary>
        /// Defines the quick text data grid columns.
        /// </summary>
        private void defineQuickTextDatagridColumns()
        {
            // Clear current columns
            controlDataGridQuickTexts.Columns.Clear();

            // Create column
            DataGridColumn nameColumn = new DataGridColumn("name", 50);
            // The only column shows the snippet name; the column header is hidden in the designer
            // setup.
            nameColumn.SetBinding<UISnippet>(item => item.Name);

            // Add column
            controlDataGridQuickTexts.Columns.Add(nameColumn);
        }

        /// <summary>
        /// Occurs when panel requests painting.
        /// </summary>
        /// <param name="sender">The panel.</param>
        /// <param name="e">The <see cref="PaintEventArgs"/> instance containing the event data.</param>
        private void doubleBufferPanel2_Paint(object sender, PaintEventArgs e)
        {
            // The border colour is read from the active theme on each paint, so a theme change
            // only needs a repaint.
            using (var borderPen = new Pen(ThemeManager.Instance.GetActiveTheme(this).DarkLine))
            {
                // Define if rounded corners should be used
                int radius = controlDataGridQuickTexts.RoundedCornerRadius;

                // Define outer rectangle size
                Rectangle outerRect = this.doubleBufferPanel2.ClientRectangle;
                // Width and height are reduced by one because a pen drawn on the full client
                // rectangle would put its right and bottom edges outside the visible area.
                outerRect.Width--;
                outerRect.Height--;

                // Check if rounded
                if (radius > 0)
                {
                    // Get value if anti-alias is enabled
                    SmoothingMode originalMode = e.Graphics.SmoothingMode;

                    // Enable anti-aliasing
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                    // Draw border
                    ExtendedGraphics.DrawRoundRectangle(e.Graphics, borderPen, outerRect, radius);

                    // Restore old value
                    e.Graphics.SmoothingMode = originalMode;
                }
                else
                {
                    // Draw border
                    e.Graphics.DrawRectangle(borderPen, outerRect);
                }
            }
        }

        /// <summary>
        /// Occurs before a navigation occurs.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        private void CefWebBrowserEx_BeforeBrowse(object sender, BrowseEventArgs e)
        {
            // Handle action
            e.Cancel = CommonOperations.HandleBrowseAction(this.cefWebBrowserEx, e);
        }

        /// <summary>
        /// Occurs when load has ended.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event data.</param>
        private void cefWebBrowserEx_LoadEnd(object sender, Xilium.CefGlue.WindowsForms.LoadEndEventArgs e)
        {
            // Append style
            MailCss.AppendCss(this.cefWebBrowserEx, MailCssType.Transparent);

            // This runs after every load of about:blank, which is how selection changes, theme
            // changes and the manager dialog refresh the preview. The CSS is appended before the
            // snippet so the transparent mail styling is in place when the body is inserted.
            InsertSnippet();
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A Windows Message object.</param>
        /// <param name="keyData">The Keys constant that represents the pressed key.</param>
        /// <returns>true if the character was processed by the control; otherwise, false.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Check if Delete has been pressed
            if (keyData.Compat() == Keys.Delete)
            {
                // Remove item
                DeleteItem();

                // Prevent further processing
                return true;
            }

            // Keys other than Delete go to normal processing. Delete is consumed here even when
            // nothing is deleted.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Deletes the selected items.
        /// </summary>
        private void DeleteItem()
        {
            // Deletion falls back to the focused row when nothing is selected, so Delete still
            // acts on the row under the keyboard cursor.
            List<UISnippet> items = controlDataGridQuickTexts.SelectedItems.OfType<UISnippet>().ToList();

            if (items.Count == 0)
            {
                if (controlDataGridQuickTexts.FocusedItem is UISnippet itemInFocus)
                {
                    items.Add(itemInFocus);
                }
            }
            // Read-only snippets are dropped silently; if every chosen item is read-only nothing
            // happens and no confirmation is shown.
            List<UISnippet> canBeDeleted = items.Where(s => !s.IsReadonly).ToList();
            if (canBeDeleted.Count == 0)
            {
                return;
            }

            // Nothing is removed unless the user confirms; the confirmation lists only the
            // deletable snippets.
            if (!FormSnippets.ConfirmSnippetRemoval(this, canBeDeleted, false))
            {
                return;
            }

            foreach (UISnippet item in canBeDeleted)
            {
                Program.Snippets.Remove(item.Snippet);
            }
            // The list is rebuilt from storage after removal, so the grid no longer holds the
            // removed wrappers.
            refreshQuickTextList();
        }

        #endregion

        #region Designer Related

        /// <summary>
        /// Owns the designer's components; Dispose releases them only when this container is not
        /// null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private SeparatorBox group_QuickText_QuickText;
        private TableLayoutPanelEx tableLayoutPanel36;
        private DoubleBufferPanel doubleBufferPanel2;
        private CefWebBrowserEx cefWebBrowserEx;
        private ControlDataGrid controlDataGridQuickTexts;
        private LabelEx labelSignatures;
        private LabelEx labelSinaturePreview;
        private ControlButton button_ManageQuickTexts;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsQuickText));
            this.group_QuickText_QuickText = new Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel36 = new Common.UI.Controls.TableLayoutPanelEx();
            this.labelSignatures = new Common.UI.Controls.LabelEx();
            this.controlDataGridQuickTexts = new Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.labelSinaturePreview = new Common.UI.Controls.LabelEx();
            this.doubleBufferPanel2 = new DoubleBufferPanel();
            this.cefWebBrowserEx = new Common.UI.Controls.CefWebBrowserEx.CefWebBrowserEx();
            this.button_ManageQuickTexts = new Common.UI.Controls.ControlButton();
            this.group_QuickText_QuickText.SuspendLayout();
            this.tableLayoutPanel36.SuspendLayout();
            this.doubleBufferPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_QuickText_QuickText
            // 
            this.group_QuickText_QuickText.BoxStyle = Common.UI.Controls.SeparatorBox.Style.Margin;
            this.group_QuickText_QuickText.Controls.Add(this.tableLayoutPanel36);
            resources.ApplyResources(this.group_QuickText_QuickText, "group_QuickText_QuickText");
            this.group_QuickText_QuickText.Name = "group_QuickText_QuickText";
            // 
            // tableLayoutPanel36
            // 
            resources.ApplyResources(this.tableLayoutPanel36, "tableLayoutPanel36");
            this.tableLayoutPanel36.Controls.Add(this.labelSignatures, 0, 0);
            this.tableLayoutPanel36.Controls.Add(this.controlDataGridQuickTexts, 1, 0);
            this.tableLayoutPanel36.Controls.Add(this.labelSinaturePreview, 0, 1);
            this.tableLayoutPanel36.Controls.Add(this.doubleBufferPanel2, 1, 1);
            this.tableLayoutPanel36.Controls.Add(this.button_ManageQuickTexts, 1, 2);
            this.tableLayoutPanel36.Name = "tableLayoutPanel36";
            // 
            // labelSignatures
            // 
            resources.ApplyResources(this.labelSignatures, "labelSignatures");
            this.labelSignatures.Name = "labelSignatures";
            // 
            // controlDataGridQuickTexts
            // 
            this.controlDataGridQuickTexts.AllowRoundedCorners = true;
            this.controlDataGridQuickTexts.AutomaticallyResizeColumnsToFit = true;
            this.controlDataGridQuickTexts.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.controlDataGridQuickTexts.ContentTooltipMode = Common.UI.Controls.ControlDataGrid.ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(this.controlDataGridQuickTexts, "controlDataGridQuickTexts");
            this.controlDataGridQuickTexts.GroupHeaderSpacing = new System.Windows.Forms.Padding(0);
            this.controlDataGridQuickTexts.Name = "controlDataGridQuickTexts";
            this.controlDataGridQuickTexts.RowHeight = 27;
            this.controlDataGridQuickTexts.ShowColumnHeader = false;
            this.controlDataGridQuickTexts.UseRoundCorners = false;
            this.controlDataGridQuickTexts.FullRowSelect = true;
            this.controlDataGridQuickTexts.MultiSelect = true;
            this.controlDataGridQuickTexts.SelectedIndicesChanged += new EventHandler<EventArgs>(this.controlDataGridQuickTexts_SelectedIndicesChanged);
            this.controlDataGridQuickTexts.CellDoubleClicked += new System.EventHandler<Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.controlDataGridQuickTexts_CellDoubleClicked);
            this.controlDataGridQuickTexts.PreviewKeyDown += new PreviewKeyDownEventHandler(this.controlDataGridQuickTexts_PreviewKeyDown);
            // 
            // labelSinaturePreview
            // 
            resources.ApplyResources(this.labelSinaturePreview, "labelSinaturePreview");
            this.labelSinaturePreview.Name = "labelSinaturePreview";
            // 
            // doubleBufferPanel2
            // 
            this.doubleBufferPanel2.Controls.Add(this.cefWebBrowserEx);
            resources.ApplyResources(this.doubleBufferPanel2, "doubleBufferPanel2");
            this.doubleBufferPanel2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.doubleBufferPanel2.Name = "doubleBufferPanel2";
            this.doubleBufferPanel2.Paint += new PaintEventHandler(this.doubleBufferPanel2_Paint);
            // 
            // cefWebBrowserEx
            // 
            resources.ApplyResources(this.cefWebBrowserEx, "cefWebBrowserEx");
            this.cefWebBrowserEx.Name = "cefWebBrowserEx";
            this.cefWebBrowserEx.ChangeColorsWhenDark = true;
            this.cefWebBrowserEx.BeforeBrowse += new System.EventHandler<Common.UI.Controls.CefWebBrowserEx.BrowseEventArgs>(this.CefWebBrowserEx_BeforeBrowse);
            this.cefWebBrowserEx.LoadEnd += new EventHandler<Xilium.CefGlue.WindowsForms.LoadEndEventArgs>(this.cefWebBrowserEx_LoadEnd);
            // 
            // button_ManageQuickTexts
            // 
            resources.ApplyResources(this.button_ManageQuickTexts, "button_ManageQuickTexts");
            this.button_ManageQuickTexts.Name = "button_ManageQuickTexts";
            this.button_ManageQuickTexts.Click += new System.EventHandler(this.button_ManageQuickTexts_Click);
            // 
            // ControlSettingsQuickText
            // 
            this.Controls.Add(this.group_QuickText_QuickText);
            this.Name = "ControlSettingsQuickText";
            resources.ApplyResources(this, "$this");
            this.group_QuickText_QuickText.ResumeLayout(false);
            this.tableLayoutPanel36.ResumeLayout(false);
            this.tableLayoutPanel36.PerformLayout();
            this.doubleBufferPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
