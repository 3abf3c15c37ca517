/*
 * Builds a complete color and styling theme: the constructor of this SerializableColorThemeBase
 * subclass fills inherited properties and color-group fields (data grid, tree view, buttons,
 * menus, calendar, cards) with fixed values. A few locals declared up front act as a shared
 * palette, so changing one of them changes every member assigned from it. Several groups are built
 * by copying another group with ReadFrom and then overriding a few members. That makes statement
 * order matter, because a copy only sees what its source holds at the moment of the call. The
 * constructor ends by creating the tool-strip renderer and calling CheckAllColorsAssigned with a
 * new DefaultColorTheme.
 */
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// The theme's only member is its constructor. Every value comes from the assignments in that
    /// body and from whatever the base class sets up before it runs.
    /// </summary>
    public class FancyColorTheme : SerializableColorThemeBase
    {
        /// <summary>
        /// The body runs in order, top to bottom, after the base constructor. Members read back on
        /// the right-hand side, such as LightLine, hold whatever was assigned to them earlier in
        /// this body.
        /// </summary>
        public FancyColorTheme()
        {
            // This copies the card colors that businessCardsColors holds at this point. The
            // businessCardsColors assignments further down run later, so this copy does not see
            // them.
            wizardCardsColors.ReadFrom(businessCardsColors);
            // This is set after the copy so the copied border value is replaced. The other copied
            // card members keep their values.
            wizardCardsColors.CardsBorder = Color.Transparent;

            // These locals are the theme's palette. For example, infoColor (21, 168, 202) feeds
            // the group headers, search box border, focused grid rows, tree selection, sidebar
            // hover, menu selection and more, so editing it recolors all of them at once.
            Color foreground = Color.FromArgb(40, 40, 40);
            // highlightedBackground is read only by the highlighted button group.
            // ProgressBarProgress further down repeats the same RGB as a literal, so changing this
            // local does not change the progress bar.
            Color highlightedBackground = Color.FromArgb(255, 148, 0);
            Color checkedBackground = Color.FromArgb(235, 235, 235);
            // CalendarTodayLinkColor and CalendarMoreEventsLinkColor repeat these RGB values as
            // literals instead of reading linkColor, so they are not tied to it.
            Color linkColor = Color.FromArgb(0, 118, 247);
            Color formBackground = Color.FromArgb(252, 223, 223);
            Color formInnerBoxBackground = Color.FromArgb(250, 233, 233);
            Color formInnerBoxLineBackground = Color.FromArgb(245, 186, 186);
            // infoColor and strongBackground differ, and both are used for selection.
            // strongBackground marks selected grid rows and groups, while infoColor marks focused
            // ones and tree-view selection.
            Color infoColor = Color.FromArgb(21, 168, 202);
            Color darkBlueText = Color.FromArgb(21, 113, 117);
            Color darkBlueLine = Color.FromArgb(0, 98, 103);
            Color strongBackground = Color.FromArgb(6, 176, 214);

            // This radius is separate from the attachment and category radii set to 100 further
            // down. Each property is assigned on its own.
            RoundedCornersRadius = 4;

            MainBoxBorderColor = formInnerBoxBackground;
            FormBackground = formBackground;
            FormForeground = foreground;
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
            FormHeader = Color.Transparent;
            SendMailFormBackground = formBackground;
            ReadMailFormBackground = formBackground;
            // A chained assignment evaluates right to left, so both ends get formBackground and
            // the start and end values are the same color.
            MainFormBackgroundStart = MainFormBackgroundEnd = formBackground;
            MainFormHeader = Color.Transparent;
            TextBoxBackground = Color.White;
            TextBoxForeground = Color.Black;
            Link = linkColor;
            // BorderLine, LightLine and DarkLine all become formInnerBoxLineBackground (245, 186,
            // 186). Later lines that read LightLine depend on this running first.
            DarkLine = LightLine = BorderLine = formInnerBoxLineBackground;
            MainFormInformationBarBackground = Color.White;
            AntiphishingBarBackground = Color.White;
            ShowMainFormVerticalSplitterLines = true;
            VerticalSplitterLinesSpace = 10;
            ShowMainFormHorizontalTopLine = true;
            GroupHeaderBackground = infoColor;
            GroupHeaderForeground = Color.White;
            MessagesMultilineFirstLineColor = Color.Black;
            MessagesMultilineSecondLineColor = darkBlueLine;
            MessagesMultilineTimeColor = darkBlueText;
            SearchBoxActiveBorderColor = infoColor;

            MessagePanelBackground = formInnerBoxBackground;
            MailLink = linkColor;
            MailHeaderBackground = formInnerBoxLineBackground;
            MailHeaderLink = linkColor;
            MailSubject = foreground;
            MailHeaderForeground = darkBlueText;
            MailBackground = formInnerBoxBackground;
            // This reads LightLine, which was set above to formInnerBoxLineBackground. Moving this
            // line above that assignment would pick up the earlier value instead.
            MailHeaderConversationLine = LightLine;
            MailHeaderConversationCountBackground = infoColor;
            MailHeaderConversationCountBackgroundHover = formInnerBoxBackground;
            MailHeaderConversationCountForeground = Color.White;
            MailHeaderConversationCountForegroundHover = infoColor;

            // This also reads LightLine, so the grid header border matches the line color set
            // above.
            dataGridHeaderColors.GridHeaderBorder = LightLine;
            // All three header stops share formBackground. The hovered and pressed rows below
            // follow the same three-stop pattern with equal values.
            dataGridHeaderColors.GridHeaderEnd = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderStart = formBackground;
            dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredEnd = infoColor;
            dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
            dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
            dataGridHeaderColors.GridMultilineHeaderSelectFontColor =
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = linkColor;
            dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor =
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = darkBlueLine;

            dataGridColors.Background = formInnerBoxBackground;
            dataGridColors.FontColor = Color.Black;
            dataGridColors.OddItemBackground = formInnerBoxBackground;
            dataGridColors.SelectedItemBackgroundEnd = dataGridColors.SelectedItemBackgroundStart = strongBackground;
            dataGridColors.SelectedItemBackgroundInactiveEnd = dataGridColors.SelectedItemBackgroundInactiveStart = formInnerBoxLineBackground;
            dataGridColors.FocusedItemBackgroundEnd = dataGridColors.FocusedItemBackgroundStart = infoColor;
            dataGridColors.SelectedItemFontColor = Color.White;
            dataGridColors.FocusedItemRectangle = infoColor;
            dataGridColors.GridColor = formBackground;
            dataGridColors.SelectedItemBorder = Color.FromArgb(198, 226, 255);
            dataGridColors.DisabledItemBorder = Color.Transparent;
            dataGridColors.UseRoundedCornersForDatagridSelection = false;
            // These two are theme properties, not dataGridColors members, even though they sit
            // among the grid settings.
            MainFormGridConversationCountBackground = Color.FromArgb(0, 112, 117);
            MainFormGridConversationCountForeground = Color.White;
            dataGridColors.AddItemLineColor = infoColor;
            dataGridColors.GroupsBackgroundEnd = dataGridColors.GroupsBackgroundStart = formInnerBoxBackground;
            dataGridColors.GroupsForeground = darkBlueText;
            dataGridColors.GroupsBorder = LightLine;
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            dataGridColors.GroupsSelectedBackgroundEnd =  dataGridColors.GroupsSelectedBackgroundStart = strongBackground;
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.GroupsFocusedBackgroundEnd = dataGridColors.GroupsFocusedBackgroundStart = infoColor;

            // The minimized sidebar gets the form color on both ends. The maximized sidebar is
            // transparent on both ends.
            SidebarMinimizedBackgroundEnd = SidebarMinimizedBackgroundStart = formBackground;
            SidebarMaximizedBackgroundStart = SidebarMaximizedBackgroundEnd = Color.Transparent;
            SidebarCalendarUseHeaderBottomLineLeftMargin = true;
            SidebarButtonBorder = Color.FromArgb(171, 168, 162);
            SidebarButtonBackgroundEnd = SidebarButtonBackgroundStart = formBackground;
            SidebarButtonFontColor = Color.Black;
            SidebarButtonToggledBackgroundStart = Color.FromArgb(171, 174, 177);
            SidebarButtonToggledBackgroundEnd = Color.FromArgb(201, 205, 208);
            SidebarButtonToggleFontColor = Color.Black;
            SidebarContactDetailsBackground = formBackground;
            SidebarContactDetailsCaptionForeground = Color.Black;
            DetachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);
            ToolbarBackgroundStart = ToolbarBackgroundEnd = Color.White;
            SidebarBoxHeaderFontColor = darkBlueLine;
            SidebarBoxExpandedHeaderStart = SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
            SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
            // This is a size, not a color. It is assigned alongside the sidebar box header colors.
            SidebarBoxHeaderFontSize = 15;

            PopupFormBackgroundStart = PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.FromArgb(160, 160, 160);
            PopupFormForeground = Color.FromArgb(41, 41, 41);
            // The tree view reuses the palette. It has a form-colored background, first-level
            // nodes in darkBlueText, and selection in infoColor with white text.
            treeViewColors.TreeViewBackground = formBackground;
            treeViewColors.TreeViewFirstLevelForeground = darkBlueText;
            treeViewColors.TreeViewForeground = Color.Black;
            treeViewColors.TreeViewSelectedInactiveItemForeground = Color.Black;
            treeViewColors.TreeViewSelectedItemForeground = Color.White;
            treeViewColors.TreeViewSelectedItemBackgroundEnd =treeViewColors.TreeViewSelectedItemBackgroundStart  = infoColor;
            treeViewColors.TreeViewSelectedItemBorder = Color.Transparent;
            treeViewColors.TreeViewSelectedInactiveItemBackgroundEnd = treeViewColors.TreeViewSelectedInactiveItemBackgroundStart  = formInnerBoxLineBackground;
            treeViewColors.TreeViewSelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.TreeViewNodeShowMoreForeground = linkColor;
            treeViewColors.UseRoundedCornersForTreeViewSelection = false;
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = linkColor;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;

            // One value is chained into three radius properties, so attachments, message-detail
            // attachments and categories all get 100.
            MessageDetailAttachmentCornerRadius = CategoryCornerRadius = AttachmentCornerRadius = 100;
            CategoriesBackground = AttachmentsBackground = Color.Transparent;
            CategoriesInactiveArrows = AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);
            CategoryAddText = Color.FromArgb(205, 205, 205);
            CategoryAddBorder = MessageDetailAttachmentBorder = AttachmentBorder = Color.FromArgb(205, 205, 205);
            MessageDetailAttachmentSelectedBorder = AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
            MessageDetailAttachmentSelectedBackground = AttachmentSelectedBackground = infoColor;
            CategoryAddBorderActive = Color.Black;
            CategoryAddTextActive = Color.Black;

            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowHeaderForeground = Color.Black;
            NotificationWindowForeground = Color.Black;
            // Notification window start and end are both white. The header pair shares one light
            // blue.
            NotificationWindowBackgroundStart = NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            // The angle is in degrees. It is set here alongside the notification start/end pairs.
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = false;

            CalendarMainNavigationBackground = Color.White;
            CalendarHeaderEnd = Color.FromArgb(120, 156, 193);
            CalendarAllDayBackground = Color.White;
            CalendarHeaderBackgroundStart = Color.FromArgb(120, 156, 193);
            CalendarHeaderBackgroundEnd = Color.FromArgb(120, 156, 193);
            CalendarHoursBackground = Color.White;
            CalendarTodayBackgroundStart = Color.FromArgb(90, 117, 145);
            CalendarTodayBackgroundEnd = Color.FromArgb(90, 117, 145);
            CalendarHeaderFontColor = Color.White;
            CalendarTodayHeaderFontColor = Color.White;
            CalendarSubheaderBackground = Color.White;
            CalendarBackground = Color.FromArgb(242, 248, 255);
            CalendarNonWorkingHoursBackground = Color.White;
            CalendarHoursFontColor = Color.FromArgb(120, 120, 120);
            CalendarAllDayFontColor = Color.FromArgb(120, 120, 120);
            CalendarActiveDayBackground = infoColor;
            CalendarGridStrongLine = Color.FromArgb(200, 200, 200);
            CalendarGridLightLine = Color.FromArgb(235, 235, 235);
            CalendarGridVeryLightLine = Color.FromArgb(200, 200, 200);
            CalendarGridDarkLine = Color.FromArgb(200, 200, 200);
            CalendarMonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
            CalendarMonthViewDayHeaderStart = Color.FromArgb(224, 239, 255);
            CalendarMonthViewDayHeaderEnd = Color.FromArgb(224, 239, 255);
            CalendarHeaderBorder = Color.FromArgb(90, 117, 145);
            CalendarCurrentTimeLine = Color.FromArgb(255, 69, 0);
            CalendarEvenMonthBackground = Color.White;
            CalendarTasksHeaderBackground = Color.White;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
            CalendarRenderEventInvitationsBorders = true;
            CalendarRenderEventBorders = true;
            CalendarHeaderTodayEllipseFontColor = Color.White;
            CalendarHeaderTodayEllipseColor = Color.FromArgb(26, 115, 232);
            // These are literals equal to linkColor's RGB, not references to it.
            CalendarTodayLinkColor = Color.FromArgb(0, 118, 247);
            CalendarMoreEventsLinkColor = Color.FromArgb(0, 118, 247);
            CalendarUseTransparencyForUnselectedEvents = false;
            CalendarUseLinearGradientsForEvents = false;

            DateSelectorForeground = Color.Black;
            DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
            DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
            DateSelectorSelectionBackgroundStart = DateSelectorSelectionBackgroundEnd = Color.FromArgb(249, 252, 255);
            DateSelectorSelectionInactiveBackgroundStart = DateSelectorSelectionInactiveBackgroundEnd = Color.FromArgb(249, 252, 255);
            DateSelectorSelectionInactiveBorder = Color.FromArgb(215, 230, 247);
            UseRoundedCornersForDateSelector = false;

            // These values reach businessCardsColors only. wizardCardsColors was copied earlier,
            // before these lines ran.
            businessCardsColors.CardsBorder = Color.FromArgb(231, 232, 233);
            businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
            businessCardsColors.CardsSelectedBorder = Color.FromArgb(191, 218, 232);
            businessCardsColors.CardsSelectedBackground = Color.FromArgb(198, 226, 255); // Light blue
            businessCardsColors.Background = Color.White;
            businessCardsColors.CardsBackground = Color.White;
            businessCardsColors.CardsHorizontalLine = Color.FromArgb(211, 211, 211);

            // The widget header, widget background and widget border are all literals. None of
            // them read the palette locals.
            WidgetHeaderStart = WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
            WidgetHeaderFontColorDark = Color.Black;
            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
            WidgetBackgroundStart = WidgetBackgroundEnd = Color.White;
            WidgetBorder = Color.FromArgb(204, 207, 207);

            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            ProgressBarInfiniteProgressBackground = infoColor;
            // This matches highlightedBackground's RGB but is written as its own literal.
            ProgressBarProgress = Color.FromArgb(255, 148, 0);

            ScrollbarThumb = Color.FromArgb(211, 211, 211);
            ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

            TabPageForeColor = Color.Black;
            TabPageBackColor = formBackground;
            TabInactiveForeColor = Color.Black;
            TabInactiveBackColor = Color.FromArgb(245, 245, 245);
            TabBackColor = formBackground;

            // The plain button group is the base for the highlighted and non-tool-strip groups
            // below. Anything set here before their ReadFrom calls flows into them unless they
            // override it.
            buttonColors.ButtonBackColor = Color.Transparent;
            buttonColors.ButtonTextColor = foreground;
            buttonColors.ButtonHoverBackColor = checkedBackground;
            buttonColors.ButtonHoverTextColor = foreground;
            buttonColors.ButtonBorderColor = Color.Transparent;
            buttonColors.ButtonBorderHoverColor = Color.Transparent;
            buttonColors.ButtonBorderCheckedColor = Color.Transparent;
            buttonColors.ButtonBorderPressedColor = Color.Transparent;
            buttonColors.ButtonBorderDisabledColor = Color.Transparent;
            // Hover, checked and pressed split lines share one gray. ButtonDropDownSplitLineColor
            // itself is not assigned for this group, so it keeps its earlier value.
            buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonCheckedBackColor = checkedBackground;
            buttonColors.ButtonCheckedTextColor = foreground;
            buttonColors.ButtonPressedBackColor = checkedBackground;
            buttonColors.ButtonPressedTextColor = foreground;
            buttonColors.ButtonDisabledBackColor = Color.Transparent;
            buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

            // These eight flags are set to false explicitly so the groups copied from buttonColors
            // start from known values.
            buttonColors.ButtonInvertImage = false;
            buttonColors.ButtonCheckedInvertImage = false;
            buttonColors.ButtonPressedInvertImage = false;
            buttonColors.ButtonHoverInvertImage = false;
            buttonColors.ButtonInvertDropDownArrow = false;
            buttonColors.ButtonCheckedInvertDropDownArrow = false;
            buttonColors.ButtonPressedInvertDropDownArrow = false;
            buttonColors.ButtonHoverInvertDropDownArrow = false;

            // The highlighted group copies the finished plain group, then overrides background,
            // text and invert flags. This call must stay after the buttonColors block to pick up
            // those values.
            highlightedButtonColors.ReadFrom(buttonColors);
            highlightedButtonColors.ButtonBackColor = highlightedBackground;
            highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 122, 2);
            highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(230, 109, 0);
            highlightedButtonColors.ButtonTextColor = Color.White;
            highlightedButtonColors.ButtonHoverTextColor = Color.White;
            highlightedButtonColors.ButtonPressedTextColor = Color.White;
            // Unlike the plain group, all four split-line members are assigned here, including the
            // base ButtonDropDownSplitLineColor.
            highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor =
                highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(223, 130, 0);
            // Disabled highlighted buttons use the light gray checkedBackground instead of the
            // copied transparent background.
            highlightedButtonColors.ButtonDisabledBackColor = checkedBackground;
            highlightedButtonColors.ButtonInvertImage = true;
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            // ButtonCheckedInvertImage and ButtonCheckedInvertDropDownArrow are not set here, so
            // they keep the false copied from buttonColors.
            highlightedButtonColors.ButtonPressedInvertImage = highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

            // There is no ReadFrom for the underlined group, so any member not assigned in these
            // lines keeps the value it already held. Hover, pressed and checked states get
            // infoColor text and underline, while the resting underline stays transparent.
            underlinedButtonColors.ButtonHoverTextColor =  underlinedButtonColors.ButtonPressedTextColor = 
                underlinedButtonColors.ButtonCheckedTextColor = infoColor;
            underlinedButtonColors.ButtonUnderline = Color.Transparent;
            underlinedButtonColors.ButtonHoverUnderline = underlinedButtonColors.ButtonPressedUnderline = 
                underlinedButtonColors.ButtonCheckedUnderline = infoColor;
            underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage =
                    underlinedButtonColors.ButtonCheckedInvertImage = true;

            toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

            // This copies the plain group and then gives it a visible resting background
            // (checkedBackground) and a darker gray hover with white text. The copied transparent
            // background is replaced.
            nonToolStripButtonColors.ReadFrom(buttonColors);
            nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(124, 122, 118);
            nonToolStripButtonColors.ButtonHoverTextColor = Color.White;
            // The resting and disabled backgrounds are both checkedBackground.
            nonToolStripButtonColors.ButtonBackColor = checkedBackground;
            nonToolStripButtonColors.ButtonTextColor = foreground;
            nonToolStripButtonColors.ButtonDisabledBackColor = checkedBackground;
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

            // This copies the highlighted group after all its overrides above have run. Moving it
            // earlier would miss them.
            nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = checkedBackground;

            // The sidebar group is filled member by member with no ReadFrom. Hover and checked
            // states use infoColor with white text, while pressed uses checkedBackground with the
            // normal foreground.
            sidebarButtonColors.ButtonBackColor = Color.Transparent;
            sidebarButtonColors.ButtonTextColor = foreground;
            sidebarButtonColors.ButtonHoverBackColor = infoColor;
            sidebarButtonColors.ButtonHoverTextColor = Color.White;
            sidebarButtonColors.ButtonBorderColor = 
                sidebarButtonColors.ButtonBorderHoverColor =
                sidebarButtonColors.ButtonBorderCheckedColor = 
                sidebarButtonColors.ButtonBorderPressedColor = 
                sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = infoColor;
            sidebarButtonColors.ButtonCheckedTextColor = Color.White;
            sidebarButtonColors.ButtonPressedBackColor = checkedBackground;
            sidebarButtonColors.ButtonPressedTextColor = foreground;
            sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
            sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            sidebarButtonColors.ButtonInvertImage = true;
            sidebarButtonColors.ButtonCheckedInvertImage = true;
            sidebarButtonColors.ButtonPressedInvertImage = true;
            sidebarButtonColors.ButtonHoverInvertImage = true;
            sidebarButtonColors.ButtonInvertDropDownArrow = true;
            sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
            sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
            // This is the only sidebar invert flag left false. The image and the other drop-down
            // arrow states are all inverted.
            sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;
            sidebarButtonColors.ButtonUnderline = Color.Transparent;
            sidebarButtonColors.ButtonHoverUnderline = sidebarButtonColors.ButtonPressedUnderline = 
                sidebarButtonColors.ButtonCheckedUnderline = linkColor;

            // Menu items stay unselected on white with the foreground text. Pressed and selected
            // items switch to infoColor with white text.
            MenuColors.MenuBackColor = Color.White;
            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;
            MenuColors.MenuItemPressedBackColor = infoColor;
            MenuColors.MenuItemSelectedBackColor = infoColor;
            MenuColors.MenuItemTextColor = foreground;
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            // Images and expand arrows are inverted only in the pressed and selected states, the
            // two that use the infoColor background.
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = checkedBackground;

            // This is a flag on the theme, separate from any color assignment above.
            IsModernTheme = true;

            // The renderer is built from the menuColors field after all menu assignments, so it is
            // created last among the color setup.
            renderer = new ThemeToolStripRenderer(menuColors);

            // This runs after every assignment in the constructor and takes a freshly built
            // DefaultColorTheme as its argument.
            CheckAllColorsAssigned(new DefaultColorTheme());
        }
    }
}
