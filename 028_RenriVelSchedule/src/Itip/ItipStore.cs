/*
 * Interface used to find, add and remove schedule objects by uid or by component. FindAll returns
 * all objects for one uid. RemoveScheduleObject takes an addExceptions flag, and Synchronize takes
 * a completed callback.
 */
using System;
using System.Collections.Generic;
using RenriVel.VObject.CalendarComponents;

namespace RenriVel.Schedule.Itip
{
    /// <summary>
    /// Schedule engine interface to scheduling store.
    /// </summary>
    public interface ItipStore
    {
        IScheduleObject FindScheduleObject(string uid);
        IScheduleObject FindScheduleObject(ScheduleComponent scheduleComponent);
        IEnumerable<IScheduleObject> FindAll(string uid);
        IScheduleObject AddScheduleObject(IScheduleObject item);
        void RemoveScheduleObject(IScheduleObject item, bool addExceptions);
        void Synchronize(Action completed);
    }
    }
