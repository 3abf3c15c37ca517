using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>
    /// Typed counterpart of System.Collections.Specialized.NotifyCollectionChangedEventArgs: the
    /// action, the items it concerns and where they were or are in the collection (-1 when
    /// unknown).
    /// </summary>
    public class NotifyCollectionChangedEventArgs<TItem> : EventArgs
    {
        /// <summary>
        /// A change without items, such as Reset.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            this.Action = action;
        }

        /// <summary>
        /// Items added (new items) or removed (old items), at an unknown position.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<TItem> changedItems)
            : this(action, changedItems, -1)
        {
        }

        /// <summary>
        /// One item added (new items) or removed (old items), at an unknown position.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, TItem changedItem)
            : this(action, new[] { changedItem }, -1)
        {
        }

        /// <summary>
        /// Items added (new items) or removed (old items), starting at <paramref name="startingIndex"/>.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<TItem> changedItems, int startingIndex)
        {
            this.Action = action;
            if (action == NotifyCollectionChangedAction.Remove)
            {
                this.OldItems = changedItems;
                this.OldStartingIndex = startingIndex;
            }
            else
            {
                this.NewItems = changedItems;
                this.NewStartingIndex = startingIndex;
            }
        }

        /// <summary>
        /// Items replaced (or moved) in place, at an unknown position.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<TItem> newItems, IList<TItem> oldItems)
            : this(action, newItems, oldItems, -1)
        {
        }

        /// <summary>
        /// Items replaced (or moved) in place, starting at <paramref name="startingIndex"/>.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<TItem> newItems, IList<TItem> oldItems, int startingIndex)
        {
            this.Action = action;
            this.NewItems = newItems;
            this.OldItems = oldItems;
            this.NewStartingIndex = startingIndex;
            this.OldStartingIndex = startingIndex;
        }

        /// <summary>
        /// Items moved from <paramref name="oldIndex"/> to <paramref name="index"/>.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, IList<TItem> changedItems, int index, int oldIndex)
        {
            this.Action = action;
            this.NewItems = changedItems;
            this.OldItems = changedItems;
            this.NewStartingIndex = index;
            this.OldStartingIndex = oldIndex;
        }

        /// <summary>
        /// One item moved from <paramref name="oldIndex"/> to <paramref name="index"/>.
        /// </summary>
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action, TItem changedItem, int index, int oldIndex)
            : this(action, new[] { changedItem }, index, oldIndex)
        {
        }

        public NotifyCollectionChangedAction Action { get; }

        public IList<TItem>? NewItems { get; }

        public IList<TItem>? OldItems { get; }

        public int NewStartingIndex { get; } = -1;

        public int OldStartingIndex { get; } = -1;
    }
}
