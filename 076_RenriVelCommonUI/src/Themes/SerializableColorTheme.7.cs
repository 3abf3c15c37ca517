// The members of SerializableColorTheme that IColorTheme names and the other pieces read and write
// (copy constructor, ReadXml, WriteXml) but that no piece declared: the theme's name and author,
// the option selector, menu and summarize colour sets, the highlight colour and the chat colours,
// CheckAllColorsAssigned, which every built-in theme and LoadFromStream call last, and the
// parameterless constructor that the copy constructor and the built-in themes chain to.
using System;
using System.Drawing;
using System.Reflection;
using System.Xml.Serialization;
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

namespace RenriVel.Common.UI.Themes;

public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
{
    /// <summary>
    /// Every colour group gets its own empty instance, so the copy constructor, ReadXml and the
    /// built-in themes fill groups that already exist; all colours start as Color.Empty, which
    /// CheckAllColorsAssigned treats as not assigned.
    /// </summary>
    public SerializableColorTheme()
    {
        _dataGridHeaderColors = new CustomDataGridHeaderColors();
        _dataGridColors = new CustomDataGridColors();
        _mainFormDataGridHeaderColors = new CustomDataGridHeaderColors();
        _mainFormDataGridColors = new CustomDataGridColors();
        _sidebarDataGridColors = new CustomDataGridColors();
        _mainFormGridFolderHeaderButtonColors = new CustomButtonColors();
        _contextualRepliesColors = new ContextualRepliesColors.ContextualRepliesColors();
        _formCaptionButtonColors = new CustomButtonColors();
        _radioButtonColors = new CustomRadioButtonColors();
        _checkBoxColors = new CustomCheckBoxColors();
        _toggleColors = new CustomToggleColors();
        _treeViewColors = new CustomTreeViewColors();
        _mainFormTreeViewColors = new CustomTreeViewColors();
        _calendarColors = new CustomCalendarColors();
        _sidebarCalendarColors = new CustomCalendarColors();
        _dateTimePickerCalendarColors = new CustomMonthCalendarColors();
        _sidebarDateSelectorColors = new CustomMonthCalendarColors();
        _businessCardsColors = new CustomItemCardsColors();
        _attachmentCardsColors = new CustomItemCardsColors();
        _cardsColors = new CustomItemCardsColors();
        _wizardCardsColors = new CustomItemCardsColors();
        _tabColors = new CustomTabColors();
        _sidebarTabColors = new CustomTabColors();
        _toolStripColors = new CustomToolStripColors();
        _sidebarSelectorButtonColors = new CustomUnderlinedButtonColors();
        _buttonColors = new CustomButtonColors();
        _highlightedButtonColors = new CustomButtonColors();
        _optionSelectorButtonColors = new CustomButtonBaseColors();
        _menuColors = new MenuColors();
        _summarizeButtonColors = new CustomButtonColors();
    }

    public string Name { get; set; }

    public string Author { get; set; }

    /// <summary>
    /// Same setter pattern as the other colour sets: the concrete type is adopted as it is, any
    /// other implementation is copied into the instance already held.
    /// </summary>
    [SerializeAsType(typeof(CustomButtonBaseColors))]
    public IButtonBaseColors OptionSelectorButtonColors
    {
        get => _optionSelectorButtonColors;
        set
        {
            if (ReferenceEquals(value, _optionSelectorButtonColors))
            {
                return;
            }

            if (value is CustomButtonBaseColors colors)
            {
                _optionSelectorButtonColors = colors;
                return;
            }

            _optionSelectorButtonColors.ReadFrom(value);
        }
    }

    public MenuColors MenuColors
    {
        get => _menuColors;
        set => _menuColors = value;
    }

    [SerializeAsType(typeof(CustomButtonColors))]
    public IButtonColors SummarizeButtonColors
    {
        get => _summarizeButtonColors;
        set
        {
            if (ReferenceEquals(value, _summarizeButtonColors))
            {
                return;
            }

            if (value is CustomButtonColors colors)
            {
                _summarizeButtonColors = colors;
                return;
            }

            _summarizeButtonColors.ReadFrom(value);
        }
    }

    public Color HighlightColor { get; set; }

    public int ChatMessageSendButtonCornerRadius { get; set; }

    public int ChatThreadBoxCornerRadius { get; set; }

    public Color ChatAddMemberIconColor { get; set; }

    public Color ChatDateSeparatorBackground { get; set; }

    public Color ChatDateSeparatorForeground { get; set; }

    public Color ChatDateSeparatorLine { get; set; }

    public Color ChatMentionBackColor { get; set; }

    public Color ChatMentionForeColor { get; set; }

    public Color ChatMentionMeBackColor { get; set; }

    public Color ChatMentionMeForeColor { get; set; }

    public Color ChatMessageMenuBackground { get; set; }

    public Color ChatMessageMenuBorderColor { get; set; }

    public Color ChatMessageMenuForeground { get; set; }

    public Color ChatMessageMenuItemHoverBackColor { get; set; }

    public Color ChatMessageMenuTooltipBackColor { get; set; }

    public Color ChatMessageMenuTooltipForeColor { get; set; }

    public Color ChatNewMessageSeparatorColor { get; set; }

    public Color ChatReactionBackColor { get; set; }

    public Color ChatReactionForeColor { get; set; }

    public Color ChatReactionMeBackColor { get; set; }

    public Color ChatReactionMeForeColor { get; set; }

    public Color ChatSelectedMessageBackColor { get; set; }

    public Color ChatSelectedMessageForeColor { get; set; }

    public Color ChatStarredMessageBackColor { get; set; }

    public Color ChatThreadBoxBackColor { get; set; }

    public Color ChatThreadBoxBorderColor { get; set; }

    public Color ChatThreadReplyForeColor { get; set; }

    public Color ConversationSummaryBorderColor { get; set; }

    public Color ConversationSummaryErrorColor { get; set; }

    public Color ConversationSummarySubjectColor { get; set; }

    /// <summary>
    /// Checks whether all colours of the theme are assigned: every writable Color property still
    /// Color.Empty takes the value of the property of the same name on the fallback theme. Runs
    /// BeforeCheckAllColorsAssigned first, so folder header colours are derived before that.
    /// </summary>
    /// <param name="fallBackTheme">The theme to take color values from in case the ones from the current theme are empty.</param>
    internal void CheckAllColorsAssigned(IColorTheme fallBackTheme)
    {
        BeforeCheckAllColorsAssigned();

        Type fallBackType = fallBackTheme.GetType();

        foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            if (property.PropertyType == typeof(Color) && property.CanWrite && property.GetIndexParameters().Length == 0
                && (Color)property.GetValue(this, null) == Color.Empty)
            {
                PropertyInfo fallbackProperty = fallBackType.GetProperty(property.Name, BindingFlags.Instance | BindingFlags.Public);

                if (fallbackProperty != null && fallbackProperty.PropertyType == typeof(Color))
                {
                    property.SetValue(this, fallbackProperty.GetValue(fallBackTheme, null), null);
                }
            }
        }
    }
}
