/*
 * Supplies a ProfessionalColorTable in which every overridden color is read from a protected
 * field, so a ToolStrip renderer paints with these values instead of the base palette. The
 * parameterless constructor leaves all 56 fields at Color.Empty for a subclass such as
 * ChangeableColorTable to fill. The Color constructor derives the whole scheme from one base color
 * and assigns each field exactly once. It puts the base color itself in the middle, highlight and
 * check slots, and fills the gradient ends and borders from ColorMixer.ChangeLightness at five
 * different factors. Each override reads its field on every call, so a later write shows up on the
 * next read.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Themes.ContextMenuStripColors;

public class CustomColorTable : ProfessionalColorTable
{
    #region Fields

    /// <summary>
    /// There is one field per override below, returned unchanged. The fields are protected so a
    /// subclass can write them, and each holds Color.Empty until something assigns it.
    /// </summary>
    protected Color buttonCheckedGradientBegin;
    protected Color buttonCheckedGradientEnd;
    protected Color buttonCheckedGradientMiddle;
    protected Color buttonCheckedHighlight;
    protected Color buttonCheckedHighlightBorder;
    protected Color buttonPressedBorder;
    protected Color buttonPressedGradientBegin;
    protected Color buttonPressedGradientEnd;
    protected Color buttonPressedGradientMiddle;
    protected Color buttonPressedHighlight;
    protected Color buttonPressedHighlightBorder;
    protected Color buttonSelectedBorder;
    protected Color buttonSelectedGradientBegin;
    protected Color buttonSelectedGradientEnd;
    protected Color buttonSelectedGradientMiddle;
    protected Color buttonSelectedHighlight;
    protected Color buttonSelectedHighlightBorder;
    protected Color gripDark;
    protected Color gripLight;
    protected Color checkBackground;
    protected Color checkPressedBackground;
    protected Color checkSelectedBackground;
    protected Color imageMarginGradientBegin;
    protected Color imageMarginGradientEnd;
    protected Color imageMarginGradientMiddle;
    protected Color imageMarginRevealedGradientBegin;
    protected Color imageMarginRevealedGradientEnd;
    protected Color imageMarginRevealedGradientMiddle;
    protected Color menuBorder;
    protected Color menuItemBorder;
    protected Color menuItemPressedGradientBegin;
    protected Color menuItemPressedGradientEnd;
    protected Color menuItemPressedGradientMiddle;
    protected Color menuItemSelected;
    protected Color menuItemSelectedGradientBegin;
    protected Color menuItemSelectedGradientEnd;
    protected Color menuStripGradientBegin;
    protected Color menuStripGradientEnd;
    protected Color overflowButtonGradientBegin;
    protected Color overflowButtonGradientEnd;
    protected Color overflowButtonGradientMiddle;
    protected Color raftingContainerGradientBegin;
    protected Color raftingContainerGradientEnd;
    protected Color separatorDark;
    protected Color separatorLight;
    protected Color statusStripGradientBegin;
    protected Color statusStripGradientEnd;
    protected Color toolStripBorder;
    protected Color toolStripContentPanelGradientBegin;
    protected Color toolStripContentPanelGradientEnd;
    protected Color toolStripDropDownBackground;
    protected Color toolStripGradientBegin;
    protected Color toolStripGradientEnd;
    protected Color toolStripGradientMiddle;
    protected Color toolStripPanelGradientBegin;
    protected Color toolStripPanelGradientEnd;

    #endregion

    #region Properties

    public bool UseSystemColors => false;

    /// <summary>
    /// Overrides have no fallback to the base palette, so a field that was never assigned yields
    /// Color.Empty rather than ProfessionalColorTable's own color.
    /// </summary>
    public override Color ButtonCheckedGradientBegin => buttonCheckedGradientBegin;

    public override Color ButtonCheckedGradientEnd => buttonCheckedGradientEnd;

    public override Color ButtonCheckedGradientMiddle => buttonCheckedGradientMiddle;

    public override Color ButtonCheckedHighlight => buttonCheckedHighlight;

    public override Color ButtonCheckedHighlightBorder => buttonCheckedHighlightBorder;

    public override Color ButtonPressedBorder => buttonPressedBorder;

    public override Color ButtonPressedGradientBegin => buttonPressedGradientBegin;

    public override Color ButtonPressedGradientEnd => buttonPressedGradientEnd;

    public override Color ButtonPressedGradientMiddle => buttonPressedGradientMiddle;

    public override Color ButtonPressedHighlight => buttonPressedHighlight;

    public override Color ButtonPressedHighlightBorder => buttonPressedHighlightBorder;

    public override Color ButtonSelectedBorder => buttonSelectedBorder;

    public override Color ButtonSelectedGradientBegin => buttonSelectedGradientBegin;

    public override Color ButtonSelectedGradientEnd => buttonSelectedGradientEnd;

    public override Color ButtonSelectedGradientMiddle => buttonSelectedGradientMiddle;

    public override Color ButtonSelectedHighlight => buttonSelectedHighlight;

    public override Color ButtonSelectedHighlightBorder => buttonSelectedHighlightBorder;

    public override Color GripDark => gripDark;

    public override Color GripLight => gripLight;

    public override Color CheckBackground => checkBackground;

    public override Color CheckPressedBackground => checkPressedBackground;

    public override Color CheckSelectedBackground => checkSelectedBackground;

    public override Color ImageMarginGradientBegin => imageMarginGradientBegin;

    public override Color ImageMarginGradientEnd => imageMarginGradientEnd;

    public override Color ImageMarginGradientMiddle => imageMarginGradientMiddle;

    public override Color ImageMarginRevealedGradientBegin => imageMarginRevealedGradientBegin;

    public override Color ImageMarginRevealedGradientEnd => imageMarginRevealedGradientEnd;

    public override Color ImageMarginRevealedGradientMiddle => imageMarginRevealedGradientMiddle;

    public override Color MenuBorder => menuBorder;

    public override Color MenuItemBorder => menuItemBorder;

    public override Color MenuItemPressedGradientBegin => menuItemPressedGradientBegin;

    public override Color MenuItemPressedGradientEnd => menuItemPressedGradientEnd;

    public override Color MenuItemPressedGradientMiddle => menuItemPressedGradientMiddle;

    public override Color MenuItemSelected => menuItemSelected;

    public override Color MenuItemSelectedGradientBegin => menuItemSelectedGradientBegin;

    public override Color MenuItemSelectedGradientEnd => menuItemSelectedGradientEnd;

    public override Color MenuStripGradientBegin => menuStripGradientBegin;

    public override Color MenuStripGradientEnd => menuStripGradientEnd;

    public override Color OverflowButtonGradientBegin => overflowButtonGradientBegin;

    public override Color OverflowButtonGradientEnd => overflowButtonGradientEnd;

    public override Color OverflowButtonGradientMiddle => overflowButtonGradientMiddle;

    public override Color RaftingContainerGradientBegin => raftingContainerGradientBegin;

    public override Color RaftingContainerGradientEnd => raftingContainerGradientEnd;

    public override Color SeparatorDark => separatorDark;

    public override Color SeparatorLight => separatorLight;

    public override Color StatusStripGradientBegin => statusStripGradientBegin;

    public override Color StatusStripGradientEnd => statusStripGradientEnd;

    public override Color ToolStripBorder => toolStripBorder;

    public override Color ToolStripContentPanelGradientBegin => toolStripContentPanelGradientBegin;

    public override Color ToolStripContentPanelGradientEnd => toolStripContentPanelGradientEnd;

    public override Color ToolStripDropDownBackground => toolStripDropDownBackground;

    public override Color ToolStripGradientBegin => toolStripGradientBegin;

    public override Color ToolStripGradientEnd => toolStripGradientEnd;

    public override Color ToolStripGradientMiddle => toolStripGradientMiddle;

    public override Color ToolStripPanelGradientBegin => toolStripPanelGradientBegin;

    public override Color ToolStripPanelGradientEnd => toolStripPanelGradientEnd;

    #endregion

    /// <summary>
    /// Leaves every field at Color.Empty, so all overrides return Color.Empty until a subclass
    /// assigns them.
    /// </summary>
    public CustomColorTable() : base()
	{

	}

	/// <summary>
	/// Each of the 56 fields is assigned exactly once across the groups below. Moving a field into
	/// another group therefore changes only that field.
	/// </summary>
	public CustomColorTable(Color clr) : base()
	{
		// Chained assignment evaluates right to left, so all sixteen names receive clr itself.
		// Because menuStripGradientBegin and menuStripGradientEnd are both clr, the menu strip
		// fill is flat. ToolStripPanelGradientEnd is also clr, while its Begin comes from the 0.2
		// group.
		buttonCheckedGradientMiddle = 
		buttonCheckedHighlight = 
		buttonPressedHighlight =
		buttonSelectedHighlight =
		checkBackground =
		checkPressedBackground =
		checkSelectedBackground =
		imageMarginGradientMiddle =
		imageMarginRevealedGradientMiddle =
		overflowButtonGradientMiddle = 
        buttonSelectedGradientMiddle = 
        toolStripGradientMiddle =
        menuItemPressedGradientMiddle =
        menuStripGradientEnd =
        toolStripPanelGradientEnd = 
        menuStripGradientBegin = clr;

        // MenuItemSelected is the only field that uses factor 0.4.
        menuItemSelected = ColorMixer.ChangeLightness(clr, 0.4f);

        // This line reads base. rather than the override because the override would return this
        // class's own field, which is still Color.Empty at this point. As a result, the drop-down
        // background keeps ProfessionalColorTable's value and does not follow clr.
        toolStripDropDownBackground = base.ToolStripDropDownBackground;

        // A single ChangeLightness(clr, 0.2f) result goes to twelve Begin and light-side slots.
        // Together with the other groups, ButtonSelected runs 0.2 at Begin, clr at Middle and -0.1
        // at End.
        buttonSelectedGradientBegin =
		imageMarginGradientBegin =
		imageMarginRevealedGradientBegin =
		overflowButtonGradientBegin =
		menuItemSelectedGradientBegin =
		separatorLight =
		gripLight =
        toolStripGradientBegin =
        statusStripGradientBegin =
        raftingContainerGradientBegin =
        toolStripContentPanelGradientBegin =
        toolStripPanelGradientBegin = ColorMixer.ChangeLightness(clr, 0.2f);

        // Eleven End and dark-side slots share the -0.1 result. ToolStripPanelGradientEnd is not
        // among them because it was set to clr above.
        buttonSelectedGradientEnd =
        imageMarginGradientEnd =
        imageMarginRevealedGradientEnd =
        overflowButtonGradientEnd =
        menuItemSelectedGradientEnd =
        separatorDark =
        gripDark =
        toolStripGradientEnd =
        statusStripGradientEnd =
        raftingContainerGradientEnd =
        toolStripContentPanelGradientEnd = ColorMixer.ChangeLightness(clr, -0.1f);

        // Factor 0.1 goes only to the Begin of the checked and pressed button gradients and of the
        // pressed menu-item gradient. For example, ButtonChecked runs 0.1 at Begin, clr at Middle
        // and -0.3 at End.
        buttonCheckedGradientBegin =
		buttonPressedGradientBegin =
		menuItemPressedGradientBegin = ColorMixer.ChangeLightness(clr, 0.1f);

		// Every border takes the -0.3 result, as do the Ends of the three gradients that begin at
		// 0.1.
		toolStripBorder =
		menuBorder =
		menuItemBorder =
		buttonCheckedHighlightBorder =
		buttonPressedBorder =
		buttonSelectedBorder =
        buttonSelectedHighlightBorder =
        buttonPressedHighlightBorder =
		buttonCheckedGradientEnd =
		buttonPressedGradientEnd =
		menuItemPressedGradientEnd = ColorMixer.ChangeLightness(clr, -0.3f);

        // This field is set by its own call instead of joining the -0.1 group. That makes
        // ButtonPressed run 0.1, -0.1, -0.3, the only button gradient whose Middle is not clr.
        buttonPressedGradientMiddle = ColorMixer.ChangeLightness(clr, -0.1f);
    }
}
