/*
 * Loads, saves and fills in a color theme stored as XML. LoadFromFile opens a file and passes the
 * stream to LoadFromStream. That method finds the root element, takes its name and author
 * attributes, lets ReadXml fill the colors, then derives any colors the XML left empty from other
 * colors of the same theme, and builds the tool strip renderer last. SaveToStream writes a
 * matching root element, an optional PNG screenshot and the WriteXml content. The grid color
 * properties keep concrete Custom* instances as backing fields: a setter either adopts a Custom*
 * value or copies a different implementation's members into the instance it already holds.
 */
using System;
using System.Drawing;
using System.Xml;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using RenriVel.Common.UI.Controls.ControlToolStrip.Colors;
using RenriVel.Common.UI.Themes.CalendarColors;
using RenriVel.Common.UI.Themes.ContextMenuStripColors;
using RenriVel.Common.UI.Themes.ContextualRepliesColors;
using RenriVel.Common.UI.Themes.DataGridColors;
using RenriVel.Common.UI.Themes.ItemCardsColors;
using RenriVel.Common.UI.Themes.MonthCalendarColors;
using RenriVel.Common.UI.Themes.TabColors;
using RenriVel.Common.UI.Themes.ToolStripColors;
using RenriVel.Common.UI.Themes.TreeViewColors;
using SerializeAsType = RenriVel.UI.Themes.SerializeAsType;

namespace RenriVel.Common.UI.Themes
{
    public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
    {
        /// <summary>
        /// LoadFromStream assigns this only after every color has been settled, so the renderer is
        /// built from the inherited values rather than from the raw XML.
        /// </summary>
        protected ThemeToolStripRenderer renderer;

        /// <summary>
        /// Backing stores for the general DataGridView colors, typed as the concrete Custom classes
        /// so the setters can copy into them member by member when given another implementation of
        /// the interface.
        /// </summary>
        private CustomDataGridHeaderColors _dataGridHeaderColors;
        private CustomDataGridColors _dataGridColors;

        /// <summary>
        /// The same arrangement for the main-form grid, kept apart from the general grid colors so
        /// each can be themed on its own.
        /// </summary>
        private CustomDataGridHeaderColors _mainFormDataGridHeaderColors;
        private CustomDataGridColors _mainFormDataGridColors;

        /// <summary>
        /// Sidebar grids have only a body color set here; no sidebar header field sits beside it.
        /// </summary>
        private CustomDataGridColors _sidebarDataGridColors;

        /// <summary>
        /// InheritFolderHeaderColors can fill this from the tool strip button colors when its back,
        /// text and hover back colors are all empty.
        /// </summary>
        private CustomButtonColors _mainFormGridFolderHeaderButtonColors;
        private ContextualRepliesColors.ContextualRepliesColors _contextualRepliesColors;
        private CustomButtonColors _formCaptionButtonColors;
        private CustomRadioButtonColors _radioButtonColors;
        private CustomCheckBoxColors _checkBoxColors;
        private CustomToggleColors _toggleColors;
        private CustomTreeViewColors _treeViewColors;
        private CustomTreeViewColors _mainFormTreeViewColors;
        private CustomCalendarColors _calendarColors;
        private CustomCalendarColors _sidebarCalendarColors;
        private CustomMonthCalendarColors _dateTimePickerCalendarColors;
        private CustomMonthCalendarColors _sidebarDateSelectorColors;
        private CustomItemCardsColors _businessCardsColors;
        private CustomItemCardsColors _attachmentCardsColors;
        private CustomItemCardsColors _cardsColors;
        private CustomItemCardsColors _wizardCardsColors;
        private CustomTabColors _tabColors;
        private CustomTabColors _sidebarTabColors;
        private CustomToolStripColors _toolStripColors;
        private CustomUnderlinedButtonColors _sidebarSelectorButtonColors;
        private CustomButtonColors _buttonColors;
        private CustomButtonColors _highlightedButtonColors;
        private CustomButtonBaseColors _optionSelectorButtonColors;
        private MenuColors _menuColors;
        private CustomButtonColors _summarizeButtonColors;

        /// <summary>
        /// Returns the renderer as it is and never creates one; callers get whatever LoadFromStream
        /// last assigned.
        /// </summary>
        public ThemeToolStripRenderer ToolStripRenderer => renderer;
        /// <summary>
        /// Read by LoadFromStream after ReadXml. Its loaded value picks the default focus border
        /// (white when true, black when false) and decides whether the AI chat suggestion
        /// background is mixed toward white or taken from the text box background.
        /// </summary>
        public virtual bool IsDarkTheme { get; set; }

        /// <summary>
        /// LoadFromFile fills this only when asked, and SaveToStream embeds it as PNG whenever it
        /// is non-null.
        /// </summary>
        public Image Screenshot { get; set; }

        /// <summary>
        /// Parses the theme from a read-only stream that is closed before the screenshot is read,
        /// so ThemeUtils opens the same path again rather than sharing the stream. Without
        /// includeScreenshot, this method adds no image to the loaded theme.
        /// </summary>
        public static SerializableColorTheme LoadFromFile(string file, bool includeScreenshot = false)
        {
            SerializableColorTheme theme;
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                theme = LoadFromStream(fs);
            }

            if (includeScreenshot)
            {
                // Only the image output is kept; the name and author outputs are discarded because
                // LoadFromStream has already taken them from the root attributes.
                ThemeUtils.ReadAuthorNameAndImage(file, out _, out _, out Image screenshot);
                theme.Screenshot = screenshot;
            }

            return theme;
        }

        /// <summary>
        /// Builds a theme in a fixed order: locate the root element, read its attributes, let
        /// ReadXml fill the colors, derive the colors still empty, and build the renderer last.
        /// Each fallback reads colors set by earlier steps, so reordering the steps changes which
        /// values the fallbacks see. Disposing the reader does not close the caller's stream, since
        /// XmlReader leaves its input open by default.
        /// </summary>
        public static SerializableColorTheme LoadFromStream(Stream stream)
        {
            SerializableColorTheme theme = new SerializableColorTheme();
            using (XmlReader reader = XmlReader.Create(stream))
            {
                // The empty body runs once, then Read advances past the XML declaration,
                // whitespace and comments until it reaches the first element start or runs out of
                // nodes.
                do
                {
                    // Read until root element
                } while (reader.Read() && reader.NodeType != XmlNodeType.Element);

                // Guards the case where reading stopped without landing on an element, so ReadXml
                // is never handed a reader that is not on the root.
                if (reader.NodeType != XmlNodeType.Element)
                {
                    throw new FormatException("Invalid theme XML");
                }

                // The attributes are read before ReadXml moves the reader off the root element,
                // because they are only available while it is positioned there. A missing
                // attribute becomes an empty string.
                theme.Name = reader.GetAttribute("name") ?? string.Empty;
                theme.Author = reader.GetAttribute("author") ?? string.Empty;

                theme.ReadXml(reader);

                // Color.Empty marks a color the XML did not supply. Here the focus border falls
                // back to white on dark themes and black on light ones.
                if (theme.FocusedControlBorder == Color.Empty)
                {
                    theme.FocusedControlBorder =
                        theme.IsDarkTheme ? Color.White : Color.Black;
                }

                // Defaults the folder header strip to the main-form grid background, so it matches
                // the grid unless the theme sets its own color.
                if (theme.MainFormGridFolderHeader == Color.Empty)
                {
                    theme.MainFormGridFolderHeader = theme.MainFormDataGridColors.Background;
                }

                // Whether the AI chat suggestion colors were supplied is recorded before
                // InheritMonthCalendarColors and CheckAllColorsAssigned run. The derivation below
                // therefore applies only when the XML itself left them empty, even if those calls
                // put a value there first.
                bool inheritAIChatSuggestionBackground = theme.AIChatSuggestionBackground == Color.Empty;
                bool inheritAIChatSuggestionHoverBackground = theme.AIChatSuggestionHoverBackground == Color.Empty;

                theme.InheritMonthCalendarColors();
                // Takes DefaultColorTheme.Instance as its reference. It runs before the AI chat
                // derivation, which reads colors such as SidebarMaximizedBackgroundStart and
                // TextBoxBackground only after this call.
                theme.CheckAllColorsAssigned(DefaultColorTheme.Instance);

                if (inheritAIChatSuggestionBackground)
                {
                    // An alpha of 0 means the sidebar background is fully transparent, so the
                    // main-form background start becomes the base instead. Any other alpha keeps
                    // the sidebar color, even a partly transparent one.
                    Color baseBackground = theme.SidebarMaximizedBackgroundStart.A == 0
                        ? theme.MainFormBackgroundStart
                        : theme.SidebarMaximizedBackgroundStart;
                    // Dark themes mix the base with white using weight 0.94f; light themes reuse
                    // the text box background unchanged.
                    theme.AIChatSuggestionBackground = theme.IsDarkTheme
                        ? ColorMixer.Mix(baseBackground, Color.White, 0.94f)
                        : theme.TextBoxBackground;

                    // Compared by ToArgb because Color equality also compares names: Color.White
                    // and Color.FromArgb(255, 255, 255) differ under == yet give the same ARGB
                    // value. When the result matches the base, for example in a light theme whose
                    // text box and sidebar are both white, it is mixed with the form foreground at
                    // 0.95f so suggestions stand apart from their background.
                    if (theme.AIChatSuggestionBackground.ToArgb() == baseBackground.ToArgb())
                    {
                        theme.AIChatSuggestionBackground =
                            ColorMixer.Mix(baseBackground, theme.FormForeground, 0.95f);
                    }
                }

                if (inheritAIChatSuggestionHoverBackground)
                {
                    // The hover color follows the tool strip button hover as it stands after the
                    // defaults pass.
                    theme.AIChatSuggestionHoverBackground =
                        theme.ToolStripColors.ButtonColors.ButtonHoverBackColor;
                }

                // Constructed only after all defaults are in place, so it receives the menu colors
                // as loading left them.
                theme.renderer = new ThemeToolStripRenderer(theme.MenuColors);

                return theme;
            }
        }

        /// <summary>
        /// FileMode.Create truncates an existing file or creates a new one, so saving over an older
        /// theme leaves none of its old content behind.
        /// </summary>
        public void SaveToFile(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Create, FileAccess.ReadWrite))
            {
                SaveToStream(fs);
            }
        }

        /// <summary>
        /// Writes the layout LoadFromStream expects: a Theme root with name, author and version
        /// attributes, then an optional Screenshot element, then the WriteXml content.
        /// LoadFromStream itself reads back only name and author from the root.
        /// </summary>
        public void SaveToStream(Stream stream)
        {
            XmlWriterSettings settings = new XmlWriterSettings
            {
                Indent = true
            };

            // Disposing the writer at the end of the block flushes the output. The stream is left
            // open for the caller, since XmlWriter does not close its output by default.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();

                writer.WriteStartElement("Theme");

                writer.WriteAttributeString("name", Name);
                writer.WriteAttributeString("author", Author);
                writer.WriteAttributeString("version", XmlConvert.ToString(typeof(SerializableColorTheme).Assembly.GetName().Version.Major));

                // A null Screenshot omits the element entirely rather than writing an empty one.
                if (Screenshot != null)
                {
                    writer.WriteStartElement("Screenshot");
                    writer.WriteAttributeString("description", "Specifies a base64 encoded screenshot image");

                    using (MemoryStream ms = new MemoryStream())
                    {
                        // The image is re-encoded as PNG in memory whatever its source format,
                        // then written as the base64 text content of the Screenshot element.
                        Screenshot.Save(ms, ImageFormat.Png);
                        byte[] data = ms.ToArray();
                        writer.WriteBase64(data, 0, data.Length);
                        // Closes Screenshot before WriteXml starts, so the color elements become
                        // its siblings under Theme and not its children.
                        writer.WriteEndElement();
                    }
                }

                WriteXml(writer);

                writer.WriteEndElement(); // </Theme>

                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Required by IXmlSerializable; returning null supplies no schema, which is the customary
        /// implementation.
        /// </summary>
        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Fills the folder header foreground from FormForeground when it is empty. The folder
        /// header button colors go to InheritFolderHeaderButtonColors only when they are a
        /// CustomButtonColors and the tool strip has button colors to copy; otherwise they are left
        /// as they are.
        /// </summary>
        protected void InheritFolderHeaderColors()
        {
            if (MainFormGridFolderHeaderForeground == Color.Empty)
            {
                MainFormGridFolderHeaderForeground = FormForeground;
            }

            // The type pattern excludes null and any other IButtonColors implementation, and the
            // property pattern on ToolStripColors?.ButtonColors skips the copy when either link is
            // null.
            if (MainFormGridFolderHeaderButtonColors is CustomButtonColors colors &&
                ToolStripColors?.ButtonColors is { } toolStripButtonColors)
            {
                InheritFolderHeaderButtonColors(colors, toolStripButtonColors);
            }
        }

        /// <summary>
        /// Treats the set as authored if any one of its back, text or hover back colors is set, and
        /// then changes nothing. Only a set with all three empty is copied and adjusted. For
        /// example, a theme that sets only ButtonTextColor keeps an empty back color rather than
        /// receiving the tool strip's.
        /// </summary>
        internal static void InheritFolderHeaderButtonColors(CustomButtonColors colors,
            IButtonColors toolStripButtonColors)
        {
            if (colors.ButtonBackColor != Color.Empty ||
                colors.ButtonTextColor != Color.Empty ||
                colors.ButtonHoverBackColor != Color.Empty)
            {
                return;
            }

            // ReadFrom runs first, so the assignments below replace the copied values rather than
            // being overwritten by them.
            colors.ReadFrom(toolStripButtonColors);

            // Text is forced to a fixed mid-gray, RGB 153, 153, 153, whatever text color the tool
            // strip uses. The pressed, checked, hover and normal invert flags are then all set
            // true, while the disabled one is set false.
            colors.ButtonTextColor = Color.FromArgb(153, 153, 153);
            colors.ButtonPressedInvertImage = colors.ButtonCheckedInvertImage =
                colors.ButtonHoverInvertImage = colors.ButtonInvertImage = true;
            colors.ButtonDisabledInvertImage = false;
        }

        /// <summary>
        /// Completes the date-time picker calendar colors with popup fallbacks and the sidebar date
        /// selector colors with sidebar fallbacks. LoadFromStream calls it after ReadXml and before
        /// the defaults pass.
        /// </summary>
        internal void InheritMonthCalendarColors()
        {
            InheritMonthCalendarColors(DateTimePickerCalendarColors, false);
            InheritMonthCalendarColors(SidebarDateSelectorColors, true);
        }

        /// <summary>
        /// Only a CustomMonthCalendarColors can be written to, so any other implementation, or
        /// null, is left untouched. Each member keeps any value it already has and takes a fallback
        /// from this theme only when it is Color.Empty. The sidebar flag changes only the
        /// Background and HeaderForeground fallbacks.
        /// </summary>
        private void InheritMonthCalendarColors(IMonthCalendarColors colors, bool sidebar)
        {
            if (colors is not CustomMonthCalendarColors themeColors)
            {
                return;
            }

            IColorTheme theme = this;

            themeColors.Arrow = GetColor(themeColors.Arrow, theme.DateSelectorInactiveForeground);
            themeColors.Background = GetColor(themeColors.Background,
                sidebar ? theme.FormBackground : theme.PopupFormBackgroundStart);
            themeColors.Foreground = GetColor(themeColors.Foreground, theme.DateSelectorForeground);
            themeColors.HeaderForeground = GetColor(themeColors.HeaderForeground,
                sidebar ? theme.DateSelectorInactiveForeground : theme.DateSelectorForeground);
            themeColors.HigherViewHeaderForeground =
                GetColor(themeColors.HigherViewHeaderForeground, theme.CalendarColors.TodayLinkColor);
            // The hover fallback is TextBoxHighlight with its alpha replaced by 32 of 255, about
            // 12.5 percent opacity; a highlight of RGB 0, 120, 215 becomes ARGB 32, 0, 120, 215.
            themeColors.HoverBackground = GetColor(themeColors.HoverBackground,
                Color.FromArgb(32, theme.TextBoxHighlight));
            themeColors.InactiveForeground =
                GetColor(themeColors.InactiveForeground, theme.DateSelectorInactiveForeground);
            themeColors.SelectionBackground = GetColor(themeColors.SelectionBackground,
                theme.DateSelectorSelectionBackgroundStart);
            themeColors.SelectionBorder =
                GetColor(themeColors.SelectionBorder, theme.DateSelectorSelectionBorder);
            themeColors.SelectionForeground =
                GetColor(themeColors.SelectionForeground, theme.DateSelectorForeground);
            themeColors.TodayBackground =
                GetColor(themeColors.TodayBackground, theme.CalendarColors.HeaderTodayCircleColor);
            themeColors.TodayForeground =
                GetColor(themeColors.TodayForeground, theme.CalendarColors.HeaderTodayCircleFontColor);
            themeColors.TodayLinkForeground =
                GetColor(themeColors.TodayLinkForeground, theme.CalendarColors.TodayLinkColor);
        }

        /// <summary>
        /// IsEmpty is true only for Color.Empty, not for every color whose alpha is 0. An explicit
        /// Color.Transparent is therefore kept and not replaced by the fallback.
        /// </summary>
        private static Color GetColor(Color color, Color fallback)
        {
            if (!color.IsEmpty)
            {
                return color;
            }

            return fallback;
        }

        /// <summary>
        /// Gets or sets a special set of header colors used in DataGridViews
        /// </summary>
        [SerializeAsType(typeof(CustomDataGridHeaderColors))]
        public IDataGridHeaderColors DataGridHeaderColors
        {
            // Returns the held Custom instance itself, so members set through the result change
            // this theme directly.
            get => _dataGridHeaderColors;
            // Assigning the instance already held does nothing. A CustomDataGridHeaderColors is
            // adopted by reference, so later edits through the caller's object show in this theme.
            // Any other implementation is copied member by member into the held instance, which
            // keeps the field the concrete type the SerializeAsType attribute names and keeps
            // existing references to it current.
            set
            {
                if (ReferenceEquals(value, _dataGridHeaderColors))
                {
                    return;
                }

                if (value is CustomDataGridHeaderColors custom)
                {
                    _dataGridHeaderColors = custom;
                }
                else
                {
                    // The copy covers the border, the start, middle and end stops of the normal,
                    // hovered and pressed gradients, and the header font colors. A member not
                    // listed here keeps its old value when a non-Custom set is assigned.
                    _dataGridHeaderColors.GridHeaderBorder = value.GridHeaderBorder;
                    _dataGridHeaderColors.GridHeaderStart = value.GridHeaderStart;
                    _dataGridHeaderColors.GridHeaderMiddle = value.GridHeaderMiddle;
                    _dataGridHeaderColors.GridHeaderEnd = value.GridHeaderEnd;
                    _dataGridHeaderColors.GridHeaderHoveredStart = value.GridHeaderHoveredStart;
                    _dataGridHeaderColors.GridHeaderHoveredMiddle = value.GridHeaderHoveredMiddle;
                    _dataGridHeaderColors.GridHeaderHoveredEnd = value.GridHeaderHoveredEnd;
                    _dataGridHeaderColors.GridHeaderPressedStart = value.GridHeaderPressedStart;
                    _dataGridHeaderColors.GridHeaderPressedMiddle = value.GridHeaderPressedMiddle;
                    _dataGridHeaderColors.GridHeaderPressedEnd = value.GridHeaderPressedEnd;
                    _dataGridHeaderColors.GridHeaderFontColor = value.GridHeaderFontColor;
                    _dataGridHeaderColors.GridMultilineHeaderSortFontColor =
                        value.GridMultilineHeaderSortFontColor;
                    _dataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor =
                        value.GridMultilineHeaderSortHoveredFontColor;
                    _dataGridHeaderColors.GridMultilineHeaderSelectFontColor =
                        value.GridMultilineHeaderSelectFontColor;
                    _dataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor =
                        value.GridMultilineHeaderSelectHoveredFontColor;
                }
            }
        }

        /// <summary>
        /// Gets or sets a set of colors used to render DataGridViews
        /// </summary>
        [SerializeAsType(typeof(CustomDataGridColors))]
        public IDataGridColors DataGridColors
        {
            get => _dataGridColors;
            // Follows the same three-way rule as DataGridHeaderColors: the same reference is
            // ignored, a CustomDataGridColors is adopted, and anything else is copied into the
            // held instance.
            set
            {
                if (ReferenceEquals(value, _dataGridColors))
                {
                    return;
                }

                if (value is CustomDataGridColors custom)
                {
                    _dataGridColors = custom;
                }
                else
                {
                    // The copy spans group rows, item rows, sub-items, focus and selection states,
                    // grid lines, the add-item line and the rounded-selection flag, which is a
                    // setting rather than a color. The same list appears in MainFormDataGridColors
                    // and SidebarDataGridColors, so the three copies need to stay in step.
                    _dataGridColors.GroupsBackgroundStart = value.GroupsBackgroundStart;
                    _dataGridColors.GroupsBackgroundEnd = value.GroupsBackgroundEnd;
                    _dataGridColors.GroupsForeground = value.GroupsForeground;
                    _dataGridColors.GroupsBorder = value.GroupsBorder;
                    _dataGridColors.GroupsItemsCount = value.GroupsItemsCount;
                    _dataGridColors.GroupsSelectedBackgroundStart = value.GroupsSelectedBackgroundStart;
                    _dataGridColors.GroupsSelectedBackgroundEnd = value.GroupsSelectedBackgroundEnd;
                    _dataGridColors.GroupsSelectedForeground = value.GroupsSelectedForeground;
                    _dataGridColors.GroupsFocusedBackgroundStart = value.GroupsFocusedBackgroundStart;
                    _dataGridColors.GroupsFocusedBackgroundEnd = value.GroupsFocusedBackgroundEnd;
                    _dataGridColors.Background = value.Background;
                    _dataGridColors.FontColor = value.FontColor;
                    _dataGridColors.OddItemBackground = value.OddItemBackground;
                    _dataGridColors.SelectedItemBackgroundStart = value.SelectedItemBackgroundStart;
                    _dataGridColors.SelectedItemBackgroundEnd = value.SelectedItemBackgroundEnd;
                    _dataGridColors.SelectedItemBackgroundInactiveStart =
                        value.SelectedItemBackgroundInactiveStart;
                    _dataGridColors.SelectedItemBackgroundInactiveEnd = value.SelectedItemBackgroundInactiveEnd;
                    _dataGridColors.SubItemsBackgroundStart = value.SubItemsBackgroundStart;
                    _dataGridColors.SubItemsBackgroundEnd = value.SubItemsBackgroundEnd;
                    _dataGridColors.SubItemsSelectedBackgroundStart = value.SubItemsSelectedBackgroundStart;
                    _dataGridColors.SubItemsSelectedBackgroundEnd = value.SubItemsSelectedBackgroundEnd;
                    _dataGridColors.SubItemsBackgroundInactiveStart = value.SubItemsBackgroundInactiveStart;
                    _dataGridColors.SubItemsBackgroundInactiveEnd = value.SubItemsBackgroundInactiveEnd;
                    _dataGridColors.SubItemsFocusedBackgroundStart = value.SubItemsFocusedBackgroundStart;
                    _dataGridColors.SubItemsFocusedBackgroundEnd = value.SubItemsFocusedBackgroundEnd;
                    _dataGridColors.FocusedItemBackgroundStart = value.FocusedItemBackgroundStart;
                    _dataGridColors.FocusedItemBackgroundEnd = value.FocusedItemBackgroundEnd;
                    _dataGridColors.SelectedItemBorder = value.SelectedItemBorder;
                    _dataGridColors.DisabledItemBorder = value.DisabledItemBorder;
                    _dataGridColors.SelectedItemFontColor = value.SelectedItemFontColor;
                    _dataGridColors.GridColor = value.GridColor;
                    _dataGridColors.AddItemLineColor = value.AddItemLineColor;
                    _dataGridColors.AddItemLineForeColor = value.AddItemLineForeColor;
                    _dataGridColors.UseRoundedCornersForDatagridSelection =
                        value.UseRoundedCornersForDatagridSelection;
                    _dataGridColors.SelectedItemHighlightColor = value.SelectedItemHighlightColor;
                    _dataGridColors.FolderNameRSVPBorderColor = value.FolderNameRSVPBorderColor;
                }
            }
        }

        public Color NoItemsImageTintColor { get; set; }

        /// <summary>
        /// Gets or sets a special set of header colors used in the DataGridView
        /// in the Grid Panel
        /// </summary>
        [SerializeAsType(typeof(CustomDataGridHeaderColors))]
        public IDataGridHeaderColors MainFormDataGridHeaderColors
        {
            get => _mainFormDataGridHeaderColors;
            // A separate header set for the main-form grid with the same adopt-or-copy rule.
            // Assigning the DataGridHeaderColors object here makes both properties share one
            // instance, so a change through one shows in the other.
            set
            {
                if (ReferenceEquals(value, _mainFormDataGridHeaderColors))
                {
                    return;
                }

                if (value is CustomDataGridHeaderColors custom)
                {
                    _mainFormDataGridHeaderColors = custom;
                }
                else
                {
                    _mainFormDataGridHeaderColors.GridHeaderBorder = value.GridHeaderBorder;
                    _mainFormDataGridHeaderColors.GridHeaderStart = value.GridHeaderStart;
                    _mainFormDataGridHeaderColors.GridHeaderMiddle = value.GridHeaderMiddle;
                    _mainFormDataGridHeaderColors.GridHeaderEnd = value.GridHeaderEnd;
                    _mainFormDataGridHeaderColors.GridHeaderHoveredStart = value.GridHeaderHoveredStart;
                    _mainFormDataGridHeaderColors.GridHeaderHoveredMiddle = value.GridHeaderHoveredMiddle;
                    _mainFormDataGridHeaderColors.GridHeaderHoveredEnd = value.GridHeaderHoveredEnd;
                    _mainFormDataGridHeaderColors.GridHeaderPressedStart = value.GridHeaderPressedStart;
                    _mainFormDataGridHeaderColors.GridHeaderPressedMiddle = value.GridHeaderPressedMiddle;
                    _mainFormDataGridHeaderColors.GridHeaderPressedEnd = value.GridHeaderPressedEnd;
                    _mainFormDataGridHeaderColors.GridHeaderFontColor = value.GridHeaderFontColor;
                    _mainFormDataGridHeaderColors.GridMultilineHeaderSortFontColor =
                        value.GridMultilineHeaderSortFontColor;
                    _mainFormDataGridHeaderColors.GridMultilineHeaderSortHoveredFontColor =
                        value.GridMultilineHeaderSortHoveredFontColor;
                    _mainFormDataGridHeaderColors.GridMultilineHeaderSelectFontColor =
                        value.GridMultilineHeaderSelectFontColor;
                    _mainFormDataGridHeaderColors.GridMultilineHeaderSelectHoveredFontColor =
                        value.GridMultilineHeaderSelectHoveredFontColor;
                }
            }
        }

        /// <summary>
        /// Gets or sets a special set of colors used by DataGridViews
        /// in the Grid Panel
        /// </summary>
        [SerializeAsType(typeof(CustomDataGridColors))]
        public IDataGridColors MainFormDataGridColors
        {
            get => _mainFormDataGridColors;
            // Its Background is the fallback for MainFormGridFolderHeader in LoadFromStream.
            // Because Color is a struct, that header keeps the copied value and does not follow a
            // set assigned here later.
            set
            {
                if (ReferenceEquals(value, _mainFormDataGridColors))
                {
                    return;
                }

                if (value is CustomDataGridColors custom)
                {
                    _mainFormDataGridColors = custom;
                }
                else
                {
                    _mainFormDataGridColors.GroupsBackgroundStart = value.GroupsBackgroundStart;
                    _mainFormDataGridColors.GroupsBackgroundEnd = value.GroupsBackgroundEnd;
                    _mainFormDataGridColors.GroupsForeground = value.GroupsForeground;
                    _mainFormDataGridColors.GroupsBorder = value.GroupsBorder;
                    _mainFormDataGridColors.GroupsItemsCount = value.GroupsItemsCount;
                    _mainFormDataGridColors.GroupsSelectedBackgroundStart = value.GroupsSelectedBackgroundStart;
                    _mainFormDataGridColors.GroupsSelectedBackgroundEnd = value.GroupsSelectedBackgroundEnd;
                    _mainFormDataGridColors.GroupsSelectedForeground = value.GroupsSelectedForeground;
                    _mainFormDataGridColors.GroupsFocusedBackgroundStart = value.GroupsFocusedBackgroundStart;
                    _mainFormDataGridColors.GroupsFocusedBackgroundEnd = value.GroupsFocusedBackgroundEnd;
                    _mainFormDataGridColors.Background = value.Background;
                    _mainFormDataGridColors.FontColor = value.FontColor;
                    _mainFormDataGridColors.OddItemBackground = value.OddItemBackground;
                    _mainFormDataGridColors.SelectedItemBackgroundStart = value.SelectedItemBackgroundStart;
                    _mainFormDataGridColors.SelectedItemBackgroundEnd = value.SelectedItemBackgroundEnd;
                    _mainFormDataGridColors.SelectedItemBackgroundInactiveStart =
                        value.SelectedItemBackgroundInactiveStart;
                    _mainFormDataGridColors.SelectedItemBackgroundInactiveEnd =
                        value.SelectedItemBackgroundInactiveEnd;
                    _mainFormDataGridColors.SubItemsBackgroundStart = value.SubItemsBackgroundStart;
                    _mainFormDataGridColors.SubItemsBackgroundEnd = value.SubItemsBackgroundEnd;
                    _mainFormDataGridColors.SubItemsSelectedBackgroundStart =
                        value.SubItemsSelectedBackgroundStart;
                    _mainFormDataGridColors.SubItemsSelectedBackgroundEnd = value.SubItemsSelectedBackgroundEnd;
                    _mainFormDataGridColors.SubItemsBackgroundInactiveStart =
                        value.SubItemsBackgroundInactiveStart;
                    _mainFormDataGridColors.SubItemsBackgroundInactiveEnd = value.SubItemsBackgroundInactiveEnd;
                    _mainFormDataGridColors.SubItemsFocusedBackgroundStart = value.SubItemsFocusedBackgroundStart;
                    _mainFormDataGridColors.SubItemsFocusedBackgroundEnd = value.SubItemsFocusedBackgroundEnd;
                    _mainFormDataGridColors.FocusedItemBackgroundStart = value.FocusedItemBackgroundStart;
                    _mainFormDataGridColors.FocusedItemBackgroundEnd = value.FocusedItemBackgroundEnd;
                    _mainFormDataGridColors.SelectedItemBorder = value.SelectedItemBorder;
                    _mainFormDataGridColors.DisabledItemBorder = value.DisabledItemBorder;
                    _mainFormDataGridColors.SelectedItemFontColor = value.SelectedItemFontColor;
                    _mainFormDataGridColors.GridColor = value.GridColor;
                    _mainFormDataGridColors.AddItemLineColor = value.AddItemLineColor;
                    _mainFormDataGridColors.AddItemLineForeColor = value.AddItemLineForeColor;
                    _mainFormDataGridColors.UseRoundedCornersForDatagridSelection =
                        value.UseRoundedCornersForDatagridSelection;
                    _mainFormDataGridColors.SelectedItemHighlightColor = value.SelectedItemHighlightColor;
                    _mainFormDataGridColors.FolderNameRSVPBorderColor = value.FolderNameRSVPBorderColor;
                }
            }
        }

        /// <summary>
        /// These main-form grid colors are plain values with no copy logic. Loading fills only the
        /// folder header pair below when they are empty.
        /// </summary>
        public Color MainFormGridSnoozeFontColor { get; set; }

        public Color MainFormGridConversationCountBackground { get; set; }

        public Color MainFormGridConversationCountForeground { get; set; }

        public Color MainFormGridImageTintColor { get; set; }

        public Color MainFormGridHeaderImageTintColor { get; set; }

        /// <summary>
        /// Set by LoadFromStream from MainFormDataGridColors.Background when the XML leaves it
        /// empty.
        /// </summary>
        public Color MainFormGridFolderHeader { get; set; }

        /// <summary>
        /// Takes FormForeground in InheritFolderHeaderColors when it is empty.
        /// </summary>
        public Color MainFormGridFolderHeaderForeground { get; set; }

        /// <summary>
        /// Gets or sets a special set of colors used by DataGridViews
        /// in the Sidebar
        /// </summary>
        [SerializeAsType(typeof(CustomDataGridColors))]
        public IDataGridColors SidebarDataGridColors
        {
            get => _sidebarDataGridColors;
            // Sidebar grids use this set for body colors only. It follows the same adopt-or-copy
            // rule, so passing a non-Custom implementation changes the held instance in place for
            // everything already holding it.
            set
            {
                if (ReferenceEquals(value, _sidebarDataGridColors))
                {
                    return;
                }

                if (value is CustomDataGridColors custom)
                {
                    _sidebarDataGridColors = custom;
                }
                else
                {
                    // Copied in the same order as DataGridColors; a member left out here would
                    // keep its earlier sidebar value after such an assignment.
                    _sidebarDataGridColors.GroupsBackgroundStart = value.GroupsBackgroundStart;
                    _sidebarDataGridColors.GroupsBackgroundEnd = value.GroupsBackgroundEnd;
                    _sidebarDataGridColors.GroupsForeground = value.GroupsForeground;
                    _sidebarDataGridColors.GroupsBorder = value.GroupsBorder;
                    _sidebarDataGridColors.GroupsItemsCount = value.GroupsItemsCount;
                    _sidebarDataGridColors.GroupsSelectedBackgroundStart = value.GroupsSelectedBackgroundStart;
                    _sidebarDataGridColors.GroupsSelectedBackgroundEnd = value.GroupsSelectedBackgroundEnd;
                    _sidebarDataGridColors.GroupsSelectedForeground = value.GroupsSelectedForeground;
                    _sidebarDataGridColors.GroupsFocusedBackgroundStart = value.GroupsFocusedBackgroundStart;
                    _sidebarDataGridColors.GroupsFocusedBackgroundEnd = value.GroupsFocusedBackgroundEnd;
                    _sidebarDataGridColors.Background = value.Background;
                    _sidebarDataGridColors.FontColor = value.FontColor;
                    _sidebarDataGridColors.OddItemBackground = value.OddItemBackground;
                    _sidebarDataGridColors.SelectedItemBackgroundStart = value.SelectedItemBackgroundStart;
                    _sidebarDataGridColors.SelectedItemBackgroundEnd = value.SelectedItemBackgroundEnd;
                    _sidebarDataGridColors.SelectedItemBackgroundInactiveStart =
                        value.SelectedItemBackgroundInactiveStart;
                    _sidebarDataGridColors.SelectedItemBackgroundInactiveEnd =
                        value.SelectedItemBackgroundInactiveEnd;
                    _sidebarDataGridColors.SubItemsBackgroundStart = value.SubItemsBackgroundStart;
                    _sidebarDataGridColors.SubItemsBackgroundEnd = value.SubItemsBackgroundEnd;
                    _sidebarDataGridColors.SubItemsSelectedBackgroundStart = value.SubItemsSelectedBackgroundStart;
                    _sidebarDataGridColors.SubItemsSelectedBackgroundEnd = value.SubItemsSelectedBackgroundEnd;
                    _sidebarDataGridColors.SubItemsBackgroundInactiveStart = value.SubItemsBackgroundInactiveStart;
                    _sidebarDataGridColors.SubItemsBackgroundInactiveEnd = value.SubItemsBackgroundInactiveEnd;
                    _sidebarDataGridColors.SubItemsFocusedBackgroundStart = value.SubItemsFocusedBackgroundStart;
                    _sidebarDataGridColors.SubItemsFocusedBackgroundEnd = value.SubItemsFocusedBackgroundEnd;
                    _sidebarDataGridColors.FocusedItemBackgroundStart = value.FocusedItemBackgroundStart;
                    _sidebarDataGridColors.FocusedItemBackgroundEnd = value.FocusedItemBackgroundEnd;
                    _sidebarDataGridColors.SelectedItemBorder = value.SelectedItemBorder;
                    _sidebarDataGridColors.DisabledItemBorder = value.DisabledItemBorder;
                    _sidebarDataGridColors.SelectedItemFontColor = value.SelectedItemFontColor;
                    _sidebarDataGridColors.GridColor = value.GridColor;
                    _sidebarDataGridColors.AddItemLineColor = value.AddItemLineColor;
                    _sidebarDataGridColors.AddItemLineForeColor = value.AddItemLineForeColor;
                    _sidebarDataGridColors.UseRoundedCornersForDatagridSelection =
                        value.UseRoundedCornersForDatagridSelection;
                    _sidebarDataGridColors.SelectedItemHighlightColor = value.SelectedItemHighlightColor;
                    _sidebarDataGridColors.FolderNameRSVPBorderColor = value.FolderNameRSVPBorderColor;
                }
            }
        }
    }
}
