namespace RenriVel.Storage.Application.Schedule
{
    using System.Collections.Generic;

    /// <summary>
    /// Adds the scheduling flag so changes made with notifications turned off are never merged with
    /// normal ones.
    /// </summary>
    public class ScheduleItemUpdateAction : ItemUpdateAction
    {
        public readonly bool SchedulingSuspended;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenriVel.Storage.Application.Schedule.ScheduleItemUpdateAction"/> class.
        /// </summary>
        /// <param name="updatedObject">The modified object.</param>
        /// <param name="operation">The operation performed on the object.</param>
        /// <param name="fields">The modified fields.</param>
        /// <param name="schedulingSuspended">Indicates that the notification logic has been disabled.</param>
        public ScheduleItemUpdateAction(object updatedObject, ItemUpdateOperation operation, IEnumerable<string> fields, bool schedulingSuspended) : base(updatedObject, operation, fields)
        {
            this.SchedulingSuspended = schedulingSuspended;
        }

        public override bool IsCompatible(ItemUpdateAction action)
        {
            ScheduleItemUpdateAction scheduleAction = action as ScheduleItemUpdateAction;

            // Needs the other action to be the schedule type too; a plain ItemUpdateAction is
            // never compatible, even with the same object and operation.
            return scheduleAction != null && base.IsCompatible(action) && this.SchedulingSuspended == scheduleAction.SchedulingSuspended;
        }
    }
}
