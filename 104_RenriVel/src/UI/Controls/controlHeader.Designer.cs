namespace RenriVel.UI.Controls
{
    partial class controlHeader
    {
        private System.ComponentModel.IContainer components;
        private RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox textSubject;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(controlHeader));
            this.textSubject = new RenriVel.Common.UI.Controls.ControlTextBox.ControlTextBox();
            this.SuspendLayout();
            // 
            // textSubject
            // 
            resources.ApplyResources(this.textSubject, "textSubject");
            this.textSubject.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textSubject.Name = "textSubject";
            this.textSubject.ShowEllipsis = true;
            this.textSubject.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.textSubject.Enter += new System.EventHandler(this.textSubject_Enter);
            this.textSubject.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textSubject_KeyDown);
            this.textSubject.Leave += new System.EventHandler(this.textSubject_Leave);
            this.textSubject.HandleDestroyed += new System.EventHandler(this.textSubject_Leave);
            this.textSubject.Dock = System.Windows.Forms.DockStyle.None;
            // 
            // controlHeader
            // 
            resources.ApplyResources(this, "$this");
            this.AutoSize = true;
            this.Controls.Add(this.textSubject);
            this.DoubleBuffered = true;
            this.Name = "controlHeader";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
