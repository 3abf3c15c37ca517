/*
 * Keeps an ordered list of ControlSidebarBox items and raises Added or Removed with the box and
 * its index. SidebarBoxCollectionEditor lets the designer create any box type found in the
 * executing assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RenriVel.UI.Controls.ControlSidebar
{
    public class SidebarBoxCollection : CollectionBase
    {
        public event EventHandler<CollectionChangedEventArgs<ControlSidebarBox>> Added;
        public event EventHandler<CollectionChangedEventArgs<ControlSidebarBox>> Removed;

        public void Add(ControlSidebarBox box)
        {
            // The item was appended, so its index is the new Count minus one.
            InnerList.Add(box);
            if (Added != null)
                Added(this, new CollectionChangedEventArgs<ControlSidebarBox>(box, InnerList.Count - 1));
        }

        public void Remove(ControlSidebarBox box)
        {
            // The index is read before removal, while the box is still in the list. A box that is
            // not present gives -1, and Removed still fires.
            var index = InnerList.IndexOf(box);
            InnerList.Remove(box);
            if (Removed != null)
                Removed(this, new CollectionChangedEventArgs<ControlSidebarBox>(box, index));
        }

        public ControlSidebarBox this[int i]
        {
            get { return (ControlSidebarBox)InnerList[i]; }
            // Replacing an item through the indexer raises neither Added nor Removed.
            set { InnerList[i] = value; }
        }

        public void Insert(int index, ControlSidebarBox box)
        {
            InnerList.Insert(index, box);
            if(Added != null)
                Added(this, new CollectionChangedEventArgs<ControlSidebarBox>(box, index));
        }

        public int IndexOf(ControlSidebarBox box)
        {
            return InnerList.IndexOf(box);
        }
    }

    public class SidebarBoxCollectionEditor : CollectionEditor
    {
        private readonly Type[] types;
        public SidebarBoxCollectionEditor()
            : base(typeof(SidebarBoxCollection))
        {
            var allTypes = new List<Type>();
            // IsAssignableFrom also matches ControlSidebarBox itself, so the base type appears in
            // the designer's list next to its subclasses.
            foreach(var type in Assembly.GetExecutingAssembly().GetTypes())
            {
                if (typeof(ControlSidebarBox).IsAssignableFrom(type))
                    allTypes.Add(type);
            }
            types = allTypes.ToArray();
        }

        protected override Type[] CreateNewItemTypes()
        {
            return types;
        }
    }
}
