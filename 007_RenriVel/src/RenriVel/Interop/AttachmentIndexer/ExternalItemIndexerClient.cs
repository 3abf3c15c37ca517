/*
 * Runs text extraction for indexed attachments in a separate server process and talks to it
 * through an IPC client that the injected factory builds anew for each attempt. Every IPC call
 * goes through TryInvoke, which holds ipcClientLock, gives each attempt its own timeout-bound
 * token, and on a timeout or cancellation may start the server and retry, but only when the caller
 * allows it, as Ping does. ExtractText pings first so a server is running, starts an extraction,
 * then polls for the result, which the server writes into a memory-mapped file named here rather
 * than sending over the pipe. The token source of the extraction being polled is shared under its
 * own lock, so NotifyAccountDeleted and Dispose can end the polling early. isClosed stops further
 * calls once Close or Dispose has run.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.IO.MemoryMappedFiles;
using RenriVel.Accounts;
using RenriVel.Indexer.Contracts;
using Process = System.Diagnostics.Process;

namespace RenriVel.Interop.AttachmentIndexer;

/// <inheritdoc />
public class ExternalItemIndexerClient : IExternalItemIndexerClient, IDisposable
{
    /// <summary>
    /// Timeout of each single GetTextExtractionResult poll; the whole polling loop is bounded
    /// separately by FullTextExtractionTimeout.
    /// </summary>
    private const int ExtractionResultPollTimeout = 1000;
    /// <summary>
    /// Bounds the Close request, the wait for the server to exit, and the first Ping after starting
    /// a new server.
    /// </summary>
    private const int ServerStartStopTimeout = 2000;

    /// <summary>
    /// 180 * 1000 = 180000 ms, so ExtractText stops polling after three minutes.
    /// </summary>
    private const int FullTextExtractionTimeout = 180 * 1000;
    /// <summary>
    /// 5 * 1024 * 1024 = 5242880 bytes, the size of the memory-mapped file created for each
    /// extraction result.
    /// </summary>
    private const long MinResultCapacity = 5 * 1024 * 1024L;

    /// <summary>
    /// Serializes IPC calls; System.Threading.Lock is reentrant, so Close can hold it while
    /// TryInvoke enters it again, and StartServer's nested TryInvoke can do the same.
    /// </summary>
    private readonly Lock ipcClientLock = new();
    private readonly Lock invocationCancellationLock = new();
    private readonly Lock extractionCancellationLock = new();
    private readonly ExternalItemIndexerClientConfig config;
    /// <summary>
    /// Receives each process started by StartServer and is disposed in Dispose.
    /// </summary>
    private readonly ChildProcessKiller childProcessKiller = new();
    /// <summary>
    /// Called once per attempt with the token bounding that attempt, so no client instance is
    /// reused between attempts.
    /// </summary>
    private readonly Func<CancellationToken, IAttachmentIndexer> ipcClientFactory;
    private readonly string? serverBaseDirectory;

    /// <summary>
    /// Set only by StartServer and cleared by DisposeServerProcess; null means no server process is
    /// known.
    /// </summary>
    private Process? serverProcess;
    /// <summary>
    /// Set by Close and Dispose and never reset; once true, TryInvoke, StartServer and ExtractText
    /// return without contacting the server.
    /// </summary>
    private bool isClosed;
    /// <summary>
    /// Token source of the extraction currently being polled, or null; read and written only under
    /// extractionCancellationLock.
    /// </summary>
    private CancellationTokenSource? extractionCancellation;

    public ExternalItemIndexerClient(
        Func<CancellationToken, IAttachmentIndexer> ipcClientFactory,
        ExternalItemIndexerClientConfig config) : this(ipcClientFactory, config, null)
    {
    }

    internal ExternalItemIndexerClient(
        Func<CancellationToken, IAttachmentIndexer> ipcClientFactory,
        ExternalItemIndexerClientConfig config,
        string? serverBaseDirectory)
    {
        this.ipcClientFactory = ipcClientFactory;
        this.config = config;
        this.serverBaseDirectory = serverBaseDirectory;
    }

    public static IExternalItemIndexerClient CreateExternalItemIndexerClient(ExternalItemIndexerClientConfig config)
    {
        // Each client connects to a pipe whose name InterProcessIdProvider derives from
        // config.DbLocation, tying the server to that database location.
        return new ExternalItemIndexerClient(
            ct => new AttachmentIndexerClient(new InterProcessIdProvider("RenriVel", config.DbLocation).PipeName, ct),
            config);
    }

    /// <inheritdoc />
    public InvocationStatus Ping()
    {
        // Only Ping passes allowServerStart true, so only a timed-out ping starts the server and
        // retries; the other public calls report ServerNotResponding instead.
        return TryInvoke(c => c.Ping(), out _, true);
    }

    /// <inheritdoc />
    public InvocationStatus Crash()
    {
        return TryInvoke(c => c.Crash(), out _, false);
    }

    /// <inheritdoc />
    public InvocationStatus Block(bool withTimeout)
    {
        // A negative timeout gives the call no cancellation: it waits as long as the server blocks.
        return TryInvoke(c => c.Block(), out _, false, withTimeout ? 0 : -1);
    }

    /// <inheritdoc />
    public InvocationStatus Close()
    {
        // With no running server there is nothing to ask: the client is marked closed and any
        // exited process handle is released.
        if (!IsServerAlive)
        {
            this.isClosed = true;
            DisposeServerProcess();

            return InvocationStatus.ServerClosed;
        }

        InvocationStatus result;
        using (this.ipcClientLock.EnterScope())
        {
            result = TryInvoke(c => c.Close(), out _, false, ServerStartStopTimeout);
            if (result != InvocationStatus.Ok)
            {
                // On failure isClosed stays false and the server process is kept, so Close can be
                // tried again.
                return result;
            }

            this.isClosed = true;
            // Gives the server up to two seconds to exit by itself; DisposeServerProcess then
            // kills it if it is still running.
            this.serverProcess?.WaitForExit(ServerStartStopTimeout);

            DisposeServerProcess();
        }

        return result;
    }

    /// <inheritdoc />
    public string? ExtractText(string accountDbPath, AccountType accountType, ulong indexedAttachmentItemId)
    {
        if (this.isClosed)
        {
            return null;
        }

        // Ping starts the server when needed, so OkServerStarted counts as success here.
        var invokeStatus = Ping();
        if (invokeStatus is not (InvocationStatus.Ok or InvocationStatus.OkServerStarted))
        {
            return null;
        }

        invokeStatus = TryInvoke(
            c => c.StartTextExtraction(accountDbPath, accountType, indexedAttachmentItemId),
            out var pendingId,
            false);
        // An empty Guid means the server returned no pending extraction to poll.
        if (invokeStatus != InvocationStatus.Ok || pendingId == Guid.Empty)
        {
            return null;
        }

        // The extraction result can be rather big and will not be
        // exchanged via the pipe. A memory-mapped file is created
        // here and kept open. Its name is calculated locally and
        // passed to the server for transferring the result.
        var resultMmFileName =
            $"{ReplacePathSeparators(accountDbPath)}." +
            $"{indexedAttachmentItemId}";
        // Kept open for the whole polling loop so the server can write into it by name; released
        // when ExtractText returns.
        using var mmFile = MemoryMappedFile.CreateNew(resultMmFileName, MinResultCapacity);

        // 180000 is positive, so CreateCancellation always returns a source here; it bounds the
        // whole loop, not single polls.
        using var extractionCts = CreateCancellation(FullTextExtractionTimeout);
        RenriVel.Indexer.Contracts.ExtractionResult result;

        // Published so AbortCurrentExtraction can cancel it from another thread.
        SetExtractionCancellation(extractionCts);

        do
        {
            // allowServerStart is false, so a timed-out poll yields ServerNotResponding and ends
            // the loop instead of restarting the server.
            invokeStatus = TryInvoke(
                c => c.GetTextExtractionResult(pendingId, resultMmFileName),
                out result,
                false,
                ExtractionResultPollTimeout);
        } while (extractionCts?.IsCancellationRequested != true &&
                 result.Status is ExtractionStatus.Pending or ExtractionStatus.Processing &&
                 invokeStatus == InvocationStatus.Ok);

        // Cleared under the lock before the using disposes the source, so AbortCurrentExtraction
        // can no longer reach it.
        SetExtractionCancellation(null);

        // Only a finished extraction with content is read; cancellation, a failed poll or any
        // other status gives null.
        if (result.Status != ExtractionStatus.Extracted || result.ContentLength == 0)
        {
            return null;
        }

        // Maps only the first ContentLength bytes, so the unused rest of the mapping is not read
        // as text.
        using var view = mmFile.CreateViewStream(0, result.ContentLength, MemoryMappedFileAccess.Read);
        using var reader = new StreamReader(view);

        return reader.ReadToEnd();
    }

    /// <inheritdoc />
    public InvocationStatus NotifyAccountDeleted(string accountDbPath)
    {
        if (this.isClosed || !IsServerAlive)
        {
            return InvocationStatus.ServerClosed;
        }

        // Cancel the current extraction (if any) because indexing it
        // for a non-existing account is useless.
        AbortCurrentExtraction();

        return TryInvoke(c => c.NotifyAccountDeleted(accountDbPath), out _, false);
    }

    public void Dispose()
    {
        // Stop the current extraction first so Close() does not
        // wait behind a long-running extraction.
        AbortCurrentExtraction();

        // Close asks the server to exit over IPC; without it, DisposeServerProcess below kills the
        // process.
        if (this.config.ServerCloseOnDispose)
        {
            Close();
        }

        this.isClosed = true;
        this.childProcessKiller.Dispose();

        DisposeServerProcess();
    }

    /// <summary>
    /// HasExited throws InvalidOperationException when the Process has no associated process, which
    /// StartServer catches.
    /// </summary>
    private bool IsServerAlive => this.serverProcess is not null && !this.serverProcess.HasExited;

    private void DisposeServerProcess()
    {
        // The field is cleared before Kill, so this Process is disposed once even if Kill throws.
        var serverProcess = this.serverProcess;
        this.serverProcess = null;

        if (serverProcess is null)
        {
            return;
        }

        try
        {
            if (!serverProcess.HasExited)
            {
                // InvalidOperationException, for example when the process exits between the check
                // and Kill, is ignored; a Win32Exception is only logged.
                serverProcess.Kill();
            }
        }
        catch (InvalidOperationException)
        {
        }
        catch (Win32Exception ex)
        {
            Trace.TraceWarning("Could not terminate attachment indexer: {0}", ex.Message);
        }
        finally
        {
            serverProcess.Dispose();
        }
    }

    private static string ReplacePathSeparators(string input)
    {
        // Example: a/b\c becomes a.b.c, so the mapping name contains no path separators.
        return input.Replace("\\", ".").Replace("/", ".");
    }

    private InvocationStatus StartServer()
    {
        if (this.isClosed)
        {
            return InvocationStatus.ServerClosed;
        }

        try
        {
            if (this.IsServerAlive)
            {
                return InvocationStatus.ServerAlreadyRunning;
            }
        }
        catch (InvalidOperationException)
        {
            DisposeServerProcess();

            return InvocationStatus.ServerStartingError;
        }

        // Releases an exited process before a new one is started.
        DisposeServerProcess();

        if (!IndexerServerProcess.TryStart(
                IndexerServerProcess.CreateStartInfo(this.config, Environment.ProcessId, this.serverBaseDirectory),
                out var serverProcess) || serverProcess is null)
        {
            return InvocationStatus.ServerStartingError;
        }

        this.serverProcess = serverProcess;
        // A server that has already exited right after starting counts as a start error.
        if (!this.IsServerAlive)
        {
            DisposeServerProcess();
            return InvocationStatus.ServerStartingError;
        }

        this.childProcessKiller.Add(serverProcess);

        // Checks that the new server answers within two seconds; false keeps this ping from
        // starting yet another server.
        var status = TryInvoke(c => c.Ping(), out _, false, ServerStartStopTimeout);
        if (status != InvocationStatus.Ok)
        {
            return status;
        }

        return InvocationStatus.OkServerStarted;
    }

    private InvocationStatus TryInvoke<TResult>(
        Func<IAttachmentIndexer, TResult> callback, out TResult? result,
        bool allowServerStart, int timeoutMs = 0)
    {
        // Trace: a retried attempt checks retryCount-- > 0, so 2 passes, then 1 passes, then 0
        // stops, giving at most three attempts.
        int retryCount = 2;
        bool serverStarted = false;

        result = default;

        if (this.isClosed)
        {
            return InvocationStatus.ServerClosed;
        }

        using (this.ipcClientLock.EnterScope())
        {
            bool retry;
            do
            {
                // timeoutMs 0 uses config.RequestTimeoutMs; a negative value gives no source, and
                // the client then gets a token that never cancels.
                using var invokeCts = CreateCancellation(timeoutMs);
                var ipcClient = this.ipcClientFactory(invokeCts?.Token ?? default);
                try
                {
                    result = callback(ipcClient);

                    return serverStarted ? InvocationStatus.OkServerStarted : InvocationStatus.Ok;
                }
                catch (InvalidOperationException)
                {
                    return InvocationStatus.ClientInvalid;
                }
                catch (Exception ex) when (ex is TaskCanceledException or OperationCanceledException or TimeoutException)
                {
                    if (!allowServerStart)
                    {
                        return InvocationStatus.ServerNotResponding;
                    }

                    // There is no IPC client instance available, the pipe is broken etc.
                    var startStatus = StartServer();
                    // A server that is running yet timed out is not restarted; the call reports
                    // ServerNotResponding.
                    if (startStatus == InvocationStatus.ServerAlreadyRunning)
                    {
                        return InvocationStatus.ServerNotResponding;
                    }

                    if (startStatus != InvocationStatus.OkServerStarted)
                    {
                        return startStatus;
                    }

                    // Makes the next successful attempt report OkServerStarted.
                    serverStarted = true;
                    retry = true;
                }
                catch (IOException)
                {
                    // The loop condition also needs allowServerStart, so an IOException is retried
                    // only when server start is allowed; otherwise the loop exits with
                    // ServerNotResponding.
                    if (retryCount <= 0 || this.isClosed)
                    {
                        return InvocationStatus.IoFailure;
                    }

                    retry = true;
                }
                catch (Exception)
                {
                    return InvocationStatus.ServerUnexpectedError;
                }
            } while (retry && retryCount-- > 0 && allowServerStart);
        }

        // Reached only when the loop exits with retry set, e.g. an IOException while
        // allowServerStart is false, or a retry after the count is used up.
        return InvocationStatus.ServerNotResponding;
    }

    private CancellationTokenSource? CreateCancellation(int timeoutMs = 0)
    {
        // Example: 1000 gives 1000 ms; 0 falls back to config.RequestTimeoutMs; -1 returns null
        // from the next line.
        int ms = timeoutMs > 0 ? timeoutMs : this.config.RequestTimeoutMs;

        return timeoutMs >= 0 ? new CancellationTokenSource(ms) : null;
    }

    /// <summary>
    /// Tracks the cancellation token source of the currently running extraction
    /// request, so it can be aborted from another thread.
    /// </summary>
    private void SetExtractionCancellation(CancellationTokenSource? cts)
    {
        using (this.extractionCancellationLock.EnterScope())
        {
            this.extractionCancellation = cts;
        }
    }

    private void AbortCurrentExtraction()
    {
        using (this.extractionCancellationLock.EnterScope())
        {
            // Returns when there is no source or it is already cancelled, so Cancel runs at most
            // once per extraction.
            if (this.extractionCancellation is not { IsCancellationRequested: false })
            {
                return;
            }

            // Cancelling ends the polling loop in ExtractText. The already
            // running server-side extraction still continues, but its result
            // is unused.
            this.extractionCancellation.Cancel();
        }
    }
}
