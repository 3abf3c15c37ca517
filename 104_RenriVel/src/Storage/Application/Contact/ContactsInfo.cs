// The contact store's table and column names (110 DbContactRepository: ContactItems and its sub-tables),
// as ContactSort names them in its SQL sort expressions.
namespace RenriVel.Storage.Application.Contact
{
	/// <summary>
	/// Table and column names of the contact store.
	/// </summary>
	internal static class ContactsInfo
	{
		/// <summary>A table of the contact store.</summary>
		internal sealed class Table
		{
			/// <summary>
			/// Holds only the table name, set once here. It is not checked, so null or empty is
			/// kept as given.
			/// </summary>
			public Table(string name) { Name = name; }
			public string Name { get; }
		}

		/// <summary>A column of a contact store table.</summary>
		internal sealed class Column
		{
			/// <summary>
			/// Holds only the column name, set once here with no check, in the same way as Table.
			/// </summary>
			public Column(string columnName) { ColumnName = columnName; }
			public string ColumnName { get; }
		}

		/// <summary>
		/// The fields are static readonly objects, made once when the class is first used. The
		/// string, not the member name, is the name in the store: renaming a member changes nothing
		/// stored, but changing a string changes the column addressed.
		/// </summary>
		internal static class ContactTable
		{
			public static readonly Table TableInfo = new Table("ContactItems");
			public static readonly Column Anniversary = new Column("anniversary");
			/// <summary>
			/// Member name and column name differ here: Assistant maps to "assistantsName", and
			/// AssistantPhone maps to "assistantsPhone".
			/// </summary>
			public static readonly Column Assistant = new Column("assistantsName");
			public static readonly Column AssistantPhone = new Column("assistantsPhone");
			public static readonly Column BankAccount = new Column("bankAccount");
			/// <summary>
			/// The column name keeps its inner capital, "birthDay".
			/// </summary>
			public static readonly Column Birthday = new Column("birthDay");
			public static readonly Column Categories = new Column("categories");
			public static readonly Column Children = new Column("children");
			public static readonly Column Comment = new Column("comment");
			public static readonly Column Created = new Column("created");
			public static readonly Column Department = new Column("department");
			public static readonly Column Description = new Column("description");
			/// <summary>
			/// This column object is separate from ContactSubTableEmail.DisplayName, although both
			/// carry the name "displayName".
			/// </summary>
			public static readonly Column DisplayName = new Column("displayName");
			public static readonly Column FileAs = new Column("fileAs");
			public static readonly Column FirstName = new Column("firstName");
			public static readonly Column Flags = new Column("flags");
			public static readonly Column Folder = new Column("folder");
			public static readonly Column Gender = new Column("gender");
			public static readonly Column Hobbies = new Column("hobbies");
			public static readonly Column Id = new Column("id");
			public static readonly Column Initials = new Column("initials");
			public static readonly Column LanguageList = new Column("languageList");
			public static readonly Column LastName = new Column("lastName");
			public static readonly Column ListHelp = new Column("listHelp");
			public static readonly Column ListSubscribe = new Column("listSubscribe");
			public static readonly Column ListUnsubscribe = new Column("listUnsubscribe");
			/// <summary>
			/// Manager maps to "managersName", in the same way as Assistant.
			/// </summary>
			public static readonly Column Manager = new Column("managersName");
			public static readonly Column ManagerPhone = new Column("managersPhone");
			public static readonly Column MiddleName = new Column("midleName");
			public static readonly Column NickName = new Column("nickName");
			public static readonly Column Office = new Column("office");
			public static readonly Column Organization = new Column("organization");
			public static readonly Column Prefix = new Column("prefix");
			public static readonly Column Profession = new Column("profession");
			public static readonly Column ReferredBy = new Column("referredBy");
			public static readonly Column Salutation = new Column("salutation");
			public static readonly Column Spouse = new Column("spouse");
			public static readonly Column Suffix = new Column("suffix");
			public static readonly Column Title = new Column("title");
			/// <summary>
			/// The main table's Type column is "type", while the instant messaging sub-table's Type
			/// member maps to "imType".
			/// </summary>
			public static readonly Column Type = new Column("type");
			public static readonly Column Updated = new Column("updated");
		}

		/// <summary>
		/// Each sub-table class declares its own ParentId, so the four ParentId objects are
		/// distinct instances with the same name. Compare them by ColumnName, not by reference.
		/// </summary>
		internal static class ContactSubTableAddress
		{
			public static readonly Table TableInfo = new Table("ContactAddresses");
			public static readonly Column City = new Column("city");
			public static readonly Column Country = new Column("country");
			public static readonly Column County = new Column("county");
			public static readonly Column MailingName = new Column("mailingName");
			public static readonly Column ParentId = new Column("parentId");
			public static readonly Column Purpose = new Column("purpose");
			/// <summary>
			/// Address rows carry a Purpose column, as telephone and homepage rows do.
			/// </summary>
			public static readonly Column Street = new Column("street");
			public static readonly Column Zip = new Column("zip");
		}

		internal static class ContactSubTableEmail
		{
			public static readonly Table TableInfo = new Table("ContactEmails");
			public static readonly Column DisplayName = new Column("displayName");
			public static readonly Column Email = new Column("email");
			/// <summary>
			/// The email sub-table has an "isPrimary" column beside the address and its display
			/// name.
			/// </summary>
			public static readonly Column IsPrimary = new Column("isPrimary");
			public static readonly Column ParentId = new Column("parentId");
		}

		internal static class ContactSubTablePhone
		{
			public static readonly Table TableInfo = new Table("ContactTelephones");
			public static readonly Column ParentId = new Column("parentId");
			public static readonly Column Purpose = new Column("purpose");
			/// <summary>
			/// The number itself is in "telephone"; Purpose is a separate column of the same table.
			/// </summary>
			public static readonly Column Telephone = new Column("telephone");
		}

		internal static class ContactSubTableHomepage
		{
			public static readonly Table TableInfo = new Table("ContactHomepages");
			public static readonly Column ParentId = new Column("parentId");
			public static readonly Column Purpose = new Column("purpose");
			/// <summary>
			/// Homepage rows store their address in the "url" column.
			/// </summary>
			public static readonly Column Url = new Column("url");
		}

		internal static class ContactSubTableInstantMessaging
		{
			public static readonly Table TableInfo = new Table("ContactIM");
			public static readonly Column Group = new Column("group");
			public static readonly Column ParentId = new Column("parentId");
			/// <summary>
			/// The member is named Type, but the stored column is "imType".
			/// </summary>
			public static readonly Column Type = new Column("imType");
			public static readonly Column Uin = new Column("uin");
		}
	}
}
