/*
 * Defines command palette entries that act on mail, numbered 115 to 136 with gaps, each forwarding
 * the shortcut resolver and fixed arguments to CommandPaletteSingleStepEntry. Most build their
 * command through a MailViewUiCommands call inside a static lambda, while the junk and inbox moves
 * construct a command object directly. Availability separates actions needing a selected message
 * (HasSelectedMail, or HasSelectedMailWithAttachments for attachments) from paste, print, select
 * all and the columns dialog, which need only the mail view. The two reply-watching entries
 * combine several predicates, and System.Linq is imported for the Any call in the stop-watching
 * check.
 */
namespace RenriVel.UI.CommandPalette.Entries.SingleStep;

using System.Linq;
using RenriVel.UI.CommandPalette.Commands;
using RenriVel.UI.Forms;
using static RenriVel.MultiResImageResources;

internal sealed class ArchiveSelectedMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Archive(false) runs only when the lambda is invoked. The binding reuses the formMain menu
    /// item "menuItem_Actions_MoveToArchive".
    /// </summary>
    public ArchiveSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            115,
            "archive_selected_mail",
            "Command_ArchiveSelectedMail_Title",
            "Command_ArchiveSelectedMail_Description",
            "Command_ArchiveSelectedMail_Keywords",
            static _ => MailViewUiCommands.Archive(false),
            CommandPaletteEntryAvailability.HasSelectedMail,
            Archive,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Actions_MoveToArchive"))
    {
    }
}

internal sealed class DeleteSelectedMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// UIUtils.IsFusePressed is read inside the lambda, so its value is taken when the command is
    /// built, not when this entry is constructed; the two false arguments stay fixed.
    /// </summary>
    public DeleteSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            117,
            "delete_selected_mail",
            "Command_DeleteSelectedMail_Title",
            "Command_DeleteSelectedMail_Description",
            "Command_DeleteSelectedMail_Keywords",
            static _ => MailViewUiCommands.Delete(false, false, UIUtils.IsFusePressed),
            CommandPaletteEntryAvailability.HasSelectedMail,
            Trash,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Actions_Delete"))
    {
    }
}

internal sealed class CutSelectedMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Cut and the copy entry below require HasSelectedMail, while the paste entry is gated only on
    /// HasMailView.
    /// </summary>
    public CutSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            118,
            "cut_selected_mail",
            "Command_CutSelectedMail_Title",
            "Command_CutSelectedMail_Description",
            "Command_CutSelectedMail_Keywords",
            static _ => MailViewUiCommands.Cut(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            Cut,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Edit_Cut"))
    {
    }
}

internal sealed class CopySelectedMailEntry : CommandPaletteSingleStepEntry
{
    public CopySelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            119,
            "copy_selected_mail",
            "Command_CopySelectedMail_Title",
            "Command_CopySelectedMail_Description",
            "Command_CopySelectedMail_Keywords",
            static _ => MailViewUiCommands.Copy(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            Copy,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Edit_Copy"))
    {
    }
}

internal sealed class PasteMailFromClipboardEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Gated on HasMailView alone, so its predicate does not depend on any selection. The binding
    /// comes from "menuItem_Edit_Paste".
    /// </summary>
    public PasteMailFromClipboardEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            121,
            "paste_mail_from_clipboard",
            "Command_PasteMailFromClipboard_Title",
            "Command_PasteMailFromClipboard_Description",
            "Command_PasteMailFromClipboard_Keywords",
            static _ => MailViewUiCommands.PasteFromClipboard(),
            CommandPaletteEntryAvailability.HasMailView,
            Paste,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Edit_Paste"))
    {
    }
}

internal sealed class PrintSelectedMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Print always receives true and false, and the binding is the formMain menu item
    /// "menuItem_Print".
    /// </summary>
    public PrintSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            122,
            "print_selected_mail",
            "Command_PrintSelectedMail_Title",
            "Command_PrintSelectedMail_Description",
            "Command_PrintSelectedMail_Keywords",
            static _ => MailViewUiCommands.Print(true, false),
            CommandPaletteEntryAvailability.HasMailView,
            Print,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Print"))
    {
    }
}

internal sealed class SelectAllMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Like paste, it needs only the mail view, and it is bound to "menuItem_Edit_SelectAll".
    /// </summary>
    public SelectAllMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            123,
            "select_all_mail",
            "Command_SelectAllMail_Title",
            "Command_SelectAllMail_Description",
            "Command_SelectAllMail_Keywords",
            static _ => MailViewUiCommands.SelectAll(),
            CommandPaletteEntryAvailability.HasMailView,
            SelectAll,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Edit_SelectAll"))
    {
    }
}

internal sealed class MoveSelectedMailToJunkEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Returns a new MoveSelectedMailToJunkCommand each time the lambda runs instead of calling a
    /// MailViewUiCommands helper; the inbox entry below follows the same pattern.
    /// </summary>
    public MoveSelectedMailToJunkEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            124,
            "move_selected_mail_to_junk",
            "Command_MoveSelectedMailToJunk_Title",
            "Command_MoveSelectedMailToJunk_Description",
            "Command_MoveSelectedMailToJunk_Keywords",
            static _ => new MoveSelectedMailToJunkCommand(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            Junk,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Actions_MoveToJunk"))
    {
    }
}

internal sealed class MoveSelectedMailToInboxEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// The icon is fully qualified because FolderInbox is taken from
    /// RenriVel.UI.MultiResImageResources, not the statically imported
    /// RenriVel.MultiResImageResources.
    /// </summary>
    public MoveSelectedMailToInboxEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            125,
            "move_selected_mail_to_inbox",
            "Command_MoveSelectedMailToInbox_Title",
            "Command_MoveSelectedMailToInbox_Description",
            "Command_MoveSelectedMailToInbox_Keywords",
            static _ => new MoveSelectedMailToInboxCommand(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            RenriVel.UI.MultiResImageResources.FolderInbox,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Actions_MoveToInbox"))
    {
    }
}

internal sealed class DownloadSelectedMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Passes the icon by name and leaves out the shortcut binding; the task, event, attachment,
    /// columns, note and both watch entries use the same form.
    /// </summary>
    public DownloadSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            126,
            "download_selected_mail",
            "Command_DownloadSelectedMail_Title",
            "Command_DownloadSelectedMail_Description",
            "Command_DownloadSelectedMail_Keywords",
            static _ => MailViewUiCommands.Download(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            icon: Offline)
    {
    }
}

internal sealed class CreateTaskFromMessageEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// This entry and the event-from-message entry below both need a selected mail and differ only
    /// in the command helper, number, keys and icon.
    /// </summary>
    public CreateTaskFromMessageEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            127,
            "create_task_from_message",
            "Command_CreateTaskFromMessage_Title",
            "Command_CreateTaskFromMessage_Description",
            "Command_CreateTaskFromMessage_Keywords",
            static _ => MailViewUiCommands.CreateTaskFromMessage(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            icon: CreateTask)
    {
    }
}

internal sealed class CreateEventFromMessageEntry : CommandPaletteSingleStepEntry
{
    public CreateEventFromMessageEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            128,
            "create_event_from_message",
            "Command_CreateEventFromMessage_Title",
            "Command_CreateEventFromMessage_Description",
            "Command_CreateEventFromMessage_Keywords",
            static _ => MailViewUiCommands.CreateEventFromMessage(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            icon: CreateEvent)
    {
    }
}

internal sealed class SaveSelectedMailAsFileEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// SaveAs(false) is bound to "menuItem_File_SaveAs", and its Save icon is shared with the
    /// attachments entry below.
    /// </summary>
    public SaveSelectedMailAsFileEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            129,
            "save_selected_mail_as_file",
            "Command_SaveSelectedMailAsFile_Title",
            "Command_SaveSelectedMailAsFile_Description",
            "Command_SaveSelectedMailAsFile_Keywords",
            static _ => MailViewUiCommands.SaveAs(false),
            CommandPaletteEntryAvailability.HasSelectedMail,
            Save,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_File_SaveAs"))
    {
    }
}

internal sealed class SaveSelectedAttachmentsEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Uses HasSelectedMailWithAttachments instead of HasSelectedMail, and reuses the Save icon of
    /// the save-as entry without a shortcut binding.
    /// </summary>
    public SaveSelectedAttachmentsEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            130,
            "save_selected_attachments",
            "Command_SaveSelectedAttachments_Title",
            "Command_SaveSelectedAttachments_Description",
            "Command_SaveSelectedAttachments_Keywords",
            static _ => MailViewUiCommands.SaveAttachments(false),
            CommandPaletteEntryAvailability.HasSelectedMailWithAttachments,
            icon: Save)
    {
    }
}

internal sealed class OpenMessageDetailSearchDialogEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Gated on a selected mail and bound to the formMain menu item "menuItem_Edit_FindInBody".
    /// </summary>
    public OpenMessageDetailSearchDialogEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            131,
            "open_message_detail_search_dialog",
            "Command_OpenMessageDetailSearchDialog_Title",
            "Command_OpenMessageDetailSearchDialog_Description",
            "Command_OpenMessageDetailSearchDialog_Keywords",
            static _ => MailViewUiCommands.OpenMessageDetailSearchDialog(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            SearchBig,
            CommandPaletteShortcutBinding.FromMenuItem(typeof(formMain), "menuItem_Edit_FindInBody"))
    {
    }
}

internal sealed class ShowMailColumnsConfigEntry : CommandPaletteSingleStepEntry
{
    public ShowMailColumnsConfigEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            132,
            "show_mail_columns_config",
            "Command_ShowMailColumnsConfig_Title",
            "Command_ShowMailColumnsConfig_Description",
            "Command_ShowMailColumnsConfig_Keywords",
            static _ => MailViewUiCommands.ShowColumnsConfig(),
            CommandPaletteEntryAvailability.HasMailView,
            icon: ColumnsConfiguration)
    {
    }
}

internal sealed class EditNoteEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Shares the Edit icon with the calendar event edit entry and requires a selected mail.
    /// </summary>
    public EditNoteEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            133,
            "edit_note",
            "Command_EditNote_Title",
            "Command_EditNote_Description",
            "Command_EditNote_Keywords",
            static _ => MailViewUiCommands.EditNote(),
            CommandPaletteEntryAvailability.HasSelectedMail,
            icon: Edit)
    {
    }
}

internal sealed class WatchSelectedMailForReplyEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Available only when HasSelectedMail and IsOutgoingMail both hold; &amp;&amp; skips the
    /// outgoing check when the first predicate returns false.
    /// </summary>
    public WatchSelectedMailForReplyEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            135,
            "watch_selected_mail_for_reply",
            "Command_WatchSelectedMailForReply_Title",
            "Command_WatchSelectedMailForReply_Description",
            "Command_WatchSelectedMailForReply_Keywords",
            static _ => MailViewUiCommands.WatchForReply(),
            context => CommandPaletteEntryAvailability.HasSelectedMail(context) && CommandPaletteEntryAvailability.IsOutgoingMail(context),
            icon: WatchOutline)
    {
    }
}

internal sealed class StopWatchingSelectedMailEntry : CommandPaletteSingleStepEntry
{
    /// <summary>
    /// Adds a third condition to the watch entry's predicate: at least one actionable item of
    /// MailView must have HasAnyNotification. If MailView is null, ?. yields null and ?? false
    /// makes the check false, and an empty item list makes Any return false too. Example: with two
    /// actionable items and neither having notifications, this predicate fails while the watch
    /// entry's can still pass.
    /// </summary>
    public StopWatchingSelectedMailEntry(ICommandPaletteShortcutResolver shortcutResolver)
        : base(
            shortcutResolver,
            136,
            "stop_watching_selected_mail",
            "Command_StopWatchingSelectedMail_Title",
            "Command_StopWatchingSelectedMail_Description",
            "Command_StopWatchingSelectedMail_Keywords",
            static _ => MailViewUiCommands.StopWatchingForReply(),
            static context => CommandPaletteEntryAvailability.HasSelectedMail(context)
                              && CommandPaletteEntryAvailability.IsOutgoingMail(context)
                              && (context.MailView?.GetActionableItems().Any(static m => m.HasAnyNotification) ?? false),
            icon: WatchOutline)
    {
    }
}
