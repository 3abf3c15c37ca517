using System.Collections.Generic;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;

namespace RenriVel.Import
{
	/// <summary>
	/// An <see cref="ImportQueue"/> that remembers the UIDs of every contact, event and task
	/// added to it, so an importer can tell a UID it already queued (and perhaps already wrote)
	/// from a new one.
	/// </summary>
	public class ImportQueueUidCache : ImportQueue
	{
		private readonly HashSet<string> uids = new HashSet<string>();

		public ImportQueueUidCache(Folder folder, int flushTimoutMs, int maxCachedText, int maxCount)
			: base(folder, flushTimoutMs, maxCachedText, maxCount)
		{
		}

		public bool ContainsCachedUid(string uid)
		{
			return uid != null && uids.Contains(uid);
		}

		public override void Add(ContactItem contact, int length)
		{
			if (contact.ComponentUid != null)
				uids.Add(contact.ComponentUid);
			base.Add(contact, length);
		}

		public override void Add(EventItem eventItem, int length)
		{
			if (eventItem.ComponentUid != null)
				uids.Add(eventItem.ComponentUid);
			base.Add(eventItem, length);
		}

		public override void Add(TaskItem task, int length)
		{
			if (task.ComponentUid != null)
				uids.Add(task.ComponentUid);
			base.Add(task, length);
		}
	}
}
