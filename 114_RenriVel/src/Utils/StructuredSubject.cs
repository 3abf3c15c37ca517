namespace RenriVel.Mail
{
    /// <summary>
    /// A subject split into the reply/forward prefixes that lead it (such as "Re: " or "Fwd: "),
    /// the base subject, and the forward markers that trail it (such as " (fwd)").
    /// The prefixes mail clients put before a subject when replying or forwarding: the first of
    /// each list is the one written; the others are recognised (and stripped) when they lead an
    /// original subject.
    /// </summary>
    public class StructuredSubject
    {
        public static readonly string[] ReplyPrefixes = { "Re", "Aw", "Sv", "Vs", "Antw", "Odp", "Ynt", "Vá", "Atb", "Réf" };

        public static readonly string[] ForwardPrefixes = { "Fw", "Fwd", "Wg", "Tr", "Rv", "Doorst", "Pd", "Enc", "Vb", "Vl", "Tov" };

        private static readonly System.Text.RegularExpressions.Regex PrefixRegex = new System.Text.RegularExpressions.Regex(
            @"^(\s*(" + string.Join("|", System.Linq.Enumerable.Concat(ReplyPrefixes, ForwardPrefixes)) + @")(\s*\[\d+\])?\s*:)+\s*",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

        private static readonly System.Text.RegularExpressions.Regex SuffixRegex = new System.Text.RegularExpressions.Regex(
            @"(\s*\((fwd|fw)\))+\s*$",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

        public StructuredSubject(string? subject)
        {
            string text = subject ?? string.Empty;
            var prefix = PrefixRegex.Match(text);
            Prefix = prefix.Success ? prefix.Value : string.Empty;
            text = text.Substring(Prefix.Length);
            var suffix = SuffixRegex.Match(text);
            Suffix = suffix.Success ? suffix.Value : string.Empty;
            BaseSubject = text.Substring(0, text.Length - Suffix.Length);
        }

        /// <summary>The reply/forward prefixes leading the subject, with the spaces after them.</summary>
        public string Prefix { get; }

        /// <summary>The subject without its prefixes and trailing forward markers.</summary>
        public string BaseSubject { get; }

        /// <summary>The forward markers trailing the subject, with the spaces before them.</summary>
        public string Suffix { get; }
    }
}
