/*
 * Maps validation field paths to localized too-long messages for the two personalization fields.
 * It drops unknown fields and duplicates, then joins the rest one per line.
 */
using RenriVel.Protocols.AI.Resources;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Protocols.AI;

internal static class AIRequestValidationErrors
{
    public static string? GetLocalizedMessage(IEnumerable<string> fields)
    {
        string[] messages = fields
            .Select(GetLocalizedFieldMessage)
            .OfType<string>()
            .Distinct()
            .ToArray();

        // Returns null rather than an empty string when no field is recognized.
        return messages.Length == 0
            ? null
            : string.Join(Environment.NewLine, messages);
    }

    private static string? GetLocalizedFieldMessage(string field)
    {
        // Slashes become dots and underscores vanish, so "request/personalization/writing_style"
        // becomes "request.personalization.writingstyle", which the case-insensitive suffix check
        // below matches.
        var normalized = field.Replace('/', '.').Replace("_", string.Empty);

        if (normalized.EndsWith("personalization.writingstyle", StringComparison.OrdinalIgnoreCase))
        {
            return Base.AIPersonalizationWritingStyleTooLong;
        }

        if (normalized.EndsWith("personalization.usersummary", StringComparison.OrdinalIgnoreCase))
        {
            return Base.AIPersonalizationUserSummaryTooLong;
        }

        return null;
    }
}
