using RenriVel.VObject.CardParameters;
using RenriVel.VObject.Properties;

namespace RenriVel.VObject.CardProperties
{
	/// <summary>
	/// Represents the N property of a vCard: family name; given names; additional names; prefixes; suffixes.
	/// </summary>
	public class N : StructuredTextProperty
	{
		public N(string[][] value)
			: base("N", value)
		{
		}

		public N(ParameterCollection parameters, string[][] value)
			: base("N", parameters, value)
		{
		}

		public N(ParameterCollection parameters, Value[] values)
			: base("N", parameters, values)
		{
		}

		/// <summary>
		/// Gets or sets the SORT-AS parameter (vCard 4.0); null removes it.
		/// </summary>
		public string? SortAs
		{
			get => Parameters.Find<SortAs>()?.Value;
			set => Parameters.Replace("SORT-AS", value is null ? null : new SortAs(value));
		}
	}
}
