// Stand-in for what Microsoft.Graph.Beta (not served by any registry here) has beyond the served Microsoft.Graph
// 5.x package on models both share: the beta-only properties the MS Graph synchronizers read (calendarGroupId of a
// calendar, wellKnownName of a mail or contact folder, inPlaceArchiveMailboxId of the exchange settings, uid of an event), taken from the JSON the server sent, which the v1 models
// keep in AdditionalData.
using Microsoft.Kiota.Abstractions.Serialization;

namespace Microsoft.Graph.Models
{
    public static class BetaModelProperties
    {
        extension(Calendar calendar)
        {
            public string? CalendarGroupId => GetString(calendar.AdditionalData, "calendarGroupId");
        }

        extension(MailFolder folder)
        {
            public string? WellKnownName => GetString(folder.AdditionalData, "wellKnownName");
        }

        extension(ContactFolder folder)
        {
            public string? WellKnownName => GetString(folder.AdditionalData, "wellKnownName");
        }

        extension(Event e)
        {
            public string? Uid => GetString(e.AdditionalData, "uid");
        }

        extension(ExchangeSettings settings)
        {
            public string? InPlaceArchiveMailboxId => GetString(settings.AdditionalData, "inPlaceArchiveMailboxId");
        }

        private static string? GetString(IDictionary<string, object>? additionalData, string key)
        {
            if (additionalData == null || !additionalData.TryGetValue(key, out object? value))
                return null;
            return value switch
            {
                string s => s,
                UntypedString u => u.GetValue(),
                _ => null,
            };
        }
    }
}
