/*
 * Names whose mail history is shown: a single address, a contact with its addresses and IM
 * accounts, or a marker for everyone. Instances come from the static NewBy methods, which return
 * null for a null argument, or NewForAll. Readers use Name for display, GetAvatar for a picture
 * and ContainsAnyOfEmailAddresses for matching.
 */
using RenriVel.Avatar;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Application.Contact;
using RenriVel.UI.Contacts;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenriVel.UI.History
{
	public class HistoryOwner
	{
		private readonly IContact contact;
		private readonly List<MailAddress> emailAddresses = new List<MailAddress>();
		private readonly List<string> skypeNames = new List<string>();
		private readonly List<ContactIM> imAccounts = new List<ContactIM>();
		private bool forAll = false;

		public HistoryOwner()
		{
		}

		/// <summary>
		/// Copies the lists so edits to the copy leave the original unchanged; the contact itself
		/// is shared.
		/// </summary>
		private HistoryOwner(HistoryOwner owner)
		{
			this.contact = owner.contact;
			this.emailAddresses = new List<MailAddress>(owner.EmailAddresses);
			this.skypeNames = new List<string>(owner.SkypeNames);
			this.imAccounts = new List<ContactIM>(owner.IMAccounts);
			this.forAll = owner.ForAll;
		}

		private HistoryOwner(MailAddress email)
		{
			emailAddresses.Add(email);
		}

		/// <summary>
		/// A distribution list contributes its members' addresses, and members whose address fails
		/// to parse are skipped; other contacts contribute their own addresses. Skype names are
		/// kept apart from other IM accounts.
		/// </summary>
		private HistoryOwner(IContact contact)
		{
			this.contact = contact;

			if (contact.Type == ContactType.DistributionList && contact is ContactItem item)
			{
				var members = CommonOperations.GetDistributionMembers(item);

				foreach (var member in members)
					if (MailAddress.TryCreate(member.Email, out var parsed))
						emailAddresses.Add(parsed);
			}
			else
			{
				foreach (var email in contact.Emails)
					emailAddresses.Add(email.Email);
			}

			foreach (var im in contact.InstantMessengers)
			{
				if (im.IMType == IMType.Skype)
					skypeNames.Add(im.Uin);
				else
					imAccounts.Add(im);
			}
		}

		public static HistoryOwner? NewByEmail(MailAddress mailAddress)
		{
			if (mailAddress == null)
				return null;

			return new HistoryOwner(mailAddress);
		}

		public static HistoryOwner? NewByContact(IContact contact)
		{
			if (contact == null)
				return null;

			return new HistoryOwner(contact);
		}

		public static HistoryOwner? NewByOwner(HistoryOwner owner)
		{
			if (owner == null)
				return null;

			return new HistoryOwner(owner);
		}

		public static HistoryOwner NewForAll()
		{
			return new HistoryOwner() { forAll = true };
		}

		public IContact Contact { get => contact; init => contact = value; }
		/// <summary>
		/// The address and Skype init setters copy the given sequence, while IMAccounts keeps the
		/// passed list itself.
		/// </summary>
		public IList<MailAddress> EmailAddresses { get => emailAddresses; init => emailAddresses = new List<MailAddress>(value); }
		public IList<string> SkypeNames { get => skypeNames; init => skypeNames = new List<string>(value); }
		public List<ContactIM> IMAccounts { get => imAccounts; init => imAccounts = value; }

		/// <summary>
		/// A contact's display name wins. Otherwise the first address's name is used, or its bare
		/// address when that name is empty, and null if there is nothing.
		/// </summary>
		public string? Name
		{
			get
			{
				if (Contact is not null)
					return Contact.Name.DisplayName;

				if (EmailAddresses.Count > 0)
				{
					if (!EmailAddresses[0].Name.IsNullOrEmpty())
						return EmailAddresses[0].Name;
					else
						return EmailAddresses[0].Address;
				}

				return null;
			}
		}

		public bool ForAll { get => forAll; init => forAll = value; }

		/// <summary>
		/// Falls back to the first email address when looking up the avatar; the source image is
		/// disposed after the round copy is made.
		/// </summary>
		internal Image GetAvatar(DesktopAvatarManager avatarManager, Size scaledSize)
		{
			using var avatar = AvatarHelper.GetAvatarWithFallback(
				this.contact,
				this.emailAddresses.FirstOrDefault()?.Address,
				avatarManager,
				this.emailAddresses.FirstOrDefault()?.Name);
			return avatar.GetRoundImage(scaledSize);
		}

		public bool ContainsAnyOfEmailAddresses(IReadOnlyCollection<string> emails)
		{
			// Addresses are matched without letter case.
			return this.emailAddresses.Any(x => emails.Contains(x.Address, StringComparer.OrdinalIgnoreCase));
		}
	}
}
