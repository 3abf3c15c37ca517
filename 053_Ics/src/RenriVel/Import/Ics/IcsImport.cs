using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using RenriVel.Note;
using RenriVel.Schedule;
using RenriVel.Schedule.Event;
using RenriVel.Schedule.Task;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Schedule;
using RenriVel.VObject;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.CalendarProperties;
using RenriVel.Streams;

namespace RenriVel.Import.Ics;

using RenriVel.Import.Ics.Resources;

public class IcsImport : Importer
{
	#region Declarations

	/// <summary>
	/// Index of the current file; together with progressDone, a 0..1 fraction within that file, it
	/// gives the overall percentage.
	/// </summary>
	private int                    filesDone;
	/// <summary>
	/// Stays 0 for calendar imports, so updateProgress then uses progressDone alone as the overall
	/// fraction.
	/// </summary>
	private int                    filesTodo;
	private float                  progressDone;
	private string                 progressAction;
	private string                 progressFile;
	/// <summary>
	/// Earliest UTC time at which a non-forced setProgressAction may report again, which limits
	/// reports to one every reportProgressMs.
	/// </summary>
	private DateTime               nextProgressUpdate;
	private int                    actualPercent;
	private string                 actualMessage;
	/// <summary>
	/// Set when actualPercent or actualMessage changes and cleared by reportProgress, so state that
	/// has not changed is not reported again.
	/// </summary>
	private bool                   changedPercent;
	private bool                   changedMessage;
	private IImportProgress        progress;
	private string[]               files;
	/// <summary>
	/// True only through the Calendar constructor, which leaves files null.
	/// </summary>
	private bool                   importFromCalendar;
	private Calendar               importCalendar;

	private readonly int reportProgressMs = 250;

	#endregion

	#region Construction

	/// <summary>
	/// Setup the Ics import for a calendar
	/// </summary>
	/// <param name="calendar">The calendar that should be imported</param>
	public IcsImport(Calendar calendar)
	{
		this.importFromCalendar = true;
		this.importCalendar     = calendar;
	}

	#endregion
	#region Construction

	/// <summary>
	/// Setup the Ics import for a ics file
	/// </summary>
	/// <param name="path">Path to the ics file, multiple files can be seperated via ";"</param>
	public IcsImport(string path)
	{
		// Empty segments are dropped, so "a.ics;;b.ics;" gives two paths; whitespace around a path
		// is kept.
		this.files = path.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
	}
	/// <summary>
	///     Setup the Ics import for a ics file
	/// </summary>
	/// <param name="files">Path to ics files</param>
	public IcsImport(IEnumerable<string> files)
	{
		// Copies the sequence, so later changes to the caller's collection do not affect Import.
		this.files = new List<string>(files).ToArray();
	}
	#endregion

	#region Helpers

	protected void initProgress(int items)
	{
		this.filesTodo  = items;
		this.filesDone = 0;
	}

	/// <summary>
	/// Moves to file number itemIndex, resets progress within the file to 0 and reports at once
	/// without throttling.
	/// </summary>
	protected void setProgressFile(string file, string action, int itemIndex)
	{
		this.filesDone   = itemIndex;
		this.progressAction = action;
		this.progressFile   = shortenPath(file);
		this.progressDone   = 0;

		this.updateProgress();
		this.updateProgressMessage();
		this.reportProgress();
	}

	/// <summary>
	///     Shorten a path if it is too long
	/// </summary>
	private string shortenPath(string file)
	{
		// A path over 42 characters keeps its first 20 and last 20 characters around an ellipsis;
		// for example, a 60-character path loses its middle 20 characters and becomes 41 long.
		const int maxWidth  = 42;
		const int tooShortL = 20;
		const int tooShortR = 20;

		return file.Length > maxWidth ? $"{file.Substring(0, tooShortL)}…{file.Substring(file.Length - tooShortR)}" : file;
	}

	/// <summary>
	/// Always records the action and fraction, but reports only when force is set or the throttle
	/// window has passed, so the frequent per-component calls cost little.
	/// </summary>
	protected void setProgressAction(string action, float progress, bool force)
	{
		this.progressAction = action;
		this.progressDone   = progress;

		if (!force && DateTime.UtcNow < this.nextProgressUpdate)
			return;

		this.updateProgress();
		this.updateProgressMessage();
		this.reportProgress();
		this.nextProgressUpdate = DateTime.UtcNow.AddMilliseconds(reportProgressMs);
	}

	protected void setProgress(float progress)
	{
		this.progressDone = progress;

		this.updateProgress();
		this.reportProgress();
	}

	protected void updateProgress()
	{
		// Example: with 4 files, filesDone 1 and progressDone 0.5, the fraction is (1+0.5)/4 =
		// 0.375, which truncates to 37; the result is then clamped to 0..100.
		int newProgressPercent = (int)((this.filesTodo > 0 ? ((this.filesDone + this.progressDone)/(float)this.filesTodo) : this.progressDone) * 100);
		if (newProgressPercent < 0)
			newProgressPercent = 0;
		else if (newProgressPercent > 100)
			newProgressPercent = 100;
		if (newProgressPercent != this.actualPercent)
		{
			this.actualPercent    = newProgressPercent;
			this.changedPercent = true;
		}
	}

	protected void updateProgressMessage()
	{
		if (importFromCalendar)
		{
			this.actualMessage = this.progressAction;
		}
		else
		{
			// Shows the file number 1-based: index 0 of 3 files appears as 1 and 3.
			this.actualMessage = string.Format(Ics.ActionMessage, this.progressFile, this.progressAction, this.filesDone+1, this.filesTodo);
		}
		// Set on every call, so each call leads to a report at the next reportProgress.
		this.changedMessage = true;
	}

	protected void reportProgress()
	{
		// A message change reports and clears both flags; a change in percent only reports the
		// current message again and clears just its own flag.
		if (this.changedMessage)
		{
			this.progress?.Report(this.actualPercent, 100, this.actualMessage);
			this.changedPercent = false;
			this.changedMessage = false;
		}
		else if (this.changedPercent)
		{
			this.progress?.Report(this.actualPercent, 100, this.actualMessage);
			this.changedPercent = false;
		}
	}
	#endregion

	/// <inheritdoc/>
	public override long GetCountEstimate()
	{
		return 100;
	}

	/// <inheritdoc/>
	public override void Import(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress)
	{
		// Stored so that getStream can log download retries.
		this.progress = progress;
		if (importFromCalendar)
		{
			if (this.importCalendar == null)
				return;
			ImportFromCalendar(cancellationToken, target, progress, this.importCalendar, "");
			return;
		}
		if (files == null)
			return;
		this.initProgress(files.Length);
		for (int i = 0; i < files.Length; i++)
		{
			// ImportFile does not catch the cancellation exception, so it leaves Import.
			cancellationToken.ThrowIfCancellationRequested();
			string file = files[i];
			this.setProgressFile(file, Ics.ActionGet, i);
			ImportFile(cancellationToken, target, progress, file);
		}
	}

	private void ImportFile(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress, string file)
	{
		long fileSize = 1;
		try
		{
			// The stream is disposed once its calendar has been imported, and also when one of the
			// exceptions below is caught.
			using (var stream = this.getStream(file, out fileSize))
			{
				cancellationToken.ThrowIfCancellationRequested();
				// Reading counts as the first quarter of this file's progress; ImportFromCalendar
				// continues from 0.5.
				setProgressAction(Ics.ActionRead, 0.25f, true);

				var calendar = new Calendar(new StreamReader(stream));

				ImportFromCalendar(cancellationToken, target, progress, calendar, file);
			}
		}
		catch (ArgumentException ex)
		{
			// Each caught failure becomes a warning for this file and Import moves on to the next
			// file; exceptions of other types propagate.
			progress.LogWarning(file, string.Format(Ics.ErrorOpen, file, ex.Message));
		}
		catch (NotSupportedException ex)
		{
			progress.LogWarning(file, string.Format(Ics.ErrorNotSupported, file, ex.Message));
		}
		catch (System.Net.WebException ex)
		{
			progress.LogWarning(file, string.Format(Ics.ErrorWebFile, file, ex.Message));
		}
		catch (FileNotFoundException)
		{
			// FileNotFoundException derives from IOException, so this catch must stay above the
			// IOException one to get its own message.
			progress.LogWarning(file, string.Format(Ics.ErrorFileNotFound, file));
		}
		catch (IOException ex)
		{
			progress.LogWarning(file, string.Format(Ics.ErrorIO, file, ex.Message));
		}
		catch (UnauthorizedAccessException)
		{
			progress.LogWarning(file, string.Format(Ics.ErrorUnauthorized, file));
		}
		catch (FormatException ex)
		{
			progress.LogWarning(file, string.Format(Ics.ErrorImportingFile, file, ex.Message));
		}
	}

	/// <summary>
	/// Returns false only when no import queue is available; it returns true even if some
	/// components failed and were logged.
	/// </summary>
	private bool ImportFromCalendar(CancellationToken cancellationToken, IImportTarget target, IImportProgress progress, Calendar calendar, string file)
	{
		// Maps the Uids of recurring masters queued in the first pass to their items, so overrides
		// in the second pass can attach to them; a later master with the same Uid replaces the
		// earlier entry.
		var eventImports = new Dictionary<string, EventItem>();
		var todoImports  = new Dictionary<string, TaskItem>();

		int todo = calendar.Components.Count();
		setProgressAction(string.Format(Ics.ActionImportSimple, 0, todo), 0.5f, true);
		using (var queue = target.GetImportQueue(FolderType.Event))
		{
			if (queue == null)
			{
				progress.LogWarning(file, Ics.ErrorFailedToGetImportQueue);
				return false;
			}

			// We need this to avoid the mail getting a version id...
			calendar.Method = null;

			// Counts across all three passes, so the progress fraction keeps rising from 0.5
			// towards 1.
			int done = 0;

			// First store all normal events
			foreach (var e in calendar.Components.FindAll<ScheduleComponent>().Where(c => c.RecurrenceId == null))
			{
				try
				{
					cancellationToken.ThrowIfCancellationRequested();

					if (e is Event)
					{
						var eventItem = new EventItem(new EventComposer(calendar, (Event)e, null), false);
						queue.Add(eventItem, e.GetApproximateSize());
						// Only recurring masters that have a Uid are remembered; an override whose
						// Uid is not found is imported as a standalone item in the second pass.
						if (((Event)e).RecurrenceRule != null && (string)((Event)e).Uid != null)
							eventImports[((Event)e).Uid] = (EventItem)eventItem;
					}
					else if (e is Todo)
					{
						var todoItem = new TaskItem(new TaskComposer(calendar, (Todo)e, null));
						queue.Add(todoItem, e.GetApproximateSize());
						if (((Todo)e).RecurrenceRule != null && (string)((Todo)e).Uid != null)
							todoImports[((Todo)e).Uid] = (TaskItem)todoItem;
					}
				}
				catch (Exception ex)
				{
					// The failing component is skipped but still counted as done.
					progress.LogWarning(file, ex.Message);
				}

				done++;
				// Example: with 10 components and 4 done, the fraction is 0.5 + 0.5*4/10 = 0.7;
				// the call is not forced, so it is throttled.
				setProgressAction(string.Format(Ics.ActionImportSimple, done, todo), 0.5f + 0.5f * done / (float)todo, false);
			}

			// Las store all events with a RecurrenceId
			var existsOid = new HashSet<OidRecurrenceIdPair>();

			// Forced so the new action text appears right away.
			setProgressAction(string.Format(Ics.ActionImportOverriden, done, todo), 0.5f + 0.5f * done / (float)todo, true);
			foreach (var e in calendar.Components.FindAll<ScheduleComponent>().Where(c => c.RecurrenceId != null))
			{
				try
				{
					cancellationToken.ThrowIfCancellationRequested();

					if (e is Event)
					{
						EventComposer c;
						EventItem eventItem;
						// The override takes the master item's ComponentUid and is composed
						// against that item.
						if (((Event)e).Uid != null && eventImports.TryGetValue(((Event)e).Uid, out eventItem))
						{
							((Event)e).Uid = new Uid(eventItem.ComponentUid);
							c = new EventComposer(calendar, (Event)e, eventItem);

							// We need to check for exact duplicates but want to keep the timezone info.
							// As a workaround, we always use the utc value.
							var p = new OidRecurrenceIdPair(eventItem.DataObject.Oid, c.RecurrenceIdUtc);
							// Example: overrides at 10:00+02:00 and at 08:00Z form the same pair,
							// so only the first is queued.
							if (existsOid.Contains(p))
								c = null;
							else
								existsOid.Add(p);
						}
						else
						{
							// We need to remove the recurrence id as this concept is not supported...
							((Event)e).RecurrenceId = null;

							// With no known master, the override is composed as a standalone
							// event.
							c = new EventComposer(calendar, (Event)e, null);
						}

						if (c != null)
							queue.Add(new EventItem(c, false), e.GetApproximateSize());
					}
					else if (e is Todo)
					{
						TaskComposer c;
						TaskItem todoItem;
						if (((Todo)e).Uid != null && todoImports.TryGetValue(((Todo)e).Uid, out todoItem))
						{
							((Todo)e).Uid = new Uid(todoItem.ComponentUid);
							c = new TaskComposer(calendar, (Todo)e, todoItem);

							// We need to check for exact duplicates but want to keep the timezone info.
							// As a workaround, we always use the utc value.
							var p = new OidRecurrenceIdPair(todoItem.DataObject.Oid, c.RecurrenceIdUtc);
							if (existsOid.Contains(p))
								c = null;
							else
								existsOid.Add(p);
						}
						else
						{
							// We need to remove the recurrence id as this concept is not supported...
							((Todo)e).RecurrenceId = null;

							c = new TaskComposer(calendar, (Todo)e, null);
						}

						if (c != null)
							queue.Add(new TaskItem((ITask)c), e.GetApproximateSize());
					}
				}
				catch (Exception ex)
				{
					progress.LogWarning(file, ex.Message);
				}

				done++;
				// Forced on the last component so the final state is not lost to throttling.
				setProgressAction(string.Format(Ics.ActionImportOverriden, done, todo), 0.5f + 0.5f * done / (float)todo, done == todo);

			}

			// Now add all other items
			foreach (var j in calendar.Components.FindAll<Journal>())
			{
				try
				{
					// Journals become note items and share the queue and the progress count with
					// the passes above.
					var c = NoteConvert.CreatePayloadFromVObject(j, null, null);
					queue.Add(new NoteItem(c, false), j.GetApproximateSize());
				}
				catch (Exception ex)
				{
					progress.LogWarning(file, ex.Message);
				}

				done++;
				setProgressAction(string.Format(Ics.ActionImportOverriden, done, todo), 0.5f + 0.5f * done / (float)todo, done == todo);
			}

		} // Flush cache entries

		return true;
	}

	/// <summary>
	/// http and https URLs are downloaded fully into memory in up to 3 attempts; any other string
	/// is opened as a local file for shared reading.
	/// </summary>
	private Stream getStream(string file, out long fileSize)
	{
		if (file.StartsWith("http://") || file.StartsWith("https://"))
		{
			// After each failed attempt the wait is 2 s, then 4 s, then 8 s; a successful attempt
			// breaks out of the loop before sleeping.
			int retries = 1;
			var wait    = TimeSpan.FromSeconds(2);
			byte[] result = [];

			using (var httpClient = new HttpClient())
			{
				while (retries <= 3)
				{
					try
					{
						// Waits synchronously for the download; only HttpRequestException is
						// retried here, and other exceptions leave the method.
						result = httpClient.GetByteArrayAsync(file).GetAwaiter().GetResult();
						break;
					}
					catch (HttpRequestException ex)
					{
						progress?.LogWarning(file, $"Error downloading content (attempt {retries}/{3}): '{ex.Message}'.");
					}

					System.Threading.Thread.Sleep(wait);
					wait += wait;
					++retries;
				}

				// If all three attempts fail, result is still the empty array, so an empty stream
				// is returned.
				fileSize = result.Length;
				return new ScatteredMemoryStream(result);
			}
		}

		// File.Open raises FileNotFoundException, IOException or UnauthorizedAccessException,
		// which ImportFile turns into warnings.
		var stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.Read);
		fileSize = stream.Length;
		return stream;
	}
}

/// <summary>
/// Key for the set of seen overrides: two pairs are equal when both Oid and RecurrenceId are equal.
/// </summary>
internal class OidRecurrenceIdPair
{
	private ulong    oid;
	private DateTime recurrenceId;

	public OidRecurrenceIdPair(ulong oid, DateTime recurrenceId)
	{
		this.oid          = oid;
		this.recurrenceId = recurrenceId;
	}

	public ulong Oid => this.oid;

	public DateTime RecurrenceId => this.recurrenceId;

	public override int GetHashCode()
	{
		// XORs both hashes, so equal pairs get equal hash codes, as Equals requires.
		return this.Oid.GetHashCode() ^ this.recurrenceId.GetHashCode();
	}

	public override bool Equals(object obj)
	{
		var other = obj as OidRecurrenceIdPair;
		// For an object that is not a pair, this is reference equality, which yields false.
		if (other == null)
			return base.Equals(obj);
		if (!this.Oid.Equals(other.Oid))
			return false;
		return this.RecurrenceId.Equals(other.RecurrenceId);
	}

	public override string ToString()
	{
		return $"{this.Oid}: {this.RecurrenceId}";
	}
}
