using System;
using System.Reflection;

namespace BugMe.Report
{
	/// <summary>
	/// Contains information abot a parameter.
	/// </summary>
	public class ParameterInformation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterInformation"/> class.
		/// </summary>
		/// <param name="parameterInfo">The CLR parameter.</param>
		public ParameterInformation(ParameterInfo parameterInfo)
		{
			// A parameter without a name, as can happen with compiler-generated methods, is
			// recorded as "<unknown>".
			this.Type = new TypeInformation(parameterInfo.ParameterType);
			this.Name = parameterInfo.Name ?? "<unknown>";
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterInformation"/> class.
		/// </summary>
		/// <param name="type">Type of the parameter.</param>
		/// <param name="name">Name of the parameter.</param>
		public ParameterInformation(TypeInformation type, string name)
		{
			this.Type = type;
			// Unlike the reflection constructor, this one rejects a null name instead of
			// substituting a placeholder.
			this.Name = name ?? throw new ArgumentNullException("name");
		}

		/// <summary>
		/// Gets the type of the parameter.
		/// </summary>
		public TypeInformation Type { get; private set; }

		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		public string Name { get; private set; }
	}
}
