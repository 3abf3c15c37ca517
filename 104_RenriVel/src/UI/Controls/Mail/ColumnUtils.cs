using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.UI.Controls.Mail
{
	/// <summary>
	/// Sort decisions shared by the message and conversation lists.
	/// </summary>
	internal static class ColumnUtils
	{
		/// <summary>
		/// Whether the first row is selected. A primary sort on ShowAfterDate or OriginationDate
		/// selects first only when descending; otherwise a second sort on one of those dates
		/// decides by its own direction; failing both, the first row is selected when the primary
		/// sort is ascending. sortFields must hold at least one entry.
		/// </summary>
		public static bool MailShouldSelectFirst(SortField[] sortFields)
		{
			if (IsDateSort(sortFields[0]))
				return sortFields[0].Sort == SortField.SortOrder.Descending;

			if (sortFields.Length > 1 && IsDateSort(sortFields[1]))
				return sortFields[1].Sort == SortField.SortOrder.Descending;

			return sortFields[0].Sort == SortField.SortOrder.Ascending;
		}

		/// <summary>
		/// Whether the pinned messages form the last group: the primary sort is on the pinned flag
		/// in its own (ascending) direction, which puts the pinned items after the others.
		/// </summary>
		public static bool MailPinnedGroupAtEnd(SortField[] sortFields)
		{
			if (sortFields.Length == 0)
				return false;

			var first = sortFields[0];
			return (first.Expression == MailSort.Pinned.Expression && first.Sort == MailSort.Pinned.Sort) ||
				(first.Expression == ConversationSort.HasPinnedMessages.Expression && first.Sort == ConversationSort.HasPinnedMessages.Sort);
		}

		private static bool IsDateSort(SortField sortField)
		{
			return sortField.Expression.Equals(MailSort.ShowAfterDate.Expression) ||
				sortField.Expression.Equals(MailSort.OriginationDate.Expression);
		}
	}
}
