// Replacement for NTextCat (IvanAkcheurov.NTextCat.Lib), a language identifier no registry serves
// here: it reads an NTextCat language profile (XML: LanguageIdentificationProfile with one
// LanguageModel of character n-gram counts per language) and names the most likely languages of
// a text with a naive Bayes score over the n-grams of its words ("_word_", lengths 1 to
// MaxNGramLength).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace IvanAkcheurov.NTextCat.Lib
{
    public class LanguageInfo
    {
        public LanguageInfo(string iso639_2T, string iso639_3, string englishName, string localName)
        {
            Iso639_2T = iso639_2T;
            Iso639_3 = iso639_3;
            EnglishName = englishName;
            LocalName = localName;
        }

        public string Iso639_2T { get; }

        public string Iso639_3 { get; }

        public string EnglishName { get; }

        public string LocalName { get; }
    }

    public class NaiveBayesLanguageIdentifierFactory
    {
        /// <summary>
        /// Reads the profile file.
        /// </summary>
        public NaiveBayesLanguageIdentifier Load(string path)
        {
            var root = XDocument.Load(path).Root;
            if (root == null || root.Name.LocalName != "LanguageIdentificationProfile")
            {
                throw new ArgumentException("The file is no language identification profile.", nameof(path));
            }

            int maxNGramLength = int.Parse(root.Element("Parameters").Element("MaxNGramLength").Value, CultureInfo.InvariantCulture);
            var models = new List<NaiveBayesLanguageIdentifier.Model>();
            foreach (var xModel in root.Element("LanguageModels").Elements("LanguageModel"))
            {
                var xLanguage = xModel.Element("Language");
                var language = new LanguageInfo(
                    (string)xLanguage?.Attribute("ISO639-2T"),
                    (string)xLanguage?.Attribute("ISO639-3"),
                    (string)xLanguage?.Attribute("EnglishName"),
                    (string)xLanguage?.Attribute("LocalName"));
                var xNGrams = xModel.Element("ngrams");
                var counts = new Dictionary<string, long>(StringComparer.Ordinal);
                foreach (var xNGram in xNGrams.Elements("ngram"))
                {
                    counts[(string)xNGram.Attribute("text")] = long.Parse((string)xNGram.Attribute("count"), CultureInfo.InvariantCulture);
                }

                long noise = long.Parse((string)xNGrams.Attribute("totalNoiseCount") ?? "0", CultureInfo.InvariantCulture);
                long distinctNoise = long.Parse((string)xNGrams.Attribute("distinctNoiseCount") ?? "0", CultureInfo.InvariantCulture);
                models.Add(new NaiveBayesLanguageIdentifier.Model(language, counts, counts.Values.Sum() + noise, counts.Count + distinctNoise));
            }

            return new NaiveBayesLanguageIdentifier(models, maxNGramLength);
        }
    }

    public class NaiveBayesLanguageIdentifier
    {
        private readonly IReadOnlyList<Model> models;

        internal NaiveBayesLanguageIdentifier(IReadOnlyList<Model> models, int maxNGramLength)
        {
            this.models = models;
            MaxNGramLength = maxNGramLength;
        }

        public int MaxNGramLength { get; }

        /// <summary>
        /// The languages by likelihood, the most likely first, each with its log-probability
        /// score (higher is more likely).
        /// </summary>
        public IEnumerable<Tuple<LanguageInfo, double>> Identify(string text)
        {
            var features = GetNGrams(text ?? string.Empty).ToList();
            return this.models
                .Select(model => Tuple.Create(model.Language, features.Sum(f => model.LogProbability(f))))
                .OrderByDescending(t => t.Item2)
                .ToList();
        }

        private IEnumerable<string> GetNGrams(string text)
        {
            var word = new StringBuilder();
            foreach (char c in text + " ")
            {
                if (char.IsLetter(c))
                {
                    word.Append(c);
                    continue;
                }

                if (word.Length == 0)
                {
                    continue;
                }

                string padded = "_" + word + "_";
                word.Clear();
                for (int length = 1; length <= MaxNGramLength; length++)
                {
                    for (int start = 0; start + length <= padded.Length; start++)
                    {
                        string ngram = padded.Substring(start, length);
                        if (ngram != "_")
                        {
                            yield return ngram;
                        }
                    }
                }
            }
        }

        internal sealed class Model
        {
            private readonly Dictionary<string, long> counts;
            private readonly double total;
            private readonly double distinct;

            public Model(LanguageInfo language, Dictionary<string, long> counts, long total, long distinct)
            {
                Language = language;
                this.counts = counts;
                this.total = total;
                this.distinct = distinct;
            }

            public LanguageInfo Language { get; }

            /// <summary>
            /// With add-one smoothing, so an n-gram the language never showed lowers the score
            /// without ruling the language out.
            /// </summary>
            public double LogProbability(string ngram)
            {
                this.counts.TryGetValue(ngram, out long count);
                return Math.Log((count + 1) / (this.total + this.distinct + 1));
            }
        }
    }
}
