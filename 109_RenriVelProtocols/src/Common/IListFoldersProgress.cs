/*
 * Settable current and maximum counters for reporting folder-listing progress.
 */
namespace RenriVel.Protocols.Common;

public interface IListFoldersProgress
{
    int ProgressMaximum { get; set; }

    int Progress { get; set; }
}
