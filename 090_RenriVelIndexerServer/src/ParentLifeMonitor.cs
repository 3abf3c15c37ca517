using System.Diagnostics;
using Microsoft.Extensions.Logging;

namespace RenriVel.Indexer.Server;

/// <summary>
/// Instantiate for monitoring the <paramref name="parentId"/> parent process
/// life. If this process is terminated, logs a warning.
/// </summary>
public class ParentLifeMonitor
{
    private readonly ILogger<ParentLifeMonitor> logger;
    private readonly int parentId;

    public ParentLifeMonitor(ILogger<ParentLifeMonitor> logger, int parentId)
    {
        this.logger = logger;
        this.parentId = parentId;
        // GetProcessById throws ArgumentException when no process has that id, including the -1
        // default, and then no exit handler is attached.
        try
        {
            Process parent = Process.GetProcessById(parentId);
            // Exited is raised only while EnableRaisingEvents is set.
            parent.EnableRaisingEvents = true;
            parent.Exited += ParentExited;
        }
        catch (ArgumentException)
        {
            logger.LogError("Invalid parent process id supplied: {ParentId}.", parentId);
        }
    }

    /// <summary>
    /// Only logs; nothing here stops the host.
    /// </summary>
    private void ParentExited(object? sender, EventArgs ea) =>
        logger.LogWarning("Parent process {ParentId} exited...", parentId);
}
