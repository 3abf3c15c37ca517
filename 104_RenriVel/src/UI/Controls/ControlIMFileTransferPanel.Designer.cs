using System.ComponentModel;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    partial class ControlIMFileTransferPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Controls.ControlIMFileTransferPanel));
            this.timerSpeed = new System.Windows.Forms.Timer(this.components);
            this.toolStripLookButtonOpenFolder = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.toolStripLookButtonStop = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.tableLayoutPanel = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerSpeed
            // 
            this.timerSpeed.Enabled = true;
            this.timerSpeed.Interval = 1000;
            this.timerSpeed.Tick += new System.EventHandler(this.timerSpeed_Tick);
            // 
            // toolStripLookButtonOpenFolder
            // 
            resources.ApplyResources(this.toolStripLookButtonOpenFolder, "toolStripLookButtonOpenFolder");
            this.toolStripLookButtonOpenFolder.Name = "toolStripLookButtonOpenFolder";
            this.toolStripLookButtonOpenFolder.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
            this.toolStripLookButtonOpenFolder.Click += new System.EventHandler(this.toolStripLookButtonOpenFolder_ButtonClicked);
            // 
            // toolStripLookButtonStop
            // 
            resources.ApplyResources(this.toolStripLookButtonStop, "toolStripLookButtonStop");
            this.toolStripLookButtonStop.Name = "toolStripLookButtonStop";
            this.toolStripLookButtonStop.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
            this.toolStripLookButtonStop.Click += new System.EventHandler(this.toolStripLookButtonStop_ButtonClicked);
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.progressBar, 0, 1);
            this.tableLayoutPanel.Controls.Add(this.toolStripLookButtonOpenFolder, 1, 1);
            this.tableLayoutPanel.Controls.Add(this.toolStripLookButtonStop, 2, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            this.tableLayoutPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel_Paint);
            // 
            // ControlIMFileTransferPanel
            // 
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "ControlIMFileTransferPanel";
            resources.ApplyResources(this, "$this");
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ControlIMFileTransferPanel_Paint);
            this.DoubleClick += new System.EventHandler(this.ControlIMFileTransferPanel_DoubleClick);
            this.tableLayoutPanel.ResumeLayout(false);
            this.tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer timerSpeed;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel;
        private System.Windows.Forms.ProgressBar progressBar;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonStop;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonOpenFolder;
    }
}
