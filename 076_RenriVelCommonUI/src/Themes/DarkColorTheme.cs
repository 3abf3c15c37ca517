/*
 * Builds a dark color theme by writing every color, corner radius, spacing and flag that
 * StandardSerializableColorTheme exposes, all inside one constructor, and offers a shared static
 * Instance. Six holder objects for buttons and data grids are created first and handed to theme
 * properties before any of their members are set. Several holders start from another holder
 * through ReadFrom and then overwrite a few members, so each source is fully set before it is
 * read. Many members copy values assigned earlier, such as LightLine, FormForeground, BorderLine
 * and dgBg, so moving a line can change what a later copy picks up. InheritColors runs after the
 * bulk of the assignments, and CheckAllColorsAssigned, given the default theme's instance, is the
 * last step.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Declares only a static instance and a constructor. Every setting is a write to a member it
/// inherits from StandardSerializableColorTheme, so the look comes entirely from the values
/// assigned below.
/// </summary>
public class DarkColorTheme : StandardSerializableColorTheme
{
    /// <summary>
    /// Built once by the static property initializer when the class is initialized, and that same
    /// object is returned on each read. The constructor is public, so other code can still create
    /// separate instances.
    /// </summary>
    public static DarkColorTheme Instance { get; } = new DarkColorTheme();

    /// <summary>
    /// Runs in a fixed order: create holders, set theme-level colors, fill each holder, derive
    /// copies through ReadFrom, call InheritColors, and finally run the check. Because many members
    /// are copied from ones set earlier, each read must stay below the write it depends on.
    /// </summary>
    public DarkColorTheme()
    {
        // All six holders are created here and bound to theme properties in the next lines, before
        // any of their members are assigned. captionButtonColors is filled from buttonColors much
        // further down. hyperlinkButtonColors, dgButtonColors and dgHighlightedButtonColors are
        // filled near the end of the constructor.
        ToolStripColors.CustomButtonColors captionButtonColors = new();
        DataGridColors.CustomDataGridColors mainFormDataGridColors = new();
        DataGridColors.CustomDataGridHeaderColors mainFormDataGridHeaderColors = new();
        ToolStripColors.CustomButtonColors hyperlinkButtonColors = new();
        ToolStripColors.CustomButtonColors dgButtonColors = new();
        ToolStripColors.CustomButtonColors dgHighlightedButtonColors = new();
        ButtonColors = dgButtonColors;
        HighlightedButtonColors = dgHighlightedButtonColors;
        RoundedCornersRadius = 8;
        MainFormDataGridColors = mainFormDataGridColors;
        MainFormDataGridHeaderColors = mainFormDataGridHeaderColors;

        // Bound to CardsColors while still empty. Its members are only filled once
        // businessCardsColors is complete, through ReadFrom, and its card border is then cleared.
        ItemCardsColors.CustomItemCardsColors cardsColors = new();
        CardsColors = cardsColors;

        Color dgAlternativeBg = Color.FromArgb(57, 57, 57);
        // dgBg (45, 45, 45) is the shared data-grid surface. It is reused for the three header
        // stops, the grid background, grid lines, group rows, the main-form odd rows and the
        // sidebar grid, so changing it here shifts all of those together.
        Color dgBg = Color.FromArgb(45, 45, 45);

        // The MenuColors.* writes near the end go through the property assigned on the next line.
        // The same menuColors local is also what the ThemeToolStripRenderer receives at the end of
        // the constructor.
        ContextMenuStripColors.MenuColors menuColors = new();
        MenuColors = menuColors;
        // (35, 37, 35) is a near-black with a slightly higher green component. It recurs as the
        // panel color for the information bar, wizard header, grid header hover, sidebar button
        // hover, notification header and attachments. CalendarTasksHeaderBackground copies it
        // later through FormBackground.
        FormBackground = Color.FromArgb(35, 37, 35);
        FormForeground = Color.White;
        FormCaptionButtonColors = captionButtonColors;
        // Caption buttons use 61 grey for hover and checked and 80 grey for pressed. These match
        // the buttonColors holder below, so title-bar buttons and ordinary toolbar buttons react
        // with the same shades.
        FormCaptionButtonBackgroundPressed = Color.FromArgb(80, 80, 80);
        FormCaptionButtonBackgroundOver = Color.FromArgb(61, 61, 61);
        FormCaptionButtonBackgroundChecked = Color.FromArgb(61, 61, 61);
        // Color.Transparent has alpha 0, so the header lets whatever is drawn beneath it show
        // through. Both header foregrounds are the same 175 grey, which makes active and inactive
        // headers look identical.
        FormHeader = Color.Transparent;
        FormHeaderActive = Color.Transparent;
        FormHeaderForeground = Color.FromArgb(175, 175, 175);
        FormHeaderActiveForeground = Color.FromArgb(175, 175, 175);
        // The three-argument Color.FromArgb sets alpha to 255, so each of these is opaque. Both
        // MainFormBackground stops are (45, 45, 45), so any blend between them comes out as one
        // flat color.
        SendMailFormBackground = Color.FromArgb(45, 45, 45);
        ReadMailFormBackground = Color.FromArgb(45, 45, 45);
        MainFormBackgroundStart = Color.FromArgb(45, 45, 45);
        MainFormBackgroundEnd = Color.FromArgb(45, 45, 45);
        MainFormHeader = Color.FromArgb(45, 45, 45);
        // (97, 173, 255) is the one link blue. It is repeated for mail links, visited mail links,
        // mail header links, tree "show more" nodes, calendar links and the multiline header
        // select and sort fonts, so visited and unvisited links look alike.
        Link = Color.FromArgb(97, 173, 255);
        BorderLine = Color.FromArgb(65, 65, 65);
        // BorderLine and LightLine are both (65, 65, 65), and DarkLine (83) is lighter than
        // either. GroupsBorder, PopupFormBorder, the account wizard borders and the attachment
        // borders copy these values below.
        BorderLineActive = Color.Transparent;
        DarkLine = Color.FromArgb(83, 83, 83);
        LightLine = Color.FromArgb(65, 65, 65);
        MainFormInformationBarBackground = Color.FromArgb(35, 37, 35);
        MainFormInformationBarForeground = Color.White;
        AntiphishingBarBackground = Color.FromArgb(45, 45, 45);
        ShowMainFormVerticalSplitterLines = true;
        ShowMainFormHorizontalTopLine = true;
        GroupHeaderBackground = Color.FromArgb(49, 49, 49);
        GroupHeaderForeground = Color.White;
        WizardHeaderBackground = Color.FromArgb(35, 37, 35);
        WizardHeaderForeground = Color.White;
        MessagesMultilineFirstLineColor = Color.White;
        MessagesMultilineSecondLineColor = Color.FromArgb(189, 189, 189);
        MessagesMultilineThirdLineColor = Color.FromArgb(165, 165, 165);
        MessagesMultilineTimeColor = Color.FromArgb(175, 175, 175);
        // The unread-message background (17, 18, 17) is darker than FormBackground (35, 37, 35).
        // On this dark surface, unread rows stand out by being darker rather than lighter.
        MessagesUnreadBackgroundStart = Color.FromArgb(17, 18, 17);
        MessagesUnreadBackgroundEnd = Color.FromArgb(17, 18, 17);
        MessagePanelBackground = Color.FromArgb(35, 37, 35);
        MailBackground = Color.FromArgb(35, 37, 35);
        MailForeground = Color.FromArgb(210, 210, 210);
        MailLink = Color.FromArgb(97, 173, 255);
        MailLinkVisited = Color.FromArgb(97, 173, 255);
        // (255, 148, 0) is the orange accent. It is reused for the add-item line, account warning,
        // progress bars, spinning wheel, highlighted buttons and menu selection.
        SearchBoxActiveBorderColor = Color.FromArgb(255, 148, 0);
        MailHeaderBackground = Color.FromArgb(55, 55, 55);
        MailHeaderLink = Color.FromArgb(97, 173, 255);
        MailSubject = Color.White;
        MailHeaderForeground = Color.FromArgb(175, 175, 175);
        MailHeaderConversationLine = Color.FromArgb(76, 76, 76);
        MailHeaderConversationCountForeground = Color.FromArgb(189, 189, 189);
        MailHeaderConversationCountBackground = Color.FromArgb(57, 57, 57);
        MailHeaderConversationCountForegroundHover = Color.FromArgb(189, 189, 189);
        MailHeaderConversationCountBackgroundHover = Color.FromArgb(85, 85, 85);
        // A focused input control gets a blue border (45, 145, 255), other focused controls get
        // white, and an unfocused input gets 120 grey. The same blue is reused for underlines and
        // selected attachments.
        FocusedInputControlBorder = Color.FromArgb(45, 145, 255);
        FocusedControlBorder = Color.White;
        UnfocusedInputControlBorder = Color.FromArgb(120, 120, 120);

        // Only the disabled-checked state of the radio button colors is assigned in this
        // constructor. The three shades step up from 104 to 127, with the green component one
        // higher than the others in each.
        radioButtonColors.DisabledCheckedColors.Border = Color.FromArgb(104, 105, 104);
        radioButtonColors.DisabledCheckedColors.BorderShadow = Color.FromArgb(118, 119, 118);
        radioButtonColors.DisabledCheckedColors.InnerBorder = Color.FromArgb(127, 128, 127);

        // A selected chat message uses the same 57 grey as odd grid rows. A starred message gets a
        // dark olive (49, 49, 32) so it differs from a plain selection.
        ChatSelectedMessageBackColor = Color.FromArgb(57, 57, 57);
        ChatSelectedMessageForeColor = Color.FromArgb(255, 255, 255);
        ChatStarredMessageBackColor = Color.FromArgb(49, 49, 32);
        ChatMessageMenuTooltipBackColor = Color.FromArgb(32, 32, 32);
        ChatMessageMenuTooltipForeColor = Color.FromArgb(255, 255, 255);
        ChatMessageMenuItemHoverBackColor = Color.FromArgb(35, 37, 35);
        // Corner radii are plain integers. The send button matches RoundedCornersRadius (8), and
        // the thread box uses twice that (16).
        ChatMessageSendButtonCornerRadius = 8;
        ChatDateSeparatorLine = Color.FromArgb(57, 57, 57);
        ChatThreadBoxBackColor = Color.FromArgb(45, 45, 45);
        ChatThreadBoxCornerRadius = 16;
        ChatThreadBoxBorderColor = Color.FromArgb(28, 28, 28);
        ChatMessageMenuBorderColor = Color.FromArgb(47, 47, 47);
        ChatMessageMenuForeground = Color.FromArgb(189, 189, 189);
        ChatMessageMenuBackground = Color.FromArgb(57, 57, 57);
        ChatDateSeparatorForeground = Color.FromArgb(189, 189, 189);
        ChatDateSeparatorBackground = Color.FromArgb(57, 57, 57);

        // The header has the three gradient stops at dgBg at rest, all at (35, 37, 35) on hover
        // and all black when pressed. Equal stops make each state a flat fill that darkens as
        // interaction deepens.
        dataGridHeaderColors.GridHeaderStart = dgBg;
        dataGridHeaderColors.GridHeaderMiddle = dgBg;
        dataGridHeaderColors.GridHeaderEnd = dgBg;
        dataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(35, 37, 35);
        dataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(35, 37, 35);
        dataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(35, 37, 35);
        dataGridHeaderColors.GridHeaderPressedStart = Color.Black;
        dataGridHeaderColors.GridHeaderPressedMiddle = Color.Black;
        dataGridHeaderColors.GridHeaderPressedEnd = Color.Black;
        dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(175, 175, 175);
        dataGridHeaderColors.GridHeaderBorder = Color.FromArgb(35, 37, 35);
        // Multiline header select and sort text uses the link blue. The sort hover uses the
        // brighter focus blue (45, 145, 255), which the main-form header copy sets again after
        // ReadFrom.
        dataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(97, 173, 255);
        dataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(97, 173, 255);
        dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(45, 145, 255);

        // Base grid rows alternate between Background (45) and OddItemBackground (57). The
        // main-form and sidebar grids are derived from this holder further down.
        dataGridColors.Background = dgBg;
        dataGridColors.FontColor = Color.White;
        dataGridColors.OddItemBackground = Color.FromArgb(57, 57, 57);
        // An active selection is (41, 132, 229), while the focused row is the darker (37, 118,
        // 204). An inactive selection falls back to 57 grey. Sub-items and groups repeat the same
        // three shades.
        dataGridColors.SelectedItemBackgroundStart = Color.FromArgb(41, 132, 229);
        dataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(41, 132, 229);
        dataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(57, 57, 57);
        dataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(57, 57, 57);
        dataGridColors.FocusedItemBackgroundStart = Color.FromArgb(37, 118, 204);
        dataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(37, 118, 204);
        dataGridColors.SelectedItemFontColor = Color.White;
        // Reads Background, so it has to follow that assignment. Both borders become (45, 45, 45)
        // and merge into the row background.
        dataGridColors.SelectedItemBorder = dataGridColors.Background;
        dataGridColors.DisabledItemBorder = dataGridColors.Background;
        dataGridColors.AddItemLineColor = Color.FromArgb(255, 148, 0);
        dataGridColors.AddItemLineForeColor = Color.FromArgb(175, 175, 175);
        dataGridColors.UseRoundedCornersForDatagridSelection = false;
        dataGridColors.GridColor = dgBg;
        dataGridColors.SubItemsBackgroundStart = Color.FromArgb(62, 62, 62);
        dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(62, 62, 62);
        dataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(41, 132, 229);
        dataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(41, 132, 229);
        dataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(37, 118, 204);
        dataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(37, 118, 204);
        dataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(57, 57, 57);
        dataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(57, 57, 57);
        dataGridColors.GroupsBackgroundStart = dgBg;
        dataGridColors.GroupsBackgroundEnd = dgBg;
        dataGridColors.GroupsForeground = Color.FromArgb(175, 175, 175);
        // Copies LightLine (65, 65, 65). The copy is a value, because Color is a struct, so a
        // later change to LightLine would not reach this member.
        dataGridColors.GroupsBorder = LightLine;
        dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);
        dataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(41, 132, 229);
        dataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(41, 132, 229);
        dataGridColors.GroupsSelectedForeground = Color.White;
        dataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(37, 118, 204);
        dataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(37, 118, 204);
        // The olive (113, 113, 22) is the same value given to HighlightColor near the end. The two
        // are assigned separately, so changing one does not change the other.
        dataGridColors.SelectedItemHighlightColor = Color.FromArgb(113, 113, 22);

        // ReadFrom is given dataGridColors only after all its members above are set. The main-form
        // overrides that follow are the last writes to those members in this constructor.
        mainFormDataGridColors.ReadFrom(dataGridColors);
        mainFormDataGridHeaderColors.ReadFrom(dataGridHeaderColors);
        mainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(35, 37, 35);
        mainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(35, 37, 35);
        mainFormDataGridColors.GroupsForeground = Color.FromArgb(204, 204, 204);
        // In the main form, rows alternate between (35, 37, 35) and dgBg (45), one step darker
        // than the base grid's 45 and 57. Grid lines become black.
        mainFormDataGridColors.Background = Color.FromArgb(35, 37, 35);
        mainFormDataGridColors.OddItemBackground = dgBg;
        mainFormDataGridColors.GridColor = Color.Black;
        // Unlike the base grid, whose selected border merges into the background, the main-form
        // grid outlines the selected row in focus blue (37, 118, 204).
        mainFormDataGridColors.SelectedItemBorder = Color.FromArgb(37, 118, 204);
        mainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(45, 145, 255);

        // The sidebar grid is built from the finished dataGridColors. Its background and group
        // colors are written as dgBg after ReadFrom, so it keeps those values whatever ReadFrom
        // copies. It is bound to SidebarDataGridColors only after it is filled.
        DataGridColors.CustomDataGridColors sidebarDataGridColors = new();
        sidebarDataGridColors.ReadFrom(dataGridColors);
        sidebarDataGridColors.Background = dgBg;
        sidebarDataGridColors.GroupsBackgroundStart = dgBg;
        sidebarDataGridColors.GroupsBackgroundEnd = dgBg;
        SidebarDataGridColors = sidebarDataGridColors;

        MainFormGridConversationCountBackground = Color.FromArgb(55, 55, 55);

        MainFormGridConversationCountForeground = Color.White;

        MainFormGridImageTintColor = Color.FromArgb(215, 215, 215);
        // Copies FormForeground (white) as a value. A later change to FormForeground would not
        // reach this tint.
        NoItemsImageTintColor = FormForeground;
        // A minimized sidebar uses (38, 39, 42), and a maximized one uses (45, 45, 45). Each pair
        // has equal start and end values, so each is a flat fill.
        SidebarMinimizedBackgroundStart = Color.FromArgb(38, 39, 42);
        SidebarMinimizedBackgroundEnd = Color.FromArgb(38, 39, 42);
        SidebarMaximizedBackgroundStart = Color.FromArgb(45, 45, 45);
        SidebarMaximizedBackgroundEnd = Color.FromArgb(45, 45, 45);
        SidebarContactDetailsCaptionForeground = Color.White;
        SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(45, 145, 255);
        SidebarBoxHeaderFontColor = Color.White;
        SidebarBoxExpandedHeaderStart = Color.FromArgb(45, 45, 45);
        SidebarBoxExpandedHeaderEnd = Color.FromArgb(45, 45, 45);
        SidebarBoxSettingsIconOverColor = Color.White;
        SidebarBoxSettingsIconColor = Color.White;
        SidebarBoxHeaderFontSizeFactor = 0;
        // The sidebar grid lines copy the multiline message colors set earlier: white, 189 and
        // 175. These copies must stay below those assignments.
        SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
        SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
        SidebarGridTimeColor = MessagesMultilineTimeColor;
        PopupFormBackgroundStart = Color.FromArgb(45, 45, 45);
        PopupFormBackgroundEnd = Color.FromArgb(45, 45, 45);
        // The popup border copies BorderLine (65, 65, 65). Popup background stops are both (45,
        // 45, 45).
        PopupFormBorder = BorderLine;
        PopupFormForeground = Color.White;

        // First-level tree nodes copy FormHeaderForeground (175 grey). Deeper nodes use the
        // brighter 244, so top-level entries read as dimmer headings.
        treeViewColors.FirstLevelForeground = FormHeaderForeground;
        treeViewColors.Foreground = Color.FromArgb(244, 244, 244);
        treeViewColors.Background = Color.FromArgb(45, 45, 45);
        treeViewColors.SelectedInactiveItemForeground = Color.White;
        treeViewColors.SelectedItemForeground = Color.White;
        treeViewColors.SelectedItemBackgroundStart = Color.FromArgb(37, 118, 204);
        treeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(37, 118, 204);
        treeViewColors.SelectedItemBorder = Color.Transparent;
        treeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(57, 57, 57);
        treeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(57, 57, 57);
        treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
        treeViewColors.NodeShowMoreForeground = Color.FromArgb(97, 173, 255);
        treeViewColors.UseRoundedCornersForSelection = false;

        // Unread counts are drawn with no badge fill, since both backgrounds are alpha 0. The
        // count is shown through text color alone, with white normally and crimson (220, 20, 60)
        // for warnings.
        UnreadCountBackground = Color.Transparent;
        UnreadCountWarningBackground = Color.Transparent;
        UnreadCountForeground = Color.White;
        UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);
        AccountWarning = Color.FromArgb(255, 148, 0);
        AccountWarningHover = Color.Gray;
        // Attachment corners use radius 100, much larger than the category radius of 4. The
        // message-detail radius copies 100.
        AttachmentCornerRadius = 100;
        MessageDetailAttachmentCornerRadius = AttachmentCornerRadius;
        CategoryCornerRadius = 4;
        AttachmentBackground = Color.FromArgb(35, 37, 35);
        MessageDetailAttachmentBackground = Color.FromArgb(35, 37, 35);

        AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);
        // Each MessageDetail attachment member copies its Attachment counterpart at the moment of
        // assignment, as a value. Changing an Attachment member afterward would leave the
        // message-detail side unchanged.
        AttachmentBorder = DarkLine;
        MessageDetailAttachmentBorder = AttachmentBorder;
        AttachmentSelectedBorder = Color.FromArgb(175, 175, 175);
        MessageDetailAttachmentSelectedBorder = AttachmentSelectedBorder;
        AttachmentSelectedBackground = Color.FromArgb(45, 145, 255);
        MessageDetailAttachmentSelectedBackground = AttachmentSelectedBackground;
        AttachmentSelectedText = Color.White;
        MessageDetailAttachmentSelectedText = AttachmentSelectedText;
        AttachmentText = Color.White;
        MessageDetailAttachmentText = AttachmentText;

        TextBoxContactForeground = Color.White;
        // Contact tokens in a text box are a muted blue (39, 78, 116) with a lighter border (62,
        // 101, 140). A selected token switches its fill and border to the focus blue, so only the
        // token's own color shows the selection.
        TextBoxContactBackground = Color.FromArgb(39, 78, 116);
        TextBoxContactBorder = Color.FromArgb(62, 101, 140);
        TextBoxSelectedContactForeground = Color.White;
        TextBoxSelectedContactBackground = Color.FromArgb(45, 145, 255);
        TextBoxSelectedContactBorder = Color.FromArgb(45, 145, 255);

        NotificationWindowHeaderIconColor = Color.FromArgb(180, 180, 180);
        NotificationWindowHeaderIconOverColor = Color.White;
        NotificationWindowHeaderForeground = Color.White;
        NotificationWindowForeground = Color.White;
        NotificationWindowGrayText = Color.FromArgb(200, 200, 200);

        // The background and header pairs each use equal start and end values, and the angle is 0.
        // The notification window is therefore filled with flat colors.
        NotificationWindowBackgroundStart = Color.FromArgb(45, 45, 45);
        NotificationWindowBackgroundEnd = Color.FromArgb(45, 45, 45);
        NotificationWindowHeaderStart = Color.FromArgb(35, 37, 35);
        NotificationWindowHeaderEnd = Color.FromArgb(35, 37, 35);
        NotificationWindowHeaderBorder = Color.Transparent;
        NotificationWindowBorder = Color.FromArgb(35, 37, 35);
        NotificationWindowBackgroundGradientAngle = 0;
        NotificationWindowUseRoundedCorners = true;

        // The calendar base surface is (38, 39, 42), the same as the minimized sidebar. Headers
        // and non-working hours use (35, 37, 35), and today's header uses 57 grey.
        calendarColors.MainNavigationBackground = Color.FromArgb(45, 45, 45);
        calendarColors.MainNavigationForeground = Color.White;
        calendarColors.HeaderBackgroundStart = Color.FromArgb(35, 37, 35);
        calendarColors.HeaderBackgroundEnd = Color.FromArgb(35, 37, 35);
        calendarColors.HoursBackground = Color.FromArgb(45, 45, 45);
        calendarColors.AllDayBackground = Color.FromArgb(45, 45, 45);
        calendarColors.TodayHeaderBackgroundStart = Color.FromArgb(57, 57, 57);
        calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(57, 57, 57);
        // Reads TodayHeaderBackgroundEnd, so it must follow that assignment. The month view
        // outlines today in the same 57 grey as today's header.
        calendarColors.MonthViewTodayBorder = calendarColors.TodayHeaderBackgroundEnd;
        calendarColors.HeaderFontColor = Color.White;
        calendarColors.TodayHeaderFontColor = Color.White;
        calendarColors.SubheaderBackground = Color.FromArgb(38, 39, 42);
        calendarColors.Background = Color.FromArgb(38, 39, 42);
        // Working hours copy the calendar Background (38, 39, 42), while non-working hours use the
        // slightly different (35, 37, 35).
        calendarColors.WorkingHoursBackground = calendarColors.Background;
        calendarColors.NonWorkingHoursBackground = Color.FromArgb(35, 37, 35);
        calendarColors.HoursFontColor = Color.White;
        calendarColors.AllDayFontColor = Color.White;
        calendarColors.SelectedDayBackground = Color.FromArgb(37, 118, 204);
        calendarColors.GridStrongLine = Color.FromArgb(200, 200, 200);
        calendarColors.GridLightLine = Color.FromArgb(45, 45, 45);
        calendarColors.GridVeryLightLine = Color.FromArgb(200, 200, 200);
        calendarColors.GridDarkLine = Color.FromArgb(200, 200, 200);
        calendarColors.MonthViewDayHeaderFontColor = Color.White;
        calendarColors.MonthViewDayHeaderEvenFontColor = Color.White;
        calendarColors.MonthViewDayHeaderStart = Color.Transparent;
        calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
        calendarColors.HeaderBorder = Color.FromArgb(120, 120, 120);
        calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(120, 120, 120);
        // The current-time line is orange-red (255, 69, 0). The today circle in the header is blue
        // (26, 115, 232) with white text.
        calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
        calendarColors.EvenMonthBackground = Color.FromArgb(45, 45, 45);
        calendarColors.HeaderTodayCircleFontColor = Color.White;
        calendarColors.HeaderTodayCircleColor = Color.FromArgb(26, 115, 232);
        calendarColors.SelectedEventBorder = Color.White;
        calendarColors.TodayLinkColor = Color.FromArgb(97, 173, 255);
        calendarColors.MoreEventsLinkColor = Color.FromArgb(97, 173, 255);
        // Event and invitation borders are drawn, while unselected-event transparency and linear
        // gradients are switched off. Event fills are therefore solid.
        calendarColors.RenderEventInvitationsBorders = true;
        calendarColors.RenderEventBorders = true;
        calendarColors.UseTransparencyForUnselectedEvents = false;
        calendarColors.UseLinearGradientsForEvents = false;
        calendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(28, 29, 30);
        calendarColors.AllAttendeesFreebusyFontColor = FormForeground;
        // Copies FormBackground (35, 37, 35). CalendarTasksDraggedTaskPointer is pure red.
        CalendarTasksHeaderBackground = FormBackground;
        CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
        // Copies SidebarMaximizedBackgroundStart (45, 45, 45), so it must stay below that
        // assignment. The selection border and both background stops all share 65 grey.
        sidebarDateSelectorColors.Background = SidebarMaximizedBackgroundStart;
        DateSelectorInactiveForeground = Color.FromArgb(204, 204, 204);
        DateSelectorForeground = Color.White;
        DateSelectorSelectionBorder = Color.FromArgb(65, 65, 65);
        DateSelectorSelectionBackgroundEnd = Color.FromArgb(65, 65, 65);
        DateSelectorSelectionBackgroundStart = Color.FromArgb(65, 65, 65);
        UseRoundedCornersForDateSelector = true;

        // businessCardsColors is the source for both cardsColors and wizardCardsColors. Its
        // members must be complete before those two ReadFrom calls.
        businessCardsColors.CardsBorder = DarkLine;
        businessCardsColors.CardsForeground = Color.White;
        businessCardsColors.CardsSelectedBorder = Color.FromArgb(191, 218, 232);
        businessCardsColors.CardsSelectedBackground = Color.FromArgb(37, 118, 204);
        businessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(57, 57, 57);
        businessCardsColors.Background = Color.FromArgb(45, 45, 45);
        businessCardsColors.CardsBackground = Color.FromArgb(45, 45, 45);
        businessCardsColors.CardsHorizontalLine = Color.Transparent;

        // After copying the business-card colors, the generic cards drop their border by setting
        // it to alpha 0. Every other copied member is kept.
        cardsColors.ReadFrom(businessCardsColors);
        cardsColors.CardsBorder = Color.Transparent;

        // The bluish near-black (25, 26, 34) is shared by the contacts selector, widget header and
        // body, and the infinite progress track.
        ContactsSelectorItemBackground = Color.FromArgb(25, 26, 34);

        WidgetHeaderStart = Color.FromArgb(25, 26, 34);
        WidgetHeaderEnd = Color.FromArgb(25, 26, 34);
        WidgetHeaderFontColorDark = Color.FromArgb(235, 235, 235);
        WidgetHeaderFontColorLight = Color.Black;
        WidgetBackgroundStart = Color.FromArgb(25, 26, 34);
        WidgetBackgroundEnd = Color.FromArgb(25, 26, 34);
        WidgetBorder = Color.Black;
        ProgressBarInfiniteProgress = Color.FromArgb(255, 148, 0);
        ProgressBarInfiniteProgressBackground = Color.FromArgb(25, 26, 34);
        ProgressBarProgress = Color.FromArgb(255, 148, 0);
        SpinningWheelForeground = Color.FromArgb(255, 148, 0);

        ScrollbarThumb = Color.FromArgb(114, 114, 114);
        ScrollbarThumbHover = Color.FromArgb(150, 150, 150);

        TabPageForeColor = Color.White;
        TabPageBackColor = Color.FromArgb(45, 45, 45);
        tabColors.TabForeColor = Color.White;
        tabColors.TabBackColor = Color.Transparent;
        tabColors.TabInactiveForeColor = Color.White;
        tabColors.TabInactiveBackColor = Color.Transparent;
        tabColors.TabHoverBackColor = Color.Transparent;
        tabColors.TabHoverForeColor = Color.White;
        // Tabs are transparent in every state, with white text, so they differ only in spacing (6)
        // and in whatever the tab control draws.
        tabColors.TabSpace = 6;
        // The account wizard boxes use LightLine borders in both expanded and collapsed states,
        // with transparent headers and backgrounds.
        AccountWizardBoxBorderExpanded = LightLine;
        AccountWizardBoxHeaderExpanded = Color.Transparent;
        AccountWizardBoxBorderCollapsed = LightLine;
        AccountWizardBoxHeaderCollapsed = Color.Transparent;
        AccountWizardBoxSpacing = 8;
        AccountWizardBoxBackground = Color.Transparent;
        AccountWizardBoxHeaderIconColor = Color.FromArgb(125, 125, 125);

        // Wizard cards start from the business-card colors. Their selected border is the focus
        // blue instead of the light (191, 218, 232).
        wizardCardsColors.ReadFrom(businessCardsColors);
        wizardCardsColors.CardsBorder = Color.Transparent;
        wizardCardsColors.CardsSelectedBorder = Color.FromArgb(45, 145, 255);
        // Copies AccountWizardBoxHeaderExpanded, which is Transparent and set above, so this must
        // stay below that assignment.
        wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
        wizardCardsColors.CardsBackground = Color.Transparent;

        // General buttons are transparent at rest, 61 grey on hover and checked, and 80 grey when
        // pressed, with white text throughout. Images and drop-down arrows are inverted in the
        // rest, hover, checked and pressed states.
        buttonColors.ButtonBackColor = Color.Transparent;
        buttonColors.ButtonTextColor = Color.White;
        buttonColors.ButtonHoverBackColor = Color.FromArgb(61, 61, 61);
        buttonColors.ButtonHoverTextColor = Color.White;
        buttonColors.ButtonBorderColor = Color.Transparent;
        buttonColors.ButtonBorderHoverColor = Color.Transparent;
        buttonColors.ButtonBorderCheckedColor = Color.Transparent;
        buttonColors.ButtonBorderPressedColor = Color.Transparent;
        buttonColors.ButtonBorderDisabledColor = Color.Transparent;
        buttonColors.ButtonCheckedBackColor = Color.FromArgb(61, 61, 61);
        buttonColors.ButtonCheckedTextColor = Color.White;
        buttonColors.ButtonPressedBackColor = Color.FromArgb(80, 80, 80);
        buttonColors.ButtonPressedTextColor = Color.White;
        buttonColors.ButtonDisabledBackColor = Color.Transparent;
        buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
        buttonColors.ButtonInvertImage = true;
        buttonColors.ButtonCheckedInvertImage = true;
        buttonColors.ButtonPressedInvertImage = true;
        buttonColors.ButtonHoverInvertImage = true;
        buttonColors.ButtonInvertDropDownArrow = true;
        buttonColors.ButtonCheckedInvertDropDownArrow = true;
        buttonColors.ButtonPressedInvertDropDownArrow = true;
        buttonColors.ButtonHoverInvertDropDownArrow = true;
        // Copies DarkLine (83, 83, 83) as the split-line color shown on hover.
        buttonColors.ButtonDropDownSplitLineHoverColor = DarkLine;

        // captionButtonColors is read from buttonColors only after buttonColors is complete. Then
        // its four text states are set to 175 grey to match FormHeaderForeground. It was bound to
        // FormCaptionButtonColors at the start while still empty.
        captionButtonColors.ReadFrom(buttonColors);
        captionButtonColors.ButtonTextColor = Color.FromArgb(175, 175, 175);
        captionButtonColors.ButtonHoverTextColor = Color.FromArgb(175, 175, 175);
        captionButtonColors.ButtonCheckedTextColor = Color.FromArgb(175, 175, 175);
        captionButtonColors.ButtonPressedTextColor = Color.FromArgb(175, 175, 175);

        // Highlighted buttons are set member by member, without ReadFrom. The rest state is orange
        // (255, 148, 0), hover is (255, 122, 2), and checked and pressed are (230, 109, 0).
        // Disabled is 80 grey with near-black (40) text, and inversion also covers the disabled
        // state.
        highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 122, 2);
        highlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(230, 109, 0);
        highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(230, 109, 0);
        highlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(80, 80, 80);
        highlightedButtonColors.ButtonBackColor = Color.FromArgb(255, 148, 0);
        highlightedButtonColors.ButtonTextColor = Color.FromArgb(250, 250, 250);
        highlightedButtonColors.ButtonHoverTextColor = Color.White;
        highlightedButtonColors.ButtonCheckedTextColor = Color.White;
        highlightedButtonColors.ButtonPressedTextColor = Color.White;
        highlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(40, 40, 40);
        highlightedButtonColors.ButtonBorderColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
        highlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
        highlightedButtonColors.ButtonHoverInvertImage = true;
        highlightedButtonColors.ButtonCheckedInvertImage = true;
        highlightedButtonColors.ButtonPressedInvertImage = true;
        highlightedButtonColors.ButtonDisabledInvertImage = true;
        highlightedButtonColors.ButtonInvertImage = true;
        highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
        highlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
        highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
        highlightedButtonColors.ButtonDisabledInvertDropDownArrow = true;
        highlightedButtonColors.ButtonInvertDropDownArrow = true;
        // All four split-line states share the darker orange (223, 130, 0), so the split stays
        // visible against every orange background above.
        highlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(223, 130, 0);
        highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(223, 130, 0);
        highlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(223, 130, 0);
        highlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(223, 130, 0);

        // Starts from buttonColors, then clears every background and split line to alpha 0. Only
        // the focus-blue underline on hover, checked and pressed marks a state change, and the
        // underline at rest is transparent.
        underlinedButtonColors.ReadFrom(buttonColors);
        underlinedButtonColors.ButtonBackColor = Color.Transparent;
        underlinedButtonColors.ButtonCheckedBackColor = Color.Transparent;
        underlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;
        underlinedButtonColors.ButtonHoverBackColor = Color.Transparent;
        underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;
        underlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;
        underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;
        underlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;
        underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
        underlinedButtonColors.ButtonCheckedTextColor = Color.White;
        underlinedButtonColors.ButtonPressedTextColor = Color.White;
        underlinedButtonColors.ButtonHoverTextColor = Color.White;
        underlinedButtonColors.ButtonUnderline = Color.Transparent;
        underlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(45, 145, 255);
        underlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(45, 145, 255);
        underlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(45, 145, 255);
        underlinedButtonColors.ButtonHoverInvertImage = true;
        underlinedButtonColors.ButtonCheckedInvertImage = true;
        underlinedButtonColors.ButtonPressedInvertImage = true;
        underlinedButtonColors.ButtonInvertImage = true;
        underlinedButtonColors.ButtonPressedInvertDropDownArrow = true;
        underlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
        underlinedButtonColors.ButtonHoverInvertDropDownArrow = true;
        underlinedButtonColors.ButtonInvertDropDownArrow = true;

        toolStripColors.SeparatorColor = Color.FromArgb(189, 189, 189);

        // Sidebar buttons sit on (45, 45, 45). Hover and checked darken to (35, 37, 35) with
        // focus-blue text, and pressed goes to black. The focus-blue underline marks hover,
        // checked and pressed, as on underlined buttons.
        sidebarButtonColors.ButtonBackColor = Color.FromArgb(45, 45, 45);
        sidebarButtonColors.ButtonTextColor = Color.White;
        sidebarButtonColors.ButtonHoverBackColor = Color.FromArgb(35, 37, 35);
        sidebarButtonColors.ButtonHoverTextColor = Color.FromArgb(45, 145, 255);
        sidebarButtonColors.ButtonBorderColor = Color.Transparent;
        sidebarButtonColors.ButtonBorderHoverColor = Color.Transparent;
        sidebarButtonColors.ButtonBorderCheckedColor = Color.Transparent;
        sidebarButtonColors.ButtonBorderPressedColor = Color.Transparent;
        sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;
        sidebarButtonColors.ButtonCheckedBackColor = Color.FromArgb(35, 37, 35);
        sidebarButtonColors.ButtonCheckedTextColor = Color.FromArgb(45, 145, 255);
        sidebarButtonColors.ButtonPressedBackColor = Color.Black;
        sidebarButtonColors.ButtonPressedTextColor = Color.FromArgb(45, 145, 255);
        sidebarButtonColors.ButtonDisabledBackColor = Color.FromArgb(45, 45, 45);
        sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(45, 45, 45);
        sidebarButtonColors.ButtonInvertImage = true;
        sidebarButtonColors.ButtonCheckedInvertImage = true;
        sidebarButtonColors.ButtonPressedInvertImage = true;
        sidebarButtonColors.ButtonHoverInvertImage = true;
        sidebarButtonColors.ButtonInvertDropDownArrow = true;
        sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
        sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
        sidebarButtonColors.ButtonHoverInvertDropDownArrow = true;
        sidebarButtonColors.ButtonUnderline = Color.Transparent;
        sidebarButtonColors.ButtonCheckedUnderline = Color.FromArgb(45, 145, 255);
        sidebarButtonColors.ButtonPressedUnderline = Color.FromArgb(45, 145, 255);
        sidebarButtonColors.ButtonHoverUnderline = Color.FromArgb(45, 145, 255);

        // Data-grid buttons get darker as interaction deepens: 139 at rest, 129 on hover, 108 when
        // pressed. The checked state flips to light 175 grey with black text and a black border,
        // which is the only non-transparent border in this holder.
        dgButtonColors.ButtonBackColor = Color.FromArgb(139, 139, 139);
        dgButtonColors.ButtonHoverBackColor = Color.FromArgb(129, 129, 129);
        dgButtonColors.ButtonPressedBackColor = Color.FromArgb(108, 108, 108);
        dgButtonColors.ButtonTextColor = Color.White;
        dgButtonColors.ButtonHoverTextColor = Color.White;
        dgButtonColors.ButtonBorderColor = Color.Transparent;
        dgButtonColors.ButtonBorderHoverColor = Color.Transparent;
        dgButtonColors.ButtonBorderCheckedColor = Color.Black;
        dgButtonColors.ButtonBorderPressedColor = Color.Transparent;
        dgButtonColors.ButtonBorderDisabledColor = Color.Transparent;
        dgButtonColors.ButtonCheckedBackColor = Color.FromArgb(175, 175, 175);
        dgButtonColors.ButtonCheckedTextColor = Color.Black;
        dgButtonColors.ButtonPressedTextColor = Color.White;
        dgButtonColors.ButtonDisabledBackColor = Color.FromArgb(175, 175, 175);
        dgButtonColors.ButtonDisabledTextColor = Color.FromArgb(45, 45, 45);
        dgButtonColors.ButtonInvertImage = true;
        dgButtonColors.ButtonCheckedInvertImage = true;
        dgButtonColors.ButtonPressedInvertImage = true;
        dgButtonColors.ButtonHoverInvertImage = true;
        dgButtonColors.ButtonInvertDropDownArrow = true;
        dgButtonColors.ButtonCheckedInvertDropDownArrow = true;
        dgButtonColors.ButtonPressedInvertDropDownArrow = true;
        dgButtonColors.ButtonHoverInvertDropDownArrow = true;

        // These use the same orange shades as highlightedButtonColors. The disabled state keeps
        // the orange background and shows itself only through 128 grey text.
        dgHighlightedButtonColors.ButtonBackColor = Color.FromArgb(255, 148, 0);
        dgHighlightedButtonColors.ButtonTextColor = Color.White;
        dgHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 122, 2);
        dgHighlightedButtonColors.ButtonHoverTextColor = Color.White;
        dgHighlightedButtonColors.ButtonBorderColor = Color.Transparent;
        dgHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;
        dgHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;
        dgHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;
        dgHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
        dgHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(230, 109, 0);
        dgHighlightedButtonColors.ButtonCheckedTextColor = Color.White;
        dgHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(230, 109, 0);
        dgHighlightedButtonColors.ButtonPressedTextColor = Color.White;
        dgHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(255, 148, 0);
        dgHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
        dgHighlightedButtonColors.ButtonInvertImage = true;
        dgHighlightedButtonColors.ButtonCheckedInvertImage = true;
        dgHighlightedButtonColors.ButtonPressedInvertImage = true;
        dgHighlightedButtonColors.ButtonHoverInvertImage = true;
        dgHighlightedButtonColors.ButtonInvertDropDownArrow = true;
        dgHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
        dgHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
        dgHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

        // With four arguments, Color.FromArgb takes alpha first. (255, 255, 255, 255) is opaque
        // white.
        ConversationSummarySubjectColor = Color.FromArgb(255, 255, 255, 255);

        // SummarizeButtonColors receives the holder before its members are written on the
        // following lines. Every border state uses the same (61, 57, 49). Only ButtonInvertImage
        // is set among the inversion flags, and it is false here, unlike in the other holders.
        SummarizeButtonColors = hyperlinkButtonColors;
        hyperlinkButtonColors.ButtonBackColor = Color.Transparent;
        hyperlinkButtonColors.ButtonHoverBackColor = Color.FromArgb(255, 20, 20, 20);
        hyperlinkButtonColors.ButtonPressedBackColor = Color.Transparent;
        hyperlinkButtonColors.ButtonDisabledBackColor = Color.Transparent;
        hyperlinkButtonColors.ButtonCheckedBackColor = Color.Transparent;
        hyperlinkButtonColors.ButtonTextColor = Color.FromArgb(255, 237, 236, 233);
        hyperlinkButtonColors.ButtonDisabledTextColor = Color.FromArgb(255, 141, 140, 137);
        hyperlinkButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 237, 236, 233);
        hyperlinkButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 237, 236, 233);
        hyperlinkButtonColors.ButtonPressedTextColor = Color.FromArgb(255, 237, 236, 233);
        hyperlinkButtonColors.ButtonBorderColor = Color.FromArgb(255, 61, 57, 49);
        hyperlinkButtonColors.ButtonBorderCheckedColor = Color.FromArgb(255, 61, 57, 49);
        hyperlinkButtonColors.ButtonBorderDisabledColor = Color.FromArgb(255, 61, 57, 49);
        hyperlinkButtonColors.ButtonBorderHoverColor = Color.FromArgb(255, 61, 57, 49);
        hyperlinkButtonColors.ButtonBorderPressedColor = Color.FromArgb(255, 61, 57, 49);
        hyperlinkButtonColors.ButtonInvertImage = false;

        // These writes go through the MenuColors property assigned at the start. Hovered and
        // pressed items turn orange with white text and inverted images, while checked items use
        // 80 grey.
        MenuColors.MenuBackColor = Color.FromArgb(45, 45, 45);
        MenuColors.MenuBorder = Color.FromArgb(38, 39, 42);
        MenuColors.MenuItemBorder = Color.Transparent;
        MenuColors.MenuItemPressedBackColor = Color.FromArgb(255, 148, 0);
        MenuColors.MenuItemSelectedBackColor = Color.FromArgb(255, 148, 0);
        MenuColors.MenuItemTextColor = Color.White;
        MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
        MenuColors.MenuItemPressedTextColor = Color.White;
        MenuColors.MenuItemSelectedTextColor = Color.White;
        MenuColors.MenuItemInvertImage = true;
        MenuColors.MenuItemPressedInvertImage = true;
        MenuColors.MenuItemSelectedInvertImage = true;
        MenuColors.MenuItemInvertExpandArrow = true;
        MenuColors.MenuItemPressedInvertExpandArrow = true;
        MenuColors.MenuItemSelectedInvertExpandArrow = true;
        MenuColors.SeparatorColor = Color.FromArgb(65, 65, 65);
        MenuColors.MenuItemCheckedInvertImage = true;
        MenuColors.MenuItemCheckedBackColor = Color.FromArgb(80, 80, 80);

        IsDarkTheme = true;

        // Disabled and read-only text boxes share the same 57 grey background and 175 grey text,
        // so the two states look the same.
        TextBoxBackground = Color.FromArgb(45, 45, 45);
        TextBoxForeground = Color.White;
        PlaceholderText = Color.FromArgb(175, 175, 175);
        TextBoxDisabledBackground = Color.FromArgb(57, 57, 57);
        TextBoxDisabledForeground = Color.FromArgb(175, 175, 175);
        TextBoxReadOnlyBackground = Color.FromArgb(57, 57, 57);
        TextBoxReadOnlyForeground = Color.FromArgb(175, 175, 175);
        HighlightColor = Color.FromArgb(113, 113, 22);

        // Called after almost every member above is assigned. The badge colors, renderer and AI
        // chat colors below are written after it returns.
        InheritColors();

        CategoryTabUnreadCountBadgeForeground = Color.White;
        // The recent-count and unread-count badges share the same 68 grey background.
        CategoryTabRecentCountBadgeBackground = Color.FromArgb(68, 68, 68);
        CategoryTabUnreadCountBadgeBackground = Color.FromArgb(68, 68, 68);

        // The renderer is built from the menuColors local that was handed to MenuColors near the
        // start of the constructor.
        renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);

        AIChatSuggestionBackground = Color.FromArgb(57, 57, 57);
        // Reads through ToolStripColors.ButtonColors after all holders are filled and
        // InheritColors has run, so it must stay below both to pick up their result.
        AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

        // Runs last and is given the default theme's shared instance. Any assignment moved below
        // this call falls outside what it sees.
        CheckAllColorsAssigned(DefaultColorTheme.Instance);
    }
}
