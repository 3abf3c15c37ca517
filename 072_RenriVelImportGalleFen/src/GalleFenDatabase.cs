/*
 * Opens a GalleFen SQLite file read-only, sorts it into the Next or Classic layout, and checks
 * that every table and column the queries use is present, all in the constructor. A caller then
 * usually lists the address-book ids, and for each of them reads the contacts, then each contact's
 * fields, postal addresses, categories and picture by its Id. Every query goes through
 * CreateCommand, which binds values as named parameters. GetString and GetByte turn SQL NULL into
 * null. The single connection lives as long as the object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace RenriVel.Import.GalleFen
{
    /// <summary>
    /// Reads the local address books of a GalleFen SQLite database (opened read-only): the contacts
    /// of an address book with their fields, postal addresses, categories and pictures. The newer
    /// layout ("Next") is known by its migration history table, the classic one by its schema-info
    /// table; a database lacking the tables or columns read here is refused with
    /// <see cref="GalleFenUnsupportedSchemaException"/>.
    /// </summary>
    internal sealed class GalleFenDatabase : IDisposable
    {
        /// <summary>
        /// DetectSchema looks for this table before SchemaInfo, so a file that has both tables
        /// counts as Next.
        /// </summary>
        private const string MigrationHistoryTable = "__EFMigrationsHistory";
        private const string SchemaInfoTable = "SchemaInfo";

        /// <summary>The tables and columns the import reads.</summary>
        private static readonly (string Table, string[] Columns)[] requiredTables =
        {
            ("LocalContacts", new[] { "Id", "LocalContactAccountId", "NamePrefix", "FirstName", "MiddleName", "LastName", "NameSuffix", "NickName", "IsAvatarModified", "Avatar" }),
            ("LocalContactFields", new[] { "LocalContactId", "Category", "Type", "Value", "CustomLabel" }),
            ("LocalContactPostalAddresses", new[] { "LocalContactId", "Type", "CustomLabel", "Street", "City", "Region", "Country", "Postcode" }),
            ("LocalContactCategories", new[] { "LocalContactId", "Name" }),
        };

        /// <summary>
        /// Owned by this object: Dispose closes it, or the constructor does when a check fails.
        /// </summary>
        private readonly SqliteConnection connection;

        public GalleFenDatabase(string databasePath)
        {
            // Read-only mode means no query here can change the imported file.
            connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath, Mode = SqliteOpenMode.ReadOnly }.ToString());
            connection.Open();
            // When the constructor throws, the caller gets no object to dispose, so the connection
            // is closed here before the exception is rethrown.
            try
            {
                var detectedSchema = DetectSchema();
                // The three Next kinds map to Next. Every other kind, including a file with
                // neither marker table, maps to Classic.
                Variant = detectedSchema.Kind is GalleFenSchemaDescriptionKind.NextWithMigration or GalleFenSchemaDescriptionKind.NextWithoutMigration or GalleFenSchemaDescriptionKind.NextMissingMigrationHistoryTable
                    ? GalleFenSchemaVariant.Next
                    : GalleFenSchemaVariant.Classic;

                // Issues are gathered across all required tables, so a single exception reports
                // every missing table and column together.
                var issues = FindSchemaIssues();
                if (issues.Count > 0)
                    throw new GalleFenUnsupportedSchemaException(detectedSchema, issues);
            }
            catch
            {
                connection.Dispose();
                throw;
            }
        }

        public GalleFenSchemaVariant Variant { get; }

        /// <summary>The ids of the address books that hold contacts, in order.</summary>
        public List<long> GetLocalContactAccountIds()
        {
            // DISTINCT with ORDER BY returns each address-book id once, in ascending order. A
            // database with no contacts gives an empty list.
            using var command = CreateCommand("SELECT DISTINCT LocalContactAccountId FROM LocalContacts ORDER BY LocalContactAccountId");
            using var reader = command.ExecuteReader();
            var ids = new List<long>();
            while (reader.Read())
                ids.Add(reader.GetInt64(0));
            return ids;
        }

        public long GetLocalContactCount(long localContactAccountId)
        {
            // ExecuteScalar returns object, so the COUNT result is converted rather than cast.
            using var command = CreateCommand("SELECT COUNT(*) FROM LocalContacts WHERE LocalContactAccountId = $account", ("$account", localContactAccountId));
            return Convert.ToInt64(command.ExecuteScalar());
        }

        public List<GalleFenLocalContact> GetLocalContacts(long localContactAccountId)
        {
            // The Avatar blob is left out here and read one contact at a time by
            // GetLocalContactAvatar. IsAvatarModified is false for NULL or 0 and true for any
            // other integer.
            using var command = CreateCommand(
                "SELECT Id, NamePrefix, FirstName, MiddleName, LastName, NameSuffix, NickName, IsAvatarModified FROM LocalContacts WHERE LocalContactAccountId = $account ORDER BY Id",
                ("$account", localContactAccountId));
            using var reader = command.ExecuteReader();
            var contacts = new List<GalleFenLocalContact>();
            while (reader.Read())
            {
                contacts.Add(new GalleFenLocalContact
                {
                    Id = reader.GetInt64(0),
                    NamePrefix = GetString(reader, 1),
                    FirstName = GetString(reader, 2),
                    MiddleName = GetString(reader, 3),
                    LastName = GetString(reader, 4),
                    NameSuffix = GetString(reader, 5),
                    NickName = GetString(reader, 6),
                    IsAvatarModified = !reader.IsDBNull(7) && reader.GetInt64(7) != 0,
                });
            }
            return contacts;
        }

        public List<GalleFenLocalContactField> GetLocalContactFields(long localContactId)
        {
            // Ordering by rowid keeps the rows in insertion order. The postal-address and category
            // queries do the same.
            using var command = CreateCommand("SELECT Category, Type, Value, CustomLabel FROM LocalContactFields WHERE LocalContactId = $contact ORDER BY rowid", ("$contact", localContactId));
            using var reader = command.ExecuteReader();
            var fields = new List<GalleFenLocalContactField>();
            while (reader.Read())
            {
                // A category code the import does not know is skipped.
                long category = reader.GetInt64(0);
                // The code is narrowed to int before the check. A row whose code has no member in
                // the enum is dropped, so fewer fields than rows may come back.
                if (!Enum.IsDefined(typeof(GalleFenLocalContactFieldCategory), (int)category))
                    continue;

                // Value is never null, because NULL becomes an empty string. CustomLabel and Type
                // stay null when their columns are NULL.
                fields.Add(new GalleFenLocalContactField
                {
                    Category = (GalleFenLocalContactFieldCategory)category,
                    Type = GetByte(reader, 1),
                    Value = GetString(reader, 2) ?? string.Empty,
                    CustomLabel = GetString(reader, 3),
                });
            }
            return fields;
        }

        public List<GalleFenLocalContactPostalAddress> GetLocalContactPostalAddresses(long localContactId)
        {
            using var command = CreateCommand(
                "SELECT Type, CustomLabel, Street, City, Region, Country, Postcode FROM LocalContactPostalAddresses WHERE LocalContactId = $contact ORDER BY rowid",
                ("$contact", localContactId));
            using var reader = command.ExecuteReader();
            var addresses = new List<GalleFenLocalContactPostalAddress>();
            while (reader.Read())
            {
                // Type is narrowed to a byte by GetByte, so a stored 3 gives 3 and NULL gives
                // null.
                addresses.Add(new GalleFenLocalContactPostalAddress
                {
                    Type = GetByte(reader, 0),
                    CustomLabel = GetString(reader, 1),
                    Street = GetString(reader, 2),
                    City = GetString(reader, 3),
                    Region = GetString(reader, 4),
                    Country = GetString(reader, 5),
                    Postcode = GetString(reader, 6),
                });
            }
            return addresses;
        }

        public List<string> GetLocalContactCategoryNames(long localContactId)
        {
            using var command = CreateCommand("SELECT Name FROM LocalContactCategories WHERE LocalContactId = $contact ORDER BY rowid", ("$contact", localContactId));
            using var reader = command.ExecuteReader();
            var names = new List<string>();
            while (reader.Read())
            {
                // NULL, empty and whitespace-only names are skipped.
                if (GetString(reader, 0) is { } name && !string.IsNullOrWhiteSpace(name))
                    names.Add(name);
            }
            return names;
        }

        /// <summary>The stored picture of the contact, or null when it has none.</summary>
        public byte[]? GetLocalContactAvatar(long localContactId)
        {
            using var command = CreateCommand("SELECT Avatar FROM LocalContacts WHERE Id = $contact", ("$contact", localContactId));
            // The `as` cast yields null when no row has this Id, when the column is NULL, or when
            // it holds something other than a blob.
            return command.ExecuteScalar() as byte[];
        }

        public void Dispose() => connection.Dispose();

        private GalleFenDetectedSchema DetectSchema()
        {
            if (TableExists(MigrationHistoryTable))
            {
                // The ids are compared as strings, and LIMIT 1 keeps only the greatest one. An
                // empty history table makes the scalar null, which gives NextWithoutMigration.
                using var command = CreateCommand($"SELECT MigrationId FROM {MigrationHistoryTable} ORDER BY MigrationId DESC LIMIT 1");
                return command.ExecuteScalar() is string migrationId
                    ? new GalleFenDetectedSchema(GalleFenSchemaDescriptionKind.NextWithMigration, migrationId: migrationId)
                    : new GalleFenDetectedSchema(GalleFenSchemaDescriptionKind.NextWithoutMigration);
            }

            // With neither marker table the file is still treated as Classic. The constructor's
            // column check then decides whether it can be read.
            if (!TableExists(SchemaInfoTable))
                return new GalleFenDetectedSchema(GalleFenSchemaDescriptionKind.ClassicMissingSchemaInfoTable);

            using (var command = CreateCommand($"SELECT MAX(Version) FROM {SchemaInfoTable}"))
            {
                // MAX over an empty table is NULL, and a non-integer version is not a long. Both
                // cases give ClassicWithoutSchemaVersion.
                return command.ExecuteScalar() is long schemaVersion
                    ? new GalleFenDetectedSchema(GalleFenSchemaDescriptionKind.ClassicWithSchemaVersion, schemaVersion: schemaVersion)
                    : new GalleFenDetectedSchema(GalleFenSchemaDescriptionKind.ClassicWithoutSchemaVersion);
            }
        }

        private List<GalleFenSchemaIssue> FindSchemaIssues()
        {
            var issues = new List<GalleFenSchemaIssue>();
            foreach (var (table, columns) in requiredTables)
            {
                // A missing table is reported once, and its columns are not listed as missing.
                if (!TableExists(table))
                {
                    issues.Add(new GalleFenSchemaIssue(GalleFenSchemaIssueKind.MissingTable, table));
                    continue;
                }

                // SQLite column names are case-insensitive, so "id" satisfies "Id".
                var existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                using (var command = CreateCommand($"PRAGMA table_info({table})"))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                        existing.Add(reader.GetString(1));
                }

                var missing = columns.Where(c => !existing.Contains(c)).ToList();
                if (missing.Count > 0)
                    issues.Add(new GalleFenSchemaIssue(GalleFenSchemaIssueKind.MissingColumns, table, missing));
            }
            return issues;
        }

        private bool TableExists(string table)
        {
            // Restricting to type 'table' keeps views and indexes of the same name from counting.
            // The name is compared exactly, with no case folding.
            using var command = CreateCommand("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = $name", ("$name", table));
            return Convert.ToInt64(command.ExecuteScalar()) > 0;
        }

        private SqliteCommand CreateCommand(string sql, params (string Name, object Value)[] parameters)
        {
            // The caller owns the returned command and disposes it, as each `using` here does.
            var command = connection.CreateCommand();
            command.CommandText = sql;
            foreach (var (name, value) in parameters)
                command.Parameters.AddWithValue(name, value);
            return command;
        }

        private static string? GetString(SqliteDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? null : reader.GetString(ordinal);

        /// <summary>
        /// The stored integer is narrowed to a byte with no range check.
        /// </summary>
        private static byte? GetByte(SqliteDataReader reader, int ordinal) => reader.IsDBNull(ordinal) ? null : (byte)reader.GetInt64(ordinal);
    }
}
