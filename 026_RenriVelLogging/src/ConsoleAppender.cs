namespace RenriVel.Logging;

using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// Allows logging of IMAP sessions to a child process terminal window.
/// </summary>
public class ConsoleAppender : Logging.IAppender
{
    /// <summary>
    /// Shared by all instances so each appender gets its own pipe name, such as Pipe1 and then
    /// Pipe2.
    /// </summary>
    private static int lastId;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Log window title.</param>
    public ConsoleAppender(string name)
    {
        var dbLocation = string.Empty;

        // get database location
        var args = Environment.GetCommandLineArgs();
        // The loop stops one before the end, so args[i + 1] always exists, and a trailing
        // "/dblocation" with no value is ignored.
        for (var i = 0; i < args.Length - 1; i++)
        {
            if (args[i].Equals("/dblocation", StringComparison.OrdinalIgnoreCase))
            {
                dbLocation = args[i + 1];
                break;
            }
        }

        // The value becomes part of a pipe name and a cmd command line, so quotes are removed and
        // spaces become underscores; "C:\My Data" turns into C:\My_Data.
        dbLocation = dbLocation.Replace("\"", "").Replace(' ', '_').Trim();
        dbLocation = StripShellChars(dbLocation);
        // An empty or blank result falls back to "defaultdb".
        if (string.IsNullOrWhiteSpace(dbLocation))
        {
            dbLocation = "defaultdb";
        }

        // The window is started off the calling thread so the constructor returns at once. Append
        // holds messages back until the writer exists.
        this.startupTask = Task.Run(() =>
        {
            // try to spawn an external logger process
            var id = Interlocked.Increment(ref lastId);
            var exe = Environment.ProcessPath;
            // Without an executable no window is started and the writer stays null, so every write
            // does nothing.
            if (!File.Exists(exe))
                return;

            this.connectionTask = Task.Run(async () =>
            {
                // A null title becomes, for example, "Logger1".
                name ??= $"Logger{id}";
                name = StripShellChars(name);

                // close any previous instance
                var windowTitleBase = name + " - terminated logger";
                // The suffix carries this process id, so only windows left over from other runs
                // with the same base title are killed.
                var windowTitleSuffix = $" ({Process.GetCurrentProcess().Id})";
                // The pipe exists before the child starts, so the name passed as --pipe below can
                // be connected to.
                var logProcessPipeServer = new NamedPipeServerStream($"RenriVel.Imap.Logger.Pipe{id}@{dbLocation}", PipeDirection.Out);
                foreach (var process in Process.GetProcesses())
                {
                    var windowTitle = process.MainWindowTitle;

                    if (windowTitle != null && windowTitle.StartsWith(windowTitleBase)
                        && !windowTitle.EndsWith(windowTitleSuffix))
                    {
                        process.Kill();
                    }
                }

                // Because of "& title", cmd renames the window to base plus suffix once the logger
                // command returns; that is the title the scan above looks for.
                this.process = Process.Start(new ProcessStartInfo("cmd", $"/K \"\"{exe}\" --imap-logger --pipe RenriVel.Imap.Logger.Pipe{id}@{dbLocation} --title \"{name}\" & title {windowTitleBase}{windowTitleSuffix}\"")
                {
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Minimized
                });
                // The child gets at most 5 seconds to connect. On timeout the wait throws,
                // connectionTask faults and the writer stays null.
                using var cts = new CancellationTokenSource(5000);
                await logProcessPipeServer.WaitForConnectionAsync(cts.Token).ConfigureAwait(false);
                // AutoFlush sends each line to the window without waiting for a buffer to fill.
                this.writer = new StreamWriter(logProcessPipeServer) { AutoFlush = true };
            });
        });
    }

    /// <summary>
    /// The external log window process.
    /// </summary>
    private Process process;

    /// <summary>
    /// A start-up task.
    /// </summary>
    private Task startupTask;

    /// <summary>
    /// A connection task.
    /// </summary>
    private Task connectionTask;

    /// <summary>
    /// A write task.
    /// </summary>
    private Task writeTask;

    /// <summary>
    /// The <see cref="StreamWriter"/> for the log pipe.
    /// </summary>
    private StreamWriter writer;

    /// <summary>
    /// Removes characters that the command shell would interpret.
    /// </summary>
    private static string StripShellChars(string value)
    {
        foreach (var c in "&|<>^%\"")
        {
            value = value.Replace(c.ToString(), string.Empty);
        }

        return value;
    }

    /// <summary>
    /// Appends a message to the log.
    /// </summary>
    /// <param name="message">The message.</param>
    public void Append(in Logging.LogMessage message)
    {
        // Formatted now so deferred writes carry the same text.
        var msg = message.ToString();

        void write(string msg)
        {
            try { /* output to external log process */
                this.writer?.WriteLine(msg);
            }
            catch /* inter-process communication can drop at any time */
            {
                try { /* clean-up */
                    this.writer?.Dispose();
                }
                catch
                {
                    // ignored
                }

                // After any pipe failure the writer is dropped and later writes do nothing.
                this.writer = null!;
            }
        }

        // Chaining onto the previous write keeps the output in call order.
        if (this.writeTask != null && !this.writeTask.IsCompleted) // no write out of order (one at a time)
        {
            this.writeTask = this.writeTask.ContinueWith(_ => write(msg));
        }
        else if (this.connectionTask?.IsCompleted == false) // connection in progress
        {
            this.writeTask = this.connectionTask.ContinueWith(_ => write(msg));
        }
        else  // fully initialized
        {
            // During startup the writer is still null, so the write below does nothing; the
            // message is submitted again once startup ends.
            if (!this.startupTask.IsCompleted)
            {
                // An "in" parameter cannot be captured by a lambda, so a copy is taken.
                var pendingMessage = message;
                this.startupTask = this.startupTask.ContinueWith(_ => this.Append(pendingMessage));
            }

            write(msg);
        }
    }

    /// <summary>
    /// Terminate the appender.  No further messages will be appended.
    /// </summary>
    public void Terminate()
    {
        this.writer?.Dispose();
        this.process?.Dispose();
        this.writer = null!;
        this.process = null!;
    }
}
