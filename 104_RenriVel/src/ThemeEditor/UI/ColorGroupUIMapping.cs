/*
 * Pairs a theme color group with the display name and preview visualizer the editor shows for it.
 * A single static dictionary, built once when the class is first used, maps each group's full path
 * string to a resource string and a visualizer instance (or null). GetMapping looks up the group's
 * FullPath in that dictionary and wraps the hit in a new immutable ColorGroupUIMapping that also
 * carries the group itself. No other state is kept, and instances have no behavior beyond exposing
 * the three values handed to the constructor.
 */
using System;
using System.Collections.Generic;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Resources;
using RenriVel.ThemeEditor.UI.Visualizers;
using RenriVel.ThemeEditor.UI.Visualizers.ControlVisualizers;

namespace RenriVel.ThemeEditor.UI
{
    /// <summary>
    /// Immutable result of a lookup: GetMapping fills all three properties from the dictionary hit,
    /// and nothing changes them afterwards.
    /// </summary>
    public class ColorGroupUIMapping
    {
        /// <summary>
        /// The group passed to GetMapping, kept by reference so callers get back the same object
        /// they looked up rather than one rebuilt from the path.
        /// </summary>
        public ColorGroup ColorGroup { get; }
        /// <summary>
        /// Taken from the ColorGroups resources. Several paths share one name (Buttons, Datagrid,
        /// Calendar, InformationBar, Treeview, Cards and Forms each appear more than once), so this
        /// text alone cannot tell groups apart; use ColorGroup for that.
        /// </summary>
        public string LocalizedName { get; }
        /// <summary>
        /// May be null: entries such as ElementaryControls, ElementaryButtons,
        /// ElementaryButtonsToolStrip, SpecialControls, SpecialCalendar, SpecialContacts and Forms
        /// are registered with no visualizer, so callers must check before using it.
        /// </summary>
        public IThemeVisualizer Visualizer { get; }

        /// <summary>
        /// Stores its arguments as given, with no null checks; GetMapping is the path the shown
        /// code uses to build these.
        /// </summary>
        public ColorGroupUIMapping(ColorGroup colorGroup, string localizedName, IThemeVisualizer visualizer)
        {
            // Assigned before the other two only by source order; the three assignments are
            // independent of each other.
            ColorGroup = colorGroup;
            // Whatever string the dictionary held for the matched path, possibly a shared resource
            // name as described on LocalizedName.
            LocalizedName = localizedName;
            // The same instance that sits in the static dictionary, not a fresh one, so every
            // mapping returned for a given path shares one visualizer object.
            Visualizer = visualizer;
        }

        /// <summary>
        /// Keyed by full path strings with the default case-sensitive ordinal comparer, so a group
        /// matches only when its FullPath equals one of these keys exactly. The collection
        /// initializer calls Add for each entry, so adding a second entry with an already used key
        /// throws while the static field is initialized and makes the whole type unusable. Each
        /// visualizer is constructed once here; entries for different paths get distinct instances
        /// even when built the same way (both FolderHeader entries use separate
        /// FolderHeaderVisualizer objects), while one path always hands out its single instance.
        /// Variants are picked by constructor arguments: the two TextBoxVisualizer entries differ
        /// only by WithPlaceholder versus Normal, and several sidebar paths reuse SidebarVisualizer
        /// with the Contact kind. The global group is keyed by ColorGroup.Global.FullPath rather
        /// than a ColorGroupType constant.
        /// </summary>
        private static readonly Dictionary<string, Tuple<string, IThemeVisualizer>> mappingDict = new Dictionary<string, Tuple<string, IThemeVisualizer>>
        {
            {ColorGroupType.ElementaryControls, new Tuple<string, IThemeVisualizer>(ColorGroups.ElementaryControls, null) },
            {ColorGroupType.ElementaryGeneral, new Tuple<string, IThemeVisualizer>(ColorGroups.General, new TextBoxVisualizer(TextBoxVisualizer.TextBoxType.WithPlaceholder)) },
            {ColorGroupType.ElementaryButtons, new Tuple<string, IThemeVisualizer>(ColorGroups.Buttons, null) },
            {ColorGroupType.ElementaryButtonsToolStrip, new Tuple<string, IThemeVisualizer>(ColorGroups.Toolstrip, null) },
            {ColorGroupType.ElementaryButtonsToolStripButtons, new Tuple<string, IThemeVisualizer>(ColorGroups.Buttons, new ToolStripButtonVisualizer(ButtonVisualizer.ButtonStyle.Normal)) },
            {ColorGroupType.ElementaryButtonsToolStripButtonsHighlight, new Tuple<string, IThemeVisualizer>(ColorGroups.HighlightedButtons, new ToolStripButtonVisualizer(ButtonVisualizer.ButtonStyle.Highlighted)) },
            {ColorGroupType.ElementaryButtonsToolStripButtonsUnderline, new Tuple<string, IThemeVisualizer>(ColorGroups.UnderlinedButtons, new ToolStripButtonVisualizer(ButtonVisualizer.ButtonStyle.Underline)) },
            {ColorGroupType.ElementaryButtonsToolStripSeparator, new Tuple<string, IThemeVisualizer>(ColorGroups.Separator, new ToolStripSeparatorVisualizer()) },
            {ColorGroupType.ElementaryButtonsGeneralButtons, new Tuple<string, IThemeVisualizer>(ColorGroups.Buttons, new ButtonVisualizer(ButtonVisualizer.ButtonStyle.Normal)) },
            {ColorGroupType.ElementaryButtonsGeneralButtonsHighlight, new Tuple<string, IThemeVisualizer>(ColorGroups.HighlightedButtons, new ButtonVisualizer(ButtonVisualizer.ButtonStyle.Highlighted)) },
            {ColorGroupType.ElementaryButtonsGeneralButtonsSummarize, new Tuple<string, IThemeVisualizer>(ColorGroups.SummarizeButton, new SummarizeButtonVisualizer()) },
            {ColorGroupType.ElementaryDatagrid, new Tuple<string, IThemeVisualizer>(ColorGroups.Datagrid, new DataGridVisualizer(DataGridVisualizer.DataGridStyle.General)) },
            {ColorGroupType.ElementaryProgressbar, new Tuple<string, IThemeVisualizer>(ColorGroups.Progressbar, new ProgressBarVisualizer()) },
            {ColorGroupType.ElementarySpinningWheel, new Tuple<string, IThemeVisualizer>(ColorGroups.SpinningWheel, new SpinningWheelVisualizer()) },
            {ColorGroupType.ElementaryScrollbar, new Tuple<string, IThemeVisualizer>(ColorGroups.Scrollbar, new ScrollbarVisualizer()) },
            {ColorGroupType.ElementaryTabControl, new Tuple<string, IThemeVisualizer>(ColorGroups.TabControl, new TabControlVisualizer()) },
            {ColorGroupType.ElementaryGroupbox, new Tuple<string, IThemeVisualizer>(ColorGroups.Groupbox, new GroupboxVisualizer()) },
            {ColorGroupType.ElementaryLabel, new Tuple<string, IThemeVisualizer>(ColorGroups.Label, new LabelVisualizer()) },
            {ColorGroupType.ElementaryLink, new Tuple<string, IThemeVisualizer>(ColorGroups.Link, new LinkVisualizer()) },
            {ColorGroupType.ElementaryRadiobutton, new Tuple<string, IThemeVisualizer>(ColorGroups.Radiobutton, new RadioButtonVisualizer()) },
            {ColorGroupType.ElementaryCheckbox, new Tuple<string, IThemeVisualizer>(ColorGroups.CheckBox, new CheckBoxVisualizer()) },
            {ColorGroupType.ElementaryToggle, new Tuple<string, IThemeVisualizer>(ColorGroups.Toggle, new ToggleVisualizer()) },
            {ColorGroupType.ElementaryTextbox, new Tuple<string, IThemeVisualizer>(ColorGroups.Textbox, new TextBoxVisualizer(TextBoxVisualizer.TextBoxType.Normal)) },
            {ColorGroupType.ElementaryDateTimePickerCalendar, new Tuple<string, IThemeVisualizer>(ColorGroups.DateTimePickerCalendar, new MonthCalendarVisualizer()) },
            {ColorGroupType.ElementaryTreeview, new Tuple<string, IThemeVisualizer>(ColorGroups.Treeview, new TreeViewVisualizer(TreeViewVisualizer.TreeViewStyle.General)) },
            {ColorGroupType.SpecialControls, new Tuple<string, IThemeVisualizer>(ColorGroups.SpecialControls, null) },
            {ColorGroupType.SpecialSidebar, new Tuple<string, IThemeVisualizer>(ColorGroups.Sidebar, new SidebarVisualizer(SidebarVisualizer.SidebarBoxKind.Contact)) },
            {ColorGroupType.SpecialSidebarBox, new Tuple<string, IThemeVisualizer>(ColorGroups.SidebarBox, new SidebarVisualizer(SidebarVisualizer.SidebarBoxKind.Contact)) },
            {ColorGroupType.SpecialSidebarCalendar, new Tuple<string, IThemeVisualizer>(ColorGroups.Calendar, new SidebarVisualizer(SidebarVisualizer.SidebarBoxKind.Calendar)) },
            {ColorGroupType.SpecialSidebarDatagrid, new Tuple<string, IThemeVisualizer>(ColorGroups.Datagrid, new SidebarVisualizer(SidebarVisualizer.SidebarBoxKind.Agenda)) },
            {ColorGroupType.SpecialSidebarSelector, new Tuple<string, IThemeVisualizer>(ColorGroups.SidebarSelector, new SidebarVisualizer(SidebarVisualizer.SidebarBoxKind.Contact)) },
            {ColorGroupType.SpecialSidebarTabs, new Tuple<string, IThemeVisualizer>(ColorGroups.SidebarTabs, new SidebarVisualizer(SidebarVisualizer.SidebarBoxKind.Contact)) },
            {ColorGroupType.SpecialMessages, new Tuple<string, IThemeVisualizer>(ColorGroups.Messages, new MessageVisualizer()) },
            {ColorGroupType.SpecialCalendar, new Tuple<string, IThemeVisualizer>(ColorGroups.Calendar, null) },
            {ColorGroupType.SpecialCalendarCalendar, new Tuple<string, IThemeVisualizer>(ColorGroups.Calendar, new CalendarVisualizer()) },
            {ColorGroupType.SpecialCalendarTasks, new Tuple<string, IThemeVisualizer>(ColorGroups.CalendarTasks, new CalendarTasksVisualizer()) },
            {ColorGroupType.SpecialDateSelector, new Tuple<string, IThemeVisualizer>(ColorGroups.DateSelector, new DateSelectorVisualizer()) },
            {ColorGroupType.SpecialContacts, new Tuple<string, IThemeVisualizer>(ColorGroups.Contacts, null) },
            {ColorGroupType.SpecialContactsSelector, new Tuple<string, IThemeVisualizer>(ColorGroups.LetterSelector, new LetterSelectorVisualizer()) },
            {ColorGroupType.SpecialContactsBusinessCards, new Tuple<string, IThemeVisualizer>(ColorGroups.BusinessCards, new BusinessCardsVisualizer()) },
            {ColorGroupType.SpecialAttachments, new Tuple<string, IThemeVisualizer>(ColorGroups.Attachments, new AttachmentsVisualizer()) },
            {ColorGroupType.SpecialAttachmentCards, new Tuple<string, IThemeVisualizer>(ColorGroups.AttachmentCards, new AttachmentCardsVisualizer()) },
            {ColorGroupType.SpecialCategories, new Tuple<string, IThemeVisualizer>(ColorGroups.Categories, new CategoryVisualizer()) },
            {ColorGroupType.SpecialWidgets, new Tuple<string, IThemeVisualizer>(ColorGroups.Widgets, new WidgetsVisualizer()) },
            {ColorGroupType.SpecialCards, new Tuple<string, IThemeVisualizer>(ColorGroups.Cards, new CardsVisualizer()) },
            {ColorGroupType.SpecialInformationBar, new Tuple<string, IThemeVisualizer>(ColorGroups.InformationBar, new InformationBarVisualizer()) },
            {ColorGroupType.SpecialPopupAnimation, new Tuple<string, IThemeVisualizer>(ColorGroups.PopupAnimation, new PopupAnimationVisualizer()) },
            {ColorGroupType.SpecialSlider, new Tuple<string, IThemeVisualizer>(ColorGroups.Slider, new SliderVisualizer()) },
            {ColorGroupType.Forms, new Tuple<string, IThemeVisualizer>(ColorGroups.Forms, null) },
            {ColorGroupType.FormsGeneral, new Tuple<string, IThemeVisualizer>(ColorGroups.Forms, new FormGeneralVisualizer()) },
            {ColorGroupType.FormsMain, new Tuple<string, IThemeVisualizer>(ColorGroups.MainForm, new MainFormVisualizer()) },
            {ColorGroupType.FormsMainDatagrid, new Tuple<string, IThemeVisualizer>(ColorGroups.Datagrid, new DataGridVisualizer(DataGridVisualizer.DataGridStyle.MainForm)) },
            {ColorGroupType.FormsMainInformationBar, new Tuple<string, IThemeVisualizer>(ColorGroups.InformationBar, new MainFormInformationBarVisualizer()) },
            {ColorGroupType.FormsMainMessageList, new Tuple<string, IThemeVisualizer>(ColorGroups.MessageList, new MessageListVisualizer()) },
            {ColorGroupType.FormsMainSearch, new Tuple<string, IThemeVisualizer>(ColorGroups.Search, new SearchVisualizer()) },
            {ColorGroupType.FormsMainFolderHeader, new Tuple<string, IThemeVisualizer>(ColorGroups.FolderHeader, new FolderHeaderVisualizer()) },
            {ColorGroupType.FormsMainFolderHeaderButtons, new Tuple<string, IThemeVisualizer>(ColorGroups.Buttons, new FolderHeaderVisualizer()) },
            {ColorGroupType.FormsMainTreeview, new Tuple<string, IThemeVisualizer>(ColorGroups.Treeview, new FoldersVisualizer()) },
            {ColorGroupType.FormsMail, new Tuple<string, IThemeVisualizer>(ColorGroups.MailForm, new MailFormVisualizer()) },
            {ColorGroupType.FormsMailContextualReplies, new Tuple<string, IThemeVisualizer>(ColorGroups.ContextualReplies, new ContextualRepliesVisualizer()) },
            {ColorGroupType.FormsSendMail, new Tuple<string, IThemeVisualizer>(ColorGroups.SendMailForm, new SendMailFormVisualizer()) },
            {ColorGroupType.WizardHeader, new Tuple<string, IThemeVisualizer>(ColorGroups.WizardHeader, new WizardVisualizer()) },
            {ColorGroupType.AccountWizardCards, new Tuple<string, IThemeVisualizer>(ColorGroups.Cards, new AccountWizardVisualizer(AccountWizardVisualizer.WizardKind.Cards)) },
            {ColorGroupType.AccountWizard, new Tuple<string, IThemeVisualizer>(ColorGroups.AccountWizard, new AccountWizardVisualizer(AccountWizardVisualizer.WizardKind.Normal)) },
            {ColorGroupType.SpecialContextMenu, new Tuple<string, IThemeVisualizer>(ColorGroups.ContextMenu, new ContextMenuVisualizer()) },
            {ColorGroupType.FormsMenuButton, new Tuple<string, IThemeVisualizer>(ColorGroups.MenuButton, new MenuButtonVisualizer()) },
            {ColorGroupType.FormsMenuCaptionButtons, new Tuple<string, IThemeVisualizer>(ColorGroups.CaptionButtons, new CaptionButtonsVisualizer()) },
            {ColorGroupType.FormsNotifications, new Tuple<string, IThemeVisualizer>(ColorGroups.Notifications, new NotificationVisualizer()) },
            {ColorGroupType.FormsPopups, new Tuple<string, IThemeVisualizer>(ColorGroups.Popups, new PopupVisualizer()) },
            {ColorGroup.Global.FullPath, new Tuple<string, IThemeVisualizer>(ColorGroups.GlobalPreferences, new GlobalPropertiesVisualizer()) },
            {ColorGroupType.SpecialChat, new Tuple<string, IThemeVisualizer>(ColorGroups.Chat, new ChatVisualizer()) },
            {ColorGroupType.SpecialOptionSelector, new Tuple<string, IThemeVisualizer>(ColorGroups.OptionSelector, new OptionSelectorVisualizer()) }
        };

        /// <summary>
        /// Returns a new mapping on every call, so two calls for the same group give separate
        /// objects that compare unequal by reference yet share the same LocalizedName and
        /// Visualizer instance. Returns null when the group's path has no entry, so callers must
        /// handle both a null result and a null Visualizer inside a non-null result. A null group
        /// argument fails on the FullPath access before any lookup happens.
        /// </summary>
        public static ColorGroupUIMapping GetMapping(ColorGroup group)
        {
            // The lookup uses only the path string, so any ColorGroup whose FullPath matches a key
            // gets that entry. For example, a group whose FullPath equals
            // ColorGroupType.ElementaryTextbox finds the tuple holding ColorGroups.Textbox and a
            // TextBoxVisualizer built with TextBoxType.Normal.
            if (!mappingDict.TryGetValue(group.FullPath, out Tuple<string, IThemeVisualizer> item))
                return null;

            // Continuing that example, the result carries the original group, the Textbox resource
            // string as Item1 and the stored TextBoxVisualizer as Item2.
            return new ColorGroupUIMapping(group, item.Item1, item.Item2);
        }
    }
}
