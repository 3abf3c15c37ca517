/*
 * Enums for the Spotlight scratch pad: indexed item kinds, item sub types and record kinds.
 */
using System.Threading.Tasks;

namespace RenriVel.Mac.Spotlight
{
    public enum ItemType
    {
        Mail,
        Contact,
        Event,
        Task,
        Note,
        IndexedAttachment
    }

    public enum SubType
    {
        Undefined,
        Update,
        Remove,
        Downloaded,
        NotDownloaded
    }

    /// <summary>
    /// Unlike the other two enums, numbering starts at 1, so a default zero matches no named
    /// member.
    /// </summary>
    public enum ScratchType
    {
        Account = 1,
        DeleteDomain = 2,
        MaxId = 3,
        IndexItem = 4,
        DeleteItem = 5
    }
}
