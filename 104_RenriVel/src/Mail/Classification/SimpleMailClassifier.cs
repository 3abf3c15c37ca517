using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace RenriVel.Mail.Classification
{
    /// <summary>
    /// Classifies mail by its headers, after mail-classification-configuration.json: an object whose property names
    /// are classifications (Social, Promotions, Updates, Forums, Personal) and whose values are lists of header
    /// names; a received mail that carries one of the headers gets that classification (the first one listed wins),
    /// other mail is None. The configuration file updater hands a new file to <see cref="RefreshConfiguration"/>.
    /// </summary>
    public class SimpleMailClassifier : IMailClassifier
    {
        private volatile KeyValuePair<MailClassification, string[]>[] rules = Array.Empty<KeyValuePair<MailClassification, string[]>>();

        public SimpleMailClassifier(string? configurationPath)
        {
            if (configurationPath != null && File.Exists(configurationPath))
            {
                RefreshConfiguration(configurationPath);
            }
        }

        /// <inheritdoc/>
        public string[] RequiredHeaders => rules.SelectMany(rule => rule.Value).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();

        /// <inheritdoc/>
        public MailClassification Classify(IMailEnvelope envelope, MailHeaderDictionary headers, bool sentOrDraft)
        {
            if (sentOrDraft || headers == null)
            {
                return MailClassification.None;
            }
            foreach (var rule in rules)
            {
                if (rule.Value.Any(headers.ContainsKey))
                {
                    return rule.Key;
                }
            }
            return MailClassification.None;
        }

        /// <summary>
        /// Reads the rules from the given file. A file that cannot be read or parsed leaves the rules read before in
        /// place; unknown classification names are skipped.
        /// </summary>
        public void RefreshConfiguration(string path)
        {
            try
            {
                using var document = JsonDocument.Parse(File.ReadAllText(path));
                var loaded = new List<KeyValuePair<MailClassification, string[]>>();
                foreach (var property in document.RootElement.EnumerateObject())
                {
                    if (Enum.TryParse(property.Name, true, out MailClassification classification) && property.Value.ValueKind == JsonValueKind.Array)
                    {
                        var headerNames = property.Value.EnumerateArray().Where(e => e.ValueKind == JsonValueKind.String).Select(e => e.GetString()!).ToArray();
                        loaded.Add(new KeyValuePair<MailClassification, string[]>(classification, headerNames));
                    }
                }
                rules = loaded.ToArray();
            }
            catch (IOException) { }
            catch (UnauthorizedAccessException) { }
            catch (JsonException) { }
            catch (InvalidOperationException) { }
        }
    }
}
