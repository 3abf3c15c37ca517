using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.AI;

/// <summary>
/// Lists the models of a third-party service that speaks the OpenAI API: GET {base}/models with
/// the API key as a bearer token, answering { "data": [ { "id": ... }, ... ] }.
/// </summary>
public sealed class OpenAICompatibleModelProvider
{
	private readonly Func<HttpClient> createHttpClient;

	public OpenAICompatibleModelProvider(Func<HttpClient> createHttpClient)
	{
		this.createHttpClient = createHttpClient;
	}

	/// <summary>
	/// The model ids, sorted and without repeats. A refused request throws
	/// <see cref="ModelsRequestException"/> with the status code; a body that is not the expected
	/// JSON throws <see cref="JsonException"/>.
	/// </summary>
	public async Task<IReadOnlyList<string>> GetModelIdsAsync(Uri baseUri, string? apiKey, CancellationToken cancellationToken)
	{
		// "https://host/v1" and "https://host/v1/" both list "https://host/v1/models".
		var baseText = baseUri.AbsoluteUri;
		var modelsUri = new Uri(new Uri(baseText.EndsWith("/", StringComparison.Ordinal) ? baseText : baseText + "/"), "models");

		using var httpClient = createHttpClient();
		using var request = new HttpRequestMessage(HttpMethod.Get, modelsUri);
		if (!string.IsNullOrEmpty(apiKey))
			request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);

		using var response = await httpClient.SendAsync(request, cancellationToken).ConfigureAwait(false);
		if (!response.IsSuccessStatusCode)
			throw new ModelsRequestException(response.StatusCode, $"{(int)response.StatusCode} {response.ReasonPhrase}");

		var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
		using var document = JsonDocument.Parse(body);
		if (!document.RootElement.TryGetProperty("data", out var data) || data.ValueKind != JsonValueKind.Array)
			throw new JsonException("The models response has no \"data\" list.");

		return data.EnumerateArray()
			.Select(model => model.ValueKind == JsonValueKind.Object && model.TryGetProperty("id", out var id) ? id.GetString() : null)
			.Where(id => !string.IsNullOrEmpty(id))
			.Select(id => id!)
			.Distinct(StringComparer.Ordinal)
			.OrderBy(id => id, StringComparer.OrdinalIgnoreCase)
			.ToList();
	}

	/// <summary>A models request the service refused; net48's HttpRequestException carries no status code.</summary>
	public sealed class ModelsRequestException : HttpRequestException
	{
		public ModelsRequestException(HttpStatusCode statusCode, string message)
			: base(message)
		{
			StatusCode = statusCode;
		}

		public HttpStatusCode StatusCode { get; }
	}
}
