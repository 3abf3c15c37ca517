using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Information related to the global position of a calendar component.
	/// </summary>
	public class Geo : Property
	{
		/// <summary>
		/// Constructs a geographical location
		/// </summary>
		/// <param name="parameters">The geographical location parameters</param>
		/// <param name="values">The geographical location information</param>
		public Geo(ParameterCollection parameters, Value[] values)
			: base("GEO", parameters, values)
		{
			// Checked after the base constructor runs, so a wrong count throws only once the
			// property is built; latitude and longitude need exactly two values.
			if (values.Length != 2) throw new FormatException();
		}

		#region Overrides

		/// <summary>
		/// Determines whether a value is allowed by this property
		/// </summary>
		/// <param name="value">The property value to evaluate</param>
		/// <returns>True if the value is allowed; otherwise, false</returns>
		protected override bool IsAllowedValue(Value value)
		{
			// Both coordinates must be Float values; the getters below cast without a check.
			return value is Float;
		}

		/// <summary>
		/// Indicates whether this property allows more than one value
		/// </summary>
		protected override bool IsMultiValued
		{
			get { return true; }
		}

		#endregion

		/// <summary>
		/// The geographical location latitude
		/// </summary>
		public decimal Latitude
		{
			// Index 0 is latitude and index 1 is longitude; the constructor guarantees both exist.
			get { return ((Float)Values[0]).Value; }
		}

		/// <summary>
		/// The geographical location longitude
		/// </summary>
		public decimal Longitude
		{
			get { return ((Float)Values[1]).Value; }
		}
	}
}
