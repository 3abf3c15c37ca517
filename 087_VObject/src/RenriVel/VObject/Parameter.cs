using System;

namespace RenriVel.VObject;

/// <summary>
/// Parameter is a generic container that is used to store property parameters.
/// </summary>
public abstract class Parameter
{
	private readonly string name;

	protected Parameter(string name)
	{
		this.name = name;
	}

	public string Name => name;

	/// <summary>
	/// Gets the raw value of a parameter.
	/// </summary>
	public abstract string Value { get; }

	/// <summary>
	/// Returns the parameter name and its value in the "NAME=VALUE" format.
	/// </summary>
	public override string ToString() => Name + "=" + Value;

	/// <summary>
	/// Equality compares name and raw value with ordinal rules; the concrete parameter type is ignored.
	/// </summary>
	public override bool Equals(object obj)
	{
		if (obj is not Parameter param)
			return base.Equals(obj);
		return String.Equals(Name, param.Name) && String.Equals(Value, param.Value);
	}

	public override int GetHashCode() => ToString().GetHashCode();
}
