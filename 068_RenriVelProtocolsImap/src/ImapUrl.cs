namespace RenriVel.Protocols.Imap
{
    public class ImapUrl : System.Uri
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImapUrl"/> class.
        /// </summary>
        /// <param name="url">The IMAP URL.</param>
        public ImapUrl(string url)
            : base(url)
        {
            var builder = new System.Text.StringBuilder();

            foreach (var segment in Segments)
            {
                // The last ';' and '=' are used, and '=' must come after ';'. For
                // "INBOX;UIDVALIDITY=785799047/", offset is 5, len is 17, type is "UIDVALIDITY"
                // and value is "785799047".
                int offset = segment.LastIndexOf(';');
                int len = segment.LastIndexOf('=');

                if (offset != -1 && len > offset)
                {
                    string type = segment.Substring(offset + 1, len - offset - 1);
                    // Segments keep their trailing '/', so it is trimmed from the value.
                    var value = segment.Substring(len + 1).TrimEnd('/');

                    if (string.Compare(type, "UIDVALIDITY", System.StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        builder.Append(System.Uri.UnescapeDataString(segment.Substring(0, offset)));
                        builder.Append('/');
                        // Throws on non-digits or on values above uint.MaxValue. When absent,
                        // UidValidity stays 0.
                        UidValidity = uint.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                        continue;
                    }

                    // UID, SECTION and PARTIAL count only as whole segments starting with ';'.
                    // Unknown ones are dropped and not added to Mailbox.
                    if (offset == 0)
                    {
                        if (string.Compare(type, "UID", System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            Uid = uint.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                            continue;
                        }

                        if (string.Compare(type, "SECTION", System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            Section = value;
                            continue;
                        }

                        if (string.Compare(type, "PARTIAL", System.StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            Partial = value;
                            continue;
                        }

                        continue;
                    }
                }

                // Segments with no parameter, or with a mid-segment ';' parameter other than
                // UIDVALIDITY, go into Mailbox whole.
                builder.Append(System.Uri.UnescapeDataString(segment));
            }

            Mailbox = builder.ToString();
        }

        /// <summary>
        /// Gets the mailbox name from the IMAP URL.
        /// </summary>
        public string Mailbox { get; }

        /// <summary>
        /// Gets the UIDVALIDITY value from the IMAP URL.
        /// </summary>
        public uint UidValidity { get; }

        /// <summary>
        /// Gets the UID value from the IMAP URL.
        /// </summary>
        public uint Uid { get; }

        /// <summary>
        /// Gets the section value from the IMAP URL.
        /// </summary>
        public string Section { get; }

        /// <summary>
        /// Gets the partial fetch range from the IMAP URL.
        /// </summary>
        public string Partial { get; }
    }
}
