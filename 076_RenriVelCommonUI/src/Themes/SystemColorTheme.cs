/*
 * Builds a light color scheme that follows the operating system: many properties return
 * System.Drawing.SystemColors or WinForms ProfessionalColors entries, others return fixed RGB
 * values, and the rest hand out color-group objects held in readonly fields. Many properties are
 * aliases that return the same field or another property, so several UI areas share one group
 * instance and a change made through one of them shows in all. Field initializers create every
 * group first. The constructor then fills the menu, card, button, radio, summarize and reply
 * groups, derives badge colors from the unread colors, and builds the tool strip renderer last
 * from the finished menu colors.
 */
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;
using NonSerializable = RenriVel.UI.Themes.NonSerializable;
using SerializePropertiesWithoutSet = RenriVel.UI.Themes.SerializePropertiesWithoutSet;

namespace RenriVel.Common.UI.Themes;

/// <summary>
/// Theme that uses the color set from the system for drawing applications
/// </summary>
[SerializePropertiesWithoutSet]
public sealed class SystemColorTheme : IColorTheme
{
    /// <inheritdoc />
    [NonSerializable]
    public string Name
    {
        // Settable and initialized to an empty string rather than null; Name and Author are the
        // only settable string properties and both carry NonSerializable.
        get;
        set;
    } = string.Empty;

    /// <inheritdoc />
    [NonSerializable]
    public string Author
    {
        get;
        set;
    } = string.Empty;

    /// <inheritdoc />
    public bool IsDarkTheme
    {
        // Fixed at false on every read, even though the constructor still fills a separate
        // DarkButtonColors set for contextual replies.
        get
        {
            return false;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Image? Screenshot
    {
        // Every read returns null, so callers that show a preview image get nothing for this theme
        // and must handle the null.
        get
        {
            return null;
        }
    }

    /// <summary>
    /// Created empty here and filled from ProfessionalColors and SystemColors in the constructor.
    /// MenuColors returns this instance and the ThemeToolStripRenderer is built with it, so both
    /// see one set of values.
    /// </summary>
    private readonly Themes.ContextMenuStripColors.MenuColors menuColors = new();

    /// <summary>
    /// Backs ToolStripColors, and its ButtonColors also supplies AIChatSuggestionHoverBackground
    /// and the source values that the constructor passes on for the folder header buttons.
    /// </summary>
    private readonly Themes.ToolStripColors.SystemToolStripColors toolStripColors = new();

    /// <summary>
    /// One instance returned by both ButtonColors and FormCaptionButtonColors. The constructor
    /// copies it into optionSelectorButtonColors and passes it to the menu checked-color fallback.
    /// </summary>
    private readonly SystemButtonColors buttonColors = new();

    /// <summary>
    /// Exposed as SidebarSelectorButtonColors. The constructor sets a 210 gray for the normal
    /// background and a darker 183 gray for the hover, pressed and checked backgrounds.
    /// </summary>
    private readonly SystemUnderlinedButtonColors sidebarButtonColors = new();

    /// <summary>
    /// The field type is the base SystemButtonColors while the object created is a
    /// SystemToolStripHighlightedButtonColors; HighlightedButtonColors hands this object out as it
    /// is.
    /// </summary>
    private readonly SystemButtonColors highlightedButtonColors = new SystemToolStripHighlightedButtonColors();

    /// <summary>
    /// Starts empty. The constructor copies buttonColors into it with ReadFrom and then overrides
    /// its backgrounds, borders and image inversion. Its final values therefore depend on
    /// buttonColors and on both focus border properties as they read at construction time.
    /// </summary>
    private readonly CustomButtonBaseColors optionSelectorButtonColors = new ToolStripColors.CustomButtonBaseColors();

    /// <summary>
    /// The constructor assigns a background, text and border color for each state of this group.
    /// Apart from that, only SummarizeButtonColors reads it.
    /// </summary>
    private readonly CustomButtonColors summarizeButtonColors = new();

    /// <summary>
    /// Filled in the constructor by SerializableColorTheme.InheritFolderHeaderButtonColors from the
    /// tool strip button colors; exposed as MainFormGridFolderHeaderButtonColors.
    /// </summary>
    private readonly CustomButtonColors folderHeaderButtonColors = new();

    /// <summary>
    /// One instance backs DataGridColors, MainFormDataGridColors and SidebarDataGridColors, and
    /// MainFormGridFolderHeader reads its Background, so in this theme these grids cannot be
    /// colored apart.
    /// </summary>
    private readonly SystemDataGridColors dataGridColors = new();

    /// <summary>
    /// Backs both DataGridHeaderColors and MainFormDataGridHeaderColors;
    /// MainFormGridSnoozeFontColor also reads one of its colors.
    /// </summary>
    private readonly SystemDataGridHeaderColors dataGridHeaderColors = new();

    /// <summary>
    /// Shared by TreeViewColors and MainFormTreeViewColors.
    /// </summary>
    private readonly SystemTreeViewColors treeViewColors = new();

    /// <summary>
    /// Shared by TabColors and SidebarTabColors.
    /// </summary>
    private readonly SystemTabColors tabColors = new();

    /// <summary>
    /// The constructor fills each state group of this object (checked, checked hover, unchecked,
    /// unchecked hover and both disabled states) one color at a time.
    /// </summary>
    private readonly CustomRadioButtonColors radioButtonColors = new();

    /// <summary>
    /// Unlike the radio buttons, the constructor sets nothing on the check box colors, so
    /// CheckBoxColors returns the object as created.
    /// </summary>
    private readonly CustomCheckBoxColors checkBoxColors = new();

    /// <summary>
    /// Like checkBoxColors, handed out by ToggleColors as created, with no constructor changes.
    /// </summary>
    private readonly CustomToggleColors toggleColors = new();

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomDataGridColors))]
    public Themes.DataGridColors.IDataGridColors DataGridColors
    {
        // The attribute names CustomDataGridColors while the object returned is a
        // SystemDataGridColors. The same pairing of a Custom type in the attribute with a System
        // object repeats on the other group properties below.
        get
        {
            return dataGridColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomDataGridHeaderColors))]
    public Themes.DataGridColors.IDataGridHeaderColors DataGridHeaderColors
    {
        get
        {
            return dataGridHeaderColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomDataGridColors))]
    public Themes.DataGridColors.IDataGridColors MainFormDataGridColors
    {
        // Returns the same dataGridColors instance as DataGridColors, not a copy.
        get
        {
            return dataGridColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomDataGridHeaderColors))]
    public Themes.DataGridColors.IDataGridHeaderColors MainFormDataGridHeaderColors
    {
        get
        {
            return dataGridHeaderColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomDataGridColors))]
    public Themes.DataGridColors.IDataGridColors SidebarDataGridColors
    {
        // The third alias of dataGridColors. SidebarDataGridBackground is a separate plain color
        // and is not read from this object.
        get
        {
            return dataGridColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCalendarColors))]
    public Themes.CalendarColors.ICalendarColors CalendarColors
    {
        get
        {
            // CalendarColors and SidebarCalendarColors both return calendarColors, which is
            // declared further down. Instance field initializers all run before the constructor
            // body, so the later declaration does not matter.
            return calendarColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCalendarColors))]
    public Themes.CalendarColors.ICalendarColors SidebarCalendarColors
    {
        get
        {
            return calendarColors;
        }
    }

    /// <inheritdoc />
    public Themes.MonthCalendarColors.IMonthCalendarColors DateTimePickerCalendarColors
    {
        get
        {
            // Unlike the calendar pair, the date time picker calendar and the sidebar date
            // selector each have their own SystemMonthCalendarColors instance, so one can be
            // changed without the other.
            return dateTimePickerCalendarColors;
        }
    }

    /// <inheritdoc />
    public Themes.MonthCalendarColors.IMonthCalendarColors SidebarDateSelectorColors
    {
        get
        {
            return sidebarDateSelectorColors;
        }
    }

    private readonly SystemCalendarColors calendarColors = new();

    /// <summary>
    /// Two separate instances of the same type, backing DateTimePickerCalendarColors and
    /// SidebarDateSelectorColors respectively.
    /// </summary>
    private readonly SystemMonthCalendarColors dateTimePickerCalendarColors = new();

    private readonly SystemMonthCalendarColors sidebarDateSelectorColors = new();

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridSnoozeFontColor
    {
        get
        {
            // Read through the MainFormDataGridHeaderColors property on each access, so this color
            // follows the shared header group's GridMultilineHeaderSelectFontColor and holds no
            // value of its own.
            return MainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor;
        }
    }

    /// <summary>
    /// The three-argument FromArgb sets alpha to 255, so this gray is fully opaque and stays the
    /// same whatever the system colors are.
    /// </summary>
    private readonly System.Drawing.Color mainFormGridConversationCountBackground = System.Drawing.Color.FromArgb(124, 122, 118);

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridConversationCountBackground
    {
        get
        {
            return mainFormGridConversationCountBackground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridConversationCountForeground
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridImageTintColor
    {
        get
        {
            // Both grid tint getters build the same opaque (150,150,150) gray on each read;
            // changing one does not change the other.
            return System.Drawing.Color.FromArgb(150, 150, 150);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridHeaderImageTintColor
    {
        get
        {
            return System.Drawing.Color.FromArgb(150, 150, 150);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color NoItemsImageTintColor
    {
        get
        {
            // A darker fixed gray, (90,90,90), for the empty-list image tint.
            return System.Drawing.Color.FromArgb(90, 90, 90);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridFolderHeader
    {
        get
        {
            // Resolves through MainFormDataGridColors to the shared dataGridColors, so the folder
            // header row takes the grid background.
            return MainFormDataGridColors.Background;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormGridFolderHeaderForeground
    {
        get
        {
            // Chains to FormForeground, which returns SystemColors.ControlText.
            return FormForeground;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomButtonColors))]
    public Controls.ControlToolStrip.Colors.IButtonColors MainFormGridFolderHeaderButtonColors
    {
        get
        {
            // Returns the group that the constructor fills from the tool strip button colors.
            return folderHeaderButtonColors;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarBoxExpandedHeaderStart
    {
        get
        {
            // Together with SidebarBoxExpandedHeaderEnd this gives a ControlLightLight to
            // ControlLight pair, the same pair WidgetHeaderStart and WidgetHeaderEnd return.
            return System.Drawing.SystemColors.ControlLightLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarBoxExpandedHeaderEnd
    {
        get
        {
            return System.Drawing.SystemColors.ControlLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AIChatSuggestionBackground
    {
        get
        {
            // The same SystemColors.Window as WizardHeaderBackground.
            return System.Drawing.SystemColors.Window;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AIChatSuggestionHoverBackground
    {
        get
        {
            // Takes the tool strip buttons' hover background on each read, so any change to that
            // group shows here as well.
            return toolStripColors.ButtonColors.ButtonHoverBackColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarMaximizedBackgroundStart
    {
        get
        {
            // Both maximized sidebar ends are Transparent. The minimized ends below run from White
            // to a light gray (233,234,235), the same gray stored in widgetBackgroundEnd.
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarMaximizedBackgroundEnd
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarMinimizedBackgroundStart
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarMinimizedBackgroundEnd
    {
        get
        {
            return System.Drawing.Color.FromArgb(233, 234, 235);
        }
    }

    /// <summary>
    /// These four opaque fixed colors back the PopupForm properties below; none of them follows the
    /// system colors.
    /// </summary>
    private readonly System.Drawing.Color sidebarPopupFormBorder = System.Drawing.Color.FromArgb(197, 231, 246);

    private readonly System.Drawing.Color sidebarPopupFormBackgroundStart = System.Drawing.Color.FromArgb(246, 250, 255);

    private readonly System.Drawing.Color sidebarPopupFormBackgroundEnd = System.Drawing.Color.FromArgb(208, 232, 255);

    private readonly System.Drawing.Color sidebarPopupFormForeground = System.Drawing.Color.FromArgb(48, 51, 81);

    /// <inheritdoc />
    public System.Drawing.Color PopupFormBackgroundStart
    {
        get
        {
            return sidebarPopupFormBackgroundStart;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color PopupFormBackgroundEnd
    {
        get
        {
            return sidebarPopupFormBackgroundEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color PopupFormBorder
    {
        get
        {
            return sidebarPopupFormBorder;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color PopupFormForeground
    {
        get
        {
            return sidebarPopupFormForeground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color PopupBackground { get; } = System.Drawing.Color.FromArgb(0, 118, 247);

    /// <inheritdoc />
    public System.Drawing.Color PopupText { get; } = System.Drawing.Color.White;

    /// <summary>
    /// ColorMixer.Mix runs once here, when the theme is constructed, and every later read of
    /// SidebarDataGridBackground returns the stored result. MessagesMultilineSecondLineColor, by
    /// contrast, calls Mix on every read.
    /// </summary>
    private readonly System.Drawing.Color sidebarDataGridBackground = ColorMixer.Mix(System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlLight, .8F);

    /// <inheritdoc />
    public System.Drawing.Color SidebarBoxSettingsIconColor
    {
        get
        {
            // The backing field is declared further down. This is a fixed 144 gray, and the Over
            // variant uses (115,149,192).
            return sidebarBoxSettingsIconColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarBoxSettingsIconOverColor
    {
        get
        {
            return sidebarBoxSettingsIconOverColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarContactDetailsCaptionForeground
    {
        get
        {
            // SystemColors.ControlText, like many other foreground and header text colors in this
            // theme.
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarDataGridBackground
    {
        get
        {
            return sidebarDataGridBackground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarGridFirstLineColor
    {
        get
        {
            // The three sidebar grid line colors forward to the Messages multiline properties, so
            // they always match the message list.
            return MessagesMultilineFirstLineColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarGridSecondLineColor
    {
        get
        {
            return MessagesMultilineSecondLineColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarGridTimeColor
    {
        get
        {
            return MessagesMultilineTimeColor;
        }
    }

    /// <inheritdoc />
    public bool ShowMainFormVerticalSplitterLines
    {
        get
        {
            // Layout flags are fixed in this theme: no vertical splitter lines, but a horizontal
            // top line is shown.
            return false;
        }
    }

    /// <inheritdoc />
    public bool ShowMainFormHorizontalTopLine
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// A fixed opaque gray (230,230,230), independent of the system colors; the foreground uses
    /// ControlText.
    /// </summary>
    private readonly System.Drawing.Color groupHeaderBackground = System.Drawing.Color.FromArgb(230, 230, 230);

    /// <inheritdoc />
    public System.Drawing.Color GroupHeaderBackground
    {
        get
        {
            return groupHeaderBackground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color GroupHeaderForeground
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color WizardHeaderBackground
    {
        get
        {
            // Wizard header colors are the system Window and ControlText.
            return System.Drawing.SystemColors.Window;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color WizardHeaderForeground
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <summary>
    /// Declared after the properties that return them. As with every field here, initializers run
    /// before the constructor, so their position in the class has no effect.
    /// </summary>
    private readonly System.Drawing.Color sidebarBoxSettingsIconColor = System.Drawing.Color.FromArgb(144, 144, 144);

    private readonly System.Drawing.Color sidebarBoxSettingsIconOverColor = System.Drawing.Color.FromArgb(115, 149, 192);

    private readonly System.Drawing.Color sidebarCalendarUpperPanelAddNewEventForeColor = System.Drawing.Color.FromArgb(26, 115, 232);

    /// <inheritdoc />
    public System.Drawing.Color SidebarCalendarUpperPanelAddNewEventForeColor
    {
        get
        {
            // A fixed opaque (26,115,232).
            return sidebarCalendarUpperPanelAddNewEventForeColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarBoxHeaderFontColor
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public int SidebarBoxHeaderFontSizeFactor
    {
        get
        {
            // Fixed at 133, the same number that ItemHeaderFontSizeFactor returns.
            return 133;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SidebarBoxSubtitleFontColor
    {
        get
        {
            // The only property here that uses SystemColors.InactiveCaptionText.
            return System.Drawing.SystemColors.InactiveCaptionText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SearchHeaderFontColor
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SearchBoxActiveBorderColor
    {
        get
        {
            // SystemColors.ControlDark, shared with FocusedInputControlBorder, BorderLine and
            // PlaceholderText.
            return System.Drawing.SystemColors.ControlDark;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesMultilineFirstLineColor
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesMultilineSecondLineColor
    {
        get
        {
            // Calls ColorMixer.Mix on every read with weight .7F. MessagesMultilineThirdLineColor
            // uses .5F with the same ControlText and Control inputs, so the second and third lines
            // get different blends of the same two colors.
            return ColorMixer.Mix(System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control, .7F);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesMultilineThirdLineColor
    {
        get
        {
            return ColorMixer.Mix(System.Drawing.SystemColors.ControlText, System.Drawing.SystemColors.Control, .5F);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesMultilineTimeColor
    {
        get
        {
            // The time uses plain ControlText, the same as the first line.
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <summary>
    /// Also copied into CategoryTabUnreadDotBackground by the constructor.
    /// </summary>
    private readonly System.Drawing.Color messagesUnreadMarkerColor = System.Drawing.Color.FromArgb(255, 148, 0);

    /// <inheritdoc />
    public System.Drawing.Color MessagesUnreadMarkerColor
    {
        get
        {
            return messagesUnreadMarkerColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesHoverFlagUnreadColor
    {
        get
        {
            // The hover flag and all three unread message colors are Transparent, and
            // UseMessagesUnreadColorsByDefault below is false.
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesUnreadBackgroundStart
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesUnreadBackgroundEnd
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagesUnreadForeground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public bool UseMessagesUnreadColorsByDefault
    {
        get
        {
            return false;
        }
    }

    /// <inheritdoc />
    public bool ShowCategoryColorsPerMessage => false;

    /// <inheritdoc />
    public bool ShowBorderAroundRightSidebarBox => true;

    /// <inheritdoc />
    public System.Drawing.Color SidebarBorder => System.Drawing.SystemColors.ControlDark;

    /// <inheritdoc />
    public System.Drawing.Color WidgetHeaderStart
    {
        get
        {
            // The same ControlLightLight to ControlLight pair that SidebarBoxExpandedHeaderStart
            // and SidebarBoxExpandedHeaderEnd return.
            return System.Drawing.SystemColors.ControlLightLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color WidgetHeaderEnd
    {
        get
        {
            return System.Drawing.SystemColors.ControlLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color WidgetHeaderFontColorDark
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <summary>
    /// MixHalf runs once when the theme is constructed and the result is kept. Its inputs are the
    /// same two system colors as the widget header gradient.
    /// </summary>
    private readonly System.Drawing.Color widgetHeaderFontColorLight = ColorMixer.MixHalf(System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlLight);

    /// <inheritdoc />
    public System.Drawing.Color WidgetHeaderFontColorLight
    {
        get
        {
            return widgetHeaderFontColorLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color WidgetBackgroundStart
    {
        get
        {
            // A White start paired with the stored (233,234,235) end;
            // SidebarMinimizedBackgroundEnd returns the same end value.
            return System.Drawing.Color.White;
        }
    }

    private readonly System.Drawing.Color widgetBackgroundEnd = System.Drawing.Color.FromArgb(233, 234, 235);

    /// <inheritdoc />
    public System.Drawing.Color WidgetBackgroundEnd
    {
        get
        {
            return widgetBackgroundEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color WidgetBorder
    {
        get
        {
            // SystemColors.Control, the same color as DarkLine, LightLine and the attachment
            // borders.
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <summary>
    /// Same two inputs as sidebarDataGridBackground, but with weight .7F instead of .8F. Like that
    /// field, it is computed only once.
    /// </summary>
    private readonly System.Drawing.Color calendarTasksHeaderBackground = ColorMixer.Mix(System.Drawing.SystemColors.ControlLightLight, System.Drawing.SystemColors.ControlLight, .7F);

    /// <inheritdoc />
    public System.Drawing.Color CalendarTasksHeaderBackground
    {
        get
        {
            return calendarTasksHeaderBackground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color CalendarTasksDraggedTaskPointer
    {
        get
        {
            // A plain Color.Red that does not follow the system colors.
            return System.Drawing.Color.Red;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ContactsSelectorItemBackground
    {
        get
        {
            return System.Drawing.SystemColors.ControlLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ContactsSelectorItemForeground
    {
        get
        {
            // The item foreground and the selector foreground are both Color.DarkGray; the
            // selector background is Transparent.
            return System.Drawing.Color.DarkGray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ContactsSelectorForeground
    {
        get
        {
            return System.Drawing.Color.DarkGray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ContactsSelectorBackground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <summary>
    /// Source for BusinessCardsColors, AttachmentCardsColors and CardsColors, and copied into
    /// wizardCardsColors by the constructor.
    /// </summary>
    private readonly SystemItemCardsColors businessCardsColors = new();

    /// <summary>
    /// Declared as the Custom type, not a System type. The constructor fills it from the business
    /// card colors and then overrides three colors.
    /// </summary>
    private readonly CustomItemCardsColors wizardCardsColors = new();

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public Themes.ItemCardsColors.IItemCardsColors BusinessCardsColors
    {
        get
        {
            return businessCardsColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public Themes.ItemCardsColors.IItemCardsColors AttachmentCardsColors
    {
        get
        {
            // Goes through the BusinessCardsColors property, so it returns the same
            // businessCardsColors instance as CardsColors.
            return BusinessCardsColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public Themes.ItemCardsColors.IItemCardsColors CardsColors
    {
        get
        {
            return BusinessCardsColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public Themes.ItemCardsColors.IItemCardsColors WizardCardsColors
    {
        get
        {
            // The only card property that returns a separate instance; the constructor gives it
            // transparent selected border, background and card background.
            return wizardCardsColors;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailSubject
    {
        get
        {
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessagePanelBackground
    {
        get
        {
            // Message panel, mail body and mail header backgrounds are all plain White; mail text
            // is plain Black.
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailBackground
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailForeground
    {
        get
        {
            return System.Drawing.Color.Black;
        }
    }

    /// <summary>
    /// Created empty. The light ButtonColors and the DarkButtonColors are filled for the normal and
    /// hover states at the end of the constructor. The property exposes this concrete type rather
    /// than an interface.
    /// </summary>
    private readonly Themes.ContextualRepliesColors.ContextualRepliesColors contextualRepliesColors = new();

    /// <inheritdoc />
    public Themes.ContextualRepliesColors.ContextualRepliesColors ContextualRepliesColors
    {
        get
        {
            return contextualRepliesColors;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderBackground
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderLink
    {
        get
        {
            // A plain Color.Blue, separate from the MailLink value (0,0,238).
            return System.Drawing.Color.Blue;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderForeground
    {
        get
        {
            return System.Drawing.SystemColors.GrayText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderConversationLine
    {
        get
        {
            // Forwards to LightLine (SystemColors.Control), as ChatDateSeparatorLine and both
            // account wizard box borders do.
            return LightLine;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderConversationCountForeground
    {
        get
        {
            return System.Drawing.SystemColors.GrayText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderConversationCountBackground
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderConversationCountForegroundHover
    {
        get
        {
            return System.Drawing.Color.Black;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailHeaderConversationCountBackgroundHover
    {
        get
        {
            // Only the hover state gets a fill, a light (238,238,238); the normal count is
            // GrayText on White.
            return System.Drawing.Color.FromArgb(238, 238, 238);
        }
    }

    /// <summary>
    /// Fixed link colors: (0,0,238) for links and (85,26,139) for visited ones.
    /// addCCAndBCCForeground is what the Link property returns.
    /// </summary>
    private readonly System.Drawing.Color mailLink = System.Drawing.Color.FromArgb(0, 0, 238);

    private readonly System.Drawing.Color mailLinkVisited = System.Drawing.Color.FromArgb(85, 26, 139);

    private readonly System.Drawing.Color addCCAndBCCForeground = System.Drawing.Color.FromArgb(17, 82, 156);

    /// <inheritdoc />
    public System.Drawing.Color MailLink
    {
        get
        {
            return mailLink;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MailLinkVisited
    {
        get
        {
            return mailLinkVisited;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FormForeground
    {
        get
        {
            // Root of the foreground chain: MainFormGridFolderHeaderForeground and Label both
            // forward here.
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomButtonColors))]
    public Controls.ControlToolStrip.Colors.IButtonColors FormCaptionButtonColors
    {
        get
        {
            // The same buttonColors instance that ButtonColors returns, so caption buttons and
            // ordinary buttons share their state colors.
            return buttonColors;
        }
    }

    /// <summary>
    /// A fixed opaque (134,192,255) for pressed caption buttons.
    /// </summary>
    private readonly System.Drawing.Color formCaptionButtonBackgroundPressed = System.Drawing.Color.FromArgb(134, 192, 255);

    /// <inheritdoc />
    public System.Drawing.Color FormCaptionButtonBackgroundPressed
    {
        get
        {
            return formCaptionButtonBackgroundPressed;
        }
    }

    /// <summary>
    /// Over and Checked both use (225,225,225), so the two states look the same on caption buttons.
    /// </summary>
    private readonly System.Drawing.Color formCaptionButtonBackgroundOver = System.Drawing.Color.FromArgb(225, 225, 225);

    /// <inheritdoc />
    public System.Drawing.Color FormCaptionButtonBackgroundOver
    {
        get
        {
            return formCaptionButtonBackgroundOver;
        }
    }

    private readonly System.Drawing.Color formCaptionButtonBackgroundChecked = System.Drawing.Color.FromArgb(225, 225, 225);

    /// <inheritdoc />
    public System.Drawing.Color FormCaptionButtonBackgroundChecked
    {
        get
        {
            return formCaptionButtonBackgroundChecked;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FormBackground
    {
        get
        {
            // FormBackground, SendMailFormBackground, ReadMailFormBackground and both
            // MainFormBackground ends all return
            // ProfessionalColors.ToolStripContentPanelGradientEnd. Because the start and end are
            // equal, any gradient drawn between them is one flat color.
            return System.Windows.Forms.ProfessionalColors.ToolStripContentPanelGradientEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FormHeader
    {
        get
        {
            // Every form and main form header color in this theme, foregrounds included, is
            // Transparent.
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FormHeaderActive
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FormHeaderForeground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FormHeaderActiveForeground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SendMailFormBackground
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ToolStripContentPanelGradientEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ReadMailFormBackground
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ToolStripContentPanelGradientEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormBackgroundStart
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ToolStripContentPanelGradientEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormBackgroundEnd
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ToolStripContentPanelGradientEnd;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormHeader
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormHeaderActive
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color BorderLine
    {
        get
        {
            // BorderLine uses ControlDark, while BorderLineActive is Transparent.
            return System.Drawing.SystemColors.ControlDark;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color BorderLineActive
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color DarkLine
    {
        get
        {
            // DarkLine and LightLine both return SystemColors.Control, so
            // UnfocusedInputControlBorder and the borders that chain to them all resolve to that
            // color.
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color LightLine
    {
        get
        {
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ChatDateSeparatorLine
    {
        get
        {
            return LightLine;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ChatMentionForeColor { get; } = System.Drawing.Color.FromArgb(0, 118, 247);

    /// <inheritdoc />
    public System.Drawing.Color ChatMentionBackColor { get; } = System.Drawing.Color.FromArgb(192, 222, 255);

    /// <inheritdoc />
    public System.Drawing.Color ChatMentionMeForeColor { get; } = System.Drawing.Color.FromArgb(167, 113, 0);

    /// <inheritdoc />
    public System.Drawing.Color ChatMentionMeBackColor { get; } = System.Drawing.Color.FromArgb(243, 226, 141);

    /// <inheritdoc />
    public System.Drawing.Color ChatReactionForeColor { get; } = System.Drawing.Color.FromArgb(0, 0, 0);

    /// <inheritdoc />
    public System.Drawing.Color ChatReactionBackColor { get; } = System.Drawing.Color.FromArgb(186, 186, 186);

    /// <inheritdoc />
    public System.Drawing.Color ChatReactionMeForeColor { get; } = System.Drawing.Color.FromArgb(60, 122, 249);

    /// <inheritdoc />
    public System.Drawing.Color ChatReactionMeBackColor { get; } = System.Drawing.Color.FromArgb(183, 208, 242);

    /// <inheritdoc />
    public System.Drawing.Color ChatThreadReplyForeColor { get; } = System.Drawing.Color.FromArgb(0, 118, 247);

    /// <inheritdoc />
    public System.Drawing.Color ChatAddMemberIconColor { get; } = System.Drawing.Color.FromArgb(23, 122, 233);

    /// <inheritdoc />
    public System.Drawing.Color ChatNewMessageSeparatorColor { get; } = System.Drawing.Color.FromArgb(186, 23, 47);

    /// <inheritdoc />
    public System.Drawing.Color ChatSelectedMessageBackColor { get; } = System.Drawing.Color.FromArgb(235, 235, 235);

    /// <inheritdoc />
    public System.Drawing.Color ChatSelectedMessageForeColor { get; } = System.Drawing.Color.FromArgb(63, 62, 63);

    /// <inheritdoc />
    public System.Drawing.Color ChatStarredMessageBackColor { get; } = System.Drawing.Color.FromArgb(255, 255, 221);

    /// <inheritdoc />
    public System.Drawing.Color ChatMessageMenuTooltipBackColor { get; set; } = System.Drawing.Color.FromArgb(255, 255, 255);

    /// <inheritdoc />
    public System.Drawing.Color ChatMessageMenuTooltipForeColor { get; set; } = System.Drawing.Color.FromArgb(32, 32, 32);

    /// <inheritdoc />
    public System.Drawing.Color ChatMessageMenuItemHoverBackColor { get; set; } = System.Drawing.Color.FromArgb(235, 235, 235);

    /// <inheritdoc />
    public int ChatMessageSendButtonCornerRadius { get; set; } = 8;

    /// <inheritdoc />
    public System.Drawing.Color ChatThreadBoxBackColor { get; set; } = System.Drawing.Color.White;

    /// <inheritdoc />
    public int ChatThreadBoxCornerRadius { get; set; } = 16;

    /// <inheritdoc />
    public System.Drawing.Color ChatThreadBoxBorderColor { get; set; } = System.Drawing.Color.FromArgb(235, 235, 235);

    /// <inheritdoc />
    public System.Drawing.Color ChatMessageMenuBorderColor { get; set; } = System.Drawing.Color.FromArgb(208, 208, 208);

    /// <inheritdoc />
    public System.Drawing.Color ChatMessageMenuBackground { get; } = System.Drawing.Color.White;

    /// <inheritdoc />
    public System.Drawing.Color ChatMessageMenuForeground { get; } = System.Drawing.SystemColors.GrayText;

    /// <inheritdoc />
    public System.Drawing.Color ChatDateSeparatorBackground { get; } = System.Drawing.Color.White;

    /// <inheritdoc />
    public System.Drawing.Color ChatDateSeparatorForeground { get; } = System.Drawing.SystemColors.GrayText;

    /// <inheritdoc />
    public System.Drawing.Color ConversationSummaryBorderColor { get; } = System.Drawing.Color.FromArgb(255, 194, 198, 206);

    /// <inheritdoc />
    public System.Drawing.Color ConversationSummarySubjectColor { get; } = System.Drawing.Color.FromArgb(255, 0, 0, 0);

    /// <inheritdoc />
    public System.Drawing.Color ConversationSummaryErrorColor { get; } = System.Drawing.Color.FromArgb(255, 141, 146, 164);

    /// <inheritdoc />
    public System.Drawing.Color InformationBarBackground
    {
        get
        {
            // Information and antiphishing bars use the system tooltip colors Info and InfoText.
            return System.Drawing.SystemColors.Info;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color InformationBarForeground
    {
        get
        {
            return System.Drawing.SystemColors.InfoText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormInformationBarBackground
    {
        get
        {
            return System.Drawing.SystemColors.Info;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MainFormInformationBarForeground
    {
        get
        {
            // Unlike InformationBarForeground, the main form bar uses ControlText instead of
            // InfoText for its text.
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AntiphishingBarBackground
    {
        get
        {
            return System.Drawing.SystemColors.Info;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MenuForeground
    {
        get
        {
            return System.Drawing.SystemColors.MenuText;
        }
    }

    /// <inheritdoc />
    public ContextMenuStripColors.MenuColors MenuColors
    {
        get
        {
            // Hands out the same menuColors object that the renderer was built with.
            return menuColors;
        }
    }

    /// <summary>
    /// Readonly and assigned as the last statement of the constructor. Until that line it is null,
    /// so code earlier in the constructor must not read ToolStripRenderer.
    /// </summary>
    private readonly ThemeToolStripRenderer renderer;

    /// <inheritdoc />
    [NonSerializable]
    public ThemeToolStripRenderer ToolStripRenderer
    {
        get
        {
            return renderer;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MenuDisabledForeground
    {
        get
        {
            // GrayText for disabled menu items, the same value the constructor puts in
            // menuColors.MenuItemDisabledTextColor.
            return System.Drawing.SystemColors.GrayText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxBackground
    {
        get
        {
            // Text boxes use ControlLightLight and ControlText normally, and ControlLight and
            // GrayText when disabled.
            return System.Drawing.SystemColors.ControlLightLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxForeground
    {
        get
        {
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxDisabledBackground
    {
        get
        {
            return System.Drawing.SystemColors.ControlLight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxDisabledForeground
    {
        get
        {
            return System.Drawing.SystemColors.GrayText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxReadOnlyBackground
    {
        get
        {
            // Read-only text boxes use fixed grays, (240,240,240) behind (80,80,80) text, instead
            // of system colors.
            return System.Drawing.Color.FromArgb(240, 240, 240);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxReadOnlyForeground
    {
        get
        {
            return System.Drawing.Color.FromArgb(80, 80, 80);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxContactForeground
    {
        get
        {
            return System.Drawing.Color.Black;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxContactBackground
    {
        get
        {
            // Contact chips keep the same (142,182,231) border whether selected or not. Only the
            // background changes, from (235,245,255) to (196,227,255) when selected; the text
            // stays Black.
            return System.Drawing.Color.FromArgb(235, 245, 255);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxContactBorder
    {
        get
        {
            return System.Drawing.Color.FromArgb(142, 182, 231);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxSelectedContactForeground
    {
        get
        {
            return System.Drawing.Color.Black;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxSelectedContactBackground
    {
        get
        {
            return System.Drawing.Color.FromArgb(196, 227, 255);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxSelectedContactBorder
    {
        get
        {
            return System.Drawing.Color.FromArgb(142, 182, 231);
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxHighlight
    {
        get
        {
            // The system selection pair Highlight and HighlightText.
            return System.Drawing.SystemColors.Highlight;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TextBoxHighlightText
    {
        get
        {
            return System.Drawing.SystemColors.HighlightText;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomRadioButtonColors))]
    public IRadioButtonColors RadioButtonColors
    {
        get
        {
            // Returns the object whose six state groups the constructor fills.
            return radioButtonColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomCheckBoxColors))]
    public ICheckBoxColors CheckBoxColors
    {
        get
        {
            return checkBoxColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomToggleColors))]
    public IToggleColors ToggleColors
    {
        get
        {
            return toggleColors;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color PlaceholderText
    {
        get
        {
            // ControlDark, the same color as the focused input border.
            return System.Drawing.SystemColors.ControlDark;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color Link
    {
        get
        {
            // Returns the addCCAndBCCForeground field (17,82,156), not the mailLink color.
            return addCCAndBCCForeground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FocusedInputControlBorder
    {
        get
        {
            // The constructor reads this value for the option selector's hover, pressed and
            // checked borders.
            return System.Drawing.SystemColors.ControlDark;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color FocusedControlBorder
    {
        get
        {
            // A plain Color.Black, unlike the ControlDark border used for focused input controls.
            return System.Drawing.Color.Black;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color UnfocusedInputControlBorder
    {
        get
        {
            // Goes through DarkLine to SystemColors.Control. The constructor uses it as the option
            // selector's normal border.
            return DarkLine;
        }
    }

    /// <inheritdoc />
    public int ItemHeaderFontSizeFactor
    {
        get
        {
            return 133;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color Label
    {
        get
        {
            // Forwards to FormForeground, so labels use ControlText.
            return FormForeground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color LabelDisabled
    {
        get
        {
            return System.Drawing.SystemColors.GrayText;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomTreeViewColors))]
    public Themes.TreeViewColors.ITreeViewColors TreeViewColors
    {
        get
        {
            // TreeViewColors and MainFormTreeViewColors return the same instance.
            return treeViewColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomTreeViewColors))]
    public Themes.TreeViewColors.ITreeViewColors MainFormTreeViewColors
    {
        get
        {
            return treeViewColors;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorForeground
    {
        get
        {
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <summary>
    /// (132,172,221) is also the notification window header border value.
    /// </summary>
    private readonly System.Drawing.Color dateSelectorSelectionBorder = System.Drawing.Color.FromArgb(132, 172, 221);

    /// <summary>
    /// Fixed light (237,237,237) for the delimiter next to week numbers; the week numbers use
    /// (151,151,151).
    /// </summary>
    private readonly System.Drawing.Color dateSelectorVerticalDelimiterLineBetweenWeekNumbers = System.Drawing.Color.FromArgb(237, 237, 237);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorVerticalDelimiterLineBetweenWeekNumbers
    {
        get
        {
            return dateSelectorVerticalDelimiterLineBetweenWeekNumbers;
        }
    }

    private readonly System.Drawing.Color dateSelectorWeekNumbers = System.Drawing.Color.FromArgb(151, 151, 151);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorWeekNumbers
    {
        get
        {
            return dateSelectorWeekNumbers;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorInactiveForeground
    {
        get
        {
            // Inactive days use GrayText.
            return System.Drawing.SystemColors.GrayText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorSelectionBorder
    {
        get
        {
            return dateSelectorSelectionBorder;
        }
    }

    /// <summary>
    /// The active selection runs from (248,251,255) to (227,240,255); the inactive selection below
    /// runs from (249,249,249) to (230,230,230) with a (210,210,210) border.
    /// </summary>
    private readonly System.Drawing.Color dateSelectorSelectionBackgroundStart = System.Drawing.Color.FromArgb(248, 251, 255);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorSelectionBackgroundStart
    {
        get
        {
            return dateSelectorSelectionBackgroundStart;
        }
    }

    private readonly System.Drawing.Color dateSelectorSelectionBackgroundEnd = System.Drawing.Color.FromArgb(227, 240, 255);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorSelectionBackgroundEnd
    {
        get
        {
            return dateSelectorSelectionBackgroundEnd;
        }
    }

    private readonly System.Drawing.Color dateSelectorSelectionInactiveBackgroundStart = System.Drawing.Color.FromArgb(249, 249, 249);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorSelectionInactiveBackgroundStart
    {
        get
        {
            return dateSelectorSelectionInactiveBackgroundStart;
        }
    }

    private readonly System.Drawing.Color dateSelectorSelectionInactiveBackgroundEnd = System.Drawing.Color.FromArgb(230, 230, 230);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorSelectionInactiveBackgroundEnd
    {
        get
        {
            return dateSelectorSelectionInactiveBackgroundEnd;
        }
    }

    private readonly System.Drawing.Color dateSelectorSelectionInactiveBorder = System.Drawing.Color.FromArgb(210, 210, 210);

    /// <inheritdoc />
    public System.Drawing.Color DateSelectorSelectionInactiveBorder
    {
        get
        {
            return dateSelectorSelectionInactiveBorder;
        }
    }

    /// <inheritdoc />
    public bool UseRoundedCornersForDateSelector
    {
        get
        {
            // Fixed to true for this theme.
            return true;
        }
    }

    /// <inheritdoc />
    public int AttachmentCornerRadius
    {
        get
        {
            // Both attachment corner radii are 6, while CategoryCornerRadius is 4.
            return 6;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentBackground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentBorder
    {
        get
        {
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentSelectedBorder
    {
        get
        {
            // Attachment and message detail attachment selection colors both come from
            // ProfessionalColors, so the two lists match.
            return System.Windows.Forms.ProfessionalColors.ButtonPressedHighlightBorder;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentSelectedBackground
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ButtonSelectedGradientMiddle;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentsInactiveArrows
    {
        get
        {
            return System.Drawing.SystemColors.ControlDark;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentText
    {
        get
        {
            // Text stays WindowText whether or not an attachment is selected.
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AttachmentSelectedText
    {
        get
        {
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <inheritdoc />
    public int MessageDetailAttachmentCornerRadius
    {
        get
        {
            return 6;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessageDetailAttachmentBorder
    {
        get
        {
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessageDetailAttachmentBackground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessageDetailAttachmentSelectedBorder
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ButtonPressedHighlightBorder;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessageDetailAttachmentSelectedBackground
    {
        get
        {
            return System.Windows.Forms.ProfessionalColors.ButtonSelectedGradientMiddle;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessageDetailAttachmentText
    {
        get
        {
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color MessageDetailAttachmentSelectedText
    {
        get
        {
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <inheritdoc />
    public int CategoryCornerRadius
    {
        get
        {
            return 4;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color RecentCountForeground { get; }

    /// <inheritdoc />
    public System.Drawing.Color RecentCountBackground { get; }

    /// <inheritdoc />
    public System.Drawing.Color RecentCountOutline { get; } = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public System.Drawing.Color RecentDotBackground { get; }

    /// <inheritdoc />
    public System.Drawing.Color RecentDotOutline { get; } = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public int RecentDotCornerRadius { get; }

    /// <summary>
    /// Fixed icon colors: (108,151,204) normally and (92,128,174) for the Over state.
    /// </summary>
    private readonly System.Drawing.Color notificationWindowHeaderIconColor = System.Drawing.Color.FromArgb(108, 151, 204);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowHeaderIconColor
    {
        get
        {
            return notificationWindowHeaderIconColor;
        }
    }

    private readonly System.Drawing.Color notificationWindowHeaderIconOverColor = System.Drawing.Color.FromArgb(92, 128, 174);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowHeaderIconOverColor
    {
        get
        {
            return notificationWindowHeaderIconOverColor;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowHeaderForeground
    {
        get
        {
            // Header and body text of the notification window both use WindowText; secondary text
            // uses a fixed (100,100,100).
            return System.Drawing.SystemColors.WindowText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowForeground
    {
        get
        {
            return System.Drawing.SystemColors.WindowText;
        }
    }

    private readonly System.Drawing.Color notificationWindowGrayText = System.Drawing.Color.FromArgb(100, 100, 100);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowGrayText
    {
        get
        {
            return notificationWindowGrayText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowBackgroundStart
    {
        get
        {
            // Both ends are White, so the background gradient is a single flat color.
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowBackgroundEnd
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <summary>
    /// The header runs from (234,245,255) to (210,229,255), with a (132,172,221) border; the window
    /// border is (160,160,160).
    /// </summary>
    private readonly System.Drawing.Color notificationWindowHeaderStart = System.Drawing.Color.FromArgb(234, 245, 255);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowHeaderStart
    {
        get
        {
            return notificationWindowHeaderStart;
        }
    }

    private readonly System.Drawing.Color notificationWindowHeaderEnd = System.Drawing.Color.FromArgb(210, 229, 255);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowHeaderEnd
    {
        get
        {
            return notificationWindowHeaderEnd;
        }
    }

    private readonly System.Drawing.Color notificationWindowHeaderBorder = System.Drawing.Color.FromArgb(132, 172, 221);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowHeaderBorder
    {
        get
        {
            return notificationWindowHeaderBorder;
        }
    }

    private readonly System.Drawing.Color notificationWindowBorder = System.Drawing.Color.FromArgb(160, 160, 160);

    /// <inheritdoc />
    public System.Drawing.Color NotificationWindowBorder
    {
        get
        {
            return notificationWindowBorder;
        }
    }

    /// <inheritdoc />
    public int NotificationWindowBackgroundGradientAngle
    {
        get
        {
            // Fixed at 90.
            return 90;
        }
    }

    /// <inheritdoc />
    public bool NotificationWindowUseRoundedCorners
    {
        get
        {
            return true;
        }
    }

    /// <summary>
    /// Transparent. The constructor copies it into CategoryTabUnreadCountBadgeBackground, so that
    /// badge gets a Transparent background as well.
    /// </summary>
    private readonly System.Drawing.Color unreadCountBackground = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public System.Drawing.Color UnreadCountBackground
    {
        get
        {
            return unreadCountBackground;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color UnreadCountWarningBackground
    {
        get
        {
            // Crimson here, with White from UnreadCountWarningForeground, is the source for every
            // Recent and CategoryTab recent color that the constructor assigns.
            return System.Drawing.Color.Crimson;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color UnreadCountForeground
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color UnreadCountWarningForeground
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color UnreadCountOutline
    {
        get
        {
            // Both unread count outlines are Transparent.
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color UnreadCountWarningOutline
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AccountWarning
    {
        get
        {
            // Crimson, with Gray as the hover color.
            return System.Drawing.Color.Crimson;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AccountWarningHover
    {
        get
        {
            return System.Drawing.Color.Gray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ProgressBarInfiniteProgress
    {
        get
        {
            // Both progress styles draw LightGray over a Control background.
            return System.Drawing.Color.LightGray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ProgressBarInfiniteProgressBackground
    {
        get
        {
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ProgressBarProgress
    {
        get
        {
            return System.Drawing.Color.LightGray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ProgressBarBackground
    {
        get
        {
            return System.Drawing.SystemColors.Control;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color SpinningWheelForeground
    {
        get
        {
            return System.Drawing.Color.DarkGray;
        }
    }

    /// <inheritdoc />
    public bool UseSystemScrollbar
    {
        get
        {
            // True, yet ScrollbarThumb and ScrollbarThumbHover still return fixed LightGray and
            // Gray values.
            return true;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ScrollbarThumb
    {
        get
        {
            return System.Drawing.Color.LightGray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color ScrollbarThumbHover
    {
        get
        {
            return System.Drawing.Color.Gray;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TabPageForeColor
    {
        get
        {
            // Tab pages use ControlText on White.
            return System.Drawing.SystemColors.ControlText;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color TabPageBackColor
    {
        get
        {
            return System.Drawing.Color.White;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomTabColors))]
    public ITabColors TabColors
    {
        get
        {
            // TabColors and SidebarTabColors return the same instance.
            return tabColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomTabColors))]
    public ITabColors SidebarTabColors
    {
        get
        {
            return tabColors;
        }
    }

    /// <summary>
    /// Transparent. The constructor also reads AccountWizardBoxHeaderExpanded as the wizard card
    /// background.
    /// </summary>
    private readonly System.Drawing.Color accountWizardBoxHeaderCollapsed = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public System.Drawing.Color AccountWizardBoxHeaderCollapsed
    {
        get
        {
            return accountWizardBoxHeaderCollapsed;
        }
    }

    private readonly System.Drawing.Color accountWizardBoxHeaderExpanded = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public System.Drawing.Color AccountWizardBoxHeaderExpanded
    {
        get
        {
            return accountWizardBoxHeaderExpanded;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AccountWizardBoxBorderExpanded
    {
        get
        {
            // Expanded and collapsed box borders both forward to LightLine.
            return LightLine;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AccountWizardBoxBorderCollapsed
    {
        get
        {
            return LightLine;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AccountWizardBoxBackground
    {
        get
        {
            return System.Drawing.Color.Transparent;
        }
    }

    /// <inheritdoc />
    public System.Drawing.Color AccountWizardBoxHeaderIconColor
    {
        get
        {
            // A fixed (130,130,130) icon color.
            return System.Drawing.Color.FromArgb(130, 130, 130);
        }
    }

    /// <inheritdoc />
    public int AccountWizardBoxSpacing
    {
        get
        {
            // Fixed at 0.
            return 0;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomToolStripColors))]
    public Controls.ControlToolStrip.Colors.IToolStripColors ToolStripColors
    {
        get
        {
            // Returns the same toolStripColors object that AIChatSuggestionHoverBackground and the
            // folder header helper read.
            return toolStripColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomUnderlinedButtonColors))]
    public Controls.ControlToolStrip.Colors.IButtonUnderlinedColors SidebarSelectorButtonColors
    {
        get
        {
            // Returns the group whose grays the constructor sets.
            return sidebarButtonColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomButtonColors))]
    public Controls.ControlToolStrip.Colors.IButtonColors ButtonColors
    {
        get
        {
            return buttonColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomButtonColors))]
    public Controls.ControlToolStrip.Colors.IButtonColors HighlightedButtonColors
    {
        get
        {
            // Returns the subtype instance created in the field initializer.
            return highlightedButtonColors;
        }
    }

    /// <inheritdoc />
    [SerializeAsType(typeof(CustomButtonBaseColors))]
    public Controls.ControlToolStrip.Colors.IButtonBaseColors OptionSelectorButtonColors
    {
        get
        {
            // Returns the group that the constructor builds from buttonColors.
            return optionSelectorButtonColors;
        }
    }

    /// <inheritdoc />
    public int RoundedCornersRadius { get; }

    /// <inheritdoc />
    public System.Drawing.Color HighlightColor { get; } = System.Drawing.Color.FromArgb(255, 255, 102);

    /// <inheritdoc />
    public System.Drawing.Color SliderThumb { get; } = System.Drawing.Color.White;

    /// <inheritdoc />
    public System.Drawing.Color SliderBarBackground { get; } = System.Drawing.Color.Gray;

    /// <inheritdoc />
    public System.Drawing.Color SliderBar { get; } = System.Drawing.Color.FromArgb(0, 118, 247);

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabRecentCountBadgeForeground { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabRecentCountBadgeBackground { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabRecentCountBadgeOutline { get; } = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public int CategoryTabCountBadgeFontSizePercentage { get; } = 80;

    /// <inheritdoc />
    public int CategoryTabRecentCountBadgeCornerRadius { get; }

    /// <inheritdoc />
    public int CategoryTabRecentCountBadgeVerticalOffsetPercentage { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabRecentDotBackground { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabRecentDotOutline { get; } = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public int CategoryTabRecentDotCornerRadius { get; }

    /// <inheritdoc />
    public int CategoryTabDotDiameter { get; }

    /// <inheritdoc />
    public int CategoryTabRecentDotVerticalOffsetPercentage { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabUnreadCountBadgeForeground { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabUnreadCountBadgeBackground { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabUnreadCountBadgeOutline { get; } = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public int CategoryTabUnreadCountBadgeCornerRadius { get; }

    /// <inheritdoc />
    public int CategoryTabUnreadCountBadgeVerticalOffsetPercentage { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabUnreadDotBackground { get; }

    /// <inheritdoc />
    public System.Drawing.Color CategoryTabUnreadDotOutline { get; } = System.Drawing.Color.Transparent;

    /// <inheritdoc />
    public int CategoryTabUnreadDotCornerRadius { get; }

    /// <inheritdoc />
    public int CategoryTabUnreadDotVerticalOffsetPercentage { get; }

    public RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors SummarizeButtonColors
    {
        get
        {
            // Hands out summarizeButtonColors after the constructor has set all its states.
            return summarizeButtonColors;
        }
    }

    /// <summary>
    /// Instantiates a new system color theme
    /// </summary>
    public SystemColorTheme()
    {
        // Menu borders and backgrounds come from WinForms ProfessionalColors; disabled and normal
        // text come from SystemColors.
        menuColors.MenuBorder = System.Windows.Forms.ProfessionalColors.MenuBorder;
        menuColors.MenuItemBorder = System.Windows.Forms.ProfessionalColors.MenuItemBorder;

        // C# chained assignment runs right to left, so pressed and selected menu items both get
        // ProfessionalColors.MenuItemSelected.
        menuColors.MenuItemPressedBackColor =
        menuColors.MenuItemSelectedBackColor = System.Windows.Forms.ProfessionalColors.MenuItemSelected;

        menuColors.MenuBackColor = System.Windows.Forms.ProfessionalColors.ToolStripDropDownBackground;
        menuColors.SeparatorColor = System.Windows.Forms.ProfessionalColors.SeparatorDark;
        menuColors.MenuItemDisabledTextColor = System.Drawing.SystemColors.GrayText;
        // All three text states share SystemColors.MenuText.
        menuColors.MenuItemPressedTextColor =
        menuColors.MenuItemSelectedTextColor =
        menuColors.MenuItemTextColor = System.Drawing.SystemColors.MenuText;

        // ReadFrom starts the wizard cards from the business card colors. The three overrides
        // after it must stay after it so that they take the place of the copied values.
        wizardCardsColors.ReadFrom(BusinessCardsColors);
        wizardCardsColors.CardsSelectedBorder = System.Drawing.Color.Transparent;
        // AccountWizardBoxHeaderExpanded is Transparent, so Background ends up Transparent, like
        // the two lines around it.
        wizardCardsColors.Background = AccountWizardBoxHeaderExpanded;
        wizardCardsColors.CardsBackground = System.Drawing.Color.Transparent;

        sidebarButtonColors.ButtonBackColor = System.Drawing.Color.FromArgb(210, 210, 210);
        // A chained assignment gives hover, pressed and checked the same 183 gray.
        sidebarButtonColors.ButtonHoverBackColor = sidebarButtonColors.ButtonPressedBackColor = sidebarButtonColors.ButtonCheckedBackColor = System.Drawing.Color.FromArgb(183, 183, 183);

        // Passes the folder header group and the tool strip button colors to the
        // SerializableColorTheme helper; toolStripColors has been created by its field
        // initializer.
        SerializableColorTheme.InheritFolderHeaderButtonColors(folderHeaderButtonColors, toolStripColors.ButtonColors);

        // Copies buttonColors and then overrides: the normal background becomes Transparent, and
        // hover and pressed take buttonColors' checked background.
        optionSelectorButtonColors.ReadFrom(buttonColors);
        optionSelectorButtonColors.ButtonBackColor = System.Drawing.Color.Transparent;
        optionSelectorButtonColors.ButtonPressedBackColor =
        optionSelectorButtonColors.ButtonHoverBackColor = buttonColors.ButtonCheckedBackColor;
        // Hover, pressed and checked borders use FocusedInputControlBorder (ControlDark). The
        // normal border uses UnfocusedInputControlBorder, which resolves through DarkLine to
        // Control.
        optionSelectorButtonColors.ButtonBorderCheckedColor =
        optionSelectorButtonColors.ButtonBorderPressedColor =
        optionSelectorButtonColors.ButtonBorderHoverColor = FocusedInputControlBorder;
        optionSelectorButtonColors.ButtonBorderColor = UnfocusedInputControlBorder;
        // Every invert-image flag is set to true for every state.
        optionSelectorButtonColors.ButtonInvertImage =
        optionSelectorButtonColors.ButtonPressedInvertImage =
        optionSelectorButtonColors.ButtonHoverInvertImage =
        optionSelectorButtonColors.ButtonDisabledInvertImage =
        optionSelectorButtonColors.ButtonCheckedInvertImage = true;

        // Checked: white fill with no outer border or shadow, and an inner border of
        // 0x00,0x76,0xf7, which is (0,118,247), the same value as PopupBackground and SliderBar.
        radioButtonColors.CheckedColors.Background = System.Drawing.Color.White;
        radioButtonColors.CheckedColors.Border = System.Drawing.Color.Transparent;
        radioButtonColors.CheckedColors.BorderShadow = System.Drawing.Color.Transparent;
        radioButtonColors.CheckedColors.InnerBorder = System.Drawing.Color.FromArgb(0x00, 0x76, 0xf7);
        radioButtonColors.CheckedHoverColors.Background = System.Drawing.Color.White;
        radioButtonColors.CheckedHoverColors.Border = System.Drawing.Color.Transparent;
        radioButtonColors.CheckedHoverColors.BorderShadow = System.Drawing.Color.Transparent;
        // On hover the checked inner border darkens to 0x00,0x5c,0xc0, the same value the
        // unchecked hover state uses for its outer border.
        radioButtonColors.CheckedHoverColors.InnerBorder = System.Drawing.Color.FromArgb(0x00, 0x5c, 0xc0);
        // Unchecked: white fill, a 0xdb gray border, a 0xe5 gray shadow and no inner border.
        radioButtonColors.UncheckedColors.Background = System.Drawing.Color.White;
        radioButtonColors.UncheckedColors.Border = System.Drawing.Color.FromArgb(0xdb, 0xdb, 0xdb);
        radioButtonColors.UncheckedColors.BorderShadow = System.Drawing.Color.FromArgb(0xe5, 0xe5, 0xe5);
        radioButtonColors.UncheckedColors.InnerBorder = System.Drawing.Color.Transparent;
        radioButtonColors.UncheckedHoverColors.Background = System.Drawing.Color.White;
        radioButtonColors.UncheckedHoverColors.Border = System.Drawing.Color.FromArgb(0x00, 0x5c, 0xc0);
        radioButtonColors.UncheckedHoverColors.BorderShadow = System.Drawing.Color.FromArgb(0xe5, 0xe5, 0xe5);
        radioButtonColors.UncheckedHoverColors.InnerBorder = System.Drawing.Color.Transparent;
        // Disabled states use flat grays. Only the disabled checked state keeps an inner border,
        // 0xed, which matches the disabled unchecked fill.
        radioButtonColors.DisabledUncheckedColors.Background = System.Drawing.Color.FromArgb(0xed, 0xed, 0xed);
        radioButtonColors.DisabledUncheckedColors.Border = System.Drawing.Color.FromArgb(0xdb, 0xdb, 0xdb);
        radioButtonColors.DisabledUncheckedColors.BorderShadow = System.Drawing.Color.FromArgb(0xed, 0xed, 0xed);
        radioButtonColors.DisabledUncheckedColors.InnerBorder = System.Drawing.Color.Transparent;
        radioButtonColors.DisabledCheckedColors.Background = System.Drawing.Color.FromArgb(0xbc, 0xbc, 0xbc);
        radioButtonColors.DisabledCheckedColors.Border = System.Drawing.Color.FromArgb(0xd6, 0xd6, 0xd6);
        radioButtonColors.DisabledCheckedColors.BorderShadow = System.Drawing.Color.Transparent;
        radioButtonColors.DisabledCheckedColors.InnerBorder = System.Drawing.Color.FromArgb(0xed, 0xed, 0xed);

        // Recent badge and dot colors come from the unread warning colors: White text and a
        // Crimson background and dot. These get-only auto-properties can only be assigned here.
        RecentCountForeground = UnreadCountWarningForeground;
        RecentCountBackground = UnreadCountWarningBackground;
        RecentCountOutline = System.Drawing.Color.Transparent;
        RecentDotBackground = UnreadCountWarningBackground;
        RecentDotOutline = System.Drawing.Color.Transparent;
        // The category tab recent badge copies the Recent values set just above, so these lines
        // must run after them; read earlier, they would still hold default(Color), which is
        // Color.Empty.
        CategoryTabRecentCountBadgeForeground = RecentCountForeground;
        CategoryTabRecentCountBadgeBackground = RecentCountBackground;
        CategoryTabRecentCountBadgeOutline = System.Drawing.Color.Transparent;
        CategoryTabRecentDotBackground = UnreadCountWarningBackground;
        CategoryTabRecentDotOutline = System.Drawing.Color.Transparent;
        // Unread badge: White text on UnreadCountBackground, which is Transparent. The unread dot
        // takes MessagesUnreadMarkerColor (255,148,0). The other CategoryTab radii, offsets and
        // diameter are never assigned and stay 0, as does RoundedCornersRadius.
        CategoryTabUnreadCountBadgeForeground = UnreadCountForeground;
        CategoryTabUnreadCountBadgeBackground = UnreadCountBackground;
        CategoryTabUnreadDotBackground = MessagesUnreadMarkerColor;

        // Only hover gets a visible, fully opaque background of (235,235,235); every other state
        // is Transparent.
        summarizeButtonColors.ButtonBackColor = System.Drawing.Color.Transparent;
        summarizeButtonColors.ButtonHoverBackColor = System.Drawing.Color.FromArgb(255, 235, 235, 235);
        summarizeButtonColors.ButtonPressedBackColor = System.Drawing.Color.Transparent;
        summarizeButtonColors.ButtonDisabledBackColor = System.Drawing.Color.Transparent;
        summarizeButtonColors.ButtonCheckedBackColor = System.Drawing.Color.Transparent;

        // Four-argument FromArgb puts alpha first. Normal text is opaque (18,19,22), while hover,
        // checked and pressed reuse that RGB at alpha 128, about half opacity (128/255). Disabled
        // text is an opaque lighter (130,131,134).
        summarizeButtonColors.ButtonTextColor = System.Drawing.Color.FromArgb(255, 18, 19, 22);
        summarizeButtonColors.ButtonDisabledTextColor = System.Drawing.Color.FromArgb(255, 130, 131, 134);
        summarizeButtonColors.ButtonHoverTextColor = System.Drawing.Color.FromArgb(128, 18, 19, 22);
        summarizeButtonColors.ButtonCheckedTextColor = System.Drawing.Color.FromArgb(128, 18, 19, 22);
        summarizeButtonColors.ButtonPressedTextColor = System.Drawing.Color.FromArgb(128, 18, 19, 22);

        // The border is opaque (194,198,206) in every state except disabled, which uses alpha 128.
        // ConversationSummaryBorderColor returns the same opaque value.
        summarizeButtonColors.ButtonBorderColor = System.Drawing.Color.FromArgb(255, 194, 198, 206);
        summarizeButtonColors.ButtonBorderCheckedColor = System.Drawing.Color.FromArgb(255, 194, 198, 206);
        summarizeButtonColors.ButtonBorderDisabledColor = System.Drawing.Color.FromArgb(128, 194, 198, 206);
        summarizeButtonColors.ButtonBorderHoverColor = System.Drawing.Color.FromArgb(255, 194, 198, 206);
        summarizeButtonColors.ButtonBorderPressedColor = System.Drawing.Color.FromArgb(255, 194, 198, 206);

        // Only ButtonInvertImage is set; the other invert flags of this group keep their initial
        // values.
        summarizeButtonColors.ButtonInvertImage = false;

        // Runs once menuColors is filled and receives the shared buttonColors through
        // ButtonColors. It comes before the renderer is created, so the renderer gets menuColors
        // after this call.
        StandardSerializableColorTheme.ApplyMenuCheckedColorFallback(menuColors, ButtonColors);

        // Light reply buttons: white fill and dark (0x12,0x13,0x16) text. The 0xC8 border darkens
        // to 0xAD on hover, with a 0xF0 fill.
        contextualRepliesColors.ButtonColors.Normal.Background = System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xFF);
        contextualRepliesColors.ButtonColors.Normal.Foreground = System.Drawing.Color.FromArgb(0xFF, 0x12, 0x13, 0x16);
        contextualRepliesColors.ButtonColors.Normal.Border = System.Drawing.Color.FromArgb(0xFF, 0xC8, 0xC8, 0xC8);
        contextualRepliesColors.ButtonColors.Hover.Background = System.Drawing.Color.FromArgb(0xFF, 0xF0, 0xF0, 0xF0);
        contextualRepliesColors.ButtonColors.Hover.Foreground = System.Drawing.Color.FromArgb(0xFF, 0x12, 0x13, 0x16);
        contextualRepliesColors.ButtonColors.Hover.Border = System.Drawing.Color.FromArgb(0xFF, 0xAD, 0xAD, 0xAD);

        // A dark set is filled as well even though IsDarkTheme is false: a 0x23,0x25,0x23 fill
        // with 0xD2 text, and on hover a 0x52 fill with 0xE3 text and border.
        contextualRepliesColors.DarkButtonColors.Normal.Background = System.Drawing.Color.FromArgb(0xFF, 0x23, 0x25, 0x23);
        contextualRepliesColors.DarkButtonColors.Normal.Foreground = System.Drawing.Color.FromArgb(0xFF, 0xD2, 0xD2, 0xD2);
        contextualRepliesColors.DarkButtonColors.Normal.Border = System.Drawing.Color.FromArgb(0xFF, 0xC8, 0xC8, 0xC8);
        contextualRepliesColors.DarkButtonColors.Hover.Background = System.Drawing.Color.FromArgb(0xFF, 0x52, 0x52, 0x52);
        contextualRepliesColors.DarkButtonColors.Hover.Foreground = System.Drawing.Color.FromArgb(0xFF, 0xE3, 0xE3, 0xE3);
        contextualRepliesColors.DarkButtonColors.Hover.Border = System.Drawing.Color.FromArgb(0xFF, 0xE3, 0xE3, 0xE3);

        // Built last, after every change to menuColors above, so the renderer is created with the
        // finished menu colors and ToolStripRenderer stops being null.
        renderer = new ThemeToolStripRenderer(menuColors);
    }
}
