/*
 * Declares the contract every color theme must meet: a flat set of read-only colors, integer sizes
 * and flags, plus nested color objects for grids, buttons, calendars, trees, tabs and cards. Each
 * entry carries a System.ComponentModel Description, and most also carry a Group attribute that
 * names a ThemeGroup member. Consumers read values through the getters. Anything that lists or
 * edits theme entries can find them by reflecting over these attributes. Only Name and Author are
 * writable, and those two carry NonSerializable instead of a description. The #region blocks only
 * organise the source; the Group attribute is the grouping that remains at run time.
 */
using System.ComponentModel;
using System.Drawing;
using NonSerializable = RenriVel.UI.Themes.NonSerializable;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Every implementing theme must supply all members below; none has a default body, so adding a
/// member here forces each implementer to add it too. Apart from Name and Author the surface is
/// get-only, so a holder of an IColorTheme cannot replace any value through this interface. Color
/// members are System.Drawing structs and never null, and Screenshot is the only member annotated
/// as nullable.
/// </summary>
public interface IColorTheme
{
    /// <summary>
    /// Read-only and fixed by the implementer. Nothing in this contract ties the flag to the actual
    /// color values, such as FormBackground.
    /// </summary>
    [Description("Specifies if the theme is derived from a dark theme")]
    bool IsDarkTheme { get; }

    /// <summary>
    /// Typed as a System.Drawing.Image and annotated nullable, so callers must handle a theme that
    /// has no screenshot. The getter itself returns an Image object, not a base64 string.
    /// </summary>
    [Description("Specifies a base64 encoded screenshot image")]
    Image? Screenshot { get; }

    /// <summary>
    /// One of only two settable members, so a theme's display name can change after creation
    /// without touching any color. NonSerializable resolves through the file's using alias to
    /// RenriVel.UI.Themes.NonSerializable, a namespace outside the one this interface lives in.
    /// </summary>
    [NonSerializable]
    string Name { get; set; }

    /// <summary>
    /// Settable and marked NonSerializable in the same way as Name. Together with
    /// ToolStripRenderer, these are the only three members without a Description attribute.
    /// </summary>
    [NonSerializable]
    string Author { get; set; }

    #region Grid section

    /// <summary>
    /// Returns a nested color object rather than single Colors. The short qualifier DataGridColors
    /// is looked up from RenriVel.Common.UI.Themes outward, and in a type position C# ignores the
    /// same-named property declared just below.
    /// </summary>
    [Description("Colors for datagrid header")]
    [Group(ThemeGroup.Grid)]
    DataGridColors.IDataGridHeaderColors DataGridHeaderColors { get; }

    /// <summary>
    /// The property shares its name with the qualifier in its own type. This compiles because a
    /// namespace-or-type lookup considers only types and namespaces, and any rename must keep that
    /// working. It is tagged Grid, while the MainFormGrid and SidebarGrid variants below reuse the
    /// same interface type.
    /// </summary>
    [Description("Colors for datagrid")]
    [Group(ThemeGroup.Grid)]
    DataGridColors.IDataGridColors DataGridColors { get; }

    /// <summary>
    /// Same header-color type as DataGridHeaderColors but tagged MainFormGrid, so the main window
    /// grid has its own entry separate from other grids.
    /// </summary>
    [Description("Colors for datagrid header on the main window")]
    [Group(ThemeGroup.MainFormGrid)]
    DataGridColors.IDataGridHeaderColors
        MainFormDataGridHeaderColors
    { get; }

    /// <summary>
    /// Main-window counterpart of DataGridColors under MainFormGrid. No sidebar header-color member
    /// exists; the sidebar has only SidebarDataGridColors below.
    /// </summary>
    [Description("Colors for datagrid on the main window")]
    [Group(ThemeGroup.MainFormGrid)]
    DataGridColors.IDataGridColors MainFormDataGridColors { get; }

    /// <summary>
    /// Third use of IDataGridColors and the only one tagged SidebarGrid. The SidebarGrid region
    /// further down adds plain Colors to the same group.
    /// </summary>
    [Description("Colors for datagrid in sidebar")]
    [Group(ThemeGroup.SidebarGrid)]
    DataGridColors.IDataGridColors SidebarDataGridColors { get; }

    [Description("Tint color of the image shown by ControlDataGrid when there are no items")]
    [Group(ThemeGroup.Grid)]
    Color NoItemsImageTintColor { get; }

    /// <summary>
    /// Despite the MainFormGrid name prefix, this member and the four after it are grouped under
    /// MessageList, not MainFormGrid.
    /// </summary>
    [Description("")]
    [Group(ThemeGroup.MessageList)]
    Color MainFormGridSnoozeFontColor { get; }

    /// <summary>
    /// Paired with MainFormGridConversationCountForeground below. The two are separate values, and
    /// nothing in this contract checks that they contrast.
    /// </summary>
    [Description("")]
    [Group(ThemeGroup.MessageList)]
    Color MainFormGridConversationCountBackground { get; }

    [Description("")]
    [Group(ThemeGroup.MessageList)]
    Color MainFormGridConversationCountForeground { get; }

    /// <summary>
    /// Row images and header images get separate tint colors, so the two can differ within the same
    /// grid.
    /// </summary>
    [Description("")]
    [Group(ThemeGroup.MessageList)]
    Color MainFormGridImageTintColor { get; }

    [Description("")]
    [Group(ThemeGroup.MessageList)]
    Color MainFormGridHeaderImageTintColor { get; }

    /// <summary>
    /// Tagged MainFormGrid. Of the three folder-header members, it is the only one with a Group
    /// attribute.
    /// </summary>
    [Description("Background color of the folder header above the main form datagrid")]
    [Group(ThemeGroup.MainFormGrid)]
    Color MainFormGridFolderHeader { get; }

    /// <summary>
    /// Has a Description but no Group attribute, unlike the background it is drawn on.
    /// </summary>
    [Description("Text color of the folder header above the main form datagrid")]
    Color MainFormGridFolderHeaderForeground { get; }

    /// <summary>
    /// IButtonColors is spelled out with its full namespace, since the file has no using for it.
    /// The same type also serves FormCaptionButtonColors, ButtonColors, HighlightedButtonColors and
    /// SummarizeButtonColors.
    /// </summary>
    [Description(
        "Colors for the Select and Filter buttons in the folder header above the main form datagrid")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors
        MainFormGridFolderHeaderButtonColors
    { get; }

    #endregion

    #region Sidebar section

    /// <summary>
    /// Start/End pairs like this one recur throughout the interface: popup, main form,
    /// notification, widget, date selector and more. Each pair is read as two independent Colors,
    /// and nothing here requires them to differ. The sidebar has one pair for the minimized state
    /// and one named Maximized for the expanded state.
    /// </summary>
    [Description("Starting color of the gradient used for the background of sidebar when the sidebar is minimized")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarMinimizedBackgroundStart { get; }

    [Description("Ending color of the gradient used for the background of sidebar when the sidebar is minimized")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarMinimizedBackgroundEnd { get; }

    [Description("Starting color of the gradient used as the background of sidebar when the sidebar is expanded")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarMaximizedBackgroundStart { get; }

    [Description("Ending color of the gradient used as the background of sidebar when the sidebar is expanded")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarMaximizedBackgroundEnd { get; }

    /// <summary>
    /// Sits in the Sidebar group although it concerns a calendar link. SidebarCalendarColors
    /// further down is a separate nested object for the sidebar calendar.
    /// </summary>
    [Description("Color of add new event link")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarCalendarUpperPanelAddNewEventForeColor { get; }

    [Description("Text color of the contact caption in right sidebar contact details")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarContactDetailsCaptionForeground { get; }

    #endregion

    #region SidebarBox section

    /// <summary>
    /// The settings icon has two hover states. This one applies when the pointer is over the icon
    /// itself, and SidebarBoxSettingsIconColor applies when the pointer is only over the header, so
    /// the icon can change color twice as the pointer moves in.
    /// </summary>
    [Description("Color of a settings icon shown in a sidebar box header when the mouse is over the icon")]
    [Group(ThemeGroup.SidebarBox)]
    Color SidebarBoxSettingsIconOverColor { get; }

    [Description("Color of a settings icon shown in a sidebar box header when the mouse is over the header")]
    [Group(ThemeGroup.SidebarBox)]
    Color SidebarBoxSettingsIconColor { get; }

    /// <summary>
    /// An int given in percent, so 100 keeps the base size. Read as the description states, 125 on
    /// a 12-point base gives 15 points.
    /// </summary>
    [Description("Font size factor in percent of a text in sidebar box header when a modern theme is used")]
    [Group(ThemeGroup.SidebarBox)]
    int SidebarBoxHeaderFontSizeFactor { get; }

    [Description("Color of the text used in the sidebar box header")]
    [Group(ThemeGroup.SidebarBox)]
    Color SidebarBoxHeaderFontColor { get; }

    [Description("Color of the text used in the sidebar box subtitle")]
    [Group(ThemeGroup.SidebarBox)]
    Color SidebarBoxSubtitleFontColor { get; }

    [Description(
        "Starting color of the gradient used as the background for header of expanded boxes in the sidebar")]
    [Group(ThemeGroup.SidebarBox)]
    Color SidebarBoxExpandedHeaderStart { get; }

    [Description("Ending color of the gradient used as the background for header of expanded boxes in the sidebar")]
    [Group(ThemeGroup.SidebarBox)]
    Color SidebarBoxExpandedHeaderEnd { get; }

    /// <summary>
    /// The AI assistant suggestion colors sit in the SidebarBox group, so they are themed with the
    /// sidebar boxes rather than with chat or popups.
    /// </summary>
    [Description("Background color of suggested prompts in the AI assistant")]
    [Group(ThemeGroup.SidebarBox)]
    Color AIChatSuggestionBackground { get; }
    
    /// <summary>
    /// Hover counterpart of AIChatSuggestionBackground. This interface has no separate suggestion
    /// text color.
    /// </summary>
    [Description("Background color of suggested prompts in the AI assistant when the mouse is over them")]
    [Group(ThemeGroup.SidebarBox)]
    Color AIChatSuggestionHoverBackground { get; }

    #endregion

    #region SidebarGrid section

    /// <summary>
    /// These plain Colors extend the SidebarGrid group alongside SidebarDataGridColors. They
    /// describe a two-line sidebar row with a time on the first line.
    /// </summary>
    [Description("Color of a text shown on the first line for items in sidebar")]
    [Group(ThemeGroup.SidebarGrid)]
    Color SidebarGridFirstLineColor { get; }

    [Description("Color of a text shown on the second line  for items in sidebar")]
    [Group(ThemeGroup.SidebarGrid)]
    Color SidebarGridSecondLineColor { get; }

    [Description("Color of a date/time text shown on the first line for items in sidebar")]
    [Group(ThemeGroup.SidebarGrid)]
    Color SidebarGridTimeColor { get; }

    #endregion

    #region PopupForm section

    /// <summary>
    /// PopupForm group for popup windows. It is distinct from the ungrouped PopupBackground and
    /// PopupText near the end of the interface, which are separate entries.
    /// </summary>
    [Description("Starting color of the gradient used as the background for popup windows")]
    [Group(ThemeGroup.PopupForm)]
    Color PopupFormBackgroundStart { get; }

    [Description("Ending color of the gradient used as the background for popup windows")]
    [Group(ThemeGroup.PopupForm)]
    Color PopupFormBackgroundEnd { get; }

    [Description("Color of the border line for a popup window")]
    [Group(ThemeGroup.PopupForm)]
    Color PopupFormBorder { get; }

    [Description("Color of the text in a popup window")]
    [Group(ThemeGroup.PopupForm)]
    Color PopupFormForeground { get; }

    #endregion

    #region SearchHeader section

    /// <summary>
    /// The only member of the SearchHeader group.
    /// </summary>
    [Description("Border of a search box on the main form when search is currently active")]
    [Group(ThemeGroup.SearchHeader)]
    Color SearchBoxActiveBorderColor { get; }

    #endregion

    #region MessageDisplay section

    #region MessageList section

    /// <summary>
    /// The MessageDisplay and MessageList regions nest here, but regions vanish at compile time.
    /// Only the Group argument on each member records that it belongs to MessageList. These three
    /// line colors plus the time color cover one three-line row.
    /// </summary>
    [Description("Color of a text shown on the first line for a multiline message list")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesMultilineFirstLineColor { get; }

    [Description("Color of a text shown on the second line for a multiline message list")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesMultilineSecondLineColor { get; }

    [Description(
        "Color of a text shown on the third line for a multiline message list (the message preview)")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesMultilineThirdLineColor { get; }

    [Description("Color of a date/time text shown on the first line for a multiline message list")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesMultilineTimeColor { get; }

    [Description("Color of a marker indicating an unread message")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesUnreadMarkerColor { get; }

    [Description("Color of a flag / unread marker when the mouse is over a message")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesHoverFlagUnreadColor { get; }

    /// <summary>
    /// Unread rows get their own gradient pair and text color. Whether they apply by default is
    /// governed by UseMessagesUnreadColorsByDefault below, which app settings can override.
    /// </summary>
    [Description("Starting color of the gradient used as a background for an unread message")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesUnreadBackgroundStart { get; }

    [Description("Ending color of the gradient used as a background for an unread message")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesUnreadBackgroundEnd { get; }

    [Description("Color of the text for an unread message")]
    [Group(ThemeGroup.MessageList)]
    Color MessagesUnreadForeground { get; }

    /// <summary>
    /// A theme-level default only. App settings can override it, so this flag alone does not decide
    /// which colors an unread row gets.
    /// </summary>
    [Description(
        "Specifies if the colors for unread messages should be used if not overridden in app settings")]
    [Group(ThemeGroup.MessageList)]
    bool UseMessagesUnreadColorsByDefault { get; }

    [Description("Specifies if each message shows the colors of its categories")]
    [Group(ThemeGroup.MessageList)]
    bool ShowCategoryColorsPerMessage { get; }

    /// <summary>
    /// Grouped under Sidebar even though it is placed in the MessageList region; the attribute, not
    /// the region, is what reflection sees. SidebarBorder below gives the border color this flag
    /// refers to.
    /// </summary>
    [Description("Specifies if a border is drawn around the boxes of the right sidebar")]
    [Group(ThemeGroup.Sidebar)]
    bool ShowBorderAroundRightSidebarBox { get; }

    [Description("Color of the border around the boxes of the right sidebar")]
    [Group(ThemeGroup.Sidebar)]
    Color SidebarBorder { get; }

    #endregion

    #region MessageDetail section

    /// <summary>
    /// MessageDetail group: colors for viewing a single message, from subject and panel background
    /// to links and the anti-phishing bar.
    /// </summary>
    [Description("Color of mail subject text")]
    [Group(ThemeGroup.MessageDetail)]
    Color MailSubject { get; }

    [Description("Background color of the message preview panel")]
    [Group(ThemeGroup.MessageDetail)]
    Color MessagePanelBackground { get; }

    /// <summary>
    /// MailBackground and MailForeground are described as preferred colors for message content.
    /// MessagePanelBackground above covers the surrounding panel separately.
    /// </summary>
    [Description("Preferred background color of an email")]
    [Group(ThemeGroup.MessageDetail)]
    Color MailBackground { get; }

    [Description("Preferred text color of an email")]
    [Group(ThemeGroup.MessageDetail)]
    Color MailForeground { get; }

    [Description("Color of links in an email")]
    [Group(ThemeGroup.MessageDetail)]
    Color MailLink { get; }

    [Description("Color of visited links in an email")]
    [Group(ThemeGroup.MessageDetail)]
    Color MailLinkVisited { get; }

    [Description("Background color of an antiphishing bar shown when the mouse is over a link")]
    [Group(ThemeGroup.MessageDetail)]
    Color AntiphishingBarBackground { get; }

    /// <summary>
    /// A nested colors object whose type repeats the ContextualRepliesColors name as both qualifier
    /// and type, and the property reuses it a third time. This compiles for the same lookup reason
    /// as DataGridColors.
    /// </summary>
    [Description("Colors for contextual replies")]
    [Group(ThemeGroup.MessageDetail)]
    ContextualRepliesColors.ContextualRepliesColors
        ContextualRepliesColors
    { get; }
    #endregion

    #region MailHeader section

    /// <summary>
    /// MailHeader group, which the conversation summary members near the end of the interface also
    /// use. The two blocks share one group even though they are far apart in the source.
    /// </summary>
    [Description("Background color of a bar with a basic information about the email")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderBackground { get; }

    [Description("Color of an email address shown in the bar with a basic information about the email")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderLink { get; }

    [Description("Color of a text in the bar with a basic information about the email")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderForeground { get; }

    [Description("Color of horizontal lines between emails of a conversation")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderConversationLine { get; }

    /// <summary>
    /// The conversation count has four colors: foreground and background, each with a Hover variant
    /// defined further down.
    /// </summary>
    [Description("Color of a text showing the number of emails in a conversation")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderConversationCountForeground { get; }

    [Description("Background color behind the number of emails in a conversation ")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderConversationCountBackground { get; }

    [Description("Color of a text showing the number of emails in a conversation when the mouse is over")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderConversationCountForegroundHover { get; }

    [Description("Background color behind the number of emails in a conversation when the mouse is over")]
    [Group(ThemeGroup.MailHeader)]
    Color MailHeaderConversationCountBackgroundHover { get; }

    #endregion
    #endregion

    #region Form section

    #region Captions

    /// <summary>
    /// Captions region: FormHeader and FormHeaderForeground apply to every window, while the Active
    /// pair applies to the active one. This gives two independent states for both background and
    /// text.
    /// </summary>
    [Description("Header color of all windows")]
    [Group(ThemeGroup.Form)]
    Color FormHeader { get; }

    [Description("Header color of an active window")]
    [Group(ThemeGroup.Form)]
    Color FormHeaderActive { get; }

    [Description("Color of a text in window header")]
    [Group(ThemeGroup.Form)]
    Color FormHeaderForeground { get; }

    [Description("Color of a text in an active window header")]
    [Group(ThemeGroup.Form)]
    Color FormHeaderActiveForeground { get; }

    #endregion

    #region General

    /// <summary>
    /// General Form colors. All members from here to the TextBox region carry the Form group,
    /// except Label and LabelDisabled, which have none.
    /// </summary>
    [Description("Background color of all windows")]
    [Group(ThemeGroup.Form)]
    Color FormBackground { get; }

    [Description("Color of texts in all windows")]
    [Group(ThemeGroup.Form)]
    Color FormForeground { get; }

    /// <summary>
    /// A nested IButtonColors for caption buttons such as Menu. The three plain Colors after it
    /// cover the pressed, hover and checked backgrounds of the right-top caption buttons, and the
    /// two sets are separate entries.
    /// </summary>
    [Description("Colors for a button in form caption (e.g. the 'Menu' button)")]
    [Group(ThemeGroup.Form)]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors
        FormCaptionButtonColors { get; }

    [Description("Background for buttons in the right-top area of a form caption when the button is pressed")]
    [Group(ThemeGroup.Form)]
    Color FormCaptionButtonBackgroundPressed { get; }

    [Description("Background for buttons in the right-top area of a form caption when mouse is over the button")]
    [Group(ThemeGroup.Form)]
    Color FormCaptionButtonBackgroundOver { get; }

    [Description("Background for checked buttons in the right-top area of a form caption")]
    [Group(ThemeGroup.Form)]
    Color FormCaptionButtonBackgroundChecked { get; }

    /// <summary>
    /// The compose and read windows each have a background separate from FormBackground, so those
    /// forms can differ from all other windows.
    /// </summary>
    [Description("Background color of a form used for composing emails")]
    [Group(ThemeGroup.Form)]
    Color SendMailFormBackground { get; }

    [Description("Background color of a form used for reading emails")]
    [Group(ThemeGroup.Form)]
    Color ReadMailFormBackground { get; }

    /// <summary>
    /// The main window's gradient pair, followed by MainFormHeader and MainFormHeaderActive, which
    /// parallel FormHeader and FormHeaderActive.
    /// </summary>
    [Description("Starting color of the gradient used as the background for the main window")]
    [Group(ThemeGroup.Form)]
    Color MainFormBackgroundStart { get; }

    [Description("Ending color of the gradient used as the background for the main window")]
    [Group(ThemeGroup.Form)]
    Color MainFormBackgroundEnd { get; }

    [Description("Header background color for main window")]
    [Group(ThemeGroup.Form)]
    Color MainFormHeader { get; }

    [Description("Header background color for active main window")]
    [Group(ThemeGroup.Form)]
    Color MainFormHeaderActive { get; }

    /// <summary>
    /// BorderLine and BorderLineActive mirror the inactive/active split used for headers.
    /// </summary>
    [Description("Color of form border")]
    [Group(ThemeGroup.Form)]
    Color BorderLine { get; }

    [Description("Color of an active form border")]
    [Group(ThemeGroup.Form)]
    Color BorderLineActive { get; }

    /// <summary>
    /// DarkLine and LightLine are plain line colors with no state variants.
    /// </summary>
    [Description("Color of darker lines used on forms")]
    [Group(ThemeGroup.Form)]
    Color DarkLine { get; }

    [Description("Color of lighter lines used on forms")]
    [Group(ThemeGroup.Form)]
    Color LightLine { get; }

    /// <summary>
    /// InformationBarBackground and MainFormInformationBarBackground share the same description
    /// text, as do their foreground pair. In any list built from descriptions, only the property
    /// name tells them apart.
    /// </summary>
    [Description("Background color of an information bar")]
    [Group(ThemeGroup.Form)]
    Color InformationBarBackground { get; }

    [Description("Text color in an information bar")]
    [Group(ThemeGroup.Form)]
    Color InformationBarForeground { get; }

    [Description("Background color of an information bar")]
    [Group(ThemeGroup.Form)]
    Color MainFormInformationBarBackground { get; }

    [Description("Text color in an information bar")]
    [Group(ThemeGroup.Form)]
    Color MainFormInformationBarForeground { get; }

    [Description("Color of a text placeholder (in a text box control, for example)")]
    [Group(ThemeGroup.Form)]
    Color PlaceholderText { get; }

    [Description("Color of links")]
    [Group(ThemeGroup.Form)]
    Color Link { get; }

    /// <summary>
    /// Three border colors split focus handling: focused input controls, other focused controls and
    /// unfocused input controls. No unfocused border exists here for non-input controls.
    /// </summary>
    [Description("Border color of a focused input control (e.g. textbox)")]
    [Group(ThemeGroup.Form)]
    Color FocusedInputControlBorder { get; }

    [Description("Border color of a focused control (e.g. button)")]
    [Group(ThemeGroup.Form)]
    Color FocusedControlBorder { get; }

    [Description("Border color of an unfocused input control (e.g. textbox)")]
    [Group(ThemeGroup.Form)]
    Color UnfocusedInputControlBorder { get; }

    /// <summary>
    /// A percentage like SidebarBoxHeaderFontSizeFactor, but in the Form group and aimed at item
    /// headers. A value of 100 keeps the size unchanged.
    /// </summary>
    [Description(
        "Font size factor in percent of a text header item text (e.g. message subject, contact caption or folder name")]
    [Group(ThemeGroup.Form)]
    int ItemHeaderFontSizeFactor { get; }

    /// <summary>
    /// Label and LabelDisabled carry no Group attribute, unlike the Form members around them.
    /// </summary>
    [Description("Color of labels preceding an edit control")]
    Color Label { get; }

    [Description("Color of disabled labels preceding an edit control")]
    Color LabelDisabled { get; }

    #endregion

    #region TextBox

    /// <summary>
    /// The TextBox group covers three states: normal, disabled and read-only. Each state has its
    /// own background and foreground, so six Colors describe a plain text box before the contact
    /// and highlight colors are added.
    /// </summary>
    [Description("Background color of a text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxBackground { get; }

    [Description("Color of a text in a text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxForeground { get; }

    [Description("Background color of a disabled text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxDisabledBackground { get; }

    [Description("Color of a text in a disabled text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxDisabledForeground { get; }

    [Description("Background color of a read-only text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxReadOnlyBackground { get; }

    [Description("Color of a text in a read-only text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxReadOnlyForeground { get; }

    /// <summary>
    /// Contact entries inside a text box have their own foreground, background and border, doubled
    /// by a selected variant below, for six Colors in all.
    /// </summary>
    [Description("Color of a text for contacts in a box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxContactForeground { get; }

    [Description("Color of a background for contacts in a box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxContactBackground { get; }

    [Description("Color of contacts border in a text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxContactBorder { get; }

    [Description("Color of a text for selected contacts in a box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxSelectedContactForeground { get; }

    [Description("Color of a background for selected contacts in a box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxSelectedContactBackground { get; }

    [Description("Color of selected contacts border in a text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxSelectedContactBorder { get; }

    /// <summary>
    /// TextBoxHighlight and TextBoxHighlightText form the selection pair for text in a text box,
    /// separate from the general HighlightColor near the end of the interface.
    /// </summary>
    [Description("Color of highlight background for selected text in a text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxHighlight { get; }

    [Description("Color of selected text in a text box control")]
    [Group(ThemeGroup.TextBox)]
    Color TextBoxHighlightText { get; }

    #endregion

    #region RadioButton

    /// <summary>
    /// RadioButton, CheckBox and Toggle each have a group of their own holding exactly one nested
    /// colors object. Their interface types have no qualifier, so they are looked up from
    /// RenriVel.Common.UI.Themes outward.
    /// </summary>
    [Description("Colors for radio buttons")]
    [Group(ThemeGroup.RadioButton)]
    IRadioButtonColors RadioButtonColors { get; }

    #endregion

    #region CheckBox

    [Description("Colors for checkboxes")]
    [Group(ThemeGroup.CheckBox)]
    ICheckBoxColors CheckBoxColors { get; }

    #endregion

    #region Toggle

    [Description("Colors for toggle controls")]
    [Group(ThemeGroup.Toggle)]
    IToggleColors ToggleColors { get; }

    #endregion

    /// <summary>
    /// Two layout flags in the Form group. As bools they only switch the lines on or off.
    /// </summary>
    [Description(
        "Indicates if a vertical line should be displayed between the messages/contact/event/task list and left or right sidebar")]
    [Group(ThemeGroup.Form)]
    bool ShowMainFormVerticalSplitterLines { get; }

    [Description("Indicates if a horizontal line should be displayed above the message list")]
    [Group(ThemeGroup.Form)]
    bool ShowMainFormHorizontalTopLine { get; }

    /// <summary>
    /// Group headers and wizard headers each have one background and one foreground, all in the
    /// Form group.
    /// </summary>
    [Description("Background color of group header")]
    [Group(ThemeGroup.Form)]
    Color GroupHeaderBackground { get; }

    [Description("Text color of group header")]
    [Group(ThemeGroup.Form)]
    Color GroupHeaderForeground { get; }

    [Description("Background color of Wizard header")]
    [Group(ThemeGroup.Form)]
    Color WizardHeaderBackground { get; }

    [Description("Text color of Wizard header")]
    [Group(ThemeGroup.Form)]
    Color WizardHeaderForeground { get; }

    #endregion

    #region TreeView

    /// <summary>
    /// TreeView region: one ITreeViewColors object is tagged TreeView and another is tagged
    /// MainFormTreeView, so main-window trees fall under their own group.
    /// </summary>
    [Description("Colors for tree structure")]
    [Group(ThemeGroup.TreeView)]
    TreeViewColors.ITreeViewColors TreeViewColors { get; }

    [Description("Colors for tree structure on the main window")]
    [Group(ThemeGroup.MainFormTreeView)]
    TreeViewColors.ITreeViewColors MainFormTreeViewColors { get; }

    #endregion

    #region Attachments

    /// <summary>
    /// The attachment bar has its own corner radius, with 0 meaning square corners.
    /// MessageDetailAttachmentCornerRadius, CategoryCornerRadius and RoundedCornersRadius are
    /// separate ints, so each area sets its own rounding.
    /// </summary>
    [Description(
        "Specifies if a background for an attachment in a bar with attachments should be drawn with rounded corners. Use '0' for rectangular attachments")]
    [Group(ThemeGroup.Attachments)]
    int AttachmentCornerRadius { get; }

    /// <summary>
    /// The Attachments group covers attachment bars: normal and selected backgrounds, borders and
    /// texts, plus the arrow color used when more attachments exist.
    /// </summary>
    [Description("Background color of attachments in a bar with attachments")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentBackground { get; }

    [Description("Border line color around an attachment in a bar with attachments")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentBorder { get; }

    [Description("Border line color around a selected attachment in a bar with attachments")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentSelectedBorder { get; }

    [Description("Background color of a selected attachment in a bar with attachments")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentSelectedBackground { get; }

    [Description("Color of a the arrows shown in a bar with attachments if there are more attachment to show")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentsInactiveArrows { get; }

    [Description("Text color of an attachment")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentText { get; }

    [Description("Text color of a selected attachment")]
    [Group(ThemeGroup.Attachments)]
    Color AttachmentSelectedText { get; }

    /// <summary>
    /// The MessageDetailAttachments group mirrors the Attachments group for the message header,
    /// with the same normal and selected background, border and text colors but no arrow color.
    /// </summary>
    [Description(
        "Specifies if a background for attachment in a a message header should be drawn with rounded corners. Use '0' for rectangular attachments")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    int MessageDetailAttachmentCornerRadius { get; }

    [Description("Border line color around an attachment in a message header")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    Color MessageDetailAttachmentBorder { get; }

    [Description("Border line color around a selected attachment in a message header")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    Color MessageDetailAttachmentSelectedBorder { get; }

    [Description("Background color of a selected attachment in a message header")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    Color MessageDetailAttachmentSelectedBackground { get; }

    [Description("Text color of an attachment in a message header")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    Color MessageDetailAttachmentText { get; }

    [Description("Text color of a selected attachment in a message header")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    Color MessageDetailAttachmentSelectedText { get; }

    [Description("Background color of attachments in a message header")]
    [Group(ThemeGroup.MessageDetailAttachments)]
    Color MessageDetailAttachmentBackground { get; }

    #endregion

    #region Categories

    /// <summary>
    /// The only member of the Categories group.
    /// </summary>
    [Description(
        "Specifies if a background for a category in a bar with categories should be drawn with rounded corners. Use '0' for rectangular categories")]
    [Group(ThemeGroup.Categories)]
    int CategoryCornerRadius { get; }

    #endregion

    #region NotificationWindows

    /// <summary>
    /// The header icon color comes in two states, pointer over the notification and pointer over
    /// the icon, matching the SidebarBoxSettingsIcon pair.
    /// </summary>
    [Description("Color of icons shown in notification header when the mouse is over the notification")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowHeaderIconColor { get; }

    [Description("Color of icons shown in notification header when the mouse is over the icon")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowHeaderIconOverColor { get; }

    [Description("Color of the header text in a notification window")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowHeaderForeground { get; }

    [Description("Color of the text in a notification window")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowForeground { get; }

    [Description("Color of the grayed text in a notification window")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowGrayText { get; }

    /// <summary>
    /// The notification body gradient uses this start/end pair plus an int angle further down. The
    /// header has a separate start/end pair.
    /// </summary>
    [Description("Starting color of the gradient used as the background for notification windows")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowBackgroundStart { get; }

    [Description("Ending color of the gradient used as the background for notification windows")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowBackgroundEnd { get; }

    [Description(
        "Starting color of the gradient used as the background for header of notification windows")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowHeaderStart { get; }

    [Description("Ending color of the gradient used as the background for header of notification windows")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowHeaderEnd { get; }

    [Description("Color of the border line around notification windows header")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowHeaderBorder { get; }

    [Description("Border line color around a notification window")]
    [Group(ThemeGroup.NotificationWindows)]
    Color NotificationWindowBorder { get; }

    /// <summary>
    /// An int with no unit or range fixed by this contract. It relates to the body gradient, not
    /// the header pair.
    /// </summary>
    [Description("An angle in which the gradient used as a background for a notification window will be shown")]
    [Group(ThemeGroup.NotificationWindows)]
    int NotificationWindowBackgroundGradientAngle { get; }

    /// <summary>
    /// A bool, unlike the int radii elsewhere: a notification window is either rounded or not, and
    /// this contract gives it no radius.
    /// </summary>
    [Description("Specifies if the notification windows should have rounded corners")]
    [Group(ThemeGroup.NotificationWindows)]
    bool NotificationWindowUseRoundedCorners { get; }

    #endregion

    #region UnreadCount

    /// <summary>
    /// UnreadCount group: normal and warning variants of background, foreground and outline, six
    /// Colors in all. They are followed by account warning and recent-count members in the same
    /// group.
    /// </summary>
    [Description("Background color for an information about unread messages count in a folder")]
    [Group(ThemeGroup.UnreadCount)]
    Color UnreadCountBackground { get; }

    [Description(
        "Background color for an information about unread messages count in a folder if there is a warning")]
    [Group(ThemeGroup.UnreadCount)]
    Color UnreadCountWarningBackground { get; }

    [Description("Text color for an information about unread messages count in a folder")]
    [Group(ThemeGroup.UnreadCount)]
    Color UnreadCountForeground { get; }

    [Description("Text color for an information about unread messages count in a folder if there is a warning")]
    [Group(ThemeGroup.UnreadCount)]
    Color UnreadCountWarningForeground { get; }

    [Description("Outline color for an information about unread messages count in a folder")]
    [Group(ThemeGroup.UnreadCount)]
    Color UnreadCountOutline { get; }

    [Description(
        "Outline color for an information about unread messages count in a folder if there is a warning")]
    [Group(ThemeGroup.UnreadCount)]
    Color UnreadCountWarningOutline { get; }

    /// <summary>
    /// AccountWarning and its hover variant share the UnreadCount group, so account connection
    /// warnings are themed beside the folder counters.
    /// </summary>
    [Description("Color of warning symbol for accounts that cannot connect")]
    [Group(ThemeGroup.UnreadCount)]
    Color AccountWarning { get; }

    [Description("Color of warning symbol for accounts that cannot connect when mouse is hovered over it")]
    [Group(ThemeGroup.UnreadCount)]
    Color AccountWarningHover { get; }

    /// <summary>
    /// Recent counts get their own foreground, background and outline, plus a dot with background,
    /// outline and radius below.
    /// </summary>
    [Description("Text color for an information about recent messages count in a folder")]
    [Group(ThemeGroup.UnreadCount)]
    Color RecentCountForeground { get; }

    [Description("Background color for an information about recent messages count in a folder")]
    [Group(ThemeGroup.UnreadCount)]
    Color RecentCountBackground { get; }

    [Description("Outline color for an information about recent messages count in a folder")]
    [Group(ThemeGroup.UnreadCount)]
    Color RecentCountOutline { get; }

    [Description("Color of warning symbol for accounts and folders that have recent messages")]
    [Group(ThemeGroup.UnreadCount)]
    Color RecentDotBackground { get; }

    [Description("Outline color of warning symbol for accounts and folders that have recent messages")]
    [Group(ThemeGroup.UnreadCount)]
    Color RecentDotOutline { get; }

    /// <summary>
    /// A value of 0 gives a square symbol. A single radius covers both recent and unread dots,
    /// whereas the category tab dots later have one radius each.
    /// </summary>
    [Description(
        "Radius of warning symbol for accounts and folders that have recent or unread messages. Use '0' for rectangular controls.")]
    [Group(ThemeGroup.UnreadCount)]
    int RecentDotCornerRadius { get; }

    #region Category tabs

    #region Recent count badge rendering

    /// <summary>
    /// These category tab members sit inside the UnreadCount source region but are grouped under
    /// MessageList. Badges come in recent and unread variants for text, background, outline, corner
    /// radius and vertical offset, while the font size percentage is shared.
    /// </summary>
    [Description("Text color for a badge with recent messages count in a mail category")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabRecentCountBadgeForeground { get; }

    [Description("Text color for a badge with unread messages count in a mail category")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabUnreadCountBadgeForeground { get; }

    [Description("Background color for a badge with recent messages count in a mail category")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabRecentCountBadgeBackground { get; }

    [Description("Background color for a badge with unread messages count in a mail category")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabUnreadCountBadgeBackground { get; }

    [Description("Outline color for a badge with recent messages count in a mail category")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabRecentCountBadgeOutline { get; }

    [Description("Outline color for a badge with unread messages count in a mail category")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabUnreadCountBadgeOutline { get; }

    [Description(
        "Radius of corners for a badge with recent messages. Use '0' for rectangular controls.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabRecentCountBadgeCornerRadius { get; }

    [Description(
        "Radius of corners for a badge with unread messages. Use '0' for rectangular controls.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabUnreadCountBadgeCornerRadius { get; }

    /// <summary>
    /// An int percentage of the tab font size, measured from the centerline. For example, 25 on a
    /// 12-point font is 3 points. The sign convention is not fixed in this contract.
    /// </summary>
    [Description(
        "Vertical offset (in percentage of category tab's font name size) for a badge with recent messages relative to centerline.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabRecentCountBadgeVerticalOffsetPercentage { get; }

    [Description(
        "Vertical offset (in percentage of category tab's font name size) for a badge with unread messages relative to centerline.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabUnreadCountBadgeVerticalOffsetPercentage { get; }

    /// <summary>
    /// One percentage shared by both badges. For example, 75 on a 12-point tab font gives a 9-point
    /// badge font.
    /// </summary>
    [Description(
        "Percentage font size (in percentage of category tab's font name size) for a badge with recent or unread messages relative to category name font size.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabCountBadgeFontSizePercentage { get; }

    #endregion

    #region Recent dot rendering

    /// <summary>
    /// Recent and unread dots each have their own background, outline, radius and vertical offset,
    /// but they share a single diameter in CategoryTabDotDiameter.
    /// </summary>
    [Description("Color of warning symbol for recent messages")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabRecentDotBackground { get; }

    [Description("Color of warning symbol for unread messages")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabUnreadDotBackground { get; }

    [Description("Outline color of warning symbol for recent messages")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabRecentDotOutline { get; }

    [Description("Outline color of warning symbol for unread messages")]
    [Group(ThemeGroup.MessageList)]
    Color CategoryTabUnreadDotOutline { get; }

    [Description(
        "Radius of corners of warning symbol for recent messages. Use '0' for rectangular controls.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabRecentDotCornerRadius { get; }

    [Description(
        "Radius of corners of warning symbol for unread messages. Use '0' for rectangular controls.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabUnreadDotCornerRadius { get; }

    /// <summary>
    /// An absolute int, not a percentage like the offsets around it.
    /// </summary>
    [Description("Diameter of warning symbol for recent or unread messages.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabDotDiameter { get; }

    [Description(
        "Vertical offset (in percentage of category tab's font name size) of warning symbol for recent messages relative to centerline.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabRecentDotVerticalOffsetPercentage { get; }

    [Description(
        "Vertical offset (in percentage of category tab's font name size) of warning symbol for unread messages relative to centerline.")]
    [Group(ThemeGroup.MessageList)]
    int CategoryTabUnreadDotVerticalOffsetPercentage { get; }

    #endregion

    #endregion

    #endregion

    #region Widgets

    /// <summary>
    /// Widgets group: a header gradient pair, two header text colors, a body gradient pair and a
    /// border, seven Colors in all.
    /// </summary>
    [Description("Starting color of the gradient used as the background for header of widgets")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetHeaderStart { get; }

    [Description("Ending color of the gradient used as the background for header of widgets")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetHeaderEnd { get; }

    /// <summary>
    /// Dark is the header text and Light is the shadow below it, so the suffixes describe tone, not
    /// which kind of theme uses them.
    /// </summary>
    [Description("Color of the text used in the widget header")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetHeaderFontColorDark { get; }

    [Description("Color of the lighter text used as a shadow below the text in widget header")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetHeaderFontColorLight { get; }

    [Description("Starting color of the gradient used as the background for a widget")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetBackgroundStart { get; }

    [Description("Ending color of the gradient used as the background for a widget")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetBackgroundEnd { get; }

    [Description("Color of the widget border line")]
    [Group(ThemeGroup.Widgets)]
    Color WidgetBorder { get; }

    #endregion

    #region Calendar

    /// <summary>
    /// CalendarColors and SidebarCalendarColors both reuse ICalendarColors, one for the main
    /// calendar and one for the sidebar calendar, and both are in the Calendar group.
    /// </summary>
    [Description("Colors for calendar")]
    [Group(ThemeGroup.Calendar)]
    CalendarColors.ICalendarColors CalendarColors { get; }

    [Description("Colors for sidebar calendar")]
    [Group(ThemeGroup.Calendar)]
    CalendarColors.ICalendarColors SidebarCalendarColors { get; }

    /// <summary>
    /// IMonthCalendarColors serves two members, the date picker popup and the sidebar date
    /// selector, and each is in its own group.
    /// </summary>
    [Description("Colors for calendar popup in a date picker")]
    [Group(ThemeGroup.DateTimePickerCalendar)]
    MonthCalendarColors.IMonthCalendarColors
        DateTimePickerCalendarColors
    { get; }

    /// <summary>
    /// ThemeEditorProperties receives five IMonthCalendarColors member names through nameof.
    /// Renaming those members updates the strings, and removing one fails to compile.
    /// DateTimePickerCalendarColors above carries no such list.
    /// </summary>
    [Description("Colors for the small date selector in the sidebar")]
    [Group(ThemeGroup.SidebarDateSelector)]
    [ThemeEditorProperties(
        nameof(MonthCalendarColors.IMonthCalendarColors.Arrow), nameof(MonthCalendarColors.IMonthCalendarColors.Background),
        nameof(MonthCalendarColors.IMonthCalendarColors.HeaderForeground),
        nameof(MonthCalendarColors.IMonthCalendarColors.TodayBackground), nameof(MonthCalendarColors.IMonthCalendarColors.TodayForeground))]
    MonthCalendarColors.IMonthCalendarColors
        SidebarDateSelectorColors
    { get; }

    [Description(
        "Background color of a header for tasks shown below the calendar in day or week view")]
    [Group(ThemeGroup.Calendar)]
    Color CalendarTasksHeaderBackground { get; }

    [Description(
        "Color of a pointer when dragging a task shown below the calendar in day or week view")]
    [Group(ThemeGroup.Calendar)]
    Color CalendarTasksDraggedTaskPointer { get; }

    /// <summary>
    /// The DateSelector group is distinct from SidebarDateSelector above. It covers the small
    /// preview calendar with plain Colors rather than a nested object.
    /// </summary>
    [Description("Text color of the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorForeground { get; }

    [Description("Color of a delimiter between week numbers and day numbers in the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorVerticalDelimiterLineBetweenWeekNumbers { get; }

    [Description("Text color of week numbers in the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorWeekNumbers { get; }

    [Description("Text color of a non-active month in the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorInactiveForeground { get; }

    [Description("Color of the border line for the selected dates in the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorSelectionBorder { get; }

    /// <summary>
    /// Selection uses a border color plus a gradient pair. UseRoundedCornersForDateSelector below
    /// is a bool rather than a radius, so the amount of rounding is not part of the theme.
    /// </summary>
    [Description(
        "Starting color of the gradient used as a background for the selected dates in the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorSelectionBackgroundStart { get; }

    [Description(
        "Ending color of the gradient used as a background for the selected dates in the small preview calendar")]
    [Group(ThemeGroup.DateSelector)]
    Color DateSelectorSelectionBackgroundEnd { get; }

    [Description(
        "Specifies if a background for selected dates in a small preview calendar should be drawn with rounded corners")]
    [Group(ThemeGroup.DateSelector)]
    bool UseRoundedCornersForDateSelector { get; }

    #endregion

    #region ItemCards

    /// <summary>
    /// IItemCardsColors is used four times: under BusinessCards, under AttachmentCards, and twice
    /// under ItemCards, where CardsColors and WizardCardsColors share the group.
    /// </summary>
    [Description("Colors of contacts if switched to a business cards view")]
    [Group(ThemeGroup.BusinessCards)]
    ItemCardsColors.IItemCardsColors BusinessCardsColors { get; }

    [Description("Colors of attachment cards view")]
    [Group(ThemeGroup.AttachmentCards)]
    ItemCardsColors.IItemCardsColors AttachmentCardsColors { get; }

    [Description("Colors of cards view")]
    [Group(ThemeGroup.ItemCards)]
    ItemCardsColors.IItemCardsColors CardsColors { get; }

    [Description("Colors of cards view in the account wizard")]
    [Group(ThemeGroup.ItemCards)]
    ItemCardsColors.IItemCardsColors WizardCardsColors { get; }

    #endregion

    #region Contacts

    /// <summary>
    /// Contacts group: the letter selector has a pair for the active item and a pair for all items,
    /// each a background and a foreground.
    /// </summary>
    [Description("Background color of active letter selector item")]
    [Group(ThemeGroup.Contacts)]
    Color ContactsSelectorItemBackground { get; }

    [Description("Text color of active letter selector item")]
    [Group(ThemeGroup.Contacts)]
    Color ContactsSelectorItemForeground { get; }

    [Description("Text color of letter selector items")]
    [Group(ThemeGroup.Contacts)]
    Color ContactsSelectorForeground { get; }

    [Description("Background of letter selector items")]
    [Group(ThemeGroup.Contacts)]
    Color ContactsSelectorBackground { get; }

    #endregion

    #region ProgressBar

    /// <summary>
    /// The ProgressBar group splits infinite and normal progress, each with a line color and a
    /// background color, plus one spinning wheel color.
    /// </summary>
    [Description("Color of the infinite progress line")]
    [Group(ThemeGroup.ProgressBar)]
    Color ProgressBarInfiniteProgress { get; }

    [Description("Background color of the infinite progress line")]
    [Group(ThemeGroup.ProgressBar)]
    Color ProgressBarInfiniteProgressBackground { get; }

    [Description("Color of the progress line")]
    [Group(ThemeGroup.ProgressBar)]
    Color ProgressBarProgress { get; }

    [Description("Background of the progress line")]
    [Group(ThemeGroup.ProgressBar)]
    Color ProgressBarBackground { get; }

    [Description("Color of infinite progress spinning wheel")]
    [Group(ThemeGroup.ProgressBar)]
    Color SpinningWheelForeground { get; }

    #endregion

    #region Scrollbar

    /// <summary>
    /// A bool in the Scrollbar group. The thumb colors below are separate entries, and this
    /// contract does not tie them to the flag.
    /// </summary>
    [Description("Use system scrollbars with no automatic hiding")]
    [Group(ThemeGroup.Scrollbar)]
    bool UseSystemScrollbar { get; }

    [Description("Color of a scrollbar thumb")]
    [Group(ThemeGroup.Scrollbar)]
    Color ScrollbarThumb { get; }

    [Description("Color of a scrollbar thumb when the mouse is over")]
    [Group(ThemeGroup.Scrollbar)]
    Color ScrollbarThumbHover { get; }

    #endregion

    #region Slider

    /// <summary>
    /// Three slider colors: the thumb, the whole bar, and the part of the bar up to the current
    /// value.
    /// </summary>
    [Description("Color of a slider thumb")]
    [Group(ThemeGroup.Slider)]
    Color SliderThumb { get; }

    [Description("Color of a slider bar")]
    [Group(ThemeGroup.Slider)]
    Color SliderBarBackground { get; }

    [Description("Color of a slider bar showing the actual value")]
    [Group(ThemeGroup.Slider)]
    Color SliderBar { get; }

    #endregion

    #region TabControl

    /// <summary>
    /// Active tab page text and background plus an ITabColors object. SidebarTabColors below reuses
    /// that type but is grouped under Sidebar, not TabControl.
    /// </summary>
    [Description("Text color of active tab page")]
    [Group(ThemeGroup.TabControl)]
    Color TabPageForeColor { get; }

    [Description("Background color of active tab page")]
    [Group(ThemeGroup.TabControl)]
    Color TabPageBackColor { get; }

    [Description("Colors for tabs in a tab control")]
    [Group(ThemeGroup.TabControl)]
    TabColors.ITabColors TabColors { get; }

    [Description("Colors for tabs in a tab control in the sidebar")]
    [Group(ThemeGroup.Sidebar)]
    TabColors.ITabColors SidebarTabColors { get; }

    #endregion

    #region AccountWizard
    
    /// <summary>
    /// Collapsed and expanded boxes each get a header background and a border, while the box
    /// background, icon color and spacing have one value each.
    /// </summary>
    [Description("Background color of a collapsed header in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    Color AccountWizardBoxHeaderCollapsed { get; }

    [Description("Background color of an expanded header in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    Color AccountWizardBoxHeaderExpanded { get; }

    [Description("Border color of a collapsed box in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    Color AccountWizardBoxBorderCollapsed { get; }

    [Description("Border color of an expanded box in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    Color AccountWizardBoxBorderExpanded { get; }

    [Description("Background of an expanded box in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    Color AccountWizardBoxBackground { get; }

    [Description("Icon color of a box in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    Color AccountWizardBoxHeaderIconColor { get; }

    /// <summary>
    /// An int spacing rather than a color. Its unit is not stated in this contract.
    /// </summary>
    [Description("Space between boxes in the account wizard")]
    [Group(ThemeGroup.AccountWizard)]
    int AccountWizardBoxSpacing { get; }
    
    #endregion

    /// <summary>
    /// From here to the Chat region no member carries a Group attribute. This covers popup colors,
    /// the shared corner radius, toolstrip, button, option selector and menu colors, and the
    /// highlight color.
    /// </summary>
    [Description("Color for background of popups")]
    Color PopupBackground { get; }

    [Description("Font color for popups")]
    Color PopupText { get; }

    /// <summary>
    /// A general radius, with 0 for square corners. Attachments, categories, badges and chat have
    /// radius members of their own.
    /// </summary>
    [Description("Radius of control corners. Use '0' for rectangular controls")]
    int RoundedCornersRadius { get; }

    /// <summary>
    /// Besides IButtonColors, three more ControlToolStrip color interfaces appear here:
    /// IToolStripColors, IButtonUnderlinedColors and IButtonBaseColors. Each is spelled with its
    /// full namespace.
    /// </summary>
    [Description("Colors for buttons and other items in the Toolbar")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IToolStripColors
        ToolStripColors
    { get; }

    [Description("Colors for buttons in sidebar")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonUnderlinedColors SidebarSelectorButtonColors
    { get; }

    /// <summary>
    /// ButtonColors and HighlightedButtonColors share IButtonColors, so a highlighted button
    /// differs only by the values an implementer returns.
    /// </summary>
    [Description("Colors for non-system buttons")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors ButtonColors { get; }

    [Description("Colors for non-system highlighted buttons")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors
        HighlightedButtonColors
    { get; }

    [Description("Colors for option selectors")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonBaseColors OptionSelectorButtonColors
    { get; }

    /// <summary>
    /// MenuColors comes from ContextMenuStripColors, the same qualifier that supplies
    /// ThemeToolStripRenderer at the end of the interface.
    /// </summary>
    [Description("Colors for menus")]
    ContextMenuStripColors.MenuColors MenuColors { get; }

    [Description("Highlight color")]
    Color HighlightColor { get; }

    #region Chat 

    /// <summary>
    /// Chat group: mentions and reactions each have four colors, text and background for others and
    /// for "my" items, which are the Me variants.
    /// </summary>
    [Description("Text color of mentions")]
    [Group(ThemeGroup.Chat)]
    Color ChatMentionForeColor { get; }

    [Description("Color for mentions background")]
    [Group(ThemeGroup.Chat)]
    Color ChatMentionBackColor { get; }
    
    [Description("Text color of my mentions")]
    [Group(ThemeGroup.Chat)]
    Color ChatMentionMeForeColor { get; }

    [Description("Color for my mentions background")]
    [Group(ThemeGroup.Chat)]
    Color ChatMentionMeBackColor { get; }

    [Description("Text color of reactions")]
    [Group(ThemeGroup.Chat)]
    Color ChatReactionForeColor { get; }

    [Description("Color for reactions background")]
    [Group(ThemeGroup.Chat)]
    Color ChatReactionBackColor { get; }

    [Description("Text color of my reactions")]
    [Group(ThemeGroup.Chat)]
    Color ChatReactionMeForeColor { get; }

    [Description("Color for my reactions background")]
    [Group(ThemeGroup.Chat)]
    Color ChatReactionMeBackColor { get; }

    [Description("Text color of thread reply link")]
    [Group(ThemeGroup.Chat)]
    Color ChatThreadReplyForeColor { get; }

    [Description("Color of add member icon")]
    [Group(ThemeGroup.Chat)]
    Color ChatAddMemberIconColor { get; }

    [Description("Color of new message separator")]
    [Group(ThemeGroup.Chat)]
    Color ChatNewMessageSeparatorColor { get; }

    /// <summary>
    /// Selected messages get a background and text pair, while starred messages get a background
    /// only.
    /// </summary>
    [Description("Color for selected chat message background")]
    [Group(ThemeGroup.Chat)]
    Color ChatSelectedMessageBackColor { get; }

    [Description("Text color of selected chat message")]
    [Group(ThemeGroup.Chat)]
    Color ChatSelectedMessageForeColor { get; }

    [Description("Color for starred chat message background")]
    [Group(ThemeGroup.Chat)]
    Color ChatStarredMessageBackColor { get; }

    [Description("Color of horizontal lines with dates")]
    [Group(ThemeGroup.Chat)]
    Color ChatDateSeparatorLine { get; }
    
    /// <summary>
    /// The chat message menu has tooltip text and background, an item hover background, and a
    /// border, background and foreground, all separate Colors.
    /// </summary>
    [Description("Color of chat message menu tooltip background")]
    [Group(ThemeGroup.Chat)]
    Color ChatMessageMenuTooltipBackColor { get; }

    [Description("Color of chat message menu tooltip foreground")]
    [Group(ThemeGroup.Chat)]
    Color ChatMessageMenuTooltipForeColor { get; }
    
    [Description("Color of chat message menu item hover background")]
    [Group(ThemeGroup.Chat)]
    Color ChatMessageMenuItemHoverBackColor { get; }

    /// <summary>
    /// Two chat radii are ints, with 0 for square corners: the send button here and the thread box
    /// further down.
    /// </summary>
    [Description("Radius of chat message send button. Use '0' for rectangular controls")]
    [Group(ThemeGroup.Chat)]
    int ChatMessageSendButtonCornerRadius { get; }
    
    /// <summary>
    /// The thread box has its own background, border and corner radius.
    /// </summary>
    [Description("Color of chat thread box background")]
    [Group(ThemeGroup.Chat)]
    Color ChatThreadBoxBackColor { get; }

    [Description("Radius of chat thread box. Use '0' for rectangular controls")]
    [Group(ThemeGroup.Chat)]
    int ChatThreadBoxCornerRadius { get; }

    [Description("Border color of a thread box in the chat threads view")]
    [Group(ThemeGroup.Chat)]
    Color ChatThreadBoxBorderColor { get; }

    [Description("Border color of a chat message menu")]
    [Group(ThemeGroup.Chat)]
    Color ChatMessageMenuBorderColor { get; }
    
    [Description("Background color of a chat message menu")]
    [Group(ThemeGroup.Chat)]
    Color ChatMessageMenuBackground { get; }
    
    [Description("Foreground color of a chat message menu")]
    [Group(ThemeGroup.Chat)]
    Color ChatMessageMenuForeground { get; }

    /// <summary>
    /// Date separators have the line color above plus this background and foreground pair.
    /// </summary>
    [Description("Background color of a chat messages date separator")]
    [Group(ThemeGroup.Chat)]
    Color ChatDateSeparatorBackground { get; }
    
    [Description("Foreground color of a chat messages date separator")]
    [Group(ThemeGroup.Chat)]
    Color ChatDateSeparatorForeground { get; }

    #endregion
    
    #region MailHeader

    /// <summary>
    /// The summary colors join the MailHeader group used by the earlier MailHeader region. Border,
    /// subject and error text are plain Colors.
    /// </summary>
    [Description("Mail conversation summary message box border")]
    [Group(ThemeGroup.MailHeader)]
    Color ConversationSummaryBorderColor { get; }

    [Description("Color of subject summary message box")]
    [Group(ThemeGroup.MailHeader)]
    Color ConversationSummarySubjectColor { get; }

    [Description("Color of summary message error text")]
    [Group(ThemeGroup.MailHeader)]
    Color ConversationSummaryErrorColor { get; }

    /// <summary>
    /// The summarize button colors use IButtonColors but carry no Group attribute, unlike the
    /// summary colors before them.
    /// </summary>
    [Description("Colors for a summarize mail conversation")]
    RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors
        SummarizeButtonColors
    { get; }

    #endregion

    /// <summary>
    /// Returns a renderer object rather than a color, and it is the only such member. It has
    /// neither a Description nor a Group attribute, so a reflection lookup of its
    /// DescriptionAttribute finds none.
    /// </summary>
    ContextMenuStripColors.ThemeToolStripRenderer
        ToolStripRenderer
    { get; }
}
