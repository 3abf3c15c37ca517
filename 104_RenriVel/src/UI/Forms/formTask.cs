/*
 * Task editor window, one part of a partial class. It holds the change-tracking flags, the
 * designer controls, the account-capability lookups, the constructors and the static ShowTaskForm
 * entry points. The folder-based entry points go through the folder constructor, which chains to
 * the parameterless one for toolbar and icon setup, then picks a task-capable folder and prefills
 * start, due and reminder. The mail and detected-item paths build a TaskComposer, push it into the
 * form with LoadDataFromTask and mark the form changed before showing it. Forms for existing tasks
 * are recorded in openedTaskForms, so asking again for an equal task brings back the open window,
 * and the FormClosed handler drops the record.
 */
using System.ComponentModel;
using System.Reflection;
using System.Web;
using RenriVel.Abstractions.UI.Schedule;
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Common.UI;
using RenriVel.Common.UI.Controls.ControlToolStrip;
using RenriVel.Common.UI.Controls.DateTimePicker;
using RenriVel.Mail;
using RenriVel.Protocols.AI.zaltaVikService;
using RenriVel.RestoreState;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.Task;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Task;
using RenriVel.UI.Controls;
using RenriVel.Utils;
using RenriVel.VObject;
using Microsoft.Extensions.DependencyInjection;
using RenriVel.Common.UI.Controls;

namespace RenriVel.UI.Forms
{
    [AppContextForm]
    public partial class formTask : AccountHeaderFormWithToolbar
    {
        #region ============= Vlastnosti

        /// <summary>
        /// Raised only when Changed is assigned true; it is one of the four flags that Changed
        /// combines.
        /// </summary>
        protected bool anythingChanged;

        protected bool schedulingChanged;

        protected bool startEndChanged;

        /// <summary>
        /// Reports an edit if any of the three local flags or the recurrence combo's own flag is
        /// set. Assigning false clears all four, but assigning true raises only anythingChanged, so
        /// schedulingChanged, startEndChanged and the combo flag keep whatever value they had.
        /// </summary>
        private bool Changed
        {
            get => anythingChanged
                   || comboRecurrence.Changed
                   || schedulingChanged
                   || startEndChanged;

            set
            {
                if (!value)
                {
                    anythingChanged = false;
                    comboRecurrence.Changed = false;
                    schedulingChanged = false;
                    startEndChanged = false;
                }
                else
                {
                    anythingChanged = true;
                }
            }
        }

        /// <summary>
        /// Evaluated on every read against the folder currently chosen in the folder button, so
        /// switching folders can change the answer; with no folder a null account is passed on.
        /// </summary>
        private bool SupportsHtml => AccountSupportsHtml(stripButtonTaskFolders_Folder.SelectedFolder?.Account);

        /// <summary>
        /// Follows the account of the currently selected folder on every read, like SupportsHtml.
        /// </summary>
        private UnsupportedFields UnsupportedFields => UnsupportedFieldsForAccount(stripButtonTaskFolders_Folder.SelectedFolder?.Account);

        /// <summary>
        /// No selected folder, or an account that is not ISchedulingAccount, means no limit
        /// (int.MaxValue). An account reporting 1 makes SupportsMultipleReminders false; 2 or more,
        /// or no limit, makes it true.
        /// </summary>
        private int MaximumReminders => stripButtonTaskFolders_Folder.SelectedFolder?.Account is ISchedulingAccount schedulingAccount ? schedulingAccount.MaximumTaskReminders : int.MaxValue;

        private bool SupportsMultipleReminders => MaximumReminders > 1;

        protected TaskItem task;

        protected List<Attendee> attendees = new List<Attendee>();

        private int origMinWidth = -1;
        private readonly List<AdditionalReminderRow> additionalReminderRows = [];

        /// <summary>
        /// when form is only created in memory without task set this true.
        /// </summary>
        protected bool editRecurrence;

        /// <summary>
        /// If the form is created by clicked on folder, the value is the folder, otherwise it is NULL
        /// </summary>
        protected Folder folder;

        protected DateTime oldStart;

        protected DateTime oldEnd;

        private TimeSpan lastSuccessfulTimeDuration;

        private string descriptionToLoad;
        
        private bool changingStartTime;

        private bool changingDueTime;

        private bool shouldFocusWebBrowserWhenCreated;

        /// <summary>
        /// Captured from Text in the parameterless constructor, before any task data is loaded, so
        /// it keeps the caption the designer set.
        /// </summary>
        private readonly string defaultTitle;

        /// <summary>
        /// Start and due zones begin as the floating zone from TimeZoneConvert until something
        /// assigns them.
        /// </summary>
        private TimeZoneInfo StartTimezone = TimeZoneConvert.Floating;

        private TimeZoneInfo DueTimezone = TimeZoneConvert.Floating;

        private bool itemDeleted;

        private bool itemModified;

        /// <summary>
        /// Reset to null explicitly in the parameterless constructor.
        /// </summary>
        private Attendee organizer;

        private Folder callbacksFolder;

        private TimeZoneInfo oldStartTimeZone;

        /// <summary>
        /// Starts as Simple; at run time the parameterless constructor switches it through
        /// setFormMode according to the TaskDetailShowInAdvancedMode setting.
        /// </summary>
        private FormMode formMode = FormMode.Simple;
        private FocusedUIItem focusedItem;

        /// <summary>
        /// Assigned by the ShowTaskForm overload for an existing TaskItem, after its constructor
        /// has run; the folder, mail and detected-item paths leave it null.
        /// </summary>
        private Action saveAction;

        private bool updatingMainTable;

        private FormWindowState lastWindowState;

        #endregion

        #region ===== Opravy pri zmene systemoveho rozliseni =====

        private bool primaryReminderActivated = false;

        private const int ReminderColumnEnd = 2;

        #endregion

        private System.ComponentModel.IContainer components;
        private RenriVel.UI.Controls.controlMessageEditor text_General_Description;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Title;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_DueDate;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_StartDate;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Complete;
        private RenriVel.UI.Controls.ComboBoxPercentage numeric_General_Percent;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Location;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_ReminderTime;
        private RenriVel.Common.UI.Controls.DateTimePicker.DateTimePicker date_General_ReminderDate;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Category;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Status;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Notes;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Start;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Reminder;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Due;
        private RenriVel.UI.Controls.ComboBoxCategory combo_General_Category;
        private RenriVel.RestoreState.RealPosition realPosition1;
        private RenriVel.Common.UI.Controls.ScrollPanel scrollPanel_Content;
        private RenriVel.Common.UI.Controls.ControlButtons.ControlCheckBox check_Private;
        private RenriVel.UI.Controls.TextBox.ControlSpellCheckTextBox text_General_Subject;
        private RenriVel.UI.Controls.TextBox.ControlLocationTextBox text_General_Location;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Attachments;
        private RenriVel.UI.Controls.ControlAttachmentsNonMail controlAttachments;
        private RenriVel.Common.UI.Controls.ControlButton toolStripButton_BrowseFiles;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_Recurrence;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel_Main;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayoutPanel2;
        private RenriVel.Common.UI.Controls.LinkLabelEx linkLabel_AddReminder;
        private RenriVel.Common.UI.Controls.RightAlignedLabel label_AssignTo;
        private RenriVel.UI.Controls.TextBox.ControlAttendeeTextBox controlAttendeeTextBox;
        private RenriVel.Common.UI.Controls.TableLayoutPanelEx tableLayout_Assign;
        private RenriVel.UI.Controls.ComboRecurrence comboRecurrence;
        private RenriVel.Common.UI.Controls.ComboBoxWithDataGrid combo_General_Status;
        private RenriVel.Common.UI.Controls.ContextMenuStripEx contextMenuPartStatus;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_PartStatus_Accepted;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_PartStatus_Declined;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_PartStatus_Tentative;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_PartStatus_Completed;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_PartStatus_InProgress;
        private RenriVel.UI.Controls.ControlDisplayContactContainer controlDisplayContactContainer;
        private RenriVel.Common.UI.Controls.LinkLabelEx linkLabel_AdvancedOptions;
        private ToolStripItemsLoader toolStripItemsLoader_HtmlEditor;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Attachment;
        /// <summary>
        /// The folder picked here drives SupportsHtml, UnsupportedFields and MaximumReminders,
        /// which read its account again on every access.
        /// </summary>
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonTaskFolders stripButtonTaskFolders_Folder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_File;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_File_Save;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_File_SaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_File_Print;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_File_Close;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task;
        private RenriVel.UI.Controls.ToolStripMenuItems.ToolStripSelectCategory menuItem_Menu_Task_Tag;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_Reply;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_ReplyAll;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_Forward;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_SendEmail;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_CopyToFolder;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_MoveToFolder;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_ShowAsIcal;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_Delete;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools_SpellCheckLanguage;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools_UseAutomaticSpellCheck;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools_CheckSpelling;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools_NextMisspelled;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools_MarkAllMisspelled;
        private System.Windows.Forms.ToolStripSeparator separator_Menu_Tools_Translate;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Tools_Translate;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStrip controlToolStrip_Caption;
        private RenriVel.UI.Controls.ToolStripButtons.ControlToolStripButtonMenu toolStripButton_Menu;
        private RenriVel.Common.UI.Controls.ToolStripMenuItemEx menuItem_Menu_Task_ForwardAsICal;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_Signatures;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripButton stripButton_QuickTexts;
        private RenriVel.Common.UI.Controls.ControlToolStrip.ControlToolStripSeparator stripSeparator_SignaturesQuickTexts;

        /// <summary>
        /// A null account, or one that is not ISchedulingAccount, yields the enum's default (zero)
        /// value rather than a per-account set of flags.
        /// </summary>
        private static UnsupportedFields UnsupportedFieldsForAccount(IAccount account)
        {
            if (account is ISchedulingAccount schedulingAccount)
            {
                return schedulingAccount.UnsupportedTaskFields;
            }

            return default;
        }

        /// <summary>
        /// Delegates to BaseAccountUtils with the global account manager and asks about the Task
        /// item type specifically.
        /// </summary>
        private static bool AccountSupportsHtml(IAccount account)
        {
            return BaseAccountUtils.AccountSupportsHtml(account, Program.AccountManager, ItemType.Task);
        }

        #region ======== Konstruktory

        /// <summary>
        /// Shared setup reached by the folder constructor through this(). SuspendLayout and
        /// ResumeLayout bracket the whole body, so the many control changes lead to a single layout
        /// pass at the end.
        /// </summary>
        private formTask()
        {
          SuspendLayout();
            InitializeComponent();
            
            initializeAdvancedOptionsLink();
            // Both the scroll panel and the main table rerun stretchMainTableToViewport on each of
            // their layouts, so the table is refit whenever either one is laid out.
            scrollPanel_Content.Layout += (s, e) => stretchMainTableToViewport();
            tableLayoutPanel_Main.Layout += (s, e) => stretchMainTableToViewport();
            comboRecurrence.IsTask = true;

            /* image resources pro ikony */
            stripButton_ActionButton.ImageList = MultiResImageResources.Save;
            // The caption-bar attachment button and the browse-files button share one image list.
            stripButton_Attachment.ImageList = toolStripButton_BrowseFiles.ImageList = MultiResImageResources.Attachment;
            
            menuItem_PartStatus_Accepted.ImageList = MultiResImageResources.Tick;
            menuItem_PartStatus_Declined.ImageList = ImageResources.Cross;
            menuItem_PartStatus_Tentative.ImageList = MultiResImageResources.Tentative;
            menuItem_PartStatus_Completed.ImageList = MultiResImageResources.Completed;
            menuItem_PartStatus_InProgress.ImageList = MultiResImageResources.InProgress;

            // Settings, folder histories and the settings-changed subscription touch Program-wide
            // state, so they are skipped when the designer creates the form.
            if (!(UIUtils.DesignMode))
            {
                setFormMode(Program.Settings.TaskDetailShowInAdvancedMode ? FormMode.Advanced : FormMode.Simple);
                // Move and copy menus are wired to the folder-history services for task folders;
                // the flag passed to MoveOrCopyToFolder is true for move and false for copy.
                Program.MoveToFolderHistory.SetupMenuItemEvents(menuItem_Menu_Task_MoveToFolder, FolderType.Task, f => MoveOrCopyToFolder(f, true));
                Program.CopyToFolderHistory.SetupMenuItemEvents(menuItem_Menu_Task_CopyToFolder, FolderType.Task, f => MoveOrCopyToFolder(f, false));
                
                // QuickText sada
                stripButton_QuickTexts.ImageList = MultiResImageResources.Quicktext;
                stripButton_Signatures.ImageList = MultiResImageResources.Signature;

                UISettingsManager.SettingsChanged += UISettingsManager_SettingsChanged;
            }

            // Gives the status combo a selection before any task is loaded.
            combo_General_Status.SelectedIndex = 0;
            defaultTitle = Text;
            organizer = null;

            // Signatures, quick texts and a separator take toolbar slots 0 to 2 in that order,
            // ahead of the editor's own items. The quick-text group is registered as the first
            // item group before the loader processes the toolbar.
            text_General_Description.Toolbar.Items.Insert(0, stripButton_Signatures);
            text_General_Description.Toolbar.Items.Insert(1, stripButton_QuickTexts);
            text_General_Description.Toolbar.Items.Insert(2, stripSeparator_SignaturesQuickTexts);
            text_General_Description.Toolbar.ItemGroups.Insert(0, new ToolStripItemGroup() { GroupName = stripButton_QuickTexts.GroupKey });
            toolStripItemsLoader_HtmlEditor.ToolStrip = text_General_Description.Toolbar;
            toolStripItemsLoader_HtmlEditor.Load();

            // Inserted at index 0 after Load, the attachment button ends up in front of the
            // signature button. Its group key is appended with a semicolon separator to
            // IgnoredGroups, and RefreshGroups then rebuilds the grouping with these additions.
            text_General_Description.Toolbar.Items.Insert(0, stripButton_Attachment);
            text_General_Description.Toolbar.ItemGroups.Insert(0, new ToolStripItemGroup() { GroupName = stripButton_Attachment.GroupKey });
            toolStripItemsLoader_HtmlEditor.IgnoredGroups += $";{stripButton_Attachment.GroupKey}";
            text_General_Description.Toolbar.RefreshGroups();
            // Images placed in the description are embedded as Base64. Drag events on the embedded
            // browser are forwarded to the form's own handlers, so dropping onto the editor acts
            // like dropping onto the form.
            text_General_Description.WebBrowser.InsertImagesAsBase64Encoded = true;
            text_General_Description.WebBrowser.DragEnter += (sender, e) => OnDragEnter(e);
            text_General_Description.WebBrowser.DragDrop += (sender, e) => OnDragDrop(e);
            
            #region ======== Ikony =========
            menuItem_Menu_File_Print.ImageList = MultiResImageResources.Print;
            menuItem_Menu_File_Save.ImageList = MultiResImageResources.Save;

            menuItem_Menu_Task_MoveToFolder.ImageList = MultiResImageResources.MoveToFolder;
            menuItem_Menu_Task_CopyToFolder.ImageList = MultiResImageResources.CopyToFolder;
            menuItem_Menu_Task_Tag.ImageList = MultiResImageResources.TagOutline;
            menuItem_Menu_Task_Delete.ImageList = MultiResImageResources.Trash;
            menuItem_Menu_Task_Reply.ImageList = MultiResImageResources.Reply;
            menuItem_Menu_Task_ReplyAll.ImageList = MultiResImageResources.ReplyAll;
            menuItem_Menu_Task_Forward.ImageList = MultiResImageResources.Forward;
            menuItem_Menu_Tools_SpellCheckLanguage.ImageList = MultiResImageResources.SpellcheckLanguage;
            menuItem_Menu_Tools_CheckSpelling.ImageList = MultiResImageResources.Spellcheck;
            #endregion

            // The quick-text and signature drop-downs are filled last, after their buttons have
            // been placed on the editor toolbar.
            ReloadDropDownButtonQuickText();
            ReloadDropDownButtonSignature();
            ResumeLayout();
        }

        /// <param name="folder">If the parameter is not <c>null</c> and the original folder does not support tasks, a substitue folder will be searched.
        /// If the substitute folder is not found, the reminder date will not be set.</param>
        private formTask(Folder folder) : this()
        {
            // A folder lacking the Task type flag is replaced, first by the account's default
            // tasks folder (skipped when Account is null) and otherwise by AccountUtils'
            // substitute; the result may still be null.
            if (folder != null && (folder.Type & FolderType.Task) == 0)
            {
                folder = folder.Account?.GetSpecialFolder(SpecialFolderType.DefaultTasks, false) ?? AccountUtils.GetSubstituteFolder(folder, FolderType.Task);
            }

            // Set for every folder-based form, whether or not a task folder was found.
            editRecurrence = true;

            this.folder = folder;

            // The recurrence combo gets the folder's account (null when there is no folder) and
            // the current time as its reference start.
            comboRecurrence.Account = folder?.Account;
            comboRecurrence.Start = DateTime.Now;
            // With autofill on, start is today's midnight and due is tomorrow's midnight; with it
            // off, both use DateTime.MinValue.
            Start = Program.Settings.TasksAutofillStart ? DateTime.Now.Date : DateTime.MinValue;
            Due = Program.Settings.TasksAutofillEnd ? DateTime.Now.Date.AddDays(1) : DateTime.MinValue;

            // No folder means no reminder advance. Otherwise the folder's default advance is
            // turned into a reminder moment by CalculateReminderAdvance, which may itself return
            // null. A value fills both reminder pickers through safeSetDateTimePickerValue; null
            // clears both.
            var reminderAdvance = folder != null ? CommonOperations.CalculateReminderAdvance(folder.DefaultTaskReminderAdvance) : null;

            if (reminderAdvance.HasValue)
            {
                safeSetDateTimePickerValue(date_General_ReminderDate, date_General_ReminderTime, reminderAdvance.Value);
            }
            else
            {
                date_General_ReminderDate.NullableValue = date_General_ReminderTime.NullableValue = null;
            }

            // Selecting the folder in the toolbar button makes the capability properties above
            // reflect its account.
            stripButtonTaskFolders_Folder.SelectedFolder = folder;
            
            // Cleared last, so none of the assignments above, Start and Due included, remains as a
            // pending change.
            Changed = false;
        }

        /// <summary>
        /// Builds an unsaved task from a mail, with the subject from the envelope, the description
        /// and attachments collected by the AddMailFormStuff helper, dates from the autofill
        /// settings and the reminder from the folder default. folder is dereferenced for its
        /// reminder advance and account, so it must not be null.
        /// </summary>
        public static formTask ShowTaskForm(IWin32Window owner, Folder folder, IMail mail)
        {
            var form = new AddMailFormStuff
            {
                folder = folder
            };

            try
            {
                var attendees = new List<Attendee>();

                // The MailView wraps the mail so the helper can pick its best displayable part;
                // that part's content type decides whether the body gets downloaded.
                form.mailView = new MailView(mail, null);

                form.bestInformation = Mail.BaseCommonOperations.GetBestDisplayInformation(form.mailView, false);
                form.description = string.Empty;
                form.contentType = new ContentType(form.bestInformation.ContentType!);

                // Only HTML and plain-text bodies start the long download operation, which runs
                // the helper's DownloadMessage; for other types the description stays the empty
                // string set just above.
                if (form.contentType.MediaType == @"text/html" || form.contentType.MediaType == @"text/plain")
                {
                    Program.LongOperationService.InitOperation(Resources.UI.Forms.DownloadingMessages, form.DownloadMessage);
                }

                var start = Program.Settings.TasksAutofillStart ? DateTime.Now.Date : DateTime.MinValue;
                var due = Program.Settings.TasksAutofillEnd ? DateTime.Now.Date.AddDays(1) : DateTime.MinValue;

                var reminder = CommonOperations.CalculateReminderAdvance(folder.DefaultTaskReminderAdvance);
                
                form.attachments = new List<IAttachment>();

                // Attachments are gathered only when the folder's account does not list
                // Attachments among its unsupported task fields; otherwise the list stays empty.
                if (!UnsupportedFieldsForAccount(form.folder.Account).HasFlag(UnsupportedFields.Attachments))
                {

                    FormLongOperation.InitOperation(Resources.UI.Mail.SavingAttachment,
                        async (cancellationToken) =>
                        {
                            // GetAttachmentData is called again as long as it reports more than
                            // zero items read and no cancellation was requested. A return of 0
                            // ends the loop, and the download state of the collected attachments
                            // is then released.
                            int read;
                            do
                            {
                                read = form.attachmentDataProvider.GetAttachmentData(form.mailView, form.attachments, new AttachmentBrowseOptions(AttachmentLoadOutput.None),
                                    cancellationToken);
                            } while (read > 0 && !cancellationToken.IsCancellationRequested);

                            await form.mailView.ReleaseAttachmentsDownloadState(form.attachments);
                        });
                }

                // Start and due go in as Unspecified wall-clock values together with their UTC
                // equivalents in the local zone. The reminder goes in as UTC, or as
                // DateTime.MaxValue when the folder gives none.
                var task = new TaskComposer(
                    null,
                    null,
                    DateTime.UtcNow,
                    DateTime.SpecifyKind(start, DateTimeKind.Unspecified),
                    start.ToUniversalTime(),
                    TimeZoneInfo.Local,
                    DateTime.SpecifyKind(due, DateTimeKind.Unspecified),
                    due.ToUniversalTime(),
                    TimeZoneInfo.Local,
                    DateTime.MinValue,
                    0,
                    ScheduleStatus.NoStatus,
                    mail.Envelope.Subject,
                    form.description,
                    string.Empty,
                    null,
                    Array.Empty<string>(),
                    attendees,
                    string.Empty,
                    null,
                    ScheduleClass.None,
                    ScheduleTransparency.None,
                    new TimeSpan(-1),
                    reminder?.ToUniversalTime() ?? DateTime.MaxValue,
                    DateTime.MinValue,
                    DateTime.MinValue,
                    TimeZoneInfo.Local,
                    form.attachments,
                    default);

                // Created from the helper's folder, which the folder constructor may swap for a
                // task-capable one.
                var formTask = new formTask(form.folder);

                // When the schedule role is not Independent and an account is resolved, that
                // account supplies the organizer name, the primary address for the folder and the
                // sent-by address before loading.
                if (ScheduleRole.GetScheduleUserRole(task, out var account, out _) != ScheduleUserRole.Independent && account != null)
                {
                    task.OrganizerDisplayName = account.UserDisplayName;
                    task.OrganizerAddress = account.GetPrimaryUserAddress(form.folder);
                    task.OrganizerSentBy = account.SentByAddress;
                }

                // Loaded after the constructor has set its defaults and cleared Changed.
                formTask.LoadDataFromTask(task);

                // mark as changed
                formTask.Changed = true;

                // Changed is raised before showing because this content did not come from storage,
                // and the constructor had cleared the flag.
                formTask.Show();

                CommonUIUtils.Restore(formTask);

                return formTask;
            }
            catch (RenriVel.Storage.Application.Mail.NotDownloadedException)
            {
                // A mail whose content is not downloaded ends here with an error box. The same
                // exception arriving as the inner exception of a TargetInvocationException gets
                // the same message.
                RenriVel.Common.UI.MessageBox.Show(owner, Resources.UI.Forms.ItemWasnTDownloaded, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (TargetInvocationException e)
            {
                // Any other inner exception is caught without a message. Every caught case falls
                // through and returns null instead of a form.
                if (e.InnerException is RenriVel.Storage.Application.Mail.NotDownloadedException)
                {
                    RenriVel.Common.UI.MessageBox.Show(owner, Resources.UI.Forms.ItemWasnTDownloaded, Resources.UI.Forms.ErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return null;
        }

        /// <summary>
        /// Plain new-task entry; all defaults come from the folder constructor.
        /// </summary>
        public static formTask ShowTaskForm(Folder folder)
        {
            var formTask = new formTask(folder);
            formTask.Show();
            return formTask;
        }

        public static formTask ShowTaskForm(Folder folder, DateTime dueDate)
        {
            // Due is set in an object initializer, which runs after the constructor, so it
            // replaces the autofilled due date.
            var formTask = new formTask(folder) { Due = dueDate };
            formTask.Show();
            return formTask;
        }

        /// <summary>
        /// Unlike the other overloads, this one returns nothing and does not register the form in
        /// openedTaskForms. folder is dereferenced for its reminder advance.
        /// </summary>
        public static void ShowTaskForm(Folder folder, TaskDetection detectedItem)
        {
            // Normalize detected values to the local calendar timeline.
            DateTime start = NormalizeDetectedItemDate(detectedItem.StartDate);
            DateTime due = NormalizeDetectedItemDate(detectedItem.DueDate);

            // An absent due date stays default; any other moves to the midnight that starts the
            // next day, so a due time of 14:30 on some day becomes 00:00 of the following day.
            due = due == default(DateTime) ? default(DateTime) : due.Date.AddDays(1);

            var reminder = CommonOperations.CalculateReminderAdvance(folder.DefaultTaskReminderAdvance);
            // Start and due are already Unspecified here, so ToUniversalTime treats them as local
            // time. The string array, attendee list and attachment list arguments that the mail
            // overload fills are passed as null here.
            var taskComposer = new TaskComposer(
                null,
                null,
                DateTime.UtcNow,
                start,
                start.ToUniversalTime(),
                TimeZoneInfo.Local,
                due,
                due.ToUniversalTime(),
                TimeZoneInfo.Local,
                DateTime.MinValue,
                0,
                ScheduleStatus.NoStatus,
                detectedItem.Name ?? string.Empty,
                detectedItem.Description ?? string.Empty,
                string.Empty,
                null,
                null,
                null,
                null,
                null,
                ScheduleClass.None,
                ScheduleTransparency.None,
                new TimeSpan(-1),
                reminder?.ToUniversalTime() ?? DateTime.MaxValue,
                DateTime.MinValue,
                DateTime.MinValue,
                TimeZoneInfo.Local,
                null,
                default);

            var formTask = new formTask(folder);

            formTask.LoadDataFromTask(taskComposer);

            // mark as changed
            formTask.Changed = true;

            formTask.Show();
        }

        /// <summary>
        /// Null gives default(DateTime), which is DateTime.MinValue. A UTC value is converted to
        /// local time first, while Local or Unspecified values keep their clock reading. The result
        /// is stamped Unspecified, so the wall-clock time survives but the kind no longer marks it
        /// as UTC or Local.
        /// </summary>
        private static DateTime NormalizeDetectedItemDate(DateTime? value)
        {
            if (!value.HasValue)
            {
                return default;
            }

            var normalized = value.Value.Kind == DateTimeKind.Utc ? value.Value.ToLocalTime() : value.Value;

            return DateTime.SpecifyKind(normalized, DateTimeKind.Unspecified);
        }

        #endregion
        #region ===  Statics for show form ===

        /// <summary>
        /// Reuses an open form when openedTaskForms holds an entry whose key Equals the task. That
        /// form is restored and returned as it is, so targetFolder, saveAction and focused are not
        /// applied to it.
        /// </summary>
        public static formTask ShowTaskForm(TaskItem task, Folder targetFolder = null, Action saveAction = null, FocusedUIItem focused = FocusedUIItem.Unset)
        {
            foreach (var openedTaskForm in openedTaskForms)
            {
                if (openedTaskForm.Key.Equals(task))
                {
                    CommonUIUtils.Restore(openedTaskForm.Value);
                    return openedTaskForm.Value;
                }
            }
            
            // A new form is registered before it is restored, and its FormClosed handler removes
            // the registration again when the window closes.
            var formTask = new formTask(task, targetFolder, focused)
            {
                saveAction = saveAction
            };
            openedTaskForms.Add(new KeyValuePair<TaskItem, formTask>(task, formTask));

            formTask.FormClosed += form_FormClosed;
            
            CommonUIUtils.Restore(formTask);

            return formTask;
        }

        /// <summary>
        /// Finds the entry whose form is the sender, compared by reference, and removes it.
        /// Returning straight after Remove ends the foreach, so the changed collection is not
        /// enumerated any further.
        /// </summary>
        private static void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (var openedTaskForm in openedTaskForms)
            {
                if (openedTaskForm.Value == sender)
                {
                    openedTaskForms.Remove(openedTaskForm);
                    return;
                }
            }
        }

        #endregion
    }
}
