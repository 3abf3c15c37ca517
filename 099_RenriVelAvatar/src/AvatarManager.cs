using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Contact;

namespace RenriVel.Avatar;

/// <summary>
/// Looks up avatars for e-mail addresses: first the platform's own contacts, then the files cached
/// under <see cref="FilesCache"/>, then the providers in the order the platform gives them. A found
/// image is resized into the cache; a failed lookup leaves a marker so it is not repeated until the
/// cache entry expires.
/// </summary>
public abstract class AvatarManager
{
	/// <summary>
	/// Cached avatars (and markers of addresses that have none) are looked up again after this.
	/// </summary>
	private static readonly TimeSpan CacheLifetime = TimeSpan.FromDays(7);

	private const string ImageExtension = ".png";
	private const string NoAvatarExtension = ".none";

	protected readonly int avatarSize;
	protected bool avatarLookupEnabled;
	protected readonly Dictionary<(string Email, IContact? Contact), (DateTime Time, Task<string?> Task)> inMemoryCache = new();

	private readonly TextWriter? logger;
	private List<IAvatarProvider>? providers;

	protected AvatarManager(int avatarSize, bool initiallyOnline, string cacheLocation, string userAgentProductPart, Settings.Settings settings, TextWriter? optionalLogger = null)
	{
		this.avatarSize = avatarSize;
		this.UserOnline = initiallyOnline;
		this.FilesCache = cacheLocation;
		this.avatarLookupEnabled = settings.UseAvatarLookup;
		this.logger = optionalLogger;

		this.HttpClient = new HttpClient();
		// The product part is the product token, name/version (BrandingUtils.UserAgent).
		this.HttpClient.DefaultRequestHeaders.UserAgent.ParseAdd(userAgentProductPart);
		this.HttpClient.Timeout = TimeSpan.FromSeconds(30);
	}

	public event EventHandler<AvatarUpdatedEventArgs>? AvatarUpdated;

	public event EventHandler? CacheCleared;

	public int AvatarSize => this.avatarSize;

	/// <summary>
	/// The folder that holds the cached avatar files.
	/// </summary>
	public string FilesCache { get; }

	protected HttpClient HttpClient { get; }

	/// <summary>
	/// While offline only cached avatars are given.
	/// </summary>
	public bool UserOnline { get; set; }

	public bool AvatarLookupEnabled
	{
		get => this.avatarLookupEnabled;
		set
		{
			if (this.avatarLookupEnabled == value)
				return;
			this.avatarLookupEnabled = value;
			if (!value)
			{
				lock (this.inMemoryCache)
					this.inMemoryCache.Clear();
			}
			this.OnAvatarLookupEnabledChanged(value);
		}
	}

	protected abstract IEnumerable<IAvatarProvider> InitializeProviders(int avatarSize, TextWriter? optionalLogger);

	protected virtual void OnAvatarLookupEnabledChanged(bool enable)
	{
	}

	protected abstract bool TryFindDeviceAvatar(IContact? contact, string email, bool forAccount, [NotNullWhen(true)] out string? avatarPath);

	protected abstract bool TryResizeAndSaveBitmap(Stream imageStream, Func<FileStream> getFileStream);

	public Task<string?> FindAvatarAsync(string email, bool localOnly, bool forAccount) => this.FindAvatarAsync(null, email, localOnly, forAccount);

	/// <summary>
	/// Gives the path of the avatar file for <paramref name="email"/>, or null when there is none.
	/// A lookup already running for the same address is shared.
	/// </summary>
	public Task<string?> FindAvatarAsync(IContact? contact, string email, bool localOnly = false, bool forAccount = false)
	{
		var key = (email.ToLowerInvariant(), contact);
		var now = DateTime.UtcNow;
		lock (this.inMemoryCache)
		{
			if (this.inMemoryCache.TryGetValue(key, out var entry) && (!entry.Task.IsCompleted || now - entry.Time < TimeSpan.FromMinutes(5)))
				return entry.Task;

			var task = this.LookupAsync(contact, key.Item1, localOnly, forAccount);
			// A local-only answer is not kept, so a later full lookup still goes to the providers.
			if (!localOnly)
				this.inMemoryCache[key] = (now, task);
			return task;
		}
	}

	private async Task<string?> LookupAsync(IContact? contact, string email, bool localOnly, bool forAccount)
	{
		if (this.TryFindDeviceAvatar(contact, email, forAccount, out string? devicePath))
			return devicePath;

		bool cached = this.TryFindCachedAvatar(contact, email, forAccount, out string? avatarPath, out bool expired);
		if ((cached && !expired) || localOnly || !this.UserOnline || !this.avatarLookupEnabled)
			return avatarPath;

		this.providers ??= this.InitializeProviders(this.avatarSize, this.logger).ToList();

		foreach (var provider in this.providers)
		{
			Stream? stream;
			try
			{
				stream = await provider.FindAvatarAsync(email, forAccount, CancellationToken.None).ConfigureAwait(false);
			}
			catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException || ex is IOException)
			{
				this.logger?.WriteLine($"Avatar lookup of {provider.GetType().Name} failed: {ex.Message}");
				continue;
			}

			if (stream == null)
				continue;

			using (stream)
			{
				string path = this.GetCachePath(email, forAccount, ImageExtension);
				string temporaryPath = path + ".tmp";
				Directory.CreateDirectory(this.FilesCache);
				if (!this.TryResizeAndSaveBitmap(stream, () => File.Create(temporaryPath)))
				{
					File.Delete(temporaryPath);
					continue;
				}

				lock (this)
				{
					File.Delete(path);
					File.Move(temporaryPath, path);
					File.Delete(this.GetCachePath(email, forAccount, NoAvatarExtension));
				}

				this.AvatarUpdated?.Invoke(this, new AvatarUpdatedEventArgs([email], path));
				return path;
			}
		}

		// None of the providers has one: the marker stops lookups until it expires. An expired
		// image stays in use.
		if (avatarPath == null)
		{
			Directory.CreateDirectory(this.FilesCache);
			File.WriteAllBytes(this.GetCachePath(email, forAccount, NoAvatarExtension), []);
		}
		else
		{
			File.SetLastWriteTimeUtc(avatarPath, DateTime.UtcNow);
		}
		return avatarPath;
	}

	/// <summary>
	/// True when the cache knows the address: with the file's path, or with a null path when the
	/// address is known to have no avatar.
	/// </summary>
	protected bool TryFindCachedAvatar(IContact? contact, string email, bool forAccount, out string? avatarPath, out bool expired)
	{
		string imagePath = this.GetCachePath(email, forAccount, ImageExtension);
		if (File.Exists(imagePath))
		{
			avatarPath = imagePath;
			expired = DateTime.UtcNow - File.GetLastWriteTimeUtc(imagePath) > CacheLifetime;
			return true;
		}

		avatarPath = null;
		string markerPath = this.GetCachePath(email, forAccount, NoAvatarExtension);
		if (File.Exists(markerPath))
		{
			expired = DateTime.UtcNow - File.GetLastWriteTimeUtc(markerPath) > CacheLifetime;
			return true;
		}

		expired = true;
		return false;
	}

	private string GetCachePath(string email, bool forAccount, string extension)
	{
		using var md5 = MD5.Create();
		var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(email.Trim().ToLowerInvariant()));
		string name = string.Concat(hash.Select(b => b.ToString("x2")));
		return Path.Combine(this.FilesCache, (forAccount ? "account-" : string.Empty) + name + extension);
	}

	/// <summary>
	/// Deletes every cached avatar and marker.
	/// </summary>
	public Task ClearCacheAsync()
	{
		lock (this.inMemoryCache)
			this.inMemoryCache.Clear();

		return Task.Run(() =>
		{
			if (Directory.Exists(this.FilesCache))
			{
				foreach (var file in Directory.GetFiles(this.FilesCache))
				{
					try
					{
						File.Delete(file);
					}
					catch (IOException)
					{
						// A file in use stays; it is replaced by the next lookup.
					}
				}
			}
			this.CacheCleared?.Invoke(this, EventArgs.Empty);
		});
	}
}
