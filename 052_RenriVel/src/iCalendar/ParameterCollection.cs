using System;
using System.Collections.Generic;
using System.Text;


namespace RenriVel.iCalendar
{
	public class ParameterCollection : List<IParameter>
	{
		/// <summary>
		/// Composes parameters to string that can be stored on definition string.
		/// For example RFC 5545 attribute paramlist.
		/// </summary>
		public string Compose()
		{
			StringBuilder parameterString = new StringBuilder();

			// Add rest parameters
			foreach (IParameter parameter in this)
			{
				parameterString.Append(";");
				parameterString.Append(parameter.Compose());
			}

			return parameterString.ToString();
		}

		/// <summary>
		/// When no parameter matches, Find returns null and List.Remove(null) returns false, so
		/// nothing is removed.
		/// </summary>
		public bool Remove(string name)
		{
			return Remove(Find(name));
		}

		/// <summary>
		/// Finds parameter by name and returns null if not found.
		/// </summary>
		public IParameter Find(string name)
		{
			return base.Find(item => item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}

		public string GetParameterValueParameter(string name)
		{
			IParameter paramater = Find(name);
			if (paramater != null)
			{
				if (paramater.Values.Count > 0)
				{
					// Only the first value is read; null is also returned when that value is not a
					// ParameterValue.
					ParameterValue value = paramater.Values[0] as ParameterValue;

					if (value != null)
						return value.ParameterData;
				}
			}

			return null;
		}

		public void SetParameterValueParameter(string name, string value, bool quote)
		{
			if (value != null)
			{
				// Double quotes are stripped from the value; the quote flag decides quoting when
				// the parameter is written.
				value = value.Replace("\"", "");

				IParameter paramater = Find(name);

				// A matching parameter with no values is dropped and re-added, because the update
				// below writes to Values[0].
				if (paramater != null && paramater.Values.Count == 0)
				{
					Remove(paramater);

					paramater = null;
				}

				if (paramater != null)
					(paramater.Values[0] as ParameterValue).SetParameterData(value, !quote);
				else
					this.Add(new Parameter(name, new ParameterValue(value, !quote)));
			}
			else
			{
				Remove(name);
			}
		}
	}
}
