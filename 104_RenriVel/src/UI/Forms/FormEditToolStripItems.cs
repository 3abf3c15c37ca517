/*
 * Thin designer-backed form over the generic tool strip item editor: each constructor passes its
 * loaders to the base and then applies localized resources to the buttons, background panel and
 * form, with no minimum item count.
 */
namespace RenriVel.UI.Forms;
internal class FormEditToolStripItems : FormEditToolStripItemsGeneric
{
    public FormEditToolStripItems()
    {
        InitializeComponent();
    }
    public FormEditToolStripItems(ToolStripItemsLoader itemsLoader)
        : base(itemsLoader)
    {
        InitializeComponent();
    }
    public FormEditToolStripItems(ToolStripItemsLoader[] itemsLoaders)
        : base(itemsLoaders)
    {
        InitializeComponent();
    }
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormEditToolStripItems));
        ((System.ComponentModel.ISupportInitialize)this).BeginInit();
        SuspendLayout();
        // 
        // buttonCancel
        // 
        resources.ApplyResources(buttonCancel, "buttonCancel");
        // 
        // buttonOk
        // 
        resources.ApplyResources(buttonOk, "buttonOk");
        // 
        // panelBackground
        // 
        resources.ApplyResources(panelBackground, "panelBackground");
        // 
        // FormEditToolStripItems
        // 
        resources.ApplyResources(this, "$this");
        DoubleBuffered = true;
        MinimumItemsCount = 0;
        Name = "FormEditToolStripItems";
        Controls.SetChildIndex(panelBackground, 0);
        ((System.ComponentModel.ISupportInitialize)this).EndInit();
        ResumeLayout(false);
        PerformLayout();
    }
}
