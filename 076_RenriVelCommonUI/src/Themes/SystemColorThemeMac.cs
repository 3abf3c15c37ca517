/*
 * Builds a full macOS color theme from AppKit system colors, so the application's custom-drawn
 * controls follow the platform appearance. All the work happens in the constructor. It creates the
 * per-control color objects (grids, tool strips, tabs, cards, tree views, calendars, buttons,
 * menus), hands them to the inherited theme properties, and then fills in their fields, so many
 * values are copied from ones set earlier and statement order matters. NSColor values are
 * converted to System.Drawing colors with ToSDColor. Named catalog colors go through the
 * ColorFromName overloads, which return fixed fallback values on systems older than macOS 10.13.
 * Dark mode is sampled while the instance is built, but IsDarkTheme and the static color helpers
 * query the system again on every access.
 */
using Foundation;
using ObjCRuntime;
using System.Drawing;
using System.Drawing.Mac;
using System.Windows.Forms;
using AppKit;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.CalendarColors;

namespace RenriVel.Common.UI.Themes
{
    /// <summary>
    /// Represents the theme settings that use the platform defaults for the macOS operating system.
    /// </summary>
    public class SystemColorThemeMac : SerializableColorTheme
    {
        /// <summary>
        /// Backing cache for IsColorFromNameSupported: null means the OS version has not been
        /// checked yet, and after the first read it holds the answer. Because it is static, that
        /// answer is shared by every instance for the rest of the process.
        /// </summary>
        private static bool? isColorFromNameSupported;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemColorThemeMac"/> class using default system color settings for macOS.
        /// </summary>
        public SystemColorThemeMac()
        {
            // Text box colors come first. ColorFromName looks the name up with NSColor.FromName on
            // macOS 10.13 or later; on older systems it returns the given components instead, here
            // opaque (255, 255, 255).
            TextBoxBackground = ColorFromName("textboxBackground", 255, 255, 255);
            TextBoxForeground = SystemColors.ControlText;
            PlaceholderText = ColorFromName("placeholderText", 156, 156, 156);

            // The two caption-button color objects are created empty. The tool strip colors below
            // reference them, and their fields are only set in the caption-button sections near
            // the end of the constructor.
            var formCaptionButtonColors = new CustomButtonColors();
            var formHighlightedCaptionButtonColors = new CustomButtonColors();

            var customToolStripColors = new CustomToolStripColors()
            {
                ButtonColors = formCaptionButtonColors,
                HighlightedButtonColors = formHighlightedCaptionButtonColors
            };

            // Each color group gets its own object with two exceptions: attachmentCardsColors is
            // the same instance as cardsColors, and mainFormTreeViewColors is the same instance as
            // treeViewColors. Setting a field through either local therefore changes the one
            // shared object.
            var dataGridColors = new CustomDataGridColors();
            var dataGridHeaderColors = new CustomDataGridHeaderColors();

            var mainFormDataGridColors = new CustomDataGridColors();

            var mainFormDataGridHeaderColors = new CustomDataGridHeaderColors();

            var sidebarDataGrid = new CustomDataGridColors();

            var cardsColors = new CustomItemCardsColors();

            var attachmentCardsColors = cardsColors;

            var treeViewColors = new CustomTreeViewColors();

            var mainFormTreeViewColors = treeViewColors;

            var tabColors = new CustomTabColors();

            var sidebarTabColors = new CustomTabColors();

            var customUnderlinedToolStripColors = new CustomUnderlinedButtonColors();

            var customButtonColors = new CustomButtonColors();

            var customHighlightedButtonColors = new CustomButtonColors();

            var customMenuColors = new ContextMenuStripColors.MenuColors();

            // The color objects are handed to the theme properties here and populated afterwards.
            // Code that reads these properties from inside this constructor before the fill
            // sections would see the objects still unset.
            DataGridColors = dataGridColors;
            DataGridHeaderColors = dataGridHeaderColors;
            MainFormDataGridColors = mainFormDataGridColors;
            MainFormDataGridHeaderColors = mainFormDataGridHeaderColors;
            SidebarDataGridColors = sidebarDataGrid;
            ToolStripColors = customToolStripColors;
            CardsColors = cardsColors;
            // CardsColors and BusinessCardsColors both receive cardsColors, and
            // AttachmentCardsColors receives it too through the alias. All three properties are
            // given one object.
            BusinessCardsColors = cardsColors;
            AttachmentCardsColors = attachmentCardsColors;
            // TreeViewColors receives mainFormTreeViewColors, which is the treeViewColors
            // instance, so both tree-view properties get the same object.
            TreeViewColors = mainFormTreeViewColors;
            MainFormTreeViewColors = mainFormTreeViewColors;
            TabColors = tabColors;
            SidebarTabColors = sidebarTabColors;
            ButtonColors = customButtonColors;
            HighlightedButtonColors = customHighlightedButtonColors;
            SidebarSelectorButtonColors = customUnderlinedToolStripColors;
            MenuColors = customMenuColors;

            // Form colors use SystemColors. The pressed, hover and checked caption-button
            // backgrounds are fixed RGB values that do not depend on the dark-mode checks used
            // elsewhere in this constructor.
            FormBackground = SystemColors.Window;
            FormForeground = SystemColors.ControlText;
            FormCaptionButtonColors = formCaptionButtonColors;
            FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
            FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
            FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);
            FormHeader = SystemColors.Window;

            // These copy FormBackground and FormHeader as they stand at this point. Color is a
            // value type, so reassigning FormBackground later would not update them.
            SendMailFormBackground = FormBackground;
            ReadMailFormBackground = FormBackground;
            MainFormBackgroundStart = FormBackground;
            MainFormBackgroundEnd = FormBackground;
            MainFormHeader = FormHeader;

            BorderLine = SystemColors.WindowFrame;

            // This overload falls back to the AppKit grid color rather than to an RGB triple when
            // named colors are unsupported.
            DarkLine = ColorFromName("darkLine", NSColor.Grid);
            LightLine = ColorFromName("lightLine", 156, 155, 156);

            // The information bar uses the control background. The anti-phishing bar reuses the
            // inactive-selection color, which is read from the system at the moment of this call.
            MainFormInformationBarBackground = NSColor.ControlBackground.ToSDColor();
            AntiphishingBarBackground = UnemphasizedSelectedContentBackgroundColor;

            ShowMainFormVerticalSplitterLines = true;
            ShowMainFormHorizontalTopLine = false;

            MessagesMultilineFirstLineColor = SystemColors.ControlText;
            // The time line of multiline message rows reuses the secondary-label color computed
            // just before.
            MessagesMultilineSecondLineColor = NSColor.SecondaryLabel.ToSDColor();
            MessagesMultilineTimeColor = MessagesMultilineSecondLineColor;

            // The active search box border copies DarkLine, so it gets the catalog color or the
            // grid-color fallback chosen above.
            SearchBoxActiveBorderColor = DarkLine;

            // Unread count badge colors come from the catalog, or from the light background and
            // dark text triples given here on older systems.
            UnreadCountBackground = ColorFromName("unreadCountBackground", 228, 226, 225);
            UnreadCountForeground = ColorFromName("unreadCountForeground", 34, 34, 36);
            // These copies are made before this constructor assigns the warning colors. The block
            // after Link assigns RecentCountForeground, RecentCountBackground, the category-tab
            // badge colors and RecentDotBackground again from the warning values set there, and
            // that later assignment is the one they keep.
            RecentCountForeground = UnreadCountWarningForeground;
            RecentCountBackground = UnreadCountWarningBackground;
            RecentCountOutline = Color.Transparent;
            RecentDotBackground = UnreadCountWarningBackground;
            RecentDotOutline = Color.Transparent;

            CategoryTabRecentCountBadgeForeground = RecentCountForeground;
            CategoryTabRecentCountBadgeBackground = RecentCountBackground;
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            CategoryTabCountBadgeFontSizePercentage = 80;
            CategoryTabRecentDotBackground = UnreadCountWarningBackground;
            CategoryTabRecentDotOutline = Color.Transparent;

            // The header uses one flat color: start, middle and end of the normal, hovered and
            // pressed gradients all receive the tableHeaderNormal color through the chain of
            // copies.
            dataGridHeaderColors.GridHeaderStart = ColorFromName("tableHeaderNormal", 236, 237, 236);
            dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderStart;
            dataGridHeaderColors.GridHeaderEnd = dataGridHeaderColors.GridHeaderStart;
            dataGridHeaderColors.GridHeaderHoveredStart = dataGridHeaderColors.GridHeaderStart;
            dataGridHeaderColors.GridHeaderHoveredMiddle = dataGridHeaderColors.GridHeaderHoveredStart;
            dataGridHeaderColors.GridHeaderHoveredEnd = dataGridHeaderColors.GridHeaderHoveredStart;
            dataGridHeaderColors.GridHeaderPressedStart = dataGridHeaderColors.GridHeaderHoveredStart;
            dataGridHeaderColors.GridHeaderPressedMiddle = dataGridHeaderColors.GridHeaderStart;
            dataGridHeaderColors.GridHeaderPressedEnd = dataGridHeaderColors.GridHeaderPressedStart;
            // Header border and text come straight from the AppKit grid and header-text colors.
            dataGridHeaderColors.GridHeaderBorder = NSColor.Grid.ToSDColor();
            dataGridHeaderColors.GridHeaderFontColor = NSColor.HeaderText.ToSDColor();
            dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridHeaderFontColor;

            // Grid body colors. On systems without named colors the odd-row shade falls back to
            // (241, 242, 242), the same triple AlternatingContentBackgroundColors uses in its
            // fallback.
            dataGridColors.Background = NSColor.ControlBackground.ToSDColor();
            dataGridColors.FontColor = SystemColors.ControlText;
            dataGridColors.OddItemBackground = ColorFromName("alternateContentBackground", 241, 242, 242);
            // Selection and focus use flat fills, with End copying Start. On systems without
            // dark-mode support SelectedContentBackgroundColor blends the accent 22 percent toward
            // (20, 20, 20); with the fallback accent (10, 96, 254) that gives about (12, 79, 203).
            dataGridColors.SelectedItemBackgroundStart = SelectedContentBackgroundColor;
            dataGridColors.SelectedItemBackgroundEnd = dataGridColors.SelectedItemBackgroundStart;
            dataGridColors.SelectedItemBackgroundInactiveStart = UnemphasizedSelectedContentBackgroundColor;
            dataGridColors.SelectedItemBackgroundInactiveEnd = dataGridColors.SelectedItemBackgroundInactiveStart;
            dataGridColors.FocusedItemBackgroundStart = SelectedContentBackgroundColor;
            dataGridColors.FocusedItemBackgroundEnd = dataGridColors.FocusedItemBackgroundStart;
            // Selected rows use the selected-menu-item text color. The row border, the disabled
            // border and the selection border all share the grid color, and the add-item line
            // follows the accent color.
            dataGridColors.SelectedItemFontColor = NSColor.SelectedMenuItemText.ToSDColor();
            dataGridColors.GridColor = NSColor.WindowBackground.ToSDColor();
            dataGridColors.SelectedItemBorder = NSColor.Grid.ToSDColor();
            dataGridColors.DisabledItemBorder = NSColor.Grid.ToSDColor();
            dataGridColors.UseRoundedCornersForDatagridSelection = false;
            dataGridColors.AddItemLineColor = AccentColor;

            // Conversation counts in the main grid share the unread badge colors set above.
            MainFormGridConversationCountBackground = UnreadCountBackground;
            MainFormGridConversationCountForeground = UnreadCountForeground;

            NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

            // Group rows use fixed gray values for background, text, border and item count,
            // independent of dark mode. Only the selected and focused group fills follow system
            // selection colors, copied from the dataGridColors fields set above.
            dataGridColors.GroupsBackgroundStart = Color.FromArgb(235, 235, 235);
            dataGridColors.GroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
            dataGridColors.GroupsForeground = Color.FromArgb(116, 127, 140);
            dataGridColors.GroupsBorder = Color.FromArgb(231, 232, 233);
            dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
            dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.SelectedItemBackgroundInactiveStart;
            dataGridColors.GroupsSelectedBackgroundEnd = dataGridColors.GroupsSelectedBackgroundStart;
            dataGridColors.GroupsSelectedForeground = SystemColors.ControlText;
            dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.SelectedItemBackgroundStart;
            dataGridColors.GroupsFocusedBackgroundEnd = dataGridColors.SelectedItemBackgroundEnd;

            // ReadFrom is called only after every dataGridColors and dataGridHeaderColors field
            // above has been set, so the main-form and sidebar grids start from the finished
            // values.
            mainFormDataGridColors.ReadFrom(dataGridColors);
            mainFormDataGridHeaderColors.ReadFrom(dataGridHeaderColors);
            // The folder header takes the main-form grid background as it stands right after
            // ReadFrom.
            MainFormGridFolderHeader = mainFormDataGridColors.Background;

            sidebarDataGrid.ReadFrom(dataGridColors);

            // The sidebar background is the window color in both minimized and maximized states,
            // with no gradient. The expanded box header is transparent, and its settings icon uses
            // fixed colors.
            SidebarMinimizedBackgroundStart = SystemColors.Window;
            SidebarMinimizedBackgroundEnd = SidebarMinimizedBackgroundStart;
            SidebarMaximizedBackgroundStart = SystemColors.Window;
            SidebarMaximizedBackgroundEnd = SidebarMaximizedBackgroundStart;
            SidebarContactDetailsCaptionForeground = NSColor.ControlText.ToSDColor();
            SidebarBoxExpandedHeaderStart = Color.Transparent;
            SidebarBoxExpandedHeaderEnd = Color.Transparent;
            SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
            SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
            SidebarBoxHeaderFontSizeFactor = 0;

            // Popup forms take the main form's start and end backgrounds, which both equal
            // FormBackground.
            PopupFormBackgroundStart = MainFormBackgroundStart;
            PopupFormBackgroundEnd = MainFormBackgroundEnd;
            PopupFormBorder = NSColor.WindowFrame.ToSDColor();
            PopupFormForeground = NSColor.ControlText.ToSDColor();

            // Tree view colors. Because mainFormTreeViewColors is the same instance, every field
            // set here applies to both tree-view properties.
            treeViewColors.Background = SystemColors.ControlLightLight;
            treeViewColors.SelectedItemBackgroundStart = NSColor.SelectedControl.ToSDColor();
            treeViewColors.SelectedItemBackgroundEnd = treeViewColors.SelectedItemBackgroundStart;
            treeViewColors.Foreground = SystemColors.ControlText;
            treeViewColors.FirstLevelForeground = treeViewColors.Foreground;
            treeViewColors.SelectedInactiveItemForeground = NSColor.SelectedControlText.ToSDColor();
            treeViewColors.SelectedItemForeground = NSColor.SelectedControlText.ToSDColor();
            treeViewColors.SelectedItemBorder = Color.Transparent;
            // Inactive selection uses the unemphasized system color with no border, and no rounded
            // corners are used for selection.
            treeViewColors.SelectedInactiveItemBackgroundStart = UnemphasizedSelectedContentBackgroundColor;
            treeViewColors.SelectedInactiveItemBackgroundEnd = treeViewColors.SelectedInactiveItemBackgroundStart;
            treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
            treeViewColors.NodeShowMoreForeground = treeViewColors.Foreground;
            treeViewColors.UseRoundedCornersForSelection = false;

            Link = NSColor.Link.ToSDColor();

            // The warning badge inverts the tree view: its background is the tree foreground and
            // its text is the tree background. The lines after it reassign the recent-count and
            // tab-badge colors from these values, so they must stay below this pair.
            UnreadCountWarningBackground = treeViewColors.Foreground;
            UnreadCountWarningForeground = treeViewColors.Background;
            RecentCountForeground = UnreadCountWarningForeground;
            RecentCountBackground = UnreadCountWarningBackground;
            RecentCountOutline = Color.Transparent;
            CategoryTabRecentCountBadgeForeground = RecentCountForeground;
            CategoryTabRecentCountBadgeBackground = RecentCountBackground;
            CategoryTabRecentCountBadgeOutline = Color.Transparent;
            RecentDotBackground = UnreadCountWarningBackground;

            AccountWarning = Color.FromArgb(220, 20, 60); // Crimson
            AccountWarningHover = Color.Gray;

            // Attachments have no fill or border until selected. Selection then uses the grid
            // color for the border and the text-selection background for the fill.
            AttachmentBackground = Color.Transparent;
            AttachmentBorder = Color.Transparent;
            AttachmentSelectedBorder = NSColor.Grid.ToSDColor();
            AttachmentSelectedBackground = NSColor.SelectedTextBackground.ToSDColor();
            AttachmentsInactiveArrows = NSColor.Grid.ToSDColor();

            // Mail body colors come from AppKit control text, control background and link colors.
            // Visited links are not distinguished, because MailLinkVisited copies MailLink.
            MailForeground = NSColor.ControlText.ToSDColor();
            MailBackground = NSColor.ControlBackground.ToSDColor();
            MailLink = NSColor.Link.ToSDColor();
            MailLinkVisited = MailLink;

            // The mail header shares the mail background, and its conversation line shares
            // LightLine. The conversation count badge uses fixed white, black and light gray,
            // which do not follow dark mode.
            MailHeaderBackground = MailBackground;
            MailHeaderForeground = SystemColors.ControlText;
            MailHeaderConversationLine = LightLine;
            MailHeaderConversationCountForeground = SystemColors.GrayText;
            MailHeaderConversationCountBackground = Color.White;
            MailHeaderConversationCountForegroundHover = Color.Black;
            MailHeaderConversationCountBackgroundHover = Color.FromArgb(238, 238, 238);
            MailHeaderLink = NSColor.Link.ToSDColor();

            MailSubject = SystemColors.ControlText;

            // The message panel shares the mail background. Attachment borders in message details
            // use the grid color, and their selection uses the text-selection background.
            MessagePanelBackground = MailBackground;
            MessageDetailAttachmentBorder = NSColor.Grid.ToSDColor();
            MessageDetailAttachmentSelectedBorder = NSColor.Grid.ToSDColor();
            MessageDetailAttachmentSelectedBackground = NSColor.SelectedTextBackground.ToSDColor();

            // Notification windows use fixed RGB colors throughout, so they ignore the system
            // appearance. The 90 gradient angle and the rounded-corner flag are passed through as
            // given.
            NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
            NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);
            NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
            NotificationWindowForeground = Color.FromArgb(0, 0, 0);
            NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
            NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
            NotificationWindowHeaderStart = Color.FromArgb(220, 235, 252);
            NotificationWindowHeaderEnd = Color.FromArgb(220, 235, 252);
            NotificationWindowHeaderBorder = Color.Transparent;
            NotificationWindowBorder = Color.FromArgb(153, 153, 153);

            NotificationWindowBackgroundGradientAngle = 90;
            NotificationWindowUseRoundedCorners = true;

            // sidebarCalendarColors is the same instance as calendarColors, so CalendarColors and
            // SidebarCalendarColors share every field set below. The two month-calendar properties
            // instead get separate SystemMonthCalendarColors objects.
            var calendarColors = new CustomCalendarColors();

            var sidebarCalendarColors = calendarColors;

            DateTimePickerCalendarColors = new SystemMonthCalendarColors();
            SidebarDateSelectorColors = new SystemMonthCalendarColors();

            CalendarColors = calendarColors;
            SidebarCalendarColors = sidebarCalendarColors;

            // The calendar header and the month-view day header reuse the data grid header colors,
            // so they match the tableHeaderNormal fill.
            calendarColors.MainNavigationBackground = SystemColors.Window;
            calendarColors.HeaderBackgroundStart = dataGridHeaderColors.GridHeaderStart;
            calendarColors.HeaderBackgroundEnd = calendarColors.HeaderBackgroundStart;
            calendarColors.HeaderFontColor = SystemColors.ControlText;
            calendarColors.TodayHeaderFontColor = calendarColors.HeaderFontColor;
            calendarColors.SubheaderBackground = NSColor.Grid.ToSDColor();
            calendarColors.Background = NSColor.ControlBackground.ToSDColor();
            // Non-working hours, hours and all-day areas all resolve to the calendar background,
            // through NonWorkingHoursBackground.
            calendarColors.NonWorkingHoursBackground = calendarColors.Background;
            calendarColors.HoursBackground = calendarColors.NonWorkingHoursBackground;
            calendarColors.AllDayBackground = calendarColors.NonWorkingHoursBackground;
            calendarColors.HoursFontColor = SystemColors.Control;
            calendarColors.SelectedDayBackground = NSColor.SelectedTextBackground.ToSDColor();
            // Strong, light, very light and dark grid lines all receive the same AppKit grid
            // color.
            calendarColors.GridStrongLine = NSColor.Grid.ToSDColor();
            calendarColors.GridLightLine = NSColor.Grid.ToSDColor();
            calendarColors.GridVeryLightLine = NSColor.Grid.ToSDColor();
            calendarColors.GridDarkLine = NSColor.Grid.ToSDColor();
            calendarColors.MonthViewDayHeaderFontColor = dataGridHeaderColors.GridHeaderFontColor;
            calendarColors.MonthViewDayHeaderStart = dataGridHeaderColors.GridHeaderStart;
            calendarColors.MonthViewDayHeaderEnd = dataGridHeaderColors.GridHeaderEnd;
            calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(160, 160, 160);
            calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(160, 160, 160);
            calendarColors.HeaderBorder = NSColor.Grid.ToSDColor();
            calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
            // Even months use the same alternate-content catalog color as odd grid rows, with the
            // same (241, 242, 242) fallback.
            calendarColors.EvenMonthBackground = ColorFromName("alternateContentBackground", 241, 242, 242);
            calendarColors.UseTransparencyForUnselectedEvents = false;
            calendarColors.UseLinearGradientsForEvents = false;

            // The tasks header follows the calendar header start color.
            CalendarTasksHeaderBackground = calendarColors.HeaderBackgroundStart;
            CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

            // Active and inactive date selector text share the control text color. The selection
            // is a flat fill in the text-selection background with a grid-color border.
            DateSelectorForeground = NSColor.ControlText.ToSDColor();
            DateSelectorInactiveForeground = NSColor.ControlText.ToSDColor();
            DateSelectorSelectionBorder = NSColor.Grid.ToSDColor();
            DateSelectorSelectionBackgroundStart = NSColor.SelectedTextBackground.ToSDColor();
            DateSelectorSelectionBackgroundEnd = DateSelectorSelectionBackgroundStart;
            UseRoundedCornersForDateSelector = true;

            // Card colors are set through cardsColors, the one instance behind the cards, business
            // cards and attachment cards properties. The selected-inactive background copies the
            // grid's inactive selection start, which is the unemphasized system color.
            cardsColors.CardsBorder = NSColor.Grid.ToSDColor();
            cardsColors.CardsForeground = NSColor.ControlText.ToSDColor();
            cardsColors.CardsSelectedBorder = NSColor.Grid.ToSDColor();
            cardsColors.CardsSelectedBackground = UnemphasizedSelectedContentBackgroundColor;
            cardsColors.CardsSelectedInactiveBackground = dataGridColors.SelectedItemBackgroundInactiveStart;

            cardsColors.Background = NSColor.ControlBackground.ToSDColor();
            cardsColors.CardsBackground = cardsColors.Background;
            cardsColors.CardsHorizontalLine = NSColor.Grid.ToSDColor();

            ContactsSelectorItemBackground = NSColor.ControlBackground.ToSDColor();

            // Widget headers reuse the grid header fill. Both header text variants use control
            // text, and the body is a flat window background.
            WidgetHeaderStart = dataGridHeaderColors.GridHeaderStart;
            WidgetHeaderEnd = WidgetHeaderStart;
            WidgetHeaderFontColorDark = NSColor.ControlText.ToSDColor();
            WidgetHeaderFontColorLight = NSColor.ControlText.ToSDColor();
            WidgetBackgroundStart = NSColor.WindowBackground.ToSDColor();
            WidgetBackgroundEnd = WidgetBackgroundStart;
            WidgetBorder = NSColor.Grid.ToSDColor();

            // Infinite progress uses the text-selection background on the window color, while
            // determinate progress uses a fixed color.
            ProgressBarInfiniteProgress = NSColor.SelectedTextBackground.ToSDColor();
            ProgressBarInfiniteProgressBackground = SystemColors.Window;
            ProgressBarProgress = Color.FromArgb(255, 148, 0);

            // The system scrollbar is switched off. The thumb colors come from the catalog or from
            // the gray fallbacks.
            UseSystemScrollbar = false;
            ScrollbarThumb = ColorFromName("scrollbarThumb", 211, 211, 211);
            ScrollbarThumbHover = ColorFromName("scrollbarThumbHover", 128, 128, 128);

            // Tab colors: the inactive tab keeps the active text color but sits on the window
            // color.
            tabColors.TabForeColor = SystemColors.ControlText;
            tabColors.TabBackColor = NSColor.ControlBackground.ToSDColor();
            tabColors.TabInactiveForeColor = tabColors.TabForeColor;
            tabColors.TabInactiveBackColor = SystemColors.Window;
            // Sidebar tabs start as a copy of the main tab colors through ReadFrom, then both back
            // colors are overridden. The chained assignment sets TabInactiveBackColor to
            // transparent first and then TabBackColor to the same value.
            sidebarTabColors.ReadFrom(tabColors);
            sidebarTabColors.TabBackColor = sidebarTabColors.TabInactiveBackColor = Color.Transparent;

            // Form Caption Buttons
            formCaptionButtonColors.ButtonBackColor = ColorFromName("toolstripButtonBackground", 245, 245, 245);
            // Caption-button colors come from named catalog entries. The border color is read once
            // and copied to the hover, checked, pressed and disabled border states, so all border
            // states match.
            formCaptionButtonColors.ButtonTextColor = ColorFromName("toolstripButtonText", 62, 62, 62);
            formCaptionButtonColors.ButtonHoverBackColor = ColorFromName("toolstripButtonHoverBackground", 229, 229, 229);
            formCaptionButtonColors.ButtonHoverTextColor = ColorFromName("toolstripButtonText", 62, 62, 62);
            formCaptionButtonColors.ButtonBorderColor = ColorFromName("toolstripButtonBorder", 196, 196, 196);
            formCaptionButtonColors.ButtonBorderHoverColor = formCaptionButtonColors.ButtonBorderColor;
            formCaptionButtonColors.ButtonBorderCheckedColor = formCaptionButtonColors.ButtonBorderColor;
            formCaptionButtonColors.ButtonBorderPressedColor = formCaptionButtonColors.ButtonBorderColor;
            formCaptionButtonColors.ButtonBorderDisabledColor = formCaptionButtonColors.ButtonBorderColor;
            formCaptionButtonColors.ButtonCheckedBackColor = ColorFromName("toolstripButtonBackground", 245, 245, 245);
            // Checked caption buttons keep the normal background and mark the state with
            // accent-colored text.
            formCaptionButtonColors.ButtonCheckedTextColor = AccentColor;
            formCaptionButtonColors.ButtonPressedBackColor = ColorFromName("toolstripButtonPressedBackground", 217, 217, 217);
            formCaptionButtonColors.ButtonPressedTextColor = ColorFromName("toolstripButtonText", 62, 62, 62);
            formCaptionButtonColors.ButtonDisabledBackColor = ColorFromName("toolstripButtonDisabledBackground", 245, 245, 245);
            formCaptionButtonColors.ButtonDisabledTextColor = ColorFromName("toolstripButtonDisabledText", 174, 174, 174);
            // Dark mode is sampled once here, and all eight invert flags of the caption buttons
            // take this value. This instance keeps them as set even if the system appearance
            // changes later, unlike IsDarkTheme, which re-queries on every read.
            var isDarkMode = ControlExtensions.IsAppInSystemDarkMode();
            formCaptionButtonColors.ButtonInvertImage = isDarkMode;
            formCaptionButtonColors.ButtonCheckedInvertImage = isDarkMode;
            formCaptionButtonColors.ButtonPressedInvertImage = isDarkMode;
            formCaptionButtonColors.ButtonHoverInvertImage = isDarkMode;
            formCaptionButtonColors.ButtonInvertDropDownArrow = isDarkMode;
            formCaptionButtonColors.ButtonCheckedInvertDropDownArrow = isDarkMode;
            formCaptionButtonColors.ButtonPressedInvertDropDownArrow = isDarkMode;
            formCaptionButtonColors.ButtonHoverInvertDropDownArrow = isDarkMode;

            // Highlighted Caption Buttons
            formHighlightedCaptionButtonColors.ButtonBackColor = Color.FromArgb(255, 148, 0);
            // Highlighted caption buttons use fixed colors and transparent borders. Only the
            // normal state inverts its image and drop-down arrow. The disabled state keeps the
            // normal back color with gray text.
            formHighlightedCaptionButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
            formHighlightedCaptionButtonColors.ButtonHoverBackColor = Color.FromArgb(235, 235, 235);
            formHighlightedCaptionButtonColors.ButtonHoverTextColor = Color.FromArgb(0, 0, 0);
            formHighlightedCaptionButtonColors.ButtonBorderColor = Color.Transparent;
            formHighlightedCaptionButtonColors.ButtonBorderHoverColor = Color.Transparent;
            formHighlightedCaptionButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            formHighlightedCaptionButtonColors.ButtonBorderPressedColor = Color.Transparent;
            formHighlightedCaptionButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            formHighlightedCaptionButtonColors.ButtonCheckedBackColor = Color.FromArgb(225, 225, 225);
            formHighlightedCaptionButtonColors.ButtonCheckedTextColor = Color.FromArgb(0, 0, 0);
            formHighlightedCaptionButtonColors.ButtonPressedBackColor = Color.FromArgb(225, 225, 225);
            formHighlightedCaptionButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            formHighlightedCaptionButtonColors.ButtonDisabledBackColor = Color.FromArgb(255, 148, 0);
            formHighlightedCaptionButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            formHighlightedCaptionButtonColors.ButtonInvertImage = true;
            formHighlightedCaptionButtonColors.ButtonCheckedInvertImage = false;
            formHighlightedCaptionButtonColors.ButtonPressedInvertImage = false;
            formHighlightedCaptionButtonColors.ButtonHoverInvertImage = false;
            formHighlightedCaptionButtonColors.ButtonInvertDropDownArrow = true;
            formHighlightedCaptionButtonColors.ButtonCheckedInvertDropDownArrow = false;
            formHighlightedCaptionButtonColors.ButtonPressedInvertDropDownArrow = false;
            formHighlightedCaptionButtonColors.ButtonHoverInvertDropDownArrow = false;

            // ToolStrip
            customToolStripColors.SeparatorColor = NSColor.Grid.ToSDColor();

            // Main Button
            customButtonColors.ButtonBackColor = Color.FromArgb(124, 122, 118);
            // Main buttons use fixed RGB values independent of dark mode. Hover, checked, pressed
            // and disabled share one light gray background, and the image and drop-down arrow
            // invert only in the normal state.
            customButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
            customButtonColors.ButtonHoverBackColor = Color.FromArgb(225, 225, 225);
            customButtonColors.ButtonHoverTextColor = Color.FromArgb(0, 0, 0);
            customButtonColors.ButtonBorderColor = Color.Transparent;
            customButtonColors.ButtonBorderHoverColor = Color.Transparent;
            customButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            customButtonColors.ButtonBorderPressedColor = Color.Transparent;
            customButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            customButtonColors.ButtonCheckedBackColor = Color.FromArgb(225, 225, 225);
            customButtonColors.ButtonCheckedTextColor = Color.FromArgb(0, 0, 0);
            customButtonColors.ButtonPressedBackColor = Color.FromArgb(225, 225, 225);
            customButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            customButtonColors.ButtonDisabledBackColor = Color.FromArgb(225, 225, 225);
            customButtonColors.ButtonDisabledTextColor = Color.FromArgb(255, 255, 255);
            customButtonColors.ButtonInvertImage = true;
            customButtonColors.ButtonCheckedInvertImage = false;
            customButtonColors.ButtonPressedInvertImage = false;
            customButtonColors.ButtonHoverInvertImage = false;
            customButtonColors.ButtonInvertDropDownArrow = true;
            customButtonColors.ButtonCheckedInvertDropDownArrow = false;
            customButtonColors.ButtonPressedInvertDropDownArrow = false;
            customButtonColors.ButtonHoverInvertDropDownArrow = false;

            // Highlighted Button
            customHighlightedButtonColors.ButtonBackColor = Color.FromArgb(255, 148, 0);
            // Highlighted buttons repeat the main-button scheme except for the (255, 148, 0)
            // normal and disabled backgrounds and the gray disabled text. They live in a separate
            // object, so editing one scheme leaves the other unchanged.
            customHighlightedButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
            customHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(225, 225, 225);
            customHighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(0, 0, 0);
            customHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
            customHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
            customHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
            customHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
            customHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
            customHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(225, 225, 225);
            customHighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(0, 0, 0);
            customHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(225, 225, 225);
            customHighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(0, 0, 0);
            customHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(255, 148, 0);
            customHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
            customHighlightedButtonColors.ButtonInvertImage = true;
            customHighlightedButtonColors.ButtonCheckedInvertImage = false;
            customHighlightedButtonColors.ButtonPressedInvertImage = false;
            customHighlightedButtonColors.ButtonHoverInvertImage = false;
            customHighlightedButtonColors.ButtonInvertDropDownArrow = true;
            customHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = false;
            customHighlightedButtonColors.ButtonPressedInvertDropDownArrow = false;
            customHighlightedButtonColors.ButtonHoverInvertDropDownArrow = false;

            // Selector Button
            if (ControlExtensions.IsAppInSystemDarkMode())
            {
                // Dark-mode selector buttons reuse the caption buttons' hover, pressed,
                // checked-text and disabled-text colors, so this block must stay after the
                // caption-button section. Backgrounds other than hover and pressed are
                // transparent, and every invert flag is true.
                customUnderlinedToolStripColors.ButtonBackColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonTextColor = ColorFromName("toolstripButtonText", 62, 62, 62);
                customUnderlinedToolStripColors.ButtonHoverBackColor = formCaptionButtonColors.ButtonHoverBackColor;
                customUnderlinedToolStripColors.ButtonHoverTextColor = formCaptionButtonColors.ButtonHoverTextColor;
                customUnderlinedToolStripColors.ButtonBorderColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderHoverColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderCheckedColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderPressedColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderDisabledColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonCheckedBackColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonCheckedTextColor = formCaptionButtonColors.ButtonCheckedTextColor;
                customUnderlinedToolStripColors.ButtonPressedBackColor = formCaptionButtonColors.ButtonPressedBackColor;
                customUnderlinedToolStripColors.ButtonPressedTextColor = formCaptionButtonColors.ButtonPressedTextColor;
                customUnderlinedToolStripColors.ButtonDisabledBackColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonDisabledTextColor = formCaptionButtonColors.ButtonDisabledTextColor;
                customUnderlinedToolStripColors.ButtonInvertImage = true;
                customUnderlinedToolStripColors.ButtonCheckedInvertImage = true;
                customUnderlinedToolStripColors.ButtonPressedInvertImage = true;
                customUnderlinedToolStripColors.ButtonHoverInvertImage = true;
                customUnderlinedToolStripColors.ButtonInvertDropDownArrow = true;
                customUnderlinedToolStripColors.ButtonCheckedInvertDropDownArrow = true;
                customUnderlinedToolStripColors.ButtonPressedInvertDropDownArrow = true;
                customUnderlinedToolStripColors.ButtonHoverInvertDropDownArrow = true;
            }
            else
            {
                // Light-mode selector buttons use gray text. Hover shows the unemphasized
                // selection color with accent text. Images invert in every state, while drop-down
                // arrows never do.
                customUnderlinedToolStripColors.ButtonBackColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonTextColor = Color.FromArgb(105, 105, 107);
                customUnderlinedToolStripColors.ButtonHoverBackColor = UnemphasizedSelectedContentBackgroundColor;
                customUnderlinedToolStripColors.ButtonHoverTextColor = AccentColor;
                customUnderlinedToolStripColors.ButtonBorderColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderHoverColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderCheckedColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderPressedColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonBorderDisabledColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonCheckedBackColor = Color.FromArgb(225, 225, 225);
                customUnderlinedToolStripColors.ButtonCheckedTextColor = Color.FromArgb(105, 105, 107);
                customUnderlinedToolStripColors.ButtonPressedBackColor = Color.FromArgb(225, 225, 225);
                customUnderlinedToolStripColors.ButtonPressedTextColor = Color.FromArgb(105, 105, 107);
                customUnderlinedToolStripColors.ButtonDisabledBackColor = Color.Transparent;
                customUnderlinedToolStripColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
                customUnderlinedToolStripColors.ButtonInvertImage = true;
                customUnderlinedToolStripColors.ButtonCheckedInvertImage = true;
                customUnderlinedToolStripColors.ButtonPressedInvertImage = true;
                customUnderlinedToolStripColors.ButtonHoverInvertImage = true;
                customUnderlinedToolStripColors.ButtonInvertDropDownArrow = false;
                customUnderlinedToolStripColors.ButtonCheckedInvertDropDownArrow = false;
                customUnderlinedToolStripColors.ButtonPressedInvertDropDownArrow = false;
                customUnderlinedToolStripColors.ButtonHoverInvertDropDownArrow = false;
            }

            // Menu
            customMenuColors.MenuBackColor = Color.FromArgb(255, 255, 255);
            // Context menu colors are fixed RGB values. Selected and pressed items share one
            // background with white text, and their images and expand arrows invert; normal items
            // do not invert.
            customMenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
            customMenuColors.MenuItemBorder = Color.Transparent;
            customMenuColors.MenuItemPressedBackColor = Color.FromArgb(255, 148, 0);
            customMenuColors.MenuItemSelectedBackColor = Color.FromArgb(255, 148, 0);
            customMenuColors.MenuItemTextColor = Color.FromArgb(0, 0, 0);
            customMenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
            customMenuColors.MenuItemPressedTextColor = Color.FromArgb(255, 255, 255);
            customMenuColors.MenuItemSelectedTextColor = Color.FromArgb(255, 255, 255);
            customMenuColors.MenuItemInvertImage = false;
            customMenuColors.MenuItemPressedInvertImage = true;
            customMenuColors.MenuItemSelectedInvertImage = true;
            customMenuColors.MenuItemInvertExpandArrow = false;
            customMenuColors.MenuItemPressedInvertExpandArrow = true;
            customMenuColors.MenuItemSelectedInvertExpandArrow = true;
            customMenuColors.SeparatorColor = Color.FromArgb(235, 235, 235);

            // The four-component ColorFromName overload takes alpha first. On older systems the
            // (0, 0, 0, 0) fallback is fully transparent, matching AccountWizardBoxBackground.
            AccountWizardBoxHeaderCollapsed = ColorFromName("accountWizardBoxHeaderCollapsed", 0, 0, 0, 0);
            AccountWizardBoxHeaderExpanded = ColorFromName("accountWizardBoxHeaderExpanded", 0, 0, 0, 0);
            AccountWizardBoxBackground = Color.Transparent;
            // Both wizard box border states share LightLine, so they follow the lightLine catalog
            // color or its fallback.
            AccountWizardBoxBorderExpanded = LightLine;
            AccountWizardBoxBorderCollapsed = LightLine;
            AccountWizardBoxSpacing = 0;

            // Unread badge text on category tabs uses the same catalog entry and fallback as
            // UnreadCountForeground.
            CategoryTabUnreadCountBadgeForeground = ColorFromName("unreadCountForeground", 34, 34, 36);

            // Context Menu
            StandardSerializableColorTheme.ApplyMenuCheckedColorFallback(customMenuColors, ButtonColors);
            // ApplyMenuCheckedColorFallback receives both customMenuColors and ButtonColors, so it
            // runs only after both are fully set. The renderer on the next line is built from
            // customMenuColors after that call, so it is given the menu colors in their final
            // state.
            InheritFolderHeaderColors();

            // Menu renderer
            renderer = new ContextMenuStripColors.ThemeToolStripRenderer(customMenuColors);

            // AI chat suggestions mix the sidebar background with the form foreground using a 0.95
            // factor. The hover color reuses the caption-button hover back color, so it follows
            // the toolstripButtonHoverBackground catalog entry or its fallback.
            AIChatSuggestionBackground = ColorMixer.Mix(SidebarMaximizedBackgroundStart, FormForeground, 0.95f);
            AIChatSuggestionHoverBackground = formCaptionButtonColors.ButtonHoverBackColor;
        }

        /// <inheritdoc />
        public override bool IsDarkTheme => ControlExtensions.IsAppInSystemDarkMode();

        /// <summary>
        /// Gets the color to use for a selected item in a control using a single active instance.
        /// </summary>
        public static Color UnemphasizedSelectedContentBackgroundColor => ControlExtensions.SystemSupportsDarkMode() ? NSColor.UnemphasizedSelectedContentBackground.ToSDColor() : NSColor.FromRgb(220, 220, 220).ToSDColor();

        /// <summary>
        /// Gets the color to use for a selected item in a control.
        /// </summary>
        public static Color SelectedContentBackgroundColor => ControlExtensions.SystemSupportsDarkMode() ? NSColor.SelectedContentBackground.ToSDColor() : AccentColor.ToNSColor().BlendedColor(0.22f, NSColor.FromRgb(20, 20, 20)).ToSDColor();

        /// <summary>
        /// Gets the colors to use in views that involve alternating row content.
        /// </summary>
        public static Color[] AlternatingContentBackgroundColors => ControlExtensions.SystemSupportsDarkMode() ? new[] { NSColor.AlternatingContentBackgroundColors[0].ToSDColor(), NSColor.AlternatingContentBackgroundColors[1].ToSDColor() } : new[] { NSColor.ControlBackground.ToSDColor(), NSColor.FromRgb(241, 242, 242).ToSDColor() };

        /// <summary>
        /// The first read asks NSProcessInfo whether the OS is at least 10.13.0 and stores the
        /// answer in the static field; later reads return the stored value. Every ColorFromName
        /// overload consults this property.
        /// </summary>
        private static bool IsColorFromNameSupported
        {
            get
            {
                if (!isColorFromNameSupported.HasValue)
                {
                    isColorFromNameSupported = new NSProcessInfo().IsOperatingSystemAtLeastVersion(new NSOperatingSystemVersion(10, 13, 0));
                }

                return isColorFromNameSupported.Value;
            }
        }

        /// <summary>
        /// The accent is the system control accent on systems that support dark mode, otherwise the
        /// fixed (10, 96, 254). Like the public static color properties, it is evaluated again on
        /// each access.
        /// </summary>
        private static Color AccentColor => ControlExtensions.SystemSupportsDarkMode() ? NSColor.ControlAccent.ToSDColor() : Color.FromArgb(10, 96, 254);

        /// <summary>
        /// Returns the named catalog color on 10.13 or later, otherwise an opaque color built from
        /// r, g and b. The fallback components are used only on older systems. There, values
        /// outside 0 to 255 make Color.FromArgb throw ArgumentException.
        /// </summary>
        private static Color ColorFromName(string name, int r, int g, int b)
        {
            if (!IsColorFromNameSupported)
                return Color.FromArgb(r, g, b);

            return NSColor.FromName(name).ToSDColor();
        }

        /// <summary>
        /// Same lookup as the three-component overload, with an alpha component before r, g and b
        /// in the fallback. For example, ("accountWizardBoxHeaderCollapsed", 0, 0, 0, 0) yields a
        /// fully transparent color on older systems.
        /// </summary>
        private static Color ColorFromName(string name, int a, int r, int g, int b)
        {
            if (!IsColorFromNameSupported)
                return Color.FromArgb(a, r, g, b);

            return NSColor.FromName(name).ToSDColor();
        }

        /// <summary>
        /// Variant whose fallback is an AppKit color, converted with ToSDColor just as the named
        /// color is.
        /// </summary>
        private static Color ColorFromName(string name, NSColor defaultColor)
        {
            if (!IsColorFromNameSupported)
                return defaultColor.ToSDColor();

            return NSColor.FromName(name).ToSDColor();
        }
    }
}
