/*
 * Exposes the recurrence settings of a schedule item as an AbstractRecurrenceRule without storing
 * anything itself: every getter reads, and every setter writes, parentItem.DataObject.Recurrence.
 * Each setter first compares the new value with the stored one and does nothing when they match.
 * Otherwise it calls BeginUpdate on the parent, writes the value, reports the changed field names
 * through UpdateField and calls EndUpdate. Array properties are compared element by element
 * through ArrayEquals, and their getters return an empty array in place of a stored null. Setting
 * Frequency can also change the item's type and, when the item becomes Single, its start and end
 * times.
 */
using System;

namespace RenriVel.Storage.Application.Recurrence
{
	public class ScheduleRecurrenceRule<TItem> : RenriVel.Schedule.Recurrence.AbstractRecurrenceRule where TItem : RenriVel.Storage.Application.Schedule.ScheduleItem<TItem>, IItemCreation<TItem, RenriVel.Storage.Schedule.Data.IScheduleRepositoryItem>, new()
	{
		/// <summary>
		/// The item whose DataObject holds every recurrence value; the rule keeps no copy, so each
		/// getter sees whatever that data object currently holds.
		/// </summary>
		private RenriVel.Storage.Application.Schedule.ScheduleItem<TItem> parentItem;

		/// <summary>
		/// Lets the base rule reach the owning item as its IRecurringItem.
		/// </summary>
		protected override RenriVel.Schedule.Recurrence.IRecurringItem recurringItem
		{
			get
			{
				return this.parentItem;
			}
		}

		/// <summary>
		/// Only code in this assembly can create a rule; parentItem is kept as given and every
		/// member dereferences it, so a null parent fails on first use.
		/// </summary>
		internal ScheduleRecurrenceRule(RenriVel.Storage.Application.Schedule.ScheduleItem<TItem> parentItem)
		{
			this.parentItem = parentItem;
		}

		public override DateTime RecurrenceStart
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.RecurrenceStart;
			}
			set
			{
				// The comparison uses the value before its Kind is reset; DateTime equality looks
				// only at ticks, so sending the same time again with a different Kind changes
				// nothing.
				if (this.parentItem.DataObject.Recurrence.RecurrenceStart != value)
				{
					// The stored start always has Kind Unspecified whatever the caller passed,
					// e.g. a Utc 09:00 is stored as 09:00 Unspecified without any conversion.
					DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
					// Every setter here runs BeginUpdate, the write, UpdateField with the written
					// field's name, then EndUpdate, in that order.
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.RecurrenceStart = dateTime;
					this.parentItem.UpdateField(this.parentItem, new string[] { "recurrenceStart" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override TimeSpan RecurrenceDuration
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.RecurrenceDuration;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.RecurrenceDuration != value)
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.RecurrenceDuration = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "recurrenceDuration" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override RenriVel.Schedule.Recurrence.RecurrenceFrequency Frequency
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.Frequency;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.Frequency != value)
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.Frequency = value;
					// Frequency NoRecurrence turns the item into a Single; any other frequency makes it a
					// RecurrenceMaster.
					RenriVel.Schedule.Recurrence.RecurringItemType type = (value == RenriVel.Schedule.Recurrence.RecurrenceFrequency.NoRecurrence ? RenriVel.Schedule.Recurrence.RecurringItemType.Single : RenriVel.Schedule.Recurrence.RecurringItemType.Recurring);
					// When the type stays the same, e.g. changing Daily to Weekly on an item that
					// already recurs, only "frequency" is reported, in the else branch below.
					if (this.parentItem.DataObject.Type != type)
					{
						this.parentItem.DataObject.Type = type;
						// Turning a series back into a single item gives it concrete times taken
						// from the rule: with RecurrenceStart 09:00 and RecurrenceDuration 1:30,
						// Start becomes 09:00 and End 10:30, and each is then converted to UTC and
						// to local time through its own time zone.
						if (type == RenriVel.Schedule.Recurrence.RecurringItemType.Single)
						{
							this.parentItem.DataObject.Start = this.RecurrenceStart;
							this.parentItem.DataObject.StartUtc = RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToUtc(this.parentItem.DataObject.Start, this.parentItem.StartTimeZone);
							this.parentItem.DataObject.StartLocal = RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToLocalTimeZone(this.parentItem.StartTimeZone, this.parentItem.DataObject.Start);
							this.parentItem.DataObject.End = this.RecurrenceStart + this.RecurrenceDuration;
							this.parentItem.DataObject.EndUtc = RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToUtc(this.parentItem.DataObject.End, this.parentItem.EndTimeZone);
							this.parentItem.DataObject.EndLocal = RenriVel.Schedule.TimeZone.TimeZoneConvert.ConvertTimeToLocalTimeZone(this.parentItem.EndTimeZone, this.parentItem.DataObject.End);
							this.parentItem.UpdateField(this.parentItem, new string[] { "frequency", "type", "start", "end", "startUtc", "endUtc" });
						}
						else
						{
							// Becoming recurring leaves Start and End as they were; only the
							// frequency and the type are reported.
							this.parentItem.UpdateField(this.parentItem, new string[] { "frequency", "type" });
						}
					}
					else
					{
						this.parentItem.UpdateField(this.parentItem, new string[] { "frequency" });
					}
					this.parentItem.EndUpdate();
				}
			}
		}

		public override DateTime Until
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.Until;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.Until != value)
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.Until = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "until" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int Count
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.Count;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.Count != value)
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.Count = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "count" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int Interval
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.Interval;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.Interval != value)
				{
					// The range check runs only after the inequality test, so a value below 1 is
					// rejected only when it differs from the stored one; with a stored 2, setting
					// 0 throws before BeginUpdate and nothing is written.
					if (value < 1)
					{
						throw new ArgumentOutOfRangeException("value");
					}
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.Interval = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "interval" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] BySecond
		{
			get
			{
				// A stored null is never returned; a fresh empty array is made on each call, so
				// changes made to it are not kept.
				return this.parentItem.DataObject.Recurrence.BySecond ?? new int[0];
			}
			set
			{
				// ArrayEquals treats null and an empty array as different, so setting new int[0]
				// over a stored null still writes and reports "bySecond".
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.BySecond, value))
				{
					this.parentItem.BeginUpdate();
					// The caller's array is stored by reference, so later changes to that array
					// alter the rule without any UpdateField call.
					this.parentItem.DataObject.Recurrence.BySecond = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "bySecond" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] ByMinute
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ByMinute ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.ByMinute, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByMinute = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byMinute" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] ByHour
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ByHour ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.ByHour, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByHour = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byHour" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override RenriVel.Schedule.Recurrence.WeekDayNum[] ByDay
		{
			get
			{
				// WeekDayNum elements are compared through EqualityComparer default, so the change
				// test depends on how WeekDayNum defines equality.
				return this.parentItem.DataObject.Recurrence.ByDay ?? new RenriVel.Schedule.Recurrence.WeekDayNum[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<RenriVel.Schedule.Recurrence.WeekDayNum>(this.parentItem.DataObject.Recurrence.ByDay, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByDay = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byDay" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] ByMonthDay
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ByMonthDay ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.ByMonthDay, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByMonthDay = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byMonthDay" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] ByYearDay
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ByYearDay ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.ByYearDay, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByYearDay = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byYearDay" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] ByWeekNo
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ByWeekNo ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.ByWeekNo, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByWeekNo = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byWeekNo" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] ByMonth
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ByMonth ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.ByMonth, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ByMonth = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "byMonth" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override int[] BySetpos
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.BySetpos ?? new int[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<int>(this.parentItem.DataObject.Recurrence.BySetpos, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.BySetpos = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "bySetpos" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override DayOfWeek WeekStart
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.WeekStart;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.WeekStart != value)
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.WeekStart = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "weekStart" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override DateTime[] ExceptionRecurrenceIds
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.ExceptionRecurrenceIds ?? new DateTime[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<DateTime>(this.parentItem.DataObject.Recurrence.ExceptionRecurrenceIds, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.ExceptionRecurrenceIds = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "exceptionRecurrenceIds" });
					this.parentItem.EndUpdate();
				}
			}
		}

		public override DateTime[] OverriddenRecurrenceIds
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.OverriddenRecurrenceIds ?? new DateTime[0];
			}
			set
			{
				if (!ScheduleRecurrenceRule<TItem>.ArrayEquals<DateTime>(this.parentItem.DataObject.Recurrence.OverriddenRecurrenceIds, value))
				{
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.OverriddenRecurrenceIds = value;
					this.parentItem.UpdateField(this.parentItem, new string[] { "overriddenRecurrenceIds" });
					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Not part of the base rule; it lives on the same recurrence data and, like
		/// RecurrenceStart, is stored with Kind Unspecified.
		/// </summary>
		public DateTime NextRemindedOccurrence
		{
			get
			{
				return this.parentItem.DataObject.Recurrence.NextRemindedOccurrence;
			}
			set
			{
				if (this.parentItem.DataObject.Recurrence.NextRemindedOccurrence != value)
				{
					DateTime dateTime = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
					this.parentItem.BeginUpdate();
					this.parentItem.DataObject.Recurrence.NextRemindedOccurrence = dateTime;
					this.parentItem.UpdateField(this.parentItem, new string[] { "nextRemindedOccurrence" });
					this.parentItem.EndUpdate();
				}
			}
		}

		/// <summary>
		/// Order-sensitive comparison: the same reference (both null included) is equal, a single
		/// null is not, then lengths and each element are compared with
		/// EqualityComparer&lt;T&gt;.Default; e.g. {1,2} against {2,1} is false, and null against
		/// {} is false.
		/// </summary>
		private static bool ArrayEquals<T>(T[] a, T[] b)
		{
			if (object.ReferenceEquals(a, b))
			{
				return true;
			}
			if (a == null || b == null)
			{
				return false;
			}
			if (a.Length != b.Length)
			{
				return false;
			}
			System.Collections.Generic.EqualityComparer<T> @default = System.Collections.Generic.EqualityComparer<T>.Default;
			for (int i = 0; i < a.Length; i++)
			{
				if (!@default.Equals(a[i], b[i]))
				{
					return false;
				}
			}
			return true;
		}
	}
}
