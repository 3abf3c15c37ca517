using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using IvanAkcheurov.NTextCat.Lib;
using RenriVel.WebServices;
using RenriVel.WebServices.Microsoft.CognitiveServices.Translator.Contract;

namespace RenriVel.UI
{
    /// <summary>
    /// Message translation: tells the language of a text from the language profile, and
    /// translates through the translator service.
    /// </summary>
    public class TranslateHelper
    {
        private readonly Lazy<NaiveBayesLanguageIdentifier?> identifier;
        private readonly ITranslatorService translator;

        public TranslateHelper(ITranslateHelperLoader loader, ITranslatorService translator)
        {
            this.translator = translator;
            this.identifier = new Lazy<NaiveBayesLanguageIdentifier?>(() =>
            {
                try
                {
                    return loader.Load(new NaiveBayesLanguageIdentifierFactory());
                }
                catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is System.Xml.XmlException || e is ArgumentException || e is NullReferenceException || e is FormatException)
                {
                    System.Diagnostics.Trace.WriteLine("Language profile not loaded: " + e.Message);
                    return null;
                }
            });
        }

        /// <summary>
        /// The language translations are made into: the language of the program.
        /// </summary>
        public static CultureInfo GetUICulture() => CultureInfo.CurrentUICulture;

        /// <summary>
        /// The two-letter code of the text's language, or null when it cannot be told.
        /// </summary>
        public string? DetectLanguage(string text)
        {
            var best = this.identifier.Value?.Identify(text).FirstOrDefault();
            string? iso = best?.Item1.Iso639_2T ?? best?.Item1.Iso639_3;
            if (iso == null)
            {
                return null;
            }

            var culture = CultureInfo.GetCultures(CultureTypes.NeutralCultures)
                .FirstOrDefault(c => string.Equals(c.ThreeLetterISOLanguageName, iso, StringComparison.OrdinalIgnoreCase));
            return culture?.TwoLetterISOLanguageName ?? iso;
        }

        /// <summary>
        /// The languages translations are offered in, by code, named in the language of the
        /// locale.
        /// </summary>
        public async Task<Dictionary<string, string>> GetLanguageNamesAsync(string locale)
        {
            var languages = await this.translator.GetLanguagesAsync(locale).ConfigureAwait(false);
            return (languages ?? new Dictionary<string, LanguageTranslation>())
                .ToDictionary(l => l.Key, l => l.Value?.Name ?? l.Key);
        }

        /// <summary>
        /// Translates the HTML content; the translation comes back as a UTF-8 stream (a
        /// ScatteredMemoryStream, which the message detail keeps in the translations cache).
        /// </summary>
        public async Task<Stream> TranslateAsync(Func<Stream> content, string fromLanguage, string toLanguage, CancellationToken cancellationToken)
        {
            string html;
            using (var reader = new StreamReader(content(), Encoding.UTF8, true))
            {
                html = await reader.ReadToEndAsync().ConfigureAwait(false);
            }

            var translated = await this.translator.TranslateAsync(fromLanguage, toLanguage, new[] { html }, TranslationTextType.HTML, cancellationToken).ConfigureAwait(false);
            string result = translated?.FirstOrDefault() ?? throw new InvalidOperationException("The translator service gave no translation.");
            return new RenriVel.Streams.ScatteredMemoryStream(Encoding.UTF8.GetBytes(result));
        }
    }
}
