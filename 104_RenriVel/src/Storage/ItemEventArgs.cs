namespace RenriVel.Storage
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Allows to pass a collection of items in an event argument.
    /// </summary>
    /// <typeparam name="T">The type of item.</typeparam>
    public class ItemEventArgs<T> : System.EventArgs
    {
        protected List<T> items;

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public System.Collections.ObjectModel.ReadOnlyCollection<T> Items
        {
            get
            {
                // Returns a read-only wrapper, so handlers cannot change the list, though
                // subclasses still can through the field.
                return this.items.AsReadOnly();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEventArgs&lt;T&gt;"/> class.
        /// </summary>
        protected ItemEventArgs()
        {
            this.items = new List<T>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemEventArgs(T item)
        {
            this.items = new List<T>(1);
            this.items.Add(item);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="enumerator">Collection enumerator</param>
        public ItemEventArgs(System.Collections.Generic.IEnumerator<T> enumerator)
        {
            this.items = new List<T>();

            // Reads the enumerator from its current position to the end, leaving it used up; it is
            // not reset first.
            while (enumerator.MoveNext())
            {
                this.items.Add(enumerator.Current);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="items">The collection of items.</param>
        public ItemEventArgs(IEnumerable<T> items)
        {
            // Copies the items, so later changes to the source do not affect the event.
            this.items = new List<T>(items);
        }

        public static ItemEventArgs<T> FromList<S>(IEnumerable<S> items) where S : T
        {
            // Casts each item so a sequence of a derived type can be used where the event needs T.
            return new ItemEventArgs<T>(items.Cast<T>());
        }
    }
}
