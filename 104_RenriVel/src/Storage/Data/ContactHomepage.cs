using System.Diagnostics.CodeAnalysis;
using RenriVel.Contact;
using RenriVel.Storage.Data.SQLite;

namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Contains a homepage of a contact.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "Reviewed.")]
	public class ContactHomepage : RepositoryItem
	{
		#region Class variables
		private string url;
		private string purpose;
		private string description;
		#endregion

		#region Contructors and initializers
		/// <summary>
		/// Constructs a new instance of <see cref="ContactHomepage"/>.
		/// </summary>
		public ContactHomepage(ulong oid, ContactHomepage item)
			: this(oid, item.Url, item.Purpose, item.Description)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="ContactHomepage"/>.
		/// </summary>
		public ContactHomepage(ulong oid, IContactHomepage item)
			: this(oid, item.Url, item.Purpose, item.Description)
		{ }

		/// <summary>
		/// Constructs a new instance of <see cref="ContactHomepage"/>.
		/// </summary>
		public ContactHomepage(ulong oid, string url, string purpose, string description)
			: base(oid)
		{
			this.url = url;
			this.purpose = purpose;
			this.description = description;
		}
		#endregion

		#region IContactInfo Members
		/// <summary>
		/// URL of homepage.
		/// </summary>
		public virtual string Url {
			get { return url; }
			set { url = value; }
		}

		/// <summary>
		/// Purpose of the homepage.
		/// </summary>
		public virtual string Purpose {
			get { return purpose; }
			set { purpose = value; }
		}

		/// <summary>
		/// Description.
		/// </summary>
		public virtual string Description {
			get { return description; }
			set { description = value; }
		}
		#endregion

		/// <summary>
		/// Copies the item. Oid set to 0.
		/// </summary>
		/// <returns>Copy of an item.</returns>
		public override IRepositoryItem Copy()
		{
			return new ContactHomepage(0, Url, Purpose, Description);
		}
	}
}
