namespace RenriVel.UI.Forms
{
  partial class formColumns
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formColumns));
      this.buttonDefault = new System.Windows.Forms.Button();
      this.panelLine = new System.Windows.Forms.Panel();
      this.dataGridShowColumns = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
      this.dataGridAvailableColumns = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.panelDragShow = new RenriVel.UI.Controls.DoubleBufferPanel();
      this.panelDragShow2 = new RenriVel.UI.Controls.DoubleBufferPanel();
      this.buttonAdd = new System.Windows.Forms.Button();
      this.buttonRemove = new System.Windows.Forms.Button();
      this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
      this.buttonDown = new System.Windows.Forms.Button();
      this.buttonUp = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.buttonOk = new System.Windows.Forms.Button();
      this.panelBackground = new System.Windows.Forms.Panel();
      this.tableLayoutPanel1.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.panelBackground.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonDefault
      // 
      resources.ApplyResources(this.buttonDefault, "buttonDefault");
      this.buttonDefault.Name = "buttonDefault";
      this.buttonDefault.UseVisualStyleBackColor = true;
      this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
      // 
      // panelLine
      // 
      resources.ApplyResources(this.panelLine, "panelLine");
      this.panelLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.panelLine.ForeColor = System.Drawing.SystemColors.Control;
      this.panelLine.Name = "panelLine";
      // 
      // dataGridShowColumns
      // 
      this.dataGridShowColumns.AllowDrop = true;
      this.dataGridShowColumns.AutomaticallyResizeColumnsToFit = true;
      this.dataGridShowColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.dataGridShowColumns, "dataGridShowColumns");
      this.dataGridShowColumns.DragDropScrollEnabled = false;
      this.dataGridShowColumns.GroupHeaderMargin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.dataGridShowColumns.GroupHeaderSpacing = new System.Windows.Forms.Padding(0);
      this.dataGridShowColumns.MultilineLineHeight = 21;
      this.dataGridShowColumns.MultiSelect = true;
      this.dataGridShowColumns.Name = "dataGridShowColumns";
      this.dataGridShowColumns.OwnerDraw = true;
      this.dataGridShowColumns.RowHeight = 21;
      this.tableLayoutPanel1.SetRowSpan(this.dataGridShowColumns, 2);
      this.dataGridShowColumns.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.dataGridShowColumns.ShowColumnHeader = false;
      this.dataGridShowColumns.UseRoundCorners = false;
      this.dataGridShowColumns.SelectedIndicesChanged += new System.EventHandler<System.EventArgs>(this.dataGridShowColumns_SelectedIndicesChanged);
      this.dataGridShowColumns.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.dataGridShowColumns_CellDoubleClicked);
      this.dataGridShowColumns.DrawRow += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridOwnerDrawRowEventArgs>(this.dataGridShowColumns_DrawRow);
      this.dataGridShowColumns.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.dataGrid_ItemDrag);
      this.dataGridShowColumns.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridShowColumns_DragDrop);
      this.dataGridShowColumns.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGrid_DragEnter);
      this.dataGridShowColumns.DragOver += new System.Windows.Forms.DragEventHandler(this.dataGridShowColumns_DragOver);
      this.dataGridShowColumns.DragLeave += new System.EventHandler(this.dataGridShowColumns_DragLeave);
      // 
      // dataGridAvailableColumns
      // 
      this.dataGridAvailableColumns.AllowDrop = true;
      this.dataGridAvailableColumns.AutomaticallyResizeColumnsToFit = true;
      this.dataGridAvailableColumns.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      resources.ApplyResources(this.dataGridAvailableColumns, "dataGridAvailableColumns");
      this.dataGridAvailableColumns.DragDropScrollEnabled = false;
      this.dataGridAvailableColumns.GroupHeaderMargin = new System.Windows.Forms.Padding(6, 0, 6, 0);
      this.dataGridAvailableColumns.GroupHeaderSpacing = new System.Windows.Forms.Padding(0);
      this.dataGridAvailableColumns.MultilineLineHeight = 21;
      this.dataGridAvailableColumns.MultiSelect = true;
      this.dataGridAvailableColumns.Name = "dataGridAvailableColumns";
      this.dataGridAvailableColumns.RowHeight = 21;
      this.tableLayoutPanel1.SetRowSpan(this.dataGridAvailableColumns, 3);
      this.dataGridAvailableColumns.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.dataGridAvailableColumns.ShowColumnHeader = false;
      this.dataGridAvailableColumns.UseRoundCorners = false;
      this.dataGridAvailableColumns.CellDoubleClicked += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellClickedEventArgs>(this.dataGridAvailableColumns_CellDoubleClicked);
      this.dataGridAvailableColumns.ItemDrag += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridItemDragEventArgs>(this.dataGrid_ItemDrag);
      this.dataGridAvailableColumns.DragDrop += new System.Windows.Forms.DragEventHandler(this.dataGridAvailableColumns_DragDrop);
      this.dataGridAvailableColumns.DragEnter += new System.Windows.Forms.DragEventHandler(this.dataGrid_DragEnter);
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.panelDragShow, 3, 0);
      this.tableLayoutPanel1.Controls.Add(this.panelDragShow2, 5, 0);
      this.tableLayoutPanel1.Controls.Add(this.dataGridAvailableColumns, 0, 1);
      this.tableLayoutPanel1.Controls.Add(this.dataGridShowColumns, 4, 1);
      this.tableLayoutPanel1.Controls.Add(this.buttonAdd, 2, 1);
      this.tableLayoutPanel1.Controls.Add(this.buttonRemove, 2, 2);
      this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 4, 3);
      this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.label2, 4, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // panelDragShow
      // 
      resources.ApplyResources(this.panelDragShow, "panelDragShow");
      this.panelDragShow.Name = "panelDragShow";
      this.tableLayoutPanel1.SetRowSpan(this.panelDragShow, 4);
      this.panelDragShow.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDragShow_Paint);
      // 
      // panelDragShow2
      // 
      resources.ApplyResources(this.panelDragShow2, "panelDragShow2");
      this.panelDragShow2.Name = "panelDragShow2";
      this.tableLayoutPanel1.SetRowSpan(this.panelDragShow2, 5);
      this.panelDragShow2.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDragShow2_Paint);
      // 
      // buttonAdd
      // 
      resources.ApplyResources(this.buttonAdd, "buttonAdd");
      this.buttonAdd.Name = "buttonAdd";
      this.buttonAdd.UseVisualStyleBackColor = true;
      this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // buttonRemove
      // 
      resources.ApplyResources(this.buttonRemove, "buttonRemove");
      this.buttonRemove.Name = "buttonRemove";
      this.buttonRemove.UseVisualStyleBackColor = true;
      this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
      // 
      // tableLayoutPanel2
      // 
      resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
      this.tableLayoutPanel2.Controls.Add(this.buttonDown, 1, 0);
      this.tableLayoutPanel2.Controls.Add(this.buttonUp, 0, 0);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      // 
      // buttonDown
      // 
      resources.ApplyResources(this.buttonDown, "buttonDown");
      this.buttonDown.Image = global::RenriVel.Properties.Resources.move_down;
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.UseVisualStyleBackColor = true;
      this.buttonDown.Click += new System.EventHandler(this.buttonMoveDown_Click);
      // 
      // buttonUp
      // 
      resources.ApplyResources(this.buttonUp, "buttonUp");
      this.buttonUp.Image = global::RenriVel.Properties.Resources.move_up;
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.UseVisualStyleBackColor = true;
      this.buttonUp.Click += new System.EventHandler(this.buttonMoveUp_Click);
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // flowLayoutPanel1
      // 
      resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
      this.flowLayoutPanel1.Controls.Add(this.buttonCancel);
      this.flowLayoutPanel1.Controls.Add(this.buttonOk);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      // 
      // buttonCancel
      // 
      resources.ApplyResources(this.buttonCancel, "buttonCancel");
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Name = "buttonCancel";
      // 
      // buttonOk
      // 
      resources.ApplyResources(this.buttonOk, "buttonOk");
      this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOk.Name = "buttonOk";
      this.buttonOk.Click += new System.EventHandler(this.btOk_Click);
      // 
      // panelBackground
      // 
      resources.ApplyResources(this.panelBackground, "panelBackground");
      this.panelBackground.BackColor = System.Drawing.Color.White;
      this.panelBackground.Controls.Add(this.tableLayoutPanel1);
      this.panelBackground.Name = "panelBackground";
      // 
      // formColumns
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.flowLayoutPanel1);
      this.Controls.Add(this.buttonDefault);
      this.Controls.Add(this.panelLine);
      this.Controls.Add(this.panelBackground);
      this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "formColumns";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.tableLayoutPanel2.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.flowLayoutPanel1.PerformLayout();
      this.panelBackground.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button buttonDefault;
    private System.Windows.Forms.Panel panelLine;
    private Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridShowColumns;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridAvailableColumns;
    private System.Windows.Forms.Button buttonAdd;
    private System.Windows.Forms.Button buttonRemove;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
    private System.Windows.Forms.Button buttonDown;
    private System.Windows.Forms.Button buttonUp;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.Button buttonOk;
    private System.Windows.Forms.Panel panelBackground;
    private Controls.DoubleBufferPanel panelDragShow;
    private Controls.DoubleBufferPanel panelDragShow2;
  }
}
