/*
 * Parses and formats a list identifier made of an optional quoted phrase followed by an id in
 * angle brackets. FromDisplayString splits the input at its last '<' and '>' and unquotes the
 * phrase. ToString rebuilds that display form, and ToShortString returns just the phrase or the
 * id.
 */
using System;
using System.Text;

namespace RenriVel.Mail
{
    // RFC 2919 'List-Id' header field
    public class ListId
    {
        public string Phrase { get; }

        public string Id { get; }

        private ListId (string phrase, string id)
        {
            Phrase = phrase;
            Id = id;
        }

        internal static ListId FromDisplayString(string displayString)
        {
            if (displayString == null) {
                throw new ArgumentNullException(nameof(displayString));
            }

            int start = displayString.LastIndexOf('<');
            int end = displayString.LastIndexOf('>');
            // With no bracket pair, or with '>' before '<', the whole input becomes the id and
            // Phrase stays null.
            if (start == -1 || end == -1 || start > end) {
                return new ListId(null, displayString);
            }

            // Example: input "a\"b" <abc> gives phrase a"b and id abc.
            string phrase = displayString.Substring(0, start).Trim(' ', '\t');
            // Only a phrase wrapped in double quotes is unescaped, and each backslash keeps the
            // character after it literally; any other phrase is kept exactly as trimmed.
            if (phrase.StartsWith("\"") && phrase.EndsWith("\"")) {
                StringBuilder builder = new StringBuilder(32);
                for (int i = 1; i < phrase.Length - 1; i++) {
                    if (phrase[i] == '\\' && i + 1 < phrase.Length) {
                        builder.Append(phrase[i + 1]);
                        i++;
                    }
                    else {
                        builder.Append(phrase[i]);
                    }
                }
                phrase = builder.ToString();
            }
            return new ListId(phrase, displayString.Substring(start + 1, end - start - 1));
        }

        // Display format: "<phrase>" <<id>> when a phrase is present, otherwise the bare id
        public override string ToString()
        {
            if (!string.IsNullOrEmpty(Phrase)) {
                StringBuilder sb = new StringBuilder("\"");
                // Surrounding quotes already on the phrase are removed so that they are not
                // doubled when the phrase is re-quoted.
                string phrase = Phrase.StartsWith("\"") && Phrase.EndsWith("\"") && Phrase.Length > 1 ?
                                Phrase.Substring(1, Phrase.Length - 2) : Phrase;
                for (int i = 0; i < phrase.Length; i++) {
                    // Quotes and backslashes are escaped, except in a one-character phrase.
                    if (phrase.Length > 1 && (phrase[i] == '"' || phrase[i] == '\\')) {
                        sb.Append('\\');
                    }
                    sb.Append(phrase[i]);
                }
                sb.Append("\" <");
                sb.Append(Id);
                sb.Append(">");
                return sb.ToString();
            }
            else {
                return Id;
            }
        }

        public string ToShortString()
        {
            // Unlike ToString, a phrase of only whitespace falls back to the id here.
            if (!string.IsNullOrWhiteSpace(Phrase)) {
                return Phrase;
            }
            else {
                return Id;
            }
        }
    }
}
