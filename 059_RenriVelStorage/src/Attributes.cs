/*
 * Attributes that attach storage metadata to methods and parameters. A method carries one SQL
 * command text, with an optional NoLock flag, plus any number of text replacements. Parameters
 * carry a column name, a parameter name, an ordinal, or the Unspecified and Local markers.
 */
using System;

namespace RenriVel.Storage
{
	[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
	sealed class ExecuteDbCommandAttribute(string commandText) : Attribute
	{
		public string CommandText { get; } = commandText;
		public bool NoLock { get; set; }
	}

	/// <summary>
	/// AllowMultiple is true, so one method can carry several replacements.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = true)]
	sealed class ReplaceAttribute : Attribute
	{
		public string Pattern { get; }
		public string Source { get; }

		public ReplaceAttribute(string source)
		{
			// The one-argument form derives the pattern by prefixing "$", so
			// ReplaceAttribute("table") gives Pattern "$table" and Source "table".
			Pattern = "$" + source;
			Source = source;
		}

		public ReplaceAttribute(string pattern, string source)
		{
			Pattern = pattern;
			Source = source;
		}
	}


	[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
	sealed class ColumnAttribute(string name) : Attribute
	{
		public string Name { get; } = name;
	}

	[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
	sealed class ParameterAttribute(string name) : Attribute
	{
		public string Name { get; } = name;
	}

	[AttributeUsage(AttributeTargets.Parameter, Inherited = false, AllowMultiple = false)]
	sealed class OrdinalAttribute(int value) : Attribute
	{
		public int Value { get; } = value;
	}

	/// <summary>
	/// Unlike the other parameter attributes, these two also apply to return values and are
	/// inherited.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
	sealed class UnspecifiedAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = true)]
	sealed class LocalAttribute : Attribute
	{
	}
}
