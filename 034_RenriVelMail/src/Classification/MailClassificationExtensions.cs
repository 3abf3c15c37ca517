namespace RenriVel.Mail.Classification
{
    /// <summary>
    /// Provides helper methods for classifying a sort order on mail classification.
    /// </summary>
    public static class MailClassificationExtensions
    {
        /// <summary>
        /// Gets user-friendly display name for the specified classification.
        /// </summary>
        /// <param name="mailClassification">The classification to convert to text.</param>
        /// <returns>The mail classification formatted into text.</returns>
        public static string GetDisplayName(this MailClassification mailClassification)
        {
            // Every switch in this class throws NotImplementedException for an unlisted value, so
            // adding a MailClassification member means adding a case to each of them.
            return mailClassification switch
            {
                MailClassification.None => Resources.Mail_base.MailClassification_None,
                MailClassification.Personal => Resources.Mail_base.MailClassification_Personal,
                MailClassification.Social => Resources.Mail_base.MailClassification_Social,
                MailClassification.Promotions => Resources.Mail_base.MailClassification_Promotions,
                MailClassification.Updates => Resources.Mail_base.MailClassification_Updates,
                MailClassification.Forums => Resources.Mail_base.MailClassification_Forums,
                MailClassification.Missing => Resources.Mail_base.MailClassification_Missing,
                _ => throw new NotImplementedException($"{nameof(MailClassification)} value of '{mailClassification}' is not supported"),
            };
        }

        /// <summary>
        /// Gets user-friendly description for the specified classification.
        /// </summary>
        /// <param name="mailClassification">The classification to convert to text.</param>
        /// <returns>The description formatted into text.</returns>
        public static string GetDescription(this MailClassification mailClassification)
        {
            // Descriptions come from the same resource class as the display names and must cover
            // the same set of members.
            return mailClassification switch
            {
                MailClassification.None => Resources.Mail_base.MailClassificationDescription_None,
                MailClassification.Personal => Resources.Mail_base.MailClassificationDescription_Personal,
                MailClassification.Social => Resources.Mail_base.MailClassificationDescription_Social,
                MailClassification.Promotions => Resources.Mail_base.MailClassificationDescription_Promotions,
                MailClassification.Updates => Resources.Mail_base.MailClassificationDescription_Updates,
                MailClassification.Forums => Resources.Mail_base.MailClassificationDescription_Forums,
                MailClassification.Missing => Resources.Mail_base.MailClassificationDescription_Missing,
                _ => throw new NotImplementedException($"{nameof(MailClassification)} value of '{mailClassification}' is not supported"),
            };
        }

        /// <summary>
        /// Gets the natual order of classification.
        /// </summary>
        /// <param name="mailClassification">The classification to sort in regards to others.</param>
        /// <returns>The sort order as integer where zero is first.</returns>
        public static int GetNaturalOrder(this MailClassification mailClassification)
        {
            // Personal sorts first and Promotions comes before Social, which differs from the
            // declaration order used in the other switches. None and Missing sort last, at 5 and
            // 6.
            return mailClassification switch
            {
                MailClassification.Personal => 0,
                MailClassification.Promotions => 1,
                MailClassification.Social => 2,
                MailClassification.Updates => 3,
                MailClassification.Forums => 4,
                MailClassification.None => 5,
                MailClassification.Missing => 6,
                _ => throw new NotImplementedException($"{nameof(MailClassification)} value of '{mailClassification}' is not supported"),
            };
        }

        /// <summary>
        /// Converts the classification into a parsable string representation.
        /// </summary>
        /// <param name="mailClassification">The classification to convert to text.</param>
        /// <returns>A string matching its parsable form.</returns>
        public static string ToParsableString(this MailClassification mailClassification)
        {
            // These strings are the canonical forms that TryParseMailClassification accepts, so
            // changing one here requires the parser to accept the new text.
            return mailClassification switch
            {
                MailClassification.Personal => "personal",
                MailClassification.Promotions => "promotions",
                MailClassification.Social => "social",
                MailClassification.Updates => "updates",
                MailClassification.Forums => "forums",
                MailClassification.None => "none",
                MailClassification.Missing => "missing",
                _ => throw new NotImplementedException($"{nameof(MailClassification)} value of '{mailClassification}' is not supported"),
            };
        }

        /// <summary>
        /// Parses the value as a classification tying back to text-based value, if possible.
        /// </summary>
        /// <param name="value">The textual value to parse.</param>
        /// <param name="classification">The output parsed result.</param>
        /// <returns>True if a match could be found.</returns>
        public static bool TryParseMailClassification(this string value, out MailClassification classification)
        {
            // Handles case where missing header had a value missing.
            if (string.IsNullOrWhiteSpace(value))
            {
                // Missing is assigned even on failure, so callers that ignore the return value
                // still get Missing for an empty or whitespace value.
                classification = MailClassification.Missing;
                // A blank value counts as a failed parse, while the literal text "missing" parses
                // successfully to the same value.
                return false;
            }

            // Try parse text name.
            if (value.Equals("none", StringComparison.OrdinalIgnoreCase))
            {
                // Every comparison is ordinal and ignores case, so "None" and "NONE" both match,
                // but surrounding whitespace is not trimmed.
                classification = MailClassification.None;
                return true;
            }
            if (value.Equals("personal", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Personal;
                return true;
            }
            if (value.Equals("social", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Social;
                return true;
            }
            if (value.Equals("promotions", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Promotions;
                return true;
            }
            // The singular "promotion" is accepted as an alias, although ToParsableString only
            // ever writes the plural form.
            if (value.Equals("promotion", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Promotions;
                return true;
            }
            if (value.Equals("updates", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Updates;
                return true;
            }
            // The singular "update" is accepted as an alias for Updates.
            if (value.Equals("update", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Updates;
                return true;
            }
            if (value.Equals("forums", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Forums;
                return true;
            }
            // The singular "forum" is accepted as an alias for Forums.
            if (value.Equals("forum", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Forums;
                return true;
            }
            if (value.Equals("missing", StringComparison.OrdinalIgnoreCase))
            {
                classification = MailClassification.Missing;
                return true;
            }

            // No matching classification.
            classification = MailClassification.Missing;
            // Unrecognised text fails the parse just as blank text does, and both leave the output
            // set to Missing.
            return false;
        }
    }
}
