/*
 * Holds the parts of a person's name (prefix, first, middle, last and suffix) along with a display
 * name, nickname, initials and salutation, none of which may be null. CreateDisplayName rebuilds
 * the display name from the five parts. TryParse splits free text into those parts and keeps the
 * whole text as the display name.
 */
using System;

namespace RenriVel.Contact
{
	public sealed class ContactName : IContactName
	{
		string firstName;
		string middleName;
		string lastName;
		string prefix;
		string suffix;
		string displayName;
		string nickName;
		string initials;
		string salutation;

		/// <summary>
		/// Starts every part as an empty string, so the non-null rule holds before any setter runs.
		/// </summary>
		public ContactName()
		{
			this.prefix = string.Empty;
			this.firstName = string.Empty;
			this.middleName = string.Empty;
			this.lastName = string.Empty;
			this.suffix = string.Empty;
			this.displayName = string.Empty;
			this.nickName = string.Empty;
			this.initials = string.Empty;
			this.salutation = string.Empty;
		}

		public ContactName(string prefix, string firstName, string middleName,
			string lastName, string suffix, string displayName, string nickName,
			string initials, string salutation)
		{
			if (prefix == null) {
				throw new ArgumentNullException("prefix");
			}
			if (firstName == null) {
				throw new ArgumentNullException("firstName");
			}
			if (middleName == null) {
				throw new ArgumentNullException("middleName");
			}
			if (lastName == null) {
				throw new ArgumentNullException("lastName");
			}
			if (suffix == null) {
				throw new ArgumentNullException("suffix");
			}
			if (displayName == null) {
				throw new ArgumentNullException("displayName");
			}
			if (nickName == null) {
				throw new ArgumentNullException("nickName");
			}
			if (initials == null) {
				throw new ArgumentNullException("initials");
			}
			if (salutation == null) {
				throw new ArgumentNullException("salutation");
			}
			this.prefix = prefix;
			this.firstName = firstName;
			this.middleName = middleName;
			this.lastName = lastName;
			this.suffix = suffix;
			this.displayName = displayName;
			this.nickName = nickName;
			this.initials = initials;
			this.salutation = salutation;
		}

		public ContactName(IContactName item)
			: this(item.Prefix, item.FirstName, item.MiddleName,
				item.LastName, item.Suffix, item.DisplayName,
				item.NickName, item.Initials, item.Salutation)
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

		public string FirstName {
			get { return firstName; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				firstName = value;
			}
		}

		public string MiddleName {
			get { return middleName; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				middleName = value;
			}
		}

		public string LastName {
			get { return lastName; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				lastName = value;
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

		public string DisplayName {
			get { return displayName; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				displayName = value;
			}
		}

		public string NickName {
			get { return nickName; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				nickName = value;
			}
		}

		public string Initials {
			get { return initials; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				initials = value;
			}
		}

		public string Salutation {
			get { return salutation; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				salutation = value;
			}
		}

		/// <summary>
		/// Joins the non-empty parts with single spaces and trims the trailing one, so Prefix "Dr."
		/// with LastName "Lee" gives "Dr. Lee", and all-empty parts give an empty string.
		/// </summary>
		public void CreateDisplayName()
		{
			DisplayName =
				((string.IsNullOrEmpty(Prefix) ? "" : Prefix + " ") +
				 (string.IsNullOrEmpty(FirstName) ? "" : FirstName + " ") +
				 (string.IsNullOrEmpty(MiddleName) ? "" : MiddleName + " ") +
				 (string.IsNullOrEmpty(LastName) ? "" : LastName + " ") +
				 (string.IsNullOrEmpty(Suffix) ? "" : Suffix + " ")).Trim();
		}

		public static bool TryParse(string text, out ContactName name)
		{
			// Splits on spaces and tabs and drops empty pieces, so a run of whitespace counts as
			// one separator.
			string[] tokens = text.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string pre = string.Empty, suf = string.Empty;
			string f = string.Empty, m = string.Empty, l;
			int begin = 0;
			// Leading tokens that end in a period form the prefix; begin stops at the first token
			// that does not.
			while(begin < tokens.Length &&
				tokens[begin].EndsWith(".", StringComparison.OrdinalIgnoreCase)) {
				begin++;
			}
			if(begin >= 0) {
				pre = string.Join(" ", tokens, 0, begin);
			}
			int end = tokens.Length - 1;
			// Scans back from the end the same way for suffix tokens.
			while(end >= 0 &&
				tokens[end].EndsWith(".", StringComparison.OrdinalIgnoreCase)) {
				end--;
			}
			if(end < tokens.Length - 1) {
				suf = string.Join(" ", tokens, end + 1, tokens.Length - end - 1);
			}
			// len counts the tokens between prefix and suffix. It is zero for empty text and
			// negative when every token ends in a period, and in both cases parsing fails.
			int len = end + 1 - begin;
			if(len <= 0) {
				name = null;
				return false;
			}
			// A single remaining token becomes the last name alone, and first and middle stay
			// empty.
			if(len == 1) {
				l = tokens[begin];
			} else {
				// The first token becomes the first name, a third token adds a middle name, and
				// the rest joins into the last name: "Dr. John Paul van Dyke Jr." gives prefix
				// Dr., first John, middle Paul, last van Dyke and suffix Jr.
				f = tokens[begin++];
				if(len > 2) {
					m = tokens[begin++];
				}
				l = string.Join(" ", tokens, begin, end + 1 - begin);
			}
			// The original text, not a rebuilt string, becomes the display name, while nickname,
			// initials and salutation start empty.
			name = new ContactName(pre, f, m, l, suf, text,
				string.Empty, string.Empty, string.Empty);
			return true;
		}
	}
}
