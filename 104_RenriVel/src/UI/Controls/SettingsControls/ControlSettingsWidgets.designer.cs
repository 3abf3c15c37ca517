using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlTreeView;

namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsWidgets
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsWidgets));
            group_Widgets_Widgets = new SeparatorBox();
            tableLayoutPanel1 = new TableLayoutPanelEx();
            label_Widgets_List = new LabelEx();
            tree_Widgets_Widgets = new ControlTreeView();
            flowLayoutPanel8 = new FlowLayoutPanelEx();
            button_Widgets_AddNewWidget = new ControlButton();
            button_Widgets_RemoveWidget = new ControlButton();
            button_Widgets_ChangeWidget = new ControlButton();
            group_Widgets_Widgets.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel8.SuspendLayout();
            SuspendLayout();
            //
            // group_Widgets_Widgets
            //
            group_Widgets_Widgets.BoxStyle = SeparatorBox.Style.Separator;
            group_Widgets_Widgets.Controls.Add(tableLayoutPanel1);
            resources.ApplyResources(group_Widgets_Widgets, "group_Widgets_Widgets");
            group_Widgets_Widgets.Name = "group_Widgets_Widgets";
            //
            // tableLayoutPanel1
            //
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(label_Widgets_List, 0, 0);
            tableLayoutPanel1.Controls.Add(tree_Widgets_Widgets, 0, 1);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel8, 0, 2);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            //
            // label_Widgets_List
            //
            resources.ApplyResources(label_Widgets_List, "label_Widgets_List");
            label_Widgets_List.Name = "label_Widgets_List";
            //
            // tree_Widgets_Widgets
            //
            tree_Widgets_Widgets.AllowNodeImageInvert = true;
            tree_Widgets_Widgets.AllowRoundedCorners = true;
            tree_Widgets_Widgets.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(tree_Widgets_Widgets, "tree_Widgets_Widgets");
            tree_Widgets_Widgets.Name = "tree_Widgets_Widgets";
            tree_Widgets_Widgets.SelectedInactiveNodeForeColor =
        System.Drawing.Color.Empty;
            tree_Widgets_Widgets.SelectedNodeForeColor = System.Drawing.Color.Empty;
            tree_Widgets_Widgets.ShowCheckboxes = true;
            tree_Widgets_Widgets.NodeSelected += tree_Widgets_Widgets_NodeSelected;
            tree_Widgets_Widgets.NodeCheckedChanged +=
        tree_Widgets_Widgets_NodeCheckedChanged;
            tree_Widgets_Widgets.NodeDoubleClicked +=
        tree_Widgets_Widgets_NodeDoubleClicked;
            //
            // flowLayoutPanel8
            //
            resources.ApplyResources(flowLayoutPanel8, "flowLayoutPanel8");
            flowLayoutPanel8.Controls.Add(button_Widgets_AddNewWidget);
            flowLayoutPanel8.Controls.Add(button_Widgets_RemoveWidget);
            flowLayoutPanel8.Controls.Add(button_Widgets_ChangeWidget);
            flowLayoutPanel8.Name = "flowLayoutPanel8";
            //
            // button_Widgets_AddNewWidget
            //
            resources.ApplyResources(button_Widgets_AddNewWidget, "button_Widgets_AddNewWidget");
            button_Widgets_AddNewWidget.Name = "button_Widgets_AddNewWidget";
            button_Widgets_AddNewWidget.Click += button_Widgets_AddNewWidget_Click;
            //
            // button_Widgets_RemoveWidget
            //
            resources.ApplyResources(button_Widgets_RemoveWidget, "button_Widgets_RemoveWidget");
            button_Widgets_RemoveWidget.Name = "button_Widgets_RemoveWidget";
            button_Widgets_RemoveWidget.Click += button_Widgets_RemoveWidget_Click;
            //
            // button_Widgets_ChangeWidget
            //
            resources.ApplyResources(button_Widgets_ChangeWidget, "button_Widgets_ChangeWidget");
            button_Widgets_ChangeWidget.Name = "button_Widgets_ChangeWidget";
            button_Widgets_ChangeWidget.Click += button_Widgets_ChangeWidget_Click;
            //
            // ControlSettingsWidgets
            //
            Controls.Add(group_Widgets_Widgets);
            Name = "ControlSettingsWidgets";
            resources.ApplyResources(this, "$this");
            group_Widgets_Widgets.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel8.ResumeLayout(false);
            flowLayoutPanel8.PerformLayout();
            ResumeLayout(false);

        }

        #endregion

        #region private feilds
        private SeparatorBox group_Widgets_Widgets;
        private FlowLayoutPanelEx flowLayoutPanel8;
        private ControlButton button_Widgets_AddNewWidget;
        private ControlButton button_Widgets_RemoveWidget;
        private ControlButton button_Widgets_ChangeWidget;
        private LabelEx label_Widgets_List;
        private ControlTreeView tree_Widgets_Widgets;
        private TableLayoutPanelEx tableLayoutPanel1;
        #endregion
    }
}
