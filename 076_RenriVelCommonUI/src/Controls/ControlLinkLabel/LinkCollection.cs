/*
 * Keeps a label's links in CollectionBase's InnerList and exposes them as a typed IList<Link>.
 * Add, both Add overloads, Insert and the typed Remove ask the owning control to repaint after
 * changing the list. They do this only when a control was supplied and its DrawingEnabled is true.
 * Lookups, copying and enumeration read InnerList directly.
 */
using RenriVel;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Common.UI.Controls.ControlLinkLabel
{
    public class LinkCollection : CollectionBase, IList<Link>, IEnumerable<Link>
    {
        /// <summary>
        /// Null when the parameterless constructor is used, so changes to that collection never
        /// trigger a repaint.
        /// </summary>
        private readonly ControlLinkLabel? control;

        public LinkCollection()
        {
        }

        public LinkCollection(ControlLinkLabel? control)
        {
            this.control = control;
        }

        /// <summary>
        /// ArrayList.Remove removes only the first equal item. When the link is absent, the method
        /// returns false and requests no repaint.
        /// </summary>
        bool ICollection<Link>.Remove(Link item)
        {
            if (InnerList.Contains(item))
            {
                InnerList.Remove(item);
                if (control is not null && control.DrawingEnabled)
                {
                    control.Invalidate();
                }
                return true;
            }
            return false;
        }

        void ICollection<Link>.CopyTo(Link[] array, int index)
        {
            InnerList.CopyTo(array, index);
        }

        bool ICollection<Link>.IsReadOnly => false;

        public int Add(Link link)
        {
            // InnerList.Add returns the new item's zero-based index, which this method passes back
            // to the caller. For example, it returns 2 when two links already exist.
            int number = InnerList.Add(link);
            if (control is not null && control.DrawingEnabled)
            {
                control.Invalidate();
            }
            return number;
        }

        /// <summary>
        /// Does the same as the public Add but drops the index, because this interface's Add
        /// returns void.
        /// </summary>
        void ICollection<Link>.Add(Link link)
        {
            InnerList.Add(link);
            if (control is not null && control.DrawingEnabled)
            {
                control.Invalidate();
            }
        }

        public int IndexOf(Link link)
        {
            return InnerList.IndexOf(link);
        }

        public void Insert(int pos, Link link)
        {
            // A pos equal to Count appends the link. A pos outside 0 to Count makes ArrayList
            // throw ArgumentOutOfRangeException before any repaint is requested.
            InnerList.Insert(pos, link);
            if (control is not null && control.DrawingEnabled)
            {
                control.Invalidate();
            }
        }

        public Link this[int index]
        {
            get => (Link)(object)RenriVel.NullabilityExtensions.EnsureNotNull<object>(InnerList[index]);
            set { }
        }

        IEnumerator<Link> IEnumerable<Link>.GetEnumerator()
        {
            // Each element is cast to Link. An object of another type added through the
            // non-generic IList view throws InvalidCastException when enumeration reaches it.
            foreach (Link link in InnerList)
            {
                yield return link;
            }
        }

        public bool Contains(Link link)
        {
            return InnerList.Contains(link);
        }
    }
}
