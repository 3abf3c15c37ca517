using System.Collections.Concurrent;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RenriVel.Accounts;

namespace RenriVel.IM
{
	/// <summary>
	/// Images an IM account shows beside its contacts' statuses, fetched once and kept under a key:
	/// the account's standard images (<see cref="Constants.IMAccountImages"/>) and the pictures of
	/// custom participant statuses, kept under their image URI. One manager per account.
	/// </summary>
	public class IMAccountImagesManager
	{
		private static readonly ConditionalWeakTable<IIMAccount, IMAccountImagesManager> managers = new ConditionalWeakTable<IIMAccount, IMAccountImagesManager>();

		private static readonly HttpClient httpClient = new HttpClient();

		private readonly ConcurrentDictionary<string, Image> images = new ConcurrentDictionary<string, Image>();

		/// <summary>
		/// The manager of <paramref name="account"/>, made on first use.
		/// </summary>
		public static IMAccountImagesManager Of(IIMAccount account)
		{
			return managers.GetValue(account, a => new IMAccountImagesManager());
		}

		public bool ContainsKey(string key)
		{
			return images.ContainsKey(key);
		}

		/// <summary>
		/// The image kept under <paramref name="key"/>, or null.
		/// </summary>
		public Image GetImage(string key)
		{
			return images.TryGetValue(key, out Image image) ? image : null;
		}

		/// <summary>
		/// Loads the account's standard images. The custom participant picture has no artwork of
		/// its own here and is a blank placeholder of the status icon's size.
		/// </summary>
		public Task Fetch()
		{
			images.TryAdd(Constants.IMAccountImages.CustomParticipant, new Bitmap(16, 16, System.Drawing.Imaging.PixelFormat.Format32bppArgb));
			return Task.CompletedTask;
		}

		/// <summary>
		/// Downloads the image that <paramref name="source"/> names and keeps it under that name.
		/// </summary>
		public async Task Fetch(string source, CustomFetch fetch)
		{
			if (fetch == CustomFetch.ImageURI)
			{
				byte[] data = await httpClient.GetByteArrayAsync(source).ConfigureAwait(false);
				images[source] = Image.FromStream(new MemoryStream(data));
			}
		}
	}

	/// <summary>
	/// What the argument of <see cref="IMAccountImagesManager.Fetch(string, CustomFetch)"/> is.
	/// </summary>
	public enum CustomFetch
	{
		/// <summary>
		/// The address of the image to download.
		/// </summary>
		ImageURI,
	}

	public static class Constants
	{
		/// <summary>
		/// Keys of the standard images of an IM account.
		/// </summary>
		public static class IMAccountImages
		{
			public const string CustomParticipant = "participant";
		}
	}
}
