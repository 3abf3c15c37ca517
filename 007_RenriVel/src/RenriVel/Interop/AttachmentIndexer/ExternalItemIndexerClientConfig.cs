using System;
using System.Collections.Generic;
using RenriVel.Indexer.Contracts;

namespace RenriVel.Interop.AttachmentIndexer;

/// <summary>
/// How the client starts and talks to the indexer server. Values not given to the constructor
/// are taken from the program's own command line (the IndexerArguments switches).
/// </summary>
public class ExternalItemIndexerClientConfig
{
    public string DbLocation { get; }

    public bool ServerCloseOnDispose { get; }

    public bool ServerShowConsole { get; }

    public bool ServerDebug { get; }

    public string? ServerLogLocation { get; }

    public int RequestTimeoutMs { get; }

    /// <param name="arguments">The program's command line.</param>
    /// <param name="dbLocation">Database location; null takes the /dblocation value.</param>
    /// <param name="serverCloseOnDispose">Whether disposing the client closes the server.</param>
    /// <param name="serverLogLocation">Folder of the server's log; null takes the
    /// /IndexerServerLogLocation value, and without one the server logs to its console only.</param>
    /// <param name="requestTimeoutMs">How long one call waits for the server.</param>
    public ExternalItemIndexerClientConfig(List<string> arguments, string? dbLocation, bool serverCloseOnDispose,
        string? serverLogLocation, int requestTimeoutMs)
    {
        this.DbLocation = dbLocation ?? GetValue(arguments, IndexerArguments.DbLocation) ?? string.Empty;
        this.ServerCloseOnDispose = serverCloseOnDispose;
        this.ServerShowConsole = HasSwitch(arguments, IndexerArguments.ServerShowConsole);
        this.ServerDebug = HasSwitch(arguments, IndexerArguments.ServerDebug);
        this.ServerLogLocation = serverLogLocation ?? GetValue(arguments, IndexerArguments.ServerLogLocation);
        this.RequestTimeoutMs = requestTimeoutMs;
    }

    /// <summary>
    /// The server's command line: the database, this process as its parent, and the log and debug
    /// switches when set.
    /// </summary>
    public IEnumerable<string> ToServerStartupArguments(int parentId)
    {
        yield return IndexerArguments.Server;
        yield return IndexerArguments.DbLocation;
        yield return this.DbLocation;
        yield return IndexerArguments.ServerParent;
        yield return parentId.ToString();
        if (this.ServerLogLocation != null)
        {
            yield return IndexerArguments.ServerLogLocation;
            yield return this.ServerLogLocation;
        }

        if (this.ServerShowConsole)
        {
            yield return IndexerArguments.ServerShowConsole;
        }

        if (this.ServerDebug)
        {
            yield return IndexerArguments.ServerDebug;
        }
    }

    private static bool HasSwitch(List<string> args, string name) =>
        args.FindIndex(a => a.Equals(name, StringComparison.OrdinalIgnoreCase)) >= 0;

    private static string? GetValue(List<string> args, string name)
    {
        int index = args.FindIndex(a => a.Equals(name, StringComparison.OrdinalIgnoreCase));
        return index >= 0 && index + 1 < args.Count ? args[index + 1] : null;
    }
}
