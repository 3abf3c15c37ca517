/*
 * Adds a "show icons only" check box below the available-items grid of the tool strip editor. On
 * load it is checked only when every loader's ShowIconsOnly value is true, with null counting as
 * false. Restoring defaults clears it, and saving copies its state to every loader before the base
 * save runs.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using RenriVel.Common.UI.Controls.ControlButtons;
using RenriVel.UI.Themes;

namespace RenriVel.UI.Forms;
internal class FormEditToolStripItemsWithIconsOnly : FormEditToolStripItems
{
    private ControlCheckBox check_iconsOnly;

    public FormEditToolStripItemsWithIconsOnly() => init();

    public FormEditToolStripItemsWithIconsOnly(ToolStripItemsLoader itemsLoader)
        : base(itemsLoader) => init();

    public FormEditToolStripItemsWithIconsOnly(ToolStripItemsLoader[] itemsLoaders)
        : base(itemsLoaders) => init();

    [MemberNotNull(nameof(check_iconsOnly))]
    private void init()
    {
        // Created before the design-mode check so the field is never null, as the MemberNotNull
        // attribute declares. In design mode the box is not added to the layout.
        check_iconsOnly = new ControlCheckBox();

        if (UIUtils.DesignMode)
        {
            return;
        }

        // 
        // check_iconsOnly
        // 
        check_iconsOnly.Margin = new Padding(3, 5, 3, 0);
        check_iconsOnly.Anchor = AnchorStyles.Left;
        check_iconsOnly.Text = RenriVel.Resources.UI.Forms.ShowIconsOnly;
        // Shrinking the grid's row span by one frees row 3, where the check box spans three
        // columns.
        int rowSpan = tableLayoutPanel1.GetRowSpan(dataGridAvailableItems);
        tableLayoutPanel1.SetRowSpan(dataGridAvailableItems, rowSpan - 1);
        tableLayoutPanel1.SetColumnSpan(check_iconsOnly, 3);
        tableLayoutPanel1.SetRow(check_iconsOnly, 3);
        tableLayoutPanel1.SetColumn(check_iconsOnly, 0);
        tableLayoutPanel1.Controls.Add(check_iconsOnly);

        ThemeSetter.SetThemeForControl(check_iconsOnly);
    }

    protected override void save()
    {
        foreach (var itemsLoader in itemsLoaders)
        {
            // Assigned before base.save, which saves and then reloads each loader.
            itemsLoader.ShowIconsOnly = check_iconsOnly.Checked;
        }
        base.save();
    }

    protected override void refreshInternal(bool defaults)
    {
        base.refreshInternal(defaults);
        if (defaults)
        {
            check_iconsOnly.Checked = false;
        }
    }

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // With an empty loader array, All returns true and the box starts checked.
        check_iconsOnly.Checked = itemsLoaders.All(il => il.ShowIconsOnly.GetValueOrDefault());
    }
}
