using VObject.Parameters;

namespace VObject.CardParameters
{
	/// <summary>
	/// Any experimental or undefined parameter
	/// </summary>
	public class XParameter : MultiValueParameter
	{
		/// <summary>
		/// Constructs a parameter with the given name and no values
		/// </summary>
		/// <param name="name">The parameter name</param>
		public XParameter(string name)
			: base(name, new string[0])
		{
		}

		/// <summary>
		/// Constructs a parameter with the given name and a single value
		/// </summary>
		/// <param name="name">The parameter name</param>
		/// <param name="value">The single parameter value</param>
		public XParameter(string name, string value)
			: base(name, new string[] { value })
		{
		}

		/// <summary>
		/// Constructs a parameter with the given name and values
		/// </summary>
		/// <param name="name">The parameter name</param>
		/// <param name="values">The parameter values</param>
		public XParameter(string name, string[] values)
			: base(name, values)
		{
		}
	}
}
