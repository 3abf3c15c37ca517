/*
 * Serves as both import target and progress sink for importer tests. Every queue asked for a
 * folder appends items to a list keyed by a path string, and reports and warnings are kept in
 * their own lists. Special folders are keyed by the enum name, other folders by type plus the
 * joined source path. Asking twice for one key reuses the same list. The folder lookups return
 * null.
 */
using RenriVel.Import;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Tests;

// The tests' own import target: each folder path an importer asks for gets a queue that keeps what it is given
// (a stored folder needs the whole account machinery).
internal sealed class ImportRecorder : IImportTarget, IImportProgress
{
    public readonly Dictionary<string, List<object>> Items = new Dictionary<string, List<object>>();
    public readonly List<string> Warnings = new List<string>();
    public readonly List<(long Done, long Total)> Reports = new List<(long, long)>();

    /// <summary>
    /// Returns a fresh empty list for a key no queue was made for, so assertions can count without
    /// checking for the key. That list is not stored.
    /// </summary>
    public List<object> In(string path) => Items.TryGetValue(path, out var list) ? list : new List<object>();

    public ImportQueue GetImportQueue(SpecialFolderType specialFolderType) => new Queue(this, specialFolderType.ToString());

    /// <summary>
    /// A null source path is keyed as an empty path. Source parts Inbox and Sub give the type's
    /// name, a colon and Inbox/Sub.
    /// </summary>
    public ImportQueue GetImportQueue(FolderType type, params string[] sourcePath) => new Queue(this, type + ":" + string.Join("/", sourcePath ?? new string[0]));

    public Folder GetTargetFolder(SpecialFolderType specialFolderType) => null;

    public Folder GetTargetFolder(FolderType type, params string[] sourcePath) => null;

    public void Report(long alreadyDone, long total, string customMessage = null) => Reports.Add((alreadyDone, total));

    /// <summary>
    /// The file name is dropped and only the message is kept.
    /// </summary>
    public void LogWarning(string file, string message) => Warnings.Add(message);

    private sealed class Queue : ImportQueue
    {
        private readonly List<object> list;

        public Queue(ImportRecorder owner, string path) : base(null, 1000, 1000000, 100)
        {
            // Reuses the list already stored for this key, so every queue for one folder collects
            // into it.
            if (!owner.Items.TryGetValue(path, out list))
                owner.Items[path] = list = new List<object>();
        }

        public override void Add(MailItem mail) => list.Add(mail);
        /// <summary>
        /// Every Add override appends to the shared list and ignores the length arguments, so items
        /// never reach the base class.
        /// </summary>
        public override void Add(ContactItem contact, int length) => list.Add(contact);
        public override void Add(EventItem eventItem, int length) => list.Add(eventItem);
        public override void Add(TaskItem task, int length) => list.Add(task);
        public override void Add(NoteItem note, int length) => list.Add(note);
    }
}
