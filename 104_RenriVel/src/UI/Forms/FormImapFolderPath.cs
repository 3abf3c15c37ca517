/*
 * Dialog for entering one IMAP folder path plus a wildcard checkbox. It shows the available paths
 * in a one-column grid. Clicking a row copies that path into the text box, and asks first if the
 * current text is a custom entry. Callers set and read Path, Wildcard and WildcardText. The
 * buttons return OK, Cancel, or Abort for Delete.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlTextBox;
using RenriVel.Protocols.Imap;
using MessageBox = RenriVel.Common.UI.MessageBox;

namespace RenriVel.UI.Forms
{
    public class FormImapFolderPath : BorderlessBaseForm
    {
        private IContainer components;
        private TableLayoutPanelEx tableLayoutPanelSubaccounts;
        private ControlCheckBox checkAllowSubaccounts;
        private LabelEx labelPaths;
        private ControlDataGrid controlDataGridPaths;
        private OkSaveCancelTableLayoutPanel okSaveCancelTableLayoutPanel1;
        private ControlButton buttonDelete;
        private ControlButton buttonOk;
        private ControlButton buttonCancel;
        private LabelEx labelPath;
        private ControlTextBox text_Host;

        /// <summary>
        /// Kept out of designer serialization; the getter returns an empty string instead of null.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Path
        {
            get => text_Host.Text ?? string.Empty; 
            set => text_Host.Text = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Wildcard
        {
            get => checkAllowSubaccounts.Checked;
            set => checkAllowSubaccounts.Checked = value;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string WildcardText
        {
            get => checkAllowSubaccounts.Text;
            set => checkAllowSubaccounts.Text = value;
        }

        /// <summary>
        /// Holds the paths shown in the grid; the public constructor fills it once.
        /// </summary>
        private readonly BindableList<string> availablePaths = new BindableList<string>();
    
        /// <summary>
        /// Used on its own, this constructor leaves the grid with its designer setup and no data.
        /// </summary>
        public FormImapFolderPath()
        {
            InitializeComponent();
        }

        public FormImapFolderPath(IEnumerable<string> availablePaths) : this()
        {
            // The designer columns are replaced by a single 300-wide column that shows each string
            // itself, with no sort arrow.
            controlDataGridPaths.Columns.Clear();

            DataGridColumn col = new DataGridColumn(RenriVel.Resources.UI.Forms.ImapOptionsIgnorePathsPathColumn, 300)
            {
                ShowSortArrow = false
            };

            col.SetBinding<string>(item => item);
            controlDataGridPaths.Columns.Add(col);

            this.availablePaths.AddRange(availablePaths);
            controlDataGridPaths.SetDataSource(this.availablePaths);
        }

        private void controlDataGridPaths_CellClicked(object sender, DataGridCellClickedEventArgs e)
        {
            // Clicks on anything that is not a bound string are ignored.
            if (e.BoundObject is not string path)
            {
                return;
            }

            string txt = text_Host.Text;

            // Asks only when the text is not blank and, once trimmed, is not a listed path. "INBOX
            // " matching a listed "INBOX" is replaced without asking; a custom path stays unless
            // the user answers Yes.
            if (!string.IsNullOrWhiteSpace(txt) && !availablePaths.Contains(txt.Trim()) && MessageBox.Show(this,
                    string.Format(Protocols.Imap.Resources.UI.OverwritePathConfirmMessage, txt.Trim()),
                    Protocols.Imap.Resources.UI.OverwritePathConfirmTitle, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            text_Host.Text = path;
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
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormImapFolderPath));
            tableLayoutPanelSubaccounts = new TableLayoutPanelEx();
            labelPath = new LabelEx();
            text_Host = new ControlTextBox();
            checkAllowSubaccounts = new ControlCheckBox();
            labelPaths = new LabelEx();
            controlDataGridPaths = new ControlDataGrid();
            okSaveCancelTableLayoutPanel1 = new OkSaveCancelTableLayoutPanel();
            buttonDelete = new ControlButton();
            buttonOk = new ControlButton();
            buttonCancel = new ControlButton();
            tableLayoutPanelSubaccounts.SuspendLayout();
            okSaveCancelTableLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            resources.ApplyResources(tableLayoutPanelSubaccounts, "tableLayoutPanelSubaccounts");
            tableLayoutPanelSubaccounts.Controls.Add(labelPath, 0, 0);
            tableLayoutPanelSubaccounts.Controls.Add(text_Host, 0, 1);
            tableLayoutPanelSubaccounts.Controls.Add(checkAllowSubaccounts, 0, 2);
            tableLayoutPanelSubaccounts.Controls.Add(labelPaths, 0, 3);
            tableLayoutPanelSubaccounts.Controls.Add(controlDataGridPaths, 0, 4);
            tableLayoutPanelSubaccounts.Controls.Add(okSaveCancelTableLayoutPanel1, 0, 5);
            tableLayoutPanelSubaccounts.Name = "tableLayoutPanelSubaccounts";
            resources.ApplyResources(labelPath, "labelPath");
            labelPath.Name = "labelPath";
            resources.ApplyResources(text_Host, "text_Host");
            text_Host.Name = "text_Host";
            resources.ApplyResources(checkAllowSubaccounts, "checkAllowSubaccounts");
            checkAllowSubaccounts.Name = "checkAllowSubaccounts";
            resources.ApplyResources(labelPaths, "labelPaths");
            labelPaths.Name = "labelPaths";
            controlDataGridPaths.AutomaticallyResizeColumnsToFit = true;
            controlDataGridPaths.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(controlDataGridPaths, "controlDataGridPaths");
            controlDataGridPaths.FullRowSelect = true;
            controlDataGridPaths.GridStyle = ControlDataGrid.GridStyleFormat.Rows;
            controlDataGridPaths.Name = "controlDataGridPaths";
            controlDataGridPaths.ShowColumnHeader = false;
            controlDataGridPaths.CellClicked += controlDataGridPaths_CellClicked;
            resources.ApplyResources(okSaveCancelTableLayoutPanel1, "okSaveCancelTableLayoutPanel1");
            okSaveCancelTableLayoutPanel1.Controls.Add(buttonDelete, 0, 0);
            okSaveCancelTableLayoutPanel1.Controls.Add(buttonOk, 2, 0);
            okSaveCancelTableLayoutPanel1.Controls.Add(buttonCancel, 3, 0);
            okSaveCancelTableLayoutPanel1.Name = "okSaveCancelTableLayoutPanel1";
            resources.ApplyResources(buttonDelete, "buttonDelete");
            buttonDelete.DialogResult = DialogResult.Abort;
            buttonDelete.Name = "buttonDelete";
            resources.ApplyResources(buttonOk, "buttonOk");
            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.IsHighlighted = true;
            buttonOk.Name = "buttonOk";
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanelSubaccounts);
            DoubleBuffered = true;
            Name = "FormImapFolderPath";
            tableLayoutPanelSubaccounts.ResumeLayout(false);
            tableLayoutPanelSubaccounts.PerformLayout();
            okSaveCancelTableLayoutPanel1.ResumeLayout(false);
            okSaveCancelTableLayoutPanel1.PerformLayout();
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
