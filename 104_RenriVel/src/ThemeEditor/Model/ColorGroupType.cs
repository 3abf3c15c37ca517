/*
 * Defines the theme editor's colour-group paths as string constants. Each is built from its parent
 * constant plus "/" and one segment, so the tree is spelled out by the references. There are five
 * roots: "elementary", "special", "forms", "wizardheader" and "accountwizard". Since these are
 * const, C# fixes each value at every use. Renaming a segment therefore changes every path below
 * it, while code in other assemblies keeps the old text until it is rebuilt.
 */
namespace RenriVel.ThemeEditor.Model
{
    /// <summary>
    /// The full paths (ColorGroup.FullPath) of the theme editor's colour groups: each group's path is
    /// its parent's path, a slash and its own type.
    /// </summary>
    public static class ColorGroupType
    {
        public const string ElementaryControls = "elementary";
        /// <summary>
        /// Elementary groups sit one level under "elementary", so this one is "elementary/general";
        /// only the buttons branch goes deeper.
        /// </summary>
        public const string ElementaryGeneral = ElementaryControls + "/general";
        public const string ElementaryButtons = ElementaryControls + "/buttons";
        public const string ElementaryButtonsToolStrip = ElementaryButtons + "/toolstrip";
        public const string ElementaryButtonsToolStripButtons = ElementaryButtonsToolStrip + "/buttons";
        /// <summary>
        /// Built through three parents as "elementary/buttons/toolstrip/buttons/highlight". The
        /// segment "buttons" appears twice because both the buttons group and the toolstrip's
        /// button group use it.
        /// </summary>
        public const string ElementaryButtonsToolStripButtonsHighlight = ElementaryButtonsToolStripButtons + "/highlight";
        public const string ElementaryButtonsToolStripButtonsUnderline = ElementaryButtonsToolStripButtons + "/underline";
        public const string ElementaryButtonsToolStripSeparator = ElementaryButtonsToolStrip + "/separator";
        /// <summary>
        /// The name says GeneralButtons but the segment is only "general", giving
        /// "elementary/buttons/general". Its children add "/highlight" and "/summarize".
        /// </summary>
        public const string ElementaryButtonsGeneralButtons = ElementaryButtons + "/general";
        public const string ElementaryButtonsGeneralButtonsHighlight = ElementaryButtonsGeneralButtons + "/highlight";
        public const string ElementaryButtonsGeneralButtonsSummarize = ElementaryButtonsGeneralButtons + "/summarize";
        public const string ElementaryDatagrid = ElementaryControls + "/datagrid";
        public const string ElementaryProgressbar = ElementaryControls + "/progressbar";
        public const string ElementarySpinningWheel = ElementaryControls + "/spinningwheel";
        public const string ElementaryScrollbar = ElementaryControls + "/scrollbar";
        public const string ElementaryTabControl = ElementaryControls + "/tabcontrol";
        public const string ElementaryGroupbox = ElementaryControls + "/groupbox";
        public const string ElementaryLabel = ElementaryControls + "/label";
        public const string ElementaryLink = ElementaryControls + "/link";
        public const string ElementaryRadiobutton = ElementaryControls + "/radiobutton";
        public const string ElementaryCheckbox = ElementaryControls + "/checkbox";
        public const string ElementaryToggle = ElementaryControls + "/toggle";
        public const string ElementaryTextbox = ElementaryControls + "/textbox";
        public const string ElementaryDateTimePickerCalendar = ElementaryControls + "/datetimepickercalendar";
        public const string ElementaryTreeview = ElementaryControls + "/treeview";

        public const string SpecialControls = "special";
        public const string SpecialSidebar = SpecialControls + "/sidebar";
        /// <summary>
        /// Sidebar children nest one level deeper, for example "special/sidebar/box".
        /// </summary>
        public const string SpecialSidebarBox = SpecialSidebar + "/box";
        public const string SpecialSidebarCalendar = SpecialSidebar + "/calendar";
        public const string SpecialSidebarDatagrid = SpecialSidebar + "/datagrid";
        public const string SpecialSidebarSelector = SpecialSidebar + "/selector";
        public const string SpecialSidebarTabs = SpecialSidebar + "/tabs";
        public const string SpecialMessages = SpecialControls + "/messages";
        public const string SpecialCalendar = SpecialControls + "/calendar";
        /// <summary>
        /// The segment repeats, giving "special/calendar/calendar" beside its sibling
        /// "special/calendar/tasks".
        /// </summary>
        public const string SpecialCalendarCalendar = SpecialCalendar + "/calendar";
        public const string SpecialCalendarTasks = SpecialCalendar + "/tasks";
        public const string SpecialDateSelector = SpecialControls + "/dateselector";
        public const string SpecialContacts = SpecialControls + "/contacts";
        public const string SpecialContactsSelector = SpecialContacts + "/selector";
        public const string SpecialContactsBusinessCards = SpecialContacts + "/businesscards";
        public const string SpecialAttachments = SpecialControls + "/attachments";
        /// <summary>
        /// Built on SpecialControls, not SpecialAttachments, so it is "special/attachmentcards", a
        /// sibling of "special/attachments" rather than its child.
        /// </summary>
        public const string SpecialAttachmentCards = SpecialControls + "/attachmentcards";
        public const string SpecialCategories = SpecialControls + "/categories";
        public const string SpecialWidgets = SpecialControls + "/widgets";
        public const string SpecialCards = SpecialControls + "/cards";
        public const string SpecialInformationBar = SpecialControls + "/informationbar";
        public const string SpecialPopupAnimation = SpecialControls + "/popupanimation";
        public const string SpecialSlider = SpecialControls + "/slider";
        public const string SpecialContextMenu = SpecialControls + "/contextmenu";
        public const string SpecialChat = SpecialControls + "/chat";
        public const string SpecialOptionSelector = SpecialControls + "/optionselector";

        public const string Forms = "forms";
        /// <summary>
        /// Ends in "/general" like ElementaryGeneral, but the different root keeps "forms/general"
        /// and "elementary/general" apart.
        /// </summary>
        public const string FormsGeneral = Forms + "/general";
        public const string FormsMain = Forms + "/main";
        /// <summary>
        /// Children of FormsMain give paths such as "forms/main/datagrid". The folder header has
        /// its own "buttons" child one level further down.
        /// </summary>
        public const string FormsMainDatagrid = FormsMain + "/datagrid";
        public const string FormsMainInformationBar = FormsMain + "/informationbar";
        public const string FormsMainMessageList = FormsMain + "/messagelist";
        public const string FormsMainSearch = FormsMain + "/search";
        public const string FormsMainFolderHeader = FormsMain + "/folderheader";
        /// <summary>
        /// Gives "forms/main/folderheader/buttons", the deepest path in the forms branch.
        /// </summary>
        public const string FormsMainFolderHeaderButtons = FormsMainFolderHeader + "/buttons";
        public const string FormsMainTreeview = FormsMain + "/treeview";
        public const string FormsMail = Forms + "/mail";
        public const string FormsMailContextualReplies = FormsMail + "/contextualreplies";
        public const string FormsSendMail = Forms + "/sendmail";
        public const string FormsMenuButton = Forms + "/menubutton";
        /// <summary>
        /// The name adds "Menu", but the path is "forms/captionbuttons" and does not sit under
        /// FormsMenuButton's "forms/menubutton".
        /// </summary>
        public const string FormsMenuCaptionButtons = Forms + "/captionbuttons";
        public const string FormsNotifications = Forms + "/notifications";
        public const string FormsPopups = Forms + "/popups";

        /// <summary>
        /// A root with no children, unlike the other roots.
        /// </summary>
        public const string WizardHeader = "wizardheader";
        public const string AccountWizard = "accountwizard";
        /// <summary>
        /// The only child of the last root, giving "accountwizard/cards".
        /// </summary>
        public const string AccountWizardCards = AccountWizard + "/cards";
    }
}
