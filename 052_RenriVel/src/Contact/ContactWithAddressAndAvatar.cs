/*
 * Extends the contact-and-address pairing with the contact's avatar hash, read once at
 * construction. Equality first compares the two hashes when both are non-empty. Otherwise it falls
 * back to the base contact-and-email comparison plus an ordinal comparison of the hashes. The hash
 * code follows the same split, so equal objects hash alike.
 */
using System;
using RenriVel.Mail;

namespace RenriVel.Contact
{
	public class ContactWithAddressAndAvatar : ContactWithMailAddress<IContact>, IEquatable<ContactWithAddressAndAvatar>
	{
		private readonly string avatarHash;

		public ContactWithAddressAndAvatar(string address, IContact contact)
			: base(address, contact)
		{
			// A null contact leaves the hash null.
			avatarHash = contact?.AvatarHash;
		}

		public ContactWithAddressAndAvatar(MailAddress address, IContact contact)
			: base(address, contact)
		{
			avatarHash = contact?.AvatarHash;
		}

		public ContactWithAddressAndAvatar(IContact contact)
			: base(contact)
		{
			avatarHash = contact.AvatarHash;
		}

		public override bool Equals(ContactWithMailAddress<IContact> other)
		{
			// A base-typed argument that is not this subclass is never equal, even when its
			// contact and email match.
			if (other is not ContactWithAddressAndAvatar other2)
			{
				return false;
			}
			return Equals(other2);
		}

		public bool Equals(ContactWithAddressAndAvatar other)
		{
			if (other is null)
			{
				return false;
			}
			if (GetType() != other.GetType())
			{
				return false;
			}
			string text = avatarHash;
			string text2 = other.avatarHash;
			// Example: hashes "a" and "a" are equal whatever the contacts or emails. A null hash
			// against "" passes this test, then fails the final ordinal comparison.
			if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(text2))
			{
				return string.Equals(text, text2, StringComparison.Ordinal);
			}
			if (!EqualsContactAndEmail(other))
			{
				return false;
			}
			return string.Equals(text, other.avatarHash, StringComparison.Ordinal);
		}

		public override bool Equals(object obj)
		{
			if (obj is not ContactWithAddressAndAvatar other)
			{
				return false;
			}
			return Equals(other);
		}

		public override int GetHashCode()
		{
			string text = avatarHash;
			// When the hash is non-empty, the code depends on the hash alone, matching the
			// shortcut in Equals.
			if (text == null || string.IsNullOrEmpty(text))
			{
				return HashCode.Combine(GetContactAndEmailHashCode(), avatarHash);
			}
			return StringComparer.Ordinal.GetHashCode(text);
		}
	}
}
