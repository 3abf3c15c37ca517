namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Dark theme with a warm sienna-brown accent and peach highlights.
/// </summary>
public class EmberColorTheme : SerializableColorTheme
{
	/// <summary>
	/// Takes no arguments and sets the whole scheme in one pass from top to bottom. Every grouped
	/// object assigned with new is created per instance, so two EmberColorTheme objects never share
	/// those groups. Most Start/End pairs below hold equal colors, so whatever gradient a renderer
	/// draws between them comes out as a flat fill. FromArgb with three arguments yields a fully
	/// opaque color, while Color.Transparent has alpha 0 and lets whatever lies behind show
	/// through.
	/// </summary>
	public EmberColorTheme()
	{
		// Marks the scheme as dark before anything else is set; the constructor itself never reads
		// this flag back, so it only matters to code that inspects the finished theme.
		IsDarkTheme = true;
		// The only string the constructor assigns; every other member is a color, flag or number.
		Name = "Ember";

		// DataGrid header
		DataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors()
		{
			GridHeaderBorder = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderStart = System.Drawing.Color.FromArgb(41, 36, 31),
			GridHeaderMiddle = System.Drawing.Color.FromArgb(41, 36, 31),
			GridHeaderEnd = System.Drawing.Color.FromArgb(41, 36, 31),
			GridHeaderHoveredStart = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderHoveredMiddle = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderHoveredEnd = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderPressedStart = System.Drawing.Color.FromArgb(22, 19, 16),
			GridHeaderPressedMiddle = System.Drawing.Color.FromArgb(22, 19, 16),
			GridHeaderPressedEnd = System.Drawing.Color.FromArgb(22, 19, 16),
			GridHeaderFontColor = System.Drawing.Color.FromArgb(172, 165, 159),
			GridMultilineHeaderSortFontColor = System.Drawing.Color.FromArgb(240, 203, 160),
			GridMultilineHeaderSortHoveredFontColor = System.Drawing.Color.FromArgb(224, 168, 111),
			GridMultilineHeaderSelectFontColor = System.Drawing.Color.FromArgb(240, 203, 160),
			GridMultilineHeaderSelectHoveredFontColor = System.Drawing.Color.FromArgb(224, 168, 111),
		};

		// DataGrid
		DataGridColors = new DataGridColors.CustomDataGridColors()
		{
			GroupsBackgroundStart = System.Drawing.Color.FromArgb(29, 25, 22),
			GroupsBackgroundEnd = System.Drawing.Color.FromArgb(29, 25, 22),
			GroupsForeground = System.Drawing.Color.FromArgb(172, 165, 159),
			GroupsBorder = System.Drawing.Color.FromArgb(62, 53, 46),
			GroupsItemsCount = System.Drawing.Color.FromArgb(147, 138, 130),
			GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsSelectedForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			Background = System.Drawing.Color.FromArgb(29, 25, 22),
			FontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			OddItemBackground = System.Drawing.Color.FromArgb(47, 41, 36),
			SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsBackgroundStart = System.Drawing.Color.FromArgb(51, 44, 38),
			SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(51, 44, 38),
			SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBorder = System.Drawing.Color.FromArgb(41, 36, 31),
			DisabledItemBorder = System.Drawing.Color.FromArgb(41, 36, 31),
			SelectedItemFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			GridColor = System.Drawing.Color.FromArgb(41, 36, 31),
			AddItemLineColor = System.Drawing.Color.FromArgb(224, 168, 111),
			AddItemLineForeColor = System.Drawing.Color.FromArgb(172, 165, 159),
			UseRoundedCornersForDatagridSelection = true,
			SelectedItemHighlightColor = System.Drawing.Color.FromArgb(92, 77, 30),
			FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(78, 68, 59),
		};

		// Main-form DataGrid header
		MainFormDataGridHeaderColors = new DataGridColors.CustomDataGridHeaderColors()
		{
			GridHeaderBorder = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderStart = System.Drawing.Color.FromArgb(41, 36, 31),
			GridHeaderMiddle = System.Drawing.Color.FromArgb(41, 36, 31),
			GridHeaderEnd = System.Drawing.Color.FromArgb(41, 36, 31),
			GridHeaderHoveredStart = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderHoveredMiddle = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderHoveredEnd = System.Drawing.Color.FromArgb(29, 25, 22),
			GridHeaderPressedStart = System.Drawing.Color.FromArgb(22, 19, 16),
			GridHeaderPressedMiddle = System.Drawing.Color.FromArgb(22, 19, 16),
			GridHeaderPressedEnd = System.Drawing.Color.FromArgb(22, 19, 16),
			GridHeaderFontColor = System.Drawing.Color.FromArgb(172, 165, 159),
			GridMultilineHeaderSortFontColor = System.Drawing.Color.FromArgb(240, 203, 160),
			GridMultilineHeaderSortHoveredFontColor = System.Drawing.Color.FromArgb(224, 168, 111),
			GridMultilineHeaderSelectFontColor = System.Drawing.Color.FromArgb(240, 203, 160),
			GridMultilineHeaderSelectHoveredFontColor = System.Drawing.Color.FromArgb(224, 168, 111),
		};

		// Main-form DataGrid
		MainFormDataGridColors = new DataGridColors.CustomDataGridColors()
		{
			GroupsBackgroundStart = System.Drawing.Color.FromArgb(29, 25, 22),
			GroupsBackgroundEnd = System.Drawing.Color.FromArgb(29, 25, 22),
			GroupsForeground = System.Drawing.Color.FromArgb(195, 190, 185),
			GroupsBorder = System.Drawing.Color.FromArgb(62, 53, 46),
			GroupsItemsCount = System.Drawing.Color.FromArgb(147, 138, 130),
			GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsSelectedForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			Background = System.Drawing.Color.FromArgb(35, 30, 26),
			FontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			OddItemBackground = System.Drawing.Color.FromArgb(40, 35, 30),
			SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsBackgroundStart = System.Drawing.Color.FromArgb(51, 44, 38),
			SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(51, 44, 38),
			SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			DisabledItemBorder = System.Drawing.Color.FromArgb(41, 36, 31),
			SelectedItemFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			GridColor = System.Drawing.Color.FromArgb(22, 19, 16),
			AddItemLineColor = System.Drawing.Color.FromArgb(224, 168, 111),
			AddItemLineForeColor = System.Drawing.Color.FromArgb(172, 165, 159),
			UseRoundedCornersForDatagridSelection = true,
			SelectedItemHighlightColor = System.Drawing.Color.FromArgb(92, 77, 30),
			FolderNameRSVPBorderColor = System.Drawing.Color.Transparent,
		};

		// Sidebar DataGrid
		SidebarDataGridColors = new DataGridColors.CustomDataGridColors()
		{
			GroupsBackgroundStart = System.Drawing.Color.FromArgb(41, 36, 31),
			GroupsBackgroundEnd = System.Drawing.Color.FromArgb(41, 36, 31),
			GroupsForeground = System.Drawing.Color.FromArgb(172, 165, 159),
			GroupsBorder = System.Drawing.Color.FromArgb(62, 53, 46),
			GroupsItemsCount = System.Drawing.Color.FromArgb(147, 138, 130),
			GroupsSelectedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsSelectedForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			GroupsFocusedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			GroupsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			Background = System.Drawing.Color.FromArgb(41, 36, 31),
			FontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			OddItemBackground = System.Drawing.Color.FromArgb(47, 41, 36),
			SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundInactiveStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedItemBackgroundInactiveEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsBackgroundStart = System.Drawing.Color.FromArgb(51, 44, 38),
			SubItemsBackgroundEnd = System.Drawing.Color.FromArgb(51, 44, 38),
			SubItemsSelectedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsSelectedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsBackgroundInactiveStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsBackgroundInactiveEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SubItemsFocusedBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SubItemsFocusedBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			FocusedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			FocusedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBorder = System.Drawing.Color.FromArgb(41, 36, 31),
			DisabledItemBorder = System.Drawing.Color.FromArgb(41, 36, 31),
			SelectedItemFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			GridColor = System.Drawing.Color.FromArgb(41, 36, 31),
			AddItemLineColor = System.Drawing.Color.FromArgb(224, 168, 111),
			AddItemLineForeColor = System.Drawing.Color.FromArgb(172, 165, 159),
			UseRoundedCornersForDatagridSelection = true,
			SelectedItemHighlightColor = System.Drawing.Color.FromArgb(92, 77, 30),
			FolderNameRSVPBorderColor = System.Drawing.Color.FromArgb(78, 68, 59),
		};

		// NoItems placeholder glyph.
		NoItemsImageTintColor = System.Drawing.Color.FromArgb(90, 90, 90);

		// Snoozed items use the accent 224,168,111, the same value later given to focus borders,
		// tab underlines, progress bars and the slider bar, so a change to the accent has to be
		// repeated at each of those places.
		MainFormGridSnoozeFontColor = System.Drawing.Color.FromArgb(224, 168, 111);
		// The conversation count badge fill 51,44,38 is one step lighter than the main grid's
		// 35,30,26 background, so the badge stands out without using the accent.
		MainFormGridConversationCountBackground = System.Drawing.Color.FromArgb(51, 44, 38);
		// Badge text uses the main foreground 242,244,248, the same value used for most primary
		// text in this scheme.
		MainFormGridConversationCountForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		// Image tint for main grid rows, 210,207,204, sits between the secondary text 183,177,172
		// and the main foreground 242,244,248.
		MainFormGridImageTintColor = System.Drawing.Color.FromArgb(210, 207, 204);
		// Header images are tinted dimmer than row images, 158,150,143 against 210,207,204, so
		// header icons recede behind the rows.
		MainFormGridHeaderImageTintColor = System.Drawing.Color.FromArgb(158, 150, 143);
		// Equals the Background of MainFormDataGridColors, 35,30,26, so the folder header blends
		// into the grid body; change both together to keep that match.
		MainFormGridFolderHeader = System.Drawing.Color.FromArgb(35, 30, 26);
		// All four sidebar background values are 29,25,22, the same as FormBackground, so the
		// minimized and maximized sidebar look identical and any gradient between start and end
		// renders flat.
		SidebarMinimizedBackgroundStart = System.Drawing.Color.FromArgb(29, 25, 22);
		SidebarMinimizedBackgroundEnd = System.Drawing.Color.FromArgb(29, 25, 22);
		SidebarMaximizedBackgroundStart = System.Drawing.Color.FromArgb(29, 25, 22);
		SidebarMaximizedBackgroundEnd = System.Drawing.Color.FromArgb(29, 25, 22);
		// The add-new-event link in the sidebar calendar panel uses the accent 224,168,111 rather
		// than the link color 240,203,160 used for TodayLinkColor in the calendar groups.
		SidebarCalendarUpperPanelAddNewEventForeColor = System.Drawing.Color.FromArgb(224, 168, 111);
		// Contact-details captions use the main foreground, matching the sidebar box headers
		// below.
		SidebarContactDetailsCaptionForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		// The settings icon keeps 242,244,248 both when hovered and when idle, so the hover state
		// brings no color change for this icon.
		SidebarBoxSettingsIconOverColor = System.Drawing.Color.FromArgb(242, 244, 248);
		SidebarBoxSettingsIconColor = System.Drawing.Color.FromArgb(242, 244, 248);
		// Set to 0 here, as is ItemHeaderFontSizeFactor further down; the constructor only stores
		// the number and never applies it.
		SidebarBoxHeaderFontSizeFactor = 0;
		// Box headers and captions share 242,244,248, while the subtitle below drops to
		// 147,138,130, the same value as GroupsItemsCount in every data grid group.
		SidebarBoxHeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248);
		SidebarBoxSubtitleFontColor = System.Drawing.Color.FromArgb(147, 138, 130);
		// Copies the sidebar maximized background values at this moment, so these two lines must
		// stay after the assignments to SidebarMaximizedBackgroundStart and End; changing those
		// properties later would not update the expanded header.
		SidebarBoxExpandedHeaderStart = SidebarMaximizedBackgroundStart;
		SidebarBoxExpandedHeaderEnd = SidebarMaximizedBackgroundEnd;
		SidebarGridFirstLineColor = System.Drawing.Color.FromArgb(242, 244, 248);
		SidebarGridSecondLineColor = System.Drawing.Color.FromArgb(183, 177, 172);
		SidebarGridTimeColor = System.Drawing.Color.FromArgb(172, 165, 159);

		// Popup forms use the 41,36,31 surface with equal start and end, so the fill is flat; the
		// border 62,53,46 matches MenuBorder and NotificationWindowBorder.
		PopupFormBackgroundStart = System.Drawing.Color.FromArgb(41, 36, 31);
		PopupFormBackgroundEnd = System.Drawing.Color.FromArgb(41, 36, 31);
		PopupFormBorder = System.Drawing.Color.FromArgb(62, 53, 46);
		PopupFormForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		// The active search box border uses the accent, the same value as
		// FocusedInputControlBorder, so search and ordinary inputs show focus the same way.
		SearchBoxActiveBorderColor = System.Drawing.Color.FromArgb(224, 168, 111);

		// Message list lines follow the sidebar ladder, first 242,244,248, second 183,177,172,
		// time 172,165,159, and add a dimmer third line at 158,150,143.
		MessagesMultilineFirstLineColor = System.Drawing.Color.FromArgb(242, 244, 248);
		MessagesMultilineSecondLineColor = System.Drawing.Color.FromArgb(183, 177, 172);
		MessagesMultilineThirdLineColor = System.Drawing.Color.FromArgb(158, 150, 143);
		MessagesMultilineTimeColor = System.Drawing.Color.FromArgb(172, 165, 159);
		// The unread marker uses the accent 224,168,111; the hover flag for unread items is
		// transparent, so nothing is drawn for it in this scheme.
		MessagesUnreadMarkerColor = System.Drawing.Color.FromArgb(224, 168, 111);
		MessagesHoverFlagUnreadColor = System.Drawing.Color.Transparent;
		// The unread row fill 44,35,29 has more red and less green and blue than the 41,36,31
		// surface, giving unread rows a slightly warmer tone.
		MessagesUnreadBackgroundStart = System.Drawing.Color.FromArgb(44, 35, 29);
		MessagesUnreadBackgroundEnd = System.Drawing.Color.FromArgb(44, 35, 29);
		// The unread foreground is transparent (alpha 0), and the flag below is false, so these
		// unread colors are not switched on by default.
		MessagesUnreadForeground = System.Drawing.Color.Transparent;
		UseMessagesUnreadColorsByDefault = false;

		// The mail view surfaces, MessagePanelBackground and MailBackground, both use 41,36,31;
		// the body text 230,228,227 is a little dimmer than the 242,244,248 subject line.
		MailSubject = System.Drawing.Color.FromArgb(242, 244, 248);
		MessagePanelBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		MailBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		MailForeground = System.Drawing.Color.FromArgb(230, 228, 227);
		// Mail links share 240,203,160 with Link and MailHeaderLink; visited links shift to
		// 223,194,142, so visited and unvisited stay close in tone.
		MailLink = System.Drawing.Color.FromArgb(240, 203, 160);
		MailLinkVisited = System.Drawing.Color.FromArgb(223, 194, 142);
		// The anti-phishing bar uses the same 41,36,31 as the mail background, so it is not set
		// off from the mail body by fill color.
		AntiphishingBarBackground = System.Drawing.Color.FromArgb(41, 36, 31);

		// The inner blocks use nested object initializers without new, which set properties on the
		// objects the ContextualRepliesColors constructor already created; if any of those getters
		// returned null this would throw NullReferenceException. ButtonColors holds a light set
		// with a white fill and 18,19,22 text, and DarkButtonColors a dark set with 35,37,35 fill;
		// only Normal and Hover are set for each, so other states keep their constructor values.
		ContextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors()
		{
			ButtonColors =
			{
				Normal =
				{
					Background = System.Drawing.Color.FromArgb(255, 255, 255),
					Foreground = System.Drawing.Color.FromArgb(18, 19, 22),
					Border = System.Drawing.Color.FromArgb(200, 200, 200),
				},
				Hover =
				{
					Background = System.Drawing.Color.FromArgb(240, 240, 240),
					Foreground = System.Drawing.Color.FromArgb(18, 19, 22),
					Border = System.Drawing.Color.FromArgb(173, 173, 173),
				},
			},
			DarkButtonColors =
			{
				Normal =
				{
					Background = System.Drawing.Color.FromArgb(35, 37, 35),
					Foreground = System.Drawing.Color.FromArgb(210, 210, 210),
					Border = System.Drawing.Color.FromArgb(200, 200, 200),
				},
				Hover =
				{
					Background = System.Drawing.Color.FromArgb(82, 82, 82),
					Foreground = System.Drawing.Color.FromArgb(227, 227, 227),
					Border = System.Drawing.Color.FromArgb(227, 227, 227),
				}
			},
			RoundedCorners = true,
		};

		// The mail header uses 51,44,38, one step above the 41,36,31 mail body, so the header
		// reads as a separate band.
		MailHeaderBackground = System.Drawing.Color.FromArgb(51, 44, 38);
		// Header links match the body link color; header text drops to 172,165,159, the common
		// dim-label value.
		MailHeaderLink = System.Drawing.Color.FromArgb(240, 203, 160);
		MailHeaderForeground = System.Drawing.Color.FromArgb(172, 165, 159);
		MailHeaderConversationLine = System.Drawing.Color.FromArgb(78, 68, 59);
		// The count foreground stays 183,177,172 on hover and only the fill changes, from 59,51,44
		// to 68,59,52, so hover feedback comes from the background alone.
		MailHeaderConversationCountForeground = System.Drawing.Color.FromArgb(183, 177, 172);
		MailHeaderConversationCountBackground = System.Drawing.Color.FromArgb(59, 51, 44);
		MailHeaderConversationCountForegroundHover = System.Drawing.Color.FromArgb(183, 177, 172);
		MailHeaderConversationCountBackgroundHover = System.Drawing.Color.FromArgb(68, 59, 52);
		// Form headers are transparent whether active or not, and the header text is 172,165,159
		// in both states, so these values do not distinguish an active window.
		FormHeader = System.Drawing.Color.Transparent;
		FormHeaderActive = System.Drawing.Color.Transparent;
		FormHeaderForeground = System.Drawing.Color.FromArgb(172, 165, 159);
		FormHeaderActiveForeground = System.Drawing.Color.FromArgb(172, 165, 159);
		// The form body uses 29,25,22, the same as the sidebar backgrounds, the main tree view and
		// the widgets' neighbours, with the main foreground for text.
		FormBackground = System.Drawing.Color.FromArgb(29, 25, 22);
		FormForeground = System.Drawing.Color.FromArgb(242, 244, 248);

		// Caption buttons have transparent fills and borders at rest, so only hover 135,96,63,
		// checked 122,78,42 and pressed 22,19,16 paint a fill. Text is the dim 172,165,159 at rest
		// and turns white on hover and checked. Image and drop-down arrow inversion is on for
		// every state except disabled.
		FormCaptionButtonColors = new ToolStripColors.CustomButtonColors()
		{
			ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(102, 89, 77),
			ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
			ButtonInvertDropDownArrow = true,
			ButtonCheckedInvertDropDownArrow = true,
			ButtonPressedInvertDropDownArrow = true,
			ButtonHoverInvertDropDownArrow = true,
			ButtonDisabledInvertDropDownArrow = false,
			ButtonBackColor = System.Drawing.Color.Transparent,
			ButtonTextColor = System.Drawing.Color.FromArgb(172, 165, 159),
			ButtonHoverBackColor = System.Drawing.Color.FromArgb(135, 96, 63),
			ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonBorderColor = System.Drawing.Color.Transparent,
			ButtonBorderHoverColor = System.Drawing.Color.Transparent,
			ButtonBorderPressedColor = System.Drawing.Color.Transparent,
			ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
			ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
			ButtonCheckedBackColor = System.Drawing.Color.FromArgb(122, 78, 42),
			ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonPressedBackColor = System.Drawing.Color.FromArgb(22, 19, 16),
			ButtonPressedTextColor = System.Drawing.Color.FromArgb(172, 165, 159),
			ButtonDisabledBackColor = System.Drawing.Color.Transparent,
			ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
			ButtonInvertImage = true,
			ButtonCheckedInvertImage = true,
			ButtonPressedInvertImage = true,
			ButtonHoverInvertImage = true,
			ButtonDisabledInvertImage = false
		};

		// These scalar caption button backgrounds are separate from FormCaptionButtonColors:
		// pressed 22,19,16 matches the group, but over and checked are 29,25,22, unlike the
		// group's 135,96,63 and 122,78,42; a change meant for both has to be made in both.
		FormCaptionButtonBackgroundPressed = System.Drawing.Color.FromArgb(22, 19, 16);
		FormCaptionButtonBackgroundOver = System.Drawing.Color.FromArgb(29, 25, 22);
		FormCaptionButtonBackgroundChecked = System.Drawing.Color.FromArgb(29, 25, 22);
		// Send-mail, read-mail and main form surfaces all use 41,36,31, the same as MailBackground
		// and TextBoxBackground.
		SendMailFormBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		ReadMailFormBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		MainFormBackgroundStart = System.Drawing.Color.FromArgb(41, 36, 31);
		MainFormBackgroundEnd = System.Drawing.Color.FromArgb(41, 36, 31);
		// The main form header matches the main form background, 41,36,31, while its active
		// variant is transparent.
		MainFormHeader = System.Drawing.Color.FromArgb(41, 36, 31);
		MainFormHeaderActive = System.Drawing.Color.Transparent;

		// BorderLine 88,77,67 is also UnfocusedInputControlBorder and the ButtonColors border; its
		// active variant is transparent.
		BorderLine = System.Drawing.Color.FromArgb(88, 77, 67);
		BorderLineActive = System.Drawing.Color.Transparent;
		// DarkLine 78,68,59 has higher values in every channel than LightLine 62,53,46, so on
		// these dark surfaces DarkLine is the more visible of the two.
		DarkLine = System.Drawing.Color.FromArgb(78, 68, 59);
		LightLine = System.Drawing.Color.FromArgb(62, 53, 46);
		// The information bar pairs a dark olive fill 51,46,28 with light text 237,223,163;
		// ChatStarredMessageBackColor reuses the same fill.
		InformationBarBackground = System.Drawing.Color.FromArgb(51, 46, 28);
		InformationBarForeground = System.Drawing.Color.FromArgb(237, 223, 163);
		// On the main form the information bar instead blends with the 41,36,31 surface and uses
		// the main foreground.
		MainFormInformationBarBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		MainFormInformationBarForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		// Placeholder text 126,117,109 sits below the 172,165,159 label tone, so hint text is
		// dimmer than labels; MonthViewHeaderWeekNumbersColor uses the same value.
		PlaceholderText = System.Drawing.Color.FromArgb(126, 117, 109);
		// The general link color, shared by mail links, tree view first-level nodes and calendar
		// today links.
		Link = System.Drawing.Color.FromArgb(240, 203, 160);
		// Focused inputs get the accent border, other focused controls a white 255,255,255 border,
		// and unfocused inputs the BorderLine value 88,77,67.
		FocusedInputControlBorder = System.Drawing.Color.FromArgb(224, 168, 111);
		FocusedControlBorder = System.Drawing.Color.FromArgb(255, 255, 255);
		UnfocusedInputControlBorder = System.Drawing.Color.FromArgb(88, 77, 67);
		// Zero like SidebarBoxHeaderFontSizeFactor; stored only, not applied here.
		ItemHeaderFontSizeFactor = 0;
		// Labels use 172,165,159; disabled labels 113,106,99, the same disabled-text value used in
		// every button and menu set.
		Label = System.Drawing.Color.FromArgb(172, 165, 159);
		LabelDisabled = System.Drawing.Color.FromArgb(113, 106, 99);
		// The editable text box uses the 41,36,31 surface with main text.
		TextBoxBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		TextBoxForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		// Disabled and read-only text boxes get identical colors, 59,51,44 fill and 172,165,159
		// text, so these two states look the same.
		TextBoxDisabledBackground = System.Drawing.Color.FromArgb(59, 51, 44);
		TextBoxDisabledForeground = System.Drawing.Color.FromArgb(172, 165, 159);
		TextBoxReadOnlyBackground = System.Drawing.Color.FromArgb(59, 51, 44);
		TextBoxReadOnlyForeground = System.Drawing.Color.FromArgb(172, 165, 159);
		// Contact entries inside a text box use 60,44,32 with an accent border; selected entries
		// change only the fill, to 147,97,55, and keep the same border and text.
		TextBoxContactForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		TextBoxContactBackground = System.Drawing.Color.FromArgb(60, 44, 32);
		TextBoxContactBorder = System.Drawing.Color.FromArgb(224, 168, 111);
		TextBoxSelectedContactForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		TextBoxSelectedContactBackground = System.Drawing.Color.FromArgb(147, 97, 55);
		TextBoxSelectedContactBorder = System.Drawing.Color.FromArgb(224, 168, 111);
		// Selected text in a text box uses the selection fill 136,87,47 with the main foreground,
		// matching data grid selection.
		TextBoxHighlight = System.Drawing.Color.FromArgb(136, 87, 47);
		TextBoxHighlightText = System.Drawing.Color.FromArgb(242, 244, 248);

		// Nested initializers fill the six state objects that CustomRadioButtonColors already
		// creates; each gets Background, Border, BorderShadow and InnerBorder. Enabled states keep
		// a white fill; checked is shown by InnerBorder, the accent 224,168,111, darkening to
		// 109,67,36 on hover, while unchecked hover puts 109,67,36 on the outer Border. Disabled
		// states use greys 188 to 237.
		RadioButtonColors = new CustomRadioButtonColors()
		{
			CheckedColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.Transparent,
				BorderShadow = System.Drawing.Color.Transparent,
				InnerBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			},
			CheckedHoverColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.Transparent,
				BorderShadow = System.Drawing.Color.Transparent,
				InnerBorder = System.Drawing.Color.FromArgb(109, 67, 36),
			},
			UncheckedColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				BorderShadow = System.Drawing.Color.FromArgb(229, 229, 229),
				InnerBorder = System.Drawing.Color.Transparent,
			},
			UncheckedHoverColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.FromArgb(109, 67, 36),
				BorderShadow = System.Drawing.Color.FromArgb(229, 229, 229),
				InnerBorder = System.Drawing.Color.Transparent,
			},
			DisabledCheckedColors =
			{
				Background = System.Drawing.Color.FromArgb(188, 188, 188),
				Border = System.Drawing.Color.FromArgb(214, 214, 214),
				BorderShadow = System.Drawing.Color.Transparent,
				InnerBorder = System.Drawing.Color.FromArgb(237, 237, 237),
			},
			DisabledUncheckedColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				BorderShadow = System.Drawing.Color.FromArgb(237, 237, 237),
				InnerBorder = System.Drawing.Color.Transparent,
			}
		};

		// Fills 24 state objects through nested initializers, each with Background, Border and
		// Checkmark. The regular twelve use 136,87,47 for checked and indeterminate with a white
		// checkmark; checked hover lightens to 143,97,59 while indeterminate hover darkens to
		// 109,67,36. Unchecked is white with a 219,219,219 border, turning 109,67,36 on hover, and
		// a transparent checkmark. The twelve Override groups use 156,6,220, 105,1,149 and
		// 239,199,255 instead; disabled groups are identical in both sets.
		CheckBoxColors = new CustomCheckBoxColors()
		{
			CheckedColors =
			{
				Background = System.Drawing.Color.FromArgb(136, 87, 47),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			CheckedPressedColors =
			{
				Background = System.Drawing.Color.FromArgb(136, 87, 47),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			CheckedHoverColors =
			{
				Background = System.Drawing.Color.FromArgb(143, 97, 59),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			CheckedDisabledColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.FromArgb(188, 188, 188),
			},
			UncheckedColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.Transparent,
			},
			UncheckedPressedColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.Transparent,
			},
			UncheckedHoverColors =
			{
				Background = System.Drawing.Color.FromArgb(255, 255, 255),
				Border = System.Drawing.Color.FromArgb(109, 67, 36),
				Checkmark = System.Drawing.Color.Transparent,
			},
			UncheckedDisabledColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.Transparent,
			},
			IndeterminateColors =
			{
				Background = System.Drawing.Color.FromArgb(136, 87, 47),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			IndeterminatePressedColors =
			{
				Background = System.Drawing.Color.FromArgb(136, 87, 47),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			IndeterminateHoverColors =
			{
				Background = System.Drawing.Color.FromArgb(109, 67, 36),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			IndeterminateDisabledColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.FromArgb(188, 188, 188),
			},
			CheckedOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(156, 6, 220),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			CheckedPressedOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(156, 6, 220),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			CheckedHoverOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(105, 1, 149),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			CheckedDisabledOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.FromArgb(188, 188, 188),
			},
			UncheckedOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(239, 199, 255),
				Border = System.Drawing.Color.FromArgb(156, 6, 220),
				Checkmark = System.Drawing.Color.Transparent,
			},
			UncheckedPressedOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(239, 199, 255),
				Border = System.Drawing.Color.FromArgb(156, 6, 220),
				Checkmark = System.Drawing.Color.Transparent,
			},
			UncheckedHoverOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(239, 199, 255),
				Border = System.Drawing.Color.FromArgb(105, 1, 149),
				Checkmark = System.Drawing.Color.Transparent,
			},
			UncheckedDisabledOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.Transparent,
			},
			IndeterminateOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(156, 6, 220),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			IndeterminatePressedOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(156, 6, 220),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			IndeterminateHoverOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(105, 1, 149),
				Border = System.Drawing.Color.Transparent,
				Checkmark = System.Drawing.Color.FromArgb(255, 255, 255),
			},
			IndeterminateDisabledOverrideColors =
			{
				Background = System.Drawing.Color.FromArgb(237, 237, 237),
				Border = System.Drawing.Color.FromArgb(219, 219, 219),
				Checkmark = System.Drawing.Color.FromArgb(188, 188, 188),
			}
		};

		// Creates the toggle colors and passes them the CheckBoxColors instance built just above,
		// so these two lines must stay after that assignment. The cast in the next line succeeds
		// as long as the ToggleColors getter hands back the object assigned here; otherwise it
		// throws InvalidCastException.
		ToggleColors = new CustomToggleColors();
		((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

		// Both main form divider flags are on; the lines are drawn in whichever line colors the
		// main form uses.
		ShowMainFormVerticalSplitterLines = true;
		ShowMainFormHorizontalTopLine = true;
		// Group headers use the 51,44,38 step with main text, while wizard headers use the darker
		// 29,25,22 form background.
		GroupHeaderBackground = System.Drawing.Color.FromArgb(51, 44, 38);
		GroupHeaderForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		WizardHeaderBackground = System.Drawing.Color.FromArgb(29, 25, 22);
		WizardHeaderForeground = System.Drawing.Color.FromArgb(242, 244, 248);

		// The general tree view sits on 41,36,31. Selection uses 136,87,47 with an accent border;
		// inactive selection drops to 59,51,44 with no border. First-level and show-more nodes use
		// the link tone 240,203,160, and unselectable nodes a neutral 109,109,109. Node images go
		// from 196,155,117 to 247,231,212 when selected.
		TreeViewColors = new TreeViewColors.CustomTreeViewColors()
		{
			FirstLevelForeground = System.Drawing.Color.FromArgb(240, 203, 160),
			Foreground = System.Drawing.Color.FromArgb(242, 244, 248),
			Background = System.Drawing.Color.FromArgb(41, 36, 31),
			SelectedInactiveItemForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			SelectedItemForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			SelectedInactiveItemBackgroundStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedInactiveItemBackgroundEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedInactiveItemBorder = System.Drawing.Color.Transparent,
			UseRoundedCornersForSelection = true,
			NodeShowMoreForeground = System.Drawing.Color.FromArgb(240, 203, 160),
			UnselectableNodeForeground = System.Drawing.Color.FromArgb(109, 109, 109),
			ItemImageColor = System.Drawing.Color.FromArgb(196, 155, 117),
			SelectedItemImageColor = System.Drawing.Color.FromArgb(247, 231, 212),
			SelectedInactiveItemImageColor = System.Drawing.Color.FromArgb(158, 150, 143),
		};

		// Holds the same values as TreeViewColors except Background, which is 29,25,22 to match
		// FormBackground; it is a separate object, so edits to one tree view group do not carry
		// over to the other.
		MainFormTreeViewColors = new TreeViewColors.CustomTreeViewColors()
		{
			FirstLevelForeground = System.Drawing.Color.FromArgb(240, 203, 160),
			Foreground = System.Drawing.Color.FromArgb(242, 244, 248),
			Background = System.Drawing.Color.FromArgb(29, 25, 22),
			SelectedInactiveItemForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			SelectedItemForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			SelectedItemBackgroundStart = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBackgroundEnd = System.Drawing.Color.FromArgb(136, 87, 47),
			SelectedItemBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			SelectedInactiveItemBackgroundStart = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedInactiveItemBackgroundEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			SelectedInactiveItemBorder = System.Drawing.Color.Transparent,
			UseRoundedCornersForSelection = true,
			NodeShowMoreForeground = System.Drawing.Color.FromArgb(240, 203, 160),
			UnselectableNodeForeground = System.Drawing.Color.FromArgb(109, 109, 109),
			ItemImageColor = System.Drawing.Color.FromArgb(196, 155, 117),
			SelectedItemImageColor = System.Drawing.Color.FromArgb(247, 231, 212),
			SelectedInactiveItemImageColor = System.Drawing.Color.FromArgb(158, 150, 143),
		};

		// The radius 100 is shared by attachments, message-detail attachments, categories and the
		// recent dots, while count badges use 4 and general rounded corners 8.
		AttachmentCornerRadius = 100;
		// Attachments sit on 29,25,22 with a 78,68,59 border; selection changes the border to
		// 172,165,159 and the fill to 147,97,55, the selected contact fill.
		AttachmentBackground = System.Drawing.Color.FromArgb(29, 25, 22);
		AttachmentBorder = System.Drawing.Color.FromArgb(78, 68, 59);
		AttachmentSelectedBorder = System.Drawing.Color.FromArgb(172, 165, 159);
		AttachmentSelectedBackground = System.Drawing.Color.FromArgb(147, 97, 55);
		// Inactive scroll arrows for attachments use 147,138,130, the subtitle and item-count
		// tone.
		AttachmentsInactiveArrows = System.Drawing.Color.FromArgb(147, 138, 130);
		// Attachment text is 242,244,248 whether or not the attachment is selected.
		AttachmentText = System.Drawing.Color.FromArgb(242, 244, 248);
		AttachmentSelectedText = System.Drawing.Color.FromArgb(242, 244, 248);

		// The message-detail attachment values repeat the Attachment set above one for one, radius
		// 100 included; they are separate properties, so both sets have to be edited together to
		// stay the same.
		MessageDetailAttachmentCornerRadius = 100;
		MessageDetailAttachmentBorder = System.Drawing.Color.FromArgb(78, 68, 59);
		MessageDetailAttachmentSelectedBorder = System.Drawing.Color.FromArgb(172, 165, 159);
		MessageDetailAttachmentSelectedBackground = System.Drawing.Color.FromArgb(147, 97, 55);
		MessageDetailAttachmentText = System.Drawing.Color.FromArgb(242, 244, 248);
		MessageDetailAttachmentSelectedText = System.Drawing.Color.FromArgb(242, 244, 248);
		MessageDetailAttachmentBackground = System.Drawing.Color.FromArgb(29, 25, 22);

		// Same radius as attachments and dots.
		CategoryCornerRadius = 100;

		// The notification header icon brightens from 172,165,159 to 242,244,248 on hover.
		NotificationWindowHeaderIconColor = System.Drawing.Color.FromArgb(172, 165, 159);
		NotificationWindowHeaderIconOverColor = System.Drawing.Color.FromArgb(242, 244, 248);
		// Header text, body text and gray text follow the main ladder: 242,244,248 twice, then
		// 183,177,172.
		NotificationWindowHeaderForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		NotificationWindowForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		NotificationWindowGrayText = System.Drawing.Color.FromArgb(183, 177, 172);
		// The notification window body uses 41,36,31 and its header 29,25,22, each with equal
		// start and end, so the angle of 0 set below makes no visible difference to either.
		NotificationWindowBackgroundStart = System.Drawing.Color.FromArgb(41, 36, 31);
		NotificationWindowBackgroundEnd = System.Drawing.Color.FromArgb(41, 36, 31);
		NotificationWindowHeaderStart = System.Drawing.Color.FromArgb(29, 25, 22);
		NotificationWindowHeaderEnd = System.Drawing.Color.FromArgb(29, 25, 22);
		// The header border is transparent; only the outer border 62,53,46 outlines the window.
		NotificationWindowHeaderBorder = System.Drawing.Color.Transparent;
		NotificationWindowBorder = System.Drawing.Color.FromArgb(62, 53, 46);
		NotificationWindowBackgroundGradientAngle = 0;
		// Rounded corners are on for notification windows.
		NotificationWindowUseRoundedCorners = true;

		// Unread counts have transparent fills and outlines in both normal and warning cases, so
		// only the text color tells them apart: 240,203,160 normally and 240,85,93 as a warning.
		UnreadCountBackground = System.Drawing.Color.Transparent;
		UnreadCountWarningBackground = System.Drawing.Color.Transparent;
		UnreadCountForeground = System.Drawing.Color.FromArgb(240, 203, 160);
		UnreadCountWarningForeground = System.Drawing.Color.FromArgb(240, 85, 93);
		UnreadCountOutline = System.Drawing.Color.Transparent;
		UnreadCountWarningOutline = System.Drawing.Color.Transparent;
		// Account warnings use 245,166,35, lightening to 247,184,74 on hover.
		AccountWarning = System.Drawing.Color.FromArgb(245, 166, 35);
		AccountWarningHover = System.Drawing.Color.FromArgb(247, 184, 74);
		// Recent counts and dots use 240,85,93, the same value as the warning count, the calendar
		// current-time line and the chat new-message separator; their fills and outlines are
		// transparent except for the dot fill.
		RecentCountForeground = System.Drawing.Color.FromArgb(240, 85, 93);
		RecentCountBackground = System.Drawing.Color.Transparent;
		RecentCountOutline = System.Drawing.Color.Transparent;
		RecentDotBackground = System.Drawing.Color.FromArgb(240, 85, 93);
		RecentDotOutline = System.Drawing.Color.Transparent;
		// Radius 100, the same as the attachment and category radii.
		RecentDotCornerRadius = 100;

		// Tab badges put 240,85,93 recent text and 242,244,248 unread text on the same 68,59,52
		// fill, so the two badges differ only by text color.
		CategoryTabRecentCountBadgeForeground = System.Drawing.Color.FromArgb(240, 85, 93);
		CategoryTabUnreadCountBadgeForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		CategoryTabRecentCountBadgeBackground = System.Drawing.Color.FromArgb(68, 59, 52);
		CategoryTabUnreadCountBadgeBackground = System.Drawing.Color.FromArgb(68, 59, 52);
		// Badge outlines are transparent, and both badges share corner radius 4.
		CategoryTabRecentCountBadgeOutline = System.Drawing.Color.Transparent;
		CategoryTabUnreadCountBadgeOutline = System.Drawing.Color.Transparent;
		CategoryTabRecentCountBadgeCornerRadius = 4;
		CategoryTabUnreadCountBadgeCornerRadius = 4;
		// Both badges use the same vertical offset of 50 and share one font size value of 80.
		CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
		CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
		CategoryTabCountBadgeFontSizePercentage = 80;
		// Recent dots use 240,85,93 and unread dots the selection fill 136,87,47; outlines are
		// transparent.
		CategoryTabRecentDotBackground = System.Drawing.Color.FromArgb(240, 85, 93);
		CategoryTabUnreadDotBackground = System.Drawing.Color.FromArgb(136, 87, 47);
		CategoryTabRecentDotOutline = System.Drawing.Color.Transparent;
		CategoryTabUnreadDotOutline = System.Drawing.Color.Transparent;
		// Both dot radii are 100, with a shared diameter of 5 and the same vertical offset of 50.
		CategoryTabRecentDotCornerRadius = 100;
		CategoryTabUnreadDotCornerRadius = 100;
		CategoryTabDotDiameter = 5;
		CategoryTabRecentDotVerticalOffsetPercentage = 50;
		CategoryTabUnreadDotVerticalOffsetPercentage = 50;

		// Every widget fill and the border use 22,19,16, the darkest surface here, so the widget
		// border does not stand out from its fill.
		WidgetHeaderStart = System.Drawing.Color.FromArgb(22, 19, 16);
		WidgetHeaderEnd = System.Drawing.Color.FromArgb(22, 19, 16);
		// One widget header text color is light, 223,221,219, and the other dark, 22,19,16;
		// nothing in this constructor chooses between them.
		WidgetHeaderFontColorDark = System.Drawing.Color.FromArgb(223, 221, 219);
		WidgetHeaderFontColorLight = System.Drawing.Color.FromArgb(22, 19, 16);
		WidgetBackgroundStart = System.Drawing.Color.FromArgb(22, 19, 16);
		WidgetBackgroundEnd = System.Drawing.Color.FromArgb(22, 19, 16);
		WidgetBorder = System.Drawing.Color.FromArgb(22, 19, 16);

		// Main calendar
		CalendarColors = new CalendarColors.CustomCalendarColors()
		{
			AllDayBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			HeaderBackgroundStart = System.Drawing.Color.FromArgb(29, 25, 22),
			HeaderBackgroundEnd = System.Drawing.Color.FromArgb(29, 25, 22),
			TodayHeaderBackgroundStart = System.Drawing.Color.FromArgb(59, 51, 44),
			TodayHeaderBackgroundEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			HoursBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			MainNavigationBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			MainNavigationForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			HeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			TodayHeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			SubheaderBackground = System.Drawing.Color.FromArgb(35, 30, 26),
			Background = System.Drawing.Color.FromArgb(35, 30, 26),
			WorkingHoursBackground = System.Drawing.Color.FromArgb(35, 30, 26),
			NonWorkingHoursBackground = System.Drawing.Color.FromArgb(29, 25, 22),
			AllDayFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			HoursFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			SelectedDayBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			GridStrongLine = System.Drawing.Color.FromArgb(62, 53, 46),
			GridLightLine = System.Drawing.Color.FromArgb(51, 44, 38),
			GridVeryLightLine = System.Drawing.Color.FromArgb(62, 53, 46),
			GridDarkLine = System.Drawing.Color.FromArgb(62, 53, 46),
			MonthViewHeaderWeekNumbersColor = System.Drawing.Color.FromArgb(126, 117, 109),
			MonthViewTodayBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			MonthViewDayHeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MonthViewDayHeaderEvenFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MonthViewDayHeaderStart = System.Drawing.Color.Transparent,
			MonthViewDayHeaderEnd = System.Drawing.Color.Transparent,
			EvenMonthBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			HeaderBorder = System.Drawing.Color.FromArgb(88, 77, 67),
			CurrentTimeLine = System.Drawing.Color.FromArgb(240, 85, 93),
			SelectedEventBorder = System.Drawing.Color.FromArgb(242, 244, 248),
			InvitationBorder = System.Drawing.Color.FromArgb(22, 19, 16),
			RenderEventInvitationsBorders = true,
			RenderEventBorders = true,
			HeaderTodayCircleFontColor = System.Drawing.Color.FromArgb(255, 255, 255),
			HeaderTodayCircleColor = System.Drawing.Color.FromArgb(136, 87, 47),
			TodayLinkColor = System.Drawing.Color.FromArgb(240, 203, 160),
			MoreEventsLinkColor = System.Drawing.Color.FromArgb(240, 203, 160),
			UseTransparencyForUnselectedEvents = false,
			UseLinearGradientsForEvents = false,
			AllAttendeesFreebusyBackground = System.Drawing.Color.FromArgb(27, 23, 20),
			AllAttendeesFreebusyFontColor = System.Drawing.Color.FromArgb(242, 244, 248)
		};

		// Sidebar calendar
		SidebarCalendarColors = new CalendarColors.CustomCalendarColors()
		{
			AllDayBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			HeaderBackgroundStart = System.Drawing.Color.FromArgb(29, 25, 22),
			HeaderBackgroundEnd = System.Drawing.Color.FromArgb(29, 25, 22),
			TodayHeaderBackgroundStart = System.Drawing.Color.FromArgb(59, 51, 44),
			TodayHeaderBackgroundEnd = System.Drawing.Color.FromArgb(59, 51, 44),
			HoursBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			MainNavigationBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			MainNavigationForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			HeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			TodayHeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			SubheaderBackground = System.Drawing.Color.FromArgb(35, 30, 26),
			Background = System.Drawing.Color.FromArgb(35, 30, 26),
			WorkingHoursBackground = System.Drawing.Color.FromArgb(35, 30, 26),
			NonWorkingHoursBackground = System.Drawing.Color.FromArgb(29, 25, 22),
			AllDayFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			HoursFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			SelectedDayBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			GridStrongLine = System.Drawing.Color.FromArgb(62, 53, 46),
			GridLightLine = System.Drawing.Color.FromArgb(51, 44, 38),
			GridVeryLightLine = System.Drawing.Color.FromArgb(62, 53, 46),
			GridDarkLine = System.Drawing.Color.FromArgb(62, 53, 46),
			MonthViewHeaderWeekNumbersColor = System.Drawing.Color.FromArgb(126, 117, 109),
			MonthViewTodayBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			MonthViewDayHeaderFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MonthViewDayHeaderEvenFontColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MonthViewDayHeaderStart = System.Drawing.Color.Transparent,
			MonthViewDayHeaderEnd = System.Drawing.Color.Transparent,
			EvenMonthBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			HeaderBorder = System.Drawing.Color.FromArgb(88, 77, 67),
			CurrentTimeLine = System.Drawing.Color.FromArgb(240, 85, 93),
			SelectedEventBorder = System.Drawing.Color.FromArgb(242, 244, 248),
			InvitationBorder = System.Drawing.Color.FromArgb(22, 19, 16),
			RenderEventInvitationsBorders = true,
			RenderEventBorders = true,
			HeaderTodayCircleFontColor = System.Drawing.Color.FromArgb(255, 255, 255),
			HeaderTodayCircleColor = System.Drawing.Color.FromArgb(136, 87, 47),
			TodayLinkColor = System.Drawing.Color.FromArgb(240, 203, 160),
			MoreEventsLinkColor = System.Drawing.Color.FromArgb(240, 203, 160),
			UseTransparencyForUnselectedEvents = false,
			UseLinearGradientsForEvents = false,
			AllAttendeesFreebusyBackground = System.Drawing.Color.FromArgb(27, 23, 20),
			AllAttendeesFreebusyFontColor = System.Drawing.Color.FromArgb(242, 244, 248)
		};

		// DateTimePicker dropdown calendar
		DateTimePickerCalendarColors = new MonthCalendarColors.CustomMonthCalendarColors()
		{
			Arrow = System.Drawing.Color.FromArgb(195, 190, 185),
			Background = System.Drawing.Color.FromArgb(41, 36, 31),
			Foreground = System.Drawing.Color.FromArgb(242, 244, 248),
			HeaderForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			HigherViewHeaderForeground = System.Drawing.Color.FromArgb(240, 203, 160),
			HoverBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			InactiveForeground = System.Drawing.Color.FromArgb(195, 190, 185),
			SelectionBackground = System.Drawing.Color.FromArgb(62, 53, 46),
			SelectionBorder = System.Drawing.Color.FromArgb(62, 53, 46),
			SelectionForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			TodayBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			TodayForeground = System.Drawing.Color.FromArgb(255, 255, 255),
			TodayLinkForeground = System.Drawing.Color.FromArgb(240, 203, 160),
		};

		// Sidebar DateSelector
		SidebarDateSelectorColors = new MonthCalendarColors.CustomMonthCalendarColors()
		{
			Arrow = System.Drawing.Color.FromArgb(195, 190, 185),
			Background = System.Drawing.Color.FromArgb(29, 25, 22),
			Foreground = System.Drawing.Color.FromArgb(242, 244, 248),
			HeaderForeground = System.Drawing.Color.FromArgb(195, 190, 185),
			HigherViewHeaderForeground = System.Drawing.Color.FromArgb(240, 203, 160),
			HoverBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			InactiveForeground = System.Drawing.Color.FromArgb(195, 190, 185),
			SelectionBackground = System.Drawing.Color.FromArgb(62, 53, 46),
			SelectionBorder = System.Drawing.Color.FromArgb(62, 53, 46),
			SelectionForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			TodayBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			TodayForeground = System.Drawing.Color.FromArgb(255, 255, 255),
			TodayLinkForeground = System.Drawing.Color.FromArgb(240, 203, 160),
		};

		// The tasks header uses 29,25,22, the same as the calendar HeaderBackground values; the
		// dragged-task pointer uses 240,85,93, the same as CurrentTimeLine.
		CalendarTasksHeaderBackground = System.Drawing.Color.FromArgb(29, 25, 22);
		CalendarTasksDraggedTaskPointer = System.Drawing.Color.FromArgb(240, 85, 93);

		// Date selector text uses the main foreground, week numbers 172,165,159, and days outside
		// the month 195,190,185, the same as InactiveForeground in both month calendar groups.
		DateSelectorForeground = System.Drawing.Color.FromArgb(242, 244, 248);
		// The week-number divider uses 78,68,59, the DarkLine value.
		DateSelectorVerticalDelimiterLineBetweenWeekNumbers = System.Drawing.Color.FromArgb(78, 68, 59);
		DateSelectorWeekNumbers = System.Drawing.Color.FromArgb(172, 165, 159);
		DateSelectorInactiveForeground = System.Drawing.Color.FromArgb(195, 190, 185);
		// Border, start and end of the selection are all 62,53,46, so the selection is one flat
		// shape with no visible outline; this matches SelectionBackground and SelectionBorder in
		// both month calendar groups.
		DateSelectorSelectionBorder = System.Drawing.Color.FromArgb(62, 53, 46);
		DateSelectorSelectionBackgroundStart = System.Drawing.Color.FromArgb(62, 53, 46);
		DateSelectorSelectionBackgroundEnd = System.Drawing.Color.FromArgb(62, 53, 46);
		// Rounded corners are on for the date selector selection.
		UseRoundedCornersForDateSelector = true;

		// Business cards
		BusinessCardsColors = new ItemCardsColors.CustomItemCardsColors()
		{
			CardsForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			CardsBorder = System.Drawing.Color.FromArgb(78, 68, 59),
			CardsSelectedBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			CardsSelectedBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(59, 51, 44),
			Background = System.Drawing.Color.FromArgb(41, 36, 31),
			CardsBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			CardsHorizontalLine = System.Drawing.Color.Transparent,
		};

		// Attachment cards
		AttachmentCardsColors = new ItemCardsColors.CustomItemCardsColors()
		{
			CardsForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			CardsBorder = System.Drawing.Color.FromArgb(78, 68, 59),
			CardsSelectedBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			CardsSelectedBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(59, 51, 44),
			Background = System.Drawing.Color.FromArgb(41, 36, 31),
			CardsBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			CardsHorizontalLine = System.Drawing.Color.Transparent,
		};

		// Cards
		CardsColors = new ItemCardsColors.CustomItemCardsColors()
		{
			CardsForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			CardsBorder = System.Drawing.Color.Transparent,
			CardsSelectedBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			CardsSelectedBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(59, 51, 44),
			Background = System.Drawing.Color.FromArgb(41, 36, 31),
			CardsBackground = System.Drawing.Color.FromArgb(41, 36, 31),
			CardsHorizontalLine = System.Drawing.Color.Transparent,
		};

		// Wizard cards
		WizardCardsColors = new ItemCardsColors.CustomItemCardsColors()
		{
			CardsForeground = System.Drawing.Color.FromArgb(242, 244, 248),
			CardsBorder = System.Drawing.Color.Transparent,
			CardsSelectedBorder = System.Drawing.Color.FromArgb(224, 168, 111),
			CardsSelectedBackground = System.Drawing.Color.FromArgb(136, 87, 47),
			CardsSelectedInactiveBackground = System.Drawing.Color.FromArgb(59, 51, 44),
			Background = System.Drawing.Color.FromArgb(59, 51, 44),
			CardsBackground = System.Drawing.Color.Transparent,
			CardsHorizontalLine = System.Drawing.Color.Transparent,
		};

		// Contact selector items sit on 22,19,16 with 158,150,143 text, while the selector itself
		// is transparent and shows whatever lies behind it.
		ContactsSelectorItemBackground = System.Drawing.Color.FromArgb(22, 19, 16);
		ContactsSelectorItemForeground = System.Drawing.Color.FromArgb(158, 150, 143);
		ContactsSelectorForeground = System.Drawing.Color.FromArgb(158, 150, 143);
		ContactsSelectorBackground = System.Drawing.Color.Transparent;
		// Both progress bars fill with the accent; the indeterminate track is 22,19,16, while the
		// normal track is 59,51,44.
		ProgressBarInfiniteProgress = System.Drawing.Color.FromArgb(224, 168, 111);
		ProgressBarInfiniteProgressBackground = System.Drawing.Color.FromArgb(22, 19, 16);
		ProgressBarProgress = System.Drawing.Color.FromArgb(224, 168, 111);
		ProgressBarBackground = System.Drawing.Color.FromArgb(59, 51, 44);
		// The spinning wheel uses the same accent as the progress bars.
		SpinningWheelForeground = System.Drawing.Color.FromArgb(224, 168, 111);
		// With the system scrollbar turned off, the thumb colors below apply: 88,77,67,
		// brightening to 113,106,99 on hover.
		UseSystemScrollbar = false;
		ScrollbarThumb = System.Drawing.Color.FromArgb(88, 77, 67);
		ScrollbarThumbHover = System.Drawing.Color.FromArgb(113, 106, 99);
		// The slider thumb is 242,244,248, the filled part of the bar the accent, and the unfilled
		// part 113,106,99.
		SliderThumb = System.Drawing.Color.FromArgb(242, 244, 248);
		SliderBarBackground = System.Drawing.Color.FromArgb(113, 106, 99);
		SliderBar = System.Drawing.Color.FromArgb(224, 168, 111);
		// Tab pages use the 41,36,31 surface with main text.
		TabPageForeColor = System.Drawing.Color.FromArgb(242, 244, 248);
		TabPageBackColor = System.Drawing.Color.FromArgb(41, 36, 31);

		// Tab text is white and tab fills transparent in the active, inactive and hover states
		// alike, so in this group only the accent underline and the border, itself transparent,
		// can tell tabs apart. TabSpace is 6.
		TabColors = new TabColors.CustomTabColors()
		{
			TabForeColor = System.Drawing.Color.FromArgb(255, 255, 255),
			TabBackColor = System.Drawing.Color.Transparent,
			TabInactiveForeColor = System.Drawing.Color.FromArgb(255, 255, 255),
			TabInactiveBackColor = System.Drawing.Color.Transparent,
			TabHoverForeColor = System.Drawing.Color.FromArgb(255, 255, 255),
			TabHoverBackColor = System.Drawing.Color.Transparent,
			TabUnderlineColor = System.Drawing.Color.FromArgb(224, 168, 111),
			TabBorderColor = System.Drawing.Color.Transparent,
			TabSpace = 6
		};

		// Holds exactly the same values as TabColors, TabSpace 6 included, but is a separate
		// object, so a change meant for both tab groups has to be made in both.
		SidebarTabColors = new TabColors.CustomTabColors()
		{
			TabForeColor = System.Drawing.Color.FromArgb(255, 255, 255),
			TabBackColor = System.Drawing.Color.Transparent,
			TabInactiveForeColor = System.Drawing.Color.FromArgb(255, 255, 255),
			TabInactiveBackColor = System.Drawing.Color.Transparent,
			TabHoverForeColor = System.Drawing.Color.FromArgb(255, 255, 255),
			TabHoverBackColor = System.Drawing.Color.Transparent,
			TabUnderlineColor = System.Drawing.Color.FromArgb(224, 168, 111),
			TabBorderColor = System.Drawing.Color.Transparent,
			TabSpace = 6
		};

		// All five account wizard box values are 59,51,44, so collapsed and expanded look the same
		// and the border is not visible against the box fill.
		AccountWizardBoxHeaderCollapsed = System.Drawing.Color.FromArgb(59, 51, 44);
		AccountWizardBoxHeaderExpanded = System.Drawing.Color.FromArgb(59, 51, 44);
		AccountWizardBoxBorderCollapsed = System.Drawing.Color.FromArgb(59, 51, 44);
		AccountWizardBoxBorderExpanded = System.Drawing.Color.FromArgb(59, 51, 44);
		AccountWizardBoxBackground = System.Drawing.Color.FromArgb(59, 51, 44);

		// The header icon uses 158,150,143, the same as the main form header image tint.
		AccountWizardBoxHeaderIconColor = System.Drawing.Color.FromArgb(158, 150, 143);

		// Spacing of 8 between account wizard boxes, the same number as RoundedCornersRadius.
		AccountWizardBoxSpacing = 8;

		// Popups use the 68,59,52 step, the lightest surface in the brown ladder, with main text.
		PopupBackground = System.Drawing.Color.FromArgb(68, 59, 52);
		PopupText = System.Drawing.Color.FromArgb(242, 244, 248);

		// The general corner radius of 8, also used by ChatMessageSendButtonCornerRadius.
		RoundedCornersRadius = 8;

		// Nested initializers fill the three button sets and the separator on objects
		// CustomToolStripColors already created. Normal buttons fill with 51,44,38 and a 78,68,59
		// border that turns accent on hover, press and check. Highlighted buttons fill with
		// 136,87,47 and have no borders; unlike the separate HighlightedButtonColors, this set
		// also inverts the disabled drop-down arrow. Underlined buttons stay transparent
		// throughout and show hover, checked and pressed only with an accent underline.
		ToolStripColors = new ToolStripColors.CustomToolStripColors()
		{
			ButtonColors =
			{
				ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(78, 68, 59),
				ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(240, 203, 160),
				ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
				ButtonInvertDropDownArrow = true,
				ButtonCheckedInvertDropDownArrow = true,
				ButtonPressedInvertDropDownArrow = true,
				ButtonHoverInvertDropDownArrow = true,
				ButtonDisabledInvertDropDownArrow = false,
				ButtonBackColor = System.Drawing.Color.FromArgb(51, 44, 38),
				ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonHoverBackColor = System.Drawing.Color.FromArgb(124, 86, 58),
				ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonBorderColor = System.Drawing.Color.FromArgb(78, 68, 59),
				ButtonBorderHoverColor = System.Drawing.Color.FromArgb(224, 168, 111),
				ButtonBorderPressedColor = System.Drawing.Color.FromArgb(224, 168, 111),
				ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(224, 168, 111),
				ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(113, 106, 99),
				ButtonCheckedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
				ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonPressedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
				ButtonPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonDisabledBackColor = System.Drawing.Color.Transparent,
				ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
				ButtonInvertImage = true,
				ButtonCheckedInvertImage = true,
				ButtonPressedInvertImage = true,
				ButtonHoverInvertImage = true,
				ButtonDisabledInvertImage = false
			},
			HighlightedButtonColors =
			{
				ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(109, 67, 36),
				ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(109, 67, 36),
				ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
				ButtonInvertDropDownArrow = true,
				ButtonCheckedInvertDropDownArrow = true,
				ButtonPressedInvertDropDownArrow = true,
				ButtonHoverInvertDropDownArrow = true,
				ButtonDisabledInvertDropDownArrow = true,
				ButtonBackColor = System.Drawing.Color.FromArgb(136, 87, 47),
				ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonHoverBackColor = System.Drawing.Color.FromArgb(124, 86, 58),
				ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonBorderColor = System.Drawing.Color.Transparent,
				ButtonBorderHoverColor = System.Drawing.Color.Transparent,
				ButtonBorderPressedColor = System.Drawing.Color.Transparent,
				ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
				ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
				ButtonCheckedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
				ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
				ButtonPressedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
				ButtonPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonDisabledBackColor = System.Drawing.Color.FromArgb(75, 53, 36),
				ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
				ButtonInvertImage = true,
				ButtonCheckedInvertImage = true,
				ButtonPressedInvertImage = true,
				ButtonHoverInvertImage = true,
				ButtonDisabledInvertImage = false
			},
			UnderlinedButtonColors =
			{
				ButtonUnderline = System.Drawing.Color.Transparent,
				ButtonHoverUnderline = System.Drawing.Color.FromArgb(224, 168, 111),
				ButtonCheckedUnderline = System.Drawing.Color.FromArgb(224, 168, 111),
				ButtonPressedUnderline = System.Drawing.Color.FromArgb(224, 168, 111),
				ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
				ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Transparent,
				ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Transparent,
				ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Transparent,
				ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
				ButtonInvertDropDownArrow = true,
				ButtonCheckedInvertDropDownArrow = true,
				ButtonPressedInvertDropDownArrow = true,
				ButtonHoverInvertDropDownArrow = true,
				ButtonDisabledInvertDropDownArrow = false,
				ButtonBackColor = System.Drawing.Color.Transparent,
				ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonHoverBackColor = System.Drawing.Color.Transparent,
				ButtonHoverTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonBorderColor = System.Drawing.Color.Transparent,
				ButtonBorderHoverColor = System.Drawing.Color.Transparent,
				ButtonBorderPressedColor = System.Drawing.Color.Transparent,
				ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
				ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
				ButtonCheckedBackColor = System.Drawing.Color.Transparent,
				ButtonCheckedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonPressedBackColor = System.Drawing.Color.Transparent,
				ButtonPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
				ButtonDisabledBackColor = System.Drawing.Color.Transparent,
				ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
				ButtonInvertImage = true,
				ButtonCheckedInvertImage = true,
				ButtonPressedInvertImage = true,
				ButtonHoverInvertImage = true,
				ButtonDisabledInvertImage = false
			},
			SeparatorColor = System.Drawing.Color.FromArgb(78, 68, 59)
		};

		// Same shape as the underlined tool strip set, but hover fills 45,43,40, checked and
		// pressed fill 22,19,16, and pressed text switches to the accent, so sidebar selector
		// buttons show state by fill as well as underline.
		SidebarSelectorButtonColors = new ToolStripColors.CustomUnderlinedButtonColors()
		{
			ButtonUnderline = System.Drawing.Color.Transparent,
			ButtonHoverUnderline = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonCheckedUnderline = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonPressedUnderline = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
			ButtonInvertDropDownArrow = true,
			ButtonCheckedInvertDropDownArrow = true,
			ButtonPressedInvertDropDownArrow = true,
			ButtonHoverInvertDropDownArrow = true,
			ButtonDisabledInvertDropDownArrow = false,
			ButtonBackColor = System.Drawing.Color.Transparent,
			ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonHoverBackColor = System.Drawing.Color.FromArgb(45, 43, 40),
			ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonBorderColor = System.Drawing.Color.Transparent,
			ButtonBorderHoverColor = System.Drawing.Color.Transparent,
			ButtonBorderPressedColor = System.Drawing.Color.Transparent,
			ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
			ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
			ButtonCheckedBackColor = System.Drawing.Color.FromArgb(22, 19, 16),
			ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonPressedBackColor = System.Drawing.Color.FromArgb(22, 19, 16),
			ButtonPressedTextColor = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonDisabledBackColor = System.Drawing.Color.Transparent,
			ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
			ButtonInvertImage = true,
			ButtonCheckedInvertImage = true,
			ButtonPressedInvertImage = true,
			ButtonHoverInvertImage = true,
			ButtonDisabledInvertImage = false
		};

		// Standalone buttons fill with 68,59,52 and use the BorderLine value 88,77,67 as border;
		// hover 124,86,58, checked 109,67,36 and pressed 57,50,43 drop the border. Disabled
		// buttons keep a 51,44,38 fill with 113,106,99 text.
		ButtonColors = new ToolStripColors.CustomButtonColors()
		{
			ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(102, 89, 77),
			ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
			ButtonInvertDropDownArrow = true,
			ButtonCheckedInvertDropDownArrow = true,
			ButtonPressedInvertDropDownArrow = true,
			ButtonHoverInvertDropDownArrow = true,
			ButtonDisabledInvertDropDownArrow = false,
			ButtonBackColor = System.Drawing.Color.FromArgb(68, 59, 52),
			ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonHoverBackColor = System.Drawing.Color.FromArgb(124, 86, 58),
			ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonBorderColor = System.Drawing.Color.FromArgb(88, 77, 67),
			ButtonBorderHoverColor = System.Drawing.Color.Transparent,
			ButtonBorderPressedColor = System.Drawing.Color.Transparent,
			ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
			ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
			ButtonCheckedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
			ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonPressedBackColor = System.Drawing.Color.FromArgb(57, 50, 43),
			ButtonPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonDisabledBackColor = System.Drawing.Color.FromArgb(51, 44, 38),
			ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
			ButtonInvertImage = true,
			ButtonCheckedInvertImage = true,
			ButtonPressedInvertImage = true,
			ButtonHoverInvertImage = true,
			ButtonDisabledInvertImage = false
		};

		// Holds the same values as the highlighted set inside ToolStripColors except
		// ButtonDisabledInvertDropDownArrow, which is false here; the two are set independently,
		// so a change meant for both has to be made in both.
		HighlightedButtonColors = new ToolStripColors.CustomButtonColors()
		{
			ButtonDropDownSplitLineColor = System.Drawing.Color.FromArgb(109, 67, 36),
			ButtonDropDownSplitLineHoverColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonDropDownSplitLinePressedColor = System.Drawing.Color.FromArgb(109, 67, 36),
			ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,
			ButtonInvertDropDownArrow = true,
			ButtonCheckedInvertDropDownArrow = true,
			ButtonPressedInvertDropDownArrow = true,
			ButtonHoverInvertDropDownArrow = true,
			ButtonDisabledInvertDropDownArrow = false,
			ButtonBackColor = System.Drawing.Color.FromArgb(136, 87, 47),
			ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonHoverBackColor = System.Drawing.Color.FromArgb(124, 86, 58),
			ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonBorderColor = System.Drawing.Color.Transparent,
			ButtonBorderHoverColor = System.Drawing.Color.Transparent,
			ButtonBorderPressedColor = System.Drawing.Color.Transparent,
			ButtonBorderCheckedColor = System.Drawing.Color.Transparent,
			ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
			ButtonCheckedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
			ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonPressedBackColor = System.Drawing.Color.FromArgb(109, 67, 36),
			ButtonPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonDisabledBackColor = System.Drawing.Color.FromArgb(75, 53, 36),
			ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
			ButtonInvertImage = true,
			ButtonCheckedInvertImage = true,
			ButtonPressedInvertImage = true,
			ButtonHoverInvertImage = true,
			ButtonDisabledInvertImage = false
		};

		// CustomButtonBaseColors carries no split-line or drop-down arrow members, so only fills,
		// borders, text and image inversion are set. Borders go from 88,77,67 to the accent on
		// hover, press and check, and unlike the other button sets here image inversion stays on
		// when disabled.
		OptionSelectorButtonColors = new ToolStripColors.CustomButtonBaseColors()
		{
			ButtonBackColor = System.Drawing.Color.Transparent,
			ButtonTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonHoverBackColor = System.Drawing.Color.FromArgb(135, 96, 63),
			ButtonHoverTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonBorderColor = System.Drawing.Color.FromArgb(88, 77, 67),
			ButtonBorderHoverColor = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonBorderPressedColor = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(224, 168, 111),
			ButtonBorderDisabledColor = System.Drawing.Color.Transparent,
			ButtonCheckedBackColor = System.Drawing.Color.FromArgb(122, 78, 42),
			ButtonCheckedTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonPressedBackColor = System.Drawing.Color.FromArgb(136, 87, 47),
			ButtonPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			ButtonDisabledBackColor = System.Drawing.Color.Transparent,
			ButtonDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
			ButtonInvertImage = true,
			ButtonCheckedInvertImage = true,
			ButtonPressedInvertImage = true,
			ButtonHoverInvertImage = true,
			ButtonDisabledInvertImage = true
		};

		// Menus use the 41,36,31 surface and a 62,53,46 border, with pressed and hovered items
		// filled 136,87,47. Checked items use a light 235,235,235 fill and are the one case with
		// image inversion off, while every other item state inverts images and expand arrows. The
		// renderer at the end of the constructor is built from this object.
		MenuColors = new ContextMenuStripColors.MenuColors()
		{
			MenuBackColor = System.Drawing.Color.FromArgb(41, 36, 31),
			MenuBorder = System.Drawing.Color.FromArgb(62, 53, 46),
			MenuItemBorder = System.Drawing.Color.Transparent,
			MenuItemPressedBackColor = System.Drawing.Color.FromArgb(136, 87, 47),
			MenuItemSelectedBackColor = System.Drawing.Color.FromArgb(136, 87, 47),
			MenuItemTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MenuItemDisabledTextColor = System.Drawing.Color.FromArgb(113, 106, 99),
			MenuItemPressedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MenuItemSelectedTextColor = System.Drawing.Color.FromArgb(242, 244, 248),
			MenuItemCheckedBackColor = System.Drawing.Color.FromArgb(235, 235, 235),
			MenuItemCheckedInvertImage = false,
			MenuItemInvertImage = true,
			MenuItemPressedInvertImage = true,
			MenuItemSelectedInvertImage = true,
			MenuItemInvertExpandArrow = true,
			MenuItemPressedInvertExpandArrow = true,
			MenuItemSelectedInvertExpandArrow = true,
			SeparatorColor = System.Drawing.Color.FromArgb(62, 53, 46),
			RoundedCorners = RenriVel.Common.UI.Controls.RoundedCorners.Default
		};

		// The same 92,77,30 as SelectedItemHighlightColor in all three data grid groups.
		HighlightColor = System.Drawing.Color.FromArgb(92, 77, 30);

		// Mentions use the link tone on 60,44,32, the same fill as TextBoxContactBackground;
		// mentions of the current user use 240,198,116 on 58,50,32.
		ChatMentionForeColor = System.Drawing.Color.FromArgb(240, 203, 160);
		ChatMentionBackColor = System.Drawing.Color.FromArgb(60, 44, 32);
		ChatMentionMeForeColor = System.Drawing.Color.FromArgb(240, 198, 116);
		ChatMentionMeBackColor = System.Drawing.Color.FromArgb(58, 50, 32);
		// Reactions are 223,221,219 on 68,59,52; the current user's reactions reuse the mention
		// colors, 240,203,160 on 60,44,32.
		ChatReactionForeColor = System.Drawing.Color.FromArgb(223, 221, 219);
		ChatReactionBackColor = System.Drawing.Color.FromArgb(68, 59, 52);
		ChatReactionMeForeColor = System.Drawing.Color.FromArgb(240, 203, 160);
		ChatReactionMeBackColor = System.Drawing.Color.FromArgb(60, 44, 32);
		// Thread replies use the link tone, and the add-member icon uses the accent.
		ChatThreadReplyForeColor = System.Drawing.Color.FromArgb(240, 203, 160);
		ChatAddMemberIconColor = System.Drawing.Color.FromArgb(224, 168, 111);
		// The new-message separator uses 240,85,93, the shared alert value.
		ChatNewMessageSeparatorColor = System.Drawing.Color.FromArgb(240, 85, 93);
		// A selected message uses the inactive selection tone 59,51,44 rather than the 136,87,47
		// selection fill.
		ChatSelectedMessageBackColor = System.Drawing.Color.FromArgb(59, 51, 44);
		ChatSelectedMessageForeColor = System.Drawing.Color.FromArgb(242, 244, 248);
		// Starred messages use 51,46,28, the same fill as the information bar.
		ChatStarredMessageBackColor = System.Drawing.Color.FromArgb(51, 46, 28);
		// The date separator line, 59,51,44, matches ChatDateSeparatorBackground below, so the
		// line and the label fill have the same tone.
		ChatDateSeparatorLine = System.Drawing.Color.FromArgb(59, 51, 44);
		// The message menu tooltip uses 27,23,20, the same as AllAttendeesFreebusyBackground in
		// both calendar groups.
		ChatMessageMenuTooltipBackColor = System.Drawing.Color.FromArgb(27, 23, 20);
		ChatMessageMenuTooltipForeColor = System.Drawing.Color.FromArgb(242, 244, 248);
		// Hovered message menu items use 51,44,38, the same as ChatMessageMenuBackground, so the
		// hover does not change the fill compared with the menu itself.
		ChatMessageMenuItemHoverBackColor = System.Drawing.Color.FromArgb(51, 44, 38);
		// The send button radius 8 matches RoundedCornersRadius; thread boxes use a larger 16.
		ChatMessageSendButtonCornerRadius = 8;
		ChatThreadBoxBackColor = System.Drawing.Color.FromArgb(41, 36, 31);
		ChatThreadBoxCornerRadius = 16;
		// The thread box and message menu borders share 62,53,46 with MenuBorder.
		ChatThreadBoxBorderColor = System.Drawing.Color.FromArgb(62, 53, 46);
		ChatMessageMenuBorderColor = System.Drawing.Color.FromArgb(62, 53, 46);
		ChatMessageMenuBackground = System.Drawing.Color.FromArgb(51, 44, 38);
		ChatMessageMenuForeground = System.Drawing.Color.FromArgb(183, 177, 172);
		// The date separator label is 183,177,172 on 59,51,44.
		ChatDateSeparatorBackground = System.Drawing.Color.FromArgb(59, 51, 44);
		ChatDateSeparatorForeground = System.Drawing.Color.FromArgb(183, 177, 172);

		// Conversation summary colors.
		ConversationSummaryBorderColor = System.Drawing.Color.FromArgb(194, 198, 206);
		// The summary subject uses the main foreground, and the summary border value set just
		// above, 194,198,206, reappears as every border state of SummarizeButtonColors.
		ConversationSummarySubjectColor = System.Drawing.Color.FromArgb(242, 244, 248);
		// Summary errors use 141,146,164, a grey-blue outside the brown palette.
		ConversationSummaryErrorColor = System.Drawing.Color.FromArgb(141, 146, 164);
		// Every image and arrow inversion flag is off and every split line transparent. Text is
		// white at rest but 18,19,22 on hover, checked and pressed, with hover filled 235,235,235
		// and the checked, pressed and disabled fills transparent. All five border states share
		// 194,198,206.
		SummarizeButtonColors = new ToolStripColors.CustomButtonColors()
		{
			// No split lines.
			ButtonDropDownSplitLineColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineHoverColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLinePressedColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineCheckedColor = System.Drawing.Color.Transparent,
			ButtonDropDownSplitLineDisabledColor = System.Drawing.Color.Transparent,

			ButtonInvertDropDownArrow = false,
			ButtonCheckedInvertDropDownArrow = false,
			ButtonPressedInvertDropDownArrow = false,
			ButtonHoverInvertDropDownArrow = false,
			ButtonDisabledInvertDropDownArrow = false,

			ButtonBackColor = System.Drawing.Color.Transparent,
			ButtonTextColor = System.Drawing.Color.FromArgb(255, 255, 255),
			ButtonHoverBackColor = System.Drawing.Color.FromArgb(235, 235, 235),
			ButtonHoverTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
			ButtonBorderColor = System.Drawing.Color.FromArgb(194, 198, 206),
			ButtonBorderHoverColor = System.Drawing.Color.FromArgb(194, 198, 206),
			ButtonBorderPressedColor = System.Drawing.Color.FromArgb(194, 198, 206),
			ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(194, 198, 206),
			ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(194, 198, 206),

			ButtonCheckedBackColor = System.Drawing.Color.Transparent,
			ButtonCheckedTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
			ButtonPressedBackColor = System.Drawing.Color.Transparent,
			ButtonPressedTextColor = System.Drawing.Color.FromArgb(18, 19, 22),
			ButtonDisabledBackColor = System.Drawing.Color.Transparent,
			ButtonDisabledTextColor = System.Drawing.Color.FromArgb(130, 131, 134),

			ButtonInvertImage = false,
			ButtonCheckedInvertImage = false,
			ButtonPressedInvertImage = false,
			ButtonHoverInvertImage = false,
			ButtonDisabledInvertImage = false,
		};

		// AI chat suggestions sit on the 41,36,31 surface.
		AIChatSuggestionBackground = System.Drawing.Color.FromArgb(41, 36, 31);
		// Reads the hover fill from the tool strip button set assigned above (124,86,58), so this
		// line must stay after the ToolStripColors assignment; the value is read at this point,
		// and changing the tool strip color afterwards is not repeated here.
		AIChatSuggestionHoverBackground = this.ToolStripColors.ButtonColors.ButtonHoverBackColor;

		// Runs after every property assignment, with DefaultColorTheme.Instance as its argument;
		// any new assignment added to this constructor should go before this call so it is already
		// set when the call runs.
		CheckAllColorsAssigned(DefaultColorTheme.Instance);

		// Builds the menu renderer from MenuColors, so it must come after that assignment; the
		// renderer receives the MenuColors object as it stands here.
		renderer = new RenriVel.Common.UI.Themes.ContextMenuStripColors.ThemeToolStripRenderer(MenuColors);
	}
}
