/*
 * Launches the external attachment indexer as a child process: CreateStartInfo builds its start
 * info from config and the parent id, and TryStart runs it, returning false with a trace message
 * instead of throwing on failure.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RenriVel.Interop.AttachmentIndexer;

internal static class IndexerServerProcess
{
    internal static ProcessStartInfo CreateStartInfo(ExternalItemIndexerClientConfig config, int parentId, string? baseDirectory = null)
    {
        // A null baseDirectory falls back to the host application's own base directory.
        string executablePath = Path.Combine(baseDirectory ?? AppContext.BaseDirectory, "RenriVel.Indexer.exe");
        ProcessStartInfo startInfo = new(executablePath)
        {
            UseShellExecute = false,
            CreateNoWindow = !config.ServerShowConsole
        };
        // ArgumentList quotes each argument on its own, so values containing spaces need no manual
        // escaping.
        foreach (string argument in config.ToServerStartupArguments(parentId))
        {
            startInfo.ArgumentList.Add(argument);
        }

        return startInfo;
    }

    internal static bool TryStart(ProcessStartInfo startInfo, out Process? process)
    {
        process = null;
        if (!File.Exists(startInfo.FileName))
        {
            Trace.TraceError("Attachment indexer executable was not found: {0}", startInfo.FileName);
            return false;
        }

        try
        {
            process = Process.Start(startInfo);
            // Process.Start may return null, which also counts as a failed start.
            return process != null;
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException or IOException or UnauthorizedAccessException)
        {
            Trace.TraceError("Could not start attachment indexer {0}: {1}", startInfo.FileName, ex.Message);
            return false;
        }
    }
}
