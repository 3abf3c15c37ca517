/*
 * Holds one immutable telephone entry of a contact: prefix, number, suffix, purpose, description
 * and a preference from 1 to 100. The constructors reject null strings and out-of-range
 * preferences, and the five-argument one uses preference 100. WithPurpose and WithPreference
 * return the same instance when the value is unchanged. Otherwise they build a new one through the
 * checking constructor, so every instance keeps these rules.
 */
using System;

namespace RenriVel.Contact
{
	public sealed class ContactTelephone
	{
		private readonly string prefix;

		private readonly string telephone;

		private readonly string suffix;

		private readonly string purpose;

		private readonly string description;

		private readonly int preference;

		public string Prefix
		{
			get
			{
				return prefix;
			}
		}

		public string Telephone
		{
			get
			{
				return telephone;
			}
		}

		public string Suffix
		{
			get
			{
				return suffix;
			}
		}

		public string Purpose
		{
			get
			{
				return purpose;
			}
		}

		public string Description
		{
			get
			{
				return description;
			}
		}

		public int Preference
		{
			get
			{
				return preference;
			}
		}

		/// <exception cref="T:System.ArgumentNullException"><paramref name="prefix" /> or <paramref name="telephone" /> or <paramref name="suffix" /> or <paramref name="purpose" /> or <paramref name="description" /> is <see langword="null" />.</exception>
		public ContactTelephone(string prefix, string telephone, string suffix, string purpose, string description)
			: this(prefix, telephone, suffix, purpose, description, 100)
		{
		}

		/// <exception cref="T:System.ArgumentNullException"><paramref name="prefix" /> or <paramref name="telephone" /> or <paramref name="suffix" /> or <paramref name="purpose" /> or <paramref name="description" /> is <see langword="null" />.</exception>
		/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="preference" /> is less than 1 or greater than 100.</exception>
		public ContactTelephone(string prefix, string telephone, string suffix, string purpose, string description, int preference)
		{
			// Each string is checked in this order, so the first null one names the exception;
			// empty strings pass.
			if (prefix == null)
			{
				throw new ArgumentNullException("prefix");
			}
			if (telephone == null)
			{
				throw new ArgumentNullException("telephone");
			}
			if (suffix == null)
			{
				throw new ArgumentNullException("suffix");
			}
			if (purpose == null)
			{
				throw new ArgumentNullException("purpose");
			}
			if (description == null)
			{
				throw new ArgumentNullException("description");
			}
			// Both ends are inclusive: 1 and 100 pass, while 0 or 101 throw.
			if (preference < 1 || preference > 100)
			{
				throw new ArgumentOutOfRangeException("preference");
			}
			this.prefix = prefix;
			this.telephone = telephone;
			this.suffix = suffix;
			this.purpose = purpose;
			this.description = description;
			this.preference = preference;
		}

		/// <exception cref="T:System.ArgumentNullException"><paramref name="purpose" /> is <see langword="null" />.</exception>
		public ContactTelephone WithPurpose(string purpose)
		{
			// A null purpose never equals the stored non-null one, so it reaches the constructor
			// and throws ArgumentNullException.
			if (purpose == Purpose)
			{
				return this;
			}
			return new ContactTelephone(Prefix, Telephone, Suffix, purpose, Description, Preference);
		}

		/// <exception cref="T:System.ArgumentOutOfRangeException"><paramref name="preference" /> is less than 1 or greater than 100.</exception>
		public ContactTelephone WithPreference(int preference)
		{
			if (preference == Preference)
			{
				return this;
			}
			return new ContactTelephone(Prefix, Telephone, Suffix, Purpose, Description, preference);
		}

		public override bool Equals(object obj)
		{
			if ((object)this == obj)
			{
				return true;
			}
			if (obj is not ContactTelephone contactTelephone)
			{
				return false;
			}
			// All six values must match, and the strings compare ordinally and case-sensitively.
			if (Prefix == contactTelephone.Prefix && Telephone == contactTelephone.Telephone && Suffix == contactTelephone.Suffix && Purpose == contactTelephone.Purpose && Description == contactTelephone.Description)
			{
				return Preference == contactTelephone.Preference;
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Hashing only the number stays consistent with Equals, since equal entries have equal
			// numbers; entries that differ in other fields simply share a hash.
			return Telephone.GetHashCode();
		}

		public bool IsEmpty()
		{
			// Only number, prefix and suffix count; purpose, description and preference are
			// ignored.
			if (string.IsNullOrEmpty(Telephone) && string.IsNullOrEmpty(Prefix))
			{
				return string.IsNullOrEmpty(Suffix);
			}
			return false;
		}

		public override string ToString()
		{
			// Example: empty prefix, "555" and suffix "x1" give " 555 x1", which trims to "555
			// x1"; all three empty give "".
			return $"{Prefix} {Telephone} {Suffix}".Replace("  ", " ").Trim();
		}
	}
}
