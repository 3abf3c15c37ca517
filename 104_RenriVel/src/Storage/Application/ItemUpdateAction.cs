using System.Collections.Generic;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application
{
    /// <summary>
    /// One recorded change to an object; compatible actions can be merged into a single
    /// notification.
    /// </summary>
    public class ItemUpdateAction
    {
        public readonly object UpdatedObject;
        public readonly ItemUpdateOperation Operation;
        public readonly List<string> Fields;

        public ItemUpdateAction(IEnumerable<string> fields)
            : this(null, ItemUpdateOperation.Update, fields)
        {
        }

        public ItemUpdateAction(object updatedObject, ItemUpdateOperation operation, IEnumerable<string> fields)
        {
            this.UpdatedObject = updatedObject;
            this.Operation = operation;

            // Fields stays null when none are given, so readers must tell "no field list" apart
            // from an empty one.
            if (fields != null)
            {
                this.Fields = new List<string>(fields);
            }
        }

        /// <summary>
        /// Checks is the action is compatible with this one
        /// </summary>
        /// <param name="action">The action to check</param>
        /// <returns>True if the actions are compatible and can be merged, false otherwise</returns>
        public virtual bool IsCompatible(ItemUpdateAction action)
        {
            // Compares by reference, so two separate objects that are equal never count as the
            // same target.
            return action.UpdatedObject == this.UpdatedObject && action.Operation == this.Operation;
        }
    }
}
