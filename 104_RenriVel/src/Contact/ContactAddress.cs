/*
 * Holds one postal address of a contact as nine strings and a primary flag, and can build one from
 * free text through ContactAddressParser. The constructor and setters keep every string non-null,
 * so the checks in IsEmpty and ToString only need to tell empty parts from filled ones. TryParse
 * always produces an instance: the parsed fields when the parser succeeds, otherwise the whole
 * text as the street.
 */
using System;
using System.Text;

namespace RenriVel.Contact
{
	/// <summary>
	/// Contains address info.
	/// </summary>
	public sealed class ContactAddress : IContactAddress
	{
		/// <summary>
		/// Every string field starts non-null and stays non-null, because the constructor and each
		/// setter throw ArgumentNullException on null; empty strings are accepted and mean the part
		/// is absent.
		/// </summary>
		private string mailingName;
		private string street;
		private string city;
		private string county;
		private string country;
		private string zip;
		private string purpose;
		private string description;
		private string geo;
		private bool isPrimary;

		/// <summary>
		/// Static method "factory" for getting an instance of the ContactAddress class.
		/// </summary>
		/// <param name="text">Text that need to convert to the contact address.</param>
		/// <param name="address">Result value is a contact address.</param>
		/// <returns>Conversion success.</returns>
		public static bool TryParse(string text, out ContactAddress address)
		{
			// The parser receives the text through UpdateData and then returns the address. A
			// FormatException from either call is caught, any other exception reaches the caller,
			// and the method returns true on both paths.
			ContactAddressParser parser = new ContactAddressParser();
			try
			{
				parser.UpdateData(text);
				address = parser.GetAddress();
			}
			catch (FormatException)
			{
				// The unparsed text is kept whole as Street, with every other part empty and
				// IsPrimary false. Input such as "somewhere near the station" therefore still
				// comes back from ToString as a single line.
				address = new ContactAddress(string.Empty, text, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, false);
			}
			return true;
		}

		/// <summary>
		/// Arguments are checked in declaration order, so the exception names the first null one;
		/// isPrimary needs no check.
		/// </summary>
		public ContactAddress(string mailingName, string street, string city, string county, string country, string zip, string purpose, string description, string geo, bool isPrimary)
		{
			if (mailingName == null)
				throw new ArgumentNullException("mailingName");
			this.mailingName = mailingName;

			if (street == null)
				throw new ArgumentNullException("street");
			this.street = street;

			if (city == null)
				throw new ArgumentNullException("city");
			this.city = city;

			if (county == null)
				throw new ArgumentNullException("county");
			this.county = county;

			if (country == null)
				throw new ArgumentNullException("country");
			this.country = country;

			if (zip == null)
				throw new ArgumentNullException("zip");
			this.zip = zip;

			if (purpose == null)
				throw new ArgumentNullException("purpose");
			this.purpose = purpose;

			if (description == null)
				throw new ArgumentNullException("description");
			this.description = description;

			if (geo == null)
				throw new ArgumentNullException("geo");

			this.geo = geo;
			this.isPrimary = isPrimary;
		}

		/// <summary>
		/// Copies by reading every member of the source through the interface, so the new instance
		/// shares nothing with item except the immutable strings.
		/// </summary>
		public ContactAddress(IContactAddress item)
			:
			this(item.MailingName, item.Street, item.City, item.County, item.Country, item.Zip, item.Purpose, item.Description, item.GEO, item.IsPrimary)
		{
		}

		#region IContactAddress Members

		public string MailingName
		{
			get { return mailingName; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				mailingName = value;
			}
		}

		public string Street
		{
			get { return street; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				street = value;
			}
		}

		public string City
		{
			get { return city; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				city = value;
			}
		}

		public string County
		{
			get { return county; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				county = value;
			}
		}

		public string Country
		{
			get { return country; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				country = value;
			}
		}

		public string Zip
		{
			get { return zip; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				zip = value;
			}
		}

		public string Purpose
		{
			get { return purpose; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				purpose = value;
			}
		}

		public string Description
		{
			get { return description; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				description = value;
			}
		}

		public string GEO
		{
			get { return geo; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				geo = value;
			}
		}

		public bool IsPrimary
		{
			get { return isPrimary; }
			set { isPrimary = value; }
		}

		/// <summary>
		/// IsPrimary is ignored, so a blank address that is marked primary still counts as empty.
		/// </summary>
		public bool IsEmpty()
		{
			return string.IsNullOrEmpty(this.MailingName)
				   && string.IsNullOrEmpty(this.Street)
				   && string.IsNullOrEmpty(this.City)
				   && string.IsNullOrEmpty(this.County)
				   && string.IsNullOrEmpty(this.Country)
				   && string.IsNullOrEmpty(this.Zip)
				   && string.IsNullOrEmpty(this.Purpose)
				   && string.IsNullOrEmpty(this.Description)
				   && string.IsNullOrEmpty(this.GEO);
		}
		
		#endregion

		/// <summary>
		/// Joins only the postal parts in the order name, street, city, county, country, zip, each
		/// followed by a line break. Empty parts are skipped, and Purpose, Description and GEO
		/// never appear. With street "1 High St" and zip "12345" and everything else empty, the
		/// result is those two lines; an empty address gives an empty string.
		/// </summary>
		public override string ToString()
		{
			StringBuilder result = new StringBuilder();

			if (!string.IsNullOrEmpty(mailingName))
				result.AppendLine(mailingName);

			if (!string.IsNullOrEmpty(street))
				result.AppendLine(street);

			if (!string.IsNullOrEmpty(city))
				result.AppendLine(city);

			if (!string.IsNullOrEmpty(county))
				result.AppendLine(county);

			if (!string.IsNullOrEmpty(country))
				result.AppendLine(country);

			if (!string.IsNullOrEmpty(zip))
				result.AppendLine(zip);

			return result.ToString();
		}
	}
}
