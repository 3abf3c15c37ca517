namespace RenriVel.UI.Controls
{
    partial class ControlFilterAndFolderHeader
    {
        private System.ComponentModel.IContainer components = null;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayout;
        private HeaderActionButton button_Filter;
        private HeaderControlToolStrip controlToolStrip;
        private HeaderActionButton button_Select;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton button_SelectAll;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlFilterAndFolderHeader));
            this.tableLayout = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.button_SelectAll = new RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton();
            this.controlToolStrip = new HeaderControlToolStrip();
            this.button_Select = new HeaderActionButton();
            this.button_Filter = new HeaderActionButton();
            this.tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout
            // 
            resources.ApplyResources(this.tableLayout, "tableLayout");
            // Its six columns (the layout resource the first commit lacks): the tool strip's takes the spare width.
            this.tableLayout.ColumnCount = 6;
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayout.Controls.Add(this.button_SelectAll, 0, 0);
            this.tableLayout.Controls.Add(this.controlToolStrip, 1, 0);
            this.tableLayout.Controls.Add(this.button_Select, 4, 0);
            this.tableLayout.Controls.Add(this.button_Filter, 5, 0);
            this.tableLayout.Name = "tableLayout";
            this.tableLayout.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayout_Paint);
            // 
            // button_SelectAll
            // 
            resources.ApplyResources(this.button_SelectAll, "button_SelectAll");
            this.button_SelectAll.IgnoreFontHeightForPreferredSize = true;
            this.button_SelectAll.TextAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.button_SelectAll.Name = "button_SelectAll";
            this.button_SelectAll.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.button_SelectAll.Click += new System.EventHandler(this.button_SelectAll_Click);
            // 
            // controlToolStrip
            // 
            resources.ApplyResources(this.controlToolStrip, "controlToolStrip");
            this.controlToolStrip.ItemsMargin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.controlToolStrip.ItemsPadding = new System.Windows.Forms.Padding(10, 7, 10, 7);
            this.controlToolStrip.MoreButtonAlignment = RenriVel.Common.UI.Controls.ControlToolStrip.MoreButtonAlignment.Far;
            this.controlToolStrip.Name = "controlToolStrip";
            this.controlToolStrip.VerticalItemsAlignment = RenriVel.Common.UI.Controls.ControlToolStrip.ToolStripVerticalAlignment.Center;
            // 
            // button_Select
            // 
            resources.ApplyResources(this.button_Select, "button_Select");
            this.button_Select.CanUseNativeControl = false;
            this.button_Select.IgnoreFontHeightForPreferredSize = true;
            this.button_Select.TextAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.button_Select.Name = "button_Select";
            this.button_Select.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            this.button_Select.Click += new System.EventHandler(this.button_Select_Click);
            // 
            // button_Filter
            // 
            resources.ApplyResources(this.button_Filter, "button_Filter");
            this.button_Filter.CanUseNativeControl = false;
            this.button_Filter.DropDownArrowVisible = false;
            this.button_Filter.IgnoreFontHeightForPreferredSize = true;
            this.button_Filter.TextAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.button_Filter.Name = "button_Filter";
            this.button_Filter.ShowContextMenuAsDropDown = true;
            this.button_Filter.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.ImageAndText;
            // 
            // ControlFilterAndFolderHeader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tableLayout);
            this.Name = "ControlFilterAndFolderHeader";
            this.tableLayout.ResumeLayout(false);
            this.tableLayout.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
