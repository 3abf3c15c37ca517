using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Provides various extension methods for the IMAP client, including search operations, ACL evaluation, and formatting.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// The literal of the part partName (BODY[partName], also BINARY[partName]) in a FETCH of the
        /// message uid of the folder. offset is the origin the server reports for a partial fetch
        /// ("BODY[1]&lt;4096&gt;"), and -1 for a whole part.
        /// </summary>
        public static bool TryGetBinaryData(this FetchNotification fn, out IImapLiteral? literal, out int offset, FolderInfo info, uint uid, string partName)
        {
            literal = null;
            offset = -1;
            if (!info.NotificationProperties.TryGetUidFromFetchNotification(fn, out var fetchedUid, out _, true) || fetchedUid != uid)
                return false;

            foreach (var part in fn.Parts)
            {
                if (part.Value is not IImapLiteral partLiteral)
                    continue;

                var key = part.Key;
                var open = key.IndexOf('[');
                var close = key.IndexOf(']');
                if (open < 0 || close < open || !key.AsSpan(open + 1, close - open - 1).Equals(partName.AsSpan(), StringComparison.OrdinalIgnoreCase))
                    continue;

                var origin = key.Substring(close + 1);
                if (origin.Length > 2 && origin[0] == '<' && origin[origin.Length - 1] == '>' && int.TryParse(origin.Substring(1, origin.Length - 2), out var partOffset))
                    offset = partOffset;
                else if (origin.Length != 0)
                    continue;

                literal = partLiteral;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Sorts the specified <see cref="List{String}"/> in ascending order and returns it.
        /// </summary>
        /// <param name="list">The list to sort.</param>
        /// <returns>The sorted string list.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static List<string> Order(this List<string> list)
        {
            // Sorts the list in place and returns the same instance, so the caller's list is also
            // changed.
            list.Sort();
            return list;
        }

        /// <summary>
        /// Returns a display string for the folder, including its special type classification if applicable.
        /// </summary>
        /// <param name="folder">The folder to describe.</param>
        /// <returns>A log-friendly string describing the folder.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static string ToLogString(this Folder folder)
        {
            var type = folder.SpecialType;
            if (type == SpecialFolderType.Undefined)
            {
                return folder.DisplayPathWithoutRoot;
            }
            return $"{folder.DisplayPathWithoutRoot} [{type}]";
        }

        /// <summary>
        /// Attempts to retrieve the most suitable part of the e-mail message
        /// intended to represent the e-mail as a preview – that is,
        /// typically the plain-text part of a message (if available), or HTML.
        /// </summary>
        /// <param name="mail">The mail.</param>
        /// <param name="preferPlain"><see langword="true"/> if the plain part should be preferred before HTML if possible; otherwise, <see langword="false"/>.</param>
        /// <param name="part">The identified data part.</param>
        /// <param name="partName">The identifier of the part.</param>
        /// <returns><see langword="true"/> if the part was identified; otherwise, <see langword="false"/>.</returns>
        public static bool TryGetPreviewPart(this IMail mail, bool preferPlain, [NotNullWhen(true)] out IMimePart? part, [NotNullWhen(true)] out string? partName)
        {
            (IMimePart? Part, string? Id) plain = (null, null);
            (IMimePart? Part, string? Id) html = (null, null);

            // The walk fills both candidates in a single pass, and the preference is applied
            // afterwards. This lets either kind serve as the fallback.
            TryGetPaddedPreviewPart(mail.MimeStructure, null, ref plain, ref html);

            var preferred = preferPlain ? plain : html;

            var other = preferPlain ? html : plain;

            // If the preferred kind is missing, the other kind is used. The method returns false
            // only when the structure has neither a plain nor an HTML text part.
            if (preferred.Id != null && preferred.Part != null)
            {
                part = preferred.Part;
                partName = preferred.Id;
                return true;
            }
            else if (other.Id != null && other.Part != null)
            {
                part = other.Part;
                partName = other.Id;
                return true;
            }
            else
            {
                part = null;
                partName = null;
                return false;
            }
        }

        /// <summary>
        /// Checks whether the specified folder contains a value in the MYRIGHTS ACL
        /// list value.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="requiredRight">The ACL required rights.</param>
        /// <returns><see langword="true"/> if the property doesn't exist or contains the value; otherwise, <see langword="false"/>.</returns>
        public static bool HasAccessRights(this Folder folder, ImapAcl requiredRight)
        {
            return HasAccessRights(folder, requiredRight, out _);
        }

        /// <summary>
        /// Checks whether the specified folder contains a value in the MYRIGHTS ACL
        /// list value.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="requiredRight">The ACL required rights.</param>
        /// <param name="myRights">The value of MYRIGHTS ACL list value.</param>
        /// <returns><see langword="true"/> if the property doesn't exist or contains the value; otherwise, <see langword="false"/>.</returns>
        public static bool HasAccessRights(this Folder folder, ImapAcl requiredRight, out string myRights)
        {
            // A folder with no "myrights" property is treated as having every right. This way
            // servers without ACL support never block an operation.
            if (!folder.dataObject.Properties.TryGetValue("myrights", out myRights))
            {
                return true;
            }
            // Each ImapAcl value is cast to one rights letter and searched for in the server's
            // rights string. For example, for the string "lrs", a right whose character is 'r'
            // passes.
            return myRights.IndexOf((char)requiredRight) != -1;
        }

        /// <summary>
        /// Formats the specified date into an IMAP date string (e.g., 11-Mar-2023).
        /// </summary>
        /// <param name="date">The date and time value to be formatted.</param>
        /// <returns>A <see cref="string"/> representing the specified date in IMAP format.</returns>
        public static string ToImapString(this in DateTime date)
        {
            // Invariant culture keeps English month names whatever the user's locale. The "d"
            // format leaves the day unpadded, for example 5-Mar-2023.
            return date.ToString("d-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Adds the specified number of days to this instance, clamped to <see cref="DateTime.MinValue"/> and <see cref="DateTime.MaxValue"/> if the result would overflow.
        /// </summary>
        /// <param name="dateTime">The <see cref="DateTime"/> to add days to.</param>
        /// <param name="days">Number of days to add to the <paramref name="dateTime"/> value.</param>
        /// <returns>A new <see cref="DateTime"/> value with <paramref name="days"/> added, or <see cref="DateTime.MaxValue"/> or <see cref="DateTime.MinValue"/> on overflow.</returns>
        public static DateTime AddDaysSafe(this in DateTime dateTime, int days)
        {
            try
            {
                return dateTime.AddDays(days);
            }
            catch (ArgumentOutOfRangeException)
            {
                // The sign of days shows which end was overflowed. Zero days can never overflow,
                // so the else branch only receives negative values.
                if (days > 0)
                {
                    return DateTime.MaxValue;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }

        /// <summary>
        /// Marks the exception data flag to ignore subsequent queue updates or retry logic.
        /// </summary>
        /// <typeparam name="TException">The type of the exception.</typeparam>
        /// <param name="exception">The exception whose Data should mark a queue ignore flag.</param>
        /// <returns>The same exception instance, with <c>Data["QueueIgnore"]</c> set to <c>true</c> if possible.</returns>
        public static TException WithQueueIgnore<TException>(this TException exception) where TException : Exception
        {
            // Some exceptions expose a read-only Data dictionary, and writing to it would throw.
            // In that case the flag is skipped and the exception is still returned.
            if (!exception.Data.IsReadOnly)
            {
                exception.Data["QueueIgnore"] = true;
            }
            return exception;
        }

        /// <summary>
        /// Triggers a debugger breakpoint on the specified IMAP application folder
        /// when the debugger is attached and the folder was last synchronized within the past month.
        /// </summary>
        /// <param name="folder">The application <see cref="Folder"/> being checked.</param>
        public static void BreakIfDebuggerAttachedAndDBIsNotOld(this RenriVel.Storage.Application.Folder folder)
        {
            if (!System.Diagnostics.Debugger.IsAttached)
            {
                return;
            }

            if (folder.dataObject.Properties.TryGetValue("lastSyncFinishedAt", out long ticks))
            {
                // Breaks only when the last sync finished within the past month. Folders with no
                // recorded sync, or an older one, never break.
                if (new DateTime(ticks, DateTimeKind.Utc) > DateTime.UtcNow.AddMonths(-1))
                {
                    System.Diagnostics.Debugger.Break();
                }
            }
        }

        #region Internals
        /// <summary>
        /// This recursive walk fills plain and html with a part and its dotted IMAP section number.
        /// For example, the second child of part 1 becomes "1.2". A root part that is not multipart
        /// gets "TEXT".
        /// </summary>
        internal static void TryGetPaddedPreviewPart(IMimePart part, string? baseName, ref (IMimePart? Part, string? Id) plain, ref (IMimePart? Part, string? Id) html)
        {
            if (part.ContentType.Type.Equals("multipart"))
            {
                int index = 1;
                switch (part.ContentType.Subtype)
                {
                    case "alternative":
                        foreach (var subpart in part.Subparts)
                        {
                            // Section numbers are 1-based and count every subpart, so the
                            // numbering follows the server's sections.
                            string name = (string.IsNullOrEmpty(baseName) ? string.Empty : baseName + '.') + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            ++index;

                            TryGetPaddedPreviewPart(subpart, name, ref plain, ref html);

                            // The walk stops early once both kinds are found. Later alternatives
                            // cannot replace an HTML part that is already set, but a later plain
                            // part could replace the plain one.
                            if (plain.Id != null && html.Id != null)
                            {
                                break;
                            }
                        }
                        break;
                    case "signed":
                        // Only the first child, the signed content, is searched. The second child
                        // holds the signature. Any other child count is skipped.
                        if (part.Subparts.Count == 2)
                        {
                            string suffix = string.IsNullOrEmpty(baseName) ? string.Empty : baseName + '.';
                            string identifier = suffix + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            TryGetPaddedPreviewPart(part.Subparts[0], identifier, ref plain, ref html);
                        }
                        break;
                    case "related":
                        if (part.Subparts.Count > 0)
                        {
                            string? startId = part.ContentType.GetParameter("start");
                            if (startId != null)
                            {
                                foreach (var subpart in part.Subparts)
                                {
                                    // The start parameter names the root part by Content-ID. If no
                                    // subpart matches, nothing is recorded.
                                    if (subpart.ContentId == startId)
                                    {
                                        string name = (string.IsNullOrEmpty(baseName) ? string.Empty : baseName + '.') + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                        TryGetPaddedPreviewPart(subpart, name, ref plain, ref html);
                                        break;
                                    }
                                    // The index is advanced only for non-matching subparts, so the
                                    // matched part keeps its own position.
                                    ++index;
                                }
                            }
                            else
                            {
                                string suffix = string.IsNullOrEmpty(baseName) ? string.Empty : baseName + '.';
                                string identifier = suffix + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                TryGetPaddedPreviewPart(part.Subparts[0], identifier, ref plain, ref html);
                            }
                        }
                        break;
                    default:
                        // Encrypted content cannot be read for a preview, so it yields no
                        // candidate.
                        if (part.ContentType.Subtype.Equals("encrypted", StringComparison.OrdinalIgnoreCase))
                        {
                            break;
                        }
                        else
                        {
                            foreach (var subpart in part.Subparts)
                            {
                                // Attachments are skipped, but the index still advances, so the
                                // numbers of later parts stay correct. Nested multiparts are
                                // always searched.
                                if (subpart.ContentType.Type.Equals("multipart") || !subpart.IsMixedAttachment())
                                {
                                    string name = (string.IsNullOrEmpty(baseName) ? string.Empty : baseName + '.') + index.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    TryGetPaddedPreviewPart(subpart, name, ref plain, ref html);

                                    if (plain.Id != null && html.Id != null)
                                    {
                                        break;
                                    }
                                }
                                // The index advances for skipped subparts too, keeping the section
                                // numbers aligned with the server's.
                                ++index;
                            }
                            break;
                        }
                }
            }
            else
            {
                if (part.ContentType.Type.Equals("text", StringComparison.OrdinalIgnoreCase))
                {
                    if (part.ContentType.Subtype.Equals("plain", StringComparison.OrdinalIgnoreCase))
                    {
                        // A later plain part overwrites an earlier one. HTML, by contrast, keeps
                        // the first one found.
                        plain.Id = baseName ?? "TEXT";
                        plain.Part = part;
                    }
                    else if (html.Id == null && part.ContentType.Subtype.Equals("html", StringComparison.OrdinalIgnoreCase))
                    {
                        html.Id = baseName ?? "TEXT";
                        html.Part = part;
                    }
                }
            }
        }
        #endregion
    }
}
