/*
 * Builds a whole UI color theme from one base color. The constructor first asks whether the base
 * color is dark, then derives text grays and a few lightness shades of it through ChangeLightness.
 * It assigns those values to the inherited theme properties and to colour groups for data grids,
 * tree views, calendars, cards, buttons and menus. Several later steps read back values set
 * earlier (DarkLine, LightLine, FormBackground, the message line colors, and the button and card
 * groups copied with ReadFrom), so the order of assignments matters. InheritColors, the renderer
 * and CheckAllColorsAssigned run last.
 */
using System.Drawing;
using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Theme whose palette comes entirely from the base color handed to its constructor. It adds only
/// that constructor and a private lightness helper to StandardSerializableColorTheme.
/// </summary>
public class CustomColorTheme : StandardSerializableColorTheme
{
    /// <summary>
    /// Derives and assigns every theme value from clr. Numeric offsets passed to ChangeLightness
    /// are signed amounts, and each call works on clr itself, not on an earlier shade.
    /// </summary>
    public CustomColorTheme(Color clr)
    {
        // The caption button set is created and stored first. This same local is filled near the
        // end through ReadFrom(buttonColors) and the caption text color line.
        var formCaptionButtonColors = new ToolStripColors.CustomButtonColors();
        FormCaptionButtonColors = formCaptionButtonColors;

        // One test on the base color picks each dark/light branch below, including the text grays,
        // the third message line color, the focused border and the menu background. IsDarkTheme
        // also feeds the invert-image flags of the plain button and menu groups.
        bool isDarkTheme = clr.IsDarkColor();

        IsDarkTheme = isDarkTheme;

        // Main text color used across forms, grids, calendar headers and buttons: gray 240 on a
        // dark base and gray 40 on a light one. FromArgb with three arguments gives an opaque
        // color.
        Color toolStripButtonHoverTextColor =
            isDarkTheme ? Color.FromArgb(240, 240, 240) : Color.FromArgb(40, 40, 40);
        // Gray 200 (dark) or 235 (light). It is used as the disabled background of the highlighted
        // and non-tool-strip buttons, the pressed background of sidebar buttons, and the menu
        // separator, not as a text color.
        Color nonToolStripButtonHoverTextColor =
            isDarkTheme ? Color.FromArgb(200, 200, 200) : Color.FromArgb(235, 235, 235);

        // Single link blue shared by Link, MailLink, mail header links, the unread count text, the
        // tree "show more" text, calendar links and the category badge.
        Color hyperLinkClr = Color.FromArgb(0, 118, 247);
        Color formClr = clr;

        // Tool strip colors
        Color toolStripDarkContrastColor = ChangeLightness(clr, 0.1f);

        Color toolStripMediumContrastColor = ChangeLightness(clr, -0.2f);

        Color toolStripLightContrastColor = ChangeLightness(clr, -0.4f);

        Color toolStripVeryLightContrastColor = ChangeLightness(clr, -1.2f);

        Color toolStripButtonCheckedTextColor;

        Color toolStripButtonTextColor;

        Color toolStripButtonCheckedColor;

        // On a dark base, checked button text takes the 240 gray. On a light base it takes the
        // -1.2 shade.
        if (isDarkTheme)
        {
            toolStripButtonCheckedTextColor = toolStripButtonHoverTextColor;
        }
        else
            toolStripButtonCheckedTextColor = toolStripVeryLightContrastColor;

        // Same choice as above, so toolStripButtonTextColor and toolStripButtonCheckedTextColor
        // always hold the same value as the code stands.
        if (isDarkTheme)
        {
            toolStripButtonTextColor = toolStripButtonHoverTextColor;
        }
        else
            toolStripButtonTextColor = toolStripVeryLightContrastColor;

        // Only read by the date selector selection border and background further down.
        toolStripButtonCheckedColor = toolStripLightContrastColor;

        // Radius given as a plain number. The sidebar, chat send button and wizard spacing use
        // similar literal sizes below.
        RoundedCornersRadius = 8;

        // FormBackground is read back later for the sidebar grid background and the calendar tasks
        // header, so it must be set before those lines.
        FormBackground = formClr;

        FormForeground = toolStripButtonHoverTextColor;

        FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);

        FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);

        FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);

        FormHeader = Color.Transparent;

        SendMailFormBackground = formClr;

        ReadMailFormBackground = formClr;

        // Chained assignment: start and end get the same color, so this background has no visible
        // gradient.
        MainFormBackgroundStart = MainFormBackgroundEnd = formClr;

        MainFormHeader = Color.Transparent;

        MainFormInformationBarBackground = formClr;

        TextBoxBackground = Color.White;

        TextBoxForeground = toolStripButtonHoverTextColor;

        Link = hyperLinkClr;

        // BorderLine uses offset -0.8, stronger than the -0.5 used for the divider lines.
        BorderLine = ChangeLightness(clr, -0.8f);

        // DarkLine and LightLine share the -0.5 shade. They are read back for the unfocused input
        // border, the conversation line, the grid header border, card borders and wizard box
        // borders, so this line must stay ahead of all of them.
        DarkLine = LightLine = ChangeLightness(clr, -0.5f);

        FocusedInputControlBorder = toolStripVeryLightContrastColor;

        // Keyboard focus border is pure white on a dark base and pure black on a light one,
        // independent of the derived shades.
        FocusedControlBorder = isDarkTheme ? Color.White : Color.Black;

        UnfocusedInputControlBorder = DarkLine;

        SpinningWheelForeground = toolStripVeryLightContrastColor;

        MessagesUnreadMarkerColor = toolStripVeryLightContrastColor;

        AntiphishingBarBackground = Color.White;

        // Both splitter line flags are switched on unconditionally, whatever the base color.
        ShowMainFormVerticalSplitterLines = true;
        ShowMainFormHorizontalTopLine = true;

        GroupHeaderBackground = toolStripLightContrastColor;

        GroupHeaderForeground = toolStripButtonTextColor;

        // The three message line colors set here are copied to the sidebar grid line colors
        // further down, so those copies depend on this order.
        MessagesMultilineFirstLineColor = toolStripButtonHoverTextColor;

        MessagesMultilineSecondLineColor = toolStripButtonTextColor;

        // Third line: fixed gray 220 on a dark base, otherwise the -1.1 shade of the base color.
        MessagesMultilineThirdLineColor = isDarkTheme ? Color.FromArgb(220, 220, 220) : (ChangeLightness(clr, -1.1f));

        MessagesMultilineTimeColor = toolStripButtonCheckedTextColor;

        SearchBoxActiveBorderColor = toolStripVeryLightContrastColor;

        MessagePanelBackground = toolStripDarkContrastColor;

        MailLink = hyperLinkClr;

        MailHeaderBackground = toolStripMediumContrastColor;

        MailHeaderLink = hyperLinkClr;

        MailSubject = toolStripButtonHoverTextColor;

        MailHeaderForeground = toolStripButtonCheckedTextColor;

        MailBackground = toolStripDarkContrastColor;

        MailHeaderConversationLine = LightLine;

        MailHeaderConversationCountBackground = toolStripVeryLightContrastColor;

        MailHeaderConversationCountBackgroundHover = toolStripDarkContrastColor;

        MailHeaderConversationCountForeground = Color.White;

        MailHeaderConversationCountForegroundHover = toolStripVeryLightContrastColor;

        ChatMessageSendButtonCornerRadius = 8;

        // dataGridHeaderColors and the other lower-case colour groups below are not declared in
        // this class; they are inherited members filled in place.
        dataGridHeaderColors.GridHeaderBorder = LightLine;

        // Normal header gradient is flat: start, middle and end all equal the base color.
        dataGridHeaderColors.GridHeaderStart
            = dataGridHeaderColors.GridHeaderMiddle
            = dataGridHeaderColors.GridHeaderEnd
            = formClr;

        // Hovered header uses the -0.2 shade for all three gradient stops.
        dataGridHeaderColors.GridHeaderHoveredStart
            = dataGridHeaderColors.GridHeaderHoveredMiddle
            = dataGridHeaderColors.GridHeaderHoveredEnd
            = toolStripMediumContrastColor;

        // Pressed header recomputes the -0.5 shade, the same value given to DarkLine and
        // LightLine.
        dataGridHeaderColors.GridHeaderPressedStart
            = dataGridHeaderColors.GridHeaderPressedMiddle
            = dataGridHeaderColors.GridHeaderPressedEnd
            = ChangeLightness(clr, -0.5f);

        dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);
        dataGridHeaderColors.GridMultilineHeaderSortFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = hyperLinkClr;
        dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = toolStripButtonTextColor;


        // This Background is read again at the groups background line below, so it must be set
        // first.
        dataGridColors.Background = toolStripDarkContrastColor;
        dataGridColors.FontColor = toolStripButtonHoverTextColor;
        dataGridColors.OddItemBackground = toolStripMediumContrastColor;

        // Selected rows use the -0.4 shade while focused; when the grid is inactive they fall back
        // to the -0.2 shade that also marks odd rows.
        dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = toolStripLightContrastColor;
        dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = toolStripMediumContrastColor;

        dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = toolStripVeryLightContrastColor;

        dataGridColors.SelectedItemFontColor = Color.White;
        dataGridColors.GridColor = formClr;
        dataGridColors.SelectedItemBorder = toolStripLightContrastColor;
        dataGridColors.DisabledItemBorder = Color.Transparent;

        dataGridColors.UseRoundedCornersForDatagridSelection = false;

        MainFormGridConversationCountBackground = toolStripVeryLightContrastColor;

        MainFormGridConversationCountForeground = Color.White;

        dataGridColors.AddItemLineColor = toolStripVeryLightContrastColor;

        dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

        // Groups take the grid background set above (the +0.1 shade), for both gradient stops.
        dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;

        dataGridColors.GroupsForeground = toolStripButtonCheckedTextColor;

        dataGridColors.GroupsBorder = toolStripVeryLightContrastColor;

        dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);

        dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = toolStripLightContrastColor;

        dataGridColors.GroupsSelectedForeground = Color.White;

        dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = toolStripVeryLightContrastColor;

        // The sidebar grid set starts from dataGridColors through ReadFrom, so it is built only
        // after all dataGridColors lines above. Only Background is changed afterwards.
        var sidebarDataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors();

        sidebarDataGridColors.ReadFrom(dataGridColors);

        // FormBackground holds the base color here, so the sidebar grid blends with the form
        // instead of using the +0.1 shade.
        sidebarDataGridColors.Background = FormBackground;

        // Both SidebarDataGridColors and DataGridColors receive this sidebar set in a single
        // chained assignment.
        SidebarDataGridColors = this.DataGridColors = sidebarDataGridColors;

        SidebarMinimizedBackgroundStart = SidebarMinimizedBackgroundEnd = formClr;

        // Maximized sidebar and expanded box header backgrounds are transparent, unlike the
        // minimized sidebar, which uses the base color.
        SidebarMaximizedBackgroundStart = Color.Transparent;
        SidebarMaximizedBackgroundEnd = Color.Transparent;
        SidebarBoxHeaderFontColor = toolStripButtonTextColor;
        SidebarBoxExpandedHeaderStart = Color.Transparent;
        SidebarBoxExpandedHeaderEnd = Color.Transparent;
        SidebarBoxSettingsIconOverColor = toolStripButtonCheckedTextColor;
        SidebarBoxSettingsIconColor = toolStripVeryLightContrastColor;
        SidebarBoxHeaderFontSizeFactor = 0;

        // These read the message line colors assigned earlier. Example: on a dark base,
        // SidebarGridSecondLineColor ends up as gray 240, through toolStripButtonTextColor.
        SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;

        SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;

        SidebarGridTimeColor = MessagesMultilineTimeColor;

        // Popup forms use fixed white backgrounds with gray border and text, whatever the base
        // color.
        PopupFormBackgroundStart = Color.White;

        PopupFormBackgroundEnd = Color.White;

        PopupFormBorder = Color.FromArgb(160, 160, 160);

        PopupFormForeground = Color.FromArgb(41, 41, 41);

        // Populate color classes
        treeViewColors.Background = formClr;
        // First-level tree nodes use the checked text color, while deeper nodes and inactive
        // selections use the main text color.
        treeViewColors.FirstLevelForeground = toolStripButtonCheckedTextColor;
        treeViewColors.Foreground = treeViewColors.SelectedInactiveItemForeground = toolStripButtonHoverTextColor;
        treeViewColors.SelectedItemForeground = Color.White;
        // Active selection uses the -1.2 shade with white text and icon. Inactive selection uses
        // the -0.2 shade.
        treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd = toolStripVeryLightContrastColor;
        treeViewColors.SelectedItemBorder = Color.Transparent;
        treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = toolStripMediumContrastColor;
        treeViewColors.SelectedInactiveItemBorder = Color.Transparent;
        treeViewColors.NodeShowMoreForeground = hyperLinkClr;
        treeViewColors.UseRoundedCornersForSelection = false;
        treeViewColors.ItemImageColor = toolStripButtonCheckedTextColor;

        treeViewColors.SelectedItemImageColor = Color.White;
        treeViewColors.SelectedInactiveItemImageColor = toolStripButtonCheckedTextColor;

        // Unread counts are drawn as colored text with no background; warnings use a fixed red
        // instead of the link blue.
        UnreadCountBackground = Color.Transparent;
        UnreadCountWarningBackground = Color.Transparent;
        UnreadCountForeground = hyperLinkClr;
        UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

        AccountWarning = Color.FromArgb(220, 20, 60);
        AccountWarningHover = Color.Gray;

        // Both attachment kinds share one radius value, which is much larger than the category
        // radius set next.
        AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;

        CategoryCornerRadius = 4;

        // Attachment colors are paired with their message-detail counterparts through chained
        // assignments, so each pair always matches.
        AttachmentBackground = MessageDetailAttachmentBackground = toolStripLightContrastColor;

        AttachmentsInactiveArrows = toolStripMediumContrastColor;

        AttachmentBorder = MessageDetailAttachmentBorder = toolStripMediumContrastColor;

        AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = toolStripVeryLightContrastColor;

        AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = toolStripVeryLightContrastColor;

        AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;

        TextBoxContactForeground = toolStripButtonHoverTextColor;

        TextBoxContactBackground = toolStripLightContrastColor;

        // Contact chip border uses offset -1.5, the same amount reused for selected business cards
        // and sidebar button underlines.
        TextBoxContactBorder = ChangeLightness(clr, -1.5f);

        TextBoxSelectedContactForeground = Color.White;

        TextBoxSelectedContactBackground = toolStripVeryLightContrastColor;

        TextBoxSelectedContactBorder = toolStripVeryLightContrastColor;

        NotificationWindowHeaderIconColor = toolStripLightContrastColor;

        NotificationWindowHeaderIconOverColor = toolStripVeryLightContrastColor;

        NotificationWindowHeaderForeground = toolStripButtonHoverTextColor;
        NotificationWindowForeground = toolStripButtonHoverTextColor;
        // Start and end are the same +0.1 shade, so the 90 degree gradient angle set below
        // produces a flat fill with the colors as they stand.
        NotificationWindowBackgroundStart = toolStripDarkContrastColor;
        NotificationWindowBackgroundEnd = toolStripDarkContrastColor;
        NotificationWindowHeaderStart = NotificationWindowHeaderEnd = formClr;

        NotificationWindowHeaderBorder = toolStripVeryLightContrastColor;

        NotificationWindowBorder = toolStripVeryLightContrastColor;

        NotificationWindowBackgroundGradientAngle = 90;

        NotificationWindowUseRoundedCorners = true;

        // One chained assignment gives every calendar background listed here the +0.1 shade.
        calendarColors.MainNavigationBackground =
            calendarColors.AllDayBackground =
            calendarColors.HeaderBackgroundStart =
            calendarColors.HeaderBackgroundEnd =
            calendarColors.HoursBackground =
            calendarColors.Background =
            calendarColors.WorkingHoursBackground =
            calendarColors.NonWorkingHoursBackground = toolStripDarkContrastColor;

        calendarColors.AllDayFontColor =
            calendarColors.HoursFontColor = toolStripButtonCheckedTextColor;

        // Today's header and the selected day use the plain base color, which makes them stand out
        // from the +0.1 shade around them.
        calendarColors.TodayHeaderBackgroundStart =
            calendarColors.TodayHeaderBackgroundEnd =
            calendarColors.SelectedDayBackground = formClr;

        calendarColors.GridLightLine = toolStripDarkContrastColor;

        // Three grid line strengths all collapse to the base color, while GridLightLine alone uses
        // the +0.1 shade.
        calendarColors.GridVeryLightLine =
            calendarColors.GridDarkLine =
            calendarColors.GridStrongLine = formClr;

        calendarColors.MonthViewTodayBorder = toolStripVeryLightContrastColor;

        calendarColors.HeaderFontColor =
            calendarColors.TodayHeaderFontColor = toolStripButtonHoverTextColor;

        calendarColors.SubheaderBackground = toolStripDarkContrastColor;

        calendarColors.MonthViewDayHeaderFontColor = toolStripButtonHoverTextColor;

        calendarColors.MonthViewDayHeaderEvenFontColor = toolStripVeryLightContrastColor;

        calendarColors.MonthViewDayHeaderStart = calendarColors.MonthViewDayHeaderEnd = Color.Transparent;

        calendarColors.MonthViewHeaderWeekNumbersColor = toolStripVeryLightContrastColor;

        calendarColors.HeaderBorder = toolStripLightContrastColor;
        // The current-time line and the dragged-task pointer further down use fixed reds, not
        // derived shades.
        calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);

        calendarColors.EvenMonthBackground = toolStripDarkContrastColor;

        calendarColors.RenderEventInvitationsBorders = true;

        calendarColors.RenderEventBorders = true;

        calendarColors.HeaderTodayCircleFontColor = Color.White;

        calendarColors.HeaderTodayCircleColor = hyperLinkClr;

        calendarColors.TodayLinkColor = hyperLinkClr;

        calendarColors.MoreEventsLinkColor = hyperLinkClr;

        calendarColors.UseTransparencyForUnselectedEvents = false;

        calendarColors.UseLinearGradientsForEvents = false;

        calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

        // Reads FormBackground, so it relies on the earlier assignment of the base color.
        CalendarTasksHeaderBackground = FormBackground;

        CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

        DateSelectorForeground = toolStripButtonHoverTextColor;
        DateSelectorInactiveForeground = toolStripVeryLightContrastColor;
        // The three date selector selection values share toolStripButtonCheckedColor, the -0.4
        // shade.
        DateSelectorSelectionBorder = DateSelectorSelectionBackgroundStart = DateSelectorSelectionBackgroundEnd = toolStripButtonCheckedColor;
        UseRoundedCornersForDateSelector = true;

        ContactsSelectorBackground = toolStripDarkContrastColor;
        ContactsSelectorForeground = toolStripButtonCheckedTextColor;
        ContactsSelectorItemBackground = toolStripDarkContrastColor;
        ContactsSelectorItemForeground = toolStripButtonCheckedTextColor;

        businessCardsColors.CardsBorder = LightLine;
        businessCardsColors.CardsForeground = toolStripButtonHoverTextColor;

        businessCardsColors.CardsSelectedBorder = ChangeLightness(clr, -1.5f);
        businessCardsColors.CardsSelectedBackground = formClr;
        businessCardsColors.CardsSelectedInactiveBackground = toolStripMediumContrastColor;
        // Chained: both the card area and each card get the +0.1 shade.
        businessCardsColors.Background =
            businessCardsColors.CardsBackground = toolStripDarkContrastColor;
        businessCardsColors.CardsHorizontalLine = Color.Transparent;

        // The general cards set starts from businessCardsColors through ReadFrom, after the
        // business card lines above. It differs only by a transparent border.
        var cardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors();

        cardsColors.ReadFrom(businessCardsColors);

        cardsColors.CardsBorder = Color.Transparent;

        CardsColors = cardsColors;

        // Wizard boxes are outlined with LightLine, the -0.5 shade.
        AccountWizardBoxBorderExpanded =
            AccountWizardBoxBorderCollapsed = LightLine;

        AccountWizardBoxHeaderExpanded =
            AccountWizardBoxHeaderCollapsed =
            AccountWizardBoxBackground = Color.Transparent;

        AccountWizardBoxSpacing = 8;

        // Wizard cards also start from businessCardsColors, then override the border, the
        // selection colors and the backgrounds.
        wizardCardsColors.ReadFrom(businessCardsColors);

        wizardCardsColors.CardsBorder = Color.Transparent;

        // Selected wizard cards use a fixed color in both active and inactive states, not a
        // derived shade.
        wizardCardsColors.CardsSelectedBackground
            = wizardCardsColors.CardsSelectedInactiveBackground
            = Color.FromArgb(163, 238, 230);

        // AccountWizardBoxHeaderExpanded was set to Transparent a few lines above, so this
        // Background is transparent. Moving this line above that assignment would change the
        // result.
        wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;

        wizardCardsColors.CardsBackground = Color.Transparent;

        // Widget headers, backgrounds and borders use fixed light colors regardless of
        // isDarkTheme. Only the dark header font follows the main text color.
        WidgetHeaderStart
            = WidgetHeaderEnd = Color.FromArgb(248, 248, 248);

        WidgetHeaderFontColorDark = toolStripButtonHoverTextColor;

        WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

        WidgetBackgroundStart
            = WidgetBackgroundEnd = Color.White;

        WidgetBorder = Color.FromArgb(204, 207, 207);

        // Progress and scrollbar colors are fixed values, except the infinite progress background,
        // which uses the -1.2 shade.
        ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);

        ProgressBarInfiniteProgressBackground = toolStripVeryLightContrastColor;

        ProgressBarProgress = Color.FromArgb(255, 148, 0);

        ScrollbarThumb = Color.FromArgb(211, 211, 211);

        ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

        TabPageForeColor = toolStripButtonHoverTextColor;

        TabPageBackColor = formClr;

        // Inactive tabs use the main text color; active tab text and the underline use the checked
        // text color.
        tabColors.TabInactiveForeColor = toolStripButtonHoverTextColor;

        tabColors.TabInactiveBackColor = formClr;

        tabColors.TabBackColor = formClr;

        tabColors.TabForeColor = toolStripButtonCheckedTextColor;

        tabColors.TabHoverBackColor = toolStripDarkContrastColor;

        tabColors.TabHoverForeColor = toolStripButtonHoverTextColor;

        tabColors.TabUnderlineColor = toolStripButtonCheckedTextColor;

        tabColors.TabSpace = 6;

        // Label color uses offset -0.6, the same amount used for the pressed background of
        // non-tool-strip buttons.
        Label = ChangeLightness(clr, -0.6f);

        // Base button set: transparent background and borders, -0.2 shade on hover, and -1.0 shade
        // when checked or pressed. The highlighted, underlined, non-tool-strip and caption sets
        // below all start from it through ReadFrom.
        buttonColors.ButtonBackColor = Color.Transparent;
        buttonColors.ButtonTextColor = toolStripButtonHoverTextColor;
        buttonColors.ButtonHoverBackColor = toolStripMediumContrastColor;

        buttonColors.ButtonHoverTextColor = toolStripButtonHoverTextColor;
        buttonColors.ButtonBorderColor = Color.Transparent;
        buttonColors.ButtonBorderHoverColor = Color.Transparent;
        buttonColors.ButtonBorderCheckedColor =  Color.Transparent;
        buttonColors.ButtonBorderPressedColor =  Color.Transparent;
        buttonColors.ButtonBorderDisabledColor =  Color.Transparent;
        buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = buttonColors.ButtonDropDownSplitLinePressedColor =  Color.FromArgb(220, 220, 220);
        buttonColors.ButtonCheckedBackColor =  ChangeLightness(clr, -1.0f);
        buttonColors.ButtonCheckedTextColor = toolStripButtonHoverTextColor;
        buttonColors.ButtonPressedBackColor =  ChangeLightness(clr, -1.0f);
        buttonColors.ButtonPressedTextColor = toolStripButtonHoverTextColor;
        buttonColors.ButtonDisabledBackColor = Color.Transparent;
        buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

        // All eight image and arrow inversion flags follow IsDarkTheme, so on a light base none of
        // them is set.
        buttonColors.ButtonInvertImage
            = buttonColors.ButtonCheckedInvertImage
            = buttonColors.ButtonPressedInvertImage
            = buttonColors.ButtonHoverInvertImage
            = buttonColors.ButtonInvertDropDownArrow
            = buttonColors.ButtonCheckedInvertDropDownArrow
            = buttonColors.ButtonHoverInvertDropDownArrow
            = buttonColors.ButtonPressedInvertDropDownArrow = IsDarkTheme;

        // Highlighted buttons start from buttonColors, then take the -1.2 shade as background,
        // -1.7 on hover and -1.8 when pressed, with white text.
        highlightedButtonColors.ReadFrom(buttonColors);

        highlightedButtonColors.ButtonBackColor = toolStripVeryLightContrastColor;

        highlightedButtonColors.ButtonHoverBackColor = ChangeLightness(clr, -1.7f);

        highlightedButtonColors.ButtonPressedBackColor = ChangeLightness(clr, -1.8f);

        highlightedButtonColors.ButtonTextColor = Color.White;

        highlightedButtonColors.ButtonHoverTextColor = Color.White;

        highlightedButtonColors.ButtonPressedTextColor = Color.White;

        // Split lines inside highlighted buttons use the base color in every state listed.
        highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor = highlightedButtonColors.ButtonDropDownSplitLineColor = formClr;

        highlightedButtonColors.ButtonDisabledBackColor = nonToolStripButtonHoverTextColor;

        // Inversion is forced on for the listed states regardless of the base color. The
        // checked-state flags are not listed, so they stay as ReadFrom left them.
        highlightedButtonColors.ButtonInvertImage
            = highlightedButtonColors.ButtonInvertDropDownArrow
            = highlightedButtonColors.ButtonPressedInvertImage
            = highlightedButtonColors.ButtonHoverInvertImage
            = highlightedButtonColors.ButtonHoverInvertDropDownArrow
            = highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;

        // Underlined buttons start from buttonColors but clear every background and split line to
        // transparent. Interaction is shown only by text color and underline.
        underlinedButtonColors.ReadFrom(buttonColors);

        underlinedButtonColors.ButtonBackColor
            = underlinedButtonColors.ButtonCheckedBackColor
            = underlinedButtonColors.ButtonDisabledBackColor
            = underlinedButtonColors.ButtonHoverBackColor
            = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;

        underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = underlinedButtonColors.ButtonDropDownSplitLinePressedColor = underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;

        underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor = toolStripVeryLightContrastColor;

        // With no underline in the normal state, the -1.2 shade underline appears only when the
        // button is checked, pressed or hovered.
        underlinedButtonColors.ButtonUnderline = Color.Transparent;

        underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = toolStripVeryLightContrastColor;

        underlinedButtonColors.ButtonHoverInvertImage
            = underlinedButtonColors.ButtonPressedInvertImage
            = underlinedButtonColors.ButtonCheckedInvertImage = true;

        // Tool strip separator uses a fixed light gray.
        toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

        // Non-tool-strip buttons start from buttonColors and get a visible -0.2 background, -0.4
        // on hover and -0.6 when pressed.
        nonToolStripButtonColors.ReadFrom(buttonColors);
        nonToolStripButtonColors.ButtonHoverBackColor = toolStripLightContrastColor;
        nonToolStripButtonColors.ButtonPressedBackColor = ChangeLightness(clr, -0.6f);
        nonToolStripButtonColors.ButtonHoverTextColor = toolStripButtonHoverTextColor;
        nonToolStripButtonColors.ButtonBackColor = toolStripMediumContrastColor;
        nonToolStripButtonColors.ButtonTextColor = toolStripButtonHoverTextColor;
        nonToolStripButtonColors.ButtonDisabledBackColor = nonToolStripButtonHoverTextColor;

        nonToolStripButtonColors.ButtonInvertImage
            = nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

        // Copies highlightedButtonColors, so it must follow the highlighted block; only the
        // disabled background is changed after the copy.
        nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
        nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = nonToolStripButtonHoverTextColor;

        // The sidebar set is not seeded with ReadFrom; every member it uses is assigned directly
        // below.
        sidebarButtonColors.ButtonBackColor = Color.Transparent;
        sidebarButtonColors.ButtonTextColor = toolStripButtonHoverTextColor;
        sidebarButtonColors.ButtonHoverBackColor = toolStripVeryLightContrastColor;

        sidebarButtonColors.ButtonHoverTextColor = Color.White;

        sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;

        sidebarButtonColors.ButtonCheckedBackColor = toolStripVeryLightContrastColor;
        sidebarButtonColors.ButtonCheckedTextColor = Color.White;
        sidebarButtonColors.ButtonPressedBackColor = nonToolStripButtonHoverTextColor;
        sidebarButtonColors.ButtonPressedTextColor = toolStripButtonHoverTextColor;
        sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
        sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

        // Every listed inversion flag is turned on. The hover drop-down arrow is left out of the
        // chain and set to false on the next statement.
        sidebarButtonColors.ButtonInvertImage
            = sidebarButtonColors.ButtonCheckedInvertImage
            = sidebarButtonColors.ButtonPressedInvertImage
            = sidebarButtonColors.ButtonHoverInvertImage
            = sidebarButtonColors.ButtonInvertDropDownArrow
            = sidebarButtonColors.ButtonCheckedInvertDropDownArrow
            = sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;

        sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;

        sidebarButtonColors.ButtonUnderline = Color.Transparent;

        // Sidebar underlines for checked, pressed and hover reuse the -1.5 offset.
        sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = ChangeLightness(clr, -1.5f);

        // Fills the caption button set created at the start. It copies buttonColors, then sets all
        // four text colors to the checked text color.
        formCaptionButtonColors.ReadFrom(buttonColors);

        formCaptionButtonColors.ButtonCheckedTextColor = formCaptionButtonColors.ButtonTextColor = formCaptionButtonColors.ButtonHoverTextColor = formCaptionButtonColors.ButtonPressedTextColor = toolStripButtonCheckedTextColor;

        // Menu background is the +0.1 shade on a dark base and white on a light one. Pressed and
        // selected items always use white text with inverted images and arrows.
        MenuColors.MenuBackColor = IsDarkTheme ? toolStripDarkContrastColor : Color.White;
        MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);
        MenuColors.MenuItemBorder = Color.Transparent;
        MenuColors.MenuItemPressedBackColor = toolStripVeryLightContrastColor;
        MenuColors.MenuItemSelectedBackColor = toolStripVeryLightContrastColor;
        MenuColors.MenuItemTextColor = toolStripButtonHoverTextColor;
        MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);
        MenuColors.MenuItemPressedTextColor = Color.White;
        MenuColors.MenuItemSelectedTextColor = Color.White;
        MenuColors.MenuItemInvertImage = IsDarkTheme;
        MenuColors.MenuItemPressedInvertImage = true;
        MenuColors.MenuItemSelectedInvertImage = true;
        MenuColors.MenuItemInvertExpandArrow = IsDarkTheme;
        MenuColors.MenuItemPressedInvertExpandArrow = true;
        MenuColors.MenuItemSelectedInvertExpandArrow = true;
        MenuColors.SeparatorColor = nonToolStripButtonHoverTextColor;

        // Runs after every explicit assignment above. The badge foreground, the renderer and the
        // AI chat colors are set only after it returns.
        InheritColors();

        CategoryTabUnreadCountBadgeForeground = hyperLinkClr;
        // The renderer is built from menuColors at this point, after the menu colors have been
        // assigned.
        renderer = new ContextMenuStripColors.ThemeToolStripRenderer(menuColors);
        AIChatSuggestionBackground = toolStripDarkContrastColor;
        // Reads the tool strip hover background as it stands after InheritColors, so this line
        // must stay below that call.
        AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

        // Final step: all assignments, including those made after InheritColors, are in place when
        // the theme is checked against DefaultColorTheme.Instance.
        CheckAllColorsAssigned(DefaultColorTheme.Instance);
    }

    /// <summary>
    /// Forwards the base color and a signed offset to ColorMixer.ChangeLightnessNonLinear. Every
    /// shade in the constructor goes through here, each time starting again from the original clr.
    /// </summary>
    private Color ChangeLightness(Color clr, float add)
    {
        return ColorMixer.ChangeLightnessNonLinear(clr, add);
    }
}
