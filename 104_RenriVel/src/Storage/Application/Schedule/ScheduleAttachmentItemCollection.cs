/*
 * Presents a schedule item's attachments as one sequence: the parent item's attachments come
 * first, then the item's own ones from the base collection, which count only while the item has a
 * data object.
 */
using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Data;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Schedule
{
	public class ScheduleAttachmentItemCollection<TItem> :
		AttachmentItemCollection<TItem, IScheduleRepositoryItem>
		where TItem : ScheduleItem<TItem>, IAttachmentsItem, new()
	{
		public ScheduleAttachmentItemCollection(TItem parentItem)
			: base(parentItem)
		{
		}

		public override int Count
		{
			get
			{
				// Example: a parent with 2 attachments and an item with 3 gives 5, or 2 while
				// DataObject is null.
				return (parentItem.parentItem != null ? parentItem.parentItem.Attachments.Count : 0)
				       + (parentItem.DataObject != null ? base.Count : 0);
			}
		}

		internal int CountWithoutParent
		{
			get
			{
				// Counts only the item's own attachments.
				return base.Count;
			}
		}

		public override IEnumerator<IAttachment> GetEnumerator()
		{
			if (parentItem.parentItem != null)
			foreach (var attachment in parentItem.parentItem.Attachments)
			{
				yield return attachment;
			}

			if (parentItem.DataObject != null)
				foreach (var attachment in GetBaseEnumeratorHelper())
				{
					yield return attachment;
				}
		}

		internal IEnumerator<IAttachment> GetBaseEnumeratorHelper()
		{
			// Gives access to the base enumeration, which the override hides.
			return base.GetEnumerator();
		}
	}
}
