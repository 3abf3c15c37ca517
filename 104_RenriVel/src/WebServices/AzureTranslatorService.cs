/*
 * Calls a Translator text API, version 3, over HTTP: GetLanguagesAsync lists the languages, and
 * TranslateAsync translates one text or many. Each request builds its address from the provider
 * URL and fetches the API key at call time, adds the key as a header when it is non-empty, and
 * fails on any non-success status. Response JSON is read into the Contract types, and missing
 * parts become empty results instead of null lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.WebServices.Microsoft.CognitiveServices.Translator.Contract;

namespace RenriVel.WebServices
{
    /// <summary>
    /// The translator service of the Azure provider (the Translator text API, version 3, whose language list
    /// and translations the Contract classes read): at the address of the TranslationProviderUrl setting,
    /// with the key the product's server hands out (sent when there is one).
    /// </summary>
    public class AzureTranslatorService : ITranslatorService
    {
        private readonly HttpClient httpClient;
        /// <summary>
        /// Read on every request, so a changed setting takes effect without creating a new
        /// instance.
        /// </summary>
        private readonly Func<string?> providerUrl;
        private readonly Func<CancellationToken, Task<string?>> getApiKey;

        public AzureTranslatorService(HttpClient httpClient, Func<string?> providerUrl, Func<CancellationToken, Task<string?>> getApiKey)
        {
            this.httpClient = httpClient;
            this.providerUrl = providerUrl;
            this.getApiKey = getApiKey;
        }

        public async Task<Dictionary<string, LanguageTranslation>> GetLanguagesAsync(string locale, CancellationToken cancellationToken = default)
        {
            // scope=translation limits the list to translation languages, and Accept-Language
            // picks the language in which the names are given.
            using var request = new HttpRequestMessage(HttpMethod.Get, GetAddress("languages?api-version=3.0&scope=translation"));
            request.Headers.AcceptLanguage.ParseAdd(locale);
            var languages = JsonSerializer.Deserialize<Languages>(await SendAsync(request, cancellationToken).ConfigureAwait(false));
            // A null deserialization result gives an empty dictionary rather than null.
            return languages?.Translation ?? new Dictionary<string, LanguageTranslation>();
        }

        public async Task<string?> TranslateAsync(string fromLanguage, string toLanguage, string textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default)
        {
            // Returns null when the service sent back no items.
            return (await TranslateAsync(fromLanguage, toLanguage, [textToTranslate], textType, cancellationToken).ConfigureAwait(false)).FirstOrDefault();
        }

        /// <summary>One translation per text, in their order; an unknown source language is detected by the service.</summary>
        public async Task<IReadOnlyList<string>> TranslateAsync(string fromLanguage, string toLanguage, IEnumerable<string> textToTranslate, TranslationTextType textType = TranslationTextType.HTML, CancellationToken cancellationToken = default)
        {
            // Leaving out from when it is empty is what lets the service detect the source
            // language.
            string query = "translate?api-version=3.0&to=" + Uri.EscapeDataString(toLanguage)
                + (string.IsNullOrEmpty(fromLanguage) ? string.Empty : "&from=" + Uri.EscapeDataString(fromLanguage))
                + "&textType=" + (textType == TranslationTextType.HTML ? "html" : "plain");
            // The body is a JSON array holding one object with a Text member per input text, in
            // input order.
            using var request = new HttpRequestMessage(HttpMethod.Post, GetAddress(query))
            {
                Content = new StringContent(JsonSerializer.Serialize(textToTranslate.Select(text => new Dictionary<string, string> { ["Text"] = text })), Encoding.UTF8, "application/json")
            };
            var responses = JsonSerializer.Deserialize<List<TranslationsResponse>>(await SendAsync(request, cancellationToken).ConfigureAwait(false));
            // A response item without translations gives an empty string, so the list keeps one
            // entry per response item.
            return (responses ?? []).Select(r => r.Translations?.FirstOrDefault()?.Text ?? string.Empty).ToList();
        }

        private Uri GetAddress(string pathAndQuery)
        {
            if (!Uri.TryCreate(providerUrl(), UriKind.Absolute, out var baseUri))
                throw new InvalidOperationException("No translation service is set.");
            return new Uri(new Uri(baseUri.ToString().TrimEnd('/') + "/"), pathAndQuery);
        }

        private async Task<string> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The key is fetched for each request, honouring the token; a null or empty key sends
            // no header.
            if (await getApiKey(cancellationToken).ConfigureAwait(false) is { Length: > 0 } key)
                request.Headers.Add("Ocp-Apim-Subscription-Key", key);
            using var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
            // Throws HttpRequestException on a non-success status, before the body is read.
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        }
    }
}
