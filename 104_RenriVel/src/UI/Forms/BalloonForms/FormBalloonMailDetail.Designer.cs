namespace RenriVel.UI.Forms.BalloonForms
{
	partial class FormBalloonMailDetail
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && backgroundWorker != null)
				backgroundWorker.CancelAsync();
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormBalloonMailDetail));
			this.flowLayoutPanelMailButtons = new RenriVel.Common.UI.Controls.FlowLayoutPanelEx();
			this.toolStripLookButtonOpen = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.toolStripLookButtonSave = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.toolStripLookButtonZoomIn = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.toolStripLookButtonZoomOut = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
			this.controlMessageDetail = new RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail();
			this.flowLayoutPanelMailButtons.SuspendLayout();
			this.SuspendLayout();
			// 
			// flowLayoutPanelMailButtons
			// 
			resources.ApplyResources(this.flowLayoutPanelMailButtons, "flowLayoutPanelMailButtons");
			this.flowLayoutPanelMailButtons.BackColor = System.Drawing.Color.Transparent;
			this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonOpen);
			this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonSave);	        	
			this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonZoomIn);
			this.flowLayoutPanelMailButtons.Controls.Add(this.toolStripLookButtonZoomOut);
			this.flowLayoutPanelMailButtons.Name = "flowLayoutPanelMailButtons";
			// 
			// toolStripLookButtonOpen
			// 
			resources.ApplyResources(this.toolStripLookButtonOpen, "toolStripLookButtonOpen");
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
			this.toolStripLookButtonOpen.ImageList.AddImage(Resources_MultiResImages.Open_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
			this.toolStripLookButtonOpen.Name = "toolStripLookButtonOpen";
			this.toolStripLookButtonOpen.Click += new System.EventHandler(this.toolStripLookButtonOpen_ButtonClicked);
			// 
			// toolStripLookButtonSave
			// 
			resources.ApplyResources(this.toolStripLookButtonSave, "toolStripLookButtonSave");
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
			this.toolStripLookButtonSave.ImageList.AddImage(Resources_MultiResImages.Save_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
			this.toolStripLookButtonSave.Name = "toolStripLookButtonSave";
			this.toolStripLookButtonSave.Click += new System.EventHandler(this.toolStripLookButtonSave_ButtonClicked);
			// 
			// toolStripLookButtonZoomIn
			// 
			resources.ApplyResources(this.toolStripLookButtonZoomIn, "toolStripLookButtonZoomIn");
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
			this.toolStripLookButtonZoomIn.ImageList.AddImage(Resources_MultiResImages.Zoom_In_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
			this.toolStripLookButtonZoomIn.Name = "toolStripLookButtonZoomIn";
			this.toolStripLookButtonZoomIn.Click += new System.EventHandler(this.toolStripLookButtonZoomIn_ButtonClicked);
			// 
			// toolStripLookButtonZoomOut
			// 
			resources.ApplyResources(this.toolStripLookButtonZoomOut, "toolStripLookButtonZoomOut");
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_16, RenriVel.Common.UI.ImageList.ImageListSize.Size16x16);
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_20, RenriVel.Common.UI.ImageList.ImageListSize.Size20x20);
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_24, RenriVel.Common.UI.ImageList.ImageListSize.Size24x24);
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_32, RenriVel.Common.UI.ImageList.ImageListSize.Size32x32);
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_48, RenriVel.Common.UI.ImageList.ImageListSize.Size48x48);
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_64, RenriVel.Common.UI.ImageList.ImageListSize.Size64x64);
			this.toolStripLookButtonZoomOut.ImageList.AddImage(Resources_MultiResImages.Zoom_Out_128, RenriVel.Common.UI.ImageList.ImageListSize.Size128x128);
			this.toolStripLookButtonZoomOut.Name = "toolStripLookButtonZoomOut";
			this.toolStripLookButtonZoomOut.Click += new System.EventHandler(this.toolStripLookButtonZoomOut_ButtonClicked);

            // controlMessageDetail
            // 
			this.controlMessageDetail.AutoMarkAsRead = false;
			this.controlMessageDetail.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.controlMessageDetail, "controlMessageDetail");
			this.controlMessageDetail.IsSeparateWindow = false;
			this.controlMessageDetail.Name = "controlMessageDetail";
			this.controlMessageDetail.DefaultZoom = 70;
			this.controlMessageDetail.ShowFolderInHeader = true;
            // 
            // FormBalloonMailDetail
            // 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.ClientPadding = new System.Windows.Forms.Padding(4, 4, 8, 4);
			this.Controls.Add(this.controlMessageDetail);
			this.Controls.Add(this.flowLayoutPanelMailButtons);
			this.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(41)))), ((int)(((byte)(41)))), ((int)(((byte)(41)))));
			this.Name = "FormBalloonMailDetail";
			this.Opacity = 0.05D;
			this.flowLayoutPanelMailButtons.ResumeLayout(false);
			this.flowLayoutPanelMailButtons.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonOpen;
		private RenriVel.Common.UI.Controls.FlowLayoutPanelEx flowLayoutPanelMailButtons;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonSave;
		private RenriVel.UI.Controls.ControlMessageDetail.ControlMailDetail controlMessageDetail;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonZoomIn;
		private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton toolStripLookButtonZoomOut;
	}
}
