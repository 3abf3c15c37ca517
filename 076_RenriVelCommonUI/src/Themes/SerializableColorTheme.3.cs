/*
 * Holds a theme's nested colour sets and its flat colour values, and lets callers replace a nested
 * set either by sharing the given object or by copying from it. Each nested-set property follows
 * one setter pattern. Assigning the object already held returns at once. An instance of the set's
 * own Custom class replaces the held field, so the theme and the caller then share that object.
 * Any other implementation has its values copied into the object already held, so the field keeps
 * its identity. The remaining members are auto-properties without checks that store Color structs,
 * flags and integers as given.
 */
using System.Drawing;
using System.Xml.Schema;
using System.Xml.Serialization;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;

namespace RenriVel.Common.UI.Themes;

public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
{
    /// <summary>
    /// Main calendar colours. The attribute names the same concrete class that the setter's fast
    /// path accepts, and that class is the only type the backing field can hold.
    /// </summary>
    [SerializeAsType(typeof(CustomCalendarColors))]
    public ICalendarColors CalendarColors
    {
        // Returns the held object itself, not a copy, so a caller that keeps this reference sees
        // every later change the copy path makes.
        get => _calendarColors;
        set
        {
            // Assigning back the object already held would only copy each value onto itself, so
            // the setter stops here. If the field were null and null were assigned, this check
            // would also end the call.
            if (ReferenceEquals(value, _calendarColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomCalendarColors colors)
            {
                // The caller's object becomes the theme's own, and no values are copied. For
                // example, after assigning CustomCalendarColors A, setting A.Background later also
                // changes what this property reports. The object held before is simply dropped.
                _calendarColors = colors;
                return;
            }

            // Reached only for implementations that are not CustomCalendarColors. Each value is
            // read from the argument and written into the held object, whose reference stays the
            // same. So after assigning B, the getter still returns the earlier object and later
            // edits to B are not seen. A member not listed in this run keeps its previous value. A
            // null argument gets past both checks unless the field is null too, and then fails on
            // the first read here.
            _calendarColors.AllDayBackground = value.AllDayBackground;
            _calendarColors.HeaderBackgroundStart = value.HeaderBackgroundStart;
            _calendarColors.HeaderBackgroundEnd = value.HeaderBackgroundEnd;
            _calendarColors.TodayHeaderBackgroundStart = value.TodayHeaderBackgroundStart;
            _calendarColors.TodayHeaderBackgroundEnd = value.TodayHeaderBackgroundEnd;
            _calendarColors.HoursBackground = value.HoursBackground;
            _calendarColors.MainNavigationBackground = value.MainNavigationBackground;
            _calendarColors.MainNavigationForeground = value.MainNavigationForeground;
            _calendarColors.HeaderFontColor = value.HeaderFontColor;
            _calendarColors.TodayHeaderFontColor = value.TodayHeaderFontColor;
            _calendarColors.SubheaderBackground = value.SubheaderBackground;
            _calendarColors.Background = value.Background;
            _calendarColors.WorkingHoursBackground = value.WorkingHoursBackground;
            _calendarColors.NonWorkingHoursBackground = value.NonWorkingHoursBackground;
            _calendarColors.AllDayFontColor = value.AllDayFontColor;
            _calendarColors.HoursFontColor = value.HoursFontColor;
            _calendarColors.SelectedDayBackground = value.SelectedDayBackground;
            _calendarColors.GridStrongLine = value.GridStrongLine;
            _calendarColors.GridLightLine = value.GridLightLine;
            _calendarColors.GridVeryLightLine = value.GridVeryLightLine;
            _calendarColors.GridDarkLine = value.GridDarkLine;

            // Month-view values are copied in the same pass. The blank lines only group the
            // assignments, and the order has no effect because each step copies one independent
            // member.
            _calendarColors.MonthViewHeaderWeekNumbersColor = value.MonthViewHeaderWeekNumbersColor;
            _calendarColors.MonthViewTodayBorder = value.MonthViewTodayBorder;
            _calendarColors.MonthViewDayHeaderFontColor = value.MonthViewDayHeaderFontColor;
            _calendarColors.MonthViewDayHeaderEvenFontColor = value.MonthViewDayHeaderEvenFontColor;
            _calendarColors.MonthViewDayHeaderStart = value.MonthViewDayHeaderStart;
            _calendarColors.MonthViewDayHeaderEnd = value.MonthViewDayHeaderEnd;
            _calendarColors.EvenMonthBackground = value.EvenMonthBackground;

            // The borders, links and rendering flags come last. Flags such as RenderEventBorders
            // are copied as plain values like the colours.
            _calendarColors.HeaderBorder = value.HeaderBorder;
            _calendarColors.CurrentTimeLine = value.CurrentTimeLine;
            _calendarColors.SelectedEventBorder = value.SelectedEventBorder;
            _calendarColors.InvitationBorder = value.InvitationBorder;
            _calendarColors.RenderEventInvitationsBorders = value.RenderEventInvitationsBorders;
            _calendarColors.RenderEventBorders = value.RenderEventBorders;
            _calendarColors.HeaderTodayCircleFontColor = value.HeaderTodayCircleFontColor;
            _calendarColors.HeaderTodayCircleColor = value.HeaderTodayCircleColor;
            _calendarColors.TodayLinkColor = value.TodayLinkColor;
            _calendarColors.MoreEventsLinkColor = value.MoreEventsLinkColor;
            _calendarColors.UseTransparencyForUnselectedEvents = value.UseTransparencyForUnselectedEvents;
            _calendarColors.UseLinearGradientsForEvents = value.UseLinearGradientsForEvents;
            _calendarColors.AllAttendeesFreebusyBackground = value.AllAttendeesFreebusyBackground;
            _calendarColors.AllAttendeesFreebusyFontColor = value.AllAttendeesFreebusyFontColor;
        }
    }

    /// <summary>
    /// Same pattern as CalendarColors, but with its own field. If one CustomCalendarColors object
    /// is assigned to both properties, they share it, and a later copy into either one changes
    /// both.
    /// </summary>
    [SerializeAsType(typeof(CustomCalendarColors))]
    public ICalendarColors SidebarCalendarColors
    {
        get => _sidebarCalendarColors;
        set
        {
            if (ReferenceEquals(value, _sidebarCalendarColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomCalendarColors colors)
            {
                _sidebarCalendarColors = colors;
                return;
            }

            // Copies the same member list as the CalendarColors setter. A member added to one list
            // has to be added to the other, or sidebar and main calendars will pick up different
            // subsets from a non-Custom source.
            _sidebarCalendarColors.AllDayBackground = value.AllDayBackground;
            _sidebarCalendarColors.HeaderBackgroundStart = value.HeaderBackgroundStart;
            _sidebarCalendarColors.HeaderBackgroundEnd = value.HeaderBackgroundEnd;
            _sidebarCalendarColors.TodayHeaderBackgroundStart = value.TodayHeaderBackgroundStart;
            _sidebarCalendarColors.TodayHeaderBackgroundEnd = value.TodayHeaderBackgroundEnd;
            _sidebarCalendarColors.HoursBackground = value.HoursBackground;
            _sidebarCalendarColors.MainNavigationBackground = value.MainNavigationBackground;
            _sidebarCalendarColors.MainNavigationForeground = value.MainNavigationForeground;
            _sidebarCalendarColors.HeaderFontColor = value.HeaderFontColor;
            _sidebarCalendarColors.TodayHeaderFontColor = value.TodayHeaderFontColor;
            _sidebarCalendarColors.SubheaderBackground = value.SubheaderBackground;
            _sidebarCalendarColors.Background = value.Background;
            _sidebarCalendarColors.WorkingHoursBackground = value.WorkingHoursBackground;
            _sidebarCalendarColors.NonWorkingHoursBackground = value.NonWorkingHoursBackground;
            _sidebarCalendarColors.AllDayFontColor = value.AllDayFontColor;
            _sidebarCalendarColors.HoursFontColor = value.HoursFontColor;
            _sidebarCalendarColors.SelectedDayBackground = value.SelectedDayBackground;
            _sidebarCalendarColors.GridStrongLine = value.GridStrongLine;
            _sidebarCalendarColors.GridLightLine = value.GridLightLine;
            _sidebarCalendarColors.GridVeryLightLine = value.GridVeryLightLine;
            _sidebarCalendarColors.GridDarkLine = value.GridDarkLine;

            _sidebarCalendarColors.MonthViewHeaderWeekNumbersColor = value.MonthViewHeaderWeekNumbersColor;
            _sidebarCalendarColors.MonthViewTodayBorder = value.MonthViewTodayBorder;
            _sidebarCalendarColors.MonthViewDayHeaderFontColor = value.MonthViewDayHeaderFontColor;
            _sidebarCalendarColors.MonthViewDayHeaderEvenFontColor = value.MonthViewDayHeaderEvenFontColor;
            _sidebarCalendarColors.MonthViewDayHeaderStart = value.MonthViewDayHeaderStart;
            _sidebarCalendarColors.MonthViewDayHeaderEnd = value.MonthViewDayHeaderEnd;
            _sidebarCalendarColors.EvenMonthBackground = value.EvenMonthBackground;

            _sidebarCalendarColors.HeaderBorder = value.HeaderBorder;
            _sidebarCalendarColors.CurrentTimeLine = value.CurrentTimeLine;
            _sidebarCalendarColors.SelectedEventBorder = value.SelectedEventBorder;
            _sidebarCalendarColors.InvitationBorder = value.InvitationBorder;
            _sidebarCalendarColors.RenderEventInvitationsBorders = value.RenderEventInvitationsBorders;
            _sidebarCalendarColors.RenderEventBorders = value.RenderEventBorders;
            _sidebarCalendarColors.HeaderTodayCircleFontColor = value.HeaderTodayCircleFontColor;
            _sidebarCalendarColors.HeaderTodayCircleColor = value.HeaderTodayCircleColor;
            _sidebarCalendarColors.TodayLinkColor = value.TodayLinkColor;
            _sidebarCalendarColors.MoreEventsLinkColor = value.MoreEventsLinkColor;
            _sidebarCalendarColors.UseTransparencyForUnselectedEvents = value.UseTransparencyForUnselectedEvents;
            _sidebarCalendarColors.UseLinearGradientsForEvents = value.UseLinearGradientsForEvents;
            _sidebarCalendarColors.AllAttendeesFreebusyBackground = value.AllAttendeesFreebusyBackground;
            _sidebarCalendarColors.AllAttendeesFreebusyFontColor = value.AllAttendeesFreebusyFontColor;
        }
    }

    /// <summary>
    /// Date picker drop-down colours. It uses the month-calendar set and the
    /// CustomMonthCalendarColors fast path, and it follows the same share-or-copy rules as the
    /// calendar properties.
    /// </summary>
    [SerializeAsType(typeof(CustomMonthCalendarColors))]
    public IMonthCalendarColors DateTimePickerCalendarColors
    {
        get => _dateTimePickerCalendarColors;
        set
        {
            if (ReferenceEquals(value, _dateTimePickerCalendarColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomMonthCalendarColors colors)
            {
                _dateTimePickerCalendarColors = colors;
                return;
            }

            // Copy path for non-Custom month-calendar sets: each value is written into the held
            // object, whose reference is kept.
            _dateTimePickerCalendarColors.Arrow = value.Arrow;
            _dateTimePickerCalendarColors.Background = value.Background;
            _dateTimePickerCalendarColors.Foreground = value.Foreground;
            _dateTimePickerCalendarColors.HeaderForeground = value.HeaderForeground;
            _dateTimePickerCalendarColors.HigherViewHeaderForeground = value.HigherViewHeaderForeground;
            _dateTimePickerCalendarColors.HoverBackground = value.HoverBackground;
            _dateTimePickerCalendarColors.InactiveForeground = value.InactiveForeground;
            _dateTimePickerCalendarColors.SelectionBackground = value.SelectionBackground;
            _dateTimePickerCalendarColors.SelectionBorder = value.SelectionBorder;
            _dateTimePickerCalendarColors.SelectionForeground = value.SelectionForeground;
            _dateTimePickerCalendarColors.TodayBackground = value.TodayBackground;
            _dateTimePickerCalendarColors.TodayForeground = value.TodayForeground;
            _dateTimePickerCalendarColors.TodayLinkForeground = value.TodayLinkForeground;
        }
    }

    /// <summary>
    /// Sidebar date selector colours. It uses the same month-calendar type as
    /// DateTimePickerCalendarColors but a separate field, so the two share an object only if the
    /// same Custom instance is assigned to both.
    /// </summary>
    [SerializeAsType(typeof(CustomMonthCalendarColors))]
    public IMonthCalendarColors SidebarDateSelectorColors
    {
        get => _sidebarDateSelectorColors;
        set
        {
            if (ReferenceEquals(value, _sidebarDateSelectorColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomMonthCalendarColors colors)
            {
                _sidebarDateSelectorColors = colors;
                return;
            }

            // Copies the same member list as the date picker setter. A member left out of one list
            // is not updated there.
            _sidebarDateSelectorColors.Arrow = value.Arrow;
            _sidebarDateSelectorColors.Background = value.Background;
            _sidebarDateSelectorColors.Foreground = value.Foreground;
            _sidebarDateSelectorColors.HeaderForeground = value.HeaderForeground;
            _sidebarDateSelectorColors.HigherViewHeaderForeground = value.HigherViewHeaderForeground;
            _sidebarDateSelectorColors.HoverBackground = value.HoverBackground;
            _sidebarDateSelectorColors.InactiveForeground = value.InactiveForeground;
            _sidebarDateSelectorColors.SelectionBackground = value.SelectionBackground;
            _sidebarDateSelectorColors.SelectionBorder = value.SelectionBorder;
            _sidebarDateSelectorColors.SelectionForeground = value.SelectionForeground;
            _sidebarDateSelectorColors.TodayBackground = value.TodayBackground;
            _sidebarDateSelectorColors.TodayForeground = value.TodayForeground;
            _sidebarDateSelectorColors.TodayLinkForeground = value.TodayLinkForeground;
        }
    }

    /// <summary>
    /// Plain Color auto-properties. Color is a struct, so each assignment stores its own copy of
    /// the value, and nothing is checked, including empty or transparent colours.
    /// </summary>
    public Color CalendarTasksHeaderBackground { get; set; }
    public Color CalendarTasksDraggedTaskPointer { get; set; }

    /// <summary>
    /// The flat date selector values stand apart from the two month-calendar sets above. Setting
    /// them does not touch SidebarDateSelectorColors, and that set does not touch them.
    /// </summary>
    public Color DateSelectorForeground { get; set; }
    public Color DateSelectorVerticalDelimiterLineBetweenWeekNumbers { get; set; }
    public Color DateSelectorWeekNumbers { get; set; }
    public Color DateSelectorInactiveForeground { get; set; }
    public Color DateSelectorSelectionBorder { get; set; }
    /// <summary>
    /// A start and end pair kept as two separate values. Nothing here requires them to differ, and
    /// setting one leaves the other unchanged.
    /// </summary>
    public Color DateSelectorSelectionBackgroundStart { get; set; }
    public Color DateSelectorSelectionBackgroundEnd { get; set; }
    /// <summary>
    /// Stored as given. No other member in this code reads or reacts to it.
    /// </summary>
    public bool UseRoundedCornersForDateSelector { get; set; }

    /// <summary>
    /// Business card colours, using the CustomItemCardsColors fast path. The four card-set
    /// properties each hold their own object unless one Custom instance is assigned to several of
    /// them.
    /// </summary>
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public IItemCardsColors BusinessCardsColors
    {
        get => _businessCardsColors;
        set
        {
            if (ReferenceEquals(value, _businessCardsColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomItemCardsColors colors)
            {
                _businessCardsColors = colors;
                return;
            }

            // Copy path for non-Custom card sets. Each value goes into the held object, and the
            // getter keeps returning that same object afterwards.
            _businessCardsColors.CardsForeground = value.CardsForeground;
            _businessCardsColors.CardsBorder = value.CardsBorder;
            _businessCardsColors.CardsSelectedBorder = value.CardsSelectedBorder;
            _businessCardsColors.CardsSelectedBackground = value.CardsSelectedBackground;
            _businessCardsColors.CardsSelectedInactiveBackground = value.CardsSelectedInactiveBackground;
            _businessCardsColors.Background = value.Background;
            _businessCardsColors.CardsBackground = value.CardsBackground;
            _businessCardsColors.CardsHorizontalLine = value.CardsHorizontalLine;
        }
    }

    /// <summary>
    /// Attachment card colours. The setter mirrors BusinessCardsColors line for line, with its own
    /// field.
    /// </summary>
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public IItemCardsColors AttachmentCardsColors
    {
        get => _attachmentCardsColors;
        set
        {
            if (ReferenceEquals(value, _attachmentCardsColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomItemCardsColors colors)
            {
                _attachmentCardsColors = colors;
                return;
            }

            // Same copy list as the other card sets. A new card member has to be added to all four
            // lists, or the sets will copy different subsets.
            _attachmentCardsColors.CardsForeground = value.CardsForeground;
            _attachmentCardsColors.CardsBorder = value.CardsBorder;
            _attachmentCardsColors.CardsSelectedBorder = value.CardsSelectedBorder;
            _attachmentCardsColors.CardsSelectedBackground = value.CardsSelectedBackground;
            _attachmentCardsColors.CardsSelectedInactiveBackground = value.CardsSelectedInactiveBackground;
            _attachmentCardsColors.Background = value.Background;
            _attachmentCardsColors.CardsBackground = value.CardsBackground;
            _attachmentCardsColors.CardsHorizontalLine = value.CardsHorizontalLine;
        }
    }

    /// <summary>
    /// General card colours, following the same share-or-copy setter.
    /// </summary>
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public IItemCardsColors CardsColors
    {
        get => _cardsColors;
        set
        {
            if (ReferenceEquals(value, _cardsColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomItemCardsColors colors)
            {
                _cardsColors = colors;
                return;
            }

            // Copies values into the held object. For example, assigning a non-Custom set whose
            // CardsBorder differs changes only the values, not which object CardsColors returns.
            _cardsColors.CardsForeground = value.CardsForeground;
            _cardsColors.CardsBorder = value.CardsBorder;
            _cardsColors.CardsSelectedBorder = value.CardsSelectedBorder;
            _cardsColors.CardsSelectedBackground = value.CardsSelectedBackground;
            _cardsColors.CardsSelectedInactiveBackground = value.CardsSelectedInactiveBackground;
            _cardsColors.Background = value.Background;
            _cardsColors.CardsBackground = value.CardsBackground;
            _cardsColors.CardsHorizontalLine = value.CardsHorizontalLine;
        }
    }

    /// <summary>
    /// Wizard card colours, again with the same setter pattern and a separate field.
    /// </summary>
    [SerializeAsType(typeof(CustomItemCardsColors))]
    public IItemCardsColors WizardCardsColors
    {
        get => _wizardCardsColors;
        set
        {
            if (ReferenceEquals(value, _wizardCardsColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomItemCardsColors colors)
            {
                _wizardCardsColors = colors;
                return;
            }

            // Copy path matching the other three card setters.
            _wizardCardsColors.CardsForeground = value.CardsForeground;
            _wizardCardsColors.CardsBorder = value.CardsBorder;
            _wizardCardsColors.CardsSelectedBorder = value.CardsSelectedBorder;
            _wizardCardsColors.CardsSelectedBackground = value.CardsSelectedBackground;
            _wizardCardsColors.CardsSelectedInactiveBackground = value.CardsSelectedInactiveBackground;
            _wizardCardsColors.Background = value.Background;
            _wizardCardsColors.CardsBackground = value.CardsBackground;
            _wizardCardsColors.CardsHorizontalLine = value.CardsHorizontalLine;
        }
    }

    /// <summary>
    /// Contacts selector colours. These are plain stored values with no link to any of the card
    /// sets.
    /// </summary>
    public Color ContactsSelectorItemBackground { get; set; }
    public Color ContactsSelectorItemForeground { get; set; }
    public Color ContactsSelectorForeground { get; set; }
    public Color ContactsSelectorBackground { get; set; }

    /// <summary>
    /// Progress bar colours: two for the infinite mode and two for normal progress, each set on its
    /// own.
    /// </summary>
    public Color ProgressBarInfiniteProgress { get; set; }
    public Color ProgressBarInfiniteProgressBackground { get; set; }
    public Color ProgressBarProgress { get; set; }
    public Color ProgressBarBackground { get; set; }

    /// <summary>
    /// Single stored colour for the spinning wheel.
    /// </summary>
    public Color SpinningWheelForeground { get; set; }

    /// <summary>
    /// The flag is stored next to the two scrollbar thumb colours. Setting one of these members
    /// does not change the others.
    /// </summary>
    public bool UseSystemScrollbar { get; set; }
    public Color ScrollbarThumb { get; set; }
    public Color ScrollbarThumbHover { get; set; }

    /// <summary>
    /// Slider colours are stored without checks, like the other flat values.
    /// </summary>
    public Color SliderThumb { get; set; }
    public Color SliderBarBackground { get; set; }
    public Color SliderBar { get; set; }

    /// <summary>
    /// Tab page colours kept as flat values, apart from the TabColors sets below.
    /// </summary>
    public Color TabPageForeColor { get; set; }
    public Color TabPageBackColor { get; set; }

    /// <summary>
    /// Main tab colours, using the CustomTabColors fast path and the same share-or-copy rules as
    /// the other nested sets.
    /// </summary>
    [SerializeAsType(typeof(CustomTabColors))]
    public ITabColors TabColors
    {
        get => _tabColors;
        set
        {
            if (ReferenceEquals(value, _tabColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomTabColors colors)
            {
                _tabColors = colors;
                return;
            }

            // Copy path for non-Custom tab sets. TabSpace is copied along with the colours. Its
            // type is set by the interface and it is copied as is.
            _tabColors.TabForeColor = value.TabForeColor;
            _tabColors.TabBackColor = value.TabBackColor;
            _tabColors.TabInactiveForeColor = value.TabInactiveForeColor;
            _tabColors.TabInactiveBackColor = value.TabInactiveBackColor;
            _tabColors.TabHoverForeColor = value.TabHoverForeColor;
            _tabColors.TabHoverBackColor = value.TabHoverBackColor;
            _tabColors.TabUnderlineColor = value.TabUnderlineColor;
            _tabColors.TabBorderColor = value.TabBorderColor;
            _tabColors.TabSpace = value.TabSpace;
        }
    }

    /// <summary>
    /// Sidebar tab colours. The setter matches TabColors with its own field, and the two are shared
    /// only if the same Custom instance is assigned to both.
    /// </summary>
    [SerializeAsType(typeof(CustomTabColors))]
    public ITabColors SidebarTabColors
    {
        get => _sidebarTabColors;
        set
        {
            if (ReferenceEquals(value, _sidebarTabColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomTabColors colors)
            {
                _sidebarTabColors = colors;
                return;
            }

            // Same copy list as the TabColors setter. Both lists have to change together.
            _sidebarTabColors.TabForeColor = value.TabForeColor;
            _sidebarTabColors.TabBackColor = value.TabBackColor;
            _sidebarTabColors.TabInactiveForeColor = value.TabInactiveForeColor;
            _sidebarTabColors.TabInactiveBackColor = value.TabInactiveBackColor;
            _sidebarTabColors.TabHoverForeColor = value.TabHoverForeColor;
            _sidebarTabColors.TabHoverBackColor = value.TabHoverBackColor;
            _sidebarTabColors.TabUnderlineColor = value.TabUnderlineColor;
            _sidebarTabColors.TabBorderColor = value.TabBorderColor;
            _sidebarTabColors.TabSpace = value.TabSpace;
        }
    }

    /// <summary>
    /// Account wizard box colours, stored as separate header, border and background values for the
    /// collapsed and expanded states.
    /// </summary>
    public Color AccountWizardBoxHeaderCollapsed { get; set; }
    public Color AccountWizardBoxHeaderExpanded { get; set; }
    public Color AccountWizardBoxBorderCollapsed { get; set; }
    public Color AccountWizardBoxBorderExpanded { get; set; }
    public Color AccountWizardBoxBackground { get; set; }
    public Color AccountWizardBoxHeaderIconColor { get; set; }
    /// <summary>
    /// An integer stored as given. No range check is made, so zero or negative values are kept as
    /// well.
    /// </summary>
    public int AccountWizardBoxSpacing { get; set; }
    public Color PopupBackground { get; set; }
    public Color PopupText { get; set; }
    /// <summary>
    /// An integer stored without a range check. No member shown here reads it, including the date
    /// selector's rounded-corner flag.
    /// </summary>
    public int RoundedCornersRadius { get; set; }

    /// <summary>
    /// Tool strip colours, using the CustomToolStripColors fast path. Unlike the other nested sets,
    /// the copy path hands the work to ReadFrom instead of copying members here.
    /// </summary>
    [SerializeAsType(typeof(CustomToolStripColors))]
    public RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IToolStripColors ToolStripColors
    {
        // Returns the held CustomToolStripColors as the interface type, the same object that
        // ReadFrom updates.
        get => _toolStripColors;
        set
        {
            if (ReferenceEquals(value, _toolStripColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomToolStripColors colors)
            {
                // A Custom tool strip set is shared outright, and that includes its nested button
                // sets, so the caller and the theme use the very same nested objects.
                _toolStripColors = colors;
                return;
            }

            // The three nested button colour sets and the separator are copied into the instances
            // already held (the nested sets are Custom classes). Only the outer instance is kept.
            _toolStripColors.ReadFrom(value);
        }
    }

    /// <summary>
    /// Underline colours for the sidebar selector buttons, using the CustomUnderlinedButtonColors
    /// fast path.
    /// </summary>
    [SerializeAsType(typeof(CustomUnderlinedButtonColors))]
    public RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonUnderlinedColors SidebarSelectorButtonColors
    {
        get => _sidebarSelectorButtonColors;
        set
        {
            if (ReferenceEquals(value, _sidebarSelectorButtonColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomUnderlinedButtonColors colors)
            {
                _sidebarSelectorButtonColors = colors;
                return;
            }

            // Copies the four underline states into the held object. No other member of the
            // argument is read.
            _sidebarSelectorButtonColors.ButtonUnderline = value.ButtonUnderline;
            _sidebarSelectorButtonColors.ButtonHoverUnderline = value.ButtonHoverUnderline;
            _sidebarSelectorButtonColors.ButtonCheckedUnderline = value.ButtonCheckedUnderline;
            _sidebarSelectorButtonColors.ButtonPressedUnderline = value.ButtonPressedUnderline;
        }
    }

    /// <summary>
    /// Button colours for split lines and drop-down arrows, using the CustomButtonColors fast path
    /// and the same share-or-copy rules.
    /// </summary>
    [SerializeAsType(typeof(CustomButtonColors))]
    public RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors ButtonColors
    {
        get => _buttonColors;
        set
        {
            if (ReferenceEquals(value, _buttonColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomButtonColors colors)
            {
                _buttonColors = colors;
                return;
            }

            // The split-line colours for each button state are copied into the held object first.
            _buttonColors.ButtonDropDownSplitLineColor = value.ButtonDropDownSplitLineColor;
            _buttonColors.ButtonDropDownSplitLineHoverColor = value.ButtonDropDownSplitLineHoverColor;
            _buttonColors.ButtonDropDownSplitLinePressedColor = value.ButtonDropDownSplitLinePressedColor;
            _buttonColors.ButtonDropDownSplitLineCheckedColor = value.ButtonDropDownSplitLineCheckedColor;
            _buttonColors.ButtonDropDownSplitLineDisabledColor = value.ButtonDropDownSplitLineDisabledColor;

            // Arrow inversion flags and tint colours follow, copied per state. The flags and tints
            // are independent values, so copying one does not imply the other.
            _buttonColors.ButtonInvertDropDownArrow = value.ButtonInvertDropDownArrow;
            _buttonColors.ButtonCheckedInvertDropDownArrow = value.ButtonCheckedInvertDropDownArrow;
            _buttonColors.ButtonPressedInvertDropDownArrow = value.ButtonPressedInvertDropDownArrow;
            _buttonColors.ButtonHoverInvertDropDownArrow = value.ButtonHoverInvertDropDownArrow;
            _buttonColors.ButtonDisabledInvertDropDownArrow = value.ButtonDisabledInvertDropDownArrow;
            _buttonColors.ButtonDropDownArrowTintColor = value.ButtonDropDownArrowTintColor;
            _buttonColors.ButtonCheckedDropDownArrowTintColor = value.ButtonCheckedDropDownArrowTintColor;
            _buttonColors.ButtonPressedDropDownArrowTintColor = value.ButtonPressedDropDownArrowTintColor;
            _buttonColors.ButtonHoverDropDownArrowTintColor = value.ButtonHoverDropDownArrowTintColor;
            _buttonColors.ButtonDisabledDropDownArrowTintColor = value.ButtonDisabledDropDownArrowTintColor;
        }
    }

    /// <summary>
    /// Highlighted button colours. The setter mirrors ButtonColors with a separate field, and one
    /// Custom instance assigned to both makes them share values.
    /// </summary>
    [SerializeAsType(typeof(CustomButtonColors))]
    public RenriVel.Common.UI.Controls.ControlToolStrip.Colors.IButtonColors HighlightedButtonColors
    {
        get => _highlightedButtonColors;
        set
        {
            if (ReferenceEquals(value, _highlightedButtonColors))
            {
                return;
            }

            //Performance optimization
            if (value is CustomButtonColors colors)
            {
                _highlightedButtonColors = colors;
                return;
            }

            // Same copy list as the ButtonColors setter. A member added to one list has to be
            // added to the other, or the two sets will copy different subsets.
            _highlightedButtonColors.ButtonDropDownSplitLineColor = value.ButtonDropDownSplitLineColor;
            _highlightedButtonColors.ButtonDropDownSplitLineHoverColor = value.ButtonDropDownSplitLineHoverColor;
            _highlightedButtonColors.ButtonDropDownSplitLinePressedColor = value.ButtonDropDownSplitLinePressedColor;
            _highlightedButtonColors.ButtonDropDownSplitLineCheckedColor = value.ButtonDropDownSplitLineCheckedColor;
            _highlightedButtonColors.ButtonDropDownSplitLineDisabledColor = value.ButtonDropDownSplitLineDisabledColor;

            _highlightedButtonColors.ButtonInvertDropDownArrow = value.ButtonInvertDropDownArrow;
            _highlightedButtonColors.ButtonCheckedInvertDropDownArrow = value.ButtonCheckedInvertDropDownArrow;
            _highlightedButtonColors.ButtonPressedInvertDropDownArrow = value.ButtonPressedInvertDropDownArrow;
            _highlightedButtonColors.ButtonHoverInvertDropDownArrow = value.ButtonHoverInvertDropDownArrow;
            _highlightedButtonColors.ButtonDisabledInvertDropDownArrow = value.ButtonDisabledInvertDropDownArrow;
            _highlightedButtonColors.ButtonDropDownArrowTintColor = value.ButtonDropDownArrowTintColor;
            _highlightedButtonColors.ButtonCheckedDropDownArrowTintColor = value.ButtonCheckedDropDownArrowTintColor;
            _highlightedButtonColors.ButtonPressedDropDownArrowTintColor = value.ButtonPressedDropDownArrowTintColor;
            _highlightedButtonColors.ButtonHoverDropDownArrowTintColor = value.ButtonHoverDropDownArrowTintColor;
            _highlightedButtonColors.ButtonDisabledDropDownArrowTintColor = value.ButtonDisabledDropDownArrowTintColor;
        }
    }
}
