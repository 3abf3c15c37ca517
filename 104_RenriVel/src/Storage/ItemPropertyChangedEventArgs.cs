using System;
using System.Collections.Generic;

namespace RenriVel.Storage
{
    /// <summary>
    /// Represents the event arguments of the <see cref="IRepository{T}.ItemPropertyChanged"/> event.
    /// </summary>
    /// <typeparam name="T">The type of the item.</typeparam>
    public class ItemPropertyChangedEventArgs<T> : ItemEventArgs<T>
    {
        /// <summary>
        /// Holds its own copy of the names, so later changes to the caller's sequence do not reach
        /// the event.
        /// </summary>
        private readonly List<string> propertyNames;

        /// <summary>
        /// Gets the names of the changed properties.
        /// </summary>
        /// <value>The names of the changed properties.</value>
        public ICollection<string> PropertyNames
        {
            // A read-only view over the same list, not a copy.
            get { return this.propertyNames.AsReadOnly(); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemPropertyChangedEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="propertyNames">The names of the changed properties.</param>
        protected ItemPropertyChangedEventArgs(IEnumerable<string> propertyNames)
        {
            // Leaves the item or items of the base class unset; only subclasses can use this
            // constructor.
            this.propertyNames = new List<string>(propertyNames);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemPropertyChangedEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="item">The item.</param>
        public ItemPropertyChangedEventArgs(IEnumerable<string> propertyNames, T item)
            : base(item)
        {
            this.propertyNames = new List<string>(propertyNames);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemPropertyChangedEventArgs&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public ItemPropertyChangedEventArgs(IEnumerable<string> propertyNames, IEnumerable<T> items)
            : base(items)
        {
            this.propertyNames = new List<string>(propertyNames);
        }

        /// <summary>
        /// Creates a new instance of <see cref="ItemPropertyChangedEventArgs&lt;T&gt;"/> with the specified list as item list.
        /// </summary>
        /// <typeparam name="S">The item type of the <paramref name="items"/> parameter.</typeparam>
        /// <param name="propertyNames"> The name of the property that changed.</param>
        /// <param name="items">The items.</param>
        public static ItemPropertyChangedEventArgs<T> FromList<S>(IEnumerable<string> propertyNames, IEnumerable<S> items) 
            where S : T
        {
            // Cast turns the sequence of S into T lazily, item by item, without copying the list
            // first.
            return new ItemPropertyChangedEventArgs<T>(propertyNames, System.Linq.Enumerable.Cast<T>(items));
        }

        /// <summary>
        /// Convenience method that prepends the specified class name to the each of the specified 
        /// property names, separating them with a single dot character.
        /// </summary>
        public static ICollection<string> PrependClassName(string className, ICollection<string> propertyNames)
        {
            // Keeps the order of the input. For example, "Folder" with { "Name", "Path" } gives {
            // "Folder.Name", "Folder.Path" }.
            List<string> result = new List<string>(propertyNames.Count);
            foreach (string propertyName in propertyNames)
            {
                result.Add(String.Format("{0}.{1}", className, propertyName));
            }
            return result;
        }
    }
}
