namespace RenriVel.Attachments 
{
    using System.Collections.Generic;
    
    /// <summary>
    ///     All items that can contain attachments
    ///     must inherit this.
    /// </summary>
    public interface IAttachmentsItem
    {
        /// <summary>
        /// Attachments owned by the item. Each IAttachment links back through ParentItem.
        /// </summary>
        ICollection<IAttachment> Attachments { get; }
    }
}
