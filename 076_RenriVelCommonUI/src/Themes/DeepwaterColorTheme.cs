/*
 * Builds a complete dark colour theme inside one constructor, filling the inherited
 * SerializableColorTheme properties with fixed RGB values and with freshly created colour-group
 * objects for data grids, tree views, calendars, cards, buttons, tool strips and menus. Most
 * values come from a small set of blue-gray shades, a near-white text colour (242, 244, 248) and a
 * teal accent around (36, 110, 124) and (108, 190, 207), each reused across many controls. Most
 * assignments stand alone, but a few read values set earlier in the same body, so their order
 * matters. The constructor finishes by calling CheckAllColorsAssigned with
 * DefaultColorTheme.Instance and then building the tool strip renderer from MenuColors.
 */
using System.Drawing;
using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes {
	/// <summary>
	/// Dark theme with cool blue-gray backgrounds and a teal accent.
	/// </summary>
	public class DeepwaterColorTheme : SerializableColorTheme {
		/// <summary>
		/// All of the theme's state is set in this constructor. Every colour-group object is made
		/// by a new expression in this body, so two DeepwaterColorTheme instances never share a
		/// CustomDataGridColors, CustomTreeViewColors, CustomButtonColors or similar object created
		/// here. Editing one instance's groups at run time leaves other instances unchanged.
		/// Changing a value in this file changes it only for this theme.
		/// </summary>
		public DeepwaterColorTheme() {
			// Set to true and never read again inside this constructor, so no assignment below
			// branches on it; every value that follows is fixed whatever this flag holds.
			IsDarkTheme = true;
			// The theme's name is the literal given here. It is assigned once, and nothing later
			// in the constructor reads or changes it.
			Name = "Deepwater";

			// Start, Middle and End hold one colour in each triple, so the normal, hovered and
			// pressed headers each fill with a single flat colour and show no visible gradient.
			// The three states step darker: normal (26, 39, 46), hovered (18, 27, 33), pressed
			// (14, 20, 24). The hovered shade also equals GridHeaderBorder. Every three-argument
			// Color.FromArgb call in this file gives alpha 255, and each component must lie in
			// 0–255 or the call throws ArgumentException. MainFormDataGridHeaderColors below
			// repeats every value here in its own separate object, so editing one block leaves the
			// other as it is.
			DataGridHeaderColors = new CustomDataGridHeaderColors() {
				GridHeaderBorder                 = Color.FromArgb(18, 27, 33),

				GridHeaderStart                  = Color.FromArgb(26, 39, 46),
				GridHeaderMiddle                 = Color.FromArgb(26, 39, 46),
				GridHeaderEnd                    = Color.FromArgb(26, 39, 46),

				GridHeaderHoveredStart           = Color.FromArgb(18, 27, 33),
				GridHeaderHoveredMiddle          = Color.FromArgb(18, 27, 33),
				GridHeaderHoveredEnd             = Color.FromArgb(18, 27, 33),

				GridHeaderPressedStart           = Color.FromArgb(14, 20, 24),
				GridHeaderPressedMiddle          = Color.FromArgb(14, 20, 24),
				GridHeaderPressedEnd             = Color.FromArgb(14, 20, 24),

				GridHeaderFontColor              = Color.FromArgb(153, 169, 178),

				GridMultilineHeaderSortFontColor          = Color.FromArgb(162, 221, 230),
				GridMultilineHeaderSortHoveredFontColor   = Color.FromArgb(108, 190, 207),
				GridMultilineHeaderSelectFontColor        = Color.FromArgb(162, 221, 230),
				GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(108, 190, 207),
			};

			// Selected, focused and selected sub-item backgrounds, plus selected and focused group
			// backgrounds, all use the accent (36, 110, 124). Inactive selections drop to the
			// muted (37, 55, 66). SelectedItemBorder, DisabledItemBorder and GridColor share (26,
			// 39, 46), one step lighter than Background (18, 27, 33). SidebarDataGridColors
			// further down copies this block value for value except GroupsBackgroundStart,
			// GroupsBackgroundEnd and Background, which it raises to (26, 39, 46). Start and End
			// pairs hold the same colour, so any blend between them yields that one colour.
			DataGridColors = new CustomDataGridColors {
				// Groups
				GroupsBackgroundStart      = Color.FromArgb(18, 27, 33),
				GroupsBackgroundEnd        = Color.FromArgb(18, 27, 33),
				GroupsForeground           = Color.FromArgb(153, 169, 178),
				GroupsBorder               = Color.FromArgb(39, 58, 69),
				GroupsItemsCount           = Color.FromArgb(122, 143, 155),

				GroupsSelectedBackgroundStart = Color.FromArgb(36, 110, 124),
				GroupsSelectedBackgroundEnd   = Color.FromArgb(36, 110, 124),
				GroupsSelectedForeground      = Color.FromArgb(242, 244, 248),

				GroupsFocusedBackgroundStart  = Color.FromArgb(36, 110, 124),
				GroupsFocusedBackgroundEnd    = Color.FromArgb(36, 110, 124),

				// Datagrid background
				Background                 = Color.FromArgb(18, 27, 33),

				// Datagrid items
				FontColor                  = Color.FromArgb(242, 244, 248),
				OddItemBackground          = Color.FromArgb(30, 45, 53),

				SelectedItemBackgroundStart            = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundEnd              = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundInactiveStart    = Color.FromArgb(37, 55, 66),
				SelectedItemBackgroundInactiveEnd      = Color.FromArgb(37, 55, 66),

				SubItemsBackgroundStart                    = Color.FromArgb(32, 48, 57),
				SubItemsBackgroundEnd                      = Color.FromArgb(32, 48, 57),
				SubItemsSelectedBackgroundStart            = Color.FromArgb(36, 110, 124),
				SubItemsSelectedBackgroundEnd              = Color.FromArgb(36, 110, 124),
				SubItemsBackgroundInactiveStart            = Color.FromArgb(37, 55, 66),
				SubItemsBackgroundInactiveEnd              = Color.FromArgb(37, 55, 66),
				SubItemsFocusedBackgroundStart             = Color.FromArgb(36, 110, 124),
				SubItemsFocusedBackgroundEnd               = Color.FromArgb(36, 110, 124),

				FocusedItemBackgroundStart = Color.FromArgb(36, 110, 124),
				FocusedItemBackgroundEnd   = Color.FromArgb(36, 110, 124),

				SelectedItemBorder         = Color.FromArgb(26, 39, 46),
				DisabledItemBorder         = Color.FromArgb(26, 39, 46),

				SelectedItemFontColor      = Color.FromArgb(242, 244, 248),
				GridColor                  = Color.FromArgb(26, 39, 46),
				AddItemLineColor           = Color.FromArgb(108, 190, 207),
				AddItemLineForeColor       = Color.FromArgb(153, 169, 178),

				UseRoundedCornersForDatagridSelection = true,

				SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
				FolderNameRSVPBorderColor  = Color.FromArgb(49, 74, 88)
			};

			// main form header colors
			MainFormDataGridHeaderColors = new CustomDataGridHeaderColors() {
				GridHeaderBorder                 = Color.FromArgb(18, 27, 33),

				GridHeaderStart                  = Color.FromArgb(26, 39, 46),
				GridHeaderMiddle                 = Color.FromArgb(26, 39, 46),
				GridHeaderEnd                    = Color.FromArgb(26, 39, 46),

				GridHeaderHoveredStart           = Color.FromArgb(18, 27, 33),
				GridHeaderHoveredMiddle          = Color.FromArgb(18, 27, 33),
				GridHeaderHoveredEnd             = Color.FromArgb(18, 27, 33),

				GridHeaderPressedStart           = Color.FromArgb(14, 20, 24),
				GridHeaderPressedMiddle          = Color.FromArgb(14, 20, 24),
				GridHeaderPressedEnd             = Color.FromArgb(14, 20, 24),

				GridHeaderFontColor              = Color.FromArgb(153, 169, 178),

				GridMultilineHeaderSortFontColor          = Color.FromArgb(162, 221, 230),
				GridMultilineHeaderSortHoveredFontColor   = Color.FromArgb(108, 190, 207),
				GridMultilineHeaderSelectFontColor        = Color.FromArgb(162, 221, 230),
				GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(108, 190, 207)
			};

			// Differs from DataGridColors in six places: GroupsForeground is lighter (181, 192,
			// 199), Background is (22, 33, 39), OddItemBackground is (25, 38, 45),
			// SelectedItemBorder uses the bright accent (108, 190, 207), GridColor is the darkest
			// shade (14, 20, 24), and FolderNameRSVPBorderColor is Color.Transparent, whose alpha
			// is 0. Every other entry matches DataGridColors, so a palette change meant for both
			// grids must be made in both blocks.
			MainFormDataGridColors = new CustomDataGridColors {
				// Group
				GroupsBackgroundStart      = Color.FromArgb(18, 27, 33),
				GroupsBackgroundEnd        = Color.FromArgb(18, 27, 33),
				GroupsForeground           = Color.FromArgb(181, 192, 199),
				GroupsBorder               = Color.FromArgb(39, 58, 69),
				GroupsItemsCount           = Color.FromArgb(122, 143, 155),

				GroupsSelectedBackgroundStart = Color.FromArgb(36, 110, 124),
				GroupsSelectedBackgroundEnd   = Color.FromArgb(36, 110, 124),
				GroupsSelectedForeground      = Color.FromArgb(242, 244, 248),

				GroupsFocusedBackgroundStart  = Color.FromArgb(36, 110, 124),
				GroupsFocusedBackgroundEnd    = Color.FromArgb(36, 110, 124),

				// Datagrid background
				Background                 = Color.FromArgb(22, 33, 39),

				// Datagrid items
				FontColor                  = Color.FromArgb(242, 244, 248),
				OddItemBackground          = Color.FromArgb(25, 38, 45),

				SelectedItemBackgroundStart            = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundEnd              = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundInactiveStart    = Color.FromArgb(37, 55, 66),
				SelectedItemBackgroundInactiveEnd      = Color.FromArgb(37, 55, 66),

				SubItemsBackgroundStart                    = Color.FromArgb(32, 48, 57),
				SubItemsBackgroundEnd                      = Color.FromArgb(32, 48, 57),
				SubItemsSelectedBackgroundStart            = Color.FromArgb(36, 110, 124),
				SubItemsSelectedBackgroundEnd              = Color.FromArgb(36, 110, 124),
				SubItemsBackgroundInactiveStart            = Color.FromArgb(37, 55, 66),
				SubItemsBackgroundInactiveEnd              = Color.FromArgb(37, 55, 66),
				SubItemsFocusedBackgroundStart             = Color.FromArgb(36, 110, 124),
				SubItemsFocusedBackgroundEnd               = Color.FromArgb(36, 110, 124),

				FocusedItemBackgroundStart = Color.FromArgb(36, 110, 124),
				FocusedItemBackgroundEnd   = Color.FromArgb(36, 110, 124),

				SelectedItemBorder         = Color.FromArgb(108, 190, 207),
				DisabledItemBorder         = Color.FromArgb(26, 39, 46),

				SelectedItemFontColor      = Color.FromArgb(242, 244, 248),
				GridColor                  = Color.FromArgb(14, 20, 24),
				AddItemLineColor           = Color.FromArgb(108, 190, 207),
				AddItemLineForeColor       = Color.FromArgb(153, 169, 178),

				UseRoundedCornersForDatagridSelection = true,

				SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
				FolderNameRSVPBorderColor  = Color.Transparent
			};

			// sidebar datagrid
			SidebarDataGridColors = new CustomDataGridColors {
				// Groups
				GroupsBackgroundStart      = Color.FromArgb(26, 39, 46),
				GroupsBackgroundEnd        = Color.FromArgb(26, 39, 46),
				GroupsForeground           = Color.FromArgb(153, 169, 178),
				GroupsBorder               = Color.FromArgb(39, 58, 69),
				GroupsItemsCount           = Color.FromArgb(122, 143, 155),

				GroupsSelectedBackgroundStart = Color.FromArgb(36, 110, 124),
				GroupsSelectedBackgroundEnd   = Color.FromArgb(36, 110, 124),
				GroupsSelectedForeground      = Color.FromArgb(242, 244, 248),

				GroupsFocusedBackgroundStart  = Color.FromArgb(36, 110, 124),
				GroupsFocusedBackgroundEnd    = Color.FromArgb(36, 110, 124),

				// Datagrid background
				Background                 = Color.FromArgb(26, 39, 46),

				// Datagrid items
				FontColor                  = Color.FromArgb(242, 244, 248),
				OddItemBackground          = Color.FromArgb(30, 45, 53),

				SelectedItemBackgroundStart            = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundEnd              = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundInactiveStart    = Color.FromArgb(37, 55, 66),
				SelectedItemBackgroundInactiveEnd      = Color.FromArgb(37, 55, 66),

				SubItemsBackgroundStart                    = Color.FromArgb(32, 48, 57),
				SubItemsBackgroundEnd                      = Color.FromArgb(32, 48, 57),
				SubItemsSelectedBackgroundStart            = Color.FromArgb(36, 110, 124),
				SubItemsSelectedBackgroundEnd              = Color.FromArgb(36, 110, 124),
				SubItemsBackgroundInactiveStart            = Color.FromArgb(37, 55, 66),
				SubItemsBackgroundInactiveEnd              = Color.FromArgb(37, 55, 66),
				SubItemsFocusedBackgroundStart             = Color.FromArgb(36, 110, 124),
				SubItemsFocusedBackgroundEnd               = Color.FromArgb(36, 110, 124),

				FocusedItemBackgroundStart = Color.FromArgb(36, 110, 124),
				FocusedItemBackgroundEnd   = Color.FromArgb(36, 110, 124),

				SelectedItemBorder         = Color.FromArgb(26, 39, 46),
				DisabledItemBorder         = Color.FromArgb(26, 39, 46),

				SelectedItemFontColor      = Color.FromArgb(242, 244, 248),
				GridColor                  = Color.FromArgb(26, 39, 46),
				AddItemLineColor           = Color.FromArgb(108, 190, 207),
				AddItemLineForeColor       = Color.FromArgb(153, 169, 178),

				UseRoundedCornersForDatagridSelection = true,

				SelectedItemHighlightColor = Color.FromArgb(92, 77, 30),
				FolderNameRSVPBorderColor  = Color.FromArgb(49, 74, 88)
			};

			// A neutral gray with equal red, green and blue components, unlike the blue-tinted
			// shades used for nearly everything else in this theme.
			NoItemsImageTintColor = Color.FromArgb(90, 90, 90);

			// main form
			MainFormGridSnoozeFontColor              = Color.FromArgb(108, 190, 207);
			// The same (32, 48, 57) used for sub-item backgrounds in the grid blocks, and later
			// for GroupHeaderBackground and MailHeaderBackground.
			MainFormGridConversationCountBackground  = Color.FromArgb(32, 48, 57);
			// The theme's primary text colour, (242, 244, 248), matching FontColor and
			// SelectedItemFontColor in all three data grid blocks.
			MainFormGridConversationCountForeground  = Color.FromArgb(242, 244, 248);

			// Grid row icons are tinted a light (200, 209, 214), noticeably brighter than the
			// header icon tint set next.
			MainFormGridImageTintColor               = Color.FromArgb(200, 209, 214);
			// Header icons use the dimmer (136, 154, 165), the same shade later given to
			// MessagesMultilineThirdLineColor and the inactive tree view image colour.
			MainFormGridHeaderImageTintColor         = Color.FromArgb(136, 154, 165);

			// Equal to MainFormDataGridColors.Background (22, 33, 39), so the folder header sits
			// on the same shade as the main grid behind it.
			MainFormGridFolderHeader  = Color.FromArgb(22, 33, 39);

			// supplementary form colors (sidebar column)
			SidebarMinimizedBackgroundStart           = Color.FromArgb(18, 27, 33);
			// All four sidebar background entries, minimized and maximized, start and end, hold
			// (18, 27, 33), so the sidebar's state brings no change of background colour.
			SidebarMinimizedBackgroundEnd             = Color.FromArgb(18, 27, 33);
			// Read back two assignments later to fill SidebarBoxExpandedHeaderStart, so this must
			// stay before that copy.
			SidebarMaximizedBackgroundStart           = Color.FromArgb(18, 27, 33);
			// Read back to fill SidebarBoxExpandedHeaderEnd; same ordering rule as the start
			// value.
			SidebarMaximizedBackgroundEnd             = Color.FromArgb(18, 27, 33);

			// The lighter accent (108, 190, 207), the same shade used for focused input borders,
			// the unread marker and the progress bar.
			SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(108, 190, 207);
			// Primary text colour on the sidebar contact details caption.
			SidebarContactDetailsCaptionForeground        = Color.FromArgb(242, 244, 248);

			// The hover colour equals the normal icon colour just below, so pointing at the
			// settings icon brings no colour change from these two values.
			SidebarBoxSettingsIconOverColor               = Color.FromArgb(242, 244, 248);
			// Same near-white as the hover entry above.
			SidebarBoxSettingsIconColor                   = Color.FromArgb(242, 244, 248);

			// Set to 0, the same value later given to ItemHeaderFontSizeFactor.
			SidebarBoxHeaderFontSizeFactor                = 0;
			// Box headers use the primary near-white text colour.
			SidebarBoxHeaderFontColor                     = Color.FromArgb(242, 244, 248);
			// Subtitles use the dimmer (122, 143, 155), the same shade as GroupsItemsCount in the
			// grid blocks.
			SidebarBoxSubtitleFontColor                   = Color.FromArgb(122, 143, 155);

			// Copies whatever SidebarMaximizedBackgroundStart holds at this moment, here (18, 27,
			// 33). Color is a struct, so this is a snapshot: changing
			// SidebarMaximizedBackgroundStart afterwards does not carry over, and moving this copy
			// above the sidebar background assignments would take the value the property held
			// before them.
			SidebarBoxExpandedHeaderStart                 = SidebarMaximizedBackgroundStart;
			// Same snapshot rule for the end colour; it takes (18, 27, 33) only because the
			// maximized end value is set first.
			SidebarBoxExpandedHeaderEnd                   = SidebarMaximizedBackgroundEnd;

			// These three sidebar grid text colours are the same values as
			// MessagesMultilineFirstLineColor, SecondLineColor and TimeColor below, so the sidebar
			// list and the multiline message list render text alike.
			SidebarGridFirstLineColor                 = Color.FromArgb(242, 244, 248);
			// Second line steps down to (167, 180, 188).
			SidebarGridSecondLineColor                = Color.FromArgb(167, 180, 188);
			// Times use (153, 169, 178), between the second line and the third-line shade of the
			// message list.
			SidebarGridTimeColor                      = Color.FromArgb(153, 169, 178);

			// custom PopupForm colors
			PopupFormBackgroundStart                  = Color.FromArgb(26, 39, 46);
			// Equal to the start colour, so popup forms fill with one flat (26, 39, 46).
			PopupFormBackgroundEnd                    = Color.FromArgb(26, 39, 46);
			// Popup border uses the same (39, 58, 69) as GroupsBorder in the grid blocks and
			// MenuBorder.
			PopupFormBorder                           = Color.FromArgb(39, 58, 69);
			// Primary near-white text on popups.
			PopupFormForeground                       = Color.FromArgb(242, 244, 248);

			// search box colors
			SearchBoxActiveBorderColor                = Color.FromArgb(108, 190, 207);

			// multiline main form datagrid message colors
			MessagesMultilineFirstLineColor = Color.FromArgb(242, 244, 248);
			// Second line of multiline messages, one step dimmer than the first.
			MessagesMultilineSecondLineColor = Color.FromArgb(167, 180, 188);
			// Third line is dimmest at (136, 154, 165), giving three descending brightness levels
			// across first, second and third lines.
			MessagesMultilineThirdLineColor = Color.FromArgb(136, 154, 165);
			// Time text sits at (153, 169, 178), between the first and second line levels.
			MessagesMultilineTimeColor = Color.FromArgb(153, 169, 178);

			// Unread messages are marked with the lighter accent (108, 190, 207).
			MessagesUnreadMarkerColor                 = Color.FromArgb(108, 190, 207);
			// Color.Transparent has alpha 0, so this entry contributes no visible colour wherever
			// it is drawn with normal alpha blending.
			MessagesHoverFlagUnreadColor              = Color.Transparent;

			// Start and end both hold (23, 42, 52), a slightly green-blue shade distinct from the
			// plain grid background, so the unread fill is one flat colour.
			MessagesUnreadBackgroundStart             = Color.FromArgb(23, 42, 52);
			// Matches the start value; see the unread background start.
			MessagesUnreadBackgroundEnd               = Color.FromArgb(23, 42, 52);
			// Alpha 0, like the hover flag colour above.
			MessagesUnreadForeground                  = Color.Transparent;

			// mail body colors
			UseMessagesUnreadColorsByDefault          = false;

			// Subject text uses the primary near-white.
			MailSubject                               = Color.FromArgb(242, 244, 248);
			// Same (26, 39, 46) as MailBackground and AntiphishingBarBackground, so the message
			// panel, body and antiphishing bar share one shade.
			MessagePanelBackground                    = Color.FromArgb(26, 39, 46);

			// Mail body background; see MessagePanelBackground.
			MailBackground                            = Color.FromArgb(26, 39, 46);
			// Body text is (225, 229, 232), slightly dimmer than the (242, 244, 248) used for most
			// other text.
			MailForeground                            = Color.FromArgb(225, 229, 232);
			// Unvisited links use (162, 221, 230), the same value as Link and MailHeaderLink.
			MailLink                                  = Color.FromArgb(162, 221, 230);
			// Visited links shift to a bluer (161, 191, 226), so the two link states stay
			// distinguishable.
			MailLinkVisited                           = Color.FromArgb(161, 191, 226);

			// Matches MailBackground, so the antiphishing bar shows no colour edge against the
			// body.
			AntiphishingBarBackground                 = Color.FromArgb(26, 39, 46);
			// The type is written with its namespace because, inside RenriVel.Common.UI.Themes,
			// the bare name ContextualRepliesColors names the namespace rather than the class. The
			// nested blocks have no new: C# then sets properties on the objects already returned
			// by ButtonColors, DarkButtonColors, Normal and Hover, so they work only if those
			// members are non-null when the initializer runs, or a NullReferenceException follows.
			// Two sets are filled: ButtonColors with white backgrounds and dark text, and
			// DarkButtonColors with dark gray backgrounds and light text, each with a normal and a
			// hover state.
			ContextualRepliesColors                   = new ContextualRepliesColors.ContextualRepliesColors()
			{
				ButtonColors =
				{
					Normal =
					{
						Background = Color.FromArgb(255, 255, 255),
						Foreground = Color.FromArgb(18, 19, 22),
						Border = Color.FromArgb(200, 200, 200)
					},
					Hover =
					{
						Background = Color.FromArgb(240, 240, 240),
						Foreground = Color.FromArgb(18, 19, 22),
						Border = Color.FromArgb(173, 173, 173)
					}
				},
				DarkButtonColors =
				{
					Normal =
					{
						Background = Color.FromArgb(35, 37, 35),
						Foreground = Color.FromArgb(210, 210, 210),
						Border = Color.FromArgb(200, 200, 200)
					},
					Hover =
					{
						Background = Color.FromArgb(82, 82, 82),
						Foreground = Color.FromArgb(227, 227, 227),
						Border = Color.FromArgb(227, 227, 227)
					}
				},
				RoundedCorners = true
			};

			// mail header colors 
			MailHeaderBackground                      = Color.FromArgb(32, 48, 57);
			// Header links use the same (162, 221, 230) as the body links.
			MailHeaderLink                            = Color.FromArgb(162, 221, 230);
			// Header text is the dimmer (153, 169, 178), matching GridHeaderFontColor and Label.
			MailHeaderForeground                      = Color.FromArgb(153, 169, 178);
			// Same (49, 74, 88) as DarkLine.
			MailHeaderConversationLine                = Color.FromArgb(49, 74, 88);
			// The count foreground is identical in normal and hover states, so hover changes only
			// the count's background.
			MailHeaderConversationCountForeground     = Color.FromArgb(167, 180, 188);
			// Normal count background (37, 55, 66).
			MailHeaderConversationCountBackground     = Color.FromArgb(37, 55, 66);
			// Unchanged from the normal foreground.
			MailHeaderConversationCountForegroundHover = Color.FromArgb(167, 180, 188);
			// Hover lifts the background from (37, 55, 66) to (43, 64, 77).
			MailHeaderConversationCountBackgroundHover = Color.FromArgb(43, 64, 77);

			// form colors
			FormHeader                                = Color.Transparent;
			// Both form header colours are alpha 0, so active and inactive forms draw no header
			// fill from these entries.
			FormHeaderActive                          = Color.Transparent;

			// Active and inactive header text colours are identical, so focus brings no change in
			// header text colour.
			FormHeaderForeground                      = Color.FromArgb(153, 169, 178);
			// Same (153, 169, 178) as the inactive header foreground.
			FormHeaderActiveForeground                = Color.FromArgb(153, 169, 178);

			// The darkest general surface, (18, 27, 33), shared with the sidebar backgrounds and
			// the wizard header.
			FormBackground                            = Color.FromArgb(18, 27, 33);
			// Primary near-white form text.
			FormForeground                            = Color.FromArgb(242, 244, 248);

			// caption bar buttons
			FormCaptionButtonColors = new CustomButtonColors {
				ButtonDropDownSplitLineColor          = Color.Transparent,
				ButtonDropDownSplitLineHoverColor     = Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLinePressedColor   = Color.FromArgb(64, 96, 115),
				ButtonDropDownSplitLineCheckedColor   = Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLineDisabledColor  = Color.Transparent,

				ButtonInvertDropDownArrow             = true,
				ButtonCheckedInvertDropDownArrow      = true,
				ButtonPressedInvertDropDownArrow      = true,
				ButtonHoverInvertDropDownArrow        = true,
				ButtonDisabledInvertDropDownArrow     = false,

				ButtonBackColor                       = Color.Transparent,
				ButtonTextColor                       = Color.FromArgb(153, 169, 178),

				ButtonHoverBackColor                  = Color.FromArgb(54, 113, 124),
				ButtonHoverTextColor                  = Color.FromArgb(255, 255, 255),

				ButtonBorderColor                     = Color.Transparent,
				ButtonBorderHoverColor                = Color.Transparent,
				ButtonBorderPressedColor              = Color.Transparent,
				ButtonBorderCheckedColor              = Color.Transparent,
				ButtonBorderDisabledColor             = Color.Transparent,

				ButtonCheckedBackColor                = Color.FromArgb(32, 97, 110),
				ButtonCheckedTextColor                = Color.FromArgb(255, 255, 255),

				ButtonPressedBackColor                = Color.FromArgb(14, 20, 24),
				ButtonPressedTextColor                = Color.FromArgb(153, 169, 178),

				ButtonDisabledBackColor               = Color.Transparent,
				ButtonDisabledTextColor               = Color.FromArgb(91, 110, 121),

				ButtonInvertImage                     = true,
				ButtonCheckedInvertImage              = true,
				ButtonPressedInvertImage              = true,
				ButtonHoverInvertImage                = true,
				ButtonDisabledInvertImage             = false
			};

			// Matches ButtonPressedBackColor in FormCaptionButtonColors, (14, 20, 24).
			FormCaptionButtonBackgroundPressed        = Color.FromArgb(14, 20, 24);
			// These two separate properties use (18, 27, 33), while FormCaptionButtonColors holds
			// its own hover (54, 113, 124) and checked (32, 97, 110) back colours; changing one
			// does not change the other.
			FormCaptionButtonBackgroundOver           = Color.FromArgb(18, 27, 33);
			// Same as the hover background.
			FormCaptionButtonBackgroundChecked        = Color.FromArgb(18, 27, 33);
			// Send and read mail forms share (26, 39, 46) with the mail body.
			SendMailFormBackground                    = Color.FromArgb(26, 39, 46);
			// Same as SendMailFormBackground.
			ReadMailFormBackground                    = Color.FromArgb(26, 39, 46);

			// main form specific colors
			MainFormBackgroundStart                   = Color.FromArgb(26, 39, 46);
			// Equal to the start colour, so the main form background is one flat shade.
			MainFormBackgroundEnd                     = Color.FromArgb(26, 39, 46);

			// The inactive main form header gets an opaque (26, 39, 46), while the active header
			// below is alpha 0.
			MainFormHeader                            = Color.FromArgb(26, 39, 46);
			// Alpha 0; see MainFormHeader.
			MainFormHeaderActive                      = Color.Transparent;

			// border and separating line colors
			BorderLine                                = Color.FromArgb(56, 83, 99);
			// Alpha 0, so active borders draw nothing visible from this entry, while inactive
			// borders use (56, 83, 99).
			BorderLineActive                          = Color.Transparent;
			// DarkLine (49, 74, 88) and LightLine (39, 58, 69) are two steps of the same blue-gray
			// ramp; DarkLine has the higher components.
			DarkLine                                  = Color.FromArgb(49, 74, 88);
			// Same (39, 58, 69) as GroupsBorder and PopupFormBorder.
			LightLine                                 = Color.FromArgb(39, 58, 69);

			// Information bar colors
			InformationBarBackground                  = Color.FromArgb(51, 46, 28);
			// A warm pair, (237, 223, 163) text on (51, 46, 28), the only yellow-brown tones in
			// this block; ChatStarredMessageBackColor reuses the background.
			InformationBarForeground                  = Color.FromArgb(237, 223, 163);

			// The main form information bar ignores the warm pair above and uses the base surface
			// (26, 39, 46).
			MainFormInformationBarBackground          = Color.FromArgb(26, 39, 46);
			// Primary near-white on the main form information bar.
			MainFormInformationBarForeground          = Color.FromArgb(242, 244, 248);

			// control colors
			PlaceholderText                           = Color.FromArgb(101, 122, 134);
			// General links share (162, 221, 230) with mail and header links.
			Link                                      = Color.FromArgb(162, 221, 230);

			// Focused input controls get the lighter accent border.
			FocusedInputControlBorder                 = Color.FromArgb(108, 190, 207);
			// Other focused controls get plain white (255, 255, 255) instead of the accent.
			FocusedControlBorder                      = Color.FromArgb(255, 255, 255);
			// Same (56, 83, 99) as BorderLine, so unfocused inputs blend with other borders.
			UnfocusedInputControlBorder               = Color.FromArgb(56, 83, 99);

			// Set to 0, as SidebarBoxHeaderFontSizeFactor is.
			ItemHeaderFontSizeFactor                  = 0;

			// labels
			Label                                     = Color.FromArgb(153, 169, 178);
			// (91, 110, 121) is also the disabled text colour in every button group and in
			// MenuColors.
			LabelDisabled                             = Color.FromArgb(91, 110, 121);

			// text boxes
			TextBoxBackground                         = Color.FromArgb(26, 39, 46);
			// Text boxes sit on (26, 39, 46) with primary text.
			TextBoxForeground                         = Color.FromArgb(242, 244, 248);

			// Disabled and read-only text boxes use identical colours, so the two states look the
			// same from these values.
			TextBoxDisabledBackground                 = Color.FromArgb(37, 55, 66);
			// (153, 169, 178) text for disabled boxes.
			TextBoxDisabledForeground                 = Color.FromArgb(153, 169, 178);

			// Same as the disabled background.
			TextBoxReadOnlyBackground                 = Color.FromArgb(37, 55, 66);
			// Same as the disabled foreground.
			TextBoxReadOnlyForeground                 = Color.FromArgb(153, 169, 178);

			// Contact tokens in text boxes: near-white text on (24, 54, 64), bordered with the
			// lighter accent.
			TextBoxContactForeground                  = Color.FromArgb(242, 244, 248);
			// (24, 54, 64) is also ChatMentionBackColor and ChatReactionMeBackColor.
			TextBoxContactBackground                  = Color.FromArgb(24, 54, 64);
			// Accent border, unchanged when the contact is selected.
			TextBoxContactBorder                      = Color.FromArgb(108, 190, 207);

			// Selected contact text stays near-white.
			TextBoxSelectedContactForeground          = Color.FromArgb(242, 244, 248);
			// Selection brightens the token background from (24, 54, 64) to (44, 120, 134).
			TextBoxSelectedContactBackground          = Color.FromArgb(44, 120, 134);
			// Same accent border as the unselected contact.
			TextBoxSelectedContactBorder              = Color.FromArgb(108, 190, 207);

			// Text selection uses the main accent (36, 110, 124).
			TextBoxHighlight                          = Color.FromArgb(36, 110, 124);
			// Selected text is near-white.
			TextBoxHighlightText                      = Color.FromArgb(242, 244, 248);

			// radio buttons
			RadioButtonColors = new CustomRadioButtonColors();
			#region RadioButtons

			// These writes go to whatever object RadioButtonColors returns at this point, so they
			// must stay after the new CustomRadioButtonColors assignment just above. Moving that
			// assignment below them would replace the configured object with a fresh one and lose
			// every value in this region. Checked radios use a white background with no outer
			// border and an accent inner border.
			RadioButtonColors.CheckedColors.Background               = Color.FromArgb(255, 255, 255);
			// Alpha 0 outer border for checked radios.
			RadioButtonColors.CheckedColors.Border                   = Color.Transparent;
			// No shadow in the checked state.
			RadioButtonColors.CheckedColors.BorderShadow             = Color.Transparent;
			// Inner border in the lighter accent (108, 190, 207).
			RadioButtonColors.CheckedColors.InnerBorder              = Color.FromArgb(108, 190, 207);

			// Checked hover keeps the white background and changes only the inner border.
			RadioButtonColors.CheckedHoverColors.Background          = Color.FromArgb(255, 255, 255);
			// Alpha 0, as in the plain checked state.
			RadioButtonColors.CheckedHoverColors.Border              = Color.Transparent;
			// Alpha 0 shadow.
			RadioButtonColors.CheckedHoverColors.BorderShadow        = Color.Transparent;
			// Hover darkens the inner border to (27, 86, 98).
			RadioButtonColors.CheckedHoverColors.InnerBorder         = Color.FromArgb(27, 86, 98);

			// Unchecked radios are white with a light gray border and shadow and no inner border.
			RadioButtonColors.UncheckedColors.Background             = Color.FromArgb(255, 255, 255);
			// (219, 219, 219) border.
			RadioButtonColors.UncheckedColors.Border                 = Color.FromArgb(219, 219, 219);
			// (229, 229, 229) shadow.
			RadioButtonColors.UncheckedColors.BorderShadow           = Color.FromArgb(229, 229, 229);
			// Alpha 0 inner border.
			RadioButtonColors.UncheckedColors.InnerBorder            = Color.Transparent;

			// Unchecked hover keeps white and recolours only the outer border.
			RadioButtonColors.UncheckedHoverColors.Background        = Color.FromArgb(255, 255, 255);
			// Hover border in (27, 86, 98), the same shade as the checked hover inner border.
			RadioButtonColors.UncheckedHoverColors.Border            = Color.FromArgb(27, 86, 98);
			// Shadow unchanged from the unchecked state.
			RadioButtonColors.UncheckedHoverColors.BorderShadow      = Color.FromArgb(229, 229, 229);
			// Alpha 0 inner border.
			RadioButtonColors.UncheckedHoverColors.InnerBorder       = Color.Transparent;

			// Disabled checked radios use a gray (188, 188, 188) fill.
			RadioButtonColors.DisabledCheckedColors.Background       = Color.FromArgb(188, 188, 188);
			// (214, 214, 214) border.
			RadioButtonColors.DisabledCheckedColors.Border           = Color.FromArgb(214, 214, 214);
			// Alpha 0 shadow.
			RadioButtonColors.DisabledCheckedColors.BorderShadow     = Color.Transparent;
			// (237, 237, 237) inner border.
			RadioButtonColors.DisabledCheckedColors.InnerBorder      = Color.FromArgb(237, 237, 237);

			// Disabled unchecked radios use a pale (237, 237, 237) fill.
			RadioButtonColors.DisabledUncheckedColors.Background     = Color.FromArgb(237, 237, 237);
			// Same border as the enabled unchecked state.
			RadioButtonColors.DisabledUncheckedColors.Border         = Color.FromArgb(219, 219, 219);
			// Shadow equal to the fill.
			RadioButtonColors.DisabledUncheckedColors.BorderShadow   = Color.FromArgb(237, 237, 237);
			// Alpha 0 inner border.
			RadioButtonColors.DisabledUncheckedColors.InnerBorder    = Color.Transparent;

			#endregion

			// check boxes
			CheckBoxColors = new CustomCheckBoxColors();
			#region CheckBoxes

			// Writes go through the CheckBoxColors property, so they must follow its new
			// CustomCheckBoxColors assignment just above. The states come in checked, unchecked
			// and indeterminate, each with normal, pressed, hover and disabled variants, then a
			// parallel Override set. Checked uses the main accent with a white checkmark.
			CheckBoxColors.CheckedColors.Background                          = Color.FromArgb(36, 110, 124);
			// Alpha 0 border.
			CheckBoxColors.CheckedColors.Border                              = Color.Transparent;
			// White checkmark.
			CheckBoxColors.CheckedColors.Checkmark                           = Color.FromArgb(255, 255, 255);

			// Pressed checked is identical to plain checked, so pressing brings no change.
			CheckBoxColors.CheckedPressedColors.Background                   = Color.FromArgb(36, 110, 124);
			// Alpha 0 border.
			CheckBoxColors.CheckedPressedColors.Border                       = Color.Transparent;
			// White checkmark.
			CheckBoxColors.CheckedPressedColors.Checkmark                    = Color.FromArgb(255, 255, 255);

			// Checked hover lightens to (49, 119, 132).
			CheckBoxColors.CheckedHoverColors.Background                     = Color.FromArgb(49, 119, 132);
			// Alpha 0 border.
			CheckBoxColors.CheckedHoverColors.Border                         = Color.Transparent;
			// White checkmark.
			CheckBoxColors.CheckedHoverColors.Checkmark                      = Color.FromArgb(255, 255, 255);

			// Disabled checked uses pale grays.
			CheckBoxColors.CheckedDisabledColors.Background                  = Color.FromArgb(237, 237, 237);
			// Gray border.
			CheckBoxColors.CheckedDisabledColors.Border                      = Color.FromArgb(219, 219, 219);
			// Gray checkmark.
			CheckBoxColors.CheckedDisabledColors.Checkmark                   = Color.FromArgb(188, 188, 188);

			// Unchecked boxes are white with a light gray border.
			CheckBoxColors.UncheckedColors.Background                        = Color.FromArgb(255, 255, 255);
			// (219, 219, 219) border.
			CheckBoxColors.UncheckedColors.Border                            = Color.FromArgb(219, 219, 219);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedColors.Checkmark                         = Color.Transparent;

			// Pressed unchecked is identical to plain unchecked.
			CheckBoxColors.UncheckedPressedColors.Background                 = Color.FromArgb(255, 255, 255);
			// Same border.
			CheckBoxColors.UncheckedPressedColors.Border                     = Color.FromArgb(219, 219, 219);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedPressedColors.Checkmark                  = Color.Transparent;

			// Unchecked hover keeps white and recolours the border.
			CheckBoxColors.UncheckedHoverColors.Background                   = Color.FromArgb(255, 255, 255);
			// (27, 86, 98) hover border, as on the radio buttons.
			CheckBoxColors.UncheckedHoverColors.Border                       = Color.FromArgb(27, 86, 98);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedHoverColors.Checkmark                    = Color.Transparent;

			// Disabled unchecked uses (237, 237, 237) fill.
			CheckBoxColors.UncheckedDisabledColors.Background                = Color.FromArgb(237, 237, 237);
			// Gray border.
			CheckBoxColors.UncheckedDisabledColors.Border                    = Color.FromArgb(219, 219, 219);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedDisabledColors.Checkmark                 = Color.Transparent;

			// Indeterminate matches checked: accent fill, no border, white mark.
			CheckBoxColors.IndeterminateColors.Background                    = Color.FromArgb(36, 110, 124);
			// Alpha 0 border.
			CheckBoxColors.IndeterminateColors.Border                        = Color.Transparent;
			// White mark.
			CheckBoxColors.IndeterminateColors.Checkmark                     = Color.FromArgb(255, 255, 255);

			// Pressed indeterminate is identical to plain indeterminate.
			CheckBoxColors.IndeterminatePressedColors.Background             = Color.FromArgb(36, 110, 124);
			// Alpha 0 border.
			CheckBoxColors.IndeterminatePressedColors.Border                 = Color.Transparent;
			// White mark.
			CheckBoxColors.IndeterminatePressedColors.Checkmark              = Color.FromArgb(255, 255, 255);

			// Indeterminate hover darkens to (27, 86, 98), whereas checked hover lightens to (49,
			// 119, 132).
			CheckBoxColors.IndeterminateHoverColors.Background               = Color.FromArgb(27, 86, 98);
			// Alpha 0 border.
			CheckBoxColors.IndeterminateHoverColors.Border                   = Color.Transparent;
			// White mark.
			CheckBoxColors.IndeterminateHoverColors.Checkmark                = Color.FromArgb(255, 255, 255);

			// Same values as disabled checked.
			CheckBoxColors.IndeterminateDisabledColors.Background            = Color.FromArgb(237, 237, 237);
			// Gray border.
			CheckBoxColors.IndeterminateDisabledColors.Border                = Color.FromArgb(219, 219, 219);
			// Gray mark.
			CheckBoxColors.IndeterminateDisabledColors.Checkmark             = Color.FromArgb(188, 188, 188);

			// The Override set swaps the teal accent for a purple (156, 6, 220), with hover at
			// (105, 1, 149) and a pale (239, 199, 255) unchecked fill.
			CheckBoxColors.CheckedOverrideColors.Background                  = Color.FromArgb(156, 6, 220);
			// Alpha 0 border.
			CheckBoxColors.CheckedOverrideColors.Border                      = Color.Transparent;
			// White checkmark.
			CheckBoxColors.CheckedOverrideColors.Checkmark                   = Color.FromArgb(255, 255, 255);

			// Pressed override matches the override checked state.
			CheckBoxColors.CheckedPressedOverrideColors.Background           = Color.FromArgb(156, 6, 220);
			// Alpha 0 border.
			CheckBoxColors.CheckedPressedOverrideColors.Border               = Color.Transparent;
			// White checkmark.
			CheckBoxColors.CheckedPressedOverrideColors.Checkmark            = Color.FromArgb(255, 255, 255);

			// Override hover darkens to (105, 1, 149).
			CheckBoxColors.CheckedHoverOverrideColors.Background             = Color.FromArgb(105, 1, 149);
			// Alpha 0 border.
			CheckBoxColors.CheckedHoverOverrideColors.Border                 = Color.Transparent;
			// White checkmark.
			CheckBoxColors.CheckedHoverOverrideColors.Checkmark              = Color.FromArgb(255, 255, 255);

			// Disabled override states repeat the plain disabled values exactly, so override has
			// no visible effect once a box is disabled.
			CheckBoxColors.CheckedDisabledOverrideColors.Background          = Color.FromArgb(237, 237, 237);
			// Gray border.
			CheckBoxColors.CheckedDisabledOverrideColors.Border              = Color.FromArgb(219, 219, 219);
			// Gray checkmark.
			CheckBoxColors.CheckedDisabledOverrideColors.Checkmark           = Color.FromArgb(188, 188, 188);

			// Unchecked override: pale purple fill with a purple border.
			CheckBoxColors.UncheckedOverrideColors.Background                = Color.FromArgb(239, 199, 255);
			// Border in the override purple.
			CheckBoxColors.UncheckedOverrideColors.Border                    = Color.FromArgb(156, 6, 220);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedOverrideColors.Checkmark                 = Color.Transparent;

			// Pressed matches unchecked override.
			CheckBoxColors.UncheckedPressedOverrideColors.Background         = Color.FromArgb(239, 199, 255);
			// Purple border.
			CheckBoxColors.UncheckedPressedOverrideColors.Border             = Color.FromArgb(156, 6, 220);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedPressedOverrideColors.Checkmark          = Color.Transparent;

			// Hover darkens only the border, to (105, 1, 149).
			CheckBoxColors.UncheckedHoverOverrideColors.Background           = Color.FromArgb(239, 199, 255);
			// Darker purple border.
			CheckBoxColors.UncheckedHoverOverrideColors.Border               = Color.FromArgb(105, 1, 149);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedHoverOverrideColors.Checkmark            = Color.Transparent;

			// Same as plain disabled unchecked.
			CheckBoxColors.UncheckedDisabledOverrideColors.Background        = Color.FromArgb(237, 237, 237);
			// Gray border.
			CheckBoxColors.UncheckedDisabledOverrideColors.Border            = Color.FromArgb(219, 219, 219);
			// Alpha 0 checkmark.
			CheckBoxColors.UncheckedDisabledOverrideColors.Checkmark         = Color.Transparent;

			// Indeterminate override matches checked override.
			CheckBoxColors.IndeterminateOverrideColors.Background            = Color.FromArgb(156, 6, 220);
			// Alpha 0 border.
			CheckBoxColors.IndeterminateOverrideColors.Border                = Color.Transparent;
			// White mark.
			CheckBoxColors.IndeterminateOverrideColors.Checkmark             = Color.FromArgb(255, 255, 255);

			// Pressed matches indeterminate override.
			CheckBoxColors.IndeterminatePressedOverrideColors.Background     = Color.FromArgb(156, 6, 220);
			// Alpha 0 border.
			CheckBoxColors.IndeterminatePressedOverrideColors.Border         = Color.Transparent;
			// White mark.
			CheckBoxColors.IndeterminatePressedOverrideColors.Checkmark      = Color.FromArgb(255, 255, 255);

			// Hover darkens to (105, 1, 149), as for checked override.
			CheckBoxColors.IndeterminateHoverOverrideColors.Background       = Color.FromArgb(105, 1, 149);
			// Alpha 0 border.
			CheckBoxColors.IndeterminateHoverOverrideColors.Border           = Color.Transparent;
			// White mark.
			CheckBoxColors.IndeterminateHoverOverrideColors.Checkmark        = Color.FromArgb(255, 255, 255);

			// Same as plain disabled indeterminate.
			CheckBoxColors.IndeterminateDisabledOverrideColors.Background    = Color.FromArgb(237, 237, 237);
			// Gray border.
			CheckBoxColors.IndeterminateDisabledOverrideColors.Border        = Color.FromArgb(219, 219, 219);
			// Last checkbox write; the ToggleColors call just below receives CheckBoxColors only
			// after every value in this region is set.
			CheckBoxColors.IndeterminateDisabledOverrideColors.Checkmark     = Color.FromArgb(188, 188, 188);

			#endregion

			// toggle
			ToggleColors = new CustomToggleColors();
			((CustomToggleColors)ToggleColors).ReadFromCheckBoxColors(CheckBoxColors);

			// form vertical/horizontal splitter lines
			ShowMainFormVerticalSplitterLines         = true;
			// Both splitter line flags are turned on.
			ShowMainFormHorizontalTopLine             = true;

			// group headers
			GroupHeaderBackground                     = Color.FromArgb(32, 48, 57);
			// Group headers: primary text on (32, 48, 57).
			GroupHeaderForeground                     = Color.FromArgb(242, 244, 248);

			// initial account header
			WizardHeaderBackground                    = Color.FromArgb(18, 27, 33);
			// Same darkest surface as FormBackground, with near-white text.
			WizardHeaderForeground                    = Color.FromArgb(242, 244, 248);

			// treeviews
			TreeViewColors = new CustomTreeViewColors {
				FirstLevelForeground              = Color.FromArgb(162, 221, 230),
				Foreground                        = Color.FromArgb(242, 244, 248),
				Background                        = Color.FromArgb(26, 39, 46),

				SelectedInactiveItemForeground    = Color.FromArgb(242, 244, 248),
				SelectedItemForeground            = Color.FromArgb(242, 244, 248),

				SelectedItemBackgroundStart       = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundEnd         = Color.FromArgb(36, 110, 124),
				SelectedItemBorder                = Color.FromArgb(108, 190, 207),
				SelectedInactiveItemBackgroundStart = Color.FromArgb(37, 55, 66),
				SelectedInactiveItemBackgroundEnd   = Color.FromArgb(37, 55, 66),
				SelectedInactiveItemBorder        = Color.Transparent,

				UseRoundedCornersForSelection     = true,

				NodeShowMoreForeground            = Color.FromArgb(162, 221, 230),
				UnselectableNodeForeground        = Color.FromArgb(109, 109, 109),

				ItemImageColor                       = Color.FromArgb(120, 166, 180),
				SelectedItemImageColor               = Color.FromArgb(217, 241, 245),
				SelectedInactiveItemImageColor       = Color.FromArgb(136, 154, 165)
			};

			// main form treeview
			MainFormTreeViewColors = new CustomTreeViewColors {
				FirstLevelForeground              = Color.FromArgb(162, 221, 230),
				Foreground                        = Color.FromArgb(242, 244, 248),
				Background                        = Color.FromArgb(18, 27, 33),

				SelectedInactiveItemForeground    = Color.FromArgb(242, 244, 248),
				SelectedItemForeground            = Color.FromArgb(242, 244, 248),

				SelectedItemBackgroundStart       = Color.FromArgb(36, 110, 124),
				SelectedItemBackgroundEnd         = Color.FromArgb(36, 110, 124),
				SelectedItemBorder                = Color.FromArgb(108, 190, 207),
				SelectedInactiveItemBackgroundStart = Color.FromArgb(37, 55, 66),
				SelectedInactiveItemBackgroundEnd   = Color.FromArgb(37, 55, 66),
				SelectedInactiveItemBorder        = Color.Transparent,

				UseRoundedCornersForSelection     = true,

				NodeShowMoreForeground            = Color.FromArgb(162, 221, 230),
				UnselectableNodeForeground        = Color.FromArgb(109, 109, 109),

				ItemImageColor                       = Color.FromArgb(120, 166, 180),
				SelectedItemImageColor               = Color.FromArgb(217, 241, 245),
				SelectedInactiveItemImageColor       = Color.FromArgb(136, 154, 165)
			};

			// attachments
			AttachmentCornerRadius = 100;
			// Attachments sit on the darkest surface (18, 27, 33); the MessageDetail attachment
			// entries below repeat these same values, and both corner radii are 100, as is
			// CategoryCornerRadius.
			AttachmentBackground = Color.FromArgb(18, 27, 33);
			// (49, 74, 88) border, the same as DarkLine.
			AttachmentBorder = Color.FromArgb(49, 74, 88);
			// Selection lightens the border to (153, 169, 178).
			AttachmentSelectedBorder = Color.FromArgb(153, 169, 178);
			// Same selected background (44, 120, 134) as a selected contact token.
			AttachmentSelectedBackground = Color.FromArgb(44, 120, 134);
			// Inactive arrows in the dimmer (122, 143, 155).
			AttachmentsInactiveArrows = Color.FromArgb(122, 143, 155);
			// Near-white text.
			AttachmentText = Color.FromArgb(242, 244, 248);
			// Text colour does not change on selection.
			AttachmentSelectedText = Color.FromArgb(242, 244, 248);

			// message detail attachments
			MessageDetailAttachmentCornerRadius = 100;
			// Same border as the plain attachment border.
			MessageDetailAttachmentBorder = Color.FromArgb(49, 74, 88);
			// Same selected border as plain attachments.
			MessageDetailAttachmentSelectedBorder = Color.FromArgb(153, 169, 178);
			// Same selected background as plain attachments.
			MessageDetailAttachmentSelectedBackground = Color.FromArgb(44, 120, 134);
			// Near-white text.
			MessageDetailAttachmentText = Color.FromArgb(242, 244, 248);
			// Unchanged when selected.
			MessageDetailAttachmentSelectedText = Color.FromArgb(242, 244, 248);
			// Same (18, 27, 33) as AttachmentBackground, completing a set identical to the plain
			// attachment values.
			MessageDetailAttachmentBackground = Color.FromArgb(18, 27, 33);

			// category colors
			CategoryCornerRadius = 100;

			// notification window
			NotificationWindowHeaderIconColor       = Color.FromArgb(153, 169, 178);
			// Header icons brighten from (153, 169, 178) to near-white on hover.
			NotificationWindowHeaderIconOverColor   = Color.FromArgb(242, 244, 248);
			// Near-white header text.
			NotificationWindowHeaderForeground      = Color.FromArgb(242, 244, 248);
			// Near-white body text.
			NotificationWindowForeground            = Color.FromArgb(242, 244, 248);
			// Secondary gray text (167, 180, 188).
			NotificationWindowGrayText              = Color.FromArgb(167, 180, 188);

			// Body start and end are equal, so the body fill is flat whatever gradient angle
			// applies.
			NotificationWindowBackgroundStart       = Color.FromArgb(26, 39, 46);
			// Same as the start colour.
			NotificationWindowBackgroundEnd         = Color.FromArgb(26, 39, 46);
			// The header is one step darker than the body, at (18, 27, 33).
			NotificationWindowHeaderStart           = Color.FromArgb(18, 27, 33);
			// Same as the header start.
			NotificationWindowHeaderEnd             = Color.FromArgb(18, 27, 33);

			// Alpha 0 header border.
			NotificationWindowHeaderBorder          = Color.Transparent;
			// Outer border (39, 58, 69).
			NotificationWindowBorder                = Color.FromArgb(39, 58, 69);

			// new notification window settings
			NotificationWindowBackgroundGradientAngle = 0;
			// Rounded corners for notification windows.
			NotificationWindowUseRoundedCorners     = true;

			// count colors
			UnreadCountBackground          = Color.Transparent;
			// Both count backgrounds and, below, both outlines are alpha 0, so counts get their
			// colour only from the foreground values.
			UnreadCountWarningBackground   = Color.Transparent;

			// Normal unread counts in (162, 221, 230).
			UnreadCountForeground          = Color.FromArgb(162, 221, 230);
			// Warning counts in (240, 85, 93), the same red-leaning shade used for recent counts,
			// the current time line and the chat new-message separator.
			UnreadCountWarningForeground   = Color.FromArgb(240, 85, 93);

			// Alpha 0 outline.
			UnreadCountOutline             = Color.Transparent;
			// Alpha 0 outline.
			UnreadCountWarningOutline      = Color.Transparent;

			// Account warning in an orange (245, 166, 35).
			AccountWarning                 = Color.FromArgb(245, 166, 35);
			// Hover lightens it to (247, 184, 74).
			AccountWarningHover            = Color.FromArgb(247, 184, 74);

			// Recent counts share (240, 85, 93) with unread warnings.
			RecentCountForeground          = Color.FromArgb(240, 85, 93);
			// Alpha 0 background.
			RecentCountBackground          = Color.Transparent;
			// Alpha 0 outline.
			RecentCountOutline             = Color.Transparent;

			// Recent dot uses the same (240, 85, 93).
			RecentDotBackground            = Color.FromArgb(240, 85, 93);
			// Alpha 0 outline.
			RecentDotOutline               = Color.Transparent;
			// Radius 100, the same value given to the category tab dots.
			RecentDotCornerRadius          = 100;

			// category tab colors
			CategoryTabRecentCountBadgeForeground = Color.FromArgb(240, 85, 93);
			// Tab badges: recent counts in (240, 85, 93), unread counts in near-white.
			CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 244, 248);
			// Both badge backgrounds are (43, 64, 77).
			CategoryTabRecentCountBadgeBackground = Color.FromArgb(43, 64, 77);
			// Same as the recent badge background.
			CategoryTabUnreadCountBadgeBackground = Color.FromArgb(43, 64, 77);
			// Alpha 0 outline.
			CategoryTabRecentCountBadgeOutline    = Color.Transparent;
			// Alpha 0 outline.
			CategoryTabUnreadCountBadgeOutline    = Color.Transparent;

			// Both badge kinds use radius 4.
			CategoryTabRecentCountBadgeCornerRadius       = 4;
			// Same as the recent badge radius.
			CategoryTabUnreadCountBadgeCornerRadius       = 4;
			// Both badges use an offset value of 50.
			CategoryTabRecentCountBadgeVerticalOffsetPercentage = 50;
			// Same offset as the recent badge.
			CategoryTabUnreadCountBadgeVerticalOffsetPercentage = 50;
			// One font size value, 80, shared by both badge kinds.
			CategoryTabCountBadgeFontSizePercentage       = 80;

			// Recent dots in (240, 85, 93), unread dots in the main accent.
			CategoryTabRecentDotBackground                = Color.FromArgb(240, 85, 93);
			// Main accent (36, 110, 124).
			CategoryTabUnreadDotBackground                = Color.FromArgb(36, 110, 124);
			// Alpha 0 outline.
			CategoryTabRecentDotOutline                   = Color.Transparent;
			// Alpha 0 outline.
			CategoryTabUnreadDotOutline                   = Color.Transparent;
			// Both dot radii are 100.
			CategoryTabRecentDotCornerRadius              = 100;
			// Same as the recent dot radius.
			CategoryTabUnreadDotCornerRadius              = 100;
			// One diameter, 5, shared by both dot kinds.
			CategoryTabDotDiameter                        = 5;
			// Both dots use offset 50, like the badges.
			CategoryTabRecentDotVerticalOffsetPercentage  = 50;
			// Same as the recent dot offset.
			CategoryTabUnreadDotVerticalOffsetPercentage  = 50;

			// widget colors
			WidgetHeaderStart                  = Color.FromArgb(14, 20, 24);
			// Header, body and border all hold (14, 20, 24), so the widget draws as one block with
			// no colour edge between header and body.
			WidgetHeaderEnd                    = Color.FromArgb(14, 20, 24);
			// Near-white (216, 222, 226) header font colour.
			WidgetHeaderFontColorDark          = Color.FromArgb(216, 222, 226);
			// Holds (14, 20, 24), equal to the header fill.
			WidgetHeaderFontColorLight         = Color.FromArgb(14, 20, 24);
			// Same as the header.
			WidgetBackgroundStart              = Color.FromArgb(14, 20, 24);
			// Same as the header.
			WidgetBackgroundEnd                = Color.FromArgb(14, 20, 24);
			// Same as the fill.
			WidgetBorder                       = Color.FromArgb(14, 20, 24);

			// calendar colors
			CalendarColors = new CustomCalendarColors {
				AllDayBackground              = Color.FromArgb(26, 39, 46),

				HeaderBackgroundStart         = Color.FromArgb(18, 27, 33),
				HeaderBackgroundEnd           = Color.FromArgb(18, 27, 33),
				TodayHeaderBackgroundStart    = Color.FromArgb(37, 55, 66),
				TodayHeaderBackgroundEnd      = Color.FromArgb(37, 55, 66),

				HoursBackground               = Color.FromArgb(26, 39, 46),
				MainNavigationBackground      = Color.FromArgb(26, 39, 46),
				MainNavigationForeground      = Color.FromArgb(242, 244, 248),

				HeaderFontColor               = Color.FromArgb(242, 244, 248),
				TodayHeaderFontColor          = Color.FromArgb(242, 244, 248),
				SubheaderBackground           = Color.FromArgb(22, 33, 39),
				Background                    = Color.FromArgb(22, 33, 39),
				WorkingHoursBackground        = Color.FromArgb(22, 33, 39),
				NonWorkingHoursBackground     = Color.FromArgb(18, 27, 33),
				AllDayFontColor               = Color.FromArgb(242, 244, 248),
				HoursFontColor                = Color.FromArgb(242, 244, 248),
				SelectedDayBackground         = Color.FromArgb(36, 110, 124),

				GridStrongLine                = Color.FromArgb(39, 58, 69),
				GridLightLine                 = Color.FromArgb(32, 48, 57),
				GridVeryLightLine             = Color.FromArgb(39, 58, 69),
				GridDarkLine                  = Color.FromArgb(39, 58, 69),

				MonthViewHeaderWeekNumbersColor = Color.FromArgb(101, 122, 134),
				MonthViewTodayBorder          = Color.FromArgb(108, 190, 207),
				MonthViewDayHeaderFontColor   = Color.FromArgb(242, 244, 248),
				MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
				MonthViewDayHeaderStart       = Color.Transparent,
				MonthViewDayHeaderEnd         = Color.Transparent,
				EvenMonthBackground           = Color.FromArgb(26, 39, 46),

				HeaderBorder                  = Color.FromArgb(56, 83, 99),

				CurrentTimeLine               = Color.FromArgb(240, 85, 93),
				SelectedEventBorder           = Color.FromArgb(242, 244, 248),

				InvitationBorder              = Color.FromArgb(14, 20, 24),
				RenderEventInvitationsBorders = true,
				RenderEventBorders            = true,

				HeaderTodayCircleFontColor    = Color.FromArgb(255, 255, 255),
				HeaderTodayCircleColor        = Color.FromArgb(36, 110, 124),

				TodayLinkColor                = Color.FromArgb(162, 221, 230),
				MoreEventsLinkColor           = Color.FromArgb(162, 221, 230),

				UseTransparencyForUnselectedEvents = false,
				UseLinearGradientsForEvents   = false,

				AllAttendeesFreebusyBackground = Color.FromArgb(17, 25, 30),
				AllAttendeesFreebusyFontColor  = Color.FromArgb(242, 244, 248)
			};

			// sidebar calendar colors
			SidebarCalendarColors = new CustomCalendarColors {
				AllDayBackground              = Color.FromArgb(26, 39, 46),

				HeaderBackgroundStart         = Color.FromArgb(18, 27, 33),
				HeaderBackgroundEnd           = Color.FromArgb(18, 27, 33),
				TodayHeaderBackgroundStart    = Color.FromArgb(37, 55, 66),
				TodayHeaderBackgroundEnd      = Color.FromArgb(37, 55, 66),

				HoursBackground               = Color.FromArgb(26, 39, 46),
				MainNavigationBackground      = Color.FromArgb(26, 39, 46),
				MainNavigationForeground      = Color.FromArgb(242, 244, 248),

				HeaderFontColor               = Color.FromArgb(242, 244, 248),
				TodayHeaderFontColor          = Color.FromArgb(242, 244, 248),
				SubheaderBackground           = Color.FromArgb(22, 33, 39),
				Background                    = Color.FromArgb(22, 33, 39),
				WorkingHoursBackground        = Color.FromArgb(22, 33, 39),
				NonWorkingHoursBackground     = Color.FromArgb(18, 27, 33),
				AllDayFontColor               = Color.FromArgb(242, 244, 248),
				HoursFontColor                = Color.FromArgb(242, 244, 248),
				SelectedDayBackground         = Color.FromArgb(36, 110, 124),

				GridStrongLine                = Color.FromArgb(39, 58, 69),
				GridLightLine                 = Color.FromArgb(32, 48, 57),
				GridVeryLightLine             = Color.FromArgb(39, 58, 69),
				GridDarkLine                  = Color.FromArgb(39, 58, 69),

				MonthViewHeaderWeekNumbersColor = Color.FromArgb(101, 122, 134),
				MonthViewTodayBorder          = Color.FromArgb(108, 190, 207),
				MonthViewDayHeaderFontColor   = Color.FromArgb(242, 244, 248),
				MonthViewDayHeaderEvenFontColor = Color.FromArgb(242, 244, 248),
				MonthViewDayHeaderStart       = Color.Transparent,
				MonthViewDayHeaderEnd         = Color.Transparent,
				EvenMonthBackground           = Color.FromArgb(26, 39, 46),

				HeaderBorder                  = Color.FromArgb(56, 83, 99),

				CurrentTimeLine               = Color.FromArgb(240, 85, 93),
				SelectedEventBorder           = Color.FromArgb(242, 244, 248),

				InvitationBorder              = Color.FromArgb(14, 20, 24),
				RenderEventInvitationsBorders = true,
				RenderEventBorders            = true,

				HeaderTodayCircleFontColor    = Color.FromArgb(255, 255, 255),
				HeaderTodayCircleColor        = Color.FromArgb(36, 110, 124),

				TodayLinkColor                = Color.FromArgb(162, 221, 230),
				MoreEventsLinkColor           = Color.FromArgb(162, 221, 230),

				UseTransparencyForUnselectedEvents = false,
				UseLinearGradientsForEvents   = false,

				AllAttendeesFreebusyBackground = Color.FromArgb(17, 25, 30),
				AllAttendeesFreebusyFontColor  = Color.FromArgb(242, 244, 248)
			};

			// date time picker calendar colors
			DateTimePickerCalendarColors = new CustomMonthCalendarColors {
				Arrow              = Color.FromArgb(181, 192, 199),
				Background         = Color.FromArgb(26, 39, 46),
				Foreground         = Color.FromArgb(242, 244, 248),

				HeaderForeground   = Color.FromArgb(242, 244, 248),
				HigherViewHeaderForeground = Color.FromArgb(162, 221, 230),
				HoverBackground    = Color.FromArgb(36, 110, 124),
				InactiveForeground = Color.FromArgb(181, 192, 199),
				SelectionBackground = Color.FromArgb(39, 58, 69),
				SelectionBorder    = Color.FromArgb(39, 58, 69),
				SelectionForeground = Color.FromArgb(242, 244, 248),
				TodayBackground    = Color.FromArgb(36, 110, 124),
				TodayForeground    = Color.FromArgb(255, 255, 255),
				TodayLinkForeground = Color.FromArgb(162, 221, 230)
			};

			// sidebar date selector
			SidebarDateSelectorColors = new CustomMonthCalendarColors {
				Arrow              = Color.FromArgb(181, 192, 199),
				Background         = Color.FromArgb(18, 27, 33),
				Foreground         = Color.FromArgb(242, 244, 248),

				HeaderForeground   = Color.FromArgb(181, 192, 199),

				HigherViewHeaderForeground = Color.FromArgb(162, 221, 230),
				HoverBackground    = Color.FromArgb(36, 110, 124),
				InactiveForeground = Color.FromArgb(181, 192, 199),
				SelectionBackground = Color.FromArgb(39, 58, 69),
				SelectionBorder    = Color.FromArgb(39, 58, 69),
				SelectionForeground = Color.FromArgb(242, 244, 248),

				TodayBackground    = Color.FromArgb(36, 110, 124),
				TodayForeground    = Color.FromArgb(255, 255, 255),
				TodayLinkForeground = Color.FromArgb(162, 221, 230)
			};

			// Matches HeaderBackgroundStart and End in both calendar colour objects above; those
			// two objects hold identical values in separate instances, so either can be edited
			// alone.
			CalendarTasksHeaderBackground             = Color.FromArgb(18, 27, 33);
			// Same (240, 85, 93) as CurrentTimeLine in the calendar objects.
			CalendarTasksDraggedTaskPointer           = Color.FromArgb(240, 85, 93);

			// Near-white date selector text.
			DateSelectorForeground                    = Color.FromArgb(242, 244, 248);

			// date/week selector in the sidebar
			DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(49, 74, 88);
			// DateTimePickerCalendarColors and SidebarDateSelectorColors differ only in
			// Background, (26, 39, 46) versus (18, 27, 33), and HeaderForeground, near-white
			// versus (181, 192, 199). The selector week numbers here use (153, 169, 178).
			DateSelectorWeekNumbers                             = Color.FromArgb(153, 169, 178);
			// Same (181, 192, 199) as InactiveForeground in both month calendar objects.
			DateSelectorInactiveForeground                      = Color.FromArgb(181, 192, 199);
			// Border, start and end all (39, 58, 69), matching SelectionBackground and
			// SelectionBorder in the month calendar objects, so the selection is a flat fill with
			// a border of the same shade.
			DateSelectorSelectionBorder                         = Color.FromArgb(39, 58, 69);
			// Same as the selection border.
			DateSelectorSelectionBackgroundStart                = Color.FromArgb(39, 58, 69);
			// Same as the selection border.
			DateSelectorSelectionBackgroundEnd                  = Color.FromArgb(39, 58, 69);

			// Rounded corners on the date selector.
			UseRoundedCornersForDateSelector          = true;

			// cards
			BusinessCardsColors = new CustomItemCardsColors {
				CardsForeground                   = Color.FromArgb(242, 244, 248),

				CardsBorder                       = Color.FromArgb(49, 74, 88),
				CardsSelectedBorder               = Color.FromArgb(108, 190, 207),
				CardsSelectedBackground           = Color.FromArgb(36, 110, 124),
				CardsSelectedInactiveBackground   = Color.FromArgb(37, 55, 66),
				Background                        = Color.FromArgb(26, 39, 46),
				CardsBackground                   = Color.FromArgb(26, 39, 46),
				CardsHorizontalLine               = Color.Transparent
			};
			// Identical in every value to BusinessCardsColors but a separate object, so editing
			// one leaves the other unchanged.
			AttachmentCardsColors = new CustomItemCardsColors {
				CardsForeground                   = Color.FromArgb(242, 244, 248),

				CardsBorder                       = Color.FromArgb(49, 74, 88),
				CardsSelectedBorder               = Color.FromArgb(108, 190, 207),
				CardsSelectedBackground           = Color.FromArgb(36, 110, 124),
				CardsSelectedInactiveBackground   = Color.FromArgb(37, 55, 66),
				Background                        = Color.FromArgb(26, 39, 46),
				CardsBackground                   = Color.FromArgb(26, 39, 46),
				CardsHorizontalLine               = Color.Transparent
			};
			// Differs from BusinessCardsColors only in CardsBorder, which is alpha 0 here.
			CardsColors = new CustomItemCardsColors {
				CardsForeground                   = Color.FromArgb(242, 244, 248),

				CardsBorder                       = Color.Transparent,
				CardsSelectedBorder               = Color.FromArgb(108, 190, 207),
				CardsSelectedBackground           = Color.FromArgb(36, 110, 124),
				CardsSelectedInactiveBackground   = Color.FromArgb(37, 55, 66),
				Background                        = Color.FromArgb(26, 39, 46),
				CardsBackground                   = Color.FromArgb(26, 39, 46),
				CardsHorizontalLine               = Color.Transparent
			};
			// Wizard cards sit on a (37, 55, 66) background with alpha 0 card fills, so each card
			// shows the background colour until selected.
			WizardCardsColors = new CustomItemCardsColors {
				CardsForeground                   = Color.FromArgb(242, 244, 248),

				CardsBorder                       = Color.Transparent,
				CardsSelectedBorder               = Color.FromArgb(108, 190, 207),
				CardsSelectedBackground           = Color.FromArgb(36, 110, 124),
				CardsSelectedInactiveBackground   = Color.FromArgb(37, 55, 66),
				Background                        = Color.FromArgb(37, 55, 66),
				CardsBackground                   = Color.Transparent,
				CardsHorizontalLine               = Color.Transparent
			};

			// contacts selector
			ContactsSelectorItemBackground            = Color.FromArgb(14, 20, 24);
			// Contacts selector items in (136, 154, 165) on (14, 20, 24).
			ContactsSelectorItemForeground            = Color.FromArgb(136, 154, 165);
			// Same foreground as the items.
			ContactsSelectorForeground                = Color.FromArgb(136, 154, 165);
			// Alpha 0 background.
			ContactsSelectorBackground                = Color.Transparent;

			// progress bar
			ProgressBarInfiniteProgress               = Color.FromArgb(108, 190, 207);
			// Infinite progress draws the accent on the darkest shade.
			ProgressBarInfiniteProgressBackground     = Color.FromArgb(14, 20, 24);
			// Determinate progress uses the same accent.
			ProgressBarProgress                       = Color.FromArgb(108, 190, 207);
			// On (37, 55, 66), lighter than the infinite-progress track.
			ProgressBarBackground                     = Color.FromArgb(37, 55, 66);

			// spinning wheel
			SpinningWheelForeground                   = Color.FromArgb(108, 190, 207);

			// scrollbar
			UseSystemScrollbar                        = false;
			// Thumb in the border shade (56, 83, 99).
			ScrollbarThumb                            = Color.FromArgb(56, 83, 99);
			// Hover lightens it to (91, 110, 121).
			ScrollbarThumbHover                       = Color.FromArgb(91, 110, 121);

			// slider colors
			SliderThumb                               = Color.FromArgb(242, 244, 248);
			// Bar background in (91, 110, 121), the same as the scrollbar hover.
			SliderBarBackground                       = Color.FromArgb(91, 110, 121);
			// Filled part of the bar in the lighter accent.
			SliderBar                                 = Color.FromArgb(108, 190, 207);

			// main form tab colors
			TabPageForeColor                          = Color.FromArgb(242, 244, 248);
			// Tab pages sit on (26, 39, 46).
			TabPageBackColor                          = Color.FromArgb(26, 39, 46);

			// Every tab state uses white text on an alpha 0 back, so only the accent underline
			// marks the current tab. SidebarTabColors repeats the same values, including TabSpace
			// 6, in a separate object.
			TabColors = new CustomTabColors {
				TabForeColor                          = Color.FromArgb(255, 255, 255),
				TabBackColor                          = Color.Transparent,
				TabInactiveForeColor                  = Color.FromArgb(255, 255, 255),
				TabInactiveBackColor                  = Color.Transparent,
				TabHoverForeColor                     = Color.FromArgb(255, 255, 255),
				TabHoverBackColor                     = Color.Transparent,
				TabUnderlineColor                     = Color.FromArgb(108, 190, 207),
				TabBorderColor                        = Color.Transparent,

				TabSpace                              = 6
			};

			// sidebar tab colors
			SidebarTabColors = new CustomTabColors {
				TabForeColor                          = Color.FromArgb(255, 255, 255),
				TabBackColor                          = Color.Transparent,
				TabInactiveForeColor                  = Color.FromArgb(255, 255, 255),
				TabInactiveBackColor                  = Color.Transparent,
				TabHoverForeColor                     = Color.FromArgb(255, 255, 255),
				TabHoverBackColor                     = Color.Transparent,
				TabUnderlineColor                     = Color.FromArgb(108, 190, 207),
				TabBorderColor                        = Color.Transparent,

				TabSpace                              = 6
			};

			// account wizard colors
			AccountWizardBoxHeaderCollapsed           = Color.FromArgb(37, 55, 66);
			// Collapsed and expanded headers and borders and the box background all hold (37, 55,
			// 66), so collapsing or expanding brings no change in colour from these values.
			AccountWizardBoxHeaderExpanded            = Color.FromArgb(37, 55, 66);
			// Same value as the headers.
			AccountWizardBoxBorderCollapsed           = Color.FromArgb(37, 55, 66);
			// Same value.
			AccountWizardBoxBorderExpanded            = Color.FromArgb(37, 55, 66);
			// Same as the headers and borders.
			AccountWizardBoxBackground                = Color.FromArgb(37, 55, 66);
			// Header icons in (136, 154, 165).
			AccountWizardBoxHeaderIconColor           = Color.FromArgb(136, 154, 165);
			// Spacing value 8.
			AccountWizardBoxSpacing                   = 8;

			// popup colors
			PopupBackground                           = Color.FromArgb(43, 64, 77);
			// Near-white popup text on (43, 64, 77), the same shade as the category tab badges.
			PopupText                                 = Color.FromArgb(242, 244, 248);

			// rounded corners
			RoundedCornersRadius                      = 8;

			// The nested blocks have no new, so C# sets properties on the objects already returned
			// by ButtonColors, HighlightedButtonColors and UnderlinedButtonColors; those must be
			// non-null when this runs, or a NullReferenceException follows. ButtonColors uses
			// bordered (32, 48, 57) buttons, HighlightedButtonColors fills with the main accent,
			// and UnderlinedButtonColors keeps every back colour alpha 0 and marks hover, checked
			// and pressed with an accent underline. AIChatSuggestionHoverBackground at the end
			// reads a value from this object.
			ToolStripColors = new CustomToolStripColors
			{
				ButtonColors =
				{
					ButtonDropDownSplitLineColor = Color.FromArgb(49, 74, 88),
					ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
					ButtonDropDownSplitLinePressedColor = Color.FromArgb(162, 221, 230),
					ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
					ButtonDropDownSplitLineDisabledColor = Color.Transparent,

					ButtonInvertDropDownArrow = true,
					ButtonCheckedInvertDropDownArrow = true,
					ButtonPressedInvertDropDownArrow = true,
					ButtonHoverInvertDropDownArrow = true,
					ButtonDisabledInvertDropDownArrow = false,

					ButtonBackColor = Color.FromArgb(32, 48, 57),
					ButtonTextColor = Color.FromArgb(242, 244, 248),
					ButtonHoverBackColor = Color.FromArgb(50, 103, 114),
					ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
					ButtonBorderColor = Color.FromArgb(49, 74, 88),
					ButtonBorderHoverColor = Color.FromArgb(108, 190, 207),
					ButtonBorderPressedColor = Color.FromArgb(108, 190, 207),
					ButtonBorderCheckedColor = Color.FromArgb(108, 190, 207),
					ButtonBorderDisabledColor = Color.FromArgb(91, 110, 121),
					ButtonCheckedBackColor = Color.FromArgb(27, 86, 98),
					ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
					ButtonPressedBackColor = Color.FromArgb(27, 86, 98),
					ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
					ButtonDisabledBackColor = Color.Transparent,
					ButtonDisabledTextColor = Color.FromArgb(91, 110, 121),

					ButtonInvertImage = true,
					ButtonCheckedInvertImage = true,
					ButtonPressedInvertImage = true,
					ButtonHoverInvertImage = true,
					ButtonDisabledInvertImage = false
				},
				HighlightedButtonColors =
				{
					ButtonDropDownSplitLineColor = Color.FromArgb(27, 86, 98),
					ButtonDropDownSplitLineHoverColor = Color.FromArgb(255, 255, 255),
					ButtonDropDownSplitLinePressedColor = Color.FromArgb(27, 86, 98),
					ButtonDropDownSplitLineCheckedColor = Color.FromArgb(255, 255, 255),
					ButtonDropDownSplitLineDisabledColor = Color.Transparent,

					ButtonInvertDropDownArrow = true,
					ButtonCheckedInvertDropDownArrow = true,
					ButtonPressedInvertDropDownArrow = true,
					ButtonHoverInvertDropDownArrow = true,
					ButtonDisabledInvertDropDownArrow = true,

					ButtonBackColor = Color.FromArgb(36, 110, 124),
					ButtonTextColor = Color.FromArgb(242, 244, 248),
					ButtonHoverBackColor = Color.FromArgb(50, 103, 114),
					ButtonHoverTextColor = Color.FromArgb(255, 255, 255),
					ButtonBorderColor = Color.Transparent,
					ButtonBorderHoverColor = Color.Transparent,
					ButtonBorderPressedColor = Color.Transparent,
					ButtonBorderCheckedColor = Color.Transparent,
					ButtonBorderDisabledColor = Color.Transparent,
					ButtonCheckedBackColor = Color.FromArgb(27, 86, 98),
					ButtonCheckedTextColor = Color.FromArgb(255, 255, 255),
					ButtonPressedBackColor = Color.FromArgb(27, 86, 98),
					ButtonPressedTextColor = Color.FromArgb(242, 244, 248),
					ButtonDisabledBackColor = Color.FromArgb(32, 70, 80),
					ButtonDisabledTextColor = Color.FromArgb(91, 110, 121),

					ButtonInvertImage = true,
					ButtonCheckedInvertImage = true,
					ButtonPressedInvertImage = true,
					ButtonHoverInvertImage = true,
					ButtonDisabledInvertImage = false
				},
				UnderlinedButtonColors =
				{
					ButtonUnderline = Color.Transparent,
					ButtonHoverUnderline = Color.FromArgb(108, 190, 207),
					ButtonCheckedUnderline = Color.FromArgb(108, 190, 207),
					ButtonPressedUnderline = Color.FromArgb(108, 190, 207),

					ButtonDropDownSplitLineColor = Color.Transparent,
					ButtonDropDownSplitLineHoverColor = Color.Transparent,
					ButtonDropDownSplitLinePressedColor = Color.Transparent,
					ButtonDropDownSplitLineCheckedColor = Color.Transparent,
					ButtonDropDownSplitLineDisabledColor = Color.Transparent,

					ButtonInvertDropDownArrow = true,
					ButtonCheckedInvertDropDownArrow = true,
					ButtonPressedInvertDropDownArrow = true,
					ButtonHoverInvertDropDownArrow = true,
					ButtonDisabledInvertDropDownArrow = false,

					ButtonBackColor = Color.Transparent,
					ButtonTextColor = Color.FromArgb(242, 244, 248),

					ButtonHoverBackColor = Color.Transparent,
					ButtonHoverTextColor = Color.FromArgb(242, 244, 248),

					ButtonBorderColor = Color.Transparent,
					ButtonBorderHoverColor = Color.Transparent,
					ButtonBorderPressedColor = Color.Transparent,
					ButtonBorderCheckedColor = Color.Transparent,
					ButtonBorderDisabledColor = Color.Transparent,

					ButtonCheckedBackColor = Color.Transparent,
					ButtonCheckedTextColor = Color.FromArgb(242, 244, 248),

					ButtonPressedBackColor = Color.Transparent,
					ButtonPressedTextColor = Color.FromArgb(242, 244, 248),

					ButtonDisabledBackColor = Color.Transparent,
					ButtonDisabledTextColor = Color.FromArgb(91, 110, 121),

					ButtonInvertImage = true,
					ButtonCheckedInvertImage = true,
					ButtonPressedInvertImage = true,
					ButtonHoverInvertImage = true,
					ButtonDisabledInvertImage = false
				},
				SeparatorColor = Color.FromArgb(49, 74, 88)
			};

			// Hover back is a neutral (38, 44, 47), while checked and pressed share (14, 20, 24);
			// pressed text turns accent where checked text is white. Every border and split line
			// is alpha 0.
			SidebarSelectorButtonColors = new CustomUnderlinedButtonColors {
				ButtonUnderline                       = Color.Transparent,
				ButtonHoverUnderline                  = Color.FromArgb(108, 190, 207),
				ButtonCheckedUnderline                = Color.FromArgb(108, 190, 207),
				ButtonPressedUnderline                = Color.FromArgb(108, 190, 207),

				ButtonDropDownSplitLineColor          = Color.Transparent,
				ButtonDropDownSplitLineHoverColor     = Color.Transparent,
				ButtonDropDownSplitLinePressedColor   = Color.Transparent,
				ButtonDropDownSplitLineCheckedColor   = Color.Transparent,
				ButtonDropDownSplitLineDisabledColor  = Color.Transparent,

				ButtonInvertDropDownArrow             = true,
				ButtonCheckedInvertDropDownArrow      = true,
				ButtonPressedInvertDropDownArrow      = true,
				ButtonHoverInvertDropDownArrow        = true,
				ButtonDisabledInvertDropDownArrow     = false,

				ButtonBackColor                       = Color.Transparent,
				ButtonTextColor                       = Color.FromArgb(242, 244, 248),

				ButtonHoverBackColor                  = Color.FromArgb(38, 44, 47),
				ButtonHoverTextColor                  = Color.FromArgb(255, 255, 255),

				ButtonBorderColor                     = Color.Transparent,
				ButtonBorderHoverColor                = Color.Transparent,
				ButtonBorderPressedColor              = Color.Transparent,
				ButtonBorderCheckedColor              = Color.Transparent,
				ButtonBorderDisabledColor             = Color.Transparent,

				ButtonCheckedBackColor                = Color.FromArgb(14, 20, 24),
				ButtonCheckedTextColor                = Color.FromArgb(255, 255, 255),

				ButtonPressedBackColor                = Color.FromArgb(14, 20, 24),
				ButtonPressedTextColor                = Color.FromArgb(108, 190, 207),

				ButtonDisabledBackColor               = Color.Transparent,
				ButtonDisabledTextColor               = Color.FromArgb(91, 110, 121),

				ButtonInvertImage                     = true,
				ButtonCheckedInvertImage              = true,
				ButtonPressedInvertImage              = true,
				ButtonHoverInvertImage                = true,
				ButtonDisabledInvertImage             = false
			};

			// new generic colors
			ButtonColors = new CustomButtonColors {
				ButtonDropDownSplitLineColor          = Color.Transparent,
				ButtonDropDownSplitLineHoverColor     = Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLinePressedColor   = Color.FromArgb(64, 96, 115),
				ButtonDropDownSplitLineCheckedColor   = Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLineDisabledColor  = Color.Transparent,

				ButtonInvertDropDownArrow             = true,
				ButtonCheckedInvertDropDownArrow      = true,
				ButtonPressedInvertDropDownArrow      = true,
				ButtonHoverInvertDropDownArrow        = true,
				ButtonDisabledInvertDropDownArrow     = false,

				ButtonBackColor                       = Color.FromArgb(43, 64, 77),
				ButtonTextColor                       = Color.FromArgb(242, 244, 248),
				ButtonHoverBackColor                  = Color.FromArgb(50, 103, 114),
				ButtonHoverTextColor                  = Color.FromArgb(255, 255, 255),
				ButtonBorderColor                     = Color.FromArgb(56, 83, 99),
				ButtonBorderHoverColor                = Color.Transparent,
				ButtonBorderPressedColor              = Color.Transparent,
				ButtonBorderCheckedColor              = Color.Transparent,
				ButtonBorderDisabledColor             = Color.Transparent,

				ButtonCheckedBackColor                = Color.FromArgb(27, 86, 98),
				ButtonCheckedTextColor                = Color.FromArgb(255, 255, 255),

				ButtonPressedBackColor                = Color.FromArgb(36, 54, 64),
				ButtonPressedTextColor                = Color.FromArgb(242, 244, 248),

				ButtonDisabledBackColor               = Color.FromArgb(32, 48, 57),
				ButtonDisabledTextColor               = Color.FromArgb(91, 110, 121),

				ButtonInvertImage                     = true,
				ButtonCheckedInvertImage              = true,
				ButtonPressedInvertImage              = true,
				ButtonHoverInvertImage                = true,
				ButtonDisabledInvertImage             = false
			};
			// Holds the same values as ToolStripColors.HighlightedButtonColors except
			// ButtonDisabledInvertDropDownArrow, false here and true there. The two are separate
			// objects, so a palette change for highlighted buttons must be made in both.
			HighlightedButtonColors = new CustomButtonColors
			{
				ButtonDropDownSplitLineColor          = Color.FromArgb(27, 86, 98),
				ButtonDropDownSplitLineHoverColor     = Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLinePressedColor   = Color.FromArgb(27, 86, 98),
				ButtonDropDownSplitLineCheckedColor   = Color.FromArgb(255, 255, 255),
				ButtonDropDownSplitLineDisabledColor  = Color.Transparent,

				ButtonInvertDropDownArrow             = true,
				ButtonCheckedInvertDropDownArrow      = true,
				ButtonPressedInvertDropDownArrow      = true,
				ButtonHoverInvertDropDownArrow        = true,
				ButtonDisabledInvertDropDownArrow     = false,

				ButtonBackColor                       = Color.FromArgb(36, 110, 124),
				ButtonTextColor                       = Color.FromArgb(242, 244, 248),
				ButtonHoverBackColor                  = Color.FromArgb(50, 103, 114),
				ButtonHoverTextColor                  = Color.FromArgb(255, 255, 255),
				ButtonBorderColor                     = Color.Transparent,
				ButtonBorderHoverColor                = Color.Transparent,
				ButtonBorderPressedColor              = Color.Transparent,
				ButtonBorderCheckedColor              = Color.Transparent,
				ButtonBorderDisabledColor             = Color.Transparent,

				ButtonCheckedBackColor                = Color.FromArgb(27, 86, 98),
				ButtonCheckedTextColor                = Color.FromArgb(255, 255, 255),

				ButtonPressedBackColor                = Color.FromArgb(27, 86, 98),
				ButtonPressedTextColor                = Color.FromArgb(242, 244, 248),

				ButtonDisabledBackColor               = Color.FromArgb(32, 70, 80),
				ButtonDisabledTextColor               = Color.FromArgb(91, 110, 121),

				ButtonInvertImage                     = true,
				ButtonCheckedInvertImage              = true,
				ButtonPressedInvertImage              = true,
				ButtonHoverInvertImage                = true,
				ButtonDisabledInvertImage             = false
			};

			// CustomButtonBaseColors carries no split-line or drop-down arrow entries.
			// ButtonDisabledInvertImage is true here, unlike every other button group in this
			// constructor. Hover back (54, 113, 124) matches FormCaptionButtonColors.
			OptionSelectorButtonColors = new CustomButtonBaseColors {
				ButtonBackColor                       = Color.Transparent,
				ButtonTextColor                       = Color.FromArgb(242, 244, 248),

				ButtonHoverBackColor                  = Color.FromArgb(54, 113, 124),
				ButtonHoverTextColor                  = Color.FromArgb(255, 255, 255),

				ButtonBorderColor                     = Color.FromArgb(56, 83, 99),
				ButtonBorderHoverColor                = Color.FromArgb(108, 190, 207),
				ButtonBorderPressedColor              = Color.FromArgb(108, 190, 207),
				ButtonBorderCheckedColor              = Color.FromArgb(108, 190, 207),
				ButtonBorderDisabledColor             = Color.Transparent,

				ButtonCheckedBackColor                = Color.FromArgb(32, 97, 110),
				ButtonCheckedTextColor                = Color.FromArgb(255, 255, 255),

				ButtonPressedBackColor                = Color.FromArgb(36, 110, 124),
				ButtonPressedTextColor                = Color.FromArgb(242, 244, 248),

				ButtonDisabledBackColor               = Color.Transparent,
				ButtonDisabledTextColor               = Color.FromArgb(91, 110, 121),

				ButtonInvertImage                     = true,
				ButtonCheckedInvertImage              = true,
				ButtonPressedInvertImage              = true,
				ButtonHoverInvertImage                = true,
				ButtonDisabledInvertImage             = true
			};

			// Pressed and selected items share the main accent back colour and near-white text.
			// The checked item back is a light (235, 235, 235) with MenuItemCheckedInvertImage
			// false, while the other invert flags are true. The renderer built at the end takes
			// this object.
			MenuColors = new MenuColors  {
				MenuBackColor                         = Color.FromArgb(26, 39, 46),
				MenuBorder                            = Color.FromArgb(39, 58, 69),
				MenuItemBorder                        = Color.Transparent,

				MenuItemPressedBackColor              = Color.FromArgb(36, 110, 124),
				MenuItemSelectedBackColor             = Color.FromArgb(36, 110, 124),

				MenuItemTextColor                     = Color.FromArgb(242, 244, 248),
				MenuItemDisabledTextColor             = Color.FromArgb(91, 110, 121),
				MenuItemPressedTextColor              = Color.FromArgb(242, 244, 248),
				MenuItemSelectedTextColor             = Color.FromArgb(242, 244, 248),

				MenuItemCheckedBackColor              = Color.FromArgb(235, 235, 235),
				MenuItemCheckedInvertImage         = false,
				MenuItemInvertImage                = true,
				MenuItemPressedInvertImage         = true,
				MenuItemSelectedInvertImage        = true,
				MenuItemInvertExpandArrow          = true,
				MenuItemPressedInvertExpandArrow   = true,
				MenuItemSelectedInvertExpandArrow  = true,

				SeparatorColor                        = Color.FromArgb(39, 58, 69),
				RoundedCorners                        = Controls.RoundedCorners.Default
			};

			// Same (92, 77, 30) as SelectedItemHighlightColor in all three data grid blocks.
			HighlightColor                            = Color.FromArgb(92, 77, 30);

			// chat colors
			ChatMentionForeColor                      = Color.FromArgb(162, 221, 230);
			// Mentions use the same text and back pair as ChatReactionMe colours; the back also
			// equals TextBoxContactBackground.
			ChatMentionBackColor                      = Color.FromArgb(24, 54, 64);
			// Mentions of the current user switch to a warm (240, 198, 116).
			ChatMentionMeForeColor                    = Color.FromArgb(240, 198, 116);
			// On a warm (58, 50, 32) background.
			ChatMentionMeBackColor                    = Color.FromArgb(58, 50, 32);
			// Other reactions: light gray text.
			ChatReactionForeColor                     = Color.FromArgb(216, 222, 226);
			// On (43, 64, 77).
			ChatReactionBackColor                     = Color.FromArgb(43, 64, 77);
			// Own reactions reuse the mention text colour.
			ChatReactionMeForeColor                   = Color.FromArgb(162, 221, 230);
			// And the mention background.
			ChatReactionMeBackColor                   = Color.FromArgb(24, 54, 64);
			// Thread replies in the light accent text colour.
			ChatThreadReplyForeColor                  = Color.FromArgb(162, 221, 230);
			// Add member icon in the lighter accent.
			ChatAddMemberIconColor                    = Color.FromArgb(108, 190, 207);
			// Same (240, 85, 93) as CurrentTimeLine and the recent counts.
			ChatNewMessageSeparatorColor              = Color.FromArgb(240, 85, 93);
			// Selected messages on (37, 55, 66).
			ChatSelectedMessageBackColor              = Color.FromArgb(37, 55, 66);
			// Near-white selected text.
			ChatSelectedMessageForeColor              = Color.FromArgb(242, 244, 248);
			// Same warm (51, 46, 28) as InformationBarBackground.
			ChatStarredMessageBackColor               = Color.FromArgb(51, 46, 28);
			// Same (37, 55, 66) as ChatDateSeparatorBackground, so the line and the separator fill
			// share one shade.
			ChatDateSeparatorLine                     = Color.FromArgb(37, 55, 66);
			// Tooltip back (17, 25, 30), the same as AllAttendeesFreebusyBackground in the
			// calendars.
			ChatMessageMenuTooltipBackColor           = Color.FromArgb(17, 25, 30);
			// Near-white tooltip text.
			ChatMessageMenuTooltipForeColor           = Color.FromArgb(242, 244, 248);
			// Equal to ChatMessageMenuBackground below, so item hover brings no background change
			// from these values.
			ChatMessageMenuItemHoverBackColor         = Color.FromArgb(32, 48, 57);
			// Radius 8, equal to RoundedCornersRadius.
			ChatMessageSendButtonCornerRadius         = 8;

			// chat thread box colors
			ChatThreadBoxBackColor                    = Color.FromArgb(26, 39, 46);
			// Radius 16, twice RoundedCornersRadius.
			ChatThreadBoxCornerRadius                 = 16;
			// Border (39, 58, 69).
			ChatThreadBoxBorderColor                  = Color.FromArgb(39, 58, 69);

			// chat message menu (hover menu) colors
			ChatMessageMenuBorderColor                = Color.FromArgb(39, 58, 69);
			// Menu fill (32, 48, 57).
			ChatMessageMenuBackground                 = Color.FromArgb(32, 48, 57);
			// Menu text (167, 180, 188).
			ChatMessageMenuForeground                 = Color.FromArgb(167, 180, 188);

			// chat date separator colors
			ChatDateSeparatorBackground               = Color.FromArgb(37, 55, 66);
			// Separator text in (167, 180, 188), the same as the chat menu text.
			ChatDateSeparatorForeground               = Color.FromArgb(167, 180, 188);

			// conversation summary
			ConversationSummaryBorderColor            = Color.FromArgb(194, 198, 206);
			// Near-white subject.
			ConversationSummarySubjectColor           = Color.FromArgb(242, 244, 248);
			// Errors in (141, 146, 164).
			ConversationSummaryErrorColor             = Color.FromArgb(141, 146, 164);

			// Every invert flag is false and the back is alpha 0 with white text; hover switches
			// to a light (235, 235, 235) back with dark (18, 19, 22) text. Checked and pressed
			// keep an alpha 0 back but use the dark text. All five border states share (194, 198,
			// 206), the same as ConversationSummaryBorderColor.
			SummarizeButtonColors = new CustomButtonColors {
				ButtonDropDownSplitLineColor          = Color.Transparent,
				ButtonDropDownSplitLineHoverColor     = Color.Transparent,
				ButtonDropDownSplitLinePressedColor   = Color.Transparent,
				ButtonDropDownSplitLineCheckedColor   = Color.Transparent,
				ButtonDropDownSplitLineDisabledColor  = Color.Transparent,

				ButtonInvertDropDownArrow             = false,
				ButtonCheckedInvertDropDownArrow      = false,
				ButtonPressedInvertDropDownArrow      = false,
				ButtonHoverInvertDropDownArrow        = false,
				ButtonDisabledInvertDropDownArrow     = false,

				ButtonBackColor                       = Color.Transparent,
				ButtonTextColor                       = Color.FromArgb(255, 255, 255),
				ButtonHoverBackColor                  = Color.FromArgb(235, 235, 235),
				ButtonHoverTextColor                  = Color.FromArgb(18, 19, 22),
				ButtonBorderColor                     = Color.FromArgb(194, 198, 206),
				ButtonBorderHoverColor                = Color.FromArgb(194, 198, 206),
				ButtonBorderPressedColor              = Color.FromArgb(194, 198, 206),
				ButtonBorderCheckedColor              = Color.FromArgb(194, 198, 206),
				ButtonBorderDisabledColor             = Color.FromArgb(194, 198, 206),
				ButtonCheckedBackColor                = Color.Transparent,
				ButtonCheckedTextColor                = Color.FromArgb(18, 19, 22),
				ButtonPressedBackColor                = Color.Transparent,
				ButtonPressedTextColor                = Color.FromArgb(18, 19, 22),
				ButtonDisabledBackColor               = Color.Transparent,
				ButtonDisabledTextColor               = Color.FromArgb(130, 131, 134),

				ButtonInvertImage                     = false,
				ButtonCheckedInvertImage              = false,
				ButtonPressedInvertImage              = false,
				ButtonHoverInvertImage                = false,
				ButtonDisabledInvertImage             = false
			};

			// AI Chat
			AIChatSuggestionBackground                = Color.FromArgb(26, 39, 46);
			// Reads the hover back colour through ToolStripColors, which was given (50, 103, 114)
			// above, so this assignment must stay after ToolStripColors is set. Color is a struct,
			// so the value is copied now; later changes to the tool strip colours do not reach
			// this property.
			AIChatSuggestionHoverBackground           = ToolStripColors.ButtonColors.ButtonHoverBackColor;

			// Runs after every colour assignment in this constructor and receives
			// DefaultColorTheme.Instance. Whatever it does works on the finished set of values, so
			// new theme entries belong above this call.
			CheckAllColorsAssigned(DefaultColorTheme.Instance);

			// The renderer takes the MenuColors object assigned above and is created last.
			// Building it before that assignment would hand it whatever MenuColors held at that
			// point.
			renderer = new ThemeToolStripRenderer(MenuColors);
		}
	}
}
