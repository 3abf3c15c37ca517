/*
 * Declares the state of formMain, a borderless main window with a toolbar that also implements
 * IToolStripEditable. The fields fall into groups: startup and activation state, sidebar and view
 * bookkeeping, the menu and toolbar items for each command area, the per-item-type toolbar
 * loaders, the folder-select and view event handlers, the in-app notification pieces, and the
 * search filter. Nearly every field is private, so only formMain's own code reads or writes it.
 * The exceptions are rightSpine, menuItem_DataAccounts, menuItem_Profiles and the read-only
 * ActiveFilterQuery property, which other code in the same assembly can reach.
 */
using RenriVel.UI.Controls;
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Windows.Forms;

using RenriVel.Common.UI.Controls;
using RenriVel.Common.UI.Controls.Animation;
using RenriVel.Logging;
using RenriVel.Settings;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.UI.Controls.LeftSpine;
using RenriVel.UI.Controls.MainViewControls;
using RenriVel.UI.Controls.RightSpine;
using RenriVel.UI.Controls.ToolStripButtons;
using RenriVel.UI.Forms;
using RenriVel.UI.Operations;
using RenriVel.UI.Rules;
using RenriVel.UI.Schedule;
using RenriVel.UI.BalloonDetail;
using RenriVel.UI.Controls.Folders;
using RenriVel.UI.InAppNotifications;
using RenriVel.UI.Tasks;

namespace RenriVel.UI.Forms
{
    [AppContextForm]
    public partial class formMain : BorderlessBaseFormWithToolbar, IToolStripEditable
    {
        /// <summary>
        /// Fully qualified ProfilesHeaderPicker reference. It has no initializer, so it holds null
        /// until the form assigns it, and any use that can run before then must check for null.
        /// </summary>
        private RenriVel.UI.Controls.Profiles.ProfilesHeaderPicker profilesHeaderPicker;
        
        // do not subscribe to change events
        // before this flag is set to true
        private bool guiInitialized;

        /// <summary>
        /// Holds the form's GUITrayIconAdapter. It has no initializer, so it is null until set, and
        /// every reader has to allow for that.
        /// </summary>
        private GUITrayIconAdapter guiTrayAdapter;

        /// <summary>
        /// Declared with a nullable annotation, so under nullable analysis each dereference needs a
        /// null check or the compiler warns. Null here means no MicrosoftStoreLicenseSource is
        /// held.
        /// </summary>
        private RenriVel.Licensing.MicrosoftStore.MicrosoftStoreLicenseSource? microsoftStoreLicenseSourceWithUpdateHandler;

        /// <summary>
        /// To prevent the animated window flicker.
        /// </summary>
        private readonly RotationAnimator animator = new RotationAnimator(800);

        /// <summary>
        /// An int field with no initializer, so it starts at 0. To any reader, a stored 0 looks the
        /// same as a value that was never set.
        /// </summary>
        private int settingSplitterPosition;
        /// <summary>
        /// This bool and the five flags below it start false as field defaults. They are plain
        /// fields with no locking or volatile marking, so reads and writes from other threads get
        /// no ordering guarantee.
        /// </summary>
        private bool splitterMouseDown;
        private bool headerColorMismatch;
        private bool wasMinimized;
        private bool closingFromFileExitMenu;
        private bool callActivatedOnRestore;
        private bool settingSelectedFolder;
        /// <summary>
        /// activatedItemType and activatedItemView are kept as a pair, and startupItemType
        /// separately. With no initializer, each holds its type's default value until assigned.
        /// </summary>
        private DisplayItemType activatedItemType;
        private DisplayItemView activatedItemView;
        private DisplayItemType startupItemType;
        /// <summary>
        /// The startup target is kept as a Folder object plus two path strings. The strings start
        /// null, not empty, so a string.IsNullOrEmpty check covers both the unset case and the
        /// blank case.
        /// </summary>
        private RenriVel.Storage.Application.Folder startupFolder;
        private string startupFolderPath;
        private string startupChatFolderPath;
        /// <summary>
        /// A MethodInvoker is a delegate with no parameters and no return value. This one is null
        /// until assigned, and invoking a null delegate throws NullReferenceException, so calls
        /// need a guard such as ?.Invoke().
        /// </summary>
        private System.Windows.Forms.MethodInvoker afterSearchActivated;
        /// <summary>
        /// Typed as the IViewProvider interface, so it can hold any view provider.
        /// currentlySelectedFolder below accepts only a concrete Folder, so moving a value from
        /// this field to that one needs a type check first.
        /// </summary>
        private RenriVel.Storage.Application.IViewProvider lastFilteredFolder;
        private RenriVel.Storage.Application.Folder currentlySelectedFolder;
        /// <summary>
        /// Another bool that starts false. It is separate from the flags above, so setting it has
        /// no effect on them.
        /// </summary>
        private bool settingTreeViewPreferredNodeHeight;
        /// <summary>How the main window's views are built: the default modifiers.</summary>
        private readonly ViewModifiers viewModifiers = ViewModifiers.Default;
        /// <summary>
        /// Readonly with no initializer, so C# allows it to be assigned only in a formMain
        /// constructor. If no constructor assigns it, it stays null for the form's lifetime. The
        /// reference cannot be swapped after construction, but the MarkButtonCategoriesHelper it
        /// points to can still change internally.
        /// </summary>
        private readonly RenriVel.UI.Categories.MarkButtonCategoriesHelper categoriesMenuPart;
        /// <summary>
        /// A const string is implicitly static and fixed at compile time. Its value is copied into
        /// every place that uses it, so a change only reaches code that is recompiled.
        /// </summary>
        private const string PanelNotes = "panelNotes";

        #region Sidebar management

        /// <summary>
        /// Declared nullable, so null means no LeftSpineSidebarBox is recorded. Code that reads it
        /// must handle that case before touching the box.
        /// </summary>
        private RenriVel.UI.Controls.ControlSidebar.LeftSpineSidebarBox? expandedLeftBox;
        /// <summary>
        /// activeViewControl is typed as the IMainViewControl interface, so it can hold any control
        /// implementing it. activeControlFolders holds a ControlFoldersBase or a subclass. Both are
        /// declared nullable and may be null.
        /// </summary>
        private RenriVel.UI.Controls.MainViewControls.IMainViewControl? activeViewControl;
        private RenriVel.UI.Controls.Folders.ControlFoldersBase? activeControlFolders;
        /// <summary>
        /// Readonly and not initialized here, so the dictionary must be created in a constructor.
        /// Its entries can still be added or removed afterwards. As a Dictionary it holds at most
        /// one SidebarBoxInfo per DisplayItemType: Add with an existing key throws
        /// ArgumentException, and the indexer throws KeyNotFoundException for an absent key, so
        /// lookups that may miss should use TryGetValue.
        /// </summary>
        private readonly Dictionary<DisplayItemType, RenriVel.UI.Controls.ControlSidebar.SidebarBoxInfo> displayTypeToSidebarInfo;
        /// <summary>
        /// Maps each DisplayItemView to a Tuple whose Item1 is a Type and Item2 a Control instance.
        /// Tuple is immutable, so replacing either part means storing a new tuple under the key.
        /// Dictionary keys are unique, so each view has at most one entry.
        /// </summary>
        private readonly Dictionary<DisplayItemView, Tuple<Type, Control>> displayItemViewToControl;
        /// <summary>
        /// The type is written as UI.Schedule.Invitations rather than fully qualified. Inside
        /// namespace RenriVel.UI.Forms, the compiler searches the enclosing namespaces outward for
        /// UI, which reaches RenriVel.UI.Schedule through RenriVel.
        /// </summary>
        private UI.Schedule.Invitations invitations;
        #endregion

        /// <summary>
        /// Starts false. The name suggests a one-time step, but nothing in this declaration stops
        /// it from being reset.
        /// </summary>
        private bool injectCustomerEmailsDone;

        /// <summary>
        /// The IContainer field conventionally used in WinForms to collect non-visual components
        /// such as the two Timer fields. It is null until assigned.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// A RestoreState.RealPosition instance held by the form. Like the control fields that
        /// follow, it is null until the form creates it.
        /// </summary>
        private RenriVel.RestoreState.RealPosition realPosition1;
        /// <summary>
        /// Left-hand spine control of the window. It is referenced here by its full namespace even
        /// though that namespace is also imported above.
        /// </summary>
        private RenriVel.UI.Controls.LeftSpine.LeftSpine leftSpine1;
        /// <summary>
        /// controlPanelSwitcher1 is a ControlPanelSwitcher, and panelNoItems is one of its
        /// SwitchPanel pages. labelNoItems is a LabelEx that goes with that page.
        /// </summary>
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.ControlPanelSwitcher controlPanelSwitcher1;
        private RenriVel.Common.UI.Controls.ControlPanelSwitcher.SwitchPanel panelNoItems;
        private RenriVel.Common.UI.Controls.LabelEx labelNoItems;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick through the UI message loop. Its handler can
        /// touch controls directly without Invoke, but it is delayed whenever the UI thread is
        /// busy.
        /// </summary>
        private System.Windows.Forms.Timer timerMidnight;
        /// <summary>
        /// The search header control of the main view. The filter fields near the end of the class
        /// keep the query and target it works with.
        /// </summary>
        private RenriVel.UI.Controls.ControlMainSearchHeader controlSearchHeader;
        /// <summary>
        /// Internal rather than private, so any code in the assembly holding a formMain can reach
        /// this RightSpine directly, not only the form itself.
        /// </summary>
        internal RenriVel.UI.Controls.RightSpine.RightSpine rightSpine;
        /// <summary>
        /// Two SlimSplitter controls sit on either side of panelMain, an AutomationViewPanel.
        /// settingSplitterPosition and splitterMouseDown above are the form's own splitter-related
        /// state.
        /// </summary>
        private RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter splitterLeft;
        private RenriVel.Common.UI.Controls.AutomationViewPanel panelMain;
        private RenriVel.Common.UI.Controls.SplitterEx.SlimSplitter splitterRight;
        /// <summary>
        /// A second WinForms Timer. Like timerMidnight, its Tick runs on the UI thread, and it is
        /// independent of the other timer's interval and enabled state.
        /// </summary>
        private System.Windows.Forms.Timer timerUpdateRequest;
        /// <summary>
        /// The menu button of the toolbar, typed as ControlToolStripButtonMenu rather than the
        /// ControlMainToolStripButton used by most other strip buttons.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu toolStripButton_Menu;
        /// <summary>
        /// Items of the File menu. The ToolStripSeparator fields among them only draw divider
        /// lines; they take no clicks and carry no command.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Open;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_SaveAs;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_SaveAttachments;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Close;
        private System.Windows.Forms.ToolStripSeparator menuItem_File_Splitter;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Import;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Export;
        private System.Windows.Forms.ToolStripSeparator menuItem_File_Splitter2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Print;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Backup;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Restore;
        private System.Windows.Forms.ToolStripSeparator menuItem_File_Splitter4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_WorkOffline;
        private System.Windows.Forms.ToolStripSeparator menuItem_File_Splitter3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_File_Exit;
        /// <summary>
        /// Items of the Edit menu. Declaration order in this class has no effect on menu order,
        /// which comes only from the order items are added to their parent's item collection.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_Undo;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_Redo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_Cut;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_Copy;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_Paste;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_SelectAll;
        private System.Windows.Forms.ToolStripSeparator menuItem_Edit_Splitter;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_Find;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_FindInBody;
        private System.Windows.Forms.ToolStripSeparator menuItem_Edit_Splitter2;
        private System.Windows.Forms.ToolStripSeparator menuItem_Edit_SplitterAfterFindInBody;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Edit_EmptyAllTrash;
        /// <summary>
        /// These fields carry the menuItem_Actions_ prefix even though they are declared among the
        /// Edit items. Only where each is added to a menu decides where it appears.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ChatShowOnlineUsersOnly;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ChatAddContactToRoster;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ChatAuthorizationRequests;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ChatFileTransfers;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ChatContactPairingAssistant;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_CopyToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_QuickMove;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_QuickCopy;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_QuickTag;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_RemoveAllTags;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_QuickAction;
        private System.Windows.Forms.ToolStripSeparator menuItem_Edit_Splitter3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Delete;
        /// <summary>
        /// View menu items. Layout and Sidebar each have three sibling items, and the Conversations
        /// options are declared further down.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Columns;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Layout;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Layout_MessagesOnBottom;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Layout_MessagesOnRight;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Layout_MessagesOff;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Sidebar;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Sidebar_RegularSized;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Sidebar_Minimized;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Sidebar_Hidden;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_ShowDeclined;
        /// <summary>
        /// Items of the Actions menu. Many of its choices also exist as separately declared
        /// toolbar-dropdown items further down, such as the Forward_, Mark_, Junk_, Inbox_, Snooze_
        /// and WatchForReply_ fields.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Forward;
        /// <summary>
        /// Forward1 is a separate ToolStripMenuItemEx next to menuItem_Actions_Forward. The two are
        /// distinct instances with independent text, enabled and checked state.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Forward1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ForwardAsAttachment;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ForwardAsOriginal;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Resend;
        private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_FollowUp;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Pin;
        /// <summary>
        /// Typed as ToolStripCategorize rather than ToolStripMenuItemEx, so code that walks the
        /// Actions items expecting one item type has to allow for this one.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripCategorize menuItem_Actions_Tag;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MarkAsRead;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MarkAsUnread;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MarkAllAsRead;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ToggleRead;
        /// <summary>
        /// Snooze submenu. The same set of choices exists again under the menuItem_Snooze_ fields.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Snooze;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Snooze_LaterToday;
        /// <summary>
        /// These five items are declared as the library's plain ToolStripMenuItem, unlike their
        /// ToolStripMenuItemEx siblings LaterToday and PickDateAndTime. Code that treats the whole
        /// submenu alike can rely only on members the two types share.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Snooze_Tomorrow;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Snooze_LaterThisWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Snooze_ThisWeekend;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Snooze_NextWeek;
        private System.Windows.Forms.ToolStripMenuItem menuItem_Actions_Snooze_Unsnooze;
        private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Snooze_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Snooze_PickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Actions_Snooze_Separator2;
        /// <summary>
        /// Watch-for-reply submenu. The NotifyWhenNotReplied group has seven fixed delays, a
        /// pick-date item and a no-notification item, and the same structure is declared again
        /// under the menuItem_WatchForReply_ fields. A WinForms ToolStripItem belongs to only one
        /// owner at a time, so each menu needs its own instances, and a change to one set has to be
        /// repeated in the other.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply;
        private System.Windows.Forms.ToolStripSeparator menuItem_Actions_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_NoNotification;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenReplied;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Actions_WatchForReply_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_WatchForReply_StopWatching;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MarkCompleted;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        /// <summary>
        /// MoveToJunk and MoveToInbox each have three subitems: a plain move and two variants
        /// touching the email or domain blacklist. The same three-way split appears again under the
        /// menuItem_Mark_Junk_, menuItem_Mark_Inbox_, menuItem_Junk_ and menuItem_Inbox_ fields.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToArchive;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToJunk_Move;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToJunk_MoveAndBlacklistEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToJunk_MoveAndBlacklistDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToInbox_Move;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_MoveToInbox_MoveAndRemoveBlacklistedDomain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        /// <summary>
        /// A standalone Actions item set off by separators on both sides.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_DownloadSelected;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Meeting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Task;
        /// <summary>
        /// Typed as RuleFromMessageToolStripItem, a dedicated item class rather than
        /// ToolStripMenuItemEx.
        /// </summary>
        private RenriVel.UI.Rules.RuleFromMessageToolStripItem menuItem_Actions_Rule;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        /// <summary>
        /// Items of the Tools menu. Several of them, such as Operations, Rules, QuickActions, Tags,
        /// Reminders and Accounts, have counterparts without the Tools_ prefix further down, and
        /// those are separate instances.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Operations;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_CommandPalette;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Contacts;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Rules;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_QuickActions;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Tags;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Reminders;
        private System.Windows.Forms.ToolStripSeparator menuItem_Tools_Splitter2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Deduplicator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_NaturalLanguageQuery;
        private System.Windows.Forms.ToolStripSeparator menuItem_Tools_Splitter3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Preferences;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Accounts;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_DataAccounts;
        /// <summary>
        /// Items of the Help menu. More Help items and separators, including the legal, FAQ, forum
        /// and purchase entries, are declared further down.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_Content;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_License;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_MSBuySubscription;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_MSChangeSubscription;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_GetSupport;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_SendFeedback;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_ShareWithFriends;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_OpenLogDirectory;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_Profile;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_DumpHeap;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_About;
        /// <summary>
        /// Main toolbar buttons share the ControlMainToolStripButton type. A few buttons use other
        /// types: ControlMainToolStripUnderlinedButton, ControlToolStripButtonCategory, and the
        /// plain ControlToolStripButton used for Operations, Offline and in-app notifications.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Reply;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ReplyAll;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ReplyAllWithAI;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ReplyWithAI;
        /// <summary>
        /// The ten AI-reply choices start here, and the same ten appear in six parallel sets:
        /// ReplyWithAI_, ReplyAllWithAI_, ReplyAll_ReplyWithAI_, Reply_ReplyWithAI_,
        /// Actions_Reply_ReplyWithAI_ and Actions_ReplyAll_ReplyWithAI_. A ToolStripItem can sit in
        /// only one ToolStrip at a time, so each menu needs its own copy, and adding or renaming a
        /// choice means doing it in all six.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyWithAI_ResolveWithSomeoneElse;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAllWithAI_ResolveWithSomeoneElse;
        /// <summary>
        /// The ReplyAll_ReplyWithAI_ set has a parent item in addition to its ten choices, as do
        /// the Reply_ReplyWithAI_ and both Actions_ sets. The ReplyWithAI_ and ReplyAllWithAI_ sets
        /// declare no parent field here.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse;
        /// <summary>
        /// More ControlMainToolStripButton fields, including the chat message delete, summarize,
        /// snooze and note-editing buttons.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Forward;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Mark;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Delete;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_DeleteChatMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_SummarizeMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Snooze;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_EditNote;
        /// <summary>
        /// Snooze choices for the toolbar dropdown. They match the Actions snooze submenu but are
        /// distinct instances, and here every item is a ToolStripMenuItemEx.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_LaterToday;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_Tomorrow;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_LaterThisWeek;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_ThisWeekend;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_NextWeek;
        private System.Windows.Forms.ToolStripSeparator menuItem_Snooze_Separator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_PickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Snooze_SeparatorUnsnooze;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Snooze_Unsnooze;
        /// <summary>
        /// Items for creating new mail, events, contacts, distribution lists and tasks. Further
        /// new-item fields for notes, online meetings and chat are declared later.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_Mail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_Event;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_Contact;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_DistributionList;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_Task;
        /// <summary>
        /// Send and receive items, with two separators declared at different points.
        /// menuItem_Refresh_ShowOperations and menuItem_Refresh_Separator1 come later.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Refresh_SendAndReceiveAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Refresh_ReceiveAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Refresh_SendAll;
        private System.Windows.Forms.ToolStripSeparator menuItem_Refresh_Separator2;
        /// <summary>
        /// The first of three ControlInformationBar fields. Each is a separate control with its own
        /// state.
        /// </summary>
        private RenriVel.UI.Controls.ControlInformationBar controlInformationBar;
        /// <summary>
        /// View-switch buttons of type ControlMainToolStripUnderlinedButton. WorkWeek, PhoneList,
        /// the attachment views, People, List, TaskDetail and TaskList use the same type and are
        /// declared further down.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Day;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Week;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_UpcomingDays;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Month;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_Agenda;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_ByCompany;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_ByLocation;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_CustomView;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_BusinessCards;
        /// <summary>
        /// Forward choices for the toolbar dropdown, matching the Actions forward items as separate
        /// instances.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Forward_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Forward_ForwardAsAttachment;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Forward_ForwardAsOriginal;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Forward_Resend;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Refresh;
        /// <summary>
        /// Items of the Mark dropdown. Its junk and inbox submenus repeat the three-way move and
        /// blacklist split of the Actions menu.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_FollowUp;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_MarkAsRead;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_MarkAsUnread;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_Junk_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_Junk_MoveToJunkAndBlacklistEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_Junk_MoveToJunkAndBlacklistDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_Inbox_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_Inbox_MoveToInboxAndRemoveBlacklistedDomain;
        /// <summary>
        /// A ControlToolStrip field for the caption area. It is typed separately from the toolbar
        /// and menu item fields around it.
        /// </summary>
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip_Caption;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_WorkWeek;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_HidePast;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_MarkAsCompleted;
        /// <summary>
        /// Conversation display options. Three mode items, two ordering items and two further
        /// toggles are grouped by two separators.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_ShowInAllViews;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_InMessageDetailOnly;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_Disable;
        private System.Windows.Forms.ToolStripSeparator menuItem_View_Conversations_Separator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_LatestOnBottom;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_LatestOnTop;
        private System.Windows.Forms.ToolStripSeparator menuItem_View_Conversations_Separator_Latest;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_ShowMessagesFromOtherFolders;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_Conversations_AlwaysExpandSelectedConversation;
        /// <summary>
        /// Additional Tools items, declared after the main Tools block and grouped with their own
        /// separators.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_AutomaticReplies;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_MailForwarder;
        private System.Windows.Forms.ToolStripSeparator menuItem_Tools_Splitter4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_Subscribe;
        private System.Windows.Forms.ToolStripSeparator menuItem_Tools_Splitter1;
        private System.Windows.Forms.ToolStripSeparator menuSeparator_Mark;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Mark_MoveToArchive;
        /// <summary>
        /// A ContextMenuStripEx with a single Customize item declared here. It is independent of
        /// the main menus.
        /// </summary>
        private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenu_Customize;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Customize_Customize;
        /// <summary>
        /// ToolStripItemsLoader fields: seven in total, for Event, Task, Contact, Chat, Mail, Note
        /// and Attachments. The type is used without qualification, so it resolves through one of
        /// the imported namespaces above.
        /// </summary>
        private ToolStripItemsLoader toolStripItemsLoader_Event;
        private ToolStripItemsLoader toolStripItemsLoader_Task;
        private ToolStripItemsLoader toolStripItemsLoader_Contact;
        private ToolStripItemsLoader toolStripItemsLoader_Chat;
        /// <summary>
        /// Forward-variant and resend buttons. They mirror the Forward dropdown items but are
        /// separate toolbar buttons with their own state.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ForwardAsAttachment;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ForwardAsOriginal;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Resend;
        /// <summary>
        /// Reply dropdown items, including a ReplyAll item and a Reply-with-AI parent item carrying
        /// one of the six sets of ten AI choices.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithAI_ResolveWithSomeoneElse;
        /// <summary>
        /// Toolbar buttons for follow-up, pin, read state, junk, inbox and archive. Each is a
        /// separate control from the matching menu item, so enabling or disabling one does not
        /// affect the other.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_FollowUp;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Pin;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_MarkAsRead;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_MarkAsUnread;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_MoveToJunk;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_MoveToInbox;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Archive;
        private ToolStripItemsLoader toolStripItemsLoader_Mail;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_CreateTaskFromMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_CreateEventFromMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_MoveToFolder;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_CopyToFolder;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Print;
        /// <summary>
        /// The tag button is a ControlToolStripButtonCategory. Code that handles all toolbar
        /// buttons as ControlMainToolStripButton must treat this one separately.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonCategory stripButton_Tag;
        /// <summary>
        /// The third copy of the junk and inbox three-way choices, for dropdowns other than the
        /// Actions menu and the Mark menu.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Junk_MoveToJunk;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Junk_MoveToJunkAndBlacklistEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Junk_MoveToJunkAndBlacklistDomain;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Inbox_MoveToInbox;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Inbox_MoveToInboxAndRemoveBlacklistedEmail;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Inbox_MoveToInboxAndRemoveBlacklistedDomain;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator_Mark_Categories;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_PhoneList;
        /// <summary>
        /// The second and third information bars. They are distinct controls from
        /// controlInformationBar.
        /// </summary>
        private RenriVel.UI.Controls.ControlInformationBar controlInformationBar2;
        private RenriVel.UI.Controls.ControlInformationBar controlInformationBar3;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Save;
        private ToolStripItemsLoader toolStripItemsLoader_Note;
        /// <summary>
        /// New-item entries for notes, online meetings, chat messages and chat channels. They are
        /// declared apart from the other New_ items.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_Note;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_OnlineMeeting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_ChatMessage;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_New_ChatChannel;
        /// <summary>
        /// A plain ControlToolStripButton, not a ControlMainToolStripButton.
        /// menuItem_Refresh_ShowOperations and its separator below belong to the refresh dropdown.
        /// </summary>
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Operations;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Refresh_ShowOperations;
        private System.Windows.Forms.ToolStripSeparator menuItem_Refresh_Separator1;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_AttachmentsList;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_AttachmentsCards;
        /// <summary>
        /// Buttons for saving, forwarding and opening the parent item in the attachments area. They
        /// are paired with the AttachmentsList and AttachmentsCards view buttons above.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_SaveAs;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_AttachmentsForward;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_OpenParentItem;
        private ToolStripItemsLoader toolStripItemsLoader_Attachments;
        /// <summary>
        /// People and List view buttons. The List button's four menuItem_List_ items cover the
        /// phone, company, location and custom list views.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_People;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_List;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_List_Phone;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_List_ByCompany;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_List_ByLocation;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_List_Custom;
        /// <summary>
        /// Another plain ControlToolStripButton. It is a separate control from the File menu's
        /// WorkOffline item.
        /// </summary>
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Offline;
        /// <summary>
        /// Items for the menu behind toolStripButton_Menu, as the field names suggest. They are
        /// separate instances from the similarly named File and Tools items, so their enabled and
        /// visible state must be kept in step separately.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Print;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Backup;
        private System.Windows.Forms.ToolStripSeparator menuSeparator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_CheckForUpdates;
        private System.Windows.Forms.ToolStripSeparator menuSeparator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Operations;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Rules;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_QuickActions;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tags;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reminders;
        private System.Windows.Forms.ToolStripSeparator menuSeparator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Settings;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Accounts;
        /// <summary>
        /// menuItem_DataAccounts and menuItem_Profiles are internal, so code elsewhere in the
        /// assembly can change them directly, unlike the neighbouring private items.
        /// </summary>
        internal RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_DataAccounts;
        internal RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Profiles;
        private System.Windows.Forms.ToolStripSeparator menuSeparator4;
        private System.Windows.Forms.ToolStripSeparator menuSeparator5;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Exit;
        /// <summary>
        /// View item for the tag bar, with its own separator.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_View_ShowTagBar;
        private System.Windows.Forms.ToolStripSeparator menuItem_View_SplitterTags;
        /// <summary>
        /// Edit, watch-for-reply and chat toolbar buttons. They are all ControlMainToolStripButton
        /// and distinct from the chat menu items declared earlier.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_Edit;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_WatchForReply;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatThreadReply;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatAddReaction;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatShareMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatSaveMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatRemindMeMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatInviteMemberMessage;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatAddContacts;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatShowProfile;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatChangeStatus;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatAuthorizationRequests;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatFileTransfers;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_ChatContactPairing;
        /// <summary>
        /// Chat status choices. The ChangeStatusText subitems list five presets and, after a
        /// separator, a custom entry.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_Online;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_FreeForChat;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_Away;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_NotAvailable;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_DoNotDisturb;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_Offline;
        private System.Windows.Forms.ToolStripSeparator menuItem_ChatStatus_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText_InMeeting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText_Commuting;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText_Sick;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText_Vacationing;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText_WorkingRemotely;
        private System.Windows.Forms.ToolStripSeparator menuItem_ChatStatus_Separator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ChatStatus_ChangeStatusText_Custom;
        /// <summary>
        /// The second watch-for-reply set, matching the Actions submenu. Its PickDateAndTime item
        /// is declared further down.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator menuItem_WatchForReply_NotifyWhenNotReplied_SeparatorNoNotification;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_NoNotification;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenReplied;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn30Minutes;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn1Hour;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Hours;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyLaterToday;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyTomorrow;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyIn3Days;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyInAWeek;
        private System.Windows.Forms.ToolStripSeparator menuItem_WatchForReply_Separator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_StopWatching;
        /// <summary>
        /// A Tools item declared outside the main Tools block.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_ThemeEditor;
        /// <summary>
        /// Message format choices, HTML and plain text, under one Format parent, followed by a
        /// note-editing item.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Format;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Format_Html;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Format_PlainText;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_EditNote;
        /// <summary>
        /// Task view-switch buttons of the underlined button type.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_TaskDetail;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripUnderlinedButton stripButton_TaskList;
        /// <summary>
        /// More Help items and separators, including legal, FAQ, tutorial, blog, forum and purchase
        /// entries. Where they appear in the menu depends only on how they are added.
        /// </summary>
        private System.Windows.Forms.ToolStripSeparator menuItem_Help_AboutSeparator;
        private System.Windows.Forms.ToolStripSeparator menuItem_Help_ShareWithFriendsSeparator;
        private System.Windows.Forms.ToolStripSeparator menuItem_Help_TermsOfUseSeparator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_TermsOfUse;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_PrivacyPolicy;
        private System.Windows.Forms.ToolStripSeparator menuItem_Help_LogSeparator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_Faq;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_VideoTutorials;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_Blog;
        private System.Windows.Forms.ToolStripSeparator menuItem_Help_LicenseSeparator;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_OpenForum;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Help_BuyPRO;
        /// <summary>
        /// Pick-date item belonging to the menuItem_WatchForReply_ set above.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_WatchForReply_NotifyWhenNotReplied_WatchForReplyNotifyPickDateAndTime;
        private System.Windows.Forms.ToolStripSeparator menuItem_Tools_Splitter5;
        /// <summary>
        /// Tools item with its own separator. The QuickActions toolbar button below is unrelated to
        /// it in code.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Tools_QRExport;
        private RenriVel.UI.Controls.ToolStripButtons.ControlMainToolStripButton stripButton_QuickActions;
        /// <summary>
        /// The Actions menu's Reply and ReplyAll AI sets, each a parent item plus the same ten
        /// choices found in the other AI-reply sets.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithAI_ResolveWithSomeoneElse;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_ReplyWithPrompt;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_ThankYou;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_Interested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_TellMeMore_NotSure;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_MaybeNextTime;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_NotInterested_Never;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithAI_ResolveWithSomeoneElse;
        /// <summary>
        /// Go menu. Next and Previous each have message and unread-message subitems, followed by
        /// Today, CustomDate, QuickSwitch and Home.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Next;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Next_Message;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Next_UnreadMessage;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Previous;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Previous_Message;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Previous_UnreadMessage;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Today;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_CustomDate;
        private System.Windows.Forms.ToolStripSeparator menuItem_Go_QuickSwitchSplitter;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_QuickSwitch;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Go_Home;
        /// <summary>
        /// Quick-text reply items, one each under Reply, ReplyAll and the matching two Actions
        /// submenus.
        /// </summary>
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Reply_ReplyWithQuickText;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_ReplyAll_ReplyWithQuickText;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_Reply_ReplyWithQuickText;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Actions_ReplyAll_ReplyWithQuickText;

        /// <summary>
        /// Seven typed folder-select handlers: Mail, Event, Task, Contact, Note, IndexedAttachment
        /// and Chat. They are null until assigned.
        /// </summary>
        private MailFolderSelectHandler mailFolderSelectHandler;
        private EventFolderSelectHandler eventFolderSelectHandler;
        private TaskFolderSelectHandler taskFolderSelectHandler;
        private ContactFolderSelectHandler contactFolderSelectHandler;
        private NoteFolderSelectHandler noteFolderSelectHandler;
        private IndexedAttachmentFolderSelectHandler indexedAttachmentFolderSelectHandler;
        private ChatFolderSelectHandler chatFolderSelectHandler;
        /// <summary>
        /// An array of the FolderSelectHandler base type. An array's length is fixed when it is
        /// created, so adding a handler kind means building a new array. It is null until assigned.
        /// </summary>
        private FolderSelectHandler[] folderSelectHandlers;

        #region InAppNotifications

        /// <summary>
        /// A plain ControlToolStripButton for in-app notifications.
        /// </summary>
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_InAppNotification;
        /// <summary>
        /// BalloonManager for in-app notification balloons. It is null until the form creates it.
        /// </summary>
        private RenriVel.UI.BalloonDetail.BalloonManager inAppNotificationBalloonManager;
        /// <summary>
        /// Typed as the IInAppNotifier interface, so any implementation can be supplied.
        /// </summary>
        private RenriVel.UI.InAppNotifications.IInAppNotifier inAppNotifier;
        /// <summary>
        /// Starts false. It is a separate flag from callActivatedOnRestore, even though both names
        /// refer to restore.
        /// </summary>
        private bool showInAppNotificationBalloonOnRestore;

        #endregion

        #region Filter

        /// <summary>
        /// Backing field of ActiveFilterQuery. That property has no setter, so code outside
        /// formMain can only read the query, and every change goes through this class.
        /// </summary>
        private RenriVel.Storage.Query.QueryCondition filterQuery;
        /// <summary>
        /// The condition of the main search filter in force, or null when no filter is active.
        /// </summary>
        internal RenriVel.Storage.Query.QueryCondition ActiveFilterQuery => filterQuery;
        /// <summary>
        /// The view provider the filter applies to. It is typed as IViewProvider, like
        /// lastFilteredFolder, but is a separate field with its own value.
        /// </summary>
        private RenriVel.Storage.Application.IViewProvider activeFilterFolder;
        /// <summary>
        /// The IMainViewControl the search ran against. It is kept apart from activeViewControl, so
        /// the two can differ.
        /// </summary>
        private RenriVel.UI.Controls.MainViewControls.IMainViewControl searchedViewControl;
        /// <summary>
        /// Starts false. When it is left unset, a filter excludes junk, going by the name.
        /// </summary>
        private bool includeJunkInFilter;

        #endregion

        /// <summary>
        /// Another bool that starts false. It is a separate field from settingSelectedFolder and
        /// settingTreeViewPreferredNodeHeight.
        /// </summary>
        private bool checkedChanging;
        /// <summary>
        /// Six typed view event handlers: Mail, Event, Task, Contact, Note and Attachment. Each is
        /// null until assigned.
        /// </summary>
        private MailViewEventHandler mailViewEventHandler;
        private EventViewEventHandler eventViewEventHandler;
        private TaskViewEventHandler taskViewEventHandler;
        private ContactViewEventHandler contactViewEventHandler;
        private NoteViewEventHandler noteViewEventHandler;
        private AttachmentViewEventHandler attachmentViewEventHandler;
    }
}
