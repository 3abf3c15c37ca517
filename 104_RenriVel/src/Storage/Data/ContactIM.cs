/*
 * Holds one instant-messaging contact as a repository item: display name, protocol type,
 * identifiers, bound account, status, purpose, description, avatar data and group. Both copy
 * constructors feed into the field-by-field constructor. Each one passes the avatar through
 * CloneAvatar, so the new item gets its own Image instance and not a shared one. Copy builds a
 * detached item with oid 0 in the same way. The fields are protected, and the avatar and group
 * properties are virtual, so a subclass can replace how the avatar is read and stored.
 */
#region

using System.Drawing;
using RenriVel.Contact;
using RenriVel.IM;

#endregion

namespace RenriVel.Storage.Data
{
	public class ContactIM : RepositoryItem
	{
		#region Public Constructors

		/// <summary>
		/// Reads the source through its properties, so a subclass that overrides Avatar supplies
		/// the image that gets cloned.
		/// </summary>
		public ContactIM(ulong oid, ContactIM item)
			: this(oid, item.DisplayName, item.IMType, item.Uin, item.Uri, item.SpecificUin, item.BoundAccountId,
				item.Status, item.Purpose, item.Description, CloneAvatar(item.Avatar), item.AvatarHash, item.AvatarRetrieved, item.Group)
		{
		}

		/// <summary>
		/// An IContactIM holds the bound account as an object; it is reduced here to its
		/// configuration UID, or "" when no account is bound.
		/// </summary>
		public ContactIM(ulong oid, IContactIM item)
			: this(oid, item.DisplayName, item.IMType, item.Uin, item.Uri, item.SpecificUin, (item.BoundAccount == null ? "" : item.BoundAccount.Configuration.ConfigurationUID),
				item.Status, item.Purpose, item.Description, CloneAvatar(item.Avatar), item.AvatarHash, item.AvatarRetrieved, item.Group)
		{
		}

		public ContactIM(ulong oid, string displayName, IMType iMType, string uin, string uri, string specificUin, string boundAccountId,
			OnlineStatus status, string purpose, string description, Image avatar, string avatarHash, bool avatarRetrieved, string group)
			: base(oid)
		{
			this.displayName = displayName;
			this.iMType = iMType;
			this.uin = uin;
			this.uri = uri;
			this.specificUin = specificUin;
			this.boundAccountId = boundAccountId;
			this.status = status;
			this.purpose = purpose;
			this.description = description;
			this.avatar = avatar;
			this.avatarHash = avatarHash;
			this.avatarRetrieved = avatarRetrieved;
			this.group = group;
		}

		#endregion

		#region Private Static Methods

		/// <summary>
		/// A null image gives null. Otherwise the clone runs under a lock on the source image, so
		/// it is serialized with other code that locks the same instance.
		/// </summary>
		private static Image CloneAvatar(Image image)
		{
			if (image == null)
				return null;

            Image copy;
            lock (image)
				copy = (Image) image.Clone();

			return copy;
		}

		#endregion

		#region Public Properties

		public string DisplayName
		{
			get => displayName;
			set => displayName = value;
		}

		public IMType IMType
		{
			get => iMType;
			set => iMType = value;
		}

		public string Uin
		{
			get => uin;
			set => uin = value;
		}

		public string Uri
		{
			get => uri;
			set => uri = value;
		}

		public string SpecificUin
		{
			get => specificUin;
			set => specificUin = value;
		}

		public string BoundAccountId
		{
			get => boundAccountId;
			set => boundAccountId = value;
		}

		public OnlineStatus Status
		{
			get => status;
			set => status = value;
		}

		public string Purpose
		{
			get => purpose;
			set => purpose = value;
		}

		public string Description
		{
			get => description;
			set => description = value;
		}

		public virtual Image Avatar
		{
			get => avatar;
			set => avatar = value;
		}

		public virtual string AvatarHash
		{
			get => avatarHash;
			set => avatarHash = value;
		}

		public virtual bool AvatarRetrieved
		{
			get => avatarRetrieved;
			set => avatarRetrieved = value;
		}

		public virtual string Group
		{
			get => group;
			set => group = value;
		}

		#endregion

		/// <summary>
		/// Uses oid 0, so the copy is not tied to the stored original. The avatar is cloned from
		/// the avatar field, not from the virtual Avatar property.
		/// </summary>
		public override IRepositoryItem Copy()
		{
			return new ContactIM(0, DisplayName, IMType, Uin, Uri, SpecificUin, BoundAccountId,
				Status, Purpose, Description, CloneAvatar(avatar), AvatarHash, AvatarRetrieved, Group);
		}

        /// <summary>
        /// Protected so subclasses can read and assign the backing values directly.
        /// </summary>
        protected string displayName;
        protected IMType iMType;
        protected string uin;
        protected string uri;
        protected string specificUin;
        protected string boundAccountId;
        protected OnlineStatus status;
        protected string purpose;
        protected string description;
        protected Image avatar;
        protected string avatarHash;
        protected bool avatarRetrieved;
        protected string group;
    }
}
