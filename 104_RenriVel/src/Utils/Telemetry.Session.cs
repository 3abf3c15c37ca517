/*
 * Records usage statistics for one session in a local SQLite table, TimedEntries, where each row
 * holds a UTC tick count and a text entry. The consent stored in settings decides the session
 * state, and only the Enabled and SubmitPending states let entries be added. Setting Consent
 * recomputes the state and raises SessionStateChanged when it changes. The main windows pass their
 * messages to ProcessMessage, which turns user input into periodic activity entries and display
 * changes into screen snapshots. All database access goes through one connection under the sync
 * lock, and DoLiveBackup copies that database into another store.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Windows.Forms;
using Microsoft.Data.Sqlite;
using RenriVel.Accounts;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;

namespace RenriVel.Utils
{
    /// <summary>
    /// The usage statistics of one session. The vendor's collection endpoint cannot be reached from
    /// here, so entries are only kept in the profile (telemetry.dat) and nothing is sent.
    /// </summary>
    internal partial class Telemetry : IDisposable
    {
        /// <summary>
        /// File name of the database in the data store, used both for the live connection and for
        /// the backup target.
        /// </summary>
        private const string DatabaseName = "telemetry.dat";

        /// <summary>
        /// Windows message ids that ProcessMessage reacts to: key presses, mouse-button presses and
        /// wheel turns count as input, and a display change triggers a screen snapshot.
        /// </summary>
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_MOUSEWHEEL = 0x020A;
        private const int WM_DISPLAYCHANGE = 0x007E;

        private readonly global::RenriVel.Settings.Settings settings;
        private readonly SqliteConnection connection;
        private readonly object sync = new object();
        /// <summary>
        /// Cached state, set by the constructor and changed afterwards only through
        /// UpdateSessionState, so listeners hear of each change.
        /// </summary>
        private TelemetrySessionState sessionState;
        /// <summary>
        /// Starts at MinValue so the first counted input always writes an activity entry.
        /// </summary>
        private DateTime lastActivity = DateTime.MinValue;
        /// <summary>
        /// Running count of inputs since this object was created; it is never reset, so each
        /// activity entry carries the total so far.
        /// </summary>
        private long userInputCount;

        public event EventHandler? SessionStateChanged;

        public Telemetry(DataStore dataStore, global::RenriVel.Settings.Settings settings)
        {
            this.settings = settings;
            // The connection stays open for the object's whole life and is closed by Dispose.
            connection = dataStore.GetSQLiteConnection(DatabaseName, true);
            using (var command = connection.CreateCommand())
            {
                // The table is created only when missing, so earlier sessions' entries stay and
                // count towards EntryCount.
                command.CommandText = "CREATE TABLE IF NOT EXISTS TimedEntries (Time INTEGER NOT NULL, Entry TEXT NOT NULL)";
                command.ExecuteNonQuery();
            }

            // The state is assigned directly and no SessionStateChanged is raised, since no
            // listener can be attached yet. Screens are recorded at start only when consent is
            // Allow, not while a submission is merely pending.
            sessionState = ComputeSessionState();
            if (sessionState == TelemetrySessionState.Enabled)
                AddScreens();
        }

        public TelemetrySessionState SessionState => sessionState;

        /// <summary>
        /// The user's choice; changing it changes the session state at once.
        /// </summary>
        public UserConsent Consent
        {
            // Stored as an int; NotResponded is the default when nothing was saved, and it maps to
            // Disabled.
            get => (UserConsent)settings.GetTelemetrySessionUserConsent2((int)UserConsent.NotResponded);
            set
            {
                settings.SetTelemetrySessionUserConsent2((int)value);
                // The value is saved first because UpdateSessionState reads Consent back from
                // settings.
                UpdateSessionState();
            }
        }

        /// <summary>
        /// Opting out keeps what was gathered until it is submitted; as nothing is submitted from
        /// here, data stays pending while any is stored and the session was not marked submitted.
        /// </summary>
        private TelemetrySessionState ComputeSessionState()
        {
            switch (Consent)
            {
                case UserConsent.Allow:
                    return TelemetrySessionState.Enabled;
                case UserConsent.Forbid:
                    // This case queries the table through EntryCount. Example: Forbid with 12
                    // stored entries and no submitted flag gives SubmitPending; Forbid with 0
                    // entries gives Disabled.
                    return !settings.TelemetrySessionSubmitted2 && EntryCount > 0 ? TelemetrySessionState.SubmitPending : TelemetrySessionState.Disabled;
                default:
                    return TelemetrySessionState.Disabled;
            }
        }

        private void UpdateSessionState()
        {
            var newState = ComputeSessionState();
            // No event is raised when the state is unchanged, for example when the same consent is
            // set twice.
            if (newState == sessionState)
                return;
            sessionState = newState;
            SessionStateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Entries keep being added while a submission is pending, not only while the session is
        /// enabled.
        /// </summary>
        private bool Collecting => sessionState == TelemetrySessionState.Enabled || sessionState == TelemetrySessionState.SubmitPending;

        public long EntryCount
        {
            get
            {
                lock (sync)
                {
                    using var command = connection.CreateCommand();
                    command.CommandText = "SELECT COUNT(*) FROM TimedEntries";
                    // SQLite returns COUNT as a 64-bit integer, hence the cast to long.
                    return (long)command.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Stores an entry with the current time. With <paramref name="unique"/> the entry is
        /// stored only if the same text is not stored yet.
        /// </summary>
        public void AddTimedEntry(string entry, bool unique = false)
        {
            // Checked before the lock is taken, so a disabled session does not touch the database.
            if (!Collecting)
                return;

            lock (sync)
            {
                using var command = connection.CreateCommand();
                // The unique form inserts nothing when any row already has the same text, whatever
                // its time, so the first time of that text is kept.
                command.CommandText = unique
                    ? "INSERT INTO TimedEntries (Time, Entry) SELECT $time, $entry WHERE NOT EXISTS (SELECT 1 FROM TimedEntries WHERE Entry = $entry)"
                    : "INSERT INTO TimedEntries (Time, Entry) VALUES ($time, $entry)";
                // Stored as UTC ticks, an integer that sorts by time; GetTimedEntries turns it
                // back into a UTC DateTime.
                command.Parameters.AddWithValue("$time", DateTime.UtcNow.Ticks);
                command.Parameters.AddWithValue("$entry", entry);
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The stored entries, oldest first.
        /// </summary>
        public List<KeyValuePair<DateTime, string>> GetTimedEntries()
        {
            var entries = new List<KeyValuePair<DateTime, string>>();
            lock (sync)
            {
                using var command = connection.CreateCommand();
                command.CommandText = "SELECT Time, Entry FROM TimedEntries ORDER BY Time";
                using var reader = command.ExecuteReader();
                while (reader.Read())
                    entries.Add(new KeyValuePair<DateTime, string>(new DateTime(reader.GetInt64(0), DateTimeKind.Utc), reader.GetString(1)));
            }
            return entries;
        }

        /// <summary>
        /// Called with the messages of the main windows: counts user input (one entry per minute
        /// of activity) and records the screens when the display changes.
        /// </summary>
        public void ProcessMessage(Message m)
        {
            if (!Collecting)
                return;

            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_LBUTTONDOWN:
                case WM_RBUTTONDOWN:
                case WM_MOUSEWHEEL:
                    userInputCount++;
                    var now = DateTime.UtcNow;
                    // Example: inputs at 0 s, 30 s and 70 s write "UserActivity 1" at 0 s and
                    // "UserActivity 3" at 70 s; the input at 30 s is only counted.
                    if (now - lastActivity >= TimeSpan.FromMinutes(1))
                    {
                        lastActivity = now;
                        AddTimedEntry("UserActivity " + userInputCount);
                    }
                    break;
                case WM_DISPLAYCHANGE:
                    // AddScreens stores its entry as unique, so returning to a screen layout
                    // already recorded adds no entry.
                    AddScreens();
                    break;
            }
        }

        private void AddScreens()
        {
            var screens = new List<ScreenDto>();
            foreach (var screen in Screen.AllScreens)
            {
                screens.Add(new ScreenDto
                {
                    DeviceName = screen.DeviceName,
                    Bounds = screen.Bounds.ToString(),
                    WorkingArea = screen.WorkingArea.ToString(),
                    PrimaryScreen = screen.Primary.ToString()
                });
            }
            // The JSON comes from the source-generated context for List<ScreenDto>, with screens
            // in the order Screen.AllScreens returns them.
            AddTimedEntry("Screens " + JsonSerializer.Serialize(screens, TelemetryJsonSourceGenerationContext.Default.ListScreenDto), true);
        }

        /// <summary>
        /// The server name of an account, for entries that tell where a failure happened.
        /// </summary>
        public static string GetAccountHost(IAccount? account) => GetAccountHost(account?.Configuration);

        /// <summary>
        /// Returns the host for the five known protocol configurations and an empty string for
        /// null. For any other configuration type it returns the class name, so the entry still
        /// tells which kind of account failed.
        /// </summary>
        public static string GetAccountHost(IAccountConfiguration? configuration)
        {
            return configuration switch
            {
                global::RenriVel.Protocols.Imap.ImapAccountConfiguration imap => imap.Host,
                global::RenriVel.Protocols.Pop3.Pop3AccountConfiguration pop3 => pop3.Host,
                global::RenriVel.Protocols.CalDav.CalDavAccountConfiguration calDav => calDav.Host,
                global::RenriVel.Protocols.Jabber.JabberAccountConfiguration jabber => jabber.Host,
                global::RenriVel.Protocols.Smtp.SmtpAccountConfiguration smtp => smtp.Host,
                null => string.Empty,
                _ => configuration.GetType().Name
            };
        }

        public void DoLiveBackup(DataStore targetDataStore, CancellationToken token, TransferredSizeUpdated progressTracker)
        {
            // A backup that is already cancelled writes nothing and reports no progress.
            if (token.IsCancellationRequested)
                return;

            using var target = targetDataStore.GetSQLiteConnection(DatabaseName, true);
            // The copy runs under sync, so no entry is written to the source while it runs.
            lock (sync)
                connection.BackupDatabase(target);
            // Reports the source database size in bytes as the amount transferred, read after the
            // copy; the tracker may be null.
            progressTracker?.Invoke(TotalSize);
        }

        public long TotalSize
        {
            get
            {
                lock (sync)
                {
                    using var command = connection.CreateCommand();
                    // Database size in bytes from page count times page size; for example, 10
                    // pages of 4096 bytes give 40960.
                    command.CommandText = "SELECT page_count * page_size FROM pragma_page_count(), pragma_page_size()";
                    return (long)command.ExecuteScalar();
                }
            }
        }

        public void Dispose()
        {
            // Closes the shared connection, the only disposable resource this object holds.
            connection.Dispose();
        }
    }

    /// <summary>
    /// One display as recorded in the statistics.
    /// </summary>
    internal class ScreenDto
    {
        /// <summary>
        /// Every value is text: Bounds and WorkingArea hold the rectangle's ToString form, and
        /// PrimaryScreen holds "True" or "False".
        /// </summary>
        public string DeviceName { get; set; }
        public string Bounds { get; set; }
        public string WorkingArea { get; set; }
        public string PrimaryScreen { get; set; }
    }
}
