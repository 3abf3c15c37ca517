/*
 * Modal dialog for editing a list of mail address aliases and two flags: whether aliases from
 * subaccounts are used, and whether catch-all is enabled. The caller passes the starting values to
 * the public constructor, shows the dialog, and then reads Addresses, UseAliasesFromSubaccounts
 * and CatchAllEnabled. Every add, edit, delete and reorder acts in place on the addresses list
 * bound to controlDataGridAliases. The subaccount aliases are only displayed. The toolbar's
 * enabled state follows the grid's focused row, its focus and the list size, through
 * UpdateUpDownButtons. The getters report the current edited state, whatever the dialog result.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RenriVel.Collections;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Mail;
using RenriVel.UI.Controls.ToolStripButtons;

namespace RenriVel.UI.Forms
{
    public class FormAliases : BorderlessBaseFormWithToolbar
    {
        /// <summary>
        /// Backing field for UseAliasesFromSubaccounts, set by the constructor and then kept in
        /// step with checkBoxSubaccounts.
        /// </summary>
        private bool useAliasesFromSubaccounts;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanelEx tableLayoutPanel2;
        private OkSaveCancelFlowLayoutPanel flowLayoutPanel2;
        private ControlButton stripButton_Cancel;
        private ControlButton stripButton_Ok;
        private LabelEx labelSignatures;
        private ControlDataGrid controlDataGridAliases;
        private ControlCheckBox checkBoxSubaccounts;
        private ControlDataGrid controlDataGridLinkedAliases;
        private ControlCheckBox checkBoxCatchAll;
        private ControlMainToolStripButton stripButton_MoveUp;
        private ControlMainToolStripButton stripButton_MoveDown;
        private ControlMainToolStripButton stripButton_Edit;
        private ControlMainToolStripButton stripButton_Delete;

        public MailAddress[] Addresses
        {
            get { return addresses.ToArray(); }
        }

        public bool UseAliasesFromSubaccounts
        {
            get { return useAliasesFromSubaccounts; }
        }

        public bool CatchAllEnabled { get; private set; }

        /// <summary>
        /// Data source of controlDataGridAliases. Every add, edit, removal and move changes this
        /// list in place, so the grid and Addresses reflect the same order.
        /// </summary>
        private readonly BindableList<MailAddress> addresses = [];
        private readonly BindableList<MailAddress> addressesFromSubaccounts = [];

        /// <summary>
        /// Sets the toolbar icons. Outside design mode it starts edit, delete and both move buttons
        /// disabled; they are enabled later by the focus and grid handlers.
        /// </summary>
        private FormAliases()
        {
            InitializeComponent();

            stripButton_ActionButton.ImageList = MultiResImageResources.New;
            stripButton_MoveUp.ImageList = MultiResImageResources.Up;
            stripButton_MoveDown.ImageList = MultiResImageResources.Down;
            stripButton_Edit.ImageList = MultiResImageResources.Edit;
            stripButton_Delete.ImageList = MultiResImageResources.Trash;

            if (!UIUtils.DesignMode)
            {
                stripButton_MoveUp.Enabled = stripButton_MoveDown.Enabled = stripButton_Edit.Enabled = stripButton_Delete.Enabled = false;
            }
        }

        /// <summary>
        /// Chains to the private constructor first, so the controls exist before the lists and
        /// flags are stored. A null addressesFromSubaccounts throws in OrderBy.
        /// </summary>
        public FormAliases(MailAddress[] addresses, bool useAliasesFromSubaccounts, MailAddress[] addressesFromSubaccounts, bool catchAllEnabled)
            : this()
        {
            // Readonly fields may be reassigned inside a constructor; this replaces the list from
            // the field initializer before the grids are bound in Load.
            this.addresses = [];
            this.addresses.AddRange(addresses);

            this.addressesFromSubaccounts = [];
            // Subaccount aliases are shown sorted by Name, then by Address, while the editable
            // aliases keep the caller's order.
            this.addressesFromSubaccounts.AddRange(addressesFromSubaccounts.OrderBy(a => a.Name).ThenBy(a => a.Address));

            this.useAliasesFromSubaccounts = useAliasesFromSubaccounts;
            CatchAllEnabled = catchAllEnabled;
        }

        /// <summary>
        /// Columns and data sources are attached here rather than in the constructor.
        /// UseCustomBinding makes the grids ask datagrid_CellNeedText for the text of the "alias"
        /// column.
        /// </summary>
        private void FormAliases_Load(object sender, EventArgs e)
        {
            DataGridColumn column = new("alias", "", 50)
            {
                UseCustomBinding = true,
                MayContainEmoji = true
            };
            controlDataGridAliases.Columns.Add(column);

            controlDataGridAliases.SetDataSource(addresses);

            if (addresses.Count > 0)
            {
                controlDataGridAliases.SelectFirst();
            }

            column = new DataGridColumn("alias", "", 50)
            {
                UseCustomBinding = true,
                MayContainEmoji = true
            };
            controlDataGridLinkedAliases.Columns.Add(column);
            controlDataGridLinkedAliases.SetDataSource(addressesFromSubaccounts);

            checkBoxSubaccounts.Checked = useAliasesFromSubaccounts;
            checkBoxCatchAll.Checked = CatchAllEnabled;
            controlDataGridAliases.SelectFirst();

            ActiveControl = controlDataGridAliases;
        }

        /// <summary>
        /// Escape and Enter are handled before the base class sees them. Escape closes the dialog,
        /// and Enter accepts it, unless the aliases grid has claimed Enter through its
        /// PreviewKeyDown handler.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            KeyEventArgs e = new(keyData);
            if (e.KeyCode == Keys.Escape)
            {
                Close();
                return true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                // Setting DialogResult to OK ends the modal loop exactly as clicking the OK button
                // would.
                stripButton_Ok_Click(this, EventArgs.Empty);
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            add();
        }

        private void checkBoxSubaccounts_CheckedChanged(object sender, EventArgs e)
        {
            useAliasesFromSubaccounts = checkBoxSubaccounts.Checked;
        }

        private void checkBoxCatchAll_CheckedChanged(object sender, EventArgs e)
        {
            CatchAllEnabled = checkBoxCatchAll.Checked;
        }

        private void stripButton_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void stripButton_Ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// A click in the "trash" column deletes that row, a click in "customize" opens the editor,
        /// and clicks in any other column do nothing.
        /// </summary>
        private void controlDataGridAliases_CellClicked(object sender, DataGridCellClickedEventArgs e)
        {
            if (e.Column?.Name == "trash")
            {
                remove(e.RowIndex);
            }
            else if (e.Column?.Name == "customize")
            {
                modify((MailAddress)e.BoundObject.EnsureNotNull(), e.RowIndex);
            }
        }

        private void controlDataGridAliases_CellDoubleClicked(object sender, DataGridCellClickedEventArgs e)
        {
            modify((MailAddress)e.BoundObject.EnsureNotNull(), e.RowIndex);
        }

        /// <summary>
        /// The new alias is appended only when the editor returns OK. The move buttons are
        /// refreshed because the list length changed.
        /// </summary>
        private void add()
        {
            using (formEditAlias frm = new() { Text = Resources.UI.Forms.AddAlias })
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    addresses.Add(frm.Alias);
                    UpdateUpDownButtons();
                }
            }
        }

        /// <summary>
        /// A negative position means no row, so nothing is edited. Remove then Insert at the same
        /// index keeps the row in place: for [a,b,c] with b at 1, RemoveAt gives [a,c] and Insert
        /// gives [a,b',c].
        /// </summary>
        private void modify(MailAddress alias, int oldPos)
        {
            if (oldPos < 0)
            {
                return;
            }

            using (formEditAlias frm = new(alias))
            {
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    addresses.RemoveAt(oldPos);
                    addresses.Insert(oldPos, frm.Alias);
                }
            }
        }

        /// <summary>
        /// No bounds check here; the callers pass the focused index, and the Delete button checks
        /// it is non-negative first.
        /// </summary>
        private void remove(int position)
        {
            addresses.RemoveAt(position);
            UpdateUpDownButtons();
        }

        /// <summary>
        /// Each loop runs at most once and acts only if some row is selected. The focused index,
        /// not the selected item's own position, chooses the row that is removed or edited.
        /// </summary>
        private void controlDataGridAliases_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode.Compat() is Keys.Delete)
            {
                foreach (object c in controlDataGridAliases.SelectedItems)
                {
                    _ = (MailAddress)c;
                    remove(controlDataGridAliases.FocusedIndex);
                    break;
                }
            }
            else if (e.KeyCode == Keys.Enter)
            {
                foreach (MailAddress a in controlDataGridAliases.SelectedItems)
                {
                    modify(a, controlDataGridAliases.FocusedIndex);
                    break;
                }
            }
        }

        /// <summary>
        /// Marking Enter as an input key routes it to the KeyDown handler, so Enter in the grid
        /// edits the alias instead of accepting the whole dialog.
        /// </summary>
        private void controlDataGridAliases_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Shared by both grids, and it fills only the "alias" column, using the address's display
        /// string.
        /// </summary>
        private void datagrid_CellNeedText(object sender, DataGridCellNeedValueEventArgs e)
        {
            if (e.Column?.Name == "alias")
            {
                e.Value = ((MailAddress)e.BoundObject).ToDisplayString();
            }
        }

        /// <summary>
        /// Swaps the focused alias with the one above. For index 2 it removes the alias and
        /// reinserts it at 1, then moves focus and selection to 1 so the same alias stays selected.
        /// BeginUpdate and EndUpdate batch the redraw.
        /// </summary>
        private void stripButton_MoveUp_Click(object sender, EventArgs e)
        {
            if (controlDataGridAliases.FocusedItem is MailAddress address)
            {
                int index = controlDataGridAliases.FocusedIndex;
                if (index > 0)
                {
                    controlDataGridAliases.BeginUpdate();
                    addresses.RemoveAt(index);
                    addresses.Insert(index - 1, address);
                    controlDataGridAliases.FocusedIndex = index - 1;
                    controlDataGridAliases.SelectedRows.Clear();
                    controlDataGridAliases.SelectedRows.Add(index - 1);
                    controlDataGridAliases.EndUpdate();
                    controlDataGridAliases.EnsureVisible();
                }
            }

            // Focus is handed back to the grid so its Enter handler, and not Leave, decides the
            // move buttons' state.
            controlDataGridAliases.Select();
        }

        private void stripButton_MoveDown_Click(object sender, EventArgs e)
        {
            if (controlDataGridAliases.FocusedItem is MailAddress address)
            {
                int index = controlDataGridAliases.FocusedIndex;
                // The last row cannot move down: with 3 aliases, index 1 moves to 2, while index 2
                // is left alone.
                if (index >= 0 && index < (addresses.Count - 1))
                {
                    controlDataGridAliases.BeginUpdate();
                    addresses.RemoveAt(index);
                    addresses.Insert(index + 1, address);
                    controlDataGridAliases.FocusedIndex = index + 1;
                    controlDataGridAliases.SelectedRows.Clear();
                    controlDataGridAliases.SelectedRows.Add(index + 1);
                    controlDataGridAliases.EndUpdate();
                    controlDataGridAliases.EnsureVisible();
                }
            }

            controlDataGridAliases.Select();
        }

        private void controlDataGridAliases_FocusedIndexChanged(object sender, DataGridFocusedIndexChangedEventArgs e)
        {
            UpdateUpDownButtons();

            stripButton_Edit.Enabled = stripButton_Delete.Enabled = controlDataGridAliases.SelectedItemsCount > 0;
        }

        /// <summary>
        /// Move buttons need at least two rows. With 3 rows, index 0 enables only Down, index 2
        /// enables only Up, and a single row disables both.
        /// </summary>
        private void UpdateUpDownButtons()
        {
            int index = controlDataGridAliases.FocusedIndex;
            var list = controlDataGridAliases.DataSource;

            stripButton_MoveUp.Enabled = list != null && list.Count > 1 && index > 0;
            stripButton_MoveDown.Enabled = list != null && list.Count > 1 && index < (list.Count - 1);
        }

        private void controlDataGridAliases_Enter(object sender, EventArgs e)
        {
            UpdateUpDownButtons();
        }

        /// <summary>
        /// Move buttons only apply while the aliases grid has focus; entering it again recomputes
        /// them.
        /// </summary>
        private void controlDataGridAliases_Leave(object sender, EventArgs e)
        {
            stripButton_MoveUp.Enabled = false;
            stripButton_MoveDown.Enabled = false;
        }

        /// <summary>
        /// Edits the focused alias only when a row is focused and it holds a MailAddress.
        /// </summary>
        private void stripButton_Edit_Click(object sender, EventArgs e)
        {
            if (controlDataGridAliases.FocusedIndex >= 0)
            {
                if (controlDataGridAliases.FocusedItem is MailAddress address)
                {
                    modify(address, controlDataGridAliases.FocusedIndex);
                }
            }
        }

        private void stripButton_Delete_Click(object sender, EventArgs e)
        {
            if (controlDataGridAliases.FocusedIndex >= 0)
            {
                remove(controlDataGridAliases.FocusedIndex);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls, applies layout and text from the form's resources and attaches
        /// every event handler above. The linked grid gets only CellNeedText, so it offers no
        /// editing.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new(typeof(FormAliases));
            tableLayoutPanel2 = new TableLayoutPanelEx();
            labelSignatures = new LabelEx();
            controlDataGridAliases = new ControlDataGrid();
            checkBoxSubaccounts = new ControlCheckBox();
            controlDataGridLinkedAliases = new ControlDataGrid();
            checkBoxCatchAll = new ControlCheckBox();
            flowLayoutPanel2 = new OkSaveCancelFlowLayoutPanel();
            stripButton_Cancel = new ControlButton();
            stripButton_Ok = new ControlButton();
            stripButton_MoveUp = new ControlMainToolStripButton();
            stripButton_MoveDown = new ControlMainToolStripButton();
            stripButton_Edit = new ControlMainToolStripButton();
            stripButton_Delete = new ControlMainToolStripButton();
            toolStrip_Center.SuspendLayout();
            panel_Content.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(stripButton_ActionButton, "stripButton_ActionButton");
            stripButton_ActionButton.Click += buttonAdd_Click;
            // 
            // toolStrip_Center
            // 
            toolStrip_Center.Controls.Add(stripButton_Edit);
            toolStrip_Center.Controls.Add(stripButton_Delete);
            toolStrip_Center.Controls.Add(stripButton_MoveUp);
            toolStrip_Center.Controls.Add(stripButton_MoveDown);
            toolStrip_Center.Items.Add(stripButton_Edit);
            toolStrip_Center.Items.Add(stripButton_Delete);
            toolStrip_Center.Items.Add(stripButton_MoveUp);
            toolStrip_Center.Items.Add(stripButton_MoveDown);
            toolStrip_Center.ItemsWithoutTextPadding = new Padding(5);
            resources.ApplyResources(toolStrip_Center, "toolStrip_Center");
            // 
            // panel_Content
            // 
            panel_Content.Controls.Add(tableLayoutPanel2);
            resources.ApplyResources(panel_Content, "panel_Content");
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(labelSignatures, 0, 0);
            tableLayoutPanel2.Controls.Add(controlDataGridAliases, 1, 0);
            tableLayoutPanel2.Controls.Add(checkBoxSubaccounts, 1, 1);
            tableLayoutPanel2.Controls.Add(controlDataGridLinkedAliases, 1, 2);
            tableLayoutPanel2.Controls.Add(checkBoxCatchAll, 1, 3);
            tableLayoutPanel2.Controls.Add(flowLayoutPanel2, 0, 4);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // labelSignatures
            // 
            resources.ApplyResources(labelSignatures, "labelSignatures");
            labelSignatures.Name = "labelSignatures";
            // 
            // controlDataGridAliases
            // 
            controlDataGridAliases.AutomaticallyResizeColumnsToFit = true;
            controlDataGridAliases.BorderStyle = BorderStyle.FixedSingle;
            controlDataGridAliases.ContentTooltipMode = ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(controlDataGridAliases, "controlDataGridAliases");
            controlDataGridAliases.GroupHeaderSpacing = new Padding(0);
            controlDataGridAliases.Name = "controlDataGridAliases";
            controlDataGridAliases.ShowColumnHeader = false;
            controlDataGridAliases.UseRoundCorners = false;
            controlDataGridAliases.FocusedIndexChanged += controlDataGridAliases_FocusedIndexChanged;
            controlDataGridAliases.CellDoubleClicked += controlDataGridAliases_CellDoubleClicked;
            controlDataGridAliases.CellNeedText += datagrid_CellNeedText;
            controlDataGridAliases.Enter += controlDataGridAliases_Enter;
            controlDataGridAliases.KeyDown += controlDataGridAliases_KeyDown;
            controlDataGridAliases.Leave += controlDataGridAliases_Leave;
            controlDataGridAliases.PreviewKeyDown += controlDataGridAliases_PreviewKeyDown;
            // 
            // checkBoxSubaccounts
            // 
            resources.ApplyResources(checkBoxSubaccounts, "checkBoxSubaccounts");
            checkBoxSubaccounts.Name = "checkBoxSubaccounts";
            checkBoxSubaccounts.CheckedChanged += checkBoxSubaccounts_CheckedChanged;
            // 
            // controlDataGridLinkedAliases
            // 
            controlDataGridLinkedAliases.AutomaticallyResizeColumnsToFit = true;
            controlDataGridLinkedAliases.BorderStyle = BorderStyle.FixedSingle;
            controlDataGridLinkedAliases.ContentTooltipMode = ControlDataGrid.ToolTipMode.ForLongTextsOnly;
            resources.ApplyResources(controlDataGridLinkedAliases, "controlDataGridLinkedAliases");
            controlDataGridLinkedAliases.GroupHeaderSpacing = new Padding(0);
            controlDataGridLinkedAliases.Name = "controlDataGridLinkedAliases";
            controlDataGridLinkedAliases.ShowColumnHeader = false;
            controlDataGridLinkedAliases.UseRoundCorners = false;
            controlDataGridLinkedAliases.CellNeedText += datagrid_CellNeedText;
            // 
            // checkBoxCatchAll
            // 
            resources.ApplyResources(checkBoxCatchAll, "checkBoxCatchAll");
            checkBoxCatchAll.Name = "checkBoxCatchAll";
            checkBoxCatchAll.CheckedChanged += checkBoxCatchAll_CheckedChanged;
            // 
            // flowLayoutPanel2
            // 
            resources.ApplyResources(flowLayoutPanel2, "flowLayoutPanel2");
            tableLayoutPanel2.SetColumnSpan(flowLayoutPanel2, 2);
            flowLayoutPanel2.Controls.Add(stripButton_Cancel);
            flowLayoutPanel2.Controls.Add(stripButton_Ok);
            flowLayoutPanel2.Name = "flowLayoutPanel2";
            // 
            // stripButton_Cancel
            // 
            stripButton_Cancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(stripButton_Cancel, "stripButton_Cancel");
            stripButton_Cancel.Name = "stripButton_Cancel";
            stripButton_Cancel.Click += stripButton_Cancel_Click;
            // 
            // stripButton_Ok
            // 
            stripButton_Ok.DialogResult = DialogResult.OK;
            resources.ApplyResources(stripButton_Ok, "stripButton_Ok");
            stripButton_Ok.Name = "stripButton_Ok";
            stripButton_Ok.Click += stripButton_Ok_Click;
            // 
            // stripButton_MoveUp
            // 
            resources.ApplyResources(stripButton_MoveUp, "stripButton_MoveUp");
            stripButton_MoveUp.Name = "stripButton_MoveUp";
            stripButton_MoveUp.Style = ButtonDisplayStyle.Image;
            stripButton_MoveUp.Click += stripButton_MoveUp_Click;
            // 
            // stripButton_MoveDown
            // 
            resources.ApplyResources(stripButton_MoveDown, "stripButton_MoveDown");
            stripButton_MoveDown.Name = "stripButton_MoveDown";
            stripButton_MoveDown.Style = ButtonDisplayStyle.Image;
            stripButton_MoveDown.Click += stripButton_MoveDown_Click;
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
            stripButton_Delete.Click += stripButton_Delete_Click;
            // 
            // FormAliases
            // 
            resources.ApplyResources(this, "$this");
            DrawHorizontalLine = false;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAliases";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            Load += FormAliases_Load;
            toolStrip_Center.ResumeLayout(false);
            toolStrip_Center.PerformLayout();
            panel_Content.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            flowLayoutPanel2.ResumeLayout(false);
            flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
