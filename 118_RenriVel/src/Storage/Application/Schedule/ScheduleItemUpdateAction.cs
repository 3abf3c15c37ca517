/*
 * Update action that also records whether scheduling was suspended, so two actions only merge when
 * that flag agrees.
 */
using System.Collections.Generic;

namespace RenriVel.Storage.Application.Schedule
{
    public class ScheduleItemUpdateAction
        : ItemUpdateAction
    {
        public bool SchedulingSuspended
        {
            get;
            private set;
        }

        public ScheduleItemUpdateAction(IEnumerable<string> fields, bool schedulingSuspended)
            : base(fields)
        {
            SchedulingSuspended = schedulingSuspended;
        }

        /// <summary>
        /// Requires the same derived type, base compatibility and an equal suspension flag.
        /// </summary>
        public override bool IsCompatible(ItemUpdateAction action)
        {
            return (action is ScheduleItemUpdateAction other &&
                base.IsCompatible(action) && SchedulingSuspended == other.SchedulingSuspended);
        }
    }
}
