/*
 * Routes the Google API client's ILogger output to System.Diagnostics.Trace, but writes only while
 * at least one client id is registered in a shared static list. AddClient initializes the protocol
 * log through the controller when the first client arrives, and RemoveClient takes an id out.
 * Loggers made by ForType carry the type's name, except that JsonReader gets a NullLogger.
 */
using System;
using System.Collections.Generic;
using Google.Apis.Json;
using Google.Apis.Logging;
using Google.Apis.Util;
using RenriVel.Accounts;
using RenriVel.Collections;

namespace RenriVel.Protocols.Gdata
{
    public class TraceLogger : ILogger
    {
        /// <summary>
        /// This list is shared by all logger instances and locked on itself; its count is what
        /// turns logging on or off.
        /// </summary>
        static readonly SortedList<string> clients = new SortedList<string>(Comparer<string>.Default);

        readonly string name;

        public static void AddClient(string id, IInteractionController controller)
        {
            lock (clients)
            {
                // The count is checked inside the lock, so only the first registration initializes
                // the log even when adds run concurrently.
                if (clients.Count == 0)
                {
                    controller.InitializeProtocolLog();
                }

                clients.Add(id);
            }
        }

        public static void RemoveClient(string id)
        {
            lock (clients)
            {
                clients.Remove(id);
            }
        }

        public TraceLogger(string name)
        {
            this.name = name;
        }

        #region ILogger Members
        public bool IsDebugEnabled { get; set; }

        /// <summary>
        /// JsonReader messages are dropped through a NullLogger; every other type gets a trace
        /// logger named after it.
        /// </summary>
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
            return ForType(typeof(T));
        }

        public void Info(string message, params object[] formatArgs)
        {
            Log("Info", message, formatArgs);
        }

        public void Warning(string message, params object[] formatArgs)
        {
            Log("Warn", message, formatArgs);
        }

        public void Debug(string message, params object[] formatArgs)
        {
            Log("Debug", message, formatArgs);
        }

        public void Error(Exception exception, string message, params object[] formatArgs)
        {
            // The exception text is appended on a new line before formatting, so it lands in the
            // same trace entry.
            string extMessage = message + Environment.NewLine + exception;
            Log("Error", extMessage, formatArgs);
        }

        public void Error(string message, params object[] formatArgs)
        {
            Log("Error", message, formatArgs);
        }

        void Log(string category, string message, params object[] formatArgs)
        {
            // The lock covers only the count check; formatting and writing happen outside it, so a
            // line can still be written just after the last client is removed.
            lock (clients)
            {
                if (clients.Count == 0)
                {
                    return;
                }
            }

            string formatMessage = Utilities.FormatString(message, formatArgs);
            System.Diagnostics.Trace.WriteLine($"({DateTime.UtcNow}) {name} [{category}]: {formatMessage}");
        }
        #endregion
    }
}
