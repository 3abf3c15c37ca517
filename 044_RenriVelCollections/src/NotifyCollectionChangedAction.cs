namespace RenriVel.Collections
{
    /// <summary>
    ///     Describes the action that caused a collection changed event.
    /// </summary>
    public enum NotifyCollectionChangedAction
    {
        /// <summary>
        /// Explicit values keep each action's number fixed if members are reordered.
        /// </summary>
        Add = 0,
        Remove = 1,
        Replace = 2,
        Move = 3,
        Reset = 4,
        /// <summary>
        /// Items changed in place (their properties), neither added nor removed.
        /// </summary>
        Modified = 5,
    }
}
