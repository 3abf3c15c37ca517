/*
 * Runs Step commands on a queue from SynchronizationQueueSource and records the order they run in
 * and how each one completes. A first command blocks on release while the others are queued behind
 * it, so their priorities decide the order once it is let go. A CountdownEvent waits for all six
 * completions before the checks. It is then reset for one more command.
 */
using System.Collections.Concurrent;
using RenriVel.Commands;
using RenriVel.Protocols.Smtp;
using Xunit;

namespace RenriVel.Tests;

// Job M18: an account's send/receive work runs on its command queue: waiting commands run by priority,
// a failing command is reported and, as nobody asks to retry, aborts the commands still waiting; the
// queue takes new work afterwards.
public class CommandQueueTests
{
    /// <summary>
    /// Runs its optional body before logging its name, so a body that throws leaves no log entry.
    /// </summary>
    class Step(string name, ConcurrentQueue<string> log, Action? body = null) : Command
    {
        public override void Execute(WorkerStatus status)
        {
            body?.Invoke();
            log.Enqueue(name);
        }
    }

    [Fact]
    public void WaitingCommandsRunByPriorityAndAFailureAbortsTheRestButNotTheQueue()
    {
        // As the program's start sets it.
        SynchronizationQueueSource.Factory = new DefaultSynchronizationQueueFactory();
        var status = new TestWorkerStatus(new SmtpAccountConfiguration());
        using var queue = SynchronizationQueueSource.CreateQueue("account", null, 0, status, "Send/Receive", System.Globalization.CultureInfo.InvariantCulture);

        var log = new ConcurrentQueue<string>();
        using var running = new ManualResetEventSlim();
        using var release = new ManualResetEventSlim();
        var completions = new ConcurrentDictionary<string, CompletionEventArgs>();
        // Six completions, because every queued step signals once whether it ran, failed or was
        // aborted.
        using var allDone = new CountdownEvent(6);
        Step Add(string name, OperationPriority priority, Action? body = null)
        {
            var step = new Step(name, log, body);
            step.Completed += (s, e) => { completions[name] = e; allDone.Signal(); };
            queue.AddCommand(step, priority);
            return step;
        }

        Add("first", OperationPriority.Normal, () => { running.Set(); release.Wait(); });
        // Waits until the first step is running, so the steps added next wait in the queue instead
        // of starting.
        Assert.True(running.Wait(TimeSpan.FromSeconds(5)));
        Add("background", OperationPriority.Background);
        Add("normal", OperationPriority.Normal);
        // In this run ForegroundLow follows Foreground and comes before Normal. Foreground runs,
        // this step then fails, and the still-waiting normal and background steps end Aborted.
        Add("fails", OperationPriority.ForegroundLow, () => throw new InvalidOperationException("server gone"));
        Add("foreground", OperationPriority.Foreground);
        Add("aborted", OperationPriority.Normal).Abort();
        release.Set();

        Assert.True(allDone.Wait(TimeSpan.FromSeconds(10)));
        Assert.Equal(new[] { "first", "foreground" }, log);
        Assert.Equal(CompletionStatus.RanToCompletion, completions["foreground"].CompletionStatus);
        Assert.Equal(CompletionStatus.Faulted, completions["fails"].CompletionStatus);
        Assert.Equal("server gone", Assert.Single(status.Exceptions).Message);
        Assert.Equal(new[] { CompletionStatus.Aborted, CompletionStatus.Aborted, CompletionStatus.Aborted },
            new[] { "normal", "background", "aborted" }.Select(n => completions[n].CompletionStatus).ToArray());

        // Resetting to one and adding a new step shows the queue still runs commands after the
        // failure.
        allDone.Reset(1);
        Add("later", OperationPriority.Normal);
        Assert.True(allDone.Wait(TimeSpan.FromSeconds(10)));
        Assert.Equal("later", log.Last());
    }
}
