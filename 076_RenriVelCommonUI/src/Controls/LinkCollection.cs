/*
 * Keeps the Link objects of a ControlLinkLabel in CollectionBase's InnerList and invalidates the
 * owning label after Add, Insert and Remove while its drawing is enabled. The order of links here
 * is the order the label draws them in.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Common.UI.Controls
{
	public class LinkCollection : CollectionBase, IList<Link>
	{
		private ControlLinkLabel control;
        
        /// <summary>
        /// Without an owning control, changes repaint nothing.
        /// </summary>
        public LinkCollection()
        {
        }
        
		public LinkCollection(ControlLinkLabel control)
		{
			this.control=control;
		}

		/// <summary>
		/// Link does not override Equals, so lookup is by reference. CollectionBase's own RemoveAt
		/// and Clear do not come through here and do not invalidate the label.
		/// </summary>
		bool ICollection<Link>.Remove(Link item)
		{
			if (this.InnerList.Contains(item))
			{
				InnerList.Remove(item);
				if (this.control != null && this.control.DrawingEnabled)
					this.control.Invalidate();

				return true;
			}

			return false;
		}

	    void ICollection<Link>.CopyTo(Link[] array, int index)
	    {
	        InnerList.CopyTo(array, index);
	    }

	    bool ICollection<Link>.IsReadOnly
		{
			get { return false; }
		}
        
		public int Add(Link link)	
		{
			int index=InnerList.Add(link);
			if (this.control != null && this.control.DrawingEnabled)
				this.control.Invalidate();

			return index;
		}

		void ICollection<Link>.Add(Link link)
		{
			InnerList.Add(link);
			if (this.control != null && this.control.DrawingEnabled)
				this.control.Invalidate();
		}

		public int IndexOf(Link link)
		{
			return InnerList.IndexOf(link);
		}

		/// <summary>
		/// Out-of-range positions throw from the underlying list before any repaint is requested.
		/// </summary>
		public void Insert(int pos, Link link)
		{
			InnerList.Insert(pos, link);
			if (this.control != null && this.control.DrawingEnabled)
				this.control.Invalidate();
		}

		public Link this[int index]
		{
			get { return (Link)this.InnerList[index]; }
			set {}
		}

	    IEnumerator<Link> IEnumerable<Link>.GetEnumerator()
	    {
	        foreach (Link link in InnerList)
	            yield return link;
	    }

	    public bool Contains(Link link)
        {
            return this.InnerList.Contains(link);
        }
	}
}
