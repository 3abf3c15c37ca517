namespace RenriVel.UI.Forms
{
	partial class FormEditNote
	{
		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditNote));
            this.textBox = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.splitContainer = new RenriVel.UI.Controls.SplitContainerEx(this.components);
            this.dataGrid_Messages = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.okSaveCancelTableLayoutPanel1 = new RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel();
            this.bDelete = new RenriVel.Common.UI.Controls.ControlButton();
            this.bOk = new RenriVel.Common.UI.Controls.ControlButton();
            this.bCancel = new RenriVel.Common.UI.Controls.ControlButton();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.okSaveCancelTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.AllowEnterKey = true;
            this.textBox.AllowTabKey = true;
            resources.ApplyResources(this.textBox, "textBox");
            this.textBox.AutoSize = false;
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.dataGrid_Messages);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.textBox);
            // 
            // dataGrid_Messages
            // 
            this.dataGrid_Messages.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.dataGrid_Messages, "dataGrid_Messages");
            this.dataGrid_Messages.MultiLine = true;
            this.dataGrid_Messages.MultilineLineHeight = 20;
            this.dataGrid_Messages.Name = "dataGrid_Messages";
            this.dataGrid_Messages.ShowColumnHeader = false;
            this.dataGrid_Messages.DrawCell += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DrawDataGridCellEventArgs>(this.dataGrid_Messages_DrawCell);
            this.dataGrid_Messages.FocusedIndexChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridFocusedIndexChangedEventArgs>(this.dataGrid_Messages_FocusedIndexChanged);
            this.dataGrid_Messages.CellNeedText += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridCellNeedValueEventArgs>(this.dataGrid_Messages_CellNeedText);
            this.dataGrid_Messages.RefreshMultilineContentPosition += new System.EventHandler<RenriVel.Common.UI.Controls.ControlDataGrid.DataGridRefreshMultilineContentPositionsEventArgs>(this.dataGrid_Messages_RefreshMultilineContentPosition);
            // 
            // okSaveCancelTableLayoutPanel1
            // 
            resources.ApplyResources(this.okSaveCancelTableLayoutPanel1, "okSaveCancelTableLayoutPanel1");
            this.okSaveCancelTableLayoutPanel1.Controls.Add(this.bDelete, 0, 0);
            this.okSaveCancelTableLayoutPanel1.Controls.Add(this.bOk, 2, 0);
            this.okSaveCancelTableLayoutPanel1.Controls.Add(this.bCancel, 3, 0);
            this.okSaveCancelTableLayoutPanel1.Name = "okSaveCancelTableLayoutPanel1";
            // 
            // bDelete
            // 
            resources.ApplyResources(this.bDelete, "bDelete");
            this.bDelete.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.bDelete.Name = "bDelete";
            // 
            // bOk
            // 
            resources.ApplyResources(this.bOk, "bOk");
            this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bOk.IsHighlighted = true;
            this.bOk.Name = "bOk";
            this.bOk.Click += new System.EventHandler(this.bOK_Click);
            // 
            // bCancel
            // 
            resources.ApplyResources(this.bCancel, "bCancel");
            this.bCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bCancel.Name = "bCancel";
            this.bCancel.Click += new System.EventHandler(this.bCancel_Click);
            // 
            // FormEditNote
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.okSaveCancelTableLayoutPanel1);
            this.DoubleBuffered = true;
            this.IconLight = ((System.Drawing.Icon)(resources.GetObject("$this.IconLight")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormEditNote";
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.okSaveCancelTableLayoutPanel1.ResumeLayout(false);
            this.okSaveCancelTableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}

		#endregion

		private System.ComponentModel.IContainer components;
		private Common.UI.Controls.ControlTextBox.ControlTextBox textBox;
		private UI.Controls.SplitContainerEx splitContainer;
		private Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGrid_Messages;
		private Common.UI.Controls.OkSaveCancelTableLayoutPanel okSaveCancelTableLayoutPanel1;
		private Common.UI.Controls.ControlButton bOk;
		private Common.UI.Controls.ControlButton bCancel;
		private Common.UI.Controls.ControlButton bDelete;
    }
}
