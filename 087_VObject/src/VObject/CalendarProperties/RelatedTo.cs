using System;
using VObject.Properties;
using VObject.CalendarParameters;
using VObject.Values;

namespace VObject.CalendarProperties
{
	/// <summary>
	/// Defines the relationship of a calendar component to another component
	/// </summary>
	public class RelatedTo : TextProperty
	{
		/// <summary>
		/// Constructs a relationship
		/// </summary>
		/// <param name="value">The relationship value</param>
		public RelatedTo(string value)
			: base("RELATED-TO", value)
		{
		}

		/// <summary>
		/// Constructs a relationship
		/// </summary>
		/// <param name="parameters">The relationship parameters</param>
		/// <param name="value">The relationship value</param>
		public RelatedTo(ParameterCollection parameters, string value)
			: base("RELATED-TO", parameters, value)
		{
		}

		/// <summary>
		/// Constructs a relationship from a given value
		/// </summary>
		/// <param name="parameters">The relationship parameters</param>
		/// <param name="value">The relationship value</param>
		public RelatedTo(ParameterCollection parameters, Value value)
			: base("RELATED-TO", parameters, value)
		{
		}

		/// <summary>
		/// The type of relationship
		/// </summary>
		public RelType Type
		{
			get { return Parameters.Find<RelType>("RELTYPE"); }
			set { Parameters.Replace("RELTYPE", value); }
		}
	}
}
