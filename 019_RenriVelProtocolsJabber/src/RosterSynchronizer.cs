/*
 * Keeps a Jabber account's server roster and local contact items in step. Synchronize downloads
 * the roster as contacts, Delete removes contacts from the server roster, and Upload adds them
 * when the account supports roster export. Synchronize hands the roster to the synchronize context
 * with a JID-based id, a hash-based version and two callbacks: RosterToContact builds new contacts
 * and UpdateItem refreshes existing ones. Delete, Synchronize and Upload do nothing while the
 * account is disconnected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using RenriVel.Contact;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Application.Contact;
using RenriVel.Commands;
using Sharp.Xmpp.Im;

namespace RenriVel.Protocols.Jabber
{
	/// <summary>
	/// Implements the Jabber (XMPP) roster item synchronizer, synchronizing <see cref="ContactItem" />.
	/// </summary>
	class RosterSynchronizer : ItemSynchronizer<ContactItem, RenriVel.Storage.Contact.Data.IContactRepositoryItem>
	{
		#region Properties

		/// <summary>
		/// Casts the base class's account to JabberAccount, which is the type the constructor
		/// accepts.
		/// </summary>
		private JabberAccount JabberAccount => (JabberAccount) account;

		#endregion
		
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RosterSynchronizer" /> class.
		/// </summary>
		public RosterSynchronizer(JabberAccount jabberAccount) : base(jabberAccount) { }

		#endregion
		
		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat,
														params object[] errorParams)
		{
			// Only the action is wrapped; the roster command is built from it alone.
			return new GenericRosterCommand(action);
		}

		protected override void Delete(IItemDeleteContext<ContactItem> deleteContext,  Storage.Application.Folder folder,
									   IEnumerable<ContactItem> items,
									   CancellationToken cancellationToken)
		{
			if (!JabberAccount.IsConnected())
				return;

			foreach (ContactItem contactItem in items)
			{
				// The contact's presence subscription is refused before its roster entry is
				// removed, and the item is committed only after both calls.
				var uin = contactItem.PrimaryIM?.Uin;
				JabberAccount.JabberClient.Im.RefuseSubscriptionRequest(uin);
				JabberAccount.JabberClient.RemoveContact(uin);
				deleteContext.Commit(contactItem);
			}
		}

		protected override bool ShouldSynchronize(Storage.Application.Folder folder, SynchronizationPriority priority, bool fast)
		{
			// The roster is read whenever it is asked for (at sign-in, on a roster push or an approved subscription,
			// all at background priority), without the background time limit; the fast flag is ignored.
			return true;
		}

		protected override void Synchronize(IItemSynchronizeContext<ContactItem> synchronizeContext, Storage.Application.Folder folder,
											CancellationToken cancellationToken)
		{
			if (!JabberAccount.IsConnected())
				return;

			// Each roster item is keyed by its JID string, so the ids here match the ids that
			// RosterToContact gives new contacts.
			synchronizeContext.Synchronize(SynchronizationType.Full, JabberAccount.JabberClient.GetRoster(), r => (UniqueId)r.Jid.ToString(),
				CalculateVersionId, null, r => false, r => r.Select(ri => RosterToContact(ri)), UpdateItem);
		}

		private void UpdateItem(ContactItem contactItem, RosterItem rosterItem)
		{
			// A fresh contact is built from the roster item, and only its name, file-as and
			// primary IM are copied.
			var updated = RosterToContact(rosterItem);

			contactItem.BeginUpdate();

			contactItem.Name = updated.Name;
			contactItem.FileAs = updated.FileAs;

			var existingIM = contactItem.PrimaryIM;
			var updatedIM = updated.PrimaryIM;
			// The IM entry is replaced only when both exist and differ, and the new entry keeps
			// the existing visibility.
			if (existingIM != null && updatedIM != null && !Equals(existingIM, updatedIM))
			{
				contactItem.InstantMessengers.Remove(existingIM);
				contactItem.InstantMessengers.Add(updatedIM.WithVisibility(existingIM.Visibility));
			}

			// EndUpdate closes the edit that BeginUpdate opened, so the name and IM changes are
			// applied together.
			contactItem.EndUpdate();
		}

		private ContactItem RosterToContact(RosterItem rosterItem)
		{
			// When the roster has no name, the JID stands in for it. For example, Jid "a@b" with a
			// null Name gives display name "a@b" and an empty nickname.
			string displayName = rosterItem.Name ?? rosterItem.Jid.ToString();
			string uin = rosterItem.Jid;

			var name = new ContactName(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, displayName,
				rosterItem.Name ?? string.Empty, string.Empty);
			var contact = new ContactComposer(ContactType.Contact, Gender.Unknown, DateTime.MinValue, name,
				displayName, string.Empty, string.Empty, string.Empty, null, null, null,
				null, null, string.Empty, string.Empty, string.Empty, string.Empty, null, null,
				null, null, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, DateTime.MinValue, string.Empty, string.Empty,
				DateTime.MinValue, DateTime.MinValue, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty, ContactClass.None);

			// Only the first roster group becomes the IM group, and any later groups are dropped.
			var im = new ContactIM(displayName, IM.Utils.GuessIMType(uin), uin, string.Empty, uin, string.Empty,
				string.Empty, rosterItem.Groups.FirstOrDefault() ?? string.Empty, null, null, 0,
				IMContactType.Contact, ChatNotificationsType.ShowNewChatWindows, null, null, ChatVisibility.Show,
				ContactChatFlags.None, ChatChannelActionType.None);

			contact.InstantMessengers.Add(im);

			// This runs on every conversion, including during UpdateItem, so contacts without a
			// subscription are recorded as unauthorized each time they are synchronized.
			if (rosterItem.SubscriptionState == SubscriptionState.None)
				JabberAccount.StoreUnauthorizedStatus(rosterItem.Jid);

			return new ContactItem(contact, (UniqueId)rosterItem.Jid.ToString(), CalculateVersionId(rosterItem));
		}

		private static VersionId CalculateVersionId(RosterItem r)
		{
			// The version changes whenever the JID, name, first group or subscription state
			// changes. Changing the "#v2" suffix would give every item a new version.
			var source = $"{r.Jid}##{r.Name}##{r.Groups.FirstOrDefault() ?? string.Empty}##{r.SubscriptionState}#v2";
			byte[] bytes = SHA1.HashData(Encoding.UTF8.GetBytes(source));

			// The version is the 40-character hex form of the SHA-1 digest.
			return (VersionId) (Convert.ToHexString(bytes) ?? string.Empty);
		}

		protected override void Upload(IItemUploadContext<ContactItem> uploadContext, Storage.Application.Folder folder,
									   IEnumerable<ContactItem> items,
									   CancellationToken cancellationToken)
		{
			if (!JabberAccount.IsConnected())
				return;

			// Without roster export, items are committed without contacting the server, so they
			// are only marked done locally.
			bool rosterExport = (JabberAccount.Capabilities & Accounts.IMAccountCapabilities.RosterExport) != 0;

			foreach (ContactItem contactItem in items)
			{
				if (!rosterExport)
				{
					uploadContext.Commit(contactItem);
					continue;
				}

				if (contactItem.PrimaryIM == null)
				{
					// A contact needs a primary IM to supply the JID, so contacts without one are
					// reported as errors and skipped.
					uploadContext.Error(contactItem, "PrimaryIM null");
					continue;
				}

				var rosterItem = new RosterItem(contactItem.PrimaryIM.Uin, contactItem.Name.NickName, contactItem.PrimaryIMGroup);

				JabberAccount.JabberClient.Im.AddToRoster(rosterItem, cancellationToken);

				uploadContext.Commit(contactItem);
			}
		}
	}
}
