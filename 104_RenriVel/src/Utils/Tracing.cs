/*
 * Sets up the application's diagnostic logging. InitializeLog sends System.Diagnostics.Trace
 * output to a file named after the local start time in the log folder. GetProtocolLog hands out a
 * separate log writer per account and protocol through a replaceable delegate. Both paths create
 * the target directory first and silently give up on IO, permission or path errors. File output
 * goes through SafeFileWriterWithTimestamp, which prefixes each line with time and thread id,
 * swallows IO errors, and records when and from where it was closed or disposed.
 */
using RenriVel.Protocols;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Principal;
using System.Threading;

namespace RenriVel.Utils
{
    /// <summary>
    /// Static holder for trace switches, the global Trace listener setup and the protocol log
    /// factory.
    /// </summary>
    class Tracing
    {
        /// <summary>
        /// Named switches whose Level lets each area decide how much it traces.
        /// </summary>
        internal static System.Diagnostics.TraceSwitch XMPPTrace = new("xmpptrace", "Trace XMPP");

        internal static System.Diagnostics.TraceSwitch ImapTrace = new("imaptrace", "Trace imap");

        internal static System.Diagnostics.TraceSwitch SystemNetTrace = new("System.Net", "Trace network");

        internal static System.Diagnostics.TraceSwitch SystemNetSocketsTrace = new("System.Net.Sockets", "Trace net sockets");

        internal static System.Diagnostics.TraceSwitch FiltersTrace = new("filterstrace", "Trace filters and rules");

        internal static System.Diagnostics.TraceSwitch SpellcheckTrace = new("spellchecktrace", "Trace spelling");

        internal static System.Diagnostics.TraceSwitch UpdateTrace = new("updatetrace", "Update mechanism");

        internal static System.Diagnostics.TraceSwitch ReminderTrace = new("remindertrace", "Reminder mechanism");

        internal static System.Diagnostics.TraceSwitch JavaScriptTrace = new("jstrace", "Trace JavaScript");

        /// <summary>
        /// Serializes InitializeLog so concurrent callers cannot both install a file listener.
        /// </summary>
        static object loggingLock = new object();
        public delegate StreamWriter GetProtocolLogDelegate(string accountName, string protocolName, bool loggingEnabled);

        /// <summary>
        /// Set on the first InitializeLog and never cleared in this class, so later calls return at
        /// once.
        /// </summary>
        private static bool loggingEnabled;

        /// <summary>
        /// Fallback used by LogPath when the "LoggingDirectory" setting is absent.
        /// </summary>
        public static string DefaultLogPath
        {
            get
            {
                return Path.Combine(Program.DataStore.Location, "Logs");
            }
        }

        public static string LogPath
        {
            get
            {
                return Program.Settings.GetValue<string>("LoggingDirectory", DefaultLogPath);
            }
        }

        /// <summary>
        /// Replaceable factory that GetProtocolLog calls; setting it to null makes GetProtocolLog
        /// return null.
        /// </summary>
        public static GetProtocolLogDelegate GetProtocolLogImplementation = GetProtocolLogDefault;

        /// <summary>
        /// Runs only once: it installs the timestamping file listener under the name "fileLogger"
        /// and turns AutoFlush on, so every trace line reaches the file at once.
        /// </summary>
        public static void InitializeLog()
        {
            lock (loggingLock)
            {
                if (loggingEnabled)
                {
                    return;
                }

                loggingEnabled = true;
                Trace.AutoFlush = true;
                Trace.IndentSize = 4;
                // remove existing listeners
                try
                {
                    Trace.Listeners.Remove("fileLogger");
                }
                catch 
                {
                    //ignore
                }

                // The second-resolution start time makes a new file for each run instead of
                // appending to an earlier one.
                var filename = string.Format("{0:yyyy-MM-dd_HH-mm-ss}.log", DateTime.Now);

                try
                {
                    // create the log directory beforehand - Trace.TextListener wouldn't
                    // create it
                    Directory.CreateDirectory(LogPath);
                    // The listener name matches the one removed above, so it can be found again by
                    // name.
                    var fileListener = new TextWriterTraceListener(new SafeFileWriterWithTimestamp(Path.Combine(LogPath, filename)), "fileLogger");
                    Trace.Listeners.Add(fileListener);
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
                catch (ArgumentException) { }


                // Dropping the default listener stops trace output going to the debugger; this
                // happens even if the file listener could not be created.
                Trace.Listeners.Remove("Default");
            }
        }

        /// <summary>
        /// Gets protocol log filename for given account name and calling protocol name.
        /// </summary>
        /// <param name="accountName">The account name.</param>
        /// <param name="protocolName">The calling protocol name.</param>
        /// <returns>Protocol log filename</returns>
        public static string GetProtocolFilename(string accountName, string protocolName)
        {
            // With no data store there is no base folder, and the null result makes
            // GetProtocolLogDefault return no writer.
            if (Program.DataStore == null)
            {
                return null;
            }

            var dataStoreLogs = Path.Combine(Program.DataStore.Location, "Logs");
            // Same resolution as LogPath: the configured directory, else the data store's Logs
            // folder.
            var folderpath = Program.Settings.GetValue<string>("LoggingDirectory", dataStoreLogs);

            // The timestamp comes first, so protocol logs sort by creation time, followed by
            // account and protocol.
            var filename = PathUtils.CreateValidFilename($"{DateTime.Now:yyyy-MM-dd_HH-mm-ss} {accountName} {protocolName}.log");

            var path = Path.Combine(folderpath, filename);

            return path;
        }

        /// <summary>
        /// Gets protocol log for given account name and calling protocol name.
        /// </summary>
        /// <param name="accountName">The account name.</param>
        /// <param name="protocolName">The calling protocol name.</param>
        /// <returns>Protocol log</returns>
        public static StreamWriter GetProtocolLog(string accountName, string protocolName, bool loggingEnabled = true)
        {
            // Returns null when no implementation is set; callers must accept a null writer.
            return GetProtocolLogImplementation?.Invoke(accountName, protocolName, loggingEnabled);
        }

        /// <summary>
        /// Returns null when logging is disabled, when there is no data store, or when the
        /// directory or file cannot be created, so a failed log never stops the protocol.
        /// </summary>
        public static StreamWriter GetProtocolLogDefault(string accountName, string protocolName, bool loggingEnabled)
        {
            if (!loggingEnabled)
            {
                return null;
            }

            try
            {
                var path = GetProtocolFilename(accountName, protocolName);

                if (path == null)
                {
                    return null;
                }

                var directory = Path.GetDirectoryName(path);

                Directory.CreateDirectory(directory);

                return new SafeFileWriterWithTimestamp(path);
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (ArgumentException) { }

            return null;
        }

        /// <summary>
        /// StreamWriter for log files that puts a time and thread prefix at the start of each line
        /// and swallows IO errors. It also remembers the close and dispose stacks, which it
        /// attaches to later ObjectDisposedExceptions.
        /// </summary>
        class SafeFileWriterWithTimestamp : StreamWriter
        {
            /// <summary>
            /// True when the next text starts a new line, so a stamp must be written before it;
            /// this state carries across Write calls.
            /// </summary>
            private bool writeStamp = true;
            /// <summary>
            /// Guards writeStamp and the underlying stream, so lines from different threads keep
            /// whole stamps.
            /// </summary>
            private object writeLock = new object();

            /// <summary>
            /// Captured for diagnostics only; WriteLine copies them into the exception data when
            /// the writer is used after disposal.
            /// </summary>
            public string DisposeStackTrace { get; private set; }
            public string CloseStackTrace { get; private set; }

            public DateTime DisposedTimeUtc { get; private set; }
            public DateTime ClosedTimeUtc { get; private set; }

            /// <summary>
            /// Sharing for read, write and delete lets the log be viewed or removed while it is
            /// open; AutoFlush pushes each write to disk.
            /// </summary>
            public SafeFileWriterWithTimestamp(string path)
                : base(File.Open(path, FileMode.OpenOrCreate, FileAccess.Write, FileShare.Read | FileShare.Write | FileShare.Delete))
            {
                AutoFlush = true;
            }

            protected override void Dispose(bool disposing)
            {
                DisposeStackTrace = Environment.StackTrace;
                DisposedTimeUtc = DateTime.UtcNow;

                base.Dispose(disposing);
            }

            public override void Close()
            {
                CloseStackTrace = Environment.StackTrace;
                ClosedTimeUtc = DateTime.UtcNow;

                base.Close();
            }

            /// <summary>
            /// Goes through Write(string) so that single characters get the same line stamping.
            /// </summary>
            public override void Write(char value)
            {
                lock (writeLock)
                {
                    try
                    {
                        this.Write(new string(value, 1));
                    }
                    catch (IOException)
                    { }
                }
            }

            /// <summary>
            /// IO failures are dropped. Use after disposal is rethrown with the recorded close and
            /// dispose stacks and times added to Exception.Data.
            /// </summary>
            public override void WriteLine(string value)
            {
                try
                {
                    base.WriteLine(value);
                }
                catch (IOException)
                { }
                catch(ObjectDisposedException ex)
                {
                    ex.Data["SafeFileWriterWithTimestamp.DisposeStackTrace"] = DisposeStackTrace;
                    ex.Data["SafeFileWriterWithTimestamp.DisposedTimeUtc"]  = DisposedTimeUtc.ToString("dd.MM.yyyy hh:mm:ss.ffffff");
                    ex.Data["SafeFileWriterWithTimestamp.CloseStackTrace"] = CloseStackTrace;
                    ex.Data["SafeFileWriterWithTimestamp.ClosedTimeUtc"] = ClosedTimeUtc.ToString("dd.MM.yyyy hh:mm:ss.ffffff");
                    throw;
                }
            }

            /// <summary>
            /// Like the other array overloads, this turns the characters into a string so they get
            /// the stamping logic.
            /// </summary>
            public override void Write(char[] buffer)
            {
                lock (writeLock)
                {
                    try
                    {
                        Write(new string(buffer));
                    }
                    catch (IOException)
                    { }
                }
            }

            public override void Write(char[] buffer, int index, int count)
            {
                lock (writeLock)
                {
                    try
                    {
                        Write(new string(buffer, index, count));
                    }
                    catch (IOException)
                    { }
                }
            }

            /// <summary>
            /// Splits the text on Environment.NewLine and writes a stamp before the first text of
            /// each line. For example, with writeStamp true, "a"+NewLine+"b" gives stamp, "a",
            /// NewLine, then stamp, "b", and leaves writeStamp false, so a following Write
            /// continues the "b" line without a new stamp. The stamp is local time with
            /// milliseconds, the managed thread id as three hex digits (thread 10 gives "00A") and
            /// three spaces.
            /// </summary>
            public override void Write(string value)
            {
                lock (writeLock)
                {
                    try
                    {
                        //Write stamp after each new line...
                        int oldLine = -1;
                        int startLine = 0;

                        while ((oldLine = value.IndexOf(Environment.NewLine, startLine)) != -1)
                        {
                            if (writeStamp)
                            {
                                base.Write(string.Format("{0:HH:mm:ss.fff}|{1:X3}|   ", DateTime.Now, Thread.CurrentThread.ManagedThreadId));
                                writeStamp = false;
                            }

                            base.Write(value.Substring(startLine, oldLine - startLine));
                            base.Write(Environment.NewLine);

                            // Set after each newline so that the next text, in this call or a
                            // later one, starts with a stamp.
                            writeStamp = true;

                            startLine = oldLine + Environment.NewLine.Length;
                        }

                        // Text after the last newline has no line end yet, so the line stays open
                        // for the next call.
                        if (startLine < value.Length)
                        {
                            if (writeStamp)
                            {
                                base.Write(string.Format("{0:HH:mm:ss.fff}|{1:X3}|   ", DateTime.Now, Thread.CurrentThread.ManagedThreadId));
                                writeStamp = false;
                            }

                            base.Write(value.Substring(startLine));
                        }
                    }
                    catch (IOException)
                    { }
                }
            }

            /// <summary>
            /// Flush also runs from AutoFlush and from Trace, so disposed or IO errors are ignored
            /// rather than surfacing in unrelated code.
            /// </summary>
            public override void Flush()
            {
                lock (writeLock)
                {
                    try
                    {
                        base.Flush();
                    }
                    catch (ObjectDisposedException)
                    {
                        //ignore
                    }
                    catch (IOException)
                    { }
                }
            }
        }
    }
}
