/*
 * Fills a green color theme in its constructor: it sets every color, corner radius and rendering
 * flag that the StandardSerializableColorTheme base exposes, using a small palette of local colors
 * declared first. Top-level properties come first; then nested color sets for grids, tree view,
 * calendar, cards, tabs, buttons and menus are filled. Several sets are derived with ReadFrom from
 * a set already filled above and then partly overridden, and many properties copy another property
 * that was set earlier, so the order of statements matters. The constructor ends by calling
 * InheritColors, building the menu renderer and calling CheckAllColorsAssigned against
 * DefaultColorTheme.Instance.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace RenriVel.Common.UI.Themes
{
#nullable enable
    /// <summary>
    /// Represents the standard green color theme.
    /// </summary>
    public class GreenColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        public GreenColorTheme()
        {
            // The form caption buttons receive this button-color set while it is still empty. Its
            // values are set near the end of the constructor, by ReadFrom(buttonColors) and a
            // text-color override, after buttonColors is complete. Moving that ReadFrom above the
            // buttonColors block would copy values that have not been set yet.
            RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors accountRepairLinkColors = new();
            FormCaptionButtonColors = accountRepairLinkColors;

            // The local palette below is reused throughout. A three-argument Color.FromArgb builds
            // an opaque color with alpha 255. Many later assignments repeat one of these RGB
            // triples as a literal instead of naming the variable. Those literals will not follow
            // if a palette entry is edited.
            Color darkGreenFont = Color.FromArgb(40, 40, 40);
            Color lightGreyBack = Color.FromArgb(235, 235, 235);
            Color hyperlink = Color.FromArgb(0, 118, 247);
            Color lightGreenBack = Color.FromArgb(191, 255, 208);
            Color veryLightGreen = Color.FromArgb(214, 255, 225);
            Color lightGreen = Color.FromArgb(138, 218, 160);
            Color mediumLightGreen = Color.FromArgb(125, 232, 155);
            Color darkGreen = Color.FromArgb(31, 120, 56);
            Color forestGreen = Color.FromArgb(38, 126, 63);
            // messageSubject is a second name for darkGreen, not a separate value, so it is used
            // wherever subject-style text should match the dark accent.
            Color messageSubject = darkGreen;
            Color mediumDarkGreen = Color.FromArgb(39, 153, 69);

            RoundedCornersRadius = 8;

            FormBackground = lightGreenBack;
            FormForeground = darkGreenFont;
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
            FormHeader = Color.Transparent;

            SendMailFormBackground = lightGreenBack;
            ReadMailFormBackground = lightGreenBack;

            // The chained assignment gives the start and end of the main form background the same
            // color, so any gradient between them is flat.
            MainFormBackgroundStart = MainFormBackgroundEnd = lightGreenBack;
            MainFormHeader = Color.Transparent;
            MainFormInformationBarBackground = lightGreenBack;

            TextBoxBackground = Color.White;
            TextBoxForeground = darkGreenFont;
            Link = hyperlink;
            // The three line colors share one literal. The same RGB triple appears again for
            // attachment borders, contact-box borders and the calendar header border, so those
            // must be edited together.
            BorderLine = Color.FromArgb(167, 230, 184);
            DarkLine = Color.FromArgb(167, 230, 184);
            LightLine = Color.FromArgb(167, 230, 184);
            FocusedInputControlBorder = darkGreen;
            // This reads the DarkLine property set a few statements above, so it must stay after
            // that assignment. Moving it earlier would copy whatever DarkLine held before.
            UnfocusedInputControlBorder = DarkLine;

            SpinningWheelForeground = darkGreen;
            MessagesUnreadMarkerColor = darkGreen;
            MainFormGridSnoozeFontColor = darkGreen;
            AntiphishingBarBackground = Color.White;
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;

            GroupHeaderBackground = Color.FromArgb(226, 255, 234);
            GroupHeaderForeground = forestGreen;
            MessagesMultilineFirstLineColor = darkGreenFont;
            MessagesMultilineSecondLineColor = messageSubject;
            MessagesMultilineThirdLineColor = Color.FromArgb(41, 130, 66);
            MessagesMultilineTimeColor = forestGreen;

            // The unread-message background has equal start and end colors, so it renders as a
            // single flat tint. UseMessagesUnreadColorsByDefault then turns these colors on
            // without any user setting.
            MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(192, 232, 203);
            UseMessagesUnreadColorsByDefault = true;

            SearchBoxActiveBorderColor = darkGreen;

            MessagePanelBackground = veryLightGreen;
            MailLink = hyperlink;
            MailHeaderBackground = lightGreenBack;
            MailHeaderLink = hyperlink;
            MailSubject = darkGreenFont;
            MailHeaderForeground = forestGreen;
            MailBackground = veryLightGreen;
            // This reuses LightLine, which was set earlier, so the conversation divider matches
            // the general light line color.
            MailHeaderConversationLine = LightLine;
            // The conversation counter swaps colors on hover: dark green with white text at rest,
            // then veryLightGreen with dark green text on hover.
            MailHeaderConversationCountBackground = darkGreen;
            MailHeaderConversationCountBackgroundHover = veryLightGreen;
            MailHeaderConversationCountForeground = Color.White;
            MailHeaderConversationCountForegroundHover = darkGreen;

            ChatMessageSendButtonCornerRadius = 8;
            ChatDateSeparatorLine = LightLine;
            // The chat date separator copies the conversation-count background and foreground,
            // which were set just above. These two lines depend on that earlier order.
            ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
            ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
            ChatSelectedMessageBackColor = lightGreen;
            // This copies FormBackground, set at the top of the constructor, so the chat message
            // menu matches the form.
            ChatMessageMenuBackground = FormBackground;

            dataGridHeaderColors.GridHeaderBorder = LightLine;
            // Every header state sets start, middle and end to one color, so each header gradient
            // is flat. The pressed literal equals the checked and pressed back color of the tool
            // strip buttons further down.
            dataGridHeaderColors.GridHeaderStart = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderEnd = lightGreenBack;
            dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredEnd = lightGreen;
            dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(117, 216, 143);
            dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
            // Sort and select header text uses the hyperlink color at rest and switches to
            // messageSubject (dark green) on hover.
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = hyperlink;
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = messageSubject;

            dataGridColors.Background = veryLightGreen;
            dataGridColors.FontColor = darkGreenFont;
            dataGridColors.OddItemBackground = Color.FromArgb(185, 247, 201);
            // Selected rows use mediumDarkGreen. Focused rows use the darker darkGreen. Selection
            // in an inactive grid falls back to lightGreen, and all three are flat because start
            // equals end.
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = mediumDarkGreen;
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = lightGreen;
            dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = darkGreen;
            dataGridColors.SelectedItemFontColor = Color.White;
            dataGridColors.GridColor = lightGreenBack;
            // Setting the selected and disabled item borders to the grid background makes those
            // borders blend into the background. This works only because Background was assigned
            // above.
            dataGridColors.SelectedItemBorder = dataGridColors.Background;
            dataGridColors.DisabledItemBorder = dataGridColors.Background;
            dataGridColors.UseRoundedCornersForDatagridSelection = false;

            // Sub-items follow the same pattern as top-level rows: one base tint, then
            // mediumDarkGreen for selected, darkGreen for focused and lightGreen for inactive,
            // each with start equal to end.
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(146, 218, 167);
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = mediumDarkGreen;
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = darkGreen;
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = lightGreen;

            MainFormGridConversationCountBackground = darkGreen;
            MainFormGridConversationCountForeground = Color.White;
            MainFormGridHeaderImageTintColor = MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

            dataGridColors.AddItemLineColor = darkGreen;
            dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

            // Group rows take their background from dataGridColors.Background, which was set
            // above, so group headers blend with ordinary rows.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
            dataGridColors.GroupsForeground = forestGreen;
            dataGridColors.GroupsBorder = LightLine;
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = mediumDarkGreen;
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = darkGreen;
            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);
            // This copies MessagesMultilineThirdLineColor, so it depends on that property having
            // been set earlier in the constructor.
            dataGridColors.FolderNameRSVPBorderColor = MessagesMultilineThirdLineColor;

            // A second grid color set is built from the finished dataGridColors. ReadFrom is
            // called only after every dataGridColors assignment above. Then its background and
            // group backgrounds are replaced with FormBackground.
            RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors sidebarDataGridColors = new();

            sidebarDataGridColors.ReadFrom(dataGridColors);
            sidebarDataGridColors.Background = sidebarDataGridColors.GroupsBackgroundStart = sidebarDataGridColors.GroupsBackgroundEnd = FormBackground;

            // Both SidebarDataGridColors and DataGridColors receive this derived set, not
            // dataGridColors itself.
            SidebarDataGridColors = DataGridColors = sidebarDataGridColors;

            SidebarMinimizedBackgroundStart = SidebarMinimizedBackgroundEnd = lightGreenBack;

            // The maximized sidebar and the expanded box headers use Color.Transparent at both
            // ends, so whatever is behind them shows through.
            SidebarMaximizedBackgroundStart = Color.Transparent;
            SidebarMaximizedBackgroundEnd = Color.Transparent;

            SidebarContactDetailsCaptionForeground = darkGreenFont;

            SidebarBoxHeaderFontColor = messageSubject;
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = forestGreen;
            SidebarBoxSettingsIconColor = Color.FromArgb(43, 165, 75);
            SidebarBoxHeaderFontSizeFactor = 0;

            // The sidebar grid text reuses the three message-list colors set earlier, so both
            // lists show text the same way. These lines must stay below those assignments.
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
            SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
            SidebarGridTimeColor = MessagesMultilineTimeColor;

            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.FromArgb(160, 160, 160);
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            // The tree view pairs each selection state with a matching image color. A darkGreen
            // selection gets white text and a white image. An inactive lightGreen selection keeps
            // darkGreenFont text and a forestGreen image.
            treeViewColors.Background = lightGreenBack;
            treeViewColors.FirstLevelForeground = forestGreen;
            treeViewColors.Foreground = darkGreenFont;
            treeViewColors.SelectedInactiveItemForeground = darkGreenFont;
            treeViewColors.SelectedItemForeground = Color.White;
            treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd = darkGreen;
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = lightGreen;
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.NodeShowMoreForeground = hyperlink;
            treeViewColors.UseRoundedCornersForSelection = false;
            treeViewColors.ItemImageColor = forestGreen;
            treeViewColors.SelectedItemImageColor = Color.White;
            treeViewColors.SelectedInactiveItemImageColor = forestGreen;

            // The unread counters have transparent backgrounds and are shown only by their
            // foreground color. The warning counter and AccountWarning share one literal.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = messageSubject;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;

            // Attachments in the list and in the message detail are set together through chained
            // assignments, so both places always get the same radius, background, border and
            // selected colors.
            AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
            CategoryCornerRadius = 4;

            AttachmentBackground = MessageDetailAttachmentBackground = Color.FromArgb(226, 255, 234);
            AttachmentsInactiveArrows = lightGreen;
            AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(167, 230, 184);
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = darkGreen;
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = darkGreen;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;

            //text box contacts
            TextBoxContactForeground = darkGreenFont;
            TextBoxContactBackground = Color.FromArgb(226, 255, 234);
            TextBoxContactBorder = Color.FromArgb(167, 230, 184);
            TextBoxSelectedContactForeground = Color.White;
            TextBoxSelectedContactBackground = darkGreen;
            TextBoxSelectedContactBorder = darkGreen;

            // The notification window header uses literal colors that are not taken from the green
            // palette, unlike most of the theme.
            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);

            NotificationWindowHeaderForeground = darkGreenFont;
            NotificationWindowForeground = darkGreenFont;
            // The notification background start and end are both white, so the gradient angle set
            // below has no visible effect while these two stay equal.
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            NotificationWindowBorder = Color.FromArgb(160, 160, 160);

            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;

            // Most calendar surfaces use veryLightGreen. Working hours, the selected day and the
            // grid lines get slightly different literals so they stand out from it.
            calendarColors.MainNavigationBackground = veryLightGreen;
            calendarColors.AllDayBackground = veryLightGreen;
            calendarColors.AllDayFontColor = forestGreen;
            calendarColors.HeaderBackgroundStart = calendarColors.HeaderBackgroundEnd = veryLightGreen;
            calendarColors.HoursBackground = veryLightGreen;
            calendarColors.HoursFontColor = forestGreen;
            // Today's header stands out from the other day headers by using mediumLightGreen
            // instead of veryLightGreen, again with start equal to end.
            calendarColors.TodayHeaderBackgroundStart = calendarColors.TodayHeaderBackgroundEnd = mediumLightGreen;
            calendarColors.MonthViewTodayBorder = darkGreen;
            calendarColors.HeaderFontColor = darkGreenFont;
            calendarColors.TodayHeaderFontColor = darkGreenFont;
            calendarColors.SubheaderBackground = veryLightGreen;
            calendarColors.Background = veryLightGreen;
            calendarColors.WorkingHoursBackground = Color.FromArgb(201, 252, 214);
            calendarColors.NonWorkingHoursBackground = veryLightGreen;
            calendarColors.SelectedDayBackground = Color.FromArgb(184, 249, 202);
            calendarColors.GridLightLine = Color.FromArgb(189, 244, 204);
            // Three grid line strengths share one color through a chained assignment.
            // GridLightLine alone keeps a separate literal.
            calendarColors.GridVeryLightLine = calendarColors.GridDarkLine = calendarColors.GridStrongLine = Color.FromArgb(178, 236, 194);
            calendarColors.MonthViewDayHeaderFontColor = darkGreenFont;
            calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(76, 187, 108);
            calendarColors.MonthViewDayHeaderStart = calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
            calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(76, 187, 108);
            calendarColors.HeaderBorder = Color.FromArgb(167, 230, 184);
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            calendarColors.EvenMonthBackground = veryLightGreen;
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.RenderEventBorders = true;
            calendarColors.HeaderTodayCircleFontColor = Color.White;
            calendarColors.HeaderTodayCircleColor = forestGreen;
            calendarColors.TodayLinkColor = hyperlink;
            calendarColors.MoreEventsLinkColor = hyperlink;
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;
            calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

            // This copies FormBackground, so the tasks header in the calendar matches the form.
            CalendarTasksHeaderBackground = FormBackground;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            DateSelectorForeground = darkGreenFont;
            DateSelectorInactiveForeground = Color.FromArgb(65, 164, 93);
            // This literal equals mediumLightGreen's RGB triple but does not reference the
            // variable, so editing mediumLightGreen leaves the date selector unchanged.
            DateSelectorSelectionBorder = DateSelectorSelectionBackgroundStart = DateSelectorSelectionBackgroundEnd = Color.FromArgb(125, 232, 155);
            UseRoundedCornersForDateSelector = true;

            ContactsSelectorBackground = veryLightGreen;
            ContactsSelectorForeground = forestGreen;
            ContactsSelectorItemBackground = lightGreen;
            // Selector items use veryLightGreen as text on a lightGreen background, which reverses
            // the selector's own tones.
            ContactsSelectorItemForeground = veryLightGreen;

            // businessCardsColors is the base for two more card sets below. Everything it should
            // pass on must be set before those ReadFrom calls.
            businessCardsColors.CardsBorder = LightLine;
            businessCardsColors.CardsForeground = darkGreenFont;
            businessCardsColors.CardsSelectedBorder = Color.FromArgb(118, 194, 139);
            businessCardsColors.CardsSelectedBackground = lightGreenBack;
            businessCardsColors.CardsSelectedInactiveBackground = lightGreen;
            businessCardsColors.Background = veryLightGreen;
            businessCardsColors.CardsBackground = veryLightGreen;
            businessCardsColors.CardsHorizontalLine = Color.Transparent;

            // cardsColors starts from the business card colors and differs only by having a
            // transparent border.
            RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors cardsColors = new();

            cardsColors.ReadFrom(businessCardsColors);
            cardsColors.CardsBorder = Color.Transparent;
            CardsColors = cardsColors;

            AccountWizardBoxBorderExpanded = LightLine;
            AccountWizardBoxHeaderExpanded = Color.Transparent;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxHeaderCollapsed = Color.Transparent;
            AccountWizardBoxSpacing = 8;
            AccountWizardBoxBackground = Color.Transparent;

            // The wizard cards also start from businessCardsColors. Their Background copies
            // AccountWizardBoxHeaderExpanded, set just above to Transparent, so that assignment
            // must come first.
            wizardCardsColors.ReadFrom(businessCardsColors);
            wizardCardsColors.CardsBorder = Color.Transparent;
            wizardCardsColors.CardsSelectedBackground = veryLightGreen;
            wizardCardsColors.CardsSelectedInactiveBackground = veryLightGreen;
            wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
            wizardCardsColors.CardsBackground = Color.Transparent;

            // Widget colors are neutral literals, not palette greens.
            WidgetHeaderStart = Color.FromArgb(248, 248, 248);
            WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
            WidgetHeaderFontColorDark = darkGreenFont;
            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
            WidgetBackgroundStart = Color.White;
            WidgetBackgroundEnd = Color.White;
            WidgetBorder = Color.FromArgb(204, 207, 207);

            // For infinite progress, the moving part is a light literal drawn over a darkGreen
            // background. Determinate progress uses its own literal.
            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            ProgressBarInfiniteProgressBackground = darkGreen;
            ProgressBarProgress = Color.FromArgb(255, 148, 0);

            ScrollbarThumb = Color.FromArgb(211, 211, 211);
            ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

            TabPageForeColor = darkGreenFont;
            TabPageBackColor = lightGreenBack;

            // Inactive tabs share the form's lightGreenBack. Hovered tabs lighten to
            // veryLightGreen. forestGreen serves both as the tab text and as the underline.
            tabColors.TabInactiveForeColor = darkGreenFont;
            tabColors.TabInactiveBackColor = lightGreenBack;

            tabColors.TabBackColor = lightGreenBack;

            tabColors.TabForeColor = forestGreen;
            tabColors.TabHoverBackColor = veryLightGreen;
            tabColors.TabHoverForeColor = darkGreenFont;
            tabColors.TabUnderlineColor = forestGreen;
            tabColors.TabSpace = 6;

            Label = Color.FromArgb(50, 153, 79);

            //Tool strip
            buttonColors.ButtonBackColor = Color.Transparent;
            buttonColors.ButtonTextColor = darkGreenFont;
            buttonColors.ButtonHoverBackColor = lightGreen;
            buttonColors.ButtonHoverTextColor = darkGreenFont;
            buttonColors.ButtonBorderColor = Color.Transparent;
            buttonColors.ButtonBorderHoverColor = Color.Transparent;
            buttonColors.ButtonBorderCheckedColor = Color.Transparent;
            buttonColors.ButtonBorderPressedColor = Color.Transparent;
            buttonColors.ButtonBorderDisabledColor = Color.Transparent;
            // Only the hover, checked and pressed split-line colors are set here. The resting
            // ButtonDropDownSplitLineColor is not assigned for buttonColors in this constructor.
            buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonCheckedBackColor = Color.FromArgb(117, 216, 143);
            buttonColors.ButtonCheckedTextColor = darkGreenFont;
            buttonColors.ButtonPressedBackColor = Color.FromArgb(117, 216, 143);
            buttonColors.ButtonPressedTextColor = darkGreenFont;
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

            // The highlighted set copies the finished buttonColors and then overrides the back and
            // text colors. Members not overridden keep the values from buttonColors, for example
            // the transparent borders and the grey disabled text.
            highlightedButtonColors.ReadFrom(buttonColors);
            highlightedButtonColors.ButtonBackColor = darkGreen;
            highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(25, 115, 50);
            highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(14, 88, 35);
            highlightedButtonColors.ButtonTextColor = Color.White;
            highlightedButtonColors.ButtonHoverTextColor = Color.White;
            highlightedButtonColors.ButtonPressedTextColor = Color.White;
            // This sets all four split-line colors, including the resting
            // ButtonDropDownSplitLineColor that buttonColors leaves unset.
            highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor = highlightedButtonColors.ButtonDropDownSplitLineColor = lightGreenBack;
            highlightedButtonColors.ButtonDisabledBackColor = lightGreyBack;

            // Images and drop-down arrows are inverted at rest, on hover and when pressed.
            // ButtonCheckedInvertImage and ButtonCheckedInvertDropDownArrow are not set here, so
            // they keep false from buttonColors.
            highlightedButtonColors.ButtonInvertImage = true;
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

            // underlinedColors is a local alias for the underlinedButtonColors field. The cast on
            // the next line makes the call bind to ReadFrom as declared on CustomButtonColors,
            // which takes the base button colors.
            RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors underlinedColors = underlinedButtonColors;

            ((RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)underlinedColors).ReadFrom(buttonColors);
            // Every background and split line is made transparent, so the state of an underlined
            // button shows only through its darkGreen text and underline on hover, press and
            // check. At rest the underline is transparent.
            underlinedColors.ButtonBackColor = underlinedColors.ButtonCheckedBackColor = underlinedColors.ButtonDisabledBackColor = underlinedColors.ButtonHoverBackColor = underlinedColors.ButtonPressedBackColor = Color.Transparent;
            underlinedColors.ButtonDropDownSplitLineHoverColor = underlinedColors.ButtonDropDownSplitLineCheckedColor = underlinedColors.ButtonDropDownSplitLinePressedColor = underlinedColors.ButtonDropDownSplitLineColor = Color.Transparent;
            underlinedColors.ButtonCheckedTextColor = underlinedColors.ButtonPressedTextColor = underlinedColors.ButtonHoverTextColor = darkGreen;
            underlinedColors.ButtonUnderline = Color.Transparent;
            underlinedColors.ButtonCheckedUnderline = underlinedColors.ButtonPressedUnderline = underlinedColors.ButtonHoverUnderline = darkGreen;
            underlinedColors.ButtonHoverInvertImage = underlinedColors.ButtonPressedInvertImage = underlinedColors.ButtonCheckedInvertImage = true;

            toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

            // Buttons outside tool strips start from buttonColors but get a filled lightGreen
            // resting background, whose literal equals lightGreen's triple. Hover and press use
            // darker literals, and images and arrows are inverted.
            nonToolStripButtonColors.ReadFrom(buttonColors);
            nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(122, 203, 144);
            nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(101, 170, 120);
            nonToolStripButtonColors.ButtonHoverTextColor = darkGreenFont;
            nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(138, 218, 160);
            nonToolStripButtonColors.ButtonTextColor = darkGreenFont;
            nonToolStripButtonColors.ButtonDisabledBackColor = lightGreyBack;
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

            // This must follow the highlighted-button block, because it copies
            // highlightedButtonColors. Only the disabled background is set again.
            nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = lightGreyBack;

            // The sidebar button set is filled field by field with no ReadFrom, so any member not
            // listed keeps its value from before this constructor ran. The split-line colors are
            // not listed.
            sidebarButtonColors.ButtonBackColor = Color.Transparent;
            sidebarButtonColors.ButtonTextColor = darkGreenFont;
            sidebarButtonColors.ButtonHoverBackColor = mediumLightGreen;
            sidebarButtonColors.ButtonHoverTextColor = darkGreen;
            sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = mediumLightGreen; //selected
            sidebarButtonColors.ButtonCheckedTextColor = darkGreen; //selected
            // This literal equals veryLightGreen's triple.
            sidebarButtonColors.ButtonPressedBackColor = Color.FromArgb(214, 255, 225);
            sidebarButtonColors.ButtonPressedTextColor = darkGreenFont;
            sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
            sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            sidebarButtonColors.ButtonInvertImage = true;
            sidebarButtonColors.ButtonCheckedInvertImage = true;
            sidebarButtonColors.ButtonPressedInvertImage = true;
            sidebarButtonColors.ButtonHoverInvertImage = true;
            sidebarButtonColors.ButtonInvertDropDownArrow = true;
            sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
            sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
            // This is the only invert flag in the sidebar set that stays false, so the drop-down
            // arrow is not inverted on hover while the image is.
            sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;
            sidebarButtonColors.ButtonUnderline = Color.Transparent;
            sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = Color.FromArgb(3, 70, 22);

            // This fills the set already assigned to FormCaptionButtonColors at the top of the
            // constructor. It copies buttonColors and then makes every text state forestGreen.
            accountRepairLinkColors.ReadFrom(buttonColors);
            accountRepairLinkColors.ButtonCheckedTextColor = accountRepairLinkColors.ButtonTextColor = accountRepairLinkColors.ButtonHoverTextColor = accountRepairLinkColors.ButtonPressedTextColor = forestGreen;

            // The menu highlights the pressed and selected items in darkGreen with white text. It
            // inverts images and expand arrows only in those two states.
            MenuColors.MenuBackColor = Color.White;
            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;
            MenuColors.MenuItemPressedBackColor = darkGreen;
            MenuColors.MenuItemSelectedBackColor = darkGreen;
            MenuColors.MenuItemTextColor = darkGreenFont;
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = lightGreyBack;

            // InheritColors runs after every assignment above. The option-selector, badge,
            // renderer and AI-chat settings that follow come after it.
            InheritColors();

            // Only the hover, checked and pressed states of the option selector are set here. They
            // share one border literal and the veryLightGreen background.
            optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor = optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(118, 194, 139);
            optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = veryLightGreen;

            CategoryTabUnreadCountBadgeForeground = messageSubject;
            CategoryTabUnreadCountBadgeBackground = CategoryTabRecentCountBadgeBackground = Color.FromArgb(237, 237, 237);

            // The renderer is built from the menuColors field at this point in the constructor.
            renderer = new RenriVel.Common.UI.Themes.ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

            AIChatSuggestionBackground = Color.White;
            // Color is a struct, so this copies the hover color that the tool strip buttons have
            // right now. Later changes to that button color do not carry over to the AI chat
            // suggestion.
            AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // This call comes last, after every assignment, and is passed
            // DefaultColorTheme.Instance. Any new color assignment belongs above it.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
