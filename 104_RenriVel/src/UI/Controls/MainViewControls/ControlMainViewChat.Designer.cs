namespace RenriVel.UI.Controls.MainViewControls
{
	partial class ControlMainViewChat
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private RenriVel.Common.UI.Controls.SplitterEx.SplitterEx splitterEx1;
		RenriVel.Common.UI.Controls.LabelEx labelChannelName;
		RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx2;
		private ControlChannelMembers controlChannelMembers1;
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewChat));
            this.splitterEx1 = new RenriVel.Common.UI.Controls.SplitterEx.SplitterEx();
            this.tableLayoutPanelEx2 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.labelChannelName = new RenriVel.Common.UI.Controls.LabelEx();
            this.labelDescription = new RenriVel.Common.UI.Controls.LabelEx();
            this.controlChannelMembers1 = new RenriVel.UI.Controls.ControlChannelMembers();
            this.pictureBoxEx1 = new RenriVel.Common.UI.Controls.PictureBoxEx();
            this.pictureBoxEx2 = new RenriVel.Common.UI.Controls.PictureBoxEx();
            this.borderPanel1 = new RenriVel.UI.Controls.BorderPanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitterEx1
            // 
            resources.ApplyResources(this.splitterEx1, "splitterEx1");
            this.splitterEx1.Name = "splitterEx1";
            this.splitterEx1.TabStop = false;
            this.splitterEx1.Paint += new System.Windows.Forms.PaintEventHandler(this.splitterEx1_Paint);
            // 
            // tableLayoutPanelEx2
            // 
            resources.ApplyResources(this.tableLayoutPanelEx2, "tableLayoutPanelEx2");
            this.tableLayoutPanelEx2.Controls.Add(this.labelChannelName, 1, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.labelDescription, 3, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.controlChannelMembers1, 4, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.pictureBoxEx1, 0, 0);
            this.tableLayoutPanelEx2.Controls.Add(this.pictureBoxEx2, 2, 0);
            this.tableLayoutPanelEx2.Name = "tableLayoutPanelEx2";
            // 
            // labelChannelName
            // 
            resources.ApplyResources(this.labelChannelName, "labelChannelName");
            this.labelChannelName.Name = "labelChannelName";
            this.labelChannelName.UseMnemonic = false;
            // 
            // labelDescription
            // 
            resources.ApplyResources(this.labelDescription, "labelDescription");
            this.labelDescription.Name = "labelDescription";
            // 
            // controlChannelMembers1
            // 
            this.controlChannelMembers1.Account = null;
            this.controlChannelMembers1.AvatarSize = 24;
            this.controlChannelMembers1.MaxAvatars = 3;
            this.controlChannelMembers1.AvatarDistance = 15;
            this.controlChannelMembers1.Channel = null;
            resources.ApplyResources(this.controlChannelMembers1, "controlChannelMembers1");
            this.controlChannelMembers1.Name = "controlChannelMembers1";
            this.controlChannelMembers1.Click += new System.EventHandler(this.controlChannelMembers1_Click);
            // 
            // pictureBoxEx1
            // 
            resources.ApplyResources(this.pictureBoxEx1, "pictureBoxEx1");
            this.pictureBoxEx1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.pictureBoxEx1.Name = "pictureBoxEx1";
            // 
            // pictureBoxEx2
            // 
            resources.ApplyResources(this.pictureBoxEx2, "pictureBoxEx2");
            this.pictureBoxEx2.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.pictureBoxEx2.Name = "pictureBoxEx2";
            // 
            // borderPanel1
            // 
            resources.ApplyResources(this.borderPanel1, "borderPanel1");
            this.borderPanel1.Name = "borderPanel1";
            // 
            // ControlMainViewChat
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.borderPanel1);
            this.Controls.Add(this.splitterEx1);
            this.Controls.Add(this.tableLayoutPanelEx2);
            this.Name = "ControlMainViewChat";
            this.tableLayoutPanelEx2.ResumeLayout(false);
            this.tableLayoutPanelEx2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion
		RenriVel.Common.UI.Controls.LabelEx labelDescription;
		RenriVel.Common.UI.Controls.PictureBoxEx pictureBoxEx1;
		RenriVel.Common.UI.Controls.PictureBoxEx pictureBoxEx2;
		System.Windows.Forms.ToolTip toolTip1;
		BorderPanel borderPanel1;
		
	}
}
