/*
 * Adapts the Google APIs ILogger interface to System.Diagnostics.Trace, with output switched by a
 * shared registry of client ids. The first AddClient initializes tracing, and Log writes nothing
 * while the registry is empty. Each logger made by ForType carries the type's name as its source,
 * except for JsonReader, which gets a NullLogger.
 */
using System;
using System.Diagnostics;
using Google.Apis.Json;
using Google.Apis.Logging;
using Google.Apis.Util;
using RenriVel.Collections;
using RenriVel.Utils;

namespace RenriVel.Protocols.Gdata
{
    /// <summary>
    /// Log to System.Diagnostics.Trace.
    /// </summary>
    public class TraceLogger : ILogger
    {
        /// <summary>
        /// Shared by every TraceLogger instance; its count, not its contents, decides whether
        /// anything is written.
        /// </summary>
        static readonly SortedList<String> clients = new SortedList<String>(System.Collections.Generic.Comparer<String>.Default);

        public static void AddClient(String id) {
            lock (clients) {
                // Initialization runs only when the registry goes from empty to non-empty.
                // Removing the last id stops output but undoes nothing.
                if(clients.Count == 0)
                    Tracing.InitializeLog();

                clients.Add(id);
            }
        }

        public static void RemoveClient(String id) {
            lock(clients) {
                clients.Remove(id);
            }
        }

        readonly string name;

        public TraceLogger(string name)
        {
            this.name = name;
        }

        public bool IsDebugEnabled { get; set; }

        public ILogger ForType(Type type)
        {
            if (type == typeof(JsonReader))
            {
                return new NullLogger();
            }
            return new TraceLogger(type.Name);
        }

        public ILogger ForType<T>()
        {
            return this.ForType(typeof(T));
        }

        public void Info(string message, params object[] formatArgs)
        {
            this.Log("Info", message, formatArgs);
        }

        public void Warning(string message, params object[] formatArgs)
        {
            this.Log("Warn", message, formatArgs);
        }

        public void Debug(string message, params object[] formatArgs)
        {
            this.Log("Debug", message, formatArgs);
        }

        public void Error(Exception exception, string message, params object[] formatArgs)
        {
            // The exception's ToString text is appended on its own line after the message.
            string msg = message + Environment.NewLine + exception;
            this.Log("Error", msg, formatArgs);
        }

        public void Error(string message, params object[] formatArgs)
        {
            this.Log("Error", message, formatArgs);
        }

        private void Log(string category, string message, params object[] formatArgs)
        {
            // The lock covers only the count check; formatting and writing happen after it is
            // released.
            lock (clients) {
                if (clients.Count == 0)
                    return;
            }

            string finalMessage = Utilities.FormatString(message, formatArgs);
            // Each line reads (UTC time) name [category]: message.
            Trace.WriteLine(string.Format(
                "({0}) {1} [{2}]: {3}",
                DateTime.UtcNow, this.name, category, finalMessage));
        }
    }
}
