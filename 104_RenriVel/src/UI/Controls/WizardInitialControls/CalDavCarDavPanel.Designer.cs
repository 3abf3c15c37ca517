using RenriVel.Common.UI.Controls.TextBoxEx;

namespace RenriVel.UI.Controls.WizardInitialControls
{
    partial class CalDavCarDavPanel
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
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.label_CalDav_EnterYourAccountSettings = new System.Windows.Forms.Label();
            this.text_CalDav_Password = new TextBoxEx();
            this.label_CalDav_Password = new System.Windows.Forms.Label();
            this.label_CalDav_Location = new System.Windows.Forms.Label();
            this.text_CalDav_Location = new TextBoxEx();
            this.text_CalDav_Login = new TextBoxEx();
            this.label_CalDav_Login = new System.Windows.Forms.Label();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 1;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Controls.Add(this.label_CalDav_EnterYourAccountSettings, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.text_CalDav_Password, 0, 6);
            this.tableLayoutPanel2.Controls.Add(this.label_CalDav_Password, 0, 5);
            this.tableLayoutPanel2.Controls.Add(this.label_CalDav_Location, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.text_CalDav_Location, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.text_CalDav_Login, 0, 4);
            this.tableLayoutPanel2.Controls.Add(this.label_CalDav_Login, 0, 3);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 7;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(410, 189);
            this.tableLayoutPanel2.TabIndex = 77;
            // 
            // label_CalDav_EnterYourAccountSettings
            // 
            this.label_CalDav_EnterYourAccountSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_CalDav_EnterYourAccountSettings.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_CalDav_EnterYourAccountSettings.Location = new System.Drawing.Point(0, 0);
            this.label_CalDav_EnterYourAccountSettings.Margin = new System.Windows.Forms.Padding(0, 0, 0, 4);
            this.label_CalDav_EnterYourAccountSettings.Name = "label_CalDav_EnterYourAccountSettings";
            this.label_CalDav_EnterYourAccountSettings.Size = new System.Drawing.Size(410, 26);
            this.label_CalDav_EnterYourAccountSettings.TabIndex = 0;
            this.label_CalDav_EnterYourAccountSettings.Text = "Enter your CalDAV/CardDAV account settings.";
            // 
            // text_CalDav_Password
            // 
            this.text_CalDav_Password.Dock = System.Windows.Forms.DockStyle.Top;
            this.text_CalDav_Password.Location = new System.Drawing.Point(3, 142);
            this.text_CalDav_Password.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.text_CalDav_Password.Name = "text_CalDav_Password";
            this.text_CalDav_Password.Size = new System.Drawing.Size(404, 20);
            this.text_CalDav_Password.TabIndex = 74;
            this.text_CalDav_Password.UseSystemPasswordChar = true;
            // 
            // label_CalDav_Password
            // 
            this.label_CalDav_Password.AutoSize = true;
            this.label_CalDav_Password.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_CalDav_Password.Location = new System.Drawing.Point(1, 126);
            this.label_CalDav_Password.Margin = new System.Windows.Forms.Padding(1, 0, 0, 3);
            this.label_CalDav_Password.Name = "label_CalDav_Password";
            this.label_CalDav_Password.Size = new System.Drawing.Size(56, 13);
            this.label_CalDav_Password.TabIndex = 75;
            this.label_CalDav_Password.Text = "&Password:";
            // 
            // label_CalDav_Location
            // 
            this.label_CalDav_Location.AutoSize = true;
            this.label_CalDav_Location.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_CalDav_Location.Location = new System.Drawing.Point(1, 30);
            this.label_CalDav_Location.Margin = new System.Windows.Forms.Padding(1, 0, 0, 3);
            this.label_CalDav_Location.Name = "label_CalDav_Location";
            this.label_CalDav_Location.Size = new System.Drawing.Size(360, 13);
            this.label_CalDav_Location.TabIndex = 3;
            this.label_CalDav_Location.Text = "&Account address URL (f.e. http://www.example.com/.well-known/caldav):";
            // 
            // text_CalDav_Location
            // 
            this.text_CalDav_Location.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.text_CalDav_Location.Location = new System.Drawing.Point(3, 46);
            this.text_CalDav_Location.Margin = new System.Windows.Forms.Padding(3, 0, 3, 12);
            this.text_CalDav_Location.Name = "text_CalDav_Location";
            this.text_CalDav_Location.Size = new System.Drawing.Size(404, 20);
            this.text_CalDav_Location.TabIndex = 4;
            this.text_CalDav_Location.TextChanged += new System.EventHandler(this.text_CalDav_Location_TextChanged);
            // 
            // text_CalDav_Login
            // 
            this.text_CalDav_Login.Dock = System.Windows.Forms.DockStyle.Top;
            this.text_CalDav_Login.Location = new System.Drawing.Point(3, 94);
            this.text_CalDav_Login.Margin = new System.Windows.Forms.Padding(3, 0, 3, 12);
            this.text_CalDav_Login.Name = "text_CalDav_Login";
            this.text_CalDav_Login.Size = new System.Drawing.Size(404, 20);
            this.text_CalDav_Login.TabIndex = 72;
            // 
            // label_CalDav_Login
            // 
            this.label_CalDav_Login.AutoSize = true;
            this.label_CalDav_Login.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label_CalDav_Login.Location = new System.Drawing.Point(1, 78);
            this.label_CalDav_Login.Margin = new System.Windows.Forms.Padding(1, 0, 0, 3);
            this.label_CalDav_Login.Name = "label_CalDav_Login";
            this.label_CalDav_Login.Size = new System.Drawing.Size(61, 13);
            this.label_CalDav_Login.TabIndex = 73;
            this.label_CalDav_Login.Text = "&User name:";
            // 
            // CalDavCarDavPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CalDavCarDavPanel";
            this.Size = new System.Drawing.Size(410, 189);
            this.Load += new System.EventHandler(this.CalDavCarDavPanel_Load);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label_CalDav_EnterYourAccountSettings;
        private TextBoxEx text_CalDav_Password;
        private System.Windows.Forms.Label label_CalDav_Password;
        private System.Windows.Forms.Label label_CalDav_Location;
        private TextBoxEx text_CalDav_Location;
        private TextBoxEx text_CalDav_Login;
        private System.Windows.Forms.Label label_CalDav_Login;
    }
}
