/*
 * Shows predefined options as image cards, 120 by 120 by default, with square images. The control
 * starts with an empty bindable list of ImageWithTag items. Because the column count always equals
 * the item count, every card sits in one row, and the height is set to one scaled card height plus
 * vertical padding and 2 pixels.
 */
using RenriVel.Common.UI;
using RenriVel.Collections;
using System.ComponentModel;
using System.Drawing;

namespace RenriVel.UI.Controls.WizardControls;

/// <summary>
/// Represents a control to display a predefined option list.
/// </summary>
public class ControlOptionList : ControlItemCardsWithImage
{
    /// <inheritdoc/>
    [DefaultValue(typeof(Size), "120, 120")]
    public override Size CardSize
    {
        get => base.CardSize;
        set => base.CardSize = value;
    }

    /// <inheritdoc/>
    [DefaultValue(false)]
    public override bool DrawRoundImage
    {
        get => base.DrawRoundImage;
        set => base.DrawRoundImage = value;
    }

    public ControlOptionList()
    {
        CardSize = new Size(120, 120);
        DrawRoundImage = false;
        SetItemList(new BindableList<ImageWithTag>());
    }

    /// <inheritdoc/>
    protected override bool ShowFocusCues => false;

    /// <inheritdoc/>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        if (!UIUtils.DesignMode)
        {
            setHeight();
        }
    }

    /// <inheritdoc/>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
        base.ScaleControl(factor, specified);
        setHeight();
    }

    private void setHeight()
    {
        // This runs on load outside design mode and again after every scaling pass, keeping the
        // height at one card row.
        Height =
            ScaleUtils.Scale(this, CardSize.Height)
            + Padding.Vertical + 2;
    }

    /// <inheritdoc/>
    protected override int GetColumnsCount(int width)
    {
        // Width is ignored, so all items go in a single row. With no items this returns 0.
        return ItemsCount;
    }
}
