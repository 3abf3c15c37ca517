using System;

namespace BugMe.Report
{
	/// <summary>
	/// Contains information about a type.
	/// </summary>
	public class TypeInformation
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TypeInformation"/> class.
		/// </summary>
		/// <param name="type">Type information retrieved using reflection.</param>
		public TypeInformation(Type type)
		{
			// Both names fall back to empty strings; FullName is null for generic parameters and
			// some constructed types.
			this.Assembly = type.Assembly.FullName ?? string.Empty;
			this.FullName = type.FullName ?? string.Empty;
		}
	
		/// <summary>
		/// Initializes a new instance of the <see cref="TypeInformation"/> class.
		/// </summary>
		/// <param name="assembly">Name of the assembly where the type is defined: Used as a default namespace specifier for the name of the type.</param>
		/// <param name="name">Name of the type including namespace (unless the type is in the default namespace).</param>
		public TypeInformation(string assembly, string name)
		{
			// The string constructor rejects nulls, unlike the reflection one, which substitutes
			// empty strings.
			this.Assembly = assembly ?? throw new ArgumentNullException("assembly");
			this.FullName = name ?? throw new ArgumentNullException("name");
		}

		/// <summary>
		/// Gets name of the assembly where the type is defined: Used as a default namespace specifier for the name of the type.
		/// </summary>
		public string Assembly { get; }

		/// <summary>
		/// Gets name of the type including namespace (unless the type is in the default namespace).
		/// </summary>
		public string FullName { get; }
	}
}
