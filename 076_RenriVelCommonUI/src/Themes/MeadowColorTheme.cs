/*
 * Builds a light color theme called "Meadow" by assigning, inside one constructor, every color,
 * flag and size that the StandardSerializableColorTheme base exposes, nearly all as System.Drawing
 * colors made with Color.FromArgb. Grouped palettes (data grids, tree views, calendars, cards,
 * tabs, buttons, menus) are built either with object initializers or by creating a palette,
 * storing it on the theme and then filling its per-state sub-objects through local references. A
 * few values depend on palettes already filled in: the toggle colors are read from the finished
 * check box palette, one chat hover color copies a tool strip button color, and the menu renderer
 * is built from the menu palette. The constructor ends with CheckAllColorsAssigned and then the
 * renderer, so both run after every assignment above them.
 */
using System.Drawing;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Every value this type adds is assigned in its single constructor, so one instance holds the
	/// whole palette once construction returns; the members themselves are inherited from
	/// StandardSerializableColorTheme.
	/// </summary>
	public	class	MeadowColorTheme	:	StandardSerializableColorTheme
	{
		/// <summary>
		/// Assignments run top to bottom, and order matters in four places: ReadFromCheckBoxColors
		/// must follow the check box states, AIChatSuggestionHoverBackground must follow the tool
		/// strip button palette, CheckAllColorsAssigned must follow everything, and the renderer
		/// must follow MenuColors. Every other assignment uses only literal values, so those lines
		/// can be reordered freely.
		/// </summary>
		public MeadowColorTheme()
		{
			Name	=	"Meadow";
			Author	=	"Alex Morgan";
			// Marked as a light theme, which matches the values below: form, grid and popup
			// backgrounds are white (255, 255, 255) or the near-white (243, 247, 243), and most
			// text is the dark (30, 37, 46).
			IsDarkTheme	=	false;

			// Column header palette for the general data grid. The three-argument Color.FromArgb
			// sets alpha to 255, so each color here is opaque. Each state gives Start, Middle and
			// End the same value, e.g. all three hovered entries are (243, 247, 243), so any
			// gradient drawn across the header is a flat fill; to make a real gradient, all three
			// entries of a state must change.
			DataGridHeaderColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors
{
	GridHeaderBorder = Color.FromArgb(243, 247, 243),
	GridHeaderStart = Color.FromArgb(255, 255, 255),
	GridHeaderMiddle = Color.FromArgb(255, 255, 255),
	GridHeaderEnd = Color.FromArgb(255, 255, 255),
	GridHeaderHoveredStart = Color.FromArgb(243, 247, 243),
	GridHeaderHoveredMiddle = Color.FromArgb(243, 247, 243),
	GridHeaderHoveredEnd = Color.FromArgb(243, 247, 243),
	GridHeaderPressedStart = Color.FromArgb(219, 231, 221),
	GridHeaderPressedMiddle = Color.FromArgb(219, 231, 221),
	GridHeaderPressedEnd = Color.FromArgb(219, 231, 221),
	GridHeaderFontColor = Color.FromArgb(92, 102, 117),
	GridMultilineHeaderSortFontColor = Color.FromArgb(20, 122, 78),
	GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(43, 162, 101),
	GridMultilineHeaderSelectFontColor = Color.FromArgb(20, 122, 78),
	GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(23, 138, 80),
};

// Row and group palette for the general data grid. Selected, focused and sub-item selected
// backgrounds all share (205, 238, 220), and every inactive variant shares (229, 238, 230), so
// changing the selection tint means editing each Start/End pair here and in the two other grid
// palettes at 92 and 132. SelectedItemHighlightColor, (243, 233, 184), is the same value as
// HighlightColor at 1127.
DataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors
{
	GroupsBackgroundStart = Color.FromArgb(243, 247, 243),
	GroupsBackgroundEnd = Color.FromArgb(243, 247, 243),
	GroupsForeground = Color.FromArgb(92, 102, 117),
	GroupsBorder = Color.FromArgb(224, 234, 225),
	GroupsItemsCount = Color.FromArgb(120, 129, 143),
	GroupsSelectedBackgroundStart = Color.FromArgb(205, 238, 220),
	GroupsSelectedBackgroundEnd = Color.FromArgb(205, 238, 220),
	GroupsSelectedForeground = Color.FromArgb(30, 37, 46),
	GroupsFocusedBackgroundStart = Color.FromArgb(205, 238, 220),
	GroupsFocusedBackgroundEnd = Color.FromArgb(205, 238, 220),
	Background = Color.FromArgb(243, 247, 243),
	FontColor = Color.FromArgb(30, 37, 46),
	OddItemBackground = Color.FromArgb(241, 246, 241),
	SubItemsBackgroundStart = Color.FromArgb(238, 243, 238),
	SubItemsBackgroundEnd = Color.FromArgb(238, 243, 238),
	SubItemsSelectedBackgroundStart = Color.FromArgb(205, 238, 220),
	SubItemsSelectedBackgroundEnd = Color.FromArgb(205, 238, 220),
	SubItemsBackgroundInactiveStart = Color.FromArgb(229, 238, 230),
	SubItemsBackgroundInactiveEnd = Color.FromArgb(229, 238, 230),
	SubItemsFocusedBackgroundStart = Color.FromArgb(205, 238, 220),
	SubItemsFocusedBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundInactiveStart = Color.FromArgb(229, 238, 230),
	SelectedItemBackgroundInactiveEnd = Color.FromArgb(229, 238, 230),
	FocusedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	FocusedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBorder = Color.FromArgb(23, 138, 80),
	DisabledItemBorder = Color.FromArgb(255, 255, 255),
	SelectedItemFontColor = Color.FromArgb(30, 37, 46),
	GridColor = Color.FromArgb(255, 255, 255),
	AddItemLineColor = Color.FromArgb(23, 138, 80),
	AddItemLineForeColor = Color.FromArgb(92, 102, 117),
	UseRoundedCornersForDatagridSelection = true,
	SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),
	FolderNameRSVPBorderColor = Color.FromArgb(209, 223, 212),
};

// Holds the same header values as DataGridHeaderColors at 14, but as a separate object created
// with its own new, so the main form's grid header can be retuned without affecting the other
// grids.
MainFormDataGridHeaderColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridHeaderColors
{
	GridHeaderBorder = Color.FromArgb(243, 247, 243),
	GridHeaderStart = Color.FromArgb(255, 255, 255),
	GridHeaderMiddle = Color.FromArgb(255, 255, 255),
	GridHeaderEnd = Color.FromArgb(255, 255, 255),
	GridHeaderHoveredStart = Color.FromArgb(243, 247, 243),
	GridHeaderHoveredMiddle = Color.FromArgb(243, 247, 243),
	GridHeaderHoveredEnd = Color.FromArgb(243, 247, 243),
	GridHeaderPressedStart = Color.FromArgb(219, 231, 221),
	GridHeaderPressedMiddle = Color.FromArgb(219, 231, 221),
	GridHeaderPressedEnd = Color.FromArgb(219, 231, 221),
	GridHeaderFontColor = Color.FromArgb(92, 102, 117),
	GridMultilineHeaderSortFontColor = Color.FromArgb(20, 122, 78),
	GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(43, 162, 101),
	GridMultilineHeaderSelectFontColor = Color.FromArgb(20, 122, 78),
	GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(23, 138, 80),
};

// Main form grid palette; against DataGridColors at 33 it differs in Background (white instead of
// (243, 247, 243)), GroupsForeground ((70, 80, 95) instead of (92, 102, 117)), OddItemBackground
// ((249, 251, 249)), GridColor ((219, 231, 221) instead of white) and FolderNameRSVPBorderColor.
// That last one is Color.FromArgb(0, 255, 255, 255): the four-argument overload takes alpha first,
// and alpha 0 makes the color fully transparent whatever its RGB, so this border paints nothing
// here while the other two grid palettes use an opaque (209, 223, 212).
MainFormDataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors
{
	GroupsBackgroundStart = Color.FromArgb(243, 247, 243),
	GroupsBackgroundEnd = Color.FromArgb(243, 247, 243),
	GroupsForeground = Color.FromArgb(70, 80, 95),
	GroupsBorder = Color.FromArgb(224, 234, 225),
	GroupsItemsCount = Color.FromArgb(120, 129, 143),
	GroupsSelectedBackgroundStart = Color.FromArgb(205, 238, 220),
	GroupsSelectedBackgroundEnd = Color.FromArgb(205, 238, 220),
	GroupsSelectedForeground = Color.FromArgb(30, 37, 46),
	GroupsFocusedBackgroundStart = Color.FromArgb(205, 238, 220),
	GroupsFocusedBackgroundEnd = Color.FromArgb(205, 238, 220),
	Background = Color.FromArgb(255, 255, 255),
	FontColor = Color.FromArgb(30, 37, 46),
	OddItemBackground = Color.FromArgb(249, 251, 249),
	SubItemsBackgroundStart = Color.FromArgb(238, 243, 238),
	SubItemsBackgroundEnd = Color.FromArgb(238, 243, 238),
	SubItemsSelectedBackgroundStart = Color.FromArgb(205, 238, 220),
	SubItemsSelectedBackgroundEnd = Color.FromArgb(205, 238, 220),
	SubItemsBackgroundInactiveStart = Color.FromArgb(229, 238, 230),
	SubItemsBackgroundInactiveEnd = Color.FromArgb(229, 238, 230),
	SubItemsFocusedBackgroundStart = Color.FromArgb(205, 238, 220),
	SubItemsFocusedBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundInactiveStart = Color.FromArgb(229, 238, 230),
	SelectedItemBackgroundInactiveEnd = Color.FromArgb(229, 238, 230),
	FocusedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	FocusedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBorder = Color.FromArgb(23, 138, 80),
	DisabledItemBorder = Color.FromArgb(255, 255, 255),
	SelectedItemFontColor = Color.FromArgb(30, 37, 46),
	GridColor = Color.FromArgb(219, 231, 221),
	AddItemLineColor = Color.FromArgb(23, 138, 80),
	AddItemLineForeColor = Color.FromArgb(92, 102, 117),
	UseRoundedCornersForDatagridSelection = true,
	SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),
	FolderNameRSVPBorderColor = Color.FromArgb(0, 255, 255, 255),
};

// Sidebar grid palette; it matches DataGridColors at 33 except that the group header gradient and
// Background are white (255, 255, 255) rather than (243, 247, 243).
SidebarDataGridColors = new RenriVel.Common.UI.Themes.DataGridColors.CustomDataGridColors
{
	GroupsBackgroundStart = Color.FromArgb(255, 255, 255),
	GroupsBackgroundEnd = Color.FromArgb(255, 255, 255),
	GroupsForeground = Color.FromArgb(92, 102, 117),
	GroupsBorder = Color.FromArgb(224, 234, 225),
	GroupsItemsCount = Color.FromArgb(120, 129, 143),
	GroupsSelectedBackgroundStart = Color.FromArgb(205, 238, 220),
	GroupsSelectedBackgroundEnd = Color.FromArgb(205, 238, 220),
	GroupsSelectedForeground = Color.FromArgb(30, 37, 46),
	GroupsFocusedBackgroundStart = Color.FromArgb(205, 238, 220),
	GroupsFocusedBackgroundEnd = Color.FromArgb(205, 238, 220),
	Background = Color.FromArgb(255, 255, 255),
	FontColor = Color.FromArgb(30, 37, 46),
	OddItemBackground = Color.FromArgb(241, 246, 241),
	SubItemsBackgroundStart = Color.FromArgb(238, 243, 238),
	SubItemsBackgroundEnd = Color.FromArgb(238, 243, 238),
	SubItemsSelectedBackgroundStart = Color.FromArgb(205, 238, 220),
	SubItemsSelectedBackgroundEnd = Color.FromArgb(205, 238, 220),
	SubItemsBackgroundInactiveStart = Color.FromArgb(229, 238, 230),
	SubItemsBackgroundInactiveEnd = Color.FromArgb(229, 238, 230),
	SubItemsFocusedBackgroundStart = Color.FromArgb(205, 238, 220),
	SubItemsFocusedBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundInactiveStart = Color.FromArgb(229, 238, 230),
	SelectedItemBackgroundInactiveEnd = Color.FromArgb(229, 238, 230),
	FocusedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	FocusedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBorder = Color.FromArgb(23, 138, 80),
	DisabledItemBorder = Color.FromArgb(255, 255, 255),
	SelectedItemFontColor = Color.FromArgb(30, 37, 46),
	GridColor = Color.FromArgb(255, 255, 255),
	AddItemLineColor = Color.FromArgb(23, 138, 80),
	AddItemLineForeColor = Color.FromArgb(92, 102, 117),
	UseRoundedCornersForDatagridSelection = true,
	SelectedItemHighlightColor = Color.FromArgb(243, 233, 184),
	FolderNameRSVPBorderColor = Color.FromArgb(209, 223, 212),
};

// From here the theme sets single properties instead of palette objects. Most reuse a small set of
// values seen throughout: (30, 37, 46) for main text, (92, 102, 117) and (120, 129, 143) for
// secondary text, (23, 138, 80) and (43, 162, 101) for accents, and (243, 247, 243) for light
// panels.
NoItemsImageTintColor = Color.FromArgb(90, 90, 90);
// The snooze text uses the same accent green, (23, 138, 80), as selection borders, unread markers
// and progress bars, so a change of accent has to be repeated on each of those lines.
MainFormGridSnoozeFontColor = Color.FromArgb(23, 138, 80);
MainFormGridConversationCountBackground = Color.FromArgb(238, 243, 238);
MainFormGridConversationCountForeground = Color.FromArgb(30, 37, 46);
MainFormGridImageTintColor = Color.FromArgb(61, 70, 84);
MainFormGridHeaderImageTintColor = Color.FromArgb(110, 120, 135);
MainFormGridFolderHeader = Color.FromArgb(255, 255, 255);
// Minimized and maximized sidebar backgrounds both use (243, 247, 243) for Start and End, the same
// value as FormBackground at 265, so the sidebar shows a flat fill that matches the form around
// it.
SidebarMinimizedBackgroundStart = Color.FromArgb(243, 247, 243);
SidebarMinimizedBackgroundEnd = Color.FromArgb(243, 247, 243);
SidebarMaximizedBackgroundStart = Color.FromArgb(243, 247, 243);
SidebarMaximizedBackgroundEnd = Color.FromArgb(243, 247, 243);
SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(43, 162, 101);
SidebarContactDetailsCaptionForeground = Color.FromArgb(30, 37, 46);
SidebarBoxSettingsIconOverColor = Color.FromArgb(30, 37, 46);
SidebarBoxSettingsIconColor = Color.FromArgb(30, 37, 46);
// A numeric setting among the colors; ItemHeaderFontSizeFactor at 325 is also 0, so the two header
// factors currently hold the same value.
SidebarBoxHeaderFontSizeFactor = 0;
SidebarBoxHeaderFontColor = Color.FromArgb(30, 37, 46);
SidebarBoxSubtitleFontColor = Color.FromArgb(120, 129, 143);
// The expanded sidebar box header uses (243, 247, 243) for both ends, the same flat fill as the
// sidebar itself at 179.
SidebarBoxExpandedHeaderStart = Color.FromArgb(243, 247, 243);
SidebarBoxExpandedHeaderEnd = Color.FromArgb(243, 247, 243);
// Sidebar grid rows step from dark to lighter text: first line (30, 37, 46), second line (80, 90,
// 105); the time uses (92, 102, 117).
SidebarGridFirstLineColor = Color.FromArgb(30, 37, 46);
SidebarGridSecondLineColor = Color.FromArgb(80, 90, 105);
SidebarGridTimeColor = Color.FromArgb(92, 102, 117);
// Popup forms are flat white with the light border (224, 234, 225) also used for grid group
// borders and LightLine at 314.
PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
PopupFormBorder = Color.FromArgb(224, 234, 225);
PopupFormForeground = Color.FromArgb(30, 37, 46);
// The active search box border reuses the accent green (23, 138, 80), while
// FocusedInputControlBorder at 322 uses the lighter (43, 162, 101).
SearchBoxActiveBorderColor = Color.FromArgb(23, 138, 80);
// Multi-line message rows get lighter per line by raising each channel: (30, 37, 46), then (80,
// 90, 105), then (110, 120, 135), with the time at (92, 102, 117).
MessagesMultilineFirstLineColor = Color.FromArgb(30, 37, 46);
MessagesMultilineSecondLineColor = Color.FromArgb(80, 90, 105);
MessagesMultilineThirdLineColor = Color.FromArgb(110, 120, 135);
MessagesMultilineTimeColor = Color.FromArgb(92, 102, 117);
MessagesUnreadMarkerColor = Color.FromArgb(23, 138, 80);
// MessagesHoverFlagUnreadColor and MessagesUnreadForeground at 208 have alpha 0 and are fully
// transparent; in this unread group the visible values are the marker at 204 and the background
// (239, 248, 241) at 206.
MessagesHoverFlagUnreadColor = Color.FromArgb(0, 255, 255, 255);
MessagesUnreadBackgroundStart = Color.FromArgb(239, 248, 241);
MessagesUnreadBackgroundEnd = Color.FromArgb(239, 248, 241);
MessagesUnreadForeground = Color.FromArgb(0, 255, 255, 255);
UseMessagesUnreadColorsByDefault = false;
// MailLink, (20, 122, 78), is the same value as MailHeaderLink at 254 and Link at 321; the visited
// link uses (86, 125, 70).
MailSubject = Color.FromArgb(30, 37, 46);
MessagePanelBackground = Color.FromArgb(255, 255, 255);
MailBackground = Color.FromArgb(255, 255, 255);
MailForeground = Color.FromArgb(43, 51, 63);
MailLink = Color.FromArgb(20, 122, 78);
MailLinkVisited = Color.FromArgb(86, 125, 70);
AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

// The nested ButtonColors = { Normal = { ... } } blocks have no new, so C# does not create those
// sub-objects: it sets Background, Foreground and Border on the objects the getters already
// return. The ContextualRepliesColors constructor must therefore create ButtonColors,
// DarkButtonColors and their Normal and Hover members, or this initializer throws a
// NullReferenceException. The dark button set is filled in too, though IsDarkTheme is false.
ContextualRepliesColors = new RenriVel.Common.UI.Themes.ContextualRepliesColors.ContextualRepliesColors
{
	ButtonColors =
	{
		Normal =
		{
			Background = Color.FromArgb(255, 255, 255),
			Foreground = Color.FromArgb(18, 19, 22),
			Border = Color.FromArgb(200, 200, 200),
		},
		Hover =
		{
			Background = Color.FromArgb(240, 240, 240),
			Foreground = Color.FromArgb(18, 19, 22),
			Border = Color.FromArgb(173, 173, 173),
		},
	},
	DarkButtonColors =
	{
		Normal =
		{
			Background = Color.FromArgb(35, 37, 35),
			Foreground = Color.FromArgb(210, 210, 210),
			Border = Color.FromArgb(200, 200, 200),
		},
		Hover =
		{
			Background = Color.FromArgb(82, 82, 82),
			Foreground = Color.FromArgb(227, 227, 227),
			Border = Color.FromArgb(227, 227, 227),
		},
	},
	RoundedCorners = true,
};

// Mail header colors; the conversation count badge only changes its background on hover, from
// (229, 238, 230) to (217, 229, 219), while its foreground stays (80, 90, 105).
MailHeaderBackground = Color.FromArgb(238, 243, 238);
MailHeaderLink = Color.FromArgb(20, 122, 78);
MailHeaderForeground = Color.FromArgb(92, 102, 117);
MailHeaderConversationLine = Color.FromArgb(209, 223, 212);
MailHeaderConversationCountForeground = Color.FromArgb(80, 90, 105);
MailHeaderConversationCountBackground = Color.FromArgb(229, 238, 230);
MailHeaderConversationCountForegroundHover = Color.FromArgb(80, 90, 105);
MailHeaderConversationCountBackgroundHover = Color.FromArgb(217, 229, 219);
// FormHeader and FormHeaderActive both have alpha 0, and the two header foregrounds at 263 and 264
// are the same (92, 102, 117), so none of these four values differs between an active and an
// inactive form.
FormHeader = Color.FromArgb(0, 255, 255, 255);
FormHeaderActive = Color.FromArgb(0, 255, 255, 255);
FormHeaderForeground = Color.FromArgb(92, 102, 117);
FormHeaderActiveForeground = Color.FromArgb(92, 102, 117);
// The form background (243, 247, 243) is the shade reused for the sidebar, grid group headers and
// notification headers.
FormBackground = Color.FromArgb(243, 247, 243);
FormForeground = Color.FromArgb(30, 37, 46);

// Caption button palette. ButtonDropDownSplitLineHoverColor is Color.FromArgb(255, 255, 255, 255):
// with alpha 255 that is opaque white, the same as FromArgb(255, 255, 255), not a transparent
// value like the (0, 255, 255, 255) entries beside it. The hover and checked states, whose text is
// white, are the ones with their invert flags set to true; the other states have darker text and
// false flags.
FormCaptionButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors()
{
	ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255, 255),
	ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255, 255),
	ButtonDropDownSplitLinePressedColor = Color.FromArgb(188, 205, 193),
	ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertDropDownArrow = false,
	ButtonCheckedInvertDropDownArrow = true,
	ButtonPressedInvertDropDownArrow = false,
	ButtonHoverInvertDropDownArrow = true,
	ButtonDisabledInvertDropDownArrow = false,
	ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonTextColor = Color.FromArgb(92, 102, 117),
	ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),
	ButtonHoverBackColor = Color.FromArgb(40, 118, 80),
	ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
	ButtonCheckedBackColor = Color.FromArgb(16, 103, 60),
	ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonPressedBackColor = Color.FromArgb(219, 231, 221),
	ButtonPressedTextColor = Color.FromArgb(92, 102, 117),
	ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
	ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertImage = false,
	ButtonCheckedInvertImage = true,
	ButtonPressedInvertImage = false,
	ButtonHoverInvertImage = true,
	ButtonDisabledInvertImage = false,
};

// These standalone caption backgrounds are separate from FormCaptionButtonColors: the pressed
// value matches its ButtonPressedBackColor, (219, 231, 221), but the over and checked values,
// (243, 247, 243), differ from its hover and checked backs, so an edit to one set does not carry
// over to the other.
FormCaptionButtonBackgroundPressed = Color.FromArgb(219, 231, 221);
FormCaptionButtonBackgroundOver = Color.FromArgb(243, 247, 243);
FormCaptionButtonBackgroundChecked = Color.FromArgb(243, 247, 243);
// Send, read and main form backgrounds are all white; the main form gradient has equal Start and
// End, so it shows as a flat fill.
SendMailFormBackground = Color.FromArgb(255, 255, 255);
ReadMailFormBackground = Color.FromArgb(255, 255, 255);
MainFormBackgroundStart = Color.FromArgb(255, 255, 255);
MainFormBackgroundEnd = Color.FromArgb(255, 255, 255);
MainFormHeader = Color.FromArgb(255, 255, 255);
// MainFormHeaderActive and BorderLineActive at 312 have alpha 0, while their non-active
// counterparts at 309 and 311 are opaque.
MainFormHeaderActive = Color.FromArgb(0, 255, 255, 255);
BorderLine = Color.FromArgb(196, 211, 200);
BorderLineActive = Color.FromArgb(0, 255, 255, 255);
// DarkLine (209, 223, 212) has lower channel values than LightLine (224, 234, 225), which is what
// makes it the darker of the two.
DarkLine = Color.FromArgb(209, 223, 212);
LightLine = Color.FromArgb(224, 234, 225);
// The general information bar uses a warm (255, 246, 217) background with (107, 90, 23) text,
// while the main form bar at 317 uses white with the usual dark text.
InformationBarBackground = Color.FromArgb(255, 246, 217);
InformationBarForeground = Color.FromArgb(107, 90, 23);
MainFormInformationBarBackground = Color.FromArgb(255, 255, 255);
MainFormInformationBarForeground = Color.FromArgb(30, 37, 46);

PlaceholderText = Color.FromArgb(141, 150, 163);
Link = Color.FromArgb(20, 122, 78);
// FocusedControlBorder is Color.FromArgb(0, 0, 0): the three-argument overload fixes alpha at 255,
// so this is opaque black, not a transparent or empty color.
FocusedInputControlBorder = Color.FromArgb(43, 162, 101);
FocusedControlBorder = Color.FromArgb(0, 0, 0);
UnfocusedInputControlBorder = Color.FromArgb(196, 211, 200);
ItemHeaderFontSizeFactor = 0;
Label = Color.FromArgb(92, 102, 117);
LabelDisabled = Color.FromArgb(154, 163, 175);
// Disabled and read-only text boxes share the same pair, background (229, 238, 230) with text (92,
// 102, 117), so these colors alone do not tell the two states apart.
TextBoxBackground = Color.FromArgb(255, 255, 255);
TextBoxForeground = Color.FromArgb(30, 37, 46);
TextBoxDisabledBackground = Color.FromArgb(229, 238, 230);
TextBoxDisabledForeground = Color.FromArgb(92, 102, 117);
TextBoxReadOnlyBackground = Color.FromArgb(229, 238, 230);
TextBoxReadOnlyForeground = Color.FromArgb(92, 102, 117);
// Contact tokens in a text box: unselected ones use (227, 242, 231) with a (23, 138, 80) border;
// selected ones fill background and border with (43, 162, 101) and switch the text to white.
TextBoxContactForeground = Color.FromArgb(30, 37, 46);
TextBoxContactBackground = Color.FromArgb(227, 242, 231);
TextBoxContactBorder = Color.FromArgb(23, 138, 80);
TextBoxSelectedContactForeground = Color.FromArgb(255, 255, 255);
TextBoxSelectedContactBackground = Color.FromArgb(43, 162, 101);
TextBoxSelectedContactBorder = Color.FromArgb(43, 162, 101);
// Text selection uses (188, 230, 206); the same RGB appears at alpha 32 as the date picker hover
// at 720.
TextBoxHighlight = Color.FromArgb(188, 230, 206);
TextBoxHighlightText = Color.FromArgb(30, 37, 46);

// The palette is stored in RadioButtonColors first and filled in afterwards through the local
// RadioButtonColorsTemp. Each state object is read from a getter and cast to
// CustomRadioButtonStateColors, so each getter must return an object of that type or a subclass;
// otherwise the explicit cast throws an InvalidCastException.
CustomRadioButtonColors RadioButtonColorsTemp = new CustomRadioButtonColors();
RadioButtonColors = RadioButtonColorsTemp;
// Checked state: white background, transparent Border and BorderShadow, and a green InnerBorder
// (23, 138, 80); the checked hover state at 351 differs only in a darker InnerBorder, (17, 107,
// 62).
CustomRadioButtonStateColors RadioButtonCheckedColors = (CustomRadioButtonStateColors)RadioButtonColorsTemp.CheckedColors;
RadioButtonCheckedColors.Background = Color.FromArgb(255, 255, 255);
RadioButtonCheckedColors.Border = Color.FromArgb(0, 255, 255, 255);
RadioButtonCheckedColors.BorderShadow = Color.FromArgb(0, 255, 255, 255);
RadioButtonCheckedColors.InnerBorder = Color.FromArgb(23, 138, 80);

CustomRadioButtonStateColors RadioButtonCheckedHoverColors = (CustomRadioButtonStateColors)RadioButtonColorsTemp.CheckedHoverColors;
RadioButtonCheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
RadioButtonCheckedHoverColors.Border = Color.FromArgb(0, 255, 255, 255);
RadioButtonCheckedHoverColors.BorderShadow = Color.FromArgb(0, 255, 255, 255);
RadioButtonCheckedHoverColors.InnerBorder = Color.FromArgb(17, 107, 62);

// Unchecked state: gray Border (219, 219, 219) with BorderShadow (229, 229, 229) and a transparent
// InnerBorder; the unchecked hover state at 363 changes only Border, to (17, 107, 62).
CustomRadioButtonStateColors RadioButtonUncheckedColors = (CustomRadioButtonStateColors)RadioButtonColorsTemp.UncheckedColors;
RadioButtonUncheckedColors.Background = Color.FromArgb(255, 255, 255);
RadioButtonUncheckedColors.Border = Color.FromArgb(219, 219, 219);
RadioButtonUncheckedColors.BorderShadow = Color.FromArgb(229, 229, 229);
RadioButtonUncheckedColors.InnerBorder = Color.FromArgb(0, 255, 255, 255);

CustomRadioButtonStateColors RadioButtonUncheckedHoverColors = (CustomRadioButtonStateColors)RadioButtonColorsTemp.UncheckedHoverColors;
RadioButtonUncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
RadioButtonUncheckedHoverColors.Border = Color.FromArgb(17, 107, 62);
RadioButtonUncheckedHoverColors.BorderShadow = Color.FromArgb(229, 229, 229);
RadioButtonUncheckedHoverColors.InnerBorder = Color.FromArgb(0, 255, 255, 255);

// Disabled states switch to neutral grays: checked uses a (188, 188, 188) background with a (237,
// 237, 237) InnerBorder, and unchecked at 375 uses a (237, 237, 237) background with a (219, 219,
// 219) border.
CustomRadioButtonStateColors RadioButtonDisabledCheckedColors = (CustomRadioButtonStateColors)RadioButtonColorsTemp.DisabledCheckedColors;
RadioButtonDisabledCheckedColors.Background = Color.FromArgb(188, 188, 188);
RadioButtonDisabledCheckedColors.Border = Color.FromArgb(214, 214, 214);
RadioButtonDisabledCheckedColors.BorderShadow = Color.FromArgb(0, 255, 255, 255);
RadioButtonDisabledCheckedColors.InnerBorder = Color.FromArgb(237, 237, 237);

CustomRadioButtonStateColors RadioButtonDisabledUncheckedColors = (CustomRadioButtonStateColors)RadioButtonColorsTemp.DisabledUncheckedColors;
RadioButtonDisabledUncheckedColors.Background = Color.FromArgb(237, 237, 237);
RadioButtonDisabledUncheckedColors.Border = Color.FromArgb(219, 219, 219);
RadioButtonDisabledUncheckedColors.BorderShadow = Color.FromArgb(237, 237, 237);
RadioButtonDisabledUncheckedColors.InnerBorder = Color.FromArgb(0, 255, 255, 255);

// Same store-then-fill pattern as the radio palette: 24 state objects follow, each read from a
// getter, cast to CustomCheckBoxStateColors (an InvalidCastException if the getter returns another
// type) and given Background, Border and Checkmark.
CustomCheckBoxColors CheckBoxColorsTemp = new CustomCheckBoxColors();
CheckBoxColors = CheckBoxColorsTemp;
// Checked: background (23, 138, 80), transparent border and white checkmark; the pressed state at
// 388 is identical and the hover state at 393 darkens the background to (17, 107, 62). The
// indeterminate states at 423 to 436 repeat these three triples.
CustomCheckBoxStateColors CheckboxCheckedColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedColors;
CheckboxCheckedColors.Background = Color.FromArgb(23, 138, 80);
CheckboxCheckedColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxCheckedColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxCheckedPressedColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedPressedColors;
CheckboxCheckedPressedColors.Background = Color.FromArgb(23, 138, 80);
CheckboxCheckedPressedColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxCheckedPressedColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxCheckedHoverColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedHoverColors;
CheckboxCheckedHoverColors.Background = Color.FromArgb(17, 107, 62);
CheckboxCheckedHoverColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxCheckedHoverColors.Checkmark = Color.FromArgb(255, 255, 255);

// Checked disabled uses background (237, 237, 237), border (219, 219, 219) and checkmark (188,
// 188, 188); the same triple is used at 438, 458 and 498, while the unchecked disabled states at
// 418 and 478 use a transparent checkmark instead.
CustomCheckBoxStateColors CheckboxCheckedDisabledColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedDisabledColors;
CheckboxCheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
CheckboxCheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
CheckboxCheckedDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);

// Unchecked: white background, (219, 219, 219) border and a checkmark with alpha 0, so a drawn
// checkmark leaves no visible mark; pressed at 408 is the same and hover at 413 only turns the
// border (17, 107, 62).
CustomCheckBoxStateColors CheckboxUncheckedColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedColors;
CheckboxUncheckedColors.Background = Color.FromArgb(255, 255, 255);
CheckboxUncheckedColors.Border = Color.FromArgb(219, 219, 219);
CheckboxUncheckedColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxUncheckedPressedColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedPressedColors;
CheckboxUncheckedPressedColors.Background = Color.FromArgb(255, 255, 255);
CheckboxUncheckedPressedColors.Border = Color.FromArgb(219, 219, 219);
CheckboxUncheckedPressedColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxUncheckedHoverColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedHoverColors;
CheckboxUncheckedHoverColors.Background = Color.FromArgb(255, 255, 255);
CheckboxUncheckedHoverColors.Border = Color.FromArgb(17, 107, 62);
CheckboxUncheckedHoverColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxUncheckedDisabledColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedDisabledColors;
CheckboxUncheckedDisabledColors.Background = Color.FromArgb(237, 237, 237);
CheckboxUncheckedDisabledColors.Border = Color.FromArgb(219, 219, 219);
CheckboxUncheckedDisabledColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminateColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminateColors;
CheckboxIndeterminateColors.Background = Color.FromArgb(23, 138, 80);
CheckboxIndeterminateColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxIndeterminateColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminatePressedColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminatePressedColors;
CheckboxIndeterminatePressedColors.Background = Color.FromArgb(23, 138, 80);
CheckboxIndeterminatePressedColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxIndeterminatePressedColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminateHoverColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminateHoverColors;
CheckboxIndeterminateHoverColors.Background = Color.FromArgb(17, 107, 62);
CheckboxIndeterminateHoverColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxIndeterminateHoverColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminateDisabledColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminateDisabledColors;
CheckboxIndeterminateDisabledColors.Background = Color.FromArgb(237, 237, 237);
CheckboxIndeterminateDisabledColors.Border = Color.FromArgb(219, 219, 219);
CheckboxIndeterminateDisabledColors.Checkmark = Color.FromArgb(188, 188, 188);

// The override states mirror the normal ones with a separate palette: (156, 6, 220) replaces (23,
// 138, 80) and (105, 1, 149) replaces (17, 107, 62). The unchecked override states at 463 to 476
// also tint the background to (239, 199, 255) with a (156, 6, 220) border, unlike the white
// unchecked normal state, while all disabled override states match their normal disabled
// counterparts.
CustomCheckBoxStateColors CheckboxCheckedOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedOverrideColors;
CheckboxCheckedOverrideColors.Background = Color.FromArgb(156, 6, 220);
CheckboxCheckedOverrideColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxCheckedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxCheckedPressedOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedPressedOverrideColors;
CheckboxCheckedPressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
CheckboxCheckedPressedOverrideColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxCheckedPressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxCheckedHoverOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedHoverOverrideColors;
CheckboxCheckedHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
CheckboxCheckedHoverOverrideColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxCheckedHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxCheckedDisabledOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.CheckedDisabledOverrideColors;
CheckboxCheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
CheckboxCheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
CheckboxCheckedDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);

CustomCheckBoxStateColors CheckboxUncheckedOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedOverrideColors;
CheckboxUncheckedOverrideColors.Background = Color.FromArgb(239, 199, 255);
CheckboxUncheckedOverrideColors.Border = Color.FromArgb(156, 6, 220);
CheckboxUncheckedOverrideColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxUncheckedPressedOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedPressedOverrideColors;
CheckboxUncheckedPressedOverrideColors.Background = Color.FromArgb(239, 199, 255);
CheckboxUncheckedPressedOverrideColors.Border = Color.FromArgb(156, 6, 220);
CheckboxUncheckedPressedOverrideColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxUncheckedHoverOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedHoverOverrideColors;
CheckboxUncheckedHoverOverrideColors.Background = Color.FromArgb(239, 199, 255);
CheckboxUncheckedHoverOverrideColors.Border = Color.FromArgb(105, 1, 149);
CheckboxUncheckedHoverOverrideColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxUncheckedDisabledOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.UncheckedDisabledOverrideColors;
CheckboxUncheckedDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
CheckboxUncheckedDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
CheckboxUncheckedDisabledOverrideColors.Checkmark = Color.FromArgb(0, 255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminateOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminateOverrideColors;
CheckboxIndeterminateOverrideColors.Background = Color.FromArgb(156, 6, 220);
CheckboxIndeterminateOverrideColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxIndeterminateOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminatePressedOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminatePressedOverrideColors;
CheckboxIndeterminatePressedOverrideColors.Background = Color.FromArgb(156, 6, 220);
CheckboxIndeterminatePressedOverrideColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxIndeterminatePressedOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminateHoverOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminateHoverOverrideColors;
CheckboxIndeterminateHoverOverrideColors.Background = Color.FromArgb(105, 1, 149);
CheckboxIndeterminateHoverOverrideColors.Border = Color.FromArgb(0, 255, 255, 255);
CheckboxIndeterminateHoverOverrideColors.Checkmark = Color.FromArgb(255, 255, 255);

CustomCheckBoxStateColors CheckboxIndeterminateDisabledOverrideColors = (CustomCheckBoxStateColors)CheckBoxColorsTemp.IndeterminateDisabledOverrideColors;
CheckboxIndeterminateDisabledOverrideColors.Background = Color.FromArgb(237, 237, 237);
CheckboxIndeterminateDisabledOverrideColors.Border = Color.FromArgb(219, 219, 219);
CheckboxIndeterminateDisabledOverrideColors.Checkmark = Color.FromArgb(188, 188, 188);

// The toggle palette is created and stored on the theme, but none of its colors are set one by
// one; it is filled from the check box palette on 506.
CustomToggleColors ToggleColorsTemp = new CustomToggleColors();
ToggleColors = ToggleColorsTemp;

// Runs after all 24 check box states are set, so whatever ReadFromCheckBoxColors reads already
// holds the final values above; moving this call earlier would hand it the palette before those
// assignments.
ToggleColorsTemp.ReadFromCheckBoxColors(CheckBoxColorsTemp);

// Two layout flags rather than colors; both are on for this theme.
ShowMainFormVerticalSplitterLines = true;
ShowMainFormHorizontalTopLine = true;
// Group headers use (238, 243, 238), a shade between white and FormBackground; wizard headers use
// (243, 247, 243).
GroupHeaderBackground = Color.FromArgb(238, 243, 238);
GroupHeaderForeground = Color.FromArgb(30, 37, 46);
WizardHeaderBackground = Color.FromArgb(243, 247, 243);
WizardHeaderForeground = Color.FromArgb(30, 37, 46);

// General tree view palette; it matches MainFormTreeViewColors at 536 except for Background, white
// here versus (243, 247, 243) there. The selected inactive border has alpha 0, so only active
// selections get a visible (23, 138, 80) border.
TreeViewColors = new RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors
{
	FirstLevelForeground = Color.FromArgb(14, 82, 48),
	Foreground = Color.FromArgb(30, 37, 46),
	Background = Color.FromArgb(255, 255, 255),
	SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),
	SelectedItemForeground = Color.FromArgb(30, 37, 46),
	SelectedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBorder = Color.FromArgb(23, 138, 80),
	SelectedInactiveItemBackgroundStart = Color.FromArgb(229, 238, 230),
	SelectedInactiveItemBackgroundEnd = Color.FromArgb(229, 238, 230),
	SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
	UseRoundedCornersForSelection = true,
	NodeShowMoreForeground = Color.FromArgb(20, 122, 78),
	ItemImageColor = Color.FromArgb(23, 138, 80),
	SelectedItemImageColor = Color.FromArgb(23, 138, 80),
	SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135),
	UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
};

// A separate object with the same entries as TreeViewColors, so the main form tree can be tuned
// alone; its (243, 247, 243) background matches FormBackground at 265.
MainFormTreeViewColors = new RenriVel.Common.UI.Themes.TreeViewColors.CustomTreeViewColors
{
	FirstLevelForeground = Color.FromArgb(14, 82, 48),
	Foreground = Color.FromArgb(30, 37, 46),
	Background = Color.FromArgb(243, 247, 243),
	SelectedInactiveItemForeground = Color.FromArgb(30, 37, 46),
	SelectedItemForeground = Color.FromArgb(30, 37, 46),
	SelectedItemBackgroundStart = Color.FromArgb(205, 238, 220),
	SelectedItemBackgroundEnd = Color.FromArgb(205, 238, 220),
	SelectedItemBorder = Color.FromArgb(23, 138, 80),
	SelectedInactiveItemBackgroundStart = Color.FromArgb(229, 238, 230),
	SelectedInactiveItemBackgroundEnd = Color.FromArgb(229, 238, 230),
	SelectedInactiveItemBorder = Color.FromArgb(0, 255, 255, 255),
	UseRoundedCornersForSelection = true,
	NodeShowMoreForeground = Color.FromArgb(20, 122, 78),
	ItemImageColor = Color.FromArgb(23, 138, 80),
	SelectedItemImageColor = Color.FromArgb(23, 138, 80),
	SelectedInactiveItemImageColor = Color.FromArgb(110, 120, 135),
	UnselectableNodeForeground = Color.FromArgb(109, 109, 109),
};

// AttachmentCornerRadius shares the value 100 with MessageDetailAttachmentCornerRadius,
// CategoryCornerRadius and the dot radii at 599, 615 and 616, while the category tab badges use 4
// and RoundedCornersRadius at 867 uses 8.
AttachmentCornerRadius = 100;
// The attachment colors here and the MessageDetailAttachment colors at 566 to 571 hold identical
// values in separate properties: background (243, 247, 243), border (209, 223, 212), selected
// border (92, 102, 117), selected background (43, 162, 101), and white selected text.
AttachmentBackground = Color.FromArgb(243, 247, 243);
AttachmentBorder = Color.FromArgb(209, 223, 212);
AttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
AttachmentSelectedBackground = Color.FromArgb(43, 162, 101);
AttachmentsInactiveArrows = Color.FromArgb(120, 129, 143);
AttachmentText = Color.FromArgb(30, 37, 46);
AttachmentSelectedText = Color.FromArgb(255, 255, 255);
MessageDetailAttachmentCornerRadius = 100;
MessageDetailAttachmentBorder = Color.FromArgb(209, 223, 212);
MessageDetailAttachmentSelectedBorder = Color.FromArgb(92, 102, 117);
MessageDetailAttachmentSelectedBackground = Color.FromArgb(43, 162, 101);
MessageDetailAttachmentText = Color.FromArgb(30, 37, 46);
MessageDetailAttachmentSelectedText = Color.FromArgb(255, 255, 255);
MessageDetailAttachmentBackground = Color.FromArgb(243, 247, 243);
CategoryCornerRadius = 100;
// The notification header icon darkens on hover from (92, 102, 117) to (30, 37, 46). Its
// background gradient has equal Start and End colors, so the gradient angle of 0 at 584 has no
// visible effect: a linear gradient between two equal colors is uniform at any angle.
NotificationWindowHeaderIconColor = Color.FromArgb(92, 102, 117);
NotificationWindowHeaderIconOverColor = Color.FromArgb(30, 37, 46);
NotificationWindowHeaderForeground = Color.FromArgb(30, 37, 46);
NotificationWindowForeground = Color.FromArgb(30, 37, 46);
NotificationWindowGrayText = Color.FromArgb(80, 90, 105);
NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);
NotificationWindowHeaderStart = Color.FromArgb(243, 247, 243);
NotificationWindowHeaderEnd = Color.FromArgb(243, 247, 243);
NotificationWindowHeaderBorder = Color.FromArgb(0, 255, 255, 255);
NotificationWindowBorder = Color.FromArgb(224, 234, 225);
NotificationWindowBackgroundGradientAngle = 0;
NotificationWindowUseRoundedCorners = true;
// Unread counts paint only their text: backgrounds and outlines have alpha 0, leaving the green
// (23, 138, 80) normal text and the red (213, 48, 62) warning text.
UnreadCountBackground = Color.FromArgb(0, 255, 255, 255);
UnreadCountWarningBackground = Color.FromArgb(0, 255, 255, 255);
UnreadCountForeground = Color.FromArgb(23, 138, 80);
UnreadCountWarningForeground = Color.FromArgb(213, 48, 62);
UnreadCountOutline = Color.FromArgb(0, 255, 255, 255);
UnreadCountWarningOutline = Color.FromArgb(0, 255, 255, 255);
// Account warning uses (199, 126, 12), lightened on hover to (216, 148, 37) by raising each
// channel.
AccountWarning = Color.FromArgb(199, 126, 12);
AccountWarningHover = Color.FromArgb(216, 148, 37);
// Recent counts follow the same text-only pattern as unread counts, in the red (213, 48, 62) that
// also fills the recent dot at 597.
RecentCountForeground = Color.FromArgb(213, 48, 62);
RecentCountBackground = Color.FromArgb(0, 255, 255, 255);
RecentCountOutline = Color.FromArgb(0, 255, 255, 255);
RecentDotBackground = Color.FromArgb(213, 48, 62);
RecentDotOutline = Color.FromArgb(0, 255, 255, 255);
RecentDotCornerRadius = 100;
// Category tab badges share one background, (217, 229, 219), and tell recent from unread only by
// text color: red (213, 48, 62) versus dark (30, 37, 46). Their outlines have alpha 0.
CategoryTabRecentCountBadgeForeground = Color.FromArgb(213, 48, 62);
CategoryTabUnreadCountBadgeForeground = Color.FromArgb(30, 37, 46);
CategoryTabRecentCountBadgeBackground = Color.FromArgb(217, 229, 219);
CategoryTabUnreadCountBadgeBackground = Color.FromArgb(217, 229, 219);
CategoryTabRecentCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
CategoryTabUnreadCountBadgeOutline = Color.FromArgb(0, 255, 255, 255);
CategoryTabRecentCountBadgeCornerRadius = 4;
CategoryTabUnreadCountBadgeCornerRadius = 4;
CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
CategoryTabCountBadgeFontSizePercentage = 80;
// Category tab dots use the same red and green as the count text, with diameter 5 and both
// vertical offsets at 50.
CategoryTabRecentDotBackground = Color.FromArgb(213, 48, 62);
CategoryTabUnreadDotBackground = Color.FromArgb(23, 138, 80);
CategoryTabRecentDotOutline = Color.FromArgb(0, 255, 255, 255);
CategoryTabUnreadDotOutline = Color.FromArgb(0, 255, 255, 255);
CategoryTabRecentDotCornerRadius = 100;
CategoryTabUnreadDotCornerRadius = 100;
CategoryTabDotDiameter = 5;
CategoryTabRecentDotVerticalOffsetPercentage = 50;
CategoryTabUnreadDotVerticalOffsetPercentage = 50;
// Widget header, background and border all use (219, 231, 221), giving one flat color for the
// whole widget frame; header text uses the dark (51, 60, 73).
WidgetHeaderStart = Color.FromArgb(219, 231, 221);
WidgetHeaderEnd = Color.FromArgb(219, 231, 221);
WidgetHeaderFontColorDark = Color.FromArgb(51, 60, 73);
WidgetHeaderFontColorLight = Color.FromArgb(219, 231, 221);
WidgetBackgroundStart = Color.FromArgb(219, 231, 221);
WidgetBackgroundEnd = Color.FromArgb(219, 231, 221);
WidgetBorder = Color.FromArgb(219, 231, 221);

// Main calendar palette. Working hours stay white while non-working hours use (243, 247, 243); the
// month day header gradient has alpha 0 at both ends; the current time line uses the same red
// (213, 48, 62) as the recent counts; today is marked with a (17, 107, 62) circle and white text.
CalendarColors = new RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors
{
	AllDayBackground = Color.FromArgb(255, 255, 255),
	HeaderBackgroundStart = Color.FromArgb(243, 247, 243),
	HeaderBackgroundEnd = Color.FromArgb(243, 247, 243),
	TodayHeaderBackgroundStart = Color.FromArgb(229, 238, 230),
	TodayHeaderBackgroundEnd = Color.FromArgb(229, 238, 230),
	HoursBackground = Color.FromArgb(255, 255, 255),
	MainNavigationBackground = Color.FromArgb(255, 255, 255),
	MainNavigationForeground = Color.FromArgb(30, 37, 46),
	HeaderFontColor = Color.FromArgb(30, 37, 46),
	TodayHeaderFontColor = Color.FromArgb(30, 37, 46),
	MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
	SubheaderBackground = Color.FromArgb(255, 255, 255),
	Background = Color.FromArgb(255, 255, 255),
	WorkingHoursBackground = Color.FromArgb(255, 255, 255),
	NonWorkingHoursBackground = Color.FromArgb(243, 247, 243),
	AllDayFontColor = Color.FromArgb(30, 37, 46),
	HoursFontColor = Color.FromArgb(30, 37, 46),
	SelectedDayBackground = Color.FromArgb(205, 238, 220),
	GridStrongLine = Color.FromArgb(224, 234, 225),
	GridLightLine = Color.FromArgb(238, 243, 238),
	GridVeryLightLine = Color.FromArgb(224, 234, 225),
	GridDarkLine = Color.FromArgb(224, 234, 225),
	MonthViewTodayBorder = Color.FromArgb(23, 138, 80),
	MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
	MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
	MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
	MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
	EvenMonthBackground = Color.FromArgb(255, 255, 255),
	HeaderBorder = Color.FromArgb(196, 211, 200),
	CurrentTimeLine = Color.FromArgb(213, 48, 62),
	SelectedEventBorder = Color.FromArgb(30, 37, 46),
	InvitationBorder = Color.FromArgb(219, 231, 221),
	RenderEventInvitationsBorders = true,
	RenderEventBorders = true,
	HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
	HeaderTodayCircleColor = Color.FromArgb(17, 107, 62),
	TodayLinkColor = Color.FromArgb(20, 122, 78),
	MoreEventsLinkColor = Color.FromArgb(20, 122, 78),
	UseTransparencyForUnselectedEvents = false,
	UseLinearGradientsForEvents = false,
	AllAttendeesFreebusyBackground = Color.FromArgb(233, 241, 234),
	AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46),
};

// Holds the same values as CalendarColors at 628 in a separate object, so the sidebar calendar can
// be changed on its own.
SidebarCalendarColors = new RenriVel.Common.UI.Themes.CalendarColors.CustomCalendarColors
{
	AllDayBackground = Color.FromArgb(255, 255, 255),
	HeaderBackgroundStart = Color.FromArgb(243, 247, 243),
	HeaderBackgroundEnd = Color.FromArgb(243, 247, 243),
	TodayHeaderBackgroundStart = Color.FromArgb(229, 238, 230),
	TodayHeaderBackgroundEnd = Color.FromArgb(229, 238, 230),
	HoursBackground = Color.FromArgb(255, 255, 255),
	MainNavigationBackground = Color.FromArgb(255, 255, 255),
	MainNavigationForeground = Color.FromArgb(30, 37, 46),
	HeaderFontColor = Color.FromArgb(30, 37, 46),
	TodayHeaderFontColor = Color.FromArgb(30, 37, 46),
	MonthViewHeaderWeekNumbersColor = Color.FromArgb(141, 150, 163),
	SubheaderBackground = Color.FromArgb(255, 255, 255),
	Background = Color.FromArgb(255, 255, 255),
	WorkingHoursBackground = Color.FromArgb(255, 255, 255),
	NonWorkingHoursBackground = Color.FromArgb(243, 247, 243),
	AllDayFontColor = Color.FromArgb(30, 37, 46),
	HoursFontColor = Color.FromArgb(30, 37, 46),
	SelectedDayBackground = Color.FromArgb(205, 238, 220),
	GridStrongLine = Color.FromArgb(224, 234, 225),
	GridLightLine = Color.FromArgb(238, 243, 238),
	GridVeryLightLine = Color.FromArgb(224, 234, 225),
	GridDarkLine = Color.FromArgb(224, 234, 225),
	MonthViewTodayBorder = Color.FromArgb(23, 138, 80),
	MonthViewDayHeaderFontColor = Color.FromArgb(30, 37, 46),
	MonthViewDayHeaderEvenFontColor = Color.FromArgb(30, 37, 46),
	MonthViewDayHeaderStart = Color.FromArgb(0, 255, 255, 255),
	MonthViewDayHeaderEnd = Color.FromArgb(0, 255, 255, 255),
	EvenMonthBackground = Color.FromArgb(255, 255, 255),
	HeaderBorder = Color.FromArgb(196, 211, 200),
	CurrentTimeLine = Color.FromArgb(213, 48, 62),
	SelectedEventBorder = Color.FromArgb(30, 37, 46),
	InvitationBorder = Color.FromArgb(219, 231, 221),
	RenderEventInvitationsBorders = true,
	RenderEventBorders = true,
	HeaderTodayCircleFontColor = Color.FromArgb(255, 255, 255),
	HeaderTodayCircleColor = Color.FromArgb(17, 107, 62),
	TodayLinkColor = Color.FromArgb(20, 122, 78),
	MoreEventsLinkColor = Color.FromArgb(20, 122, 78),
	UseTransparencyForUnselectedEvents = false,
	UseLinearGradientsForEvents = false,
	AllAttendeesFreebusyBackground = Color.FromArgb(233, 241, 234),
	AllAttendeesFreebusyFontColor = Color.FromArgb(30, 37, 46),
};

// Date picker calendar palette. HoverBackground is Color.FromArgb(32, 188, 230, 206), alpha 32 of
// 255 (about 12.5%). With normal alpha blending over the white background, each channel becomes
// 255 + (c - 255) * 32 / 255, giving about (247, 252, 249), a faint green tint.
DateTimePickerCalendarColors = new RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors
{
	Arrow = Color.FromArgb(70, 80, 95),
	Background = Color.FromArgb(255, 255, 255),
	Foreground = Color.FromArgb(30, 37, 46),
	HeaderForeground = Color.FromArgb(30, 37, 46),
	HigherViewHeaderForeground = Color.FromArgb(20, 122, 78),
	HoverBackground = Color.FromArgb(32, 188, 230, 206),
	InactiveForeground = Color.FromArgb(70, 80, 95),
	SelectionBackground = Color.FromArgb(224, 234, 225),
	SelectionBorder = Color.FromArgb(224, 234, 225),
	SelectionForeground = Color.FromArgb(30, 37, 46),
	TodayBackground = Color.FromArgb(17, 107, 62),
	TodayForeground = Color.FromArgb(255, 255, 255),
	TodayLinkForeground = Color.FromArgb(20, 122, 78),
};

// Sidebar date selector; against the date picker palette at 720 it changes only Background to
// (243, 247, 243) and HeaderForeground to (70, 80, 95).
SidebarDateSelectorColors = new RenriVel.Common.UI.Themes.MonthCalendarColors.CustomMonthCalendarColors
{
	Arrow = Color.FromArgb(70, 80, 95),
	Background = Color.FromArgb(243, 247, 243),
	Foreground = Color.FromArgb(30, 37, 46),
	HeaderForeground = Color.FromArgb(70, 80, 95),
	HigherViewHeaderForeground = Color.FromArgb(20, 122, 78),
	HoverBackground = Color.FromArgb(32, 188, 230, 206),
	InactiveForeground = Color.FromArgb(70, 80, 95),
	SelectionBackground = Color.FromArgb(224, 234, 225),
	SelectionBorder = Color.FromArgb(224, 234, 225),
	SelectionForeground = Color.FromArgb(30, 37, 46),
	TodayBackground = Color.FromArgb(17, 107, 62),
	TodayForeground = Color.FromArgb(255, 255, 255),
	TodayLinkForeground = Color.FromArgb(20, 122, 78),
};

// Date selector selection border and background all use (224, 234, 225), the same as
// SelectionBackground in both month calendar palettes above; the dragged task pointer uses the red
// (213, 48, 62).
CalendarTasksHeaderBackground = Color.FromArgb(243, 247, 243);
CalendarTasksDraggedTaskPointer = Color.FromArgb(213, 48, 62);
DateSelectorForeground = Color.FromArgb(30, 37, 46);
DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(209, 223, 212);
DateSelectorWeekNumbers = Color.FromArgb(92, 102, 117);
DateSelectorInactiveForeground = Color.FromArgb(70, 80, 95);
DateSelectorSelectionBorder = Color.FromArgb(224, 234, 225);
DateSelectorSelectionBackgroundStart = Color.FromArgb(224, 234, 225);
DateSelectorSelectionBackgroundEnd = Color.FromArgb(224, 234, 225);
UseRoundedCornersForDateSelector = true;

// BusinessCardsColors and AttachmentCardsColors at 777 hold identical values: (209, 223, 212)
// border, (43, 162, 101) selected border, (205, 238, 220) selected background, and a horizontal
// line with alpha 0.
BusinessCardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors
{
	CardsForeground = Color.FromArgb(30, 37, 46),
	CardsBorder = Color.FromArgb(209, 223, 212),
	CardsSelectedBorder = Color.FromArgb(43, 162, 101),
	CardsSelectedBackground = Color.FromArgb(205, 238, 220),
	CardsSelectedInactiveBackground = Color.FromArgb(229, 238, 230),
	Background = Color.FromArgb(255, 255, 255),
	CardsBackground = Color.FromArgb(255, 255, 255),
	CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255),
};

AttachmentCardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors
{
	CardsForeground = Color.FromArgb(30, 37, 46),
	CardsBorder = Color.FromArgb(209, 223, 212),
	CardsSelectedBorder = Color.FromArgb(43, 162, 101),
	CardsSelectedBackground = Color.FromArgb(205, 238, 220),
	CardsSelectedInactiveBackground = Color.FromArgb(229, 238, 230),
	Background = Color.FromArgb(255, 255, 255),
	CardsBackground = Color.FromArgb(255, 255, 255),
	CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255),
};

// Same as the business cards except that CardsBorder has alpha 0, so unselected cards have no
// visible border.
CardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors
{
	CardsForeground = Color.FromArgb(30, 37, 46),
	CardsBorder = Color.FromArgb(0, 255, 255, 255),
	CardsSelectedBorder = Color.FromArgb(43, 162, 101),
	CardsSelectedBackground = Color.FromArgb(205, 238, 220),
	CardsSelectedInactiveBackground = Color.FromArgb(229, 238, 230),
	Background = Color.FromArgb(255, 255, 255),
	CardsBackground = Color.FromArgb(255, 255, 255),
	CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255),
};

// Wizard cards also drop the border and set CardsBackground to alpha 0, so the cards get no fill
// of their own over the (229, 238, 230) Background.
WizardCardsColors = new RenriVel.Common.UI.Themes.ItemCardsColors.CustomItemCardsColors
{
	CardsForeground = Color.FromArgb(30, 37, 46),
	CardsBorder = Color.FromArgb(0, 255, 255, 255),
	CardsSelectedBorder = Color.FromArgb(43, 162, 101),
	CardsSelectedBackground = Color.FromArgb(205, 238, 220),
	CardsSelectedInactiveBackground = Color.FromArgb(229, 238, 230),
	Background = Color.FromArgb(229, 238, 230),
	CardsBackground = Color.FromArgb(0, 255, 255, 255),
	CardsHorizontalLine = Color.FromArgb(0, 255, 255, 255),
};


// Contact selector items get a (219, 231, 221) fill with (110, 120, 135) text, and the selector's
// own background has alpha 0.
ContactsSelectorItemBackground = Color.FromArgb(219, 231, 221);
ContactsSelectorItemForeground = Color.FromArgb(110, 120, 135);
ContactsSelectorForeground = Color.FromArgb(110, 120, 135);
ContactsSelectorBackground = Color.FromArgb(0, 255, 255, 255);
// Progress indicators use the accent green (23, 138, 80); the infinite bar runs on (219, 231, 221)
// and the normal bar on (229, 238, 230).
ProgressBarInfiniteProgress = Color.FromArgb(23, 138, 80);
ProgressBarInfiniteProgressBackground = Color.FromArgb(219, 231, 221);
ProgressBarProgress = Color.FromArgb(23, 138, 80);
ProgressBarBackground = Color.FromArgb(229, 238, 230);
SpinningWheelForeground = Color.FromArgb(23, 138, 80);
// The built-in scrollbar is turned off here, and the custom thumb uses (196, 211, 200), darkening
// to (154, 163, 175) on hover.
UseSystemScrollbar = false;
ScrollbarThumb = Color.FromArgb(196, 211, 200);
ScrollbarThumbHover = Color.FromArgb(154, 163, 175);
// Slider: dark thumb (30, 37, 46), filled part in accent green, unfilled track (154, 163, 175).
SliderThumb = Color.FromArgb(30, 37, 46);
SliderBarBackground = Color.FromArgb(154, 163, 175);
SliderBar = Color.FromArgb(23, 138, 80);
TabPageForeColor = Color.FromArgb(30, 37, 46);
TabPageBackColor = Color.FromArgb(255, 255, 255);

// Tabs differ only by text and underline: backgrounds and borders have alpha 0, active and hover
// text are green (23, 138, 80), inactive text is dark, with TabSpace 6; SidebarTabColors at 845
// holds the same values in a separate object.
TabColors = new RenriVel.Common.UI.Themes.TabColors.CustomTabColors
{
	TabForeColor = Color.FromArgb(23, 138, 80),
	TabBackColor = Color.FromArgb(0, 255, 255, 255),
	TabInactiveForeColor = Color.FromArgb(30, 37, 46),
	TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
	TabHoverForeColor = Color.FromArgb(23, 138, 80),
	TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
	TabUnderlineColor = Color.FromArgb(23, 138, 80),
	TabBorderColor = Color.FromArgb(0, 255, 255, 255),
	TabSpace = 6,
};

SidebarTabColors = new RenriVel.Common.UI.Themes.TabColors.CustomTabColors
{
	TabForeColor = Color.FromArgb(23, 138, 80),
	TabBackColor = Color.FromArgb(0, 255, 255, 255),
	TabInactiveForeColor = Color.FromArgb(30, 37, 46),
	TabInactiveBackColor = Color.FromArgb(0, 255, 255, 255),
	TabHoverForeColor = Color.FromArgb(23, 138, 80),
	TabHoverBackColor = Color.FromArgb(0, 255, 255, 255),
	TabUnderlineColor = Color.FromArgb(23, 138, 80),
	TabBorderColor = Color.FromArgb(0, 255, 255, 255),
	TabSpace = 6,
};

// All five account wizard box colors are (229, 238, 230), so collapsed and expanded boxes look the
// same in these values; only the header icon (110, 120, 135) stands out.
AccountWizardBoxHeaderCollapsed = Color.FromArgb(229, 238, 230);
AccountWizardBoxHeaderExpanded = Color.FromArgb(229, 238, 230);
AccountWizardBoxBorderCollapsed = Color.FromArgb(229, 238, 230);
AccountWizardBoxBorderExpanded = Color.FromArgb(229, 238, 230);
AccountWizardBoxBackground = Color.FromArgb(229, 238, 230);
AccountWizardBoxHeaderIconColor = Color.FromArgb(110, 120, 135);
AccountWizardBoxSpacing = 8;
// Generic popup: (217, 229, 219) background with dark text; RoundedCornersRadius is 8.
PopupBackground = Color.FromArgb(217, 229, 219);
PopupText = Color.FromArgb(30, 37, 46);
RoundedCornersRadius = 8;

// Same store-then-fill pattern as the radio and check box palettes: ToolStripColors gets the new
// object first, and its sub-palettes are fetched and cast below. Those casts to CustomButtonColors
// and CustomUnderlinedButtonColors must match what the getters return, or they throw an
// InvalidCastException.
RenriVel.Common.UI.Themes.ToolStripColors.CustomToolStripColors ToolStripColorsTemp = new RenriVel.Common.UI.Themes.ToolStripColors.CustomToolStripColors();
ToolStripColors = ToolStripColorsTemp;

// Standard tool strip buttons: light (227, 242, 231) back with a (187, 222, 200) border at rest;
// hover, checked and pressed switch to dark greens (40, 118, 80), (16, 103, 60) and (17, 107, 62)
// with white text. Every state with white text has its invert image and arrow flags set to true.
// Unlike ButtonColors at 1012, the pressed state here is dark.
RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors ToolStripButtonColors = (RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)ToolStripColorsTemp.ButtonColors;
ToolStripButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(187, 222, 200);
ToolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
ToolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
ToolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(43, 162, 101);
ToolStripButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
ToolStripButtonColors.ButtonInvertDropDownArrow = false;
ToolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
ToolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
ToolStripButtonColors.ButtonHoverInvertDropDownArrow = true;
ToolStripButtonColors.ButtonDisabledInvertDropDownArrow = false;
ToolStripButtonColors.ButtonBackColor = Color.FromArgb(227, 242, 231);
ToolStripButtonColors.ButtonTextColor = Color.FromArgb(30, 37, 46);
ToolStripButtonColors.ButtonBorderColor = Color.FromArgb(187, 222, 200);
// This hover color, (40, 118, 80), is read back at 1194 for AIChatSuggestionHoverBackground, so
// changing it here changes that chat color too.
ToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(40, 118, 80);
ToolStripButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
ToolStripButtonColors.ButtonBorderHoverColor = Color.FromArgb(16, 103, 60);
ToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(16, 103, 60);
ToolStripButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
ToolStripButtonColors.ButtonBorderCheckedColor = Color.FromArgb(16, 103, 60);
ToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(17, 107, 62);
ToolStripButtonColors.ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
ToolStripButtonColors.ButtonBorderPressedColor = Color.FromArgb(43, 162, 101);
ToolStripButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
ToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
ToolStripButtonColors.ButtonBorderDisabledColor = Color.FromArgb(154, 163, 175);
ToolStripButtonColors.ButtonInvertImage = false;
ToolStripButtonColors.ButtonCheckedInvertImage = true;
ToolStripButtonColors.ButtonPressedInvertImage = true;
ToolStripButtonColors.ButtonHoverInvertImage = true;
ToolStripButtonColors.ButtonDisabledInvertImage = false;

// Highlighted tool strip buttons hold exactly the values given to HighlightedButtonColors at 1046,
// but in a separate object, so the two must be edited together to stay in step. The normal state
// already has white text, so its invert flags are true as well.
RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors ToolStripHighlightedButtonColors = (RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors)ToolStripColorsTemp.HighlightedButtonColors;
ToolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(17, 107, 62);
ToolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255);
ToolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255);
ToolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(17, 107, 62);
ToolStripHighlightedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
ToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
ToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
ToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
ToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;
ToolStripHighlightedButtonColors.ButtonDisabledInvertDropDownArrow = false;
ToolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(23, 138, 80);
ToolStripHighlightedButtonColors.ButtonTextColor = Color.FromArgb(255, 255, 255);
ToolStripHighlightedButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
ToolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(40, 118, 80);
ToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.FromArgb(255, 255, 255);
ToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
ToolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(16, 103, 60);
ToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.FromArgb(255, 255, 255);
ToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
ToolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(17, 107, 62);
ToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.FromArgb(255, 255, 255);
ToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
ToolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(158, 211, 180);
ToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
ToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
ToolStripHighlightedButtonColors.ButtonInvertImage = true;
ToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
ToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
ToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
ToolStripHighlightedButtonColors.ButtonDisabledInvertImage = false;

// Underlined tool strip buttons keep every back, border and split line at alpha 0; states differ
// only by underline, which goes from alpha 0 at rest to (43, 162, 101) on hover, checked and
// pressed. Text stays dark in every state except disabled, and every invert flag is false.
RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors ToolStripUnderlinedButtonColors = (RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors)ToolStripColorsTemp.UnderlinedButtonColors;
ToolStripUnderlinedButtonColors.ButtonUnderline = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(43, 162, 101);
ToolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(43, 162, 101);
ToolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(43, 162, 101);
ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = false;
ToolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = false;
ToolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = false;
ToolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = false;
ToolStripUnderlinedButtonColors.ButtonDisabledInvertDropDownArrow = false;
ToolStripUnderlinedButtonColors.ButtonBackColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonTextColor = Color.FromArgb(30, 37, 46);
ToolStripUnderlinedButtonColors.ButtonBorderColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonHoverBackColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonHoverTextColor = Color.FromArgb(30, 37, 46);
ToolStripUnderlinedButtonColors.ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonCheckedTextColor = Color.FromArgb(30, 37, 46);
ToolStripUnderlinedButtonColors.ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonPressedTextColor = Color.FromArgb(30, 37, 46);
ToolStripUnderlinedButtonColors.ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(154, 163, 175);
ToolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255);
ToolStripUnderlinedButtonColors.ButtonInvertImage = false;
ToolStripUnderlinedButtonColors.ButtonCheckedInvertImage = false;
ToolStripUnderlinedButtonColors.ButtonPressedInvertImage = false;
ToolStripUnderlinedButtonColors.ButtonHoverInvertImage = false;
ToolStripUnderlinedButtonColors.ButtonDisabledInvertImage = false;

// The separator is set on the palette object itself, after its button sub-palettes; it does not
// depend on them, so its place among these lines is free.
ToolStripColorsTemp.SeparatorColor = Color.FromArgb(209, 223, 212);

// Although this uses the underlined button type like the tool strip set at 936, hover and checked
// here fill the background with (40, 118, 80) and (16, 103, 60) and switch to white text, with
// matching invert flags; pressed uses a light (219, 231, 221) back with (43, 162, 101) text and no
// inversion.
SidebarSelectorButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomUnderlinedButtonColors()
{
	ButtonUnderline = Color.FromArgb(0, 255, 255, 255),
	ButtonHoverUnderline = Color.FromArgb(43, 162, 101),
	ButtonCheckedUnderline = Color.FromArgb(43, 162, 101),
	ButtonPressedUnderline = Color.FromArgb(43, 162, 101),
	ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDropDownSplitLineHoverColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDropDownSplitLineCheckedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDropDownSplitLinePressedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertDropDownArrow = false,
	ButtonCheckedInvertDropDownArrow = true,
	ButtonPressedInvertDropDownArrow = false,
	ButtonHoverInvertDropDownArrow = true,
	ButtonDisabledInvertDropDownArrow = false,
	ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonTextColor = Color.FromArgb(30, 37, 46),
	ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),
	ButtonHoverBackColor = Color.FromArgb(40, 118, 80),
	ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
	ButtonCheckedBackColor = Color.FromArgb(16, 103, 60),
	ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonPressedBackColor = Color.FromArgb(219, 231, 221),
	ButtonPressedTextColor = Color.FromArgb(43, 162, 101),
	ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
	ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertImage = false,
	ButtonCheckedInvertImage = true,
	ButtonPressedInvertImage = false,
	ButtonHoverInvertImage = true,
	ButtonDisabledInvertImage = false,
};

// General button palette: at rest a (217, 229, 219) back with a (196, 211, 200) border; hover and
// checked use the same dark greens and white text as the caption buttons at 268, while pressed
// stays light, (214, 226, 216), with dark text, so its invert flags stay false.
ButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors
{
	ButtonDropDownSplitLineColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255, 255),
	ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255, 255),
	ButtonDropDownSplitLinePressedColor = Color.FromArgb(188, 205, 193),
	ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertDropDownArrow = false,
	ButtonCheckedInvertDropDownArrow = true,
	ButtonPressedInvertDropDownArrow = false,
	ButtonHoverInvertDropDownArrow = true,
	ButtonDisabledInvertDropDownArrow = false,
	ButtonBackColor = Color.FromArgb(217, 229, 219),
	ButtonTextColor = Color.FromArgb(30, 37, 46),
	ButtonBorderColor = Color.FromArgb(196, 211, 200),
	ButtonHoverBackColor = Color.FromArgb(40, 118, 80),
	ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
	ButtonCheckedBackColor = Color.FromArgb(16, 103, 60),
	ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonPressedBackColor = Color.FromArgb(214, 226, 216),
	ButtonPressedTextColor = Color.FromArgb(30, 37, 46),
	ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledBackColor = Color.FromArgb(238, 243, 238),
	ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
	ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertImage = false,
	ButtonCheckedInvertImage = true,
	ButtonPressedInvertImage = false,
	ButtonHoverInvertImage = true,
	ButtonDisabledInvertImage = false,
};

// Highlighted buttons start green, (23, 138, 80) with white text, so unlike the other palettes
// even the normal state inverts its image and arrow; only disabled, with gray text, does not.
HighlightedButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors
{
	ButtonDropDownSplitLineColor = Color.FromArgb(17, 107, 62),
	ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
	ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
	ButtonDropDownSplitLinePressedColor = Color.FromArgb(17, 107, 62),
	ButtonDropDownSplitLineDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertDropDownArrow = true,
	ButtonCheckedInvertDropDownArrow = true,
	ButtonPressedInvertDropDownArrow = true,
	ButtonHoverInvertDropDownArrow = true,
	ButtonDisabledInvertDropDownArrow = false,
	ButtonBackColor = Color.FromArgb(23, 138, 80),
	ButtonTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderColor = Color.FromArgb(0, 255, 255, 255),
	ButtonHoverBackColor = Color.FromArgb(40, 118, 80),
	ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderHoverColor = Color.FromArgb(0, 255, 255, 255),
	ButtonCheckedBackColor = Color.FromArgb(16, 103, 60),
	ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderCheckedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonPressedBackColor = Color.FromArgb(17, 107, 62),
	ButtonPressedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderPressedColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledBackColor = Color.FromArgb(158, 211, 180),
	ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
	ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertImage = true,
	ButtonCheckedInvertImage = true,
	ButtonPressedInvertImage = true,
	ButtonHoverInvertImage = true,
	ButtonDisabledInvertImage = false,
};

// Option selector buttons use CustomButtonBaseColors, which in this initializer carries no
// split-line or drop-down arrow entries, only back, text, border and invert image per state.
// Borders move from (196, 211, 200) at rest to (43, 162, 101) on hover, checked and pressed.
OptionSelectorButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonBaseColors
{
	ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonTextColor = Color.FromArgb(30, 37, 46),
	ButtonBorderColor = Color.FromArgb(196, 211, 200),
	ButtonHoverBackColor = Color.FromArgb(40, 118, 80),
	ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderHoverColor = Color.FromArgb(43, 162, 101),
	ButtonCheckedBackColor = Color.FromArgb(16, 103, 60),
	ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderCheckedColor = Color.FromArgb(43, 162, 101),
	ButtonPressedBackColor = Color.FromArgb(23, 138, 80),
	ButtonPressedTextColor = Color.FromArgb(255, 255, 255),
	ButtonBorderPressedColor = Color.FromArgb(43, 162, 101),
	ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledTextColor = Color.FromArgb(154, 163, 175),
	ButtonBorderDisabledColor = Color.FromArgb(0, 255, 255, 255),
	ButtonInvertImage = false,
	ButtonCheckedInvertImage = true,
	ButtonPressedInvertImage = true,
	ButtonHoverInvertImage = true,
	ButtonDisabledInvertImage = false,
};

// Menu palette: pressed and selected items share (205, 238, 220), the same selection tint as the
// grids and tree views; checked items use (235, 235, 235). Text stays dark in all states, and
// every invert flag is false. This object is what the renderer at 1198 receives.
MenuColors = new RenriVel.Common.UI.Themes.ContextMenuStripColors.MenuColors
{
	MenuBackColor = Color.FromArgb(255, 255, 255),
	MenuBorder = Color.FromArgb(224, 234, 225),
	MenuItemBorder = Color.FromArgb(0, 255, 255, 255),
	MenuItemPressedBackColor = Color.FromArgb(205, 238, 220),
	MenuItemSelectedBackColor = Color.FromArgb(205, 238, 220),
	MenuItemTextColor = Color.FromArgb(30, 37, 46),
	MenuItemDisabledTextColor = Color.FromArgb(154, 163, 175),
	MenuItemPressedTextColor = Color.FromArgb(30, 37, 46),
	MenuItemSelectedTextColor = Color.FromArgb(30, 37, 46),
	MenuItemCheckedBackColor = Color.FromArgb(235, 235, 235),
	MenuItemCheckedInvertImage = false,
	MenuItemInvertImage = false,
	MenuItemPressedInvertImage = false,
	MenuItemSelectedInvertImage = false,
	MenuItemInvertExpandArrow = false,
	MenuItemPressedInvertExpandArrow = false,
	MenuItemSelectedInvertExpandArrow = false,
	SeparatorColor = Color.FromArgb(224, 234, 225),
	RoundedCorners = RenriVel.Common.UI.Controls.RoundedCorners.Default,
};

// HighlightColor, (243, 233, 184), is the same value as SelectedItemHighlightColor in the grid
// palettes.
HighlightColor = Color.FromArgb(243, 233, 184);
// Mentions of others use green text (20, 122, 78) on (227, 242, 231); mentions of the current user
// use (138, 109, 21) on (247, 235, 200). Reactions at 1132 to 1135 repeat this split, with the
// user's own reaction reusing the mention green pair.
ChatMentionForeColor = Color.FromArgb(20, 122, 78);
ChatMentionBackColor = Color.FromArgb(227, 242, 231);
ChatMentionMeForeColor = Color.FromArgb(138, 109, 21);
ChatMentionMeBackColor = Color.FromArgb(247, 235, 200);
ChatReactionForeColor = Color.FromArgb(51, 60, 73);
ChatReactionBackColor = Color.FromArgb(217, 229, 219);
ChatReactionMeForeColor = Color.FromArgb(20, 122, 78);
ChatReactionMeBackColor = Color.FromArgb(227, 242, 231);
ChatThreadReplyForeColor = Color.FromArgb(20, 122, 78);
ChatAddMemberIconColor = Color.FromArgb(43, 162, 101);
// The new-message separator uses the same red, (213, 48, 62), as recent counts and the calendar
// time line.
ChatNewMessageSeparatorColor = Color.FromArgb(213, 48, 62);
ChatSelectedMessageBackColor = Color.FromArgb(229, 238, 230);
ChatSelectedMessageForeColor = Color.FromArgb(30, 37, 46);
ChatStarredMessageBackColor = Color.FromArgb(255, 246, 217);
ChatDateSeparatorLine = Color.FromArgb(229, 238, 230);
ChatMessageMenuTooltipBackColor = Color.FromArgb(233, 241, 234);
ChatMessageMenuTooltipForeColor = Color.FromArgb(30, 37, 46);
ChatMessageMenuItemHoverBackColor = Color.FromArgb(238, 243, 238);
// Two chat corner radii: 8 for the send button and 16 for the thread box.
ChatMessageSendButtonCornerRadius = 8;
ChatThreadBoxBackColor = Color.FromArgb(255, 255, 255);
ChatThreadBoxCornerRadius = 16;
ChatThreadBoxBorderColor = Color.FromArgb(224, 234, 225);
ChatMessageMenuBorderColor = Color.FromArgb(224, 234, 225);
ChatMessageMenuBackground = Color.FromArgb(238, 243, 238);
ChatMessageMenuForeground = Color.FromArgb(80, 90, 105);
ChatDateSeparatorBackground = Color.FromArgb(229, 238, 230);
ChatDateSeparatorForeground = Color.FromArgb(80, 90, 105);
// Conversation summary colors use a cooler gray border (194, 198, 206), the same value as the
// summarize button borders below.
ConversationSummaryBorderColor = Color.FromArgb(194, 198, 206);
ConversationSummarySubjectColor = Color.FromArgb(0, 0, 0);
ConversationSummaryErrorColor = Color.FromArgb(141, 146, 164);

// The split-line colors here are Color.Empty instead of FromArgb(0, 255, 255, 255): both have
// alpha 0, but only Color.Empty has IsEmpty true, so code that tests IsEmpty treats them
// differently. Hover, checked and pressed text use alpha 128 (about 50%) on (18, 19, 22); over
// white, each channel becomes 255 + (c - 255) * 128 / 255, giving about (136, 137, 138).
SummarizeButtonColors = new RenriVel.Common.UI.Themes.ToolStripColors.CustomButtonColors
{
	ButtonDropDownSplitLineColor = Color.Empty,
	ButtonDropDownSplitLineHoverColor = Color.Empty,
	ButtonDropDownSplitLineCheckedColor = Color.Empty,
	ButtonDropDownSplitLinePressedColor = Color.Empty,
	ButtonDropDownSplitLineDisabledColor = Color.Empty,
	ButtonInvertDropDownArrow = false,
	ButtonCheckedInvertDropDownArrow = false,
	ButtonPressedInvertDropDownArrow = false,
	ButtonHoverInvertDropDownArrow = false,
	ButtonDisabledInvertDropDownArrow = false,
	ButtonBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonTextColor = Color.FromArgb(18, 19, 22),
	ButtonBorderColor = Color.FromArgb(194, 198, 206),
	ButtonHoverBackColor = Color.FromArgb(235, 235, 235),
	ButtonHoverTextColor = Color.FromArgb(128, 18, 19, 22),
	ButtonBorderHoverColor = Color.FromArgb(194, 198, 206),
	ButtonCheckedBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonCheckedTextColor = Color.FromArgb(128, 18, 19, 22),
	ButtonBorderCheckedColor = Color.FromArgb(194, 198, 206),
	ButtonPressedBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonPressedTextColor = Color.FromArgb(128, 18, 19, 22),
	ButtonBorderPressedColor = Color.FromArgb(194, 198, 206),
	ButtonDisabledBackColor = Color.FromArgb(0, 255, 255, 255),
	ButtonDisabledTextColor = Color.FromArgb(130, 131, 134),
	ButtonBorderDisabledColor = Color.FromArgb(128, 194, 198, 206),
	ButtonInvertImage = false,
	ButtonCheckedInvertImage = false,
	ButtonPressedInvertImage = false,
	ButtonHoverInvertImage = false,
	ButtonDisabledInvertImage = false,
};

// AI chat suggestions rest on white; their hover color is not a literal but comes from the tool
// strip palette on the next line.
AIChatSuggestionBackground = Color.FromArgb(255, 255, 255);
// Reads back the tool strip button hover color set at 886, (40, 118, 80), through the palette
// stored on 870, so this line must stay after that block; moved above it, it would read the
// palette before 886 sets the value.
AIChatSuggestionHoverBackground = ToolStripColors.ButtonColors.ButtonHoverBackColor;

			// Called after every assignment and given the default theme instance, so whatever it
			// inspects sees the complete set of values; a property assigned below this call would
			// be set only after the check has run.
			CheckAllColorsAssigned(DefaultColorTheme.Instance);

			// The menu renderer is built last from the MenuColors palette assigned at 1104, so it
			// must stay after that assignment; it is stored in the inherited renderer field.
			renderer = new RenriVel.Common.UI.Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
		}
	}
}
