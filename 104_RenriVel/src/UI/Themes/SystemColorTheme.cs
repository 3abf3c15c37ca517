using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// The attribute sits on the class, so whatever rule it sets applies to this whole type,
    /// including the get-only properties below. Two members opt out with NonSerializable, and
    /// ToolStripColors names a concrete type with SerializeAsType.
    /// </summary>
    [SerializePropertiesWithoutSet]
    public class SystemColorTheme : IColorTheme
    {
        #region Theme Data

        [NonSerializable]
        /// <summary>
        /// Name of the theme displayed to the user
        /// </summary>
        public string Name { get; set; }

        [NonSerializable]
        /// <summary>
        /// Theme author name
        /// </summary>
        public string Author { get; set; }

        /// <summary>
        /// Gets a value indicating whether this theme is a modern one
        /// </summary>
        public bool IsModernTheme
        {
            // Constant false. This theme never reports itself as modern.
            get { return false; }
        }

        /// <summary>
        /// Gets theme screenshot
        /// </summary>
        public Image Screenshot
        {
            // Always null, so callers showing theme previews must handle a missing image.
            get { return null; }
        }

        #region Colors

        #region Application-wide custom tool strip grid colors

        /// <summary>
        /// Color of the top-most line of all custom toolstrip grid column headers
        /// </summary>
        public Color GridHeaderStart
        {
            get
            {
                // A fixed white, not a system color. With a dark system scheme the header top
                // stays white while GridHeaderFontColor follows ControlText.
                return Color.White;
            }
        }

        /// <summary>
        /// Shared field. GridHeaderMiddle and MainFormGridHeaderMiddle both return it, so one edit
        /// restyles both header sets.
        /// </summary>
        Color gridHeaderMiddle = Color.FromArgb(249, 250, 252);
        /// <summary>
        /// Color of the middle line of all custom toolstrip grid column headers
        /// </summary>
        public Color GridHeaderMiddle
        {
            get
            {
                return gridHeaderMiddle;
            }
        }

        /// <summary>
        /// Also returned by MainFormGridHeaderEnd. The general and main form headers stay identical
        /// unless the main form getter is given its own value.
        /// </summary>
        Color gridHeaderEnd = Color.FromArgb(241, 242, 244);
        /// <summary>
        /// Color of the bottom line of all custom toolstrip grid column headers
        /// </summary>
        public Color GridHeaderEnd
        {
            get
            {
                return gridHeaderEnd;
            }
        }

        /// <summary>
        /// Hover gradient start, shared by the general and main form grid headers.
        /// </summary>
        Color gridHeaderHoveredStart = Color.FromArgb(235, 244, 254);
        /// <summary>
        /// Color of the top-most line of the custom toolstrip grid column header
        /// that is hovered with mouse
        /// </summary>
        public Color GridHeaderHoveredStart
        {
            get
            {
                return gridHeaderHoveredStart;
            }
        }

        Color gridHeaderHoveredMiddle = Color.FromArgb(224, 238, 254);
        /// <summary>
        /// Color of the middle line of the custom toolstrip grid column header
        /// that is hovered with mouse
        /// </summary>
        public Color GridHeaderHoveredMiddle
        {
            get
            {
                return gridHeaderHoveredMiddle;
            }
        }

        Color gridHeaderHoveredEnd = Color.FromArgb(213, 226, 241);
        /// <summary>
        /// Color of the bottom line of the custom toolstrip grid column header
        /// that is hovered with mouse
        /// </summary>
        public Color GridHeaderHoveredEnd
        {
            get
            {
                return gridHeaderHoveredEnd;
            }
        }

        /// <summary>
        /// Holds the same RGB as gridHeaderPressedMiddle. The top and middle bands of a pressed
        /// header are therefore one flat color, and only the bottom band (197, 217, 240) differs.
        /// </summary>
        Color gridHeaderPressedStart = Color.FromArgb(208, 230, 254);
        /// <summary>
        /// Color of the top-most line of the custom toolstrip grid column header
        /// upon pressing the column header
        /// </summary>
        public Color GridHeaderPressedStart
        {
            get
            {
                return gridHeaderPressedStart;
            }
        }

        /// <summary>
        /// Equal to the pressed start color. Change both to restore a three-stop gradient.
        /// </summary>
        Color gridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
        /// <summary>
        /// Color of the middle line of the custom toolstrip grid column header
        /// upon pressing the column header
        /// </summary>
        public Color GridHeaderPressedMiddle
        {
            get
            {
                return gridHeaderPressedMiddle;
            }
        }

        /// <summary>
        /// Shared by GridHeaderPressedEnd and MainFormGridHeaderPressedEnd.
        /// </summary>
        Color gridHeaderPressedEnd = Color.FromArgb(197, 217, 240);
        /// <summary>
        /// Color of the bottom line of the custom toolstrip grid column header
        /// upon pressing the column header
        /// </summary>
        public Color GridHeaderPressedEnd
        {
            get
            {
                return gridHeaderPressedEnd;
            }
        }

        /// <summary>
        /// Color of the text that is displayed in all custom toolstrip grid column headers
        /// </summary>
        public Color GridHeaderFontColor
        {
            get
            {
                // A live system color, read on each access.
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Background of the custom tool strip grid.
        /// Usually, background is considered to be the color behind all items in the grid.
        /// </summary>
        public Color GridBackground
        {
            get
            {
                // Follows the system Window color, while the selected-row gradients below are
                // fixed light blues. Selection contrast therefore depends on the user's scheme.
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// Evaluated once, when the theme is constructed. If the user changes the Windows color
        /// scheme later, this blend keeps the old colors until a new SystemColorTheme is created.
        /// Getters that return SystemColors directly do pick up the change, so the two kinds of
        /// value can drift apart.
        /// </summary>
        Color sidebarGridOddItemBackground = ColorMixer.Mix(SystemColors.Window, SystemColors.ControlLight, 0.75f);
        /// <summary>
        /// Same blend as the field above, but this one is what GridOddItemBackground and
        /// MainFormGridOddItemBackground return. Editing it changes odd rows in both the general
        /// grids and the main form grids.
        /// </summary>
        Color gridOddItemBackground = ColorMixer.Mix(SystemColors.Window, SystemColors.ControlLight, 0.75f);
        /// <summary>
        /// Color of the grid item in all custom grids with odd(1st, 3rd, ...) index
        /// </summary>
        public Color GridOddItemBackground
        {
            get
            {
                return gridOddItemBackground;
            }
        }

        /// <summary>
        /// The same RGB appears in groupsSelectedBackgroundStart,
        /// treeViewSelectedItemBackgroundStart and dateSelectorSelectionBackgroundStart. These are
        /// separate fields, so recoloring selection in every control means editing each one.
        /// </summary>
        Color gridSelectedItemBackgroundStart = Color.FromArgb(248, 251, 255);
        /// <summary>
        /// Color of the selected custom grid item's top border
        /// </summary>
        public Color GridSelectedItemBackgroundStart
        {
            get
            {
                return gridSelectedItemBackgroundStart;
            }
        }

        /// <summary>
        /// Paired with the start color above. The selected-item gradient runs from (248, 251, 255)
        /// down to (227, 240, 255). The same pair is repeated for groups, tree views and the date
        /// selector.
        /// </summary>
        Color gridSelectedItemBackgroundEnd = Color.FromArgb(227, 240, 255);
        /// <summary>
        /// Color of the selected custom grid item's bottom border
        /// </summary>
        public Color GridSelectedItemBackgroundEnd
        {
            get
            {
                return gridSelectedItemBackgroundEnd;
            }
        }

        /// <summary>
        /// Inactive selection uses neutral grays, (249, 249, 249) to (230, 230, 230), in place of
        /// the blue pair. The same values are repeated for tree views and the date selector.
        /// </summary>
        Color gridSelectedItemBackgroundInactiveStart = Color.FromArgb(249, 249, 249);
        /// <summary>
        /// Color of the selected custom grid item's top border
        /// </summary>
        public Color GridSelectedItemBackgroundInactiveStart
        {
            get { return gridSelectedItemBackgroundInactiveStart; }
        }

        Color gridSelectedItemBackgroundInactiveEnd = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Color of the selected custom grid item's bottom border
        /// </summary>
        public Color GridSelectedItemBackgroundInactiveEnd
        {
            get { return gridSelectedItemBackgroundInactiveEnd; }
        }

        /// <summary>
        /// The focused gradient, (236, 245, 255) to (208, 229, 255), is a little stronger than the
        /// selected one. The two states stay distinct only while the focused end is darker than the
        /// selected end.
        /// </summary>
        Color gridFocusedItemBackgroundStart = Color.FromArgb(236, 245, 255);
        /// <summary>
        /// Color of the focused custom grid item's top border
        /// </summary>
        public Color GridFocusedItemBackgroundStart
        {
            get
            {
                return gridFocusedItemBackgroundStart;
            }
        }

        Color gridFocusedItemBackgroundEnd = Color.FromArgb(208, 229, 255);
        /// <summary>
        /// Color of the focused custom grid item's bottom border
        /// </summary>
        public Color GridFocusedItemBackgroundEnd
        {
            get
            {
                return gridFocusedItemBackgroundEnd;
            }
        }

        /// <summary>
        /// The same border RGB is used by the tree view selection, date selector selection and
        /// notification header borders, each in its own field.
        /// </summary>
        Color gridSelectedItemBorder = Color.FromArgb(132, 172, 221);
        /// <summary>
        /// Color of the selected item range border
        /// </summary>
        public Color GridSelectedItemBorder
        {
            get
            {
                return gridSelectedItemBorder;
            }
        }

        /// <summary>
        /// The same gray (210, 210, 210) also serves as the inactive tree view and date selector
        /// border.
        /// </summary>
        Color gridDisabledItemBorder = Color.FromArgb(210, 210, 210);
        /// <summary>
        /// Color of the inactive(disabled control) item border
        /// </summary>
        public Color GridDisabledItemBorder
        {
            get
            {
                return gridDisabledItemBorder;
            }
        }

        /// <summary>
        /// Color of the text that is displayed in the selected grid item
        /// </summary>
        public Color GridSelectedItemFontColor
        {
            get
            {
                // Tracks ControlText live, while the selected background is a fixed light
                // gradient.
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Color of the focus rectangle surrounding selected grid items
        /// </summary>
        public Color GridFocusedItemRecangle
        {
            get
            {
                // The focus rectangle uses the live system Highlight color.
                return SystemColors.Highlight;
            }
        }

        /// <summary>
        /// Returned by both GridColor and MainFormGridColor.
        /// </summary>
        Color gridColor = Color.FromArgb(241, 241, 241);
        /// <summary>
        /// Color of grid lines (grid lines might not exist in several grid designs)
        /// </summary>
        public Color GridColor
        {
            get
            {
                return gridColor;
            }
        }

        /// <summary>
        /// Returned by both the general and the main form multiline header hover text.
        /// </summary>
        Color gridMultilineHeaderHoveredFontColor = Color.FromArgb(17, 82, 156);
        /// <summary>
        /// Font color of the hovered items in grids that feature multiline headers
        /// </summary>
        public Color GridMultilineHeaderHoveredFontColor
        {
            get
            {
                return gridMultilineHeaderHoveredFontColor;
            }
        }

        #endregion

        #region Main form custom tool strip grid colors

        /// <summary>
        /// Color of the main form items all custom toolstrip grid column headers
        /// </summary>
        public Color MainFormGridHeaderStart
        {
            get
            {
                // Fixed white, the same as GridHeaderStart. It is a literal here rather than a
                // shared field, so changing one does not change the other.
                return Color.White;
            }
        }

        /// <summary>
        /// Color of the middle line of the main form grid column headers
        /// </summary>
        public Color MainFormGridHeaderMiddle
        {
            // Returns the shared general field. Main form headers cannot differ from general
            // headers without a separate field.
            get
            {
                return gridHeaderMiddle;
            }
        }

        /// <summary>
        /// Color of the bottom line of the main form grid column headers
        /// </summary>
        public Color MainFormGridHeaderEnd
        {
            get
            {
                return gridHeaderEnd;
            }
        }

        /// <summary>
        /// Color of the main form hovered items in all custom toolstrip grid column headers
        /// </summary>
        public Color MainFormGridHeaderHoveredStart
        {
            get
            {
                return gridHeaderHoveredStart;
            }
        }

        /// <summary>
        /// Color of the hovered header of the main form (action bar)
        /// </summary>
        public Color MainFormGridHeaderHoveredMiddle
        {
            get
            {
                return gridHeaderHoveredMiddle;
            }
        }

        /// <summary>
        /// Color of the hovered header of the main form (action bar)
        /// </summary>
        public Color MainFormGridHeaderHoveredEnd
        {
            get
            {
                return gridHeaderHoveredEnd;
            }
        }

        /// <summary>
        /// Color of the main form pressed items in all custom toolstrip grid column headers
        /// </summary>
        public Color MainFormGridHeaderPressedStart
        {
            get
            {
                return gridHeaderPressedStart;
            }
        }

        /// <summary>
        /// Color of the pressed header of the main form (action bar)
        /// </summary>
        public Color MainFormGridHeaderPressedMiddle
        {
            get
            {
                return gridHeaderPressedMiddle;
            }
        }

        /// <summary>
        /// Color of the pressed header of the main form (action bar)
        /// </summary>
        public Color MainFormGridHeaderPressedEnd
        {
            get
            {
                return gridHeaderPressedEnd;
            }
        }

        /// <summary>
        /// Color of the text that is displayed in main form header items in all custom toolstrip grid column headers
        /// </summary>
        public Color MainFormGridHeaderFontColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Background of the custom tool strip grid.
        /// Usually, background is considered to be the color behind all items in the grid.
        /// </summary>
        public Color MainFormGridBackground
        {
            get
            {
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// Color of the main form items of the custom grid item in all main form custom grids with odd(1st, 3rd, ...) index
        /// </summary>
        public Color MainFormGridOddItemBackground
        {
            get
            {
                // Reads the field, not the getter, so it is the construction-time blend.
                return gridOddItemBackground;
            }
        }

        /// <summary>
        /// Color of the main form item of the main form selected custom grid item's top border
        /// </summary>
        public Color MainFormGridSelectedItemBackgroundStart
        {
            get
            {
                return gridSelectedItemBackgroundStart;
            }
        }

        /// <summary>
        /// Color of the main form item of the main form selected custom grid item's bottom border
        /// </summary>
        public Color MainFormGridSelectedItemBackgroundEnd
        {
            get
            {
                return gridSelectedItemBackgroundEnd;
            }
        }

        /// <summary>
        /// Color of the main form item of the main form selected custom grid item's top border
        /// </summary>
        public Color MainFormGridSelectedItemBackgroundInactiveStart
        {
            get { return gridSelectedItemBackgroundInactiveStart; }
        }

        /// <summary>
        /// Color of the main form item of the main form selected custom grid item's bottom border
        /// </summary>
        public Color MainFormGridSelectedItemBackgroundInactiveEnd
        {
            get { return gridSelectedItemBackgroundInactiveEnd; }
        }

        /// <summary>
        /// Color of the main form item of the main form focused custom grid item's top border
        /// </summary>
        public Color MainFormGridFocusedItemBackgroundStart
        {
            get
            {
                return gridFocusedItemBackgroundStart;
            }
        }

        /// <summary>
        /// Color of the main form item of the main form focused custom grid item's bottom border
        /// </summary>
        public Color MainFormGridFocusedItemBackgroundEnd
        {
            get
            {
                return gridFocusedItemBackgroundEnd;
            }
        }

        /// <summary>
        /// Text color of the selected main form item of the main form selected item range border
        /// </summary>
        public Color MainFormGridSelectedItemBorder
        {
            get
            {
                // Reads the shared field, so it is the same value as GridSelectedItemBorder.
                return gridSelectedItemBorder;
            }
        }

        /// <summary>
        /// Text color of the selected main form item of the main form inactive(disabled control) item border
        /// </summary>
        public Color MainFormGridDisabledItemBorder
        {
            get
            {
                return gridDisabledItemBorder;
            }
        }

        /// <summary>
        /// Color of the text that is displayed in the main form selected item in all custom grids
        /// </summary>
        public Color MainFormGridSelectedItemFontColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Color of the main form focus rectangle surrounding selected items in all custom grids
        /// </summary>
        public Color MainFormGridFocusedItemRecangle
        {
            get
            {
                return SystemColors.Highlight;
            }
        }

        /// <summary>
        /// Main form color of grid lines (grid lines might not exist in several grid designs)
        /// </summary>
        public Color MainFormGridColor
        {
            get
            {
                return gridColor;
            }
        }

        /// <summary>
        /// Font color of the main form items in grids that feature multiline headers
        /// </summary>
        public Color MainFormGridMultilineHeaderHoveredFontColor
        {
            get
            {
                return gridMultilineHeaderHoveredFontColor;
            }
        }

        #endregion

        /// <summary>
        /// Gets a value which determines whether rounded corners should be used for datagrid's selected item
        /// </summary>
        public bool UseRoundedCornersForDatagridSelection { get { return true; } }

        /// <summary>
        /// Gets a value which determines whether rounded corners should be used for datagrid's selected item
        /// in the main form
        /// </summary>
        public bool UseRoundedCornersForMainDatagridSelection { get { return true; } }

        #region Groups

        /// <summary>
        /// Gets background color of the topmost line of group boxes
        /// </summary>
        public Color GroupsBackgroundStart
        {
            // The group gradient runs from ControlLight at the top to ControlLightLight at the
            // bottom. That is the reverse of the sidebar header order, which goes light-light
            // first.
            get { return SystemColors.ControlLight; }
        }

        /// <summary>
        /// Gets background color of the bottommost line of group boxes
        /// </summary>
        public Color GroupsBackgroundEnd
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Gets color of text that is displayed in group box
        /// </summary>
        public Color GroupsForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of the divider line between groups
        /// </summary>
        public Color GroupsBorder
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Gets the color of the items count displayed in group box
        /// </summary>
        public Color GroupsItemsCount
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Same RGB as the grid selection start, but held in a separate field. Group selection can
        /// be tuned without touching grids.
        /// </summary>
        Color groupsSelectedBackgroundStart = Color.FromArgb(248, 251, 255);
        /// <summary>
        /// Gets the color of selected group top border
        /// </summary>
        public Color GroupsSelectedBackgroundStart
        {
            get { return groupsSelectedBackgroundStart; }
        }

        Color groupsSelectedBackgroundEnd = Color.FromArgb(227, 240, 255);
        /// <summary>
        /// Gets the color of selected group bottom border
        /// </summary>
        public Color GroupsSelectedBackgroundEnd
        {
            get { return groupsSelectedBackgroundEnd; }
        }

        /// <summary>
        /// A fixed black, while unselected group text follows ControlText. Under a scheme with
        /// light control text, selected and unselected text can differ sharply.
        /// </summary>
        Color groupsSelectedForeground = Color.Black;
        /// <summary>
        /// Gets group box foreground color when group box is selected
        /// </summary>
        public Color GroupsSelectedForeground
        {
            get { return groupsSelectedForeground; }
        }

        /// <summary>
        /// Focused group gradient, matching the grid focused pair by value only.
        /// </summary>
        Color groupsFocusedBackgroundStart = Color.FromArgb(236, 245, 255);
        /// <summary>
        /// Gets the color of focused group top border
        /// </summary>
        public Color GroupsFocusedBackgroundStart
        {
            get { return groupsFocusedBackgroundStart; }
        }

        Color groupsFocusedBackgroundEnd = Color.FromArgb(208, 229, 255);
        /// <summary>
        /// Gets the color of focused group bottom border
        /// </summary>
        public Color GroupsFocusedBackgroundEnd
        {
            get { return groupsFocusedBackgroundEnd; }
        }

        /// <summary>
        /// Gets background color of the topmost line of main form group boxes
        /// </summary>
        public Color MainFormGroupsBackgroundStart
        {
            // The main form groups use the same live system colors as the general groups. They are
            // duplicated literally, not shared.
            get { return SystemColors.ControlLight; }
        }

        /// <summary>
        /// Gets background color of the bottommost line of main form group boxes
        /// </summary>
        public Color MainFormGroupsBackgroundEnd
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Gets color of text that is displayed in main form group box
        /// </summary>
        public Color MainFormGroupsForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of the divider line between main form groups
        /// </summary>
        public Color MainFormGroupsBorder
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Gets the color of the items count displayed in main form group box
        /// </summary>
        public Color MainFormGroupsItemsCount
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Gets the color of selected group box top border in the main form
        /// </summary>
        public Color MainFormGroupsSelectedBackgroundStart
        {
            // Shared field, so general and main form group selection always match.
            get { return groupsSelectedBackgroundStart; }
        }

        /// <summary>
        /// Gets the color of selected group box bottom border in the main form
        /// </summary>
        public Color MainFormGroupsSelectedBackgroundEnd
        {
            get { return groupsSelectedBackgroundEnd; }
        }

        /// <summary>
        /// Gets main form group box foreground color when group box is selected
        /// </summary>
        public Color MainFormGroupsSelectedForeground
        {
            get { return groupsSelectedForeground; }
        }

        /// <summary>
        /// Gets the color of focused group box top border in the main form
        /// </summary>
        public Color MainFormGroupsFocusedBackgroundStart
        {
            get { return groupsFocusedBackgroundStart; }
        }

        /// <summary>
        /// Gets the color of focused group box bottom border in the main form
        /// </summary>
        public Color MainFormGroupsFocusedBackgroundEnd
        {
            get { return groupsFocusedBackgroundEnd; }
        }

        #endregion

        #region Left spine and groups

        /// <summary>
        /// Gets color of the left spine group header
        /// </summary>
        public Color SidebarHeaderStart
        {
            // The header gradient goes from ControlLightLight to ControlLight and is read live.
            // Whether a gradient is drawn at all depends on UseLinearGradientForSidebarBoxHeader,
            // which is false here.
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Gets color of the left spine group header
        /// </summary>
        public Color SidebarHeaderEnd
        {
            get { return SystemColors.ControlLight; }
        }

        /// <summary>
        /// Gets color of the left spine group header when it is hovered
        /// </summary>
        public Color SidebarHoveredHeaderStart
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Computed at construction. The SidebarHoveredHeaderEnd getter returns
        /// SystemColors.ControlLight, not this field.
        /// </summary>
        Color sidebarHoveredHeaderEnd = ColorMixer.ChangeLightness(SystemColors.ControlLight, -0.1f);
        /// <summary>
        /// Gets color of the left spine group header when it is hovered
        /// </summary>
        public Color SidebarHoveredHeaderEnd
        {
            // Same as SidebarHeaderEnd, so the end of the hovered header does not change. Only the
            // start differs, and that start is also ControlLightLight, so hover looks the same as
            // the resting state.
            get { return SystemColors.ControlLight; }
        }

        /// <summary>
        /// Left spine border
        /// </summary>
        public Color SidebarBorder
        {
            get { return SystemColors.Control; }
        }

        /// <summary>
        /// Left spine border bright top edge
        /// </summary>
        public Color SidebarBorderLight
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Left spine group header font color
        /// </summary>
        public Color SidebarHeaderFontColor
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the left spine minimized header font color
        /// </summary>
        public Color SidebarMinimizedFontColor
        {
            get { return SystemColors.ControlDarkDark; }
        }

        /// <summary>
        /// Gets the left spine minimized header mouse over font color
        /// </summary>
        public Color SidebarMinimizedMouseOverFontColor
        {
            get { return SystemColors.ControlDarkDark; }
        }

        /// <summary>
        /// Left spine background
        /// </summary>
        public Color SidebarBackgroundStart
        {
            // Fixed white and light gray, not system colors. The sidebar background does not
            // follow the user's scheme.
            get { return Color.White; }
        }

        /// <summary>
        /// Left spine background
        /// </summary>
        public Color SidebarBackgroundEnd
        {
            get { return Color.FromArgb(233, 234, 235); }
        }

        /// <summary>
        /// Declared here but returned by PopupFormBorder further down. Each popup getter reads the
        /// field of its own name, whatever the declaration order.
        /// </summary>
        Color sidebarPopupFormBorder = Color.FromArgb(197, 231, 246);
        /// <summary>
        /// Gets the background color of the popup form top border
        /// </summary>
        public Color PopupFormBackgroundStart
        {
            // Reads a field declared after this property. This is fine because field initializers
            // all run before any getter can be called.
            get { return sidebarPopupFormBackgroundStart; }
        }

        Color sidebarPopupFormBackgroundStart = Color.FromArgb(246, 250, 255);
        /// <summary>
        /// Gets the background color of the popup form bottom border
        /// </summary>
        public Color PopupFormBackgroundEnd
        {
            get { return sidebarPopupFormBackgroundEnd; }
        }

        Color sidebarPopupFormBackgroundEnd = Color.FromArgb(208, 232, 255);
        /// <summary>
        /// Gets the popup form border color
        /// </summary>
        public Color PopupFormBorder
        {
            get { return sidebarPopupFormBorder; }
        }
    
        Color sidebarPopupFormForeground = Color.FromArgb(48, 51, 81);
        /// <summary>
        /// Popup form text color
        /// </summary>
        public Color PopupFormForeground
        {
            get { return sidebarPopupFormForeground; }
        }

        /// <summary>
        /// Captured at construction, like the other SystemColors blends held in fields. The toolbar
        /// gradient will not follow a later change to the system color scheme.
        /// </summary>
        Color sidebarToolbarBackgroundStart = ColorMixer.Mix(SystemColors.ControlLightLight, SystemColors.ControlLight, 0.7f);
        /// <summary>
        /// Sidebar toolbar background
        /// </summary>
        public Color ToolbarBackgroundStart
        {
            get { return sidebarToolbarBackgroundStart; }
        }

        /// <summary>
        /// Uses the same two system colors as the toolbar start, with a different weight, so the
        /// toolbar shows a gradient between two blends of one pair. Captured at construction.
        /// </summary>
        Color sidebarToolbarBackgroundEnd = ColorMixer.Mix(SystemColors.ControlLightLight, SystemColors.ControlLight, 0.2f);
        /// <summary>
        /// Sidebar toolbar background
        /// </summary>
        public Color ToolbarBackgroundEnd
        {
            get { return sidebarToolbarBackgroundEnd; }
        }

        /// <summary>
        /// Captured once at construction. It also uses the same ControlLightLight/ControlLight pair
        /// as the toolbar gradient, so all three track the same system settings.
        /// </summary>
        Color sidebarDataGridBackground = ColorMixer.Mix(SystemColors.ControlLightLight, SystemColors.ControlLight, 0.8f);
        /// <summary>
        /// Sidebar boxed datagrid background
        /// </summary>
        public Color SidebarDataGridBackground
        {
            get { return sidebarDataGridBackground; }
        }

        /// <summary>
        /// Gets a value which specifies whether border should be shown around left spine group headers/contents
        /// </summary>
        public bool ShowBorderAroundSidebarBoxHeader
        {
            // Together with ShowBorderAroundRightSidebarBox, this turns on borders and padding for
            // the sidebar boxes.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether to show border padding at the top of all boxes and to the right of the left spine(TW-T fashion)
        /// </summary>
        public bool ShowBorderAroundRightSidebarBox
        {
            get { return true; }
        }

        /// <summary>
        /// Gets a value which determines whether to draw left spine groups with gradients or just solid colors
        /// </summary>
        public bool UseLinearGradientForSidebarBoxHeader
        {
            // False, so the sidebar headers are drawn solid. The Start/End header pairs matter
            // only to code paths that draw gradients.
            get { return false; }
        }

        #endregion

        #region Left spine buttons

        /// <summary>
        /// Sidebar hoverable button border
        /// </summary>
        public Color SidebarButtonBorder
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Sidebar hoverable button background
        /// </summary>
        public Color SidebarButtonBackgroundStart
        {
            // Delegates to the toolstrip color table, so sidebar buttons match toolstrip
            // gradients. It depends on colorTable being constructed, which its field initializer
            // guarantees before any getter runs.
            get { return ToolStripColors.ToolStripGradientBegin; }
        }

        /// <summary>
        /// Sidebar hoverable button background
        /// </summary>
        public Color SidebarButtonBackgroundEnd
        {
            get { return ToolStripColors.ToolStripGradientEnd; }
        }

        /// <summary>
        /// Sidebar button font color
        /// </summary>
        public Color SidebarButtonFontColor
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Sidebar clicked button background
        /// </summary>
        public Color SidebarButtonToggledBackgroundStart
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Sidebar clicked button background
        /// </summary>
        public Color SidebarButtonToggledBackgroundEnd
        {
            // Recomputed on every read, so it tracks the current system colors. The gradient start
            // above is the plain ControlDark.
            get { return ColorMixer.MixHalf(SystemColors.ControlDark, SystemColors.Control); }
        }

        /// <summary>
        /// Sidebar button font color when button is toggled
        /// </summary>
        public Color SidebarButtonToggleFontColor
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets rounding size of the left spine boxes
        /// </summary>
        public int SidebarBoxRoundSize
        {
            get
            {
                // A corner radius in pixels, used by whatever draws the sidebar boxes. 0 would
                // presumably give square corners.
                return 3;
            }
        }

        Color sidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
        /// <summary>
        /// Hoverable settings icons in the left spine color
        /// </summary>
        public Color SidebarBoxSettingsIconColor
        {
            get { return sidebarBoxSettingsIconColor; }
        }

        Color sidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
        /// <summary>
        /// Hoverable settings icons in the left spine color
        /// </summary>
        public Color SidebarBoxSettingsIconOverColor
        {
            get { return sidebarBoxSettingsIconOverColor; }
        }

        Color detachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);
        /// <summary>
        /// Hoverable detached chat window header icons
        /// </summary>
        public Color DetachedChatWindowHeaderIconsColor
        {
            get { return detachedChatWindowHeaderIconsColor; }
        }

        /// <summary>
        /// Gets color that close buttons will use when specific color needs to be matched
        /// </summary>
        public Color SidebarCloseButtonBackgroundStart
        {
            // Color.Transparent has alpha 0. The gradient therefore runs from fully transparent to
            // the opaque color below.
            get { return Color.Transparent; }
        }

        /// <summary>
        /// Opaque end of the close button gradient, which starts transparent.
        /// </summary>
        Color sidebarCloseButtonBackgroundEnd = Color.FromArgb(111, 140, 185);
        /// <summary>
        /// Gets color that close buttons will use when specific color needs to be matched
        /// </summary>
        public Color SidebarCloseButtonBackgroundEnd
        {
            get { return sidebarCloseButtonBackgroundEnd; }
        }

        #endregion

        #region Left spine contact details

        /// <summary>
        /// Gets sidebar contact details picture background color.
        /// </summary>
        public Color SidebarContactDetailsBackground
        {
            get
            {
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// Gets sidebar contact details caption color which is shown above each contact detail
        /// </summary>
        public Color SidebarContactDetailsCaptionForeground
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        #endregion

        #region Main box

        /// <summary>
        /// Gets a value indicating whether to draw shadow around the main box
        /// </summary>
        public bool DrawShadowAroundMainBox
        {
            get
            {
                // This theme draws a shadow and a border around the main box.
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the main box should be drawn with a border
        /// </summary>
        public bool ShowBorderAroundMainBox
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether splitter lines should be drawn in the main form
        /// </summary>
        public bool ShowMainFormVerticalSplitterLines
        {
            get
            {
                // False, so no splitter lines are drawn. The spacing of 0 below has no visible
                // effect while this stays false.
                return false;
            }
        }

        /// <summary>
        /// Gets the space mesured in pixels between main form splitter lines
        /// </summary>
        public int VerticalSplitterLinesSpace
        {
            get
            {
                // Meaningful only when ShowMainFormVerticalSplitterLines is true.
                return 0;
            }
        }

        /// <summary>
        /// Gets left box header font color when box is expanded
        /// </summary>
        public Color SidebarBoxExpandedHeaderFontColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets left box header font color when box is minimized
        /// </summary>
        public Color SidebarBoxCollapsedHeaderFontColor
        {
            get
            {
                return SystemColors.ControlDarkDark;
            }
        }

        ////////////// Left spine

        Color leftSpineHeaderFontLight = ColorMixer.MixHalf(SystemColors.ControlLightLight, SystemColors.ControlLight);
        /// <summary>
        /// Gets the color which overrides header color of the left spine boxes to produce less drastic color differences
        /// </summary>
        public Color SidebarBoxHeaderFontLight
        {
            get
            {
                return leftSpineHeaderFontLight;
            }
        }

        /// <summary>
        /// Gets color of the left spine splitter
        /// </summary>
        public Color LeftSpineSplitterForeground
        {
            get
            {
                return SystemColors.ControlDark;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show border around nav(folders)/todo(tasks + notes) box
        /// </summary>
        public bool ShowBorderAroundLeftSpineBox
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets size of the left spine header font (in ems)
        /// </summary>
        public int SidebarBoxHeaderFontSize
        {
            get
            {
                // A plain integer; the unit is up to the consumer. Changing it affects header
                // layout as well as text.
                return 12;
            }
        }

        /// <summary>
        /// Gets left spine group header text color when mouse is over it
        /// </summary>
        public Color SidebarBoxOverHeaderFontColor
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets a thin line at the right side of the left spine group header
        /// </summary>
        public Color SidebarBoxHeaderLine
        {
            // Alpha 0, so drawing this line with it shows nothing.
            get { return Color.Transparent; }
        }

        /// <summary>
        /// Gets a value indicating whether to show icons in the left spine maximized headers
        /// </summary>
        public bool SidebarBoxHeaderShowIcons
        {
            get { return true; }
        }

        ////////////// Webgrid

        /// <summary>
        /// Gets gradient value at which result set datagrid header starts
        /// </summary>
        public Color SearchHeaderBackgroundStart
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Gets gradient value at which result set datagrid header ends
        /// </summary>
        public Color SearchHeaderBackgroundEnd
        {
            get { return SystemColors.ControlLight; }
        }

        /// <summary>
        /// Gets result set datagrid header text color
        /// </summary>
        public Color SearchHeaderFontColor
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets a value indicating how close search header should be to the result set of datagrid
        /// </summary>
        public int SearchHeaderAndDataGridSpace
        {
            get
            {
                // Zero, so the search header sits flush against the result grid.
                return 0;
            }
        }

        /// <summary>
        /// Gets color of the main box border in the main form. Main box border is the body area of
        /// the main form. If this color is set to a dark enough color, a border will appear around it
        /// (if the size of the main box is smaller than the size of the main form border).
        /// </summary>
        public Color MainBoxBorderColor
        {
            get
            {
                // Transparent, so no main box border shows however small the main box is. The doc
                // comment relies on a dark color to make the border appear.
                return Color.Transparent;
            }
        }

        /// <summary>
        /// Gets the color of the first line of messages displayed in multiline layout
        /// </summary>
        public Color MessagesMultilineFirstLineColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets the color of the second line of messages displayed in multiline layout
        /// </summary>
        public Color MessagesMultilineSecondLineColor
        {
            get
            {
                // Unlike the blends held in fields, this mix is recomputed on every get. The
                // second message line therefore follows live system color changes, and each read
                // costs one mix.
                return ColorMixer.Mix(SystemColors.ControlText, SystemColors.Control, 0.7f);
            }
        }

        /// <summary>
        /// Gets the color of the time of messages displayed in multiline layout
        /// </summary>
        public Color MessagesMultilineTimeColor
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Gets the first space around the messages splitter
        /// </summary>
        public int MessagesSplitterSpace1
        {
            get
            {
                // Both splitter spaces are zero, so the messages splitter has no padding on either
                // side.
                return 0;
            }
        }

        /// <summary>
        /// Gets the second space around the messages splitter
        /// </summary>
        public int MessagesSplitterSpace2
        {
            get
            {
                return 0;
            }
        }

        #endregion

        #region Datagrid

        /// <summary>
        /// The widget gradient, white to (233, 234, 235), repeats the sidebar background values. It
        /// is a separate field, so the two can drift if only one is edited.
        /// </summary>
        Color widgetBackgroundEnd = Color.FromArgb(233, 234, 235);

        /// <summary>
        /// Gets widget background color which is displayed around the central column
        /// </summary>
        public Color WidgetBackgroundStart
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Gets widget background color which is displayed around the central column
        /// </summary>
        public Color WidgetBackgroundEnd
        {
            get { return widgetBackgroundEnd; }
        }

        /// <summary>
        /// Gets widget header top border color
        /// </summary>
        public Color WidgetHeaderStart
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Gets widget header bottom border color
        /// </summary>
        public Color WidgetHeaderEnd
        {
            get { return SystemColors.ControlLight; }
        }

        /// <summary>
        /// Gets widget header font color which most probably ends when
        /// the font color changes from default(black(or other dark) -> white
        /// </summary>
        public Color WidgetHeaderFontColorDark
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Captured at construction. The doc comment below ties this color to
        /// UseWidgetFontFromOrderAndFlag.
        /// </summary>
        Color widgetHeaderFontColorLight = ColorMixer.MixHalf(SystemColors.ControlLightLight, SystemColors.ControlLight);
        /// <summary>
        /// Gets widget header font color which most probably begins when
        /// the font color changes from default(black(or other dark) -> gray(or other dark).
        /// UseWidgetFontFromOrderAndFlag determines whether this property will be used.
        /// </summary>
        public Color WidgetHeaderFontColorLight
        {
            get { return widgetHeaderFontColorLight; }
        }

        /// <summary>
        /// Gets the color of the widget border.
        /// Set to same color as in the left spine.
        /// </summary>
        public Color WidgetBorder
        {
            // Matches SidebarBorder (SystemColors.Control), as the doc comment states. Keep the
            // two consistent.
            get { return SystemColors.Control; }
        }

        #endregion

        #region Datagrid Business Cards

        /// <summary>
        /// Business card border
        /// </summary>
        public Color BusinessCardsBorder
        {
            // A named color, not a system color, so the card border stays gray under any scheme.
            get { return Color.DarkGray; }
        }

        /// <summary>
        /// Business card text color
        /// </summary>
        public Color BusinessCardsForeground
        {
            get { return SystemColors.WindowText; }
        }

        /// <summary>
        /// Business card color when it is selected
        /// </summary>
        public Color BusinessCardsSelectedCardBackground
        {
            // A live system color. The hovered border below is a fixed gray.
            get { return SystemColors.ControlDark; }
        }

        Color businessCardsSelectedBorder = Color.FromArgb(120, 120, 120);
        /// <summary>
        /// Business card border color when business card is hovered with mouse
        /// </summary>
        public Color BusinessCardsHoveredBorder
        {
            // Reads the field named businessCardsSelectedBorder. It is returned only as the
            // hovered border.
            get { return businessCardsSelectedBorder; }
        }

        /// <summary>
        /// Datagrid business card background
        /// </summary>
        public Color BusinessCardsBackground
        {
            get { return SystemColors.ControlLightLight; }
        }

        /// <summary>
        /// Business card background
        /// </summary>
        public Color BusinessCardsCardBackground
        {
            get { return SystemColors.ControlLightLight; }
        }

        #endregion

        /// <summary>
        /// Background color of the header panel that shows subject, sendername and other information
        /// about the composed mail message inside the main debugging form and contact details form
        /// </summary>
        public Color MailHeaderBackground
        {
            get
            {
                // Comes from the shared ProfessionalColors table rather than from this theme's
                // colorTable. It can therefore differ from ToolStripColors if CustomColorTable
                // overrides this entry.
                return ProfessionalColors.ToolStripContentPanelGradientEnd;
            }
        }

        /// <summary>
        /// Email header links color
        /// </summary>
        public Color MailHeaderLink
        {
            get
            {
                // Fixed blue links, independent of the system HotTrack color.
                return Color.Blue;
            }
        }

        /// <summary>
        /// Email header subject field display color
        /// </summary>
        public Color MailHeaderSubject
        {
            get
            {
                return SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Email header display color
        /// </summary>
        public Color MailHeaderForeground
        {
            get
            {
                return SystemColors.GrayText;
            }
        }

        #region Global

        /// <summary>
        /// Background color of all forms
        /// </summary>
        public Color FormBackground
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Foreground color of all forms
        /// </summary>
        public Color FormForeground
        {
            get
            {
                return SystemColors.ControlText;
            }
        }

        /// <summary>
        /// Background color of the send mail form
        /// </summary>
        public Color SendMailFormBackground
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Background color of the main window at the top most point
        /// </summary>
        public Color MainFormBackgroundStart
        {
            get
            {
                // Start and end are the same color, so the main form background is flat even if it
                // is drawn as a gradient.
                return ProfessionalColors.ToolStripContentPanelGradientEnd;
            }
        }

        /// <summary>
        /// Background color of the main window at the bottom most point
        /// </summary>
        public Color MainFormBackgroundEnd
        {
            get
            {
                return ProfessionalColors.ToolStripContentPanelGradientEnd;
            }
        }

        /// <summary>
        /// Default button background color
        /// </summary>
        public Color ButtonBackground
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Border color of most controls
        /// </summary>
        public Color Border
        {
            get
            {
                // The general control border is the same as the form background (Control). Borders
                // drawn with it blend into the form.
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Color of the yellow service bar at the top of message forms which 
        /// notifies the user about attachments that may contain viruses
        /// </summary>
        public Color InformationBarBackground
        {
            get
            {
                // Both service bars use the system tooltip background, so they are visually
                // identical in this theme.
                return SystemColors.Info;
            }
        }

        /// <summary>
        /// Gets the color of attachment service bar indicating how  many of the
        /// attachment services(remote detection or other) deemed attachment dangerous.
        /// </summary>
        public Color AntiphishingBarBackground
        {
            get
            {
                return SystemColors.Info;
            }
        }

        #region Sidebar

        /// <summary>
        /// Color of the text displayed in TreeView that is buried deep in the hierarchy
        /// (displayed in the dribbles(...) form
        /// </summary>
        public Color TreeViewFirstLevelForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Color of the text that is displayed in TreeView (folders, todo items, groups...)
        /// </summary>
        public Color TreeViewForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of TreeView node that is selected, but TreeView is not focused
        /// </summary>
        public Color TreeViewSelectedInactiveItemForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of TreeView node that is selected
        /// </summary>
        public Color TreeViewSelectedItemForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Protected, so a subclass can change this value by assigning it in its constructor. The
        /// getter reads the field on every call.
        /// </summary>
        protected Color treeViewSelectedItemBackgroundStart = Color.FromArgb(248, 251, 255);
        /// <summary>
        /// Gets the color of TreeView node top border when selected in TreeView which is focused
        /// </summary>
        public Color TreeViewSelectedItemBackgroundStart
        {
            get { return treeViewSelectedItemBackgroundStart; }
        }

        protected Color treeViewSelectedItemBackgroundEnd = Color.FromArgb(227, 240, 255);
        /// <summary>
        /// Gets the color of TreeView node bottom border when selected in TreeView which is focused
        /// </summary>
        public Color TreeViewSelectedItemBackgroundEnd
        {
            get { return treeViewSelectedItemBackgroundEnd; }
        }

        /// <summary>
        /// Protected and mutable. Changing it in a subclass affects only the general tree view; the
        /// main form tree view has its own field.
        /// </summary>
        protected Color treeViewSelectedItemBorder = Color.FromArgb(132, 172, 221);
        /// <summary>
        /// Gets the color of TreeView node border when selected in TreeView which is focused
        /// </summary>
        public Color TreeViewSelectedItemBorder
        {
            get { return treeViewSelectedItemBorder; }
        }

        protected Color treeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(249, 249, 249);
        /// <summary>
        /// Gets the color of TreeView node top border when selected in TreeView which not focused
        /// </summary>
        public Color TreeViewSelectedInactiveItemBackgroundStart
        {
            get { return treeViewSelectedInactiveItemBackgroundStart; }
        }
    
        protected Color treeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Gets the color of TreeView node bottom border when selected in TreeView which not focused
        /// </summary>
        public Color TreeViewSelectedInactiveItemBackgroundEnd
        {
            get { return treeViewSelectedInactiveItemBackgroundEnd; }
        }

        /// <summary>
        /// The tree view inactive border is gray. The active one above is blue.
        /// </summary>
        protected Color treeViewSelectedInactiveItemBorder = Color.FromArgb(210, 210, 210);
        /// <summary>
        /// Gets the color of TreeView node border when selected in TreeView which not focused
        /// </summary>
        public Color TreeViewSelectedInactiveItemBorder
        {
            get { return treeViewSelectedInactiveItemBorder; }
        }

        #endregion

        #region Main form

        /// <summary>
        /// Color of the text displayed in TreeView that is buried deep in the hierarchy
        /// (displayed in the dribbles(...) form
        /// </summary>
        public Color MainFormTreeViewFirstLevelForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Color of the text that is displayed in TreeView (folders, todo items, groups...)
        /// </summary>
        public Color MainFormTreeViewForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of TreeView node that is selected, but TreeView is not focused
        /// </summary>
        public Color MainFormTreeViewSelectedInactiveItemForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of TreeView node that is selected
        /// </summary>
        public Color MainFormTreeViewSelectedItemForeground
        {
            get { return SystemColors.ControlText; }
        }
        /// <summary>
        /// Protected, separate from the general tree view field although equal in value. A subclass
        /// can style the main form tree independently.
        /// </summary>
        protected Color mainFormTreeViewSelectedItemBackgroundStart = Color.FromArgb(248, 251, 255);
        /// <summary>
        /// Gets the color of TreeView node top border when selected in TreeView which is focused
        /// </summary>
        public Color MainFormTreeViewSelectedItemBackgroundStart
        {
            get { return mainFormTreeViewSelectedItemBackgroundStart; }
        }

        protected Color mainFormTreeViewSelectedItemBackgroundEnd = Color.FromArgb(227, 240, 255);
        /// <summary>
        /// Gets the color of TreeView node bottom border when selected in TreeView which is focused
        /// </summary>
        public Color MainFormTreeViewSelectedItemBackgroundEnd
        {
            get { return mainFormTreeViewSelectedItemBackgroundEnd; }
        }

        protected Color mainFormTreeViewSelectedItemBorder = Color.FromArgb(132, 172, 221);
        /// <summary>
        /// Gets the color of TreeView node border when selected in TreeView which is focused
        /// </summary>
        public Color MainFormTreeViewSelectedItemBorder
        {
            get { return mainFormTreeViewSelectedItemBorder; }
        }
        /// <summary>
        /// The main form inactive tree selection. It uses the same grays as the general one, in
        /// separate protected fields.
        /// </summary>
        protected Color mainFormTreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(249, 249, 249);
        /// <summary>
        /// Gets the color of TreeView node top border when selected in TreeView which not focused
        /// </summary>
        public Color MainFormTreeViewSelectedInactiveItemBackgroundStart
        {
            get { return mainFormTreeViewSelectedInactiveItemBackgroundStart; }
        }

        protected Color mainFormTreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Gets the color of TreeView node bottom border when selected in TreeView which not focused
        /// </summary>
        public Color MainFormTreeViewSelectedInactiveItemBackgroundEnd
        {
            get { return mainFormTreeViewSelectedInactiveItemBackgroundEnd; }
        }

        protected Color mainFormTreeViewSelectedInactiveItemBorder = Color.FromArgb(210, 210, 210);
        /// <summary>
        /// Gets the color of TreeView node border when selected in TreeView which not focused
        /// </summary>
        public Color MainFormTreeViewSelectedInactiveItemBorder
        {
            get { return mainFormTreeViewSelectedInactiveItemBorder; }
        }

        /// <summary>
        /// Gets a value which determines whether rounded corners should be used for treeview's selected item
        /// </summary>
        public bool UseRoundedCornersForTreeViewSelection { get { return true; } }

        #endregion

        #region Date selector

        /// <summary>
        /// Gets color of the text that is displayed in date selector
        /// </summary>
        public Color DateSelectorForeground
        {
            get { return SystemColors.WindowText; }
        }

        /// <summary>
        /// Gets color of the text that is displayed in date selector, but control is not focused
        /// </summary>
        public Color DateSelectorInactiveForeground
        {
            // The date text switches to GrayText when the control is not focused.
            get { return SystemColors.GrayText; }
        }

        /// <summary>
        /// Protected and separate from the grid field, though it has the same blue border value.
        /// </summary>
        protected Color dateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
        /// <summary>
        /// Gets selected date range border color
        /// </summary>
        public Color DateSelectorSelectionBorder
        {
            get { return dateSelectorSelectionBorder; }
        }

        protected Color dateSelectorSelectionBackgroundStart = Color.FromArgb(248, 251, 255);
        /// <summary>
        /// Gets the color of selected date range top border
        /// </summary>
        public Color DateSelectorSelectionBackgroundStart
        {
            get { return dateSelectorSelectionBackgroundStart; }
        }

        protected Color dateSelectorSelectionBackgroundEnd = Color.FromArgb(227, 240, 255);
        /// <summary>
        /// Gets the color of selected date range bottom border
        /// </summary>
        public Color DateSelectorSelectionBackgroundEnd
        {
            get { return dateSelectorSelectionBackgroundEnd; }
        }
        /// <summary>
        /// Inactive date selection uses the shared gray trio of 249, 230 and 210.
        /// </summary>
        protected Color dateSelectorSelectionInactiveBackgroundStart = Color.FromArgb(249, 249, 249);
        /// <summary>
        /// Gets the color of selected date range top border, but control is not focused
        /// </summary>
        public Color DateSelectorSelectionInactiveBackgroundStart
        {
            get { return dateSelectorSelectionInactiveBackgroundStart; }
        }

        protected Color dateSelectorSelectionInactiveBackgroundEnd = Color.FromArgb(230, 230, 230);
        /// <summary>
        /// Gets the color of selected date range bottom border, but control is not focused
        /// </summary>
        public Color DateSelectorSelectionInactiveBackgroundEnd
        {
            get { return dateSelectorSelectionInactiveBackgroundEnd; }
        }

        protected Color dateSelectorSelectionInactiveBorder = Color.FromArgb(210, 210, 210);
        /// <summary>
        /// Gets the color of selected date range border, but control is not focused
        /// </summary>
        public Color DateSelectorSelectionInactiveBorder
        {
            get { return dateSelectorSelectionInactiveBorder; }
        }

        /// <summary>
        /// Gets a value which determines whether rounded corners should be used for date selector selection
        /// </summary>
        public bool UseRoundedCornersForDateSelector
        {
            // Rounded corners are enabled for every selection kind in this theme: grids, tree
            // views, date selector and attachments.
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Gets color of the background that is displayed around the UI columns
        /// </summary>
        public Color AttachmentsBackground
        {
            get
            {
                return SystemColors.Window;
            }
        }

        /// <summary>
        /// Gets attachment border color
        /// </summary>
        public Color AttachmentBorder
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Gets attachment border color when attachment control doesn't have focus
        /// </summary>
        public Color AttachmentInactiveBorder
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Gets attachment border color when attachment control has focus
        /// </summary>
        public Color AttachmentSelectedBorder
        {
            get
            {
                // Taken from the theme's own color table, so attachment selection matches
                // toolstrip pressed buttons.
                return ToolStripColors.ButtonPressedHighlightBorder;
            }
        }

        /// <summary>
        /// Gets attachment background color when attachment control has focus
        /// </summary>
        public Color AttachmentSelectedBackground
        {
            get
            {
                // Also from colorTable, the middle stop of the selected button gradient, used here
                // as a solid fill.
                return ToolStripColors.ButtonSelectedGradientMiddle;
            }
        }

        /// <summary>
        /// Gets attachment border color when attachment control doesn't have focus and is selected directly
        /// </summary>
        public Color AttachmentSelectedInactiveBorder
        {
            get
            {
                // Unfocused selection falls back to system colors instead of the table.
                return SystemColors.ControlLight;
            }
        }

        /// <summary>
        /// Gets attachment background color when attachment control doesn't have focus and is selected directly
        /// </summary>
        public Color AttachmentSelectedInactiveBackground
        {
            get
            {
                return SystemColors.Control;
            }
        }

        /// <summary>
        /// Gets color of the right arrow that indicates number of hidden attachments which can
        /// be displayed when user presses on it
        /// </summary>
        public Color AttachmentsInactiveArrows
        {
            get { return SystemColors.ControlDark; }
        }

        /// <summary>
        /// Gets a value which determines whether rounded corners should be used for attachment selection
        /// </summary>
        public bool UseRoundedCornersForAttachmentSelection
        {
            get { return true; }
        }

        #region Notification window

        /// <summary>
        /// The hover icon color (92, 128, 174) is darker than this normal one, so the hover change
        /// shows as darkening.
        /// </summary>
        Color notificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
        /// <summary>
        /// Gets icon color in notification window that shows information about new mails
        /// </summary>
        public Color NotificationWindowHeaderIconColor
        {
            get { return notificationWindowHeaderIconColor; }
        }

        Color notificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
        /// <summary>
        /// Gets icon color in notification window that shows information about new mails
        /// when the icon is hovered with mouse
        /// </summary>
        public Color NotificationWindowHeaderIconOverColor
        {
            get { return notificationWindowHeaderIconOverColor; }
        }

        /// <summary>
        /// Gets notification window header text and icon color
        /// </summary>
        public Color NotificationWindowHeaderForeground
        {
            get 
            {
                return SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Gets color of notification window text that shows information about new mails
        /// </summary>
        public Color NotificationWindowForeground
        {
            get 
            {
                return SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Gets the general notification window background top border color
        /// </summary>
        public Color NotificationWindowBackgroundStart
        {
            get
            {
                // Start and end are both white, so the notification body looks flat at any
                // gradient angle.
                return Color.White;
            }
        }

        /// <summary>
        /// Gets the general notification window background bottom border color
        /// </summary>
        public Color NotificationWindowBackgroundEnd
        {
            get
            {
                return Color.White;
            }
        }

        /// <summary>
        /// The header gradient runs from (234, 245, 255) to (210, 229, 255) inside a (132, 172,
        /// 221) border. These are the same blue family as selections, but in separate fields.
        /// </summary>
        Color notificationWindowHeaderStart = Color.FromArgb(234, 245, 255);
        /// <summary>
        /// Gets the start (top-side) color of the notification window header gradient background
        /// </summary>
        public Color NotificationWindowHeaderStart
        {
            get
            {
                return notificationWindowHeaderStart;
            }
        }

        Color notificationWindowHeaderEnd = Color.FromArgb(210, 229, 255);
        /// <summary>
        /// Gets the end (bottom-side) color of the notification window header gradient background
        /// </summary>
        public Color NotificationWindowHeaderEnd
        {
            get
            {
                return notificationWindowHeaderEnd;
            }
        }

        Color notificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
        /// <summary>
        /// Gets the notification window header border color
        /// </summary>
        public Color NotificationWindowHeaderBorder
        {
            get
            {
                return notificationWindowHeaderBorder;
            }
        }

        Color notificationWindowBorder = Color.FromArgb(160, 160, 160);
        /// <summary>
        /// Gets the notification window border color
        /// </summary>
        public Color NotificationWindowBorder
        {
            get
            {
                return notificationWindowBorder;
            }
        }

        /// <summary>
        /// Gets standard angle at which notification window body gradient is drawn
        /// </summary>
        public int NotificationWindowBackgroundGradientAngle
        {
            get
            {
                // The angle is in degrees. As a LinearGradientBrush angle, 90 runs the gradient
                // top to bottom. The same value with the colors swapped would reverse it.
                return 90;
            }
        }

        /// <summary>
        /// The normal unread badge is gray. The warning variant switches to Crimson, and both use
        /// white text.
        /// </summary>
        Color unreadCountBackground = Color.FromArgb(141, 141, 141);
        /// <summary>
        /// Gets the unread count background
        /// </summary>
        public Color UnreadCountBackground
        {
            get
            {
                return unreadCountBackground;
            }
        }

        /// <summary>
        /// Gets the unread count warning background
        /// </summary>
        public Color UnreadCountWarningBackground
        {
            get { return Color.Crimson; }
        }

        /// <summary>
        /// Gets the unread count foreground
        /// </summary>
        public Color UnreadCountForeground
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Gets the unread count warning foreground
        /// </summary>
        public Color UnreadCountWarningForeground
        {
            get { return Color.White; }
        }

        #endregion

        #region Calendar

        /// <summary>
        /// The same gray (247, 247, 247) appears in calendarBackground and
        /// calendarNavigationBackground. They are separate fields that must be edited together to
        /// keep the calendar panes uniform.
        /// </summary>
        Color calendarMainNavigationBackground = Color.FromArgb(247, 247, 247);
        /// <summary>
        /// Gets the background of the calendar navigation. The bottom calendar-year-active-day
        /// control and right networkcalendarcontrol(that displays small calendar and task list) sections
        /// </summary>
        public Color CalendarMainNavigationBackground
        {
            get
            {
                return calendarMainNavigationBackground;
            }
        }

        /// <summary>
        /// The header gradient runs from (221, 221, 221) to (191, 191, 191), so it gets darker
        /// toward the bottom.
        /// </summary>
        Color calendarHeaderStart = Color.FromArgb(221, 221, 221);
        /// <summary>
        /// Gets the color of the date range header
        /// </summary>
        public Color CalendarHeaderStart
        {
            get
            {
                return calendarHeaderStart;
            }
        }

        Color calendarHeaderEnd = Color.FromArgb(191, 191, 191);
        /// <summary>
        /// Gets the color of the date range header
        /// </summary>
        public Color CalendarHeaderEnd
        {
            get
            {
                return calendarHeaderEnd;
            }
        }

        /// <summary>
        /// Gets the color of the date range header text color
        /// </summary>
        public Color CalendarHeaderFontColor
        {
            get
            {
                // Fixed black. Calendar text does not follow the system scheme, while
                // CalendarNavigationForeground does.
                return Color.Black;
            }
        }

        /// <summary>
        /// Gets the color of the today date range header text color
        /// </summary>
        public Color CalendarTodayHeaderFontColor
        {
            get { return Color.Black; }
        }

        Color calendarBackground = Color.FromArgb(247, 247, 247);
        /// <summary>
        /// Gets the color of the calendar background which occupies empty space
        /// </summary>
        public Color CalendarBackground
        {
            get
            {
                return calendarBackground;
            }
        }

        /// <summary>
        /// Almost white. It is lighter than CalendarBackground, so non-working hours read brighter
        /// than empty space.
        /// </summary>
        Color calendarNonWorkingHoursBackground = Color.FromArgb(254, 254, 254);
        /// <summary>
        /// Gets the color of the background in calendar for non-working hours regions
        /// </summary>
        public Color CalendarNonWorkingHoursBackground
        {
            get
            {
                return calendarNonWorkingHoursBackground;
            }
        }

        Color calendarHoursBackground = Color.FromArgb(220, 220, 220);
        /// <summary>
        /// Gets the color of the hours grid background
        /// </summary>
        public Color CalendarHoursBackground
        {
            get
            {
                return calendarHoursBackground;
            }
        }

        Color calendarHoursFontColor = Color.FromArgb(102, 102, 102);
        /// <summary>
        /// Gets the color of the hours grid font color
        /// </summary>
        public Color CalendarHoursFontColor
        {
            get
            {
                return calendarHoursFontColor;
            }
        }

        Color calendarActiveDayBackground = Color.FromArgb(235, 242, 247);
        /// <summary>
        /// Gets the color of the background of the day that is selected when using navigation calendar control
        /// </summary>
        public Color CalendarActiveDayBackground
        {
            get
            {
                return calendarActiveDayBackground;
            }
        }

        /// <summary>
        /// The gray line levels by value, light to dark: very light 227, light 214, strong 194,
        /// dark (166, 163, 157). Keep this order so line weights stay distinguishable.
        /// </summary>
        Color calendarGridStrongLine = Color.FromArgb(194, 194, 194);
        /// <summary>
        /// Gets the dark gray color of the calendar grid medium-strength line
        /// (appears around hour mesurement control, subheaders with dates, day lines,
        /// left spine normal lines, top header lines, etc.)
        /// </summary>
        public Color CalendarGridStrongLine
        {
            get
            {
                return calendarGridStrongLine;
            }
        }

        Color calendarGridLightLine = Color.FromArgb(214, 214, 214);
        /// <summary>
        /// Gets the first level of gray color of the calendar grid light line (appears around hour mesurement control, subheaders with dates, etc.) 
        /// There are 3 levels of gray color with this one  being the lightest one.
        /// </summary>
        public Color CalendarGridLightLine
        {
            get
            {
                return calendarGridLightLine;
            }
        }

        Color calendarGridVeryLightLine = Color.FromArgb(227, 227, 227);
        /// <summary>
        /// Gets the second level of gray color of the very calendar grid line(appears around hours
        /// and related menu dates on the right).
        /// There are 3 levels of gray color with
        /// this one being the second lightest one.
        /// </summary>
        public Color CalendarGridVeryLightLine
        {
            get
            {
                return calendarGridVeryLightLine;
            }
        }

        /// <summary>
        /// The only grid line with a non-neutral tint, and the darkest of the set.
        /// </summary>
        Color calendarGridDarkLine = Color.FromArgb(166, 163, 157);
        /// <summary>
        /// Gets the third(darkest) level of gray color which is used in certain cases.
        /// This type of line will appear if multiple events are starting at the same
        /// time in order to signal which day most of the events are occuring.
        /// </summary>
        public Color CalendarGridDarkLine
        {
            get { return calendarGridDarkLine; }
        }

        /// <summary>
        /// Gets month view day header font color
        /// </summary>
        public Color CalendarMonthViewDayHeaderFontColor
        {
            get { return Color.Black; }
        }

        Color calendarMonthViewDayHeaderStart = Color.FromArgb(254, 254, 254);
        /// <summary>
        /// Gets month view day header top border
        /// </summary>
        public Color CalendarMonthViewDayHeaderStart
        {
            get { return calendarMonthViewDayHeaderStart; }
        }

        Color calendarMonthViewDayHeaderEnd = Color.FromArgb(238, 238, 238);
        /// <summary>
        /// Gets month view day header bottom border
        /// </summary>
        public Color CalendarMonthViewDayHeaderEnd
        {
            get { return calendarMonthViewDayHeaderEnd; }
        }

        /// <summary>
        /// Today's header runs from 160 gray to 140 gray. It is much darker than ordinary headers,
        /// while today's text stays black.
        /// </summary>
        Color calendarTodayBackgroundStart = Color.FromArgb(160, 160, 160);
        /// <summary>
        /// Gets today calendar background top border
        /// </summary>
        public Color CalendarTodayBackgroundStart
        {
            get { return calendarTodayBackgroundStart; }
        }

        Color calendarTodayBackgroundEnd = Color.FromArgb(140, 140, 140);
        /// <summary>
        /// Gets today calendar background bottom border
        /// </summary>
        public Color CalendarTodayBackgroundEnd
        {
            get { return calendarTodayBackgroundEnd; }
        }

        /// <summary>
        /// Gets subheader background color where currently visible dates
        /// and days are displayed on the subheader of datagrid and calendar
        /// </summary>
        public Color CalendarSubheaderBackground
        {
            get { return Color.White; }
        }

        /// <summary>
        /// The subheader border (155) is darker than the strong grid line.
        /// </summary>
        Color calendarHeaderBorder = Color.FromArgb(155, 155, 155);
        /// <summary>
        /// Gets subheader border color where currently visible dates
        /// and days are displayed on the subheader of datagrid and calendar
        /// </summary>
        public Color CalendarHeaderBorder
        {
            get { return calendarHeaderBorder; }
        }

        /// <summary>
        /// Gets the color of the current time line inside calendar.
        /// If current time is in visible range, line will appear. The line will be
        /// used to indicate current time.
        /// </summary>
        public Color CalendarCurrentTimeLine
        {
            // A named color that stands out against the neutral grays of the grid.
            get { return Color.OrangeRed; }
        }

        /////////// Calendar navigation

        Color calendarNavigationBackground = Color.FromArgb(247, 247, 247);
        /// <summary>
        /// Color of the NetworkCalendarControl which displays small calendar and task lists
        /// </summary>
        public Color CalendarNavigationBackground
        {
            get { return calendarNavigationBackground; }
        }

        /// <summary>
        /// Gets calendar navigation foreground color
        /// </summary>
        public Color CalendarNavigationForeground
        {
            get { return SystemColors.ControlText; }
        }

        /// <summary>
        /// Gets the color of every calendar grid line in even(2nd, 4th, ...) months
        /// </summary>
        public Color CalendarEvenMonthBackground
        {
            get { return Color.White; }
        }

        /// <summary>
        /// Same inputs and weight as sidebarToolbarBackgroundStart, so the tasks header and the top
        /// of the sidebar toolbar match. Change both together to keep them matched. Captured at
        /// construction.
        /// </summary>
        Color calendarTasksHeaderBackground = ColorMixer.Mix(SystemColors.ControlLightLight, SystemColors.ControlLight, 0.7f);
        /// <summary>
        /// Gets calendar tasks header background color (Up to today, All open, completed, etc. items 
        /// in calendar navigation control - networkcalendarcontrol)
        /// </summary>
        public Color CalendarTasksHeaderBackground
        {
            get { return calendarTasksHeaderBackground; }
        }

        /// <summary>
        /// Gets calendar tasks pointer color
        /// </summary>
        public Color CalendarTasksDraggedTaskPointer
        {
            // Fixed red, independent of the system scheme.
            get { return Color.Red; }
        }

        /// <summary>
        /// Gets a value which determines whether to use transparency
        /// for unselected items in calendar. The value represents opposite of the fading effect
        /// for an item meaning: the higher the value, the more opaque the color is, the less
        /// the value, the more transparent the color is.
        /// </summary>
        public bool CalendarUseTransparencyForUnselectedEvents
        {
            // Declared bool, so it only turns transparency on or off. Any opacity level has to
            // come from elsewhere.
            get { return true; }
        }

        /// <summary>
        /// Gets a value which determines whether to use linear gradients for events.
        /// If the value is false, normal colors will be used. 
        /// </summary>
        public bool CalendarUseLinearGradientsForEvents
        {
            // True, so calendar events are drawn with gradients.
            get { return true; }
        }

        #endregion

        #region ToolStrips and Menus

        /// <summary>
        /// Gets color table used to draw toolstrips (color table means all predefined colors
        /// used for gradients and text color in toolstrip controls throughout the application).
        /// The color table is entirely(except for toolstrip colors above and beyond, such as
        /// custom grid colors) used by the SystemColorTheme.
        /// It is provided in this format so that it could be provided in a visual designer.
        /// </summary>
        [SerializeAsType(typeof(CustomColorTable))]
        public ProfessionalColorTable ToolStripColors
        {
            // Returns the same CustomColorTable instance on every call. Other getters in this
            // theme read entries from it, so a caller who changes it affects those values too.
            get { return colorTable; }
        }

        /// <summary>
        /// Created once per theme instance. SerializeAsType on ToolStripColors names this concrete
        /// type, although the property is declared as the base ProfessionalColorTable.
        /// </summary>
        CustomColorTable colorTable = new CustomColorTable();
        /// <summary>
        /// One renderer per theme instance, excluded from serialization with NonSerializable and
        /// recreated when a theme is constructed.
        /// </summary>
        ToolStripProfessionalRenderer renderer = new ThemeToolStripRenderer();
        /// <summary>
        /// Gets toolstrip renderer used to draw toolstrips. Most of the controls
        /// use the toolstrip renderer, much like they use the color table for all
        /// their rendering needs.
        /// </summary>
        [NonSerializable]
        public ToolStripProfessionalRenderer ToolStripRenderer
        {
            get { return renderer; }
        }

        #endregion
        #endregion
        #endregion
        #endregion

        /// <summary>
        /// The constructor does nothing. Every value comes from field initializers, which run in
        /// textual order before this body, or from getters. Each SystemColors blend stored in a
        /// field is captured here, at construction time.
        /// </summary>
        public SystemColorTheme()
        {
        }
    }
}
