/*
 * Defines the slash-prefixed command-line switches that start and configure the indexer server or
 * client.
 */
namespace RenriVel.Indexer.Contracts;

public static class IndexerArguments
{
    /// <summary>
    /// The $ strings have no placeholders, so each stays a compile-time constant.
    /// </summary>
    public const string Server = $"/IndexerServer";

    public const string ServerShowConsole = $"/IndexerServerShowConsole";

    public const string ServerLogLocation = $"/IndexerServerLogLocation";

    public const string ServerParent = $"/IndexerServerParent";

    public const string ServerDebug = $"/IndexerServerDebug";

    public const string DbLocation = $"/dblocation";

    public const string Client = $"/IndexerClient";
}
