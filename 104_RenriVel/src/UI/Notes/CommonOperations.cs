using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.UI.DataObjects;
using RenriVel.UI.Forms;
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

		/// <summary>
		/// Opens a new message with the note's title as subject and its body as text.
		/// </summary>
		public static void Forward(NoteItem note, IWin32Window owner)
		{
			formSendMail.CreateNew(new MailAddress[0], note.Title ?? string.Empty, note.Body ?? string.Empty, AccountUtils.GetMailAccount(note)).Show(owner);
		}

		/// <summary>
		/// Opens a new message with each note attached as a message of its own.
		/// </summary>
		public static void ForwardAsAttachment(IEnumerable<NoteItem> notes)
		{
			var mails = notes.Select(note => (IMail)BaseCommonOperations.CreateForwardMail(note)).ToList();
			if (mails.Count > 0)
				formSendMail.CreateForwardAsAttachment(mails).Show();
		}

		/// <summary>
		/// Moves or copies the notes into the target folder, as a drop of them there would; without
		/// a folder the user picks one.
		/// </summary>
		public static void MoveOrCopyToFolder(IWin32Window owner, IList<NoteItem> notes, Folder targetFolder, bool move)
		{
			if (targetFolder == null)
			{
				using var dialog = new formSelectFolder(formSelectFolder.LastSelectedNoteFolder, FolderType.Note);
				if (dialog.ShowDialog(owner) != DialogResult.OK)
					return;
				targetFolder = dialog.SelectedFolder;
			}

			if (targetFolder == null || notes.Count == 0)
				return;

			NoteDataObject.PasteFromDataObject(NoteDataObject.Create(notes), targetFolder, move ? DragDropEffects.Move : DragDropEffects.Copy);
		}

		/// <summary>
		/// Writes the note into a file the user picks, in the form notes are dragged out in.
		/// </summary>
		public static async Task SaveAsAsync(IWin32Window owner, NoteItem note)
		{
			using var saveDialog = new SaveFileDialog
			{
				FileName = GenerateFilename(note),
				DefaultExt = Path.GetExtension(GenerateFilename(note)),
				RestoreDirectory = true
			};

			if (await RenriVel.Common.UI.CommonUIUtils.ShowDialogAsync(saveDialog, owner) != DialogResult.OK)
				return;

			writeNote(note, saveDialog.FileName);
		}

		/// <summary>
		/// Writes each note into its own file in a folder the user picks.
		/// </summary>
		public static async Task SaveAsAsync(IWin32Window owner, IEnumerable<NoteItem> notes)
		{
			var list = notes.ToList();
			if (list.Count == 1)
			{
				await SaveAsAsync(owner, list[0]);
				return;
			}

			using var folderDialog = new FolderBrowserDialog();
			if (list.Count == 0 || folderDialog.ShowDialog(owner) != DialogResult.OK)
				return;

			foreach (var note in list)
				writeNote(note, PathUtils.GenerateUnique(folderDialog.SelectedPath, GenerateFilename(note)));
		}

		private static void writeNote(NoteItem note, string path)
		{
			using var writer = new StreamWriter(path, false, new UTF8Encoding(false));
			note.vNote.Write(writer);
		}

		public static void ShowProperties(IWin32Window owner, NoteItem note)
		{
			using var properties = new FormItemProperties(note);
			properties.ShowDialog(owner);
		}
	}
}
