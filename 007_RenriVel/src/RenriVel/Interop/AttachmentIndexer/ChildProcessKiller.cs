using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RenriVel.Interop.AttachmentIndexer;

/// <summary>
/// Ends the child processes added to it when it is disposed or when this process exits, so a
/// started indexer server does not outlive the program.
/// </summary>
internal sealed class ChildProcessKiller : IDisposable
{
    private readonly object sync = new();
    private readonly List<Process> processes = new();
    private bool disposed;

    public ChildProcessKiller()
    {
        AppDomain.CurrentDomain.ProcessExit += this.OnProcessExit;
    }

    public void Add(Process process)
    {
        lock (this.sync)
        {
            this.processes.Add(process);
        }
    }

    public void Dispose()
    {
        AppDomain.CurrentDomain.ProcessExit -= this.OnProcessExit;
        this.KillAll();
    }

    private void OnProcessExit(object? sender, EventArgs e) => this.KillAll();

    private void KillAll()
    {
        Process[] toKill;
        lock (this.sync)
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
            toKill = this.processes.ToArray();
            this.processes.Clear();
        }

        foreach (var process in toKill)
        {
            try
            {
                if (!process.HasExited)
                {
                    process.Kill();
                }
            }
            catch (Exception ex) when (ex is InvalidOperationException or System.ComponentModel.Win32Exception)
            {
                // Already gone or never started.
            }
        }
    }
}
