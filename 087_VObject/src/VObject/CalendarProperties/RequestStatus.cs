using System;
using VObject.Properties;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// The status code returned for a scheduling request.
	/// </summary>
	public class RequestStatus : MultiTextProperty
	{
		/// <summary>
		/// Constructs a request status
		/// </summary>
		/// <param name="value">The request status</param>
		public RequestStatus(string[] value)
			: base("REQUEST-STATUS", value)
		{
			// A status needs two or three parts; other lengths throw after the base constructor
			// has already run. A null array throws NullReferenceException.
			if (value.Length != 2 && value.Length != 3) throw new FormatException();
		}

		/// <summary>
		/// Constructs a request status
		/// </summary>
		/// <param name="parameters">The request status parameters</param>
		/// <param name="value">The request status value</param>
		public RequestStatus(ParameterCollection parameters, string[] value)
			: base("REQUEST-STATUS", parameters, value)
		{
			// Uses the same two-or-three rule as above.
			if (value.Length != 2 && value.Length != 3) throw new FormatException();
		}

		/// <summary>
		/// Constructs a request status
		/// </summary>
		/// <param name="parameters">The request status parameters</param>
		/// <param name="value">The request status values</param>
		public RequestStatus(ParameterCollection parameters, Value[] value)
			: base("REQUEST-STATUS", parameters, value)
		{
			// Counts the Value elements with the same rule applied to the string arrays.
			if (value.Length != 2 && value.Length != 3) throw new FormatException();
		}
	}
}
