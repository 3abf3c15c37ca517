/*
 * A data-free exception; only its type distinguishes it when caught.
 */
namespace RenriVel.Protocols.Imap.SyncOperations;

class RestartSynchronizationException : Exception
{
    public RestartSynchronizationException()
    {
    }
}
