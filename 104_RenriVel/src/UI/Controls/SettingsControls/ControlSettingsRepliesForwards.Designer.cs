using RenriVel.Collections;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Common.UI.Controls.ControlTextBox;

namespace RenriVel.UI.Controls.SettingsControls
{
    partial class ControlSettingsRepliesForwards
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsRepliesForwards));
            this.tableLayout_RepliesForwards = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.group_RepliesForwards_General = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel15 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.check_RepliesForwards_CloseOriginalMessageOnReply = new RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox();
            this.label_RepliesForwards_WhenReplying = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_ReplyStyle = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_RepliesForwards_WhenForwarding = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_ForwardStyle = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.group_RepliesForwards_SubjectModifications = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel14 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_RepliesForwards_SubjectModificationsForReplies = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_RepliesChangeStyle = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_RepliesForwards_SubjectModificationsForForwards = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_ForwardsChangeStyle = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.group_RepliesForwards_ReplyHeader = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel16 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_RepliesForwards_ReplyHeaderStyle = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_ReplyHeaderStyle = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_RepliesForwards_ReplyHeaderPreview = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_RepliesForwards_ReplyHeaderPreview = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.group_RepliesForwards_ForwardHeader = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanel17 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_RepliesForwards_ForwardHeaderStyle = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_ForwardHeaderStyle = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.label_RepliesForwards_ForwardHeaderPreview = new RenriVel.Common.UI.Controls.LabelEx();
            this.text_RepliesForwards_ForwardHeaderPreview = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.label_RepliesForwards_EmailForRepliesAndForwards = new RenriVel.Common.UI.Controls.LabelEx();
            this.combo_RepliesForwards_EmailForRepliesAndForwards = new RenriVel.Common.UI.Controls.ComboBoxWithDataGrid();
            this.tableLayout_RepliesForwards.SuspendLayout();
            this.group_RepliesForwards_General.SuspendLayout();
            this.tableLayoutPanel15.SuspendLayout();
            this.group_RepliesForwards_SubjectModifications.SuspendLayout();
            this.tableLayoutPanel14.SuspendLayout();
            this.group_RepliesForwards_ReplyHeader.SuspendLayout();
            this.tableLayoutPanel16.SuspendLayout();
            this.group_RepliesForwards_ForwardHeader.SuspendLayout();
            this.tableLayoutPanel17.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayout_RepliesForwards
            // 
            resources.ApplyResources(this.tableLayout_RepliesForwards, "tableLayout_RepliesForwards");
            this.tableLayout_RepliesForwards.Controls.Add(this.group_RepliesForwards_General, 0, 0);
            this.tableLayout_RepliesForwards.Controls.Add(this.group_RepliesForwards_SubjectModifications, 0, 1);
            this.tableLayout_RepliesForwards.Controls.Add(this.group_RepliesForwards_ReplyHeader, 0, 2);
            this.tableLayout_RepliesForwards.Controls.Add(this.group_RepliesForwards_ForwardHeader, 0, 3);
            this.tableLayout_RepliesForwards.Name = "tableLayout_RepliesForwards";
            // 
            // group_RepliesForwards_General
            // 
            resources.ApplyResources(this.group_RepliesForwards_General, "group_RepliesForwards_General");
            this.group_RepliesForwards_General.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Separator;
            this.group_RepliesForwards_General.Controls.Add(this.tableLayoutPanel15);
            this.group_RepliesForwards_General.Name = "group_RepliesForwards_General";
            // 
            // tableLayoutPanel15
            // 
            resources.ApplyResources(this.tableLayoutPanel15, "tableLayoutPanel15");
            this.tableLayoutPanel15.Controls.Add(this.check_RepliesForwards_CloseOriginalMessageOnReply, 0, 0);
            this.tableLayoutPanel15.Controls.Add(this.combo_RepliesForwards_EmailForRepliesAndForwards, 1, 1);
            this.tableLayoutPanel15.Controls.Add(this.label_RepliesForwards_EmailForRepliesAndForwards, 0, 1);
            this.tableLayoutPanel15.Controls.Add(this.label_RepliesForwards_WhenReplying, 0, 2);
            this.tableLayoutPanel15.Controls.Add(this.combo_RepliesForwards_ReplyStyle, 1, 2);
            this.tableLayoutPanel15.Controls.Add(this.label_RepliesForwards_WhenForwarding, 0, 3);
            this.tableLayoutPanel15.Controls.Add(this.combo_RepliesForwards_ForwardStyle, 1, 3);
            this.tableLayoutPanel15.Name = "tableLayoutPanel15";
            // 
            // check_RepliesForwards_CloseOriginalMessageOnReply
            // 
            this.tableLayoutPanel15.SetColumnSpan(this.check_RepliesForwards_CloseOriginalMessageOnReply, 2);
            resources.ApplyResources(this.check_RepliesForwards_CloseOriginalMessageOnReply, "check_RepliesForwards_CloseOriginalMessageOnReply");
            this.check_RepliesForwards_CloseOriginalMessageOnReply.Name = "check_RepliesForwards_CloseOriginalMessageOnReply";
            // 
            // label_RepliesForwards_WhenReplying
            // 
            resources.ApplyResources(this.label_RepliesForwards_WhenReplying, "label_RepliesForwards_WhenReplying");
            this.label_RepliesForwards_WhenReplying.Name = "label_RepliesForwards_WhenReplying";
            // 
            // combo_RepliesForwards_ReplyStyle
            // 
            resources.ApplyResources(this.combo_RepliesForwards_ReplyStyle, "combo_RepliesForwards_ReplyStyle");
            this.combo_RepliesForwards_ReplyStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyStyle.Items"));
            this.combo_RepliesForwards_ReplyStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyStyle.Items1"));
            this.combo_RepliesForwards_ReplyStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyStyle.Items2"));
            this.combo_RepliesForwards_ReplyStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyStyle.Items3"));
            this.combo_RepliesForwards_ReplyStyle.Name = "combo_RepliesForwards_ReplyStyle";
            // 
            // label_RepliesForwards_WhenForwarding
            // 
            resources.ApplyResources(this.label_RepliesForwards_WhenForwarding, "label_RepliesForwards_WhenForwarding");
            this.label_RepliesForwards_WhenForwarding.Name = "label_RepliesForwards_WhenForwarding";
            // 
            // combo_RepliesForwards_ForwardStyle
            // 
            resources.ApplyResources(this.combo_RepliesForwards_ForwardStyle, "combo_RepliesForwards_ForwardStyle");
            this.combo_RepliesForwards_ForwardStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardStyle.Items"));
            this.combo_RepliesForwards_ForwardStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardStyle.Items1"));
            this.combo_RepliesForwards_ForwardStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardStyle.Items2"));
            this.combo_RepliesForwards_ForwardStyle.Name = "combo_RepliesForwards_ForwardStyle";
            // 
            // group_RepliesForwards_SubjectModifications
            // 
            resources.ApplyResources(this.group_RepliesForwards_SubjectModifications, "group_RepliesForwards_SubjectModifications");
            this.group_RepliesForwards_SubjectModifications.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Separator;
            this.group_RepliesForwards_SubjectModifications.Controls.Add(this.tableLayoutPanel14);
            this.group_RepliesForwards_SubjectModifications.Name = "group_RepliesForwards_SubjectModifications";
            // 
            // tableLayoutPanel14
            // 
            resources.ApplyResources(this.tableLayoutPanel14, "tableLayoutPanel14");
            this.tableLayoutPanel14.Controls.Add(this.label_RepliesForwards_SubjectModificationsForReplies, 0, 0);
            this.tableLayoutPanel14.Controls.Add(this.combo_RepliesForwards_RepliesChangeStyle, 1, 0);
            this.tableLayoutPanel14.Controls.Add(this.label_RepliesForwards_SubjectModificationsForForwards, 0, 1);
            this.tableLayoutPanel14.Controls.Add(this.combo_RepliesForwards_ForwardsChangeStyle, 1, 1);
            this.tableLayoutPanel14.Name = "tableLayoutPanel14";
            // 
            // label_RepliesForwards_SubjectModificationsForReplies
            // 
            resources.ApplyResources(this.label_RepliesForwards_SubjectModificationsForReplies, "label_RepliesForwards_SubjectModificationsForReplies");
            this.label_RepliesForwards_SubjectModificationsForReplies.Name = "label_RepliesForwards_SubjectModificationsForReplies";
            // 
            // combo_RepliesForwards_RepliesChangeStyle
            // 
            resources.ApplyResources(this.combo_RepliesForwards_RepliesChangeStyle, "combo_RepliesForwards_RepliesChangeStyle");
            this.combo_RepliesForwards_RepliesChangeStyle.Name = "combo_RepliesForwards_RepliesChangeStyle";
            // 
            // label_RepliesForwards_SubjectModificationsForForwards
            // 
            resources.ApplyResources(this.label_RepliesForwards_SubjectModificationsForForwards, "label_RepliesForwards_SubjectModificationsForForwards");
            this.label_RepliesForwards_SubjectModificationsForForwards.Name = "label_RepliesForwards_SubjectModificationsForForwards";
            // 
            // combo_RepliesForwards_ForwardsChangeStyle
            // 
            resources.ApplyResources(this.combo_RepliesForwards_ForwardsChangeStyle, "combo_RepliesForwards_ForwardsChangeStyle");
            this.combo_RepliesForwards_ForwardsChangeStyle.Name = "combo_RepliesForwards_ForwardsChangeStyle";
            // 
            // group_RepliesForwards_ReplyHeader
            // 
            this.group_RepliesForwards_ReplyHeader.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Separator;
            this.group_RepliesForwards_ReplyHeader.Controls.Add(this.tableLayoutPanel16);
            resources.ApplyResources(this.group_RepliesForwards_ReplyHeader, "group_RepliesForwards_ReplyHeader");
            this.group_RepliesForwards_ReplyHeader.Name = "group_RepliesForwards_ReplyHeader";
            // 
            // tableLayoutPanel16
            // 
            resources.ApplyResources(this.tableLayoutPanel16, "tableLayoutPanel16");
            this.tableLayoutPanel16.Controls.Add(this.label_RepliesForwards_ReplyHeaderStyle, 0, 0);
            this.tableLayoutPanel16.Controls.Add(this.combo_RepliesForwards_ReplyHeaderStyle, 1, 0);
            this.tableLayoutPanel16.Controls.Add(this.label_RepliesForwards_ReplyHeaderPreview, 0, 1);
            this.tableLayoutPanel16.Controls.Add(this.text_RepliesForwards_ReplyHeaderPreview, 1, 1);
            this.tableLayoutPanel16.Name = "tableLayoutPanel16";
            // 
            // label_RepliesForwards_ReplyHeaderStyle
            // 
            resources.ApplyResources(this.label_RepliesForwards_ReplyHeaderStyle, "label_RepliesForwards_ReplyHeaderStyle");
            this.label_RepliesForwards_ReplyHeaderStyle.Name = "label_RepliesForwards_ReplyHeaderStyle";
            // 
            // combo_RepliesForwards_ReplyHeaderStyle
            // 
            resources.ApplyResources(this.combo_RepliesForwards_ReplyHeaderStyle, "combo_RepliesForwards_ReplyHeaderStyle");
            this.combo_RepliesForwards_ReplyHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyHeaderStyle.Items"));
            this.combo_RepliesForwards_ReplyHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyHeaderStyle.Items1"));
            this.combo_RepliesForwards_ReplyHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyHeaderStyle.Items2"));
            this.combo_RepliesForwards_ReplyHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyHeaderStyle.Items3"));
            this.combo_RepliesForwards_ReplyHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ReplyHeaderStyle.Items4"));
            this.combo_RepliesForwards_ReplyHeaderStyle.Name = "combo_RepliesForwards_ReplyHeaderStyle";
            this.combo_RepliesForwards_ReplyHeaderStyle.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_RepliesForwards_ReplyHeaderStyle_SelectedIndexChanged);
            // 
            // label_RepliesForwards_ReplyHeaderPreview
            // 
            resources.ApplyResources(this.label_RepliesForwards_ReplyHeaderPreview, "label_RepliesForwards_ReplyHeaderPreview");
            this.label_RepliesForwards_ReplyHeaderPreview.Name = "label_RepliesForwards_ReplyHeaderPreview";
            // 
            // text_RepliesForwards_ReplyHeaderPreview
            // 
            this.text_RepliesForwards_ReplyHeaderPreview.AllowEnterKey = true;
            this.text_RepliesForwards_ReplyHeaderPreview.AllowTabKey = true;
            resources.ApplyResources(this.text_RepliesForwards_ReplyHeaderPreview, "text_RepliesForwards_ReplyHeaderPreview");
            this.text_RepliesForwards_ReplyHeaderPreview.Multiline = true;
            this.text_RepliesForwards_ReplyHeaderPreview.MultilineMaxLinesCount = 0;
            this.text_RepliesForwards_ReplyHeaderPreview.Name = "text_RepliesForwards_ReplyHeaderPreview";
            this.text_RepliesForwards_ReplyHeaderPreview.ReadOnly = true;
            // 
            // group_RepliesForwards_ForwardHeader
            // 
            this.group_RepliesForwards_ForwardHeader.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Separator;
            this.group_RepliesForwards_ForwardHeader.Controls.Add(this.tableLayoutPanel17);
            resources.ApplyResources(this.group_RepliesForwards_ForwardHeader, "group_RepliesForwards_ForwardHeader");
            this.group_RepliesForwards_ForwardHeader.Name = "group_RepliesForwards_ForwardHeader";
            // 
            // tableLayoutPanel17
            // 
            resources.ApplyResources(this.tableLayoutPanel17, "tableLayoutPanel17");
            this.tableLayoutPanel17.Controls.Add(this.label_RepliesForwards_ForwardHeaderStyle, 0, 0);
            this.tableLayoutPanel17.Controls.Add(this.combo_RepliesForwards_ForwardHeaderStyle, 1, 0);
            this.tableLayoutPanel17.Controls.Add(this.label_RepliesForwards_ForwardHeaderPreview, 0, 1);
            this.tableLayoutPanel17.Controls.Add(this.text_RepliesForwards_ForwardHeaderPreview, 1, 1);
            this.tableLayoutPanel17.Name = "tableLayoutPanel17";
            // 
            // label_RepliesForwards_ForwardHeaderStyle
            // 
            resources.ApplyResources(this.label_RepliesForwards_ForwardHeaderStyle, "label_RepliesForwards_ForwardHeaderStyle");
            this.label_RepliesForwards_ForwardHeaderStyle.Name = "label_RepliesForwards_ForwardHeaderStyle";
            // 
            // combo_RepliesForwards_ForwardHeaderStyle
            // 
            resources.ApplyResources(this.combo_RepliesForwards_ForwardHeaderStyle, "combo_RepliesForwards_ForwardHeaderStyle");
            this.combo_RepliesForwards_ForwardHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardHeaderStyle.Items"));
            this.combo_RepliesForwards_ForwardHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardHeaderStyle.Items1"));
            this.combo_RepliesForwards_ForwardHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardHeaderStyle.Items2"));
            this.combo_RepliesForwards_ForwardHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardHeaderStyle.Items3"));
            this.combo_RepliesForwards_ForwardHeaderStyle.Items.Add(resources.GetString("combo_RepliesForwards_ForwardHeaderStyle.Items4"));
            this.combo_RepliesForwards_ForwardHeaderStyle.Name = "combo_RepliesForwards_ForwardHeaderStyle";
            this.combo_RepliesForwards_ForwardHeaderStyle.SelectedIndexChanged += new System.EventHandler<System.EventArgs>(this.combo_RepliesForwards_ForwardHeaderStyle_SelectedIndexChanged);
            // 
            // label_RepliesForwards_ForwardHeaderPreview
            // 
            resources.ApplyResources(this.label_RepliesForwards_ForwardHeaderPreview, "label_RepliesForwards_ForwardHeaderPreview");
            this.label_RepliesForwards_ForwardHeaderPreview.Name = "label_RepliesForwards_ForwardHeaderPreview";
            // 
            // text_RepliesForwards_ForwardHeaderPreview
            // 
            this.text_RepliesForwards_ForwardHeaderPreview.AllowEnterKey = true;
            this.text_RepliesForwards_ForwardHeaderPreview.AllowTabKey = true;
            resources.ApplyResources(this.text_RepliesForwards_ForwardHeaderPreview, "text_RepliesForwards_ForwardHeaderPreview");
            this.text_RepliesForwards_ForwardHeaderPreview.Multiline = true;
            this.text_RepliesForwards_ForwardHeaderPreview.MultilineMaxLinesCount = 0;
            this.text_RepliesForwards_ForwardHeaderPreview.Name = "text_RepliesForwards_ForwardHeaderPreview";
            this.text_RepliesForwards_ForwardHeaderPreview.ReadOnly = true;
            // 
            // label_RepliesForwards_EmailForRepliesAndForwards
            // 
            resources.ApplyResources(this.label_RepliesForwards_EmailForRepliesAndForwards, "label_RepliesForwards_EmailForRepliesAndForwards");
            this.label_RepliesForwards_EmailForRepliesAndForwards.Name = "label_RepliesForwards_EmailForRepliesAndForwards";
            // 
            // combo_RepliesForwards_EmailForRepliesAndForwards
            // 
            resources.ApplyResources(this.combo_RepliesForwards_EmailForRepliesAndForwards, "combo_RepliesForwards_EmailForRepliesAndForwards");
            this.combo_RepliesForwards_EmailForRepliesAndForwards.Items.Add(resources.GetString("combo_RepliesForwards_EmailForRepliesAndForwards.Items"));
            this.combo_RepliesForwards_EmailForRepliesAndForwards.Items.Add(resources.GetString("combo_RepliesForwards_EmailForRepliesAndForwards.Items1"));
            this.combo_RepliesForwards_EmailForRepliesAndForwards.Items.Add(resources.GetString("combo_RepliesForwards_EmailForRepliesAndForwards.Items2"));
            this.combo_RepliesForwards_EmailForRepliesAndForwards.Name = "combo_RepliesForwards_EmailForRepliesAndForwards";
            // 
            // ControlSettingsRepliesForwards
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayout_RepliesForwards);
            this.Name = "ControlSettingsRepliesForwards";
            this.tableLayout_RepliesForwards.ResumeLayout(false);
            this.tableLayout_RepliesForwards.PerformLayout();
            this.group_RepliesForwards_General.ResumeLayout(false);
            this.group_RepliesForwards_General.PerformLayout();
            this.tableLayoutPanel15.ResumeLayout(false);
            this.tableLayoutPanel15.PerformLayout();
            this.group_RepliesForwards_SubjectModifications.ResumeLayout(false);
            this.group_RepliesForwards_SubjectModifications.PerformLayout();
            this.tableLayoutPanel14.ResumeLayout(false);
            this.tableLayoutPanel14.PerformLayout();
            this.group_RepliesForwards_ReplyHeader.ResumeLayout(false);
            this.tableLayoutPanel16.ResumeLayout(false);
            this.tableLayoutPanel16.PerformLayout();
            this.group_RepliesForwards_ForwardHeader.ResumeLayout(false);
            this.tableLayoutPanel17.ResumeLayout(false);
            this.tableLayoutPanel17.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TableLayoutPanelEx tableLayout_RepliesForwards;
        private SeparatorBox group_RepliesForwards_ForwardHeader;
        private TableLayoutPanelEx tableLayoutPanel17;
        private ComboBoxWithDataGrid combo_RepliesForwards_ForwardHeaderStyle;
        private LabelEx label_RepliesForwards_ForwardHeaderStyle;
        private ControlTextBox text_RepliesForwards_ForwardHeaderPreview;
        private LabelEx label_RepliesForwards_ForwardHeaderPreview;
        private SeparatorBox group_RepliesForwards_ReplyHeader;
        private TableLayoutPanelEx tableLayoutPanel16;
        private ComboBoxWithDataGrid combo_RepliesForwards_ReplyHeaderStyle;
        private LabelEx label_RepliesForwards_ReplyHeaderStyle;
        private ControlTextBox text_RepliesForwards_ReplyHeaderPreview;
        private LabelEx label_RepliesForwards_ReplyHeaderPreview;
        private SeparatorBox group_RepliesForwards_SubjectModifications;
        private TableLayoutPanelEx tableLayoutPanel14;
        private LabelEx label_RepliesForwards_SubjectModificationsForForwards;
        private ComboBoxWithDataGrid combo_RepliesForwards_ForwardsChangeStyle;
        private ComboBoxWithDataGrid combo_RepliesForwards_RepliesChangeStyle;
        private LabelEx label_RepliesForwards_SubjectModificationsForReplies;
        private SeparatorBox group_RepliesForwards_General;
        private TableLayoutPanelEx tableLayoutPanel15;
        private ControlCheckBox check_RepliesForwards_CloseOriginalMessageOnReply;
        private LabelEx label_RepliesForwards_WhenForwarding;
        private ComboBoxWithDataGrid combo_RepliesForwards_ReplyStyle;
        private LabelEx label_RepliesForwards_WhenReplying;
        private ComboBoxWithDataGrid combo_RepliesForwards_ForwardStyle;
        private ComboBoxWithDataGrid combo_RepliesForwards_EmailForRepliesAndForwards;
        private LabelEx label_RepliesForwards_EmailForRepliesAndForwards;
    }
}
