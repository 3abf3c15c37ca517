namespace RenriVel.UI.Controls
{
    partial class controlToggleButton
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
            this.SuspendLayout();
            // 
            // controlToggleButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "controlToggleButton";
            this.Size = new System.Drawing.Size(32, 33);
            this.Load += new System.EventHandler(this.controlToggleButton_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.controlToggleButton_MouseDown);
            this.MouseEnter += new System.EventHandler(this.controlToggleButton_MouseEnter);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.controlToggleButton_Paint);
            this.MouseLeave += new System.EventHandler(this.controlToggleButton_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.controlToggleButton_MouseUp);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
