/*
 * Gathers candidate icon addresses for the domain and downloads them in turn. /favicon.ico always
 * comes first. The home page's icon links and og:image follow, ordered by declared size. A
 * DownloadedFavicon instance decides which candidates to download and which decoded images to
 * offer it, and it keeps the chosen one. SVGs are rendered to PNG before they are measured. The
 * kept stream is returned rewound, or null when nothing was kept or its MaxOriginalSize is below
 * minSize.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO.Pipelines;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Avatar.Favicon;
using RenriVel.Streams;

namespace RenriVel.Avatar;

/// <summary>
/// Takes the icon of the sender domain's web site: /favicon.ico is guessed, and the home page's
/// link and meta elements (icon, apple-touch-icon, og:image...) are read up to its body. The
/// candidates are weighed by <see cref="DownloadedFavicon"/>.
/// </summary>
public class FaviconProvider : IAvatarProvider
{
	/// <summary>
	/// Group 1 is the attribute name. The value is in group 2 when double-quoted, in group 3 when
	/// single-quoted, and in group 4 when unquoted, up to whitespace or &gt;. Attributes without a
	/// value do not match.
	/// </summary>
	private static readonly Regex AttributeRegex = new Regex("([a-zA-Z:-]+)\\s*=\\s*(?:\"([^\"]*)\"|'([^']*)'|([^\\s>]+))", RegexOptions.Compiled);
	/// <summary>
	/// These values are compared whole, after trimming and lower-casing, so "shortcut icon" matches
	/// but "icon shortcut" does not.
	/// </summary>
	private static readonly string[] IconRelations = ["icon", "shortcut icon", "apple-touch-icon", "apple-touch-icon-precomposed"];

	private readonly IAvatarImageHandler imageHandler;
	private readonly ISvgRenderer svgRenderer;
	private readonly HttpClient httpClient;
	private readonly int avatarSize;
	private readonly int minSize;
	private readonly int maxSize;
	private readonly TextWriter? logger;

	public FaviconProvider(IAvatarImageHandler imageHandler, ISvgRenderer svgRenderer, HttpClient httpClient, int avatarSize, int minSize, int maxSize, TextWriter? logger)
	{
		this.imageHandler = imageHandler;
		this.svgRenderer = svgRenderer;
		this.httpClient = httpClient;
		this.avatarSize = avatarSize;
		this.minSize = minSize;
		this.maxSize = maxSize;
		this.logger = logger;
	}

	public async Task<Stream?> FindAvatarAsync(string email, bool forAccount, CancellationToken cancellationToken)
	{
		int at = email.LastIndexOf('@');
		if (at < 0 || at == email.Length - 1)
			return null;
		var site = new Uri("https://" + email.Substring(at + 1) + "/");

		// The guessed location has no declared sizes, so its size score is int.MaxValue.
		var locations = new List<FaviconLocation>
		{
			new FaviconLocation { Url = new Uri(site, "/favicon.ico"), Strategy = Strategy.Guess }
		};
		try
		{
			// Only an HttpRequestException from the home page is caught. In that case the guessed
			// location is still tried.
			locations.AddRange(await this.ExtractLocationsAsync(site, cancellationToken).ConfigureAwait(false));
		}
		catch (HttpRequestException ex)
		{
			this.logger?.WriteLine($"Favicon: home page of {site.Host} not read: {ex.Message}");
		}

		var best = new DownloadedFavicon { AvatarSize = this.avatarSize, MinAvatarSize = this.minSize };
		foreach (var location in locations)
		{
			if (!best.ShouldDownloadImage(location))
				continue;

			byte[] data;
			string? mediaType;
			// A failed status or an HttpRequestException skips to the next candidate. Cancellation
			// and other exceptions propagate.
			try
			{
				using var response = await this.httpClient.GetAsync(location.Url, cancellationToken).ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
					continue;
				mediaType = response.Content.Headers.ContentType?.MediaType;
				data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
			}
			catch (HttpRequestException)
			{
				continue;
			}

			Stream image = new MemoryStream(data);
			// A candidate counts as SVG by its Content-Type or by a .svg path. It is rendered at
			// avatarSize, and a failed render skips the candidate.
			if (mediaType == "image/svg+xml" || location.Url.AbsolutePath.EndsWith(".svg", StringComparison.OrdinalIgnoreCase))
			{
				var png = this.svgRenderer.RenderPng(image, this.avatarSize);
				if (png == null)
					continue;
				image = png;
			}

			if (!this.imageHandler.TryGetImageInfo(image, out var info) || !best.ShouldTranscodeImage(location, in info))
				continue;

			// TryGetImageInfo read from the stream, so the stream is rewound before it is copied.
			image.Position = 0;
			var sms = new ScatteredMemoryStream();
			image.CopyTo(sms);
			sms.Position = 0;
			best.TrySet(location, sms, in info);
		}

		if (best.ImageStream == null || best.ImageInfo.MaxOriginalSize < this.minSize)
			return null;

		best.ImageStream.Position = 0;
		return best.ImageStream;
	}

	private async Task<List<FaviconLocation>> ExtractLocationsAsync(Uri site, CancellationToken cancellationToken)
	{
		var found = new List<FaviconLocation>();
		// ResponseHeadersRead lets the body be read as a stream, so reading can stop at <body.
		using var response = await this.httpClient.GetAsync(site, HttpCompletionOption.ResponseHeadersRead, cancellationToken).ConfigureAwait(false);
		// A failed status gives an empty list, which leaves only the guessed location.
		if (!response.IsSuccessStatusCode)
			return found;

		// Redirects move the base for relative addresses.
		var baseUri = response.RequestMessage?.RequestUri ?? site;
		using var stream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
		var reader = PipeReader.Create(stream);
		try
		{
			string? element;
			while ((element = await reader.ReadLinkOrMetaElementAsync(cancellationToken).ConfigureAwait(false)) != null)
			{
				// Elements are read only until the body starts.
				if (element.StartsWith("<body", StringComparison.OrdinalIgnoreCase))
					break;

				// Names are matched case-insensitively. For a repeated attribute, the last value
				// wins.
				var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				foreach (Match match in AttributeRegex.Matches(element))
					attributes[match.Groups[1].Value] = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Success ? match.Groups[3].Value : match.Groups[4].Value;

				string? source = null, href = null;
				IReadOnlyList<Size>? sizes = null;
				if (attributes.TryGetValue("rel", out var rel) && IconRelations.Contains(rel.Trim().ToLowerInvariant()) && attributes.TryGetValue("href", out href))
				{
					source = rel.Trim().ToLowerInvariant();
					sizes = attributes.TryGetValue("sizes", out var sizesText) ? ParseSizes(sizesText) : null;
				}
				else if (attributes.TryGetValue("property", out var property) && property.Equals("og:image", StringComparison.OrdinalIgnoreCase) && attributes.TryGetValue("content", out href))
				{
					source = "og:image";
					sizes = [];
				}

				if (source != null && Uri.TryCreate(baseUri, System.Net.WebUtility.HtmlDecode(href), out var url) && (url.Scheme == Uri.UriSchemeHttps || url.Scheme == Uri.UriSchemeHttp))
					found.Add(new FaviconLocation { Url = url, Strategy = Strategy.Extract, Source = source, Sizes = sizes });
			}
		}
		finally
		{
			await reader.CompleteAsync().ConfigureAwait(false);
		}

		// Declared sizes closest above the avatar size are tried first.
		return found.OrderBy(l => l.GetSizesScore(this.avatarSize)).ToList();
	}

	/// <summary>
	/// "16x16 32x32" gives two sizes; "any" and malformed parts give none.
	/// </summary>
	private static IReadOnlyList<Size> ParseSizes(string text)
	{
		var sizes = new List<Size>();
		foreach (var part in text.Split([' '], StringSplitOptions.RemoveEmptyEntries))
		{
			// Parts are lower-cased first, so "32X32" parses. "any" and "16x" fail the check and
			// add nothing.
			var wh = part.ToLowerInvariant().Split('x');
			if (wh.Length == 2 && int.TryParse(wh[0], out int w) && int.TryParse(wh[1], out int h))
				sizes.Add(new Size(w, h));
		}
		return sizes;
	}
}
