/*
 * Builds an XML-serializable theme as a copy of any IColorTheme. The constructor first chains to
 * the parameterless constructor, so that setup runs before anything is copied, and then reads the
 * source section by section. Single values such as colors, flags, radii, percentages, factors and
 * an angle are copied one at a time through this class's properties. Grouped color sets are filled
 * by calling ReadFrom on this instance's own fields, which the constructor does not replace with
 * the source's objects. The tool strip renderer is copied last, straight into its field, and a
 * separate private step consists of one call to InheritFolderHeaderColors.
 */
using System.Xml.Serialization;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// An XML-serializable color theme that implements <see cref="IColorTheme"/>.
/// </summary>
public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
{
    /// <summary>
    /// Initializes a new instance of the <see cref="SerializableColorTheme"/> class,
    /// copying all values from the specified <paramref name="theme"/>.
    /// </summary>
    /// <param name="theme">The color theme to copy values from.</param>
    public SerializableColorTheme(IColorTheme theme) : this()
    {
        // A null theme throws NullReferenceException on this first read, after the chained
        // constructor has already run. Each plain assignment here goes through this class's
        // property setter, so any logic in those setters runs once per copied member.
        IsDarkTheme = theme.IsDarkTheme;
        // The screenshot is stored exactly as the source getter returns it; no cloning happens in
        // this constructor.
        Screenshot = theme.Screenshot;
        Name = theme.Name;
        Author = theme.Author;

        // Collections
        _dataGridHeaderColors.ReadFrom(theme.DataGridHeaderColors);
        // Grouped sets follow one pattern: ReadFrom is called on the field this instance already
        // holds, and the source's set is only passed in as an argument. The field is never
        // reassigned to the source's object, so the field must already be non-null when this line
        // runs.
        _dataGridColors.ReadFrom(theme.DataGridColors);
        _mainFormDataGridHeaderColors.ReadFrom(theme.MainFormDataGridHeaderColors);
        _mainFormDataGridColors.ReadFrom(theme.MainFormDataGridColors);
        _sidebarDataGridColors.ReadFrom(theme.SidebarDataGridColors);
        // Single members resume between the grouped sets, so a new member of either kind must be
        // added at the matching place in its section.
        NoItemsImageTintColor = theme.NoItemsImageTintColor;
        MainFormGridSnoozeFontColor = theme.MainFormGridSnoozeFontColor;
        MainFormGridConversationCountBackground = theme.MainFormGridConversationCountBackground;
        MainFormGridConversationCountForeground = theme.MainFormGridConversationCountForeground;
        MainFormGridImageTintColor = theme.MainFormGridImageTintColor;
        MainFormGridHeaderImageTintColor = theme.MainFormGridHeaderImageTintColor;
        MainFormGridFolderHeader = theme.MainFormGridFolderHeader;
        MainFormGridFolderHeaderForeground = theme.MainFormGridFolderHeaderForeground;

        // The folder header button colors are read as a set of their own, separate from the two
        // single folder header values assigned just before.
        _mainFormGridFolderHeaderButtonColors.ReadFrom(theme.MainFormGridFolderHeaderButtonColors);

        // Sidebar colors
        SidebarMinimizedBackgroundStart = theme.SidebarMinimizedBackgroundStart;
        SidebarMinimizedBackgroundEnd = theme.SidebarMinimizedBackgroundEnd;
        SidebarMaximizedBackgroundStart = theme.SidebarMaximizedBackgroundStart;
        SidebarMaximizedBackgroundEnd = theme.SidebarMaximizedBackgroundEnd;
        SidebarCalendarUpperPanelAddNewEventForeColor = theme.SidebarCalendarUpperPanelAddNewEventForeColor;
        SidebarContactDetailsCaptionForeground = theme.SidebarContactDetailsCaptionForeground;
        SidebarBoxSettingsIconOverColor = theme.SidebarBoxSettingsIconOverColor;
        SidebarBoxSettingsIconColor = theme.SidebarBoxSettingsIconColor;
        // Not every copied member is a color: this is a font size factor, carried over unchanged
        // with no range check in this constructor.
        SidebarBoxHeaderFontSizeFactor = theme.SidebarBoxHeaderFontSizeFactor;
        SidebarBoxHeaderFontColor = theme.SidebarBoxHeaderFontColor;
        SidebarBoxSubtitleFontColor = theme.SidebarBoxSubtitleFontColor;
        SidebarBoxExpandedHeaderStart = theme.SidebarBoxExpandedHeaderStart;
        SidebarBoxExpandedHeaderEnd = theme.SidebarBoxExpandedHeaderEnd;
        // These suggestion colors sit in the sidebar section but are copied like any other single
        // value; the section comments only group the lines.
        AIChatSuggestionBackground = theme.AIChatSuggestionBackground;
        AIChatSuggestionHoverBackground = theme.AIChatSuggestionHoverBackground;
        SidebarGridFirstLineColor = theme.SidebarGridFirstLineColor;
        SidebarGridSecondLineColor = theme.SidebarGridSecondLineColor;
        SidebarGridTimeColor = theme.SidebarGridTimeColor;

        // Popup colors
        PopupFormBackgroundStart = theme.PopupFormBackgroundStart;
        // The form popup values here are different members from PopupBackground and PopupText
        // further down, although both blocks carry the same heading. Both blocks are needed.
        PopupFormBackgroundEnd = theme.PopupFormBackgroundEnd;
        PopupFormBorder = theme.PopupFormBorder;
        PopupFormForeground = theme.PopupFormForeground;

        // Search box colors
        SearchBoxActiveBorderColor = theme.SearchBoxActiveBorderColor;

        // Messages colors
        MessagesMultilineFirstLineColor = theme.MessagesMultilineFirstLineColor;
        MessagesMultilineSecondLineColor = theme.MessagesMultilineSecondLineColor;
        MessagesMultilineThirdLineColor = theme.MessagesMultilineThirdLineColor;
        MessagesMultilineTimeColor = theme.MessagesMultilineTimeColor;
        MessagesUnreadMarkerColor = theme.MessagesUnreadMarkerColor;
        MessagesHoverFlagUnreadColor = theme.MessagesHoverFlagUnreadColor;
        MessagesUnreadBackgroundStart = theme.MessagesUnreadBackgroundStart;
        MessagesUnreadBackgroundEnd = theme.MessagesUnreadBackgroundEnd;
        MessagesUnreadForeground = theme.MessagesUnreadForeground;
        // Boolean switches are copied alongside the colors they govern. Each switch and its colors
        // are copied, with no branch on the switch's value.
        UseMessagesUnreadColorsByDefault = theme.UseMessagesUnreadColorsByDefault;
        ShowCategoryColorsPerMessage = theme.ShowCategoryColorsPerMessage;
        ShowBorderAroundRightSidebarBox = theme.ShowBorderAroundRightSidebarBox;
        SidebarBorder = theme.SidebarBorder;

        // Messages details panel colors
        MailSubject = theme.MailSubject;
        MessagePanelBackground = theme.MessagePanelBackground;
        MailBackground = theme.MailBackground;
        MailForeground = theme.MailForeground;
        MailLink = theme.MailLink;
        MailLinkVisited = theme.MailLinkVisited;
        AntiphishingBarBackground = theme.AntiphishingBarBackground;

        // The contextual replies set is read in the middle of the mail panel values and uses the
        // same ReadFrom pattern as the other sets.
        _contextualRepliesColors.ReadFrom(theme.ContextualRepliesColors);

        MailHeaderBackground = theme.MailHeaderBackground;
        MailHeaderLink = theme.MailHeaderLink;
        MailHeaderForeground = theme.MailHeaderForeground;
        MailHeaderConversationLine = theme.MailHeaderConversationLine;
        MailHeaderConversationCountForeground = theme.MailHeaderConversationCountForeground;
        MailHeaderConversationCountBackground = theme.MailHeaderConversationCountBackground;
        MailHeaderConversationCountForegroundHover = theme.MailHeaderConversationCountForegroundHover;
        MailHeaderConversationCountBackgroundHover = theme.MailHeaderConversationCountBackgroundHover;

        // Form colors
        FormHeader = theme.FormHeader;
        // Header colors are copied separately for the normal and active states, and separately for
        // background and foreground, giving four members.
        FormHeaderActive = theme.FormHeaderActive;
        FormHeaderForeground = theme.FormHeaderForeground;
        FormHeaderActiveForeground = theme.FormHeaderActiveForeground;
        FormBackground = theme.FormBackground;
        FormForeground = theme.FormForeground;

        // The caption button color set covers part of the caption button styling. The pressed,
        // over and checked backgrounds on the next lines are separate single members, so editing
        // one does not affect the other.
        _formCaptionButtonColors.ReadFrom(theme.FormCaptionButtonColors);
        FormCaptionButtonBackgroundPressed = theme.FormCaptionButtonBackgroundPressed;
        FormCaptionButtonBackgroundOver = theme.FormCaptionButtonBackgroundOver;
        FormCaptionButtonBackgroundChecked = theme.FormCaptionButtonBackgroundChecked;
        SendMailFormBackground = theme.SendMailFormBackground;
        ReadMailFormBackground = theme.ReadMailFormBackground;
        MainFormBackgroundStart = theme.MainFormBackgroundStart;
        MainFormBackgroundEnd = theme.MainFormBackgroundEnd;
        MainFormHeader = theme.MainFormHeader;
        MainFormHeaderActive = theme.MainFormHeaderActive;
        BorderLine = theme.BorderLine;
        BorderLineActive = theme.BorderLineActive;
        DarkLine = theme.DarkLine;
        LightLine = theme.LightLine;
        InformationBarBackground = theme.InformationBarBackground;
        InformationBarForeground = theme.InformationBarForeground;
        MainFormInformationBarBackground = theme.MainFormInformationBarBackground;
        MainFormInformationBarForeground = theme.MainFormInformationBarForeground;

        // Generic controls colors
        PlaceholderText = theme.PlaceholderText;
        Link = theme.Link;
        FocusedInputControlBorder = theme.FocusedInputControlBorder;
        FocusedControlBorder = theme.FocusedControlBorder;
        UnfocusedInputControlBorder = theme.UnfocusedInputControlBorder;
        // A second size factor, copied as-is like SidebarBoxHeaderFontSizeFactor.
        ItemHeaderFontSizeFactor = theme.ItemHeaderFontSizeFactor;
        Label = theme.Label;
        LabelDisabled = theme.LabelDisabled;
        TextBoxBackground = theme.TextBoxBackground;
        TextBoxForeground = theme.TextBoxForeground;
        TextBoxDisabledBackground = theme.TextBoxDisabledBackground;
        TextBoxDisabledForeground = theme.TextBoxDisabledForeground;
        TextBoxReadOnlyBackground = theme.TextBoxReadOnlyBackground;
        TextBoxReadOnlyForeground = theme.TextBoxReadOnlyForeground;
        TextBoxContactForeground = theme.TextBoxContactForeground;
        TextBoxContactBackground = theme.TextBoxContactBackground;
        TextBoxContactBorder = theme.TextBoxContactBorder;
        TextBoxSelectedContactForeground = theme.TextBoxSelectedContactForeground;
        TextBoxSelectedContactBackground = theme.TextBoxSelectedContactBackground;
        TextBoxSelectedContactBorder = theme.TextBoxSelectedContactBorder;
        TextBoxHighlight = theme.TextBoxHighlight;
        TextBoxHighlightText = theme.TextBoxHighlightText;

        // Three control color sets are read in turn. Each one fills only its own field, so their
        // order does not matter to the others.
        _radioButtonColors.ReadFrom(theme.RadioButtonColors);
        _checkBoxColors.ReadFrom(theme.CheckBoxColors);
        _toggleColors.ReadFrom(theme.ToggleColors);

        ShowMainFormVerticalSplitterLines = theme.ShowMainFormVerticalSplitterLines;
        ShowMainFormHorizontalTopLine = theme.ShowMainFormHorizontalTopLine;
        GroupHeaderBackground = theme.GroupHeaderBackground;
        GroupHeaderForeground = theme.GroupHeaderForeground;
        WizardHeaderBackground = theme.WizardHeaderBackground;
        WizardHeaderForeground = theme.WizardHeaderForeground;

        // Two tree view sets are kept, one for general use and one for the main form, and each is
        // read into its own field.
        _treeViewColors.ReadFrom(theme.TreeViewColors);
        _mainFormTreeViewColors.ReadFrom(theme.MainFormTreeViewColors);

        // Attachments colors
        AttachmentCornerRadius = theme.AttachmentCornerRadius;
        // The attachment corner radius just above is a numeric setting, and the colors after it
        // complete the first attachment style.
        AttachmentBackground = theme.AttachmentBackground;
        AttachmentBorder = theme.AttachmentBorder;
        AttachmentSelectedBorder = theme.AttachmentSelectedBorder;
        AttachmentSelectedBackground = theme.AttachmentSelectedBackground;
        AttachmentsInactiveArrows = theme.AttachmentsInactiveArrows;
        AttachmentText = theme.AttachmentText;
        AttachmentSelectedText = theme.AttachmentSelectedText;
        // Message detail attachments have their own corner radius and colors. Both attachment
        // styles are copied in full and independently.
        MessageDetailAttachmentCornerRadius = theme.MessageDetailAttachmentCornerRadius;
        MessageDetailAttachmentBorder = theme.MessageDetailAttachmentBorder;
        MessageDetailAttachmentSelectedBorder = theme.MessageDetailAttachmentSelectedBorder;
        MessageDetailAttachmentSelectedBackground = theme.MessageDetailAttachmentSelectedBackground;
        MessageDetailAttachmentText = theme.MessageDetailAttachmentText;
        MessageDetailAttachmentSelectedText = theme.MessageDetailAttachmentSelectedText;
        MessageDetailAttachmentBackground = theme.MessageDetailAttachmentBackground;

        // Info/Warning category in AI panel
        CategoryCornerRadius = theme.CategoryCornerRadius;

        // Notification window
        NotificationWindowHeaderIconColor = theme.NotificationWindowHeaderIconColor;
        NotificationWindowHeaderIconOverColor = theme.NotificationWindowHeaderIconOverColor;
        NotificationWindowHeaderForeground = theme.NotificationWindowHeaderForeground;
        NotificationWindowForeground = theme.NotificationWindowForeground;
        NotificationWindowGrayText = theme.NotificationWindowGrayText;
        NotificationWindowBackgroundStart = theme.NotificationWindowBackgroundStart;
        NotificationWindowBackgroundEnd = theme.NotificationWindowBackgroundEnd;
        NotificationWindowHeaderStart = theme.NotificationWindowHeaderStart;
        NotificationWindowHeaderEnd = theme.NotificationWindowHeaderEnd;
        NotificationWindowHeaderBorder = theme.NotificationWindowHeaderBorder;
        NotificationWindowBorder = theme.NotificationWindowBorder;
        // The gradient angle is copied as a plain number, and the rounded corners flag that
        // follows is copied as a boolean, with no conversion for either.
        NotificationWindowBackgroundGradientAngle = theme.NotificationWindowBackgroundGradientAngle;
        NotificationWindowUseRoundedCorners = theme.NotificationWindowUseRoundedCorners;

        // Folder marks colors
        UnreadCountBackground = theme.UnreadCountBackground;
        UnreadCountWarningBackground = theme.UnreadCountWarningBackground;
        UnreadCountForeground = theme.UnreadCountForeground;
        UnreadCountWarningForeground = theme.UnreadCountWarningForeground;
        UnreadCountOutline = theme.UnreadCountOutline;
        UnreadCountWarningOutline = theme.UnreadCountWarningOutline;
        AccountWarning = theme.AccountWarning;
        AccountWarningHover = theme.AccountWarningHover;
        RecentCountForeground = theme.RecentCountForeground;
        RecentCountBackground = theme.RecentCountBackground;
        RecentCountOutline = theme.RecentCountOutline;
        RecentDotBackground = theme.RecentDotBackground;
        RecentDotOutline = theme.RecentDotOutline;
        // The dot's corner radius is copied with the other folder mark colors.
        RecentDotCornerRadius = theme.RecentDotCornerRadius;

        // Category tab marks colors
        CategoryTabRecentCountBadgeForeground = theme.CategoryTabRecentCountBadgeForeground;
        CategoryTabUnreadCountBadgeForeground = theme.CategoryTabUnreadCountBadgeForeground;
        CategoryTabRecentCountBadgeBackground = theme.CategoryTabRecentCountBadgeBackground;
        CategoryTabUnreadCountBadgeBackground = theme.CategoryTabUnreadCountBadgeBackground;
        CategoryTabRecentCountBadgeOutline = theme.CategoryTabRecentCountBadgeOutline;
        CategoryTabUnreadCountBadgeOutline = theme.CategoryTabUnreadCountBadgeOutline;
        CategoryTabRecentCountBadgeCornerRadius = theme.CategoryTabRecentCountBadgeCornerRadius;
        CategoryTabUnreadCountBadgeCornerRadius = theme.CategoryTabUnreadCountBadgeCornerRadius;
        // These vertical offsets and the font size value are percentages. They are copied
        // unchanged, and no range is enforced here.
        CategoryTabRecentCountBadgeVerticalOffsetPercentage = theme.CategoryTabRecentCountBadgeVerticalOffsetPercentage;
        CategoryTabUnreadCountBadgeVerticalOffsetPercentage = theme.CategoryTabUnreadCountBadgeVerticalOffsetPercentage;
        CategoryTabCountBadgeFontSizePercentage = theme.CategoryTabCountBadgeFontSizePercentage;
        CategoryTabRecentDotBackground = theme.CategoryTabRecentDotBackground;
        CategoryTabUnreadDotBackground = theme.CategoryTabUnreadDotBackground;
        CategoryTabRecentDotOutline = theme.CategoryTabRecentDotOutline;
        CategoryTabUnreadDotOutline = theme.CategoryTabUnreadDotOutline;
        CategoryTabRecentDotCornerRadius = theme.CategoryTabRecentDotCornerRadius;
        CategoryTabUnreadDotCornerRadius = theme.CategoryTabUnreadDotCornerRadius;
        // A single dot diameter is shared by the recent and unread tab dots, while their corner
        // radii on the lines above are separate members.
        CategoryTabDotDiameter = theme.CategoryTabDotDiameter;
        CategoryTabRecentDotVerticalOffsetPercentage = theme.CategoryTabRecentDotVerticalOffsetPercentage;
        CategoryTabUnreadDotVerticalOffsetPercentage = theme.CategoryTabUnreadDotVerticalOffsetPercentage;

        // Widget colors
        WidgetHeaderStart = theme.WidgetHeaderStart;
        WidgetHeaderEnd = theme.WidgetHeaderEnd;
        // The dark and light header font colors are both copied whatever IsDarkTheme holds; the
        // constructor never branches on that flag.
        WidgetHeaderFontColorDark = theme.WidgetHeaderFontColorDark;
        WidgetHeaderFontColorLight = theme.WidgetHeaderFontColorLight;
        WidgetBackgroundStart = theme.WidgetBackgroundStart;
        WidgetBackgroundEnd = theme.WidgetBackgroundEnd;
        WidgetBorder = theme.WidgetBorder;

        // Calendar colors
        _calendarColors.ReadFrom(theme.CalendarColors);
        // Four calendar-related sets are read into separate fields. The date selector single
        // values after them are independent of those sets.
        _sidebarCalendarColors.ReadFrom(theme.SidebarCalendarColors);
        _dateTimePickerCalendarColors.ReadFrom(theme.DateTimePickerCalendarColors);
        _sidebarDateSelectorColors.ReadFrom(theme.SidebarDateSelectorColors);
        CalendarTasksHeaderBackground = theme.CalendarTasksHeaderBackground;
        CalendarTasksDraggedTaskPointer = theme.CalendarTasksDraggedTaskPointer;
        DateSelectorForeground = theme.DateSelectorForeground;
        DateSelectorVerticalDelimiterLineBetweenWeekNumbers = theme.DateSelectorVerticalDelimiterLineBetweenWeekNumbers;
        DateSelectorWeekNumbers = theme.DateSelectorWeekNumbers;
        DateSelectorInactiveForeground = theme.DateSelectorInactiveForeground;
        DateSelectorSelectionBorder = theme.DateSelectorSelectionBorder;
        DateSelectorSelectionBackgroundStart = theme.DateSelectorSelectionBackgroundStart;
        DateSelectorSelectionBackgroundEnd = theme.DateSelectorSelectionBackgroundEnd;
        // The rounded corners switch for the date selector is a flag separate from
        // NotificationWindowUseRoundedCorners and from RoundedCornersRadius.
        UseRoundedCornersForDateSelector = theme.UseRoundedCornersForDateSelector;

        // Cards colors
        _businessCardsColors.ReadFrom(theme.BusinessCardsColors);
        // The business, attachment, general and wizard card sets are each read into their own
        // field.
        _attachmentCardsColors.ReadFrom(theme.AttachmentCardsColors);
        _cardsColors.ReadFrom(theme.CardsColors);
        _wizardCardsColors.ReadFrom(theme.WizardCardsColors);

        // Selector items colors
        ContactsSelectorItemBackground = theme.ContactsSelectorItemBackground;
        ContactsSelectorItemForeground = theme.ContactsSelectorItemForeground;
        ContactsSelectorForeground = theme.ContactsSelectorForeground;
        ContactsSelectorBackground = theme.ContactsSelectorBackground;

        // Progress bar colors
        ProgressBarInfiniteProgress = theme.ProgressBarInfiniteProgress;
        ProgressBarInfiniteProgressBackground = theme.ProgressBarInfiniteProgressBackground;
        ProgressBarProgress = theme.ProgressBarProgress;
        ProgressBarBackground = theme.ProgressBarBackground;

        // Spinning wheel colors
        SpinningWheelForeground = theme.SpinningWheelForeground;

        // Scrollbar colors
        UseSystemScrollbar = theme.UseSystemScrollbar;
        // The scrollbar and slider colors are copied even when UseSystemScrollbar is true, because
        // the copy has no condition on it.
        ScrollbarThumb = theme.ScrollbarThumb;
        ScrollbarThumbHover = theme.ScrollbarThumbHover;
        SliderThumb = theme.SliderThumb;
        SliderBarBackground = theme.SliderBarBackground;
        SliderBar = theme.SliderBar;

        // Tab colors
        TabPageForeColor = theme.TabPageForeColor;
        TabPageBackColor = theme.TabPageBackColor;

        // The general and sidebar tab sets are read after the two single tab page colors.
        _tabColors.ReadFrom(theme.TabColors);
        _sidebarTabColors.ReadFrom(theme.SidebarTabColors);

        // Account wizard box colors
        AccountWizardBoxHeaderCollapsed = theme.AccountWizardBoxHeaderCollapsed;
        AccountWizardBoxHeaderExpanded = theme.AccountWizardBoxHeaderExpanded;
        AccountWizardBoxBorderCollapsed = theme.AccountWizardBoxBorderCollapsed;
        AccountWizardBoxBorderExpanded = theme.AccountWizardBoxBorderExpanded;
        AccountWizardBoxBackground = theme.AccountWizardBoxBackground;

        AccountWizardBoxHeaderIconColor = theme.AccountWizardBoxHeaderIconColor;
        // The wizard box spacing is a non-color setting carried over with the box colors.
        AccountWizardBoxSpacing = theme.AccountWizardBoxSpacing;

        // Popup colors
        PopupBackground = theme.PopupBackground;
        // This second popup block has different members from the popup form block above, despite
        // the shared heading.
        PopupText = theme.PopupText;

        // Rounded corners
        RoundedCornersRadius = theme.RoundedCornersRadius;

        // Tool strip colors
        _toolStripColors.ReadFrom(theme.ToolStripColors);

        // Sidebar selector button colors
        _sidebarSelectorButtonColors.ReadFrom(theme.SidebarSelectorButtonColors);

        // Button color lists
        _buttonColors.ReadFrom(theme.ButtonColors);
        // The highlighted and option selector button sets follow the plain button set. Each one is
        // read into its own field.
        _highlightedButtonColors.ReadFrom(theme.HighlightedButtonColors);
        _optionSelectorButtonColors.ReadFrom(theme.OptionSelectorButtonColors);

        // Menu color lists
        _menuColors.ReadFrom(theme.MenuColors);

        // Miscellaneous
        HighlightColor = theme.HighlightColor;

        // Chat text colors
        ChatMentionForeColor = theme.ChatMentionForeColor;
        // Mention and reaction colors come in pairs, with separate "Me" variants, and each
        // foreground and background is copied on its own.
        ChatMentionBackColor = theme.ChatMentionBackColor;
        ChatMentionMeForeColor = theme.ChatMentionMeForeColor;
        ChatMentionMeBackColor = theme.ChatMentionMeBackColor;
        ChatReactionForeColor = theme.ChatReactionForeColor;
        ChatReactionBackColor = theme.ChatReactionBackColor;
        ChatReactionMeForeColor = theme.ChatReactionMeForeColor;
        ChatReactionMeBackColor = theme.ChatReactionMeBackColor;
        ChatThreadReplyForeColor = theme.ChatThreadReplyForeColor;
        ChatAddMemberIconColor = theme.ChatAddMemberIconColor;
        ChatNewMessageSeparatorColor = theme.ChatNewMessageSeparatorColor;

        // Chat message colors
        ChatSelectedMessageBackColor = theme.ChatSelectedMessageBackColor;
        ChatSelectedMessageForeColor = theme.ChatSelectedMessageForeColor;
        ChatStarredMessageBackColor = theme.ChatStarredMessageBackColor;
        ChatDateSeparatorLine = theme.ChatDateSeparatorLine;
        ChatMessageMenuTooltipBackColor = theme.ChatMessageMenuTooltipBackColor;
        ChatMessageMenuTooltipForeColor = theme.ChatMessageMenuTooltipForeColor;
        ChatMessageMenuItemHoverBackColor = theme.ChatMessageMenuItemHoverBackColor;
        // The send button corner radius is a numeric value placed among the chat message colors.
        ChatMessageSendButtonCornerRadius = theme.ChatMessageSendButtonCornerRadius;

        // Chat box colors
        ChatThreadBoxBackColor = theme.ChatThreadBoxBackColor;
        // The thread box corner radius is copied with the box colors and is separate from the send
        // button radius above.
        ChatThreadBoxCornerRadius = theme.ChatThreadBoxCornerRadius;
        ChatThreadBoxBorderColor = theme.ChatThreadBoxBorderColor;
        ChatMessageMenuBorderColor = theme.ChatMessageMenuBorderColor;
        ChatMessageMenuBackground = theme.ChatMessageMenuBackground;
        ChatMessageMenuForeground = theme.ChatMessageMenuForeground;
        ChatDateSeparatorBackground = theme.ChatDateSeparatorBackground;
        ChatDateSeparatorForeground = theme.ChatDateSeparatorForeground;

        // AI conversation summarizer colors
        ConversationSummaryBorderColor = theme.ConversationSummaryBorderColor;
        ConversationSummarySubjectColor = theme.ConversationSummarySubjectColor;
        ConversationSummaryErrorColor = theme.ConversationSummaryErrorColor;
        // The summarize button set is the last grouped set filled. The renderer copy that follows
        // writes the field directly rather than going through a property.
        _summarizeButtonColors.ReadFrom(theme.SummarizeButtonColors);

        // Tool strip renderer
        renderer = theme.ToolStripRenderer;
    }

    /// <summary>
    /// A private step whose body is a single call to InheritFolderHeaderColors. Running it has the
    /// effect of that call alone.
    /// </summary>
    private void BeforeCheckAllColorsAssigned()
    {
        InheritFolderHeaderColors();
    }
}
