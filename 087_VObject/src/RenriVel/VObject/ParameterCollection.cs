using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.VObject;

/// <summary>
/// Represents a collection of <c>Parameter</c> objects.
/// </summary>
public class ParameterCollection : List<Parameter>
{
	public ParameterCollection()
	{
	}

	public ParameterCollection(IEnumerable<Parameter> parameters)
		: base(parameters)
	{
	}

	/// <summary>
	/// Removes all instances of a parameter with the specified name and returns how many were removed.
	/// </summary>
	public int RemoveAll(string name)
	{
		int removed = 0;
		for (int i = Count - 1; i >= 0; i--)
		{
			if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
			{
				RemoveAt(i);
				removed++;
			}
		}
		return removed;
	}

	/// <summary>
	/// Returns the first parameter of the specified type, or null.
	/// </summary>
	public T Find<T>() where T : Parameter => this.OfType<T>().FirstOrDefault();

	/// <summary>
	/// Returns the first parameter of the specified type with the given name, or null.
	/// </summary>
	public T Find<T>(string name) where T : Parameter
		=> this.OfType<T>().FirstOrDefault(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

	/// <summary>
	/// Replaces every parameter of the given name with the new one, which is appended.
	/// </summary>
	public void Replace(string name, Parameter parameter)
	{
		RemoveAll(name);
		if (parameter != null)
			Add(parameter);
	}
}
