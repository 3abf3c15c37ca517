/*
 * Sorts the writable, non-text, non-image public properties of a SerializableColorTheme into named
 * colour groups, so that an editor can list them group by group. Create walks the properties by
 * reflection and takes each one's group from the first matching name prefix in groupsByName. It
 * then either adds the property as a single ThemeProperty or hands it to a mapping from
 * TypeMappingFactory, which can split it into several properties across several groups.
 * AddProperty is the only place that writes into the result. Nothing is cached, so each call
 * reflects over the theme type anew.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using RenriVel.ThemeEditor.Model;
using RenriVel.ThemeEditor.Model.Mapping;

namespace RenriVel.Common.UI.Themes
{
    public static partial class GeneratedThemeGroupMapping
    {
        /// <summary>
        /// The colour group of each theme property, by the start of its name; the first match wins,
        /// so longer names stand before the shorter ones they start with. A property no entry
        /// matches goes to the global group.
        /// </summary>
        private static readonly (string Prefix, string Group)[] groupsByName =
        {
            ("ToolStripColors", ColorGroupType.ElementaryButtonsToolStrip),
            ("HighlightedButtonColors", ColorGroupType.ElementaryButtonsGeneralButtonsHighlight),
            ("SummarizeButtonColors", ColorGroupType.ElementaryButtonsGeneralButtonsSummarize),
            ("ButtonColors", ColorGroupType.ElementaryButtonsGeneralButtons),
            ("PlaceholderText", ColorGroupType.ElementaryGeneral),
            ("FocusedInputControlBorder", ColorGroupType.ElementaryGeneral),
            ("UnfocusedInputControlBorder", ColorGroupType.ElementaryGeneral),
            ("FocusedControlBorder", ColorGroupType.ElementaryGeneral),
            ("DataGrid", ColorGroupType.ElementaryDatagrid),
            ("GroupHeader", ColorGroupType.ElementaryDatagrid),
            ("NoItemsImageTintColor", ColorGroupType.ElementaryDatagrid),
            ("ProgressBar", ColorGroupType.ElementaryProgressbar),
            ("SpinningWheel", ColorGroupType.ElementarySpinningWheel),
            ("Scrollbar", ColorGroupType.ElementaryScrollbar),
            ("UseSystemScrollbar", ColorGroupType.ElementaryScrollbar),
            ("TabColors", ColorGroupType.ElementaryTabControl),
            ("TabPage", ColorGroupType.ElementaryTabControl),
            ("Label", ColorGroupType.ElementaryLabel),
            ("Link", ColorGroupType.ElementaryLink),
            ("RadioButtonColors", ColorGroupType.ElementaryRadiobutton),
            ("CheckBoxColors", ColorGroupType.ElementaryCheckbox),
            ("ToggleColors", ColorGroupType.ElementaryToggle),
            ("TextBox", ColorGroupType.ElementaryTextbox),
            ("DateTimePickerCalendarColors", ColorGroupType.ElementaryDateTimePickerCalendar),
            ("TreeViewColors", ColorGroupType.ElementaryTreeview),
            ("SidebarBox", ColorGroupType.SpecialSidebarBox),
            ("SidebarCalendar", ColorGroupType.SpecialSidebarCalendar),
            ("SidebarDateSelector", ColorGroupType.SpecialSidebarCalendar),
            ("SidebarDataGrid", ColorGroupType.SpecialSidebarDatagrid),
            ("SidebarGrid", ColorGroupType.SpecialSidebarDatagrid),
            ("SidebarSelector", ColorGroupType.SpecialSidebarSelector),
            ("SidebarTab", ColorGroupType.SpecialSidebarTabs),
            ("Sidebar", ColorGroupType.SpecialSidebar),
            ("MessagesMultiline", ColorGroupType.FormsMainMessageList),
            ("Messages", ColorGroupType.FormsMainMessageList),
            ("MessageDetail", ColorGroupType.SpecialMessages),
            ("MessagePanel", ColorGroupType.SpecialMessages),
            ("MailHeader", ColorGroupType.SpecialMessages),
            ("MailSubject", ColorGroupType.SpecialMessages),
            ("MailBackground", ColorGroupType.SpecialMessages),
            ("MailForeground", ColorGroupType.SpecialMessages),
            ("MailLink", ColorGroupType.SpecialMessages),
            ("AntiphishingBar", ColorGroupType.SpecialMessages),
            ("ConversationSummary", ColorGroupType.SpecialMessages),
            ("CalendarTasks", ColorGroupType.SpecialCalendarTasks),
            ("CalendarColors", ColorGroupType.SpecialCalendarCalendar),
            ("DateSelector", ColorGroupType.SpecialDateSelector),
            ("UseRoundedCornersForDateSelector", ColorGroupType.SpecialDateSelector),
            ("ContactsSelector", ColorGroupType.SpecialContactsSelector),
            ("BusinessCardsColors", ColorGroupType.SpecialContactsBusinessCards),
            ("AttachmentCardsColors", ColorGroupType.SpecialAttachmentCards),
            ("Attachment", ColorGroupType.SpecialAttachments),
            ("Category", ColorGroupType.SpecialCategories),
            ("Widget", ColorGroupType.SpecialWidgets),
            ("WizardCardsColors", ColorGroupType.AccountWizardCards),
            ("CardsColors", ColorGroupType.SpecialCards),
            ("InformationBar", ColorGroupType.SpecialInformationBar),
            ("PopupForm", ColorGroupType.FormsPopups),
            ("Popup", ColorGroupType.SpecialPopupAnimation),
            ("Slider", ColorGroupType.SpecialSlider),
            ("MenuColors", ColorGroupType.SpecialContextMenu),
            ("Chat", ColorGroupType.SpecialChat),
            ("AIChat", ColorGroupType.SpecialChat),
            ("OptionSelector", ColorGroupType.SpecialOptionSelector),
            ("FormCaptionButton", ColorGroupType.FormsMenuCaptionButtons),
            ("Form", ColorGroupType.FormsGeneral),
            ("MainFormDataGrid", ColorGroupType.FormsMainDatagrid),
            ("MainFormGridFolderHeaderButtonColors", ColorGroupType.FormsMainFolderHeaderButtons),
            ("MainFormGridFolderHeader", ColorGroupType.FormsMainFolderHeader),
            ("MainFormGrid", ColorGroupType.FormsMainDatagrid),
            ("MainFormInformationBar", ColorGroupType.FormsMainInformationBar),
            ("MainFormTreeView", ColorGroupType.FormsMainTreeview),
            ("UnreadCount", ColorGroupType.FormsMainTreeview),
            ("RecentCount", ColorGroupType.FormsMainTreeview),
            ("RecentDot", ColorGroupType.FormsMainTreeview),
            ("AccountWarning", ColorGroupType.FormsMainTreeview),
            ("SearchBox", ColorGroupType.FormsMainSearch),
            ("MainForm", ColorGroupType.FormsMain),
            ("ShowMainForm", ColorGroupType.FormsMain),
            ("BorderLine", ColorGroupType.FormsMain),
            ("DarkLine", ColorGroupType.FormsMain),
            ("LightLine", ColorGroupType.FormsMain),
            ("ReadMailForm", ColorGroupType.FormsMail),
            ("ContextualReplies", ColorGroupType.FormsMailContextualReplies),
            ("SendMailForm", ColorGroupType.FormsSendMail),
            ("NotificationWindow", ColorGroupType.FormsNotifications),
            ("WizardHeader", ColorGroupType.WizardHeader),
            ("AccountWizard", ColorGroupType.AccountWizard),
        };

        /// <summary>
        /// Lists the editable properties of the theme under their colour groups (keyed by group
        /// path). A property of a colour set is expanded by its type mapping (a tool strip into its
        /// button groups, a grid or button set into its members); the name, author, screenshot and
        /// renderer are not colours and are left out.
        /// </summary>
        public static Dictionary<string, List<ThemeProperty>> Create(SerializableColorTheme theme)
        {
            // Keyed by group path. A key exists only after AddProperty has put at least one
            // property under it, so no list in the result is ever empty.
            var propertyToGroups = new Dictionary<string, List<ThemeProperty>>();

            // The properties come from the declared type, not from the runtime type of theme, so
            // members added only in a subclass are not listed. .NET reflection does not promise
            // declaration order, so do not rely on the order inside each list.
            foreach (var property in typeof(SerializableColorTheme).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = property.PropertyType;
                // Only settable properties go on. Strings and any type assignable to Image, Bitmap
                // included, are dropped before any group or mapping is looked up.
                if (!property.CanWrite || type == typeof(string) || typeof(Image).IsAssignableFrom(type))
                    continue;

                // When no prefix matches, FirstOrDefault over the tuple array yields (null, null),
                // so Group is null and the global group path is used. Matching is ordinal and
                // case-sensitive. Example: a property named SidebarTabBackground fails SidebarBox,
                // SidebarCalendar, SidebarDateSelector, SidebarDataGrid, SidebarGrid and
                // SidebarSelector. It then matches SidebarTab before the shorter Sidebar is
                // reached, so it lands in SpecialSidebarTabs.
                string group = groupsByName.FirstOrDefault(g => property.Name.StartsWith(g.Prefix, StringComparison.Ordinal)).Group
                    ?? ColorGroup.Global.FullPath;

                IMapping mapping = TypeMappingFactory.GetMapping(property);
                // With no registered mapping, any type outside simpleTypes falls back to a
                // ComposedMapping. As a result only simple types reach the null branch below.
                if (mapping == null && !TypeMappingFactory.simpleTypes.Contains(type))
                    mapping = new ComposedMapping();

                // A simple type becomes one ThemeProperty bound to this theme, filed under the
                // prefix-derived group.
                if (mapping == null)
                {
                    AddProperty(propertyToGroups, group, new ThemeProperty(property, theme));
                    continue;
                }

                // The prefix-derived group is passed in, but the keys that Map returns decide
                // where each item lands. One property can therefore spread over several groups, or
                // over none of the one passed.
                var mapped = mapping.Map(property, theme, group);
                // A null result drops the property entirely; nothing is added for it.
                if (mapped == null)
                    continue;

                // Items are added in the order the mapping yields them. A key seen for the first
                // time gets its list from AddProperty.
                foreach (var pair in mapped)
                {
                    foreach (var item in pair.Value)
                        AddProperty(propertyToGroups, pair.Key, item);
                }
            }

            // Each call builds a new dictionary, so changes the caller makes to it do not carry
            // into later calls.
            return propertyToGroups;
        }

        /// <summary>
        /// Get-or-create append. It looks the group up once, creates and stores a list only on a
        /// miss, then adds. Entries for the same group share one list, and repeated properties are
        /// kept side by side, not merged.
        /// </summary>
        private static void AddProperty(Dictionary<string, List<ThemeProperty>> propertyToGroups, string group, ThemeProperty property)
        {
            if (!propertyToGroups.TryGetValue(group, out var list))
            {
                list = new List<ThemeProperty>();
                propertyToGroups[group] = list;
            }
            list.Add(property);
        }
    }
}
