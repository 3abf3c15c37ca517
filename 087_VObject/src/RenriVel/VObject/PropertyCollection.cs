using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.VObject;

/// <summary>
/// Represents a collection of <c>Property</c> objects.
/// </summary>
public class PropertyCollection : List<Property>
{
	public PropertyCollection()
	{
	}

	public PropertyCollection(IEnumerable<Property> properties)
		: base(properties)
	{
	}

	/// <summary>
	/// Removes all instances of a property with the specified name and returns how many were removed.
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

	public T Find<T>() where T : Property => this.OfType<T>().FirstOrDefault();

	public T Find<T>(string name) where T : Property
		=> this.OfType<T>().FirstOrDefault(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

	public IEnumerable<T> FindAll<T>() where T : Property => this.OfType<T>();

	public IEnumerable<T> FindAll<T>(string name) where T : Property
		=> this.OfType<T>().Where(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase));

	/// <summary>
	/// Replaces every property of the given name with the new one, kept at the place of the first match
	/// (appended when there was none). A null replacement only removes.
	/// </summary>
	public void Replace(string name, Property property)
	{
		int index = -1;
		for (int i = Count - 1; i >= 0; i--)
		{
			if (this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
				RemoveAt(index = i);
		}
		if (property != null)
		{
			if (index != -1)
				Insert(index, property);
			else
				Add(property);
		}
	}
}
