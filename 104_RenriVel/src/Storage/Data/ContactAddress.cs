using System.Diagnostics.CodeAnalysis;
using RenriVel.Contact;
using RenriVel.Storage.Data.SQLite;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Contains an address of a contact.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Reviewed.")]
	public class ContactAddress : RepositoryItem
	{
		#region Class variables
		protected string mailingName;
		protected string street;
		protected string city;
		protected string county;
		protected string country;
		protected string zip;
		protected string purpose;
		protected string description;
		protected string geo;
		protected bool isPrimary;
		#endregion

		#region Contructors and initializers
		/// <summary>
		/// Constructs a new instance of <see cref="ContactAddress"/>.
		/// </summary>
		public ContactAddress(ulong oid, ContactAddress item)
			: this(oid, item.MailingName, item.Street, item.City, item.County, item.Country, item.Zip, item.Purpose, item.Description, item.GEO, item.IsPrimary)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="ContactAddress"/>.
		/// </summary>
		public ContactAddress(ulong oid, IContactAddress item)
			: this(oid, item.MailingName, item.Street, item.City, item.County, item.Country, item.Zip, item.Purpose, item.Description, item.GEO, item.IsPrimary)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="ContactAddress"/>.
		/// </summary>
		public ContactAddress(ulong oid, string mailingName, string street, string city, string county, string country, string zip,
						string purpose, string description, string geo, bool isPrimary)
			: base(oid)
		{
			this.mailingName = mailingName;
			this.street = street;
			this.city = city;
			this.county = county;
			this.country = country;
			this.zip = zip;
			this.purpose = purpose;
			this.description = description;
			this.geo = geo;
			this.isPrimary = isPrimary;
		}
		#endregion

		#region IContactAddress Members
		/// <summary>
		/// Mailing name
		/// </summary>
		public string MailingName {
			get { return mailingName; }
			set { mailingName = value; }
		}

		/// <summary>
		/// Gets or sets street.
		/// </summary>
		public string Street {
			get { return street; }
			set { street = value; }
		}

		/// <summary>
		/// Gets or sets city.
		/// </summary>
		public string City {
			get { return city; }
			set { city = value; }
		}

		/// <summary>
		/// Gets or sets county.
		/// </summary>
		public string County {
			get { return county; }
			set { county = value; }
		}

		/// <summary>
		/// Gets or sets country.
		/// </summary>
		public string Country {
			get { return country; }
			set { country = value; }
		}

		/// <summary>
		/// Gets or sets zip code.
		/// </summary>
		public string Zip {
			get { return zip; }
			set { zip = value; }
		}

		/// <summary>
		/// Gets or sets the purpose.
		/// </summary>
		public string Purpose {
			get { return purpose; }
			set { purpose = value; }
		}

		/// <summary>
		/// Gets or sets the description of an address.
		/// </summary>
		public string Description {
			get { return description; }
			set { description = value; }
		}

		/// <summary>
		/// Gets or sets geographical name of a location.
		/// </summary>
		public string GEO {
			get { return geo; }
			set { geo = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is primary.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is primary; otherwise, <c>false</c>.
		/// </value>
		public bool IsPrimary {
			get { return isPrimary; }
			set { isPrimary = value; }
		}
		#endregion

		/// <summary>
		/// Copies the item. Oid set to 0.
		/// </summary>
		/// <returns>Copy of an item.</returns>
		public override IRepositoryItem Copy()
		{
			return new ContactAddress(0,
									MailingName,
									Street,
									City,
									County,
									Country,
									Zip,
									Purpose,
									Description,
									GEO,
									IsPrimary);
		}
	}
}
