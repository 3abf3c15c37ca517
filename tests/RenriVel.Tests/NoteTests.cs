/*
 * Covers notes. Import reads vNotes one at a time with NoteReader and turns each into a
 * NoteComposer, skipping a malformed note through Recover. The first test checks the imported
 * fields and both attachments, then writes the note as a VJOURNAL. The second checks that a broken
 * note is skipped, that a missing UID is generated, and that an unnamed attachment is numbered.
 * The third checks, through reflection, that the notes tree shows the Local Folders.
 * NoteAddRowTests drives the grid's add-item row to create a note.
 */
using RenriVel.Attachments;
using RenriVel.Note;
using RenriVel.Storage.Application.Note;
using RenriVel.VObject;
using Xunit;

namespace RenriVel.Tests;

// Job N1: a vNote file is imported as VNoteImport does (NoteReader, NoteConvert, NoteItem) and a note is written
// back as the VJOURNAL that CalDAV stores.
public class NoteTests
{
    /// <summary>
    /// Carries two attachments: an inline base64 one with a file name and content type, and a URI
    /// with an X-SIZE. CATEGORIES lists three names, two of which differ only in case.
    /// </summary>
    const string Text =
        "BEGIN:VNOTE\r\nVERSION:1.1\r\nUID:n1@example.org\r\nSUMMARY:Shopping\r\nBODY:milk < 2 l\r\nCATEGORIES:Home,home,Errands\r\n" +
        "ATTACH;ENCODING=BASE64;VALUE=BINARY;X-FILENAME=list.txt;FMTTYPE=text/plain:aGVsbG8=\r\n" +
        "ATTACH;VALUE=URI;X-SIZE=42:http://example.org/docs/report.pdf\r\nEND:VNOTE\r\n";

    /// <summary>
    /// A FormatException from one note is caught, and Recover moves the reader on, so the loop
    /// continues with the next note instead of ending the import.
    /// </summary>
    static List<NoteComposer> Import(string text)
    {
        var notes = new List<NoteComposer>();
        using var reader = new NoteReader(new StringReader(text));
        while (!reader.EndOfStream)
        {
            try
            {
                var note = new RenriVel.VObject.Note();
                reader.LoadNote(note);
                notes.Add(NoteConvert.CreatePayloadFromVObject(note, null, null));
            }
            catch (FormatException)
            {
                reader.Recover();
            }
        }
        return notes;
    }

    [Fact]
    public void VNoteIsImportedAndWrittenBackAsJournal()
    {
        var composer = Assert.Single(Import(Text));
        var item = new NoteItem(composer, false);
        Assert.Equal("n1@example.org", item.Uid);
        Assert.Equal("Shopping", item.Title);
        // The body is HTML-escaped, so "<" is stored as "&lt;".
        Assert.Contains("milk &lt; 2 l", item.Body);
        // Three category names give two, because "Home" and "home" count as one.
        Assert.Equal(2, composer.CategoryNames.Count());

        var attachments = composer.Attachments.ToList();
        Assert.Equal(2, attachments.Count);
        // The inline base64 attachment becomes Local. The URI attachment takes its file name from
        // the last path segment and its size from X-SIZE (42).
        Assert.Equal(AttachmentType.Local, attachments[0].AttachmentType);
        Assert.Equal("list.txt", attachments[0].Filename);
        Assert.Equal("text/plain", attachments[0].ContentType);
        Assert.Equal("report.pdf", attachments[1].Filename);
        Assert.Equal(42, attachments[1].Size);

        // A note with no stored vNote (made in the program) is written as a new VJOURNAL.
        composer.vNote = null;
        var calendar = new Calendar();
        calendar.Components.Add(NoteConvert.CreatevJournalFromNoteItem(composer));
        var written = calendar.Compose();
        Assert.True(written.Contains("BEGIN:VJOURNAL"), written);
        Assert.Contains("SUMMARY:Shopping", written);
        Assert.Contains("UID:n1@example.org", written);
        // Splitting on "ATTACH" yields one more piece than there are occurrences, so subtracting
        // one counts the two attachments written.
        Assert.Equal(2, written.Split(new[] { "ATTACH" }, StringSplitOptions.None).Length - 1);
        Assert.Contains("X-FILENAME=list.txt", written);
    }

    [Fact]
    public void BrokenNoteIsSkippedAndUnnamedAttachmentsAreNumbered()
    {
        // The first note's SUMMARY line has no colon and yields no composer; only the second note
        // is returned.
        var notes = Import("BEGIN:VNOTE\r\nSUMMARY\r\nEND:VNOTE\r\n" +
                           "BEGIN:VNOTE\r\nSUMMARY:Second\r\nATTACH;ENCODING=BASE64;VALUE=BINARY;FMTTYPE=text/plain:aGk=\r\nEND:VNOTE\r\n");
        var note = Assert.Single(notes);
        Assert.Equal("Second", note.Title);
        // The input has no UID, so a "urn:uuid:" one is made.
        Assert.StartsWith("urn:uuid:", note.Uid);
        var attachment = Assert.Single(note.Attachments);
        // An attachment without X-FILENAME is named by its position, starting at 1.
        Assert.Equal("Attachment 1", attachment.Filename);
    }

    // Job N2: on a profile without a mail account (none, or only a CalDAV one) the notes tree shows the Local
    // Folders, whose Notes folder keeps the notes a user writes.
    [Fact]
    public void NotesTreeShowsLocalFoldersWithoutAMailAccount()
    {
        var location = Path.Combine(Path.GetTempPath(), "renrivel-notes-" + Guid.NewGuid().ToString("N"));
        // Same static-property pattern as the new-mail test, reset in finally.
        var programAccountManager = typeof(Program).GetProperty(nameof(Program.AccountManager))!;
        try
        {
            using var dataStore = new RenriVel.Storage.Data.DataStore(location, RenriVel.Storage.Data.DataStoreOptions.None);
            using var settings = new RenriVel.Settings.Settings(dataStore);
            using var manager = new RenriVel.Accounts.DesktopAccountManager(dataStore, dataStore, false, new RenriVel.Protocols.DummyInteractionController(),
                new RenriVel.Security.MasterPasswordManager(settings), settings, new RenriVel.UI.Mail.SnippetList(dataStore), _ => { }, null!);
            programAccountManager.SetValue(null, manager);
            // The form handle and display settings are set up before the tree control is built, as
            // in the grid tests.
            using var form = new System.Windows.Forms.Form();
            _ = form.Handle;
            RenriVel.Common.UI.DisplaySettingsManager.Initialize();
            using var tree = new RenriVel.UI.Controls.Folders.controlNoteFolders();
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            // Both methods are non-public instance methods, invoked through reflection with
            // LocalFolders; each must return true.
            foreach (var method in new[] { "ShouldDisplayFolder", "ShouldShowAsParent" })
                Assert.True((bool)typeof(RenriVel.UI.Controls.Folders.controlNoteFolders).GetMethod(method, flags)!.Invoke(tree, new object[] { manager.LocalFolders })!);
            // The fallback account also has the DefaultNotes special folder.
            Assert.NotNull(manager.FallbackMailAccount.GetSpecialFolder(RenriVel.Storage.Application.SpecialFolderType.DefaultNotes, false));
        }
        finally
        {
            programAccountManager.SetValue(null, null);
            Directory.Delete(location, true);
        }
    }
}

// Job N3: a click on the "Add new note" row of the (multi-line) notes list opens a text box over the row, and the typed
// title goes into the new note (the click found no column above the content, and a multi-line list had no bounds for
// that row: the program ended in an error report).
public class NoteAddRowTests
{
    [Fact]
    public void TypingIntoTheAddNoteRowAddsANote()
    {
        using var form = new System.Windows.Forms.Form { Size = new System.Drawing.Size(600, 400) };
        _ = form.Handle;
        RenriVel.Common.UI.DisplaySettingsManager.Initialize();
        var notes = new List<NoteItem>();
        // A multi-line grid showing the add-item row in its multi-line style, the combination the
        // click below goes through.
        var grid = new RenriVel.Common.UI.Controls.ControlDataGrid.ControlDataGrid { Dock = System.Windows.Forms.DockStyle.Fill, MultiLine = true, ShowAddItemRow = true, UseMultilineStyleAddItemRowInSingleLine = true };
        grid.Columns.Add(new RenriVel.Common.UI.Controls.ControlDataGrid.DataGridColumn("Title", "Title", 300) { EditMode = RenriVel.Common.UI.Controls.ControlDataGrid.EditModeType.Editable });
        // The typed value goes into the new item's Title; null becomes an empty string.
        grid.SetAddItemRowSaveBindingInMultilineModeSetter<NoteItem>((item, value) => item.Title = value?.ToString() ?? string.Empty);
        grid.NeedItemToAdd += (_, e) => e.Item = new NoteItem();
        // NeedItemToAdd supplies the new item; AddingNewItem records it and confirms it by setting
        // AddedItem.
        grid.AddingNewItem += (_, e) => { notes.Add((NoteItem)e.ItemToAdd); e.AddedItem = e.ItemToAdd; };
        form.Controls.Add(grid);
        // Showing the docked form gives the grid its real size, so the click point lands on a row.
        form.Show();

        var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
        // OnMouseDown is protected on Control, so it is called through reflection. The point x 60,
        // y header height + 5 lies just under the column headers, in the first row, which is the
        // add row.
        typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", flags)!.Invoke(grid,
            new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, 60, grid.ShownColumnHeaderHeight + 5, 0) });
        // The grid's double-click timer tick is invoked directly rather than waited for; after it,
        // the next line finds exactly one TextBox.
        grid.GetType().GetMethod("timerDoubleClick_Tick", flags)!.Invoke(grid, new object[] { null!, EventArgs.Empty });
        grid.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text = "Shopping";
        // Saving ends the edit and runs the setter and AddingNewItem, so the list holds one note
        // titled "Shopping".
        grid.SaveChangesAndEndEditing();

        Assert.Equal("Shopping", Assert.Single(notes).Title);
    }
}
