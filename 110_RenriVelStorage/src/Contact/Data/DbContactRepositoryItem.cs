/*
 * Implements a database-backed contact item whose avatar image and vCard are not kept with the
 * other fields but are read on demand from the owning repository. Reads use LoadProperty keyed by
 * the item's Oid and a property name. Loaded or assigned values are held only through weak
 * references, so the garbage collector may drop them and a later read goes back to the store.
 * Avatar writes go straight to the store, while Card can be written only while no card is cached.
 */
using System;
using System.IO;
using System.Text;
using RenriVel.Contact;
using RenriVel.VObject;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Storage.Contact.Data
{
	internal class DbContactRepositoryItem : ContactRepositoryItem
	{
		private readonly DbContactRepository store;
		/// <summary>
		/// Three states: null means not yet known, false means known to be absent so the getter
		/// skips the store, and true means present.
		/// </summary>
		private bool? hasAvatar;
		protected WeakReference avatarCache;
		protected WeakReference cardCache;

		/// <summary>
		/// Passes null as avatar and card to the base, so both come from the store on first read;
		/// hasAvatar stays null, so the first Avatar read queries the store.
		/// </summary>
		public DbContactRepositoryItem(ulong oid, DbContactRepository store, ItemFlags flags,
			ContactType type, Gender gender, DateTime birthday, ContactName name,
			string fileAs, string listSubscribe, string listUnsubscribe, string listHelp,
			ImmutableValueCollection<ContactEmail> emails, ImmutableValueCollection<ContactHomepage> homePages,
			ImmutableValueCollection<ContactTelephone> telephones, ImmutableValueCollection<ContactAddress> addresses,
			ImmutableValueCollection<ContactIM> instantMessengers, ImmutableValueCollection<ContactKey> keys,
			string comment, string description, string organization, string title,
			ImmutableValueCollection<string> languageList, string avatarHash, string componentUid,
			string assistantsName, string assistantsPhone, string managersName, string managersPhone,
			string referredBy, string spouse, string children, DateTime anniversary, string hobbies, string department,
			DateTime created, DateTime updated, string profession, string office, string bankAccount,
			string userPreferenceMessage, string userPreferenceCall, string userPreferenceVideo, string userPreferenceMail,
			ulong folderId, UniqueId uniqueId, VersionId versionId, ulong synchronizationFlags, ulong oldFolderId,
			ContactClass privacyClass, ImmutableValueSet<string> categoryNames, DateTime lastSend, int sendCount)
			: base(oid, flags, type, gender, birthday, name,
				fileAs, listSubscribe, listUnsubscribe, listHelp,
				emails, homePages, telephones, addresses, instantMessengers, keys,
				comment, description, organization, title,
				languageList, null, avatarHash, componentUid,
				null, assistantsName, assistantsPhone, managersName, managersPhone,
				referredBy, spouse, children, anniversary, hobbies, department,
				created, updated, profession, office, bankAccount,
				userPreferenceMessage, userPreferenceCall, userPreferenceVideo, userPreferenceMail,
				folderId, uniqueId, versionId, synchronizationFlags, oldFolderId,
				privacyClass, categoryNames, lastSend, sendCount)
		{
			this.store = store;
		}

		/// <summary>
		/// Copies the source item's fields and seeds both caches from its Avatar and Card, so a
		/// later read may avoid the store while the values are still alive.
		/// </summary>
		public DbContactRepositoryItem(ulong oid, DbContactRepository store, IContactRepositoryItem item,
			ImmutableValueCollection<ContactEmail> emails, ImmutableValueCollection<ContactHomepage> homePages,
			ImmutableValueCollection<ContactTelephone> telephones, ImmutableValueCollection<ContactAddress> addresses,
			ImmutableValueCollection<ContactIM> instantMessengers, ImmutableValueCollection<ContactKey> keys,
			ImmutableValueCollection<string> languageList, ImmutableValueSet<string> categoryNames)
			: base(oid, item.Flags,
				item.Type, item.Gender, item.Birthday, item.Name, item.FileAs, item.ListSubscribe, item.ListUnsubscribe, item.ListHelp,
				emails, homePages, telephones, addresses, instantMessengers, keys,
				item.Comment, item.Description, item.Organization, item.Title,
				languageList, null, item.AvatarHash, item.ComponentUid,
				null, item.AssistantsName, item.AssistantsPhone, item.ManagersName, item.ManagersPhone,
				item.ReferredBy, item.Spouse, item.Children, item.Anniversary, item.Hobbies, item.Department,
				item.Created, item.Updated, item.Profession, item.Office, item.BankAccount,
				item.UserPreferenceMessage, item.UserPreferenceCall, item.UserPreferenceVideo, item.UserPreferenceMail,
				item.FolderId, item.UniqueId, item.VersionId, item.SynchronizationFlags, item.OldFolderId,
				item.Class, categoryNames, item.LastSend, item.SendCount)
		{
			this.store = store;

			byte[] avatar = item.Avatar;
			if (avatar != null)
			{
				avatarCache = new WeakReference(avatar);
			}

			Card card = item.Card;
			if (card != null)
			{
				cardCache = new WeakReference(card);
			}

			// Records presence from the source item alone; nothing is written to the store here.
			hasAvatar = (avatar != null);
		}

		public override byte[] Avatar
		{
			get
			{
				if (hasAvatar.HasValue && (hasAvatar.Value == false))
				{
					return null;
				}

				byte[] avatar = null;

				WeakReference cache = avatarCache;
				// A miss is either no cache at all or a target that has already been collected;
				// the assignment inside the condition captures a live target.
				if ((cache == null) || ((avatar = (cache.Target as byte[])) == null))
				{
					byte[] bytes = store.LoadProperty(Oid, "avatar", "");
					if (bytes != null)
					{
						try
						{
							// Any failure while copying the bytes is swallowed, so the getter
							// returns null even though hasAvatar becomes true.
							avatar = new ScatteredMemoryStream(bytes).ToArray();
							avatarCache = new WeakReference(avatar);
						}
						catch { }
					}

					// Remembers whether the store had an avatar, so a missing one is not looked up
					// again.
					hasAvatar = (bytes != null);
				}

				return avatar;
			}
			set
			{
				if (value == null)
				{
					store.RemoveProperty(Oid, "avatar", "");
				}
				else
				{
					store.StoreProperty(Oid, "avatar", "", value);
				}

				// Updates the cache and flag to match the store, so the next read needs no store
				// access.
				if (value != null)
				{
					avatarCache = new WeakReference(value);
				}
				else
				{
					avatarCache = null;
				}
				hasAvatar = (value != null);
			}
		}

		public override Card Card
		{
			get
			{
				Card card = null;

				if ((cardCache == null) || (((card = (cardCache.Target as Card))) == null))
				{
					// Without a store, returns an empty card and caches nothing.
					if (store == null)
					{
						return new Card();
					}

					byte[] bytes = store.LoadProperty(Oid, "card", "");
					if (bytes != null)
					{
						try
						{
							// Only a FormatException is caught; the code then falls through to an
							// empty card, and any other exception propagates.
							card = new Card(new StreamReader(new ScatteredMemoryStream(bytes)));
							if (card != null)
							{
								cardCache = new WeakReference(card);
							}
						}
						catch (FormatException) { }
					}
				}

				// Never returns null; an absent or unparsable card yields a new empty Card.
				return (card ?? new Card());
			}
			set
			{
				// Any earlier cache blocks the write, even one whose target was collected. Because
				// a successful Card read also fills cardCache, setting Card after reading it
				// throws InvalidOperationException. The card is stored as its composed text in
				// UTF-8.
				if (cardCache == null)
				{
					cardCache = new WeakReference(value);

					if (store != null)
					{
						store.StoreProperty(Oid, "card", "", Encoding.UTF8.GetBytes(value.Compose()));
					}
				}
				else
				{
					throw new InvalidOperationException();
				}
			}
		}
	}
}
