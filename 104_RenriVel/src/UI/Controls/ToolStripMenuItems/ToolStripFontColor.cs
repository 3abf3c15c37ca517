using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.ControlFontSelect;
using System.ComponentModel;
using RenriVel.Common.UI.Controls.ToolStripMenuItems;

namespace RenriVel.UI.Controls.ToolStripMenuItems;

/// <summary>
/// ToolStripFontColor.
/// </summary>
public class ToolStripFontColor : ToolStripMenuItemWithControl
{
    private IContainer components;
    private readonly ControlFontColorSelect colorPicker;

    /// <summary>
    /// Gets or sets the color selected.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color Color
    {
        get
        {
            return colorPicker.SelectedColor;
        }

        // ColorChanged is raised on every assignment, even when the value is unchanged.
        set
        {
            colorPicker.SelectedColor = value;
            OnColorChanged(new EventArgs());
        }
    }

    /// <summary>
    /// Occurs when the color changed.
    /// </summary>
    public event EventHandler<EventArgs> ColorChanged;

    /// <summary>
    /// Raises the ColorChanged event.
    /// </summary>
    protected virtual void OnColorChanged(EventArgs e)
    {
        ColorChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Initializes a new instance of the RenriVel.UI.Controls.ToolStripMenuItems.ToolStripFontColor class.
    /// </summary>
    public ToolStripFontColor() : base(new ControlFontColorSelect())
    {
        InitializeComponent();

        colorPicker = (ControlFontColorSelect)InnerControl;
        colorPicker.SelectedColorChanged += colorPicker_SelectedColorChanged;
    }

    /// <inheritdoc/>
    protected override void OnDropDownOpened(EventArgs e)
    {
        base.OnDropDownOpened(e);

        // The picker takes the menu item's font each time the popup opens, so font changes made
        // while it was closed apply.
        InnerControl.Font = this.Font;
    }

    [System.Diagnostics.CodeAnalysis.MemberNotNull(nameof(components))]
    private void InitializeComponent()
    {
        components = new Container();

        popupWindowHelper.DropShadowEnabled = true;
        popupWindowHelper.LayoutStyle = ToolStripLayoutStyle.Flow;
    }

    /// <inheritdoc/>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Handles the select color event of the color picker.
    /// </summary>
    private void colorPicker_SelectedColorChanged(object sender, EventArgs e)
    {
        // The popup closes first; the setter then passes the same value back to the picker and
        // raises ColorChanged.
        popupWindowHelper.Close(ToolStripDropDownCloseReason.ItemClicked);
        Color = colorPicker.SelectedColor;
    }
}
