// Plainest working form of the theme editor's resource texts (the first commit has no .resx):
// each text is the English wording its name spells.
namespace RenriVel.ThemeEditor.Resources
{
    /// <summary>
    /// Holds labels for data groups. Each is an expression-bodied property returning a fixed
    /// English literal, so the text is the same for every culture and every call returns the same
    /// interned string.
    /// </summary>
    internal static class DataGroups
    {
        /// <summary>
        /// Members are kept in alphabetical order by name, as in the other classes here.
        /// </summary>
        internal static string Active => "Active";

        internal static string Attachments => "Attachments";

        internal static string Checked => "Checked";

        internal static string Contact => "Contact";

        internal static string Disabled => "Disabled";

        internal static string General => "General";

        internal static string Groups => "Groups";

        internal static string Header => "Header";

        internal static string Hovered => "Hovered";

        internal static string Indeterminate => "Indeterminate";

        /// <summary>
        /// The wording splits the name into words with only the first capitalised, so MonthView
        /// reads "Month view" and WeekView reads "Week view".
        /// </summary>
        internal static string MonthView => "Month view";

        internal static string Navigation => "Navigation";

        internal static string Normal => "Normal";

        internal static string Override => "Override";

        internal static string Pressed => "Pressed";

        internal static string WeekView => "Week view";
    }

    /// <summary>
    /// Holds display names for colour groups. The set does not match the paths in ColorGroupType
    /// one for one: GlobalPreferences and LetterSelector, for example, have no path constant there.
    /// </summary>
    internal static class ColorGroups
    {
        internal static string AccountWizard => "Account wizard";

        internal static string AttachmentCards => "Attachment cards";

        /// <summary>
        /// Has the same text as DataGroups.Attachments but is a separate member, so changing one
        /// leaves the other as it is; General is shared the same way.
        /// </summary>
        internal static string Attachments => "Attachments";

        internal static string BusinessCards => "Business cards";

        internal static string Buttons => "Buttons";

        internal static string Calendar => "Calendar";

        internal static string CalendarTasks => "Calendar tasks";

        internal static string CaptionButtons => "Caption buttons";

        internal static string Cards => "Cards";

        internal static string Categories => "Categories";

        internal static string Chat => "Chat";

        /// <summary>
        /// The spelling of the name and the text differ here. CheckBox, Datagrid, Groupbox and
        /// Textbox read as two words: "Check box", "Data grid", "Group box" and "Text box".
        /// </summary>
        internal static string CheckBox => "Check box";

        internal static string Contacts => "Contacts";

        internal static string ContextMenu => "Context menu";

        internal static string ContextualReplies => "Contextual replies";

        internal static string Datagrid => "Data grid";

        internal static string DateSelector => "Date selector";

        internal static string DateTimePickerCalendar => "Date time picker calendar";

        internal static string ElementaryControls => "Elementary controls";

        internal static string FolderHeader => "Folder header";

        internal static string Forms => "Forms";

        internal static string General => "General";

        internal static string GlobalPreferences => "Global preferences";

        internal static string Groupbox => "Group box";

        /// <summary>
        /// The text is "Highlighted buttons", while ColorGroupType names the matching segment
        /// "/highlight"; UnderlinedButtons and "/underline" follow the same pattern.
        /// </summary>
        internal static string HighlightedButtons => "Highlighted buttons";

        internal static string InformationBar => "Information bar";

        internal static string Label => "Label";

        internal static string LetterSelector => "Letter selector";

        internal static string Link => "Link";

        internal static string MailForm => "Mail form";

        internal static string MainForm => "Main form";

        internal static string MenuButton => "Menu button";

        internal static string MessageList => "Message list";

        internal static string Messages => "Messages";

        internal static string Notifications => "Notifications";

        internal static string OptionSelector => "Option selector";

        internal static string PopupAnimation => "Popup animation";

        internal static string Popups => "Popups";

        internal static string Progressbar => "Progress bar";

        internal static string Radiobutton => "Radio button";

        internal static string Scrollbar => "Scroll bar";

        internal static string Search => "Search";

        internal static string SendMailForm => "Send mail form";

        internal static string Separator => "Separator";

        internal static string Sidebar => "Sidebar";

        internal static string SidebarBox => "Sidebar box";

        internal static string SidebarSelector => "Sidebar selector";

        internal static string SidebarTabs => "Sidebar tabs";

        internal static string Slider => "Slider";

        internal static string SpecialControls => "Special controls";

        internal static string SpinningWheel => "Spinning wheel";

        internal static string SummarizeButton => "Summarize button";

        internal static string TabControl => "Tab control";

        internal static string Textbox => "Text box";

        internal static string Toggle => "Toggle";

        /// <summary>
        /// "Toolstrip" stays one word in the text, unlike "Tree view" just below.
        /// </summary>
        internal static string Toolstrip => "Toolstrip";

        internal static string Treeview => "Tree view";

        internal static string UnderlinedButtons => "Underlined buttons";

        internal static string Widgets => "Widgets";

        internal static string WizardHeader => "Wizard header";
    }

    /// <summary>
    /// Four fixed texts: "Detail" and three numbered items, "Item 1" to "Item 3", each with a space
    /// before the digit.
    /// </summary>
    internal static class DataProviders
    {
        internal static string Detail => "Detail";

        internal static string Item1 => "Item 1";

        internal static string Item2 => "Item 2";

        internal static string Item3 => "Item 3";
    }

    /// <summary>
    /// Ten fixed texts. The contextual-reply texts come as a dark and a light variant plus
    /// suggestions numbered 1 to 3, and the page texts are "Page 1", "Page 2" and "Finish page".
    /// </summary>
    internal static class Visualizers
    {
        internal static string Caption => "Caption";

        internal static string ContextualRepliesDark => "Contextual replies dark";

        internal static string ContextualRepliesLight => "Contextual replies light";

        internal static string ContextualRepliesSuggestion1 => "Contextual replies suggestion 1";

        internal static string ContextualRepliesSuggestion2 => "Contextual replies suggestion 2";

        internal static string ContextualRepliesSuggestion3 => "Contextual replies suggestion 3";

        internal static string FinishPage => "Finish page";

        internal static string Page1 => "Page 1";

        internal static string Page2 => "Page 2";

        internal static string SampleText => "Sample text";
    }
}
