using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// An implementation of the <see cref="ProfessionalColorTable"/> class
    /// that can be used to have custom color tables in Windows Forms applications.
    /// </summary>
    public class CustomColorTable : ProfessionalColorTable
    {
        /// <summary>
        /// Gets a value indicating whether to use colors from the <see cref="SystemColors"/> class
        /// instead of using the colors specified in this table.
        /// </summary>
        public new bool UseSystemColors => false;

        // ButtonCheckedGradientBegin color
        protected Color buttonCheckedGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used when a <see cref="ToolStripButton"/> is checked.
        /// </summary>
        public override Color ButtonCheckedGradientBegin => buttonCheckedGradientBegin;

        // ButtonCheckedGradientEnd color
        protected Color buttonCheckedGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used when a <see cref="ToolStripButton"/> is checked.
        /// </summary>
        public override Color ButtonCheckedGradientEnd => buttonCheckedGradientEnd;

        // ButtonCheckedGradientMiddle color
        protected Color buttonCheckedGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used when a <see cref="ToolStripButton"/> is checked.
        /// </summary>
        public override Color ButtonCheckedGradientMiddle => buttonCheckedGradientMiddle;

        // ButtonCheckedHighlight color
        protected Color buttonCheckedHighlight;
        /// <summary>
        /// Gets the solid color to use when a <see cref="ToolStripButton"/> is checked.
        /// </summary>
        public override Color ButtonCheckedHighlight => buttonCheckedHighlight;

        // ButtonCheckedHighlightBorder color
        protected Color buttonCheckedHighlightBorder;
        /// <summary>
        /// Gets the border color to use with <see cref="ButtonCheckedHighlight"/> 
        /// when a <see cref="ToolStripButton"/> is checked.
        /// </summary>
        public override Color ButtonCheckedHighlightBorder => buttonCheckedHighlightBorder;

        // ButtonPressedBorder color
        protected Color buttonPressedBorder;
        /// <summary>
        /// Gets the border color to use with <see cref="ButtonPressedHighlight"/>.
        /// </summary>
        public override Color ButtonPressedBorder => buttonPressedBorder;

        // ButtonPressedGradientBegin color
        protected Color buttonPressedGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used when a <see cref="ToolStripButton"/> is
        /// pressed down.
        /// </summary>
        public override Color ButtonPressedGradientBegin => buttonPressedGradientBegin;

        // ButtonPressedGradientEnd color
        protected Color buttonPressedGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used when a <see cref="ToolStripButton"/> is
        /// pressed down.
        /// </summary>
        public override Color ButtonPressedGradientEnd => buttonPressedGradientEnd;

        // ButtonPressedGradientMiddle color
        protected Color buttonPressedGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used when a <see cref="ToolStripButton"/> is
        /// pressed down.
        /// </summary>
        public override Color ButtonPressedGradientMiddle => buttonPressedGradientMiddle;

        // ButtonPressedHighlight color
        protected Color buttonPressedHighlight;
        /// <summary>
        /// Gets the solid color to use when a <see cref="ToolStripButton"/> is pressed.
        /// </summary>
        public override Color ButtonPressedHighlight => buttonPressedHighlight;

        // ButtonPressedHighlightBorder color
        protected Color buttonPressedHighlightBorder;
        /// <summary>
        /// Gets the border color to use with <see cref="ButtonPressedHighlight"/>.
        /// </summary>
        public override Color ButtonPressedHighlightBorder => buttonPressedHighlightBorder;

        // ButtonSelectedBorder color
        protected Color buttonSelectedBorder;
        /// <summary>
        /// Gets the border color to use with <see cref="ButtonSelectedHighlight"/>.
        /// </summary>
        public override Color ButtonSelectedBorder => buttonSelectedBorder;

        // ButtonSelectedGradientBegin color
        protected Color buttonSelectedGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used when a <see cref="ToolStripButton"/> 
        /// is selected.
        /// </summary>
        public override Color ButtonSelectedGradientBegin => buttonSelectedGradientBegin;

        // ButtonSelectedGradientEnd color.
        protected Color buttonSelectedGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used when a <see cref="ToolStripButton"/> 
        /// is selected.
        /// </summary>
        public override Color ButtonSelectedGradientEnd => buttonSelectedGradientEnd;

        // ButtonSelectedGradientMiddle color
        protected Color buttonSelectedGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used when a <see cref="ToolStripButton"/> 
        /// is selected.
        /// </summary>
        public override Color ButtonSelectedGradientMiddle => buttonSelectedGradientMiddle;

        // ButtonSelectedHighlight color
        protected Color buttonSelectedHighlight;
        /// <summary>
        /// Gets the solid color to use when a <see cref="ToolStripButton"/> is selected.
        /// </summary>
        public override Color ButtonSelectedHighlight => buttonSelectedHighlight;

        // ButtonSelectedHighlightBorder color
        protected Color buttonSelectedHighlightBorder;
        /// <summary>
        /// Gets the border color to use with <see cref="ButtonSelectedHighlight"/>.
        /// </summary>
        public override Color ButtonSelectedHighlightBorder => buttonSelectedHighlightBorder;

        // GripDark color
        protected Color gripDark;
        /// <summary>
        /// Gets the dark color of the grip.
        /// </summary>
        public override Color GripDark => gripDark;

        // GripLight color
        protected Color gripLight;
        /// <summary>
        /// Gets the light color of the grip.
        /// </summary>
        public override Color GripLight => gripLight;

        // CheckBackground color
        protected Color checkBackground;
        /// <summary>
        /// Gets the solid background color of a <see cref="ToolStripMenuItem"/> that 
        /// is in the checked state.
        /// </summary>
        public override Color CheckBackground => checkBackground;

        // CheckPressedBackground color
        protected Color checkPressedBackground;
        /// <summary>
        /// Gets the solid background color of a <see cref="ToolStripMenuItem"/> that 
        /// is in the checked state and is also in the selected and pressed states.
        /// </summary>
        public override Color CheckPressedBackground => checkPressedBackground;

        // CheckSelectedBackground color
        protected Color checkSelectedBackground;
        /// <summary>
        /// Gets the solid background color of a <see cref="ToolStripMenuItem"/> that is 
        /// in the checked state and is also selected.
        /// </summary>
        public override Color CheckSelectedBackground => checkSelectedBackground;

        // ImageMarginGradientBegin color
        protected Color imageMarginGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the image margin of a 
        /// <see cref="ToolStripDropDownMenu"/>.
        /// </summary>
        public override Color ImageMarginGradientBegin => imageMarginGradientBegin;

        // ImageMarginGradientEnd color
        protected Color imageMarginGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the image margin of a 
        /// <see cref="ToolStripDropDownMenu"/>.
        /// </summary>
        public override Color ImageMarginGradientEnd => imageMarginGradientEnd;

        // ImageMarginGradientMiddle color
        protected Color imageMarginGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used in the image margin of a 
        /// <see cref="ToolStripDropDownMenu"/>.
        /// </summary>
        public override Color ImageMarginGradientMiddle => imageMarginGradientMiddle;

        // ImageMarginRevealedGradientBegin color
        protected Color imageMarginRevealedGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the image margin of a 
        /// <see cref="ToolStripDropDownMenu"/> when exposed at the base 
        /// of a <see cref="ToolStripMenuItem"/>.
        /// </summary>
        public override Color ImageMarginRevealedGradientBegin => imageMarginRevealedGradientBegin;

        // ImageMarginRevealedGradientEnd color
        protected Color imageMarginRevealedGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the image margin of a 
        /// <see cref="ToolStripDropDownMenu"/> when exposed at the base 
        /// of a <see cref="ToolStripMenuItem"/>.
        /// </summary>
        public override Color ImageMarginRevealedGradientEnd => imageMarginRevealedGradientEnd;

        // ImageMarginRevealedGradientMiddle color
        protected Color imageMarginRevealedGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used when the image margin is revealed.
        /// </summary>
        public override Color ImageMarginRevealedGradientMiddle => imageMarginRevealedGradientMiddle;

        // MenuBorder color
        protected Color menuBorder;
        /// <summary>
        /// Gets the border color to use on a <see cref="ToolStripDropDown"/>.
        /// </summary>
        public override Color MenuBorder => menuBorder;

        // MenuItemBorder color
        protected Color menuItemBorder;
        /// <summary>
        /// Gets the border color to use on a <see cref="ToolStripMenuItem"/>.
        /// </summary>
        public override Color MenuItemBorder => menuItemBorder;

        // MenuItemPressedGradientBegin color
        protected Color menuItemPressedGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used when a top-level 
        /// <see cref="ToolStripMenuItem"/> is pressed down.
        /// </summary>
        public override Color MenuItemPressedGradientBegin => menuItemPressedGradientBegin;

        // MenuItemPressedGradientEnd color
        protected Color menuItemPressedGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used when a top-level 
        /// <see cref="ToolStripMenuItem"/> is pressed down.
        /// </summary>
        public override Color MenuItemPressedGradientEnd => menuItemPressedGradientEnd;

        // MenuItemPressedGradientMiddle color
        protected Color menuItemPressedGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used when a top-level 
        /// <see cref="ToolStripMenuItem"/> is pressed down.
        /// </summary>
        public override Color MenuItemPressedGradientMiddle => menuItemPressedGradientMiddle;

        // MenuItemSelected color
        protected Color menuItemSelected;
        /// <summary>
        /// Gets the solid color to use when a <see cref="ToolStripMenuItem"/> is selected.
        /// </summary>
        public override Color MenuItemSelected => menuItemSelected;

        // MenuItemSelectedGradientBegin color
        protected Color menuItemSelectedGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used when a top-level
        /// <see cref="ToolStripMenuItem"/> is
        /// selected.
        /// </summary>
        public override Color MenuItemSelectedGradientBegin => menuItemSelectedGradientBegin;

        // MenuItemSelectedGradientEnd color
        protected Color menuItemSelectedGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used when a top-level
        /// <see cref="ToolStripMenuItem"/> is
        /// selected.
        /// </summary>
        public override Color MenuItemSelectedGradientEnd => menuItemSelectedGradientEnd;

        // MenuStripGradientBegin color
        protected Color menuStripGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="MenuStrip"/>.
        /// </summary>
        public override Color MenuStripGradientBegin => menuStripGradientBegin;

        // MenuStripGradientEnd color
        protected Color menuStripGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="MenuStrip"/>.
        /// </summary>
        public override Color MenuStripGradientEnd => menuStripGradientEnd;

        // OverflowButtonGradientBegin color
        protected Color overflowButtonGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the button that 
        /// launches the overflow <see cref="ToolStrip"/>.
        /// </summary>
        public override Color OverflowButtonGradientBegin => overflowButtonGradientBegin;

        // OverflowButtonGradientEnd color
        protected Color overflowButtonGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the button that 
        /// launches the overflow <see cref="ToolStrip"/>.
        /// </summary>
        public override Color OverflowButtonGradientEnd => overflowButtonGradientEnd;

        // OverflowButtonGradientMiddle color
        protected Color overflowButtonGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used in the overflow button, which 
        /// is displayed on the end of a <see cref="ToolStripDropDown"/> when the toolbar 
        /// items do not all fit on the control.
        /// </summary>
        public override Color OverflowButtonGradientMiddle => overflowButtonGradientMiddle;

        // RaftingContainerGradientBegin color
        protected Color raftingContainerGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="ToolStripContainer"/>.
        /// </summary>
        public override Color RaftingContainerGradientBegin => raftingContainerGradientBegin;

        // RaftingContainerGradientEnd color
        protected Color raftingContainerGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="ToolStripContainer"/>.
        /// </summary>
        public override Color RaftingContainerGradientEnd => raftingContainerGradientEnd;

        // SeparatorDark color
        protected Color separatorDark;
        /// <summary>
        /// Gets the dark color of the separator.
        /// </summary>
        public override Color SeparatorDark => separatorDark;

        // SeparatorLight color
        protected Color separatorLight;
        /// <summary>
        /// Gets the light color of the separator.
        /// </summary>
        public override Color SeparatorLight => separatorLight;

        // StatusStripGradientBegin color
        protected Color statusStripGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="StatusStrip"/>.
        /// </summary>
        public override Color StatusStripGradientBegin => statusStripGradientBegin;

        // StatusStripGradientEnd color
        protected Color statusStripGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="StatusStrip"/>.
        /// </summary>
        public override Color StatusStripGradientEnd => statusStripGradientEnd;

        // ToolStripBorder color
        protected Color toolStripBorder;
        /// <summary>
        /// Gets the border color to use with a <see cref="ToolStrip"/>.
        /// </summary>
        public override Color ToolStripBorder => toolStripBorder;

        // ToolStripContentPanelGradientBegin color
        protected Color toolStripContentPanelGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="ToolStripContentPanel"/>.
        /// </summary>
        public override Color ToolStripContentPanelGradientBegin => toolStripContentPanelGradientBegin;

        // ToolStripContentPanelGradientEnd color
        protected Color toolStripContentPanelGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="ToolStripContentPanel"/>.
        /// </summary>
        public override Color ToolStripContentPanelGradientEnd => toolStripContentPanelGradientEnd;

        // ToolStripDropDownBackground color
        protected Color toolStripDropDownBackground;
        /// <summary>
        /// Gets the solid background color of a <see cref="ToolStripDropDown"/>.
        /// </summary>
        public override Color ToolStripDropDownBackground => toolStripDropDownBackground;

        // ToolStripGradientBegin color
        protected Color toolStripGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="ToolStrip"/>.
        /// </summary>
        public override Color ToolStripGradientBegin => toolStripGradientBegin;

        // ToolStripGradientEnd color
        protected Color toolStripGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="ToolStrip"/>.
        /// </summary>
        public override Color ToolStripGradientEnd => toolStripGradientEnd;

        // ToolStripGradientMiddle color
        protected Color toolStripGradientMiddle;
        /// <summary>
        /// Gets the middle color of the gradient used in the <see cref="ToolStrip"/>.
        /// </summary>
        public override Color ToolStripGradientMiddle => toolStripGradientMiddle;

        // ToolStripPanelGradientBegin color
        protected Color toolStripPanelGradientBegin;
        /// <summary>
        /// Gets the starting color of the gradient used in the <see cref="ToolStripPanel"/>.
        /// </summary>
        public override Color ToolStripPanelGradientBegin => toolStripPanelGradientBegin;

        // ToolStripPanelGradientEnd color
        protected Color toolStripPanelGradientEnd;
        /// <summary>
        /// Gets the end color of the gradient used in the <see cref="ToolStripPanel"/>.
        /// </summary>
        public override Color ToolStripPanelGradientEnd => toolStripPanelGradientEnd;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomColorTable"/> class.
        /// </summary>
        public CustomColorTable()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomColorTable"/> class with the specified color.
        /// </summary>
        /// <param name="clr">The main color of the table.</param>
        public CustomColorTable(Color clr)
            : base()
        {
            // Every colour below is derived from clr alone and no statement reads another field,
            // so the groups may be reordered. The parameterless constructor sets nothing, so there
            // each property returns Color.Empty. A field added to this class but left out of this
            // constructor likewise returns Color.Empty.
            toolStripPanelGradientEnd = menuStripGradientEnd = menuStripGradientBegin = clr;
            // A chained assignment evaluates from right to left, so every field in this chain
            // receives clr. Color is a struct, so each field holds its own copy. These are the
            // gradient middles and the solid highlight and check backgrounds. They tie each button
            // and menu state to the exact base colour.
            menuItemPressedGradientMiddle = toolStripGradientMiddle = buttonSelectedGradientMiddle =
                overflowButtonGradientMiddle = imageMarginRevealedGradientMiddle = imageMarginGradientMiddle =
                checkSelectedBackground = checkPressedBackground = checkBackground = buttonSelectedHighlight =
                buttonPressedHighlight = buttonCheckedHighlight = buttonCheckedGradientMiddle = clr;

            // The selected menu item uses the factor 0.4, the largest positive factor in this
            // table. Its solid fill is therefore the furthest shade from clr in that direction.
            menuItemSelected = ColorMixer.ChangeLightness(clr, 0.4f);
            // The base class getter is read here, not this class's override. The override returns
            // the field, which is still Color.Empty at this point. The drop-down background is
            // thus the one colour not derived from clr.
            toolStripDropDownBackground = base.ToolStripDropDownBackground;
            // Light colors
            toolStripPanelGradientBegin = toolStripContentPanelGradientBegin =
                raftingContainerGradientBegin = statusStripGradientBegin = toolStripGradientBegin =
                gripLight = separatorLight = menuItemSelectedGradientBegin = overflowButtonGradientBegin =
                imageMarginRevealedGradientBegin = imageMarginGradientBegin =
                buttonSelectedGradientBegin = ColorMixer.ChangeLightness(clr, 0.2f);

            // Dark colors
            toolStripContentPanelGradientEnd = raftingContainerGradientEnd = statusStripGradientEnd =
                toolStripGradientEnd = gripDark = separatorDark = menuItemSelectedGradientEnd =
                overflowButtonGradientEnd = imageMarginRevealedGradientEnd = imageMarginGradientEnd =
                buttonSelectedGradientEnd = ColorMixer.ChangeLightness(clr, -0.1f);

            // The factor 0.1 lies between the light gradient begins (0.2) and the base colour.
            // Pressed and checked states start from this shade and end at the -0.3 shade below.
            // Checked buttons and pressed menu items pass through clr in the middle. Pressed
            // buttons instead use the -0.1 shade assigned last, so their gradient runs 0.1, -0.1,
            // -0.3.
            menuItemPressedGradientBegin = buttonPressedGradientBegin = buttonCheckedGradientBegin =
                ColorMixer.ChangeLightness(clr, 0.1f);

            // The factor -0.3 is the most negative factor in this table. All borders share this
            // one shade with the ends of the pressed and checked gradients. Changing the factor
            // moves the outline of every menu, tool strip and button state together.
            menuItemPressedGradientEnd = buttonPressedGradientEnd = buttonCheckedGradientEnd =
                buttonPressedHighlightBorder = buttonSelectedHighlightBorder = buttonSelectedBorder =
                buttonPressedBorder = buttonCheckedHighlightBorder = menuItemBorder = menuBorder =
                toolStripBorder = ColorMixer.ChangeLightness(clr, -0.3f);

            // Unique colors
            buttonPressedGradientMiddle = ColorMixer.ChangeLightness(clr, -0.1f);
        }
    }
}
