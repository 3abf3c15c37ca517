/*
 * Turns one untagged IMAP response line into a typed Notification, or returns null when the line
 * is not recognised. The first space-delimited token is skipped, and the second token picks the
 * notification kind. The text after that token goes to the matching subclass constructor, together
 * with the reader so the subclass can read further input. When the second token is a number, a
 * third token is read to choose between the message-number events and FETCH. Derived classes pass
 * their keyword to the protected constructor, and it is exposed through Keyword.
 */
#region Using Directives

using System;
using System.Globalization;

using RenriVel.Utils;

#endregion

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// IMAP untagged notifications.
    /// </summary>
    public class Notification
    {
        /// <summary>
        /// Set once by the derived class through the protected constructor, for example "STATUS".
        /// </summary>
        private readonly string keyword;

        /// <summary>
        /// Keyword.
        /// </summary>
        public string Keyword {
            get { return keyword; }
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="Notification"/> class.
        /// </summary>
        protected Notification(string keyword)
        {
            this.keyword = keyword;
        }

        /// <summary>
        /// A leading double quote means a quoted string, parsed with a null reader; otherwise the
        /// whole remaining text is returned unchanged, spaces included. The line must not be empty,
        /// because line[0] is read before any length check.
        /// </summary>
        private static string StringFromAstring(ref string line)
        {
            if (line[0] == '\"')
                return QuotedParameter.FromStream(null, ref line).ToString();
            else
                return line;
        }

        /// <summary>
        /// Trace for "* 12 FETCH (FLAGS)": pos=1, pos2=4, command "12", data "FETCH (FLAGS)"; the
        /// digit branch then splits again and gets command "FETCH".
        /// </summary>
        internal static Notification FromUntaggedResponse(string line,
            UnbufferedTextReader reader)
        {
            // first part is keyword
            int pos = line.IndexOf(' ');
            // A line with no space has no second token.
            if (pos == -1)
                throw new InvalidOperationException("IMAP protocol violation");
            // second part may be keyword again
            // or status
            // third part follows
            int pos2 = line.IndexOf(' ', pos + 1);
            // Example: "* SEARCH" gives command "SEARCH" and no data.
            if (pos2 == -1)
                pos2 = line.Length;
            string command = line.Substring(pos + 1, pos2 - pos - 1);
            // For "* OK " pos2 is 4 and the length is 5, so data is empty rather than a substring
            // past the end.
            string data = pos2 + 1 < line.Length ?
                line.Substring(pos2 + 1) : string.Empty;
            // Exact, case-sensitive matches against the second token.
            switch (command)
            {
                case "SEARCH":
                    return new SearchNotification(data);
                case "LIST":
                case "LSUB":
                case "XLIST":
                    return new ListNotification(command, data, reader);
                case "NAMESPACE":
                    return new NamespaceNotification(data, reader);
                case "STATUS":
                    return new StatusNotification(data, reader);
                case "OK":
                    return new OkNotification(data);
                case "CAPABILITY":
                    return new CapabilityNotification(data);
                case "GENURLAUTH":
                    return new UrlAuthNotification(
                        StringFromAstring(ref data));
                case "ALERT":
                    return new AlertNotification(
                        StringFromAstring(ref data));
                case "ID":
                    return new IdNotification(data, reader);
                // Covers "* ID(...)" with no space before the list; the parenthesis that was split
                // into the token is put back at the front of data.
                case "ID(":
                    return new IdNotification("(" + data, reader);
                case "QUOTA":
                    return new QuotaNotification(data, reader);
                case "QUOTAROOT":
                    return new QuotaRootNotification(data, reader);
                case "ACL":
                    return new AclNotification(data, reader);
                case "LISTRIGHTS":
                    return new ListRightsNotification(data, reader);
            }
            // uint.Parse throws for tokens such as "3a" or "4294967296".
            if (char.IsDigit(command[0]))
            {
                // message number-derived notification
                uint number = uint.Parse(command, CultureInfo.InvariantCulture);
                // Starts the next search after the second token to get the third.
                pos = pos2;
                pos2 = line.IndexOf(' ', pos + 1);
                if (pos2 == -1)
                    pos2 = line.Length;
                command = line.Substring(pos + 1, pos2 - pos - 1);
                switch (command)
                {
                    case "EXISTS":
                    case "RECENT":
                    case "EXPUNGE":
                        // These notifications carry only the number and the keyword; data is not
                        // passed on.
                        return new MessageNumberNotification(number, command);
                    case "FETCH":
                        // data was taken before this second split, so it still begins with "FETCH
                        // ".
                        return new FetchNotification(number, data, reader);
                }
            }
            // Unrecognised responses give null, so callers must check for it.
            return null;
        }
    }

}
