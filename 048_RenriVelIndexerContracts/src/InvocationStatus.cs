namespace RenriVel.Indexer.Contracts;

// IMPORTANT: check client and indexer compatibility when adding new status
public enum InvocationStatus
{
    // OK: client received remote result
    Ok = 0,

    /// <summary>
    /// OK: client started the indexer itself before receiving the remote result.
    /// </summary>
    OkServerStarted = 1,

    // OK: client received error result
    ProcessingError = 2,

    // Failure: client did not start indexer
    ServerStartingError = 3,

    // Failure: client started indexer but the indexer is not responding
    //          indexer is busy with internal indexing
    //          indexer is malfunctioned and needs to be closed with indexer process kill
    ServerNotResponding = 4,

    // Failure: indexer refused to start another instance
    //          either client has bug or the indexer is malfunctioned and needs to be killed
    ServerAlreadyRunning = 5,

    // Failure: indexer is messed up, contact the developer
    ServerUnexpectedError = 6,

    // Failure: indexer has been closed, can happen only for Close command, it is not failure per se
    ServerClosed = 7,

    // Failure: some arguments required for remote operation were invalid, client has bug - code needs to be fixed or client is not compatible with indexer executable
    ClientInvalid = 8,

    // Failure: the pipe broke and the retries were used up
    IoFailure = 9,

}
