/*
 * Builds a complete light color theme in one constructor by filling every color, flag and size
 * slot that SerializableColorTheme exposes. The class keeps one protected object for each group of
 * related colors (buttons, grids, grid headers, tree views, cards, calendars, menus). It points
 * the matching base properties at those objects, then writes concrete values into each object and
 * into the base's own flat properties. Tool-strip buttons are nested one level deeper: three
 * button-color objects are wrapped in a single CustomToolStripColors. The constructor ends by
 * building a tool-strip renderer from the menu colors and calling CheckAllColorsAssigned with
 * DefaultColorTheme.Instance, so both run only after every value is set.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// RALROVAN Mail Light.
    /// </summary>
    public class RalroVanLightColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// Color theme instance.
        /// </summary>
        /// <remarks>Use this property to get theme instance.</remarks>
        public static RalroVanLightColorTheme Instance { get; } = new RalroVanLightColorTheme();

        /// <summary>
        /// ToolStripColors.
        /// </summary>
        protected CustomToolStripColors _ToolStripColors;

        /// <summary>
        /// DataGridColors.
        /// </summary>
        protected CustomDataGridColors _DataGridColors = new CustomDataGridColors();

        /// <summary>
        /// DataGridHeaderColors.
        /// </summary>
        protected CustomDataGridHeaderColors _DataGridHeaderColors = new CustomDataGridHeaderColors();

        /// <summary>
        /// MainFormDataGridColors.
        /// </summary>
        protected CustomDataGridColors _MainFormDataGridColors = new CustomDataGridColors();

        /// <summary>
        /// MainFormDataGridHeaderColors.
        /// </summary>
        protected CustomDataGridHeaderColors _MainFormDataGridHeaderColors = new CustomDataGridHeaderColors();

        /// <summary>
        /// SidebarDataGridColors.
        /// </summary>
        protected CustomDataGridColors _SidebarDataGridColors = new CustomDataGridColors();

        /// <summary>
        /// MenuColors.
        /// </summary>
        protected MenuColors _MenuColors = new MenuColors();

        /// <summary>
        /// TreeViewColors.
        /// </summary>
        protected CustomTreeViewColors _TreeViewColors = new CustomTreeViewColors();

        /// <summary>
        /// MainFormTreeViewColors.
        /// </summary>
        protected CustomTreeViewColors _MainFormTreeViewColors = new CustomTreeViewColors();

        /// <summary>
        /// SidebarSelectorButtonColors.
        /// </summary>
        protected CustomUnderlinedButtonColors _SidebarSelectorButtonColors = new CustomUnderlinedButtonColors();

        /// <summary>
        /// ButtonColors.
        /// </summary>
        protected CustomButtonColors _ButtonColors = new CustomButtonColors();

        /// <summary>
        /// FormCaptionButtonColors.
        /// </summary>
        protected CustomButtonColors _FormCaptionButtonColors = new CustomButtonColors();

        /// <summary>
        /// HighlightedButtonColors.
        /// </summary>
        protected CustomButtonColors _HighlightedButtonColors = new CustomButtonColors();

        /// <summary>
        /// ToolStripButtonColors.
        /// </summary>
        protected CustomButtonColors _ToolStripButtonColors = new CustomButtonColors();

        /// <summary>
        /// ToolStripHighlightedButtonColors.
        /// </summary>
        protected CustomButtonColors _ToolStripHighlightedButtonColors = new CustomButtonColors();

        /// <summary>
        /// ToolStripUnderlinedButtonColors.
        /// </summary>
        protected CustomUnderlinedButtonColors _ToolStripUnderlinedButtonColors = new CustomUnderlinedButtonColors();

        /// <summary>
        /// BusinessCardsColors.
        /// </summary>
        protected CustomItemCardsColors _BusinessCardsColors = new CustomItemCardsColors();

        /// <summary>
        /// CardsColors.
        /// </summary>
        protected CustomItemCardsColors _CardsColors = new CustomItemCardsColors();

        /// <summary>
        /// AttachmentCardsColors.
        /// </summary>
        protected CustomItemCardsColors _AttachmentCardsColors = new CustomItemCardsColors();

        /// <summary>
        /// WizardCardsColors.
        /// </summary>
        protected CustomItemCardsColors _WizardCardsColors = new CustomItemCardsColors();

        /// <summary>
        /// CalendarColors.
        /// </summary>
        protected CustomCalendarColors _CalendarColors = new CustomCalendarColors();

        /// <summary>
        /// SidebarCalendarColors.
        /// </summary>
        protected CustomCalendarColors _SidebarCalendarColors = new CustomCalendarColors();

        /// <summary>
        /// Creates light theme.
        /// </summary>
        public RalroVanLightColorTheme()
        {
            _ToolStripColors = new CustomToolStripColors()
            {
                ButtonColors = _ToolStripButtonColors,
                HighlightedButtonColors = _ToolStripHighlightedButtonColors,
                UnderlinedButtonColors = _ToolStripUnderlinedButtonColors
            };

            // Each line in this block hands the base a group object that was created but not yet
            // filled. The actual colors are written into these same fields later in the
            // constructor, so the base and the fields name the same objects throughout.
            ToolStripColors = _ToolStripColors;
            // Three separate CustomButtonColors objects are used, so each button family can carry
            // its own state colors. For example, the caption buttons rest on Color.Transparent,
            // while ButtonColors and HighlightedButtonColors rest on the accent (10, 50, 84).
            ButtonColors = _ButtonColors;
            HighlightedButtonColors = _HighlightedButtonColors;
            FormCaptionButtonColors = _FormCaptionButtonColors;

            DataGridColors = _DataGridColors;
            DataGridHeaderColors = _DataGridHeaderColors;

            // The main form grid objects are separate from the generic ones even though most of
            // their values match. Only a few slots differ, such as odd-row background, inactive
            // selection and highlight color, so those can change without affecting the other grid.
            MainFormDataGridColors = _MainFormDataGridColors;
            MainFormDataGridHeaderColors = _MainFormDataGridHeaderColors;

            SidebarDataGridColors = _SidebarDataGridColors;
            SidebarSelectorButtonColors = _SidebarSelectorButtonColors;

            TreeViewColors = _TreeViewColors;
            MainFormTreeViewColors = _MainFormTreeViewColors;

            BusinessCardsColors = _BusinessCardsColors;
            CardsColors = _CardsColors;
            AttachmentCardsColors = _AttachmentCardsColors;
            WizardCardsColors = _WizardCardsColors;
            MenuColors = _MenuColors;

            CalendarColors = _CalendarColors;
            SidebarCalendarColors = _SidebarCalendarColors;

            // Form colors
            FormBackground = Color.White;
            // Color.FromArgb with three arguments produces an opaque color (alpha 255). The
            // near-black (2, 2, 3) set here recurs as the default text color across grids, text
            // boxes, mail, calendars and cards.
            FormForeground = Color.FromArgb(2, 2, 3);

            _FormCaptionButtonColors.ButtonBackColor = Color.Transparent;
            _FormCaptionButtonColors.ButtonTextColor = Color.FromArgb(40, 40, 40);
            _FormCaptionButtonColors.ButtonBorderColor = Color.Transparent;
            _FormCaptionButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;

            // The hover, checked and pressed states all use the same (235, 235, 235) background
            // and (40, 40, 40) text. In this object, those three states are indistinguishable by
            // color.
            _FormCaptionButtonColors.ButtonHoverBackColor = Color.FromArgb(235, 235, 235);
            _FormCaptionButtonColors.ButtonHoverTextColor = Color.FromArgb(40, 40, 40);
            _FormCaptionButtonColors.ButtonBorderHoverColor = Color.Transparent;
            // In every non-rest state, the split line of a drop-down caption button is (220, 220,
            // 220), slightly darker than the (235, 235, 235) background. At rest it is
            // Color.Transparent.
            _FormCaptionButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(220, 220, 220);

            // The checked values repeat the hover values one for one: background, text,
            // transparent border and split line.
            _FormCaptionButtonColors.ButtonCheckedBackColor = Color.FromArgb(235, 235, 235);
            _FormCaptionButtonColors.ButtonCheckedTextColor = Color.FromArgb(40, 40, 40);
            _FormCaptionButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _FormCaptionButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(220, 220, 220);


            _FormCaptionButtonColors.ButtonPressedBackColor = Color.FromArgb(235, 235, 235);
            _FormCaptionButtonColors.ButtonPressedTextColor = Color.FromArgb(40, 40, 40);
            _FormCaptionButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _FormCaptionButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);

            // The disabled caption button keeps a transparent background and border and greys its
            // text to (128, 128, 128).
            _FormCaptionButtonColors.ButtonDisabledBackColor = Color.Transparent;
            _FormCaptionButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            _FormCaptionButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Normal state
            _FormCaptionButtonColors.ButtonInvertImage = false;
            // Every image-inversion flag of the caption buttons is false. The other five button
            // groups in this constructor set theirs to true, the sidebar selector in all but its
            // hover arrow flag.
            _FormCaptionButtonColors.ButtonCheckedInvertImage = false;
            _FormCaptionButtonColors.ButtonPressedInvertImage = false;

            _FormCaptionButtonColors.ButtonHoverInvertImage = false;

            // The drop-down arrow inversion flags follow the same pattern as the image flags
            // above: all false for caption buttons.
            _FormCaptionButtonColors.ButtonInvertDropDownArrow = false;
            _FormCaptionButtonColors.ButtonCheckedInvertDropDownArrow = false;
            _FormCaptionButtonColors.ButtonPressedInvertDropDownArrow = false;
            _FormCaptionButtonColors.ButtonHoverInvertDropDownArrow = false;
            // These base properties are separate from the _FormCaptionButtonColors object. Over
            // and Checked repeat that object's (235, 235, 235), while Pressed is (134, 192, 255)
            // rather than the object's pressed background.
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(235, 235, 235);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(235, 235, 235);

            FormHeader = Color.Transparent;
            FormHeaderActive = Color.Transparent;

            // The header text uses (10, 50, 84), the accent that also marks focused borders,
            // unread markers, filled buttons and the progress bar.
            FormHeaderForeground = Color.FromArgb(10, 50, 84);
            FormHeaderActiveForeground = Color.FromArgb(10, 50, 84);

            // Reading and composing mail windows both get a plain white background, matching
            // FormBackground.
            ReadMailFormBackground = Color.White;
            SendMailFormBackground = Color.White;

            // Start and End are the same white. Any gradient drawn between them is a flat fill,
            // and the same holds for every equal Start/End pair in this constructor.
            MainFormBackgroundStart = Color.White;
            MainFormBackgroundEnd = Color.White;
            MainFormHeader = Color.Transparent;
            MainFormHeaderActive = Color.Transparent;

            // (132, 152, 169) is the muted blue-grey reused for secondary text. It appears in
            // placeholders, second and third message lines, grid icon tint, tree item images and
            // inactive tabs.
            PlaceholderText = Color.FromArgb(132, 152, 169);

            // (0, 80, 162) is the link color shared by Link, MailLink, MailLinkVisited,
            // MailHeaderLink and the main calendar's Today and More Events links. The sidebar
            // calendar uses (0, 118, 247) instead.
            Link = Color.FromArgb(0, 80, 162);

            // A focused input border uses the accent, and an unfocused one uses (231, 235, 238).
            // That light grey is the general border tone, shared by BorderLine, DarkLine and
            // LightLine below.
            FocusedInputControlBorder = Color.FromArgb(10, 50, 84);
            UnfocusedInputControlBorder = Color.FromArgb(231, 235, 238);

            // BorderLineActive is Color.Transparent, so an active border line set from this value
            // is not visible.
            BorderLine = Color.FromArgb(231, 235, 238);
            BorderLineActive = Color.Transparent;

            // DarkLine and LightLine hold the same value, so the theme draws no contrast between
            // the two line kinds.
            DarkLine = Color.FromArgb(231, 235, 238);
            LightLine = Color.FromArgb(231, 235, 238);

            InformationBarBackground = Color.FromArgb(230, 244, 252);
            InformationBarForeground = Color.FromArgb(2, 2, 3);

            // In the main form, the information bar falls back to plain white instead of the pale
            // fill used elsewhere.
            MainFormInformationBarBackground = Color.White;
            MainFormInformationBarForeground = Color.FromArgb(2, 2, 3);

            // These two booleans turn on the main form's vertical splitter lines and its top
            // horizontal line. They are the only main-form line switches set in this constructor.
            ShowMainFormVerticalSplitterLines = true;

            ShowMainFormHorizontalTopLine = true;

            // Group headers use a neutral grey fill (244, 244, 244) and grey text (139, 139, 139).
            // That text value matches AddItemLineForeColor of the generic grid.
            GroupHeaderBackground = Color.FromArgb(244, 244, 244);
            GroupHeaderForeground = Color.FromArgb(139, 139, 139);

            // Wizard headers are plain white with default text, not the grey group header style.
            WizardHeaderBackground = Color.White;
            WizardHeaderForeground = Color.FromArgb(2, 2, 3);

            // The conversation count badge is a (132, 152, 169) fill with white text. The snooze
            // font keeps the default near-black.
            MainFormGridConversationCountBackground = Color.FromArgb(132, 152, 169);
            MainFormGridConversationCountForeground = Color.White;
            MainFormGridSnoozeFontColor = Color.FromArgb(2, 2, 3);

            // Grid row icons are tinted muted blue-grey, while the header tint is
            // Color.Transparent.
            MainFormGridImageTintColor = Color.FromArgb(132, 152, 169);
            MainFormGridHeaderImageTintColor = Color.Transparent;

            // Multiline message rows darken only the first line, to (40, 40, 40). The second line,
            // third line and time all share the muted (132, 152, 169).
            MessagesMultilineFirstLineColor = Color.FromArgb(40, 40, 40);
            MessagesMultilineSecondLineColor = Color.FromArgb(132, 152, 169);
            MessagesMultilineThirdLineColor = Color.FromArgb(132, 152, 169);
            MessagesMultilineTimeColor = Color.FromArgb(132, 152, 169);

            // The unread marker uses the accent color. The unread-flag color shown on hover is
            // Color.Transparent.
            MessagesUnreadMarkerColor = Color.FromArgb(10, 50, 84);

            MessagesHoverFlagUnreadColor = Color.Transparent;

            // Subject and message panel use the default near-black text on white.
            MailSubject = Color.FromArgb(2, 2, 3);
            MessagePanelBackground = Color.White;

            // MailLinkVisited equals MailLink, so visited and unvisited links in mail bodies look
            // the same with these values.
            MailBackground = Color.White;
            MailForeground = Color.FromArgb(2, 2, 3);
            MailLink = Color.FromArgb(0, 80, 162);
            MailLinkVisited = Color.FromArgb(0, 80, 162);

            // The anti-phishing bar background is set to plain white, the same as the mail body.
            AntiphishingBarBackground = Color.White;

            SearchBoxActiveBorderColor = Color.FromArgb(10, 50, 84);
            // The mail header sits on (243, 245, 247), a near-white one step lighter than the
            // (231, 235, 238) border grey. On hover the conversation count background moves from
            // 243/245/247 to 231/235/238, while its text stays near-black.
            MailHeaderBackground = Color.FromArgb(243, 245, 247);
            MailHeaderLink = Color.FromArgb(0, 80, 162);
            MailHeaderForeground = Color.FromArgb(2, 2, 3);
            MailHeaderConversationLine = Color.FromArgb(240, 240, 240);
            MailHeaderConversationCountForeground = Color.FromArgb(2, 2, 3);
            MailHeaderConversationCountBackground = Color.FromArgb(243, 245, 247);
            MailHeaderConversationCountForegroundHover = Color.FromArgb(2, 2, 3);
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(231, 235, 238);


            // Group rows of the generic grid are white with muted text. Each Start/End pair in
            // this grid block is equal, so the fills come out flat.
            _DataGridColors.GroupsBackgroundStart = Color.White;
            _DataGridColors.GroupsBackgroundEnd = Color.White;
            _DataGridColors.GroupsForeground = Color.FromArgb(132, 152, 169);
            _DataGridColors.GroupsBorder = Color.FromArgb(231, 235, 238);
            // The group item count is (182, 194, 204), lighter than the group text (132, 152, 169)
            // in every channel.
            _DataGridColors.GroupsItemsCount = Color.FromArgb(182, 194, 204);

            _DataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(243, 245, 247);
            _DataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(243, 245, 247);
            _DataGridColors.GroupsSelectedForeground = Color.FromArgb(40, 40, 40);

            // A focused group in the generic grid stays white. The main form and sidebar grids use
            // (243, 245, 247) for the same slot.
            _DataGridColors.GroupsFocusedBackgroundStart = Color.White;
            _DataGridColors.GroupsFocusedBackgroundEnd = Color.White;

            // Only the generic grid uses the neutral (248, 248, 248) for odd rows. The main form
            // and sidebar grids use (243, 245, 247).
            _DataGridColors.Background = Color.White;
            _DataGridColors.FontColor = Color.FromArgb(2, 2, 3);
            _DataGridColors.OddItemBackground = Color.FromArgb(248, 248, 248);

            // Sub-item fills step from near-white (243, 245, 247) at rest, to (205, 217, 227) when
            // selected, to (182, 194, 204) when focused. Each step is darker in every channel; for
            // example red falls 243, 205, 182.
            _DataGridColors.SubItemsBackgroundStart = Color.FromArgb(243, 245, 247);
            _DataGridColors.SubItemsBackgroundEnd = Color.FromArgb(243, 245, 247);
            _DataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(205, 217, 227);
            _DataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(205, 217, 227);
            _DataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(243, 245, 247);
            _DataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(243, 245, 247);
            _DataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(182, 194, 204);
            _DataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(182, 194, 204);

            // Selected rows use (205, 217, 227) while the grid is active and drop back to the
            // near-white (243, 245, 247) when inactive. Focused rows use the darker (182, 194,
            // 204).
            _DataGridColors.SelectedItemBackgroundStart = Color.FromArgb(205, 217, 227);
            _DataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(205, 217, 227);
            _DataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(243, 245, 247);
            _DataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(243, 245, 247);

            _DataGridColors.FocusedItemBackgroundStart = Color.FromArgb(182, 194, 204);
            _DataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(182, 194, 204);


            // The selected-item border is the same near-white as the inactive selection, and the
            // disabled-item border is transparent.
            _DataGridColors.SelectedItemBorder = Color.FromArgb(243, 245, 247);
            _DataGridColors.DisabledItemBorder = Color.Transparent;
            _DataGridColors.SelectedItemFontColor = Color.FromArgb(2, 2, 3);

            // GridColor equals Background (both white), so grid lines drawn in this color do not
            // stand out from the cells.
            _DataGridColors.GridColor = Color.White;
            // Only this generic grid uses the orange (255, 148, 0) for its add-item line. The main
            // form and sidebar grids use the border grey (231, 235, 238).
            _DataGridColors.AddItemLineColor = Color.FromArgb(255, 148, 0);
            _DataGridColors.AddItemLineForeColor = Color.FromArgb(139, 139, 139);
            // Rounded selection corners are switched off in all three grid color sets.
            _DataGridColors.UseRoundedCornersForDatagridSelection = false;

            _DataGridColors.SelectedItemHighlightColor = Color.FromArgb(255, 255, 102);

            // Each header state has three stops (Start, Middle, End) set to one value, so the
            // stops never differ. The states step darker: white at rest, (243, 245, 247) on hover,
            // (231, 235, 238) when pressed.
            _DataGridHeaderColors.GridHeaderBorder = Color.FromArgb(231, 235, 238);
            _DataGridHeaderColors.GridHeaderStart = Color.White;
            _DataGridHeaderColors.GridHeaderMiddle = Color.White;
            _DataGridHeaderColors.GridHeaderEnd = Color.White;
            _DataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(243, 245, 247);
            _DataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(243, 245, 247);
            _DataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(243, 245, 247);
            _DataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(231, 235, 238);
            _DataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(231, 235, 238);
            _DataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(231, 235, 238);
            // Plain header text is near-black. The sort and select labels of multiline headers use
            // the accent (10, 50, 84), brightening to (13, 65, 110) on hover.
            _DataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(2, 2, 3);
            _DataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(10, 50, 84);
            _DataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(13, 65, 110);
            _DataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(10, 50, 84);
            _DataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(13, 65, 110);


            _MainFormDataGridColors.GroupsBackgroundStart = Color.White;
            _MainFormDataGridColors.GroupsBackgroundEnd = Color.White;
            _MainFormDataGridColors.GroupsForeground = Color.FromArgb(132, 152, 169);
            _MainFormDataGridColors.GroupsBorder = Color.FromArgb(231, 235, 238);
            _MainFormDataGridColors.GroupsItemsCount = Color.FromArgb(182, 194, 204);

            _MainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.GroupsSelectedForeground = Color.FromArgb(2, 2, 3);

            // Focused groups here get the near-white fill instead of the generic grid's white.
            _MainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(243, 245, 247);

            _MainFormDataGridColors.Background = Color.White;
            _MainFormDataGridColors.FontColor = Color.FromArgb(2, 2, 3);

            // Odd rows use (243, 245, 247), the same value as the sub-item background at rest.
            _MainFormDataGridColors.OddItemBackground = Color.FromArgb(243, 245, 247);

            _MainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(205, 217, 227);
            _MainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(205, 217, 227);

            // Inactive and focused sub-item fills repeat the generic grid values.
            _MainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(182, 194, 204);
            _MainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(182, 194, 204);

            _MainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(205, 217, 227);
            _MainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(205, 217, 227);

            // When the main grid loses focus, its selection keeps a visible (231, 235, 238) fill.
            // That is darker than the generic grid's inactive (243, 245, 247).
            _MainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(231, 235, 238);
            _MainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(231, 235, 238);

            _MainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(182, 194, 204);
            _MainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(182, 194, 204);


            // Border, disabled border and selected font repeat the generic grid.
            _MainFormDataGridColors.SelectedItemBorder = Color.FromArgb(243, 245, 247);
            _MainFormDataGridColors.DisabledItemBorder = Color.Transparent;
            _MainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(2, 2, 3);

            // The add-item line is the light border grey with muted text, unlike the generic
            // grid's orange line.
            _MainFormDataGridColors.GridColor = Color.White;
            _MainFormDataGridColors.AddItemLineColor = Color.FromArgb(231, 235, 238);
            _MainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(132, 152, 169);
            _MainFormDataGridColors.UseRoundedCornersForDatagridSelection = false;

            _MainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(255, 210, 0);



            _MainFormDataGridHeaderColors.GridHeaderBorder = Color.FromArgb(231, 235, 238);
            _MainFormDataGridHeaderColors.GridHeaderStart = Color.White;
            _MainFormDataGridHeaderColors.GridHeaderMiddle = Color.White;
            _MainFormDataGridHeaderColors.GridHeaderEnd = Color.White;
            _MainFormDataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(243, 245, 247);
            _MainFormDataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(243, 245, 247);
            _MainFormDataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(243, 245, 247);
            _MainFormDataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(231, 235, 238);
            _MainFormDataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(231, 235, 238);
            _MainFormDataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(231, 235, 238);
            _MainFormDataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(2, 2, 3);
            _MainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(10, 50, 84);
            _MainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(13, 65, 110);
            _MainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(10, 50, 84);
            _MainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(13, 65, 110);



            // The sidebar grid's group text (82, 110, 134) is darker than the other grids' (132,
            // 152, 169). Its item count uses the (132, 152, 169) that the other grids use for
            // group text.
            _SidebarDataGridColors.GroupsBackgroundStart = Color.White;
            _SidebarDataGridColors.GroupsBackgroundEnd = Color.White;
            _SidebarDataGridColors.GroupsForeground = Color.FromArgb(82, 110, 134);
            _SidebarDataGridColors.GroupsBorder = Color.FromArgb(231, 235, 238);
            _SidebarDataGridColors.GroupsItemsCount = Color.FromArgb(132, 152, 169);

            // Selected and focused groups both take the near-white (243, 245, 247) fill.
            _SidebarDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.GroupsSelectedForeground = Color.FromArgb(40, 40, 40);

            _SidebarDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(243, 245, 247);

            // Sidebar rows are white, with near-white odd rows, as in the main form grid.
            _SidebarDataGridColors.Background = Color.White;
            _SidebarDataGridColors.FontColor = Color.FromArgb(2, 2, 3);

            _SidebarDataGridColors.OddItemBackground = Color.FromArgb(243, 245, 247);

            // Unlike the other grids, selected sidebar sub-items keep the resting (243, 245, 247)
            // fill. The inactive fill (231, 235, 238) is the darkest sub-item state here, and the
            // focused fill is again (243, 245, 247).
            _SidebarDataGridColors.SubItemsBackgroundStart = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(231, 235, 238);
            _SidebarDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(231, 235, 238);
            _SidebarDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(243, 245, 247);

            // Top-level selected items still use (205, 217, 227) when active, near-white when
            // inactive, and (182, 194, 204) when focused.
            _SidebarDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(205, 217, 227);
            _SidebarDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(205, 217, 227);

            _SidebarDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(243, 245, 247);
            _SidebarDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(243, 245, 247);

            _SidebarDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(182, 194, 204);
            _SidebarDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(182, 194, 204);
            // The sidebar's selected border is the light border grey, while the other two grids
            // use near-white.
            _SidebarDataGridColors.SelectedItemBorder = Color.FromArgb(231, 235, 238);
            _SidebarDataGridColors.DisabledItemBorder = Color.Transparent;
            _SidebarDataGridColors.SelectedItemFontColor = Color.FromArgb(2, 2, 3);

            // The add-item line is border grey with (82, 110, 134) text, matching the sidebar
            // group text.
            _SidebarDataGridColors.GridColor = Color.White;
            _SidebarDataGridColors.AddItemLineColor = Color.FromArgb(231, 235, 238);
            _SidebarDataGridColors.AddItemLineForeColor = Color.FromArgb(82, 110, 134);
            _SidebarDataGridColors.UseRoundedCornersForDatagridSelection = false;

            // The sidebar grid highlight matches the generic grid's (255, 255, 102), not the main
            // form's.
            _SidebarDataGridColors.SelectedItemHighlightColor = Color.FromArgb(255, 255, 102);

            // Sidebar rows darken the first line to near-black and mute the second line and time
            // to (132, 152, 169), like the multiline message rows.
            SidebarGridFirstLineColor = Color.FromArgb(2, 2, 3);
            SidebarGridSecondLineColor = Color.FromArgb(132, 152, 169);
            SidebarGridTimeColor = Color.FromArgb(132, 152, 169);

            // The minimized sidebar is a flat (250, 250, 250). The maximized sidebar uses
            // near-white values.
            SidebarMinimizedBackgroundStart = Color.FromArgb(250, 250, 250);
            SidebarMinimizedBackgroundEnd = Color.FromArgb(250, 250, 250);
            SidebarMaximizedBackgroundStart = Color.FromArgb(243, 243, 247);
            SidebarMaximizedBackgroundEnd = Color.FromArgb(243, 245, 247);

            // The add-new-event text in the sidebar calendar's upper panel uses the accent color.
            SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(10, 50, 84);

            SidebarContactDetailsCaptionForeground = Color.FromArgb(2, 2, 3);

            // Sidebar box headers have near-black text on transparent Start/End, so the box
            // background shows through. SidebarBoxHeaderFontSize is the only font size set in this
            // constructor.
            SidebarBoxHeaderFontColor = Color.FromArgb(2, 2, 3);
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            // The settings icon uses the accent and brightens to (13, 65, 110) on hover, the same
            // hover step used for buttons.
            SidebarBoxSettingsIconOverColor = Color.FromArgb(13, 65, 110);
            SidebarBoxSettingsIconColor = Color.FromArgb(10, 50, 84);
            SidebarBoxHeaderFontSize = 15;

            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.FromArgb(231, 235, 238);
            PopupFormForeground = Color.FromArgb(2, 2, 3);

            _TreeViewColors.FirstLevelForeground = Color.FromArgb(132, 152, 169);
            _TreeViewColors.Foreground = Color.FromArgb(2, 2, 3);
            _TreeViewColors.Background = Color.White;
            _TreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(2, 2, 3);
            _TreeViewColors.SelectedItemForeground = Color.FromArgb(2, 2, 3);
            // Selected nodes use (205, 217, 227) while active and near-white when inactive. Both
            // selection borders are transparent.
            _TreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(205, 217, 227);
            _TreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(205, 217, 227);
            _TreeViewColors.SelectedItemBorder = Color.Transparent;
            _TreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(243, 245, 247);
            _TreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(243, 245, 247);
            _TreeViewColors.SelectedInactiveItemBorder = Color.Transparent;

            _TreeViewColors.UseRoundedCornersForSelection = false;

            _TreeViewColors.NodeShowMoreForeground = Color.FromArgb(2, 2, 3);

            // Item images keep the same muted color whether a node is normal, selected or
            // selected-inactive.
            _TreeViewColors.ItemImageColor = Color.FromArgb(132, 152, 169);
            _TreeViewColors.SelectedItemImageColor = Color.FromArgb(132, 152, 169);
            _TreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(132, 152, 169);

            // Text box states: white when editable, (231, 235, 238) with muted text when disabled,
            // and near-white (243, 245, 247) with dark text when read-only.
            TextBoxBackground = Color.White;
            TextBoxForeground = Color.FromArgb(2, 2, 3);
            TextBoxDisabledBackground = Color.FromArgb(231, 235, 238);
            TextBoxDisabledForeground = Color.FromArgb(132, 152, 169);
            TextBoxReadOnlyBackground = Color.FromArgb(243, 245, 247);
            TextBoxReadOnlyForeground = Color.FromArgb(2, 2, 3);
            // A contact chip at rest has fill and border both (243, 245, 247), so no separate
            // outline shows. A selected chip takes the (205, 217, 227) selection fill with a (231,
            // 235, 238) border.
            TextBoxContactForeground = Color.FromArgb(0, 2, 3);
            TextBoxContactBackground = Color.FromArgb(243, 245, 247);
            TextBoxContactBorder = Color.FromArgb(243, 245, 247);
            TextBoxSelectedContactForeground = Color.FromArgb(2, 2, 3);
            TextBoxSelectedContactBackground = Color.FromArgb(205, 217, 227);
            TextBoxSelectedContactBorder = Color.FromArgb(231, 235, 238);
            // Text selection in text boxes uses the muted (132, 152, 169) as background with
            // near-black text.
            TextBoxHighlight = Color.FromArgb(132, 152, 169);
            TextBoxHighlightText = Color.FromArgb(2, 2, 3);

            // The main form tree view differs from the generic one only in first-level text
            // (near-black) and the inactive selection fill (231, 235, 238, darker than
            // near-white).
            _MainFormTreeViewColors.FirstLevelForeground = Color.FromArgb(2, 2, 3);
            _MainFormTreeViewColors.Foreground = Color.FromArgb(2, 2, 3);
            _MainFormTreeViewColors.Background = Color.White;
            _MainFormTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(2, 2, 3);
            _MainFormTreeViewColors.SelectedItemForeground = Color.FromArgb(2, 2, 3);
            _MainFormTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(205, 217, 227);
            _MainFormTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(205, 217, 227);
            _MainFormTreeViewColors.SelectedItemBorder = Color.Transparent;
            _MainFormTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(231, 235, 238);
            _MainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(231, 235, 238);
            _MainFormTreeViewColors.SelectedInactiveItemBorder = Color.Transparent;

            _MainFormTreeViewColors.UseRoundedCornersForSelection = false;

            _MainFormTreeViewColors.NodeShowMoreForeground = Color.FromArgb(2, 2, 3);

            // As in the generic tree view, images keep one muted color in every selection state.
            _MainFormTreeViewColors.ItemImageColor = Color.FromArgb(132, 152, 169);
            _MainFormTreeViewColors.SelectedItemImageColor = Color.FromArgb(132, 152, 169);
            _MainFormTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(132, 152, 169);

            // Normal unread counts have no background and accent text. Warning counts use a white
            // background with (240, 95, 109) text, the value also used for AccountWarning and the
            // sidebar calendar's current time line.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.White;
            UnreadCountForeground = Color.FromArgb(10, 50, 84);
            UnreadCountWarningForeground = Color.FromArgb(240, 95, 109);

            // Account warnings use (240, 95, 109) at rest and switch to the muted (132, 152, 169)
            // on hover.
            AccountWarning = Color.FromArgb(240, 95, 109);
            AccountWarningHover = Color.FromArgb(132, 152, 169);

            AttachmentCornerRadius = 100;

            // Attachments have no fill at rest and a border-grey outline. When selected they take
            // the (205, 217, 227) fill and near-black text instead of (82, 110, 134).
            AttachmentBackground = Color.Transparent;
            AttachmentBorder = Color.FromArgb(231, 235, 238);
            AttachmentSelectedBorder = Color.FromArgb(231, 235, 238);
            AttachmentSelectedBackground = Color.FromArgb(205, 217, 227);
            // The inactive scroll arrows of the attachment strip use (182, 194, 204), the same
            // value as disabled button backgrounds.
            AttachmentsInactiveArrows = Color.FromArgb(182, 194, 204);
            AttachmentText = Color.FromArgb(82, 110, 134);
            AttachmentSelectedText = Color.FromArgb(2, 2, 3);

            MessageDetailAttachmentCornerRadius = 100;

            // Message-detail attachments follow the attachment scheme but select with the lighter
            // near-white (243, 245, 247) instead of (205, 217, 227).
            MessageDetailAttachmentBorder = Color.FromArgb(231, 235, 238);
            MessageDetailAttachmentBackground = Color.Transparent;
            MessageDetailAttachmentSelectedBorder = Color.FromArgb(231, 235, 238);
            MessageDetailAttachmentSelectedBackground = Color.FromArgb(243, 245, 247);
            MessageDetailAttachmentText = Color.FromArgb(82, 110, 134);
            MessageDetailAttachmentSelectedText = Color.FromArgb(2, 2, 3);

            CategoryCornerRadius = 100;

            // The notification header icon darkens on hover, from (108, 151, 204) to (92, 128,
            // 174). The accent-colored icons elsewhere in this constructor brighten on hover.
            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowHeaderForeground = Color.FromArgb(40, 40, 40);
            NotificationWindowForeground = Color.FromArgb(40, 40, 40);
            NotificationWindowGrayText = Color.FromArgb(100, 100, 100);
            // The gradient angle of 90 has no visible effect with these values, because both
            // background ends are white and both header ends are (220, 235, 252).
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(220, 235, 252);
            NotificationWindowHeaderEnd = Color.FromArgb(220, 235, 252);
            NotificationWindowHeaderBorder = Color.Transparent;
            // The notification window has a grey (153, 153, 153) outer border and no header
            // border. Rounded corners are off.
            NotificationWindowBorder = Color.FromArgb(153, 153, 153);
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = false;

            // The main calendar header and main navigation share the pale (225, 236, 252). Today's
            // header is white.
            _CalendarColors.AllDayBackground = Color.White;
            _CalendarColors.HeaderBackgroundStart = Color.FromArgb(225, 236, 252);
            _CalendarColors.HeaderBackgroundEnd = Color.FromArgb(225, 236, 252);
            _CalendarColors.TodayHeaderBackgroundStart = Color.White;
            _CalendarColors.TodayHeaderBackgroundEnd = Color.White;
            _CalendarColors.HoursBackground = Color.White;
            _CalendarColors.MainNavigationBackground = Color.FromArgb(225, 236, 252);
            _CalendarColors.MainNavigationForeground = Color.FromArgb(2, 2, 3);
            _CalendarColors.HeaderFontColor = Color.FromArgb(2, 2, 3);
            _CalendarColors.TodayHeaderFontColor = Color.FromArgb(2, 2, 3);
            // Week numbers in the month view header use the neutral grey (181, 181, 181), the same
            // in both calendars.
            _CalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(181, 181, 181);
            _CalendarColors.SubheaderBackground = Color.White;
            _CalendarColors.Background = Color.White;
            // Working and non-working hours are both white, so these values draw no difference
            // between them.
            _CalendarColors.WorkingHoursBackground = Color.White;
            _CalendarColors.NonWorkingHoursBackground = Color.White;
            _CalendarColors.AllDayFontColor = Color.FromArgb(2, 2, 3);
            _CalendarColors.HoursFontColor = Color.FromArgb(2, 2, 3);
            // The selected day uses the same (205, 217, 227) as grid and tree selections.
            _CalendarColors.SelectedDayBackground = Color.FromArgb(205, 217, 227);
            _CalendarColors.GridStrongLine = Color.FromArgb(243, 245, 247);
            _CalendarColors.GridLightLine = Color.FromArgb(243, 245, 247);
            _CalendarColors.GridVeryLightLine = Color.FromArgb(243, 245, 247);
            _CalendarColors.GridDarkLine = Color.FromArgb(243, 245, 247);
            // The month view's today border is white on a white background.
            _CalendarColors.MonthViewTodayBorder = Color.White;
            _CalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(40, 40, 40);
            // Even-numbered day headers in the month view use (82, 110, 134). Other day headers
            // use (40, 40, 40).
            _CalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(82, 110, 134);
            _CalendarColors.MonthViewDayHeaderStart = Color.White;
            _CalendarColors.MonthViewDayHeaderEnd = Color.White;
            _CalendarColors.EvenMonthBackground = Color.White;
            _CalendarColors.HeaderBorder = Color.FromArgb(243, 245, 247);
            // The current-time line and the today circle in the header use the accent. Text inside
            // the circle is white.
            _CalendarColors.CurrentTimeLine = Color.FromArgb(10, 50, 84);
            // Selected events and invitations both get near-black borders. With
            // RenderEventInvitationsBorders true and RenderEventBorders false, only the invitation
            // border flag is on.
            _CalendarColors.SelectedEventBorder = Color.FromArgb(2, 2, 3);
            _CalendarColors.InvitationBorder = Color.FromArgb(2, 2, 3);
            _CalendarColors.RenderEventInvitationsBorders = true;
            _CalendarColors.RenderEventBorders = false;
            _CalendarColors.HeaderTodayCircleFontColor = Color.White;
            _CalendarColors.HeaderTodayCircleColor = Color.FromArgb(10, 50, 84);
            _CalendarColors.TodayLinkColor = Color.FromArgb(0, 80, 162);
            _CalendarColors.MoreEventsLinkColor = Color.FromArgb(0, 80, 162);
            // Transparency for unselected events and linear gradients for events are off in both
            // calendars.
            _CalendarColors.UseTransparencyForUnselectedEvents = false;
            _CalendarColors.UseLinearGradientsForEvents = false;
            // The free/busy row for all attendees is an accent fill with white text.
            _CalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(10, 50, 84);
            _CalendarColors.AllAttendeesFreebusyFontColor = Color.White;

            // The sidebar calendar drops the pale blue header. Its header and navigation are
            // white, with (90, 90, 90) navigation text and (40, 40, 40) header text.
            _SidebarCalendarColors.AllDayBackground = Color.White;
            _SidebarCalendarColors.HeaderBackgroundStart = Color.White;
            _SidebarCalendarColors.HeaderBackgroundEnd = Color.White;
            _SidebarCalendarColors.TodayHeaderBackgroundStart = Color.White;
            _SidebarCalendarColors.TodayHeaderBackgroundEnd = Color.White;
            _SidebarCalendarColors.HoursBackground = Color.White;
            _SidebarCalendarColors.MainNavigationBackground = Color.White;
            _SidebarCalendarColors.MainNavigationForeground = Color.FromArgb(90, 90, 90);
            _SidebarCalendarColors.HeaderFontColor = Color.FromArgb(40, 40, 40);
            _SidebarCalendarColors.TodayHeaderFontColor = Color.FromArgb(40, 40, 40);
            _SidebarCalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(181, 181, 181);
            _SidebarCalendarColors.SubheaderBackground = Color.White;
            _SidebarCalendarColors.Background = Color.White;
            _SidebarCalendarColors.WorkingHoursBackground = Color.White;
            _SidebarCalendarColors.NonWorkingHoursBackground = Color.White;
            _SidebarCalendarColors.AllDayFontColor = Color.FromArgb(2, 2, 3);
            _SidebarCalendarColors.HoursFontColor = Color.FromArgb(2, 2, 3);
            _SidebarCalendarColors.SelectedDayBackground = Color.FromArgb(205, 217, 227);
            // Only the strong grid line is darkened here, to (231, 235, 238). The other three
            // lines stay near-white.
            _SidebarCalendarColors.GridStrongLine = Color.FromArgb(231, 235, 238);
            _SidebarCalendarColors.GridLightLine = Color.FromArgb(243, 245, 247);
            _SidebarCalendarColors.GridVeryLightLine = Color.FromArgb(243, 245, 247);
            _SidebarCalendarColors.GridDarkLine = Color.FromArgb(243, 245, 247);
            _SidebarCalendarColors.MonthViewTodayBorder = Color.White;
            _SidebarCalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(40, 40, 40);
            // Even day headers in the sidebar use the light grey (181, 181, 181), lighter than the
            // main calendar's (82, 110, 134).
            _SidebarCalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(181, 181, 181);
            _SidebarCalendarColors.MonthViewDayHeaderStart = Color.White;
            _SidebarCalendarColors.MonthViewDayHeaderEnd = Color.White;
            _SidebarCalendarColors.EvenMonthBackground = Color.White;
            // The sidebar header border is (238, 238, 238), a neutral grey not used elsewhere in
            // this constructor.
            _SidebarCalendarColors.HeaderBorder = Color.FromArgb(238, 238, 238);
            // The sidebar's current-time line uses the warning color (240, 95, 109) instead of the
            // accent.
            _SidebarCalendarColors.CurrentTimeLine = Color.FromArgb(240, 95, 109);
            _SidebarCalendarColors.SelectedEventBorder = Color.FromArgb(2, 2, 3);
            _SidebarCalendarColors.InvitationBorder = Color.FromArgb(2, 2, 3);
            _SidebarCalendarColors.RenderEventInvitationsBorders = true;
            _SidebarCalendarColors.RenderEventBorders = false;
            _SidebarCalendarColors.HeaderTodayCircleFontColor = Color.White;
            // The sidebar's today circle (26, 115, 232) and its links (0, 118, 247) come from a
            // brighter blue set than the main calendar's accent and (0, 80, 162) links.
            _SidebarCalendarColors.HeaderTodayCircleColor = Color.FromArgb(26, 115, 232);
            _SidebarCalendarColors.TodayLinkColor = Color.FromArgb(0, 118, 247);
            _SidebarCalendarColors.MoreEventsLinkColor = Color.FromArgb(0, 118, 247);
            _SidebarCalendarColors.UseTransparencyForUnselectedEvents = false;
            _SidebarCalendarColors.UseLinearGradientsForEvents = false;
            // The sidebar's free/busy row uses the light border grey as its background. No font
            // color is written for it in this block.
            _SidebarCalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(231, 235, 238);

            // The pointer for a dragged task is (153, 39, 31), a value not used anywhere else in
            // this theme.
            CalendarTasksHeaderBackground = Color.White;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(153, 39, 31);

            // Active and inactive date selector text are both near-black. Week numbers use the
            // muted color, separated by a border-grey vertical line.
            DateSelectorForeground = Color.FromArgb(2, 2, 3);
            DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(231, 235, 238);
            DateSelectorWeekNumbers = Color.FromArgb(132, 152, 169);
            DateSelectorInactiveForeground = Color.FromArgb(2, 2, 3);
            DateSelectorSelectionBorder = Color.FromArgb(231, 235, 238);
            DateSelectorSelectionBackgroundStart = Color.FromArgb(231, 235, 238);
            DateSelectorSelectionBackgroundEnd = Color.FromArgb(231, 235, 238);

            UseRoundedCornersForDateSelector = false;

            // Business cards are white on white with a border-grey outline, which they keep when
            // selected. Active selection fills (205, 217, 227) and inactive selection fills
            // near-white.
            _BusinessCardsColors.CardsForeground = Color.FromArgb(2, 2, 3);
            _BusinessCardsColors.CardsBorder = Color.FromArgb(231, 235, 238);
            _BusinessCardsColors.CardsSelectedBorder = Color.FromArgb(231, 235, 238);
            _BusinessCardsColors.CardsSelectedBackground = Color.FromArgb(205, 217, 227);
            _BusinessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(243, 245, 247);
            _BusinessCardsColors.Background = Color.White;
            _BusinessCardsColors.CardsBackground = Color.White;
            // CardsHorizontalLine is transparent in all four card sets.
            _BusinessCardsColors.CardsHorizontalLine = Color.Transparent;

            // Contact selector items sit on (231, 235, 238) with near-black text, while the
            // selector itself is transparent.
            ContactsSelectorItemBackground = Color.FromArgb(231, 235, 238);
            ContactsSelectorItemForeground = Color.FromArgb(2, 2, 3);
            ContactsSelectorForeground = Color.FromArgb(2, 2, 3);
            ContactsSelectorBackground = Color.Transparent;

            // Attachment cards use (82, 110, 134) text, matching AttachmentText. Their inactive
            // selection (182, 194, 204) is darker than the active (205, 217, 227), the reverse of
            // business cards.
            _AttachmentCardsColors.CardsForeground = Color.FromArgb(82, 110, 134);
            _AttachmentCardsColors.CardsBorder = Color.FromArgb(231, 235, 238);
            _AttachmentCardsColors.CardsSelectedBorder = Color.FromArgb(231, 235, 238);
            _AttachmentCardsColors.CardsSelectedBackground = Color.FromArgb(205, 217, 227);
            _AttachmentCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(182, 194, 204);
            _AttachmentCardsColors.Background = Color.White;
            _AttachmentCardsColors.CardsBackground = Color.White;
            _AttachmentCardsColors.CardsHorizontalLine = Color.Transparent;

            // Generic cards have no border at rest and gain a border-grey outline only when
            // selected.
            _CardsColors.CardsForeground = Color.FromArgb(2, 2, 3);
            _CardsColors.CardsBorder = Color.Transparent;
            _CardsColors.CardsSelectedBorder = Color.FromArgb(231, 235, 238);
            _CardsColors.CardsSelectedBackground = Color.FromArgb(205, 217, 227);
            _CardsColors.CardsSelectedInactiveBackground = Color.FromArgb(182, 194, 204);
            _CardsColors.Background = Color.White;
            _CardsColors.CardsBackground = Color.White;
            _CardsColors.CardsHorizontalLine = Color.Transparent;

            // Wizard cards match generic cards except for their neutral (50, 50, 50) text.
            _WizardCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
            _WizardCardsColors.CardsBorder = Color.Transparent;
            _WizardCardsColors.CardsSelectedBorder = Color.FromArgb(231, 235, 238);
            _WizardCardsColors.CardsSelectedBackground = Color.FromArgb(205, 217, 227);
            _WizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(182, 194, 204);
            _WizardCardsColors.Background = Color.White;
            _WizardCardsColors.CardsBackground = Color.White;
            _WizardCardsColors.CardsHorizontalLine = Color.Transparent;

            // Widget headers are flat near-white. The theme supplies both a dark (near-black) and
            // a light (border grey) header font color.
            WidgetHeaderStart = Color.FromArgb(243, 245, 247);
            WidgetHeaderEnd = Color.FromArgb(243, 245, 247);
            WidgetHeaderFontColorDark = Color.FromArgb(2, 2, 3);
            WidgetHeaderFontColorLight = Color.FromArgb(231, 235, 238);
            WidgetBackgroundStart = Color.White;
            WidgetBackgroundEnd = Color.White;
            WidgetBorder = Color.FromArgb(231, 235, 238);

            // The indeterminate bar uses neutral greys. The determinate bar fills with the accent
            // on (235, 235, 235).
            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            ProgressBarInfiniteProgressBackground = Color.FromArgb(231, 232, 233);
            ProgressBarProgress = Color.FromArgb(10, 50, 84);
            ProgressBarBackground = Color.FromArgb(235, 235, 235);

            // The spinning wheel uses the same accent as the progress bar.
            SpinningWheelForeground = Color.FromArgb(10, 50, 84);

            // With the system scrollbar turned off, the thumb uses (83, 110, 134) at rest and the
            // accent on hover.
            UseSystemScrollbar = false;
            ScrollbarThumb = Color.FromArgb(83, 110, 134);
            ScrollbarThumbHover = Color.FromArgb(10, 50, 84);

            // The active tab shows accent text and an accent underline. Inactive tabs use muted
            // text, and every tab state has a white background.
            TabPageForeColor = Color.FromArgb(40, 40, 40);
            TabPageBackColor = Color.White;
            TabForeColor = Color.FromArgb(10, 50, 84);
            TabBackColor = Color.White;
            TabInactiveForeColor = Color.FromArgb(132, 152, 169);
            TabInactiveBackColor = Color.White;
            TabHoverForeColor = Color.FromArgb(10, 50, 84);
            TabHoverBackColor = Color.White;
            TabUnderlineColor = Color.FromArgb(10, 50, 84);
            TabBorderColor = Color.Transparent;
            TabSpace = 6;

            // An account wizard box changes from a white header with a border-grey outline when
            // collapsed to the pale (230, 244, 252) header with no border when expanded.
            AccountWizardBoxHeaderCollapsed = Color.White;
            AccountWizardBoxHeaderExpanded = Color.FromArgb(230, 244, 252);
            AccountWizardBoxBorderCollapsed = Color.FromArgb(231, 235, 238);
            AccountWizardBoxBorderExpanded = Color.Transparent;
            AccountWizardBoxBackground = Color.White;
            AccountWizardBoxSpacing = 8;

            // Plain tool-strip buttons have no fill or border at rest and show only accent-colored
            // text.
            _ToolStripButtonColors.ButtonBackColor = Color.Transparent;
            _ToolStripButtonColors.ButtonTextColor = Color.FromArgb(10, 50, 84);
            _ToolStripButtonColors.ButtonBorderColor = Color.Transparent;
            _ToolStripButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            // On hover the fill becomes border grey and the text brightens to (13, 65, 110).
            _ToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(231, 235, 238);
            _ToolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(13, 65, 110);
            _ToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;
            _ToolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(231, 235, 238);
            // Checked buttons use the lighter near-white fill. Pressed buttons reuse the hover
            // fill (231, 235, 238). Both darken the text to (6, 33, 57).
            _ToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(243, 245, 247);
            _ToolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(6, 33, 57);
            _ToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _ToolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(231, 235, 238);
            _ToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(231, 235, 238);
            _ToolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(6, 33, 57);
            _ToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _ToolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(231, 235, 238); ;
            // Disabled tool-strip text is the neutral (185, 185, 185), not the blue-grey used for
            // disabled text elsewhere.
            _ToolStripButtonColors.ButtonDisabledBackColor = Color.Transparent;
            _ToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(185, 185, 185);
            _ToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Enabled state
            _ToolStripButtonColors.ButtonInvertImage = true;
            // Every image and drop-down arrow inversion flag of this group is true, including the
            // rest-state flags written just above.
            _ToolStripButtonColors.ButtonCheckedInvertImage = true;
            _ToolStripButtonColors.ButtonPressedInvertImage = true;

            _ToolStripButtonColors.ButtonHoverInvertImage = true;

            _ToolStripButtonColors.ButtonInvertDropDownArrow = true;
            _ToolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
            _ToolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
            _ToolStripButtonColors.ButtonHoverInvertDropDownArrow = true;

            // Highlight button
            _ToolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(10, 50, 84);
            // Highlighted tool-strip buttons are filled with the accent and carry white text. The
            // fill brightens to (13, 65, 110) on hover and darkens to (6, 33, 57) when checked or
            // pressed.
            _ToolStripHighlightedButtonColors.ButtonTextColor = Color.White;
            _ToolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            _ToolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(6, 33, 57);
            _ToolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(13, 65, 110);
            _ToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.White;
            _ToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            // Split lines use (6, 33, 57) at rest, one step darker than the fill, and (82, 110,
            // 134) on hover and checked.
            _ToolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(82, 110, 134);
            _ToolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(6, 33, 57);
            _ToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.White;
            _ToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _ToolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(82, 110, 134);
            _ToolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(6, 33, 57);
            _ToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.White;
            _ToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _ToolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(83, 110, 134);
            // A disabled highlighted button keeps white text on a (182, 194, 204) fill.
            _ToolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(182, 194, 204);
            _ToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.White;
            _ToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Enabled state
            _ToolStripHighlightedButtonColors.ButtonInvertImage = true;
            // All inversion flags of this group are true, as in the plain tool-strip buttons.
            _ToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            _ToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;

            _ToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;

            _ToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            _ToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            _ToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            _ToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

            // Underlined button
            _ToolStripUnderlinedButtonColors.ButtonBackColor = Color.Transparent;
            // Underlined tool-strip buttons have a transparent background, border and split line
            // in every state. The state shows only through text and underline color.
            _ToolStripUnderlinedButtonColors.ButtonTextColor = Color.FromArgb(6, 33, 57);
            _ToolStripUnderlinedButtonColors.ButtonBorderColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonHoverBackColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(13, 65, 110);
            _ToolStripUnderlinedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonCheckedBackColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(6, 33, 57);
            _ToolStripUnderlinedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(6, 33, 57);
            _ToolStripUnderlinedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
            // Disabled underlined buttons grey their text to (182, 194, 204).
            _ToolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(182, 194, 204);
            _ToolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Enabled state
            _ToolStripUnderlinedButtonColors.ButtonInvertImage = true;
            // All inversion flags are true here as well.
            _ToolStripUnderlinedButtonColors.ButtonCheckedInvertImage = true;
            _ToolStripUnderlinedButtonColors.ButtonPressedInvertImage = true;

            _ToolStripUnderlinedButtonColors.ButtonHoverInvertImage = true;

            _ToolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = true;
            _ToolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            _ToolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = true;
            _ToolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = true;

            // The underline is invisible at rest. It appears in (13, 65, 110) on hover and in (6,
            // 33, 57) when checked or pressed, matching the text color of those states.
            _ToolStripUnderlinedButtonColors.ButtonUnderline = Color.Transparent;
            _ToolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(13, 65, 110);
            _ToolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(6, 33, 57);
            _ToolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(6, 33, 57);

            _ToolStripColors.SeparatorColor = Color.FromArgb(10, 50, 84);

            _ButtonColors.ButtonBackColor = Color.FromArgb(10, 50, 84);
            _ButtonColors.ButtonTextColor = Color.White;
            _ButtonColors.ButtonBorderColor = Color.Transparent;
            _ButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(6, 33, 57);
            _ButtonColors.ButtonHoverBackColor = Color.FromArgb(13, 65, 110);
            _ButtonColors.ButtonHoverTextColor = Color.White;
            _ButtonColors.ButtonBorderHoverColor = Color.Transparent;
            // The split line stays at (6, 33, 57) in every enabled state of this group.
            _ButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(6, 33, 57);
            _ButtonColors.ButtonCheckedBackColor = Color.FromArgb(10, 50, 84);
            _ButtonColors.ButtonCheckedTextColor = Color.White;
            _ButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _ButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(6, 33, 57);
            _ButtonColors.ButtonPressedBackColor = Color.FromArgb(6, 33, 57);
            _ButtonColors.ButtonPressedTextColor = Color.White;
            _ButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _ButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(6, 33, 57);
            _ButtonColors.ButtonDisabledBackColor = Color.FromArgb(182, 194, 204);
            _ButtonColors.ButtonDisabledTextColor = Color.White;
            _ButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Enabled state
            _ButtonColors.ButtonInvertImage = true;
            // All inversion flags of this group are true.
            _ButtonColors.ButtonCheckedInvertImage = true;
            _ButtonColors.ButtonPressedInvertImage = true;

            _ButtonColors.ButtonHoverInvertImage = true;

            _ButtonColors.ButtonInvertDropDownArrow = true;
            _ButtonColors.ButtonCheckedInvertDropDownArrow = true;
            _ButtonColors.ButtonPressedInvertDropDownArrow = true;
            _ButtonColors.ButtonHoverInvertDropDownArrow = true;

            // The sidebar selector shows muted text with no fill at rest. It turns accent-colored
            // on a near-white fill when hovered or checked.
            _SidebarSelectorButtonColors.ButtonBackColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonTextColor = Color.FromArgb(132, 152, 169);
            _SidebarSelectorButtonColors.ButtonBorderColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(243, 245, 247);
            _SidebarSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(10, 50, 84);
            _SidebarSelectorButtonColors.ButtonBorderHoverColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(243, 245, 247);
            _SidebarSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(10, 50, 84);
            _SidebarSelectorButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
            // When pressed, the fill stays near-white but the text returns to the rest color (132,
            // 152, 169).
            _SidebarSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(243, 245, 247);
            _SidebarSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(132, 152, 169);
            _SidebarSelectorButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
            // Disabled selector text uses (182, 194, 204) on a transparent background.
            _SidebarSelectorButtonColors.ButtonDisabledBackColor = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(182, 194, 204);
            _SidebarSelectorButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Enabled state
            _SidebarSelectorButtonColors.ButtonInvertImage = true;
            // Image inversion is on for every state of the sidebar selector.
            _SidebarSelectorButtonColors.ButtonCheckedInvertImage = true;
            _SidebarSelectorButtonColors.ButtonPressedInvertImage = true;

            _SidebarSelectorButtonColors.ButtonHoverInvertImage = true;

            _SidebarSelectorButtonColors.ButtonInvertDropDownArrow = true;
            _SidebarSelectorButtonColors.ButtonCheckedInvertDropDownArrow = true;
            _SidebarSelectorButtonColors.ButtonPressedInvertDropDownArrow = true;
            // The hover drop-down arrow flag is false. It is the only false inversion flag in this
            // button group.
            _SidebarSelectorButtonColors.ButtonHoverInvertDropDownArrow = false;

            // Of the four states, only the checked one draws a visible underline, in the accent
            // color. The others are transparent.
            _SidebarSelectorButtonColors.ButtonUnderline = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonHoverUnderline = Color.Transparent;
            _SidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(10, 50, 84);
            _SidebarSelectorButtonColors.ButtonPressedUnderline = Color.Transparent;

            // Highlighted buttons use the accent fill with white text, brightening to (13, 65,
            // 110) on hover and darkening to (6, 33, 57) when checked or pressed.
            _HighlightedButtonColors.ButtonBackColor = Color.FromArgb(10, 50, 84);
            _HighlightedButtonColors.ButtonTextColor = Color.White;
            _HighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            _HighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(6, 33, 57);
            _HighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(13, 65, 110);
            _HighlightedButtonColors.ButtonHoverTextColor = Color.White;
            _HighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            _HighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(6, 33, 57);
            _HighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(6, 33, 57);
            _HighlightedButtonColors.ButtonCheckedTextColor = Color.White;
            _HighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            _HighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(6, 33, 57);
            _HighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(6, 33, 57);
            _HighlightedButtonColors.ButtonPressedTextColor = Color.White;
            _HighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            _HighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(6, 33, 57);
            // Disabled highlighted buttons use the border grey (231, 235, 238) with (182, 194,
            // 204) text, lighter than the disabled general button.
            _HighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(231, 235, 238);
            _HighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(182, 194, 204);
            _HighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;

            // Enabled state
            _HighlightedButtonColors.ButtonInvertImage = true;
            // All inversion flags are true for highlighted buttons.
            _HighlightedButtonColors.ButtonCheckedInvertImage = true;
            _HighlightedButtonColors.ButtonPressedInvertImage = true;

            _HighlightedButtonColors.ButtonHoverInvertImage = true;

            _HighlightedButtonColors.ButtonInvertDropDownArrow = true;
            _HighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            _HighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            _HighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

            // Menus are white with a border-grey frame and no item borders.
            _MenuColors.MenuBackColor = Color.White;
            _MenuColors.MenuBorder = Color.FromArgb(231, 235, 238);
            _MenuColors.MenuItemBorder = Color.Transparent;
            // Pressed and selected menu items share the darkest accent step (6, 33, 57) with white
            // text.
            _MenuColors.MenuItemPressedBackColor = Color.FromArgb(6, 33, 57);
            _MenuColors.MenuItemSelectedBackColor = Color.FromArgb(6, 33, 57);
            _MenuColors.MenuItemTextColor = Color.FromArgb(2, 2, 3);
            // Disabled menu text uses (182, 194, 204), as do disabled sidebar selector and
            // underlined tool-strip text.
            _MenuColors.MenuItemDisabledTextColor = Color.FromArgb(182, 194, 204);
            _MenuColors.MenuItemPressedTextColor = Color.White;
            _MenuColors.MenuItemSelectedTextColor = Color.White;

            // Images and expand arrows are inverted only for pressed and selected items, the two
            // states that switch to white text on a dark fill.
            _MenuColors.MenuItemInvertImage = false;
            _MenuColors.MenuItemPressedInvertImage = true;
            _MenuColors.MenuItemSelectedInvertImage = true;

            _MenuColors.MenuItemInvertExpandArrow = false;
            _MenuColors.MenuItemPressedInvertExpandArrow = true;
            _MenuColors.MenuItemSelectedInvertExpandArrow = true;

            _MenuColors.SeparatorColor = Color.FromArgb(243, 245, 247);

            // IsDarkTheme is false.
            IsDarkTheme = false;
            // Labels use (82, 110, 134). Disabled labels use (182, 194, 204), the same value as
            // disabled button and menu text.
            Label = Color.FromArgb(82, 110, 134);
            LabelDisabled = Color.FromArgb(182, 194, 204);
            PopupBackground = Color.FromArgb(10, 50, 84);
            PopupText = Color.White;
            // RoundedCornersRadius is set to 5, separately from the radii of 100 set for
            // attachments and categories.
            RoundedCornersRadius = 5;

            HighlightColor = Color.FromArgb(255, 210, 0);

            CategoryTabUnreadCountBadgeForeground = Color.FromArgb(10, 50, 84);

            renderer = new ThemeToolStripRenderer(_MenuColors);

            // This call comes last and takes DefaultColorTheme.Instance as its argument. Every
            // value above is already set when it runs, and any assignment added below it would
            // happen after the call.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
