/*
 * Combines several translator services behind one ITranslatorService, trying them in list order
 * and returning the first result that is not null. AddTranslatorService puts a primary service at
 * the front and any other at the end. Each attempt runs through WrapToTimeoutAsync, which limits
 * it with a fixed timeout linked to the caller's token and turns ordinary failures into a null
 * result, so the next service is tried.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.WebServices.Microsoft.CognitiveServices.Translator.Contract;
using RenriVel.Logging;

namespace RenriVel.WebServices
{

    public class TranslatorServiceFacade : ITranslatorService
    {
        private readonly IList<ITranslatorService> _translatorServices;
        /// <summary>
        /// The timeout applies per attempt: each WrapToTimeoutAsync call creates a new source, so
        /// every service gets its own two seconds.
        /// </summary>
        private readonly TimeSpan _translationTimeout = TimeSpan.FromSeconds(2);

        public TranslatorServiceFacade()
        {
            _translatorServices = new List<ITranslatorService>();
        }

        public void AddTranslatorService(ITranslatorService translatorService, bool isPrimary = false)
        {
            if (isPrimary)
            {
                _translatorServices.Insert(0, translatorService);
            }
            else
            {
                _translatorServices.Add(translatorService);
            }
        }

        /// <summary>
        /// Cancellation by the caller is rethrown so the calling loop stops. Other exceptions are
        /// logged and give default (null for the result types used here), but only while neither
        /// the caller nor the timeout has cancelled the linked token.
        /// </summary>
        private async Task<T?> WrapToTimeoutAsync<T>(Func<CancellationToken, Task<T>> callback, CancellationToken ct)
        {
            // timeout based on https://stackoverflow.com/questions/18079478/cancel-async-operation-with-timeout-within-c-sharp
            using (var cts1 = new CancellationTokenSource(_translationTimeout))
            using (var cts2 = CancellationTokenSource.CreateLinkedTokenSource(ct, cts1.Token))
            {
                try
                {
                    return await callback(cts2.Token).ConfigureAwait(false);
                }
                catch (OperationCanceledException) when (ct.IsCancellationRequested)
                {
                    throw;
                }
                catch (Exception e) when (!cts2.IsCancellationRequested)
                {
                    Log.WriteLine(e.Message);
                }

                return default;
            }
        }

        public async Task<Dictionary<string, LanguageTranslation>?> GetLanguagesAsync(string locale, CancellationToken cancellationToken = default)
        {
            foreach (var translator in _translatorServices)
            {
                var languages = await WrapToTimeoutAsync(ct => translator.GetLanguagesAsync(locale, ct), cancellationToken).ConfigureAwait(false);

                if (languages != null)
                {
                    return languages;
                }
            }

            // When every service fails, an empty dictionary is returned instead of null.
            return new Dictionary<string, LanguageTranslation>();
        }

        /// <summary>
        /// Sends a one-item batch and returns its first result, or null when the batch result is
        /// null or empty.
        /// </summary>
        public async Task<string?> TranslateAsync(string fromLanguage, string toLanguage, string textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default)
        {
            var result = await TranslateAsync(fromLanguage, toLanguage, [textToTranslate], textType, cancellationToken).ConfigureAwait(false);

            return result?.FirstOrDefault();
        }

        public async Task<IReadOnlyList<string>?> TranslateAsync(string fromLanguage, string toLanguage, IEnumerable<string> textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default)
        {
            // The input is materialized once so the same list is passed to each service in turn
            // instead of being enumerated again.
            var textToTranslateList = textToTranslate.ToList();

            foreach (var translator in _translatorServices)
            {
                var translation = await WrapToTimeoutAsync(ct => translator.TranslateAsync(fromLanguage, toLanguage, textToTranslateList, textType, ct), cancellationToken).ConfigureAwait(false);

                if (translation != null)
                {
                    return translation;
                }
            }

            // Unlike GetLanguagesAsync, this method reports the failure of all services as null.
            return null;
        }
    }
}
