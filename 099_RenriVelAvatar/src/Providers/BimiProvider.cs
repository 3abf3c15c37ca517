/*
 * Finds a brand logo for the address's domain. A DNS TXT query on default._bimi.<domain> must give
 * a v=BIMI1 record whose first l= tag is an absolute https address. The SVG fetched from that
 * address is rendered to a PNG stream. Any missing step gives null, and HTTP and DNS failures are
 * not caught here.
 */
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using DnsClient;

namespace RenriVel.Avatar;

/// <summary>
/// Brand Indicators for Message Identification: the sender domain's TXT record
/// default._bimi.&lt;domain&gt; names an SVG logo (l=...), which the platform renderer turns into a
/// PNG.
/// </summary>
public class BimiProvider : IAvatarProvider
{
	private readonly ISvgRenderer svgRenderer;
	private readonly HttpClient httpClient;
	private readonly int avatarSize;
	private readonly int maxSize;
	private readonly TextWriter? logger;
	private readonly LookupClient lookupClient = new LookupClient();

	public BimiProvider(ISvgRenderer svgRenderer, HttpClient httpClient, int avatarSize, int maxSize, TextWriter? logger)
	{
		this.svgRenderer = svgRenderer;
		this.httpClient = httpClient;
		this.avatarSize = avatarSize;
		this.maxSize = maxSize;
		this.logger = logger;
	}

	public async Task<Stream?> FindAvatarAsync(string email, bool forAccount, CancellationToken cancellationToken)
	{
		int at = email.LastIndexOf('@');
		if (at < 0 || at == email.Length - 1)
			return null;
		string domain = email.Substring(at + 1);

		var result = await this.lookupClient.QueryAsync("default._bimi." + domain, QueryType.TXT, cancellationToken: cancellationToken).ConfigureAwait(false);
		// A TXT record can arrive as several strings, which are joined before the version tag is
		// checked.
		string? record = result.Answers.TxtRecords().Select(r => string.Concat(r.Text)).FirstOrDefault(t => t.StartsWith("v=BIMI1", StringComparison.OrdinalIgnoreCase));
		if (record == null)
			return null;

		string? location = record.Split(';').Select(p => p.Trim()).Where(p => p.StartsWith("l=", StringComparison.OrdinalIgnoreCase)).Select(p => p.Substring(2).Trim()).FirstOrDefault();
		if (string.IsNullOrEmpty(location) || !Uri.TryCreate(location, UriKind.Absolute, out var uri) || uri.Scheme != Uri.UriSchemeHttps)
			return null;

		using var response = await this.httpClient.GetAsync(uri, cancellationToken).ConfigureAwait(false);
		if (!response.IsSuccessStatusCode)
			return null;

		using var svg = new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
		// The logo is rendered at the smaller of avatarSize and maxSize, so 128 and 96 give 96. A
		// null render is logged and returned as null.
		var png = this.svgRenderer.RenderPng(svg, Math.Min(this.avatarSize, this.maxSize));
		if (png == null)
			this.logger?.WriteLine($"BIMI logo of {domain} could not be rendered");
		return png;
	}
}
