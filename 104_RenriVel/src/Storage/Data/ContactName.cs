/*
 * Storage object for the nine parts of a name, one private field each, exposed through virtual
 * properties that read and write without checks. Both copy constructors pass their source's values
 * to the full constructor, one reading from any IContactName and the other from another instance
 * of this class.
 */
namespace RenriVel.Storage.Data
{
	public class ContactName : Contact.IContactName
	{
		private string prefix;
		private string firstName;
		private string middleName;
		private string lastName;
		private string suffix;
		private string displayName;
		private string nickName;
		private string initials;
		private string salutation;

		/// <summary>
		/// The item must be non-null, since each of its nine properties is read.
		/// </summary>
		public ContactName(Contact.IContactName item)
			: this(item.Prefix, item.FirstName, item.MiddleName, item.LastName, item.Suffix, item.DisplayName, item.NickName, item.Initials, item.Salutation)
		{
		}
		
		public ContactName(ContactName item)
			: this(item.Prefix, item.FirstName, item.MiddleName, item.LastName, item.Suffix, item.DisplayName, item.NickName, item.Initials, item.salutation)
		{
		}
		
		/// <summary>
		/// Stores every argument as given, nulls included, with no trimming or validation.
		/// </summary>
		public ContactName(string prefix, string firstName, string middleName, string lastName, string suffix, string displayName, string nickName, string initials, string salutation)
		{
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
		
		#region IContactName Members

		/// <summary>
		/// Virtual so that subclasses can intercept reads and writes of each name part.
		/// </summary>
		public virtual string Prefix
		{
			get { return prefix; }
			set { prefix = value; }
		}

		public virtual string FirstName
		{
			get { return firstName; }
			set { firstName = value; }
		}

		public virtual string MiddleName
		{
			get { return middleName; }
			set { middleName = value; }
		}

		public virtual string LastName
		{
			get { return lastName; }
			set { lastName = value; }
		}

		public virtual string Suffix
		{
			get { return suffix; }
			set { suffix = value; }
		}

		public virtual string DisplayName
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public virtual string NickName
		{
			get { return nickName; }
			set { nickName = value; }
		}

		public virtual string Initials
		{
			get { return initials; }
			set { initials = value; }
		}

		public virtual string Salutation
		{
			get { return salutation; }
			set { salutation = value; }
		}

		#endregion
	}
}
