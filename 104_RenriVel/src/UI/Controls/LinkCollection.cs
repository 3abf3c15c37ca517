/*
 * Holds the Link list for a control and invalidates that control after Add, and after a Remove
 * that found the link, so it repaints. Remove returns false and does not repaint when the link is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenriVel.UI.Controls
{
    [Serializable()]
	public class LinkCollection : LinkCollectionBase
	{
		private Control parent;

		public LinkCollection(Control parent)
		{
			this.parent = parent;
		}

		public Link Add(Link editable)
		{
            this.List.Add(editable);
            this.parent.Invalidate();

            return editable;
		}

        public bool Remove(Link editable)
        {
            if (this.List.Contains(editable))
            {
                this.List.Remove(editable);
                this.parent.Invalidate();

                return true;
            }

            return false;
        }
	}
}
