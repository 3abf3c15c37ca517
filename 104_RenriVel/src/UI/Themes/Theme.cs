/*
 * Supplies the colors that the WinForms professional tool-strip renderer asks for, either derived
 * from one base color or read from and written to XML. CustomColorTable overrides each
 * ProfessionalColorTable color property to return a protected field, so whatever fills those
 * fields decides what menus, tool strips and status strips draw. Its Color constructor fills the
 * fields from a single color through ColorMixer.ChangeLightness. ReadXml and WriteXml pass the
 * instance to ThemeSerializer. ChangeableColorTable adds setters over the same fields, so one
 * color can be changed at a time and the inherited overrides return the new value at once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RenriVel.Collections;

using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Interop;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// Each backing field below is named as its property with a lower-case first letter, the
    /// pairing the NonPublicFieldIgnoreCase mapping names. The color properties here have no
    /// setters, so give any new color both a protected field and an overriding property spelled
    /// this way.
    /// </summary>
    [SerializePropertiesWithoutSet(PropertiesWithoutSetMapping.NonPublicFieldIgnoreCase)]
    public class CustomColorTable : ProfessionalColorTable, IXmlSerializable
    {
        /// <summary>
        /// Declares a new read-only property that always returns false.
        /// ProfessionalColorTable.UseSystemColors is not virtual, so this hides it rather than
        /// overriding it: only code holding the object as CustomColorTable or a subclass sees this
        /// value, while a ProfessionalColorTable reference reaches the base property.
        /// </summary>
        [NonSerializable]
        public bool UseSystemColors
        {
            get { return false; }
        }
        /// <summary>
        /// Protected so that the Color constructor and ChangeableColorTable's setters can fill it.
        /// Until one of them does, it holds default(Color), which is Color.Empty.
        /// </summary>
        protected Color buttonCheckedGradientBegin;
        [Description("Gets the starting color of the gradient used when the button is checked")]
        public override Color ButtonCheckedGradientBegin
        {
            // Overriding the virtual base getter makes the renderer read this field instead of the
            // base table's built-in color; the same pattern repeats for every color property
            // below.
            get { return buttonCheckedGradientBegin; }
        }

        protected Color buttonCheckedGradientEnd;
        [Description("Gets the end color of the gradient used when the button is checked")]
        public override Color ButtonCheckedGradientEnd
        {
            get { return buttonCheckedGradientEnd; }
        }

        protected Color buttonCheckedGradientMiddle;
        [Description("Gets the middle color of the gradient used when the button is checked")]
        public override Color ButtonCheckedGradientMiddle
        {
            get { return buttonCheckedGradientMiddle; }
        }

        protected Color buttonCheckedHighlight;
        [Description("Gets the solid color used when the button is checked")]
        public override Color ButtonCheckedHighlight
        {
            get { return buttonCheckedHighlight; }
        }

        protected Color buttonCheckedHighlightBorder;
        [Description("Gets the border color to use with ButtonCheckedHighlight")]
        public override Color ButtonCheckedHighlightBorder
        {
            get { return buttonCheckedHighlightBorder; }
        }

        protected Color buttonPressedBorder;
        [Description("Gets the border color to use with the ButtonPressedGradientBegin ButtonPressedGradientMiddle and ButtonPressedGradientEnd colors")]
        public override Color ButtonPressedBorder
        {
            get { return buttonPressedBorder; }
        }

        protected Color buttonPressedGradientBegin;
        [Description("Gets the starting color of the gradient used when the button is pressed")]
        public override Color ButtonPressedGradientBegin
        {
            get { return buttonPressedGradientBegin; }
        }

        protected Color buttonPressedGradientEnd;
        [Description("Gets the end color of the gradient used when the button is pressed")]
        public override Color ButtonPressedGradientEnd
        {
            get { return buttonPressedGradientEnd; }
        }

        protected Color buttonPressedGradientMiddle;
        [Description("Gets the middle color of the gradient used when the button is pressed")]
        public override Color ButtonPressedGradientMiddle
        {
            get { return buttonPressedGradientMiddle; }
        }

        protected Color buttonPressedHighlight;
        [Description("Gets the solid color used when the button is pressed")]
        public override Color ButtonPressedHighlight
        {
            get { return buttonPressedHighlight; }
        }

        protected Color buttonPressedHighlightBorder;
        [Description("Gets the border color to use with ButtonPressedHighlight")]
        public override Color ButtonPressedHighlightBorder
        {
            get { return buttonPressedHighlightBorder; }
        }

        protected Color buttonSelectedBorder;
        [Description("Gets the border color to use with the ButtonSelectedGradientBegin, ButtonSelectedGradientMiddle, ButtonSelectedGradientEnd colors")]
        public override Color ButtonSelectedBorder
        {
            get { return buttonSelectedBorder; }
        }

        protected Color buttonSelectedGradientBegin;
        [Description("Gets the starting color of the gradient used when the button is selected")]
        public override Color ButtonSelectedGradientBegin
        {
            get { return buttonSelectedGradientBegin; }
        }

        protected Color buttonSelectedGradientEnd;
        [Description("Gets the end color of the gradient used when the button is selected")]
        public override Color ButtonSelectedGradientEnd
        {
            get { return buttonSelectedGradientEnd; }
        }

        protected Color buttonSelectedGradientMiddle;
        [Description("Gets the middle color of the gradient used when the button is selected")]
        public override Color ButtonSelectedGradientMiddle
        {
            get { return buttonSelectedGradientMiddle; }
        }

        protected Color buttonSelectedHighlight;
        [Description("Gets the solid color used when the button is selected")]
        public override Color ButtonSelectedHighlight
        {
            get { return buttonSelectedHighlight; }
        }

        protected Color buttonSelectedHighlightBorder;
        [Description("Gets the border color to use with ButtonSelectedHighlight")]
        public override Color ButtonSelectedHighlightBorder
        {
            get { return buttonSelectedHighlightBorder; }
        }

        /// <summary>
        /// The Color constructor gives this the same ChangeLightness(clr, -0.1f) value as
        /// separatorDark and most gradient ends, so grips and separators match the tool-strip edge.
        /// </summary>
        protected Color gripDark;
        [Description("Gets the color to use for shadow effects on the grip (move handle)")]
        public override Color GripDark
        {
            get { return gripDark; }
        }

        protected Color gripLight;
        [Description("Gets the color to use for highlight effects on the grip (move handle)")]
        public override Color GripLight
        {
            get { return gripLight; }
        }

        /// <summary>
        /// The Color constructor gives all three check backgrounds the unchanged base color.
        /// Checked, checked-pressed and checked-selected buttons therefore draw alike unless they
        /// are edited through ChangeableColorTable.
        /// </summary>
        protected Color checkBackground;
        [Description("Gets the solid color to use when the button is checked and gradients are being used")]
        public override Color CheckBackground
        {
            get { return checkBackground; }
        }

        protected Color checkPressedBackground;
        [Description("Gets the solid color to use when the button is checked and selected and gradients are being used")]
        public override Color CheckPressedBackground
        {
            get { return checkPressedBackground; }
        }

        protected Color checkSelectedBackground;
        [Description(" Gets the solid color to use when the button is checked and selected and gradients are being used")]
        public override Color CheckSelectedBackground
        {
            get { return checkSelectedBackground; }
        }

        protected Color imageMarginGradientBegin;
        [Description("Gets the starting color of the gradient used in the image margin of a ToolStripDropDownMenu")]
        public override Color ImageMarginGradientBegin
        {
            get { return imageMarginGradientBegin; }
        }

        protected Color imageMarginGradientEnd;
        [Description("Gets the end color of the gradient used in the image margin of a ToolStripDropDownMenu")]
        public override Color ImageMarginGradientEnd
        {
            get { return imageMarginGradientEnd; }
        }

        protected Color imageMarginGradientMiddle;
        [Description("Gets the middle color of the gradient used in the image margin of a ToolStripDropDownMenu")]
        public override Color ImageMarginGradientMiddle
        {
            get { return imageMarginGradientMiddle; }
        }

        /// <summary>
        /// The Color constructor gives the revealed and the normal image-margin gradients identical
        /// values: 0.2f, clr and -0.1f from begin to end.
        /// </summary>
        protected Color imageMarginRevealedGradientBegin;
        [Description("Gets the starting color of the gradient used in the image margin of a ToolStripDropDownMenu when an item is revealed")]
        public override Color ImageMarginRevealedGradientBegin
        {
            get { return imageMarginRevealedGradientBegin; }
        }

        protected Color imageMarginRevealedGradientEnd;
        [Description("Gets the end color of the gradient used in the image margin of a ToolStripDropDownMenu when an item is revealed")]
        public override Color ImageMarginRevealedGradientEnd
        {
            get { return imageMarginRevealedGradientEnd; }
        }

        protected Color imageMarginRevealedGradientMiddle;
        [Description("Gets the middle color of the gradient used in the image margin of a ToolStripDropDownMenu when an item is revealed")]
        public override Color ImageMarginRevealedGradientMiddle
        {
            get { return imageMarginRevealedGradientMiddle; }
        }

        /// <summary>
        /// In the Color constructor this shares ChangeLightness(clr, -0.3f) with every other border
        /// field and with the checked, pressed and menu-pressed gradient ends.
        /// </summary>
        protected Color menuBorder;
        [Description("Gets the color that is the border color to use on a MenuStrip")]
        public override Color MenuBorder
        {
            get { return menuBorder; }
        }

        protected Color menuItemBorder;
        [Description("Gets the border color to use with a ToolStripMenuItem")]
        public override Color MenuItemBorder
        {
            get { return menuItemBorder; }
        }

        protected Color menuItemPressedGradientBegin;
        [Description("Gets the starting color of the gradient used when a top-level ToolStripMenuItem is pressed")]
        public override Color MenuItemPressedGradientBegin
        {
            get { return menuItemPressedGradientBegin; }
        }

        protected Color menuItemPressedGradientEnd;
        [Description("Gets the end color of the gradient used when a top-level ToolStripMenuItem is pressed")]
        public override Color MenuItemPressedGradientEnd
        {
            get { return menuItemPressedGradientEnd; }
        }

        protected Color menuItemPressedGradientMiddle;
        [Description("Gets the middle color of the gradient used when a top-level ToolStripMenuItem is pressed")]
        public override Color MenuItemPressedGradientMiddle
        {
            get { return menuItemPressedGradientMiddle; }
        }

        /// <summary>
        /// This is the only field the Color constructor derives with amount 0.4f.
        /// </summary>
        protected Color menuItemSelected;
        [Description("Gets the solid color to use when a ToolStripMenuItem other than the top-level ToolStripMenuItem is selected")]
        public override Color MenuItemSelected
        {
            get { return menuItemSelected; }
        }

        protected Color menuItemSelectedGradientBegin;
        [Description("Gets the starting color of the gradient used when the ToolStripMenuItem is selected")]
        public override Color MenuItemSelectedGradientBegin
        {
            get { return menuItemSelectedGradientBegin; }
        }

        protected Color menuItemSelectedGradientEnd;
        [Description("Gets the end color of the gradient used when the ToolStripMenuItem is selected")]
        public override Color MenuItemSelectedGradientEnd
        {
            get { return menuItemSelectedGradientEnd; }
        }

        /// <summary>
        /// The Color constructor sets this to ChangeLightness(clr, -0.1f) and MenuStripGradientEnd
        /// to clr itself. The menu strip therefore runs the opposite way from the tool strip, whose
        /// gradient goes from 0.2f through clr to -0.1f.
        /// </summary>
        protected Color menuStripGradientBegin;
        [Description("Gets the starting color of the gradient used in the MenuStrip")]
        public override Color MenuStripGradientBegin
        {
            get { return menuStripGradientBegin; }
        }

        protected Color menuStripGradientEnd;
        [Description("Gets the end color of the gradient used in the MenuStrip")]
        public override Color MenuStripGradientEnd
        {
            get { return menuStripGradientEnd; }
        }

        /// <summary>
        /// In the Color constructor the overflow button gradient follows the selected-button
        /// pattern: 0.2f, clr and -0.1f.
        /// </summary>
        protected Color overflowButtonGradientBegin;
        [Description("Gets the starting color of the gradient used in the ToolStripOverflowButton")]
        public override Color OverflowButtonGradientBegin
        {
            get { return overflowButtonGradientBegin; }
        }

        protected Color overflowButtonGradientEnd;
        [Description("Gets the end color of the gradient used in the ToolStripOverflowButton")]
        public override Color OverflowButtonGradientEnd
        {
            get { return overflowButtonGradientEnd; }
        }

        protected Color overflowButtonGradientMiddle;
        [Description("Gets the middle color of the gradient used in the ToolStripOverflowButton")]
        public override Color OverflowButtonGradientMiddle
        {
            get { return overflowButtonGradientMiddle; }
        }

        protected Color raftingContainerGradientBegin;
        [Description("Gets the starting color of the gradient used in the ToolStripContainer")]
        public override Color RaftingContainerGradientBegin
        {
            get { return raftingContainerGradientBegin; }
        }

        protected Color raftingContainerGradientEnd;
        [Description("Gets the end color of the gradient used in the ToolStripContainer")]
        public override Color RaftingContainerGradientEnd
        {
            get { return raftingContainerGradientEnd; }
        }

        protected Color separatorDark;
        [Description("Gets the color to use to for shadow effects on the ToolStripSeparator")]
        public override Color SeparatorDark
        {
            get { return separatorDark; }
        }

        protected Color separatorLight;
        [Description("Gets the color to use to for highlight effects on the ToolStripSeparator")]
        public override Color SeparatorLight
        {
            get { return separatorLight; }
        }

        /// <summary>
        /// The status strip begin and end share the 0.2f and -0.1f values with the tool strip,
        /// tool-strip panel, content panel and rafting container gradients, so those backgrounds
        /// match when built from one color.
        /// </summary>
        protected Color statusStripGradientBegin;
        [Description("Gets the starting color of the gradient used on the StatusStrip")]
        public override Color StatusStripGradientBegin
        {
            get { return statusStripGradientBegin; }
        }

        protected Color statusStripGradientEnd;
        [Description("Gets the end color of the gradient used on the StatusStrip")]
        public override Color StatusStripGradientEnd
        {
            get { return statusStripGradientEnd; }
        }

        protected Color toolStripBorder;
        [Description("Gets the border color to use on the bottom edge of the ToolStrip")]
        public override Color ToolStripBorder
        {
            get { return toolStripBorder; }
        }

        protected Color toolStripContentPanelGradientBegin;
        [Description("Gets the starting color of the gradient used in the ToolStripContentPanel")]
        public override Color ToolStripContentPanelGradientBegin
        {
            get { return toolStripContentPanelGradientBegin; }
        }

        protected Color toolStripContentPanelGradientEnd;
        [Description("Gets the end color of the gradient used in the ToolStripContentPanel")]
        public override Color ToolStripContentPanelGradientEnd
        {
            get { return toolStripContentPanelGradientEnd; }
        }

        /// <summary>
        /// This field is not derived from the base color; the Color constructor copies the base
        /// class's own value into it.
        /// </summary>
        protected Color toolStripDropDownBackground;
        [Description("Gets the solid background color of the ToolStripDropDown")]
        public override Color ToolStripDropDownBackground
        {
            get { return toolStripDropDownBackground; }
        }

        protected Color toolStripGradientBegin;
        [Description("Gets the starting color of the gradient used in the ToolStrip background")]
        public override Color ToolStripGradientBegin
        {
            get { return toolStripGradientBegin; }
        }

        protected Color toolStripGradientEnd;
        [Description("Gets the end color of the gradient used in the ToolStrip background")]    
        public override Color ToolStripGradientEnd
        {
            get { return toolStripGradientEnd; }
        }

        protected Color toolStripGradientMiddle;
        [Description("Gets the middle color of the gradient used in the ToolStrip background")]    
        public override Color ToolStripGradientMiddle
        {
            get { return toolStripGradientMiddle; }
        }

        protected Color toolStripPanelGradientBegin;
        [Description("Gets the starting color of the gradient used in the ToolStripPanel")]
        public override Color ToolStripPanelGradientBegin
        {
            get { return toolStripPanelGradientBegin; }
        }
     
        protected Color toolStripPanelGradientEnd;
        [Description("Gets the end color of the gradient used in the ToolStripPanel")]
        public override Color ToolStripPanelGradientEnd
        {
            get { return toolStripPanelGradientEnd; }
        }

        /// <summary>
        /// Leaves all 56 color fields at Color.Empty. XmlSerializer needs a public parameterless
        /// constructor to create the object before it calls ReadXml, and ChangeableColorTable
        /// chains to this one.
        /// </summary>
        public CustomColorTable()
            : base()
        {

        }
        /// <summary>
        /// Assigns each of the 56 color fields exactly once from clr. Fields are grouped by the
        /// amount passed to ColorMixer.ChangeLightness: unchanged for middles and highlights, 0.2f
        /// for most gradient begins, -0.1f for most gradient ends, 0.1f for checked and pressed
        /// begins, and -0.3f for borders and checked or pressed ends. The 0.4f case and the copied
        /// base value are single fields. For example, the tool-strip background runs
        /// ChangeLightness(clr, 0.2f), clr, ChangeLightness(clr, -0.1f) from begin through middle
        /// to end.
        /// </summary>
        public CustomColorTable(Color clr)
            : base()
        {
            // A chained assignment evaluates the right-hand value once, and because Color is a
            // struct each field gets its own copy. These 14 fields all take clr unchanged.
            buttonCheckedGradientMiddle = buttonCheckedHighlight =
                buttonPressedHighlight = buttonSelectedHighlight =
                checkBackground = checkPressedBackground = checkSelectedBackground =
                imageMarginGradientMiddle = imageMarginRevealedGradientMiddle =
                overflowButtonGradientMiddle = buttonSelectedGradientMiddle =
                toolStripGradientMiddle = menuItemPressedGradientMiddle =
                menuStripGradientEnd = clr;

            // Amount 0.4f is used by no other field.
            menuItemSelected = ColorMixer.ChangeLightness(clr, 0.4f);

            // Reads through base. to get ProfessionalColorTable's own drop-down background. This
            // class's override would return the field itself, which is still Color.Empty at this
            // point.
            toolStripDropDownBackground = base.ToolStripDropDownBackground;

            // A single ChangeLightness call with 0.2f supplies all 12 fields in this chain: the
            // begin side of most gradients, plus the light separator and grip colors.
            buttonSelectedGradientBegin = imageMarginGradientBegin =
                imageMarginRevealedGradientBegin =
                overflowButtonGradientBegin =

                menuItemSelectedGradientBegin =
                separatorLight = gripLight =

                toolStripGradientBegin =
                statusStripGradientBegin = raftingContainerGradientBegin =
                toolStripContentPanelGradientBegin = toolStripPanelGradientBegin =

                ColorMixer.ChangeLightness(clr, 0.2f);

            // A single call with -0.1f supplies these 13 fields: the end side of the gradients
            // begun above, the dark separator and grip colors, and menuStripGradientBegin.
            buttonSelectedGradientEnd = imageMarginGradientEnd =
                imageMarginRevealedGradientEnd =
                overflowButtonGradientEnd =

                menuItemSelectedGradientEnd =
                separatorDark = gripDark =

                toolStripGradientEnd =
                statusStripGradientEnd = raftingContainerGradientEnd =
                toolStripContentPanelGradientEnd =
                toolStripPanelGradientEnd =

                menuStripGradientBegin =

                ColorMixer.ChangeLightness(clr, -0.1f);

            // Checked, pressed and pressed-menu-item gradients begin at 0.1f rather than the 0.2f
            // used above. Their middles differ: the checked and menu-pressed middles take clr,
            // while the pressed middle takes -0.1f below.
            buttonCheckedGradientBegin =
                buttonPressedGradientBegin =
                menuItemPressedGradientBegin =

                ColorMixer.ChangeLightness(clr, 0.1f);

            // All eight border fields share this -0.3f value with the checked, pressed and
            // pressed-menu-item gradient ends, so each of those gradients ends on the same color
            // as the borders.
            toolStripBorder = menuBorder = menuItemBorder =
                buttonCheckedHighlightBorder = buttonPressedBorder =
                buttonSelectedBorder = buttonSelectedHighlightBorder =
                buttonPressedHighlightBorder =
                buttonCheckedGradientEnd =
                buttonPressedGradientEnd =
                menuItemPressedGradientEnd =

                ColorMixer.ChangeLightness(clr, -0.3f);

            // Uses the same amount as the -0.1f chain but is assigned on its own. The pressed
            // gradient therefore runs 0.1f, -0.1f, -0.3f from begin to end, while the checked
            // gradient runs 0.1f, clr, -0.3f.
            buttonPressedGradientMiddle = ColorMixer.ChangeLightness(
                clr, -0.1f);
        }

        /// <summary>
        /// Returns null, the value the IXmlSerializable contract expects when the type supplies no
        /// schema of its own.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Passes the reader and this already-constructed instance to
        /// ThemeSerializer.DeserializeToObject. No result is taken back, so whatever the call reads
        /// must be stored on this instance.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            ThemeSerializer.DeserializeToObject(reader, this);
        }
        /// <summary>
        /// Passes the writer and this instance to ThemeSerializer.Serialize. XmlSerializer has
        /// already written the enclosing element before calling WriteXml, so only the content
        /// inside it is written here.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            ThemeSerializer.Serialize(writer, this);
        }
    }

    /// <summary>
    /// Gives each color a setter by declaring a new property over the same protected field that the
    /// CustomColorTable override reads. A value set here shows through both the hiding property and
    /// the inherited override, so the renderer, which calls the ProfessionalColorTable virtual
    /// getter, sees the new color.
    /// </summary>
    public class ChangeableColorTable : CustomColorTable
    {
        /// <summary>
        /// Hides the base read-only property by name. The getter returns the same field, so reading
        /// through either type gives the same value.
        /// </summary>
        public new Color ButtonCheckedGradientBegin
        {
            get { return buttonCheckedGradientBegin; }
            set { buttonCheckedGradientBegin = value; }
        }

        public new Color ButtonCheckedGradientEnd
        {
            get { return buttonCheckedGradientEnd; }
            set { buttonCheckedGradientEnd = value; }
        }
        public new Color ButtonCheckedGradientMiddle
        {
            get { return buttonCheckedGradientMiddle; }
            set { buttonCheckedGradientMiddle = value; }
        }
        public new Color ButtonCheckedHighlight
        {
            get { return buttonCheckedHighlight; }
            set { buttonCheckedHighlight = value; }
        }
        public new Color ButtonCheckedHighlightBorder
        {
            get { return buttonCheckedHighlightBorder; }
            set { buttonCheckedHighlightBorder = value; }
        }
        public new Color ButtonPressedBorder
        {
            get { return buttonPressedBorder; }
            set { buttonPressedBorder = value; }
        }
        public new Color ButtonPressedGradientBegin
        {
            get { return buttonPressedGradientBegin; }
            set { buttonPressedGradientBegin = value; }
        }
        public new Color ButtonPressedGradientEnd
        {
            get { return buttonPressedGradientEnd; }
            set { buttonPressedGradientEnd = value; }
        }
        public new Color ButtonPressedGradientMiddle
        {
            get { return buttonPressedGradientMiddle; }
            set { buttonPressedGradientMiddle = value; }
        }
        public new Color ButtonPressedHighlight
        {
            get { return buttonPressedHighlight; }
            set { buttonPressedHighlight = value; }
        }
        public new Color ButtonPressedHighlightBorder
        {
            get { return buttonPressedHighlightBorder; }
            set { buttonPressedHighlightBorder = value; }
        }
        public new Color ButtonSelectedBorder
        {
            get { return buttonSelectedBorder; }
            set { buttonSelectedBorder = value; }
        }
        public new Color ButtonSelectedGradientBegin
        {
            get { return buttonSelectedGradientBegin; }
            set { buttonSelectedGradientBegin = value; }
        }
        public new Color ButtonSelectedGradientEnd
        {
            get { return buttonSelectedGradientEnd; }
            set { buttonSelectedGradientEnd = value; }
        }
        public new Color ButtonSelectedGradientMiddle
        {
            get { return buttonSelectedGradientMiddle; }
            set { buttonSelectedGradientMiddle = value; }
        }
        public new Color ButtonSelectedHighlight
        {
            get { return buttonSelectedHighlight; }
            set { buttonSelectedHighlight = value; }
        }
        public new Color ButtonSelectedHighlightBorder
        {
            get { return buttonSelectedHighlightBorder; }
            set { buttonSelectedHighlightBorder = value; }
        }
        /// <summary>
        /// Once assigned, each field is independent. Setting this alone breaks the match the Color
        /// constructor made with separatorDark and the other -0.1f ends.
        /// </summary>
        public new Color GripDark
        {
            get { return gripDark; }
            set { gripDark = value; }
        }
        public new Color GripLight
        {
            get { return gripLight; }
            set { gripLight = value; }
        }
        public new Color CheckBackground
        {
            get { return checkBackground; }
            set { checkBackground = value; }
        }
        public new Color CheckPressedBackground
        {
            get { return checkPressedBackground; }
            set { checkPressedBackground = value; }
        }
        public new Color CheckSelectedBackground
        {
            get { return checkSelectedBackground; }
            set { checkSelectedBackground = value; }
        }
        public new Color ImageMarginGradientBegin
        {
            get { return imageMarginGradientBegin; }
            set { imageMarginGradientBegin = value; }
        }
        public new Color ImageMarginGradientEnd
        {
            get { return imageMarginGradientEnd; }
            set { imageMarginGradientEnd = value; }
        }
        public new Color ImageMarginGradientMiddle
        {
            get { return imageMarginGradientMiddle; }
            set { imageMarginGradientMiddle = value; }
        }
        public new Color ImageMarginRevealedGradientBegin
        {
            get { return imageMarginRevealedGradientBegin; }
            set { imageMarginRevealedGradientBegin = value; }
        }
        public new Color ImageMarginRevealedGradientEnd
        {
            get { return imageMarginRevealedGradientEnd; }
            set { imageMarginRevealedGradientEnd = value; }
        }
        public new Color ImageMarginRevealedGradientMiddle
        {
            get { return imageMarginRevealedGradientMiddle; }
            set { imageMarginRevealedGradientMiddle = value; }
        }
        public new Color MenuBorder
        {
            get { return menuBorder; }
            set { menuBorder = value; }
        }
        public new Color MenuItemBorder
        {
            get { return menuItemBorder; }
            set { menuItemBorder = value; }
        }
        public new Color MenuItemPressedGradientBegin
        {
            get { return menuItemPressedGradientBegin; }
            set { menuItemPressedGradientBegin = value; }
        }
        public new Color MenuItemPressedGradientEnd
        {
            get { return menuItemPressedGradientEnd; }
            set { menuItemPressedGradientEnd = value; }
        }
        public new Color MenuItemPressedGradientMiddle
        {
            get { return menuItemPressedGradientMiddle; }
            set { menuItemPressedGradientMiddle = value; }
        }
        public new Color MenuItemSelected
        {
            get { return menuItemSelected; }
            set { menuItemSelected = value; }
        }
        public new Color MenuItemSelectedGradientBegin
        {
            get { return menuItemSelectedGradientBegin; }
            set { menuItemSelectedGradientBegin = value; }
        }
        public new Color MenuItemSelectedGradientEnd
        {
            get { return menuItemSelectedGradientEnd; }
            set { menuItemSelectedGradientEnd = value; }
        }
        public new Color MenuStripGradientBegin
        {
            get { return menuStripGradientBegin; }
            set { menuStripGradientBegin = value; }
        }
        public new Color MenuStripGradientEnd
        {
            get { return menuStripGradientEnd; }
            set { menuStripGradientEnd = value; }
        }
        public new Color OverflowButtonGradientBegin
        {
            get { return overflowButtonGradientBegin; }
            set { overflowButtonGradientBegin = value; }
        }
        public new Color OverflowButtonGradientEnd
        {
            get { return overflowButtonGradientEnd; }
            set { overflowButtonGradientEnd = value; }
        }
        public new Color OverflowButtonGradientMiddle
        {
            get { return overflowButtonGradientMiddle; }
            set { overflowButtonGradientMiddle = value; }
        }
        public new Color RaftingContainerGradientBegin
        {
            get { return raftingContainerGradientBegin; }
            set { raftingContainerGradientBegin = value; }
        }
        public new Color RaftingContainerGradientEnd
        {
            get { return raftingContainerGradientEnd; }
            set { raftingContainerGradientEnd = value; }
        }
        public new Color SeparatorDark
        {
            get { return separatorDark; }
            set { separatorDark = value; }
        }
        public new Color SeparatorLight
        {
            get { return separatorLight; }
            set { separatorLight = value; }
        }        
        public new Color StatusStripGradientBegin
        {
            get { return statusStripGradientBegin; }
            set { statusStripGradientBegin = value; }
        }
        public new Color StatusStripGradientEnd
        {
            get { return statusStripGradientEnd; }
            set { statusStripGradientEnd = value; }
        }
        public new Color ToolStripBorder
        {
            get { return toolStripBorder; }
            set { toolStripBorder = value; }
        }
        public new Color ToolStripContentPanelGradientBegin
        {
            get { return toolStripContentPanelGradientBegin; }
            set { toolStripContentPanelGradientBegin = value; }
        }
        public new Color ToolStripContentPanelGradientEnd
        {
            get { return toolStripContentPanelGradientEnd; }
            set { toolStripContentPanelGradientEnd = value; }
        }
        /// <summary>
        /// Starts as Color.Empty here because this class has only the parameterless constructor. It
        /// is the one field the Color constructor copies from the base table rather than deriving
        /// from clr.
        /// </summary>
        public new Color ToolStripDropDownBackground
        {
            get { return toolStripDropDownBackground; }
            set { toolStripDropDownBackground = value; }
        }
        public new Color ToolStripGradientBegin
        {
            get { return toolStripGradientBegin; }
            set { toolStripGradientBegin = value; }
        }
        public new Color ToolStripGradientEnd
        {
            get { return toolStripGradientEnd; }
            set { toolStripGradientEnd = value; }
        }
        public new Color ToolStripGradientMiddle
        {
            get { return toolStripGradientMiddle; }
            set { toolStripGradientMiddle = value; }
        }
        public new Color ToolStripPanelGradientBegin
        {
            get { return toolStripPanelGradientBegin; }
            set { toolStripPanelGradientBegin = value; }
        }
        public new Color ToolStripPanelGradientEnd
        {
            get { return toolStripPanelGradientEnd; }
            set { toolStripPanelGradientEnd = value; }
        }

        /// <summary>
        /// Only chains to the parameterless base constructor, so a new instance has every color at
        /// Color.Empty until its setters assign them.
        /// </summary>
        public ChangeableColorTable()
            : base()
        {
        }
    }
}
