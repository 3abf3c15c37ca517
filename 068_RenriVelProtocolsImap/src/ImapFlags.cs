/*
 * Translates between the MailFlags bit set and IMAP flag words. Outgoing, set bits are listed in a
 * fixed order and can be joined with single spaces. Incoming, flags are parsed either from
 * space-separated text or from a list of already-parsed items. The two parsers differ:
 * ToMailFlags, through ApplyFlagChunk, maps "\*" to AnyCustomTag and silently ignores unknown
 * words. TryParseFromString, which FromList uses, returns false for unknown words. It also treats
 * \Recent, $SubmitPending and $Submitted as recognised but contributes no bit for them.
 */
using System;
using System.Collections.Generic;

using RenriVel.Storage;
using RenriVel.Storage.Mail;

namespace RenriVel.Protocols.Imap;

public static class ImapFlags
{
    public static string FromMailFlags(MailFlags flags)
    {
        // For example, HasBeenRead and Flagged give "\Seen \Flagged". MailFlags.None gives an
        // empty string.
        return string.Join(' ', EnumerateMailFlags(flags));
    }

    public static IEnumerable<string> EnumerateMailFlags(MailFlags flags)
    {
        // Output order follows these checks, not bit order. AnyCustomTag has no word here, so it
        // is never written back.
        if ((flags & MailFlags.Deleted) != 0)
        {
            yield return "\\Deleted";
        }

        if ((flags & MailFlags.HasBeenRead) != 0)
        {
            yield return "\\Seen";
        }

        if ((flags & MailFlags.Flagged) != 0)
        {
            yield return "\\Flagged";
        }

        if ((flags & MailFlags.RepliedTo) != 0)
        {
            yield return "\\Answered";
        }

        if ((flags & MailFlags.Draft) != 0)
        {
            yield return "\\Draft";
        }

        if ((flags & MailFlags.Forwarded) != 0)
        {
            yield return "$Forwarded";
        }

        if ((flags & MailFlags.DispositionNotified) != 0)
        {
            yield return "$MDNSent";
        }

        if ((flags & MailFlags.Delivered) != 0)
        {
            yield return "$MDNReceived";
        }

        if ((flags & MailFlags.Pinned) != 0)
        {
            yield return "$Pinned";
        }
    }

    /// <summary>
    /// The IMAP flags for a Gmail store: the system flags, and the keywords ("$" flags) only when
    /// the folder takes custom flags.
    /// </summary>
    public static IEnumerable<string> EnumerateMailFlagsForGmail(this MailFlags flags, bool customFlags)
    {
        foreach (var flag in EnumerateMailFlags(flags))
        {
            // Every word produced above is non-empty, so indexing the first character is safe. For
            // example, HasBeenRead with Forwarded and customFlags false yields only "\Seen".
            if (customFlags || flag[0] == '\\')
                yield return flag;
        }
    }

    /// <summary>
    /// Splits on single spaces and skips empty pieces, so repeated or trailing spaces are harmless.
    /// For example, "\Seen  $Forwarded" yields "\Seen", then an empty piece that is skipped, then a
    /// final "$Forwarded" handled after the loop, giving HasBeenRead and Forwarded.
    /// </summary>
    public static MailFlags ToMailFlags(ReadOnlySpan<char> s)
    {
        MailFlags flags = MailFlags.None;
        while (true)
        {
            var index = s.IndexOf(' ');
            if (index < 0)
            {
                break;
            }

            var chunk = s[..index];
            if(chunk.Length > 0)
            {
                ApplyFlagChunk(chunk, ref flags);
            }

            s = s[(index + 1)..];
        }
        if(s.Length > 0)
        {
            ApplyFlagChunk(s, ref flags);
        }

        return flags;
    }

    /// <summary>
    /// Matching ignores case, and a word that matches nothing leaves flags unchanged.
    /// </summary>
    internal static void ApplyFlagChunk(ReadOnlySpan<char> w, ref MailFlags flags)
    {
        if (w.Equals("\\Seen".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.HasBeenRead;
        }
        else if (w.Equals("\\Deleted".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.Deleted;
        }
        else if (w.Equals("\\Flagged".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.Flagged;
        }
        else if (w.Equals("\\Answered".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.RepliedTo;
        }
        else if (w.Equals("\\Draft".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.Draft;
        }
        else if (w.Equals("$Forwarded".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.Forwarded;
        }
        else if (w.Equals("$MDNSent".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.DispositionNotified;
        }
        else if (w.Equals("$MDNReceived".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.Delivered;
        }
        else if (w.Equals("$Pinned".AsSpan(), StringComparison.OrdinalIgnoreCase))
        {
            flags |= MailFlags.Pinned;
        }
        else if (w.Equals("\\*".AsSpan(), StringComparison.Ordinal))
        {
            // The "\*" word only appears in a server's list of permitted flags, where it means the
            // server accepts new keywords.
            flags |= MailFlags.AnyCustomTag;
        }
    }

    public static bool TryParseFromString(string imapFlag, out MailFlags flag)
    {
        if (imapFlag == null)
        {
            flag = MailFlags.None;
            return false;
        }
        else if (imapFlag.Equals("\\seen", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.HasBeenRead;
        }
        else if (imapFlag.Equals("\\answered", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.RepliedTo;
        }
        else if (imapFlag.Equals("\\draft", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.Draft;
        }
        else if (imapFlag.Equals("\\flagged", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.Flagged;
        }
        else if (imapFlag.Equals("\\deleted", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.Deleted;
        }
        else if (imapFlag.Equals("$forwarded", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.Forwarded;
        }
        else if (imapFlag.Equals("$mdnsent", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.DispositionNotified;
        }
        else if (imapFlag.Equals("$mdnreceived", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.Delivered;
        }
        else if (imapFlag.Equals("$pinned", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.Pinned;
        }
        else if (imapFlag.Equals("\\Recent", StringComparison.OrdinalIgnoreCase))
        {
            // These words return true with no bit, so callers can tell a known transient flag from
            // an unknown word, which returns false.
            flag = MailFlags.None; //\Recent cannot be stored permanently
        }
        else if (imapFlag.Equals("$SubmitPending", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.None; //$SubmitPending cannot be stored permanently
        }
        else if (imapFlag.Equals("$Submitted", StringComparison.OrdinalIgnoreCase))
        {
            flag = MailFlags.None; //$Submitted cannot be stored permanently
        }
        else
        {
            flag = MailFlags.None;
            return false;
        }

        return true;
    }

    /// <summary>
    /// Items that are not strings, and unrecognised strings, add nothing. An empty list gives
    /// MailFlags.None.
    /// </summary>
    public static MailFlags FromList(IReadOnlyList<object> flagList)
    {
        MailFlags flags = MailFlags.None;
        foreach (var item in flagList)
        {
            if (item is string flagStr && TryParseFromString(flagStr, out var flag))
            {
                flags |= flag;
            }
        }
        return flags;
    }
}
