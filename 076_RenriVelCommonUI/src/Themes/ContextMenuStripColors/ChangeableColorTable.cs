/*
 * Exposes every color slot of CustomColorTable as a read-write property, so a ToolStrip color
 * scheme can be built or adjusted one entry at a time after construction. Each setter writes the
 * protected field that CustomColorTable's override of the same name returns, and each getter reads
 * that same field, so a value set here is what the next read through the base table sees. A setter
 * only stores the value: there is no validation, no change notification and no repaint. The only
 * constructor is the implicit one, which runs CustomColorTable's parameterless constructor, so any
 * slot never set stays at default(Color), which is Color.Empty.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes.ContextMenuStripColors;

/// <summary>
/// Each property here shares its name with an override in CustomColorTable but is declared without
/// override. A caller typed as ProfessionalColorTable reaches the override, and a caller typed as
/// ChangeableColorTable reaches this property. Both read the same field, so the two paths return
/// the same value.
/// </summary>
public class ChangeableColorTable : CustomColorTable
{
    /// <summary>
    /// The Button* entries come in checked, pressed and selected sets. Within a gradient, Begin,
    /// Middle and End are separate fields, so a gradient that is only partly set keeps Color.Empty
    /// in every stop not assigned.
    /// </summary>
    public Color ButtonCheckedGradientBegin
    {
        get { return buttonCheckedGradientBegin; }
        set { buttonCheckedGradientBegin = value; }
    }

    public Color ButtonCheckedGradientEnd
    {
        get { return buttonCheckedGradientEnd; }
        set { buttonCheckedGradientEnd = value; }
    }

    public Color ButtonCheckedGradientMiddle
    {
        get { return buttonCheckedGradientMiddle; }
        set { buttonCheckedGradientMiddle = value; }
    }

    public Color ButtonCheckedHighlight
    {
        get { return buttonCheckedHighlight; }
        set { buttonCheckedHighlight = value; }
    }

    public Color ButtonCheckedHighlightBorder
    {
        get { return buttonCheckedHighlightBorder; }
        set { buttonCheckedHighlightBorder = value; }
    }

    /// <summary>
    /// A new property added to this class also needs a protected field and a matching override in
    /// CustomColorTable. Without the override, a renderer reading through the base type would never
    /// see the value.
    /// </summary>
    public Color ButtonPressedBorder
    {
        get { return buttonPressedBorder; }
        set { buttonPressedBorder = value; }
    }

    public Color ButtonPressedGradientBegin
    {
        get { return buttonPressedGradientBegin; }
        set { buttonPressedGradientBegin = value; }
    }

    public Color ButtonPressedGradientEnd
    {
        get { return buttonPressedGradientEnd; }
        set { buttonPressedGradientEnd = value; }
    }

    public Color ButtonPressedGradientMiddle
    {
        get { return buttonPressedGradientMiddle; }
        set { buttonPressedGradientMiddle = value; }
    }

    public Color ButtonPressedHighlight
    {
        get { return buttonPressedHighlight; }
        set { buttonPressedHighlight = value; }
    }

    public Color ButtonPressedHighlightBorder
    {
        get { return buttonPressedHighlightBorder; }
        set { buttonPressedHighlightBorder = value; }
    }

    public Color ButtonSelectedBorder
    {
        get { return buttonSelectedBorder; }
        set { buttonSelectedBorder = value; }
    }

    public Color ButtonSelectedGradientBegin
    {
        get { return buttonSelectedGradientBegin; }
        set { buttonSelectedGradientBegin = value; }
    }

    public Color ButtonSelectedGradientEnd
    {
        get { return buttonSelectedGradientEnd; }
        set { buttonSelectedGradientEnd = value; }
    }

    public Color ButtonSelectedGradientMiddle
    {
        get { return buttonSelectedGradientMiddle; }
        set { buttonSelectedGradientMiddle = value; }
    }

    public Color ButtonSelectedHighlight
    {
        get { return buttonSelectedHighlight; }
        set { buttonSelectedHighlight = value; }
    }

    public Color ButtonSelectedHighlightBorder
    {
        get { return buttonSelectedHighlightBorder; }
        set { buttonSelectedHighlightBorder = value; }
    }

    /// <summary>
    /// GripDark and GripLight, like SeparatorDark and SeparatorLight further down, are two
    /// independent fields. Nothing here keeps Dark darker than Light, so that ordering is up to
    /// whoever sets them.
    /// </summary>
    public Color GripDark
    {
        get { return gripDark; }
        set { gripDark = value; }
    }

    public Color GripLight
    {
        get { return gripLight; }
        set { gripLight = value; }
    }

    /// <summary>
    /// The three check backgrounds are stored separately, so setting CheckBackground does not carry
    /// over to the pressed or selected variant. Each of those stays Color.Empty until it is set
    /// itself.
    /// </summary>
    public Color CheckBackground
    {
        get { return checkBackground; }
        set { checkBackground = value; }
    }

    public Color CheckPressedBackground
    {
        get { return checkPressedBackground; }
        set { checkPressedBackground = value; }
    }

    public Color CheckSelectedBackground
    {
        get { return checkSelectedBackground; }
        set { checkSelectedBackground = value; }
    }

    public Color ImageMarginGradientBegin
    {
        get { return imageMarginGradientBegin; }
        set { imageMarginGradientBegin = value; }
    }

    public Color ImageMarginGradientEnd
    {
        get { return imageMarginGradientEnd; }
        set { imageMarginGradientEnd = value; }
    }

    public Color ImageMarginGradientMiddle
    {
        get { return imageMarginGradientMiddle; }
        set { imageMarginGradientMiddle = value; }
    }

    /// <summary>
    /// The revealed image-margin gradient has its own three fields. Setting the ImageMarginGradient
    /// properties above leaves these unchanged.
    /// </summary>
    public Color ImageMarginRevealedGradientBegin
    {
        get { return imageMarginRevealedGradientBegin; }
        set { imageMarginRevealedGradientBegin = value; }
    }

    public Color ImageMarginRevealedGradientEnd
    {
        get { return imageMarginRevealedGradientEnd; }
        set { imageMarginRevealedGradientEnd = value; }
    }

    public Color ImageMarginRevealedGradientMiddle
    {
        get { return imageMarginRevealedGradientMiddle; }
        set { imageMarginRevealedGradientMiddle = value; }
    }

    public Color MenuBorder
    {
        get { return menuBorder; }
        set { menuBorder = value; }
    }

    public Color MenuItemBorder
    {
        get { return menuItemBorder; }
        set { menuItemBorder = value; }
    }

    public Color MenuItemPressedGradientBegin
    {
        get { return menuItemPressedGradientBegin; }
        set { menuItemPressedGradientBegin = value; }
    }

    public Color MenuItemPressedGradientEnd
    {
        get { return menuItemPressedGradientEnd; }
        set { menuItemPressedGradientEnd = value; }
    }

    public Color MenuItemPressedGradientMiddle
    {
        get { return menuItemPressedGradientMiddle; }
        set { menuItemPressedGradientMiddle = value; }
    }

    /// <summary>
    /// MenuItemSelected is a single color that sits beside the MenuItemSelectedGradient pair. All
    /// three are separate fields and must be set independently.
    /// </summary>
    public Color MenuItemSelected
    {
        get { return menuItemSelected; }
        set { menuItemSelected = value; }
    }

    public Color MenuItemSelectedGradientBegin
    {
        get { return menuItemSelectedGradientBegin; }
        set { menuItemSelectedGradientBegin = value; }
    }

    public Color MenuItemSelectedGradientEnd
    {
        get { return menuItemSelectedGradientEnd; }
        set { menuItemSelectedGradientEnd = value; }
    }

    /// <summary>
    /// Giving Begin and End the same color produces a flat strip fill. CustomColorTable(Color) does
    /// exactly this by putting its argument into both.
    /// </summary>
    public Color MenuStripGradientBegin
    {
        get { return menuStripGradientBegin; }
        set { menuStripGradientBegin = value; }
    }

    public Color MenuStripGradientEnd
    {
        get { return menuStripGradientEnd; }
        set { menuStripGradientEnd = value; }
    }

    public Color OverflowButtonGradientBegin
    {
        get { return overflowButtonGradientBegin; }
        set { overflowButtonGradientBegin = value; }
    }

    public Color OverflowButtonGradientEnd
    {
        get { return overflowButtonGradientEnd; }
        set { overflowButtonGradientEnd = value; }
    }

    public Color OverflowButtonGradientMiddle
    {
        get { return overflowButtonGradientMiddle; }
        set { overflowButtonGradientMiddle = value; }
    }

    /// <summary>
    /// The rafting container has a two-stop gradient, Begin and End, with no Middle slot.
    /// </summary>
    public Color RaftingContainerGradientBegin
    {
        get { return raftingContainerGradientBegin; }
        set { raftingContainerGradientBegin = value; }
    }

    public Color RaftingContainerGradientEnd
    {
        get { return raftingContainerGradientEnd; }
        set { raftingContainerGradientEnd = value; }
    }

    public Color SeparatorDark
    {
        get { return separatorDark; }
        set { separatorDark = value; }
    }

    public Color SeparatorLight
    {
        get { return separatorLight; }
        set { separatorLight = value; }
    }

    public Color StatusStripGradientBegin
    {
        get { return statusStripGradientBegin; }
        set { statusStripGradientBegin = value; }
    }

    public Color StatusStripGradientEnd
    {
        get { return statusStripGradientEnd; }
        set { statusStripGradientEnd = value; }
    }

    public Color ToolStripBorder
    {
        get { return toolStripBorder; }
        set { toolStripBorder = value; }
    }

    public Color ToolStripContentPanelGradientBegin
    {
        get { return toolStripContentPanelGradientBegin; }
        set { toolStripContentPanelGradientBegin = value; }
    }

    public Color ToolStripContentPanelGradientEnd
    {
        get { return toolStripContentPanelGradientEnd; }
        set { toolStripContentPanelGradientEnd = value; }
    }

    /// <summary>
    /// CustomColorTable(Color) copies ProfessionalColorTable's own drop-down background into this
    /// field. An instance of this class does not get that copy, so the field holds Color.Empty
    /// until this setter runs.
    /// </summary>
    public Color ToolStripDropDownBackground
    {
        get { return toolStripDropDownBackground; }
        set { toolStripDropDownBackground = value; }
    }

    public Color ToolStripGradientBegin
    {
        get { return toolStripGradientBegin; }
        set { toolStripGradientBegin = value; }
    }

    public Color ToolStripGradientEnd
    {
        get { return toolStripGradientEnd; }
        set { toolStripGradientEnd = value; }
    }

    public Color ToolStripGradientMiddle
    {
        get { return toolStripGradientMiddle; }
        set { toolStripGradientMiddle = value; }
    }

    public Color ToolStripPanelGradientBegin
    {
        get { return toolStripPanelGradientBegin; }
        set { toolStripPanelGradientBegin = value; }
    }

    /// <summary>
    /// This is the last of 56 settable properties, one for each protected field of
    /// CustomColorTable, so every field there can be changed from this class.
    /// </summary>
    public Color ToolStripPanelGradientEnd
    {
        get { return toolStripPanelGradientEnd; }
        set { toolStripPanelGradientEnd = value; }
    }
}
