/*
 * Defines two color themes for the Windows Forms UI, both deriving from SerializableColorTheme.
 * ClassicColorTheme sets a fixed light palette. It fills a tool-strip color table, wraps that
 * table in a ThemeToolStripRenderer, sets the other theme colors and flags, and then passes a
 * SystemColorTheme to CheckAllColorsAssigned. CustomColorTheme has two constructors. One only
 * builds a renderer over the table it inherits. The other takes one base color and derives most
 * colors from it with ColorMixer.ChangeLightness, chooses foreground colors with a darkness test,
 * calls CheckAllColorsAssigned with a DefaultColorTheme, and then builds its own table and
 * renderer. In every constructor the table has to be in place before the renderer is created from
 * it.
 */
using System.Drawing;
using System.Windows.Forms;

namespace RenriVel.UI.Themes
{
    /// <summary>
    /// Every value this theme sets is a literal, so each instance gets the same palette no matter
    /// what is on screen or in the system settings.
    /// </summary>
    public class ClassicColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// The base constructor runs first, so each assignment below overwrites whatever the base
        /// gave the same member.
        /// </summary>
        public ClassicColorTheme()
            : base()
        {
            #region Toolstrips and contextmenustrips

            // The tool strips, menus and status strip take their colors from this table. The
            // gradients reuse a small set of greys, mainly (247,249,250), (240,244,247),
            // (226,229,231) and (188,191,194). SeparatorLight is Color.Transparent rather than a
            // grey.
            customColorTable = new ChangeableColorTable()
            {
                ButtonCheckedGradientBegin = Color.FromArgb(247, 249, 250),
                ButtonCheckedGradientEnd = Color.FromArgb(188, 191, 194),
                ButtonCheckedGradientMiddle = Color.FromArgb(240, 244, 247),
                ButtonCheckedHighlight = Color.FromArgb(240, 244, 247),
                ButtonCheckedHighlightBorder = Color.FromArgb(132, 172, 221),

                ButtonPressedBorder = Color.FromArgb(188, 191, 194),
                ButtonPressedGradientBegin = Color.FromArgb(247, 249, 250),
                ButtonPressedGradientEnd = Color.FromArgb(188, 191, 194),
                ButtonPressedGradientMiddle = Color.FromArgb(219, 223, 226),
                ButtonPressedHighlight = Color.FromArgb(240, 244, 247),
                ButtonPressedHighlightBorder = Color.FromArgb(132, 172, 221),

                ButtonSelectedBorder = Color.FromArgb(188, 191, 194),
                ButtonSelectedGradientBegin = Color.FromArgb(247, 249, 250),
                ButtonSelectedGradientEnd = Color.FromArgb(226, 229, 231),
                ButtonSelectedGradientMiddle = Color.FromArgb(240, 244, 247),
                ButtonSelectedHighlight = Color.FromArgb(240, 244, 247),
                ButtonSelectedHighlightBorder = Color.FromArgb(132, 172, 221),

                GripDark = Color.FromArgb(226, 229, 231),
                GripLight = Color.FromArgb(247, 249, 250),

                CheckBackground = Color.FromArgb(240, 244, 247),
                CheckPressedBackground = Color.FromArgb(240, 244, 247),
                CheckSelectedBackground = Color.FromArgb(240, 244, 247),

                ImageMarginGradientBegin = Color.FromArgb(247, 249, 250),
                ImageMarginGradientEnd = Color.FromArgb(226, 229, 231),
                ImageMarginGradientMiddle = Color.FromArgb(240, 244, 247),

                ImageMarginRevealedGradientBegin = Color.FromArgb(247, 249, 250),
                ImageMarginRevealedGradientEnd = Color.FromArgb(226, 229, 231),
                ImageMarginRevealedGradientMiddle = Color.FromArgb(240, 244, 247),

                MenuBorder = Color.FromArgb(188, 191, 194),

                MenuItemBorder = Color.FromArgb(188, 191, 194),
                MenuItemPressedGradientBegin = Color.FromArgb(247, 249, 250),
                MenuItemPressedGradientEnd = Color.FromArgb(188, 191, 194),
                MenuItemPressedGradientMiddle = Color.FromArgb(240, 244, 247),
                MenuItemSelected = Color.FromArgb(247, 249, 250),
                MenuItemSelectedGradientBegin = Color.FromArgb(247, 249, 250),
                MenuItemSelectedGradientEnd = Color.FromArgb(226, 229, 231),

                MenuStripGradientBegin = Color.FromArgb(240, 244, 247),
                MenuStripGradientEnd = Color.FromArgb(240, 244, 247),

                OverflowButtonGradientBegin = Color.FromArgb(247, 249, 250),
                OverflowButtonGradientEnd = Color.FromArgb(226, 229, 231),
                OverflowButtonGradientMiddle = Color.FromArgb(240, 244, 247),

                RaftingContainerGradientBegin = Color.FromArgb(247, 249, 250),
                RaftingContainerGradientEnd = Color.FromArgb(226, 226, 226),

                SeparatorDark = Color.FromArgb(188, 191, 194),
                SeparatorLight = Color.Transparent,

                StatusStripGradientBegin = Color.FromArgb(233, 237, 240),
                StatusStripGradientEnd = Color.FromArgb(233, 237, 240),

                ToolStripBorder = Color.FromArgb(240, 244, 247),

                ToolStripContentPanelGradientBegin = Color.FromArgb(240, 244, 247),
                ToolStripContentPanelGradientEnd = Color.FromArgb(240, 244, 247),

                ToolStripDropDownBackground = Color.FromArgb(253, 253, 253),

                ToolStripGradientBegin = Color.FromArgb(247, 249, 250),
                ToolStripGradientEnd = Color.FromArgb(219, 223, 226),
                ToolStripGradientMiddle = Color.FromArgb(240, 244, 247),

                ToolStripPanelGradientBegin = Color.FromArgb(240, 244, 247),
                ToolStripPanelGradientEnd = Color.FromArgb(240, 244, 247)
            };

            // The renderer is given the table as an argument, so it has to be built after the
            // table is assigned; building it earlier would pass the previous table.
            renderer = new ThemeToolStripRenderer(customColorTable);

            #endregion

            #region Other

            // The chained assignment sets both rounded-corner flags to true in one statement.
            UseRoundedCornersForDatagridSelection = UseRoundedCornersForMainDatagridSelection = true;

            UseLinearGradientForSidebarBoxHeader = false;

            // Both calendar flags are set to true together: events use linear gradients, and
            // unselected events use transparency.
            CalendarUseLinearGradientsForEvents = CalendarUseTransparencyForUnselectedEvents = true;

            // Members named Start and End hold the two ends of one blend. Here the sidebar header
            // runs from (242,244,245) to (212,213,214), and the hovered header below ends slightly
            // darker at (200,201,202).
            SidebarHeaderStart = Color.FromArgb(242, 244, 245);
            SidebarHeaderEnd = Color.FromArgb(212, 213, 214);

            SidebarHoveredHeaderStart = Color.FromArgb(242, 244, 245);
            SidebarHoveredHeaderEnd = Color.FromArgb(200, 201, 202);

            SidebarBorder = Color.FromArgb(204, 207, 207);
            SidebarBorderLight = Color.FromArgb(255, 255, 255);

            SidebarBackgroundStart = Color.FromArgb(247, 249, 250);
            SidebarBackgroundEnd = Color.FromArgb(246, 246, 246);

            // Start and End are equal here, so the popup background comes out plain white even
            // though it is defined as a pair. The notification window and search header pairs
            // further down do the same.
            PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
            PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);

            PopupFormBorder = Color.FromArgb(160, 160, 160);
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            ToolbarBackgroundStart = Color.FromArgb(246, 246, 246);
            ToolbarBackgroundEnd = Color.FromArgb(232, 232, 232);

            ShowBorderAroundSidebarBoxHeader = true;

            // The left spine box has no border, while the right sidebar box and the sidebar box
            // header do.
            ShowBorderAroundLeftSpineBox = false;
            ShowBorderAroundRightSidebarBox = true;
            SidebarDataGridBackground = Color.FromArgb(247, 249, 250);

            SidebarBoxHeaderShowIcons = true;

            SidebarButtonBorder = Color.FromArgb(171, 168, 162);

            SidebarButtonBackgroundStart = Color.FromArgb(250, 252, 254);
            SidebarButtonBackgroundEnd = Color.FromArgb(225, 229, 232);

            SidebarButtonToggledBackgroundStart = Color.FromArgb(171, 174, 177);
            SidebarButtonToggledBackgroundEnd = Color.FromArgb(201, 205, 208);

            SidebarContactDetailsCaptionForeground = Color.FromArgb(69, 82, 96);
            // This is an integer size, not a color. The custom-color constructor below sets the
            // same value, 3.
            SidebarBoxRoundSize = 3;

            SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
            SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);

            DetachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);

            SidebarBoxCollapsedHeaderFontColor = Color.FromArgb(105, 105, 105);
            SidebarBoxHeaderFontLight = Color.FromArgb(235, 237, 238);

            LeftSpineSplitterForeground = Color.FromArgb(142, 142, 142);

            WidgetHeaderStart = Color.FromArgb(242, 244, 245);
            WidgetHeaderEnd = Color.FromArgb(204, 207, 207);

            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238); //235,237,238
            WidgetBackgroundStart = Color.FromArgb(247, 249, 250);
            WidgetBackgroundEnd = Color.FromArgb(246, 246, 246);
            WidgetBorder = Color.FromArgb(204, 207, 207);

            CalendarHeaderStart = Color.FromArgb(221, 221, 221);
            CalendarHeaderEnd = Color.FromArgb(191, 191, 191);
            CalendarSubheaderBackground = Color.FromArgb(255, 255, 255);
            CalendarBackground = Color.FromArgb(247, 247, 247);
            CalendarNonWorkingHoursBackground = Color.FromArgb(254, 254, 254);
            CalendarHoursBackground = Color.FromArgb(220, 220, 220);
            CalendarHoursFontColor = Color.FromArgb(102, 102, 102);
            CalendarActiveDayBackground = Color.FromArgb(232, 242, 255);

            CalendarGridStrongLine = Color.FromArgb(194, 194, 194);

            CalendarGridLightLine = Color.FromArgb(214, 214, 214);

            CalendarGridVeryLightLine = Color.FromArgb(227, 227, 227);

            CalendarGridDarkLine = Color.FromArgb(166, 163, 157);

            CalendarMonthViewDayHeaderStart = Color.FromArgb(254, 254, 254);
            CalendarMonthViewDayHeaderEnd = Color.FromArgb(238, 238, 238);

            CalendarTodayBackgroundStart = Color.FromArgb(205, 225, 255);
            CalendarTodayBackgroundEnd = Color.FromArgb(175, 200, 238);

            CalendarHeaderBorder = Color.FromArgb(155, 155, 155);

            // This is the four-argument FromArgb overload, so 80 is the alpha and (255,69,0) is
            // the color. The current-time line is therefore drawn partly transparent.
            CalendarCurrentTimeLine = Color.FromArgb(80, 255, 69, 0);

            CalendarNavigationBackground = Color.FromArgb(246, 246, 246);

            CalendarEvenMonthBackground = Color.FromArgb(255, 255, 255);

            CalendarTasksHeaderBackground = Color.FromArgb(215, 215, 215);

            // Pure red makes the pointer for a dragged task stand out from the greys around it.
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            BusinessCardsBorder = Color.FromArgb(153, 153, 153);
            BusinessCardsForeground = Color.FromArgb(50, 50, 50);
            BusinessCardsSelectedCardBackground = Color.FromArgb(210, 210, 210);
            BusinessCardsHoveredBorder = Color.FromArgb(120, 120, 120);
            BusinessCardsBackground = Color.FromArgb(255, 255, 255);
            BusinessCardsCardBackground = Color.FromArgb(255, 255, 255);

            MailHeaderBackground = Color.FromArgb(255, 255, 255);
            MailHeaderLink = Color.FromArgb(69, 82, 96);

            MainFormBackgroundStart = Color.FromArgb(242, 244, 245);
            MainFormBackgroundEnd = Color.FromArgb(207, 209, 209);

            DrawShadowAroundMainBox = true;
            ShowBorderAroundMainBox = true;
            Border = Color.FromArgb(153, 153, 153);
            InformationBarBackground = Color.FromArgb(255, 255, 225);

            // One chained assignment gives both tree-view first-level foregrounds the same slate
            // color, (69,82,96). GroupsForeground and MailHeaderLink use that color too.
            TreeViewFirstLevelForeground = MainFormTreeViewFirstLevelForeground = Color.FromArgb(69, 82, 96);

            UseRoundedCornersForTreeViewSelection = true;

            UseRoundedCornersForAttachmentSelection = true;
            AttachmentsBackground = Color.FromArgb(247, 249, 250);
            AttachmentBorder = Color.FromArgb(205, 205, 205);
            AttachmentInactiveBorder = Color.FromArgb(240, 240, 240);
            AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
            AttachmentSelectedBackground = Color.FromArgb(205, 205, 205);
            AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);

            AttachmentSelectedInactiveBorder = Color.FromArgb(240, 240, 240);
            AttachmentSelectedInactiveBackground = Color.FromArgb(240, 240, 240);

            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;

            NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            NotificationWindowHeaderStart = Color.FromArgb(234, 245, 255);
            NotificationWindowHeaderEnd = Color.FromArgb(210, 229, 255);
            NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            // Unlike the other members, this is an angle of 90 rather than a color. It goes with
            // the two white NotificationWindowBackground ends set above.
            NotificationWindowBackgroundGradientAngle = 90;

            NotificationWindowForeground = Color.Black;
            NotificationWindowHeaderForeground = Color.Black;

            GroupsBackgroundStart = Color.FromArgb(235, 235, 235);
            GroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
            GroupsForeground = Color.FromArgb(69, 82, 96);
            GroupsBorder = Color.FromArgb(225, 227, 229);
            GroupsItemsCount = Color.FromArgb(160, 160, 160);

            GroupsSelectedBackgroundStart = Color.FromArgb(248, 251, 255);
            GroupsSelectedBackgroundEnd = Color.FromArgb(227, 240, 255);

            SearchHeaderBackgroundStart = Color.FromArgb(146, 168, 202);
            SearchHeaderBackgroundEnd = Color.FromArgb(146, 168, 202);

            SearchHeaderFontColor = Color.FromArgb(255, 255, 255);

            MessagesMultilineTimeColor = Color.FromArgb(130, 130, 130);

            #endregion

            // This runs last so that it sees every assignment above, and it receives a newly
            // created SystemColorTheme on each construction.
            CheckAllColorsAssigned(new SystemColorTheme());
        }
    }

    /// <summary>
    /// Builds a theme either from no arguments or from one base color. With a base color, the
    /// colors are worked out from that color instead of being listed as literals.
    /// </summary>
    public class CustomColorTheme : SerializableColorTheme
    {
        /// <summary>
        /// This constructor sets no colors. The renderer wraps whatever customColorTable holds once
        /// the base constructor has finished.
        /// </summary>
        public CustomColorTheme()
            : base()
        {
            renderer = new ThemeToolStripRenderer(customColorTable);
        }

        /// <summary>
        /// Unlike ClassicColorTheme, this constructor writes the lowercase members directly rather
        /// than going through the capitalized members.
        /// </summary>
        public CustomColorTheme(Color clr)
            : base()
        {
            // These flags and the round size do not depend on clr; they take the same values as in
            // the classic theme.
            showBorderAroundMainBox = true;
            useRoundedCornersForDatagridSelection = useRoundedCornersForMainDatagridSelection = true;

            showBorderAroundRightSidebarBox = true;
            calendarUseLinearGradientsForEvents = calendarUseTransparencyForUnselectedEvents = true;

            sidebarBoxRoundSize = 3;

            // These five members get clr exactly as passed; only the members on the lines that
            // follow are derived from it.
            formBackground = mainFormBackgroundStart = notificationWindowBackgroundStart = attachmentBorder = attachmentSelectedBackground = clr;
            // Every member in this chain receives the one Color returned by a single
            // ChangeLightness call with -0.25. The borders, the group border and both ends of the
            // search header therefore always match.
            widgetBorder=
                sidebarPopupFormBorder = sidebarBorder = border = notificationWindowBorder = attachmentSelectedBorder = groupsBorder=
                searchHeaderBackgroundEnd=searchHeaderBackgroundStart = ColorMixer.ChangeLightness(clr, -0.25f);
            // The members use a fixed set of offsets, -0.25, -0.15, -0.1, -0.05, 0.1, 0.15, 0.2,
            // 0.3 and 0.5. Members that share an offset share a color, so each Start/End pair gets
            // two related shades of the same base color.
            sidebarPopupFormBackgroundEnd = sidebarHeaderEnd = gridHeaderEnd = widgetHeaderEnd = ColorMixer.ChangeLightness(clr, -0.1f);
            sidebarHoveredHeaderEnd = ColorMixer.ChangeLightness(clr, -0.15f);
            groupsBackgroundEnd=sidebarToolbarBackgroundEnd = ColorMixer.ChangeLightness(clr, -0.05f);
            calendarTasksHeaderBackground = ColorMixer.ChangeLightness(clr, -0.05f);
            sidebarBorderLight = sidebarToolbarBackgroundStart = ColorMixer.ChangeLightness(clr, 0.1f);
            groupsBackgroundStart = ColorMixer.ChangeLightness(clr, 0.15f);
            sidebarBackgroundEnd = widgetBackgroundEnd = ColorMixer.ChangeLightness(clr, 0.2f);
            sidebarPopupFormBackgroundStart = sidebarHeaderStart = gridHeaderStart = widgetHeaderStart = calendarNavigationBackground = ColorMixer.ChangeLightness(clr, 0.3f);
            sidebarBackgroundStart = widgetBackgroundStart = notificationWindowBackgroundEnd = ColorMixer.ChangeLightness(clr, 0.5f);

            // The color counts as dark only when all three channels are below 80; alpha is
            // ignored. For example, (30,40,50) gives White, while (100,20,20) fails the test on R
            // and gives SystemColors.ControlText.
            Color onDark = clr.R < 80 && clr.G < 80 && clr.B<80 ? Color.White : SystemColors.ControlText;
            // This uses the same darkness test as onDark and differs only when the color is not
            // dark: it then yields SystemColors.ControlLightLight instead of ControlText.
            Color onDarkLight = clr.R < 80 && clr.G < 80 && clr.B < 80 ? Color.White : SystemColors.ControlLightLight;

            // This repeats the test inline. For a color that is not dark, the popup text is not a
            // system color but clr passed through ChangeLightness with -0.8, the largest offset
            // used here.
            sidebarPopupFormForeground = clr.R < 80 && clr.G < 80 && clr.B < 80 ? Color.White : ColorMixer.ChangeLightness(clr, -0.8f);

            // The form, widget header, sidebar header and notification text all share onDark, so
            // they change between White and ControlText together.
            formForeground =
                widgetHeaderFontColorDark = sidebarHeaderFontColor=
                sidebarBoxExpandedHeaderFontColor = notificationWindowForeground = onDark;
            // The light header font members follow onDarkLight rather than onDark, so on a base
            // color that is not dark they get ControlLightLight.
            widgetHeaderFontColorLight =sidebarBoxHeaderFontLight = onDarkLight;

            // This is called after all the color assignments above and before the table is
            // replaced. It is given a DefaultColorTheme here, where the classic theme passes a
            // SystemColorTheme.
            CheckAllColorsAssigned(new DefaultColorTheme());

            // This replaces the table that was there after the base constructor with one built
            // from clr. The renderer on the next line has to be created after this, or it would
            // wrap the old table.
            customColorTable = new CustomColorTable(clr);
            renderer = new ThemeToolStripRenderer(customColorTable);
        }
    }
}
