using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Defines a collection of <see cref="IParameter"/>.
	/// </summary>
	public class ParameterCollection : List<IParameter>
	{
		/// <summary>
		/// Composes the data for iCalendar writing.
		/// </summary>
		/// <returns>String.</returns>
		public string Compose()
		{
			StringBuilder builder = new StringBuilder();
		    foreach(IParameter parameter in this) 
		    {
		    	// Each parameter is preceded by ';', so the result is appended directly after a
		    	// property name; an empty collection gives an empty string.
		    	builder.Append(";");
				builder.Append(parameter.Compose());
		    }
			return builder.ToString();
		}

		/// <summary>
		/// Removes the first parameter of specified name.
		/// </summary>
		/// <param name="name">Parameter name.</param>
		/// <returns>True if removed, false otherwise.</returns>
		public bool Remove(string name)
		{
			// Removes the first case-insensitive match; returns false when there is none.
			return base.Remove(this.Find(name));
		}
		
		/// <summary>
		/// Finds the first parameter with the specified name.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <returns>Parameter or null.</returns>
		public IParameter Find(string name)
		{
			return base.Find(delegate(IParameter item) {
				if(item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) {
					return true;
				}
				return false;
			});
		}
		
		public string GetParameterValueParameter(string name)
		{
			IParameter param = this.Find(name);
			// Null when the parameter is absent, has no values, or its first value is not a
			// ParameterValue.
			if(param != null && param.Values.Count > 0) {
				ParameterValue value = param.Values[0] as ParameterValue;
				if(value != null) {
					return value.ParameterData;
				}
			}
			return null;
		}
		
		public void SetParameterValueParameter(string name, string value, bool quote)
		{
			if(value != null) {
				// Double quotes are stripped from the value; ParameterValue receives the negated
				// quote flag.
				value = value.Replace("\"", String.Empty);
				IParameter param = this.Find(name);
				// A parameter with no values has no first value to update, so it is dropped and
				// added anew.
				if(param != null && param.Values.Count == 0) {
					base.Remove(param);
					param = null;
				}
				if(param != null) {
					((ParameterValue)param.Values[0]).SetParameterData(value, !quote);
				}
				else 
				{
					this.Add(new Parameter(name, new ParameterValue(value, !quote)));
				}
			}
			else 
			{
				// A null value removes the first parameter of that name.
				this.Remove(name);
			}
		}
	}
}
