/*
 * Parses an IMAP URL on top of Uri. The constructor walks the path segments once. It pulls
 * ";NAME=value" parameters into fields and rebuilds the remaining text as the mailbox name. The
 * read-only properties then expose those fields, and any parameter not present stays 0 or null.
 */
using System;
using System.Text;
using System.Globalization;

namespace RenriVel.Imap
{
    public class ImapUrl : Uri
    {
        private string mailbox;

        private uint uidValidity;

        private uint uid;

        private string section;

        private string partial;

        public ImapUrl(string url)
            : base(url)
        {
            StringBuilder builder = new StringBuilder();
            foreach (string segment in Segments)
            {
                var colon = segment.LastIndexOf(';');
                var equal = segment.LastIndexOf('=');
                // Only the last ';' and the last '=' count, and the '=' must come after the ';'.
                // Otherwise the whole segment is kept as mailbox text.
                if (colon != -1 && equal > colon)
                {
                    var name = segment.Substring(colon + 1, equal - colon - 1);
                    var value = segment.Substring(equal + 1).TrimEnd('/');
                    if (String.Compare(name, "UIDVALIDITY",
                        StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        builder.Append(UnescapeDataString(segment.Substring(0, colon)));
                        builder.Append('/');
                        // Parse throws on a non-numeric or out-of-range value, so the constructor
                        // fails.
                        uidValidity = UInt32.Parse(value,
                            CultureInfo.InvariantCulture);
                        continue;
                    }
                    else if (colon == 0)
                    {
                        if (String.Compare(name, "UID",
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            uid = UInt32.Parse(value, CultureInfo.InvariantCulture);
                            continue;
                        }
                        else if (String.Compare(name, "SECTION",
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            section = value;
                            continue;
                        }
                        else if (String.Compare(name, "PARTIAL",
                            StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            partial = value;
                            continue;
                        }
                        // An unknown parameter that opens a segment is dropped. An unknown
                        // parameter after mailbox text falls through and stays in the mailbox.
                        continue;
                    }
                }
                // Segments with no recognized parameter, including the root "/", are appended
                // unescaped.
                builder.Append(UnescapeDataString(segment));
            }
            mailbox = builder.ToString();
        }

        public string Mailbox
        {
            get
            {
                return mailbox;
            }
        }

        public uint UidValidity
        {
            get
            {
                return uidValidity;
            }
        }

        public uint Uid
        {
            get
            {
                return uid;
            }
        }

        public string Section
        {
            get
            {
                return section;
            }
        }

        public string Partial
        {
            get
            {
                return partial;
            }
        }
    }
}
