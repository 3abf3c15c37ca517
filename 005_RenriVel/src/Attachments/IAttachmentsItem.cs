/*
 * Anything that owns attachments exposes them through one collection.
 */
using System.Collections.Generic;

namespace RenriVel.Attachments
{
    public interface IAttachmentsItem
    {
        ICollection<IAttachment> Attachments { get; }
    }
}
