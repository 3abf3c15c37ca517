using RenriVel.UI.Forms;
namespace RenriVel.Protocols.Slack
{
    partial class SlackOptionsControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SlackOptionsControl));
            this.separatorBox1 = new RenriVel.Common.UI.Controls.SeparatorBox();
            this.tableLayoutPanelEx1 = new RenriVel.Common.UI.Controls.TableLayoutPanelEx();
            this.rightAlignedLabel4 = new RenriVel.Common.UI.Controls.RightAlignedLabel();
            this.controlTextBoxAccountName = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.separatorBox1.SuspendLayout();
            this.tableLayoutPanelEx1.SuspendLayout();
            this.SuspendLayout();
            //
            // separatorBox1
            //
            resources.ApplyResources(this.separatorBox1, "separatorBox1");
            this.separatorBox1.BoxStyle = RenriVel.Common.UI.Controls.SeparatorBox.Style.Inset;
            this.separatorBox1.Controls.Add(this.tableLayoutPanelEx1);
            this.separatorBox1.Name = "separatorBox1";
            //
            // tableLayoutPanelEx1
            //
            resources.ApplyResources(this.tableLayoutPanelEx1, "tableLayoutPanelEx1");
            this.tableLayoutPanelEx1.Controls.Add(this.rightAlignedLabel4, 0, 0);
            this.tableLayoutPanelEx1.Controls.Add(this.controlTextBoxAccountName, 1, 0);
            this.tableLayoutPanelEx1.Name = "tableLayoutPanelEx1";
            //
            // rightAlignedLabel4
            //
            resources.ApplyResources(this.rightAlignedLabel4, "rightAlignedLabel4");
            this.rightAlignedLabel4.Name = "rightAlignedLabel4";
            //
            // controlTextBoxAccountName
            //
            resources.ApplyResources(this.controlTextBoxAccountName, "controlTextBoxAccountName");
            this.controlTextBoxAccountName.Name = "controlTextBoxAccountName";
            this.controlTextBoxAccountName.TextChanged += new System.EventHandler<RenriVel.Common.UI.Controls.ControlTextBox.TextChangedEventArgs>(this.controlTextBoxAccountName_TextChanged);
            //
            // SlackOptionsControl
            //
            this.Controls.Add(this.separatorBox1);
            this.Name = "SlackOptionsControl";
            resources.ApplyResources(this, "$this");
            this.separatorBox1.ResumeLayout(false);
            this.tableLayoutPanelEx1.ResumeLayout(false);
            this.tableLayoutPanelEx1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private RenriVel.Common.UI.Controls.SeparatorBox separatorBox1;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanelEx1;
        private RenriVel.Common.UI.Controls.RightAlignedLabel rightAlignedLabel4;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox controlTextBoxAccountName;
    }
}
