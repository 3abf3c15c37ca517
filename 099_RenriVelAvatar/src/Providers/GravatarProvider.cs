/*
 * Requests the Gravatar picture for the address's hash at the avatar size. It returns the picture
 * as a rewound memory stream, or null when the service has none or the image is unreadable or too
 * large.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Avatar;

/// <summary>
/// Asks Gravatar for the picture registered for the address; d=404 makes the service answer
/// "not found" instead of a generated picture.
/// </summary>
public class GravatarProvider : IAvatarProvider
{
	private readonly IAvatarImageHandler imageHandler;
	private readonly HttpClient httpClient;
	private readonly int avatarSize;
	private readonly int maxSize;
	private readonly TextWriter? logger;

	public GravatarProvider(IAvatarImageHandler imageHandler, HttpClient httpClient, int avatarSize, int maxSize, TextWriter? logger)
	{
		this.imageHandler = imageHandler;
		this.httpClient = httpClient;
		this.avatarSize = avatarSize;
		this.maxSize = maxSize;
		this.logger = logger;
	}

	public async Task<Stream?> FindAvatarAsync(string email, bool forAccount, CancellationToken cancellationToken)
	{
		using var md5 = MD5.Create();
		// The hash is the lower-case hex MD5 of the trimmed, lower-cased address, the same
		// normalization AvatarManager uses for cache file names.
		string hash = string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(email.Trim().ToLowerInvariant())).Select(b => b.ToString("x2")));
		var url = $"https://www.gravatar.com/avatar/{hash}?s={this.avatarSize}&d=404";

		using var response = await this.httpClient.GetAsync(url, cancellationToken).ConfigureAwait(false);
		if (response.StatusCode == HttpStatusCode.NotFound || !response.IsSuccessStatusCode)
			return null;

		var stream = new MemoryStream(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
		// An image whose MaxOriginalSize exceeds eight times maxSize is refused, so a maxSize of
		// 256 rejects anything over 2048.
		if (!this.imageHandler.TryGetImageInfo(stream, out var info) || info.MaxOriginalSize > this.maxSize * 8)
		{
			this.logger?.WriteLine($"Gravatar gave no usable image for {email}");
			return null;
		}

		// TryGetImageInfo read from the stream, so it is rewound for the caller.
		stream.Position = 0;
		return stream;
	}
}
