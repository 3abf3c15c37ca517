namespace RenriVel.UI.Controls.MainViewControls
{
  partial class ControlMainViewWidget
  {
    private System.ComponentModel.IContainer? components = null;
    private ControlWidgetManager.ControlWidgetManager controlWidgetManager;

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlMainViewWidget));
      this.controlWidgetManager = new RenriVel.UI.Controls.ControlWidgetManager.ControlWidgetManager();
      this.SuspendLayout();
      // 
      // controlWidgetManager
      // 
      this.controlWidgetManager.ColumnSpacing = 10;
      resources.ApplyResources(this.controlWidgetManager, "controlWidgetManager");
      this.controlWidgetManager.ItemsSpacing = 10;
      this.controlWidgetManager.Name = "controlWidgetManager";
      this.controlWidgetManager.WidgetSettingsRequested += new System.EventHandler<System.EventArgs>(this.controlWidgetManager_WidgetSettingsRequested);
      // 
      // ControlMainViewWidget
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.controlWidgetManager);
      this.Name = "ControlMainViewWidget";
      this.ResumeLayout(false);
    }
  }
}
