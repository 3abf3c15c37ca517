using RenriVel.Storage.Application.Note;
using RenriVel.Utils;

namespace RenriVel.UI.Notes
{
	/// <summary>
	/// Operations on notes that the desktop windows share.
	/// </summary>
	public static partial class CommonOperations
	{
		/// <summary>
		/// The file name is the creation date prefix followed by the title, with "note" used when
		/// the title is blank. A note made from a journal entry is a calendar file (.ics), any other
		/// a note file (.note), as when notes are dragged out.
		/// </summary>
		public static string GenerateFilename(NoteItem note)
		{
			var trim = string.IsNullOrWhiteSpace(note.Title) ? "note" : note.Title.Trim();
			var name = $"{PathUtils.GetDatePrefix(note.Created)} {trim}".Trim();
			var extension = note.OriginalvNote is RenriVel.VObject.Journal ? ".ics" : ".note";
			return PathUtils.CreateValidFilename(name + extension);
		}
	}
}
