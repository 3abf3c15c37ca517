/*
 * Compares attachment history items by one chosen field (date, direction, file name or file
 * extension) for sorting a list. The sort type and order are set in the constructor or through
 * properties, and changing either clears the Sorted flag. The caller can use that flag to know the
 * list needs sorting again.
 */
using RenriVel.Logging;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RenriVel.UI.History
{
	public class AttachmentHistoryComparer : IComparer<AttachmentHistoryItem>
	{
		private SortOrder sortOrder;
		private AttachmentHistorySortType sortType;
		private bool sorted = false;

		public AttachmentHistoryComparer(SortOrder sortOrder, AttachmentHistorySortType sortType)
		{
			this.sortOrder = sortOrder;
			this.sortType = sortType;
		}

		/// <summary>
		/// A null item counts as the earliest date, as Incoming, or as a null file name. Any order
		/// other than Ascending negates the result, so None sorts like descending. Types without a
		/// case throw NotImplementedException.
		/// </summary>
		public int Compare(AttachmentHistoryItem x, AttachmentHistoryItem y)
		{
			var result = 0;

			switch (sortType)
			{
				case AttachmentHistorySortType.Date:
					{
						result = DateTime.Compare(x?.Date ?? DateTime.MinValue, y?.Date ?? DateTime.MinValue);
						break;
					}
				case AttachmentHistorySortType.Direction:
					{
						result = (int)(x?.Direction ?? HistoryItemDirection.Incoming) - (int)(y?.Direction ?? HistoryItemDirection.Incoming);
						break;
					}
				case AttachmentHistorySortType.FileName:
					{
						result = String.Compare(x?.Filename, y?.Filename, true);
						break;
					}
				case AttachmentHistorySortType.Icon:
					{
						// Icon sorting compares file extensions without case, so ".PDF" and ".pdf"
						// are equal.
						result = String.Compare(Path.GetExtension(x?.Filename), Path.GetExtension(y?.Filename), true);
						break;
					}
				default:
					{
						throw new NotImplementedException(String.Format("AttachmentHistoryComparer not implemented AttachmentHistorySortType ({0})", this.SortType));
					}
			}

			if (this.sortOrder == SortOrder.Ascending)
				return result;
			else
				return -result;
		}

		public SortOrder SortOrder
		{
			get
			{
				return this.sortOrder;
			}
			set
			{
				if (this.sortOrder != value)
				{
					this.sortOrder = value;
					this.sorted = false;
				}
			}
		}

		public AttachmentHistorySortType SortType
		{
			get
			{
				return this.sortType;
			}
			set
			{
				if (this.sortType != value)
				{
					this.sortType = value;
					this.sorted = false;
				}
			}
		}

		/// <summary>
		/// Only cleared by this class; the caller sets it after sorting.
		/// </summary>
		public bool Sorted
		{
			get
			{
				return this.sorted;
			}
			set
			{
				this.sorted = value;
			}
		}
	}
}
