namespace RenriVel.UI.Forms
{
    partial class formProgress
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            doneEvent.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(formProgress));
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelPreparing = new RenriVel.Common.UI.Controls.LabelEx();
            this.buttonCancel = new RenriVel.Common.UI.Controls.ControlButton();
            this.controlWaiting = new RenriVel.Common.UI.Controls.ControlWaiting();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelBored = new RenriVel.Common.UI.Controls.LabelEx();
            this.mineSweeperControl1 = new MineSweeper.MineSweeperControl();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.tableLayoutPanel1.SetColumnSpan(this.progressBar1, 2);
            this.progressBar1.Name = "progressBar1";
            // 
            // labelPreparing
            // 
            resources.ApplyResources(this.labelPreparing, "labelPreparing");
            this.tableLayoutPanel1.SetColumnSpan(this.labelPreparing, 2);
            this.labelPreparing.Name = "labelPreparing";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Click += new System.EventHandler(this.Button1Click);
            // 
            // controlWaiting
            // 
            resources.ApplyResources(this.controlWaiting, "controlWaiting");
            this.controlWaiting.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.controlWaiting, 2);
            this.controlWaiting.ImageAlignment = RenriVel.Common.UI.Controls.ControlWaiting.ImageAlignmentType.Center;
            this.controlWaiting.Name = "controlWaiting";
            this.controlWaiting.TabStop = false;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelPreparing, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.controlWaiting, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.progressBar1, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelBored, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonCancel, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.mineSweeperControl1, 0, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.SizeChanged += new System.EventHandler(this.tableLayoutPanel1_SizeChanged);
            // 
            // labelBored
            // 
            resources.ApplyResources(this.labelBored, "labelBored");
            this.labelBored.ForeColor = System.Drawing.Color.Orange;
            this.labelBored.Name = "labelBored";
            this.labelBored.Click += new System.EventHandler(this.labelBored_Click);
            // 
            // mineSweeperControl1
            // 
            resources.ApplyResources(this.mineSweeperControl1, "mineSweeperControl1");
            this.tableLayoutPanel1.SetColumnSpan(this.mineSweeperControl1, 2);
            this.mineSweeperControl1.Name = "mineSweeperControl1";
            // 
            // formProgress
            // 
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formProgress";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormImportProgressFormClosing);
            this.Load += new System.EventHandler(this.FormProgressLoad);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private RenriVel.Common.UI.Controls.ControlButton buttonCancel;
        private RenriVel.Common.UI.Controls.LabelEx labelPreparing;
        private System.Windows.Forms.ProgressBar progressBar1;
        private RenriVel.Common.UI.Controls.ControlWaiting controlWaiting;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private MineSweeper.MineSweeperControl mineSweeperControl1;
        private RenriVel.Common.UI.Controls.LabelEx labelBored;
    }
}
