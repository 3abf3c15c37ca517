/*
 * Describes notes to the browser print pipeline with a fixed start sort, links kept, and
 * plain-text mode following the user setting.
 */
namespace RenriVel.Printing.Note;

using RenriVel.Storage.Application.Note;

internal class NotePrintView : BrowserPrintView<NoteItem>
{
    public NotePrintView()
    {
    }
        
    public NotePrintView(List<NoteItem> values) : base(values)
    {
    }

    /// <summary>
    /// The getter always returns Start and the setter discards any value, so callers cannot change
    /// the sort order.
    /// </summary>
    public override SortParameter SortBy { get => SortParameter.Start; set { } }

    public override bool NoLinks()
    {
        return false;
    }

    public override bool PlainText()
    {
        return Program.Settings.ReadInPlaintext;
    }
}
