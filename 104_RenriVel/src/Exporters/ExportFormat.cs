namespace RenriVel.Exporters
{
    /// <summary>
    /// The file format notes are exported to (see <see cref="Ics.NoteExport"/>): vNote, an HTML page
    /// or plain text.
    /// </summary>
    public enum ExportFormat
    {
        VNote,
        HTML,
        Plain,
    }
}
