/*
 * Choices for handling a note that is already present: ignore, overwrite, append or ask.
 */
using System.Text.Json.Serialization;

namespace RenriVel.QuickActions
{
    public enum AddNoteActionExistingNote
    {
        Ignore,
        Overwrite,
        Append,
        Ask
    }
}
