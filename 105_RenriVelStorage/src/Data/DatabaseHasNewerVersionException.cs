/*
 * An exception that stores the highest supported version, the version found and the data file, and
 * builds its message from them. The message-only constructors leave those properties at 0 and
 * null.
 */
using System;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// The datafile version is higher than this build supports
    /// </summary>
    public class DatabaseHasNewerVersionException : Exception
    {
        public int MaxSupportedVersion { get; private set; }
        public int CurrentDatabaseVersion { get; private set; }
        public string Datafile { get; private set; }

        /// <summary>
        /// Example: arguments 3, 5 and "a.db" give "Data file 'a.db' has version 5 but only
        /// versions up to 3 are supported".
        /// </summary>
        public DatabaseHasNewerVersionException(int maxSupportedVersion, int currentVersion, string datafile)
            : base($"Data file '{datafile}' has version {currentVersion} but only versions up to {maxSupportedVersion} are supported")
        {
            MaxSupportedVersion = maxSupportedVersion;
            CurrentDatabaseVersion = currentVersion;
            Datafile = datafile;
        }

        public DatabaseHasNewerVersionException(string message) : base(message)
        {
        }

        public DatabaseHasNewerVersionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
