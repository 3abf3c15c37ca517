/*
 * Gives an IM contact whose avatar is kept in the parent contact's store rather than in the base
 * field. The constructor passes null to the base avatar and keeps any given image only through a
 * WeakReference. The Avatar getter returns the cached image if it is still alive. Otherwise it
 * reloads the bytes stored under "avatarIM", keyed by the parent's Oid and this item's Oid,
 * decodes them and caches the result weakly. The setter writes or removes those stored bytes and
 * then refreshes the cache.
 */
#region

using System;
using System.Drawing;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Mail.Streams;
using RenriVel.Utils;

#endregion

namespace RenriVel.Storage.Data.SQLite
{
	internal class DbContactIM : ContactIM
	{
		internal DbContactRepositoryItem parentItem;

		/// <summary>
		/// Unlike the base copy constructor, this passes item.Avatar along without cloning it.
		/// </summary>
		public DbContactIM(ulong oid, DbContactRepositoryItem parentItem, ContactIM item)
			: this(oid, parentItem, item.DisplayName, item.IMType, item.Uin, item.Uri, item.SpecificUin, item.BoundAccountId, item.Status,
				item.Purpose, item.Description, item.Avatar, item.AvatarHash, item.AvatarRetrieved, item.Group)
		{
		}

		public DbContactIM(ulong oid, DbContactRepositoryItem parentItem, string displayName, IMType iMType, string uin, string uri, string specificUin,
			string boundAccountId, OnlineStatus status, string purpose, string description, Image avatar, string avatarHash, bool avatarRetrieved, string group)
			: base(oid, displayName, iMType, uin, uri, specificUin, boundAccountId, status, purpose, description, (Image) null, avatarHash, avatarRetrieved, group)
		{
			this.parentItem = parentItem;
			if (avatar != null)
				avatarCache = new WeakReference(avatar);
		}

		#region Public Properties

		public override Image Avatar
		{
			get
			{
                // The field is read once into a local, and the recovered Image is held in a local
                // strong reference, so it cannot be collected between the check and the return.
                WeakReference avatarCache = this.avatarCache;
				Image avatar = null;
				if (avatarCache == null || (avatar = (avatarCache.Target) as Image) == null)
				{
                    // The cache missed and there is no store to reload from, so there is no
                    // avatar.
                    if (this.parentItem.store == null)
						return null;

                    byte[] data = this.parentItem.store.LoadProperty(this.parentItem.Oid, "avatarIM", Oid.ToString());
					if (data != null)
					{
						// A decode failure is swallowed: the getter returns null and leaves the
						// cache as it was, so the next read tries the store again.
						try
						{
							avatar = Image.FromStream(new ScatteredMemoryStream(data));
							this.avatarCache = new WeakReference(avatar);
						}
						catch
						{
						}
					}
				}

				return avatar;
			}
			set
			{
				// With no store, only the weak cache changes, so the image lasts only as long as
				// something else references it.
				if (this.parentItem.store != null)
				{
                    if (value == null)
                    {
                        this.parentItem.store.RemoveProperty(this.parentItem.Oid, "avatarIM", Oid.ToString());
                    }
                    else
                    {
                        // The encoded image buffer is what the getter later decodes with
                        // Image.FromStream.
                        ScatteredMemoryStream data = value.GetStreamFromImage();
                        this.parentItem.store.StoreProperty(this.parentItem.Oid, "avatarIM", Oid.ToString(), data.GetBuffer());
                    }
				}

			    if (value != null)
                    avatarCache = new WeakReference(value);
			    else
                    avatarCache = null;
			}
		}

		#endregion

		protected WeakReference avatarCache;
	}
}
