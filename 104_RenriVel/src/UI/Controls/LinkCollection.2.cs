/*
 * Stores Link items in the untyped inner list of CollectionBase and exposes them through the
 * generic list interface. The add, insert and remove paths ask the owning label control to
 * repaint, but only when an owner was given and its drawing is enabled. The parameterless
 * constructor leaves the owner null, so lists built that way never trigger a repaint.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.UI.Controls
{
    public class LinkCollection : CollectionBase, IList<Link>
    {
        public LinkCollection()
        {
        }

        public LinkCollection(ControlLinkLabel control)
        {
            this.control = control;
        }

        private ControlLinkLabel control;

        bool ICollection<Link>.Remove(Link item)
        {
            // An absent link returns false and leaves the list untouched. A present link loses
            // only its first occurrence.
            if (InnerList.Contains(item))
            {
                InnerList.Remove(item);
                if (control != null && control.DrawingEnabled)
                    control.Invalidate();

                return true;
            }
            else
            {
                return false;
            }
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
            // ret is the index where the link landed, which is always the end of the list.
            int ret = InnerList.Add(link);

            if (control != null && control.DrawingEnabled)
                control.Invalidate();

            return ret;
        }

        void ICollection<Link>.Add(Link link)
        {
            InnerList.Add(link);

            if (control != null && control.DrawingEnabled)
                control.Invalidate();
        }

        public int IndexOf(Link link)
        {
            return InnerList.IndexOf(link);
        }

        /// <summary>
        /// pos must be from 0 to Count; other values make the inner ArrayList throw before any
        /// repaint.
        /// </summary>
        public void Insert(int pos, Link link)
        {
            InnerList.Insert(pos, link);

            if (control != null && control.DrawingEnabled)
                control.Invalidate();
        }

        public Link this[int index]
        {
            get
            {
                return (Link)InnerList[index];
            }
            set
            {           // Do nothing
            }
        }

        IEnumerator<Link> IEnumerable<Link>.GetEnumerator()
        {
            // Each element is cast to Link, so a non-Link object added through the non-generic
            // CollectionBase interface throws here.
            foreach (object link in InnerList)
                yield return (Link)link;
        }

        public bool Contains(Link link)
        {
            return InnerList.Contains(link);
        }
    }
}
