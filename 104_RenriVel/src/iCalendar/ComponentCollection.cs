using System;
using System.Collections.Generic;
using System.IO;

namespace RenriVel.iCalendar
{
	/// <summary>
	/// Represents a collection of <see cref="Component"/> which nested components.
	/// </summary>
	public class ComponentCollection : List<Component>
	{
		/// <summary>
		/// Writes components to the specified TextWriter.
		/// </summary>
		/// <param name="writer">TextWriter to write to.</param>
		/// <exception cref="ArgumentNullException">TextWriter was null.</exception>
		/// <exception cref="IOException">An I/O error occured.</exception>
		/// <exception cref="ObjectDisposedException">TextWriter was closed.</exception>
		public void Compose(TextWriter writer)
		{			
			// Components are written in list order.
			foreach(Component cmp in this)
			{
				cmp.Compose(writer);
			}
		}
		
		/// <summary>
		/// Finds the first component that matches specified name.
		/// </summary>
		/// <param name="name">Name of the component.</param>
		/// <returns>Component or null.</returns>
		public Component Find(string name)
		{
			// Names are compared ordinally and case-insensitively; returns the first match or
			// null.
			return base.Find(delegate(Component item) 
			          {
			          	if(item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) {
			          		return true; 	
			          	}	
			          	else {
			          		return false;
			          	}
			          });
		}
		
		/// <summary>
		/// Finds all components that match specified name.
		/// </summary>
		/// <param name="name">Name of the components.</param>
		/// <returns>A list of components.</returns>
		public List<Component> FindAll(string name)
		{
			// Returns an empty list, not null, when nothing matches.
			return base.FindAll(delegate(Component item) 
			          {
			          	if(item.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) {
			          		return true; 	
			          	}	
			          	else {
			          		return false;
			          	}
			          }); 
		}
		
		/// <summary>
		/// Removes all components that match specified name.
		/// </summary>
		/// <param name="name">Name of the components.</param>
		/// <returns>Number of removed components.</returns>
		public int RemoveAll(string name)
		{
			// Matches with ==, which is ordinal and case-sensitive, so "vevent" does not remove
			// "VEVENT".
			return base.RemoveAll(delegate(Component c) {
			                      	return c.Name == name;
			                      });
		}
		
		/// <summary>
		/// Determines whether a given component is in this collection.
		/// </summary>
		/// <param name="name">Name of the component.</param>
		/// <returns>True if contains, false otherwise.</returns>
		public bool Contains(string name)
		{
			// Case-insensitive, since it goes through Find.
			return this.Find(name) != null;
		}
	}
}
