/*
 * Wraps Monitor.Enter and Monitor.Exit in a disposable object, so a using block holds the monitor
 * on a given object until disposal. The constructor blocks until the monitor is acquired. Dispose,
 * or the finalizer as a fallback, releases it at most once. In TRACE builds, a depth counter for
 * each locked object is raised on entry and lowered on exit; these counters sit in a shared weak
 * table. WAIT, ENTER and EXIT text is also built with the caller's member, file and line.
 */
namespace RenriVel.Logging;

using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;

/// <summary>
/// Helper class for logging mutex lifetimes.
/// </summary>
[DebuggerStepThrough()]
public class Lock : IDisposable
{
    private readonly string callerFilePath;
    private readonly int callerLine;
    private readonly string callerName;

    /// <summary>
    /// Stays null unless IncrementDepthCounter runs, which happens only in TRACE builds, so the
    /// decrement and the depth text are skipped otherwise.
    /// </summary>
    private Counter? lockDepthCounter;

    private readonly string lockName;

    private readonly object lockObj;

    /// <summary>
    /// Set through the ref argument of Monitor.Enter; Dispose releases the monitor only when it is
    /// true.
    /// </summary>
    private readonly bool lockTaken;
    private bool disposed;

    /// <summary>
    /// Weak keys let a locked object be collected while its counter is still in the table; every
    /// Lock on the same object shares one counter.
    /// </summary>
    private static readonly ConditionalWeakTable<object, Counter> LockDepthCounter = new();

    public Lock(object lockObj, string? lockName, [CallerFilePath] string? callerFilePath = null, [CallerMemberName] string? callerName = null, [CallerLineNumber] int callerLine = -1)
    {
        if (lockObj == null)
            throw new ArgumentNullException(nameof(lockObj));

        this.lockObj = lockObj;
        this.lockName = lockName ?? "<none>";
        this.callerFilePath = callerFilePath ?? string.Empty;
        this.callerName = callerName ?? string.Empty;
        this.callerLine = callerLine;
        this.LogMessage("WAIT", false, false);

        // try to lock the obj so nothing can touch it while Monitor is active
        Monitor.Enter(this.lockObj, ref this.lockTaken);
        this.IncrementDepthCounter();
        this.LogMessage("ENTER", false, false);
    }

    public void Dispose()
    {
        this.Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (this.disposed)
            return;

        // Set before releasing, so a second Dispose or a later finalizer run does nothing.
        this.disposed = true;

        if (this.lockTaken)
        {
            this.LogMessage("EXIT", true, disposing);
            this.DecrementDepthCounter();
            Monitor.Exit(this.lockObj);
        }
    }

    [Conditional("TRACE")]
    private void IncrementDepthCounter()
    {
        // Runs while holding the monitor, so the check-then-add for one object is not raced.
        // Example: the first Lock on an object creates depth 1, and a nested Lock on the same
        // thread raises it to 2. Once both are disposed it is 0, and the next Lock finds the entry
        // and goes back to 1.
        if (LockDepthCounter.TryGetValue(this.lockObj, out this.lockDepthCounter))
        {
            if (this.lockTaken)
            {
                this.lockDepthCounter.Value++;
            }
        }
        else
        {
            this.lockDepthCounter = new Counter { Value = 1 };
            LockDepthCounter.Add(this.lockObj, this.lockDepthCounter);
        }
    }

    [Conditional("TRACE")]
    private void DecrementDepthCounter()
    {
        if (this.lockDepthCounter is null)
            return;

        this.lockDepthCounter.Value--;
    }

    [Conditional("TRACE")]
    private void LogMessage(string action, bool isExit, bool isDisposing)
    {
        var thread = Thread.CurrentThread;
        // An exit without disposing means the call came from the finalizer, which adds the
        // warning.
        var exitFromFinalizer = isExit && !isDisposing;
        var message =
            $"{action}, Lock '{(this.lockName)}'{(this.lockDepthCounter is not null ? $" at depth {this.lockDepthCounter.Value}" : null)}"
            + $" on thread '{thread.Name ?? "<No Name>"}' [{GetCurrentThreadId()};{thread.ManagedThreadId}]"
            + $" at {(this.callerName)} in {(this.callerFilePath)}:line {(this.callerLine)}" + (exitFromFinalizer ? " - WARNING: Lock was exited in finalizer!" : "");
    }

    /// <summary>
    /// Allows a timed lock, using type safe expressions to acquire the object/Mutex.
    /// </summary>
    /// <typeparam name="T">The object type.</typeparam>
    /// <param name="memberExpression">A LINQ expression specifying an instance field or property, e.g.<br/>
    /// using (new Lock(() => observable))<br/>
    /// using (new Lock(() => this.observable)).
    /// </param>
    public static Lock From<T>(Expression<Func<T>> memberExpression, [CallerFilePath] string? callerFilePath = null, [CallerMemberName] string? callerName = null, [CallerLineNumber] int callerLine = -1)
    {
        // The cast throws InvalidCastException unless the lambda body is a field or property
        // access; the compiled lambda supplies the object, and the member name becomes the lock
        // name.
        var memberExpr = (MemberExpression)memberExpression.Body;
#pragma warning disable 8625
        return new Lock(memberExpression.Compile()(), memberExpr.Member.Name, callerFilePath, callerName, callerLine);
#pragma warning restore 8625
    }

    ~Lock()
    {
        this.Dispose(false);
    }

    private static int GetCurrentThreadId()
    {
        return Thread.CurrentThread.ManagedThreadId;
    }

    /// <summary>
    /// A class, so the instance held in the weak table is changed in place by every Lock sharing
    /// it.
    /// </summary>
    private class Counter
    {
        public int Value { get; set; }
    }
}
