/*
 * Settings page for toolbar layout: two pairs of radio buttons pick Left or Center alignment, and
 * three buttons open toolbar editing for different windows. LoadSettings copies CommonSettings
 * into the radios, and ServerSettings decides whether each pair can be changed.
 * SaveSettingsInternal writes the radios back to CommonSettings. Each edit button builds a
 * throwaway window, passes this control to its EditToolbar, sets ApplySettings, then disposes the
 * window.
 */
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.Storage.Application;
using RenriVel.UI.Forms;
using System;
using System.Windows.Forms;

namespace RenriVel.UI.Controls.SettingsControls
{
    public class ControlSettingsToolbarCustomize : ControlSettingsBase
    {
        private System.ComponentModel.IContainer components;
        private SeparatorBox group_Toolbars_Toolbars;
        private TableLayoutPanelEx tableLayout_Toolbars_Toolbars;
        private LabelEx label_Toolbars_Main;
        private ControlButton button_Toolbars_Main;
        private LabelEx label_Toolbars_Compose;
        private ControlButton button_Toolbars_Compose;
        private LabelEx label_Toolbars_Detail;
        private ControlButton button_Toolbars_Detail;
        private SeparatorBox group_Toolbars_Alignment;
        private TableLayoutPanelEx tableLayout_Toolbars_Alignment;
        private LabelEx label_Tooolbars_MainAlignment;
        private ControlRadioButton radio_Toolbars_MainCenter;
        private ControlRadioButton radio_Toolbars_MainLeft;
        private LabelEx label_Tooolbars_OtherAlignment;
        private ControlRadioButton radio_Toolbars_OtherCenter;
        private ControlRadioButton radio_Toolbars_OtherLeft;
        private TableLayoutPanelEx tableLayoutPanel1;

        public ControlSettingsToolbarCustomize()
        {
            InitializeComponent();
        }

        public override void LoadSettings()
        {
            // Only Left is tested, so any other stored alignment shows as Center.
            radio_Toolbars_MainLeft.Checked = (CommonSettings.ToolbarAlignment_Main == CommonSettings.MainToolbarAlignment.Left);
            this.radio_Toolbars_MainLeft.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(RenriVel.Program.Settings.ToolbarAlignmentMain);

            // Center is the inverse of Left, so exactly one radio in the pair is checked, and it
            // shares Left's Enabled state.
            this.radio_Toolbars_MainCenter.Checked = !this.radio_Toolbars_MainLeft.Checked;
            this.radio_Toolbars_MainCenter.Enabled = this.radio_Toolbars_MainLeft.Enabled;

            this.radio_Toolbars_OtherLeft.Checked = (CommonSettings.ToolbarAlignment_Other == CommonSettings.MainToolbarAlignment.Left);
            this.radio_Toolbars_OtherLeft.Enabled = ServerSettings.Instance.IsSettingAllowedToEdit(RenriVel.Program.Settings.ToolbarAlignmentOther);

            this.radio_Toolbars_OtherCenter.Checked = !this.radio_Toolbars_OtherLeft.Checked;
            this.radio_Toolbars_OtherCenter.Enabled = this.radio_Toolbars_OtherLeft.Enabled;
        }

        public override void SaveSettingsInternal()
        {
            // Only the Left radios are read, so an unchecked Left always saves Center.
            CommonSettings.ToolbarAlignment_Main = radio_Toolbars_MainLeft.Checked ? CommonSettings.MainToolbarAlignment.Left : CommonSettings.MainToolbarAlignment.Center;
            CommonSettings.ToolbarAlignment_Other = radio_Toolbars_OtherLeft.Checked ? CommonSettings.MainToolbarAlignment.Left : CommonSettings.MainToolbarAlignment.Center;
        }

        private void button_Toolbars_Main_Click(object sender, EventArgs e)
        {
            // The window exists only to host toolbar editing and is disposed when the using block
            // ends. ApplySettings is set once EditToolbar returns, whatever the user did in it.
            using (formMain main = formMain.CreateNew(ItemType.Mail, (Folder)null))
            {
                main.EditToolbar(this);
                ApplySettings = true;
            }
        }

        private void button_Toolbars_Compose_Click(object sender, EventArgs e)
        {
            using (formSendMail main = formSendMail.CreateNew())
            {
                main.EditToolbar(this);
                ApplySettings = true;
            }
        }

        private void button_Toolbars_Detail_Click(object sender, EventArgs e)
        {
            // Unlike the other two buttons, this window comes from its parameterless constructor
            // rather than a CreateNew factory.
            using (formMail main = new formMail())
            {
                main.EditToolbar(this);
                ApplySettings = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Child components are released only on an explicit Dispose, not from the finalizer
            // path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Layout is suspended on every container until all children are added, and text and sizes
        /// come from resources. The Group strings "main" and "other" keep the two radio pairs
        /// apart.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlSettingsToolbarCustomize));
            this.group_Toolbars_Toolbars = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayout_Toolbars_Toolbars = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Toolbars_Main = new RenriVel.Common.UI.Controls.LabelEx();
            this.button_Toolbars_Main = new RenriVel.Common.UI.Controls.ControlButton();
            this.label_Toolbars_Compose = new RenriVel.Common.UI.Controls.LabelEx();
            this.button_Toolbars_Compose = new RenriVel.Common.UI.Controls.ControlButton();
            this.label_Toolbars_Detail = new RenriVel.Common.UI.Controls.LabelEx();
            this.button_Toolbars_Detail = new RenriVel.Common.UI.Controls.ControlButton();
            this.group_Toolbars_Alignment = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayout_Toolbars_Alignment = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.label_Tooolbars_MainAlignment = new RenriVel.Common.UI.Controls.LabelEx();
            this.radio_Toolbars_MainCenter = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_Toolbars_MainLeft = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.label_Tooolbars_OtherAlignment = new RenriVel.Common.UI.Controls.LabelEx();
            this.radio_Toolbars_OtherCenter = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.radio_Toolbars_OtherLeft = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.tableLayoutPanel1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.group_Toolbars_Toolbars.SuspendLayout();
            this.tableLayout_Toolbars_Toolbars.SuspendLayout();
            this.group_Toolbars_Alignment.SuspendLayout();
            this.tableLayout_Toolbars_Alignment.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // group_Toolbars_Toolbars
            // 
            resources.ApplyResources(this.group_Toolbars_Toolbars, "group_Toolbars_Toolbars");
            this.group_Toolbars_Toolbars.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Box;
            this.group_Toolbars_Toolbars.Controls.Add(this.tableLayout_Toolbars_Toolbars);
            this.group_Toolbars_Toolbars.Name = "group_Toolbars_Toolbars";
            // 
            // tableLayout_Toolbars_Toolbars
            // 
            resources.ApplyResources(this.tableLayout_Toolbars_Toolbars, "tableLayout_Toolbars_Toolbars");
            this.tableLayout_Toolbars_Toolbars.Controls.Add(this.label_Toolbars_Main, 0, 0);
            this.tableLayout_Toolbars_Toolbars.Controls.Add(this.button_Toolbars_Main, 1, 0);
            this.tableLayout_Toolbars_Toolbars.Controls.Add(this.label_Toolbars_Compose, 0, 1);
            this.tableLayout_Toolbars_Toolbars.Controls.Add(this.button_Toolbars_Compose, 1, 1);
            this.tableLayout_Toolbars_Toolbars.Controls.Add(this.label_Toolbars_Detail, 0, 2);
            this.tableLayout_Toolbars_Toolbars.Controls.Add(this.button_Toolbars_Detail, 1, 2);
            this.tableLayout_Toolbars_Toolbars.Name = "tableLayout_Toolbars_Toolbars";
            // 
            // label_Toolbars_Main
            // 
            resources.ApplyResources(this.label_Toolbars_Main, "label_Toolbars_Main");
            this.label_Toolbars_Main.Name = "label_Toolbars_Main";
            // 
            // button_Toolbars_Main
            // 
            resources.ApplyResources(this.button_Toolbars_Main, "button_Toolbars_Main");
            this.button_Toolbars_Main.Name = "button_Toolbars_Main";
            this.button_Toolbars_Main.Click += new System.EventHandler(this.button_Toolbars_Main_Click);
            // 
            // label_Toolbars_Compose
            // 
            resources.ApplyResources(this.label_Toolbars_Compose, "label_Toolbars_Compose");
            this.label_Toolbars_Compose.Name = "label_Toolbars_Compose";
            // 
            // button_Toolbars_Compose
            // 
            resources.ApplyResources(this.button_Toolbars_Compose, "button_Toolbars_Compose");
            this.button_Toolbars_Compose.Name = "button_Toolbars_Compose";
            this.button_Toolbars_Compose.Click += new System.EventHandler(this.button_Toolbars_Compose_Click);
            // 
            // label_Toolbars_Detail
            // 
            resources.ApplyResources(this.label_Toolbars_Detail, "label_Toolbars_Detail");
            this.label_Toolbars_Detail.Name = "label_Toolbars_Detail";
            // 
            // button_Toolbars_Detail
            // 
            resources.ApplyResources(this.button_Toolbars_Detail, "button_Toolbars_Detail");
            this.button_Toolbars_Detail.Name = "button_Toolbars_Detail";
            this.button_Toolbars_Detail.Click += new System.EventHandler(this.button_Toolbars_Detail_Click);
            // 
            // group_Toolbars_Alignment
            // 
            this.group_Toolbars_Alignment.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Box;
            this.group_Toolbars_Alignment.Controls.Add(this.tableLayout_Toolbars_Alignment);
            resources.ApplyResources(this.group_Toolbars_Alignment, "group_Toolbars_Alignment");
            this.group_Toolbars_Alignment.Name = "group_Toolbars_Alignment";
            // 
            // tableLayout_Toolbars_Alignment
            // 
            resources.ApplyResources(this.tableLayout_Toolbars_Alignment, "tableLayout_Toolbars_Alignment");
            this.tableLayout_Toolbars_Alignment.Controls.Add(this.label_Tooolbars_MainAlignment, 0, 0);
            this.tableLayout_Toolbars_Alignment.Controls.Add(this.radio_Toolbars_MainCenter, 0, 1);
            this.tableLayout_Toolbars_Alignment.Controls.Add(this.radio_Toolbars_MainLeft, 0, 2);
            this.tableLayout_Toolbars_Alignment.Controls.Add(this.label_Tooolbars_OtherAlignment, 0, 3);
            this.tableLayout_Toolbars_Alignment.Controls.Add(this.radio_Toolbars_OtherCenter, 0, 4);
            this.tableLayout_Toolbars_Alignment.Controls.Add(this.radio_Toolbars_OtherLeft, 0, 5);
            this.tableLayout_Toolbars_Alignment.Name = "tableLayout_Toolbars_Alignment";
            // 
            // label_Tooolbars_MainAlignment
            // 
            resources.ApplyResources(this.label_Tooolbars_MainAlignment, "label_Tooolbars_MainAlignment");
            this.label_Tooolbars_MainAlignment.Name = "label_Tooolbars_MainAlignment";
            // 
            // radio_Toolbars_MainCenter
            // 
            resources.ApplyResources(this.radio_Toolbars_MainCenter, "radio_Toolbars_MainCenter");
            this.radio_Toolbars_MainCenter.Group = "main";
            this.radio_Toolbars_MainCenter.Name = "radio_Toolbars_MainCenter";
            // 
            // radio_Toolbars_MainLeft
            // 
            resources.ApplyResources(this.radio_Toolbars_MainLeft, "radio_Toolbars_MainLeft");
            this.radio_Toolbars_MainLeft.Group = "main";
            this.radio_Toolbars_MainLeft.Name = "radio_Toolbars_MainLeft";
            // 
            // label_Tooolbars_OtherAlignment
            // 
            resources.ApplyResources(this.label_Tooolbars_OtherAlignment, "label_Tooolbars_OtherAlignment");
            this.label_Tooolbars_OtherAlignment.Name = "label_Tooolbars_OtherAlignment";
            // 
            // radio_Toolbars_OtherCenter
            // 
            resources.ApplyResources(this.radio_Toolbars_OtherCenter, "radio_Toolbars_OtherCenter");
            this.radio_Toolbars_OtherCenter.Group = "other";
            this.radio_Toolbars_OtherCenter.Name = "radio_Toolbars_OtherCenter";
            // 
            // radio_Toolbars_OtherLeft
            // 
            resources.ApplyResources(this.radio_Toolbars_OtherLeft, "radio_Toolbars_OtherLeft");
            this.radio_Toolbars_OtherLeft.Group = "other";
            this.radio_Toolbars_OtherLeft.Name = "radio_Toolbars_OtherLeft";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.group_Toolbars_Toolbars, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.group_Toolbars_Alignment, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ControlSettingsToolbarCustomize
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ControlSettingsToolbarCustomize";
            resources.ApplyResources(this, "$this");
            this.group_Toolbars_Toolbars.ResumeLayout(false);
            this.group_Toolbars_Toolbars.PerformLayout();
            this.tableLayout_Toolbars_Toolbars.ResumeLayout(false);
            this.tableLayout_Toolbars_Toolbars.PerformLayout();
            this.group_Toolbars_Alignment.ResumeLayout(false);
            this.group_Toolbars_Alignment.PerformLayout();
            this.tableLayout_Toolbars_Alignment.ResumeLayout(false);
            this.tableLayout_Toolbars_Alignment.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
