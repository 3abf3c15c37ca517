/*
 * Holds one homepage entry of a contact as a URL, a purpose tag and a description, all plain
 * strings. The main constructor and each setter throw ArgumentNullException on null, so all three
 * stay non-null, though empty strings pass.
 */
using System;

namespace RenriVel.Contact
{
	public sealed class ContactHomepage : IContactHomepage
	{
		string url;
		string purpose;
		string description;

		public ContactHomepage(string url, string purpose, string description)
		{
			if (url == null) {
				throw new ArgumentNullException("url");
			}
			if (purpose == null) {
				throw new ArgumentNullException("purpose");
			}
			if (description == null) {
				throw new ArgumentNullException("description");
			}
			this.url = url;
			this.purpose = purpose;
			this.description = description;
		}

		/// <summary>
		/// Copies the three values from any IContactHomepage, running them through the same null
		/// checks.
		/// </summary>
		public ContactHomepage(IContactHomepage item)
			: this(item.Url, item.Purpose, item.Description)
		{
		}

		public string Url {
			get { return url; }
			set {
				if (value == null) {
					throw new ArgumentNullException("value");
				}
				url = value;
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
	}
}
