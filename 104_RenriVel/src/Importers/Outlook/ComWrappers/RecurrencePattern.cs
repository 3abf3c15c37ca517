/*
 * Wraps an Outlook recurrence pattern so recurrence rules can be read and written: every scalar
 * property reads and writes straight through to the COM object, with no validation or caching
 * here. Exceptions lazily yields wrappers for the modified or deleted occurrences, keeping the
 * Exceptions collection open until iteration finishes or the enumerator is disposed.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;

namespace RenriVel.Importers.Outlook.ComWrappers
{
	class RecurrencePattern : AutoReleaseComObject<Microsoft.Office.Interop.Outlook.RecurrencePattern>
	{
		public RecurrencePattern(Microsoft.Office.Interop.Outlook.RecurrencePattern recurrencePattern)
			: base(recurrencePattern)
		{ }

		public OlObjectClass Class
		{
			get { return ComObject.Class; }
		}

		public int DayOfMonth
		{
			get { return ComObject.DayOfMonth; }
			set { ComObject.DayOfMonth = value; }
		}

		/// <summary>
		/// A flag mask, so several weekdays can be combined in one value.
		/// </summary>
		public OlDaysOfWeek DayOfWeekMask
		{
			get { return ComObject.DayOfWeekMask; }
			set { ComObject.DayOfWeekMask = value; }
		}

		public int Duration
		{
			get { return ComObject.Duration; }
			set { ComObject.Duration = value; }
		}

		public DateTime EndTime
		{
			get { return ComObject.EndTime; }
			set { ComObject.EndTime = value; }
		}

		/// <summary>
		/// Each exception is wrapped by the factory below; its Deleted and OriginalDate properties
		/// tell removed occurrences apart from changed ones.
		/// </summary>
		public IEnumerable<Exception> Exceptions
		{
			get
			{
				Microsoft.Office.Interop.Outlook.Exceptions exceptions = ComObject.Exceptions;

				AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Exceptions, Exception>.CreateEnumeratedItem createRecipient =
					exception => new Exception((Microsoft.Office.Interop.Outlook.Exception)exception);

				using (AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Exceptions, Exception> exceptionsEnumerable = new AutoReleaseComEnumerable<Microsoft.Office.Interop.Outlook.Exceptions, Exception>(exceptions, createRecipient))
				{
					foreach (Exception exception in exceptionsEnumerable)
					{
						yield return exception;
					}
				}
			}
		}

		public int Instance
		{
			get { return ComObject.Instance; }
			set { ComObject.Instance = value; }
		}

		public int Interval
		{
			get { return ComObject.Interval; }
			set { ComObject.Interval = value; }
		}

		public int MonthOfYear
		{
			get { return ComObject.MonthOfYear; }
			set { ComObject.MonthOfYear = value; }
		}

		/// <summary>
		/// Because setters go straight to the live COM object, Outlook's own rules decide how
		/// NoEndDate, Occurrences and PatternEndDate interact; this wrapper keeps no copy of them.
		/// </summary>
		public bool NoEndDate
		{
			get { return ComObject.NoEndDate; }
			set { ComObject.NoEndDate = value; }
		}

		public int Occurrences
		{
			get { return ComObject.Occurrences; }
			set { ComObject.Occurrences = value; }
		}

		public DateTime PatternEndDate
		{
			get { return ComObject.PatternEndDate; }
			set { ComObject.PatternEndDate = value; }
		}

		public DateTime PatternStartDate
		{
			get { return ComObject.PatternStartDate; }
			set { ComObject.PatternStartDate = value; }
		}

		public OlRecurrenceType RecurrenceType
		{
			get { return ComObject.RecurrenceType; }
			set { ComObject.RecurrenceType = value; }
		}

		public DateTime StartTime
		{
			get { return ComObject.StartTime; }
			set { ComObject.StartTime = value; }
		}
	}
}
