/*
 * Holds a theme's colors, flags and sizes in protected fields behind public get/set properties,
 * and builds such a theme from an XML file. LoadFromFile opens an XmlReader on the file and hands
 * it to ThemeSerializer to build an instance. On any exception it uses a blank instance instead
 * and shows an error box, and in both cases it closes the reader. It then calls
 * CheckAllColorsAssigned with a fresh DefaultColorTheme. That method walks the public instance
 * properties by reflection and copies across, by property name, each writable Color still equal to
 * Color.Empty, plus the tool strip color table if that is null. Setting ToolStripColors is the
 * only path that creates the tool strip renderer.
 */
using RenriVel.Resources.UI;
using RenriVel.Storage;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace RenriVel.UI.Themes
{
	/// <summary>
	/// SerializableColorTheme
	/// </summary>
	public class SerializableColorTheme : IColorTheme
	{
		#region Fields

		/// <summary>
		/// The one color table this theme owns. Its getter hands it out as a
		/// ProfessionalColorTable, and the renderer built in the ToolStripColors setter wraps this
		/// same instance.
		/// </summary>
		protected CustomColorTable customColorTable;
		/// <summary>
		/// Only the ToolStripColors setter assigns it, always together with customColorTable, so
		/// after any accepted set the renderer and the stored table refer to the same table.
		/// </summary>
		protected ToolStripProfessionalRenderer renderer;

		/// <summary>
		/// CheckAllColorsAssigned never looks at this flag or any other bool field, so any flag a
		/// loaded file leaves unset stays false.
		/// </summary>
		protected bool isModernTheme;
		/// <summary>
		/// Being an Image, it falls outside both branches of the fallback pass, so a theme without
		/// a screenshot keeps null.
		/// </summary>
		protected Image screenshot;

		/// <summary>
		/// Grid header colors come as Start/Middle/End triples for the normal, hovered and pressed
		/// states. Like every Color field here without an initializer, each starts as
		/// default(Color). That equals Color.Empty, which is exactly what CheckAllColorsAssigned
		/// treats as unset.
		/// </summary>
		protected Color gridHeaderStart;
		protected Color gridHeaderMiddle;
		protected Color gridHeaderEnd;

		protected Color gridHeaderHoveredStart;
		protected Color gridHeaderHoveredMiddle;
		protected Color gridHeaderHoveredEnd;

		protected Color gridHeaderPressedStart;
		protected Color gridHeaderPressedMiddle;
		protected Color gridHeaderPressedEnd;

		protected Color gridHeaderFontColor;

		/// <summary>
		/// Body colors of the grid, each with its own property. A single missing entry is
		/// back-filled on its own, while its neighbours keep the values that were set.
		/// </summary>
		protected Color gridBackground;
		protected Color gridSelectedItemBackgroundInactiveStart;
		protected Color gridSelectedItemBackgroundInactiveEnd;
		protected Color gridFocusedItemBackgroundStart;
		protected Color gridFocusedItemBackgroundEnd;
		/// <summary>
		/// Exposed as GridFocusedItemRecangle, and the fallback pass matches on that exact property
		/// name.
		/// </summary>
		protected Color gridFocusedItemRecangle;
		protected Color gridSelectedItemFontColor;
		protected Color gridSelectedItemBorder;
		protected Color gridDisabledItemBorder;
		protected Color gridMultilineHeaderHoveredFontColor;

		protected Color gridColor;
		protected Color gridSelectedItemBackgroundStart;
		protected Color gridSelectedItemBackgroundEnd;
		protected Color gridOddItemBackground;

		/// <summary>
		/// The main-form grid set repeats the grid set above member for member, so the main form's
		/// grid and the other grids can take different values. Each of these is filled from the
		/// fallback by its MainForm-prefixed property name, never from the matching plain grid
		/// value.
		/// </summary>
		protected Color mainFormGridHeaderStart;
		protected Color mainFormGridHeaderMiddle;
		protected Color mainFormGridHeaderEnd;

		protected Color mainFormGridHeaderHoveredStart;
		protected Color mainFormGridHeaderHoveredMiddle;
		protected Color mainFormGridHeaderHoveredEnd;

		protected Color mainFormGridHeaderPressedStart;
		protected Color mainFormGridHeaderPressedMiddle;
		protected Color mainFormGridHeaderPressedEnd;

		protected Color mainFormGridHeaderFontColor;

		protected Color mainFormGridBackground;
		protected Color mainFormGridSelectedItemBackgroundInactiveStart;
		protected Color mainFormGridSelectedItemBackgroundInactiveEnd;
		protected Color mainFormGridFocusedItemBackgroundStart;
		protected Color mainFormGridFocusedItemBackgroundEnd;
		protected Color mainFormGridFocusedItemRecangle;
		protected Color mainFormGridSelectedItemFontColor;
		protected Color mainFormGridSelectedItemBorder;
		protected Color mainFormGridDisabledItemBorder;
		protected Color mainFormGridMultilineHeaderHoveredFontColor;

		protected Color mainFormGridColor;
		protected Color mainFormGridSelectedItemBackgroundStart;
		protected Color mainFormGridSelectedItemBackgroundEnd;
		protected Color mainFormGridOddItemBackground;

		/// <summary>
		/// Two independent flags, one per grid family. As bools they are not back-filled and
		/// default to false.
		/// </summary>
		protected bool useRoundedCornersForDatagridSelection;
		protected bool useRoundedCornersForMainDatagridSelection;

		/// <summary>
		/// Sidebar header colors in Start/End pairs, with a hovered pair alongside. Each member of
		/// a pair is checked on its own, so a file may supply a start color and get the end color
		/// from the fallback theme.
		/// </summary>
		protected Color sidebarHeaderStart;
		protected Color sidebarHeaderEnd;

		protected Color sidebarHoveredHeaderStart;
		protected Color sidebarHoveredHeaderEnd;

		protected Color sidebarBorder;
		protected Color sidebarBorderLight;

		protected Color sidebarHeaderFontColor;
		protected Color sidebarMinimizedFontColor;
		protected Color sidebarMinimizedMouseOverFontColor;

		protected Color sidebarBackgroundStart;
		protected Color sidebarBackgroundEnd;

		protected bool useLinearGradientForSidebarBoxHeader;

		protected Color sidebarDataGridBackground;

		protected Color sidebarCloseButtonBackgroundStart;
		protected Color sidebarCloseButtonBackgroundEnd;

		/// <summary>
		/// Both this flag and showMainFormVerticalSplitterLines start false. Of the main-box flags,
		/// only showBorderAroundMainBox starts true.
		/// </summary>
		protected bool drawShadowAroundMainBox;

		protected bool showMainFormVerticalSplitterLines;
		/// <summary>
		/// Integer spacing with no initializer, so it is 0 unless set. No fallback applies to ints.
		/// </summary>
		protected int verticalSplitterLinesSpace;

		protected Color sidebarButtonBackgroundStart;
		protected Color sidebarButtonBackgroundEnd;

		protected Color sidebarButtonFontColor;

		protected Color sidebarButtonToggledBackgroundStart;
		protected Color sidebarButtonToggledBackgroundEnd;

		protected Color sidebarButtonToggleFontColor;

		protected Color sidebarContactDetailsBackground;
		protected Color sidebarContactDetailsCaptionForeground;

		/// <summary>
		/// Integer with no fallback, so a theme that omits it reports 0. The setter stores negative
		/// values unchanged.
		/// </summary>
		protected int sidebarBoxRoundSize;

		protected Color sidebarBoxSettingsIconOverColor;
		protected Color sidebarBoxSettingsIconColor;

		protected Color detachedChatWindowHeaderIconsColor;

		protected Color sidebarBoxExpandedHeaderFontColor;
		protected Color sidebarBoxCollapsedHeaderFontColor;

		protected Color leftSpineSplitterForeground;

		protected bool showBorderAroundLeftSpineBox;

		/// <summary>
		/// Stays 0 when a theme omits it, because the fallback pass copies only colors and the tool
		/// strip table.
		/// </summary>
		protected int sidebarBoxHeaderFontSize;

		protected Color sidebarBoxOverHeaderFontColor;

		protected Color sidebarBoxHeaderLine;

		protected bool sidebarBoxHeaderShowIcons;

		/// <summary>
		/// Starts true, unlike most flags here. Any instance built by the constructor, including
		/// the blank theme LoadFromFile falls back to, therefore has this border on until false is
		/// assigned.
		/// </summary>
		protected bool showBorderAroundRightSidebarBox = true;

		/// <summary>
		/// Also starts true and follows the same rule as the right sidebar box border.
		/// </summary>
		protected bool showBorderAroundSidebarBoxHeader = true;

		protected Color searchHeaderBackgroundStart;
		protected Color searchHeaderBackgroundEnd;
		protected Color searchHeaderFontColor;

		/// <summary>
		/// Integer gap with no initializer and no fallback, so 0 unless the theme sets it.
		/// </summary>
		protected int searchHeaderAndDataGridSpace;

		protected Color mainBoxBorderColor;
		/// <summary>
		/// The third flag that starts true. Its paired color, mainBoxBorderColor, starts Empty and
		/// is back-filled like the other colors.
		/// </summary>
		protected bool showBorderAroundMainBox = true;

		protected Color messagesMultilineFirstLineColor;

		protected Color messagesMultilineSecondLineColor;

		protected Color messagesMultilineTimeColor;

		protected Color messagesHighlightColor;

		/// <summary>
		/// Starts at 90, not 0. Ints are never back-filled, so a constructor-built theme that never
		/// sets an angle reports 90, while one that sets 0 keeps 0.
		/// </summary>
		protected int notificationWindowBackgroundGradientAngle = 90;

		/// <summary>
		/// Explicitly initialized to default(int), which is 0, the same value an uninitialized
		/// field would hold. messagesSplitterSpace2 is handled the same way.
		/// </summary>
		protected int messagesSplitterSpace1 = default(int);

		protected int messagesSplitterSpace2 = default(int);

		/// <summary>
		/// Widget header colors in a Start/End pair, plus light and dark font colors. The
		/// properties list the font colors dark first, then light, which makes no difference to the
		/// fallback lookup since each is matched by name.
		/// </summary>
		protected Color widgetHeaderStart;
		protected Color widgetHeaderEnd;

		protected Color widgetHeaderFontColorLight;
		protected Color widgetHeaderFontColorDark;

		protected Color widgetBackgroundStart;

		protected Color widgetBorder;

		/// <summary>
		/// Calendar colors are split between this group and a second one further down. Each field
		/// is reached only through its own Calendar-prefixed property.
		/// </summary>
		protected Color calendarMainNavigationBackground;

		protected Color calendarSubheaderBackground;
		protected Color calendarMonthViewDayHeaderFontColor;
		protected Color calendarEvenMonthBackground;
		protected Color calendarCurrentTimeLine;

		protected Color calendarHeaderFontColor;
		protected Color calendarTodayHeaderFontColor;
		protected Color calendarNavigationForeground;
		protected Color calendarTasksDraggedTaskPointer;

		/// <summary>
		/// Business card colors. The selected-card value lives in businessCardsSelectedHeaderEnd,
		/// which backs the BusinessCardsSelectedCardBackground property.
		/// </summary>
		protected Color businessCardsBorder;
		protected Color businessCardsForeground;
		protected Color businessCardsSelectedHeaderEnd;
		protected Color businessCardsBackground;

		protected Color businessCardsCardBackground;

		/// <summary>
		/// Calendar event flags. Both start false and are not back-filled.
		/// </summary>
		protected bool calendarUseTransparencyForUnselectedEvents;

		protected bool calendarUseLinearGradientsForEvents;

		protected Color mailHeaderBackground;
		protected Color mailHeaderLink;
		protected Color mailHeaderSubject;

		protected Color mailHeaderForeground;

		protected Color formBackground;
		protected Color formForeground;

		protected Color sendMailFormBackground;

		protected Color mainFormBackgroundStart;
		protected Color mainFormBackgroundEnd;

		protected Color buttonBackground;

		protected Color border;

		protected Color informationBarBackground;
		protected Color antiphishingBarBackground;

		/// <summary>
		/// Tree view colors for the other tree views. The main-form set below repeats them member
		/// for member under MainForm-prefixed property names.
		/// </summary>
		protected Color treeViewFirstLevelForeground;
		protected Color treeViewForeground;

		protected Color treeViewSelectedInactiveItemForeground;
		protected Color treeViewSelectedItemForeground;

		protected Color treeViewSelectedItemBackgroundStart;
		protected Color treeViewSelectedItemBackgroundEnd;

		protected Color treeViewSelectedItemBorder;

		protected Color treeViewSelectedInactiveItemBackgroundStart;

		protected Color treeViewSelectedInactiveItemBackgroundEnd;

		protected Color treeViewSelectedInactiveItemBorder;

		protected Color mainFormTreeViewFirstLevelForeground;
		protected Color mainFormTreeViewForeground;

		protected Color mainFormTreeViewSelectedInactiveItemForeground;
		protected Color mainFormTreeViewSelectedItemForeground;

		protected Color mainFormTreeViewSelectedItemBackgroundStart;
		protected Color mainFormTreeViewSelectedItemBackgroundEnd;

		protected Color mainFormTreeViewSelectedItemBorder;

		protected Color mainFormTreeViewSelectedInactiveItemBackgroundStart;

		protected Color mainFormTreeViewSelectedInactiveItemBackgroundEnd;

		protected Color mainFormTreeViewSelectedInactiveItemBorder;

		/// <summary>
		/// One rounded-corner flag covers both tree view sets. As a bool it stays false unless set.
		/// </summary>
		protected bool useRoundedCornersForTreeViewSelection;

		/// <summary>
		/// Date selector colors in active and inactive selection variants. The rounded-corner flag
		/// that follows is a bool and is not back-filled.
		/// </summary>
		protected Color dateSelectorForeground;

		protected Color dateSelectorInactiveForeground;

		protected Color dateSelectorSelectionBorder;
		protected Color dateSelectorSelectionBackgroundStart;

		protected Color dateSelectorSelectionBackgroundEnd;
		protected Color dateSelectorSelectionInactiveBackgroundStart;

		protected Color dateSelectorSelectionInactiveBackgroundEnd;
		protected Color dateSelectorSelectionInactiveBorder;

		protected bool useRoundedCornersForDateSelector;

		protected bool useRoundedCornersForAttachmentSelection;

		/// <summary>
		/// Attachment colors in normal, inactive, selected and selected-inactive variants. Each is
		/// a single color rather than a Start/End pair.
		/// </summary>
		protected Color attachmentsBackground;

		protected Color attachmentBorder;

		protected Color attachmentInactiveBorder;

		protected Color attachmentSelectedBorder;

		protected Color attachmentSelectedBackground;

		protected Color attachmentsInactiveArrows;

		protected Color attachmentSelectedInactiveBorder;

		protected Color attachmentSelectedInactiveBackground;

		/// <summary>
		/// Notification window colors. The window's gradient angle is the int
		/// notificationWindowBackgroundGradientAngle declared above, not a member of this group.
		/// </summary>
		protected Color notificationWindowHeaderIconColor;
		protected Color notificationWindowHeaderIconOverColor;
		protected Color notificationWindowHeaderForeground;
		protected Color notificationWindowForeground;
		protected Color notificationWindowBackgroundStart;
		protected Color notificationWindowBackgroundEnd;

		protected Color notificationWindowHeaderStart;
		protected Color notificationWindowHeaderEnd;
		protected Color notificationWindowHeaderBorder;

		protected Color notificationWindowBorder;

		/// <summary>
		/// Group list colors, together with the main-form set below. Each one is exposed through
		/// its own property and filled from the fallback by that property's name.
		/// </summary>
		protected Color groupsBackgroundStart;
		protected Color groupsBackgroundEnd;
		protected Color groupsForeground;
		protected Color groupsBorder;
		protected Color groupsItemsCount;
		protected Color groupsSelectedBackgroundStart;
		protected Color groupsSelectedBackgroundEnd;
		protected Color groupsSelectedForeground;
		protected Color groupsFocusedBackgroundStart;
		protected Color groupsFocusedBackgroundEnd;
		protected Color groupsFocusedForeground;

		protected Color mainFormGroupsBackgroundStart;
		protected Color mainFormGroupsBackgroundEnd;
		protected Color mainFormGroupsForeground;
		protected Color mainFormGroupsBorder;

		protected Color mainFormGroupsItemsCount;
		protected Color mainFormGroupsSelectedBackgroundStart;

		protected Color mainFormGroupsSelectedBackgroundEnd;
		protected Color mainFormGroupsSelectedForeground;

		protected Color mainFormGroupsFocusedBackgroundStart;

		protected Color mainFormGroupsFocusedBackgroundEnd;

		protected Color mainFormGroupsFocusedForeground;

		protected Color sidebarButtonBorder;

		protected Color sidebarPopupFormBorder;

		/// <summary>
		/// Backs the PopupFormBackgroundStart property. The popup form fields carry a sidebar
		/// prefix that their properties lack, and the fallback pass sees only the property names.
		/// </summary>
		protected Color sidebarPopupFormBackgroundStart;
		protected Color sidebarPopupFormBackgroundEnd;
		protected Color sidebarPopupFormForeground;

		/// <summary>
		/// Backs ToolbarBackgroundStart, and the next field backs ToolbarBackgroundEnd, so property
		/// and field names differ here.
		/// </summary>
		protected Color sidebarToolbarBackgroundStart;
		protected Color sidebarToolbarBackgroundEnd;

		/// <summary>
		/// Second calendar group. Together with the first, these fields are reached only through
		/// the Calendar-prefixed properties.
		/// </summary>
		protected Color calendarGridStrongLine;
		protected Color calendarBackground;
		protected Color calendarHoursBackground;
		protected Color calendarHeaderStart;
		protected Color calendarHeaderEnd;
		protected Color calendarActiveDayBackground;
		protected Color calendarHeaderBorder;
		protected Color calendarGridLightLine;
		protected Color calendarGridVeryLightLine;
		protected Color calendarGridDarkLine;
		protected Color calendarHoursFontColor;
		protected Color calendarNonWorkingHoursBackground;

		protected Color calendarNavigationBackground;

		protected Color calendarMonthViewDayHeaderStart;
		protected Color calendarMonthViewDayHeaderEnd;
		protected Color calendarTodayBackgroundEnd;
		protected Color calendarTodayBackgroundStart;

		protected Color calendarTasksHeaderBackground;

		protected Color businessCardsHoveredBorder;

		protected Color sidebarBoxHeaderFontLight;

		protected Color widgetBackgroundEnd;

		protected Color unreadCountBackground;
		/// <summary>
		/// Backs the UnreadCountWarningBackground property despite the different field name.
		/// </summary>
		protected Color unreadCountOutboxBackground;
		protected Color unreadCountForeground;
		protected Color unreadCountWarningForeground;

		#endregion

		#region Properties

		/// <summary>
		/// Declared as ProfessionalColorTable, which is the type CheckAllColorsAssigned looks for
		/// in its second branch, while the attribute names CustomColorTable.
		/// </summary>
		[SerializeAsType(typeof(CustomColorTable))]
		public ProfessionalColorTable ToolStripColors
		{
			get
			{
				// Returns the stored table upcast, or null while none has been assigned.
				return customColorTable;
			}
			set
			{
				// A type test rather than a cast. A plain ProfessionalColorTable or null fails it,
				// and the assignment is dropped without error, leaving the current table and
				// renderer in place.
				if (value is CustomColorTable)
				{
					CustomColorTable customColorTable = (CustomColorTable)value;
					this.customColorTable = customColorTable;
					// A new renderer is built on every accepted assignment, even when the same
					// table is assigned again, so the renderer always wraps the table just stored.
					this.renderer = new ThemeToolStripRenderer(customColorTable);
				}
			}
		}

		/// <summary>
		/// Read-only. The renderer changes only through the ToolStripColors setter and is null
		/// until that setter has accepted a table.
		/// </summary>
		public ToolStripProfessionalRenderer ToolStripRenderer
		{
			get
			{
				return renderer;
			}
		}

		public bool IsModernTheme
		{
			get
			{
 				return isModernTheme;
			}
			set
			{
				isModernTheme = value;
			}
		}

		public Image Screenshot
		{
			get
			{
				return screenshot;
			}
			set
			{
				screenshot = value;
			}
		}

		#region Settings
		
		/// <summary>
		/// A string, so CheckAllColorsAssigned skips it and it stays null unless set. The same
		/// holds for Author.
		/// </summary>
		[NonSerializable]
		public string Name
		{
			get;
			set;
		}

		[NonSerializable]
		public string Author
		{
			get;
			set;
		}

		/// <summary>
		/// This and the other Color properties store and return their field with no check, so
		/// Color.Empty can be assigned. An Empty value counts as unset and is overwritten the next
		/// time CheckAllColorsAssigned runs with a fallback theme.
		/// </summary>
		public Color GridHeaderStart
		{
			get
			{
				return gridHeaderStart;
			}
			set
			{
				gridHeaderStart = value;
			}
		}

		public Color GridHeaderMiddle
		{
			get
			{
				return gridHeaderMiddle;
			}
			set
			{
				gridHeaderMiddle = value;
			}
		}

		public Color GridHeaderEnd
		{
			get
			{
				return gridHeaderEnd;
			}
			set
			{
				gridHeaderEnd = value;
			}
		}

		public Color GridHeaderHoveredStart
		{
			get
			{
				return gridHeaderHoveredStart;
			}
			set
			{
				gridHeaderHoveredStart = value;
			}
		}

		public Color GridHeaderHoveredMiddle
		{
			get
			{
				return gridHeaderHoveredMiddle;
			}
			set
			{
				gridHeaderHoveredMiddle = value;
			}
		}

		public Color GridHeaderHoveredEnd
		{
			get
			{
				return gridHeaderHoveredEnd;
			}
			set
			{
				gridHeaderHoveredEnd = value;
			}
		}

		public Color GridHeaderPressedStart
		{
			get
			{
				return gridHeaderPressedStart;
			}
			set
			{
				gridHeaderPressedStart = value;
			}
		}

		public Color GridHeaderPressedMiddle
		{
			get
			{
				return gridHeaderPressedMiddle;
			}
			set
			{
				gridHeaderPressedMiddle = value;
			}
		}

		public Color GridHeaderPressedEnd
		{
			get
			{
				return gridHeaderPressedEnd;
			}
			set
			{
				gridHeaderPressedEnd = value;
			}
		}

		public Color GridHeaderFontColor
		{
			get
			{
				return gridHeaderFontColor;
			}
			set
			{
				gridHeaderFontColor = value;
			}
		}

		public Color GridBackground
		{
			get
			{
				return gridBackground;
			}
			set
			{
				gridBackground = value;
			}
		}

		public Color GridOddItemBackground
		{
			get
			{
				return gridOddItemBackground;
			}
			set
			{
				gridOddItemBackground = value;
			}
		}

		public Color GridSelectedItemBackgroundStart
		{
			get
			{
				return gridSelectedItemBackgroundStart;
			}
			set
			{
				gridSelectedItemBackgroundStart = value;
			}
		}

		public Color GridSelectedItemBackgroundEnd
		{
			get
			{
				return gridSelectedItemBackgroundEnd;
			}
			set
			{
				gridSelectedItemBackgroundEnd = value;
			}
		}

		public Color GridSelectedItemBackgroundInactiveStart
		{
			get
			{
				return gridSelectedItemBackgroundInactiveStart;
			}
			set
			{
				gridSelectedItemBackgroundInactiveStart = value;
			}
		}

		public Color GridSelectedItemBackgroundInactiveEnd
		{
			get
			{
				return gridSelectedItemBackgroundInactiveEnd;
			}
			set
			{
				gridSelectedItemBackgroundInactiveEnd = value;
			}
		}

		public Color GridFocusedItemBackgroundStart
		{
			get
			{
				return gridFocusedItemBackgroundStart;
			}
			set
			{
				gridFocusedItemBackgroundStart = value;
			}
		}

		public Color GridFocusedItemBackgroundEnd
		{
			get
			{
				return gridFocusedItemBackgroundEnd;
			}
			set
			{
				gridFocusedItemBackgroundEnd = value;
			}
		}

		public Color GridSelectedItemFontColor
		{
			get
			{
				return gridSelectedItemFontColor;
			}
			set
			{
				gridSelectedItemFontColor = value;
			}
		}

		/// <summary>
		/// The name is spelled as shown here. A fallback theme must expose a property with exactly
		/// this name for the value to be back-filled.
		/// </summary>
		public Color GridFocusedItemRecangle
		{
			get
			{
				return gridFocusedItemRecangle;
			}
			set
			{
				gridFocusedItemRecangle = value;
			}
		}

		public Color GridColor
		{
			get
			{
				return gridColor;
			}
			set
			{
				gridColor = value;
			}
		}

		public Color GridSelectedItemBorder
		{
			get
			{
				return gridSelectedItemBorder;
			}
			set
			{
				gridSelectedItemBorder = value;
			}
		}

		public Color GridDisabledItemBorder
		{
			get
			{
				return gridDisabledItemBorder;
			}
			set
			{
				gridDisabledItemBorder = value;
			}
		}

		public Color GridMultilineHeaderHoveredFontColor
		{
			get
			{
				return gridMultilineHeaderHoveredFontColor;
			}
			set
			{
				gridMultilineHeaderHoveredFontColor = value;
			}
		}

		/// <summary>
		/// Filled from the fallback theme's MainFormGridHeaderStart, not from GridHeaderStart, even
		/// though the two hold parallel values.
		/// </summary>
		public Color MainFormGridHeaderStart
		{
			get
			{
				return mainFormGridHeaderStart;
			}
			set
			{
				mainFormGridHeaderStart = value;
			}
		}

		public Color MainFormGridHeaderMiddle
		{
			get
			{
				return mainFormGridHeaderMiddle;
			}
			set
			{
				mainFormGridHeaderMiddle = value;
			}
		}

		public Color MainFormGridHeaderEnd
		{
			get
			{
				return mainFormGridHeaderEnd;
			}
			set
			{
				mainFormGridHeaderEnd = value;
			}
		}

		public Color MainFormGridHeaderHoveredStart
		{
			get
			{
				return mainFormGridHeaderHoveredStart;
			}
			set
			{
				mainFormGridHeaderHoveredStart = value;
			}
		}

		public Color MainFormGridHeaderHoveredMiddle
		{
			get
			{
				return mainFormGridHeaderHoveredMiddle;
			}
			set
			{
				mainFormGridHeaderHoveredMiddle = value;
			}
		}

		public Color MainFormGridHeaderHoveredEnd
		{
			get
			{
				return mainFormGridHeaderHoveredEnd;
			}
			set
			{
				mainFormGridHeaderHoveredEnd = value;
			}
		}

		public Color MainFormGridHeaderPressedStart
		{
			get
			{
				return mainFormGridHeaderPressedStart;
			}
			set
			{
				mainFormGridHeaderPressedStart = value;
			}
		}

		public Color MainFormGridHeaderPressedMiddle
		{
			get
			{
				return mainFormGridHeaderPressedMiddle;
			}
			set
			{
				mainFormGridHeaderPressedMiddle = value;
			}
		}

		public Color MainFormGridHeaderPressedEnd
		{
			get
			{
				return mainFormGridHeaderPressedEnd;
			}
			set
			{
				mainFormGridHeaderPressedEnd = value;
			}
		}

		public Color MainFormGridHeaderFontColor
		{
			get
			{
				return mainFormGridHeaderFontColor;
			}
			set
			{
				mainFormGridHeaderFontColor = value;
			}
		}

		public Color MainFormGridBackground
		{
			get
			{
				return mainFormGridBackground;
			}
			set
			{
				mainFormGridBackground = value;
			}
		}

		public Color MainFormGridOddItemBackground
		{
			get
			{
				return mainFormGridOddItemBackground;
			}
			set
			{
				mainFormGridOddItemBackground = value;
			}
		}

		public Color MainFormGridSelectedItemBackgroundStart
		{
			get
			{
				return mainFormGridSelectedItemBackgroundStart;
			}
			set
			{
				mainFormGridSelectedItemBackgroundStart = value;
			}
		}

		public Color MainFormGridSelectedItemBackgroundEnd
		{
			get
			{
				return mainFormGridSelectedItemBackgroundEnd;
			}
			set
			{
				mainFormGridSelectedItemBackgroundEnd = value;
			}
		}

		public Color MainFormGridSelectedItemBackgroundInactiveStart
		{
			get
			{
				return mainFormGridSelectedItemBackgroundInactiveStart;
			}
			set
			{
				mainFormGridSelectedItemBackgroundInactiveStart = value;
			}
		}

		public Color MainFormGridSelectedItemBackgroundInactiveEnd
		{
			get
			{
				return mainFormGridSelectedItemBackgroundInactiveEnd;
			}
			set
			{
				mainFormGridSelectedItemBackgroundInactiveEnd = value;
			}
		}

		public Color MainFormGridFocusedItemBackgroundStart
		{
			get
			{
				return mainFormGridFocusedItemBackgroundStart;
			}
			set
			{
				mainFormGridFocusedItemBackgroundStart = value;
			}
		}

		public Color MainFormGridFocusedItemBackgroundEnd
		{
			get
			{
				return mainFormGridFocusedItemBackgroundEnd;
			}
			set
			{
				mainFormGridFocusedItemBackgroundEnd = value;
			}
		}

		public Color MainFormGridSelectedItemFontColor
		{
			get
			{
				return mainFormGridSelectedItemFontColor;
			}
			set
			{
				mainFormGridSelectedItemFontColor = value;
			}
		}

		public Color MainFormGridFocusedItemRecangle
		{
			get
			{
				return mainFormGridFocusedItemRecangle;
			}
			set
			{
				mainFormGridFocusedItemRecangle = value;
			}
		}

		public Color MainFormGridColor
		{
			get
			{
				return mainFormGridColor;
			}
			set
			{
				mainFormGridColor = value;
			}
		}

		public Color MainFormGridSelectedItemBorder
		{
			get
			{
				return mainFormGridSelectedItemBorder;
			}
			set
			{
				mainFormGridSelectedItemBorder = value;
			}
		}

		public Color MainFormGridDisabledItemBorder
		{
			get
			{
				return mainFormGridDisabledItemBorder;
			}
			set
			{
				mainFormGridDisabledItemBorder = value;
			}
		}

		public Color MainFormGridMultilineHeaderHoveredFontColor
		{
			get
			{
				return mainFormGridMultilineHeaderHoveredFontColor;
			}
			set
			{
				mainFormGridMultilineHeaderHoveredFontColor = value;
			}
		}

		/// <summary>
		/// Set directly. The fallback pass skips bool properties because their type is neither
		/// Color nor ProfessionalColorTable.
		/// </summary>
		public bool UseRoundedCornersForDatagridSelection
		{
			get
			{
				return useRoundedCornersForDatagridSelection;
			}
			set
			{
				useRoundedCornersForDatagridSelection = value;
			}
		}

		public bool UseRoundedCornersForMainDatagridSelection
		{
			get
			{
				return useRoundedCornersForMainDatagridSelection;
			}
			set
			{
				useRoundedCornersForMainDatagridSelection = value;
			}
		}

		/// <summary>
		/// The Groups properties continue with selected and focused Start/End pairs after the base
		/// colors. Each half of a pair is back-filled on its own.
		/// </summary>
		public Color GroupsBackgroundStart
		{
			get
			{
				return groupsBackgroundStart;
			}
			set
			{
				groupsBackgroundStart = value;
			}
		}

		public Color GroupsBackgroundEnd
		{
			get
			{
				return groupsBackgroundEnd;
			}
			set
			{
				groupsBackgroundEnd = value;
			}
		}

		public Color GroupsForeground
		{
			get
			{
				return groupsForeground;
			}
			set
			{
				groupsForeground = value;
			}
		}

		public Color GroupsBorder
		{
			get
			{
				return groupsBorder;
			}
			set
			{
				groupsBorder = value;
			}
		}

		public Color GroupsItemsCount
		{
			get
			{
				return groupsItemsCount;
			}
			set
			{
				groupsItemsCount = value;
			}
		}

		public Color GroupsSelectedBackgroundStart
		{
			get
			{
				return groupsSelectedBackgroundStart;
			}
			set
			{
				groupsSelectedBackgroundStart = value;
			}
		}

		public Color GroupsSelectedBackgroundEnd
		{
			get
			{
				return groupsSelectedBackgroundEnd;
			}
			set
			{
				groupsSelectedBackgroundEnd = value;
			}
		}

		public Color GroupsSelectedForeground
		{
			get
			{
				return groupsSelectedForeground;
			}
			set
			{
				groupsSelectedForeground = value;
			}
		}

		public Color GroupsFocusedBackgroundStart
		{
			get
			{
				return groupsFocusedBackgroundStart;
			}
			set
			{
				groupsFocusedBackgroundStart = value;
			}
		}

		public Color GroupsFocusedBackgroundEnd
		{
			get
			{
				return groupsFocusedBackgroundEnd;
			}
			set
			{
				groupsFocusedBackgroundEnd = value;
			}
		}

		/// <summary>
		/// Main-form counterparts of the Groups properties, matched to the fallback under their
		/// MainForm-prefixed names.
		/// </summary>
		public Color MainFormGroupsBackgroundStart
		{
			get
			{
				return mainFormGroupsBackgroundStart;
			}
			set
			{
				mainFormGroupsBackgroundStart = value;
			}
		}

		public Color MainFormGroupsBackgroundEnd
		{
			get
			{
				return mainFormGroupsBackgroundEnd;
			}
			set
			{
				mainFormGroupsBackgroundEnd = value;
			}
		}

		public Color MainFormGroupsForeground
		{
			get
			{
				return mainFormGroupsForeground;
			}
			set
			{
				mainFormGroupsForeground = value;
			}
		}

		public Color MainFormGroupsBorder
		{
			get
			{
				return mainFormGroupsBorder;
			}
			set
			{
				mainFormGroupsBorder = value;
			}
		}

		public Color MainFormGroupsItemsCount
		{
			get
			{
				return mainFormGroupsItemsCount;
			}
			set
			{
				mainFormGroupsItemsCount = value;
			}
		}

		public Color MainFormGroupsSelectedBackgroundStart
		{
			get
			{
				return mainFormGroupsSelectedBackgroundStart;
			}
			set
			{
				mainFormGroupsSelectedBackgroundStart = value;
			}
		}

		public Color MainFormGroupsSelectedBackgroundEnd
		{
			get
			{
				return mainFormGroupsSelectedBackgroundEnd;
			}
			set
			{
				mainFormGroupsSelectedBackgroundEnd = value;
			}
		}

		public Color MainFormGroupsSelectedForeground
		{
			get
			{
				return mainFormGroupsSelectedForeground;
			}
			set
			{
				mainFormGroupsSelectedForeground = value;
			}
		}

		public Color MainFormGroupsFocusedBackgroundStart
		{
			get
			{
				return mainFormGroupsFocusedBackgroundStart;
			}
			set
			{
				mainFormGroupsFocusedBackgroundStart = value;
			}
		}

		public Color MainFormGroupsFocusedBackgroundEnd
		{
			get
			{
				return mainFormGroupsFocusedBackgroundEnd;
			}
			set
			{
				mainFormGroupsFocusedBackgroundEnd = value;
			}
		}

		public Color SidebarMinimizedFontColor
		{
			get
			{
				return sidebarMinimizedFontColor;
			}
			set
			{
				sidebarMinimizedFontColor = value;
			}
		}

		public Color SidebarMinimizedMouseOverFontColor
		{
			get
			{
				return sidebarMinimizedMouseOverFontColor;
			}
			set
			{
				sidebarMinimizedMouseOverFontColor = value;
			}
		}

		public Color SidebarDataGridBackground
		{
			get
			{
				return sidebarDataGridBackground;
			}
			set
			{
				sidebarDataGridBackground = value;
			}
		}

		public Color SidebarBoxExpandedHeaderFontColor
		{
			get
			{
				return sidebarBoxExpandedHeaderFontColor;
			}
			set
			{
				sidebarBoxExpandedHeaderFontColor = value;
			}
		}

		public Color SidebarBoxCollapsedHeaderFontColor
		{
			get
			{
				return sidebarBoxCollapsedHeaderFontColor;
			}
			set
			{
				sidebarBoxCollapsedHeaderFontColor = value;
			}
		}

		public Color SidebarBoxHeaderFontLight
		{
			get
			{
				return sidebarBoxHeaderFontLight;
			}
			set
			{
				sidebarBoxHeaderFontLight = value;
			}
		}

		public Color SidebarHeaderStart
		{
			get
			{
				return sidebarHeaderStart;
			}
			set
			{
				sidebarHeaderStart = value;
			}
		}

		public Color SidebarHeaderEnd
		{
			get
			{
				return sidebarHeaderEnd;
			}
			set
			{
				sidebarHeaderEnd = value;
			}
		}

		public Color SidebarHoveredHeaderStart
		{
			get
			{
				return sidebarHoveredHeaderStart;
			}
			set
			{
				sidebarHoveredHeaderStart = value;
			}
		}

		public Color SidebarHoveredHeaderEnd
		{
			get
			{
				return sidebarHoveredHeaderEnd;
			}
			set
			{
				sidebarHoveredHeaderEnd = value;
			}
		}

		public Color SidebarBorder
		{
			get
			{
				return sidebarBorder;
			}
			set
			{
				sidebarBorder = value;
			}
		}

		public Color SidebarBorderLight
		{
			get
			{
				return sidebarBorderLight;
			}
			set
			{
				sidebarBorderLight = value;
			}
		}

		public Color SidebarHeaderFontColor
		{
			get
			{
				return sidebarHeaderFontColor;
			}
			set
			{
				sidebarHeaderFontColor = value;
			}
		}

		public Color SidebarBackgroundStart
		{
			get
			{
				return sidebarBackgroundStart;
			}
			set
			{
				sidebarBackgroundStart = value;
			}
		}

		public Color SidebarBackgroundEnd
		{
			get
			{
				return sidebarBackgroundEnd;
			}
			set
			{
				sidebarBackgroundEnd = value;
			}
		}

		public Color SidebarCloseButtonBackgroundStart
		{
			get
			{
				return sidebarCloseButtonBackgroundStart;
			}
			set
			{
				sidebarCloseButtonBackgroundStart = value;
			}
		}

		public Color SidebarCloseButtonBackgroundEnd
		{
			get
			{
				return sidebarCloseButtonBackgroundEnd;
			}
			set
			{
				sidebarCloseButtonBackgroundEnd = value;
			}
		}

		/// <summary>
		/// Reports true, from the field initializer, until a value is assigned.
		/// </summary>
		public bool ShowBorderAroundRightSidebarBox
		{
			get
			{
				return showBorderAroundRightSidebarBox;
			}
			set
			{
				showBorderAroundRightSidebarBox = value;
			}
		}

		public bool UseLinearGradientForSidebarBoxHeader
		{
			get
			{
				return useLinearGradientForSidebarBoxHeader;
			}
			set
			{
				useLinearGradientForSidebarBoxHeader = value;
			}
		}

		/// <summary>
		/// An int passed through as given, so zero and negative values are stored without checks.
		/// </summary>
		public int SidebarBoxRoundSize
		{
			get
			{
				return sidebarBoxRoundSize;
			}
			set
			{
				sidebarBoxRoundSize = value;
			}
		}

		public Color SidebarBoxSettingsIconOverColor
		{
			get
			{
				return sidebarBoxSettingsIconOverColor;
			}
			set
			{
				sidebarBoxSettingsIconOverColor = value;
			}
		}

		public Color SidebarBoxSettingsIconColor
		{
			get
			{
				return sidebarBoxSettingsIconColor;
			}
			set
			{
				sidebarBoxSettingsIconColor = value;
			}
		}

		public Color LeftSpineSplitterForeground
		{
			get
			{
				return leftSpineSplitterForeground;
			}
			set
			{
				leftSpineSplitterForeground = value;
			}
		}

		public bool ShowBorderAroundLeftSpineBox
		{
			get
			{
				return showBorderAroundLeftSpineBox;
			}
			set
			{
				showBorderAroundLeftSpineBox = value;
			}
		}

		/// <summary>
		/// A font size held as an int. It stays 0 if the theme never sets it, since only colors and
		/// the tool strip table get fallback values.
		/// </summary>
		public int SidebarBoxHeaderFontSize
		{
			get
			{
				return sidebarBoxHeaderFontSize;
			}
			set
			{
				sidebarBoxHeaderFontSize = value;
			}
		}

		public Color SidebarBoxOverHeaderFontColor
		{
			get
			{
				return sidebarBoxOverHeaderFontColor;
			}
			set
			{
				sidebarBoxOverHeaderFontColor = value;
			}
		}

		public Color SidebarBoxHeaderLine
		{
			get
			{
				return sidebarBoxHeaderLine;
			}
			set
			{
				sidebarBoxHeaderLine = value;
			}
		}

		public bool SidebarBoxHeaderShowIcons
		{
			get
			{
				return sidebarBoxHeaderShowIcons;
			}
			set
			{
				sidebarBoxHeaderShowIcons = value;
			}
		}

		public Color SidebarButtonBorder
		{
			get
			{
				return sidebarButtonBorder;
			}
			set
			{
				sidebarButtonBorder = value;
			}
		}

		public Color SidebarButtonBackgroundStart
		{
			get
			{
				return sidebarButtonBackgroundStart;
			}
			set
			{
				sidebarButtonBackgroundStart = value;
			}
		}

		public Color SidebarButtonBackgroundEnd
		{
			get
			{
				return sidebarButtonBackgroundEnd;
			}
			set
			{
				sidebarButtonBackgroundEnd = value;
			}
		}

		public Color SidebarButtonFontColor
		{
			get
			{
				return sidebarButtonFontColor;
			}
			set
			{
				sidebarButtonFontColor = value;
			}
		}

		public Color SidebarButtonToggledBackgroundStart
		{
			get
			{
				return sidebarButtonToggledBackgroundStart;
			}
			set
			{
				sidebarButtonToggledBackgroundStart = value;
			}
		}

		public Color SidebarButtonToggledBackgroundEnd
		{
			get
			{
				return sidebarButtonToggledBackgroundEnd;
			}
			set
			{
				sidebarButtonToggledBackgroundEnd = value;
			}
		}

		public Color SidebarButtonToggleFontColor
		{
			get
			{
				return sidebarButtonToggleFontColor;
			}
			set
			{
				sidebarButtonToggleFontColor = value;
			}
		}

		public Color SidebarContactDetailsBackground
		{
			get
			{
				return sidebarContactDetailsBackground;
			}
			set
			{
				sidebarContactDetailsBackground = value;
			}
		}

		public Color SidebarContactDetailsCaptionForeground
		{
			get
			{
				return sidebarContactDetailsCaptionForeground;
			}
			set
			{
				sidebarContactDetailsCaptionForeground = value;
			}
		}

		public Color DetachedChatWindowHeaderIconsColor
		{
			get
			{
				return detachedChatWindowHeaderIconsColor;
			}
			set
			{
				detachedChatWindowHeaderIconsColor = value;
			}
		}

		/// <summary>
		/// Reads and writes the sidebar-prefixed field. The fallback pass looks up
		/// ToolbarBackgroundStart by this property name, so the fallback theme's property must use
		/// that same name.
		/// </summary>
		public Color ToolbarBackgroundStart
		{
			get
			{
				return sidebarToolbarBackgroundStart;
			}
			set
			{
				sidebarToolbarBackgroundStart = value;
			}
		}

		public Color ToolbarBackgroundEnd
		{
			get
			{
				return sidebarToolbarBackgroundEnd;
			}
			set
			{
				sidebarToolbarBackgroundEnd = value;
			}
		}

		public bool ShowBorderAroundSidebarBoxHeader
		{
			get
			{
				return showBorderAroundSidebarBoxHeader;
			}
			set
			{
				showBorderAroundSidebarBoxHeader = value;
			}
		}

		/// <summary>
		/// Backed by sidebarPopupFormBackgroundStart. The same name split applies to the other
		/// three PopupForm properties below.
		/// </summary>
		public Color PopupFormBackgroundStart
		{
			get
			{
				return sidebarPopupFormBackgroundStart;
			}
			set
			{
				sidebarPopupFormBackgroundStart = value;
			}
		}

		public Color PopupFormBackgroundEnd
		{
			get
			{
				return sidebarPopupFormBackgroundEnd;
			}
			set
			{
				sidebarPopupFormBackgroundEnd = value;
			}
		}

		public Color PopupFormBorder
		{
			get
			{
				return sidebarPopupFormBorder;
			}
			set
			{
				sidebarPopupFormBorder = value;
			}
		}

		public Color PopupFormForeground
		{
			get
			{
				return sidebarPopupFormForeground;
			}
			set
			{
				sidebarPopupFormForeground = value;
			}
		}

		public Color SearchHeaderBackgroundStart
		{
			get
			{
				return searchHeaderBackgroundStart;
			}
			set
			{
				searchHeaderBackgroundStart = value;
			}
		}

		public Color SearchHeaderBackgroundEnd
		{
			get
			{
				return searchHeaderBackgroundEnd;
			}
			set
			{
				searchHeaderBackgroundEnd = value;
			}
		}

		public Color SearchHeaderFontColor
		{
			get
			{
				return searchHeaderFontColor;
			}
			set
			{
				searchHeaderFontColor = value;
			}
		}

		/// <summary>
		/// Integer spacing with no range check. It stays 0 when unset.
		/// </summary>
		public int SearchHeaderAndDataGridSpace
		{
			get
			{
				return searchHeaderAndDataGridSpace;
			}
			set
			{
				searchHeaderAndDataGridSpace = value;
			}
		}

		public Color MainBoxBorderColor
		{
			get
			{
				return mainBoxBorderColor;
			}
			set
			{
				mainBoxBorderColor = value;
			}
		}

		public Color MessagesMultilineFirstLineColor
		{
			get
			{
				return messagesMultilineFirstLineColor;
			}
			set
			{
				messagesMultilineFirstLineColor = value;
			}
		}

		public Color MessagesMultilineSecondLineColor
		{
			get
			{
				return messagesMultilineSecondLineColor;
			}
			set
			{
				messagesMultilineSecondLineColor = value;
			}
		}

		public Color MessagesMultilineTimeColor
		{
			get
			{
				return messagesMultilineTimeColor;
			}
			set
			{
				messagesMultilineTimeColor = value;
			}
		}

		/// <summary>
		/// Returns 0 until assigned, from the explicit default(int) initializer.
		/// </summary>
		public int MessagesSplitterSpace1
		{
			get
			{
				return messagesSplitterSpace1;
			}
			set
			{
				messagesSplitterSpace1 = value;
			}
		}

		public int MessagesSplitterSpace2
		{
			get
			{
				return messagesSplitterSpace2;
			}
			set
			{
				messagesSplitterSpace2 = value;
			}
		}

		public Color MailHeaderBackground
		{
			get
			{
				return mailHeaderBackground;
			}
			set
			{
				mailHeaderBackground = value;
			}
		}

		public Color MailHeaderLink
		{
			get
			{
				return mailHeaderLink;
			}
			set
			{
				mailHeaderLink = value;
			}
		}

		public Color MailHeaderSubject
		{
			get
			{
				return mailHeaderSubject;
			}
			set
			{
				mailHeaderSubject = value;
			}
		}

		public Color MailHeaderForeground
		{
			get
			{
				return mailHeaderForeground;
			}
			set
			{
				mailHeaderForeground = value;
			}
		}

		public Color FormBackground
		{
			get
			{
				return formBackground;
			}
			set
			{
				formBackground = value;
			}
		}

		public Color FormForeground
		{
			get
			{
				return formForeground;
			}
			set
			{
				formForeground = value;
			}
		}

		public Color SendMailFormBackground
		{
			get
			{
				return sendMailFormBackground;
			}
			set
			{
				sendMailFormBackground = value;
			}
		}

		public Color MainFormBackgroundStart
		{
			get
			{
				return mainFormBackgroundStart;
			}
			set
			{
				mainFormBackgroundStart = value;
			}
		}

		public Color MainFormBackgroundEnd
		{
			get
			{
				return mainFormBackgroundEnd;
			}
			set
			{
				mainFormBackgroundEnd = value;
			}
		}

		public Color ButtonBackground
		{
			get
			{
				return buttonBackground;
			}
			set
			{
				buttonBackground = value;
			}
		}

		public Color Border
		{
			get
			{
				return border;
			}
			set
			{
				border = value;
			}
		}
			
		public Color InformationBarBackground
		{
			get
			{
				return informationBarBackground;
			}
			set
			{
				informationBarBackground = value;
			}
		}

		public Color AntiphishingBarBackground
		{
			get
			{
				return antiphishingBarBackground;
			}
			set
			{
				antiphishingBarBackground = value;
			}

		}

		/// <summary>
		/// Defaults to false, whereas ShowBorderAroundMainBox defaults to true.
		/// </summary>
		public bool DrawShadowAroundMainBox
		{
			get
			{
				return drawShadowAroundMainBox;
			}
			set
			{
				drawShadowAroundMainBox = value;
			}
		}

		public bool ShowBorderAroundMainBox
		{
			get
			{
				return showBorderAroundMainBox;
			}
			set
			{
				showBorderAroundMainBox = value;
			}
		}

		/// <summary>
		/// Stored independently of VerticalSplitterLinesSpace, and neither setter touches the
		/// other's field.
		/// </summary>
		public bool ShowMainFormVerticalSplitterLines
		{
			get
			{
				return showMainFormVerticalSplitterLines;
			}
			set
			{
				showMainFormVerticalSplitterLines = value;
			}
		}

		public int VerticalSplitterLinesSpace
		{
			get
			{
				return verticalSplitterLinesSpace;
			}
			set
			{
				verticalSplitterLinesSpace = value;
			}
		}

		/// <summary>
		/// Main-form tree view colors. Each is back-filled under its MainForm-prefixed name rather
		/// than from the matching TreeView property.
		/// </summary>
		public Color MainFormTreeViewFirstLevelForeground
		{
			get
			{
				return mainFormTreeViewFirstLevelForeground;
			}
			set
			{
				mainFormTreeViewFirstLevelForeground = value;
			}
		}

		public Color MainFormTreeViewForeground
		{
			get
			{
				return mainFormTreeViewForeground;
			}
			set
			{
				mainFormTreeViewForeground = value;
			}
		}

		public Color MainFormTreeViewSelectedInactiveItemForeground
		{
			get
			{
				return mainFormTreeViewSelectedInactiveItemForeground;
			}
			set
			{
				mainFormTreeViewSelectedInactiveItemForeground = value;
			}
		}

		public Color MainFormTreeViewSelectedItemForeground
		{
			get
			{
				return mainFormTreeViewSelectedItemForeground;
			}
			set
			{
				mainFormTreeViewSelectedItemForeground = value;
			}
		}

		public Color MainFormTreeViewSelectedItemBackgroundStart
		{
			get
			{
				return mainFormTreeViewSelectedItemBackgroundStart;
			}
			set
			{
				mainFormTreeViewSelectedItemBackgroundStart = value;
			}
		}

		public Color MainFormTreeViewSelectedItemBackgroundEnd
		{
			get
			{
				return mainFormTreeViewSelectedItemBackgroundEnd;
			}
			set
			{
				mainFormTreeViewSelectedItemBackgroundEnd = value;
			}
		}

		public Color MainFormTreeViewSelectedItemBorder
		{
			get
			{
				return mainFormTreeViewSelectedItemBorder;
			}
			set
			{
				mainFormTreeViewSelectedItemBorder = value;
			}
		}

		public Color MainFormTreeViewSelectedInactiveItemBackgroundStart
		{
			get
			{
				return mainFormTreeViewSelectedInactiveItemBackgroundStart;
			}
			set
			{
				mainFormTreeViewSelectedInactiveItemBackgroundStart = value;
			}
		}

		public Color MainFormTreeViewSelectedInactiveItemBackgroundEnd
		{
			get
			{
				return mainFormTreeViewSelectedInactiveItemBackgroundEnd;
			}
			set
			{
				mainFormTreeViewSelectedInactiveItemBackgroundEnd = value;
			}
		}

		public Color MainFormTreeViewSelectedInactiveItemBorder
		{
			get
			{
				return mainFormTreeViewSelectedInactiveItemBorder;
			}
			set
			{
				mainFormTreeViewSelectedInactiveItemBorder = value;
			}
		}

		public Color TreeViewFirstLevelForeground
		{
			get
			{
				return treeViewFirstLevelForeground;
			}
			set
			{
				treeViewFirstLevelForeground = value;
			}
		}

		public Color TreeViewForeground
		{
			get
			{
				return treeViewForeground;
			}
			set
			{
				treeViewForeground = value;
			}
		}

		public Color TreeViewSelectedInactiveItemForeground
		{
			get
			{
				return treeViewSelectedInactiveItemForeground;
			}
			set
			{
				treeViewSelectedInactiveItemForeground = value;
			}
		}

		public Color TreeViewSelectedItemForeground
		{
			get
			{
				return treeViewSelectedItemForeground;
			}
			set
			{
				treeViewSelectedItemForeground = value;
			}
		}

		public Color TreeViewSelectedItemBackgroundStart
		{
			get
			{
				return treeViewSelectedItemBackgroundStart;
			}
			set
			{
				treeViewSelectedItemBackgroundStart = value;
			}
		}

		public Color TreeViewSelectedItemBackgroundEnd
		{
			get
			{
				return treeViewSelectedItemBackgroundEnd;
			}
			set
			{
				treeViewSelectedItemBackgroundEnd = value;
			}
		}

		public Color TreeViewSelectedItemBorder
		{
			get
			{
				return treeViewSelectedItemBorder;
			}
			set
			{
				treeViewSelectedItemBorder = value;
			}
		}

		public Color TreeViewSelectedInactiveItemBackgroundStart
		{
			get
			{
				return treeViewSelectedInactiveItemBackgroundStart;
			}
			set
			{
				treeViewSelectedInactiveItemBackgroundStart = value;
			}
		}

		public Color TreeViewSelectedInactiveItemBackgroundEnd
		{
			get
			{
				return treeViewSelectedInactiveItemBackgroundEnd;
			}
			set
			{
				treeViewSelectedInactiveItemBackgroundEnd = value;
			}
		}

		public Color TreeViewSelectedInactiveItemBorder
		{
			get
			{
				return treeViewSelectedInactiveItemBorder;
			}
			set
			{
				treeViewSelectedInactiveItemBorder = value;
			}
		}

		/// <summary>
		/// The rounded-corner flag for tree view selection. It is a bool and so is not back-filled.
		/// </summary>
		public bool UseRoundedCornersForTreeViewSelection
		{
			get
			{
				return useRoundedCornersForTreeViewSelection;
			}
			set
			{
				useRoundedCornersForTreeViewSelection = value;
			}
		}

		public bool UseRoundedCornersForAttachmentSelection
		{
			get
			{
				return useRoundedCornersForAttachmentSelection;
			}
			set
			{
				useRoundedCornersForAttachmentSelection = value;
			}
		}

		public Color AttachmentsBackground
		{
			get
			{
				return attachmentsBackground;
			}
			set
			{
				attachmentsBackground = value;
			}
		}

		public Color AttachmentBorder
		{
			get
			{
				return attachmentBorder;
			}
			set
			{
				attachmentBorder = value;
			}
		}

		public Color AttachmentInactiveBorder
		{
			get
			{
				return attachmentInactiveBorder;
			}
			set
			{
				attachmentInactiveBorder = value;
			}
		}

		public Color AttachmentSelectedBorder
		{
			get
			{
				return attachmentSelectedBorder;
			}
			set
			{
				attachmentSelectedBorder = value;
			}
		}

		public Color AttachmentSelectedBackground
		{
			get
			{
				return attachmentSelectedBackground;
			}
			set
			{
				attachmentSelectedBackground = value;
			}
		}

		public Color AttachmentsInactiveArrows
		{
			get
			{
				return attachmentsInactiveArrows;
			}
			set
			{
				attachmentsInactiveArrows = value;
			}
		}

		public Color AttachmentSelectedInactiveBorder
		{
			get
			{
				return attachmentSelectedInactiveBorder;
			}
			set
			{
				attachmentSelectedInactiveBorder = value;
			}
		}

		public Color AttachmentSelectedInactiveBackground
		{
			get
			{
				return attachmentSelectedInactiveBackground;
			}
			set
			{
				attachmentSelectedInactiveBackground = value;
			}
		}

		public Color NotificationWindowHeaderIconColor
		{
			get
			{
				return notificationWindowHeaderIconColor;
			}
			set
			{
				notificationWindowHeaderIconColor = value;
			}
		}

		public Color NotificationWindowHeaderIconOverColor
		{
			get
			{
				return notificationWindowHeaderIconOverColor;
			}
			set
			{
				notificationWindowHeaderIconOverColor = value;
			}
		}

		public Color NotificationWindowHeaderForeground
		{
			get
			{
				return notificationWindowHeaderForeground;
			}
			set
			{
				notificationWindowHeaderForeground = value;
			}
		}

		public Color NotificationWindowForeground
		{
			get
			{
				return notificationWindowForeground;
			}
			set
			{
				notificationWindowForeground = value;
			}
		}

		public Color NotificationWindowBackgroundStart
		{
			get
			{
				return notificationWindowBackgroundStart;
			}
			set
			{
				notificationWindowBackgroundStart = value;
			}
		}

		public Color NotificationWindowBackgroundEnd
		{
			get
			{
				return notificationWindowBackgroundEnd;
			}
			set
			{
				notificationWindowBackgroundEnd = value;
			}
		}

		public Color NotificationWindowHeaderStart
		{
			get
			{
				return notificationWindowHeaderStart;
			}
			set
			{
				notificationWindowHeaderStart = value;
			}
		}

		public Color NotificationWindowHeaderEnd
		{
			get
			{
				return notificationWindowHeaderEnd;
			}
			set
			{
				notificationWindowHeaderEnd = value;
			}
		}

		public Color NotificationWindowHeaderBorder
		{
			get
			{
				return notificationWindowHeaderBorder;
			}
			set
			{
				notificationWindowHeaderBorder = value;
			}
		}

		public Color NotificationWindowBorder
		{
			get
			{
				return notificationWindowBorder;
			}
			set
			{
				notificationWindowBorder = value;
			}
		}

		/// <summary>
		/// Any int is stored unchecked, so negative values or values above 360 pass through as
		/// given.
		/// </summary>
		public int NotificationWindowBackgroundGradientAngle
		{
			get
			{
				return notificationWindowBackgroundGradientAngle;
			}
			set
			{
				notificationWindowBackgroundGradientAngle = value;
			}
		}

		public Color UnreadCountBackground
		{
			get
			{
				return unreadCountBackground;
			}
			set
			{
				unreadCountBackground = value;
			}
		}

		/// <summary>
		/// Reads and writes unreadCountOutboxBackground, but the fallback lookup uses the name
		/// UnreadCountWarningBackground.
		/// </summary>
		public Color UnreadCountWarningBackground
		{
			get
			{
				return unreadCountOutboxBackground;
			}
			set
			{
				unreadCountOutboxBackground = value;
			}
		}

		public Color UnreadCountForeground
		{
			get
			{
				return unreadCountForeground;
			}
			set
			{
				unreadCountForeground = value;
			}
		}

		public Color UnreadCountWarningForeground
		{
			get
			{
				return unreadCountWarningForeground;
			}
			set
			{
				unreadCountWarningForeground = value;
			}
		}

		public Color WidgetHeaderStart
		{
			get
			{
				return widgetHeaderStart;
			}
			set
			{
				widgetHeaderStart = value;
			}
		}

		public Color WidgetHeaderEnd
		{
			get
			{
				return widgetHeaderEnd;
			}
			set
			{
				widgetHeaderEnd = value;
			}
		}

		public Color WidgetHeaderFontColorDark
		{
			get
			{
				return widgetHeaderFontColorDark;
			}
			set
			{
				widgetHeaderFontColorDark = value;
			}
		}

		public Color WidgetHeaderFontColorLight
		{
			get
			{
				return widgetHeaderFontColorLight;
			}
			set
			{
				widgetHeaderFontColorLight = value;
			}
		}

		public Color WidgetBackgroundStart
		{
			get
			{
				return widgetBackgroundStart;
			}
			set
			{
				widgetBackgroundStart = value;
			}
		}

		public Color WidgetBackgroundEnd
		{
			get
			{
				return widgetBackgroundEnd;
			}
			set
			{
				widgetBackgroundEnd = value;
			}
		}

		public Color WidgetBorder
		{
			get
			{
				return widgetBorder;
			}
			set
			{
				widgetBorder = value;
			}
		}

		public Color CalendarMainNavigationBackground
		{
			get
			{
				return calendarMainNavigationBackground;
			}
			set
			{
				calendarMainNavigationBackground = value;
			}
		}

		public Color CalendarHeaderStart
		{
			get
			{
				return calendarHeaderStart;
			}
			set
			{
				calendarHeaderStart = value;
			}
		}

		public Color CalendarHeaderEnd
		{
			get
			{
				return calendarHeaderEnd;
			}
			set
			{
				calendarHeaderEnd = value;
			}
		}

		public Color CalendarHeaderFontColor
		{
			get
			{
				return calendarHeaderFontColor;
			}
			set
			{
				calendarHeaderFontColor = value;
			}
		}

		public Color CalendarTodayHeaderFontColor
		{
			get
			{
				return calendarTodayHeaderFontColor;
			}
			set
			{
				calendarTodayHeaderFontColor = value;
			}
		}

		public Color CalendarSubheaderBackground
		{
			get
			{
				return calendarSubheaderBackground;
			}
			set
			{
				calendarSubheaderBackground = value;
			}
		}

		public Color CalendarBackground
		{
			get
			{
				return calendarBackground;
			}
			set
			{
				calendarBackground = value;
			}
		}

		public Color CalendarNonWorkingHoursBackground
		{
			get
			{
				return calendarNonWorkingHoursBackground;
			}
			set
			{
				calendarNonWorkingHoursBackground = value;
			}
		}

		public Color CalendarHoursBackground
		{
			get
			{
				return calendarHoursBackground;
			}
			set
			{
				calendarHoursBackground = value;
			}
		}

		public Color CalendarHoursFontColor
		{
			get
			{
				return calendarHoursFontColor;
			}
			set
			{
				calendarHoursFontColor = value;
			}
		}

		public Color CalendarActiveDayBackground
		{
			get
			{
				return calendarActiveDayBackground;
			}
			set
			{
				calendarActiveDayBackground = value;
			}
		}

		public Color CalendarGridStrongLine
		{
			get
			{
				return calendarGridStrongLine;
			}
			set
			{
				calendarGridStrongLine = value;
			}
		}

		public Color CalendarGridLightLine
		{
			get
			{
				return calendarGridLightLine;
			}
			set
			{
				calendarGridLightLine = value;
			}
		}

		public Color CalendarGridVeryLightLine
		{
			get
			{
				return calendarGridVeryLightLine;
			}
			set
			{
				calendarGridVeryLightLine = value;
			}
		}

		public Color CalendarGridDarkLine
		{
			get
			{
				return calendarGridDarkLine;
			}
			set
			{
				calendarGridDarkLine = value;
			}
		}

		public Color CalendarMonthViewDayHeaderFontColor
		{
			get
			{
				return calendarMonthViewDayHeaderFontColor;
			}
			set
			{
				calendarMonthViewDayHeaderFontColor = value;
			}
		}

		public Color CalendarMonthViewDayHeaderStart
		{
			get
			{
				return calendarMonthViewDayHeaderStart;
			}
			set
			{
				calendarMonthViewDayHeaderStart = value;
			}
		}

		public Color CalendarMonthViewDayHeaderEnd
		{
			get
			{
				return calendarMonthViewDayHeaderEnd;
			}
			set
			{
				calendarMonthViewDayHeaderEnd = value;
			}
		}

		public Color CalendarTodayBackgroundStart
		{
			get
			{
				return calendarTodayBackgroundStart;
			}
			set
			{
				calendarTodayBackgroundStart = value;
			}
		}

		public Color CalendarTodayBackgroundEnd
		{
			get
			{
				return calendarTodayBackgroundEnd;
			}
			set
			{
				calendarTodayBackgroundEnd = value;
			}
		}

		public Color CalendarHeaderBorder
		{
			get
			{
				return calendarHeaderBorder;
			}
			set
			{
				calendarHeaderBorder = value;
			}
		}

		public Color CalendarCurrentTimeLine
		{
			get
			{
				return calendarCurrentTimeLine;
			}
			set
			{
				calendarCurrentTimeLine = value;
			}
		}

		public Color CalendarNavigationBackground
		{
			get
			{
				return calendarNavigationBackground;
			}
			set
			{
				calendarNavigationBackground = value;
			}
		}

		public Color CalendarNavigationForeground
		{
			get
			{
				return calendarNavigationForeground;
			}
			set
			{
				calendarNavigationForeground = value;
			}
		}

		public Color CalendarEvenMonthBackground
		{
			get
			{
				return calendarEvenMonthBackground;
			}
			set
			{
				calendarEvenMonthBackground = value;
			}
		}

		public Color CalendarTasksHeaderBackground
		{
			get
			{
				return calendarTasksHeaderBackground;
			}
			set
			{
				calendarTasksHeaderBackground = value;
			}
		}

		public Color CalendarTasksDraggedTaskPointer
		{
			get
			{
				return calendarTasksDraggedTaskPointer;
			}
			set
			{
				calendarTasksDraggedTaskPointer = value;
			}
		}

		public bool CalendarUseTransparencyForUnselectedEvents
		{
			get
			{
				return calendarUseTransparencyForUnselectedEvents;
			}
			set
			{
				calendarUseTransparencyForUnselectedEvents = value;
			}
		}

		public bool CalendarUseLinearGradientsForEvents
		{
			get
			{
				return calendarUseLinearGradientsForEvents;
			}
			set
			{
				calendarUseLinearGradientsForEvents = value;
			}
		}

		public Color DateSelectorForeground
		{
			get
			{
				return dateSelectorForeground;
			}
			set
			{
				dateSelectorForeground = value;
			}
		}

		public Color DateSelectorInactiveForeground
		{
			get
			{
				return dateSelectorInactiveForeground;
			}
			set
			{
				dateSelectorInactiveForeground = value;
			}
		}

		public Color DateSelectorSelectionBorder
		{
			get
			{
				return dateSelectorSelectionBorder;
			}
			set
			{
				dateSelectorSelectionBorder = value;
			}
		}

		public Color DateSelectorSelectionBackgroundStart
		{
			get
			{
				return dateSelectorSelectionBackgroundStart;
			}
			set
			{
				dateSelectorSelectionBackgroundStart = value;
			}
		}

		public Color DateSelectorSelectionBackgroundEnd
		{
			get
			{
				return dateSelectorSelectionBackgroundEnd;
			}
			set
			{
				dateSelectorSelectionBackgroundEnd = value;
			}
		}

		public Color DateSelectorSelectionInactiveBackgroundStart
		{
			get
			{
				return dateSelectorSelectionInactiveBackgroundStart;
			}
			set
			{
				dateSelectorSelectionInactiveBackgroundStart = value;
			}
		}

		public Color DateSelectorSelectionInactiveBackgroundEnd
		{
			get
			{
				return dateSelectorSelectionInactiveBackgroundEnd;
			}
			set
			{
				dateSelectorSelectionInactiveBackgroundEnd = value;
			}
		}

		public Color DateSelectorSelectionInactiveBorder
		{
			get
			{
				return dateSelectorSelectionInactiveBorder;
			}
			set
			{
				dateSelectorSelectionInactiveBorder = value;
			}
		}

		public bool UseRoundedCornersForDateSelector
		{
			get
			{
				return useRoundedCornersForDateSelector;
			}
			set
			{
				useRoundedCornersForDateSelector = value;
			}
		}

		public Color BusinessCardsBorder
		{
			get
			{
				return businessCardsBorder;
			}
			set
			{
				businessCardsBorder = value;
			}
		}

		public Color BusinessCardsForeground
		{
			get
			{
				return businessCardsForeground;
			}
			set
			{
				businessCardsForeground = value;
			}
		}

		/// <summary>
		/// Backed by businessCardsSelectedHeaderEnd. The fallback theme is searched for a property
		/// named BusinessCardsSelectedCardBackground.
		/// </summary>
		public Color BusinessCardsSelectedCardBackground
		{
			get
			{
				return businessCardsSelectedHeaderEnd;
			}
			set
			{
				businessCardsSelectedHeaderEnd = value;
			}
		}

		public Color BusinessCardsHoveredBorder
		{
			get
			{
				return businessCardsHoveredBorder;
			}
			set
			{
				businessCardsHoveredBorder = value;
			}
		}

		public Color BusinessCardsBackground
		{
			get
			{
				return businessCardsBackground;
			}
			set
			{
				businessCardsBackground = value;
			}
		}

		public Color BusinessCardsCardBackground
		{
			get
			{
				return businessCardsCardBackground;
			}
			set
			{
				businessCardsCardBackground = value;
			}
		}

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Does no setup, so fields keep their initializers or defaults: colors are Color.Empty and
		/// the table and renderer are null. Only the initialized flags and the angle differ from
		/// zero or false.
		/// </summary>
		public SerializableColorTheme()
		{

		}

		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Deserializes from file.
		/// </summary>
		/// <param name="file">File.</param>
		/// <returns>Deserialized theme.</returns>
		public static SerializableColorTheme LoadFromFile(string file)
		{
			// Declared before the try so that finally can close it. It stays null when
			// XmlReader.Create throws, and the finally block checks for that.
			XmlReader reader = null;
			SerializableColorTheme colors = null;

			try
			{
				// XmlReader.Create throws for a null path or a file that cannot be opened. Those
				// exceptions reach the catch below like any other.
				reader = XmlReader.Create(file);

				// The cast sits inside the try, so a result of another type raises an exception
				// that is handled the same way as a read or parse error.
				colors = (SerializableColorTheme)ThemeSerializer.Deserialize(reader, typeof(SerializableColorTheme));
			}
			catch(Exception ex)
			{
				// Swaps in a blank theme so the method still returns an instance after an
				// exception. The fallback pass below then fills every Color from the default theme
				// wherever it has a property of the same name.
				colors = new SerializableColorTheme();

				// MessageBox.Show is modal, so the method does not return until the user closes
				// the box. The exception message is the format argument of the resource text.
				MessageBox.Show(UIUtils.GetMainInvokeControl(), string.Format(Forms.ErrorOccurredWhenLoadingThemeFile, ex.Message), Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				// Runs on both success and failure, so the reader opened on the file is closed
				// before the method returns.
				if(reader != null)
				{
					reader.Close();
				}
			}

			// Runs after the try on both paths, with a new DefaultColorTheme each call. For
			// example, a file that sets only GridBackground yields a theme whose GridBackground is
			// the file's value. Its other Color properties carry DefaultColorTheme's values
			// wherever that theme has a property of the same name.
			colors.CheckAllColorsAssigned(new DefaultColorTheme());

			return colors;
		}

		#endregion

		#region Internal

		/// <summary>
		/// Checks whether all properties of the color theme are assigned. No <see langword="null"/> or empty color names are allowed.
		/// </summary>
		/// <param name="fallBackTheme">The theme to take color values from in case the ones from the current theme are invalid.</param>
		internal void CheckAllColorsAssigned(IColorTheme fallBackTheme)
		{
			// Uses the runtime type, so public properties added by a derived class are checked as
			// well.
			Type sourceType = GetType();
			// Lookups go by name on the fallback's runtime type, so a matching property is found
			// whether or not the fallback shares this class.
			Type fallBackType = fallBackTheme.GetType();

			Type colorType = typeof(Color);
			Type toolStripTableType = typeof(ProfessionalColorTable);

			// Each property is handled on its own, so the order in which they are visited does not
			// change the result.
			foreach(PropertyInfo property in sourceType.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				// Only settable Color properties enter this branch. Bool, int, string and Image
				// properties match neither branch and keep their current values.
				if(property.PropertyType == colorType && property.CanWrite)
				{
					// Color equality also compares how a color was made, so only an untouched
					// default counts as unset. For example, Color.FromArgb(0, 0, 0, 0) and
					// Color.Transparent both fail this test and are kept, even though both are
					// fully transparent.
					if((Color)property.GetValue(this, null) == Color.Empty)
					{
						// If the fallback type has no public instance property of this name, the
						// value is left as Color.Empty. A same-named property of a different type
						// would make SetValue throw, since no conversion is applied.
						PropertyInfo fallbackProperty = fallBackType.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);

						if(fallbackProperty != null)
						{
							// Copies the fallback's current value even if that value is itself
							// Color.Empty, in which case the property stays unset.
							property.SetValue(this, fallbackProperty.GetValue(fallBackTheme, null), null);
						}
					}
				}
				else if(property.PropertyType == toolStripTableType && property.CanWrite && property.GetValue(this, null) == null)
				{
					// In this class, the property in this branch is ToolStripColors, and it is
					// replaced only while it is null.
					PropertyInfo fallbackProperty = fallBackType.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);

					if(fallbackProperty != null)
					{
						// SetValue goes through the ToolStripColors setter. The fallback's table,
						// and a renderer built for it, is kept only if it is a CustomColorTable;
						// any other table is dropped and the property stays null.
						property.SetValue(this, fallbackProperty.GetValue(fallBackTheme, null), null);
					}
				}
			}
		}

		#endregion

		#endregion
	}
}
