using System;
using System.Collections.Generic;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Defines a parameter for an iCalendar property.
	/// </summary>
	public sealed class Parameter : IParameter, ICloneable
	{
		private readonly string name;
		private readonly ValueCollection values;
		
		/// <summary>
		/// Creates an instance of a Parameter.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		public Parameter(string name)
		{
			this.name = name;
			this.values = new ValueCollection();
		}
		
		/// <summary>
		/// Creates an instance of a Parameter with one value.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <param name="value">Value.</param>
		public Parameter(string name, ParameterValue value)
		{
			this.name = name;
			this.values = new ValueCollection();
			this.values.Add(value);
		}
		
		/// <summary>
		/// Creates an instance of a Parameter.
		/// </summary>
		/// <param name="name">Name of the parameter.</param>
		/// <param name="values">Collection of values.</param>
		public Parameter(string name, ValueCollection values)
		{
			this.name = name;
			// Keeps the given collection itself, so later changes to it show in this parameter.
			this.values = values;
		}
		
		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		public string Name 
		{
			get 
			{ 
				return name; 
			}
		}
		
		/// <summary>
		/// Gets the ValueCollection that contains all of the values of this parameter.
		/// </summary>
		/// <value>A ValueCollection containing all of the values of this parameter.</value>
		public ValueCollection Values 
		{
			get 
			{ 
				return values; 
			}
		}
		
		/// <summary>
		/// Gets the capitalized name of this parameter.
		/// </summary>
		/// <value>An capitalized name of this parameter.</value>
		public string CapitalizedName 
		{
			get
			{
				// ToUpper() without arguments uses the current culture.
				return Name.ToUpper();
			}
		}
		
		//should be valid until new iCalendar revisions with other parameter types come along.
		/// <summary>
		/// Composes the data for iCalendar writing.
		/// </summary>
		/// <returns>Composed and escaped data.</returns>
		public string Compose()
		{
			//{ {"name=value1,value2..."} }
			//parameter name should never be compose time problem, since 
			//component container will refer to Value object for Parameter value
			if(values == null || values.Count == 0)
		    {
		    	// With no values only the name is written, e.g. "X"; otherwise "name=" followed by
		    	// values.Compose().
		    	return name;
		    }	
		    else
		    {
				return name + "=" + values.Compose();
		    }
		}
		
		public object Clone()
		{
			// Each value is cloned into a new collection, so the copy shares no values with this
			// parameter.
			ValueCollection col = new ValueCollection();
			col.AddRange(values.ConvertAll(delegate(IValue value) {
			             	return (IValue)value.Clone();
			             }));
			Parameter cp = new Parameter(this.Name, col);
			return cp;
		}
	}
}
