using System;
using System.Collections.Generic;

using RenriVel.Util;

namespace RenriVel.IM
{
	/// <summary>
	/// Manages local user presence status. This object provides a centralized storage
	/// for a user's online status information. Everyone who needs to access the status information
	/// for a more advanced user presence display (an instant messenger, for example) can access the
	/// <see cref="Stores.Documents.DocumentCollection.MyOnlineStatus">MyOnlineStatus property</see> of the main
	/// <see cref="Stores.Documents.DocumentCollection">document collection object</see>.
	/// </summary>
	/// <remarks>This class is similar to the <see cref="RenriVel.IM.Client.AccountStateEventArgs"/>
	/// class. However, this object stores and does not merely transfer information.</remarks>
	public class ExtendedOnlineStatus
	{
		/// <summary>List of user's <see cref="AccountResource">online resources</see>.</summary>
		/// <remarks>Available resources for own account are, for example, local client, mobile phone,
		/// webpage chat and others.</remarks>
		public readonly List<string> Resources;

		/// <summary>
		/// Creates a new instance of the ExtendedOnlineStatus class.
		/// </summary>
		/// <param name="status">Online or away, busy status code.</param>
		/// <param name="text">The status text.</param>
		public ExtendedOnlineStatus(OnlineStatus status, string text)
		{
			// Both constructors create the list before anything else, so Resources is never null.
			this.Resources = new List<string>();

			Status = status;
			Text = text;
		}

		/// <summary>
		/// Creates a new instance of the ExtendedOnlineStatus class.
		/// </summary>
		/// <param name="status">Online or away, busy status code.</param>
		/// <param name="text">The status text.</param>
		/// <param name="avatarHash">Hash of the user's avatar image.</param>
		public ExtendedOnlineStatus(OnlineStatus status, string text, string avatarHash)
		{
			this.Resources = new List<string>();

			Status = status;
			Text = text;
			AvatarHash = avatarHash;
		}

		/// <summary>
		/// Adds a user's <see cref="AccountResource">online resource</see>. Resources indicate the
		/// user's client software used for instant messaging - such as mobile phone, webpage chat, Miranda or Trillian.
		/// </summary>
		/// <param name="resource">Resource to add.</param>
		public void AddResource(string resource)
		{
			// The list holds no duplicates; an existing resource is left in place and not added
			// again.
			if (!Resources.Contains(resource))
			{
				Resources.Add(resource);
			}
		}

		/// <summary>
		/// Removes the resource from the user's <see cref="AccountResource">resource collection</see>.
		/// </summary>
		/// <param name="resource">Resource to remove.</param>
		public void RemoveResource(string resource)
		{
			// Removing a resource that is not present does nothing.
			if (Resources.Contains(resource))
			{
				Resources.Remove(resource);
			}
		}

		/// <summary>
		/// Gets or sets the current <see cref="RenriVel.IM.OnlineStatus">online status</see>.
		/// </summary>
		/// <value>Online status.</value>
		public OnlineStatus Status
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the status text.
		/// </summary>
		/// <value>Status text.</value>
		public string Text
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the hash code of the avatar picture.
		/// </summary>
		/// <value>SHA-1 hash.</value>
		public string AvatarHash
		{
			get;
			set;
		}
	}
}
