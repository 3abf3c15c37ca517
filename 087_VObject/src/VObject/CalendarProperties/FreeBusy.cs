using System;
using System.Collections.Generic;
using System.Linq;
using VObject.Properties;
using VObject.CalendarParameters;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Represents ranges of time the user is busy, free, marked as tentative etc.
	/// </summary>
	public class FreeBusy : Property
	{
		/// <summary>
		/// Constructs a free/busy range
		/// </summary>
		/// <param name="start">The starting date/time</param>
		/// <param name="end">The ending date/time</param>
		public FreeBusy(DateTime start, DateTime end)
			: base("FREEBUSY", new Period(start, end))
		{
		}

		/// <summary>
		/// Constructs a free/busy range
		/// </summary>
		/// <param name="start">The starting date/time</param>
		/// <param name="duration">The free/busy duration</param>
		public FreeBusy(DateTime start, TimeSpan duration)
			: base("FREEBUSY", new Period(start, duration))
		{
		}

		/// <summary>
		/// Constructs a free/busy range
		/// </summary>
		/// <param name="parameters">The free/busy parameters</param>
		/// <param name="start">The starting date/time</param>
		/// <param name="end">The ending date/time</param>
		public FreeBusy(ParameterCollection parameters, DateTime start, DateTime end)
			: base("FREEBUSY", parameters, new Period(start, end))
		{
		}

		/// <summary>
		/// Constructs a free/busy range
		/// </summary>
		/// <param name="parameters">The free/busy parameters</param>
		/// <param name="start">The starting date/time</param>
		/// <param name="duration">The free/busy duration</param>
		public FreeBusy(ParameterCollection parameters, DateTime start, TimeSpan duration)
			: base("FREEBUSY", parameters, new Period(start, duration))
		{
		}

		/// <summary>
		/// Constructs a free/busy property
		/// </summary>
		/// <param name="parameters">The free/busy parameters</param>
		/// <param name="values">The free/busy periods</param>
		public FreeBusy(ParameterCollection parameters, Value[] values)
			: base("FREEBUSY", parameters, values)
		{
		}

		#region Overrides

		/// <summary>
		/// Determines whether a value is allowed by this property
		/// </summary>
		/// <param name="value">The property value to evaluate</param>
		/// <returns>True if the value is allowed; otherwise, false</returns>
		protected override bool IsAllowedValue(Value value)
		{
			// Each value must be a Period; the cast in the Periods getter relies on this.
			return value is Period;
		}

		/// <summary>
		/// Indicates whether this property allows more than one value
		/// </summary>
		protected override bool IsMultiValued
		{
			// Allows several periods on one FREEBUSY line.
			get { return true; }
		}

		#endregion

		/// <summary>
		/// The free/busy periods
		/// </summary>
		public Period[] Periods
		{
			get
			{
				// Builds a fresh array, so changing the returned array does not change the
				// property.
				var result = new List<Period>(Values.Length);

				foreach (var value in Values)
				{
					// Never fails, because IsAllowedValue admits only Period values.
					result.Add((Period)value);
				}

				return result.ToArray();
			}
			set
			{
				// Array covariance lets Period[] stand in as Value[]; Values then holds the
				// caller's array.
				Value[] values = value;
				Values = values;
			}
		}

		/// <summary>
		/// The type of free/busy information
		/// </summary>
		public FbType Type
		{
			// Returns null when FBTYPE is not set.
			get { return Parameters.Find<FbType>("FBTYPE"); }
			set { Parameters.Replace("FBTYPE", value); }
		}
	}
}
