/*
 * Adds case-insensitive name lookup and removal, and lookup by runtime type, to a list of
 * components.
 */
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
#endregion
namespace RenriVel.VObject;
/// <summary>
///     Holds a collection of <see cref="Component">Component</see> objects.
/// </summary>
public class ComponentCollection:List<Component>
{
	#region Public Methods
	public int RemoveAll(string name)
	{
		int count=0;
		// Walks backwards so that RemoveAt never shifts entries not yet checked; returns the count
		// removed, 0 when nothing matches.
		for(var i=Count - 1;i>=0;i--)
			if(this[i].Name.Equals(name, StringComparison.OrdinalIgnoreCase))
			{
				RemoveAt(i);
				count++;
			}
		return count;
	}
	public T? Find<T>() where T:Component => this.OfType<T>().FirstOrDefault();
	/// <summary>
	/// Takes the first name match of any type and then casts it, so if that first match isn't a T
	/// the result is null, even when a later match is.
	/// </summary>
	public T? Find<T>(string name) where T:Component => Find(item => item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) as T;
	public IEnumerable<T> FindAll<T>() where T:Component => this.OfType<T>();
	#endregion
}
