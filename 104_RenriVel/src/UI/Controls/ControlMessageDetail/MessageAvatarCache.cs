/*
 * Caches one string per key, which the header handler uses to keep an avatar image key per sender
 * address, along with the pixel size avatars are drawn at. Every dictionary access takes a lock on
 * the dictionary.
 */
namespace RenriVel.UI.Controls.ControlMessageDetail;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

public class MessageAvatarCache
{
	public Size AvatarSize { get; private set; }
	private Dictionary<string, string> cachedUrls = new Dictionary<string, string>();

	public MessageAvatarCache(Size avatarSize)
	{
		this.Init(avatarSize);
	}

	/// <summary>
	/// Changes only the size; entries stored before are kept.
	/// </summary>
	public void Init(Size avatarSize)
	{
		this.AvatarSize = avatarSize;
	}

	public bool TryGetValue(string key, [NotNullWhen(true)] out string value)
	{
		lock (this.cachedUrls)
		{
			return this.cachedUrls.TryGetValue(key, out value);
		}
	}

	public void Store(string key, string value)
	{
		lock (this.cachedUrls)
		{
			this.cachedUrls[key] = value;
		}
	}

	public void Remove(string key)
	{
		lock (this.cachedUrls)
		{
			this.cachedUrls.Remove(key);
		}
	}

	public void Clear()
	{
		lock (this.cachedUrls)
		{
			this.cachedUrls.Clear();
		}
	}
}
