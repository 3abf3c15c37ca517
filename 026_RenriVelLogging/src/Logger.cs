/*
 * Buffers messages in a BlockingCollection that one background thread drains, handing each message
 * to every appender in turn. Adding is completed when there are no appenders, when the consumer
 * fails or when Dispose runs. From then on EnqueueMessage writes directly on the caller's thread,
 * until disposal marks the logger terminated. Dispose completes the queue, waits briefly for the
 * consumer, then terminates each appender.
 */
namespace RenriVel.Logging;

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using RenriVel.Utils.Threading;

public class Logger : ILogger
{
    private readonly BlockingCollection<LogMessage> messageQueue;
    private readonly CancellationTokenSource cancellationSource;
    private readonly CancellationToken cancellationToken;
    private Thread? outputThread;
    protected bool terminated;
    protected IEnumerable<IAppender>? appenders;
    private bool disposing;

    protected Logger(bool noBuffer)
    {
        // With noBuffer the capacity is one, so Add blocks while a message is still waiting for
        // the consumer.
        this.messageQueue = noBuffer ? new BlockingCollection<LogMessage>(1) : new BlockingCollection<LogMessage>();
        this.cancellationSource = new CancellationTokenSource();
        this.cancellationToken = this.cancellationSource.Token;
    }

    public Logger(IReadOnlyList<IAppender> appenders, bool noBuffer = false) : this(noBuffer)
    {
        var writeableAppenders = new List<IAppender>(appenders);
        this.appenders = writeableAppenders;
        if (writeableAppenders.Count == 0)
            this.messageQueue.CompleteAdding();
        else
            this.StartThread();
    }

    /// <summary>
    /// A null array becomes empty, so the queue is completed at once and no thread starts.
    /// </summary>
    public Logger(params IAppender[] appenders) : this((IReadOnlyList<IAppender>)(appenders ?? []), false)
    {
    }

    protected void StartThread()
    {
        this.outputThread = new Thread(this.ProcessLogQueue)
        {
            IsBackground = true,
            
            Name = "Connection logger"
        };

        this.outputThread.Start();
    }

    public void EnqueueMessage(string message)
    {
        try
        {
            // Add can still throw if adding is completed or the queue is disposed after this
            // check; the catch sends such messages to the direct path.
            if (!this.messageQueue.IsAddingCompleted)
            {
                this.messageQueue.Add(message);
                return;
            }
        }
        catch
        {
            // ignored
        }

        // just in case, at the moment in which the logger is closed...
        lock (this.messageQueue)
        {
            // Dispose sets terminated under the same lock, so no direct write runs once the
            // appenders start to be terminated.
            if (!this.terminated)
            {
                this.WriteMessage(message);
            }
        }
    }

    private void WriteMessage(in LogMessage message)
    {
        if (this.appenders != null)
        {
            foreach (var appender in this.appenders)
            {
                try
                {
                    // Only ObjectDisposedException is skipped here; any other exception leaves the
                    // loop and, on the consumer thread, ends queue processing.
                    appender.Append(in message);
                }
                catch (ObjectDisposedException)
                { }
            }
        }
    }

    private void ProcessLogQueue()
    {
        try
        {
            foreach (var message in this.messageQueue.GetConsumingEnumerable(this.cancellationToken))
            {
                if (this.cancellationToken.IsCancellationRequested)
                    break;
                this.WriteMessage(message);
            }
        }
        catch
        {
            // something went wrong, close the stream
            try
            {
                // Completing adding after a failure makes later EnqueueMessage calls take the
                // direct path instead of piling up in the queue.
                this.messageQueue.CompleteAdding();
            }
            catch
            {
                // ignored
            }
        }
    }

    public virtual void Dispose()
    {
        lock (this.messageQueue)
        {
            // Only the first caller continues; later calls return at once.
            if (this.disposing)
                return;

            this.disposing = true;
        }

        this.cancellationSource.CancelSafelyAndDispose();
        this.messageQueue.CompleteAdding();

        try
        {
            // Capped at 1500 ms, so an appender stuck in a write cannot hold up disposal; the
            // thread is a background thread.
            this.outputThread?.Join(1500); // thread might be waiting on a write operation
        }
        catch (ThreadStateException)
        { }

        lock (this.messageQueue)
        {
            this.terminated = true;
        }

        this.messageQueue.Dispose();

        if (this.appenders != null)
        {
            foreach (var appender in this.appenders)
            {
                try
                {
                    appender.Terminate();
                }
                catch
                {
                    // ignored
                }
            }
        }

        (this.appenders as IList<IAppender>)?.Clear();
    }
}
