/*
 * Shows a fixed dialog where the user picks one of three looks in a ControlThemeSelect and
 * confirms with OK. Confirming, by the button, Enter or a double-click on a theme, stores the
 * chosen style under the "ThemeStyle" setting and then asks ThemeManager to initialise the theme
 * again. The OK button carries DialogResult.OK, so a modally shown dialog closes after the click
 * handler returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Common.UI.Themes;
using RenriVel.UI.Controls.WizardControls;

namespace RenriVel.UI.Forms
{
    public class FormChooseTheme : ThemeForm
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel pnlButtonDark3d;
        private System.Windows.Forms.Panel pnlButtonBright3d;
        private System.Windows.Forms.Label label_Theme_DifferentLook;
        private System.Windows.Forms.Label label_Theme_ChooseTheme;
        private ControlThemeSelect controlThemeSelect;
        private Button buttonOK;
        private Panel panel1;
        private Panel panel2;

        public FormChooseTheme()
        {
            InitializeComponent();
        }

        /// <summary>
        /// White is assigned after the base call, so it is the background left in place whatever
        /// the base theming sets.
        /// </summary>
        protected override void setTheme()
        {
            base.setTheme();

            BackColor = Color.White;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The header font is set at load time, using the family of the system message box font
            // at size 12, so the header follows that system font instead of a fixed designer font.
            this.label_Theme_ChooseTheme.Font = PaintUtils.CreateFont(SystemFonts.MessageBoxFont.FontFamily, 12);
            // The resource text is a format string, and the brand name fills its first
            // placeholder.
            this.label_Theme_DifferentLook.Text = string.Format(Resources.UI.Forms.DifferentLookUpdate, BrandingUtils.BrandName);
        }

        /// <summary>
        /// A double-click is routed through PerformClick so it takes the same path as pressing OK:
        /// the setting is saved and the button's DialogResult applies.
        /// </summary>
        private void controlThemeSelect_ThemeDoubleClicked(object sender, EventArgs e)
        {
            this.buttonOK.PerformClick();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The enum values map to stored strings that do not all match their names: Modern is
            // written as "default". Any other value writes nothing.
            switch (controlThemeSelect.SelectedTheme)
            {
                case ControlThemeSelect.SelectedThemeType.Classic:
                    Program.Settings.SetValue("ThemeStyle", "classic");
                    break;

                case ControlThemeSelect.SelectedThemeType.Modern:
                    Program.Settings.SetValue("ThemeStyle", "default");
                    break;

                case ControlThemeSelect.SelectedThemeType.Arctic:
                    Program.Settings.SetValue("ThemeStyle", "arctic");
                    break;
            }

            // InitTheme runs on every click, including when no case matched and the stored style
            // is unchanged.
            ThemeManager.Instance.InitTheme();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormChooseTheme));
            this.pnlButtonDark3d = new System.Windows.Forms.Panel();
            this.pnlButtonBright3d = new System.Windows.Forms.Panel();
            this.label_Theme_DifferentLook = new System.Windows.Forms.Label();
            this.label_Theme_ChooseTheme = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.controlThemeSelect = new RenriVel.UI.Controls.WizardControls.ControlThemeSelect();
            this.SuspendLayout();
            // 
            // pnlButtonDark3d
            // 
            resources.ApplyResources(this.pnlButtonDark3d, "pnlButtonDark3d");
            this.pnlButtonDark3d.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlButtonDark3d.Name = "pnlButtonDark3d";
            //
            // pnlButtonBright3d
            //
            resources.ApplyResources(this.pnlButtonBright3d, "pnlButtonBright3d");
            this.pnlButtonBright3d.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.pnlButtonBright3d.Name = "pnlButtonBright3d";
            //
            // label_Theme_DifferentLook
            //
            resources.ApplyResources(this.label_Theme_DifferentLook, "label_Theme_DifferentLook");
            this.label_Theme_DifferentLook.Name = "label_Theme_DifferentLook";
            //
            // label_Theme_ChooseTheme
            //
            resources.ApplyResources(this.label_Theme_ChooseTheme, "label_Theme_ChooseTheme");
            this.label_Theme_ChooseTheme.Name = "label_Theme_ChooseTheme";
            this.label_Theme_ChooseTheme.Tag = "Header";
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.SystemColors.ControlDark;
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel2.Name = "panel2";
            // 
            // controlThemeSelect
            //
            resources.ApplyResources(this.controlThemeSelect, "controlThemeSelect");
            this.controlThemeSelect.Name = "controlThemeSelect";
            this.controlThemeSelect.ThemeDoubleClicked += new System.EventHandler(this.controlThemeSelect_ThemeDoubleClicked);
            // 
            // FormChooseTheme
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.controlThemeSelect);
            this.Controls.Add(this.pnlButtonDark3d);
            this.Controls.Add(this.pnlButtonBright3d);
            this.Controls.Add(this.label_Theme_DifferentLook);
            this.Controls.Add(this.label_Theme_ChooseTheme);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormChooseTheme";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
