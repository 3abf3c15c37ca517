/*
 * Holds calendar components in a list, writes them in order to a writer, and looks them up by name
 * ignoring case. Find returns null when nothing matches, and Contains relies on that.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.iCalendar
{
	public class ComponentCollection : List<Component>
	{
		public void Compose(TextWriter writer)
		{
			foreach (Component component in this)
				component.Compose(writer);
		}

		public Component Find(string name)
		{
			return base.Find(item => item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}

		public List<Component> FindAll(string name)
		{
			return base.FindAll(item => item.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase));
		}


		/// <summary>
		/// This comparison is exact and case-sensitive, unlike Find, FindAll and Contains.
		/// </summary>
		public int RemoveAll(string name)
		{
			return RemoveAll(c => c.Name == name);
		}

		public bool Contains(string name)
		{
			return Find(name) != null;
		}
	}
}
