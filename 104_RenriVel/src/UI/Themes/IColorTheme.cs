/*
 * Declares the contract every color theme fulfils: one flat set of read-only colors, on/off flags
 * and integer sizes covering each themed area of the user interface, plus the theme's name,
 * author, preview image and the WinForms tool-strip color table and renderer. Most members carry a
 * System.ComponentModel Description text and a Group tag holding a ThemeGroup value, so the
 * explanation and the area of each setting can be read back through reflection or TypeDescriptor
 * without a separate table. Many areas are described by Start/End pairs or Start/Middle/End
 * triples that together form one gradient. Several areas appear twice: once for general windows
 * and once with a MainForm prefix for the main window. Only Name and Author have setters, and they
 * are the only members marked NonSerializable.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using RenriVel.Collections;
using RenriVel.UI.Controls;


namespace RenriVel.UI.Themes
{
    /// <summary>
    /// None of the members has a body here, so adding a member forces every implementing theme
    /// class to supply a value before it compiles. No events are declared, so nothing in this
    /// contract tells callers when a value changes. Apart from Name and Author, a caller can only
    /// read values through this interface.
    /// </summary>
    public interface IColorTheme
    {
        /// <summary>
        /// Read-only and without a Group tag, unlike most flags below. The descriptions of
        /// SidebarBoxHeaderFontSize and SidebarBoxHeaderLine limit those values to modern themes,
        /// so this flag is what they depend on. A theme returning false must still return values
        /// for both, because every getter has to be implemented.
        /// </summary>
        [Description("Specifies if the theme is derived from a modern theme (there are several differences in calculating the size of user interface elements)")]
        bool IsModernTheme { get; }
        /// <summary>
        /// Typed as a System.Drawing.Image, not as text, so any conversion from the encoded form
        /// its description mentions happens inside the implementation before a caller sees it. It
        /// has no Group tag, so it belongs to no ThemeGroup area.
        /// </summary>
        [Description("Specifies a base64 encoded screenshot image")]
        Image Screenshot { get; }
        /// <summary>
        /// Has a setter, so a theme's identity can be changed after construction while every
        /// appearance value stays read-only through this interface. It has no Description, and its
        /// NonSerializable attribute sets it apart from the appearance members.
        /// </summary>
        [NonSerializable]
        string Name { get; set; }
        /// <summary>
        /// Declared the same way as Name: settable, tagged NonSerializable and without Description.
        /// Any code that filters members on those attributes sees the two members alike.
        /// </summary>
        [NonSerializable]
        string Author { get; set; }
        /// <summary>
        /// GridHeaderStart, GridHeaderMiddle and GridHeaderEnd form one three-stop header gradient.
        /// The hovered and pressed triples that follow have the same shape, which gives nine header
        /// colors across the normal, hovered and pressed states. When one stop of a state changes,
        /// the other two stops of that same state usually need changing too, because each triple is
        /// described as a single gradient.
        /// </summary>
        [Description("Starting color of the gradient used for the column headers in datagrid"), Group(ThemeGroup.Grid)]
        Color GridHeaderStart { get; }
        [Description("Middle color of the gradient used for the column headers in datagrid"), Group(ThemeGroup.Grid)]
        Color GridHeaderMiddle { get; }
        [Description("Ending color of the gradient used for the column headers in datagrid"), Group(ThemeGroup.Grid)]
        Color GridHeaderEnd { get; }
        /// <summary>
        /// The hovered and pressed states get their own gradients but no text colors.
        /// GridHeaderFontColor is the only header text color declared in the Grid group, so it is
        /// the one that applies in all three header states.
        /// </summary>
        [Description("Starting color of the gradient used for the column headers in datagrid when the mouse is over"), Group(ThemeGroup.Grid)]
        Color GridHeaderHoveredStart { get; }
        [Description("Middle color of the gradient used for the column headers in datagrid when the mouse is over"), Group(ThemeGroup.Grid)]
        Color GridHeaderHoveredMiddle { get; }
        [Description("Ending color of the gradient used for the column headers in datagrid when the mouse is over"), Group(ThemeGroup.Grid)]
        Color GridHeaderHoveredEnd { get; }
        [Description("Starting color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header"), Group(ThemeGroup.Grid)]
        Color GridHeaderPressedStart { get; }
        [Description("Middle color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header"), Group(ThemeGroup.Grid)]
        Color GridHeaderPressedMiddle { get; }
        [Description("Ending color of the gradient used for the column headers in datagrid when the left mouse button is pressed on the column header"), Group(ThemeGroup.Grid)]
        Color GridHeaderPressedEnd { get; }
        [Description("Color of the text shown in the datagrid column headers"), Group(ThemeGroup.Grid)]
        Color GridHeaderFontColor { get; }
        [Description("Background color of a datagrid"), Group(ThemeGroup.Grid)]
        Color GridBackground { get; }
        /// <summary>
        /// Only odd rows get a color of their own. No member is declared for even rows, so
        /// GridBackground is the only other row background in this group.
        /// </summary>
        [Description("Alternating background color for the odd items in a datagrid"), Group(ThemeGroup.Grid)]
        Color GridOddItemBackground { get; }
        /// <summary>
        /// The selection background has an active Start/End pair here and an inactive pair next,
        /// for a grid that is not active. The focused item has a further pair. A row that is
        /// selected and focused at once therefore has more than one declared gradient, and the
        /// interface sets no precedence between them.
        /// </summary>
        [Description("Starting color of the gradient used as a background for the selected items in datagrid"), Group(ThemeGroup.Grid)]
        Color GridSelectedItemBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected items in datagrid"), Group(ThemeGroup.Grid)]
        Color GridSelectedItemBackgroundEnd { get; }
        /// <summary>
        /// The inactive pair has the same Start/End shape as the active one. A theme that wants no
        /// visible difference between an active and an inactive selection returns the same two
        /// colors for both pairs.
        /// </summary>
        [Description("Starting color of the gradient used as a background for the selected items in datagrid when the datagrid is not active"), Group(ThemeGroup.Grid)] Color GridSelectedItemBackgroundInactiveStart { get; }
        [Description("Ending color of the gradient used as a background for the selected items in datagrid when the datagrid is not active"), Group(ThemeGroup.Grid)]
        Color GridSelectedItemBackgroundInactiveEnd { get; }
        /// <summary>
        /// GridFocusedItemBackgroundStart and GridFocusedItemBackgroundEnd are read as one
        /// gradient. The outline of the focused item is the separate single color
        /// GridFocusedItemRecangle further down, so the focus fill and the focus outline can be
        /// themed independently.
        /// </summary>
        [Description("Starting color of the gradient used as a background for the focused item in datagrid"), Group(ThemeGroup.Grid)]
        Color GridFocusedItemBackgroundStart { get; }
        [Description("Starting color of the gradient used as a background for the focused item in datagrid"), Group(ThemeGroup.Grid)]
        Color GridFocusedItemBackgroundEnd { get; }
        /// <summary>
        /// GridDisabledItemBorder is the counterpart of GridSelectedItemBorder for a grid that is
        /// not active. It matches the inactive selection gradient above in the same way that
        /// GridSelectedItemBorder matches the active one.
        /// </summary>
        [Description("Color of the border line for the selected items in datagrid"), Group(ThemeGroup.Grid)]
        Color GridSelectedItemBorder { get; }
        [Description("Color of the border line for the selected items in datagrid when the datagrid is not active"), Group(ThemeGroup.Grid)]
        Color GridDisabledItemBorder { get; }
        [Description("Color of the text for the selected items in datagrid"), Group(ThemeGroup.Grid)]
        Color GridSelectedItemFontColor { get; }
        /// <summary>
        /// A single color, not a Start/End pair, so the focus outline cannot be a gradient even
        /// though the focus fill above is one.
        /// </summary>
        [Description("Color of the border line for the focused item in datagrid"), Group(ThemeGroup.Grid)]
        Color GridFocusedItemRecangle { get; }
        /// <summary>
        /// One color serves every grid line. Grids get no separate horizontal and vertical line
        /// colors, unlike the several weighted line colors declared in the Calendar group.
        /// </summary>
        [Description("Color of the grid lines"), Group(ThemeGroup.Grid)]
        Color GridColor { get; }
        /// <summary>
        /// Only the hovered state of the multiline header's sort name and sort order has a color of
        /// its own. The Grid group declares no member for the same text when the pointer is
        /// elsewhere.
        /// </summary>
        [Description("Color of the text in multiline mode's header when mouse is over sort column name or sort column sort order"), Group(ThemeGroup.Grid)]
        Color GridMultilineHeaderHoveredFontColor { get; }
        /// <summary>
        /// A bool, not a size: the grid selection is either rounded or square, with no radius to
        /// tune. SidebarBoxRoundSize, by contrast, is an int diameter.
        /// </summary>
        [Description("Specifies if a background for selected items in a datagrid should be drawn with rounded corners"), Group(ThemeGroup.Grid)]
        bool UseRoundedCornersForDatagridSelection { get; }

        
        /// <summary>
        /// The MainFormGrid block mirrors the Grid block member for member, with a MainForm prefix
        /// and ThemeGroup.MainFormGrid. This lets the main window's grid be styled apart from grids
        /// in other windows. When a member is added to either block, adding its twin to the other
        /// keeps the two sets parallel, and every implementation then needs both values.
        /// </summary>
        [Description("Starting color of the gradient used for the column headers in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderStart { get; }
        [Description("Middle color of the gradient used for the column headers in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderMiddle { get; }
        [Description("Ending color of the gradient used for the column headers in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderEnd { get; }
        [Description("Starting color of the gradient used for the column headers in datagrid in the main window when the mouse is over"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderHoveredStart { get; }
        [Description("Middle color of the gradient used for the column headers in datagrid in the main window when the mouse is over"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderHoveredMiddle { get; }
        [Description("Ending color of the gradient used for the column headers in datagrid in the main window when the mouse is over"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderHoveredEnd { get; }
        [Description("Starting color of the gradient used for the column headers in datagrid in the main window when the left mouse button is pressed on the column header"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderPressedStart { get; }
        [Description("Middle color of the gradient used for the column headers in datagrid in the main window when the left mouse button is pressed on the column header"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderPressedMiddle { get; }
        [Description("Ending color of the gradient used for the column headers in datagrid in the main window when the left mouse button is pressed on the column header"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderPressedEnd { get; }
        [Description("Color of the text shown in the main window datagrid column headers"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridHeaderFontColor { get; }
        [Description("Background color of a datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridBackground { get; }
        [Description("Alternating background color for the odd items in a datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridOddItemBackground { get; }
        /// <summary>
        /// The main-window selection colors follow the same pattern as the general grid: an active
        /// pair, an inactive pair, then a focused-item pair. Each of these has its own value, so
        /// the main window and the other grids can highlight rows differently.
        /// </summary>
        [Description("Starting color of the gradient used as a background for the selected items in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridSelectedItemBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected items in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridSelectedItemBackgroundEnd { get; }
        [Description("Starting color of the gradient used as a background for the selected items in datagrid in the main window when the datagrid is not active"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridSelectedItemBackgroundInactiveStart { get; }
        [Description("Ending color of the gradient used as a background for the selected items in datagrid in the main window when the datagrid is not active"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridSelectedItemBackgroundInactiveEnd { get; }
        [Description("Starting color of the gradient used as a background for the focused item in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridFocusedItemBackgroundStart { get; }
        [Description("Starting color of the gradient used as a background for the focused item in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridFocusedItemBackgroundEnd { get; }
        [Description("Color of the border line for the selected items in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridSelectedItemBorder { get; }
        [Description("Color of the border line for the selected items in datagrid in the main window when the datagrid is not active"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridDisabledItemBorder { get; }
        [Description("Color of the text for the selected items in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridSelectedItemFontColor { get; }
        [Description("Color of the border line for the focused item in datagrid in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridFocusedItemRecangle { get; }
        [Description("Color of the grid lines in the main window"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridColor { get; }
        [Description("Color of the text in the main window in multiline mode's header when mouse is over sort column name or sort column sort order"), Group(ThemeGroup.MainFormGrid)]
        Color MainFormGridMultilineHeaderHoveredFontColor { get; }
        /// <summary>
        /// Its name uses Main rather than the MainForm prefix of its neighbours, but its Group tag
        /// is still ThemeGroup.MainFormGrid. Collecting the main-grid members by Group tag
        /// therefore includes it, while collecting them by name prefix would miss it.
        /// </summary>
        [Description("Specifies if a background for selected items in a datagrid on the main screen should be drawn with rounded corners"), Group(ThemeGroup.MainFormGrid)]
        bool UseRoundedCornersForMainDatagridSelection { get; }


        /// <summary>
        /// Group rows in a datagrid have three states: normal, selected and focused, each with a
        /// Start/End background pair. Only the normal and selected states have text colors. The
        /// border and item-count colors exist only for the normal state, which makes ten members in
        /// all.
        /// </summary>
        [Description("Starting color of the gradient used as the background for groups shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for groups shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsBackgroundEnd { get; }
        [Description("Color of the text for a group shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsForeground { get; }
        [Description("Color of a border line for groups shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsBorder { get; }
        /// <summary>
        /// A color separate from GroupsForeground, so the count text can differ from the group
        /// title shown in the same row.
        /// </summary>
        [Description("Color of the items count text in a group shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsItemsCount { get; }
        [Description("Starting color of the gradient used as the background for selected groups shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsSelectedBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for selected groups shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsSelectedBackgroundEnd { get; }
        [Description("Color of the text for a selected group shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsSelectedForeground { get; }
        [Description("Starting color of the gradient used as the background for a focused group shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsFocusedBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for a focused group shown in datagrid"), Group(ThemeGroup.Groups)]
        Color GroupsFocusedBackgroundEnd { get; }


        /// <summary>
        /// Ten members that match the Groups block one to one, under ThemeGroup.MainFormGroups.
        /// Like the grid pair above, the two blocks are meant to stay in step when either one
        /// changes.
        /// </summary>
        [Description("Starting color of the gradient used as the background for groups shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for groups shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsBackgroundEnd { get; }
        [Description("Color of the text for a group shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsForeground { get; }
        [Description("Color of a border line for groups shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsBorder { get; }
        [Description("Color of the items count text in a group shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsItemsCount { get; }
        [Description("Starting color of the gradient used as the background for selected groups shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsSelectedBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for selected groups shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsSelectedBackgroundEnd { get; }
        [Description("Color of the text for a selected group shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsSelectedForeground { get; }
        [Description("Starting color of the gradient used as the background for a focused group shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsFocusedBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for a focused group shown in datagrid in the main window"), Group(ThemeGroup.MainFormGroups)]
        Color MainFormGroupsFocusedBackgroundEnd { get; }
        
        
        /// <summary>
        /// The Sidebar group is the largest block and mixes three kinds of value: Color, bool
        /// switches and the int sizes SidebarBoxRoundSize and SidebarBoxHeaderFontSize. It also
        /// holds members whose names start with Toolbar, DetachedChatWindow and LeftSpine, so
        /// filtering by the Sidebar name prefix misses part of the group.
        /// </summary>
        [Description("Color of the text used when the whole sidebar is minimized"), Group(ThemeGroup.Sidebar)]
        Color SidebarMinimizedFontColor { get; }
        [Description("Color of the text used when the whole sidebar is minimized and the mouse is over the text"), Group(ThemeGroup.Sidebar)]
        Color SidebarMinimizedMouseOverFontColor { get; }
        [Description("Background color of a datagrid used in sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarDataGridBackground { get; }
        /// <summary>
        /// A box header has three text colors: expanded, collapsed and hovered
        /// (SidebarBoxOverHeaderFontColor, further down). SidebarBoxHeaderFontLight supplies the
        /// shadow that goes under them.
        /// </summary>
        [Description("Color of the text used in the sidebar box header when the box is expanded"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxExpandedHeaderFontColor { get; }
        [Description("Color of the text used in the sidebar box header when the box is not expanded"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxCollapsedHeaderFontColor { get; }
        /// <summary>
        /// A shadow color that pairs with the header text colors. The widget header uses the same
        /// dark/light pairing through WidgetHeaderFontColorDark and WidgetHeaderFontColorLight.
        /// </summary>
        [Description("Color of the lighter text used as a shadow below the text in sidebar box header"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxHeaderFontLight { get; }
        /// <summary>
        /// The background gradient applies to the minimized sidebar. Together with
        /// SidebarMinimizedFontColor and SidebarMinimizedMouseOverFontColor it makes up everything
        /// declared for that state.
        /// </summary>
        [Description("Starting color of the gradient used for the background of sidebar when the sidebar is minimized"), Group(ThemeGroup.Sidebar)]
        Color SidebarBackgroundStart { get; }
        [Description("Ending color of the gradient used for the background of sidebar when the sidebar is minimized"), Group(ThemeGroup.Sidebar)]
        Color SidebarBackgroundEnd { get; }
        /// <summary>
        /// One of three independent sidebar border switches, along with
        /// ShowBorderAroundRightSidebarBox and ShowBorderAroundLeftSpineBox. Each can be set
        /// without the others.
        /// </summary>
        [Description("Indicates if a border line should be displayed around header of a sidebar box"), Group(ThemeGroup.Sidebar)]
        bool ShowBorderAroundSidebarBoxHeader { get; }
        /// <summary>
        /// Holds a diameter, not a radius. For example, a value of 8 means corner arcs of diameter
        /// 8 and radius 4, in whatever units the drawing code uses. Zero turns rounding off. The
        /// interface sets no range for the value.
        /// </summary>
        [Description("Diameter of corners of a sidebar box (zero means no rounded corners)"), Group(ThemeGroup.Sidebar)]
        int SidebarBoxRoundSize { get; }
        /// <summary>
        /// Two colors are declared for the settings icon, one for each of the two pointer positions
        /// in their descriptions. No member is declared for the icon while the pointer is away from
        /// the header.
        /// </summary>
        [Description("Color of a settings icon shown in a sidebar box header when the mouse is over the header"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxSettingsIconOverColor { get; }
        [Description("Color of a settings icon shown in a sidebar box header when the mouse is over the icon"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxSettingsIconColor { get; }
        /// <summary>
        /// An int, so only whole sizes can be expressed. Its description limits it to modern
        /// themes, which links it to IsModernTheme.
        /// </summary>
        [Description("Font size of a text in sidebar box header when a modern theme is used"), Group(ThemeGroup.Sidebar)]
        int SidebarBoxHeaderFontSize { get; }
        [Description("Color of the text used in the sidebar box header when the mouse is over the header"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxOverHeaderFontColor { get; }
        /// <summary>
        /// Like SidebarBoxHeaderFontSize, it applies only under a modern theme according to its
        /// description, but every theme must still return a value.
        /// </summary>
        [Description("Color of a line below the sidebar box header when a modern theme is used"), Group(ThemeGroup.Sidebar)]
        Color SidebarBoxHeaderLine { get; }
        [Description("Specifies if icons should be displayed in front of the text in sidebar box header"), Group(ThemeGroup.Sidebar)]
        bool SidebarBoxHeaderShowIcons { get; }
        /// <summary>
        /// When this flag is false, the header uses the round gradient its description names. The
        /// colors still come from the SidebarHeaderStart/End and SidebarHoveredHeaderStart/End
        /// pairs below, so the flag changes the gradient's shape, not its colors.
        /// </summary>
        [Description("Specifies that a linear gradient should be used for the sidebar boxes header instead of a round gradient"), Group(ThemeGroup.Sidebar)]
        bool UseLinearGradientForSidebarBoxHeader { get; }
        /// <summary>
        /// The text color of the sidebar's own header. It is separate from the box header colors
        /// above, which cover the expanded, collapsed and hovered states.
        /// </summary>
        [Description("Color of the text used for the sidebar header (if the sidebar header is visible)"), Group(ThemeGroup.Sidebar)]
        Color SidebarHeaderFontColor { get; }
        [Description("Starting color of the gradient used as the background for header of boxes in the sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarHeaderStart { get; }
        [Description("Ending color of the gradient used as the background for header of boxes in the sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarHeaderEnd { get; }
        [Description("Starting color of the gradient used as the background for header of boxes in the sidebar when the mouse is over the header"), Group(ThemeGroup.Sidebar)]
        Color SidebarHoveredHeaderStart { get; }
        [Description("Ending color of the gradient used as the background for header of boxes in the sidebar when the mouse is over the header"), Group(ThemeGroup.Sidebar)]
        Color SidebarHoveredHeaderEnd { get; }
        /// <summary>
        /// SidebarBorder is the outer line of a box, and SidebarBorderLight is the inner line
        /// inside the box header. The two are independent colors.
        /// </summary>
        [Description("Color of the (outer) border line of the sidebar box"), Group(ThemeGroup.Sidebar)]
        Color SidebarBorder { get; }
        [Description("Color of the inner border line used in the sidebar box header"), Group(ThemeGroup.Sidebar)]
        Color SidebarBorderLight { get; }
        /// <summary>
        /// Only the hovered state of the close button has a background gradient. No background for
        /// the button's normal state is declared.
        /// </summary>
        [Description("Starting color of the gradient used as the background for the close button of the right sidebar if the mouse is over the button"), Group(ThemeGroup.Sidebar)]
        Color SidebarCloseButtonBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for the close button of the right sidebar if the mouse is over the button"), Group(ThemeGroup.Sidebar)]
        Color SidebarCloseButtonBackgroundEnd { get; }
        /// <summary>
        /// Sidebar buttons have a normal and a toggled state, each with a Start/End background and
        /// a text color. Only one border color is declared, so both states share it.
        /// </summary>
        [Description("Border line color of buttons in sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonBorder { get; }
        [Description("Starting color of the gradient used as the background for buttons in sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for buttons in sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonBackgroundEnd { get; }
        [Description("Color of the text for buttons in sidebar"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonFontColor { get; }
        [Description("Starting color of the gradient used as the background for buttons in sidebar when the button is in a toggled state"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonToggledBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for buttons in sidebar when the button is in a toggled state"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonToggledBackgroundEnd { get; }
        [Description("Color of the text for buttons in sidebar when the button is in a toggled state"), Group(ThemeGroup.Sidebar)]
        Color SidebarButtonToggleFontColor { get; }
        /// <summary>
        /// The contact details panel has just these two colors: one for the caption text and one
        /// for the background.
        /// </summary>
        [Description("Text color of the contact caption in right sidebar contact details"), Group(ThemeGroup.Sidebar)]
        Color SidebarContactDetailsCaptionForeground { get; }
        [Description("Background color of the right sidebar contact details"), Group(ThemeGroup.Sidebar)]
        Color SidebarContactDetailsBackground { get; }
        /// <summary>
        /// Carries ThemeGroup.Sidebar even though it is named for the detached chat window.
        /// </summary>
        [Description("Color of icons shown in a header of detached chat box"), Group(ThemeGroup.Sidebar)]
        Color DetachedChatWindowHeaderIconsColor { get; }
        /// <summary>
        /// Toolbar colors sit in the Sidebar group. The search toolbar named in the description is
        /// one example of where they apply.
        /// </summary>
        [Description("Starting color of the gradient used as the background for a toolbar in sidebar (eg. search toolbar)"), Group(ThemeGroup.Sidebar)]
        Color ToolbarBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for a toolbar in sidebar (eg. search toolbar)"), Group(ThemeGroup.Sidebar)]
        Color ToolbarBackgroundEnd { get; }
        [Description("Indicates if a border line should be displayed around boxes in the right sidebar"), Group(ThemeGroup.Sidebar)]
        bool ShowBorderAroundRightSidebarBox { get; }
        /// <summary>
        /// Named LeftSpine but tagged ThemeGroup.Sidebar. It pairs with
        /// ShowBorderAroundLeftSpineBox, the left-side counterpart of
        /// ShowBorderAroundRightSidebarBox.
        /// </summary>
        [Description("Color of the splitter lines used in left sidebar"), Group(ThemeGroup.Sidebar)]
        Color LeftSpineSplitterForeground { get; }
        [Description("Indicates if a border line should be displayed around boxes in the left sidebar"), Group(ThemeGroup.Sidebar)]
        bool ShowBorderAroundLeftSpineBox { get; }
        
        
        /// <summary>
        /// Popup windows get four colors: a Start/End background gradient, a border and a text
        /// color. No hovered or selected states are declared.
        /// </summary>
        [Description("Starting color of the gradient used as the background for popup windows"), Group(ThemeGroup.PopupForm)]
        Color PopupFormBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for popup windows"), Group(ThemeGroup.PopupForm)]
        Color PopupFormBackgroundEnd { get; }
        [Description("Color of the border line for a popup window"), Group(ThemeGroup.PopupForm)]
        Color PopupFormBorder { get; }
        [Description("Color of the text in a popup window"), Group(ThemeGroup.PopupForm)]
        Color PopupFormForeground { get; }
        
        /// <summary>
        /// The search bar gets a background gradient, a text color and one int gap.
        /// SearchHeaderAndDataGridSpace has no declared unit or range.
        /// </summary>
        [Description("Starting color of the gradient used as the background for a search bar in the main window"), Group(ThemeGroup.SearchHeader)]
        Color SearchHeaderBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for a search bar in the main window"), Group(ThemeGroup.SearchHeader)]
        Color SearchHeaderBackgroundEnd { get; }
        [Description("Color of a text shown in a search bar"), Group(ThemeGroup.SearchHeader)]
        Color SearchHeaderFontColor { get; }
        /// <summary>
        /// Together with DrawShadowAroundMainBox and ShowBorderAroundMainBox in the Form group,
        /// this gap shapes the space between the search bar and the list below it.
        /// </summary>
        [Description("Space between the search bar and the data grid below"), Group(ThemeGroup.SearchHeader)]
        int SearchHeaderAndDataGridSpace { get; }

        
        /// <summary>
        /// The multiline message list has three text colors: first line, second line and time. The
        /// time color is described as applying to the first line.
        /// </summary>
        [Description("Color of a text shown on the first line for a multiline message list"), Group(ThemeGroup.MessageList)]
        Color MessagesMultilineFirstLineColor { get; }
        [Description("Color of a text shown on the second line for a multiline message list"), Group(ThemeGroup.MessageList)]
        Color MessagesMultilineSecondLineColor { get; }
        [Description("Color of a date/time text shown on the first line for a multiline message list"), Group(ThemeGroup.MessageList)]
        Color MessagesMultilineTimeColor { get; }
        /// <summary>
        /// MessagesSplitterSpace1 and MessagesSplitterSpace2 are the two sides of one splitter.
        /// Which physical side each covers depends on whether the split runs left/right or
        /// top/bottom. Both are ints with no declared range.
        /// </summary>
        [Description("Space on the left or upper side of the splitter for messages list and message detail"), Group(ThemeGroup.MessageList)]
        int MessagesSplitterSpace1 { get; }
        [Description("Space on the right or bottom side of the splitter for messages list and message detail"), Group(ThemeGroup.MessageList)]
        int MessagesSplitterSpace2 { get; }


        /// <summary>
        /// Four solid colors for the email summary bar: background, address link, subject and other
        /// text. None of them is a gradient.
        /// </summary>
        [Description("Background color of a bar with a basic information about the email"), Group(ThemeGroup.MailHeader)]
        Color MailHeaderBackground { get; }
        [Description("Color of an email address shown in the bar with a basic information about the email"), Group(ThemeGroup.MailHeader)]
        Color MailHeaderLink { get; }
        [Description("Color of a subject in the bar with a basic information about the email"), Group(ThemeGroup.MailHeader)]
        Color MailHeaderSubject { get; }
        [Description("Color of a text in the bar with a basic information about the email"), Group(ThemeGroup.MailHeader)]
        Color MailHeaderForeground { get; }


        /// <summary>
        /// FormBackground and FormForeground are described as applying to all windows.
        /// SendMailFormBackground and the MainFormBackgroundStart/End pair give two particular
        /// windows backgrounds of their own.
        /// </summary>
        [Description("Background color of all windows"), Group(ThemeGroup.Form)]
        Color FormBackground { get; }
        [Description("Color of texts in all windows"), Group(ThemeGroup.Form)]
        Color FormForeground { get; }
        [Description("Background color of a form used for composing emails"), Group(ThemeGroup.Form)]
        Color SendMailFormBackground { get; }
        [Description("Starting color of the gradient used as the background for the main window"), Group(ThemeGroup.Form)]
        Color MainFormBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for the main window"), Group(ThemeGroup.Form)]
        Color MainFormBackgroundEnd { get; }
        /// <summary>
        /// A general border color, separate from the many area-specific border members elsewhere in
        /// this interface.
        /// </summary>
        [Description("Color of border lines"), Group(ThemeGroup.Form)]
        Color Border { get; }
        [Description("Background color of all buttons"), Group(ThemeGroup.Form)]
        Color ButtonBackground { get; }
        [Description("Background color of a popup - information bar"), Group(ThemeGroup.Form)]
        Color InformationBarBackground { get; }
        [Description("Background color of a antiphishing bar shown when the mouse is over a link"), Group(ThemeGroup.Form)]
        Color AntiphishingBarBackground { get; }
        /// <summary>
        /// Describes the space around the main list, not a line. Its name says Border, so its
        /// description is the better guide to where it applies.
        /// </summary>
        [Description("Color of a space around messages/contact/event/task list"), Group(ThemeGroup.Form)]
        Color MainBoxBorderColor { get; }
        /// <summary>
        /// DrawShadowAroundMainBox and ShowBorderAroundMainBox are separate flags, so a theme can
        /// show a shadow, a border, both or neither around the search bar and the list.
        /// </summary>
        [Description("Indicates if a shadow should be displayed around the search bar and messages/contact/event/task list"), Group(ThemeGroup.Form)]
        bool DrawShadowAroundMainBox { get; }
        [Description("Indicates if a border line should be displayed around the search bar and messages/contact/event/task list"), Group(ThemeGroup.Form)]
        bool ShowBorderAroundMainBox { get; }
        /// <summary>
        /// ShowMainFormVerticalSplitterLines switches the line on or off, and
        /// VerticalSplitterLinesSpace gives the int space around it. The interface does not link
        /// the space to the flag's value.
        /// </summary>
        [Description("Indicates if a vertical line should be displayed between the messages/contact/event/task list and left or right sidebar"), Group(ThemeGroup.Form)]
        bool ShowMainFormVerticalSplitterLines { get; }
        [Description("Space around a vertical line between the messages/contact/event/task list and left or right sidebar"), Group(ThemeGroup.Form)]
        int VerticalSplitterLinesSpace { get; }


        /// <summary>
        /// The MainFormTreeView block has ten colors, matching the ten TreeView colors further down
        /// one to one with a MainForm prefix. Unlike the TreeView block, it has no rounded-corner
        /// flag of its own.
        /// </summary>
        [Description("Text color for the first-level text in a tree structure in the main window"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewFirstLevelForeground { get; }
        [Description("Text color of a tree structure in the main window"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewForeground { get; }
        [Description("Text color for the selected item in a tree structure in the main window when it is not active"), Group(ThemeGroup.TreeView)]
        Color MainFormTreeViewSelectedInactiveItemForeground { get; }
        [Description("Text color for the selected item in a tree structure in the main window"), Group(ThemeGroup.TreeView)]
        Color MainFormTreeViewSelectedItemForeground { get; }
        [Description("Starting color of the gradient used as a background for the selected item in a tree structure in the main window"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewSelectedItemBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected item in a tree structure in the main window"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewSelectedItemBackgroundEnd { get; }
        [Description("Color of the border line for the selected item in a tree structure in the main window"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewSelectedItemBorder { get; }
        [Description("Starting color of the gradient used as a background for the selected item in a tree structure in the main window when it is not active"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewSelectedInactiveItemBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected item in a tree structure in the main window when it is not active"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewSelectedInactiveItemBackgroundEnd { get; }
        [Description("Color of the border line for the selected item in a tree structure in the main window when it is not active"), Group(ThemeGroup.MainFormTreeView)]
        Color MainFormTreeViewSelectedInactiveItemBorder { get; }
        /// <summary>
        /// The general tree colors follow the same scheme: first-level text, normal text, selected
        /// text (active and inactive), and for each of the active and inactive selected states a
        /// Start/End background plus a border.
        /// </summary>
        [Description("Text color for the first-level text in a tree structure"), Group(ThemeGroup.TreeView)]
        Color TreeViewFirstLevelForeground { get; }
        [Description("Text color of a tree structure"), Group(ThemeGroup.TreeView)]
        Color TreeViewForeground { get; }
        [Description("Text color for the selected item in a tree structure when it is not active"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedInactiveItemForeground { get; }
        [Description("Text color for the selected item in a tree structure"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedItemForeground { get; }
        [Description("Starting color of the gradient used as a background for the selected item in a tree structure"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedItemBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected item in a tree structure"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedItemBackgroundEnd { get; }
        [Description("Color of the border line for the selected item in a tree structure"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedItemBorder { get; }
        [Description("Starting color of the gradient used as a background for the selected item in a tree structure when it is not active"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedInactiveItemBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected item in a tree structure when it is not active"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedInactiveItemBackgroundEnd { get; }
        [Description("Color of the border line for the selected item in a tree structure when it is not active"), Group(ThemeGroup.TreeView)]
        Color TreeViewSelectedInactiveItemBorder { get; }
        /// <summary>
        /// The only rounded-corner flag for tree structures. No main-window variant is declared
        /// next to it.
        /// </summary>
        [Description("Specifies if a background for selected items in a tree structure should be drawn with rounded corners"), Group(ThemeGroup.TreeView)]
        bool UseRoundedCornersForTreeViewSelection { get; }


        /// <summary>
        /// Attachments use solid colors only, with no gradients. There are border colors for the
        /// bar itself, for an item while the bar is inactive, and for a selected item while the bar
        /// is active and while it is inactive. Backgrounds exist only for a selected item, in the
        /// active and inactive states.
        /// </summary>
        [Description("Specifies if a background for attachment in a bar with attachments should be drawn with rounded corners"), Group(ThemeGroup.Attachments)]
        bool UseRoundedCornersForAttachmentSelection { get; }
        [Description("Background color of a bar with attachments"), Group(ThemeGroup.Attachments)]
        Color AttachmentsBackground { get; }
        [Description("Border line color around a bar with attachments"), Group(ThemeGroup.Attachments)]
        Color AttachmentBorder { get; }
        [Description("Border line color around an attachment in a bar with attachments if the bar is not active"), Group(ThemeGroup.Attachments)]
        Color AttachmentInactiveBorder { get; }
        [Description("Border line color around a selected attachment in a bar with attachments"), Group(ThemeGroup.Attachments)]
        Color AttachmentSelectedBorder { get; }
        [Description("Border line color around a selected attachment in a bar with attachments if the bar is not active"), Group(ThemeGroup.Attachments)]
        Color AttachmentSelectedInactiveBorder { get; }
        [Description("Background color of a selected attachment in a bar with attachments"), Group(ThemeGroup.Attachments)]
        Color AttachmentSelectedBackground { get; }
        [Description("Background color of a selected attachment in a bar with attachments if the bar is not active"), Group(ThemeGroup.Attachments)]
        Color AttachmentSelectedInactiveBackground { get; }
        /// <summary>
        /// Only an inactive color is declared for the overflow arrows.
        /// </summary>
        [Description("Color of a the arrows shown in a bar with attachments if there are more attachment to show"), Group(ThemeGroup.Attachments)]
        Color AttachmentsInactiveArrows { get; }


        /// <summary>
        /// Notification header icons have two colors: one for the pointer over the notification and
        /// one for the pointer over the icon itself.
        /// </summary>
        [Description("Color of icons shown in notification header when the mouse is over the notification"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowHeaderIconColor { get; }
        [Description("Color of icons shown in notification header when the mouse is over the icon"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowHeaderIconOverColor { get; }
        [Description("Color of the header text in a notification window"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowHeaderForeground { get; }
        [Description("Color of the text in a notification window"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowForeground { get; }
        /// <summary>
        /// NotificationWindowBackgroundStart and NotificationWindowBackgroundEnd are laid out along
        /// the direction given by NotificationWindowBackgroundGradientAngle.
        /// </summary>
        [Description("Starting color of the gradient used as the background for notification windows"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for notification windows"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowBackgroundEnd { get; }
        [Description("Starting color of the gradient used as the background for header of notification windows"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowHeaderStart { get; }
        [Description("Ending color of the gradient used as the background for header of notification windows"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowHeaderEnd { get; }
        [Description("Color of the border line around notification windows header"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowHeaderBorder { get; }
        [Description("Border line color around a notification window"), Group(ThemeGroup.NotificationWindows)]
        Color NotificationWindowBorder { get; }
        /// <summary>
        /// The only int angle in this interface, which makes the notification background the only
        /// gradient whose direction a theme can set. Its unit and range are not fixed here.
        /// </summary>
        [Description("An angle in which the gradient used as a background for a notification window will be shown"), Group(ThemeGroup.NotificationWindows)]
        int NotificationWindowBackgroundGradientAngle { get; }

        
        /// <summary>
        /// The unread count has a normal and a warning variant, each with a background and a text
        /// color, so all four values are needed to show both states.
        /// </summary>
        [Description("Background color for an information about unread messages count in a folder"), Group(ThemeGroup.UnreadCount)]
        Color UnreadCountBackground { get; }
        [Description("Background color for an information about unread messages count in a folder if there is a warning"), Group(ThemeGroup.UnreadCount)]
        Color UnreadCountWarningBackground { get; }
        [Description("Text color for an information about unread messages count in a folder"), Group(ThemeGroup.UnreadCount)]
        Color UnreadCountForeground { get; }
        [Description("Text color for an information about unread messages count in a folder if there is a warning"), Group(ThemeGroup.UnreadCount)]
        Color UnreadCountWarningForeground { get; }

        
        /// <summary>
        /// Widgets have seven colors. The header text comes as a dark/light pair like
        /// SidebarBoxHeaderFontColor and SidebarBoxHeaderFontLight, and the header and body each
        /// have a Start/End gradient.
        /// </summary>
        [Description("Starting color of the gradient used as the background for header of widgets"), Group(ThemeGroup.Widgets)]
        Color WidgetHeaderStart { get; }
        [Description("Ending color of the gradient used as the background for header of widgets"), Group(ThemeGroup.Widgets)]
        Color WidgetHeaderEnd { get; }
        [Description("Color of the text used in the widget header"), Group(ThemeGroup.Widgets)]
        Color WidgetHeaderFontColorDark { get; }
        [Description("Color of the lighter text used as a shadow below the text in widget header"), Group(ThemeGroup.Widgets)]
        Color WidgetHeaderFontColorLight { get; }
        [Description("Starting color of the gradient used as the background for a widget"), Group(ThemeGroup.Widgets)]
        Color WidgetBackgroundStart { get; }
        [Description("Endig color of the gradient used as the background for a widget"), Group(ThemeGroup.Widgets)]
        Color WidgetBackgroundEnd { get; }
        [Description("Color of the widget border line"), Group(ThemeGroup.Widgets)]
        Color WidgetBorder { get; }


        /// <summary>
        /// The Calendar group declares colors for the navigation area, the day header, the hours
        /// bar, working and non-working time, today, and the task area below the day and week
        /// views.
        /// </summary>
        [Description("Background color of the topmost space of the calendar where date and navigation arrows are present"), Group(ThemeGroup.Calendar)]
        Color CalendarMainNavigationBackground { get; }
        [Description("Starting color of the gradient used as the background for header with days in a calendar"), Group(ThemeGroup.Calendar)]
        Color CalendarHeaderStart { get; }
        [Description("Ending color of the gradient used as the background for header with days in a calendar"), Group(ThemeGroup.Calendar)]
        Color CalendarHeaderEnd { get; }
        [Description("Color of the text in a header with days in a calendar"), Group(ThemeGroup.Calendar)]
        Color CalendarHeaderFontColor { get; }
        [Description("Color of the text for a current day in a header with days in a calendar"), Group(ThemeGroup.Calendar)]
        Color CalendarTodayHeaderFontColor { get; }
        [Description("Background color of a space between the header with days and the main calendar view (week or day calendar view)"), Group(ThemeGroup.Calendar)]
        Color CalendarSubheaderBackground { get; }
        [Description("Background color of a calendar"), Group(ThemeGroup.Calendar)]
        Color CalendarBackground { get; }
        [Description("Background color of a calendar for the time which is outside the working time (week or day view)"), Group(ThemeGroup.Calendar)]
        Color CalendarNonWorkingHoursBackground { get; }
        [Description("Background color of a left-side bar with hours in a week or day view"), Group(ThemeGroup.Calendar)]
        Color CalendarHoursBackground { get; }
        [Description("Color of the text a left-side bar with hours in a week or day view"), Group(ThemeGroup.Calendar)]
        Color CalendarHoursFontColor { get; }
        [Description("Background color of an currently selected day in a calendar"), Group(ThemeGroup.Calendar)]
        Color CalendarActiveDayBackground { get; }
        /// <summary>
        /// The grid line colors are named by weight (strong, light, very light and dark), not by
        /// position. Only their descriptions say which view and which direction each applies to.
        /// </summary>
        [Description("Color of vertical lines in a month view"), Group(ThemeGroup.Calendar)]
        Color CalendarGridStrongLine { get; }
        [Description("Color of horizontal lines in a week view"), Group(ThemeGroup.Calendar)]
        Color CalendarGridLightLine { get; }
        [Description("Color of a top line in a week view"), Group(ThemeGroup.Calendar)]
        Color CalendarGridVeryLightLine { get; }
        [Description("Color of vertical lines and several horizontal lines in a week view"), Group(ThemeGroup.Calendar)]
        Color CalendarGridDarkLine { get; }
        [Description("Color of the text for each day (day number) in month calendar view"), Group(ThemeGroup.Calendar)]
        Color CalendarMonthViewDayHeaderFontColor { get; }
        [Description("Starting color of the gradient used as the background for header for each day in a month calendar view"), Group(ThemeGroup.Calendar)]
        Color CalendarMonthViewDayHeaderStart { get; }
        [Description("Ending color of the gradient used as the background for header for each day in a month calendar view"), Group(ThemeGroup.Calendar)]
        Color CalendarMonthViewDayHeaderEnd { get; }
        /// <summary>
        /// Today has a Start/End background for its header and also a text color in the days header
        /// through CalendarTodayHeaderFontColor.
        /// </summary>
        [Description("Starting color of the gradient used as the background for header for a current day"), Group(ThemeGroup.Calendar)]
        Color CalendarTodayBackgroundStart { get; }
        [Description("Ending color of the gradient used as the background for header for a current day"), Group(ThemeGroup.Calendar)]
        Color CalendarTodayBackgroundEnd { get; }
        [Description("Alternating background color for even months in a calendar (month view)"), Group(ThemeGroup.Calendar)]
        Color CalendarEvenMonthBackground { get; }
        [Description("Border line color around calendar header"), Group(ThemeGroup.Calendar)]
        Color CalendarHeaderBorder { get; }
        [Description("Color of a line displaying current time in a week view"), Group(ThemeGroup.Calendar)]
        Color CalendarCurrentTimeLine { get; }
        /// <summary>
        /// CalendarNavigationBackground and CalendarNavigationForeground apply to the small
        /// calendar in the left sidebar, not to the main navigation area, which has
        /// CalendarMainNavigationBackground.
        /// </summary>
        [Description("Background color of a small calendar shown in left sidebar calendar box"), Group(ThemeGroup.Calendar)]
        Color CalendarNavigationBackground { get; }
        [Description("Color of a text in a small calendar shown in left sidebar calendar box"), Group(ThemeGroup.Calendar)]
        Color CalendarNavigationForeground { get; }
        [Description("Background color of a header for tasks shown below the calendar in day or week view"), Group(ThemeGroup.Calendar)]
        Color CalendarTasksHeaderBackground { get; }
        [Description("Color of a pointer when dragging a task shown below the calendar in day or week view"), Group(ThemeGroup.Calendar)]
        Color CalendarTasksDraggedTaskPointer { get; }
        /// <summary>
        /// The last two calendar members are flags, not colors: one for transparency of unselected
        /// events and one for choosing between solid and linear-gradient event backgrounds.
        /// </summary>
        [Description("Specifies whether unselected events in calendar is drawn transparent"), Group(ThemeGroup.Calendar)]
        bool CalendarUseTransparencyForUnselectedEvents { get; }
        [Description("Specifies whether events' background is solid or a linear gradient is used"), Group(ThemeGroup.Calendar)]
        bool CalendarUseLinearGradientsForEvents { get; }
        

        /// <summary>
        /// The small preview calendar follows the tree-view selection pattern: active and inactive
        /// Start/End backgrounds, active and inactive borders, and a rounded-corner flag. It also
        /// has normal and inactive-month text colors.
        /// </summary>
        [Description("Text color of the small preview calendar"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorForeground { get; }
        [Description("Text color of a non-active month in the small preview calendar"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorInactiveForeground { get; }
        [Description("Color of the border line for the selected dates in the small preview calendar"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorSelectionBorder { get; }
        [Description("Starting color of the gradient used as a background for the selected dates in the small preview calendar"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorSelectionBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected dates in the small preview calendar"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorSelectionBackgroundEnd { get; }
        [Description("Starting color of the gradient used as a background for the selected dates in the small preview calendar when it is not active"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorSelectionInactiveBackgroundStart { get; }
        [Description("Ending color of the gradient used as a background for the selected dates in the small preview calendar when it is not active"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorSelectionInactiveBackgroundEnd { get; }
        [Description("Color of the border line for the selected dates in the small preview calendar when it is not active"), Group(ThemeGroup.DateSelector)]
        Color DateSelectorSelectionInactiveBorder { get; }
        [Description("Specifies if a background for selected dates in a small preview calendar should be drawn with rounded corners"), Group(ThemeGroup.DateSelector)]
        bool UseRoundedCornersForDateSelector { get; }


        /// <summary>
        /// Business cards have six colors. Only the border has a hovered variant, and only the card
        /// background has a selected variant.
        /// </summary>
        [Description("Text color of a contact if switched to a business cards view"), Group(ThemeGroup.BusinessCards)]
        Color BusinessCardsForeground { get; }
        [Description("Border line color of a contact if switched to a business cards view"), Group(ThemeGroup.BusinessCards)]
        Color BusinessCardsBorder { get; }
        [Description("Border line color of a contact under the mouse position if switched to a business cards view"), Group(ThemeGroup.BusinessCards)]
        Color BusinessCardsHoveredBorder { get; }
        [Description("Background color of a space around all contacts if switched to a business cards view"), Group(ThemeGroup.BusinessCards)]
        Color BusinessCardsBackground { get; }
        [Description("Background color of a contact if switched to a business cards view"), Group(ThemeGroup.BusinessCards)]
        Color BusinessCardsCardBackground { get; }
        [Description("Background color of a selected contact if switched to a business cards view"), Group(ThemeGroup.BusinessCards)]
        Color BusinessCardsSelectedCardBackground { get; }
        /// <summary>
        /// ProfessionalColorTable is the WinForms class whose overridable color properties supply
        /// the colors that ToolStripProfessionalRenderer paints with. This member has a Description
        /// but no Group tag.
        /// </summary>
        [Description("Colors mostly for menus and toolbars")]
        ProfessionalColorTable ToolStripColors { get; }
        /// <summary>
        /// The only member with no attribute at all. ToolStripProfessionalRenderer has a
        /// constructor that takes a ProfessionalColorTable, but nothing in this declaration
        /// requires the returned renderer to use ToolStripColors. Each implementation decides
        /// whether the two share one table. The renderer can be assigned to a ToolStrip or to
        /// ToolStripManager.Renderer.
        /// </summary>
        ToolStripProfessionalRenderer ToolStripRenderer { get; }
    }
}
