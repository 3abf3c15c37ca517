/*
 * Builds a full colour theme in a single constructor. Base colours are fixed as locals and
 * assigned to the inherited properties and to the inherited colour-group objects (grids, tree
 * view, calendar, cards, tabs, buttons, menus). Variant groups are made by having a finished group
 * read from another one and then overriding a few entries. InheritColors runs next, a few more
 * values are set after it, the renderer is created, and CheckAllColorsAssigned is called last.
 * Order matters throughout, because many assignments reuse properties or groups filled in earlier
 * in the same constructor.
 */
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using System.Drawing;

namespace RenriVel.Common.UI.Themes;

public class ViolaColorTheme : StandardSerializableColorTheme
{
    /// <summary>
    /// Every instance builds its own palette here. Nothing is shared between instances except
    /// DefaultColorTheme.Instance, which is passed to the check at the end.
    /// </summary>
    public ViolaColorTheme()
    {
        // This local is handed to FormCaptionButtonColors before it holds any theme values. It is
        // filled in much later by ReadFrom(buttonColors) and the text-colour assignment at the end
        // of the sidebar buttons section.
        CustomButtonColors contactSelectorButtonColors = new();
        FormCaptionButtonColors = contactSelectorButtonColors;

        Color darkColor = Color.FromArgb(40, 40, 40);
        Color lightColor = Color.FromArgb(235, 235, 235);

        Color blueColor = Color.FromArgb(0, 118, 247);
        Color washedPinkColor = Color.FromArgb(240, 223, 253);
        Color lighterPinkColor = Color.FromArgb(246, 234, 254);
        Color pinkColor = Color.FromArgb(221, 193, 241);
        Color purpleColor = Color.FromArgb(126, 74, 166);
        // System.Drawing.Color is a value type, so lightPurpleColor and darkPurpleColor are copies
        // of purpleColor taken here. If purpleColor is reassigned later, these two keep the old
        // value. To tell them apart, give each its own FromArgb.
        Color lightPurpleColor = purpleColor;
        Color darkPurpleColor = purpleColor;
        // This is a separate purple used for active selections in grids and groups. purpleColor
        // marks focused items, so selected and focused rows get different shades.
        Color visiblePurpleColor = Color.FromArgb(143, 86, 191);

        // Unlike most entries, this radius is a plain number. The sections below set separate
        // radii for chat, attachments and categories.
        RoundedCornersRadius = 8;

        FormBackground = washedPinkColor;
        FormForeground = darkColor;

        #region Caption button

        FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);
        FormCaptionButtonBackgroundOver = Color.FromArgb(225, 225, 225);
        FormCaptionButtonBackgroundChecked = Color.FromArgb(225, 225, 225);

        #endregion

        #region Send mail form

        FormHeader = Color.Transparent;

        SendMailFormBackground = washedPinkColor;

        #endregion

        #region Read mail form

        ReadMailFormBackground = washedPinkColor;

        #endregion

        #region Main form

        // A chained assignment evaluates right to left, so both gradient ends get washedPinkColor
        // and the background is flat. The same pattern is used for every Start/End pair below.
        MainFormBackgroundStart = MainFormBackgroundEnd = washedPinkColor;
        MainFormHeader = Color.Transparent;

        MainFormInformationBarBackground = washedPinkColor;

        #endregion

        #region User entry

        TextBoxBackground = Color.White;
        TextBoxForeground = darkColor;

        #endregion

        #region Link

        Link = blueColor;

        #endregion

        #region Border line

        BorderLine = Color.FromArgb(186, 156, 205);
        #endregion

        #region Dark line

        DarkLine = Color.FromArgb(186, 156, 205);
        #endregion

        #region Light line

        LightLine = Color.FromArgb(223, 195, 242);
        #endregion

        FocusedInputControlBorder = purpleColor;
        // This reads DarkLine, which is assigned a few lines above. If this line moved above that
        // assignment, it would pick up whatever DarkLine held before.
        UnfocusedInputControlBorder = DarkLine;

        SpinningWheelForeground = purpleColor;

        MessagesUnreadMarkerColor = purpleColor;

        MainFormGridSnoozeFontColor = purpleColor;

        AntiphishingBarBackground = Color.White;

        ShowMainFormVerticalSplitterLines = true;
        ShowMainFormHorizontalTopLine = true;

        #region Group header

        GroupHeaderBackground = lighterPinkColor;
        // lightPurpleColor is a copy of purpleColor, so group headers currently show the same
        // purple as the focus borders.
        GroupHeaderForeground = lightPurpleColor;

        #endregion

        #region Messages grid

        MessagesMultilineFirstLineColor = darkColor;
        MessagesMultilineSecondLineColor = darkPurpleColor;
        // The third message line uses its own literal instead of one of the named purples, so
        // changing the named locals leaves it alone.
        MessagesMultilineThirdLineColor = Color.FromArgb(155, 95, 200);
        MessagesMultilineTimeColor = lightPurpleColor;

        #region Unread messages

        // Unread rows get a flat background. The flag that follows makes these unread colours
        // apply without any further opt-in.
        MessagesUnreadBackgroundStart = MessagesUnreadBackgroundEnd = Color.FromArgb(227, 215, 237);

        UseMessagesUnreadColorsByDefault = true;

        #endregion

        #endregion

        SearchBoxActiveBorderColor = purpleColor;

        #region Message panel

        MessagePanelBackground = lighterPinkColor;

        MailLink = blueColor;

        MailHeaderBackground = washedPinkColor;
        MailHeaderLink = blueColor;
        MailSubject = darkColor;
        MailHeaderForeground = lightPurpleColor;
        MailBackground = lighterPinkColor;
        // This reuses LightLine, so it depends on the Light line region above being run first.
        MailHeaderConversationLine = LightLine;
        MailHeaderConversationCountBackground = purpleColor;
        MailHeaderConversationCountBackgroundHover = lighterPinkColor;
        MailHeaderConversationCountForeground = Color.White;
        MailHeaderConversationCountForegroundHover = purpleColor;

        ChatMessageSendButtonCornerRadius = 8;

        ChatDateSeparatorLine = LightLine;
        // The chat date separator copies the conversation count badge colours set just above:
        // purple background, white text. Because Color values are copied, changing the badge
        // afterwards would not change the separator.
        ChatDateSeparatorBackground = MailHeaderConversationCountBackground;
        ChatDateSeparatorForeground = MailHeaderConversationCountForeground;

        ChatSelectedMessageBackColor = pinkColor;

        // This reads FormBackground as assigned near the top, which is washedPinkColor.
        ChatMessageMenuBackground = FormBackground;

        #endregion

        #region Grid header
        // dataGridHeaderColors is an inherited group object that is configured in place. Its
        // start, middle and end triples all get one colour per state, so the header shows no
        // gradient.
        dataGridHeaderColors.GridHeaderBorder = LightLine;

        dataGridHeaderColors.GridHeaderStart = dataGridHeaderColors.GridHeaderMiddle = dataGridHeaderColors.GridHeaderEnd = washedPinkColor;

        dataGridHeaderColors.GridHeaderHoveredStart = pinkColor;
        dataGridHeaderColors.GridHeaderHoveredMiddle = pinkColor;
        dataGridHeaderColors.GridHeaderHoveredEnd = pinkColor;

        // The same literal is used again for the checked and pressed states of buttonColors, but
        // as separate literals, so the two do not follow each other.
        dataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(210, 170, 239);
        dataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(210, 170, 239);
        dataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(210, 170, 239);

        dataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(100, 100, 100);

        // Chained assignment: the sort and select font colours share blueColor, and their hovered
        // variants share darkPurpleColor.
        dataGridHeaderColors.GridMultilineHeaderSortFontColor = dataGridHeaderColors.GridMultilineHeaderSelectFontColor = blueColor;
        dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = darkPurpleColor;
        #endregion

        #region Grid

        dataGridColors.Background = lighterPinkColor;

        dataGridColors.FontColor = darkColor;

        dataGridColors.OddItemBackground = Color.FromArgb(238, 224, 247);

        #region Selection

        // Selection states are split three ways: active selection uses visiblePurpleColor,
        // inactive selection uses pinkColor, and the focused item uses purpleColor.
        dataGridColors.SelectedItemBackgroundStart = dataGridColors.SelectedItemBackgroundEnd = visiblePurpleColor;

        dataGridColors.SelectedItemBackgroundInactiveStart = dataGridColors.SelectedItemBackgroundInactiveEnd = pinkColor;

        dataGridColors.FocusedItemBackgroundStart = dataGridColors.FocusedItemBackgroundEnd = purpleColor;

        dataGridColors.SelectedItemFontColor = Color.White;

        dataGridColors.GridColor = washedPinkColor;

        // Both borders copy dataGridColors.Background, which is lighterPinkColor from above. They
        // have to stay after that assignment to pick up the theme value.
        dataGridColors.SelectedItemBorder = dataGridColors.Background;
        dataGridColors.DisabledItemBorder = dataGridColors.Background;

        dataGridColors.UseRoundedCornersForDatagridSelection = false;
        #endregion

        #region Subitems

        // Sub-items follow the same state scheme as top-level rows. Only their resting background
        // has a literal of its own.
        dataGridColors.SubItemsBackgroundStart = dataGridColors.SubItemsBackgroundEnd = Color.FromArgb(229, 204, 243);

        dataGridColors.SubItemsSelectedBackgroundStart = dataGridColors.SubItemsSelectedBackgroundEnd = visiblePurpleColor;

        dataGridColors.SubItemsFocusedBackgroundStart = dataGridColors.SubItemsFocusedBackgroundEnd = purpleColor;

        dataGridColors.SubItemsBackgroundInactiveStart = dataGridColors.SubItemsBackgroundInactiveEnd = pinkColor;

        #endregion

        #region Conversation count in list

        MainFormGridConversationCountBackground = purpleColor;
        MainFormGridConversationCountForeground = Color.White;

        #endregion
        #endregion

        // The header tint and the row image tint share one literal through chained assignment.
        MainFormGridHeaderImageTintColor = MainFormGridImageTintColor = Color.FromArgb(150, 150, 150);

        #region Add item in data grid

        dataGridColors.AddItemLineColor = purpleColor;
        dataGridColors.AddItemLineForeColor = Color.FromArgb(100, 100, 100);

        #endregion

        #region Grid groups (contact lists and similar controls)

        // Group rows take the grid background assigned earlier in this constructor, so groups
        // blend into the list.
        dataGridColors.GroupsBackgroundStart = dataGridColors.GroupsBackgroundEnd = dataGridColors.Background;
        dataGridColors.GroupsForeground = lightPurpleColor;
        dataGridColors.GroupsBorder = LightLine;
        dataGridColors.GroupsItemsCount = Color.FromArgb(160, 160, 160);

        #region Grid groups (contact lists and similar controls) - selection

        dataGridColors.GroupsSelectedBackgroundStart = dataGridColors.GroupsSelectedBackgroundEnd = visiblePurpleColor;
        dataGridColors.GroupsSelectedForeground = Color.White;

        dataGridColors.GroupsFocusedBackgroundStart = dataGridColors.GroupsFocusedBackgroundEnd = purpleColor;
        #endregion

        #endregion

        // This is set before the sidebar copy below, so the copy starts from a grid palette that
        // already includes it.
        dataGridColors.SelectedItemHighlightColor = Color.FromArgb(162, 162, 10);

        // The sidebar variant takes its starting values from the finished dataGridColors. Only the
        // grid and group backgrounds are then replaced with FormBackground.
        var sidebarDataGridColors = new DataGridColors.CustomDataGridColors();
        sidebarDataGridColors.ReadFrom(dataGridColors);

        sidebarDataGridColors.Background = sidebarDataGridColors.GroupsBackgroundStart = sidebarDataGridColors.GroupsBackgroundEnd = FormBackground;

        // Chained assignment: both DataGridColors and SidebarDataGridColors receive the sidebar
        // variant, whose backgrounds are FormBackground rather than lighterPinkColor.
        SidebarDataGridColors = DataGridColors = sidebarDataGridColors;

        #region Sidebar

        // The minimized sidebar is painted flat in washedPinkColor. The maximized sidebar is
        // transparent, so whatever lies behind it shows through.
        SidebarMinimizedBackgroundStart = SidebarMinimizedBackgroundEnd = washedPinkColor;

        SidebarMaximizedBackgroundStart = Color.Transparent;
        SidebarMaximizedBackgroundEnd = Color.Transparent;

        SidebarContactDetailsCaptionForeground = darkColor;
        SidebarBoxHeaderFontColor = darkPurpleColor;

        SidebarBoxExpandedHeaderStart = Color.Transparent;
        SidebarBoxExpandedHeaderEnd = Color.Transparent;

        SidebarBoxSettingsIconOverColor = purpleColor;
        SidebarBoxSettingsIconColor = Color.FromArgb(162, 99, 216);

        // Zero is written here as given. What the factor does with it is decided by the code that
        // reads the property.
        SidebarBoxHeaderFontSizeFactor = 0;

        // The sidebar grid lines mirror the message-list lines assigned above: dark first line,
        // darkPurpleColor second line, lightPurpleColor time. They depend on those lines running
        // first.
        SidebarGridFirstLineColor = MessagesMultilineFirstLineColor;
        SidebarGridSecondLineColor = MessagesMultilineSecondLineColor;
        SidebarGridTimeColor = MessagesMultilineTimeColor;

        #endregion

        #region Window popup form

        PopupFormBackgroundStart = Color.White;
        PopupFormBackgroundEnd = Color.White;
        PopupFormBorder = Color.FromArgb(160, 160, 160);
        PopupFormForeground = Color.FromArgb(41, 41, 41);

        #endregion

        #region Treeview items

        // treeViewColors is configured in place like the grid groups. The first tree level uses
        // lightPurpleColor, and deeper levels use darkColor.
        treeViewColors.Background = washedPinkColor;
        treeViewColors.FirstLevelForeground = lightPurpleColor;
        treeViewColors.Foreground = darkColor;

        treeViewColors.SelectedInactiveItemForeground = darkColor;
        treeViewColors.SelectedItemForeground = Color.White;

        // A focused selection is purple with white text and a white image. An unfocused selection
        // is pink and keeps darkColor text and a purple image.
        treeViewColors.SelectedItemBackgroundStart = treeViewColors.SelectedItemBackgroundEnd = purpleColor;

        treeViewColors.SelectedItemBorder = Color.Transparent;

        treeViewColors.SelectedInactiveItemBackgroundStart = treeViewColors.SelectedInactiveItemBackgroundEnd = pinkColor;

        treeViewColors.SelectedInactiveItemBorder = Color.Transparent;

        treeViewColors.NodeShowMoreForeground = blueColor;

        // Rounded selection corners are turned off for the tree view, matching the data grid
        // setting above.
        treeViewColors.UseRoundedCornersForSelection = false;

        //Images
        treeViewColors.ItemImageColor = lightPurpleColor;

        treeViewColors.SelectedItemImageColor = Color.White;

        treeViewColors.SelectedInactiveItemImageColor = lightPurpleColor;

        #endregion

        #region Unread count bubble

        // Both counter backgrounds are transparent, so the counts show only through their
        // foreground colours.
        UnreadCountBackground = Color.Transparent;
        UnreadCountWarningBackground = Color.Transparent;

        UnreadCountForeground = blueColor;
        UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

        #endregion

        #region Account validation error

        // The warning colour repeats the same literal as UnreadCountWarningForeground instead of
        // referring to it. Changing one does not change the other.
        AccountWarning = Color.FromArgb(220, 20, 60);
        AccountWarningHover = Color.Gray;

        #endregion

        #region Attachment panel

        // Chained assignment gives main-panel attachments and message-detail attachments the same
        // radius. Each Attachment/MessageDetailAttachment pair below is linked the same way.
        AttachmentCornerRadius = MessageDetailAttachmentCornerRadius = 100;
        CategoryCornerRadius = 4;

        AttachmentBackground = MessageDetailAttachmentBackground = Color.FromArgb(248, 239, 255);

        AttachmentsInactiveArrows = pinkColor;

        AttachmentBorder = MessageDetailAttachmentBorder = Color.FromArgb(220, 191, 240);

        AttachmentSelectedBorder = MessageDetailAttachmentSelectedBorder = purpleColor;
        AttachmentSelectedBackground = MessageDetailAttachmentSelectedBackground = purpleColor;
        AttachmentSelectedText = MessageDetailAttachmentSelectedText = Color.White;
        #endregion

        #region Contacts user entry in form

        TextBoxContactForeground = darkColor;
        // The background and border repeat the attachment literals above, so contact chips look
        // like attachments. They are separate literals and will not follow changes to the
        // attachment entries.
        TextBoxContactBackground = Color.FromArgb(248, 239, 255);
        TextBoxContactBorder = Color.FromArgb(220, 191, 240);

        TextBoxSelectedContactForeground = Color.White;
        TextBoxSelectedContactBackground = purpleColor;
        TextBoxSelectedContactBorder = purpleColor;
        #endregion

        #region New mail notification window

        // The notification window uses its own literals rather than the named purples and pinks,
        // so changes to the base locals do not affect it.
        NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
        NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);

        NotificationWindowHeaderForeground = darkColor;

        NotificationWindowForeground = darkColor;

        NotificationWindowBackgroundStart = Color.White;
        NotificationWindowBackgroundEnd = Color.White;

        NotificationWindowHeaderStart = Color.FromArgb(234, 244, 255);
        NotificationWindowHeaderEnd = Color.FromArgb(234, 244, 255);

        NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
        NotificationWindowBorder = Color.FromArgb(160, 160, 160);

        // The gradient angle is 90, but both background ends are white and both header ends share
        // one colour, so no gradient is visible with these values.
        NotificationWindowBackgroundGradientAngle = 90;

        NotificationWindowUseRoundedCorners = true;
        #endregion

        #region Calendar control

        calendarColors.MainNavigationBackground = lighterPinkColor;

        calendarColors.AllDayBackground = lighterPinkColor;
        calendarColors.AllDayFontColor = lightPurpleColor;
        calendarColors.HeaderBackgroundStart = calendarColors.HeaderBackgroundEnd = lighterPinkColor;
        calendarColors.HoursBackground = lighterPinkColor;
        calendarColors.HoursFontColor = lightPurpleColor;
        // This literal appears again for the date selector selection, so today's header and the
        // selected date share a colour through repeated values.
        calendarColors.TodayHeaderBackgroundStart = calendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(221, 188, 245);
        calendarColors.MonthViewTodayBorder = purpleColor;
        calendarColors.HeaderFontColor = darkColor;
        calendarColors.TodayHeaderFontColor = darkColor;
        calendarColors.SubheaderBackground = lighterPinkColor;
        calendarColors.Background = lighterPinkColor;
        calendarColors.WorkingHoursBackground = Color.FromArgb(242, 227, 252);
        calendarColors.NonWorkingHoursBackground = lighterPinkColor;
        calendarColors.SelectedDayBackground = Color.FromArgb(239, 218, 255);
        calendarColors.GridLightLine = Color.FromArgb(230, 210, 244);
        // Chained assignment gives the very light, dark and strong grid lines one colour.
        // GridLightLine above gets a different one.
        calendarColors.GridVeryLightLine = calendarColors.GridDarkLine = calendarColors.GridStrongLine = Color.FromArgb(220, 191, 240);
        calendarColors.MonthViewDayHeaderFontColor = darkColor;
        calendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(165, 122, 199);
        calendarColors.MonthViewDayHeaderStart = calendarColors.MonthViewDayHeaderEnd = Color.Transparent;
        calendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(165, 122, 199);
        calendarColors.HeaderBorder = Color.FromArgb(220, 191, 240);
        calendarColors.CurrentTimeLine = Color.FromArgb(255, 69, 0);
        calendarColors.EvenMonthBackground = lighterPinkColor;
        calendarColors.RenderEventInvitationsBorders = true;
        calendarColors.RenderEventBorders = true;
        calendarColors.HeaderTodayCircleFontColor = Color.White;
        calendarColors.HeaderTodayCircleColor = purpleColor;
        calendarColors.TodayLinkColor = blueColor;
        calendarColors.MoreEventsLinkColor = blueColor;
        calendarColors.UseTransparencyForUnselectedEvents = false;
        calendarColors.UseLinearGradientsForEvents = false;
        calendarColors.AllAttendeesFreebusyBackground = Color.LightGray;

        #endregion

        #region Tasks calendar control

        // This reads FormBackground, which is washedPinkColor.
        CalendarTasksHeaderBackground = FormBackground;
        CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);

        #endregion

        #region Date selector control

        DateSelectorForeground = darkColor;
        DateSelectorInactiveForeground = purpleColor;
        // One value covers the selection border and both background ends, so the selection looks
        // like a flat block.
        DateSelectorSelectionBorder = DateSelectorSelectionBackgroundStart = DateSelectorSelectionBackgroundEnd = Color.FromArgb(221, 188, 245);
        UseRoundedCornersForDateSelector = true;

        #endregion

        #region Contacts (CC/BCC) selector control

        ContactsSelectorBackground = lighterPinkColor;
        ContactsSelectorForeground = lightPurpleColor;
        ContactsSelectorItemBackground = pinkColor;
        ContactsSelectorItemForeground = lightPurpleColor;

        #endregion

        #region (Business) cards colors

        businessCardsColors.CardsBorder = LightLine;
        businessCardsColors.CardsForeground = darkColor;

        //Selected item
        businessCardsColors.CardsSelectedBorder = Color.FromArgb(188, 156, 213);
        // A selected card gets pinkColor. When the card list loses focus, the selection falls back
        // to washedPinkColor.
        businessCardsColors.CardsSelectedBackground = pinkColor;

        //Selected item, but card is unfocused.
        businessCardsColors.CardsSelectedInactiveBackground = washedPinkColor;

        businessCardsColors.Background = lighterPinkColor;
        businessCardsColors.CardsBackground = lighterPinkColor;

        businessCardsColors.CardsHorizontalLine = Color.Transparent;

        // cardsColors starts from the finished businessCardsColors and only drops the border. It
        // has to stay after every businessCardsColors assignment above to inherit them.
        var cardsColors = new CustomItemCardsColors();
        cardsColors.ReadFrom(businessCardsColors);

        cardsColors.CardsBorder = Color.Transparent;

        CardsColors = cardsColors;

        #endregion

        #region Wizard box that's shown when adding new account

        AccountWizardBoxBorderExpanded = LightLine;
        AccountWizardBoxHeaderExpanded = Color.Transparent;
        AccountWizardBoxBorderCollapsed = LightLine;
        AccountWizardBoxHeaderCollapsed = Color.Transparent;
        AccountWizardBoxSpacing = 8;
        AccountWizardBoxBackground = Color.Transparent;

        // The wizard cards also start from businessCardsColors, not from cardsColors. They redo
        // the border override themselves and then set their own selection colours.
        wizardCardsColors.ReadFrom(businessCardsColors);

        wizardCardsColors.CardsBorder = Color.Transparent;

        // Selected and selected-inactive use the same literal, so wizard cards keep their
        // highlight when focus moves away.
        wizardCardsColors.CardsSelectedBackground = Color.FromArgb(231, 206, 250);
        wizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(231, 206, 250);

        // This reads AccountWizardBoxHeaderExpanded, which is Color.Transparent from a few lines
        // above.
        wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;

        wizardCardsColors.CardsBackground = Color.Transparent;

        #endregion

        #region Troubleshoot wizard

        // The troubleshoot widgets use neutral literals and none of the named theme colours.
        WidgetHeaderStart = Color.FromArgb(248, 248, 248);
        WidgetHeaderEnd = Color.FromArgb(248, 248, 248);

        WidgetHeaderFontColorDark = darkColor;
        WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);

        WidgetBackgroundStart = Color.White;
        WidgetBackgroundEnd = Color.White;

        WidgetBorder = Color.FromArgb(204, 207, 207);

        #endregion

        #region Progress bar control

        ProgressBarInfiniteProgress = Color.FromArgb(211, 211, 211);
        // The infinite animation's background is purpleColor and its moving part is the literal
        // above. Determinate progress has its own colour.
        ProgressBarInfiniteProgressBackground = purpleColor;

        ProgressBarProgress = Color.FromArgb(255, 148, 0);

        #endregion

        #region Scrollbar controls

        ScrollbarThumb = Color.FromArgb(211, 211, 211);
        ScrollbarThumbHover = Color.FromArgb(128, 128, 128);

        #endregion

        #region "Identities", "Accounts" and "Send/Receive" tab columns

        TabPageForeColor = darkColor;
        TabPageBackColor = washedPinkColor;

        #endregion

        #region Tabs control

        // Inactive tabs use darkColor on washedPinkColor. The active tab keeps the same background
        // with purple text, and the purple underline marks which tab is current.
        tabColors.TabInactiveForeColor = darkColor;
        tabColors.TabInactiveBackColor = washedPinkColor;

        tabColors.TabBackColor = washedPinkColor;
        tabColors.TabForeColor = purpleColor;

        tabColors.TabHoverBackColor = lighterPinkColor;
        tabColors.TabHoverForeColor = darkColor;

        tabColors.TabUnderlineColor = purpleColor;

        tabColors.TabSpace = 6;

        #endregion

        #region Free/busy labels of contacts and appointments

        Label = purpleColor;

        #endregion

        #region Buttons and menu buttons without images only
        //Non-toolstrip

        //.NET ButtonBase and other toolstrip related buttons, the "textonly" versions are used by .NET's `Button` control, etc.
        //* Basic: ButtonBackColor
        //* Press or check: ButtonCheckedBackColor and ButtonPressedBackColor
        //* Hover: ButtonHoverBackColor
        //* Border color (default, hover, disabled, check, press): ButtonBorderColor, ButtonBorderHoverColor, ButtonBorderCheckedColor, ButtonBorderPressedColor, ButtonBorderDisabledColor
        //* Toolstrip dropdown split line coloring:
        //  * Press or check: ButtonDropDownSplitLineCheckedColor and ButtonDropDownSplitLinePressedColor
        //  * Hover: ButtonDropDownSplitLineHoverColor
        //  * Default: ButtonDropDownSplitLineColor
        //* Text color (default, selected, hover, press): ButtonTextColor, ButtonCheckedTextColor, ButtonHoverTextColor & ButtonPressedTextColor
        //* Disabled: ButtonDisabledBackColor & ButtonDisabledTextColor
        //* Images (default, selected, hover, press, dropdown arrow): ButtonInvertImage, ButtonCheckedInvertImage, ButtonHoverInvertImage, ButtonPressedInvertImage, ButtonInvertDropDownArrow, ButtonCheckedInvertDropDownArrow, ButtonHoverInvertDropDownArrow, ButtonPressedInvertDropDownArrow

        buttonColors.ButtonBackColor = Color.Transparent;

        // buttonColors is the base set that highlightedButtonColors, underlinedButtonColors,
        // nonToolStripButtonColors and contactSelectorButtonColors read from further down. Every
        // entry set here reaches them unless they override it.
        buttonColors.ButtonTextColor = darkColor;

        buttonColors.ButtonHoverBackColor = pinkColor;

        buttonColors.ButtonHoverTextColor = darkColor;

        // All five border states are transparent, so state changes show only through background
        // and text colours.
        buttonColors.ButtonBorderColor = Color.Transparent;
        buttonColors.ButtonBorderHoverColor = Color.Transparent;
        buttonColors.ButtonBorderCheckedColor = Color.Transparent;
        buttonColors.ButtonBorderPressedColor = Color.Transparent;
        buttonColors.ButtonBorderDisabledColor = Color.Transparent;

        // Chained assignment: the hover, checked and pressed split lines share one literal.
        buttonColors.ButtonDropDownSplitLineHoverColor = buttonColors.ButtonDropDownSplitLineCheckedColor = buttonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);

        // Checked and pressed use the same literal, so a checked button looks the same as one
        // being pressed.
        buttonColors.ButtonCheckedBackColor = Color.FromArgb(210, 170, 239);
        buttonColors.ButtonCheckedTextColor = darkColor;

        buttonColors.ButtonPressedBackColor = Color.FromArgb(210, 170, 239);

        buttonColors.ButtonPressedTextColor = darkColor;

        buttonColors.ButtonDisabledBackColor = Color.Transparent;
        buttonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

        // No image or drop-down arrow is inverted in any state. The darker variants below turn
        // inversion on.
        buttonColors.ButtonInvertImage = false;
        buttonColors.ButtonCheckedInvertImage = false;
        buttonColors.ButtonPressedInvertImage = false;
        buttonColors.ButtonHoverInvertImage = false;

        buttonColors.ButtonInvertDropDownArrow = false;
        buttonColors.ButtonCheckedInvertDropDownArrow = false;
        buttonColors.ButtonPressedInvertDropDownArrow = false;
        buttonColors.ButtonHoverInvertDropDownArrow = false;
        #endregion

        #region Buttons and menu buttons without images only (highlighted version)

        // The highlighted set starts from buttonColors and overrides backgrounds, text, split
        // lines, disabled background and most invert flags. The checked-state text, background and
        // invert flags are not overridden, so they stay as read from buttonColors.
        highlightedButtonColors.ReadFrom(buttonColors);

        highlightedButtonColors.ButtonBackColor = purpleColor;

        // Hover and pressed use two darker literals than purpleColor, so each state steps down
        // from the resting background.
        highlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(110, 57, 151);

        highlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(91, 39, 131);

        highlightedButtonColors.ButtonTextColor = Color.White;

        highlightedButtonColors.ButtonHoverTextColor = Color.White;
        highlightedButtonColors.ButtonPressedTextColor = Color.White;

        highlightedButtonColors.ButtonDropDownSplitLineHoverColor = highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = highlightedButtonColors.ButtonDropDownSplitLinePressedColor = highlightedButtonColors.ButtonDropDownSplitLineColor = washedPinkColor;

        highlightedButtonColors.ButtonDisabledBackColor = lightColor;

        // White text sits on a purple background here, so images and arrows are inverted in the
        // resting, hover and pressed states.
        highlightedButtonColors.ButtonInvertImage = true;
        highlightedButtonColors.ButtonInvertDropDownArrow = true;

        highlightedButtonColors.ButtonPressedInvertImage = true;
        highlightedButtonColors.ButtonHoverInvertImage = true;

        highlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
        highlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
        #endregion

        #region Underlined buttons and menu buttons

        // Underlined buttons start from buttonColors and then make every background and split line
        // transparent. State is shown only by purple text and a purple underline.
        underlinedButtonColors.ReadFrom(buttonColors);

        underlinedButtonColors.ButtonBackColor = underlinedButtonColors.ButtonCheckedBackColor = underlinedButtonColors.ButtonDisabledBackColor = underlinedButtonColors.ButtonHoverBackColor = underlinedButtonColors.ButtonPressedBackColor = Color.Transparent;

        underlinedButtonColors.ButtonDropDownSplitLineHoverColor = underlinedButtonColors.ButtonDropDownSplitLineCheckedColor = underlinedButtonColors.ButtonDropDownSplitLinePressedColor = underlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;

        underlinedButtonColors.ButtonCheckedTextColor = underlinedButtonColors.ButtonPressedTextColor = underlinedButtonColors.ButtonHoverTextColor = purpleColor;

        underlinedButtonColors.ButtonUnderline = Color.Transparent;
        underlinedButtonColors.ButtonCheckedUnderline = underlinedButtonColors.ButtonPressedUnderline = underlinedButtonColors.ButtonHoverUnderline = purpleColor;

        // Chained assignment turns on image inversion for hover, pressed and checked together. The
        // resting state keeps buttonColors' false.
        underlinedButtonColors.ButtonHoverInvertImage = underlinedButtonColors.ButtonPressedInvertImage = underlinedButtonColors.ButtonCheckedInvertImage = true;
        #endregion

        #region Toolbar buttons

        toolStripColors.SeparatorColor = Color.FromArgb(231, 232, 233);

        #endregion

        #region Non-toolbar buttons
        // This variant starts from buttonColors but gets a filled resting background and darker
        // hover and pressed literals.
        nonToolStripButtonColors.ReadFrom(buttonColors);

        nonToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(205, 174, 228);
        nonToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(180, 150, 202);

        nonToolStripButtonColors.ButtonHoverTextColor = darkColor;

        // This literal has the same components as pinkColor but is written out. Changing pinkColor
        // will not reach it.
        nonToolStripButtonColors.ButtonBackColor = Color.FromArgb(221, 193, 241);

        nonToolStripButtonColors.ButtonTextColor = darkColor;

        nonToolStripButtonColors.ButtonDisabledBackColor = lightColor;

        nonToolStripButtonColors.ButtonInvertImage = true;
        nonToolStripButtonColors.ButtonInvertDropDownArrow = true;

        // The non-toolbar highlighted set copies highlightedButtonColors after that set is fully
        // configured above, then sets its disabled background.
        nonToolStripHighlightedButtonColors.ReadFrom(highlightedButtonColors);
        nonToolStripHighlightedButtonColors.ButtonDisabledBackColor = lightColor;
        #endregion

        #region Sidebar buttons

        // The sidebar buttons are set up directly, without ReadFrom, so every state they use is
        // assigned explicitly in this region.
        sidebarButtonColors.ButtonBackColor = Color.Transparent;

        sidebarButtonColors.ButtonTextColor = darkColor;

        sidebarButtonColors.ButtonHoverBackColor = pinkColor;
        sidebarButtonColors.ButtonHoverTextColor = purpleColor;

        sidebarButtonColors.ButtonBorderColor = sidebarButtonColors.ButtonBorderHoverColor = sidebarButtonColors.ButtonBorderCheckedColor = sidebarButtonColors.ButtonBorderPressedColor = sidebarButtonColors.ButtonBorderDisabledColor = Color.Transparent;

        sidebarButtonColors.ButtonCheckedBackColor = pinkColor;
        sidebarButtonColors.ButtonCheckedTextColor = purpleColor;

        // A pressed sidebar button gets a purple background but keeps darkColor text.
        sidebarButtonColors.ButtonPressedBackColor = purpleColor;
        sidebarButtonColors.ButtonPressedTextColor = darkColor;

        sidebarButtonColors.ButtonDisabledBackColor = Color.Transparent;
        sidebarButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);

        sidebarButtonColors.ButtonInvertImage = true;
        sidebarButtonColors.ButtonCheckedInvertImage = true;
        sidebarButtonColors.ButtonPressedInvertImage = true;
        sidebarButtonColors.ButtonHoverInvertImage = true;

        sidebarButtonColors.ButtonInvertDropDownArrow = true;
        sidebarButtonColors.ButtonCheckedInvertDropDownArrow = true;
        sidebarButtonColors.ButtonPressedInvertDropDownArrow = true;
        // Hover is the one sidebar state whose drop-down arrow is not inverted. The other three
        // states set it to true.
        sidebarButtonColors.ButtonHoverInvertDropDownArrow = false;

        sidebarButtonColors.ButtonUnderline = Color.Transparent;
        sidebarButtonColors.ButtonCheckedUnderline = sidebarButtonColors.ButtonPressedUnderline = sidebarButtonColors.ButtonHoverUnderline = purpleColor;

        // This fills in the object assigned to FormCaptionButtonColors at the top. It starts from
        // the finished buttonColors, and then all four text states become lightPurpleColor.
        contactSelectorButtonColors.ReadFrom(buttonColors);

        contactSelectorButtonColors.ButtonCheckedTextColor = contactSelectorButtonColors.ButtonTextColor = contactSelectorButtonColors.ButtonHoverTextColor = contactSelectorButtonColors.ButtonPressedTextColor = lightPurpleColor;

        #endregion

        #region Menu colors
        // MenuColors is configured after all button groups. Pressed and selected items share
        // purpleColor with white text and inverted images and arrows.
        MenuColors.MenuBackColor = Color.White;
        MenuColors.MenuBorder = Color.FromArgb(221, 221, 221);

        MenuColors.MenuItemBorder = Color.Transparent;

        MenuColors.MenuItemPressedBackColor = purpleColor;
        MenuColors.MenuItemSelectedBackColor = purpleColor;

        MenuColors.MenuItemTextColor = darkColor;
        MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 109, 109);

        MenuColors.MenuItemPressedTextColor = Color.White;
        MenuColors.MenuItemSelectedTextColor = Color.White;

        MenuColors.MenuItemInvertImage = false;
        MenuColors.MenuItemPressedInvertImage = true;
        MenuColors.MenuItemSelectedInvertImage = true;

        MenuColors.MenuItemInvertExpandArrow = false;
        MenuColors.MenuItemPressedInvertExpandArrow = true;
        MenuColors.MenuItemSelectedInvertExpandArrow = true;

        MenuColors.SeparatorColor = lightColor;
        #endregion

        #region Inherit bottom colors

        // InheritColors runs only after every explicit assignment above. The option selector
        // colours, badge colour, renderer and AI colours below are all set after it.
        InheritColors();

        #endregion

        //Option selector buttons' colors
        optionSelectorButtonColors.ButtonBorderHoverColor = optionSelectorButtonColors.ButtonBorderCheckedColor = optionSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(188, 156, 213);
        // Chained assignment gives hover, checked and pressed one background literal, which
        // repeats the wizard cards' selected literal.
        optionSelectorButtonColors.ButtonHoverBackColor = optionSelectorButtonColors.ButtonCheckedBackColor = optionSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(231, 206, 250);


        CategoryTabUnreadCountBadgeForeground = blueColor;

        // The renderer is created here, after the menu section and InheritColors have run. It is
        // given the menuColors field.
        renderer = new(menuColors);

        //AI suggestion colors
        AIChatSuggestionBackground = Color.White;
        // This copies the hover colour held by ToolStripColors.ButtonColors at this point. Because
        // Color is a value type, later changes to that group do not follow into this property.
        AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

        // This is kept as the final statement, so every assignment in the constructor has already
        // happened when the check runs against DefaultColorTheme.Instance.
        CheckAllColorsAssigned(DefaultColorTheme.Instance);
    }
}
