using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using IcsResources = RenriVel.Import.Ics.Resources.Ics;
using RenriVel.Note;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.VObject;

namespace RenriVel.Import.Ics;

/// <summary>
/// Imports vNote files (.vnt): every VNOTE of every file becomes a note in the target's notes
/// folder. A note that cannot be read is logged and skipped, the rest of its file is still read.
/// </summary>
public class VNoteImport : Importer
{
	private readonly List<string> files;

	public VNoteImport(IEnumerable<string> files)
	{
		this.files = files.ToList();
	}

	public override long GetCountEstimate() => files.Count;

	public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
	{
		using var queue = target.GetImportQueue(FolderType.Note);
		if (queue == null)
		{
			progress.LogWarning(string.Empty, IcsResources.ErrorFailedToGetImportQueue);
			return;
		}

		for (int i = 0; i < files.Count; i++)
		{
			cancellationToken.ThrowIfCancellationRequested();
			progress.Report(i, files.Count, string.Format(IcsResources.ActionImportSimple, i, files.Count));

			try
			{
				using var reader = new NoteReader(new StreamReader(files[i]));
				while (!reader.EndOfStream)
				{
					cancellationToken.ThrowIfCancellationRequested();
					try
					{
						var note = new RenriVel.VObject.Note();
						reader.LoadNote(note);
						queue.Add(new NoteItem(NoteConvert.CreatePayloadFromVObject(note, null, null), false), note.GetApproximateSize());
					}
					catch (FormatException ex)
					{
						progress.LogWarning(files[i], ex.Message);
						reader.Recover();
					}
				}
			}
			catch (IOException ex)
			{
				progress.LogWarning(files[i], ex.Message);
			}
		}

		progress.Report(files.Count, files.Count, string.Format(IcsResources.ActionImportSimple, files.Count, files.Count));
	}
}
