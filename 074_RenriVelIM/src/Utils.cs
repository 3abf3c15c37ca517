/*
 * Helpers that guess a messaging service from an address and tell whether chat is disabled for a
 * contact.
 */
using System;
using System.Linq;
using RenriVel.Contact;

namespace RenriVel.IM;

public static class Utils
{
    public static IMType GuessIMType(string uin)
    {
        if (!uin.Contains('@')) return IMType.Jabber;
        string service = uin[(uin.IndexOf('@') + 1)..].ToLower();
        if (TestForServiceString(service, "icq")) return IMType.ICQ;
        if (TestForServiceString(service, "gadu")) return IMType.GaduGadu;
        if (TestForServiceString(service, "aim")) return IMType.AIM;
        if (TestForServiceString(service, "msn")) return IMType.MSN;
        if (TestForServiceString(service, "irc")) return IMType.IRC;
        if (TestForServiceString(service, "yahoo")) return IMType.Yahoo;
        return IMType.Jabber;
    }

    /// <summary>
    /// Matches whole tokens only, case-insensitively: 'icq-gw' matches 'icq', 'icqnet' does not.
    /// </summary>
    public static bool TestForServiceString(string uin, string testString)
    {
        char[] splitChars = [
            '.',
            ',',
            '-',
            '_',
            '[',
            ']',
            '(',
            ')',
            '%',
            '!',
            '~',
            '|',
        ];

        return uin.ToLower().Split(splitChars, StringSplitOptions.RemoveEmptyEntries).Any(part =>
            part == testString.ToLower());
    }

    public static bool IsChatDisabled(this IContact contact)
    {
        // Checked before the privacy class; a null PrimaryIM falls through to it.
        if (contact.PrimaryIM?.Flags.HasFlag(ContactChatFlags.IsDisabled) == true) return true;

        //Emailing only
        return contact.PrivacyClass.Class == StandardContactClass.Disabled;
    }
}
