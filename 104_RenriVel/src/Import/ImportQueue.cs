using System;
using System.Collections.Generic;
using System.Diagnostics;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Import
{
	/// <summary>
	/// Collects imported items and writes them to their folder in batches: when
	/// <c>maxCount</c> items or <c>maxCachedText</c> units of text are waiting, when
	/// <c>flushTimeoutMs</c> has passed since the last write, and on dispose.
	/// </summary>
	public class ImportQueue : IDisposable
	{
		private readonly Folder folder;
		private readonly int flushTimeoutMs;
		private readonly int maxCachedText;
		private readonly int maxCount;

		private readonly List<MailItem> mails = new List<MailItem>();
		private readonly List<ContactItem> contacts = new List<ContactItem>();
		private readonly List<EventItem> events = new List<EventItem>();
		private readonly List<TaskItem> tasks = new List<TaskItem>();
		private readonly List<NoteItem> notes = new List<NoteItem>();

		private long cachedText;
		private readonly Stopwatch sinceFlush = Stopwatch.StartNew();

		public ImportQueue(Folder folder, int flushTimoutMs, int maxCachedText, int maxCount)
		{
			this.folder = folder;
			this.flushTimeoutMs = flushTimoutMs;
			this.maxCachedText = maxCachedText;
			this.maxCount = maxCount;
		}

		/// <summary>The folder the items are written to.</summary>
		public Folder Folder
		{
			get { return folder; }
		}

		/// <summary>The number of items waiting to be written.</summary>
		public int Count
		{
			get { return mails.Count + contacts.Count + events.Count + tasks.Count + notes.Count; }
		}

		public virtual void Add(MailItem mail)
		{
			mails.Add(mail);
			Added((long)mail.Size);
		}

		public void Add(ContactItem contact)
		{
			Add(contact, 100);
		}

		public virtual void Add(ContactItem contact, int length)
		{
			contacts.Add(contact);
			Added(length);
		}

		public virtual void Add(EventItem eventItem, int length)
		{
			events.Add(eventItem);
			Added(length);
		}

		public virtual void Add(TaskItem task, int length)
		{
			tasks.Add(task);
			Added(length);
		}

		public virtual void Add(NoteItem note, int length)
		{
			notes.Add(note);
			Added(length);
		}

		private void Added(long length)
		{
			cachedText += length;
			ConditionalFlush();
		}

		/// <summary>
		/// Writes the waiting items if a limit is reached or the flush time has passed.
		/// </summary>
		public void ConditionalFlush()
		{
			if (Count >= maxCount || cachedText >= maxCachedText || sinceFlush.ElapsedMilliseconds >= flushTimeoutMs)
				Flush();
		}

		/// <summary>
		/// Writes the waiting items to the folder.
		/// </summary>
		public virtual void Flush()
		{
			if (mails.Count > 0)
				folder.MailItems.AddRange(mails.ToArray());
			if (contacts.Count > 0)
				folder.ContactItems.AddRange(contacts.ToArray());
			if (events.Count > 0)
				folder.EventItems.AddRange(events.ToArray());
			if (tasks.Count > 0)
				folder.TaskItems.AddRange(tasks.ToArray());
			if (notes.Count > 0)
				folder.NoteItems.AddRange(notes.ToArray());

			Clear();
			sinceFlush.Restart();
		}

		/// <summary>
		/// Drops the waiting items without writing them.
		/// </summary>
		public void Clear()
		{
			mails.Clear();
			contacts.Clear();
			events.Clear();
			tasks.Clear();
			notes.Clear();
			cachedText = 0;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				Flush();
		}
	}
}
