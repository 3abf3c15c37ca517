/*
 * Builds a complete rose-tinted color theme entirely inside one constructor: a few local palette
 * colors are picked first and then assigned to inherited properties and to nested color sets for
 * grids, tree view, calendar, cards, buttons and menus. Several sets are derived from another set
 * by calling ReadFrom on it and then overriding a few members, so each source set must be fully
 * assigned before it is copied. Many later lines also read back properties set earlier in the
 * constructor, such as LightLine, FormBackground or MessagesMultilineFirstLineColor, which makes
 * the order of statements significant. The constructor finishes with InheritColors, a few tweaks
 * made after it, creation of the tool-strip renderer, and a final CheckAllColorsAssigned call
 * against DefaultColorTheme.Instance.
 */
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Adds no members of its own; every value it sets lives on StandardSerializableColorTheme or
    /// on the color-set fields and properties it exposes, and all of them are set in the
    /// constructor below.
    /// </summary>
    public class RoseColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// Assignments run top to bottom, and many read values written above them, so moving a
        /// block can silently change the colors it picks up. For example,
        /// UnfocusedInputControlBorder takes DarkLine, which is gray3 only because the BorderLine
        /// line runs first. New assignments belong above the CheckAllColorsAssigned call at the
        /// end.
        /// </summary>
        public RoseColorTheme()
        {
            // The instance is attached to FormCaptionButtonColors now but filled in only near the
            // end, through this local, with ReadFrom(buttonColors) and the caption text color.
            // That step has to wait until buttonColors is complete.
            var formCaptionButtonColors = new CustomButtonColors();
            FormCaptionButtonColors = formCaptionButtonColors;

            // Every color built with the three-argument Color.FromArgb is fully opaque (alpha
            // 255). Only the Color.Transparent values used throughout the constructor have alpha
            // 0.
            var softBlack = Color.FromArgb(40, 40, 40);
            var softWhite = Color.FromArgb(235, 235, 235);
            var blue = Color.FromArgb(0, 118, 247);
            var gray = Color.FromArgb(252, 223, 223);
            var gray2 = Color.FromArgb(250, 233, 233);
            var gray3 = Color.FromArgb(245, 186, 186);
            var gray4 = Color.FromArgb(198, 76, 76);
            // labelRed and red are both gray4, (198, 76, 76), so changing gray4 recolors the
            // labels, the accents and the focus or selection states together. selectionRed, (214,
            // 83, 83), is kept separate so the grid's selected rows stay slightly lighter than
            // focused rows, which use red.
            var labelRed = gray4;
            var red = gray4;
            var selectionRed = Color.FromArgb(214, 83, 83);

            // The same radius of 8 is set again for ChatMessageSendButtonCornerRadius further
            // down; the two values are independent, so changing one does not change the other.
            RoundedCornersRadius = 8;

            FormBackground = gray;
            FormForeground = softBlack;

            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);

            FormHeader = Color.Transparent;

            SendMailFormBackground = gray;
            ReadMailFormBackground = gray;

            // A chained assignment gives both gradient ends the value gray, so the main form
            // background is drawn as one flat color rather than a blend.
            MainFormBackgroundStart = MainFormBackgroundEnd = gray;

            MainFormHeader = Color.Transparent;
            MainFormInformationBarBackground = gray;

            TextBoxBackground = Color.White;
            TextBoxForeground = softBlack;

            Link = blue;

            // All three line colors become gray3. LightLine and DarkLine are read back many times
            // below (input borders, conversation lines, chat separators, grid and card borders),
            // so this line must stay above every one of those reads.
            BorderLine = DarkLine = LightLine = gray3;
            FocusedInputControlBorder = red;
            UnfocusedInputControlBorder = DarkLine;

            SpinningWheelForeground = red;

            MessagesUnreadMarkerColor = red;

            MainFormGridSnoozeFontColor = red;
            AntiphishingBarBackground = Color.White;

            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            GroupHeaderBackground = Color.FromArgb(252, 236, 236);
            GroupHeaderForeground = labelRed;

            // The first two lines of a multiline message share softBlack. The sidebar grid copies
            // these values later through SidebarGridFirstLineColor and SidebarGridSecondLineColor,
            // so a change here carries over to the sidebar as well.
            MessagesMultilineFirstLineColor = MessagesMultilineSecondLineColor = softBlack;
            MessagesMultilineThirdLineColor = Color.FromArgb(114, 114, 114);
            MessagesMultilineTimeColor = labelRed;
            MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(242, 216, 216);
            UseMessagesUnreadColorsByDefault = true;

            SearchBoxActiveBorderColor = red;

            MessagePanelBackground = gray2;
            MailLink = blue;
            MailHeaderBackground = gray;
            MailHeaderLink = blue;
            MailSubject = softBlack;
            MailHeaderForeground = labelRed;
            MailBackground = gray2;
            MailHeaderConversationLine = LightLine;
            // The count badge is red with white text, and it swaps to gray2 with red text on
            // hover. The chat date separator copies the resting pair below, so it must stay after
            // these two lines.
            MailHeaderConversationCountBackground = red;
            MailHeaderConversationCountBackgroundHover = gray2;
            MailHeaderConversationCountForeground = Color.White;
            MailHeaderConversationCountForegroundHover = red;

            ChatMessageSendButtonCornerRadius = 8;

            ChatDateSeparatorLine = LightLine;
            // Reads the mail count badge properties set above instead of naming red and white
            // directly, so the separator follows whatever the badge uses.
            ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
            ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
            ChatSelectedMessageBackColor = gray3;
            ChatMessageMenuBackground = FormBackground;

            // Each header state sets its Start, Middle and End to one color, so headers show no
            // gradient. Only the pressed state uses its own shade, (244, 161, 161).
            dataGridHeaderColors.GridHeaderBorder = LightLine;
            dataGridHeaderColors.GridHeaderStart = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderEnd = gray;
            dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredEnd = gray3;
            dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(244, 161, 161);
            dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = blue;
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = red;

            dataGridColors.Background = gray2;
            dataGridColors.FontColor = softBlack;
            dataGridColors.OddItemBackground = Color.FromArgb(247, 211, 211);
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = selectionRed;
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = gray3;
            dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = red;
            dataGridColors.SelectedItemFontColor = Color.White;
            dataGridColors.GridColor = gray;
            // Both borders take the grid Background value set a few lines earlier, gray2, so they
            // match the surface the rows are drawn on.
            dataGridColors.SelectedItemBorder = dataGridColors.Background;
            dataGridColors.DisabledItemBorder = dataGridColors.Background;
            dataGridColors.UseRoundedCornersForDatagridSelection = false;

            // (245, 186, 186) is the same value as gray3, written out as a literal here. A change
            // to gray3 therefore does not reach the sub-item background.
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(245, 186, 186);
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = selectionRed;
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = red;
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = gray3;

            MainFormGridConversationCountBackground = red;
            MainFormGridConversationCountForeground = Color.White;

            MainFormGridHeaderImageTintColor = MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

            dataGridColors.AddItemLineColor = red;
            dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

            // Group rows take the grid Background, which is still gray2 on this set. The sidebar
            // copy below replaces the group backgrounds with FormBackground.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
            dataGridColors.GroupsForeground = labelRed;
            dataGridColors.GroupsBorder = LightLine;
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = selectionRed;
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = red;

            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);
            // Reuses MessagesMultilineThirdLineColor, (114, 114, 114), which is set much earlier,
            // so this line must stay after that assignment.
            dataGridColors.FolderNameRSVPBorderColor = MessagesMultilineThirdLineColor;

            // dataGridColors acts as a template here. ReadFrom runs before the three overrides on
            // the next line, so any Background or group values it brings over are replaced with
            // FormBackground (gray).
            var sidebarDataGridColors = new CustomDataGridColors();
            sidebarDataGridColors.ReadFrom(dataGridColors);
            sidebarDataGridColors.Background = sidebarDataGridColors.GroupsBackgroundStart = sidebarDataGridColors.GroupsBackgroundEnd = FormBackground;

            SidebarDataGridColors = this.DataGridColors = sidebarDataGridColors;

            // The minimized sidebar gets a flat gray fill. The maximized one is transparent at
            // both ends, so whatever is painted behind it stays visible.
            SidebarMinimizedBackgroundStart = SidebarMinimizedBackgroundEnd = gray;
            SidebarMaximizedBackgroundStart = Color.Transparent;
            SidebarMaximizedBackgroundEnd = Color.Transparent;

            SidebarContactDetailsCaptionForeground = softBlack;
            SidebarBoxHeaderFontColor = red;
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;

            SidebarBoxSettingsIconOverColor = red;
            SidebarBoxSettingsIconColor = Color.FromArgb(232, 90, 90);

            SidebarBoxHeaderFontSizeFactor = 0;

            // These three lines copy the main list's line and time colors, so they must follow the
            // MessagesMultiline assignments above.
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
            SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
            SidebarGridTimeColor = MessagesMultilineTimeColor;

            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.FromArgb(160, 160, 160);
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            // The tree view uses a flat red highlight with white text for the active selection and
            // gray3 for an inactive one. Both selection borders are transparent, and rounded
            // corners are turned off.
            treeViewColors.Background = gray;
            treeViewColors.FirstLevelForeground = labelRed;
            treeViewColors.Foreground = softBlack;

            treeViewColors.SelectedInactiveItemForeground = softBlack;
            treeViewColors.SelectedItemForeground = Color.White;
            treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd = red;
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = gray3;
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;

            treeViewColors.NodeShowMoreForeground = blue;

            treeViewColors.UseRoundedCornersForSelection = false;

            // Item icons are tinted labelRed and turn white when selected, which keeps them
            // readable on the red selection background.
            treeViewColors.ItemImageColor = labelRed;
            treeViewColors.SelectedItemImageColor = Color.White;
            treeViewColors.SelectedInactiveItemImageColor = labelRed;

            // Both count backgrounds are transparent, so only the foreground color separates a
            // normal count (softBlack) from a warning count (220, 20, 60).
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = softBlack;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;

            // The two attachment radii share the value 100 through a chained assignment, while
            // categories use 4. The two attachment color sets below are kept equal the same way.
            AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
            CategoryCornerRadius = 4;

            AttachmentBackground = MessageDetailAttachmentBackground = Color.FromArgb(252, 236, 236);
            AttachmentsInactiveArrows = gray3;
            AttachmentBorder = MessageDetailAttachmentBorder = gray3;
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = red;
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = red;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;

            TextBoxContactForeground = softBlack;
            TextBoxContactBackground = Color.FromArgb(252, 236, 236);
            TextBoxContactBorder = gray3;
            TextBoxSelectedContactForeground = Color.White;
            TextBoxSelectedContactBackground = red;
            TextBoxSelectedContactBorder = red;

            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowHeaderForeground = softBlack;
            NotificationWindowForeground = softBlack;
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;

            calendarColors.MainNavigationBackground = gray2;
            calendarColors.AllDayBackground = gray2;
            calendarColors.AllDayFontColor = labelRed;
            // Header, hours, subheader and background all use gray2. Working hours use gray
            // instead, so they stand out from non-working hours, which stay gray2.
            calendarColors.HeaderBackgroundStart = calendarColors.HeaderBackgroundEnd = gray2;
            calendarColors.HoursBackground = gray2;
            calendarColors.HoursFontColor = labelRed;
            calendarColors.TodayHeaderBackgroundStart = calendarColors.TodayHeaderBackgroundEnd = gray3;
            calendarColors.MonthViewTodayBorder = red;
            calendarColors.HeaderFontColor = softBlack;
            calendarColors.TodayHeaderFontColor = softBlack;
            calendarColors.SubheaderBackground = gray2;
            calendarColors.Background = gray2;
            calendarColors.WorkingHoursBackground = gray;
            calendarColors.NonWorkingHoursBackground = gray2;
            calendarColors.SelectedDayBackground = Color.FromArgb(240, 210, 210);
            calendarColors.GridLightLine = Color.FromArgb(250, 208, 208);
            // Three grid line weights share (245, 186, 186), the same value as gray3, and only
            // GridLightLine differs, at (250, 208, 208).
            calendarColors.GridVeryLightLine = calendarColors.GridDarkLine = calendarColors.GridStrongLine = Color.FromArgb(245, 186, 186);
            calendarColors.MonthViewDayHeaderFontColor = softBlack;
            calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(209, 138, 138);
            calendarColors.MonthViewDayHeaderStart = calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
            calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(209, 138, 138);
            calendarColors.HeaderBorder = Color.FromArgb(245, 186, 186);
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            calendarColors.EvenMonthBackground = gray2;
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.RenderEventBorders = true;
            calendarColors.HeaderTodayCircleFontColor = Color.White;
            calendarColors.HeaderTodayCircleColor = labelRed;
            calendarColors.TodayLinkColor = blue;
            calendarColors.MoreEventsLinkColor = blue;
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;
            calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

            // Reads FormBackground, gray, so the tasks header matches the form; this line must
            // stay after the FormBackground assignment.
            CalendarTasksHeaderBackground = FormBackground;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            DateSelectorForeground = softBlack;
            DateSelectorInactiveForeground = Color.FromArgb(230, 118, 118);
            // A three-way chain gives the selection border and both gradient ends one color, the
            // literal gray3 value, so the selection is drawn as a flat block.
            DateSelectorSelectionBorder = DateSelectorSelectionBackgroundStart = DateSelectorSelectionBackgroundEnd = Color.FromArgb(245, 186, 186);
            UseRoundedCornersForDateSelector = true;

            ContactsSelectorBackground = gray2;
            ContactsSelectorForeground = labelRed;
            ContactsSelectorItemBackground = gray3;
            ContactsSelectorItemForeground = gray2;

            // businessCardsColors is also the template for cardsColors and wizardCardsColors
            // below, so it must be complete before either ReadFrom call.
            businessCardsColors.CardsBorder = LightLine;
            businessCardsColors.CardsForeground = softBlack;
            businessCardsColors.CardsSelectedBorder = Color.FromArgb(227, 157, 157);
            businessCardsColors.CardsSelectedBackground = gray3;
            businessCardsColors.CardsSelectedInactiveBackground = gray;
            businessCardsColors.Background = gray2;
            businessCardsColors.CardsBackground = gray2;
            businessCardsColors.CardsHorizontalLine = Color.Transparent;

            // A separate set is created and filled from the business cards set, differing only in
            // a transparent card border, and is then assigned to CardsColors.
            var cardsColors = new CustomItemCardsColors();
            cardsColors.ReadFrom(businessCardsColors);
            cardsColors.CardsBorder = Color.Transparent;
            CardsColors = cardsColors;

            AccountWizardBoxBorderExpanded = LightLine;
            AccountWizardBoxHeaderExpanded = Color.Transparent;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxHeaderCollapsed = Color.Transparent;
            AccountWizardBoxSpacing = 8;
            AccountWizardBoxBackground = Color.Transparent;

            // wizardCardsColors is a member that already exists, unlike cardsColors, and is filled
            // in place. Its Background takes AccountWizardBoxHeaderExpanded, set to Transparent a
            // few lines above, so that line has to run first.
            wizardCardsColors.ReadFrom(businessCardsColors);
            wizardCardsColors.CardsBorder = Color.Transparent;
            wizardCardsColors.CardsSelectedBackground = Color.FromArgb(254, 209, 209);
            wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(254, 209, 209);
            wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
            wizardCardsColors.CardsBackground = Color.Transparent;

            WidgetHeaderStart = Color.FromArgb(248, 248, 248);
            WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
            WidgetHeaderFontColorDark = softBlack;
            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

            WidgetBackgroundStart = Color.White;
            WidgetBackgroundEnd = Color.White;
            WidgetBorder = Color.FromArgb(204, 207, 207);

            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            // The infinite progress bar draws a light gray (211, 211, 211) moving part over a red
            // background, and the regular progress color is orange (255, 148, 0).
            ProgressBarInfiniteProgressBackground = red;
            ProgressBarProgress = Color.FromArgb(255, 148, 0);

            ScrollbarThumb = Color.FromArgb(211, 211, 211);
            ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

            TabPageForeColor = softBlack;
            TabPageBackColor = gray;
            // The active tab's text and underline are labelRed, while inactive tabs use softBlack.
            // Every tab back color is gray, so only hover, which uses gray2, changes the fill.
            tabColors.TabInactiveForeColor = softBlack;
            tabColors.TabInactiveBackColor = gray;
            tabColors.TabBackColor = gray;
            tabColors.TabForeColor = labelRed;
            tabColors.TabHoverBackColor = gray2;
            tabColors.TabHoverForeColor = softBlack;
            tabColors.TabUnderlineColor = labelRed;
            tabColors.TabSpace = 6;

            Label = Color.FromArgb(230, 118, 118);

            // buttonColors is the base set: transparent fill and borders, softBlack text, and no
            // image inversion in any state. highlightedButtonColors, underlinedButtonColors,
            // nonToolStripButtonColors and the form caption buttons are all copied from it below,
            // so it must be finished first.
            buttonColors.ButtonBackColor = Color.Transparent;
            buttonColors.ButtonTextColor = softBlack;
            buttonColors.ButtonHoverBackColor = gray3;
            buttonColors.ButtonHoverTextColor = softBlack;
            buttonColors.ButtonBorderColor = Color.Transparent;
            buttonColors.ButtonBorderHoverColor = Color.Transparent;
            buttonColors.ButtonBorderCheckedColor = Color.Transparent;
            buttonColors.ButtonBorderPressedColor = Color.Transparent;
            buttonColors.ButtonBorderDisabledColor = Color.Transparent;
            buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonCheckedBackColor = Color.FromArgb(244, 161, 161);
            buttonColors.ButtonCheckedTextColor = softBlack;
            buttonColors.ButtonPressedBackColor = Color.FromArgb(244, 161, 161);
            buttonColors.ButtonPressedTextColor = softBlack;
            buttonColors.ButtonDisabledBackColor = Color.Transparent;
            buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            buttonColors.ButtonInvertImage = false;
            buttonColors.ButtonCheckedInvertImage = false;
            buttonColors.ButtonPressedInvertImage = false;
            buttonColors.ButtonHoverInvertImage = false;
            buttonColors.ButtonInvertDropDownArrow = false;
            buttonColors.ButtonCheckedInvertDropDownArrow = false;
            buttonColors.ButtonPressedInvertDropDownArrow = false;
            buttonColors.ButtonHoverInvertDropDownArrow = false;

            // Copies the base set and overrides only what differs: a red fill that darkens on
            // hover (186, 65, 65) and when pressed (167, 51, 51), white text, and images and
            // drop-down arrows inverted so they stay visible on the dark fill.
            highlightedButtonColors.ReadFrom(buttonColors);
            highlightedButtonColors.ButtonBackColor = red;
            highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(186, 65, 65);
            highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(167, 51, 51);
            highlightedButtonColors.ButtonTextColor = Color.White;
            highlightedButtonColors.ButtonHoverTextColor = Color.White;
            highlightedButtonColors.ButtonPressedTextColor = Color.White;
            // A four-way chain sets the split line for the resting, hover, checked and pressed
            // states to gray.
            highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor = highlightedButtonColors.ButtonDropDownSplitLineColor = gray;
            highlightedButtonColors.ButtonDisabledBackColor = softWhite;
            highlightedButtonColors.ButtonInvertImage = true;
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

            // Every fill and split line is transparent, so states are shown only by red text and a
            // red underline. The resting underline stays transparent, which means only checked,
            // pressed or hovered buttons are underlined.
            underlinedButtonColors.ReadFrom(buttonColors);
            underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor = underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = underlinedButtonColors.ButtonDropDownSplitLinePressedColor = underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor = red;
            underlinedButtonColors.ButtonUnderline = Color.Transparent;
            underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = red;
            underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage = underlinedButtonColors.ButtonCheckedInvertImage = true;

            toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

            // Copied from buttonColors, then given a gray3 resting fill, a softWhite disabled
            // fill, and inverted images and arrows. The base values for the checked state and the
            // borders carry over unchanged.
            nonToolStripButtonColors.ReadFrom(buttonColors);
            nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(230, 167, 167);
            nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(199, 145, 145);
            nonToolStripButtonColors.ButtonHoverTextColor = softBlack;

            nonToolStripButtonColors.ButtonBackColor = gray3;
            nonToolStripButtonColors.ButtonTextColor = softBlack;
            nonToolStripButtonColors.ButtonDisabledBackColor = softWhite;
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

            // Copies the highlighted set built above, so it must come after it, and changes only
            // the disabled background.
            nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = softWhite;

            // This set is filled without a ReadFrom call, so any member not assigned here keeps
            // the value it already had, such as the drop-down split line colors. Hover is the only
            // state that leaves the drop-down arrow uninverted.
            sidebarButtonColors.ButtonBackColor = Color.Transparent;
            sidebarButtonColors.ButtonTextColor = softBlack;
            sidebarButtonColors.ButtonHoverBackColor = gray3;
            sidebarButtonColors.ButtonHoverTextColor = Color.White;
            sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = red;
            sidebarButtonColors.ButtonCheckedTextColor = Color.White;
            sidebarButtonColors.ButtonPressedBackColor = gray3;
            sidebarButtonColors.ButtonPressedTextColor = softBlack;
            sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
            sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            sidebarButtonColors.ButtonInvertImage = true;
            sidebarButtonColors.ButtonCheckedInvertImage = true;
            sidebarButtonColors.ButtonPressedInvertImage = true;
            sidebarButtonColors.ButtonHoverInvertImage = true;
            sidebarButtonColors.ButtonInvertDropDownArrow = true;
            sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
            sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
            sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;

            sidebarButtonColors.ButtonUnderline = Color.Transparent;
            sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = red;

            // Fills the instance created at the top of the constructor. Running after buttonColors
            // is complete, it copies that set and then recolors the resting, hover, checked and
            // pressed text to labelRed.
            formCaptionButtonColors.ReadFrom(buttonColors);
            formCaptionButtonColors.ButtonCheckedTextColor = formCaptionButtonColors.ButtonTextColor = formCaptionButtonColors.ButtonHoverTextColor = formCaptionButtonColors.ButtonPressedTextColor = labelRed;

            // Selected and pressed menu items share a red background with white text, and their
            // images and expand arrows are inverted to match. Resting items are not inverted.
            MenuColors.MenuBackColor = Color.White;
            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;
            MenuColors.MenuItemPressedBackColor = red;
            MenuColors.MenuItemSelectedBackColor = red;
            MenuColors.MenuItemTextColor = softBlack;
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = softWhite;

            // Every assignment above runs before InheritColors. The option selector edits below
            // run after it, so if InheritColors writes those members, the values set below are the
            // ones that remain.
            InheritColors();

            // Hover, checked and pressed share a border of (227, 157, 157) and a gray3 background.
            optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor = optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(227, 157, 157);
            optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = gray3;

            CategoryTabUnreadCountBadgeForeground = softBlack;

            // The renderer is built from menuColors after the menu setup and InheritColors have
            // run. The earlier menu assignments go through the MenuColors property instead.
            renderer = new ThemeToolStripRenderer(menuColors);

            AIChatSuggestionBackground = Color.White;
            // The value is read from ToolStripColors.ButtonColors after InheritColors, so it
            // reflects whatever that set holds at this point. Moving this line above InheritColors
            // could give a different color.
            AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Runs last so that every assignment in the constructor has happened before it. It
            // compares this theme with DefaultColorTheme.Instance, so any new color must be set
            // above this call.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
