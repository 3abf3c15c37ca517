/*
 * Adds download status and a settable synchronization key to a MIME part.
 */
namespace RenriVel.Mail;

public interface IStoredMimePart : IMimePart
{
    bool IsHeaderDownloaded { get; }

    bool IsContentDownloaded { get; }

    object? SynchronizationKey { get; set; }
}
