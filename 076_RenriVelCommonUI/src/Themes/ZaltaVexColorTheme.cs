/*
 * Builds a light theme with violet accents by assigning concrete colors, corner radii, spacings
 * and on/off flags to the members inherited from StandardSerializableColorTheme and to its grouped
 * color sets for grids, tree views, calendars, cards, tabs, buttons and menus. A few local colors
 * are declared first and reused, so related parts share one value. Several settings copy values
 * assigned earlier in the same constructor, and some color sets start from another set through
 * ReadFrom, so the order of the blocks matters. The static Instance holds one shared theme, and
 * each new instance repeats the whole setup. The constructor ends by calling InheritColors,
 * building the ThemeToolStripRenderer from menuColors and calling CheckAllColorsAssigned against
 * DefaultColorTheme.Instance.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using System.Windows.Forms;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Represents ZaltaVex Desktop application color theme.
    /// </summary>
    public class ZaltaVexColorTheme : StandardSerializableColorTheme
    {
        /// <summary>
        /// Gets the default instance of the <see cref="ZaltaVexColorTheme"/>.
        /// </summary>
        public static ZaltaVexColorTheme Instance { get; } = new ZaltaVexColorTheme();

        /// <summary>
        /// All configuration happens in this constructor, top to bottom. A later line may read a
        /// property set by an earlier one, such as DarkLine, LightLine, FormBackground or
        /// MailHeaderConversationCountBackground, and then gets the value assigned here. Moving a
        /// block above the assignments it reads changes the result. The ReadFrom calls likewise
        /// copy from sets filled in earlier in this constructor.
        /// </summary>
        public ZaltaVexColorTheme()
        {
            // Initalize some colors which would be used more than once

            Color colorDarkText = Color.FromArgb(40, 40, 40);
            // A neutral light gray (225,225,225). It is reused for button hover and disabled
            // backgrounds, data grid header hover, calendar grid lines, the calendar header border
            // and the menu separator. Changing it moves all of those together.
            Color colorBackground = Color.FromArgb(225, 225, 225);
            // A blue used for every link-style text: general links, mail links, the "show more"
            // tree node, calendar links and the sort and select header text of the multiline grid.
            Color colorLink = Color.FromArgb(0, 118, 247);
            // colorWhite and colorWhiteBackground hold the same value but are used in different
            // places: colorWhite for mail and message panels, colorWhiteBackground for forms, grid
            // headers and the tree view. They can be changed separately.
            Color colorWhite = Color.White;
            Color colorWhiteBackground = Color.White;
            // The pale violet (215,193,243) marks selected-but-inactive items in the data grid and
            // tree view, the background of grid sub-items and the inactive attachment arrows.
            Color colorLightViolette = Color.FromArgb(215, 193, 243);
            // The main accent (78,39,130). It marks focused borders, selections, badges, the tab
            // underline and the backgrounds of highlighted and sidebar buttons.
            Color colorViolette = Color.FromArgb(78, 39, 130);
            // This local holds a neutral gray (98,98,98), the same value given below to
            // MessagesMultilineSecondLineColor and MessagesMultilineTimeColor. It is used for mail
            // header text, grid group text and contact selector text.
            Color colorLightVioletteHighlight = Color.FromArgb(98, 98, 98);
            // colorDarkViolette holds the same RGB as colorViolette but is a separate local. It
            // drives sidebar box headers, tree view first-level text and icons, and calendar hour
            // and all-day text. Editing colorViolette alone leaves those unchanged.
            Color colorDarkViolette = Color.FromArgb(78, 39, 130);
            // A slightly brighter violet (87,44,147) kept for selected data grid rows, selected
            // sub-items and selected groups. It differs from colorViolette, which marks the
            // focused row, so the two states can be told apart.
            Color colorDataGridSelectedViolette = Color.FromArgb(87, 44, 147);

            // Shared corner radius for the theme. The chat send button and the category tag set
            // their own radii below (8 and 4), and attachments use 100.
            RoundedCornersRadius = 8;
            FormBackground = colorWhiteBackground;
            FormForeground = colorDarkText;
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            // The literal (225,225,225) equals colorBackground, but it is written out, so changing
            // the local does not change caption button hover or checked states.
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
            FormHeader = Color.Transparent;
            SendMailFormBackground = colorWhiteBackground;
            ReadMailFormBackground = colorWhiteBackground;
            // The chained assignment gives the start and end of the main form background the same
            // white, so any gradient between them renders as a flat fill. The same Start = End
            // pattern is used for many pairs below.
            MainFormBackgroundStart = MainFormBackgroundEnd = colorWhiteBackground;
            MainFormHeader = Color.Transparent;
            TextBoxBackground = Color.White;
            TextBoxForeground = Color.Black;
            Link = colorLink;
            // The three line colors set here are read back a few lines later. DarkLine becomes the
            // unfocused input border, and LightLine becomes the conversation line, the chat date
            // separator line, the grid group border and the account wizard box borders.
            BorderLine = Color.FromArgb(206, 191, 224);
            DarkLine = Color.FromArgb(204, 204, 204);
            LightLine = Color.FromArgb(229, 220, 240);
            FocusedInputControlBorder = colorViolette;
            // Reads DarkLine, just set to (204,204,204), so this assignment must stay after it.
            UnfocusedInputControlBorder = DarkLine;
            SpinningWheelForeground = colorViolette;
            MessagesUnreadMarkerColor = Color.FromArgb(173, 109, 255);
            MainFormInformationBarBackground = Color.White;
            AntiphishingBarBackground = Color.White;
            // Both switches turn the splitter and top lines of the main form on for this theme.
            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = true;
            GroupHeaderBackground = Color.FromArgb(244, 244, 244);
            GroupHeaderForeground = Color.FromArgb(139, 139, 139);
            MessagesMultilineFirstLineColor = Color.Black;
            MessagesMultilineSecondLineColor = Color.FromArgb(98, 98, 98);
            MessagesMultilineThirdLineColor = Color.FromArgb(110, 110, 110);
            MessagesMultilineTimeColor = Color.FromArgb(98, 98, 98);
            SearchBoxActiveBorderColor = colorViolette;
            MessagePanelBackground = colorWhite;
            MailLink = colorLink;
            MailHeaderBackground = colorWhite;
            MailHeaderLink = colorLink;
            MailSubject = colorDarkText;
            MailHeaderForeground = colorLightVioletteHighlight;
            MailBackground = colorWhite;
            // Takes LightLine (229,220,240) assigned above, which gives conversation lines a faint
            // violet tint.
            MailHeaderConversationLine = LightLine;
            MailHeaderConversationCountBackground = colorViolette;
            // Hover swaps the badge colors: violet background with white text normally, white
            // background with violet text on hover.
            MailHeaderConversationCountBackgroundHover = colorWhite;
            MailHeaderConversationCountForeground = Color.White;
            MailHeaderConversationCountForegroundHover = colorViolette;
            ChatMessageSendButtonCornerRadius = 8;
            ChatDateSeparatorLine = LightLine;
            // The chat date separator copies the conversation count badge colors already set,
            // giving a violet background and white text. It has to come after those two
            // assignments to get them.
            ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
            ChatDateSeparatorForeground = MailHeaderConversationCountForeground;

            // Grid header states run from white at rest, to colorBackground (225) on hover, to a
            // darker (220,220,220) when pressed. Each state sets start, middle and end to one
            // color.
            dataGridHeaderColors.GridHeaderStart = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderEnd = colorWhiteBackground;
            dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredEnd
                = colorBackground;
            dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderPressedEnd 
                = Color.FromArgb(220, 220, 220);
            dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
            dataGridHeaderColors.GridMultilineHeaderSortFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = colorLink;
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = colorLightVioletteHighlight;

            dataGridColors.Background = colorWhite;
            dataGridColors.FontColor = Color.Black;
            dataGridColors.OddItemBackground = Color.FromArgb(251, 251, 251);
            // Row state colors: selected rows get (87,44,147), selected rows in an inactive grid
            // get the pale violet, and the focused row gets colorViolette.
            dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd 
                = colorDataGridSelectedViolette;
            dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd
                = colorLightViolette;
            dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd
                = colorViolette;
            dataGridColors.SelectedItemFontColor = Color.White;
            // Grid lines use the same white as the background, so the lines between cells do not
            // show against it.
            dataGridColors.GridColor = colorWhiteBackground;
            // Both item borders take the grid Background, white as set above. They must stay below
            // that assignment.
            dataGridColors.SelectedItemBorder = dataGridColors.Background;
            dataGridColors.DisabledItemBorder = dataGridColors.Background;
            dataGridColors.UseRoundedCornersForDatagridSelection = false;

            // Sub-items repeat the row state scheme: pale violet at rest and when inactive,
            // (87,44,147) when selected, colorViolette when focused.
            dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd
                = colorLightViolette;
            dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd
                = colorDataGridSelectedViolette;
            dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd
                = colorViolette;
            dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd
                = colorLightViolette;
            dataGridColors.SelectedItemHighlightColor = colorLightViolette;

            MainFormGridConversationCountBackground = colorViolette;
            MainFormGridConversationCountForeground = Color.White;
            // The grid header images and the grid row images share one tint, (150,150,150).
            MainFormGridHeaderImageTintColor = MainFormGridImageTintColor 
                = Color.FromArgb(150, 150, 150);

            dataGridColors.AddItemLineColor = colorViolette;
            dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

            // Group rows reuse the grid Background, so their fill matches ordinary white rows.
            // LightLine separates them through GroupsBorder.
            dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd
                = dataGridColors.Background;
            dataGridColors.GroupsForeground = colorLightVioletteHighlight;
            dataGridColors.GroupsBorder = LightLine;
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            // Selected and focused groups use the same two violets as selected and focused rows,
            // with white text.
            dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd
                = colorDataGridSelectedViolette;
            dataGridColors.GroupsSelectedForeground = Color.White;
            dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd
                = colorViolette;
            dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);

            // The minimized sidebar gets a solid white background. The maximized sidebar and the
            // expanded box header are transparent, so whatever is behind them shows through.
            SidebarMinimizedBackgroundStart = SidebarMinimizedBackgroundEnd = colorWhiteBackground;
            SidebarMaximizedBackgroundStart = SidebarMaximizedBackgroundEnd = Color.Transparent;
            SidebarContactDetailsCaptionForeground = Color.Black;
            SidebarBoxHeaderFontColor = colorDarkViolette;
            SidebarBoxExpandedHeaderStart = SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = colorDarkViolette;
            SidebarBoxSettingsIconColor = Color.FromArgb(108, 55, 183);
            SidebarBoxHeaderFontSizeFactor = 0;
            // The sidebar grid copies the message list colors assigned earlier: black for the
            // first line and (98,98,98) for the second line and the time. These lines must follow
            // those assignments.
            SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
            SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
            SidebarGridTimeColor = MessagesMultilineTimeColor;

            PopupFormBackgroundStart = Color.White;
            PopupFormBackgroundEnd = Color.White;
            PopupFormBorder = Color.FromArgb(160, 160, 160);
            PopupFormForeground = Color.FromArgb(41, 41, 41);

            // The tree view uses colorDarkViolette for first-level text and item images. A
            // selected item gets white text and image on colorViolette, and a selected inactive
            // item gets black text with a dark violet image on the pale violet.
            treeViewColors.Background = colorWhiteBackground;
            treeViewColors.FirstLevelForeground = colorDarkViolette;
            treeViewColors.Foreground = Color.Black;
            treeViewColors.SelectedInactiveItemForeground = Color.Black;
            treeViewColors.SelectedItemForeground = Color.White;
            treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd
                = colorViolette;
            // Selection borders are transparent, so only the fill marks a selected node.
            treeViewColors.SelectedItemBorder = Color.Transparent;
            treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd
                = colorLightViolette;
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;

            treeViewColors.NodeShowMoreForeground = colorLink;
            treeViewColors.UseRoundedCornersForSelection = false;

            treeViewColors.ItemImageColor = colorDarkViolette;
            treeViewColors.SelectedItemImageColor = Color.White;
            treeViewColors.SelectedInactiveItemImageColor = colorDarkViolette;

            // The unread count is violet text on white. The warning variant has no fill and uses a
            // red (220,20,60), the same value as AccountWarning.
            UnreadCountBackground = Color.White;
            UnreadCountWarningBackground = Color.Transparent;
            UnreadCountForeground = colorViolette;
            UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
            AccountWarning = Color.FromArgb(220, 20, 60);
            AccountWarningHover = Color.Gray;
            // Chained assignments keep the list attachment and message-detail attachment settings
            // identical for radius, background, border and selection.
            AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
            CategoryCornerRadius = 4;
            AttachmentBackground = MessageDetailAttachmentBackground = Color.White;
            AttachmentsInactiveArrows = colorLightViolette;
            AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(220, 220, 220);
            AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = colorViolette;
            // Selected attachments get a violet fill, a violet border and white text.
            AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = colorViolette;
            AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;

            TextBoxContactForeground = colorDarkText;
            // Contact chips in text boxes use a very pale violet fill with a muted violet border.
            // When selected they become solid colorViolette with white text.
            TextBoxContactBackground = Color.FromArgb(244, 236, 253);
            TextBoxContactBorder = Color.FromArgb(170, 149, 198);
            TextBoxSelectedContactForeground = Color.White;
            TextBoxSelectedContactBackground = colorViolette;
            TextBoxSelectedContactBorder = colorViolette;

            // The notification window keeps a blue-tinted header and icon set. Its background
            // start and end are both white, so the 90 degree gradient angle produces a flat fill.
            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowHeaderForeground = Color.Black;
            NotificationWindowForeground = Color.Black;
            NotificationWindowBackgroundStart = Color.White;
            NotificationWindowBackgroundEnd = Color.White;
            NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);
            NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
            NotificationWindowBorder = Color.FromArgb(160, 160, 160);
            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;

            // Calendar surfaces are mostly white. Working hours get a light gray (243) to set them
            // apart from white non-working hours, and the selected day gets a pale violet.
            calendarColors.MainNavigationBackground = Color.White;
            calendarColors.AllDayBackground = Color.White;
            calendarColors.AllDayFontColor = colorDarkViolette;
            calendarColors.HeaderBackgroundStart = calendarColors.HeaderBackgroundEnd = Color.White;
            calendarColors.HoursBackground = Color.White;
            calendarColors.HoursFontColor = colorDarkViolette;
            calendarColors.TodayHeaderBackgroundStart = calendarColors.TodayHeaderBackgroundEnd = Color.White;
            calendarColors.MonthViewTodayBorder = colorViolette;
            calendarColors.HeaderFontColor = colorDarkText;
            calendarColors.TodayHeaderFontColor = colorDarkText;
            calendarColors.SubheaderBackground = Color.White;
            calendarColors.Background = Color.White;
            calendarColors.WorkingHoursBackground = Color.FromArgb(243, 243, 243);
            calendarColors.NonWorkingHoursBackground = Color.White;
            calendarColors.SelectedDayBackground = Color.FromArgb(234, 222, 249);
            calendarColors.GridLightLine = Color.FromArgb(237, 237, 237);
            // Three grid line weights share colorBackground, and GridLightLine is a separate
            // (237,237,237).
            calendarColors.GridVeryLightLine = calendarColors.GridDarkLine = calendarColors.GridStrongLine = colorBackground;
            calendarColors.MonthViewDayHeaderFontColor = colorDarkText;
            calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(179, 179, 179);
            calendarColors.MonthViewDayHeaderStart = calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
            calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(179, 179, 179);
            calendarColors.HeaderBorder = colorBackground;
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            calendarColors.EvenMonthBackground = Color.White;
            calendarColors.RenderEventInvitationsBorders = true;
            calendarColors.RenderEventBorders = true;
            // The today marker in the header is a violet circle with white text.
            calendarColors.HeaderTodayCircleFontColor = Color.White;
            calendarColors.HeaderTodayCircleColor = colorViolette;
            calendarColors.TodayLinkColor = colorLink;
            calendarColors.MoreEventsLinkColor = colorLink;
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;
            calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

            // Takes FormBackground (white) from the top of the constructor.
            CalendarTasksHeaderBackground = FormBackground;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            DateSelectorForeground = colorDarkText;
            DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);
            // The date selector selection uses one light gray for its border and both background
            // ends.
            DateSelectorSelectionBorder = DateSelectorSelectionBackgroundStart
                = DateSelectorSelectionBackgroundEnd = Color.FromArgb(243, 243, 243);
            UseRoundedCornersForDateSelector = true;
            ContactsSelectorBackground = Color.White;
            ContactsSelectorForeground = colorLightVioletteHighlight;
            ContactsSelectorItemBackground = Color.White;
            ContactsSelectorItemForeground = colorLightVioletteHighlight;

            // Business cards have a near-white border. When selected they get a muted violet
            // border on a very pale violet fill, and selected inactive cards get the pale violet.
            businessCardsColors.CardsBorder = Color.FromArgb(240, 240, 240);
            businessCardsColors.CardsForeground = colorDarkText;
            businessCardsColors.CardsSelectedBorder = Color.FromArgb(168, 147, 196);
            businessCardsColors.CardsSelectedBackground = Color.FromArgb(244, 236, 253);
            businessCardsColors.CardsSelectedInactiveBackground = colorLightViolette;
            businessCardsColors.Background = Color.White;
            businessCardsColors.CardsBackground = Color.White;
            businessCardsColors.CardsHorizontalLine = Color.Transparent;

            // Sets CardsColors to wizardCardsColors. The wizard set is filled in further down from
            // businessCardsColors.
            CardsColors = wizardCardsColors;

            AccountWizardBoxBorderExpanded = LightLine;
            // AccountWizardBoxHeaderExpanded is read again below as the wizard card background, so
            // it must stay above that line.
            AccountWizardBoxHeaderExpanded = Color.Transparent;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxHeaderCollapsed = Color.Transparent;
            AccountWizardBoxSpacing = 8;
            AccountWizardBoxBackground = Color.Transparent;

            // Starts the wizard card colors from the business card colors just set, then clears
            // the border and card fill. The background takes AccountWizardBoxHeaderExpanded, which
            // is Transparent.
            wizardCardsColors.ReadFrom(businessCardsColors);
            wizardCardsColors.CardsBorder = Color.Transparent;
            wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
            wizardCardsColors.CardsBackground = Color.Transparent;

            // Widget header start and end share (248,248,248), and the body start and end share
            // white, so both areas are flat.
            WidgetHeaderStart = Color.FromArgb(248, 248, 248);
            WidgetHeaderEnd = Color.FromArgb(248, 248, 248);
            WidgetHeaderFontColorDark = Color.Black;
            WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
            WidgetBackgroundStart = Color.White;
            WidgetBackgroundEnd = Color.White;
            WidgetBorder = Color.FromArgb(204, 207, 207);

            // The infinite progress bar is light gray over a violet track. The ordinary progress
            // bar uses orange (255,148,0).
            ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
            ProgressBarInfiniteProgressBackground = colorViolette;

            ProgressBarProgress = Color.FromArgb(255, 148, 0);

            // The scrollbar thumb darkens from (211) to (128) on hover.
            ScrollbarThumb = Color.FromArgb(211, 211, 211);
            ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

            TabPageForeColor = colorDarkText;
            TabPageBackColor = Color.White;

            // Tabs: an active tab gets violet text with a violet underline, an inactive tab gets
            // dark text, and hover gives a light gray fill. TabSpace is 6.
            tabColors.TabInactiveForeColor = colorDarkText;
            tabColors.TabInactiveBackColor = Color.White;
            tabColors.TabBackColor = Color.White;
            tabColors.TabForeColor = colorViolette;
            tabColors.TabHoverBackColor = Color.FromArgb(244, 244, 244);
            tabColors.TabHoverForeColor = colorDarkText;
            tabColors.TabUnderlineColor = colorViolette;
            tabColors.TabSpace = 6;

            Label = Color.FromArgb(139, 139, 139);

            // The base button set is transparent with dark text, gray (225) on hover and (220)
            // when checked or pressed. All borders are transparent and no image or arrow is
            // inverted. Three later sets start from these values through ReadFrom, so this block
            // must come first.
            buttonColors.ButtonBackColor = Color.Transparent;
            buttonColors.ButtonTextColor = colorDarkText;
            buttonColors.ButtonHoverBackColor = colorBackground;
            buttonColors.ButtonHoverTextColor = colorDarkText;
            buttonColors.ButtonBorderColor = Color.Transparent;
            buttonColors.ButtonBorderHoverColor = Color.Transparent;
            buttonColors.ButtonBorderCheckedColor = Color.Transparent;
            buttonColors.ButtonBorderPressedColor = Color.Transparent;
            buttonColors.ButtonBorderDisabledColor = Color.Transparent;
            buttonColors.ButtonDropDownSplitLineHoverColor
                = buttonColors.ButtonDropDownSplitLineCheckedColor
                = buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonCheckedBackColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonCheckedTextColor = colorDarkText;
            buttonColors.ButtonPressedBackColor = Color.FromArgb(220, 220, 220);
            buttonColors.ButtonPressedTextColor = colorDarkText;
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

            // The highlighted buttons start from the base set, then become solid violet, darkening
            // on hover (68,31,117) and on press (53,21,95), with white text. Images and drop-down
            // arrows are inverted in the rest, hover and pressed states.
            highlightedButtonColors.ReadFrom(buttonColors);
            highlightedButtonColors.ButtonBackColor = colorViolette;
            highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(68, 31, 117);
            highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(53, 21, 95);
            highlightedButtonColors.ButtonTextColor = Color.White;
            highlightedButtonColors.ButtonHoverTextColor = Color.White;
            highlightedButtonColors.ButtonPressedTextColor = Color.White;
            highlightedButtonColors.ButtonDropDownSplitLineHoverColor
                = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor
                = highlightedButtonColors.ButtonDropDownSplitLinePressedColor
                = highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(123, 90, 168);
            // A disabled highlighted button falls back to the light gray colorBackground instead
            // of violet.
            highlightedButtonColors.ButtonDisabledBackColor = colorBackground;
            highlightedButtonColors.ButtonInvertImage = true;
            highlightedButtonColors.ButtonInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertImage = true;
            highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
            highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

            // The underlined buttons start from the base set and make every background and split
            // line transparent. Checked, pressed and hovered states then show only through violet
            // text and a violet underline.
            underlinedButtonColors.ReadFrom(buttonColors);
            underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor
                = underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
            underlinedButtonColors.ButtonDropDownSplitLineHoverColor
                = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor
                = underlinedButtonColors.ButtonDropDownSplitLinePressedColor
                = underlinedButtonColors.ButtonDropDownSplitLineColor = underlinedButtonColors.ButtonDropDownSplitLineColor
                = Color.Transparent;
            underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor
                = underlinedButtonColors.ButtonHoverTextColor = colorViolette;
            underlinedButtonColors.ButtonUnderline = Color.Transparent;
            underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = colorViolette;
            // Checked, pressed and hovered underlined buttons invert their image, which the base
            // set leaves uninverted.
            underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage
                = underlinedButtonColors.ButtonCheckedInvertImage = true;
            toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

            // Buttons outside tool strips start from the base set but get a filled gray, (225) at
            // rest, darkening to (217) on hover and (196) when pressed. Their images and drop-down
            // arrows are inverted.
            nonToolStripButtonColors.ReadFrom(buttonColors);
            nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(217, 217, 217);
            nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(196, 196, 196);
            nonToolStripButtonColors.ButtonHoverTextColor = colorDarkText;
            nonToolStripButtonColors.ButtonBackColor = colorBackground;
            nonToolStripButtonColors.ButtonTextColor = colorDarkText;
            nonToolStripButtonColors.ButtonDisabledBackColor = colorBackground;
            nonToolStripButtonColors.ButtonInvertImage = true;
            nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

            // Must follow the highlighted block, because it copies that finished set. Only the
            // disabled background is set here, to colorBackground.
            nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
            nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = colorBackground;

            // Sidebar buttons do not use ReadFrom; every state is set here. They are transparent
            // at rest, violet with white text on hover and when checked, and light gray when
            // pressed. A dark violet (48,20,86) underline shows in the checked, pressed and hover
            // states.
            sidebarButtonColors.ButtonBackColor = Color.Transparent;
            sidebarButtonColors.ButtonTextColor = colorDarkText;
            sidebarButtonColors.ButtonHoverBackColor = colorViolette;
            sidebarButtonColors.ButtonHoverTextColor = Color.White;
            sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor =
                sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor
                = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            sidebarButtonColors.ButtonCheckedBackColor = colorViolette;
            sidebarButtonColors.ButtonCheckedTextColor = Color.White;
            sidebarButtonColors.ButtonPressedBackColor = colorBackground;
            sidebarButtonColors.ButtonPressedTextColor = colorDarkText;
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
            sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = 
                sidebarButtonColors.ButtonHoverUnderline = Color.FromArgb(48, 20, 86);

            // Menu items are dark text on white. When selected or pressed they get a violet fill
            // with white text and an inverted image and expand arrow. Disabled text is gray (109)
            // and separators use colorBackground.
            MenuColors.MenuBackColor = Color.White;
            MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            MenuColors.MenuItemBorder = Color.Transparent;
            MenuColors.MenuItemPressedBackColor = colorViolette;
            MenuColors.MenuItemSelectedBackColor = colorViolette;
            MenuColors.MenuItemTextColor = colorDarkText;
            MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            MenuColors.MenuItemPressedTextColor = Color.White;
            MenuColors.MenuItemSelectedTextColor = Color.White;
            MenuColors.MenuItemInvertImage = false;
            MenuColors.MenuItemPressedInvertImage = true;
            MenuColors.MenuItemSelectedInvertImage = true;
            MenuColors.MenuItemInvertExpandArrow = false;
            MenuColors.MenuItemPressedInvertExpandArrow = true;
            MenuColors.MenuItemSelectedInvertExpandArrow = true;
            MenuColors.SeparatorColor = colorBackground;
            // Called after every directly assigned value above. Only the unread badge color, the
            // renderer and the assignment check come after it.
            InheritColors();

            CategoryTabUnreadCountBadgeForeground = colorViolette;
            // The renderer is built from menuColors after the MenuColors block has been filled in.
            renderer = new ThemeToolStripRenderer(menuColors);
            // Runs last, against DefaultColorTheme.Instance, so every assignment in this
            // constructor is in place when the check is made.
            CheckAllColorsAssigned(DefaultColorTheme.Instance);
        }
    }
}
