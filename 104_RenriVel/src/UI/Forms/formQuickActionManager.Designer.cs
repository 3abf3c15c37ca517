using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlDataGrid;
using RenriVel.Resources.UI;
using RenriVel.UI.Controls.ToolStripButtons;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.UI.Forms
{
    [ExcludeFromCodeCoverage]
    partial class formQuickActionManager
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(formQuickActionManager));
            this.stripButton_Edit = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.stripButton_Delete = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.stripButton_Duplicate = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.stripButton_MoveUp = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.stripButton_MoveDown = new RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton();
            this.realPosition = new RenriVel.RestoreState.RealPosition(this.components);
            this.dataGridQuickActions = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid();
            this.controlWaiting = new ControlWaiting();
            this.toolStrip_Center.SuspendLayout();
            this.panel_Content.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // stripButton_ActionButton
            // 
            resources.ApplyResources(this.stripButton_ActionButton, "stripButton_ActionButton");
            this.stripButton_ActionButton.Click += new System.EventHandler(this.stripButtonNewQuickAction_Click);
            // 
            // toolStrip_Center
            // 
            resources.ApplyResources(this.toolStrip_Center, "toolStrip_Center");
            this.toolStrip_Center.Controls.Add(this.stripButton_Edit);
            this.toolStrip_Center.Controls.Add(this.stripButton_Duplicate);
            this.toolStrip_Center.Controls.Add(this.stripButton_Delete);
            this.toolStrip_Center.Controls.Add(this.stripButton_MoveUp);
            this.toolStrip_Center.Controls.Add(this.stripButton_MoveDown);
            this.toolStrip_Center.Items.Add(this.stripButton_Edit);
            this.toolStrip_Center.Items.Add(this.stripButton_Duplicate);
            this.toolStrip_Center.Items.Add(this.stripButton_Delete);
            this.toolStrip_Center.Items.Add(this.stripButton_MoveUp);
            this.toolStrip_Center.Items.Add(this.stripButton_MoveDown);
            this.toolStrip_Center.ItemsWithoutTextPadding = new System.Windows.Forms.Padding(5);
            // 
            // panel_Content
            // 
            resources.ApplyResources(this.panel_Content, "panel_Content");
            this.panel_Content.Controls.Add(this.controlWaiting);
            this.panel_Content.Controls.Add(this.dataGridQuickActions);
            // 
            // stripButton_Edit
            // 
            resources.ApplyResources(this.stripButton_Edit, "stripButton_Edit");
            this.stripButton_Edit.Name = "stripButton_Edit";
            this.stripButton_Edit.Click += new System.EventHandler(this.stripButtonModifyQuickAction_Click);
            // 
            // stripButton_Delete
            // 
            resources.ApplyResources(this.stripButton_Delete, "stripButton_Delete");
            this.stripButton_Delete.Name = "stripButton_Delete";
            this.stripButton_Delete.Click += new System.EventHandler(this.stripButtonDelete_Click);
            // 
            // stripButton_MoveUp
            // 
            resources.ApplyResources(this.stripButton_MoveUp, "stripButton_MoveUp");
            this.stripButton_MoveUp.Name = "stripButton_MoveUp";
            this.stripButton_MoveUp.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
            this.stripButton_MoveUp.Click += new System.EventHandler(this.stripButtonMoveUp_Click);
            // 
            // stripButton_Duplicate
            // 
            resources.ApplyResources(this.stripButton_Duplicate, "stripButton_Duplicate");
            this.stripButton_Duplicate.Name = "stripButton_Duplicate";
            this.stripButton_Duplicate.Click += new System.EventHandler(this.stripButtonDuplicate_Click);
            // 
            // stripButton_MoveDown
            // 
            resources.ApplyResources(this.stripButton_MoveDown, "stripButton_MoveDown");
            this.stripButton_MoveDown.Name = "stripButton_MoveDown";
            this.stripButton_MoveDown.Style = RenriVel.Common.UI.Controls.ControlToolStrip.ButtonDisplayStyle.Image;
            this.stripButton_MoveDown.Click += new System.EventHandler(this.stripButtonMoveDown_Click);
            // 
            // realPosition
            // 
            this.realPosition.Parent = this;
            this.realPosition.SettingsPath = "formQuickActionManager";
            // 
            // dataGridQuickActions
            // 
            this.dataGridQuickActions.AllowDrop = true;
            this.dataGridQuickActions.AutomaticallyResizeColumnsToFit = true;
            resources.ApplyResources(this.dataGridQuickActions, "dataGridQuickActions");
            this.dataGridQuickActions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.dataGridQuickActions.EditableMode = RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid.EditableModeType.Nothing;
            this.dataGridQuickActions.FullRowSelect = true;
            this.dataGridQuickActions.MultiSelect = true;
            this.dataGridQuickActions.Name = "dataGridQuickActions";
            this.dataGridQuickActions.FocusedIndexChanged += new System.EventHandler<DataGridFocusedIndexChangedEventArgs>(this.dataGridQuickActions_FocusedIndexChanged);
            this.dataGridQuickActions.CellDoubleClicked += new System.EventHandler<DataGridCellClickedEventArgs>(this.dataGridQuickActions_CellDoubleClicked);
            this.dataGridQuickActions.CellNeedText += new System.EventHandler<DataGridCellNeedValueEventArgs>(this.dataGridQuickActions_CellNeedText);
            // 
            // controlWaiting
            // 
            resources.ApplyResources(this.controlWaiting, "controlWaiting");
            this.controlWaiting.Name = "controlWaiting";
            this.controlWaiting.ShowInAutomationContentView = false;
            this.controlWaiting.TabStop = false;
            // 
            // formQuickActionManager
            // 
            resources.ApplyResources(this, "$this");
            this.DrawHorizontalLine = false;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "formQuickActionManager";
            this.realPosition.SetRestoreLocation(this, true);
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Controls.SetChildIndex(this.panel_Content, 0);
            this.toolStrip_Center.ResumeLayout(false);
            this.toolStrip_Center.PerformLayout();
            this.panel_Content.ResumeLayout(false);
            this.panel_Content.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.realPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ControlMainToolStripButton stripButton_Edit;
        private ControlMainToolStripButton stripButton_Delete;
        private ControlMainToolStripButton stripButton_Duplicate;
        private ControlMainToolStripButton stripButton_MoveUp;
        private ControlMainToolStripButton stripButton_MoveDown;
        private RestoreState.RealPosition realPosition;
        private RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid dataGridQuickActions;
        private RenriVel.Common.UI.Controls.ControlWaiting controlWaiting;
    }
}
