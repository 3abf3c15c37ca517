/*
 * Holds one telephone number of a contact as a repository item. The number is split into prefix,
 * number and suffix, with a purpose, a description and a primary flag. Both copy constructors
 * route into the field-by-field constructor, and Copy produces a detached item with oid 0.
 */
#region

using RenriVel.Contact;

#endregion

namespace RenriVel.Storage.Data
{
	public class ContactTelephone : RepositoryItem
	{
		#region Public Constructors

		public ContactTelephone(ulong oid, ContactTelephone item)
			: this(oid, item.Prefix, item.Telephone, item.Suffix, item.Purpose, item.Description, item.IsPrimary)
		{
		}

		public ContactTelephone(ulong oid, IContactTelephone item)
			: this(oid, item.Prefix, item.Telephone, item.Suffix, item.Purpose, item.Description, item.IsPrimary)
		{
		}

		public ContactTelephone(ulong oid, string prefix, string telephone, string suffix, string purpose, string description, bool isPrimary)
			: base(oid)
		{
			this.prefix = prefix;
			this.telephone = telephone;
			this.suffix = suffix;
			this.purpose = purpose;
			this.description = description;
			this.isPrimary = isPrimary;
		}

		#endregion

		#region Public Properties

		public virtual string Prefix
		{
			get => prefix;
			set => prefix = value;
		}

		public virtual string Telephone
		{
			get => telephone;
			set => telephone = value;
		}

		public virtual string Suffix
		{
			get => suffix;
			set => suffix = value;
		}

		public virtual string Purpose
		{
			get => purpose;
			set => purpose = value;
		}

		public virtual string Description
		{
			get => description;
			set => description = value;
		}

		public virtual bool IsPrimary
		{
			get => isPrimary;
			set => isPrimary = value;
		}

		#endregion

		/// <summary>
		/// The oid 0 means the copy carries no storage identity from this item.
		/// </summary>
		public override IRepositoryItem Copy()
		{
			return new ContactTelephone(0, Prefix, Telephone, Suffix, Purpose, Description, IsPrimary);
		}

		/// <summary>
		/// True only when prefix, number and suffix are all null or "". Purpose, description and
		/// IsPrimary are ignored, so Prefix "+1" with the other two null gives false.
		/// </summary>
		public virtual bool IsEmpty()
		{
			return (string.IsNullOrEmpty(Telephone) && string.IsNullOrEmpty(Prefix) && string.IsNullOrEmpty(Suffix));
		}

		protected string prefix;
		protected string telephone;
		protected string suffix;
		protected string purpose;
		protected string description;
		protected bool isPrimary;
	}
}
