/*
 * Holds one telephone entry of a contact: a prefix, the number itself and a suffix, plus a purpose
 * tag, a description and a primary flag. Each string passes a null check in the constructor and in
 * its setter, so all five stay non-null. The copy constructor reuses those checks for an
 * IContactTelephone.
 */
using System;

namespace RenriVel.Contact
{
	public sealed class ContactTelephone : IContactTelephone
	{
		string prefix;
		string telephone;
		string suffix;
		string purpose;
		string description;
		bool isPrimary;

		public ContactTelephone(string prefix, string telephone,
			string suffix, string purpose, string description,
			bool isPrimary)
		{
			if (prefix == null) {
				throw new ArgumentNullException("prefix");
			}
			if (telephone == null) {
				throw new ArgumentNullException("telephone");
			}
			if (suffix == null) {
				throw new ArgumentNullException("suffix");
			}
			if (purpose == null) {
				throw new ArgumentNullException("purpose");
			}
			if (description == null) {
				throw new ArgumentNullException("description");
			}
			this.prefix = prefix;
			this.telephone = telephone;
			this.suffix = suffix;
			this.purpose = purpose;
			this.description = description;
			this.isPrimary = isPrimary;
		}

		public ContactTelephone(IContactTelephone item)
			: this(item.Prefix, item.Telephone, item.Suffix,
				item.Purpose, item.Description, item.IsPrimary)
		{
		}

		public string Prefix {
			get { return prefix; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				prefix = value;
			}
		}

		public string Telephone {
			get { return telephone; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				telephone = value;
			}
		}

		public string Suffix {
			get { return suffix; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				suffix = value;
			}
		}

		public string Purpose {
			get { return purpose; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				purpose = value;
			}
		}

		public string Description {
			get { return description; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				description = value;
			}
		}

		public bool IsPrimary {
			get { return isPrimary; }
			set { isPrimary = value; }
		}

		/// <summary>
		/// Returns true only when the number, prefix and suffix are all empty. Purpose, description
		/// and the primary flag are ignored, so an entry with just a purpose still counts as empty.
		/// Because the strings are never null, these checks reduce to empty-string tests.
		/// </summary>
		public bool IsEmpty()
		{
			return string.IsNullOrEmpty(Telephone) &&
				string.IsNullOrEmpty(Prefix) && string.IsNullOrEmpty(Suffix);
		}
	}
}
