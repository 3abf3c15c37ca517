/*
 * Turns the parts of one FETCH reply into local message state. GetFlagsAndLabels reads FLAGS and
 * X-GM-LABELS into one MailFlags value and one label list. It then walks the ANNOTATION item into
 * a case-insensitive map of entry name to value. IsTrue and GetDate read the snooze and reply
 * reminder outputs from that map. The caller supplies the list factory, and with flagsAsTags the
 * same list also holds FLAGS keywords.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RenriVel.Imap.Base;
using RenriVel.Storage;

namespace RenriVel.Protocols.Imap;

/// <summary>
/// Reads the flags, labels and snooze/reply annotations of a FETCH reply.
/// </summary>
internal static class FetchNotificationExtensions
{
    /// <summary>
    /// The mail flags of the FLAGS item and the labels: Gmail's X-GM-LABELS (modified UTF-7), and
    /// with flagsAsTags the keywords of FLAGS that are no known flag. updateFlags/updateLabels tell
    /// whether the reply carried FLAGS/X-GM-LABELS; labels are null when it carried neither. The
    /// snooze and reply reminder annotations come out as their dates (null when not set).
    /// </summary>
    public static (MailFlags flags, List<string>? labels) GetFlagsAndLabels(this FetchNotification fn, bool flagsAsTags,
        out bool updateFlags, out bool updateLabels, out DateTime? snoozedUntil,
        out DateTime? notifyWhenNotRepliedUntil, out bool notifyWhenReplied, Func<List<string>> newStringList)
    {
        MailFlags flags = MailFlags.None;
        List<string>? labels = null;

        updateFlags = fn.Parts.TryGetValue("FLAGS", out var flagsValue) && flagsValue is IEnumerable<object>;
        if (updateFlags)
        {
            // The list is created whenever FLAGS is present, so a reply with FLAGS but no keywords
            // gives an empty list rather than null.
            labels = newStringList();
            foreach (var o in (IEnumerable<object>)flagsValue!)
            {
                var s = o?.ToString();
                if (string.IsNullOrEmpty(s))
                    continue;
                // Known flags are checked first, and $Important maps to the Important flag. Any
                // other keyword becomes a label only with flagsAsTags. Unknown backslash system
                // flags are dropped.
                if (ImapFlags.TryParseFromString(s!, out var f))
                    flags |= f;
                else if (s!.Equals("$Important", StringComparison.OrdinalIgnoreCase))
                    flags |= MailFlags.Important;
                else if (flagsAsTags && s[0] != '\\')
                    labels.Add(s);
            }
        }

        updateLabels = fn.Parts.TryGetValue("X-GM-LABELS", out var labelsValue) && labelsValue is IEnumerable<object>;
        if (updateLabels)
        {
            // Reuses the list from FLAGS, so keywords and Gmail labels end up in one list.
            labels ??= newStringList();
            foreach (var o in (IEnumerable<object>)labelsValue!)
            {
                var s = o?.ToString();
                if (string.IsNullOrEmpty(s))
                    continue;
                // There is no else, so \Important both sets the flag and is still added as a
                // label.
                if (s!.Equals("\\Important", StringComparison.OrdinalIgnoreCase))
                    flags |= MailFlags.Important;
                // Labels arrive in modified UTF-7, so their ASCII bytes are decoded into the
                // stored label text.
                labels.Add(WTF7Encoding.Instance.GetString(Encoding.ASCII.GetBytes(s)));
            }
        }

        var annotations = new Dictionary<string, string?>(StringComparer.OrdinalIgnoreCase);
        if (fn.Parts.TryGetValue("ANNOTATION", out var annotationValue) && annotationValue is IEnumerable<object> annotationList)
        {
            // entry (attribute value ...) pairs
            string? entry = null;
            // Items alternate: an entry name, then its attribute list, after which entry resets to
            // null. If the item after an entry is not a list, it is consumed and that entry is
            // skipped.
            foreach (var o in annotationList)
            {
                if (entry == null)
                {
                    entry = o?.ToString();
                    continue;
                }

                if (o is not string && o is IEnumerable<object> attributes)
                {
                    string? attribute = null;
                    foreach (var a in attributes)
                    {
                        if (attribute == null)
                        {
                            attribute = a?.ToString();
                            continue;
                        }

                        // Inside the list, names alternate with values, and only value.*
                        // attributes are kept, with a later one overwriting an earlier one for the
                        // same entry. For example, ("/e" ("value.priv" "true")) stores
                        // annotations["/e"] = "true", with surrounding quotes trimmed.
                        if (attribute.StartsWith("value.", StringComparison.OrdinalIgnoreCase))
                            annotations[entry] = a?.ToString()?.Trim('"');
                        attribute = null;
                    }
                }
                entry = null;
            }
        }

        // Each date is read only when its matching flag entry is "true". A missing or unparsable
        // date gives null.
        snoozedUntil = IsTrue(annotations, "/vendor/zaltavik/snooze/snoozed") ? GetDate(annotations, "/vendor/zaltavik/snooze/until") : null;
        notifyWhenNotRepliedUntil = IsTrue(annotations, "/vendor/zaltavik/reply/notifyWhenNotReplied") ? GetDate(annotations, "/vendor/zaltavik/reply/notifyWhenNotRepliedUntil") : null;
        notifyWhenReplied = IsTrue(annotations, "/vendor/zaltavik/reply/notifyWhenReplied");

        return (flags, labels);
    }

    /// <summary>
    /// Matches "true" in any case, and a missing entry or null value counts as false.
    /// </summary>
    private static bool IsTrue(Dictionary<string, string?> annotations, string entry)
        => annotations.TryGetValue(entry, out var value) && string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Parsed with the invariant culture and no style flags, so text with an offset comes back
    /// converted to local time, and text without one stays Unspecified.
    /// </summary>
    private static DateTime? GetDate(Dictionary<string, string?> annotations, string entry)
        => annotations.TryGetValue(entry, out var value) && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : null;
}
