using System;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Import.GalleFen
{
    /// <summary>
    /// Which layout of the GalleFen database was found: the newer one ("Next"), known by the id of
    /// its last migration, or the classic one, known by its schema version; each also when the
    /// table that names the version is missing or holds none.
    /// </summary>
    public enum GalleFenSchemaDescriptionKind
    {
        NextMissingMigrationHistoryTable,
        NextWithoutMigration,
        NextWithMigration,
        ClassicMissingSchemaInfoTable,
        ClassicWithoutSchemaVersion,
        ClassicWithSchemaVersion,
    }

    /// <summary>
    /// The database layout that was found; <see cref="MigrationId"/> is set for
    /// <see cref="GalleFenSchemaDescriptionKind.NextWithMigration"/> and <see cref="SchemaVersion"/>
    /// for <see cref="GalleFenSchemaDescriptionKind.ClassicWithSchemaVersion"/>.
    /// </summary>
    public sealed class GalleFenDetectedSchema
    {
        public GalleFenDetectedSchema(GalleFenSchemaDescriptionKind kind, string? migrationId = null, long? schemaVersion = null)
        {
            Kind = kind;
            MigrationId = migrationId;
            SchemaVersion = schemaVersion;
        }

        public GalleFenSchemaDescriptionKind Kind { get; }

        public string? MigrationId { get; }

        public long? SchemaVersion { get; }

        public override string ToString() => Kind switch
        {
            GalleFenSchemaDescriptionKind.NextWithMigration => $"{Kind} ({MigrationId})",
            GalleFenSchemaDescriptionKind.ClassicWithSchemaVersion => $"{Kind} ({SchemaVersion})",
            _ => Kind.ToString(),
        };
    }

    public enum GalleFenSchemaIssueKind
    {
        MissingTable,
        MissingColumns,
    }

    /// <summary>
    /// One thing the import needs that the database lacks: a table, or columns of a table.
    /// </summary>
    public sealed class GalleFenSchemaIssue
    {
        public GalleFenSchemaIssue(GalleFenSchemaIssueKind kind, string tableName, IReadOnlyList<string>? columnNames = null)
        {
            Kind = kind;
            TableName = tableName;
            ColumnNames = columnNames ?? Array.Empty<string>();
        }

        public GalleFenSchemaIssueKind Kind { get; }

        public string TableName { get; }

        public IReadOnlyList<string> ColumnNames { get; }

        public override string ToString() => Kind == GalleFenSchemaIssueKind.MissingColumns
            ? $"{TableName}: {string.Join(", ", ColumnNames)}"
            : TableName;
    }

    /// <summary>
    /// Thrown when the GalleFen database has a layout the import cannot read; it tells the layout
    /// found and what is missing.
    /// </summary>
    public sealed class GalleFenUnsupportedSchemaException : Exception
    {
        public GalleFenUnsupportedSchemaException(GalleFenDetectedSchema detectedSchema, IReadOnlyList<GalleFenSchemaIssue> issues)
            : base($"Unsupported GalleFen database layout {detectedSchema}: {string.Join("; ", issues.Select(i => $"{i.Kind} {i}"))}")
        {
            DetectedSchema = detectedSchema;
            Issues = issues;
        }

        public GalleFenDetectedSchema DetectedSchema { get; }

        public IReadOnlyList<GalleFenSchemaIssue> Issues { get; }
    }
}
