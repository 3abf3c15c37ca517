using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms
{
    public class FormIncompleteSearch : RenriVel.UI.Forms.BorderlessBaseForm
    {
        private System.ComponentModel.IContainer components;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel1;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_AlwaysDownload;
        private RenriVel.Common.UI.Controls.LabelEx labelDownloadNow;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radio_DownloadNow;
        private RenriVel.Common.UI.Controls.LabelEx labelAlwaysDownload;
        private RenriVel.UI.Wizard.Header headerInstructions;
        private RenriVel.Common.UI.Controls.LabelEx labelDontShowAgain;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton radioDontShowAgain;
        private RenriVel.Common.UI.Controls.ControlButton stripButton_Accept;
        private RenriVel.Common.UI.Controls.OkSaveCancelTableLayoutPanel tableLayout_Bottom;
        private RenriVel.Common.UI.Controls.ControlButton stripButton_Cancel;

        public enum ActionType
        {
            DownloadAlways,
            DownloadNow,
            DontShow
        }

        public RenriVel.UI.Forms.FormIncompleteSearch.ActionType Action
        {
            get
            {
                if (radio_AlwaysDownload.Checked)
                    return ActionType.DownloadAlways;
                else if (radio_DownloadNow.Checked)
                    return ActionType.DownloadNow;

                return ActionType.DontShow;
            }
        }

        public FormIncompleteSearch()
        {
            InitializeComponent();
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            ClientSize = new System.Drawing.Size(ClientSize.Width,
                headerInstructions.Height + tableLayoutPanel1.Height + tableLayout_Bottom.Height + Padding.Vertical);
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RenriVel.UI.Forms.FormIncompleteSearch));
            this.tableLayoutPanel1 = new TableLayoutPanelEx();
            this.radio_AlwaysDownload = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.labelAlwaysDownload = new RenriVel.Common.UI.Controls.LabelEx();
            this.radio_DownloadNow = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.labelDownloadNow = new RenriVel.Common.UI.Controls.LabelEx();
            this.radioDontShowAgain = new RenriVel.Common.UI.Controls.ControlButtons.ControlRadioButton();
            this.labelDontShowAgain = new RenriVel.Common.UI.Controls.LabelEx();
            this.stripButton_Accept = new RenriVel.Common.UI.Controls.ControlButton();
            this.headerInstructions = new RenriVel.UI.Wizard.Header();
            this.tableLayout_Bottom = new OkSaveCancelTableLayoutPanel();
            this.stripButton_Cancel = new RenriVel.Common.UI.Controls.ControlButton();

            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayout_Bottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            
            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.radio_AlwaysDownload, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelAlwaysDownload, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.radio_DownloadNow, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelDownloadNow, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.radioDontShowAgain, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelDontShowAgain, 0, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // radio_AlwaysDownload
            this.radio_AlwaysDownload.Checked = true;
            resources.ApplyResources(this.radio_AlwaysDownload, "radio_AlwaysDownload");
            this.radio_AlwaysDownload.Name = "radio_AlwaysDownload";

            // labelAlwaysDownload
            resources.ApplyResources(this.labelAlwaysDownload, "labelAlwaysDownload");
            this.labelAlwaysDownload.Name = "labelAlwaysDownload";

            // radio_DownloadNow
            resources.ApplyResources(this.radio_DownloadNow, "radio_DownloadNow");
            this.radio_DownloadNow.Name = "radio_DownloadNow";

            // labelDownloadNow
            resources.ApplyResources(this.labelDownloadNow, "labelDownloadNow");
            this.labelDownloadNow.Name = "labelDownloadNow";

            // radioDontShowAgain
            resources.ApplyResources(this.radioDontShowAgain, "radioDontShowAgain");
            this.radioDontShowAgain.Name = "radioDontShowAgain";

            // labelDontShowAgain
            resources.ApplyResources(this.labelDontShowAgain, "labelDontShowAgain");
            this.labelDontShowAgain.Name = "labelDontShowAgain";

            // stripButton_Accept
            resources.ApplyResources(this.stripButton_Accept, "stripButton_Accept");
            this.stripButton_Accept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.stripButton_Accept.Name = "stripButton_Accept";

            // headerInstructions
            resources.ApplyResources(this.headerInstructions, "headerInstructions");
            this.headerInstructions.CausesValidation = false;
            this.headerInstructions.Name = "headerInstructions";

            // tableLayout_Bottom
            resources.ApplyResources(this.tableLayout_Bottom, "tableLayout_Bottom");
            this.tableLayout_Bottom.Controls.Add(this.stripButton_Accept, 0, 0);
            this.tableLayout_Bottom.Controls.Add(this.stripButton_Cancel, 2, 0);
            this.tableLayout_Bottom.Name = "tableLayout_Bottom";

            // stripButton_Cancel
            this.stripButton_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.stripButton_Cancel, "stripButton_Cancel");
            this.stripButton_Cancel.Name = "stripButton_Cancel";

            // FormIncompleteSearch
            this.AcceptButton = this.stripButton_Accept;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.stripButton_Cancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.tableLayout_Bottom);
            this.Controls.Add(this.headerInstructions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormIncompleteSearch";
            this.ShowInTaskbar = false;

            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayout_Bottom.ResumeLayout(false);
            this.tableLayout_Bottom.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
