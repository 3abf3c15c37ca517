using System;
using System.Collections.Generic;

namespace RenriVel.UI.Controls
{
	/// <summary>
	/// Keeps Links in insertion order, which is the order the label lays them out.
	/// </summary>
	public abstract class LinkCollectionBase
	{
		/// <summary>
		/// Internal list of all of the Links
		/// </summary>
		private List<Link> _items = new List<Link>();

		/// <summary>
		/// Clears and sets the entire set of Links
		/// </summary>
		public void SetArray(Link[] newarray)
		{
			if(this.List.Count > 0)
				this.List.Clear();
            foreach (Link link in newarray)
            {
                this.List.Add(link);
            }
		}

		/// <summary>
		/// Gets the list of Links.
		/// </summary>
		public List<Link> List
		{
			get
			{
				return _items;
			}
		}

		/// <summary>
		/// Indexer provides easy access to all valid Links.
		/// </summary>
		public Link this[int index]
		{
			get
			{
				return _items[index];
			}
			set
			{
				_items[index] = value;
			}
		}

		/// <summary>
		/// Determines whether the given Link is in the collection.
		/// </summary>
		public bool Contains(Link link)
		{
			return _items.Contains(link);
		}

		/// <summary>
		/// Enumerates the Links in their order.
		/// </summary>
		public IEnumerator<Link> GetEnumerator()
		{
			return _items.GetEnumerator();
		}
	}
}
