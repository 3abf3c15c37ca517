using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsAIFeatures
    {
        private System.ComponentModel.IContainer components = null;
        private ControlNotificationAccountSelector accountSelector;
        private SeparatorBox group_Features;
        private TableLayoutPanelEx table_Features;
        private ControlCheckBoxWithDefaultState check_SummarizeButton;
        private ControlCheckBoxWithDefaultState check_ContextualReplies;
        private ControlCheckBoxWithDefaultState check_TaskDetection;
        private ControlCheckBoxWithDefaultState check_EventDetection;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsAIFeatures));
            accountSelector = new ControlNotificationAccountSelector();
            group_Features = new SeparatorBox();
            table_Features = new TableLayoutPanelEx();
            check_SummarizeButton = new ControlCheckBoxWithDefaultState();
            check_ContextualReplies = new ControlCheckBoxWithDefaultState();
            check_TaskDetection = new ControlCheckBoxWithDefaultState();
            check_EventDetection = new ControlCheckBoxWithDefaultState();
            group_Features.SuspendLayout();
            table_Features.SuspendLayout();
            SuspendLayout();
            // 
            // accountSelector
            // 
            resources.ApplyResources(accountSelector, "accountSelector");
            accountSelector.AccountType = ControlNotificationAccountSelector.AccountSelectorType.AI;
            accountSelector.Name = "accountSelector";
            accountSelector.SelectedAccountChanged += new EventHandler<RenriVel.Accounts.IAccount>(accountSelector_SelectedAccountChanged);
            // 
            // group_Features
            // 
            resources.ApplyResources(group_Features, "group_Features");
            group_Features.BoxStyle = SeparatorBox.Style.WithoutTitle;
            group_Features.Controls.Add(table_Features);
            group_Features.Name = "group_Features";
            // 
            // table_Features
            // 
            resources.ApplyResources(table_Features, "table_Features");
            table_Features.Controls.Add(check_SummarizeButton, 0, 0);
            table_Features.Controls.Add(check_ContextualReplies, 0, 1);
            table_Features.Controls.Add(check_TaskDetection, 0, 2);
            table_Features.Controls.Add(check_EventDetection, 0, 3);
            table_Features.Name = "table_Features";
            // 
            // check_SummarizeButton
            // 
            resources.ApplyResources(check_SummarizeButton, "check_SummarizeButton");
            check_SummarizeButton.Name = "check_SummarizeButton";
            check_SummarizeButton.CheckStateChanged += ControlChanged;
            // 
            // check_ContextualReplies
            // 
            resources.ApplyResources(check_ContextualReplies, "check_ContextualReplies");
            check_ContextualReplies.Name = "check_ContextualReplies";
            check_ContextualReplies.CheckStateChanged += ControlChanged;
            // 
            // check_TaskDetection
            // 
            resources.ApplyResources(check_TaskDetection, "check_TaskDetection");
            check_TaskDetection.Name = "check_TaskDetection";
            check_TaskDetection.CheckStateChanged += ControlChanged;
            // 
            // check_EventDetection
            // 
            resources.ApplyResources(check_EventDetection, "check_EventDetection");
            check_EventDetection.Name = "check_EventDetection";
            check_EventDetection.CheckStateChanged += ControlChanged;
            // 
            // ControlSettingsAIFeatures
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(group_Features);
            Controls.Add(accountSelector);
            Name = "ControlSettingsAIFeatures";
            group_Features.ResumeLayout(false);
            group_Features.PerformLayout();
            table_Features.ResumeLayout(false);
            table_Features.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
