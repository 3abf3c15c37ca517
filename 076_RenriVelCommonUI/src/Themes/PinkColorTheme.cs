/*
 * Builds a pink colour theme by setting, inside one constructor, the colours, flags and sizes
 * exposed by the base theme. The areas covered run from the form frame and message list through
 * the calendar, cards, buttons and menus. A few locals declared first carry the shared palette,
 * and many later entries copy a value assigned earlier in the same constructor, so the order of
 * statements matters. Several nested colour sets (sidebar grid, wizard cards, underlined buttons)
 * are passed their source set through ReadFrom once that source set is filled. The constructor
 * then calls InheritColors, sets a few entries after it, builds the tool strip renderer and calls
 * CheckAllColorsAssigned with the default theme.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Declares no fields or members besides the constructor; every name assigned below without a
    /// local declaration comes from StandardSerializableColorTheme.
    /// </summary>
    public class PinkColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// All of the theme's work happens here as one straight sequence of assignments, with no
        /// branches and no input. An entry that reads another entry (DarkLine, LightLine,
        /// FormBackground, dataGridColors.Background and so on) gets whatever value that entry
        /// holds at that moment, so moving a block can change results.
        /// </summary>
        public PinkColorTheme()
        {
            // Shared palette. The three link shades keep red at 214 and step green 83 to 62 to 41
            // and blue 126 to 113 to 99, so weakLink is the lightest and strongLink the darkest.
            // highlightedButtonColors uses them in that order for rest, hover and checked or
            // pressed backgrounds.
            var background = Color.FromArgb(250, 231, 238);
            var weakLink = Color.FromArgb(214, 83, 126);
            var linkHover = Color.FromArgb(214, 62, 113);
            var strongLink = Color.FromArgb(214, 41, 99);
            // Despite its name, this dark value is used mostly for text, focus borders, underlines
            // and icons, not only for links.
            var weakLinkForeground = Color.FromArgb(77, 22, 108);
            // Used for selected-but-inactive backgrounds in the grid, its sub-items and the tree
            // view.
            var weakLight = Color.FromArgb(235, 229, 232);


            RoundedCornersRadius = 8;

            // The same background value is given to the form, both mail forms and both ends of the
            // main form background, so the main form shows one flat colour.
            FormBackground = background;
            FormForeground = Color.Black;
            FormCaptionButtonColors = buttonColors;
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
            FormHeader = Color.Transparent;
            SendMailFormBackground = background;
            ReadMailFormBackground = background;
            MainFormBackgroundStart = background;
            MainFormBackgroundEnd = background;
            MainFormHeader = Color.Transparent;
            // Link takes weakLinkForeground rather than weakLink, so plain links and mail header
            // links share the dark text colour.
            Link = weakLinkForeground;
            BorderLine = Color.FromArgb(250, 200, 218);
            DarkLine = Color.FromArgb(204, 204, 204);
            LightLine = Color.FromArgb(250, 200, 218);
            GroupHeaderBackground = Color.FromArgb(250, 205, 221);
            GroupHeaderForeground = Color.Black;
            MainFormInformationBarBackground = background;
            AntiphishingBarBackground = Color.White;
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            MessagesMultilineFirstLineColor = weakLinkForeground;
            MessagesMultilineSecondLineColor = Color.FromArgb(40, 40, 40);
            MessagesMultilineThirdLineColor = Color.FromArgb(80, 80, 80);
            MessagesMultilineTimeColor = Color.FromArgb(173, 105, 203);
            // The chained assignment stores one colour in both the start and end of the
            // unread-message background. Many Start/End pairs below are filled the same way, so
            // each pair carries a single colour.
            MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(247, 236, 240);
            UseMessagesUnreadColorsByDefault = true;
            SearchBoxActiveBorderColor = Color.FromArgb(255, 148, 0);
            MailHeaderBackground = Color.FromArgb(248, 248, 248);
            MailHeaderLink = weakLinkForeground;
            MailSubject = Color.Black;
            MailHeaderForeground = Color.FromArgb(109, 109, 109);
            FocusedInputControlBorder = weakLinkForeground;
            // Reads DarkLine after it was set above to (204,204,204); placing this line before
            // that assignment would pick up the earlier value instead.
            UnfocusedInputControlBorder = DarkLine;
            SpinningWheelForeground = weakLinkForeground;
            MessagesUnreadMarkerColor = weakLink;
            MainFormGridSnoozeFontColor = weakLinkForeground;
            TextBoxContactForeground = Color.Black;
            TextBoxContactBackground = background;
            TextBoxContactBorder = weakLink;
            ChatMessageSendButtonCornerRadius = 8;
            // These three read entries already in place. LightLine was set above to (250,200,218).
            // The two MailHeaderConversationCount entries are not assigned anywhere in this
            // constructor, so the separator takes whatever they hold at this point.
            ChatDateSeparatorLine = LightLine;
            ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
            ChatDateSeparatorForeground = MailHeaderConversationCountForeground;
            ChatSelectedMessageBackColor = Color.FromArgb(223, 205, 214);
            // FormBackground already holds background here, so the chat message menu matches the
            // form.
            ChatMessageMenuBackground = FormBackground;

            // The grid header uses one colour for start, middle and end in each state: White at
            // rest, (253,244,248) when hovered and (208,230,254) when pressed.
            dataGridHeaderColors.GridHeaderStart = Color.White;
            dataGridHeaderColors.GridHeaderMiddle = Color.White;
            dataGridHeaderColors.GridHeaderEnd = Color.White;
            dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(253, 244, 248);
            dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(253, 244, 248);
            dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(253, 244, 248);
            dataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(208, 230, 254);
            dataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
            dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
            dataGridHeaderColors.GridHeaderFontColor = weakLinkForeground;                        // text
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = strongLink;        // sort hover text
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = weakLinkForeground;                        // sort text
            dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = strongLink;        // select hover text
            dataGridHeaderColors.GridMultilineHeaderSelectFontColor = weakLinkForeground;                        // select text
            dataGridHeaderColors.GridHeaderBorder = background;                             // border

            // Main grid colours. Later code reads dataGridColors.Background and passes the whole
            // set to the sidebar copy, so these must be assigned first.
            dataGridColors.Background = Color.White;
            dataGridColors.OddItemBackground = Color.FromArgb(250, 240, 244);
            // The literal (215,81,128) is written out again and again for selected and focused
            // items here, in the tree view, calendar and notifications. It is close to weakLink
            // (214,83,126) but not derived from it, so changing the locals at the top does not
            // move these entries.
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = weakLight;
            dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
            dataGridColors.SelectedItemFontColor = Color.White;
            dataGridColors.GridColor = background;
            dataGridColors.SelectedItemBorder = Color.White;
            dataGridColors.DisabledItemBorder = Color.Transparent;
            dataGridColors.UseRoundedCornersForDatagridSelection = false;
            // The add-item line uses weakLink and its text uses weakLinkForeground, matching the
            // pink and dark pairing used for accents elsewhere.
            dataGridColors.AddItemLineColor = weakLink ;
            dataGridColors.AddItemLineForeColor = weakLinkForeground;
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(255, 229, 241);
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(215, 81, 128);
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(215, 81, 128);
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = weakLight;

            MainFormGridConversationCountBackground = Color.FromArgb(124, 122, 118);
            MainFormGridConversationCountForeground = Color.White;
            // One grey tints both the header images and the row images of the main grid through
            // the chained assignment.
            MainFormGridHeaderImageTintColor = MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

            // Group rows copy dataGridColors.Background, which is White at this point, so groups
            // blend into the grid body unless that assignment changes.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
            dataGridColors.GroupsForeground = weakLinkForeground;
            dataGridColors.GroupsBorder = background;
            dataGridColors.GroupsItemsCount = weakLinkForeground;
            dataGridColors.GroupsSelectedBackgroundStart = weakLink;
            dataGridColors.GroupsSelectedBackgroundEnd = weakLink;
            dataGridColors.GroupsSelectedForeground = Color.Black;
            dataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(215, 81, 128);
            dataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(215, 81, 128);
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);

            // The sidebar grid is given a fresh colour set and ReadFrom is passed dataGridColors
            // only after every grid entry above is assigned. Only the background, both group
            // background ends and the odd-row colour are then set here for the sidebar.
            var customColors = new DataGridColors.CustomDataGridColors();
            customColors.ReadFrom(dataGridColors);
            // One chained assignment puts background into three entries, so the sidebar grid body
            // and its group rows match the form instead of the White used in the main grid.
            customColors.Background = customColors.GroupsBackgroundStart = customColors.GroupsBackgroundEnd = background;
            customColors.OddItemBackground = Color.FromArgb(255, 247, 250);
            SidebarDataGridColors = customColors;

            // All four sidebar background ends are Transparent, so whatever lies behind the
            // sidebar shows through when it is minimized or maximized.
            SidebarMinimizedBackgroundStart = Color.Transparent;
            SidebarMinimizedBackgroundEnd = Color.Transparent;
            SidebarMaximizedBackgroundStart = Color.Transparent;
            SidebarMaximizedBackgroundEnd = Color.Transparent;
            SidebarContactDetailsCaptionForeground = Color.Black;
            SidebarBoxHeaderFontColor = weakLink;
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = weakLinkForeground;
            SidebarBoxSettingsIconColor = Color.FromArgb(220, 83, 126);
            SidebarBoxHeaderFontSizeFactor = 0;
            // The sidebar grid reuses the message list line and time colours assigned above
            // (weakLinkForeground, (40,40,40) and (173,105,203)). These lines must stay after
            // those assignments.
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
            SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
            SidebarGridTimeColor = MessagesMultilineTimeColor;

            // Popups use White for both gradient ends and the border, with near-black text.
            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.White;
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            // Tree view: first-level nodes and the show-more link use weakLinkForeground, and
            // active selection uses the repeated (215,81,128) literal with White text and no
            // border.
            treeViewColors.FirstLevelForeground = weakLinkForeground;
            treeViewColors.Foreground = Color.Black;
            treeViewColors.SelectedInactiveItemForeground = Color.Black;
            treeViewColors.SelectedItemForeground = Color.White;
            treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(215, 81, 128);
            treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(215, 81, 128);
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = weakLight;
            treeViewColors.SelectedInactiveItemBackgroundEnd = weakLight;
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.NodeShowMoreForeground = weakLinkForeground;
            treeViewColors.UseRoundedCornersForSelection = false;
            treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(223, 205, 214);

            // Unread counts draw on a Transparent background. The warning red (220,20,60) is
            // shared with AccountWarning, so both read as the same alert colour.
            UnreadCountBackground = Color.Transparent;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = weakLinkForeground;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;

            // Account wizard boxes have Transparent headers and background with LightLine borders
            // in both states. wizardCardsColors later reads AccountWizardBoxHeaderExpanded, so
            // this block must come before it.
            AccountWizardBoxHeaderExpanded = Color.Transparent;
            AccountWizardBoxHeaderCollapsed = Color.Transparent;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxBorderExpanded = LightLine;
            AccountWizardBoxSpacing = 8;
            AccountWizardBoxBackground = Color.Transparent;

            // Each chained line keeps the attachment entry and its MessageDetail counterpart
            // equal, so attachments look the same in the list and in the message detail.
            AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
            CategoryCornerRadius = 4;
            AttachmentBackground = MessageDetailAttachmentBackground = Color.Transparent;
            AttachmentsInactiveArrows = Color.FromArgb(77, 22, 108);
            AttachmentBorder = MessageDetailAttachmentBorder = weakLink;
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = weakLink;
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = background;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.Black;

            // Notification windows use one pink (242,169,193) for both header ends and White for
            // both body ends, with weakLink borders.
            NotificationWindowHeaderIconColor = Color.FromArgb(215, 81, 128);
            NotificationWindowHeaderIconOverColor = weakLinkForeground;
            NotificationWindowHeaderForeground = Color.White;
            NotificationWindowForeground = Color.Black;
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(242, 169, 193);
            NotificationWindowHeaderEnd = Color.FromArgb(242, 169, 193);
            NotificationWindowHeaderBorder = weakLink;
            NotificationWindowBorder = weakLink;
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;

            // Calendar colours. Several entries below copy other calendar entries, so the source
            // entry must be assigned before the one that reads it.
            calendarColors.MainNavigationBackground = background;
            calendarColors.HeaderBackgroundStart = Color.FromArgb(249, 172, 202);
            calendarColors.HeaderBackgroundEnd = Color.FromArgb(249, 172, 202);
            calendarColors.HoursBackground = Color.White;
            calendarColors.AllDayBackground = Color.White;
            calendarColors.TodayHeaderBackgroundStart = weakLink;
            calendarColors.TodayHeaderBackgroundEnd = weakLink;
            // Reads TodayHeaderBackgroundEnd just set to weakLink, so the month view marks today
            // with the same pink as the today header.
            calendarColors.MonthViewTodayBorder = calendarColors.TodayHeaderBackgroundEnd;
            calendarColors.HeaderFontColor = weakLinkForeground;
            calendarColors.TodayHeaderFontColor = Color.White;
            calendarColors.SubheaderBackground = Color.White;
            calendarColors.Background = Color.White;
            // Reads calendarColors.Background set to White one line up, so working hours match the
            // calendar body. Non-working hours use the same light pink (250,240,244) as odd grid
            // rows.
            calendarColors.WorkingHoursBackground = calendarColors.Background;
            calendarColors.NonWorkingHoursBackground = Color.FromArgb(250, 240, 244);
            calendarColors.AllDayFontColor = Color.FromArgb(120, 120, 120);
            calendarColors.HoursFontColor = Color.FromArgb(120, 120, 120);
            calendarColors.SelectedDayBackground = Color.FromArgb(215, 81, 128);
            calendarColors.GridStrongLine = Color.FromArgb(200, 200, 200);
            calendarColors.GridLightLine = Color.FromArgb(235, 235, 235);
            calendarColors.GridVeryLightLine = Color.FromArgb(200, 200, 200);
            calendarColors.GridDarkLine = Color.FromArgb(200, 200, 200);
            calendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
            calendarColors.MonthViewDayHeaderStart = Color.FromArgb(252, 242, 246);
            calendarColors.MonthViewDayHeaderEnd = Color.FromArgb(252, 242, 246);
            calendarColors.HeaderBorder = Color.FromArgb(250, 200, 218);
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            calendarColors.EvenMonthBackground = Color.White;
            calendarColors.RenderEventBorders = true;
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.HeaderTodayCircleFontColor = Color.White;
            calendarColors.HeaderTodayCircleColor = weakLinkForeground;
            // The today and more-events links use a blue (0,118,247) that is not part of the pink
            // palette.
            calendarColors.TodayLinkColor = Color.FromArgb(0, 118, 247);
            calendarColors.MoreEventsLinkColor = Color.FromArgb(0, 118, 247);
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;
            calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;
            // Takes FormBackground, which is background by now, so the tasks header matches the
            // form.
            CalendarTasksHeaderBackground = FormBackground;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            // The date selector marks its selection with a weakLinkForeground border around a
            // White fill.
            DateSelectorForeground = Color.Black;
            DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
            DateSelectorSelectionBorder = weakLinkForeground;
            DateSelectorSelectionBackgroundStart = Color.White;
            DateSelectorSelectionBackgroundEnd = Color.White;
            UseRoundedCornersForDateSelector = false;

            // Business cards draw on White, with background as the card border and weakLink as the
            // selected border. wizardCardsColors is seeded from this set further down, so these
            // entries must be assigned first.
            businessCardsColors.CardsBorder = background;
            businessCardsColors.CardsForeground = Color.FromArgb(50, 50, 50);
            businessCardsColors.CardsSelectedBorder = weakLink;
            businessCardsColors.CardsSelectedBackground = background;
            businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(253, 244, 248);
            businessCardsColors.Background = Color.White;
            businessCardsColors.CardsBackground = Color.Transparent;
            businessCardsColors.CardsHorizontalLine = Color.Transparent;

            // Selected contact items use a weakLink fill with White text.
            ContactsSelectorItemBackground = weakLink;
            ContactsSelectorItemForeground = Color.White;


            // Widget header, body and border colours are neutral greys and whites, independent of
            // the pink palette.
            WidgetHeaderStart = Color.FromArgb(242, 244, 245);
            WidgetHeaderEnd = Color.FromArgb(204, 207, 207);
            WidgetHeaderFontColorDark = Color.Black;
            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
            WidgetBackgroundStart = Color.FromArgb(247, 249, 250);
            WidgetBackgroundEnd = Color.FromArgb(246, 246, 246);
            WidgetBorder = Color.FromArgb(204, 207, 207);

            // Progress uses weakLink on the form background, while the infinite progress and the
            // scrollbar thumb use a neutral grey (211,211,211).
            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            ProgressBarInfiniteProgressBackground = background;
            ProgressBarProgress = weakLink;
            ScrollbarThumb = Color.FromArgb(211, 211, 211);
            ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

            // ReadFrom is passed businessCardsColors only after that set is filled above. The
            // wizard-specific overrides follow.
            wizardCardsColors.ReadFrom(businessCardsColors);
            wizardCardsColors.CardsBorder = Color.Transparent;
            wizardCardsColors.CardsSelectedBorder = weakLinkForeground;
            wizardCardsColors.CardsSelectedBackground = Color.FromArgb(236, 215, 227);
            // AccountWizardBoxHeaderExpanded is Transparent at this point, so the wizard card area
            // takes no colour of its own.
            wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
            wizardCardsColors.CardsBackground = Color.Transparent;

            // Tabs are Transparent with Black text in every listed state. Only the
            // weakLinkForeground underline marks the active tab.
            TabPageBackColor = background;
            tabColors.TabInactiveBackColor = Color.Transparent;
            tabColors.TabHoverForeColor = Color.Black;
            tabColors.TabHoverBackColor = Color.Transparent;
            tabColors.TabBackColor = Color.Transparent;
            tabColors.TabForeColor = Color.Black;
            tabColors.TabUnderlineColor = weakLinkForeground;

            // Standard buttons are Transparent at rest, weakLink on hover and strongLink when
            // checked or pressed, with White text on each filled state. Borders are Transparent in
            // every state, and images invert in the hover, checked and pressed states.
            buttonColors.ButtonBackColor = Color.Transparent;
            buttonColors.ButtonTextColor = Color.Black;
            buttonColors.ButtonHoverBackColor = weakLink;
            buttonColors.ButtonHoverTextColor = Color.White;
            buttonColors.ButtonBorderColor = Color.Transparent;
            buttonColors.ButtonBorderHoverColor = Color.Transparent;
            buttonColors.ButtonBorderCheckedColor = Color.Transparent;
            buttonColors.ButtonBorderPressedColor = Color.Transparent;
            buttonColors.ButtonBorderDisabledColor = Color.Transparent;
            buttonColors.ButtonCheckedBackColor = strongLink;
            buttonColors.ButtonCheckedTextColor = Color.White;
            buttonColors.ButtonPressedBackColor = strongLink;
            buttonColors.ButtonPressedTextColor = Color.White;
            buttonColors.ButtonDisabledBackColor = Color.Transparent;
            buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            buttonColors.ButtonInvertImage = false;
            buttonColors.ButtonCheckedInvertImage = true;
            buttonColors.ButtonPressedInvertImage = true;
            buttonColors.ButtonHoverInvertImage = true;
            buttonColors.ButtonInvertDropDownArrow = false;
            buttonColors.ButtonCheckedInvertDropDownArrow = false;
            buttonColors.ButtonPressedInvertDropDownArrow = false;
            buttonColors.ButtonHoverInvertDropDownArrow = true;

            // Highlighted buttons are filled with weakLink even at rest and when disabled. Only
            // the text turns grey (128,128,128) when disabled, and every image and drop-down arrow
            // inversion flag is on.
            highlightedButtonColors.ButtonBackColor = weakLink;
            highlightedButtonColors.ButtonTextColor = Color.White;
            highlightedButtonColors.ButtonHoverBackColor = linkHover;
            highlightedButtonColors.ButtonHoverTextColor = Color.White;
            highlightedButtonColors.ButtonBorderColor = Color.Transparent;
            highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            highlightedButtonColors.ButtonCheckedBackColor = strongLink;
            highlightedButtonColors.ButtonCheckedTextColor = Color.White;
            highlightedButtonColors.ButtonPressedBackColor = strongLink;
            highlightedButtonColors.ButtonPressedTextColor = Color.White;
            highlightedButtonColors.ButtonDisabledBackColor = weakLink;
            highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            highlightedButtonColors.ButtonInvertImage = true;
            highlightedButtonColors.ButtonCheckedInvertImage = true;
            highlightedButtonColors.ButtonPressedInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

            // Sidebar buttons share (249,172,202) for hover, checked and pressed, and their text
            // stays weakLinkForeground in every state but disabled.
            sidebarButtonColors.ButtonBackColor = Color.Transparent;
            sidebarButtonColors.ButtonTextColor = weakLinkForeground;
            sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(249, 172, 202);
            sidebarButtonColors.ButtonHoverTextColor = weakLinkForeground;
            sidebarButtonColors.ButtonBorderColor = Color.Transparent;
            sidebarButtonColors.ButtonBorderHoverColor = Color.Transparent;
            sidebarButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            sidebarButtonColors.ButtonBorderPressedColor = Color.Transparent;
            sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = Color.FromArgb(249, 172, 202);
            sidebarButtonColors.ButtonCheckedTextColor = weakLinkForeground;
            sidebarButtonColors.ButtonPressedBackColor = Color.FromArgb(249, 172, 202);
            sidebarButtonColors.ButtonPressedTextColor = weakLinkForeground;
            sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
            sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            sidebarButtonColors.ButtonInvertImage = true;
            sidebarButtonColors.ButtonCheckedInvertImage = true;
            sidebarButtonColors.ButtonPressedInvertImage = true;
            sidebarButtonColors.ButtonHoverInvertImage = true;
            sidebarButtonColors.ButtonInvertDropDownArrow = false;
            sidebarButtonColors.ButtonCheckedInvertDropDownArrow = false;
            sidebarButtonColors.ButtonPressedInvertDropDownArrow = false;
            sidebarButtonColors.ButtonHoverInvertDropDownArrow = true;
            sidebarButtonColors.ButtonUnderline = Color.Transparent;
            // One chained assignment gives the checked, pressed and hover underlines
            // weakLinkForeground, while the resting underline stays Transparent.
            sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = weakLinkForeground;

            toolStripColors.SeparatorColor = Color.FromArgb(249, 172, 202);

            // Buttons outside tool strips rest on the pink (249,172,202) instead of Transparent.
            // Image inversion is on for rest, checked and hover but off for pressed, and disabled
            // buttons use White text on (225,225,225).
            nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(249, 172, 202);
            nonToolStripButtonColors.ButtonTextColor = Color.Black;
            nonToolStripButtonColors.ButtonHoverBackColor = weakLink;
            nonToolStripButtonColors.ButtonHoverTextColor = Color.White;
            nonToolStripButtonColors.ButtonBorderColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;
            nonToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            nonToolStripButtonColors.ButtonCheckedBackColor = strongLink;
            nonToolStripButtonColors.ButtonCheckedTextColor = Color.White;
            nonToolStripButtonColors.ButtonPressedBackColor = strongLink;
            nonToolStripButtonColors.ButtonPressedTextColor = Color.White;
            nonToolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(225, 225, 225);
            nonToolStripButtonColors.ButtonDisabledTextColor = Color.White;
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonCheckedInvertImage = true;
            nonToolStripButtonColors.ButtonPressedInvertImage = false;
            nonToolStripButtonColors.ButtonHoverInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;
            nonToolStripButtonColors.ButtonCheckedInvertDropDownArrow = false;
            nonToolStripButtonColors.ButtonPressedInvertDropDownArrow = false;
            nonToolStripButtonColors.ButtonHoverInvertDropDownArrow = true;

            // Matches highlightedButtonColors except that checked uses linkHover instead of
            // strongLink, so pressing still shows a darker shade than checked.
            nonToolStripHighlightedButtonColors.ButtonBackColor = weakLink;
            nonToolStripHighlightedButtonColors.ButtonTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonHoverBackColor = linkHover;
            nonToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            nonToolStripHighlightedButtonColors.ButtonCheckedBackColor = linkHover;
            nonToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonPressedBackColor = strongLink;
            nonToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.White;
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = weakLink;
            nonToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            nonToolStripHighlightedButtonColors.ButtonInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
            nonToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            nonToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
            nonToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
            nonToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

            // Menus draw on the form background with a light grey border. Pressed and selected
            // items use a weakLink fill with White text and inverted images and expand arrows.
            MenuColors.MenuBackColor = background;

            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;

            MenuColors.MenuItemPressedBackColor = weakLink;
            MenuColors.MenuItemSelectedBackColor = weakLink;
            MenuColors.MenuItemTextColor = Color.Black;
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = weakLink;
            
            // ReadFrom is passed buttonColors only after every buttonColors entry above is set.
            // The lines after it clear all backgrounds and drop-down split lines to Transparent
            // and hold state text at Black. As a result, hover, checked and pressed show only
            // through the weakLinkForeground underline.
            underlinedButtonColors.ReadFrom(buttonColors);
            underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
            underlinedButtonColors.ButtonDropDownSplitLineColor = underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = underlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
            underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor = Color.Black;
            underlinedButtonColors.ButtonUnderline = Color.Transparent;
            underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = weakLinkForeground;
            
            // Every assignment before this call is in place when InheritColors runs. The entries
            // set after it come later, so whatever InheritColors leaves in them is replaced.
            InheritColors();
            // Hover, checked and pressed option selector buttons share (236,215,227), the same
            // tint as the selected wizard cards.
            optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(236, 215, 227);
            CategoryTabUnreadCountBadgeForeground = weakLinkForeground;
            
            // The renderer is built only after all menu entries above are assigned, and is passed
            // menuColors.
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

            AIChatSuggestionBackground = Color.White;
            // Reads the tool strip button hover colour after InheritColors has run, so the AI chat
            // hover takes the value that property holds at that point.
            AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

            // CheckAllColorsAssigned is the last statement and receives
            // DefaultColorTheme.Instance. New assignments must go above it so that they are in
            // place when it runs.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
