/*
 * Builds a dark colour theme in one constructor. It creates one colour-set object for each UI
 * area, hands each to the matching inherited property, and fills those sets and a long run of
 * inherited scalar properties with fixed values. Data moves one way. Field initializers create the
 * empty sets. The constructor then builds the tool-strip composite from three of them, binds every
 * set to its base property and writes the colours through the protected fields. After that it
 * derives the option-selector colours and the renderer from values it has already written. The
 * last call passes the shared default theme instance to CheckAllColorsAssigned, after every write,
 * so that call sees the finished state. A static Instance keeps one ready-built copy for callers
 * that do not need their own.
 */
using System.Drawing;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;

namespace RenriVel.Common.UI.Themes
{
	/// <summary>
	/// Derives from SerializableColorTheme and adds only protected fields, a constructor and a
	/// static Instance; all theme data lives in inherited properties and in the colour-set objects
	/// created below. The fields are protected, so a derived theme can reach and change the same
	/// objects. A derived constructor always runs after this one has finished, so any change it
	/// makes comes after the closing CheckAllColorsAssigned call and is never seen by it.
	/// </summary>
	public class RalroVanDarkColorTheme : SerializableColorTheme
	{
		/// <summary>
		/// This field has no initializer because its object initializer needs three other instance
		/// fields, and C# forbids a field initializer from reading another instance field. It is
		/// therefore built at the very top of the constructor. That is after the three button-set
		/// fields below have been created, since all field initializers run before any constructor
		/// body.
		/// </summary>
		protected ToolStripColors.CustomToolStripColors _ToolStripColors;
		/// <summary>
		/// Like every field below it, this one is created by its own initializer, so each colour
		/// set already exists, holding only its type's starting values, when the constructor binds
		/// it to a base property. This set and the main-form and sidebar grid sets share one type
		/// but are three separate instances. A value written to one never appears in the others:
		/// this general grid ends with a (19, 19, 20) background, while the main-form grid gets
		/// (28, 30, 31).
		/// </summary>
		protected CustomDataGridColors _DataGridColors = new CustomDataGridColors();
		/// <summary>
		/// This is the header set for the general grid. Its pressed start, middle and end are (66,
		/// 67, 69), while its hovered ones stay at the resting (19, 19, 20). The main-form header
		/// set is the reverse: hover rises to (66, 67, 69) and pressed stays at (19, 19, 20).
		/// </summary>
		protected CustomDataGridHeaderColors _DataGridHeaderColors = new CustomDataGridHeaderColors();
		/// <summary>
		/// This is the main form's grid body set. Its odd rows get (19, 19, 20) on a (28, 30, 31)
		/// background. The general grid has odd rows of (57, 57, 57) on (19, 19, 20), so the
		/// alternate row is darker than the background here and lighter there.
		/// </summary>
		protected CustomDataGridColors _MainFormDataGridColors = new CustomDataGridColors();
		/// <summary>
		/// This is the main-form header set. Its plain font colour is (198, 201, 204), while its
		/// multiline sort and select font colours, hovered or not, are all (242, 242, 242).
		/// Hovering therefore leaves that text unchanged, unlike the general header set, whose
		/// hovered variants turn (127, 169, 206).
		/// </summary>
		protected CustomDataGridHeaderColors _MainFormDataGridHeaderColors = new CustomDataGridHeaderColors();
		/// <summary>
		/// This is the sidebar grid set. Of the three grid sets it is the only one whose
		/// SubItemsBackgroundStart, (66, 67, 69), differs from SubItemsBackgroundEnd, (19, 19, 20).
		/// Its focused group and focused sub-item backgrounds are the dark (19, 19, 20), while its
		/// focused item background is (105, 141, 172).
		/// </summary>
		protected CustomDataGridColors _SidebarDataGridColors = new CustomDataGridColors();
		/// <summary>
		/// This menu set ends up in three places: this field, the inherited MenuColors property and
		/// the argument to the ThemeToolStripRenderer built at the end. Every one of its members is
		/// written before that renderer line, so the renderer is handed the set after this class
		/// has filled it.
		/// </summary>
		protected MenuColors _MenuColors = new MenuColors();
		/// <summary>
		/// This is the general tree-view set. Its SelectedInactiveItemBorder is Color.Transparent,
		/// alpha 0, whereas the main-form tree set gives the same member the opaque (42, 42, 43).
		/// </summary>
		protected CustomTreeViewColors _TreeViewColors = new CustomTreeViewColors();
		/// <summary>
		/// This is the main-form tree-view set, with a (45, 45, 45) background. Apart from this
		/// set, that shade appears only in notification-window values and two sidebar-calendar
		/// members, not among the (28, 30, 31) used for the form and mail backgrounds.
		/// </summary>
		protected CustomTreeViewColors _MainFormTreeViewColors = new CustomTreeViewColors();
		/// <summary>
		/// This is an underlined-button type rather than a plain button type, so it carries four
		/// underline colours alongside the usual state colours. For the sidebar selector only the
		/// checked underline, (105, 141, 172), differs from the (28, 30, 31) resting back; the
		/// resting, hover and pressed underlines all equal that back colour.
		/// </summary>
		protected CustomUnderlinedButtonColors _SidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
		/// <summary>
		/// This is the ordinary button set: (105, 141, 172) at rest, (127, 169, 206) on hover and
		/// (74, 110, 139) when checked or pressed. The highlighted set uses the same three backs,
		/// and the tool-strip highlighted set shares the rest and hover backs. Each occurrence is a
		/// separate literal, so changing a shade means editing every copy.
		/// </summary>
		protected CustomButtonColors _ButtonColors = new CustomButtonColors();
		/// <summary>
		/// This is the caption-button set. Its border values in all five states are
		/// Color.Transparent, and its text is (175, 175, 175) in every state except disabled, which
		/// is (128, 128, 128). The inherited FormCaptionButtonBackgroundPressed, Over and Checked
		/// scalars are assigned their own literals and do not read from this set.
		/// </summary>
		protected CustomButtonColors _FormCaptionButtonColors = new CustomButtonColors();
		/// <summary>
		/// This is the highlighted-button set. When disabled it keeps its text at (242, 242, 242)
		/// on a (28, 30, 31) back. The plain button set instead dims disabled text to (107, 119,
		/// 125) on (68, 71, 74).
		/// </summary>
		protected CustomButtonColors _HighlightedButtonColors = new CustomButtonColors();
		/// <summary>
		/// This tool-strip button set is never assigned to a base property directly. It is reached
		/// only through the composite's ButtonColors member. It rests on Color.Transparent, hovers
		/// at (127, 169, 206) and shows checked as (42, 42, 43).
		/// </summary>
		protected CustomButtonColors _ToolStripButtonColors = new CustomButtonColors();
		/// <summary>
		/// This set is exposed by the tool-strip composite under the member name
		/// HighlightedButtonColors. The class's own inherited HighlightedButtonColors property
		/// holds _HighlightedButtonColors instead. These are two different objects behind the same
		/// member name on different owners, so editing one leaves the other unchanged.
		/// </summary>
		protected CustomButtonColors _ToolStripHighlightedButtonColors = new CustomButtonColors();
		/// <summary>
		/// This set is reached only through the composite's UnderlinedButtonColors member. Nearly
		/// every back, border and split-line value in it is Color.Transparent. The only opaque
		/// values are the text colours, the hover underline (242, 242, 242), the checked and
		/// pressed underlines (74, 110, 139) and the disabled text (55, 90, 116).
		/// </summary>
		protected CustomUnderlinedButtonColors _ToolStripUnderlinedButtonColors = new CustomUnderlinedButtonColors();
		/// <summary>
		/// This is the business-card set. Its CardsHorizontalLine is the light (242, 242, 242). The
		/// plain and attachment card sets give that line their (28, 30, 31) background, and the
		/// wizard set makes it transparent.
		/// </summary>
		protected CustomItemCardsColors _BusinessCardsColors = new CustomItemCardsColors();
		/// <summary>
		/// This is the plain card set. CardsBorder, CardsBackground and
		/// CardsSelectedInactiveBackground all carry (28, 30, 31). An inactive selection therefore
		/// has the same colour as an unselected card, and only active selection, (74, 99, 121),
		/// stands out.
		/// </summary>
		protected CustomItemCardsColors _CardsColors = new CustomItemCardsColors();
		/// <summary>
		/// This is the attachment-card set. Its foreground is the dimmer (166, 168, 171), while the
		/// business and plain card sets use (242, 242, 242) and the wizard set uses Color.White.
		/// </summary>
		protected CustomItemCardsColors _AttachmentCardsColors = new CustomItemCardsColors();
		/// <summary>
		/// This is the wizard-card set. CardsBackground, CardsBorder and CardsHorizontalLine are
		/// Color.Transparent, so only the selected states give a card an opaque border and fill.
		/// Those are (198, 201, 204) for the border and (74, 99, 121) or (19, 19, 20) for the fill.
		/// </summary>
		protected CustomItemCardsColors _WizardCardsColors = new CustomItemCardsColors();
		/// <summary>
		/// This is the main calendar set. Its today circle, today link and more-events link all use
		/// (105, 141, 172), and the circle's text uses (242, 242, 242). The current-time line is
		/// (240, 95, 109), the same literal as UnreadCountWarningForeground and AccountWarning.
		/// </summary>
		protected CustomCalendarColors _CalendarColors = new CustomCalendarColors();
		/// <summary>
		/// This is the sidebar calendar set. Unlike the main calendar set it uses (26, 115, 232)
		/// for the today circle and (97, 173, 255) for both links. It uses Color.White for most
		/// header text, and its month-view day header start and end are Color.Transparent.
		/// </summary>
		protected CustomCalendarColors _SidebarCalendarColors = new CustomCalendarColors();

		/// <summary>
		/// All work happens here in a fixed order. First the tool-strip composite is built, then
		/// every colour set is bound to its inherited property. Next come the scalars and set
		/// contents, then OptionSelectorButtonColors and the renderer are derived from values
		/// already written, and CheckAllColorsAssigned runs last. The middle assignments are
		/// literals that read nothing written earlier, so their order among themselves affects no
		/// value read in this constructor. The three final steps must stay after the writes they
		/// depend on.
		/// </summary>
		public RalroVanDarkColorTheme()
		{
			// The composite is given the three tool-strip button sets while they still hold only
			// their own starting values. The colours are written into those same objects further
			// down, through the fields. The composite reflects them only because it is handed
			// these references; building it first is what lets it be assigned before its contents
			// exist.
			_ToolStripColors = new ToolStripColors.CustomToolStripColors
			{
				ButtonColors = _ToolStripButtonColors,
				HighlightedButtonColors = _ToolStripHighlightedButtonColors,
				UnderlinedButtonColors = _ToolStripUnderlinedButtonColors
			};

			// This binds the composite to the inherited ToolStripColors property. From here on the
			// colour code writes only through the field, for example SeparatorColor near the end.
			// That works because field and property were set to the same object here and nothing
			// in this constructor reassigns either.
			ToolStripColors = _ToolStripColors;
			// Every binding in this run happens before any colour is written, so these lines can
			// be reordered among themselves without changing any value. Colours are then written
			// through the fields rather than the properties, so a binding line that is removed or
			// reassigned would leave its property showing a different object from the one that
			// gets filled.
			ButtonColors = _ButtonColors;
			// The base HighlightedButtonColors receives _HighlightedButtonColors. That is a
			// different object from _ToolStripHighlightedButtonColors, which the composite exposes
			// under the same member name, so the two are filled in separate blocks.
			HighlightedButtonColors = _HighlightedButtonColors;
			// The caption set is bound here. The inherited scalars
			// FormCaptionButtonBackgroundPressed, Over and Checked are set further down to (134,
			// 192, 255), (35, 37, 35) and (35, 37, 35). They are independent of this set's pressed
			// Color.Black and checked (255, 160, 2).
			FormCaptionButtonColors = _FormCaptionButtonColors;
			// The theme binds three grid body sets (general, main form, sidebar) but only two
			// header sets (general and main form); no header set is created for the sidebar grid
			// in this class.
			DataGridColors = _DataGridColors;
			// This is the general grid header. Its border, (66, 67, 69), is lighter than its (19,
			// 19, 20) start, middle and end fills. In the main-form header set the border equals
			// the fills at (19, 19, 20).
			DataGridHeaderColors = _DataGridHeaderColors;
			// This set's SelectedItemHighlightColor, (4, 105, 208), is the same literal as the
			// inherited Link and HighlightColor. The general and sidebar grid sets use (255, 255,
			// 102) for that member instead.
			MainFormDataGridColors = _MainFormDataGridColors;
			// Together with MainFormDataGridColors this makes the second body-and-header pair. The
			// blocks below fill them in the order general body, general header, main-form body,
			// main-form header, sidebar body.
			MainFormDataGridHeaderColors = _MainFormDataGridHeaderColors;
			// The sidebar grid's text-line colours are not members of this set.
			// SidebarGridFirstLineColor, SidebarGridSecondLineColor and SidebarGridTimeColor are
			// inherited scalars, all set to (109, 111, 112).
			SidebarDataGridColors = _SidebarDataGridColors;
			// The sidebar selector's resting text is (143, 146, 148). Hover and checked text rise
			// to (105, 141, 172), pressed text drops to (109, 111, 112) and disabled text is (41,
			// 63, 74).
			SidebarSelectorButtonColors = _SidebarSelectorButtonColors;
			// In the general tree set, first-level nodes use the greyer (143, 146, 148) against
			// (242, 242, 242) for other levels. The main-form tree set uses (198, 201, 204) for
			// its first level.
			TreeViewColors = _TreeViewColors;
			// In the main-form tree set, SelectedInactiveItemForeground and SelectedItemForeground
			// are both (242, 242, 242). Inactive selection therefore differs from active selection
			// only in background, (42, 42, 43) against (74, 99, 121), and in image colour.
			MainFormTreeViewColors = _MainFormTreeViewColors;
			// The four card sets share the type CustomItemCardsColors but are separate instances,
			// so their values are written in four independent blocks and none reads from another.
			BusinessCardsColors = _BusinessCardsColors;
			// The plain card set's CardsSelectedBorder, (198, 201, 204), is the same literal as
			// the wizard card set's. The business and attachment sets use (66, 67, 69) for that
			// member.
			CardsColors = _CardsColors;
			// The inherited Attachment* and MessageDetailAttachment* scalars, such as the corner
			// radii of 100 and AttachmentBackground (42, 42, 43), are separate properties and are
			// not read from this card set.
			AttachmentCardsColors = _AttachmentCardsColors;
			// WizardHeaderBackground and WizardHeaderForeground are inherited scalars set on their
			// own elsewhere in the constructor. They are not part of this card set.
			WizardCardsColors = _WizardCardsColors;
			// The menu set is bound here. The same field is passed to the renderer at the end of
			// the constructor, so the MenuColors property and the renderer argument start from one
			// object.
			MenuColors = _MenuColors;
			// CalendarTasksHeaderBackground, CalendarTasksDraggedTaskPointer and the DateSelector*
			// values are inherited scalars set on their own. They are not members of this calendar
			// set.
			CalendarColors = _CalendarColors;
			// This is the last binding. After it, every colour-set field except the three
			// tool-strip button sets is held by an inherited property of its own, and those three
			// are held by the composite bound first.
			SidebarCalendarColors = _SidebarCalendarColors;

			// FormBackground
			FormBackground = Color.FromArgb(28, 30, 31);

			// FormForeground
			FormForeground = Color.FromArgb(242, 242, 242);

			// FormCaptionButtonColors
			_FormCaptionButtonColors.ButtonBackColor = Color.Transparent;
			// Caption text is (175, 175, 175) at rest, on hover, when checked and when pressed.
			// Only the backing and the disabled text tell these states apart. Color.FromArgb with
			// three arguments sets alpha to 255, so every literal of that form in this class is
			// opaque.
			_FormCaptionButtonColors.ButtonTextColor = Color.FromArgb(175, 175, 175);
			// All five caption border entries, for rest, hover, checked, pressed and disabled, are
			// Color.Transparent, whose alpha is 0.
			_FormCaptionButtonColors.ButtonBorderColor = Color.Transparent;
			// The resting split line is transparent. Hover, checked and pressed give it visible
			// values: (83, 83, 83) for hover and (220, 220, 220) for the other two.
			_FormCaptionButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;
			// This hover backing, (25, 26, 34), is not linked to the inherited
			// FormCaptionButtonBackgroundOver, which is assigned (35, 37, 35) separately further
			// down.
			_FormCaptionButtonColors.ButtonHoverBackColor = Color.FromArgb(25, 26, 34);
			// Hover text keeps the resting (175, 175, 175), so only the backing changes when the
			// pointer is over a caption button.
			_FormCaptionButtonColors.ButtonHoverTextColor = Color.FromArgb(175, 175, 175);
			_FormCaptionButtonColors.ButtonBorderHoverColor = Color.Transparent;
			// At (83, 83, 83), the hover split line is darker than the (220, 220, 220) given to
			// the checked and pressed split lines.
			_FormCaptionButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(83, 83, 83);
			// (255, 160, 2) is the one strongly coloured backing in the caption set. The other
			// caption backs are transparent, (25, 26, 34) or Color.Black.
			_FormCaptionButtonColors.ButtonCheckedBackColor = Color.FromArgb(255, 160, 2);
			// Checked text stays at the same (175, 175, 175) as the other enabled states, so the
			// checked state is marked only by its backing.
			_FormCaptionButtonColors.ButtonCheckedTextColor = Color.FromArgb(175, 175, 175);
			_FormCaptionButtonColors.ButtonBorderCheckedColor = Color.Transparent;
			// The checked split line is (220, 220, 220), shared with the pressed split line.
			_FormCaptionButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(220, 220, 220);
			// Pressed uses the named Color.Black. System.Drawing equality treats a named colour as
			// different from a FromArgb value with the same channels, so code matching it against
			// (0, 0, 0) must compare ToArgb results.
			_FormCaptionButtonColors.ButtonPressedBackColor = Color.Black;
			_FormCaptionButtonColors.ButtonPressedTextColor = Color.FromArgb(175, 175, 175);
			_FormCaptionButtonColors.ButtonBorderPressedColor = Color.Transparent;
			// The pressed split line repeats the checked (220, 220, 220). Changing one of them
			// does not change the other, because each is its own literal.
			_FormCaptionButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(220, 220, 220);
			// The disabled backing is transparent, matching the resting backing.
			_FormCaptionButtonColors.ButtonDisabledBackColor = Color.Transparent;
			// At (128, 128, 128), disabled text is the only caption text that differs from the
			// (175, 175, 175) used in every enabled state.
			_FormCaptionButtonColors.ButtonDisabledTextColor = Color.FromArgb(128, 128, 128);
			// With this entry, every caption border state is alpha 0.
			_FormCaptionButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			// All eight invert flags in this block are true. They cover the resting, checked,
			// pressed and hover states for both the image and the drop-down arrow. No
			// disabled-state invert flag is assigned here.
			_FormCaptionButtonColors.ButtonInvertImage = true;
			_FormCaptionButtonColors.ButtonCheckedInvertImage = true;
			// Each state has its own image flag, so one state can be switched without touching the
			// others. In this set all four carry the same value.
			_FormCaptionButtonColors.ButtonPressedInvertImage = true;
			_FormCaptionButtonColors.ButtonHoverInvertImage = true;
			// The four drop-down arrow flags match the four image flags one for one.
			_FormCaptionButtonColors.ButtonInvertDropDownArrow = true;
			_FormCaptionButtonColors.ButtonCheckedInvertDropDownArrow = true;
			// Like the other seven, this is true, so no caption state differs from another in
			// inversion.
			_FormCaptionButtonColors.ButtonPressedInvertDropDownArrow = true;
			_FormCaptionButtonColors.ButtonHoverInvertDropDownArrow = true;

			// FormCaptionButtonBackgroundPressed
			FormCaptionButtonBackgroundPressed = Color.FromArgb(134, 192, 255);

			// FormCaptionButtonBackgroundOver
			FormCaptionButtonBackgroundOver = Color.FromArgb(35, 37, 35);

			// FormCaptionButtonBackgroundChecked
			FormCaptionButtonBackgroundChecked = Color.FromArgb(35, 37, 35);

			// FormHeader
			FormHeader = Color.FromArgb(28, 30, 31);

			// FormHeaderActive
			FormHeaderActive = Color.FromArgb(28, 30, 31);

			// FormHeaderForeground
			FormHeaderForeground = Color.White;

			// FormHeaderActiveForeground
			FormHeaderActiveForeground = Color.White;

			// ReadMailFormBackground
			ReadMailFormBackground = Color.FromArgb(28, 30, 31);

			// SendMailFormBackground
			SendMailFormBackground = Color.FromArgb(28, 30, 31);

			// MainFormBackgroundStart
			MainFormBackgroundStart = Color.FromArgb(28, 30, 31);

			// MainFormBackgroundEnd
			MainFormBackgroundEnd = Color.FromArgb(28, 30, 31);

			// MainFormHeader
			MainFormHeader = Color.FromArgb(28, 30, 31);

			// MainFormHeaderActive
			MainFormHeaderActive = Color.FromArgb(28, 30, 31);

			// PlaceholderText
			PlaceholderText = Color.FromArgb(198, 201, 204);

			// Link
			Link = Color.FromArgb(4, 105, 208);

			// FocusedInputControlBorder
			FocusedInputControlBorder = Color.FromArgb(105, 141, 172);

			// UnfocusedInputControlBorder
			UnfocusedInputControlBorder = Color.FromArgb(66, 67, 69);

			// BorderLine
			BorderLine = Color.FromArgb(143, 146, 148);

			// BorderLineActive
			BorderLineActive = Color.FromArgb(105, 141, 172);

			// DarkLine
			DarkLine = Color.FromArgb(66, 67, 69);

			// LightLine
			LightLine = Color.FromArgb(66, 67, 69);

			// InformationBarBackground
			InformationBarBackground = Color.FromArgb(255, 255, 225);

			// InformationBarForeground
			InformationBarForeground = Color.FromArgb(28, 30, 31);

			// MainFormInformationBarBackground
			MainFormInformationBarBackground = Color.FromArgb(28, 30, 31);

			// MainFormInformationBarForeground
			MainFormInformationBarForeground = Color.FromArgb(242, 242, 242);

			// ShowMainFormVerticalSplitterLines
			ShowMainFormVerticalSplitterLines = true;

			// ShowMainFormHorizontalTopLine
			ShowMainFormHorizontalTopLine = true;

			// GroupHeaderBackground
			GroupHeaderBackground = Color.FromArgb(42, 42, 43);

			// GroupHeaderForeground
			GroupHeaderForeground = Color.FromArgb(242, 242, 242);

			// WizardHeaderBackground
			WizardHeaderBackground = Color.FromArgb(28, 30, 31);

			// WizardHeaderForeground
			WizardHeaderForeground = Color.FromArgb(242, 242, 242);

			// MainFormGridConversationCountBackground
			MainFormGridConversationCountBackground = Color.FromArgb(28, 30, 31);

			// MainFormGridConversationCountForeground
			MainFormGridConversationCountForeground = Color.FromArgb(242, 242, 242);

			// MainFormGridSnoozeFontColor
			MainFormGridSnoozeFontColor = Color.FromArgb(105, 141, 172);

			// MainFormGridImageTintColor
			MainFormGridImageTintColor = Color.FromArgb(198, 201, 204);

			// MainFormGridHeaderImageTintColor
			MainFormGridHeaderImageTintColor = Color.FromArgb(242, 242, 242);

			// MessagesMultilineFirstLineColor
			MessagesMultilineFirstLineColor = Color.FromArgb(242, 242, 242);

			// MessagesMultilineSecondLineColor
			MessagesMultilineSecondLineColor = Color.FromArgb(198, 201, 204);

			// MessagesMultilineThirdLineColor
			MessagesMultilineThirdLineColor = Color.FromArgb(166, 168, 171);

			// MessagesMultilineTimeColor
			MessagesMultilineTimeColor = Color.FromArgb(198, 201, 204);

			// MessagesUnreadMarkerColor
			MessagesUnreadMarkerColor = Color.FromArgb(105, 141, 172);

			// MessagesHoverFlagUnreadColor
			MessagesHoverFlagUnreadColor = Color.FromArgb(242, 242, 242);

			// MailSubject
			MailSubject = Color.FromArgb(242, 242, 242);

			// MessagePanelBackground
			MessagePanelBackground = Color.FromArgb(28, 30, 31);

			// MailBackground
			MailBackground = Color.FromArgb(28, 30, 31);

			// MailForeground
			MailForeground = Color.FromArgb(242, 242, 242);

			// MailLink
			MailLink = Color.FromArgb(105, 141, 172);

			// MailLinkVisited
			MailLinkVisited = Color.FromArgb(105, 141, 172);

			// AntiphishingBarBackground
			AntiphishingBarBackground = Color.FromArgb(28, 30, 31);

			// SearchBoxActiveBorderColor
			SearchBoxActiveBorderColor = Color.FromArgb(66, 67, 69);

			// MailHeaderBackground
			MailHeaderBackground = Color.FromArgb(19, 19, 20);

			// MailHeaderLink
			MailHeaderLink = Color.FromArgb(105, 141, 172);

			// MailHeaderForeground
			MailHeaderForeground = Color.FromArgb(198, 201, 204);

			// MailHeaderConversationLine
			MailHeaderConversationLine = Color.FromArgb(28, 30, 31);

			// MailHeaderConversationCountForeground
			MailHeaderConversationCountForeground = Color.FromArgb(198, 201, 204);

			// MailHeaderConversationCountBackground
			MailHeaderConversationCountBackground = Color.FromArgb(19, 19, 20);

			// MailHeaderConversationCountForegroundHover
			MailHeaderConversationCountForegroundHover = Color.FromArgb(198, 201, 204);

			// MailHeaderConversationCountBackgroundHover
			MailHeaderConversationCountBackgroundHover = Color.FromArgb(66, 67, 69);

			// DataGridColors - _DataGridColors.GroupsBackgroundStart
			_DataGridColors.GroupsBackgroundStart = Color.FromArgb(28, 30, 31);

			// DataGridColors - _DataGridColors.GroupsBackgroundEnd
			_DataGridColors.GroupsBackgroundEnd = Color.FromArgb(28, 30, 31);

			// DataGridColors - _DataGridColors.GroupsForeground
			_DataGridColors.GroupsForeground = Color.FromArgb(198, 201, 204);

			// DataGridColors - _DataGridColors.GroupsBorder
			_DataGridColors.GroupsBorder = Color.FromArgb(28, 30, 31);

			// DataGridColors - _DataGridColors.GroupsItemsCount
			_DataGridColors.GroupsItemsCount = Color.FromArgb(198, 201, 204);

			// DataGridColors - _DataGridColors.GroupsSelectedBackgroundStart
			_DataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(19, 19, 20);

			// DataGridColors - _DataGridColors.GroupsSelectedBackgroundEnd
			_DataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(19, 19, 20);

			// DataGridColors - _DataGridColors.GroupsSelectedForeground
			_DataGridColors.GroupsSelectedForeground = Color.White;

			// DataGridColors - _DataGridColors.GroupsFocusedBackgroundStart
			_DataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(42, 42, 43);

			// DataGridColors - _DataGridColors.GroupsFocusedBackgroundEnd
			_DataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(42, 42, 43);

			// DataGridColors - _DataGridColors.Background
			_DataGridColors.Background = Color.FromArgb(19, 19, 20);

			// DataGridColors - _DataGridColors.FontColor
			_DataGridColors.FontColor = Color.White;

			// DataGridColors - _DataGridColors.OddItemBackground
			_DataGridColors.OddItemBackground = Color.FromArgb(57, 57, 57);

			// DataGridColors - _DataGridColors.SubItemsBackgroundStart
			_DataGridColors.SubItemsBackgroundStart = Color.FromArgb(66, 67, 69);

			// DataGridColors - _DataGridColors.SubItemsBackgroundEnd
			_DataGridColors.SubItemsBackgroundEnd = Color.FromArgb(66, 67, 69);

			// DataGridColors - _DataGridColors.SubItemsSelectedBackgroundStart
			_DataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(74, 99, 121);

			// DataGridColors - _DataGridColors.SubItemsSelectedBackgroundEnd
			_DataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(74, 99, 121);

			// DataGridColors - _DataGridColors.SubItemsBackgroundInactiveStart
			_DataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(66, 67, 69);

			// DataGridColors - _DataGridColors.SubItemsBackgroundInactiveEnd
			_DataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(66, 67, 69);

			// DataGridColors - _DataGridColors.SubItemsFocusedBackgroundStart
			_DataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(105, 141, 172);

			// DataGridColors - _DataGridColors.SubItemsFocusedBackgroundEnd
			_DataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(105, 141, 172);

			// DataGridColors - _DataGridColors.SelectedItemBackgroundStart
			_DataGridColors.SelectedItemBackgroundStart = Color.FromArgb(74, 99, 121);

			// DataGridColors - _DataGridColors.SelectedItemBackgroundEnd
			_DataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(74, 99, 121);

			// DataGridColors - _DataGridColors.SelectedItemBackgroundInactiveStart
			_DataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(28, 30, 31);

			// DataGridColors - _DataGridColors.SelectedItemBackgroundInactiveEnd
			_DataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(28, 30, 31);

			// DataGridColors - _DataGridColors.FocusedItemBackgroundStart
			_DataGridColors.FocusedItemBackgroundStart = Color.FromArgb(105, 141, 172);

			// DataGridColors - _DataGridColors.FocusedItemBackgroundEnd
			_DataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(105, 141, 172);

			// DataGridColors - _DataGridColors.SelectedItemBorder
			_DataGridColors.SelectedItemBorder = Color.FromArgb(42, 42, 43);

			// DataGridColors - _DataGridColors.DisabledItemBorder
			_DataGridColors.DisabledItemBorder = Color.FromArgb(16, 15, 15);

			// DataGridColors - _DataGridColors.SelectedItemFontColor
			_DataGridColors.SelectedItemFontColor = Color.White;

			//DataGridColors - _DataGridColors.GridColor
			_DataGridColors.GridColor = Color.FromArgb(19, 19, 20);

			//DataGridColors - _DataGridColors.AddItemLineColor
			_DataGridColors.AddItemLineColor = Color.FromArgb(255, 148, 0);

			//DataGridColors - _DataGridColors.AddItemLineForeColor
			_DataGridColors.AddItemLineForeColor = Color.FromArgb(175, 175, 175);
			// All three grid sets set UseRoundedCornersForDatagridSelection to false.
			_DataGridColors.UseRoundedCornersForDatagridSelection = false;
			// The general grid and the sidebar grid use (255, 255, 102) here. The main-form grid
			// uses (4, 105, 208) instead.
			_DataGridColors.SelectedItemHighlightColor = Color.FromArgb(255, 255, 102);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderBorder
			_DataGridHeaderColors.GridHeaderBorder = Color.FromArgb(66, 67, 69);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderStart
			_DataGridHeaderColors.GridHeaderStart = Color.FromArgb(19, 19, 20);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderMiddle
			_DataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(19, 19, 20);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderEnd
			_DataGridHeaderColors.GridHeaderEnd = Color.FromArgb(19, 19, 20);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderHoveredStart
			_DataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(19, 19, 20);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderHoveredMiddle
			_DataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(19, 19, 20);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderHoveredEnd
			_DataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(19, 19, 20);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderPressedStart
			_DataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(66, 67, 69);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderPressedMiddle
			_DataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(66, 67, 69);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderPressedEnd
			_DataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(66, 67, 69);

			//DataGridHeaderColors - _DataGridHeaderColors.GridHeaderFontColor
			_DataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(242, 242, 242);

			//DataGridHeaderColors - _DataGridHeaderColors.GridMultilineHeaderSortFontColor
			_DataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(242, 242, 242);

			//DataGridHeaderColors - _DataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor
			_DataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(127, 169, 206);

			//DataGridHeaderColors - _DataGridHeaderColors.GridMultilineHeaderSelectFontColor
			_DataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(242, 242, 242);

			//DataGridHeaderColors - _DataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor
			_DataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(127, 169, 206);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsBackgroundStart
			_MainFormDataGridColors.GroupsBackgroundStart = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsBackgroundEnd
			_MainFormDataGridColors.GroupsBackgroundEnd = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsForeground
			_MainFormDataGridColors.GroupsForeground = Color.FromArgb(198, 201, 204);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsBorder
			_MainFormDataGridColors.GroupsBorder = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsItemsCount
			_MainFormDataGridColors.GroupsItemsCount = Color.FromArgb(143, 146, 148);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsSelectedBackgroundStart
			_MainFormDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(41, 63, 74);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsSelectedBackgroundEnd
			_MainFormDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(41, 63, 74);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsSelectedForeground
			_MainFormDataGridColors.GroupsSelectedForeground = Color.White;

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsFocusedBackgroundStart
			_MainFormDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(42, 42, 43);

			// MainFormDataGridColors - _MainFormDataGridColors.GroupsFocusedBackgroundEnd
			_MainFormDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(42, 42, 43);

			// MainFormDataGridColors - _MainFormDataGridColors.Background
			_MainFormDataGridColors.Background = Color.FromArgb(28, 30, 31);

			// MainFormDataGridColors - _MainFormDataGridColors.FontColor
			_MainFormDataGridColors.FontColor = Color.FromArgb(242, 242, 242);

			// MainFormDataGridColors - _MainFormDataGridColors.OddItemBackground
			_MainFormDataGridColors.OddItemBackground = Color.FromArgb(19, 19, 20);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsBackgroundStart
			_MainFormDataGridColors.SubItemsBackgroundStart = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsBackgroundEnd
			_MainFormDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsSelectedBackgroundStart
			_MainFormDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(74, 99, 121);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsSelectedBackgroundEnd
			_MainFormDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(74, 99, 121);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsBackgroundInactiveStart
			_MainFormDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsBackgroundInactiveEnd
			_MainFormDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsFocusedBackgroundStart
			_MainFormDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(105, 141, 172);

			// MainFormDataGridColors - _MainFormDataGridColors.SubItemsFocusedBackgroundEnd
			_MainFormDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(105, 141, 172);

			// MainFormDataGridColors - _MainFormDataGridColors.SelectedItemBackgroundStart
			_MainFormDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(74, 99, 121);

			// MainFormDataGridColors - _MainFormDataGridColors.SelectedItemBackgroundEnd
			_MainFormDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(74, 99, 121);

			// MainFormDataGridColors - _MainFormDataGridColors.SelectedItemBackgroundInactiveStart
			_MainFormDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.SelectedItemBackgroundInactiveEnd
			_MainFormDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(66, 67, 69);

			// MainFormDataGridColors - _MainFormDataGridColors.FocusedItemBackgroundStart
			_MainFormDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(105, 141, 172);

			// MainFormDataGridColors - _MainFormDataGridColors.FocusedItemBackgroundEnd
			_MainFormDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(105, 141, 172);

			// MainFormDataGridColors - _MainFormDataGridColors.SelectedItemBorder
			_MainFormDataGridColors.SelectedItemBorder = Color.FromArgb(19, 19, 20);

			// MainFormDataGridColors - _MainFormDataGridColors.DisabledItemBorder
			_MainFormDataGridColors.DisabledItemBorder = Color.FromArgb(28, 30, 31);

			// MainFormDataGridColors - _MainFormDataGridColors.SelectedItemFontColor
			_MainFormDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 242, 242);

			//MainFormDataGridColors - _MainFormDataGridColors.GridColor
			_MainFormDataGridColors.GridColor = Color.FromArgb(19, 19, 20);

			//MainFormDataGridColors - _MainFormDataGridColors.AddItemLineColor
			_MainFormDataGridColors.AddItemLineColor = Color.FromArgb(105, 141, 172);

			//MainFormDataGridColors - _MainFormDataGridColors.AddItemLineForeColor
			_MainFormDataGridColors.AddItemLineForeColor = Color.FromArgb(198, 201, 204);
			// This is the same false setting as in the general and sidebar grid sets.
			_MainFormDataGridColors.UseRoundedCornersForDatagridSelection = false;
			// (4, 105, 208) is also the literal for Link and HighlightColor. The three are written
			// separately, so changing one leaves the others as they are.
			_MainFormDataGridColors.SelectedItemHighlightColor = Color.FromArgb(4, 105, 208);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderBorder
			_MainFormDataGridHeaderColors.GridHeaderBorder = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderStart
			_MainFormDataGridHeaderColors.GridHeaderStart = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderMiddle
			_MainFormDataGridHeaderColors.GridHeaderMiddle = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderEnd
			_MainFormDataGridHeaderColors.GridHeaderEnd = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderHoveredStart
			_MainFormDataGridHeaderColors.GridHeaderHoveredStart = Color.FromArgb(66, 67, 69);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderHoveredMiddle
			_MainFormDataGridHeaderColors.GridHeaderHoveredMiddle = Color.FromArgb(66, 67, 69);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderHoveredEnd
			_MainFormDataGridHeaderColors.GridHeaderHoveredEnd = Color.FromArgb(66, 67, 69);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderPressedStart
			_MainFormDataGridHeaderColors.GridHeaderPressedStart = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderPressedMiddle
			_MainFormDataGridHeaderColors.GridHeaderPressedMiddle = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderPressedEnd
			_MainFormDataGridHeaderColors.GridHeaderPressedEnd = Color.FromArgb(19, 19, 20);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridHeaderFontColor
			_MainFormDataGridHeaderColors.GridHeaderFontColor = Color.FromArgb(198, 201, 204);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor
			_MainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor = Color.FromArgb(242, 242, 242);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor
			_MainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor = Color.FromArgb(242, 242, 242);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor
			_MainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor = Color.FromArgb(242, 242, 242);

			//MainFormDataGridHeaderColors - _MainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor
			_MainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor = Color.FromArgb(242, 242, 242);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsBackgroundStart
			_SidebarDataGridColors.GroupsBackgroundStart = Color.FromArgb(28, 30, 31);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsBackgroundEnd
			_SidebarDataGridColors.GroupsBackgroundEnd = Color.FromArgb(28, 30, 31);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsForeground
			_SidebarDataGridColors.GroupsForeground = Color.FromArgb(166, 168, 171);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsBorder
			_SidebarDataGridColors.GroupsBorder = Color.FromArgb(66, 67, 69);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsItemsCount
			_SidebarDataGridColors.GroupsItemsCount = Color.FromArgb(143, 146, 148);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsSelectedBackgroundStart
			_SidebarDataGridColors.GroupsSelectedBackgroundStart = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsSelectedBackgroundEnd
			_SidebarDataGridColors.GroupsSelectedBackgroundEnd = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsSelectedForeground
			_SidebarDataGridColors.GroupsSelectedForeground = Color.FromArgb(242, 242, 242);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsFocusedBackgroundStart
			_SidebarDataGridColors.GroupsFocusedBackgroundStart = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.GroupsFocusedBackgroundEnd
			_SidebarDataGridColors.GroupsFocusedBackgroundEnd = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.Background
			_SidebarDataGridColors.Background = Color.FromArgb(28, 30, 31);

			// SidebarDataGridColors - _SidebarDataGridColors.FontColor
			_SidebarDataGridColors.FontColor = Color.FromArgb(242, 242, 242);

			// SidebarDataGridColors - _SidebarDataGridColors.OddItemBackground
			_SidebarDataGridColors.OddItemBackground = Color.FromArgb(42, 42, 43);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsBackgroundStart
			_SidebarDataGridColors.SubItemsBackgroundStart = Color.FromArgb(66, 67, 69);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsBackgroundEnd
			_SidebarDataGridColors.SubItemsBackgroundEnd = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsSelectedBackgroundStart
			_SidebarDataGridColors.SubItemsSelectedBackgroundStart = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsSelectedBackgroundEnd
			_SidebarDataGridColors.SubItemsSelectedBackgroundEnd = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsBackgroundInactiveStart
			_SidebarDataGridColors.SubItemsBackgroundInactiveStart = Color.FromArgb(66, 67, 69);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsBackgroundInactiveEnd
			_SidebarDataGridColors.SubItemsBackgroundInactiveEnd = Color.FromArgb(66, 67, 69);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsFocusedBackgroundStart
			_SidebarDataGridColors.SubItemsFocusedBackgroundStart = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.SubItemsFocusedBackgroundEnd
			_SidebarDataGridColors.SubItemsFocusedBackgroundEnd = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.SelectedItemBackgroundStart
			_SidebarDataGridColors.SelectedItemBackgroundStart = Color.FromArgb(74, 99, 121);

			// SidebarDataGridColors - _SidebarDataGridColors.SelectedItemBackgroundEnd
			_SidebarDataGridColors.SelectedItemBackgroundEnd = Color.FromArgb(74, 99, 121);

			// SidebarDataGridColors - _SidebarDataGridColors.SelectedItemBackgroundInactiveStart
			_SidebarDataGridColors.SelectedItemBackgroundInactiveStart = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.SelectedItemBackgroundInactiveEnd
			_SidebarDataGridColors.SelectedItemBackgroundInactiveEnd = Color.FromArgb(19, 19, 20);

			// SidebarDataGridColors - _SidebarDataGridColors.FocusedItemBackgroundStart
			_SidebarDataGridColors.FocusedItemBackgroundStart = Color.FromArgb(105, 141, 172);

			// SidebarDataGridColors - _SidebarDataGridColors.FocusedItemBackgroundEnd
			_SidebarDataGridColors.FocusedItemBackgroundEnd = Color.FromArgb(105, 141, 172);

			// SidebarDataGridColors - _SidebarDataGridColors.SelectedItemBorder
			_SidebarDataGridColors.SelectedItemBorder = Color.FromArgb(66, 67, 69);

			// SidebarDataGridColors - _SidebarDataGridColors.DisabledItemBorder
			_SidebarDataGridColors.DisabledItemBorder = Color.FromArgb(28, 30, 31);

			// SidebarDataGridColors - _SidebarDataGridColors.SelectedItemFontColor
			_SidebarDataGridColors.SelectedItemFontColor = Color.FromArgb(242, 242, 242);

			//SidebarDataGridColors - _SidebarDataGridColors.GridColor
			_SidebarDataGridColors.GridColor = Color.FromArgb(28, 30, 31);

			//SidebarDataGridColors - _SidebarDataGridColors.AddItemLineColor
			_SidebarDataGridColors.AddItemLineColor = Color.FromArgb(66, 67, 69);

			//SidebarDataGridColors - _SidebarDataGridColors.AddItemLineForeColor
			_SidebarDataGridColors.AddItemLineForeColor = Color.FromArgb(166, 168, 171);
			// This is the same false setting as the other two grid sets.
			_SidebarDataGridColors.UseRoundedCornersForDatagridSelection = false;
			// The sidebar grid's highlight matches the general grid's (255, 255, 102), not the
			// main-form grid's (4, 105, 208).
			_SidebarDataGridColors.SelectedItemHighlightColor = Color.FromArgb(255, 255, 102);

			// SidebarGridFirstLineColor
			SidebarGridFirstLineColor = Color.FromArgb(109, 111, 112);

			// SidebarGridSecondLineColor
			SidebarGridSecondLineColor = Color.FromArgb(109, 111, 112);

			// SidebarGridTimeColor
			SidebarGridTimeColor = Color.FromArgb(109, 111, 112);

			// SidebarMinimizedBackgroundStart
			SidebarMinimizedBackgroundStart = Color.FromArgb(42, 42, 43);

			// SidebarMinimizedBackgroundEnd
			SidebarMinimizedBackgroundEnd = Color.FromArgb(42, 42, 43);

			// SidebarMaximizedBackgroundStart
			SidebarMaximizedBackgroundStart = Color.FromArgb(19, 19, 20);

			// SidebarMaximizedBackgroundEnd
			SidebarMaximizedBackgroundEnd = Color.FromArgb(19, 19, 20);

			// SidebarCalendarUpperPanelAddNewEventForeColor
			SidebarCalendarUpperPanelAddNewEventForeColor = Color.FromArgb(28, 30, 31);

			// SidebarContactDetailsCaptionForeground
			SidebarContactDetailsCaptionForeground = Color.White;

			// SidebarBoxHeaderFontColor
			SidebarBoxHeaderFontColor = Color.FromArgb(242, 242, 242);

			// SidebarBoxExpandedHeaderStart
			SidebarBoxExpandedHeaderStart = Color.FromArgb(42, 42, 43);

			// SidebarBoxExpandedHeaderEnd
			SidebarBoxExpandedHeaderEnd = Color.FromArgb(42, 42, 43);

			// SidebarBoxSettingsIconOverColor
			SidebarBoxSettingsIconOverColor = Color.FromArgb(242, 242, 242);

			// SidebarBoxSettingsIconColor
			SidebarBoxSettingsIconColor = Color.FromArgb(242, 242, 242);

			// SidebarBoxHeaderFontSize
			SidebarBoxHeaderFontSize = 15;

			// PopupFormBackgroundStart
			PopupFormBackgroundStart = Color.FromArgb(19, 19, 20);

			// PopupFormBackgroundEnd
			PopupFormBackgroundEnd = Color.FromArgb(19, 19, 20);

			// PopupFormBorder
			PopupFormBorder = Color.FromArgb(19, 19, 20);

			// PopupFormForeground
			PopupFormForeground = Color.FromArgb(242, 242, 242);

			// TreeViewColors - _TreeViewColors.FirstLevelForeground
			_TreeViewColors.FirstLevelForeground = Color.FromArgb(143, 146, 148);

			// TreeViewColors - _TreeViewColors.Foreground
			_TreeViewColors.Foreground = Color.FromArgb(242, 242, 242);

			// TreeViewColors - _TreeViewColors.Background
			_TreeViewColors.Background = Color.FromArgb(28, 30, 31);

			// TreeViewColors - _TreeViewColors.SelectedInactiveItemForeground
			_TreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(198, 201, 204);

			//TreeViewColors - _TreeViewColors.SelectedItemForeground
			_TreeViewColors.SelectedItemForeground = Color.FromArgb(242, 242, 242);

			// TreeViewColors - _TreeViewColors.SelectedItemBackgroundStart
			_TreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(74, 99, 121);

			// TreeViewColors - _TreeViewColors.SelectedItemBackgroundEnd
			_TreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(74, 99, 121);

			// TreeViewColors - _TreeViewColors.SelectedItemBorder
			_TreeViewColors.SelectedItemBorder = Color.FromArgb(19, 19, 20);

			// TreeViewColors - _TreeViewColors.SelectedInactiveItemBackgroundStart
			_TreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(19, 19, 20);

			// TreeViewColors - _TreeViewColors.SelectedInactiveItemBackgroundEnd
			_TreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(19, 19, 20);

			// TreeViewColors - _TreeViewColors.SelectedInactiveItemBorder
			_TreeViewColors.SelectedInactiveItemBorder = Color.Transparent;
			// Both tree-view sets set rounded selection corners to false, as the three grid sets
			// do.
			_TreeViewColors.UseRoundedCornersForSelection = false;
			// Show-more text uses (198, 201, 204), the same literal as this set's
			// SelectedInactiveItemForeground.
			_TreeViewColors.NodeShowMoreForeground = Color.FromArgb(198, 201, 204);
			// Unselected and actively selected images share (109, 111, 112), so in this set
			// selecting a node leaves its image colour unchanged. The main-form tree set raises
			// selected images to (242, 242, 242).
			_TreeViewColors.ItemImageColor = Color.FromArgb(109, 111, 112);
			_TreeViewColors.SelectedItemImageColor = Color.FromArgb(109, 111, 112);
			// At (143, 146, 148), inactive-selection images are lighter than the (109, 111, 112)
			// used for both unselected and actively selected images in this set.
			_TreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(143, 146, 148);

			// TextBoxBackground
			TextBoxBackground = Color.FromArgb(42, 42, 43);

			// TextBoxForeground
			TextBoxForeground = Color.White;

			// TextBoxDisabledBackground
			TextBoxDisabledBackground = Color.FromArgb(66, 67, 69);

			// TextBoxDisabledForeground
			TextBoxDisabledForeground = Color.FromArgb(143, 146, 148);

			// TextBoxReadOnlyBackground
			TextBoxReadOnlyBackground = Color.FromArgb(42, 42, 43);

			// TextBoxReadOnlyForeground
			TextBoxReadOnlyForeground = Color.White;

			// TextBoxContactForeground
			TextBoxContactForeground = Color.White;

			// TextBoxContactBackground
			TextBoxContactBackground = Color.FromArgb(66, 67, 69);

			// TextBoxContactBorder
			TextBoxContactBorder = Color.FromArgb(66, 67, 69);

			// TextBoxSelectedContactForeground
			TextBoxSelectedContactForeground = Color.White;

			// TextBoxSelectedContactBackground
			TextBoxSelectedContactBackground = Color.FromArgb(74, 99, 121);

			// TextBoxSelectedContactBorder
			TextBoxSelectedContactBorder = Color.FromArgb(127, 169, 206);

			// TextBoxHighlight
			TextBoxHighlight = Color.FromArgb(66, 67, 69);

			// TextBoxHighlightText
			TextBoxHighlightText = Color.White;

			// MainFormTreeViewColors - _MainFormTreeViewColors.FirstLevelForeground
			_MainFormTreeViewColors.FirstLevelForeground = Color.FromArgb(198, 201, 204);

			// MainFormTreeViewColors - _MainFormTreeViewColors.Foreground
			_MainFormTreeViewColors.Foreground = Color.FromArgb(242, 242, 242);

			// MainFormTreeViewColors - _MainFormTreeViewColors.Background
			_MainFormTreeViewColors.Background = Color.FromArgb(45, 45, 45);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedInactiveItemForeground
			_MainFormTreeViewColors.SelectedInactiveItemForeground = Color.FromArgb(242, 242, 242);

			// _MainFormTreeViewColors.SelectedItemForeground
			_MainFormTreeViewColors.SelectedItemForeground = Color.FromArgb(242, 242, 242);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedItemBackgroundStart
			_MainFormTreeViewColors.SelectedItemBackgroundStart = Color.FromArgb(74, 99, 121);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedItemBackgroundEnd
			_MainFormTreeViewColors.SelectedItemBackgroundEnd = Color.FromArgb(74, 99, 121);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedItemBorder
			_MainFormTreeViewColors.SelectedItemBorder = Color.FromArgb(42, 42, 43);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedInactiveItemBackgroundStart
			_MainFormTreeViewColors.SelectedInactiveItemBackgroundStart = Color.FromArgb(42, 42, 43);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedInactiveItemBackgroundEnd
			_MainFormTreeViewColors.SelectedInactiveItemBackgroundEnd = Color.FromArgb(42, 42, 43);

			// MainFormTreeViewColors - _MainFormTreeViewColors.SelectedInactiveItemBorder
			_MainFormTreeViewColors.SelectedInactiveItemBorder = Color.FromArgb(42, 42, 43);
			// This is the same false setting as the general tree-view set.
			_MainFormTreeViewColors.UseRoundedCornersForSelection = false;
			// Show-more text here is (242, 242, 242), brighter than the general tree set's (198,
			// 201, 204).
			_MainFormTreeViewColors.NodeShowMoreForeground = Color.FromArgb(242, 242, 242);
			// Unselected and inactive-selected images share (143, 146, 148). Only an actively
			// selected node's image changes, to (242, 242, 242).
			_MainFormTreeViewColors.ItemImageColor = Color.FromArgb(143, 146, 148);
			_MainFormTreeViewColors.SelectedItemImageColor = Color.FromArgb(242, 242, 242);
			_MainFormTreeViewColors.SelectedInactiveItemImageColor = Color.FromArgb(143, 146, 148);

			// UnreadCountBackground
			UnreadCountBackground = Color.Transparent;

			// UnreadCountWarningBackground
			UnreadCountWarningBackground = Color.Transparent;

			// UnreadCountForeground
			UnreadCountForeground = Color.FromArgb(242, 242, 242);

			// UnreadCountWarningForeground
			UnreadCountWarningForeground = Color.FromArgb(240, 95, 109);

			// AccountWarning
			AccountWarning = Color.FromArgb(240, 95, 109);

			// AccountWarningHover
			AccountWarningHover = Color.FromArgb(143, 146, 148);

			// AttachmentCornerRadius
			AttachmentCornerRadius = 100;

			// AttachmentBackground
			AttachmentBackground = Color.FromArgb(42, 42, 43);

			// AttachmentBorder
			AttachmentBorder = Color.FromArgb(66, 67, 69);

			// AttachmentSelectedBorder
			AttachmentSelectedBorder = Color.FromArgb(66, 67, 69);

			// AttachmentSelectedBackground
			AttachmentSelectedBackground = Color.FromArgb(74, 99, 121);

			// AttachmentsInactiveArrows
			AttachmentsInactiveArrows = Color.FromArgb(166, 168, 171);

			// AttachmentText
			AttachmentText = Color.FromArgb(242, 242, 242);

			// AttachmentSelectedText
			AttachmentSelectedText = Color.FromArgb(242, 242, 242);

			// MessageDetailAttachmentCornerRadius
			MessageDetailAttachmentCornerRadius = 100;

			// MessageDetailAttachmentBorder
			MessageDetailAttachmentBorder = Color.FromArgb(66, 67, 69);

			// MessageDetailAttachmentBackground
			MessageDetailAttachmentBackground = Color.FromArgb(28, 30, 31);

			// MessageDetailAttachmentSelectedBorder
			MessageDetailAttachmentSelectedBorder = Color.FromArgb(166, 168, 171);

			// MessageDetailAttachmentSelectedBackground
			MessageDetailAttachmentSelectedBackground = Color.FromArgb(33, 45, 51);

			// MessageDetailAttachmentText
			MessageDetailAttachmentText = Color.FromArgb(242, 242, 242);

			// MessageDetailAttachmentSelectedText
			MessageDetailAttachmentSelectedText = Color.FromArgb(242, 242, 242);

			// CategoryCornerRadius
			CategoryCornerRadius = 100;

			// NotificationWindowHeaderIconColor
			NotificationWindowHeaderIconColor = Color.FromArgb(180, 180, 180);

			// NotificationWindowHeaderIconOverColor
			NotificationWindowHeaderIconOverColor = Color.White;

			// NotificationWindowHeaderForeground
			NotificationWindowHeaderForeground = Color.White;

			// NotificationWindowForeground
			NotificationWindowForeground = Color.White;

			// NotificationWindowGrayText
			NotificationWindowGrayText = Color.FromArgb(200, 200, 200);

			// NotificationWindowBackgroundStart
			NotificationWindowBackgroundStart = Color.FromArgb(45, 45, 45);

			// NotificationWindowBackgroundEnd
			NotificationWindowBackgroundEnd = Color.FromArgb(45, 45, 45);

			// NotificationWindowHeaderStart
			NotificationWindowHeaderStart = Color.FromArgb(35, 37, 35);

			// NotificationWindowHeaderEnd
			NotificationWindowHeaderEnd = Color.FromArgb(35, 37, 35);

			// NotificationWindowHeaderBorder
			NotificationWindowHeaderBorder = Color.Transparent;

			// NotificationWindowBorder
			NotificationWindowBorder = Color.FromArgb(35, 37, 35);

			// NotificationWindowBackgroundGradientAngle
			NotificationWindowBackgroundGradientAngle = 0;

			// NotificationWindowUseRoundedCorners
			NotificationWindowUseRoundedCorners = false;

			// CalendarColors - _CalendarColors.AllDayBackground
			_CalendarColors.AllDayBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.HeaderBackgroundStart
			_CalendarColors.HeaderBackgroundStart = Color.FromArgb(19, 19, 20);

			// CalendarColors - _CalendarColors.HeaderBackgroundEnd
			_CalendarColors.HeaderBackgroundEnd = Color.FromArgb(19, 19, 20);

			// CalendarColors - _CalendarColors.TodayHeaderBackgroundStart
			_CalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.TodayHeaderBackgroundEnd
			_CalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.HoursBackground
			_CalendarColors.HoursBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.MainNavigationBackground
			_CalendarColors.MainNavigationBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.MainNavigationForeground
			_CalendarColors.MainNavigationForeground = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.HeaderFontColor
			_CalendarColors.HeaderFontColor = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.TodayHeaderFontColor
			_CalendarColors.TodayHeaderFontColor = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.MonthViewHeaderWeekNumbersColor
			_CalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(143, 146, 148);

			// CalendarColors - _CalendarColors.SubheaderBackground
			_CalendarColors.SubheaderBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.Background
			_CalendarColors.Background = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.WorkingHoursBackground
			_CalendarColors.WorkingHoursBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.NonWorkingHoursBackground
			_CalendarColors.NonWorkingHoursBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.AllDayFontColor
			_CalendarColors.AllDayFontColor = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.HoursFontColor
			_CalendarColors.HoursFontColor = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.SelectedDayBackground
			_CalendarColors.SelectedDayBackground = Color.FromArgb(74, 99, 121);

			// CalendarColors - _CalendarColors.GridStrongLine
			_CalendarColors.GridStrongLine = Color.FromArgb(66, 67, 69);

			// CalendarColors - _CalendarColors.GridLightLine
			_CalendarColors.GridLightLine = Color.FromArgb(42, 42, 43);

			// CalendarColors - _CalendarColors.GridVeryLightLine
			_CalendarColors.GridVeryLightLine = Color.FromArgb(19, 19, 20);

			// CalendarColors - _CalendarColors.GridDarkLine
			_CalendarColors.GridDarkLine = Color.FromArgb(42, 42, 43);

			// CalendarColors - _CalendarColors.MonthViewTodayBorder
			_CalendarColors.MonthViewTodayBorder = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.MonthViewDayHeaderFontColor
			_CalendarColors.MonthViewDayHeaderFontColor = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.MonthViewDayHeaderEvenFontColor
			_CalendarColors.MonthViewDayHeaderEvenFontColor = Color.FromArgb(109, 111, 112);

			// CalendarColors - _CalendarColors.MonthViewDayHeaderStart
			_CalendarColors.MonthViewDayHeaderStart = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.MonthViewDayHeaderEnd
			_CalendarColors.MonthViewDayHeaderEnd = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.EvenMonthBackground
			_CalendarColors.EvenMonthBackground = Color.FromArgb(28, 30, 31);

			// CalendarColors - _CalendarColors.HeaderBorder
			_CalendarColors.HeaderBorder = Color.FromArgb(66, 67, 69);

			// CalendarColors - _CalendarColors.CurrentTimeLine
			_CalendarColors.CurrentTimeLine = Color.FromArgb(240, 95, 109);

			// CalendarColors - _CalendarColors.SelectedEventBorder
			_CalendarColors.SelectedEventBorder = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.InvitationBorder
			_CalendarColors.InvitationBorder = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.RenderEventInvitationsBorders
			_CalendarColors.RenderEventInvitationsBorders = true;

			// CalendarColors - _CalendarColors.RenderEventBorders
			_CalendarColors.RenderEventBorders = true;

			// CalendarColors - _CalendarColors.HeaderTodayCircleFontColor
			_CalendarColors.HeaderTodayCircleFontColor = Color.FromArgb(242, 242, 242);

			// CalendarColors - _CalendarColors.HeaderTodayCircleColor
			_CalendarColors.HeaderTodayCircleColor = Color.FromArgb(105, 141, 172);

			// CalendarColors - _CalendarColors.TodayLinkColor
			_CalendarColors.TodayLinkColor = Color.FromArgb(105, 141, 172);

			// CalendarColors - _CalendarColors.MoreEventsLinkColor
			_CalendarColors.MoreEventsLinkColor = Color.FromArgb(105, 141, 172);
			// Both calendar sets set UseTransparencyForUnselectedEvents and
			// UseLinearGradientsForEvents to false.
			_CalendarColors.UseTransparencyForUnselectedEvents = false;
			_CalendarColors.UseLinearGradientsForEvents = false;
			// The free/busy background is (66, 67, 69) in both calendar sets.
			_CalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(66, 67, 69);
			// Color.White is a named colour. It has the same ARGB as FromArgb(255, 255, 255) but
			// is not equal to it under ==, which matters to any code that compares theme colours
			// instead of their ToArgb values.
			_CalendarColors.AllAttendeesFreebusyFontColor = Color.White;

			// SidebarCalendarColors SidebarCalendarColors - _SidebarCalendarColors.AllDayBackground
			_SidebarCalendarColors.AllDayBackground = Color.FromArgb(28, 30, 31);

			// SidebarCalendarColors - _SidebarCalendarColors.HeaderBackgroundStart
			_SidebarCalendarColors.HeaderBackgroundStart = Color.FromArgb(35, 37, 35);

			// SidebarCalendarColors - _SidebarCalendarColors.HeaderBackgroundEnd
			_SidebarCalendarColors.HeaderBackgroundEnd = Color.FromArgb(35, 37, 35);

			// SidebarCalendarColors - _SidebarCalendarColors.TodayHeaderBackgroundStart
			_SidebarCalendarColors.TodayHeaderBackgroundStart = Color.FromArgb(57, 57, 57);

			// SidebarCalendarColors - _SidebarCalendarColors.TodayHeaderBackgroundEnd
			_SidebarCalendarColors.TodayHeaderBackgroundEnd = Color.FromArgb(57, 57, 57);

			// SidebarCalendarColors - _SidebarCalendarColors.HoursBackground
			_SidebarCalendarColors.HoursBackground = Color.FromArgb(28, 30, 31);

			// SidebarCalendarColors - _SidebarCalendarColors.MainNavigationBackground
			_SidebarCalendarColors.MainNavigationBackground = Color.FromArgb(45, 45, 45);

			// SidebarCalendarColors - _SidebarCalendarColors.MainNavigationForeground
			_SidebarCalendarColors.MainNavigationForeground = Color.White;

			// SidebarCalendarColors - _SidebarCalendarColors.HeaderFontColor
			_SidebarCalendarColors.HeaderFontColor = Color.White;

			// SidebarCalendarColors - _SidebarCalendarColors.TodayHeaderFontColor
			_SidebarCalendarColors.TodayHeaderFontColor = Color.White;

			// SidebarCalendarColors - _SidebarCalendarColors.MonthViewHeaderWeekNumbersColor
			_SidebarCalendarColors.MonthViewHeaderWeekNumbersColor = Color.FromArgb(120, 120, 120);

			// SidebarCalendarColors - _SidebarCalendarColors.SubheaderBackground
			_SidebarCalendarColors.SubheaderBackground = Color.FromArgb(28, 30, 31);

			// SidebarCalendarColors - _SidebarCalendarColors.Background
			_SidebarCalendarColors.Background = Color.FromArgb(28, 30, 31);

			// SidebarCalendarColors - _SidebarCalendarColors.WorkingHoursBackground
			_SidebarCalendarColors.WorkingHoursBackground = Color.FromArgb(28, 30, 31);

			// SidebarCalendarColors - _SidebarCalendarColors.NonWorkingHoursBackground
			_SidebarCalendarColors.NonWorkingHoursBackground = Color.FromArgb(28, 30, 31);

			// SidebarCalendarColors - _SidebarCalendarColors.AllDayFontColor
			_SidebarCalendarColors.AllDayFontColor = Color.FromArgb(242, 242, 242);

			// SidebarCalendarColors - _SidebarCalendarColors.HoursFontColor
			_SidebarCalendarColors.HoursFontColor = Color.FromArgb(242, 242, 242);

			// SidebarCalendarColors - _SidebarCalendarColors.SelectedDayBackground
			_SidebarCalendarColors.SelectedDayBackground = Color.FromArgb(74, 99, 121);

			// SidebarCalendarColors - _SidebarCalendarColors.GridStrongLine
			_SidebarCalendarColors.GridStrongLine = Color.FromArgb(66, 67, 69);

			// SidebarCalendarColors - _SidebarCalendarColors.GridLightLine
			_SidebarCalendarColors.GridLightLine = Color.FromArgb(42, 42, 43);

			// SidebarCalendarColors - _SidebarCalendarColors.GridVeryLightLine
			_SidebarCalendarColors.GridVeryLightLine = Color.FromArgb(19, 19, 20);

			// SidebarCalendarColors - _SidebarCalendarColors.GridDarkLine
			_SidebarCalendarColors.GridDarkLine = Color.FromArgb(42, 42, 43);

			// SidebarCalendarColors - _SidebarCalendarColors.MonthViewTodayBorder
			_SidebarCalendarColors.MonthViewTodayBorder = Color.FromArgb(57, 57, 57);

			// SidebarCalendarColors - _SidebarCalendarColors.MonthViewDayHeaderFontColor
			_SidebarCalendarColors.MonthViewDayHeaderFontColor = Color.White;

			// SidebarCalendarColors - _SidebarCalendarColors.MonthViewDayHeaderEvenFontColor
			_SidebarCalendarColors.MonthViewDayHeaderEvenFontColor = Color.White;

			// SidebarCalendarColors - _SidebarCalendarColors.MonthViewDayHeaderStart
			_SidebarCalendarColors.MonthViewDayHeaderStart = Color.Transparent;

			// SidebarCalendarColors - _SidebarCalendarColors.MonthViewDayHeaderEnd
			_SidebarCalendarColors.MonthViewDayHeaderEnd = Color.Transparent;

			// SidebarCalendarColors - _SidebarCalendarColors.EvenMonthBackground
			_SidebarCalendarColors.EvenMonthBackground = Color.FromArgb(45, 45, 45);

			// SidebarCalendarColors - _SidebarCalendarColors.HeaderBorder
			_SidebarCalendarColors.HeaderBorder = Color.FromArgb(120, 120, 120);

			// SidebarCalendarColors - _SidebarCalendarColors.CurrentTimeLine
			_SidebarCalendarColors.CurrentTimeLine = Color.FromArgb(240, 95, 109);

			// SidebarCalendarColors - _SidebarCalendarColors.SelectedEventBorder
			_SidebarCalendarColors.SelectedEventBorder = Color.FromArgb(198, 201, 204);

			// SidebarCalendarColors - _SidebarCalendarColors.InvitationBorder
			_SidebarCalendarColors.InvitationBorder = Color.FromArgb(19, 19, 20);

			// SidebarCalendarColors - _SidebarCalendarColors.RenderEventInvitationsBorders
			_SidebarCalendarColors.RenderEventInvitationsBorders = true;

			// SidebarCalendarColors - _SidebarCalendarColors.RenderEventBorders
			_SidebarCalendarColors.RenderEventBorders = true;

			// SidebarCalendarColors - _SidebarCalendarColors.HeaderTodayCircleFontColor
			_SidebarCalendarColors.HeaderTodayCircleFontColor = Color.White;

			// SidebarCalendarColors - _SidebarCalendarColors.HeaderTodayCircleColor
			_SidebarCalendarColors.HeaderTodayCircleColor = Color.FromArgb(26, 115, 232);

			// SidebarCalendarColors - _SidebarCalendarColors.TodayLinkColor
			_SidebarCalendarColors.TodayLinkColor = Color.FromArgb(97, 173, 255);

			// SidebarCalendarColors - _SidebarCalendarColors.MoreEventsLinkColor
			_SidebarCalendarColors.MoreEventsLinkColor = Color.FromArgb(97, 173, 255);
			// These are the same two false flags as in the main calendar set.
			_SidebarCalendarColors.UseTransparencyForUnselectedEvents = false;
			_SidebarCalendarColors.UseLinearGradientsForEvents = false;
			// This is the same (66, 67, 69) literal as the main calendar set's free/busy
			// background.
			_SidebarCalendarColors.AllAttendeesFreebusyBackground = Color.FromArgb(66, 67, 69);

			// CalendarTasksHeaderBackground
			CalendarTasksHeaderBackground = Color.FromArgb(28, 30, 31);

			// CalendarTasksDraggedTaskPointer
			CalendarTasksDraggedTaskPointer = Color.FromArgb(240, 95, 109);

			// DateSelectorForeground
			DateSelectorForeground = Color.FromArgb(242, 242, 242);

			// DateSelectorVerticalDelimiterLineBetweenWeekNumbers
			DateSelectorVerticalDelimiterLineBetweenWeekNumbers = Color.FromArgb(66, 67, 69);

			// DateSelectorWeekNumbers
			DateSelectorWeekNumbers = Color.FromArgb(143, 146, 148);

			// DateSelectorInactiveForeground
			DateSelectorInactiveForeground = Color.FromArgb(242, 242, 242);

			// DateSelectorSelectionBorder
			DateSelectorSelectionBorder = Color.FromArgb(66, 67, 69);

			// DateSelectorSelectionBackgroundStart
			DateSelectorSelectionBackgroundStart = Color.FromArgb(66, 67, 69);

			// DateSelectorSelectionBackgroundEnd
			DateSelectorSelectionBackgroundEnd = Color.FromArgb(66, 67, 69);

			// UseRoundedCornersForDateSelector
			UseRoundedCornersForDateSelector = true;

			// BusinessCardsColors - _BusinessCardsColors.CardsForeground
			_BusinessCardsColors.CardsForeground = Color.FromArgb(242, 242, 242);

			// BusinessCardsColors - _BusinessCardsColors.CardsBorder
			_BusinessCardsColors.CardsBorder = Color.FromArgb(66, 67, 69);

			// BusinessCardsColors - _BusinessCardsColors.CardsSelectedBorder
			_BusinessCardsColors.CardsSelectedBorder = Color.FromArgb(66, 67, 69);

			// BusinessCardsColors - _BusinessCardsColors.CardsSelectedBackground
			_BusinessCardsColors.CardsSelectedBackground = Color.FromArgb(74, 99, 121);

			// BusinessCardsColors - _BusinessCardsColors.CardsSelectedInactiveBackground
			_BusinessCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(19, 19, 20);

			// BusinessCardsColors - _BusinessCardsColors.Background
			_BusinessCardsColors.Background = Color.FromArgb(28, 30, 31);

			// BusinessCardsColors - _BusinessCardsColors.CardsBackground
			_BusinessCardsColors.CardsBackground = Color.FromArgb(28, 30, 31);

			// BusinessCardsColors - _BusinessCardsColors.CardsHorizontalLine
			_BusinessCardsColors.CardsHorizontalLine = Color.FromArgb(242, 242, 242);

			// ContactsSelectorItemBackground
			ContactsSelectorItemBackground = Color.FromArgb(66, 67, 69);

			// ContactsSelectorItemForeground
			ContactsSelectorItemForeground = Color.FromArgb(242, 242, 242);

			// ContactsSelectorForeground
			ContactsSelectorForeground = Color.FromArgb(242, 242, 242);

			// ContactsSelectorBackground
			ContactsSelectorBackground = Color.FromArgb(28, 30, 31);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsForeground
			_AttachmentCardsColors.CardsForeground = Color.FromArgb(166, 168, 171);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsBorder
			_AttachmentCardsColors.CardsBorder = Color.FromArgb(66, 67, 69);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsSelectedBorder
			_AttachmentCardsColors.CardsSelectedBorder = Color.FromArgb(66, 67, 69);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsSelectedBackground
			_AttachmentCardsColors.CardsSelectedBackground = Color.FromArgb(74, 99, 121);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsSelectedInactiveBackground
			_AttachmentCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(19, 19, 20);

			// AttachmentCardsColors - _AttachmentCardsColors.Background
			_AttachmentCardsColors.Background = Color.FromArgb(28, 30, 31);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsBackground
			_AttachmentCardsColors.CardsBackground = Color.FromArgb(28, 30, 31);

			// AttachmentCardsColors - _AttachmentCardsColors.CardsHorizontalLine
			_AttachmentCardsColors.CardsHorizontalLine = Color.FromArgb(28, 30, 31);

			// CardsColors - _CardsColors.CardsForeground
			_CardsColors.CardsForeground = Color.FromArgb(242, 242, 242);

			// CardsColors - _CardsColors.CardsBorder
			_CardsColors.CardsBorder = Color.FromArgb(28, 30, 31);

			// CardsColors - _CardsColors.CardsSelectedBorder
			_CardsColors.CardsSelectedBorder = Color.FromArgb(198, 201, 204);

			// CardsColors - _CardsColors.CardsSelectedBackground
			_CardsColors.CardsSelectedBackground = Color.FromArgb(74, 99, 121);

			// CardsColors - _CardsColors.CardsSelectedInactiveBackground
			_CardsColors.CardsSelectedInactiveBackground = Color.FromArgb(28, 30, 31);

			// CardsColors - _CardsColors.Background
			_CardsColors.Background = Color.FromArgb(28, 30, 31);

			// CardsColors - _CardsColors.CardsBackground
			_CardsColors.CardsBackground = Color.FromArgb(28, 30, 31);

			// CardsColors - _CardsColors.CardsHorizontalLine
			_CardsColors.CardsHorizontalLine = Color.FromArgb(28, 30, 31);

			// WizardCardsColors - _WizardCardsColors.CardsForeground
			_WizardCardsColors.CardsForeground = Color.White;

			// WizardCardsColors - _WizardCardsColors.CardsBorder
			_WizardCardsColors.CardsBorder = Color.Transparent;

			// WizardCardsColors - _WizardCardsColors.CardsSelectedBorder
			_WizardCardsColors.CardsSelectedBorder = Color.FromArgb(198, 201, 204);

			// WizardCardsColors - _WizardCardsColors.CardsSelectedBackground
			_WizardCardsColors.CardsSelectedBackground = Color.FromArgb(74, 99, 121);

			// WizardCardsColors - _WizardCardsColors.CardsSelectedInactiveBackground
			_WizardCardsColors.CardsSelectedInactiveBackground = Color.FromArgb(19, 19, 20);

			// WizardCardsColors - _WizardCardsColors.Background
			_WizardCardsColors.Background = Color.FromArgb(28, 30, 31);

			// WizardCardsColors - _WizardCardsColors.CardsBackground
			_WizardCardsColors.CardsBackground = Color.Transparent;

			// WizardCardsColors - _WizardCardsColors.CardsHorizontalLine
			_WizardCardsColors.CardsHorizontalLine = Color.Transparent;

			// WidgetHeaderStart
			WidgetHeaderStart = Color.FromArgb(25, 26, 34);

			// WidgetHeaderEnd
			WidgetHeaderEnd = Color.FromArgb(25, 26, 34);

			// WidgetHeaderFontColorDark
			WidgetHeaderFontColorDark = Color.FromArgb(235, 235, 235);

			// WidgetHeaderFontColorLight
			WidgetHeaderFontColorLight = Color.Black;

			// WidgetBackgroundStart
			WidgetBackgroundStart = Color.FromArgb(25, 26, 34);

			// WidgetBackgroundEnd
			WidgetBackgroundEnd = Color.FromArgb(25, 26, 34);

			// WidgetBorder
			WidgetBorder = Color.Black;

			// ProgressBarInfiniteProgress
			ProgressBarInfiniteProgress = Color.FromArgb(105, 141, 172);

			// ProgressBarInfiniteProgressBackground
			ProgressBarInfiniteProgressBackground = Color.FromArgb(19, 19, 20);

			// ProgressBarProgress
			ProgressBarProgress = Color.FromArgb(105, 141, 172);

			// ProgressBarBackground
			ProgressBarBackground = Color.FromArgb(235, 235, 235);

			// SpinningWheelForeground
			SpinningWheelForeground = Color.FromArgb(105, 141, 172);
			// This flag is set false next to the two thumb colours that follow; the thumb colours
			// are assigned whatever the flag holds.
			UseSystemScrollbar = false;
			// The resting thumb, (127, 169, 206), is lighter in every channel than the hover
			// thumb, (105, 141, 172). The button sets use the reverse pairing: (105, 141, 172) at
			// rest and (127, 169, 206) on hover.
			ScrollbarThumb = Color.FromArgb(127, 169, 206);
			// (105, 141, 172) is the same literal as the resting back of the plain and highlighted
			// button sets and as the tab underline colour.
			ScrollbarThumbHover = Color.FromArgb(105, 141, 172);

			// TabInactiveBackColor
			TabInactiveBackColor = Color.Transparent;

			// TabHoverForeColor
			TabHoverForeColor = Color.White;

			// TabHoverBackColor
			TabHoverBackColor = Color.Transparent;

			// TabUnderlineColor
			TabUnderlineColor = Color.FromArgb(105, 141, 172);

			// TabBorderColor
			TabBorderColor = Color.Transparent;

			// TabSpace
			TabSpace = 6;

			// TabPageForeColor
			TabPageForeColor = Color.White;

			// TabPageBackColor
			TabPageBackColor = Color.FromArgb(19, 19, 20);

			// TabForeColor
			TabForeColor = Color.White;

			// TabBackColor
			TabBackColor = Color.Transparent;

			// TabInactiveForeColor
			TabInactiveForeColor = Color.White;

			// AccountWizardBoxHeaderCollapsed
			AccountWizardBoxHeaderCollapsed = Color.FromArgb(66, 67, 69);

			// AccountWizardBoxHeaderExpanded
			AccountWizardBoxHeaderExpanded = Color.FromArgb(19, 19, 20);

			// AccountWizardBoxBorderCollapsed
			AccountWizardBoxBorderCollapsed = Color.FromArgb(66, 67, 69);

			// AccountWizardBoxBorderExpanded
			AccountWizardBoxBorderExpanded = Color.Transparent;

			// AccountWizardBoxBackground
			AccountWizardBoxBackground = Color.FromArgb(19, 19, 20);

			// AccountWizardBoxSpacing
			AccountWizardBoxSpacing = 8;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonBackColor
			_ToolStripButtonColors.ButtonBackColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonTextColor
			_ToolStripButtonColors.ButtonTextColor = Color.FromArgb(242, 242, 242);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonBorderColor
			_ToolStripButtonColors.ButtonBorderColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonDropDownSplitLineColor
			_ToolStripButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonHoverBackColor
			_ToolStripButtonColors.ButtonHoverBackColor = Color.FromArgb(127, 169, 206);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonHoverTextColor
			_ToolStripButtonColors.ButtonHoverTextColor = Color.White;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonBorderHoverColor
			_ToolStripButtonColors.ButtonBorderHoverColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonDropDownSplitLineHoverColor
			_ToolStripButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(188, 215, 239);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonCheckedBackColor
			_ToolStripButtonColors.ButtonCheckedBackColor = Color.FromArgb(42, 42, 43);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonCheckedTextColor
			_ToolStripButtonColors.ButtonCheckedTextColor = Color.White;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonBorderCheckedColor
			_ToolStripButtonColors.ButtonBorderCheckedColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonDropDownSplitLineCheckedColor
			_ToolStripButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(66, 67, 69);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonPressedBackColor
			_ToolStripButtonColors.ButtonPressedBackColor = Color.FromArgb(74, 110, 139);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonPressedTextColor
			_ToolStripButtonColors.ButtonPressedTextColor = Color.White;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonBorderPressedColor
			_ToolStripButtonColors.ButtonBorderPressedColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonDropDownSplitLinePressedColor
			_ToolStripButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(59, 91, 116);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonDisabledBackColor
			_ToolStripButtonColors.ButtonDisabledBackColor = Color.Transparent;

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonDisabledTextColor
			_ToolStripButtonColors.ButtonDisabledTextColor = Color.FromArgb(107, 119, 125);

			// ToolStripButtonColors - _ToolStripButtonColors.ButtonBorderDisabledColor
			_ToolStripButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			// All eight invert flags are true in this set as well. Every button set filled in this
			// constructor gets the same eight true values: caption, three tool-strip sets, plain,
			// sidebar selector and highlighted. In this set the pressed back, (74, 110, 139), is
			// lighter than the checked back, (42, 42, 43).
			_ToolStripButtonColors.ButtonInvertImage = true;
			_ToolStripButtonColors.ButtonCheckedInvertImage = true;
			_ToolStripButtonColors.ButtonPressedInvertImage = true;
			_ToolStripButtonColors.ButtonHoverInvertImage = true;
			// The arrow flags match the image flags, so image and drop-down arrow are treated
			// alike in every state.
			_ToolStripButtonColors.ButtonInvertDropDownArrow = true;
			_ToolStripButtonColors.ButtonCheckedInvertDropDownArrow = true;
			_ToolStripButtonColors.ButtonPressedInvertDropDownArrow = true;
			_ToolStripButtonColors.ButtonHoverInvertDropDownArrow = true;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonBackColor
			_ToolStripHighlightedButtonColors.ButtonBackColor = Color.FromArgb(105, 141, 172);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonTextColor
			_ToolStripHighlightedButtonColors.ButtonTextColor = Color.White;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonBorderColor
			_ToolStripHighlightedButtonColors.ButtonBorderColor = Color.Transparent;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonDropDownSplitLineColor
			_ToolStripHighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(94, 125, 152);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonHoverBackColor
			_ToolStripHighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(127, 169, 206);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonHoverTextColor
			_ToolStripHighlightedButtonColors.ButtonHoverTextColor = Color.White;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonBorderHoverColor
			_ToolStripHighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor
			_ToolStripHighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(92, 125, 151);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonCheckedBackColor
			_ToolStripHighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(41, 63, 74);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonCheckedTextColor
			_ToolStripHighlightedButtonColors.ButtonCheckedTextColor = Color.White;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonBorderCheckedColor
			_ToolStripHighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor
			_ToolStripHighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(59, 91, 116);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonPressedBackColor
			_ToolStripHighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(41, 63, 74);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonPressedTextColor
			_ToolStripHighlightedButtonColors.ButtonPressedTextColor = Color.White;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonBorderPressedColor
			_ToolStripHighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor
			_ToolStripHighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(59, 91, 116);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonDisabledBackColor
			_ToolStripHighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(33, 45, 51);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonDisabledTextColor
			_ToolStripHighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(242, 242, 242);

			// ToolStripHighlightedButtonColors - _ToolStripHighlightedButtonColors.ButtonBorderDisabledColor
			_ToolStripHighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			// These are the same eight true flags. In the tool-strip highlighted set, checked and
			// pressed backs are both (41, 63, 74), darker than the (74, 110, 139) the ordinary
			// highlighted set uses for those states.
			_ToolStripHighlightedButtonColors.ButtonInvertImage = true;
			_ToolStripHighlightedButtonColors.ButtonCheckedInvertImage = true;
			_ToolStripHighlightedButtonColors.ButtonPressedInvertImage = true;
			_ToolStripHighlightedButtonColors.ButtonHoverInvertImage = true;
			// These arrow flags are true, as in every other button set here.
			_ToolStripHighlightedButtonColors.ButtonInvertDropDownArrow = true;
			_ToolStripHighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			_ToolStripHighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			_ToolStripHighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonUnderline
			_ToolStripUnderlinedButtonColors.ButtonUnderline = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonHoverUnderline
			_ToolStripUnderlinedButtonColors.ButtonHoverUnderline = Color.FromArgb(242, 242, 242);

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonCheckedUnderline
			_ToolStripUnderlinedButtonColors.ButtonCheckedUnderline = Color.FromArgb(74, 110, 139);

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonPressedUnderline
			_ToolStripUnderlinedButtonColors.ButtonPressedUnderline = Color.FromArgb(74, 110, 139);

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonBackColor
			_ToolStripUnderlinedButtonColors.ButtonBackColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonTextColor
			_ToolStripUnderlinedButtonColors.ButtonTextColor = Color.White;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonBorderColor
			_ToolStripUnderlinedButtonColors.ButtonBorderColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor
			_ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonHoverBackColor
			_ToolStripUnderlinedButtonColors.ButtonHoverBackColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonHoverTextColor
			_ToolStripUnderlinedButtonColors.ButtonHoverTextColor = Color.White;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonBorderHoverColor
			_ToolStripUnderlinedButtonColors.ButtonBorderHoverColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor
			_ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineHoverColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonCheckedBackColor
			_ToolStripUnderlinedButtonColors.ButtonCheckedBackColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonCheckedTextColor
			_ToolStripUnderlinedButtonColors.ButtonCheckedTextColor = Color.White;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonBorderCheckedColor
			_ToolStripUnderlinedButtonColors.ButtonBorderCheckedColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor
			_ToolStripUnderlinedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonPressedBackColor
			_ToolStripUnderlinedButtonColors.ButtonPressedBackColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonPressedTextColor
			_ToolStripUnderlinedButtonColors.ButtonPressedTextColor = Color.White;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonBorderPressedColor
			_ToolStripUnderlinedButtonColors.ButtonBorderPressedColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor
			_ToolStripUnderlinedButtonColors.ButtonDropDownSplitLinePressedColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonDisabledBackColor
			_ToolStripUnderlinedButtonColors.ButtonDisabledBackColor = Color.Transparent;

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonDisabledTextColor
			_ToolStripUnderlinedButtonColors.ButtonDisabledTextColor = Color.FromArgb(55, 90, 116);

			// ToolStripUnderlinedButtonColors - _ToolStripUnderlinedButtonColors.ButtonBorderDisabledColor
			_ToolStripUnderlinedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			// These are the same eight true flags, even though almost every back, border and split
			// line in this underlined set is Color.Transparent. Its states are told apart mainly
			// by the underlines: (242, 242, 242) on hover and (74, 110, 139) when checked or
			// pressed.
			_ToolStripUnderlinedButtonColors.ButtonInvertImage = true;
			_ToolStripUnderlinedButtonColors.ButtonCheckedInvertImage = true;
			_ToolStripUnderlinedButtonColors.ButtonPressedInvertImage = true;
			_ToolStripUnderlinedButtonColors.ButtonHoverInvertImage = true;
			// These arrow flags are true, matching the image flags above.
			_ToolStripUnderlinedButtonColors.ButtonInvertDropDownArrow = true;
			_ToolStripUnderlinedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			_ToolStripUnderlinedButtonColors.ButtonPressedInvertDropDownArrow = true;
			_ToolStripUnderlinedButtonColors.ButtonHoverInvertDropDownArrow = true;

			// ToolStripColors - _ToolStripColors.SeparatorColor
			_ToolStripColors.SeparatorColor = Color.FromArgb(227, 227, 227);

			// ButtonColors - _ButtonColors.ButtonBackColor
			_ButtonColors.ButtonBackColor = Color.FromArgb(105, 141, 172);

			// ButtonColors - _ButtonColors.ButtonTextColor
			_ButtonColors.ButtonTextColor = Color.White;

			// ButtonColors - _ButtonColors.ButtonBorderColor
			_ButtonColors.ButtonBorderColor = Color.Transparent;

			// ButtonColors - _ButtonColors.ButtonDropDownSplitLineColor
			_ButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(74, 110, 139);

			// ButtonColors - _ButtonColors.ButtonHoverBackColor
			_ButtonColors.ButtonHoverBackColor = Color.FromArgb(127, 169, 206);

			// ButtonColors - _ButtonColors.ButtonHoverTextColor
			_ButtonColors.ButtonHoverTextColor = Color.White;

			// ButtonColors - _ButtonColors.ButtonBorderHoverColor
			_ButtonColors.ButtonBorderHoverColor = Color.Transparent;

			// ButtonColors - _ButtonColors.ButtonDropDownSplitLineHoverColor
			_ButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(188, 215, 239);

			// ButtonColors - _ButtonColors.ButtonCheckedBackColor
			_ButtonColors.ButtonCheckedBackColor = Color.FromArgb(74, 110, 139);

			// ButtonColors - _ButtonColors.ButtonCheckedTextColor
			_ButtonColors.ButtonCheckedTextColor = Color.White;

			// ButtonColors - _ButtonColors.ButtonBorderCheckedColor
			_ButtonColors.ButtonBorderCheckedColor = Color.FromArgb(59, 91, 116);

			// ButtonColors - _ButtonColors.ButtonDropDownSplitLineCheckedColor
			_ButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(105, 141, 172);

			// ButtonColors - _ButtonColors.ButtonPressedBackColor
			_ButtonColors.ButtonPressedBackColor = Color.FromArgb(74, 110, 139);

			// ButtonColors - _ButtonColors.ButtonPressedTextColor
			_ButtonColors.ButtonPressedTextColor = Color.White;

			// ButtonColors - _ButtonColors.ButtonBorderPressedColor
			_ButtonColors.ButtonBorderPressedColor = Color.Transparent;

			// ButtonColors - _ButtonColors.ButtonDropDownSplitLinePressedColor
			_ButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(59, 91, 116);

			// ButtonColors - _ButtonColors.ButtonDisabledBackColor
			_ButtonColors.ButtonDisabledBackColor = Color.FromArgb(68, 71, 74);

			// ButtonColors - _ButtonColors.ButtonDisabledTextColor
			_ButtonColors.ButtonDisabledTextColor = Color.FromArgb(107, 119, 125);

			// ButtonColors - _ButtonColors.ButtonBorderDisabledColor
			_ButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			// These are the same eight true flags. In the plain button set the checked border,
			// (59, 91, 116), is the only opaque border among its five states; the rest are
			// Color.Transparent.
			_ButtonColors.ButtonInvertImage = true;
			_ButtonColors.ButtonCheckedInvertImage = true;
			_ButtonColors.ButtonPressedInvertImage = true;
			_ButtonColors.ButtonHoverInvertImage = true;
			// These arrow flags are true, as in the caption and tool-strip sets.
			_ButtonColors.ButtonInvertDropDownArrow = true;
			_ButtonColors.ButtonCheckedInvertDropDownArrow = true;
			_ButtonColors.ButtonPressedInvertDropDownArrow = true;
			_ButtonColors.ButtonHoverInvertDropDownArrow = true;

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonUnderline
			_SidebarSelectorButtonColors.ButtonUnderline = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonHoverUnderline
			_SidebarSelectorButtonColors.ButtonHoverUnderline = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonCheckedUnderline
			_SidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(105, 141, 172);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonPressedUnderline
			_SidebarSelectorButtonColors.ButtonPressedUnderline = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonBackColor
			_SidebarSelectorButtonColors.ButtonBackColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonTextColor
			_SidebarSelectorButtonColors.ButtonTextColor = Color.FromArgb(143, 146, 148);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonBorderColor
			_SidebarSelectorButtonColors.ButtonBorderColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonDropDownSplitLineColor
			_SidebarSelectorButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonHoverBackColor
			_SidebarSelectorButtonColors.ButtonHoverBackColor = Color.FromArgb(19, 19, 20);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonHoverTextColor
			_SidebarSelectorButtonColors.ButtonHoverTextColor = Color.FromArgb(105, 141, 172);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonBorderHoverColor
			_SidebarSelectorButtonColors.ButtonBorderHoverColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor
			_SidebarSelectorButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonCheckedBackColor
			_SidebarSelectorButtonColors.ButtonCheckedBackColor = Color.FromArgb(19, 19, 20);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonCheckedTextColor
			_SidebarSelectorButtonColors.ButtonCheckedTextColor = Color.FromArgb(105, 141, 172);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonBorderCheckedColor
			_SidebarSelectorButtonColors.ButtonBorderCheckedColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor
			_SidebarSelectorButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonPressedBackColor
			_SidebarSelectorButtonColors.ButtonPressedBackColor = Color.FromArgb(19, 19, 20);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonPressedTextColor
			_SidebarSelectorButtonColors.ButtonPressedTextColor = Color.FromArgb(109, 111, 112);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonBorderPressedColor
			_SidebarSelectorButtonColors.ButtonBorderPressedColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor
			_SidebarSelectorButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonDisabledBackColor
			_SidebarSelectorButtonColors.ButtonDisabledBackColor = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonDisabledTextColor
			_SidebarSelectorButtonColors.ButtonDisabledTextColor = Color.FromArgb(41, 63, 74);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonBorderDisabledColor
			_SidebarSelectorButtonColors.ButtonBorderDisabledColor = Color.FromArgb(28, 30, 31);
			// These are the same eight true flags. The sidebar selector's hover, checked and
			// pressed backs are all (19, 19, 20) against a resting (28, 30, 31), so its active
			// states differ from one another mainly in text and underline colour.
			_SidebarSelectorButtonColors.ButtonInvertImage = true;
			_SidebarSelectorButtonColors.ButtonCheckedInvertImage = true;
			_SidebarSelectorButtonColors.ButtonPressedInvertImage = true;
			_SidebarSelectorButtonColors.ButtonHoverInvertImage = true;
			// These arrow flags are true, matching the image flags.
			_SidebarSelectorButtonColors.ButtonInvertDropDownArrow = true;
			_SidebarSelectorButtonColors.ButtonCheckedInvertDropDownArrow = true;
			_SidebarSelectorButtonColors.ButtonPressedInvertDropDownArrow = true;
			_SidebarSelectorButtonColors.ButtonHoverInvertDropDownArrow = true;

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonUnderline
			_SidebarSelectorButtonColors.ButtonUnderline = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonHoverUnderline
			_SidebarSelectorButtonColors.ButtonHoverUnderline = Color.FromArgb(28, 30, 31);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonCheckedUnderline
			_SidebarSelectorButtonColors.ButtonCheckedUnderline = Color.FromArgb(105, 141, 172);

			// SidebarSelectorButtonColors - _SidebarSelectorButtonColors.ButtonPressedUnderline
			_SidebarSelectorButtonColors.ButtonPressedUnderline = Color.FromArgb(28, 30, 31);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonBackColor
			_HighlightedButtonColors.ButtonBackColor = Color.FromArgb(105, 141, 172);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonTextColor
			_HighlightedButtonColors.ButtonTextColor = Color.White;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonBorderColor
			_HighlightedButtonColors.ButtonBorderColor = Color.Transparent;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonDropDownSplitLineColor
			_HighlightedButtonColors.ButtonDropDownSplitLineColor = Color.FromArgb(127, 169, 206);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonHoverBackColor
			_HighlightedButtonColors.ButtonHoverBackColor = Color.FromArgb(127, 169, 206);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonHoverTextColor
			_HighlightedButtonColors.ButtonHoverTextColor = Color.White;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonBorderHoverColor
			_HighlightedButtonColors.ButtonBorderHoverColor = Color.Transparent;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonDropDownSplitLineHoverColor
			_HighlightedButtonColors.ButtonDropDownSplitLineHoverColor = Color.FromArgb(188, 215, 239);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonCheckedBackColor
			_HighlightedButtonColors.ButtonCheckedBackColor = Color.FromArgb(74, 110, 139);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonCheckedTextColor
			_HighlightedButtonColors.ButtonCheckedTextColor = Color.White;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonBorderCheckedColor
			_HighlightedButtonColors.ButtonBorderCheckedColor = Color.Transparent;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonDropDownSplitLineCheckedColor
			_HighlightedButtonColors.ButtonDropDownSplitLineCheckedColor = Color.FromArgb(220, 220, 220);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonPressedBackColor
			_HighlightedButtonColors.ButtonPressedBackColor = Color.FromArgb(74, 110, 139);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonPressedTextColor
			_HighlightedButtonColors.ButtonPressedTextColor = Color.White;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonBorderPressedColor
			_HighlightedButtonColors.ButtonBorderPressedColor = Color.Transparent;

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonDropDownSplitLinePressedColor
			_HighlightedButtonColors.ButtonDropDownSplitLinePressedColor = Color.FromArgb(59, 91, 116);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonDisabledBackColor
			_HighlightedButtonColors.ButtonDisabledBackColor = Color.FromArgb(28, 30, 31);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonDisabledTextColor
			_HighlightedButtonColors.ButtonDisabledTextColor = Color.FromArgb(242, 242, 242);

			// HighlightedButtonColors - _HighlightedButtonColors.ButtonBorderDisabledColor
			_HighlightedButtonColors.ButtonBorderDisabledColor = Color.Transparent;
			// This is the last of the seven button sets to receive the eight true invert flags.
			// Its checked and pressed backs are both (74, 110, 139), the same pair as the plain
			// button set.
			_HighlightedButtonColors.ButtonInvertImage = true;
			_HighlightedButtonColors.ButtonCheckedInvertImage = true;
			_HighlightedButtonColors.ButtonPressedInvertImage = true;
			_HighlightedButtonColors.ButtonHoverInvertImage = true;
			// These arrow flags are true, completing the eight flags for this set.
			_HighlightedButtonColors.ButtonInvertDropDownArrow = true;
			_HighlightedButtonColors.ButtonCheckedInvertDropDownArrow = true;
			_HighlightedButtonColors.ButtonPressedInvertDropDownArrow = true;
			_HighlightedButtonColors.ButtonHoverInvertDropDownArrow = true;

			// MenuColors - _MenuColors.MenuBackColor
			_MenuColors.MenuBackColor = Color.FromArgb(28, 30, 31);

			// MenuColors - _MenuColors.MenuBorder
			_MenuColors.MenuBorder = Color.FromArgb(28, 30, 31);

			// MenuColors - _MenuColors.MenuItemBorder
			_MenuColors.MenuItemBorder = Color.FromArgb(242, 242, 242);

			// MenuColors - _MenuColors.MenuItemPressedBackColor
			_MenuColors.MenuItemPressedBackColor = Color.FromArgb(74, 110, 139);

			// MenuColors - _MenuColors.MenuItemSelectedBackColor
			_MenuColors.MenuItemSelectedBackColor = Color.FromArgb(74, 110, 139);

			// MenuColors - _MenuColors.MenuItemTextColor
			_MenuColors.MenuItemTextColor = Color.FromArgb(242, 242, 242);

			// MenuColors - _MenuColors.MenuItemDisabledTextColor
			_MenuColors.MenuItemDisabledTextColor = Color.FromArgb(109, 111, 112);

			// MenuColors - _MenuColors.MenuItemPressedTextColor
			_MenuColors.MenuItemPressedTextColor = Color.FromArgb(242, 242, 242);

			// MenuColors - _MenuColors.MenuItemSelectedTextColor
			_MenuColors.MenuItemSelectedTextColor = Color.FromArgb(242, 242, 242);

			// MenuColors - _MenuColors.MenuItemInvertImage
			_MenuColors.MenuItemInvertImage = true;

			// MenuColors - _MenuColors.MenuItemPressedInvertImage
			_MenuColors.MenuItemPressedInvertImage = true;

			// MenuColors - _MenuColors.MenuItemSelectedInvertImage
			_MenuColors.MenuItemSelectedInvertImage = true;

			// MenuColors - _MenuColors.MenuItemInvertExpandArrow
			_MenuColors.MenuItemInvertExpandArrow = true;

			// MenuColors - _MenuColors.MenuItemPressedInvertExpandArrow
			_MenuColors.MenuItemPressedInvertExpandArrow = true;

			// MenuColors - _MenuColors.MenuItemSelectedInvertExpandArrow
			_MenuColors.MenuItemSelectedInvertExpandArrow = true;

			// MenuColors - _MenuColors.SeparatorColor
			_MenuColors.SeparatorColor = Color.FromArgb(28, 30, 31);

			// IsDarkTheme
			IsDarkTheme = true;

			// Label
			Label = Color.FromArgb(242, 242, 242);

			// LabelDisabled
			LabelDisabled = Color.FromArgb(109, 111, 112);

			// PopupBackground
			PopupBackground = Color.FromArgb(105, 141, 172);

			// PopupText
			PopupText = Color.FromArgb(242, 242, 242);

			// RoundedCornersRadius
			RoundedCornersRadius = 5;

			// HighlightColor
			HighlightColor = Color.FromArgb(4, 105, 208);

			// CategoryTabUnreadCountBadgeForeground
			CategoryTabUnreadCountBadgeForeground = Color.FromArgb(242, 242, 242);

			// This set is built after the colour writes because it copies
			// _DataGridColors.FontColor, which was set to Color.White earlier.
			// System.Drawing.Color is a value type, so the value is copied now; later edits to
			// that grid font colour, here or in a derived class, do not reach this set. Placed
			// above that assignment, it would copy whatever the field held before. Only the text
			// colour and ButtonInvertImage are set; other members keep what CustomButtonBaseColors
			// starts with. It has no protected field, so derived classes reach it only through the
			// property.
			OptionSelectorButtonColors = new CustomButtonBaseColors
			{
				ButtonTextColor = _DataGridColors.FontColor,
				ButtonInvertImage = true
			};

			// The renderer is created after every _MenuColors member has been written, so it
			// receives the menu set already filled by this class. It is passed the same field that
			// was bound to the MenuColors property, so both start from one object.
			renderer = new ThemeToolStripRenderer(_MenuColors);

			// This call runs last, after every assignment above, and is passed
			// DefaultColorTheme.Instance. Reading that static member makes sure that type's static
			// initialization has run before the call. Derived-class constructors run after this
			// body, so nothing a derived theme sets is visible to this call.
			CheckAllColorsAssigned(DefaultColorTheme.Instance);
		}

		/// <summary>
		/// This static auto-property initializer runs the constructor once, during type
		/// initialization before Instance is first read. Every caller of Instance shares that one
		/// object, including its settable colour sets, and the public constructor stays available
		/// for an independent copy. If the constructor throws during that initialization, reading
		/// Instance raises TypeInitializationException, and later reads fail the same way.
		/// </summary>
		public static RalroVanDarkColorTheme Instance { get; } = new RalroVanDarkColorTheme();
	}
}
