/*
 * Exposes a schedule item's attachments together with those of its parentItem, listing the
 * parent's first. The item's own attachments count and enumerate only while it has a DataObject,
 * and Remove hands the parent's attachments back to the parent's collection.
 */
using RenriVel.Attachments;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Schedule.Data;

namespace RenriVel.Storage.Application.Schedule;

/// <summary>
/// Represents a collection of attachments.
/// </summary>
public sealed class ScheduleAttachmentItemCollection<TItem> : AttachmentItemCollection<TItem, IScheduleRepositoryItem>
    where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, IAttachmentsItem, new(){
    public ScheduleAttachmentItemCollection(TItem parentItem)
        :base(parentItem){
        
    }

    public override int Count{
        get{
            // With 2 attachments on the parent and 3 of its own, the count is 5, or 2 when
            // DataObject is null.
            return (parentItem.parentItem != null? parentItem.parentItem.Attachments.Count : 0) +
             (parentItem.DataObject != null? base.Count : 0);
        }
    }

    /// <summary>
    /// Counts only the item's own attachments, ignoring the parent and whether DataObject is set.
    /// </summary>
    internal int CountWithoutParent{
        get{
            return base.Count;
        }
    }

    public override bool Remove(IAttachment item){
        // An attachment whose ParentItem is the parent item is removed from the parent's
        // collection, not from this one.
        if(parentItem.parentItem != null && parentItem.parentItem.Equals(item.ParentItem)){
            return parentItem.parentItem.Attachments.Remove(item);
        }
        return base.Remove(item);
    }

    /// <inheritdoc />
    public override IEnumerator<IAttachment> GetEnumerator(){
        if(parentItem.parentItem != null){
            using var enumerator = parentItem.parentItem.Attachments.GetEnumerator();
            while(enumerator.MoveNext()){
                yield return enumerator.Current;
            }
        }

        if(parentItem.DataObject != null){
            using var enumerator = GetBaseEnumeratorHelper();
            while(enumerator.MoveNext()){
                yield return enumerator.Current;
            }
        }
    }

    /// <summary>
    /// Yields only the base enumeration of the item's own attachments, which GetEnumerator appends
    /// after the parent's.
    /// </summary>
    internal IEnumerator<IAttachment> GetBaseEnumeratorHelper(){
        return base.GetEnumerator();
    }
}
