/*
 * Turns an unsupported-schema import exception into a multi-line message for the user. The message
 * has a header, a line for the detected schema layout, and then one bulleted line for each schema
 * issue. Each kind maps to a localized resource string. Some kinds need a value, which is the
 * migration id, schema version, table name or column list. Unknown kinds or missing required
 * values throw.
 */
using RenriVel.Import.GalleFen;

namespace RenriVel.UI.Importers;

/// <summary>
/// Turns a Gallefen unsupported-schema exception into text for the user, built from localized
/// resource strings.
/// </summary>
internal static class GalleFenUnsupportedSchemaExceptionExtensions
{
    /// <summary>
    /// Example: one missing-columns issue on table T with columns a and b gives three lines. They
    /// are the header, the detected layout, and "- " before the missing-columns text formatted with
    /// T and "a, b".
    /// </summary>
    public static string ToLocalizedMessage(this GalleFenUnsupportedSchemaException exception)
    {
        ArgumentNullException.ThrowIfNull(exception);

        var lines = new List<string>
        {
            Resources.UI.Forms.GalleFenUnsupportedSchemaHeader,
            string.Format(
                Resources.UI.Forms.GalleFenUnsupportedSchemaDetectedLayout,
                GetDetectedSchemaText(exception.DetectedSchema)),
        };

        // Issues appear in the order the exception lists them. With no issues, the message has
        // only the two leading lines.
        lines.AddRange(exception.Issues.Select(issue => $"- {GetIssueText(issue)}"));

        return string.Join(Environment.NewLine, lines);
    }

    private static string GetDetectedSchemaText(GalleFenDetectedSchema detectedSchema)
    {
        // Only the two "with" kinds take an argument, so only they require MigrationId or
        // SchemaVersion.
        return detectedSchema.Kind switch
        {
            GalleFenSchemaDescriptionKind.NextMissingMigrationHistoryTable =>
                Resources.UI.Forms.GalleFenUnsupportedSchemaNextMissingMigrationHistoryTable,
            GalleFenSchemaDescriptionKind.NextWithoutMigration =>
                Resources.UI.Forms.GalleFenUnsupportedSchemaNextWithoutMigration,
            GalleFenSchemaDescriptionKind.NextWithMigration =>
                string.Format(
                    Resources.UI.Forms.GalleFenUnsupportedSchemaNextWithMigration,
                    GetRequiredMigrationId(detectedSchema)),
            GalleFenSchemaDescriptionKind.ClassicMissingSchemaInfoTable =>
                Resources.UI.Forms.GalleFenUnsupportedSchemaClassicMissingSchemaInfoTable,
            GalleFenSchemaDescriptionKind.ClassicWithoutSchemaVersion =>
                Resources.UI.Forms.GalleFenUnsupportedSchemaClassicWithoutSchemaVersion,
            GalleFenSchemaDescriptionKind.ClassicWithSchemaVersion =>
                string.Format(
                    Resources.UI.Forms.GalleFenUnsupportedSchemaClassicWithSchemaVersion,
                    GetRequiredSchemaVersion(detectedSchema).ToString(System.Globalization.CultureInfo.InvariantCulture)),
            _ => throw new ArgumentOutOfRangeException(
                nameof(detectedSchema),
                detectedSchema.Kind,
                "Unsupported Gallefen schema description kind."),
        };
    }

    private static string GetIssueText(GalleFenSchemaIssue issue)
    {
        return issue.Kind switch
        {
            GalleFenSchemaIssueKind.MissingTable =>
                string.Format(
                    Resources.UI.Forms.GalleFenUnsupportedSchemaMissingTable,
                    issue.TableName),
            GalleFenSchemaIssueKind.MissingColumns =>
                string.Format(
                    Resources.UI.Forms.GalleFenUnsupportedSchemaMissingColumns,
                    issue.TableName,
                    GetColumnListText(issue)),
            _ => throw new ArgumentOutOfRangeException(
                nameof(issue),
                issue.Kind,
                "Unsupported Gallefen schema issue kind."),
        };
    }

    /// <summary>
    /// A with-migration schema that lacks its id throws, rather than showing a blank value.
    /// </summary>
    private static string GetRequiredMigrationId(GalleFenDetectedSchema detectedSchema)
    {
        return detectedSchema.MigrationId
               ?? throw new InvalidOperationException("Detected Gallefen schema is missing MigrationId.");
    }

    /// <summary>
    /// The caller formats the version with the invariant culture, so its text does not depend on
    /// the user's culture.
    /// </summary>
    private static long GetRequiredSchemaVersion(GalleFenDetectedSchema detectedSchema)
    {
        return detectedSchema.SchemaVersion
               ?? throw new InvalidOperationException("Detected Gallefen schema is missing SchemaVersion.");
    }

    private static string GetColumnListText(GalleFenSchemaIssue issue)
    {
        // An empty list would give a missing-columns line that names no columns, so it is
        // rejected.
        if (issue.ColumnNames.Count == 0)
        {
            throw new InvalidOperationException("Missing-columns issue must contain at least one column name.");
        }

        return string.Join(", ", issue.ColumnNames);
    }
}
