/*
 * Gives collection access to a schedule item's attendees. Reads use the item's DataObject when it
 * has one, then the parent item's Attendees, and otherwise an empty set. Add, Remove and Clear
 * change the DataObject's list between BeginUpdate and EndUpdate. Before the update ends, they
 * mark the "attendees" field as changed.
 */
using RenriVel.Schedule.Attendee;
using System.Collections;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Schedule;

public class ScheduleAttendeeCollection<TItem> : ICollection<Attendee>, IReadOnlyCollection<Attendee> where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new(){
    private readonly TItem parentItem;

    public ScheduleAttendeeCollection(TItem parentItem){
        this.parentItem = parentItem;
    }



    #region ICollection<Attendee> Implementation

    public int Count{
        get{
            // Without a DataObject, the count is the parent's attendee count, or 0 when there is
            // no parent.
            if(parentItem.DataObject == null){
                return parentItem.parentItem?.Attendees.Count ?? 0;
            }
            return parentItem.DataObject.Attendees.Count;
        }
    }

    /// <inheritdoc />
    public IEnumerator<Attendee> GetEnumerator(){
        if(parentItem.DataObject == null){
            return parentItem.parentItem?.Attendees.GetEnumerator() ?? ((IEnumerable<Attendee>)Array.Empty<Attendee>()).GetEnumerator();
        }
        else{
            return parentItem.DataObject.Attendees.GetEnumerator();
        }
    }

    /// <inheritdoc />
    public bool Remove(Attendee item){
        // BeginUpdate and EndUpdate bracket the change, so UpdateField("attendees") records it
        // within the same update. The result is whatever the underlying list's Remove returns.
        parentItem.BeginUpdate();
        var result = parentItem.DataObject.Attendees.Remove(item);
        parentItem.UpdateField("attendees");
        parentItem.EndUpdate();
        return result;
    }

    /// <inheritdoc />
    public void Add(Attendee item){
        parentItem.BeginUpdate();
        parentItem.DataObject.Attendees.Add(item);
        parentItem.UpdateField("attendees");
        parentItem.EndUpdate();
    }

    /// <inheritdoc />
    public void Clear(){
        // Skips the update and the "attendees" field mark when there is nothing to clear.
        if(Count > 0){
            parentItem.BeginUpdate();
            parentItem.DataObject.Attendees.Clear();
            parentItem.UpdateField("attendees");
            parentItem.EndUpdate();
        }
    }

    /// <inheritdoc />
    public bool Contains(Attendee item){
        if(parentItem.DataObject == null){
            return parentItem.parentItem?.Attendees.Contains(item) ?? false;
        }
        return parentItem.DataObject.Attendees.Contains(item);
    }

    /// <inheritdoc />
    public void CopyTo(Attendee[] array, int arrayIndex){
        if(parentItem.DataObject == null){
            // With no parent either, nothing is copied and the array is left untouched.
            parentItem.parentItem?.Attendees.CopyTo(array, arrayIndex);
            return;
        }
        parentItem.DataObject.Attendees.CopyTo(array, arrayIndex);
    }

    /// <inheritdoc />
    public bool IsReadOnly => false;

    IEnumerator IEnumerable.GetEnumerator(){
        return GetEnumerator();
    }

    #endregion
}
