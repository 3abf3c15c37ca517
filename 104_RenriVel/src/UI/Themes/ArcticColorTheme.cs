/*
 * Defines a light theme whose constructor assigns a palette of colors, spacings and flags to the
 * settings inherited from SerializableColorTheme, mostly white and pale gray with one light blue,
 * 155,203,255, used for hover, focus, pressed and selection states. The constructor creates a
 * ChangeableColorTable first, assigns the widget colors region by region, and then fills that
 * table's menu and tool strip entries through a cast. Once the table is complete it builds the
 * ThemeToolStripRenderer from it. CheckAllColorsAssigned is called last with a new
 * SystemColorTheme, so it runs only after every assignment above has been made.
 */
namespace RenriVel.UI.Themes
{
  using System.Drawing;
  using System.Windows.Forms;

  /// <summary>
  /// A theme with no members of its own: everything it sets lives on SerializableColorTheme, so
  /// this class only supplies values, and adding a setting means adding the property to the base
  /// class first.
  /// </summary>
  public class ArcticColorTheme : SerializableColorTheme
  {
    /// <summary>
    /// Each three-argument Color.FromArgb call here gives an opaque color with alpha 255, and
    /// Color.Transparent has alpha 0. Many Start/End pairs hold the same value, so any gradient
    /// drawn between them comes out as one solid fill. The accent 155,203,255 is repeated as a
    /// literal in every place it appears, so changing the accent means editing each occurrence.
    /// </summary>
    public ArcticColorTheme()
    {




      // This must come before the Menus region, which casts customColorTable to
      // ChangeableColorTable; if another type were assigned here, that cast would throw
      // InvalidCastException.
      customColorTable = new ChangeableColorTable();

      #region MainForm

      #region Outlook style

      // This border color is white, and ShowBorderAroundMainBox below is false, so the value only
      // shows if that flag is switched on.
      MainBoxBorderColor = Color.FromArgb(255, 255, 255);

      FormBackground = Color.FromArgb(240, 240, 240);
      FormForeground = Color.FromArgb(0, 0, 0);

      // The send-mail form is pure white while FormBackground is 240,240,240, which makes it
      // lighter than the other forms.
      SendMailFormBackground = Color.FromArgb(255, 255, 255); //SendMailForm background

      // Start and End are both 234,244,255, so the main and calendar background is a flat pale
      // blue; the same value is reused for the checked-button gradient in the Menus region.
      MainFormBackgroundStart = Color.FromArgb(234, 244, 255); //main and calendar background
      MainFormBackgroundEnd = Color.FromArgb(234, 244, 255);

      // The send-mail border uses the accent blue 155,203,255.
      Border = Color.FromArgb(155, 203, 255); //SendMailBorder

      InformationBarBackground = Color.FromArgb(255, 255, 255);
      AntiphishingBarBackground = Color.FromArgb(255, 255, 255);

      // Both main-box decorations are off, so the main box is drawn with neither a shadow nor a
      // border.
      DrawShadowAroundMainBox = false;
      ShowBorderAroundMainBox = false;

      // Splitter lines are turned on, and VerticalSplitterLinesSpace sets the gap for them as a
      // plain integer.
      ShowMainFormVerticalSplitterLines = true;
      VerticalSplitterLinesSpace = 10;

      // Multiline message rows step down in darkness: the first line is black, the second
      // 72,72,72, and the time 130,130,130, so the lines further down read as less prominent.
      MessagesMultilineFirstLineColor = Color.FromArgb(0, 0, 0);
      MessagesMultilineSecondLineColor = Color.FromArgb(72, 72, 72);
      MessagesMultilineTimeColor = Color.FromArgb(130, 130, 130);
      // Two spacing values for the message rows, 8 and 6, given as plain integers in the same
      // style as the other spacing settings.
      MessagesSplitterSpace1 = 8;
      MessagesSplitterSpace2 = 6;

      // A white, flat search header over a white grid, with 10 units of spacing between them.
      SearchHeaderBackgroundStart = Color.FromArgb(255, 255, 255);
      SearchHeaderBackgroundEnd = Color.FromArgb(255, 255, 255);
      SearchHeaderFontColor = Color.FromArgb(0, 0, 0); //searchHeader line
      SearchHeaderAndDataGridSpace = 10;

      // Mail header text uses three tones: a brighter blue for links, a duller blue for the
      // subject, and mid gray for the rest.
      MailHeaderBackground = Color.FromArgb(255, 255, 255);
      MailHeaderLink = Color.FromArgb(86, 151, 255);
      MailHeaderSubject = Color.FromArgb(88, 135, 206);
      MailHeaderForeground = Color.FromArgb(109, 109, 109);

      // Grid headers are flat white at rest, accent blue on hover and 208,230,254 when pressed;
      // each state sets the same Start, Middle and End color.
      GridHeaderStart = Color.FromArgb(255, 255, 255);
      GridHeaderMiddle = Color.FromArgb(255, 255, 255);
      GridHeaderEnd = Color.FromArgb(255, 255, 255);
      GridHeaderHoveredStart = Color.FromArgb(155, 203, 255);
      GridHeaderHoveredMiddle = Color.FromArgb(155, 203, 255);
      GridHeaderHoveredEnd = Color.FromArgb(155, 203, 255);
      GridHeaderPressedStart = Color.FromArgb(208, 230, 254);
      GridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
      GridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
      GridHeaderFontColor = Color.FromArgb(100, 100, 100);
      GridBackground = Color.FromArgb(255, 255, 255);
      // Odd rows are 248,248,248 against the white GridBackground, which gives a faint alternating
      // stripe.
      GridOddItemBackground = Color.FromArgb(248, 248, 248);
      // Selected rows are 198,226,255 while the grid has focus and 204,218,234 when it does not,
      // and the focused row takes the stronger accent 155,203,255.
      GridSelectedItemBackgroundStart = Color.FromArgb(198, 226, 255);
      GridSelectedItemBackgroundEnd = Color.FromArgb(198, 226, 255);
      GridSelectedItemBackgroundInactiveStart = Color.FromArgb(204, 218, 234);
      GridSelectedItemBackgroundInactiveEnd = Color.FromArgb(204, 218, 234);
      GridFocusedItemBackgroundStart = Color.FromArgb(155, 203, 255);
      GridFocusedItemBackgroundEnd = Color.FromArgb(155, 203, 255);
      GridSelectedItemFontColor = Color.FromArgb(0, 0, 0);
      // The property name is spelled GridFocusedItemRecangle on the base class, so it has to be
      // written exactly like this.
      GridFocusedItemRecangle = Color.FromArgb(155, 203, 255);
      // GridColor is white, the same as GridBackground, so grid lines blend into the background.
      GridColor = Color.FromArgb(255, 255, 255);
      GridSelectedItemBorder = Color.FromArgb(198, 226, 255);
      // Alpha 0, so no border is visible around disabled items.
      GridDisabledItemBorder = Color.Transparent;
      // Here the multiline header hover text uses the accent blue; the matching MainForm value in
      // the separate-style region is darker, 17,82,156.
      GridMultilineHeaderHoveredFontColor = Color.FromArgb(155, 203, 255);

      // Grid selection keeps square corners, just like the tree view, attachment and date selector
      // selections set further down.
      UseRoundedCornersForDatagridSelection = false;

      #endregion

      #region Separate style (not used here)

      // These values copy the Outlook-style grid above one for one; the only difference is the
      // multiline header hover font color at the end of this block.
      MainFormGridHeaderStart = Color.FromArgb(255, 255, 255);
      MainFormGridHeaderMiddle = Color.FromArgb(255, 255, 255);
      MainFormGridHeaderEnd = Color.FromArgb(255, 255, 255);
      MainFormGridHeaderHoveredStart = Color.FromArgb(155, 203, 255);
      MainFormGridHeaderHoveredMiddle = Color.FromArgb(155, 203, 255);
      MainFormGridHeaderHoveredEnd = Color.FromArgb(155, 203, 255);
      MainFormGridHeaderPressedStart = Color.FromArgb(208, 230, 254);
      MainFormGridHeaderPressedMiddle = Color.FromArgb(208, 230, 254);
      MainFormGridHeaderPressedEnd = Color.FromArgb(208, 230, 254);
      MainFormGridHeaderFontColor = Color.FromArgb(100, 100, 100);
      MainFormGridBackground = Color.FromArgb(255, 255, 255);
      MainFormGridOddItemBackground = Color.FromArgb(248, 248, 248);
      MainFormGridSelectedItemBackgroundStart = Color.FromArgb(198, 226, 255);
      MainFormGridSelectedItemBackgroundEnd = Color.FromArgb(198, 226, 255);
      MainFormGridSelectedItemBackgroundInactiveStart = Color.FromArgb(204, 218, 234);
      MainFormGridSelectedItemBackgroundInactiveEnd = Color.FromArgb(204, 218, 234);
      MainFormGridFocusedItemBackgroundStart = Color.FromArgb(155, 203, 255);
      MainFormGridFocusedItemBackgroundEnd = Color.FromArgb(155, 203, 255);
      MainFormGridSelectedItemFontColor = Color.FromArgb(0, 0, 0);
      MainFormGridFocusedItemRecangle = Color.FromArgb(155, 203, 255);
      MainFormGridColor = Color.FromArgb(255, 255, 255);
      MainFormGridSelectedItemBorder = Color.FromArgb(198, 226, 255);
      MainFormGridDisabledItemBorder = Color.Transparent;
      MainFormGridMultilineHeaderHoveredFontColor = Color.FromArgb(17, 82, 156);

      #endregion

      #endregion

      #region Groups

      #region Outlook style

      // Unlike most pairs in this theme, Groups has a real gradient, running from 235,235,235 down
      // to 194,194,194.
      GroupsBackgroundStart = Color.FromArgb(235, 235, 235);
      GroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
      GroupsForeground = Color.FromArgb(86, 151, 255);
      GroupsBorder = Color.FromArgb(155, 203, 255);
      GroupsItemsCount = Color.FromArgb(160, 160, 160);
      // Group selection and focus use the same two blues as grid selection and focus, which keeps
      // the highlight consistent across the two lists.
      GroupsSelectedBackgroundStart = Color.FromArgb(198, 226, 255);
      GroupsSelectedBackgroundEnd = Color.FromArgb(198, 226, 255);
      GroupsSelectedForeground = Color.FromArgb(0, 0, 0);
      GroupsFocusedBackgroundStart = Color.FromArgb(155, 203, 255);
      GroupsFocusedBackgroundEnd = Color.FromArgb(155, 203, 255);

      #endregion

      #region Separate style (not used here)

      // A copy of the Outlook-style group values above, with no differences.
      MainFormGroupsBackgroundStart = Color.FromArgb(235, 235, 235);
      MainFormGroupsBackgroundEnd = Color.FromArgb(194, 194, 194);
      MainFormGroupsForeground = Color.FromArgb(86, 151, 255);
      MainFormGroupsBorder = Color.FromArgb(155, 203, 255);
      MainFormGroupsItemsCount = Color.FromArgb(160, 160, 160);
      MainFormGroupsSelectedBackgroundStart = Color.FromArgb(198, 226, 255);
      MainFormGroupsSelectedBackgroundEnd = Color.FromArgb(198, 226, 255);
      MainFormGroupsSelectedForeground = Color.FromArgb(0, 0, 0);
      MainFormGroupsFocusedBackgroundStart = Color.FromArgb(155, 203, 255);
      MainFormGroupsFocusedBackgroundEnd = Color.FromArgb(155, 203, 255);

      #endregion

      #endregion

      #region Sidebar

      SidebarMinimizedFontColor = Color.FromArgb(102, 102, 102);
      SidebarMinimizedMouseOverFontColor = Color.FromArgb(86, 151, 255);
      // Transparent data grid, header and border colors in the sidebar let whatever is drawn
      // beneath show through.
      SidebarDataGridBackground = Color.Transparent;
      SidebarBoxExpandedHeaderFontColor = Color.FromArgb(47, 47, 47);
      SidebarBoxCollapsedHeaderFontColor = Color.FromArgb(47, 47, 47);
      SidebarBoxHeaderFontLight = Color.Transparent;
      SidebarHeaderStart = Color.Transparent;
      SidebarHeaderEnd = Color.Transparent;
      SidebarHoveredHeaderStart = Color.Transparent;
      SidebarHoveredHeaderEnd = Color.Transparent;
      SidebarBorder = Color.Transparent;
      // SidebarBorder is transparent while this lighter border is 221,221,221, so only this one
      // can actually be seen.
      SidebarBorderLight = Color.FromArgb(221, 221, 221);
      SidebarHeaderFontColor = Color.FromArgb(47, 47, 47);
      // A flat 240,240,240 sidebar background that matches FormBackground and
      // LeftSpineSplitterForeground.
      SidebarBackgroundStart = Color.FromArgb(240, 240, 240);
      SidebarBackgroundEnd = Color.FromArgb(240, 240, 240);
      SidebarCloseButtonBackgroundStart = Color.FromArgb(155, 203, 255);
      SidebarCloseButtonBackgroundEnd = Color.FromArgb(155, 203, 255);
      // Square sidebar boxes: a round size of 0, no border and no gradient on the box header.
      ShowBorderAroundRightSidebarBox = false;
      UseLinearGradientForSidebarBoxHeader = false;
      SidebarBoxRoundSize = 0;
      SidebarBoxSettingsIconOverColor = Color.FromArgb(115, 149, 192);
      SidebarBoxSettingsIconColor = Color.FromArgb(144, 144, 144);
      LeftSpineSplitterForeground = Color.FromArgb(240, 240, 240);
      ShowBorderAroundLeftSpineBox = false;
      // The header font size is a bare integer, 15, so its unit depends on whatever reads it.
      SidebarBoxHeaderFontSize = 15;
      SidebarBoxOverHeaderFontColor = Color.FromArgb(86, 151, 255);
      SidebarBoxHeaderLine = Color.Transparent;
      // Header icons are off, and SidebarBoxHeaderLine above is transparent, so box headers show
      // text only.
      SidebarBoxHeaderShowIcons = false;

      // Sidebar buttons are the gradient exception here: at rest they run from near-white
      // 250,252,254 to 225,229,232, and when toggled they switch to darker grays, 171,174,177 to
      // 201,205,208.
      SidebarButtonBorder = Color.FromArgb(171, 168, 162);
      SidebarButtonBackgroundStart = Color.FromArgb(250, 252, 254);
      SidebarButtonBackgroundEnd = Color.FromArgb(225, 229, 232);
      SidebarButtonFontColor = Color.FromArgb(0, 0, 0);
      SidebarButtonToggledBackgroundStart = Color.FromArgb(171, 174, 177);
      SidebarButtonToggledBackgroundEnd = Color.FromArgb(201, 205, 208);
      SidebarButtonToggleFontColor = Color.FromArgb(0, 0, 0);

      // A white contact details panel whose captions use the link blue 86,151,255.
      SidebarContactDetailsBackground = Color.FromArgb(255, 255, 255);
      SidebarContactDetailsCaptionForeground = Color.FromArgb(86, 151, 255);

      #endregion

      #region Chat    

      DetachedChatWindowHeaderIconsColor = Color.FromArgb(142, 142, 142);

      #endregion

      #region Toolbar

      // A flat white toolbar. ShowBorderAroundSidebarBoxHeader is set in this region as well, even
      // though it is a sidebar setting.
      ToolbarBackgroundStart = Color.FromArgb(255, 255, 255);
      ToolbarBackgroundEnd = Color.FromArgb(255, 255, 255);
      ShowBorderAroundSidebarBoxHeader = false;

      #endregion

      #region PopupForms

      // Popups get a white background, a 160,160,160 border and near-black 41,41,41 text.
      PopupFormBackgroundStart = Color.FromArgb(255, 255, 255);
      PopupFormBackgroundEnd = Color.FromArgb(255, 255, 255);
      PopupFormBorder = Color.FromArgb(160, 160, 160);
      PopupFormForeground = Color.FromArgb(41, 41, 41);

      #endregion

      #region TreeViewBox

      #region Outlook style

      // First-level tree nodes use the slate 69,82,96, and deeper nodes use black.
      TreeViewFirstLevelForeground = Color.FromArgb(69, 82, 96);
      TreeViewForeground = Color.FromArgb(0, 0, 0);
      // The tree view selection is the accent blue when active and 204,218,234 when inactive, with
      // both borders transparent; this matches the active and inactive colors of the grid.
      TreeViewSelectedItemBackgroundStart = Color.FromArgb(155, 203, 255);
      TreeViewSelectedItemBackgroundEnd = Color.FromArgb(155, 203, 255);
      TreeViewSelectedItemBorder = Color.Transparent;
      TreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(204, 218, 234);
      TreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(204, 218, 234);
      TreeViewSelectedInactiveItemBorder = Color.Transparent;

      UseRoundedCornersForTreeViewSelection = false;

      #endregion

      #region Separate style (not used here)

      // A copy of the Outlook-style tree view values above, with no differences.
      MainFormTreeViewFirstLevelForeground = Color.FromArgb(69, 82, 96);
      MainFormTreeViewForeground = Color.FromArgb(0, 0, 0);
      MainFormTreeViewSelectedItemBackgroundStart = Color.FromArgb(155, 203, 255);
      MainFormTreeViewSelectedItemBackgroundEnd = Color.FromArgb(155, 203, 255);
      MainFormTreeViewSelectedItemBorder = Color.Transparent;
      MainFormTreeViewSelectedInactiveItemBackgroundStart = Color.FromArgb(204, 218, 234);
      MainFormTreeViewSelectedInactiveItemBackgroundEnd = Color.FromArgb(204, 218, 234);
      MainFormTreeViewSelectedInactiveItemBorder = Color.Transparent;

      #endregion

      #endregion

      #region Unread count

      // Both unread-count backgrounds are transparent, so only the text color shows, and it
      // switches from link blue to 220,20,60 in the warning state.
      UnreadCountBackground = Color.Transparent;
      UnreadCountWarningBackground = Color.Transparent;
      UnreadCountForeground = Color.FromArgb(86, 151, 255);
      UnreadCountWarningForeground = Color.FromArgb(220, 20, 60);

      #endregion

      #region Attachments

      // Attachments keep square selection corners, and the background is white behind a
      // 205,205,205 border.
      UseRoundedCornersForAttachmentSelection = false;

      AttachmentsBackground = Color.FromArgb(255, 255, 255);
      AttachmentBorder = Color.FromArgb(205, 205, 205);
      AttachmentInactiveBorder = Color.FromArgb(235, 235, 235);
      AttachmentSelectedBorder = Color.FromArgb(153, 153, 153);
      // A selected attachment is accent blue with a 153,153,153 border while it is active, and
      // 235,235,235 for both fill and border when it is not.
      AttachmentSelectedBackground = Color.FromArgb(155, 203, 255);
      AttachmentsInactiveArrows = Color.FromArgb(160, 160, 160);
      AttachmentSelectedInactiveBorder = Color.FromArgb(235, 235, 235);
      AttachmentSelectedInactiveBackground = Color.FromArgb(235, 235, 235);

      #endregion

      #region Notifications window

      // The notification header icon goes from 108,151,204 to the darker 92,128,174 when the
      // pointer is over it.
      NotificationWindowHeaderIconColor = Color.FromArgb(108, 151, 204);
      NotificationWindowHeaderIconOverColor = Color.FromArgb(92, 128, 174);

      NotificationWindowHeaderForeground = Color.FromArgb(0, 0, 0);
      NotificationWindowForeground = Color.FromArgb(0, 0, 0);

      NotificationWindowBackgroundStart = Color.FromArgb(255, 255, 255);
      NotificationWindowBackgroundEnd = Color.FromArgb(255, 255, 255);

      // The notification header runs from 234,245,255 to 210,229,255, a real gradient, unlike the
      // flat white body.
      NotificationWindowHeaderStart = Color.FromArgb(234, 245, 255);
      NotificationWindowHeaderEnd = Color.FromArgb(210, 229, 255);

      NotificationWindowHeaderBorder = Color.FromArgb(132, 172, 221);
      NotificationWindowBorder = Color.FromArgb(160, 160, 160);

      // Both background colors are white, so the angle of 90 makes no visible difference with this
      // palette.
      NotificationWindowBackgroundGradientAngle = 90;

      #endregion

      #region Calendar

      CalendarMainNavigationBackground = Color.FromArgb(255, 255, 255);

      // A flat calendar header in 120,156,193 with white text, including the text on today's
      // header.
      CalendarHeaderStart = Color.FromArgb(120, 156, 193);
      CalendarHeaderEnd = Color.FromArgb(120, 156, 193);
      CalendarHeaderFontColor = Color.FromArgb(255, 255, 255);
      CalendarTodayHeaderFontColor = Color.FromArgb(255, 255, 255);
      CalendarSubheaderBackground = Color.FromArgb(255, 255, 255);
      CalendarBackground = Color.FromArgb(242, 248, 255);

      // Non-working hours are white, the same as CalendarHoursBackground, so they look no
      // different from working hours.
      CalendarNonWorkingHoursBackground = Color.FromArgb(255, 255, 255);

      CalendarHoursBackground = Color.FromArgb(255, 255, 255);
      CalendarHoursFontColor = Color.FromArgb(120, 120, 120);

      // The active day uses the accent blue.
      CalendarActiveDayBackground = Color.FromArgb(155, 203, 255);

      // The strong, very light and dark grid lines are all 200,200,200; only the light line
      // differs, at 235,235,235.
      CalendarGridStrongLine = Color.FromArgb(200, 200, 200);
      CalendarGridLightLine = Color.FromArgb(235, 235, 235);
      CalendarGridVeryLightLine = Color.FromArgb(200, 200, 200);
      CalendarGridDarkLine = Color.FromArgb(200, 200, 200);

      CalendarMonthViewDayHeaderFontColor = Color.FromArgb(50, 50, 50);
      CalendarMonthViewDayHeaderStart = Color.FromArgb(224, 239, 255);
      CalendarMonthViewDayHeaderEnd = Color.FromArgb(224, 239, 255);
      // Today is filled with 90,117,145, the same color used for CalendarHeaderBorder.
      CalendarTodayBackgroundStart = Color.FromArgb(90, 117, 145);
      CalendarTodayBackgroundEnd = Color.FromArgb(90, 117, 145);

      CalendarHeaderBorder = Color.FromArgb(90, 117, 145);

      // The four-argument overload takes alpha first, so this current-time line is orange-red
      // drawn at 80 of 255 opacity, which lets events behind it show through.
      CalendarCurrentTimeLine = Color.FromArgb(80, 255, 69, 0);

      CalendarNavigationBackground = Color.FromArgb(255, 255, 255);
      CalendarNavigationForeground = Color.FromArgb(0, 0, 0);

      CalendarEvenMonthBackground = Color.FromArgb(255, 255, 255);

      CalendarTasksHeaderBackground = Color.FromArgb(255, 255, 255);

      // Pure red, which sets the dragged-task pointer apart from everything else in the palette.
      CalendarTasksDraggedTaskPointer = Color.FromArgb(255, 0, 0);
      // Unselected events are drawn without transparency or gradients.
      CalendarUseTransparencyForUnselectedEvents = false;
      CalendarUseLinearGradientsForEvents = false;

      #endregion

      #region Date selector

      DateSelectorForeground = Color.FromArgb(0, 0, 0);
      DateSelectorInactiveForeground = Color.FromArgb(109, 109, 109);

      // The selected date has a 132,172,221 border, the same as NotificationWindowHeaderBorder,
      // and a near-white 249,252,255 fill that does not change when inactive; only the border
      // lightens to 215,230,247.
      DateSelectorSelectionBorder = Color.FromArgb(132, 172, 221);
      DateSelectorSelectionBackgroundStart = Color.FromArgb(249, 252, 255);
      DateSelectorSelectionBackgroundEnd = Color.FromArgb(249, 252, 255);

      DateSelectorSelectionInactiveBackgroundStart = Color.FromArgb(249, 252, 255);
      DateSelectorSelectionInactiveBackgroundEnd = Color.FromArgb(249, 252, 255);
      DateSelectorSelectionInactiveBorder = Color.FromArgb(215, 230, 247);

      UseRoundedCornersForDateSelector = false;

      #endregion

      #region Business cards

      // A selected business card uses the grid selection blue 198,226,255, and a hovered card uses
      // the same blue for its border.
      BusinessCardsBorder = Color.FromArgb(231, 232, 233);
      BusinessCardsForeground = Color.FromArgb(50, 50, 50);
      BusinessCardsSelectedCardBackground = Color.FromArgb(198, 226, 255);
      BusinessCardsHoveredBorder = Color.FromArgb(198, 226, 255);
      BusinessCardsBackground = Color.FromArgb(255, 255, 255);
      BusinessCardsCardBackground = Color.FromArgb(255, 255, 255);

      #endregion

      #region Widgets

      // Widget headers run from 242,244,245 to 204,207,207, and WidgetBorder reuses that end
      // color.
      WidgetHeaderStart = Color.FromArgb(242, 244, 245);
      WidgetHeaderEnd = Color.FromArgb(204, 207, 207);
      // Two header font colors, black and near-white 235,237,238, so text can contrast with a
      // header whether it is light or dark.
      WidgetHeaderFontColorDark = Color.FromArgb(0, 0, 0);
      WidgetHeaderFontColorLight = Color.FromArgb(235, 237, 238);
      WidgetBackgroundStart = Color.FromArgb(247, 249, 250);
      WidgetBackgroundEnd = Color.FromArgb(246, 246, 246);
      WidgetBorder = Color.FromArgb(204, 207, 207);

      #endregion

      #region Menus

      // Caching the cast in a local means the type is checked once rather than once per
      // assignment; every menu and tool strip color below is written through it.
      var locCustomColorTable = (ChangeableColorTable)this.customColorTable;
      // Checked buttons use the main form background 234,244,255 for all three gradient stops, and
      // both of their highlight borders are transparent.
      locCustomColorTable.ButtonCheckedGradientBegin = Color.FromArgb(234, 244, 255);
      locCustomColorTable.ButtonCheckedGradientEnd = Color.FromArgb(234, 244, 255);
      locCustomColorTable.ButtonCheckedGradientMiddle = Color.FromArgb(234, 244, 255);
      locCustomColorTable.ButtonCheckedHighlight = Color.Transparent;
      locCustomColorTable.ButtonCheckedHighlightBorder = Color.Transparent;
      locCustomColorTable.ButtonPressedBorder = Color.Transparent;
      // Pressed and selected buttons are flat accent blue; the pressed border and the selected
      // border are both transparent.
      locCustomColorTable.ButtonPressedGradientBegin = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonPressedGradientEnd = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonPressedGradientMiddle = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonPressedHighlight = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonPressedHighlightBorder = Color.Transparent;
      locCustomColorTable.ButtonSelectedBorder = Color.Transparent;
      locCustomColorTable.ButtonSelectedGradientBegin = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonSelectedGradientEnd = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonSelectedGradientMiddle = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonSelectedHighlight = Color.FromArgb(155, 203, 255);
      locCustomColorTable.ButtonSelectedHighlightBorder = Color.FromArgb(155, 203, 255);
      // Both grip colors are the accent, so the grip dots draw in one color.
      locCustomColorTable.GripDark = Color.FromArgb(155, 203, 255);
      locCustomColorTable.GripLight = Color.FromArgb(155, 203, 255);
      // All three check backgrounds are transparent, so checked menu items get no filled box
      // behind the check mark.
      locCustomColorTable.CheckBackground = Color.Transparent;
      locCustomColorTable.CheckPressedBackground = Color.Transparent;
      locCustomColorTable.CheckSelectedBackground = Color.Transparent;
      // The image margin is white normally and 245,245,245 when revealed.
      locCustomColorTable.ImageMarginGradientBegin = Color.FromArgb(255, 255, 255);
      locCustomColorTable.ImageMarginGradientEnd = Color.FromArgb(255, 255, 255);
      locCustomColorTable.ImageMarginGradientMiddle = Color.FromArgb(255, 255, 255);
      locCustomColorTable.ImageMarginRevealedGradientBegin = Color.FromArgb(245, 245, 245);
      locCustomColorTable.ImageMarginRevealedGradientEnd = Color.FromArgb(245, 245, 245);
      locCustomColorTable.ImageMarginRevealedGradientMiddle = Color.FromArgb(245, 245, 245);
      // Menu borders and item borders use the accent, and pressed or selected items are filled
      // with it.
      locCustomColorTable.MenuBorder = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemBorder = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemPressedGradientBegin = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemPressedGradientEnd = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemPressedGradientMiddle = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemSelected = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemSelectedGradientBegin = Color.FromArgb(155, 203, 255);
      locCustomColorTable.MenuItemSelectedGradientEnd = Color.FromArgb(155, 203, 255);
      // Menu strip, tool strip and panel colors are all flat 196,217,239.
      locCustomColorTable.MenuStripGradientBegin = Color.FromArgb(196, 217, 239);
      locCustomColorTable.MenuStripGradientEnd = Color.FromArgb(196, 217, 239);
      // The rafting container runs from 247,249,250 to 226,226,226, and the content panel from
      // 240,244,247 to 196,217,239; these are real gradients, unlike the flat strips.
      locCustomColorTable.RaftingContainerGradientBegin = Color.FromArgb(247, 249, 250);
      locCustomColorTable.RaftingContainerGradientEnd = Color.FromArgb(226, 226, 226);
      // Only the dark half of a separator is visible, 91,120,150, since the light half is
      // transparent.
      locCustomColorTable.SeparatorDark = Color.FromArgb(91, 120, 150);
      locCustomColorTable.SeparatorLight = Color.Transparent;
      locCustomColorTable.StatusStripGradientBegin = Color.FromArgb(225, 235, 247);
      locCustomColorTable.StatusStripGradientEnd = Color.FromArgb(225, 235, 247);
      locCustomColorTable.ToolStripContentPanelGradientBegin = Color.FromArgb(240, 244, 247);
      locCustomColorTable.ToolStripContentPanelGradientEnd = Color.FromArgb(196, 217, 239);
      locCustomColorTable.ToolStripDropDownBackground = Color.FromArgb(255, 255, 255);
      locCustomColorTable.ToolStripGradientBegin = Color.FromArgb(196, 217, 239);
      locCustomColorTable.ToolStripGradientEnd = Color.FromArgb(196, 217, 239);
      locCustomColorTable.ToolStripGradientMiddle = Color.FromArgb(196, 217, 239);
      locCustomColorTable.ToolStripPanelGradientBegin = Color.FromArgb(196, 217, 239);
      locCustomColorTable.ToolStripPanelGradientEnd = Color.FromArgb(196, 217, 239);

      // The renderer is built only after every table entry is set, so it gets the finished values
      // whether it copies them or keeps a reference to the table.
      renderer = new ThemeToolStripRenderer(locCustomColorTable);

      #endregion

      #region Other

      // IsModernTheme is true, and the main datagrid selection keeps square corners in line with
      // the other selections.
      IsModernTheme = true;
      UseRoundedCornersForMainDatagridSelection = false;

      #endregion

      // This runs last, after every assignment in the constructor, and is handed a fresh
      // SystemColorTheme instance.
      CheckAllColorsAssigned(new SystemColorTheme());
    }
  }
}
