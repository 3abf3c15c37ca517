using System;
using System.Linq;


namespace RenriVel.iCalendar
{
	/// <summary>
	/// Implements iCalendar content line parameter.
	/// </summary>
	public sealed class Parameter : IParameter, ICloneable
	{
		private readonly string name;
		private readonly ValueCollection values;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="name">Parameter name, for example LANGUAGE.</param>
		public Parameter(string name)
		{
			this.name = name;
			this.values = new ValueCollection();
		}

		/// <summary>
		/// Constructor to create parameter construct by iCalendar specification.
		/// </summary>
		/// <param name="name">Parameter name, for example LANGUAGE.</param>
		/// <param name="value">Parameter value like Value string where this name have.</param>
		public Parameter(string name, ParameterValue value)
		{
			this.name = name;
			this.values = new ValueCollection();
			this.values.Add(value);
		}

		/// <summary>
		/// Constructor to create parameter construct by iCalendar specification.
		/// </summary>
		/// <param name="name">Parameter name, for example LANGUAGE.</param>
		/// <param name="values">Parameter values like collection of Value strings.</param>
		public Parameter(string name, ValueCollection values)
		{
			// The given collection is stored as is, not copied, so later changes to it show
			// through this parameter.
			this.name = name;
			this.values = values;
		}

		#region Public Properties

		/// <summary>
		/// Gets parameter name.
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		/// <summary>
		/// Gets parameter values.
		/// </summary>
		public ValueCollection Values
		{
			get { return values; }
		}

		/// <summary>
		/// Gets parameter name capitalized
		/// </summary>
		public string CapitalizedName
		{
			// Upper-cases with the current culture, so the result can differ from an invariant
			// upper-casing for some locales.
			get { return Name.ToUpper(); }
		}

		#endregion


		/// <summary>
		/// Composes and returns parameter content line value.
		/// </summary>
		/// <returns>Returns content line parameter value.</returns>
		public string Compose()
		{
			// A parameter with no values, such as a group name, is written as its bare name with
			// no '=' sign.
			if (values == null || values.Count == 0)
				return name;
			return name + '=' + values.Compose();
		}

		/// <summary>
		/// Deep copy: each value is cloned into a new collection, so editing the clone's values
		/// leaves this parameter untouched.
		/// </summary>
		public object Clone()
		{
			ValueCollection values = new ValueCollection();
			values.AddRange(this.values.Select(value => (IValue)value.Clone()));

			return new Parameter(this.Name, values);
		}
	}
}
