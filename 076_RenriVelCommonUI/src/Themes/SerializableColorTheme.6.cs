/*
 * Writes the whole theme out as XML in one forward pass: one child element per setting, emitted
 * into an element the caller has already opened. Plain colors go through ColorExtensions.ToHtml,
 * booleans and numbers through ToString, and grouped color sets are written by calling WriteXml on
 * private fields, each inside its own named wrapper element. Nearly every element gets a
 * description attribute before its text, because XmlWriter refuses attributes once element content
 * has begun. XML comment nodes such as Grid, Sidebar and Chat are placed between runs of elements
 * to split the output into sections. The order of calls here is exactly the order of elements in
 * the output.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

using RenriVel.Utils;

namespace RenriVel.Common.UI.Themes
{
    public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
    {
        #region Methods

        /// <summary>
        /// Under the IXmlSerializable contract, XmlSerializer writes this object's own start
        /// element before calling here and writes its end element afterwards. This method therefore
        /// writes only child content and must return with the writer at the same depth it started
        /// at. The writer must not be null, because the first WriteStartElement would then throw.
        /// Nothing catches exceptions, so a failure part way through propagates to the caller, and
        /// the elements already passed to the writer stay written.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // IsDarkTheme is the first child written. Boolean.ToString produces "True" or "False"
            // with a capital letter, not the lowercase forms used by XML Schema. A dark theme
            // therefore comes out as <IsDarkTheme description="...">True</IsDarkTheme>.
            writer.WriteStartElement("IsDarkTheme");
            // The attribute has to follow WriteStartElement and come before WriteString. Once text
            // has been written into an element, XmlWriter throws InvalidOperationException for any
            // further attribute on it, so moving this line below the value would break the whole
            // pass.
            writer.WriteAttributeString("description", "Specifies if the theme is derived from a dark theme");
            writer.WriteString(IsDarkTheme.ToString());
            // WriteEndElement closes the innermost open element. Every WriteStartElement in this
            // method is matched by exactly one of these calls. Dropping one would make every later
            // setting a child of this element instead of a sibling.
            writer.WriteEndElement();

            // The folder header foreground is written here near the top, while its background,
            // MainFormGridFolderHeader, is written later under the "Grid in main window" comment.
            // Each is an independent element, so keep both names unchanged when moving either of
            // them.
            writer.WriteStartElement("MainFormGridFolderHeaderForeground");
            writer.WriteAttributeString("description", "Text color of the folder header above the main form datagrid");
            // ToHtml is called as a plain static method with its full namespace, even though
            // RenriVel.Utils is imported. Its text result goes through WriteString, which escapes
            // characters such as '<' and '&', so whatever string it returns cannot break the XML
            // structure.
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridFolderHeaderForeground));
            writer.WriteEndElement();

            // This is the first nested color group. The wrapper element and its description are
            // opened here, the field fills in the inner content, and the wrapper is closed right
            // after.
            writer.WriteStartElement("MainFormGridFolderHeaderButtonColors");
            writer.WriteAttributeString("description", "Colors for the Select and Filter buttons in the folder header above the main form datagrid");
            // The backing field is used directly instead of a property, and it must not be null,
            // or this call throws NullReferenceException. The nested WriteXml runs while the
            // wrapper element is open. It must close every element it opens, or the
            // WriteEndElement on the next line would close one of its elements instead of the
            // wrapper.
            _mainFormGridFolderHeaderButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            // Label and LabelDisabled follow the same pattern as other plain colors: start
            // element, description, ToHtml text, end element. They differ only in element name and
            // source property.
            writer.WriteStartElement("Label");
            writer.WriteAttributeString("description", "Color of labels preceding an edit control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(Label));
            writer.WriteEndElement();

            writer.WriteStartElement("LabelDisabled");
            writer.WriteAttributeString("description", "Color of disabled labels preceding an edit control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(LabelDisabled));
            writer.WriteEndElement();

            // PopupBackground and PopupText are stored apart from the PopupForm* gradient keys
            // written under "Popup windows". Both sets are always written, so a theme file carries
            // both.
            writer.WriteStartElement("PopupBackground");
            writer.WriteAttributeString("description", "Color for background of popups");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PopupBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("PopupText");
            writer.WriteAttributeString("description", "Font color for popups");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PopupText));
            writer.WriteEndElement();

            // The radius goes through the parameterless ToString with no format provider, so the
            // current culture's number formatting applies. A value of 0, which the description
            // says means square corners, is written as the text 0. No range check happens here, so
            // a negative value is written as is, with the culture's minus sign.
            writer.WriteStartElement("RoundedCornersRadius");
            writer.WriteAttributeString("description", "Radius of control corners. Use '0' for rectangular controls");
            writer.WriteString(RoundedCornersRadius.ToString());
            writer.WriteEndElement();

            // ToolStripColors opens a run of nested groups: toolbar, sidebar selector, plain
            // buttons, highlighted buttons, option selectors and menus. Each uses the same open,
            // describe, delegate, close sequence, so each field must be non-null when this method
            // runs.
            writer.WriteStartElement("ToolStripColors");
            writer.WriteAttributeString("description", "Colors for buttons and other items in the Toolbar");
            _toolStripColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarSelectorButtonColors");
            writer.WriteAttributeString("description", "Colors for buttons in sidebar");
            _sidebarSelectorButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            // ButtonColors and HighlightedButtonColors are two separate group objects with their
            // own wrapper names. One is not derived from the other here, and each is written from
            // its own field.
            writer.WriteStartElement("ButtonColors");
            writer.WriteAttributeString("description", "Colors for non-system buttons");
            _buttonColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("HighlightedButtonColors");
            writer.WriteAttributeString("description", "Colors for non-system highlighted buttons");
            _highlightedButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("OptionSelectorButtonColors");
            writer.WriteAttributeString("description", "Colors for option selectors");
            _optionSelectorButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            // Menu colors are delegated like the other groups. Whatever child element names the
            // menu group writes appear nested inside MenuColors, so they cannot clash with the
            // top-level names in this method.
            writer.WriteStartElement("MenuColors");
            writer.WriteAttributeString("description", "Colors for menus");
            _menuColors.WriteXml(writer);
            writer.WriteEndElement();

            // HighlightColor is a single color between two nested groups. Its value is the ToHtml
            // text of the property, written straight into the element.
            writer.WriteStartElement("HighlightColor");
            writer.WriteAttributeString("description", "Highlight color");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(HighlightColor));
            writer.WriteEndElement();

            // SummarizeButtonColors is the last group before the first section comment. Like the
            // other groups it sits inside its own wrapper, and the field must be non-null.
            writer.WriteStartElement("SummarizeButtonColors");
            writer.WriteAttributeString("description", "Colors for a summarize mail conversation");
            _summarizeButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            // WriteComment emits an XML comment node, not an element, so it carries no value and
            // only marks a section in the output. XmlWriter throws ArgumentException for comment
            // text that contains "--" or ends with "-", so any new section label must avoid those.
            writer.WriteComment("Grid");

            // The header group is written before the body group. These are two distinct objects,
            // and the same pair is repeated for the main window under different element names
            // further down.
            writer.WriteStartElement("DataGridHeaderColors");
            writer.WriteAttributeString("description", "Colors for datagrid header");
            _dataGridHeaderColors.WriteXml(writer);
            writer.WriteEndElement();

            // DataGridColors holds the body colors for general grids. The main window and sidebar
            // have their own grid groups written under later sections, so changing this one here
            // does not affect how those are written.
            writer.WriteStartElement("DataGridColors");
            writer.WriteAttributeString("description", "Colors for datagrid");
            _dataGridColors.WriteXml(writer);
            writer.WriteEndElement();

            // The tint color for the empty-grid image is a plain color element and sits in the
            // general Grid section, not among the main-window grid keys.
            writer.WriteStartElement("NoItemsImageTintColor");
            writer.WriteAttributeString("description", "Tint color of the image shown by ControlDataGrid when there are no items");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NoItemsImageTintColor));
            writer.WriteEndElement();

            // The "Grid in main window" section repeats the header and body grid groups under
            // MainForm-prefixed element names, then adds the folder header background.
            writer.WriteComment("Grid in main window");

            // These MainForm grid groups come from their own fields, _mainFormDataGridHeaderColors
            // and _mainFormDataGridColors. They are separate from the general grid fields written
            // above, so the two sets can hold different values.
            writer.WriteStartElement("MainFormDataGridHeaderColors");
            writer.WriteAttributeString("description", "Colors for datagrid header on the main window");
            _mainFormDataGridHeaderColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormDataGridColors");
            writer.WriteAttributeString("description", "Colors for datagrid on the main window");
            _mainFormDataGridColors.WriteXml(writer);
            writer.WriteEndElement();

            // This is the background half of the folder header pair. The foreground and the button
            // group were written at the start of the method. Together the three elements describe
            // the strip above the main grid.
            writer.WriteStartElement("MainFormGridFolderHeader");
            writer.WriteAttributeString("description", "Background color of the folder header above the main form datagrid");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridFolderHeader));
            writer.WriteEndElement();

            // The sidebar grid section has one nested group followed by three single colors for
            // the two text lines and the time text of sidebar items.
            writer.WriteComment("Grid in a sidebar box");

            // Only a body color group is written for the sidebar grid. Unlike the general and
            // main-window grids, there is no separate sidebar header group in this method.
            writer.WriteStartElement("SidebarDataGridColors");
            writer.WriteAttributeString("description", "Colors for datagrid in sidebar");
            _sidebarDataGridColors.WriteXml(writer);
            writer.WriteEndElement();

            // The first-line, second-line and time colors for sidebar items are three independent
            // ToHtml values written one after another. Nothing ties them together during writing.
            writer.WriteStartElement("SidebarGridFirstLineColor");
            writer.WriteAttributeString("description", "Color of a text shown on the first line for items in sidebar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarGridFirstLineColor));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarGridSecondLineColor");
            writer.WriteAttributeString("description", "Color of a text shown on the second line  for items in sidebar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarGridSecondLineColor));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarGridTimeColor");
            writer.WriteAttributeString("description", "Color of a date/time text shown on the first line for items in sidebar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarGridTimeColor));
            writer.WriteEndElement();

            // The "Message list" section holds the largest run of single-color elements, plus two
            // booleans and the category tab badge and dot settings.
            writer.WriteComment("Message list");

            // The description attribute is written here with an empty value, so the output still
            // contains description="" even though there is no text. The next four elements follow
            // the same pattern, so anything that expects the attribute still finds it.
            writer.WriteStartElement("MainFormGridSnoozeFontColor");
            writer.WriteAttributeString("description", "");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridSnoozeFontColor));
            writer.WriteEndElement();

            // Background and foreground for the conversation count are written as two separate
            // colors. Their contrast is not checked here, so each value is written as given.
            writer.WriteStartElement("MainFormGridConversationCountBackground");
            writer.WriteAttributeString("description", "");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridConversationCountBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormGridConversationCountForeground");
            writer.WriteAttributeString("description", "");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridConversationCountForeground));
            writer.WriteEndElement();

            // There are two image tint colors, one for grid rows and one for the grid header,
            // written as two elements with no shared value.
            writer.WriteStartElement("MainFormGridImageTintColor");
            writer.WriteAttributeString("description", "");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridImageTintColor));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormGridHeaderImageTintColor");
            writer.WriteAttributeString("description", "");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormGridHeaderImageTintColor));
            writer.WriteEndElement();

            // Three line colors and a time color describe the multiline message list, one element
            // each, in first, second, third line and then time order.
            writer.WriteStartElement("MessagesMultilineFirstLineColor");
            writer.WriteAttributeString("description", "Color of a text shown on the first line for a multiline message list");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesMultilineFirstLineColor));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagesMultilineSecondLineColor");
            writer.WriteAttributeString("description", "Color of a text shown on the second line for a multiline message list");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesMultilineSecondLineColor));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagesMultilineThirdLineColor");
            writer.WriteAttributeString("description", "Color of a text shown on the third line for a multiline message list (the message preview)");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesMultilineThirdLineColor));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagesMultilineTimeColor");
            writer.WriteAttributeString("description", "Color of a date/time text shown on the first line for a multiline message list");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesMultilineTimeColor));
            writer.WriteEndElement();

            // The unread marker and the hover flag color come before the unread background
            // gradient. They are independent plain colors.
            writer.WriteStartElement("MessagesUnreadMarkerColor");
            writer.WriteAttributeString("description", "Color of a marker indicating an unread message");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesUnreadMarkerColor));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagesHoverFlagUnreadColor");
            writer.WriteAttributeString("description", "Color of a flag / unread marker when the mouse is over a message");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesHoverFlagUnreadColor));
            writer.WriteEndElement();

            // The unread background is stored as two colors, a start and an end, in two adjacent
            // elements. No gradient is computed while writing; only the two endpoint colors are
            // written.
            writer.WriteStartElement("MessagesUnreadBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as a background for an unread message");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesUnreadBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagesUnreadBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as a background for an unread message");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesUnreadBackgroundEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagesUnreadForeground");
            writer.WriteAttributeString("description", "Color of the text for an unread message");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagesUnreadForeground));
            writer.WriteEndElement();

            // This boolean comes right after the unread colors it refers to and is written through
            // ToString as True or False.
            writer.WriteStartElement("UseMessagesUnreadColorsByDefault");
            writer.WriteAttributeString("description", "Specifies if the colors for unread messages should be used if not overridden in app settings");
            writer.WriteString(UseMessagesUnreadColorsByDefault.ToString());
            writer.WriteEndElement();

            // This element gets no description attribute: only start, value and end. The same
            // holds for the next two elements, so code that reads descriptions should allow for
            // the attribute being absent.
            writer.WriteStartElement("ShowCategoryColorsPerMessage");
            writer.WriteString(ShowCategoryColorsPerMessage.ToString());
            writer.WriteEndElement();

            // This is a second boolean without a description, using the same True or False text as
            // the other booleans in this method.
            writer.WriteStartElement("ShowBorderAroundRightSidebarBox");
            writer.WriteString(ShowBorderAroundRightSidebarBox.ToString());
            writer.WriteEndElement();

            // SidebarBorder is a color without a description attribute. Like the other colors, its
            // text still comes from ToHtml.
            writer.WriteStartElement("SidebarBorder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBorder));
            writer.WriteEndElement();

            // The category tab badges come in recent and unread pairs. The foreground, background
            // and outline colors are each written as one element for recent and one for unread, in
            // that order.
            writer.WriteStartElement("CategoryTabRecentCountBadgeForeground");
            writer.WriteAttributeString("description", "Text color for a badge with recent messages count in a mail category");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabRecentCountBadgeForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadCountBadgeForeground");
            writer.WriteAttributeString("description", "Text color for a badge with unread messages count in a mail category");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabUnreadCountBadgeForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabRecentCountBadgeBackground");
            writer.WriteAttributeString("description", "Background color for a badge with recent messages count in a mail category");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabRecentCountBadgeBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadCountBadgeBackground");
            writer.WriteAttributeString("description", "Background color for a badge with unread messages count in a mail category");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabUnreadCountBadgeBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabRecentCountBadgeOutline");
            writer.WriteAttributeString("description", "Outline color for a badge with recent messages count in a mail category");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabRecentCountBadgeOutline));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadCountBadgeOutline");
            writer.WriteAttributeString("description", "Outline color for a badge with unread messages count in a mail category");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabUnreadCountBadgeOutline));
            writer.WriteEndElement();

            // The badge corner radii are numeric and written with the parameterless ToString, so 0
            // becomes the text 0. The values are copied without any clamping or rounding here.
            writer.WriteStartElement("CategoryTabRecentCountBadgeCornerRadius");
            writer.WriteAttributeString("description", "Radius of corners for a badge with recent messages. Use '0' for rectangular controls.");
            writer.WriteString(CategoryTabRecentCountBadgeCornerRadius.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadCountBadgeCornerRadius");
            writer.WriteAttributeString("description", "Radius of corners for a badge with unread messages. Use '0' for rectangular controls.");
            writer.WriteString(CategoryTabUnreadCountBadgeCornerRadius.ToString());
            writer.WriteEndElement();

            // The vertical offsets are written as the raw stored numbers; no conversion into
            // points or pixels happens here. If the property is a floating-point type, the decimal
            // separator follows the current culture, so for example 12.5 could be written with a
            // comma.
            writer.WriteStartElement("CategoryTabRecentCountBadgeVerticalOffsetPercentage");
            writer.WriteAttributeString("description", "Vertical offset (in percentage of category tab's font name size) for a badge with recent messages relative to centerline.");
            writer.WriteString(CategoryTabRecentCountBadgeVerticalOffsetPercentage.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadCountBadgeVerticalOffsetPercentage");
            writer.WriteAttributeString("description", "Vertical offset (in percentage of category tab's font name size) for a badge with unread messages relative to centerline.");
            writer.WriteString(CategoryTabUnreadCountBadgeVerticalOffsetPercentage.ToString());
            writer.WriteEndElement();

            // A single font-size percentage is shared by both badge kinds, unlike the offsets and
            // radii, which have recent and unread variants. A value of 80 is written as the text
            // 80.
            writer.WriteStartElement("CategoryTabCountBadgeFontSizePercentage");
            writer.WriteAttributeString("description", "Percentage font size (in percentage of category tab's font name size) for a badge with recent or unread messages relative to category name font size.");
            writer.WriteString(CategoryTabCountBadgeFontSizePercentage.ToString());
            writer.WriteEndElement();


            // The dot settings mirror the badge block: background and outline colors in recent and
            // unread pairs, then two corner radii, one shared diameter and two vertical offsets.
            writer.WriteStartElement("CategoryTabRecentDotBackground");
            writer.WriteAttributeString("description", "Color of warning symbol for recent messages");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabRecentDotBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadDotBackground");
            writer.WriteAttributeString("description", "Color of warning symbol for unread messages");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabUnreadDotBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabRecentDotOutline");
            writer.WriteAttributeString("description", "Outline color of warning symbol for recent messages");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabRecentDotOutline));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadDotOutline");
            writer.WriteAttributeString("description", "Outline color of warning symbol for unread messages");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CategoryTabUnreadDotOutline));
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabRecentDotCornerRadius");
            writer.WriteAttributeString("description", "Radius of corners of warning symbol for recent messages. Use '0' for rectangular controls.");
            writer.WriteString(CategoryTabRecentDotCornerRadius.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadDotCornerRadius");
            writer.WriteAttributeString("description", "Radius of corners of warning symbol for unread messages. Use '0' for rectangular controls.");
            writer.WriteString(CategoryTabUnreadDotCornerRadius.ToString());
            writer.WriteEndElement();

            // The diameter is one numeric value used for both dot kinds. It is written as its
            // ToString text, with no unit attached.
            writer.WriteStartElement("CategoryTabDotDiameter");
            writer.WriteAttributeString("description", "Diameter of warning symbol for recent or unread messages.");
            writer.WriteString(CategoryTabDotDiameter.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabRecentDotVerticalOffsetPercentage");
            writer.WriteAttributeString("description", "Vertical offset (in percentage of category tab's font name size) of warning symbol for recent messages relative to centerline.");
            writer.WriteString(CategoryTabRecentDotVerticalOffsetPercentage.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("CategoryTabUnreadDotVerticalOffsetPercentage");
            writer.WriteAttributeString("description", "Vertical offset (in percentage of category tab's font name size) of warning symbol for unread messages relative to centerline.");
            writer.WriteString(CategoryTabUnreadDotVerticalOffsetPercentage.ToString());
            writer.WriteEndElement();

            // The "Sidebar" section covers gradients for the minimized and expanded states, two
            // single colors and a nested tab group.
            writer.WriteComment("Sidebar");

            // The minimized state uses its own start and end pair, written before the expanded
            // pair. The four gradient endpoints are four separate elements.
            writer.WriteStartElement("SidebarMinimizedBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used for the background of sidebar when the sidebar is minimized");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarMinimizedBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarMinimizedBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used for the background of sidebar when the sidebar is minimized");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarMinimizedBackgroundEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarMaximizedBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background of sidebar when the sidebar is expanded");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarMaximizedBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarMaximizedBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background of sidebar when the sidebar is expanded");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarMaximizedBackgroundEnd));
            writer.WriteEndElement();

            // This link color and the contact caption color that follows are plain ToHtml values
            // placed in the Sidebar section.
            writer.WriteStartElement("SidebarCalendarUpperPanelAddNewEventForeColor");
            writer.WriteAttributeString("description", "Color of add new event link");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarCalendarUpperPanelAddNewEventForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarContactDetailsCaptionForeground");
            writer.WriteAttributeString("description", "Text color of the contact caption in right sidebar contact details");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarContactDetailsCaptionForeground));
            writer.WriteEndElement();

            // SidebarTabColors is delegated to its own group object. It is separate from the
            // general TabColors written in the "Tab control" section near the end.
            writer.WriteStartElement("SidebarTabColors");
            writer.WriteAttributeString("description", "Colors for tabs in a tab control in the sidebar");
            _sidebarTabColors.WriteXml(writer);
            writer.WriteEndElement();

            // The "Sidebar box" section holds colors for box header icons, header and subtitle
            // text, a font size factor, the expanded header gradient and the AI chat suggestion
            // backgrounds.
            writer.WriteComment("Sidebar box");

            // The icon color for hovering over the icon itself is written before the color for
            // hovering over the header. The names differ only by "Over", so keep them straight
            // when editing.
            writer.WriteStartElement("SidebarBoxSettingsIconOverColor");
            writer.WriteAttributeString("description", "Color of a settings icon shown in a sidebar box header when the mouse is over the icon");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBoxSettingsIconOverColor));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarBoxSettingsIconColor");
            writer.WriteAttributeString("description", "Color of a settings icon shown in a sidebar box header when the mouse is over the header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBoxSettingsIconColor));
            writer.WriteEndElement();

            // The font size factor is a number in percent, written through ToString. A factor of
            // 110 becomes the text 110; no limits are applied here.
            writer.WriteStartElement("SidebarBoxHeaderFontSizeFactor");
            writer.WriteAttributeString("description", "Font size factor in percent of a text in sidebar box header when a modern theme is used");
            writer.WriteString(SidebarBoxHeaderFontSizeFactor.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarBoxHeaderFontColor");
            writer.WriteAttributeString("description", "Color of the text used in the sidebar box header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBoxHeaderFontColor));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarBoxSubtitleFontColor");
            writer.WriteAttributeString("description", "Color of the text used in the sidebar box subtitle");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBoxSubtitleFontColor));
            writer.WriteEndElement();

            // The expanded header background is another start and end color pair, written as two
            // adjacent elements.
            writer.WriteStartElement("SidebarBoxExpandedHeaderStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for header of expanded boxes in the sidebar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBoxExpandedHeaderStart));
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarBoxExpandedHeaderEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for header of expanded boxes in the sidebar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SidebarBoxExpandedHeaderEnd));
            writer.WriteEndElement();

            // The two AI chat suggestion colors, normal and hover, come last in the Sidebar box
            // section, just before the "Popup windows" comment.
            writer.WriteStartElement("AIChatSuggestionBackground");
            writer.WriteAttributeString("description", "Background color of suggested prompts in the AI assistant");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AIChatSuggestionBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("AIChatSuggestionHoverBackground");
            writer.WriteAttributeString("description", "Background color of suggested prompts in the AI assistant when the mouse is over them");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AIChatSuggestionHoverBackground));
            writer.WriteEndElement();


            // The "Popup windows" section has four colors: a gradient start and end, a border and
            // a text color. These are separate from the PopupBackground and PopupText keys written
            // near the top.
            writer.WriteComment("Popup windows");

            writer.WriteStartElement("PopupFormBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for popup windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PopupFormBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("PopupFormBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for popup windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PopupFormBackgroundEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("PopupFormBorder");
            writer.WriteAttributeString("description", "Color of the border line for a popup window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PopupFormBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("PopupFormForeground");
            writer.WriteAttributeString("description", "Color of the text in a popup window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PopupFormForeground));
            writer.WriteEndElement();

            // The "Search box" section writes a single color, the border used while a search is
            // active.
            writer.WriteComment("Search box");

            writer.WriteStartElement("SearchBoxActiveBorderColor");
            writer.WriteAttributeString("description", "Border of a search box on the main form when search is currently active");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SearchBoxActiveBorderColor));
            writer.WriteEndElement();

            // The "Message detail/preview" section holds subject, panel and mail body colors, link
            // colors, the antiphishing bar background and a nested group for contextual replies.
            writer.WriteComment("Message detail/preview");

            writer.WriteStartElement("MailSubject");
            writer.WriteAttributeString("description", "Color of mail subject text");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailSubject));
            writer.WriteEndElement();

            writer.WriteStartElement("MessagePanelBackground");
            writer.WriteAttributeString("description", "Background color of the message preview panel");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessagePanelBackground));
            writer.WriteEndElement();

            // MailBackground and MailForeground are written like any other color. Whatever makes
            // them "preferred" does not happen here; this method only writes them out.
            writer.WriteStartElement("MailBackground");
            writer.WriteAttributeString("description", "Preferred background color of an email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("MailForeground");
            writer.WriteAttributeString("description", "Preferred text color of an email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("MailLink");
            writer.WriteAttributeString("description", "Color of links in an email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailLink));
            writer.WriteEndElement();

            // Normal and visited link colors are two separate elements, with MailLink written
            // first.
            writer.WriteStartElement("MailLinkVisited");
            writer.WriteAttributeString("description", "Color of visited links in an email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailLinkVisited));
            writer.WriteEndElement();

            writer.WriteStartElement("AntiphishingBarBackground");
            writer.WriteAttributeString("description", "Background color of an antiphishing bar shown when the mouse is over a link");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AntiphishingBarBackground));
            writer.WriteEndElement();

            // ContextualRepliesColors is the only nested group in the message detail section. Its
            // field must be non-null, and its content is nested inside this wrapper.
            writer.WriteStartElement("ContextualRepliesColors");
            writer.WriteAttributeString("description", "Colors for contextual replies");
            _contextualRepliesColors.WriteXml(writer);
            writer.WriteEndElement();

            // The "Mail header" section covers the info bar colors, conversation line and count
            // colors with hover variants, and the conversation summary colors.
            writer.WriteComment("Mail header");

            writer.WriteStartElement("MailHeaderBackground");
            writer.WriteAttributeString("description", "Background color of a bar with a basic information about the email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("MailHeaderLink");
            writer.WriteAttributeString("description", "Color of an email address shown in the bar with a basic information about the email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderLink));
            writer.WriteEndElement();

            writer.WriteStartElement("MailHeaderForeground");
            writer.WriteAttributeString("description", "Color of a text in the bar with a basic information about the email");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("MailHeaderConversationLine");
            writer.WriteAttributeString("description", "Color of horizontal lines between emails of a conversation");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderConversationLine));
            writer.WriteEndElement();

            // The conversation count is written as four colors: normal foreground and background,
            // then hover foreground and background. Each hover variant is its own element, not
            // derived from the normal one.
            writer.WriteStartElement("MailHeaderConversationCountForeground");
            writer.WriteAttributeString("description", "Color of a text showing the number of emails in a conversation");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderConversationCountForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("MailHeaderConversationCountBackground");
            writer.WriteAttributeString("description", "Background color behind the number of emails in a conversation ");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderConversationCountBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("MailHeaderConversationCountForegroundHover");
            writer.WriteAttributeString("description", "Color of a text showing the number of emails in a conversation when the mouse is over");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderConversationCountForegroundHover));
            writer.WriteEndElement();

            writer.WriteStartElement("MailHeaderConversationCountBackgroundHover");
            writer.WriteAttributeString("description", "Background color behind the number of emails in a conversation when the mouse is over");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MailHeaderConversationCountBackgroundHover));
            writer.WriteEndElement();
            
            // The three conversation summary colors (border, subject and error text) end the Mail
            // header section, before the "Form" comment.
            writer.WriteStartElement("ConversationSummaryBorderColor");
            writer.WriteAttributeString("description", "Mail conversation summary message box border");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ConversationSummaryBorderColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ConversationSummarySubjectColor");
            writer.WriteAttributeString("description", "Color of subject summary message box");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ConversationSummarySubjectColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ConversationSummaryErrorColor");
            writer.WriteAttributeString("description", "Color of summary message error text");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ConversationSummaryErrorColor));
            writer.WriteEndElement();

            // The "Form" section is the longest general block: window header and body colors,
            // caption buttons, form backgrounds, borders, lines, info bars, text and focus colors,
            // two booleans, a font factor, and group and wizard headers.
            writer.WriteComment("Form");

            // Inactive and active header colors, with their text colors, are four separate
            // elements, so a theme can set the active state apart from the inactive one.
            writer.WriteStartElement("FormHeader");
            writer.WriteAttributeString("description", "Header color of all windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormHeader));
            writer.WriteEndElement();

            writer.WriteStartElement("FormHeaderActive");
            writer.WriteAttributeString("description", "Header color of an active window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormHeaderActive));
            writer.WriteEndElement();

            writer.WriteStartElement("FormHeaderForeground");
            writer.WriteAttributeString("description", "Color of a text in window header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormHeaderForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("FormHeaderActiveForeground");
            writer.WriteAttributeString("description", "Color of a text in an active window header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormHeaderActiveForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("FormBackground");
            writer.WriteAttributeString("description", "Background color of all windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("FormForeground");
            writer.WriteAttributeString("description", "Color of texts in all windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormForeground));
            writer.WriteEndElement();

            // The caption button group is delegated first. The three background colors that
            // follow, for pressed, hover and checked, are written as single colors outside that
            // group.
            writer.WriteStartElement("FormCaptionButtonColors");
            writer.WriteAttributeString("description", "Colors for a button in form caption (e.g. the 'Menu' button)");
            _formCaptionButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            // These three caption button backgrounds are plain colors next to the nested group.
            // Moving one into the group would change where it appears in the output.
            writer.WriteStartElement("FormCaptionButtonBackgroundPressed");
            writer.WriteAttributeString("description", "Background for buttons in the right-top area of a form caption when the button is pressed");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormCaptionButtonBackgroundPressed));
            writer.WriteEndElement();

            writer.WriteStartElement("FormCaptionButtonBackgroundOver");
            writer.WriteAttributeString("description", "Background for buttons in the right-top area of a form caption when mouse is over the button");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormCaptionButtonBackgroundOver));
            writer.WriteEndElement();

            writer.WriteStartElement("FormCaptionButtonBackgroundChecked");
            writer.WriteAttributeString("description", "Background for checked buttons in the right-top area of a form caption");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FormCaptionButtonBackgroundChecked));
            writer.WriteEndElement();

            // The backgrounds for the compose and read forms are written separately from
            // FormBackground, so each form type gets its own element.
            writer.WriteStartElement("SendMailFormBackground");
            writer.WriteAttributeString("description", "Background color of a form used for composing emails");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SendMailFormBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("ReadMailFormBackground");
            writer.WriteAttributeString("description", "Background color of a form used for reading emails");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ReadMailFormBackground));
            writer.WriteEndElement();

            // The main window background is a start and end gradient pair, followed by its header
            // colors for the inactive and active states.
            writer.WriteStartElement("MainFormBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for the main window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for the main window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormBackgroundEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormHeader");
            writer.WriteAttributeString("description", "Header background color for main window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormHeader));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormHeaderActive");
            writer.WriteAttributeString("description", "Header background color for active main window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormHeaderActive));
            writer.WriteEndElement();

            // Border lines come as inactive and active pairs, followed by the DarkLine and
            // LightLine colors. All four are plain ToHtml values.
            writer.WriteStartElement("BorderLine");
            writer.WriteAttributeString("description", "Color of form border");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(BorderLine));
            writer.WriteEndElement();

            writer.WriteStartElement("BorderLineActive");
            writer.WriteAttributeString("description", "Color of an active form border");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(BorderLineActive));
            writer.WriteEndElement();

            writer.WriteStartElement("DarkLine");
            writer.WriteAttributeString("description", "Color of darker lines used on forms");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DarkLine));
            writer.WriteEndElement();

            writer.WriteStartElement("LightLine");
            writer.WriteAttributeString("description", "Color of lighter lines used on forms");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(LightLine));
            writer.WriteEndElement();

            // The general information bar pair and the main-window pair further down use the same
            // description text. Only the element names, with or without the MainForm prefix, tell
            // them apart in the output.
            writer.WriteStartElement("InformationBarBackground");
            writer.WriteAttributeString("description", "Background color of an information bar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(InformationBarBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("InformationBarForeground");
            writer.WriteAttributeString("description", "Text color in an information bar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(InformationBarForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormInformationBarBackground");
            writer.WriteAttributeString("description", "Background color of an information bar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormInformationBarBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("MainFormInformationBarForeground");
            writer.WriteAttributeString("description", "Text color in an information bar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MainFormInformationBarForeground));
            writer.WriteEndElement();

            // Placeholder text and link colors are written as single colors before the three focus
            // border colors.
            writer.WriteStartElement("PlaceholderText");
            writer.WriteAttributeString("description", "Color of a text placeholder (in a text box control, for example)");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(PlaceholderText));
            writer.WriteEndElement();

            writer.WriteStartElement("Link");
            writer.WriteAttributeString("description", "Color of links");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(Link));
            writer.WriteEndElement();

            // There are three border colors: focused input controls, focused other controls, and
            // unfocused input controls. Each is its own element, in that order.
            writer.WriteStartElement("FocusedInputControlBorder");
            writer.WriteAttributeString("description", "Border color of a focused input control (e.g. textbox)");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FocusedInputControlBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("FocusedControlBorder");
            writer.WriteAttributeString("description", "Border color of a focused control (e.g. button)");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(FocusedControlBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("UnfocusedInputControlBorder");
            writer.WriteAttributeString("description", "Border color of an unfocused input control (e.g. textbox)");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnfocusedInputControlBorder));
            writer.WriteEndElement();

            // The item header font size factor is a percentage number, written as its ToString
            // text. A value of 120 is written as 120, and no limits are checked here.
            writer.WriteStartElement("ItemHeaderFontSizeFactor");
            writer.WriteAttributeString("description", "Font size factor in percent of a text header item text (e.g. message subject, contact caption or folder name");
            writer.WriteString(ItemHeaderFontSizeFactor.ToString());
            writer.WriteEndElement();

            // These two booleans control the splitter and top lines. Each is written as True or
            // False, with a description attribute.
            writer.WriteStartElement("ShowMainFormVerticalSplitterLines");
            writer.WriteAttributeString("description", "Indicates if a vertical line should be displayed between the messages/contact/event/task list and left or right sidebar");
            writer.WriteString(ShowMainFormVerticalSplitterLines.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("ShowMainFormHorizontalTopLine");
            writer.WriteAttributeString("description", "Indicates if a horizontal line should be displayed above the message list");
            writer.WriteString(ShowMainFormHorizontalTopLine.ToString());
            writer.WriteEndElement();

            // The group header and wizard header colors come as background and foreground pairs
            // and close the Form section.
            writer.WriteStartElement("GroupHeaderBackground");
            writer.WriteAttributeString("description", "Background color of group header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(GroupHeaderBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("GroupHeaderForeground");
            writer.WriteAttributeString("description", "Text color of group header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(GroupHeaderForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("WizardHeaderBackground");
            writer.WriteAttributeString("description", "Background color of Wizard header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WizardHeaderBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("WizardHeaderForeground");
            writer.WriteAttributeString("description", "Text color of Wizard header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WizardHeaderForeground));
            writer.WriteEndElement();

            // The "Textbox" section writes normal, disabled and read-only background and
            // foreground pairs, then contact chip colors for normal and selected states, then the
            // selection highlight pair.
            writer.WriteComment("Textbox");

            writer.WriteStartElement("TextBoxBackground");
            writer.WriteAttributeString("description", "Background color of a text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxForeground");
            writer.WriteAttributeString("description", "Color of a text in a text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxDisabledBackground");
            writer.WriteAttributeString("description", "Background color of a disabled text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxDisabledBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxDisabledForeground");
            writer.WriteAttributeString("description", "Color of a text in a disabled text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxDisabledForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxReadOnlyBackground");
            writer.WriteAttributeString("description", "Background color of a read-only text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxReadOnlyBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxReadOnlyForeground");
            writer.WriteAttributeString("description", "Color of a text in a read-only text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxReadOnlyForeground));
            writer.WriteEndElement();

            // Contact chip colors come in a set of foreground, background and border, written once
            // for normal chips and once for selected chips.
            writer.WriteStartElement("TextBoxContactForeground");
            writer.WriteAttributeString("description", "Color of a text for contacts in a box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxContactForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxContactBackground");
            writer.WriteAttributeString("description", "Color of a background for contacts in a box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxContactBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxContactBorder");
            writer.WriteAttributeString("description", "Color of contacts border in a text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxContactBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxSelectedContactForeground");
            writer.WriteAttributeString("description", "Color of a text for selected contacts in a box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxSelectedContactForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxSelectedContactBackground");
            writer.WriteAttributeString("description", "Color of a background for selected contacts in a box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxSelectedContactBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxSelectedContactBorder");
            writer.WriteAttributeString("description", "Color of selected contacts border in a text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxSelectedContactBorder));
            writer.WriteEndElement();

            // The highlight background and highlight text colors for selected text are the last
            // two single colors in the Textbox section.
            writer.WriteStartElement("TextBoxHighlight");
            writer.WriteAttributeString("description", "Color of highlight background for selected text in a text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxHighlight));
            writer.WriteEndElement();

            writer.WriteStartElement("TextBoxHighlightText");
            writer.WriteAttributeString("description", "Color of selected text in a text box control");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TextBoxHighlightText));
            writer.WriteEndElement();
            
            // Radio buttons, checkboxes and toggles each get their own comment node followed by
            // one nested group, so each of those sections holds exactly one element.
            writer.WriteComment("Radio button");

            writer.WriteStartElement("RadioButtonColors");
            writer.WriteAttributeString("description", "Colors for radio buttons");
            _radioButtonColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteComment("Checkbox");

            writer.WriteStartElement("CheckBoxColors");
            writer.WriteAttributeString("description", "Colors for checkboxes");
            _checkBoxColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteComment("Toggle");

            writer.WriteStartElement("ToggleColors");
            writer.WriteAttributeString("description", "Colors for toggle controls");
            _toggleColors.WriteXml(writer);
            writer.WriteEndElement();

            // The general tree view group and the main-window tree view group come from two
            // separate fields and are written under two comment nodes.
            writer.WriteComment("Tree structure");

            writer.WriteStartElement("TreeViewColors");
            writer.WriteAttributeString("description", "Colors for tree structure");
            _treeViewColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteComment("Tree structure in main window");

            writer.WriteStartElement("MainFormTreeViewColors");
            writer.WriteAttributeString("description", "Colors for tree structure on the main window");
            _mainFormTreeViewColors.WriteXml(writer);
            writer.WriteEndElement();

            // The "Attachments" section starts with a numeric corner radius, where 0 gives
            // rectangles. Then come background and border colors, selected variants, the arrow
            // color and two text colors.
            writer.WriteComment("Attachments");

            // The radius is written through ToString with no range checks, so 0 is written as 0
            // and any other stored number is written unchanged.
            writer.WriteStartElement("AttachmentCornerRadius");
            writer.WriteAttributeString("description", "Specifies if a background for an attachment in a bar with attachments should be drawn with rounded corners. Use '0' for rectangular attachments");
            writer.WriteString(AttachmentCornerRadius.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("AttachmentBackground");
            writer.WriteAttributeString("description", "Background color of attachments in a bar with attachments");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("AttachmentBorder");
            writer.WriteAttributeString("description", "Border line color around an attachment in a bar with attachments");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("AttachmentSelectedBorder");
            writer.WriteAttributeString("description", "Border line color around a selected attachment in a bar with attachments");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentSelectedBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("AttachmentSelectedBackground");
            writer.WriteAttributeString("description", "Background color of a selected attachment in a bar with attachments");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentSelectedBackground));
            writer.WriteEndElement();

            // The arrow color sits between the selected background and the text colors. The output
            // follows this call order, not any grouping by meaning.
            writer.WriteStartElement("AttachmentsInactiveArrows");
            writer.WriteAttributeString("description", "Color of a the arrows shown in a bar with attachments if there are more attachment to show");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentsInactiveArrows));
            writer.WriteEndElement();

            writer.WriteStartElement("AttachmentText");
            writer.WriteAttributeString("description", "Text color of an attachment");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentText));
            writer.WriteEndElement();

            writer.WriteStartElement("AttachmentSelectedText");
            writer.WriteAttributeString("description", "Text color of a selected attachment");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AttachmentSelectedText));
            writer.WriteEndElement();

            // The message detail attachments repeat the attachment keys with a MessageDetail
            // prefix. Their background element is written last in the group, not right after the
            // radius.
            writer.WriteComment("Message detail attachments");

            writer.WriteStartElement("MessageDetailAttachmentCornerRadius");
            writer.WriteAttributeString("description", "Specifies if a background for attachment in a a message header should be drawn with rounded corners. Use '0' for rectangular attachments");
            writer.WriteString(MessageDetailAttachmentCornerRadius.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("MessageDetailAttachmentBorder");
            writer.WriteAttributeString("description", "Border line color around an attachment in a message header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessageDetailAttachmentBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("MessageDetailAttachmentSelectedBorder");
            writer.WriteAttributeString("description", "Border line color around a selected attachment in a message header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessageDetailAttachmentSelectedBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("MessageDetailAttachmentSelectedBackground");
            writer.WriteAttributeString("description", "Background color of a selected attachment in a message header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessageDetailAttachmentSelectedBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("MessageDetailAttachmentText");
            writer.WriteAttributeString("description", "Text color of an attachment in a message header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessageDetailAttachmentText));
            writer.WriteEndElement();

            writer.WriteStartElement("MessageDetailAttachmentSelectedText");
            writer.WriteAttributeString("description", "Text color of a selected attachment in a message header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessageDetailAttachmentSelectedText));
            writer.WriteEndElement();

            writer.WriteStartElement("MessageDetailAttachmentBackground");
            writer.WriteAttributeString("description", "Background color of attachments in a message header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(MessageDetailAttachmentBackground));
            writer.WriteEndElement();

            // The "Categories" section writes a single numeric element, the category corner
            // radius, in the same ToString form as the other radii.
            writer.WriteComment("Categories");

            writer.WriteStartElement("CategoryCornerRadius");
            writer.WriteAttributeString("description", "Specifies if a background for a category in a bar with categories should be drawn with rounded corners. Use '0' for rectangular categories");
            writer.WriteString(CategoryCornerRadius.ToString());
            writer.WriteEndElement();

            // The "Notification windows" section covers header icon and text colors, body text and
            // gray text, background and header gradients, two border colors, the gradient angle
            // and a rounded-corner flag.
            writer.WriteComment("Notification windows");

            writer.WriteStartElement("NotificationWindowHeaderIconColor");
            writer.WriteAttributeString("description", "Color of icons shown in notification header when the mouse is over the notification");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowHeaderIconColor));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowHeaderIconOverColor");
            writer.WriteAttributeString("description", "Color of icons shown in notification header when the mouse is over the icon");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowHeaderIconOverColor));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowHeaderForeground");
            writer.WriteAttributeString("description", "Color of the header text in a notification window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowHeaderForeground));
            writer.WriteEndElement();
            
            writer.WriteStartElement("NotificationWindowForeground");
            writer.WriteAttributeString("description", "Color of the text in a notification window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowGrayText");
            writer.WriteAttributeString("description", "Color of the grayed text in a notification window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowGrayText));
            writer.WriteEndElement();

            // The notification body gradient and header gradient are each written as a start and
            // end pair, body first.
            writer.WriteStartElement("NotificationWindowBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for notification windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for notification windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowBackgroundEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowHeaderStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for header of notification windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowHeaderStart));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowHeaderEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for header of notification windows");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowHeaderEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowHeaderBorder");
            writer.WriteAttributeString("description", "Color of the border line around notification windows header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowHeaderBorder));
            writer.WriteEndElement();

            writer.WriteStartElement("NotificationWindowBorder");
            writer.WriteAttributeString("description", "Border line color around a notification window");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(NotificationWindowBorder));
            writer.WriteEndElement();

            // The gradient angle is a number written as its ToString text, for example 90 becomes
            // 90. It is not normalized into any range here, and a floating-point value would
            // follow the current culture's decimal separator.
            writer.WriteStartElement("NotificationWindowBackgroundGradientAngle");
            writer.WriteAttributeString("description", "An angle in which the gradient used as a background for a notification window will be shown");
            writer.WriteString(NotificationWindowBackgroundGradientAngle.ToString());
            writer.WriteEndElement();

            // This is a boolean flag, written as True or False, unlike the other corner settings
            // in this method, which are numeric radii.
            writer.WriteStartElement("NotificationWindowUseRoundedCorners");
            writer.WriteAttributeString("description", "Specifies if the notification windows should have rounded corners");
            writer.WriteString(NotificationWindowUseRoundedCorners.ToString());
            writer.WriteEndElement();

            // The "Unread counts" section writes normal and warning variants of background,
            // foreground and outline for folder unread counts. It continues with account warning
            // colors, recent count colors and the recent dot settings.
            writer.WriteComment("Unread counts");

            // The normal and warning variants alternate: background, warning background,
            // foreground, warning foreground, outline, warning outline.
            writer.WriteStartElement("UnreadCountBackground");
            writer.WriteAttributeString("description", "Background color for an information about unread messages count in a folder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnreadCountBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("UnreadCountWarningBackground");
            writer.WriteAttributeString("description", "Background color for an information about unread messages count in a folder if there is a warning");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnreadCountWarningBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("UnreadCountForeground");
            writer.WriteAttributeString("description", "Text color for an information about unread messages count in a folder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnreadCountForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("UnreadCountWarningForeground");
            writer.WriteAttributeString("description", "Text color for an information about unread messages count in a folder if there is a warning");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnreadCountWarningForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("UnreadCountOutline");
            writer.WriteAttributeString("description", "Outline color for an information about unread messages count in a folder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnreadCountOutline));
            writer.WriteEndElement();

            writer.WriteStartElement("UnreadCountWarningOutline");
            writer.WriteAttributeString("description", "Outline color for an information about unread messages count in a folder if there is a warning");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(UnreadCountWarningOutline));
            writer.WriteEndElement();

            // The account warning color and its hover variant sit inside the Unread counts
            // section, between the unread and recent count colors.
            writer.WriteStartElement("AccountWarning");
            writer.WriteAttributeString("description", "Color of warning symbol for accounts that cannot connect");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWarning));
            writer.WriteEndElement();

            writer.WriteStartElement("AccountWarningHover");
            writer.WriteAttributeString("description", "Color of warning symbol for accounts that cannot connect when mouse is hovered over it");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWarningHover));
            writer.WriteEndElement();

            // Recent counts come as foreground, background and outline, with no warning variants,
            // unlike the unread counts above.
            writer.WriteStartElement("RecentCountForeground");
            writer.WriteAttributeString("description", "Text color for an information about recent messages count in a folder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(RecentCountForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("RecentCountBackground");
            writer.WriteAttributeString("description", "Background color for an information about recent messages count in a folder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(RecentCountBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("RecentCountOutline");
            writer.WriteAttributeString("description", "Outline color for an information about recent messages count in a folder");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(RecentCountOutline));
            writer.WriteEndElement();
            
            writer.WriteStartElement("RecentDotBackground");
            writer.WriteAttributeString("description", "Color of warning symbol for accounts and folders that have recent messages");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(RecentDotBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("RecentDotOutline");
            writer.WriteAttributeString("description", "Outline color of warning symbol for accounts and folders that have recent messages");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(RecentDotOutline));
            writer.WriteEndElement();

            // The recent dot radius is numeric like the other radii, and it is the last element
            // before the "Widgets" comment.
            writer.WriteStartElement("RecentDotCornerRadius");
            writer.WriteAttributeString("description", "Radius of warning symbol for accounts and folders that have recent or unread messages. Use '0' for rectangular controls.");
            writer.WriteString(RecentDotCornerRadius.ToString());
            writer.WriteEndElement();
            
            // The "Widgets" section has a header gradient, dark and light header text colors, a
            // body gradient and a border color, all plain ToHtml values.
            writer.WriteComment("Widgets");

            writer.WriteStartElement("WidgetHeaderStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for header of widgets");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetHeaderStart));
            writer.WriteEndElement();

            writer.WriteStartElement("WidgetHeaderEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for header of widgets");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetHeaderEnd));
            writer.WriteEndElement();

            // The dark and light header text colors are written as two separate elements. Both are
            // always present, whatever IsDarkTheme holds.
            writer.WriteStartElement("WidgetHeaderFontColorDark");
            writer.WriteAttributeString("description", "Color of the text used in the widget header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetHeaderFontColorDark));
            writer.WriteEndElement();

            writer.WriteStartElement("WidgetHeaderFontColorLight");
            writer.WriteAttributeString("description", "Color of the lighter text used as a shadow below the text in widget header");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetHeaderFontColorLight));
            writer.WriteEndElement();

            writer.WriteStartElement("WidgetBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as the background for a widget");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("WidgetBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as the background for a widget");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetBackgroundEnd));
            writer.WriteEndElement();

            writer.WriteStartElement("WidgetBorder");
            writer.WriteAttributeString("description", "Color of the widget border line");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(WidgetBorder));
            writer.WriteEndElement();

            // The "Calendar" section delegates the main calendar and the sidebar calendar to two
            // separate group fields, then writes two single colors for the task area under the
            // calendar.
            writer.WriteComment("Calendar");

            writer.WriteStartElement("CalendarColors");
            writer.WriteAttributeString("description", "Colors for calendar");
            _calendarColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteStartElement("SidebarCalendarColors");
            writer.WriteAttributeString("description", "Colors for sidebar calendar");
            _sidebarCalendarColors.WriteXml(writer);
            writer.WriteEndElement();

            // The header background and the drag pointer color for the task area are plain colors
            // written after the two calendar groups.
            writer.WriteStartElement("CalendarTasksHeaderBackground");
            writer.WriteAttributeString("description", "Background color of a header for tasks shown below the calendar in day or week view");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CalendarTasksHeaderBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("CalendarTasksDraggedTaskPointer");
            writer.WriteAttributeString("description", "Color of a pointer when dragging a task shown below the calendar in day or week view");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(CalendarTasksDraggedTaskPointer));
            writer.WriteEndElement();

            // The date picker popup and the sidebar date selector each get their own comment node
            // and one nested group field.
            writer.WriteComment("Date picker calendar");

            writer.WriteStartElement("DateTimePickerCalendarColors");
            writer.WriteAttributeString("description", "Colors for calendar popup in a date picker");
            _dateTimePickerCalendarColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteComment("Date selector in sidebar");

            writer.WriteStartElement("SidebarDateSelectorColors");
            writer.WriteAttributeString("description", "Colors for the small date selector in the sidebar");
            _sidebarDateSelectorColors.WriteXml(writer);
            writer.WriteEndElement();

            // The "Date selector" section holds single colors for the small preview calendar, a
            // start and end selection gradient, and a rounded-corner boolean.
            writer.WriteComment("Date selector");

            writer.WriteStartElement("DateSelectorForeground");
            writer.WriteAttributeString("description", "Text color of the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorForeground));
            writer.WriteEndElement();
            
            // The delimiter line color is placed between the foreground and week-number colors.
            // Its long element name is copied as is into the output.
            writer.WriteStartElement("DateSelectorVerticalDelimiterLineBetweenWeekNumbers");
            writer.WriteAttributeString("description", "Color of a delimiter between week numbers and day numbers in the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorVerticalDelimiterLineBetweenWeekNumbers));
            writer.WriteEndElement();
            
            writer.WriteStartElement("DateSelectorWeekNumbers");
            writer.WriteAttributeString("description", "Text color of week numbers in the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorWeekNumbers));
            writer.WriteEndElement();

            writer.WriteStartElement("DateSelectorInactiveForeground");
            writer.WriteAttributeString("description", "Text color of a non-active month in the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorInactiveForeground));
            writer.WriteEndElement();
            
            writer.WriteStartElement("DateSelectorSelectionBorder");
            writer.WriteAttributeString("description", "Color of the border line for the selected dates in the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorSelectionBorder));
            writer.WriteEndElement();

            // The selection background is a start and end color pair, followed by the boolean that
            // decides rounded corners for the selection.
            writer.WriteStartElement("DateSelectorSelectionBackgroundStart");
            writer.WriteAttributeString("description", "Starting color of the gradient used as a background for the selected dates in the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorSelectionBackgroundStart));
            writer.WriteEndElement();

            writer.WriteStartElement("DateSelectorSelectionBackgroundEnd");
            writer.WriteAttributeString("description", "Ending color of the gradient used as a background for the selected dates in the small preview calendar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(DateSelectorSelectionBackgroundEnd));
            writer.WriteEndElement();

            // The boolean is written as True or False. It is the last element before the "Contact
            // business cards" comment.
            writer.WriteStartElement("UseRoundedCornersForDateSelector");
            writer.WriteAttributeString("description", "Specifies if a background for selected dates in a small preview calendar should be drawn with rounded corners");
            writer.WriteString(UseRoundedCornersForDateSelector.ToString());
            writer.WriteEndElement();

            // Business cards, attachment cards, item cards and wizard cards are each written from
            // their own group fields. Item cards and wizard cards share the "Item cards" comment.
            writer.WriteComment("Contact business cards");

            writer.WriteStartElement("BusinessCardsColors");
            writer.WriteAttributeString("description", "Colors of contacts if switched to a business cards view");
            _businessCardsColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteComment("Attachment cards");

            writer.WriteStartElement("AttachmentCardsColors");
            writer.WriteAttributeString("description", "Colors of attachment cards view");
            _attachmentCardsColors.WriteXml(writer);
            writer.WriteEndElement();

            writer.WriteComment("Item cards");

            writer.WriteStartElement("CardsColors");
            writer.WriteAttributeString("description", "Colors of cards view");
            _cardsColors.WriteXml(writer);
            writer.WriteEndElement();

            // WizardCardsColors comes right after CardsColors under the same comment node. Both
            // groups are written from separate fields.
            writer.WriteStartElement("WizardCardsColors");
            writer.WriteAttributeString("description", "Colors of cards view in the account wizard");
            _wizardCardsColors.WriteXml(writer);
            writer.WriteEndElement();

            // The "Contacts" section writes the letter selector colors: background and text for
            // the active item first, then text and background for all items.
            writer.WriteComment("Contacts");

            writer.WriteStartElement("ContactsSelectorItemBackground");
            writer.WriteAttributeString("description", "Background color of active letter selector item");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ContactsSelectorItemBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("ContactsSelectorItemForeground");
            writer.WriteAttributeString("description", "Text color of active letter selector item");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ContactsSelectorItemForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("ContactsSelectorForeground");
            writer.WriteAttributeString("description", "Text color of letter selector items");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ContactsSelectorForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("ContactsSelectorBackground");
            writer.WriteAttributeString("description", "Background of letter selector items");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ContactsSelectorBackground));
            writer.WriteEndElement();

            // The "Progress bar" section writes the infinite progress line and its background, the
            // normal progress line and its background, and the spinning wheel color.
            writer.WriteComment("Progress bar");

            writer.WriteStartElement("ProgressBarInfiniteProgress");
            writer.WriteAttributeString("description", "Color of the infinite progress line");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ProgressBarInfiniteProgress));
            writer.WriteEndElement();

            writer.WriteStartElement("ProgressBarInfiniteProgressBackground");
            writer.WriteAttributeString("description", "Background color of the infinite progress line");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ProgressBarInfiniteProgressBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("ProgressBarProgress");
            writer.WriteAttributeString("description", "Color of the progress line");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ProgressBarProgress));
            writer.WriteEndElement();

            writer.WriteStartElement("ProgressBarBackground");
            writer.WriteAttributeString("description", "Background of the progress line");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ProgressBarBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("SpinningWheelForeground");
            writer.WriteAttributeString("description", "Color of infinite progress spinning wheel");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SpinningWheelForeground));
            writer.WriteEndElement();

            // The "Scrollbar" section starts with a boolean, written as True or False, followed by
            // two thumb colors for normal and hover.
            writer.WriteComment("Scrollbar");

            // The flag is written before the thumb colors, and the thumb colors are still written
            // whether the flag is true or false.
            writer.WriteStartElement("UseSystemScrollbar");
            writer.WriteAttributeString("description", "Use system scrollbars with no automatic hiding");
            writer.WriteString(UseSystemScrollbar.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("ScrollbarThumb");
            writer.WriteAttributeString("description", "Color of a scrollbar thumb");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ScrollbarThumb));
            writer.WriteEndElement();

            writer.WriteStartElement("ScrollbarThumbHover");
            writer.WriteAttributeString("description", "Color of a scrollbar thumb when the mouse is over");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ScrollbarThumbHover));
            writer.WriteEndElement();

            // The "Slider" section writes the thumb color, the bar background and the value bar
            // color, one element each.
            writer.WriteComment("Slider");

            writer.WriteStartElement("SliderThumb");
            writer.WriteAttributeString("description", "Color of a slider thumb");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SliderThumb));
            writer.WriteEndElement();

            writer.WriteStartElement("SliderBarBackground");
            writer.WriteAttributeString("description", "Color of a slider bar");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SliderBarBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("SliderBar");
            writer.WriteAttributeString("description", "Color of a slider bar showing the actual value");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(SliderBar));
            writer.WriteEndElement();

            // The "Tab control" section writes the active tab page text and background colors,
            // then the general TabColors group.
            writer.WriteComment("Tab control");

            writer.WriteStartElement("TabPageForeColor");
            writer.WriteAttributeString("description", "Text color of active tab page");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TabPageForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("TabPageBackColor");
            writer.WriteAttributeString("description", "Background color of active tab page");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(TabPageBackColor));
            writer.WriteEndElement();

            // TabColors is delegated like the other groups, and its field must be non-null. It is
            // the last nested group call in the method.
            writer.WriteStartElement("TabColors");
            writer.WriteAttributeString("description", "Colors for tabs in a tab control");
            _tabColors.WriteXml(writer);
            writer.WriteEndElement();

            // The "Account wizard" section writes header and border colors in collapsed and
            // expanded pairs, then the box background and icon color, and ends with a numeric
            // spacing.
            writer.WriteComment("Account wizard");

            writer.WriteStartElement("AccountWizardBoxHeaderCollapsed");
            writer.WriteAttributeString("description", "Background color of a collapsed header in the account wizard");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWizardBoxHeaderCollapsed));
            writer.WriteEndElement();

            writer.WriteStartElement("AccountWizardBoxHeaderExpanded");
            writer.WriteAttributeString("description", "Background color of an expanded header in the account wizard");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWizardBoxHeaderExpanded));
            writer.WriteEndElement();

            writer.WriteStartElement("AccountWizardBoxBorderCollapsed");
            writer.WriteAttributeString("description", "Border color of a collapsed box in the account wizard");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWizardBoxBorderCollapsed));
            writer.WriteEndElement();

            writer.WriteStartElement("AccountWizardBoxBorderExpanded");
            writer.WriteAttributeString("description", "Border color of an expanded box in the account wizard");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWizardBoxBorderExpanded));
            writer.WriteEndElement();

            writer.WriteStartElement("AccountWizardBoxBackground");
            writer.WriteAttributeString("description", "Background of an expanded box in the account wizard");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWizardBoxBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("AccountWizardBoxHeaderIconColor");
            writer.WriteAttributeString("description", "Icon color of a box in the account wizard");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(AccountWizardBoxHeaderIconColor));
            writer.WriteEndElement();

            // The spacing is written as the raw ToString of the stored number, with no unit, so a
            // spacing of 8 appears as the text 8.
            writer.WriteStartElement("AccountWizardBoxSpacing");
            writer.WriteAttributeString("description", "Space between boxes in the account wizard");
            writer.WriteString(AccountWizardBoxSpacing.ToString());
            writer.WriteEndElement();

            // The "Chat" section is the last section. It holds mention and reaction colors, each
            // in plain and "Me" variants with fore and back colors, then thread, separator,
            // selection, star, menu and date separator colors, and two numeric radii.
            writer.WriteComment("Chat");

            // The colors for mentions of others and mentions of the current user are four elements
            // in fore, back, Me-fore, Me-back order. The reaction colors that follow use the same
            // order.
            writer.WriteStartElement("ChatMentionForeColor");
            writer.WriteAttributeString("description", "Text color of mentions");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMentionForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMentionBackColor");
            writer.WriteAttributeString("description", "Color for mentions background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMentionBackColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMentionMeForeColor");
            writer.WriteAttributeString("description", "Text color of my mentions");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMentionMeForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMentionMeBackColor");
            writer.WriteAttributeString("description", "Color for my mentions background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMentionMeBackColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatReactionForeColor");
            writer.WriteAttributeString("description", "Text color of reactions");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatReactionForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatReactionBackColor");
            writer.WriteAttributeString("description", "Color for reactions background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatReactionBackColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatReactionMeForeColor");
            writer.WriteAttributeString("description", "Text color of my reactions");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatReactionMeForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatReactionMeBackColor");
            writer.WriteAttributeString("description", "Color for my reactions background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatReactionMeBackColor));
            writer.WriteEndElement();

            // Single colors for the thread reply link, the add-member icon and the new message
            // separator come between the reaction colors and the selected message colors.
            writer.WriteStartElement("ChatThreadReplyForeColor");
            writer.WriteAttributeString("description", "Text color of thread reply link");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatThreadReplyForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatAddMemberIconColor");
            writer.WriteAttributeString("description", "Color of add member icon");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatAddMemberIconColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatNewMessageSeparatorColor");
            writer.WriteAttributeString("description", "Color of new message separator");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatNewMessageSeparatorColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatSelectedMessageBackColor");
            writer.WriteAttributeString("description", "Color for selected chat message background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatSelectedMessageBackColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatSelectedMessageForeColor");
            writer.WriteAttributeString("description", "Text color of selected chat message");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatSelectedMessageForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatStarredMessageBackColor");
            writer.WriteAttributeString("description", "Color for starred chat message background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatStarredMessageBackColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatDateSeparatorLine");
            writer.WriteAttributeString("description", "Color of horizontal lines with dates");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatDateSeparatorLine));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMessageMenuTooltipBackColor");
            writer.WriteAttributeString("description", "Color of chat message menu tooltip background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMessageMenuTooltipBackColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMessageMenuTooltipForeColor");
            writer.WriteAttributeString("description", "Color of chat message menu tooltip foreground");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMessageMenuTooltipForeColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMessageMenuItemHoverBackColor");
            writer.WriteAttributeString("description", "Color of chat message menu item hover background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMessageMenuItemHoverBackColor));
            writer.WriteEndElement();

            // The send button radius is numeric and written through ToString, with 0 written as 0.
            // It sits between menu colors and the thread box background.
            writer.WriteStartElement("ChatMessageSendButtonCornerRadius");
            writer.WriteAttributeString("description", "Radius of chat message send button. Use '0' for rectangular controls");
            writer.WriteString(ChatMessageSendButtonCornerRadius.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("ChatThreadBoxBackColor");
            writer.WriteAttributeString("description", "Color of chat thread box background");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatThreadBoxBackColor));
            writer.WriteEndElement();

            // The thread box radius follows the thread box background and comes before the thread
            // box border color. Its value is copied without any range check.
            writer.WriteStartElement("ChatThreadBoxCornerRadius");
            writer.WriteAttributeString("description", "Radius of chat thread box. Use '0' for rectangular controls");
            writer.WriteString(ChatThreadBoxCornerRadius.ToString());
            writer.WriteEndElement();

            writer.WriteStartElement("ChatThreadBoxBorderColor");
            writer.WriteAttributeString("description", "Border color of a thread box in the chat threads view");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatThreadBoxBorderColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMessageMenuBorderColor");
            writer.WriteAttributeString("description", "Border color of a chat message menu");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMessageMenuBorderColor));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMessageMenuBackground");
            writer.WriteAttributeString("description", "Background color of a chat message menu");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMessageMenuBackground));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatMessageMenuForeground");
            writer.WriteAttributeString("description", "Foreground color of a chat message menu");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatMessageMenuForeground));
            writer.WriteEndElement();

            writer.WriteStartElement("ChatDateSeparatorBackground");
            writer.WriteAttributeString("description", "Background color of a chat messages date separator");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatDateSeparatorBackground));
            writer.WriteEndElement();

            // This is the final element. After it ends, the method returns with the writer still
            // inside the caller's wrapper element, and closing that element is left to whoever
            // called this method.
            writer.WriteStartElement("ChatDateSeparatorForeground");
            writer.WriteAttributeString("description", "Foreground color of a chat messages date separator");
            writer.WriteString(RenriVel.Utils.ColorExtensions.ToHtml(ChatDateSeparatorForeground));
            writer.WriteEndElement();
        }

        #endregion
    }
}
