using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Common.JSON;

/// <summary>
/// JSON bodies of HTTP requests and responses: names are written in lower case and read
/// case-insensitively.
/// </summary>
public static class JsonHelpers
{
    static readonly JsonSerializerOptions options = new()
    {
        PropertyNamingPolicy = new LowerCaseNamingPolicy(),
        PropertyNameCaseInsensitive = true,
    };

    /// <summary>
    /// Serializes the value into a stream positioned at its start.
    /// </summary>
    public static async Task<Stream> GetJsonStream<T>(T value, CancellationToken cancellationToken = default)
    {
        var stream = new MemoryStream();
        await JsonSerializer.SerializeAsync(stream, value, options, cancellationToken).ConfigureAwait(false);
        stream.Position = 0;
        return stream;
    }

    /// <summary>
    /// Reads the response body as JSON of the given type.
    /// </summary>
    public static async Task<T?> DeserializeFromHttpMessage<T>(this HttpResponseMessage response, CancellationToken cancellationToken = default)
    {
        using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        return await JsonSerializer.DeserializeAsync<T>(stream, options, cancellationToken).ConfigureAwait(false);
    }
}
