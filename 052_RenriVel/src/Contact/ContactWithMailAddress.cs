/*
 * Pairs a contact with an email string and, when built from a MailAddress, keeps that object too.
 * Equality requires the same runtime type, contacts equal by their own Equals, and email text
 * equal ignoring case; MailAddress plays no part. The protected helpers let subclasses reuse this
 * comparison and its matching hash.
 */
using System;
using System.Diagnostics;

namespace RenriVel.Contact
{
	[DebuggerDisplay("{Email} {Contact}")]
	public class ContactWithMailAddress<TContact> : IEquatable<ContactWithMailAddress<TContact>> where TContact : class, IContact
	{
		public RenriVel.Mail.MailAddress MailAddress { get; }

		public string Email { get; }

		public TContact Contact { get; }

		public ContactWithMailAddress(string address, TContact contact)
		{
			Email = address;
			Contact = contact;
		}

		public ContactWithMailAddress(RenriVel.Mail.MailAddress address, TContact contact)
			: this(address.Address, contact)
		{
			MailAddress = address;
		}

		/// <summary>
		/// Email and MailAddress stay null, and two such instances are equal when their contacts
		/// are.
		/// </summary>
		public ContactWithMailAddress(TContact contact)
		{
			Contact = contact;
		}

		public virtual bool Equals(ContactWithMailAddress<TContact> other)
		{
			if (other != null && GetType() == other.GetType())
			{
				return EqualsContactAndEmail(other);
			}
			return false;
		}

		public override bool Equals(object obj)
		{
			ContactWithMailAddress<TContact> other = obj as ContactWithMailAddress<TContact>;
			return Equals(other);
		}

		public override int GetHashCode()
		{
			return GetContactAndEmailHashCode();
		}

		protected bool EqualsContactAndEmail(ContactWithMailAddress<TContact> other)
		{
			// This resolves to the static object.Equals, so two null contacts count as equal.
			if (Equals(Contact, other.Contact))
			{
				return string.Equals(Email, other.Email, StringComparison.OrdinalIgnoreCase);
			}
			return false;
		}

		protected int GetContactAndEmailHashCode()
		{
			// The email hash ignores case, matching the case-insensitive comparison above.
			return HashCode.Combine(Email?.GetHashCode(StringComparison.OrdinalIgnoreCase), Contact);
		}
	}
}
