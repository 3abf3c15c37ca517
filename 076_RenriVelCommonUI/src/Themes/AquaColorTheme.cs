/*
 * Builds a complete colour theme inside its constructor: it defines a small palette of local
 * colours, then sets each screen area's colour, radius and flag properties of
 * StandardSerializableColorTheme from that palette or from literal RGB values. Several colour
 * groups are built by calling ReadFrom on a group that is already filled, then overriding a few
 * entries, so each source group must be complete before it is read. Some assignments also read
 * theme properties set a few statements earlier, such as DarkLine, LightLine and FormBackground.
 * After InheritColors, a few option-selector entries are overridden, the menu renderer is created,
 * and CheckAllColorsAssigned runs last against DefaultColorTheme.Instance.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Declares no members besides the constructor, so the theme consists only of the values set
    /// there on top of the base class.
    /// </summary>
    public class AquaColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// base() runs before the body, so each assignment below replaces any value the base
        /// constructor gave that property. Properties not named here keep their base value unless
        /// InheritColors or the later calls change them.
        /// </summary>
        public AquaColorTheme() : base()
        {
            // The caption button group is created and handed to FormCaptionButtonColors at once.
            // Its entries are filled in only near the end, through this local, by
            // ReadFrom(buttonColors) and the text-colour assignment after it, because buttonColors
            // is not set up until then.
            ToolStripColors.CustomButtonColors customFormCaptionButtonColors = new ToolStripColors.CustomButtonColors();
            FormCaptionButtonColors = customFormCaptionButtonColors;

            // Palette locals reused throughout. focusColor, sectionHeaderFontColorColor and
            // sectionHeaderFontColorHoverColor all hold RGB (38, 120, 112), but they are separate
            // variables, so changing one recolours only the properties assigned from it.
            // Color.FromArgb with three arguments gives alpha 255, so every palette colour is
            // opaque.
            Color darkFontColor = Color.FromArgb(40, 40, 40);
            Color backgroundColor = Color.FromArgb(235, 235, 235);
            Color linkColor = Color.FromArgb(0, 118, 247);
            // borderColor (192, 246, 241) also serves as the form, main-form and tree background
            // below, so it is a fill colour as well as an edge colour.
            // calendarColors.WorkingHoursBackground repeats the same RGB as a literal and will not
            // follow a change here.
            Color borderColor = Color.FromArgb(192, 246, 241);
            Color lightBackgroundColor = Color.FromArgb(211, 246, 243);
            Color hoverColor = Color.FromArgb(118, 214, 204);
            Color focusColor = Color.FromArgb(38, 120, 112);
            Color sectionHeaderFontColorColor = Color.FromArgb(38, 120, 112);
            Color inactiveColor = Color.FromArgb(194, 217, 214);
            Color sectionHeaderFontColorHoverColor = Color.FromArgb(38, 120, 112);
            Color selectableFontColor = Color.FromArgb(47, 147, 137);

            // This is the general radius. The chat send button and category corners get their own
            // radii further down.
            RoundedCornersRadius = 8;

            // FormBackground is read back later by ChatMessageMenuBackground, the sidebar grid
            // backgrounds and CalendarTasksHeaderBackground. Those follow it only as long as they
            // stay after this assignment.
            FormBackground = borderColor;
            FormForeground = darkFontColor;
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
            FormHeader = Color.Transparent;
            SendMailFormBackground = borderColor;
            ReadMailFormBackground = borderColor;

            // Chained assignment: MainFormBackgroundEnd gets borderColor, and Start then gets the
            // same value.
            MainFormBackgroundStart = MainFormBackgroundEnd = borderColor;
            MainFormHeader = Color.Transparent;
            MainFormInformationBarBackground = borderColor;

            TextBoxBackground = Color.White;
            TextBoxForeground = darkFontColor;

            Link = linkColor;
            BorderLine = Color.FromArgb(56, 174, 180);
            // DarkLine and LightLine both hold RGB (167, 227, 223). They must be set before the
            // statements that read them: UnfocusedInputControlBorder, MailHeaderConversationLine,
            // ChatDateSeparatorLine, GridHeaderBorder, the business card border and the account
            // wizard box borders.
            DarkLine = Color.FromArgb(167, 227, 223);
            LightLine = Color.FromArgb(167, 227, 223);
            FocusedInputControlBorder = focusColor;
            UnfocusedInputControlBorder = DarkLine;
            SpinningWheelForeground = focusColor;
            MessagesUnreadMarkerColor = focusColor;
            MainFormGridSnoozeFontColor = focusColor;
            AntiphishingBarBackground = Color.White;

            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            // RGB (221, 248, 246) recurs for attachment and contact-chip backgrounds. These are
            // separate literals, not linked to this one.
            GroupHeaderBackground = Color.FromArgb(221, 248, 246);
            GroupHeaderForeground = sectionHeaderFontColorColor;
            // MessagesMultilineThirdLineColor is read again for
            // dataGridColors.FolderNameRSVPBorderColor. The first-line, second-line and time
            // colours are copied to the sidebar grid lines, so those follow whatever is set here.
            MessagesMultilineFirstLineColor = darkFontColor;
            MessagesMultilineSecondLineColor = sectionHeaderFontColorHoverColor;
            MessagesMultilineThirdLineColor = Color.FromArgb(120, 120, 120);
            MessagesMultilineTimeColor = sectionHeaderFontColorColor;
            MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(225, 254, 250);
            SearchBoxActiveBorderColor = focusColor;
            MessagePanelBackground = lightBackgroundColor;

            MailLink = linkColor;
            MailHeaderBackground = borderColor;
            MailHeaderLink = linkColor;
            MailSubject = darkFontColor;
            MailHeaderForeground = sectionHeaderFontColorColor;
            MailBackground = lightBackgroundColor;
            MailHeaderConversationLine = LightLine;
            // The conversation-count badge is focusColor with white text and reverses on hover,
            // showing lightBackgroundColor behind focusColor text.
            MailHeaderConversationCountBackground = focusColor;
            MailHeaderConversationCountBackgroundHover = lightBackgroundColor;
            MailHeaderConversationCountForeground = Color.White;
            MailHeaderConversationCountForegroundHover = focusColor;
            ChatMessageSendButtonCornerRadius = 8;
            ChatDateSeparatorLine = LightLine;
            // The date separator copies the badge colours by reading the properties just set
            // above, so it must stay after them.
            ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
            ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
            ChatSelectedMessageBackColor = inactiveColor;

            ChatMessageMenuBackground = FormBackground;

            // dataGridHeaderColors, dataGridColors, treeViewColors, calendarColors and the button
            // groups are written member by member rather than replaced.
            dataGridHeaderColors.GridHeaderBorder = LightLine;
            // Each header state sets Start, Middle and End to one colour: borderColor at rest,
            // hoverColor when hovered and (97, 211, 198) when pressed. The pressed value is also
            // used for checked and pressed buttons.
            dataGridHeaderColors.GridHeaderStart = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderEnd = borderColor;
            dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredEnd = hoverColor;
            dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(97, 211, 198);
            dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = linkColor;
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = sectionHeaderFontColorHoverColor;

            // This Background value, RGB (194, 240, 236), is read back by the group backgrounds
            // below. The sidebar copy then replaces its own Background with FormBackground.
            dataGridColors.Background = Color.FromArgb(194, 240, 236);
            dataGridColors.FontColor = darkFontColor;
            dataGridColors.OddItemBackground = Color.FromArgb(241, 255, 254);
            // Selected rows use selectableFontColor (47, 147, 137) as the fill with white text
            // from SelectedItemFontColor. Focused rows use focusColor, and inactive selections use
            // inactiveColor. Sub-items and groups repeat the same three-way split.
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = selectableFontColor;
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = inactiveColor;
            dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = focusColor;
            dataGridColors.SelectedItemFontColor = Color.White;
            dataGridColors.GridColor = borderColor;
            dataGridColors.SelectedItemBorder = Color.FromArgb(198, 226, 255);
            dataGridColors.DisabledItemBorder = Color.Transparent;
            dataGridColors.UseRoundedCornersForDatagridSelection = false;
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(134, 220, 211);
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = selectableFontColor;
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = focusColor;
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = inactiveColor;
            MainFormGridConversationCountBackground = Color.FromArgb(0, 112, 117);
            MainFormGridConversationCountForeground = Color.White;
            MainFormGridHeaderImageTintColor = MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

            dataGridColors.AddItemLineColor = focusColor;
            dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

            // Groups take the grid Background as it stands at this point, (194, 240, 236). A later
            // change to dataGridColors.Background would not reach them.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
            dataGridColors.GroupsForeground = sectionHeaderFontColorColor;
            dataGridColors.GroupsBorder = focusColor;
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = selectableFontColor;
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = focusColor;
            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);
            dataGridColors.FolderNameRSVPBorderColor = MessagesMultilineThirdLineColor;

            // The sidebar grid colours start from dataGridColors via ReadFrom, which is why this
            // comes after every dataGridColors entry above. Background and both group backgrounds
            // are then replaced by FormBackground, which is borderColor.
            DataGridColors.CustomDataGridColors customSidebarDataGridColors = new DataGridColors.CustomDataGridColors();
            customSidebarDataGridColors.ReadFrom(dataGridColors);
            customSidebarDataGridColors.Background = customSidebarDataGridColors.GroupsBackgroundStart = customSidebarDataGridColors.GroupsBackgroundEnd = FormBackground;
            // Both SidebarDataGridColors and DataGridColors receive customSidebarDataGridColors.
            // As a result, DataGridColors carries the FormBackground background, not the (194,
            // 240, 236) written to dataGridColors.
            SidebarDataGridColors = this.DataGridColors = customSidebarDataGridColors;
            SidebarMinimizedBackgroundStart = SidebarMinimizedBackgroundEnd = borderColor;
            SidebarMaximizedBackgroundStart = Color.Transparent;
            SidebarMaximizedBackgroundEnd = Color.Transparent;
            SidebarContactDetailsCaptionForeground = darkFontColor;
            SidebarBoxHeaderFontColor = sectionHeaderFontColorHoverColor;
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = sectionHeaderFontColorColor;
            SidebarBoxSettingsIconColor = Color.FromArgb(85, 153, 145);
            SidebarBoxHeaderFontSizeFactor = 0;
            // Sidebar grid text colours read the message-list properties set earlier, so they must
            // remain after those.
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
            SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
            SidebarGridTimeColor = MessagesMultilineTimeColor;

            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.FromArgb(160, 160, 160);
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            treeViewColors.Background = borderColor;
            treeViewColors.FirstLevelForeground = sectionHeaderFontColorColor;
            treeViewColors.Foreground = darkFontColor;
            treeViewColors.SelectedInactiveItemForeground = darkFontColor;
            treeViewColors.SelectedItemForeground = Color.White;
            // Active tree selection uses focusColor with white text and white images. Inactive
            // selection uses inactiveColor with dark text and header-coloured images. Both
            // selection borders are transparent, and rounded selection corners are off.
            treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd = focusColor;
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = inactiveColor;
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.NodeShowMoreForeground = linkColor;
            treeViewColors.UseRoundedCornersForSelection = false;
            treeViewColors.ItemImageColor = sectionHeaderFontColorColor;
            treeViewColors.SelectedItemImageColor = Color.White;
            treeViewColors.SelectedInactiveItemImageColor = sectionHeaderFontColorColor;

            // Unread counts have transparent backgrounds, so the count is marked by its text
            // colour: linkColor normally and (220, 20, 60) for warnings. AccountWarning repeats
            // that warning colour.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = linkColor;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;

            // Chained assignments give list attachments and message-detail attachments the same
            // radius, fills and borders, so one value change covers both.
            AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
            CategoryCornerRadius = 4;

            AttachmentBackground = MessageDetailAttachmentBackground = Color.FromArgb(221, 248, 246);
            AttachmentsInactiveArrows = hoverColor;
            AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(167, 227, 223);
            // The selected attachment border and fill are both focusColor, with white text.
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = focusColor;
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = focusColor;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;

            // Contact chips mirror attachments: the same (221, 248, 246) fill and (167, 227, 223)
            // border, with focusColor and white text when selected.
            TextBoxContactForeground = darkFontColor;
            TextBoxContactBackground = Color.FromArgb(221, 248, 246);
            TextBoxContactBorder = Color.FromArgb(167, 227, 223);
            TextBoxSelectedContactForeground = Color.White;
            TextBoxSelectedContactBackground = focusColor;
            TextBoxSelectedContactBorder = focusColor;

            // Notification window colours are literals or darkFontColor and take nothing from the
            // palette, so palette changes leave this window unchanged.
            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowHeaderForeground = darkFontColor;
            NotificationWindowForeground = darkFontColor;
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;

            // Most calendar areas share lightBackgroundColor (211, 246, 243). Working hours use
            // (192, 246, 241), and the selected day uses (188, 231, 226).
            calendarColors.MainNavigationBackground = lightBackgroundColor;
            calendarColors.AllDayBackground = lightBackgroundColor;
            calendarColors.AllDayFontColor = sectionHeaderFontColorColor;
            calendarColors.HeaderBackgroundStart = calendarColors.HeaderBackgroundEnd = lightBackgroundColor;
            calendarColors.HoursBackground = lightBackgroundColor;
            calendarColors.HoursFontColor = sectionHeaderFontColorColor;
            calendarColors.TodayHeaderBackgroundStart = calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(132, 235, 224);
            calendarColors.MonthViewTodayBorder = focusColor;
            calendarColors.HeaderFontColor = darkFontColor;
            calendarColors.TodayHeaderFontColor = darkFontColor;
            calendarColors.SubheaderBackground = lightBackgroundColor;
            calendarColors.Background = lightBackgroundColor;
            calendarColors.WorkingHoursBackground = Color.FromArgb(192, 246, 241);
            calendarColors.NonWorkingHoursBackground = lightBackgroundColor;
            calendarColors.SelectedDayBackground = Color.FromArgb(188, 231, 226);
            calendarColors.GridLightLine = Color.FromArgb(184, 235, 231);
            // Chained assignment gives the very light, dark and strong grid lines one colour,
            // matching DarkLine and LightLine in RGB but as a separate literal.
            calendarColors.GridVeryLightLine = calendarColors.GridDarkLine = calendarColors.GridStrongLine = Color.FromArgb(167, 227, 223);
            calendarColors.MonthViewDayHeaderFontColor = darkFontColor;
            calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(116, 202, 194);
            calendarColors.MonthViewDayHeaderStart = calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
            calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(116, 202, 194);
            calendarColors.HeaderBorder = Color.FromArgb(167, 227, 223);
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            calendarColors.EvenMonthBackground = lightBackgroundColor;
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.RenderEventBorders = true;
            calendarColors.HeaderTodayCircleFontColor = Color.White;
            calendarColors.HeaderTodayCircleColor = sectionHeaderFontColorColor;
            calendarColors.TodayLinkColor = linkColor;
            calendarColors.MoreEventsLinkColor = linkColor;
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;
            calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

            // Reads FormBackground, so the task header follows the form background set at the top.
            CalendarTasksHeaderBackground = FormBackground;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            DateSelectorForeground = darkFontColor;
            DateSelectorInactiveForeground = Color.FromArgb(54, 143, 134);
            // The selection border and both background ends share (132, 235, 224), the same
            // literal as the today header.
            DateSelectorSelectionBorder = DateSelectorSelectionBackgroundStart = DateSelectorSelectionBackgroundEnd = Color.FromArgb(132, 235, 224);
            UseRoundedCornersForDateSelector = true;

            ContactsSelectorBackground = lightBackgroundColor;
            ContactsSelectorForeground = sectionHeaderFontColorColor;
            ContactsSelectorItemBackground = lightBackgroundColor;
            ContactsSelectorItemForeground = sectionHeaderFontColorColor;

            // businessCardsColors must be complete at this point, because both CardsColors and
            // wizardCardsColors are derived from it by ReadFrom just below.
            businessCardsColors.CardsBorder = LightLine;
            businessCardsColors.CardsForeground = darkFontColor;
            businessCardsColors.CardsSelectedBorder = Color.FromArgb(122, 189, 182);
            businessCardsColors.CardsSelectedBackground = hoverColor;
            businessCardsColors.CardsSelectedInactiveBackground = borderColor;
            businessCardsColors.Background = lightBackgroundColor;
            businessCardsColors.CardsBackground = lightBackgroundColor;
            businessCardsColors.CardsHorizontalLine = Color.Transparent;

            // CardsColors starts from the business card colours, and only the card border is then
            // made transparent. Every other entry keeps what ReadFrom gives it.
            ItemCardsColors.CustomItemCardsColors customCardsColors = new ItemCardsColors.CustomItemCardsColors();
            customCardsColors.ReadFrom(businessCardsColors);
            customCardsColors.CardsBorder = Color.Transparent;
            CardsColors = customCardsColors;

            AccountWizardBoxBorderExpanded = LightLine;
            AccountWizardBoxHeaderExpanded = Color.Transparent;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxHeaderCollapsed = Color.Transparent;
            AccountWizardBoxSpacing = 8;
            AccountWizardBoxBackground = Color.Transparent;

            // wizardCardsColors also reads businessCardsColors. It then makes the border
            // transparent, sets both selected backgrounds to (163, 238, 230) and takes Background
            // from AccountWizardBoxHeaderExpanded, which was set to Transparent just above.
            wizardCardsColors.ReadFrom(businessCardsColors);
            wizardCardsColors.CardsBorder = Color.Transparent;
            wizardCardsColors.CardsSelectedBackground = Color.FromArgb(163, 238, 230);
            wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(163, 238, 230);
            wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
            wizardCardsColors.CardsBackground = Color.Transparent;

            WidgetHeaderStart = Color.FromArgb(248, 248, 248);
            WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
            WidgetHeaderFontColorDark = darkFontColor;
            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
            WidgetBackgroundStart = Color.White;
            WidgetBackgroundEnd = Color.White;
            WidgetBorder = Color.FromArgb(204, 207, 207);

            // The infinite progress bar reverses the usual pairing: a light grey (211, 211, 211)
            // moving part over a focusColor background.
            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            ProgressBarInfiniteProgressBackground = focusColor;
            ProgressBarProgress = Color.FromArgb(255, 148, 0);
            ScrollbarThumb = Color.FromArgb(211, 211, 211);
            ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

            TabPageForeColor = darkFontColor;
            TabPageBackColor = borderColor;
            // Inactive tabs use dark text on borderColor, active tabs use header-coloured text
            // with a matching underline, and hovered tabs use lightBackgroundColor.
            tabColors.TabInactiveForeColor = darkFontColor;
            tabColors.TabInactiveBackColor = borderColor;
            tabColors.TabBackColor = borderColor;
            tabColors.TabForeColor = sectionHeaderFontColorColor;
            tabColors.TabHoverBackColor = lightBackgroundColor;
            tabColors.TabHoverForeColor = darkFontColor;
            tabColors.TabUnderlineColor = sectionHeaderFontColorColor;
            tabColors.TabSpace = 6;

            Label = Color.FromArgb(54, 143, 134);

            // buttonColors is the base for the highlighted, underlined, non-tool-strip and caption
            // button groups. Each of those calls ReadFrom on it, so every entry here must be set
            // before those calls. All borders are transparent, so states differ by fill:
            // hoverColor on hover, (97, 211, 198) when checked or pressed, and transparent when
            // disabled, with (128, 128, 128) text.
            buttonColors.ButtonBackColor = Color.Transparent;
            buttonColors.ButtonTextColor = darkFontColor;
            buttonColors.ButtonHoverBackColor = hoverColor;
            buttonColors.ButtonHoverTextColor = darkFontColor;
            buttonColors.ButtonBorderColor = Color.Transparent;
            buttonColors.ButtonBorderHoverColor = Color.Transparent;
            buttonColors.ButtonBorderCheckedColor = Color.Transparent;
            buttonColors.ButtonBorderPressedColor = Color.Transparent;
            buttonColors.ButtonBorderDisabledColor = Color.Transparent;
            buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonCheckedBackColor = Color.FromArgb(97, 211, 198);
            buttonColors.ButtonCheckedTextColor = darkFontColor;
            buttonColors.ButtonPressedBackColor = Color.FromArgb(97, 211, 198);
            buttonColors.ButtonPressedTextColor = darkFontColor;
            buttonColors.ButtonDisabledBackColor = Color.Transparent;
            buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            // Image and arrow inversion stay off in every state for plain buttons. The derived
            // groups turn some of them on.
            buttonColors.ButtonInvertImage = false;
            buttonColors.ButtonCheckedInvertImage = false;
            buttonColors.ButtonPressedInvertImage = false;
            buttonColors.ButtonHoverInvertImage = false;
            buttonColors.ButtonInvertDropDownArrow = false;
            buttonColors.ButtonCheckedInvertDropDownArrow = false;
            buttonColors.ButtonPressedInvertDropDownArrow = false;
            buttonColors.ButtonHoverInvertDropDownArrow = false;

            // Highlighted buttons start from buttonColors and darken by state: focusColor (38,
            // 120, 112) at rest, (31, 109, 101) on hover and (21, 90, 83) when pressed, all with
            // white text. The checked state is not reassigned here, so it keeps the values
            // ReadFrom gives it.
            highlightedButtonColors.ReadFrom(buttonColors);
            highlightedButtonColors.ButtonBackColor = focusColor;
            highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(31, 109, 101);
            highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(21, 90, 83);
            highlightedButtonColors.ButtonTextColor = Color.White;
            highlightedButtonColors.ButtonHoverTextColor = Color.White;
            highlightedButtonColors.ButtonPressedTextColor = Color.White;
            // All four split-line colours, including the resting one, become borderColor.
            highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor = highlightedButtonColors.ButtonDropDownSplitLineColor = borderColor;
            highlightedButtonColors.ButtonDisabledBackColor = backgroundColor;
            // Inversion is switched on for rest, hover and pressed images and arrows.
            // ButtonCheckedInvertImage and ButtonCheckedInvertDropDownArrow are not set here, so
            // they keep what ReadFrom gives them.
            highlightedButtonColors.ButtonInvertImage = true;
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

            ((ToolStripColors.CustomButtonColors)underlinedButtonColors).ReadFrom(buttonColors);
            // ReadFrom above is reached through a cast to ToolStripColors.CustomButtonColors; if
            // underlinedButtonColors held another type, the cast would throw InvalidCastException
            // and the constructor would fail. Here every fill and split line is transparent, so
            // state shows only as focusColor text and a focusColor underline for hover, pressed
            // and checked. The resting underline is transparent.
            underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor = underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = underlinedButtonColors.ButtonDropDownSplitLinePressedColor = underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
            underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor = focusColor;
            underlinedButtonColors.ButtonUnderline = Color.Transparent;
            underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = focusColor;
            underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage = underlinedButtonColors.ButtonCheckedInvertImage = true;

            toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

            // Non-tool-strip buttons start from buttonColors but get a solid fill: (118, 214, 204)
            // at rest, (106, 203, 193) on hover and (93, 179, 170) when pressed, with
            // backgroundColor when disabled. The resting fill has the same RGB as hoverColor but
            // is a separate literal.
            nonToolStripButtonColors.ReadFrom(buttonColors);
            nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(106, 203, 193);
            nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(93, 179, 170);
            nonToolStripButtonColors.ButtonHoverTextColor = darkFontColor;
            nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(118, 214, 204);
            nonToolStripButtonColors.ButtonTextColor = darkFontColor;
            nonToolStripButtonColors.ButtonDisabledBackColor = backgroundColor;
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

            // This copies highlightedButtonColors, so it must run after that group is finished.
            // Only the disabled fill is then set, to backgroundColor, which the highlighted group
            // already holds from its own assignment above.
            nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = backgroundColor;

            // Sidebar buttons are set entry by entry, without ReadFrom. Hover and checked share
            // focusColor with white text, while pressed uses backgroundColor (235, 235, 235) with
            // dark text. Images invert in every state, and arrows invert in all states but hover.
            // Underlines appear only on hover, pressed or checked, in (16, 74, 68).
            sidebarButtonColors.ButtonBackColor = Color.Transparent;
            sidebarButtonColors.ButtonTextColor = darkFontColor;
            sidebarButtonColors.ButtonHoverBackColor = focusColor;
            sidebarButtonColors.ButtonHoverTextColor = Color.White;
            sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = focusColor;
            sidebarButtonColors.ButtonCheckedTextColor = Color.White;
            sidebarButtonColors.ButtonPressedBackColor = backgroundColor;
            sidebarButtonColors.ButtonPressedTextColor = darkFontColor;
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
            sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = Color.FromArgb(16, 74, 68);

            // Fills the caption button group created at the top. All four text states become
            // sectionHeaderFontColorColor, while fills and borders keep what ReadFrom gives them
            // from buttonColors.
            customFormCaptionButtonColors.ReadFrom(buttonColors);
            customFormCaptionButtonColors.ButtonCheckedTextColor = customFormCaptionButtonColors.ButtonTextColor = customFormCaptionButtonColors.ButtonHoverTextColor = customFormCaptionButtonColors.ButtonPressedTextColor = sectionHeaderFontColorColor;

            // Selected and pressed menu items get focusColor with white text, an inverted image
            // and an inverted expand arrow. At rest nothing is inverted. The separator uses
            // backgroundColor.
            MenuColors.MenuBackColor = Color.White;
            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;
            MenuColors.MenuItemPressedBackColor = focusColor;
            MenuColors.MenuItemSelectedBackColor = focusColor;
            MenuColors.MenuItemTextColor = darkFontColor;
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = backgroundColor;

            // InheritColors runs after all the assignments above and before the ones below. The
            // two option-selector assignments that follow override whatever it leaves in those
            // entries, so any entry that must win over it belongs after this call.
            InheritColors();

            // Option-selector hover, checked and pressed states share one border (122, 189, 182)
            // and one fill (163, 238, 230). These are the same literals used for the selected
            // business card border and the wizard card selection.
            optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor = optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(122, 189, 182);
            optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(163, 238, 230);

            CategoryTabUnreadCountBadgeForeground = linkColor;

            // The renderer is built from menuColors after the menu settings and InheritColors
            // above.
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

            // AI suggestion dialog colors
            AIChatSuggestionBackground = Color.White;
            // Reads this.ToolStripColors.ButtonColors.ButtonHoverBackColor after InheritColors, so
            // the suggestion hover fill takes that property's value near the end of setup rather
            // than a fixed palette colour.
            AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // Runs last, with DefaultColorTheme.Instance as the argument, after every assignment.
            // New theme settings belong above this call so that it sees them.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
