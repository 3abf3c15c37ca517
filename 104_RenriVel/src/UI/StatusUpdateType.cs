/*
 * Kinds of status update: status, log, exception, offline, online and progress.
 */
namespace RenriVel.UI
{
    public enum StatusUpdateType
    {
        StatusUpdate,
        LogUpdate,
        Exception,
        Offline,
        Online,
        Progress
    }
}
