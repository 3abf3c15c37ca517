/*
 * Fills a theme object from XML by walking the elements below the element the reader starts on and
 * matching each element's name against the theme's member names. Plain colors are read as text,
 * trimmed and handed to CommonPaintUtils.ColorFromHtml. Flags go through the local ToBoolean
 * parser. Sizes, radii, angles and percentages are read as integers. Grouped color sets are handed
 * the reader so the object held in the matching private field can read its own content. Only
 * members whose elements appear are written, so anything absent keeps its earlier value, and a
 * failure partway through leaves the assignments already made in place.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace RenriVel.Common.UI.Themes;

public partial class SerializableColorTheme : IColorTheme, IXmlSerializable
{
    /// <summary>
    /// As the IXmlSerializable.ReadXml implementation, this is called with the reader on the start
    /// tag of the element that represents the theme. The depth captured below is that element's
    /// depth, and member elements are looked for beneath it. Element names come from nameof, so
    /// each expected name is exactly the C# member name. Renaming a member therefore changes which
    /// element it is read from, and files still using the old name fall through to the default
    /// branch.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        // Parses a flag after trimming surrounding whitespace. It recognizes only four spellings:
        // "true" and "false" in any letter case, and the digits "1" and "0". For example, "
        // True\n" trims to "True" and returns true, while "yes", "2" or an empty element end in
        // the FormatException below. Because it takes a ReadOnlySpan, the string from
        // ReadElementContentAsString converts to a span, and Trim returns a slice of it without
        // building a new string.
        bool ToBoolean(ReadOnlySpan<char> value)
        {
            // Trimming first means indentation and line breaks around the text, as in
            // pretty-printed XML, do not prevent a match. The trimmed span is also what the error
            // message quotes.
            value = value.Trim();
            // OrdinalIgnoreCase compares character by character without culture rules, so "TRUE"
            // and "tRuE" both match here, and the current locale cannot change the result.
            if (value.Equals("true".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (value.Equals("false".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return false;
            // The digit spellings are tested after the words. Ignoring case has no effect on
            // digits, so only the exact single characters "1" and "0" match. Text such as "01",
            // "+1" or "1.0" is not accepted and reaches the throw.
            if (value.Equals("1".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return true;
            if (value.Equals("0".AsSpan(), StringComparison.OrdinalIgnoreCase))
                return false;
            // Reached for any other text, including an empty or whitespace-only element. For "
            // maybe " the message reads: Value "maybe" is not of type Boolean. Nothing in ReadXml
            // catches it, so it leaves the method, and the elements after this one are not read.
            // Members assigned before it keep their new values.
            throw new FormatException("Value \"" + value.ToString() + "\" is not of type Boolean");
        }

        // Records how deep the theme's own element sits. Its member elements are at depth + 1 or
        // deeper, and the first node met at this depth or shallower ends the loop. For example, if
        // the theme element is the document root at depth 0, member elements are at depth 1, and
        // reading stops on the first node found back at depth 0.
        var depth = reader.Depth;

        // Each pass advances to the next node in document order. Read returns false at the end of
        // the input, which also ends the loop even if no node at the starting depth was reached.
        while (reader.Read())
        {
            // The normal exit: once the reader is back at the level of the theme element, for
            // example on its end tag, the node no longer belongs to the theme, and the switch
            // never sees it.
            if (reader.Depth <= depth)
                break;
            
            // Only element nodes are matched. Whitespace, comments, text and end tags that the
            // loop steps onto are passed over. Because the depth test only requires being below
            // the theme element, an element at any depth beneath it is matched by name, not only
            // direct children.
            if (reader.NodeType == XmlNodeType.Element)
            {
                // reader.Name is the qualified name, including any namespace prefix. The string
                // switch compares it exactly and case-sensitively against the constant names
                // produced by nameof. So <IsDarkTheme> matches, while <isDarkTheme> or
                // <t:IsDarkTheme> reach the default branch and change nothing. Duplicate case
                // labels would not compile, so each name selects exactly one branch.
                switch (reader.Name)
                {
                    // ReadElementContentAsString returns the element's text and moves the reader
                    // past its end tag. That text is then run through the local ToBoolean, so only
                    // that parser's four spellings are accepted for this flag.
                    case nameof(IsDarkTheme):
                        IsDarkTheme = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    // Grouped color sets are not replaced with new objects. The object already
                    // held in the private field is given the reader, still on this element's start
                    // tag, and reads the content itself. The matched name comes from the public
                    // member through nameof, while the data goes into the underscore field.
                    // Renaming one of the pair does not rename the other.
                    case nameof(DataGridHeaderColors):
                        _dataGridHeaderColors.ReadXml(reader);
                        break;
                    case nameof(DataGridColors):
                        _dataGridColors.ReadXml(reader);
                        break;
                    // Same delegation for the main form's grid groups. If a file contains one of
                    // these elements twice, the same field object is given the reader a second
                    // time instead of receiving a fresh object.
                    case nameof(MainFormDataGridHeaderColors):
                        _mainFormDataGridHeaderColors.ReadXml(reader);
                        break;
                    case nameof(MainFormDataGridColors):
                        _mainFormDataGridColors.ReadXml(reader);
                        break;
                    case nameof(SidebarDataGridColors):
                        _sidebarDataGridColors.ReadXml(reader);
                        break;
                    // Plain colors are trimmed before conversion. A pretty-printed value such as
                    // "\n    #336699\n  " reaches CommonPaintUtils.ColorFromHtml as "#336699".
                    // This method adds no check of its own: how unrecognized text is handled is
                    // decided entirely by that helper.
                    case nameof(NoItemsImageTintColor):
                        NoItemsImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Each value is assigned the moment its element is met, so assignments follow
                    // the document's element order, not the order of these cases. If an element
                    // appears twice, the later one wins. For example, two
                    // MainFormGridSnoozeFontColor elements with "#111111" and then "#222222" leave
                    // "#222222".
                    case nameof(MainFormGridSnoozeFontColor):
                        MainFormGridSnoozeFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The conversation count background and foreground are separate elements.
                    // Either may be missing, and the one not present keeps the color it had before
                    // ReadXml was called.
                    case nameof(MainFormGridConversationCountBackground):
                        MainFormGridConversationCountBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormGridConversationCountForeground):
                        MainFormGridConversationCountForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormGridImageTintColor):
                        MainFormGridImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormGridHeaderImageTintColor):
                        MainFormGridHeaderImageTintColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormGridFolderHeader):
                        MainFormGridFolderHeader = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormGridFolderHeaderForeground):
                        MainFormGridFolderHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // A grouped set placed among plain colors. The position of a case label in a
                    // string switch does not affect matching, so grouped and plain members can be
                    // listed in any order here and in any order in the file.
                    case nameof(MainFormGridFolderHeaderButtonColors):
                        _mainFormGridFolderHeaderButtonColors.ReadXml(reader);
                        break;
                    // The start and end of each sidebar background pair are read independently. A
                    // file that supplies only SidebarMinimizedBackgroundStart updates that member
                    // and leaves SidebarMinimizedBackgroundEnd at its previous value.
                    case nameof(SidebarMinimizedBackgroundStart):
                        SidebarMinimizedBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarMinimizedBackgroundEnd):
                        SidebarMinimizedBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarMaximizedBackgroundStart):
                        SidebarMaximizedBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarMaximizedBackgroundEnd):
                        SidebarMaximizedBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarCalendarUpperPanelAddNewEventForeColor):
                        SidebarCalendarUpperPanelAddNewEventForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarContactDetailsCaptionForeground):
                        SidebarContactDetailsCaptionForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarBoxSettingsIconOverColor):
                        SidebarBoxSettingsIconOverColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarBoxSettingsIconColor):
                        SidebarBoxSettingsIconColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Integers are read with ReadElementContentAsInt, which converts the text
                    // using XML Schema integer rules and the invariant culture. It throws when the
                    // text is not a valid 32-bit integer. For example, "12" gives 12, while "1.5",
                    // "1,000" or "large" throw and end the read. Leading and trailing whitespace
                    // is accepted by that conversion, so no Trim is needed here. There is no range
                    // check, and "-3" is stored as -3.
                    case nameof(SidebarBoxHeaderFontSizeFactor):
                        SidebarBoxHeaderFontSizeFactor = reader.ReadElementContentAsInt();
                        break;
                    // The header and subtitle font colors follow the same trim-then-convert route
                    // as the other plain colors. They are kept separate from
                    // SidebarBoxHeaderFontSizeFactor just above, which is an integer and uses the
                    // integer reader.
                    case nameof(SidebarBoxHeaderFontColor):
                        SidebarBoxHeaderFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarBoxSubtitleFontColor):
                        SidebarBoxSubtitleFontColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarBoxExpandedHeaderStart):
                        SidebarBoxExpandedHeaderStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarBoxExpandedHeaderEnd):
                        SidebarBoxExpandedHeaderEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The normal and hover backgrounds are two independent elements. Supplying one
                    // does not derive or reset the other.
                    case nameof(AIChatSuggestionBackground):
                        AIChatSuggestionBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AIChatSuggestionHoverBackground):
                        AIChatSuggestionHoverBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarGridFirstLineColor):
                        SidebarGridFirstLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarGridSecondLineColor):
                        SidebarGridSecondLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SidebarGridTimeColor):
                        SidebarGridTimeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(PopupFormBackgroundStart):
                        PopupFormBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(PopupFormBackgroundEnd):
                        PopupFormBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(PopupFormBorder):
                        PopupFormBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(PopupFormForeground):
                        PopupFormForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SearchBoxActiveBorderColor):
                        SearchBoxActiveBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The first, second and third multiline line colors are three separate
                    // members, each matched by its exact name. An element written as, for example,
                    // MessagesMultilineFourthLineColor has no case and is ignored by the default
                    // branch.
                    case nameof(MessagesMultilineFirstLineColor):
                        MessagesMultilineFirstLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesMultilineSecondLineColor):
                        MessagesMultilineSecondLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesMultilineThirdLineColor):
                        MessagesMultilineThirdLineColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesMultilineTimeColor):
                        MessagesMultilineTimeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesUnreadMarkerColor):
                        MessagesUnreadMarkerColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesHoverFlagUnreadColor):
                        MessagesHoverFlagUnreadColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesUnreadBackgroundStart):
                        MessagesUnreadBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesUnreadBackgroundEnd):
                        MessagesUnreadBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagesUnreadForeground):
                        MessagesUnreadForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Flags among the message colors. A value the local parser cannot read, such
                    // as "on", throws FormatException here. The colors assigned earlier in the
                    // same file stay changed, and nothing after this element is read.
                    case nameof(UseMessagesUnreadColorsByDefault):
                        UseMessagesUnreadColorsByDefault = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    // Each flag is parsed on its own, so a file may set any subset of them. For
                    // example, ShowCategoryColorsPerMessage with "0" gives false and leaves
                    // ShowBorderAroundRightSidebarBox untouched.
                    case nameof(ShowCategoryColorsPerMessage):
                        ShowCategoryColorsPerMessage = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    case nameof(ShowBorderAroundRightSidebarBox):
                        ShowBorderAroundRightSidebarBox = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    case nameof(SidebarBorder):
                        SidebarBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailSubject):
                        MailSubject = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessagePanelBackground):
                        MessagePanelBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailBackground):
                        MailBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailForeground):
                        MailForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailLink):
                        MailLink = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailLinkVisited):
                        MailLinkVisited = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AntiphishingBarBackground):
                        AntiphishingBarBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Delegation to the group in _contextualRepliesColors, sitting between plain
                    // mail colors. The reader is handed over on the element's start tag, and the
                    // loop resumes from wherever that group's reader leaves it.
                    case nameof(ContextualRepliesColors):
                        _contextualRepliesColors.ReadXml(reader);
                        break;
                    case nameof(MailHeaderBackground):
                        MailHeaderBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderLink):
                        MailHeaderLink = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderForeground):
                        MailHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderConversationLine):
                        MailHeaderConversationLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderConversationCountForeground):
                        MailHeaderConversationCountForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderConversationCountBackground):
                        MailHeaderConversationCountBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderConversationCountForegroundHover):
                        MailHeaderConversationCountForegroundHover = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MailHeaderConversationCountBackgroundHover):
                        MailHeaderConversationCountBackgroundHover = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Inactive and active header colors, with their foregrounds, are four
                    // independent members. A file that sets only FormHeaderActive leaves the other
                    // three as they were.
                    case nameof(FormHeader):
                        FormHeader = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormHeaderActive):
                        FormHeaderActive = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormHeaderForeground):
                        FormHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormHeaderActiveForeground):
                        FormHeaderActiveForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormBackground):
                        FormBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormForeground):
                        FormForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The caption button group is read by the object in _formCaptionButtonColors.
                    // The pressed, over and checked backgrounds that follow are not part of that
                    // group. They are separate plain colors on this class, each matched by its own
                    // element name.
                    case nameof(FormCaptionButtonColors):
                        _formCaptionButtonColors.ReadXml(reader);
                        break;
                    case nameof(FormCaptionButtonBackgroundPressed):
                        FormCaptionButtonBackgroundPressed = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormCaptionButtonBackgroundOver):
                        FormCaptionButtonBackgroundOver = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FormCaptionButtonBackgroundChecked):
                        FormCaptionButtonBackgroundChecked = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SendMailFormBackground):
                        SendMailFormBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ReadMailFormBackground):
                        ReadMailFormBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormBackgroundStart):
                        MainFormBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormBackgroundEnd):
                        MainFormBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormHeader):
                        MainFormHeader = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormHeaderActive):
                        MainFormHeaderActive = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Normal and active border lines, then dark and light lines. All four are
                    // plain colors converted from trimmed text, with no relation enforced between
                    // them here.
                    case nameof(BorderLine):
                        BorderLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(BorderLineActive):
                        BorderLineActive = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DarkLine):
                        DarkLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(LightLine):
                        LightLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(InformationBarBackground):
                        InformationBarBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(InformationBarForeground):
                        InformationBarForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormInformationBarBackground):
                        MainFormInformationBarBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MainFormInformationBarForeground):
                        MainFormInformationBarForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Short names such as PlaceholderText, Link and Label are matched the same way
                    // as long ones: nameof(Link) is the constant "Link", and only an element with
                    // exactly that name reaches this branch.
                    case nameof(PlaceholderText):
                        PlaceholderText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(Link):
                        Link = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FocusedInputControlBorder):
                        FocusedInputControlBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(FocusedControlBorder):
                        FocusedControlBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(UnfocusedInputControlBorder):
                        UnfocusedInputControlBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // A whole-number factor read with the integer reader. "2" stores 2, while
                    // "1.25" throws, because fractional text is not a valid integer under XML
                    // Schema rules.
                    case nameof(ItemHeaderFontSizeFactor):
                        ItemHeaderFontSizeFactor = reader.ReadElementContentAsInt();
                        break;
                    // The label colors and the text box colors below are all plain colors. The
                    // normal, disabled, read-only, contact and selected-contact variants are
                    // separate members, so each variant must appear by its own name to be changed.
                    case nameof(Label):
                        Label = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(LabelDisabled):
                        LabelDisabled = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxBackground):
                        TextBoxBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxForeground):
                        TextBoxForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxDisabledBackground):
                        TextBoxDisabledBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxDisabledForeground):
                        TextBoxDisabledForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxReadOnlyBackground):
                        TextBoxReadOnlyBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxReadOnlyForeground):
                        TextBoxReadOnlyForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxContactForeground):
                        TextBoxContactForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxContactBackground):
                        TextBoxContactBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxContactBorder):
                        TextBoxContactBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxSelectedContactForeground):
                        TextBoxSelectedContactForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxSelectedContactBackground):
                        TextBoxSelectedContactBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxSelectedContactBorder):
                        TextBoxSelectedContactBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxHighlight):
                        TextBoxHighlight = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TextBoxHighlightText):
                        TextBoxHighlightText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Three more groups, each with its own field object. The radio button, check
                    // box and toggle sets are read independently, and any one of them may be
                    // absent from the file.
                    case nameof(RadioButtonColors):
                        _radioButtonColors.ReadXml(reader);
                        break;
                    case nameof(CheckBoxColors):
                        _checkBoxColors.ReadXml(reader);
                        break;
                    case nameof(ToggleColors):
                        _toggleColors.ReadXml(reader);
                        break;
                    // The two splitter-line flags use the same local parser. For example, "FALSE"
                    // gives false and " 1 " gives true after trimming.
                    case nameof(ShowMainFormVerticalSplitterLines):
                        ShowMainFormVerticalSplitterLines = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    case nameof(ShowMainFormHorizontalTopLine):
                        ShowMainFormHorizontalTopLine = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    case nameof(GroupHeaderBackground):
                        GroupHeaderBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(GroupHeaderForeground):
                        GroupHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WizardHeaderBackground):
                        WizardHeaderBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WizardHeaderForeground):
                        WizardHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The general and main form tree view groups are distinct field objects.
                    // Content under TreeViewColors goes only to _treeViewColors, and content under
                    // MainFormTreeViewColors goes only to _mainFormTreeViewColors.
                    case nameof(TreeViewColors):
                        _treeViewColors.ReadXml(reader);
                        break;
                    case nameof(MainFormTreeViewColors):
                        _mainFormTreeViewColors.ReadXml(reader);
                        break;
                    // The corner radius is an integer taken as written. "6" stores 6, and "0" or a
                    // negative number is stored unchanged, since this method checks no range.
                    case nameof(AttachmentCornerRadius):
                        AttachmentCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(AttachmentBackground):
                        AttachmentBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AttachmentBorder):
                        AttachmentBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AttachmentSelectedBorder):
                        AttachmentSelectedBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AttachmentSelectedBackground):
                        AttachmentSelectedBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AttachmentsInactiveArrows):
                        AttachmentsInactiveArrows = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AttachmentText):
                        AttachmentText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AttachmentSelectedText):
                        AttachmentSelectedText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The message detail attachment values mirror the attachment values above but
                    // are separate members. Setting AttachmentBorder does not change
                    // MessageDetailAttachmentBorder, and the reverse is also true.
                    case nameof(MessageDetailAttachmentCornerRadius):
                        MessageDetailAttachmentCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(MessageDetailAttachmentBorder):
                        MessageDetailAttachmentBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessageDetailAttachmentSelectedBorder):
                        MessageDetailAttachmentSelectedBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessageDetailAttachmentSelectedBackground):
                        MessageDetailAttachmentSelectedBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessageDetailAttachmentText):
                        MessageDetailAttachmentText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessageDetailAttachmentSelectedText):
                        MessageDetailAttachmentSelectedText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(MessageDetailAttachmentBackground):
                        MessageDetailAttachmentBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // A single integer radius for categories, read the same way as the other
                    // radii. "4" gives 4, and "4px" throws because of the trailing letters.
                    case nameof(CategoryCornerRadius):
                        CategoryCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(NotificationWindowHeaderIconColor):
                        NotificationWindowHeaderIconColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowHeaderIconOverColor):
                        NotificationWindowHeaderIconOverColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowHeaderForeground):
                        NotificationWindowHeaderForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowForeground):
                        NotificationWindowForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowGrayText):
                        NotificationWindowGrayText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowBackgroundStart):
                        NotificationWindowBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowBackgroundEnd):
                        NotificationWindowBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowHeaderStart):
                        NotificationWindowHeaderStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowHeaderEnd):
                        NotificationWindowHeaderEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowHeaderBorder):
                        NotificationWindowHeaderBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(NotificationWindowBorder):
                        NotificationWindowBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The angle is a plain integer, with no normalization applied here. "45"
                    // stores 45, and "405" stays 405, while "45.0" or "45deg" throw and stop the
                    // read.
                    case nameof(NotificationWindowBackgroundGradientAngle):
                        NotificationWindowBackgroundGradientAngle = reader.ReadElementContentAsInt();
                        break;
                    // A flag among the notification window values, parsed by the local ToBoolean,
                    // so "True", "false", "1" and "0" are the usable forms.
                    case nameof(NotificationWindowUseRoundedCorners):
                        NotificationWindowUseRoundedCorners = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    case nameof(UnreadCountBackground):
                        UnreadCountBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(UnreadCountWarningBackground):
                        UnreadCountWarningBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(UnreadCountForeground):
                        UnreadCountForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(UnreadCountWarningForeground):
                        UnreadCountWarningForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(UnreadCountOutline):
                        UnreadCountOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(UnreadCountWarningOutline):
                        UnreadCountWarningOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWarning):
                        AccountWarning = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWarningHover):
                        AccountWarningHover = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(RecentCountForeground):
                        RecentCountForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(RecentCountBackground):
                        RecentCountBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(RecentCountOutline):
                        RecentCountOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(RecentDotBackground):
                        RecentDotBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(RecentDotOutline):
                        RecentDotOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The dot radius uses the integer reader, like the count colors above it,
                    // which are plain colors. The recent count, recent dot and account warning
                    // colors are each independent members.
                    case nameof(RecentDotCornerRadius):
                        RecentDotCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabRecentCountBadgeForeground):
                        CategoryTabRecentCountBadgeForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabUnreadCountBadgeForeground):
                        CategoryTabUnreadCountBadgeForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabRecentCountBadgeBackground):
                        CategoryTabRecentCountBadgeBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabUnreadCountBadgeBackground):
                        CategoryTabUnreadCountBadgeBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabRecentCountBadgeOutline):
                        CategoryTabRecentCountBadgeOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabUnreadCountBadgeOutline):
                        CategoryTabUnreadCountBadgeOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Recent and unread badge radii are separate integers. Each is stored as
                    // written, for example "8" stores 8, with no link enforced between the two.
                    case nameof(CategoryTabRecentCountBadgeCornerRadius):
                        CategoryTabRecentCountBadgeCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabUnreadCountBadgeCornerRadius):
                        CategoryTabUnreadCountBadgeCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    // The percentages are stored as whole numbers exactly as given. "30" stays 30,
                    // and values above 100 or below 0 are not rejected here. Fractional text such
                    // as "30.5" throws.
                    case nameof(CategoryTabRecentCountBadgeVerticalOffsetPercentage):
                        CategoryTabRecentCountBadgeVerticalOffsetPercentage = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabUnreadCountBadgeVerticalOffsetPercentage):
                        CategoryTabUnreadCountBadgeVerticalOffsetPercentage = reader.ReadElementContentAsInt();
                        break;
                    // One font size percentage serves both badge kinds, unlike the radii and
                    // offsets, which each have a recent and an unread member.
                    case nameof(CategoryTabCountBadgeFontSizePercentage):
                        CategoryTabCountBadgeFontSizePercentage = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabRecentDotBackground):
                        CategoryTabRecentDotBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabUnreadDotBackground):
                        CategoryTabUnreadDotBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabRecentDotOutline):
                        CategoryTabRecentDotOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabUnreadDotOutline):
                        CategoryTabUnreadDotOutline = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CategoryTabRecentDotCornerRadius):
                        CategoryTabRecentDotCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabUnreadDotCornerRadius):
                        CategoryTabUnreadDotCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    // The diameter is an integer, like the dot radii and vertical offsets around
                    // it. For example, "7" gives 7.
                    case nameof(CategoryTabDotDiameter):
                        CategoryTabDotDiameter = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabRecentDotVerticalOffsetPercentage):
                        CategoryTabRecentDotVerticalOffsetPercentage = reader.ReadElementContentAsInt();
                        break;
                    case nameof(CategoryTabUnreadDotVerticalOffsetPercentage):
                        CategoryTabUnreadDotVerticalOffsetPercentage = reader.ReadElementContentAsInt();
                        break;
                    case nameof(WidgetHeaderStart):
                        WidgetHeaderStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WidgetHeaderEnd):
                        WidgetHeaderEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WidgetHeaderFontColorDark):
                        WidgetHeaderFontColorDark = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WidgetHeaderFontColorLight):
                        WidgetHeaderFontColorLight = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WidgetBackgroundStart):
                        WidgetBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WidgetBackgroundEnd):
                        WidgetBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(WidgetBorder):
                        WidgetBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // Four calendar-related groups, each read into its own field object. Elements
                    // inside CalendarColors never reach _sidebarCalendarColors, because the reader
                    // is handed only to the object matched by the outer element's name.
                    case nameof(CalendarColors):
                        _calendarColors.ReadXml(reader);
                        break;
                    case nameof(SidebarCalendarColors):
                        _sidebarCalendarColors.ReadXml(reader);
                        break;
                    case nameof(DateTimePickerCalendarColors):
                        _dateTimePickerCalendarColors.ReadXml(reader);
                        break;
                    case nameof(SidebarDateSelectorColors):
                        _sidebarDateSelectorColors.ReadXml(reader);
                        break;
                    case nameof(CalendarTasksHeaderBackground):
                        CalendarTasksHeaderBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(CalendarTasksDraggedTaskPointer):
                        CalendarTasksDraggedTaskPointer = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorForeground):
                        DateSelectorForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorVerticalDelimiterLineBetweenWeekNumbers):
                        DateSelectorVerticalDelimiterLineBetweenWeekNumbers = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorWeekNumbers):
                        DateSelectorWeekNumbers = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorInactiveForeground):
                        DateSelectorInactiveForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorSelectionBorder):
                        DateSelectorSelectionBorder = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorSelectionBackgroundStart):
                        DateSelectorSelectionBackgroundStart = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(DateSelectorSelectionBackgroundEnd):
                        DateSelectorSelectionBackgroundEnd = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The date selector's rounded-corner flag. It accepts the same four spellings
                    // as every other flag here, and an empty element throws FormatException.
                    case nameof(UseRoundedCornersForDateSelector):
                        UseRoundedCornersForDateSelector = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    // The business, attachment, general and wizard card groups are four separate
                    // field objects. The file may include any of them in any order.
                    case nameof(BusinessCardsColors):
                        _businessCardsColors.ReadXml(reader);
                        break;
                    case nameof(AttachmentCardsColors):
                        _attachmentCardsColors.ReadXml(reader);
                        break;
                    case nameof(CardsColors):
                        _cardsColors.ReadXml(reader);
                        break;
                    case nameof(WizardCardsColors):
                        _wizardCardsColors.ReadXml(reader);
                        break;
                    case nameof(ContactsSelectorItemBackground):
                        ContactsSelectorItemBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ContactsSelectorItemForeground):
                        ContactsSelectorItemForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ContactsSelectorForeground):
                        ContactsSelectorForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ContactsSelectorBackground):
                        ContactsSelectorBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ProgressBarInfiniteProgress):
                        ProgressBarInfiniteProgress = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ProgressBarInfiniteProgressBackground):
                        ProgressBarInfiniteProgressBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ProgressBarProgress):
                        ProgressBarProgress = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ProgressBarBackground):
                        ProgressBarBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SpinningWheelForeground):
                        SpinningWheelForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // A scrollbar flag followed by the thumb and slider colors. The flag is parsed
                    // on its own and does not change which of the following colors are read.
                    case nameof(UseSystemScrollbar):
                        UseSystemScrollbar = ToBoolean(reader.ReadElementContentAsString());
                        break;
                    case nameof(ScrollbarThumb):
                        ScrollbarThumb = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ScrollbarThumbHover):
                        ScrollbarThumbHover = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SliderThumb):
                        SliderThumb = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SliderBarBackground):
                        SliderBarBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(SliderBar):
                        SliderBar = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TabPageForeColor):
                        TabPageForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(TabPageBackColor):
                        TabPageBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The general and sidebar tab groups, read by their own field objects.
                    // TabPageForeColor and TabPageBackColor just above are plain colors on this
                    // class, not part of either group.
                    case nameof(TabColors):
                        _tabColors.ReadXml(reader);
                        break;
                    case nameof(SidebarTabColors):
                        _sidebarTabColors.ReadXml(reader);
                        break;
                    case nameof(AccountWizardBoxHeaderCollapsed):
                        AccountWizardBoxHeaderCollapsed = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWizardBoxHeaderExpanded):
                        AccountWizardBoxHeaderExpanded = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWizardBoxBorderCollapsed):
                        AccountWizardBoxBorderCollapsed = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWizardBoxBorderExpanded):
                        AccountWizardBoxBorderExpanded = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWizardBoxBackground):
                        AccountWizardBoxBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(AccountWizardBoxHeaderIconColor):
                        AccountWizardBoxHeaderIconColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The spacing is an integer stored as given. For example, "10" gives 10, and
                    // this method does not clamp it or require it to be positive.
                    case nameof(AccountWizardBoxSpacing):
                        AccountWizardBoxSpacing = reader.ReadElementContentAsInt();
                        break;
                    case nameof(PopupBackground):
                        PopupBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(PopupText):
                        PopupText = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // A general corner radius, read as an integer. It is a separate member from
                    // the more specific radii read elsewhere in this switch.
                    case nameof(RoundedCornersRadius):
                        RoundedCornersRadius = reader.ReadElementContentAsInt();
                        break;
                    // Six grouped sets in a row: tool strip, sidebar selector button, button,
                    // highlighted button, option selector button and menu. Each reads from the
                    // reader handed to it while it is on its own start tag.
                    case nameof(ToolStripColors):
                        _toolStripColors.ReadXml(reader);
                        break;
                    case nameof(SidebarSelectorButtonColors):
                        _sidebarSelectorButtonColors.ReadXml(reader);
                        break;
                    case nameof(ButtonColors):
                        _buttonColors.ReadXml(reader);
                        break;
                    case nameof(HighlightedButtonColors):
                        _highlightedButtonColors.ReadXml(reader);
                        break;
                    case nameof(OptionSelectorButtonColors):
                        _optionSelectorButtonColors.ReadXml(reader);
                        break;
                    case nameof(MenuColors):
                        _menuColors.ReadXml(reader);
                        break;
                    // The chat colors begin here. Mention, reaction and their "Me" variants are
                    // separate foreground and background members, so a file must name each one it
                    // changes.
                    case nameof(HighlightColor):
                        HighlightColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMentionForeColor):
                        ChatMentionForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMentionBackColor):
                        ChatMentionBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMentionMeForeColor):
                        ChatMentionMeForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMentionMeBackColor):
                        ChatMentionMeBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatReactionForeColor):
                        ChatReactionForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatReactionBackColor):
                        ChatReactionBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatReactionMeForeColor):
                        ChatReactionMeForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatReactionMeBackColor):
                        ChatReactionMeBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatThreadReplyForeColor):
                        ChatThreadReplyForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatAddMemberIconColor):
                        ChatAddMemberIconColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatNewMessageSeparatorColor):
                        ChatNewMessageSeparatorColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatSelectedMessageBackColor):
                        ChatSelectedMessageBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatSelectedMessageForeColor):
                        ChatSelectedMessageForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatStarredMessageBackColor):
                        ChatStarredMessageBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatDateSeparatorLine):
                        ChatDateSeparatorLine = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMessageMenuTooltipBackColor):
                        ChatMessageMenuTooltipBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMessageMenuTooltipForeColor):
                        ChatMessageMenuTooltipForeColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMessageMenuItemHoverBackColor):
                        ChatMessageMenuItemHoverBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The send button radius is an integer among the chat colors. It uses the
                    // integer reader, so "12" gives 12, and a color-like value here, such as
                    // "#FFFFFF", throws.
                    case nameof(ChatMessageSendButtonCornerRadius):
                        ChatMessageSendButtonCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(ChatThreadBoxBackColor):
                        ChatThreadBoxBackColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The thread box radius sits between two of the thread box colors. The radius
                    // takes the integer route, and the colors around it take the trimmed color
                    // route.
                    case nameof(ChatThreadBoxCornerRadius):
                        ChatThreadBoxCornerRadius = reader.ReadElementContentAsInt();
                        break;
                    case nameof(ChatThreadBoxBorderColor):
                        ChatThreadBoxBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMessageMenuBorderColor):
                        ChatMessageMenuBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMessageMenuBackground):
                        ChatMessageMenuBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatMessageMenuForeground):
                        ChatMessageMenuForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatDateSeparatorBackground):
                        ChatDateSeparatorBackground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ChatDateSeparatorForeground):
                        ChatDateSeparatorForeground = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The conversation summary border, subject and error colors are plain colors.
                    // Each keeps its previous value when its element is missing.
                    case nameof(ConversationSummaryBorderColor):
                        ConversationSummaryBorderColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ConversationSummarySubjectColor):
                        ConversationSummarySubjectColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    case nameof(ConversationSummaryErrorColor):
                        ConversationSummaryErrorColor = CommonPaintUtils.ColorFromHtml(reader.ReadElementContentAsString().Trim());
                        break;
                    // The last grouped set is handed the reader like all the others. The loop then
                    // continues with whatever node that object's reader leaves next.
                    case nameof(SummarizeButtonColors):
                        _summarizeButtonColors.ReadXml(reader);
                        break;
                    // Any element name without a case is ignored, including misspellings and names
                    // that differ only by letter case. The reader stays on that element's start
                    // tag, so the next Read steps into its children. Those children are matched by
                    // name too, as long as they are still deeper than the theme element.
                    default:
                        break;
                }
            }
        }
    }
}
