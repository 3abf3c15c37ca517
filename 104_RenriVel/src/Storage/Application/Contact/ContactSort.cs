/*
 * Defines the SortField instances used to order contacts. Each one pairs one or more column names
 * with an SQL expression. Text columns are wrapped in lower() to ignore case. Phone, email,
 * address, messaging and web sorts pull one value from a child table through a subquery tied to
 * the contact's id, and fall back to '' when nothing matches. Some sorts also pass a method that
 * maps a fetched value to a new IComparable: BoxNameString for name-like values, and localizers
 * for Folder and Category. The only mutable state is the birthday cache, which sits behind a lock
 * and is rebuilt whenever a caller passes a different day.
 */
using System;

using RenriVel.Storage.Query;
using RenriVel.Storage.Contact;
using RenriVel.Storage.Application.Categories;

using RenriVel.Storage.Application;

namespace RenriVel.Storage.Application.Contact {
    /// <summary>
    /// Every public field is created once, when the class is first used, and shared by all callers.
    /// The first constructor argument names the column or columns a sort is tied to, and the
    /// second, when present, is SQL text built from double-quoted column and table names.
    /// </summary>
    public static class ContactSort {
        /// <summary>
        /// Wraps a name so that comparison ignores case and puts null or empty names after every
        /// non-empty one. For example, "" against "adam" returns 1, so the empty name goes last,
        /// while "Bob" against "alice" compares like "bob" against "alice" and comes out positive.
        /// </summary>
        private class NameString : IComparable {
            /// <summary>
            /// May be null; CompareTo treats null and empty alike, and ToString hands it back
            /// unchanged.
            /// </summary>
            string name;

            public NameString(string name) {
                this.name = name;
            }

            /// <summary>
            /// Returns the wrapped text with its original casing, not a lowered copy.
            /// </summary>
            public override string ToString() {
				return name;
            }

            /// <summary>
            /// A negative result places this instance first. An argument that is not a NameString,
            /// null included, yields -1, so this instance is placed ahead of it.
            /// </summary>
            public int CompareTo(object obj) {
                // The local shadows the field, so from here on this.name is this instance's value
                // and name.name is the other one.
                NameString name = obj as NameString;
                if (name == null)
                    return -1;

                // Two blank names compare as 0, so neither is placed ahead of the other.
                if (string.IsNullOrEmpty(this.name) && string.IsNullOrEmpty(name.name))
                    return 0;
                // A blank own name goes after any non-blank one.
                if (string.IsNullOrEmpty(this.name))
                    return 1;
                // A blank other name goes after this non-blank one.
                if (string.IsNullOrEmpty(name.name))
                    return -1;

                // The ignoreCase overload compares under the current culture, so "Anna" and "anna"
                // give 0, and the order of accented letters can differ between user languages.
                return string.Compare(this.name, name.name, true);
            }
        }

        /// <summary>
        /// Mapper passed as the last SortField argument of FirstName, MiddleName, LastName,
        /// DisplayName, FileAs, Caption and IMGroup. The cast accepts a string or null; any other
        /// IComparable throws InvalidCastException. A null becomes a NameString that sorts with the
        /// empty names.
        /// </summary>
        public static IComparable BoxNameString(IComparable groupName) {
            return new NameString((string)groupName);
        }

		#region Basic info

		/// <summary>
		/// The expression keeps one bit of Flags, giving 0 when it is clear and 131072 when it is
		/// set. Ascending order therefore puts contacts with the bit clear ahead of those with it
		/// set.
		/// </summary>
		public static readonly SortField HasAttachments = new SortField(ContactsInfo.ContactTable.Flags.ColumnName,
			"(" + ContactsInfo.ContactTable.Flags.ColumnName + " & 131072)", SortField.SortOrder.Ascending);

		/// <summary>
		/// Gender, Birthday, Type, Anniversary, Created and Updated pass no SQL expression, so no
		/// lower() is applied to their values.
		/// </summary>
		public static readonly SortField Gender = new SortField(ContactsInfo.ContactTable.Gender.ColumnName,
			SortField.SortOrder.Ascending);
        
		/// <summary>
		/// Orders on the stored birthday itself. GetBirthdaySortfield below builds a variant whose
		/// mapper works relative to a given day.
		/// </summary>
		public static readonly SortField Birthday = new SortField(ContactsInfo.ContactTable.Birthday.ColumnName,
			SortField.SortOrder.Ascending);

        /// <summary>
        /// Guards the two cache fields below, so that a day and the SortField built for it are
        /// always read and written together.
        /// </summary>
        private static readonly object birthdayLock = new object();
		/// <summary>
		/// The day the cached field was built for; it only matters once birthdayCacheField is set.
		/// </summary>
		private static DateTime birthdayCacheDate;
		/// <summary>
		/// Null until the first call; after that, the field built for birthdayCacheDate.
		/// </summary>
		private static SortField birthdayCacheField;
		/// <summary>
		/// Returns a Birthday sort whose mapper passes each stored value to ContactItem.GetNextDate
		/// along with the given day. Calls with an equal DateTime get the same instance back.
		/// DateTime.Equals compares ticks, so a value that differs only in time of day, even by one
		/// tick, builds a new field and replaces the cached one.
		/// </summary>
		public static SortField GetBirthdaySortfield(DateTime today)
		{
			// Without the lock, two threads passing different days could interleave the
			// assignments, and one of them could return a field built for the other's day.
			lock (birthdayLock)
			{
				// The null test covers the first call, when birthdayCacheDate still holds
				// default(DateTime) and would otherwise match a caller passing that same value.
				if (birthdayCacheField == null || !today.Equals(birthdayCacheDate))
				{
					birthdayCacheDate = today;
				    // The lambda captures the today parameter, not the cache, so a field handed
				    // out earlier keeps its own day after the cache is replaced. Each value is
				    // cast to DateTime, which throws for any other type, and is marked Local
				    // without shifting its clock time before GetNextDate sees it.
				    birthdayCacheField = new SortField(ContactsInfo.ContactTable.Birthday.ColumnName, SortField.SortOrder.Ascending,
				        (item) => ContactItem.GetNextDate(today, DateTime.SpecifyKind((DateTime)item, DateTimeKind.Local))
				    );
				}
				// Returned while still inside the lock, so the caller gets the field that matches
				// the day just checked.
				return birthdayCacheField;
			}
		}

		/// <summary>
		/// Sorts on the raw Type column, with no expression and no mapper.
		/// </summary>
		public static readonly SortField Type = new SortField(ContactsInfo.ContactTable.Type.ColumnName,
			SortField.SortOrder.Ascending);
        
        #endregion Basic info
		#region Names
        
		/// <summary>
		/// Wrapping the quoted column in lower() makes the SQL ordering ignore case, so "Dr" and
		/// "dr" tie. Like most text sorts here, it passes no mapper.
		/// </summary>
		public static readonly SortField Salutation = new SortField(ContactsInfo.ContactTable.Salutation.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Salutation.ColumnName + "\"))", SortField.SortOrder.Ascending);

		/// <summary>
		/// Name sorts add BoxNameString on top of the lowered SQL value. Values sent through the
		/// mapper are compared by NameString, which moves blank names behind filled ones.
		/// </summary>
		public static readonly SortField FirstName = new SortField(ContactsInfo.ContactTable.FirstName.ColumnName,
			"(lower(\"" + ContactsInfo.ContactTable.FirstName.ColumnName + "\"))", SortField.SortOrder.Ascending, BoxNameString);
        
        /// <summary>
        /// Same shape as FirstName, so a missing middle name falls among the blank names under
        /// NameString.
        /// </summary>
        public static readonly SortField MiddleName = new SortField(ContactsInfo.ContactTable.MiddleName.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.MiddleName.ColumnName + "\"))", SortField.SortOrder.Ascending, BoxNameString);
        
        /// <summary>
        /// The SQL side orders on lower(LastName), and NameString also ignores case, so both stages
        /// agree that case does not matter.
        /// </summary>
        public static readonly SortField LastName = new SortField(ContactsInfo.ContactTable.LastName.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.LastName.ColumnName + "\"))", SortField.SortOrder.Ascending, BoxNameString);
        
        /// <summary>
        /// No mapper is passed here, so NameString's blank-last rule does not apply to suffixes.
        /// </summary>
        public static readonly SortField Suffix = new SortField(ContactsInfo.ContactTable.Suffix.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Suffix.ColumnName + "\"))", SortField.SortOrder.Ascending);

        /// <summary>
        /// DisplayName carries BoxNameString and is also the first fallback inside Caption below.
        /// </summary>
        public static readonly SortField DisplayName = new SortField(ContactsInfo.ContactTable.DisplayName.ColumnName,
			"(lower(\"" + ContactsInfo.ContactTable.DisplayName.ColumnName + "\"))", SortField.SortOrder.Ascending, BoxNameString);
        
        /// <summary>
        /// Nicknames are compared only through the lowered SQL value, without NameString.
        /// </summary>
        public static readonly SortField NickName = new SortField(ContactsInfo.ContactTable.NickName.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.NickName.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Initials sort as lowered text, so "A.B." and "a.b." tie.
        /// </summary>
        public static readonly SortField Initials = new SortField(ContactsInfo.ContactTable.Initials.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Initials.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// FileAs carries BoxNameString and is the second fallback inside Caption.
        /// </summary>
        public static readonly SortField FileAs = new SortField(ContactsInfo.ContactTable.FileAs.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.FileAs.ColumnName + "\"))", SortField.SortOrder.Ascending, BoxNameString);
        
        /// <summary>
        /// ListSubscribe, ListUnsubscribe and ListHelp are plain text columns on the contact row,
        /// sorted through lower() like the other names.
        /// </summary>
        public static readonly SortField ListSubscribe = new SortField(ContactsInfo.ContactTable.ListSubscribe.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.ListSubscribe.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField ListUnsubscribe = new SortField(ContactsInfo.ContactTable.ListUnsubscribe.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.ListUnsubscribe.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField ListHelp = new SortField(ContactsInfo.ContactTable.ListHelp.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.ListHelp.ColumnName + "\"))", SortField.SortOrder.Ascending);
		#endregion Names
		#region Names/Professional
        
        /// <summary>
        /// Comment and Description are compared as whole lowered strings, so two long texts are
        /// ordered by their first differing character.
        /// </summary>
        public static readonly SortField Comment = new SortField(ContactsInfo.ContactTable.Comment.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Comment.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField Description = new SortField(ContactsInfo.ContactTable.Description.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Description.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Organization is the third fallback inside Caption below.
        /// </summary>
        public static readonly SortField Organization = new SortField(ContactsInfo.ContactTable.Organization.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Organization.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField Title = new SortField(ContactsInfo.ContactTable.Title.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Title.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// The field is named Languages but is bound to the LanguageList column; the column name,
        /// not the field name, goes into the SQL.
        /// </summary>
        public static readonly SortField Languages = new SortField(ContactsInfo.ContactTable.LanguageList.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.LanguageList.ColumnName + "\"))", SortField.SortOrder.Ascending);
		#endregion Names/Professional
		#region Names/Personal
        
        /// <summary>
        /// Prefix uses the same lowered-text pattern, without a mapper.
        /// </summary>
        public static readonly SortField Prefix = new SortField(ContactsInfo.ContactTable.Prefix.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Prefix.ColumnName + "\"))", SortField.SortOrder.Ascending);
		#endregion Names/Personal
		#region Names/Personal/Assistant
        
        /// <summary>
        /// Bound to the Assistant column of the contact row, not to a child table.
        /// </summary>
        public static readonly SortField AssistantsName = new SortField(ContactsInfo.ContactTable.Assistant.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Assistant.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Phone numbers kept on the contact row are ordered as lowered text, one character at a
        /// time, so "+12" sorts before "012" because '+' comes before '0'.
        /// </summary>
        public static readonly SortField AssistantsPhone = new SortField(ContactsInfo.ContactTable.AssistantPhone.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.AssistantPhone.ColumnName + "\"))", SortField.SortOrder.Ascending);
		#region Names/Personal/Assistant/Manager
        
        /// <summary>
        /// Bound to the Manager column of the contact row.
        /// </summary>
        public static readonly SortField ManagersName = new SortField(ContactsInfo.ContactTable.Manager.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Manager.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Ordered as text like AssistantsPhone, not as a number.
        /// </summary>
        public static readonly SortField ManagersPhone = new SortField(ContactsInfo.ContactTable.ManagerPhone.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.ManagerPhone.ColumnName + "\"))", SortField.SortOrder.Ascending);
		#endregion Names/Personal/Assistant/Manager
		#endregion Names/Personal/Assistant
		#region Names/Personal/Relationships
        
        /// <summary>
        /// ReferredBy, Spouse and Children are single text columns on the contact row, each
        /// compared in lowered form.
        /// </summary>
        public static readonly SortField ReferredBy = new SortField(ContactsInfo.ContactTable.ReferredBy.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.ReferredBy.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField Spouse = new SortField(ContactsInfo.ContactTable.Spouse.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Spouse.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField Children = new SortField(ContactsInfo.ContactTable.Children.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Children.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Like Birthday, this sorts on the raw date column, but nothing in this class offers a
        /// day-relative variant for it.
        /// </summary>
        public static readonly SortField Anniversary = new SortField(ContactsInfo.ContactTable.Anniversary.ColumnName,
            SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Hobbies is compared as one lowered string, however many entries it holds.
        /// </summary>
        public static readonly SortField Hobbies = new SortField(ContactsInfo.ContactTable.Hobbies.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Hobbies.ColumnName + "\"))", SortField.SortOrder.Ascending);
		#endregion Names/Personal/Relationships
        
        /// <summary>
        /// Department uses the lowered-text pattern.
        /// </summary>
        public static readonly SortField Department = new SortField(ContactsInfo.ContactTable.Department.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Department.ColumnName + "\"))", SortField.SortOrder.Ascending);

		/// <summary>
		/// Created and Updated sort on the raw stored values, without lower(), so ascending order
		/// puts the smallest stored value first.
		/// </summary>
		public static readonly SortField Created = new SortField(ContactsInfo.ContactTable.Created.ColumnName,
			SortField.SortOrder.Ascending);

		public static readonly SortField Updated = new SortField(ContactsInfo.ContactTable.Updated.ColumnName,
			SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Profession and Office are single lowered text columns.
        /// </summary>
        public static readonly SortField Profession = new SortField(ContactsInfo.ContactTable.Profession.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Profession.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        public static readonly SortField Office = new SortField(ContactsInfo.ContactTable.Office.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.Office.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Account numbers are compared as lowered text, so digits compare one character at a time
        /// and "100" sorts before "20".
        /// </summary>
        public static readonly SortField BankAccount = new SortField(ContactsInfo.ContactTable.BankAccount.ColumnName,
            "(lower(\"" + ContactsInfo.ContactTable.BankAccount.ColumnName + "\"))", SortField.SortOrder.Ascending);
        
		#region Phones
        
        /// <summary>
        /// Phone sorts read one number from the phone child table. The subquery is tied to the
        /// outer contact row by ParentId equal to ContactTable.Id and keeps only the row whose
        /// Purpose is exactly CELL_1. COALESCE turns a missing number into '', which ascending text
        /// order places before any stored number. The outer query must expose the contact table
        /// under ContactTable.TableInfo.Name for the correlation to resolve.
        /// </summary>
        public static readonly SortField MobilePhone = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='CELL_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Only the WORK_1 row counts. A contact whose only work number is stored as WORK_2 sorts
        /// as '' here and shows up under WorkPhone2 instead.
        /// </summary>
        public static readonly SortField WorkPhone = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the WORK_2 row only, whether or not WORK_1 exists.
        /// </summary>
        public static readonly SortField WorkPhone2 = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='WORK_2"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Matches FAXWORK_1, while HomeFax matches FAXHOME_1, so the two fax sorts never read the
        /// same row.
        /// </summary>
        public static readonly SortField Fax = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='FAXWORK_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the CAR_1 row; contacts without one sort as ''.
        /// </summary>
        public static readonly SortField CarPhone = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='CAR_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the COMPANY_1 row.
        /// </summary>
        public static readonly SortField CompanyPhone = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='COMPANY_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads HOME_1; HomePhone2 below reads HOME_2 on its own.
        /// </summary>
        public static readonly SortField HomePhone = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the HOME_2 row only.
        /// </summary>
        public static readonly SortField HomePhone2 = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='HOME_2"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the FAXHOME_1 row.
        /// </summary>
        public static readonly SortField HomeFax = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='FAXHOME_1"
            + "'),''))" , SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Only OTHER_1 is read. A number whose Purpose matches none of the values in this region
        /// is not reachable by any phone sort in this class.
        /// </summary>
        public static readonly SortField OtherPhone = new SortField(ContactsInfo.ContactSubTablePhone.Telephone.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTablePhone.Telephone.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTablePhone.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTablePhone.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTablePhone.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))" , SortField.SortOrder.Ascending);
		#endregion Phones
        #region E-mails

        /// <summary>
        /// Builds one email sort. field picks the email column to read, and offset picks a
        /// zero-based position in the ordering below through LIMIT offset,1. For example, rows
        /// WORK_1, HOME_1 and a primary EMAIL_1 order as EMAIL_1, WORK_1, HOME_1, so offset 1 reads
        /// WORK_1, and offset 3 finds no row and yields ''. The CASE and the last ORDER BY term
        /// name a column literally called purpose, not a ContactsInfo name, so renaming that column
        /// means editing this string too.
        /// </summary>
        private static SortField buildEmailSortField(String field, int offset) {   
            // order by sets our email addresses in order: the first one tagged primary,
            // then Email purpose adresses, then work, then home, then other; and closest 
            // in id when multiple available in the same purpose category (since purposes 
            // are lexicographical as Email_1 <= Email_2 )
            return new SortField(field, 
                 "(COALESCE((SELECT lower(\"" + field + "\") FROM \"" 
                + ContactsInfo.ContactSubTableEmail.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableEmail.ParentId.ColumnName + "\"=\"" 
                + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" ORDER BY \""
                + ContactsInfo.ContactSubTableEmail.IsPrimary.ColumnName + "\" DESC, " + 
                    @" CASE WHEN ""purpose"" LIKE ""EMAIL_%"" THEN 3 WHEN ""purpose"" LIKE ""WORK_%"" THEN 2 WHEN ""purpose"" LIKE ""HOME_%"" THEN 1 ELSE 0 END DESC,"
                + @" ""purpose"" ASC LIMIT " + offset + ",1 ),''))"    , SortField.SortOrder.Ascending);
        }

        /// <summary>
        /// Each Address and DisplayAs pair shares one offset and the same ordering, so both read
        /// the same email row of a contact. Ties inside one purpose group fall back to text order,
        /// where EMAIL_10 comes before EMAIL_2.
        /// </summary>
        public static readonly SortField Email1Address = buildEmailSortField(ContactsInfo.ContactSubTableEmail.Email.ColumnName, 0);
        public static readonly SortField Email1DisplayAs = buildEmailSortField(ContactsInfo.ContactSubTableEmail.DisplayName.ColumnName, 0);
        /// <summary>
        /// Second row of the ordering; a contact with a single email sorts as '' here.
        /// </summary>
        public static readonly SortField Email2Address = buildEmailSortField(ContactsInfo.ContactSubTableEmail.Email.ColumnName, 1);
        public static readonly SortField Email2DisplayAs = buildEmailSortField(ContactsInfo.ContactSubTableEmail.DisplayName.ColumnName, 1);
        /// <summary>
        /// Third row; a contact with fewer than three emails sorts as '' here.
        /// </summary>
        public static readonly SortField Email3Address = buildEmailSortField(ContactsInfo.ContactSubTableEmail.Email.ColumnName, 2);
        public static readonly SortField Email3DisplayAs = buildEmailSortField(ContactsInfo.ContactSubTableEmail.DisplayName.ColumnName, 2);
        #endregion Email
        #region Addresses

        /// <summary>
        /// Address sorts follow the phone pattern on the address child table. Each reads one column
        /// of the row whose Purpose is exactly WORK_1, HOME_1 or OTHER_1, and falls back to ''.
        /// Every part of an address has its own subquery, so each of these sorts runs its own
        /// lookup per contact.
        /// </summary>
        public static readonly SortField WorkAddressMailingName = new SortField(ContactsInfo.ContactSubTableAddress.MailingName.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.MailingName.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// The street is compared as one lowered string, including any line breaks it holds.
        /// </summary>
        public static readonly SortField WorkAddressStreet = new SortField(ContactsInfo.ContactSubTableAddress.Street.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Street.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the WORK_1 city; a contact with only a second work address sorts as ''.
        /// </summary>
        public static readonly SortField WorkAddressCity = new SortField(ContactsInfo.ContactSubTableAddress.City.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.City.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Zip codes are compared as text, so "9000" sorts after "10000".
        /// </summary>
        public static readonly SortField WorkAddressZip = new SortField(ContactsInfo.ContactSubTableAddress.Zip.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Zip.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// County of the WORK_1 address, lowered.
        /// </summary>
        public static readonly SortField WorkAddressCounty = new SortField(ContactsInfo.ContactSubTableAddress.County.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.County.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Country of the WORK_1 address, compared as stored text after lower().
        /// </summary>
        public static readonly SortField WorkAddressCountry = new SortField(ContactsInfo.ContactSubTableAddress.Country.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Country.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='WORK_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Home sorts read HOME_1 only; no sort in this class reaches a second home address.
        /// </summary>
        public static readonly SortField HomeAddressMailingName = new SortField(ContactsInfo.ContactSubTableAddress.MailingName.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.MailingName.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Street of the HOME_1 address.
        /// </summary>
        public static readonly SortField HomeAddressStreet = new SortField(ContactsInfo.ContactSubTableAddress.Street.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Street.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField HomeAddressCity = new SortField(ContactsInfo.ContactSubTableAddress.City.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.City.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Ordered as text, like WorkAddressZip.
        /// </summary>
        public static readonly SortField HomeAddressZip = new SortField(ContactsInfo.ContactSubTableAddress.Zip.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Zip.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField HomeAddressCounty = new SortField(ContactsInfo.ContactSubTableAddress.County.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.County.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField HomeAddressCountry = new SortField(ContactsInfo.ContactSubTableAddress.Country.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Country.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='HOME_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Other sorts read the OTHER_1 row of the address table.
        /// </summary>
        public static readonly SortField OtherAddressMailingName = new SortField(ContactsInfo.ContactSubTableAddress.MailingName.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.MailingName.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField OtherAddressStreet = new SortField(ContactsInfo.ContactSubTableAddress.Street.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Street.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField OtherAddressCity = new SortField(ContactsInfo.ContactSubTableAddress.City.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.City.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Ordered as text, like WorkAddressZip.
        /// </summary>
        public static readonly SortField OtherAddressZip = new SortField(ContactsInfo.ContactSubTableAddress.Zip.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Zip.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField OtherAddressCounty = new SortField(ContactsInfo.ContactSubTableAddress.County.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.County.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField OtherAddressCountry = new SortField(ContactsInfo.ContactSubTableAddress.Country.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableAddress.Country.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableAddress.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableAddress.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableAddress.Purpose.ColumnName + "\"='OTHER_1"
            + "'),''))", SortField.SortOrder.Ascending);
		#endregion Addresses
		#region Instant messages

		/// <summary>
		/// Messaging sorts filter on the integer value of the IMTypes enum, so the value is written
		/// without quotes. Renumbering that enum changes which stored rows each sort matches. A
		/// contact without that type sorts as ''.
		/// </summary>
		/// <summary>
		/// The number of instant-messaging addresses of a contact; contacts with more sort first.
		/// </summary>
		public static readonly SortField IMCount = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
			"(SELECT COUNT(*) FROM \"" + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\""
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\")", SortField.SortOrder.Descending);

		/// <summary>
		/// The cast enum value is concatenated into the SQL text once, when the class initializes.
		/// The subquery matches on Type alone, with no slot number, so it has no way to choose
		/// between two AIM entries of one contact.
		/// </summary>
		public static readonly SortField AIM = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.AIM
			+ "),''))", SortField.SortOrder.Ascending);

		/// <summary>
		/// The same Type-filtered subquery as AIM, for its own enum value.
		/// </summary>
		public static readonly SortField GaduGadu = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.GaduGadu
			+ "),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField GoogleTalk = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.GoogleTalk
            + "),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Identifiers are compared as lowered text, so a numeric one orders digit by digit: "100"
        /// comes before "20".
        /// </summary>
        public static readonly SortField ICQ = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.ICQ
            + "),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField IRC = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.IRC
            + "),''))", SortField.SortOrder.Ascending);

		/// <summary>
		/// The same Type-filtered subquery as AIM.
		/// </summary>
		public static readonly SortField Jabber = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.Jabber
			+ "),''))", SortField.SortOrder.Ascending);

		public static readonly SortField MSN = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.MSN
			+ "),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// The same pattern as AIM.
        /// </summary>
        public static readonly SortField Skype = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.Skype
            + "),''))", SortField.SortOrder.Ascending);
        
        public static readonly SortField Yahoo = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.Yahoo
            + "),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Keyed on IMType.Unknown, so only rows stored with exactly that type value match. Entries
        /// of a type that has no sort of its own here are not gathered into this one.
        /// </summary>
        public static readonly SortField OtherIM = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableInstantMessaging.Uin.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableInstantMessaging.Type.ColumnName + "\"=" + (int)RenriVel.Contact.IMType.Unknown
            + "),''))", SortField.SortOrder.Ascending);

		#endregion Instant messages
        #region Web
        
		/// <summary>
		/// Web sorts read the Url column of the homepage child table for one exact Purpose. URL_1
		/// to URL_3 are three fixed slots, so no sort in this class reaches a fourth page.
		/// </summary>
		public static readonly SortField WebPage = new SortField(ContactsInfo.ContactSubTableHomepage.Url.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableHomepage.Url.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableHomepage.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableHomepage.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableHomepage.Purpose.ColumnName + "\"='URL_1"
            + "'),''))", SortField.SortOrder.Ascending);

		/// <summary>
		/// Reads the URL_2 slot, whether or not URL_1 is filled.
		/// </summary>
		public static readonly SortField WebPage2 = new SortField(ContactsInfo.ContactSubTableHomepage.Url.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableHomepage.Url.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableHomepage.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableHomepage.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableHomepage.Purpose.ColumnName + "\"='URL_2"
			+ "'),''))", SortField.SortOrder.Ascending);

		/// <summary>
		/// Reads the URL_3 slot.
		/// </summary>
		public static readonly SortField WebPage3 = new SortField(ContactsInfo.ContactSubTableHomepage.Url.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableHomepage.Url.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableHomepage.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableHomepage.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableHomepage.Purpose.ColumnName + "\"='URL_3"
			+ "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the FBURL_1 row of the same table as the web pages.
        /// </summary>
        public static readonly SortField FreeBusyURL = new SortField(ContactsInfo.ContactSubTableHomepage.Url.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableHomepage.Url.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableHomepage.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableHomepage.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableHomepage.Purpose.ColumnName + "\"='FBURL_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the CALURI_1 row.
        /// </summary>
        public static readonly SortField CalendarURI = new SortField(ContactsInfo.ContactSubTableHomepage.Url.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableHomepage.Url.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableHomepage.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableHomepage.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableHomepage.Purpose.ColumnName + "\"='CALURI_1"
            + "'),''))", SortField.SortOrder.Ascending);
        
        /// <summary>
        /// Reads the CALADRURI_1 row.
        /// </summary>
        public static readonly SortField CalendarRequestURI = new SortField(ContactsInfo.ContactSubTableHomepage.Url.ColumnName,
            "(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableHomepage.Url.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableHomepage.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableHomepage.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
            + ContactsInfo.ContactSubTableHomepage.Purpose.ColumnName + "\"='CALADRURI_1"
            + "'),''))", SortField.SortOrder.Ascending);
        #endregion Web
        #region Virtual

        /// <summary>
        /// Sorts by the first non-empty value among DisplayName, FileAs, Organization, the primary
        /// email's display name and the primary email address, trimmed and lowered, or '' when all
        /// are empty. For example, an empty DisplayName and a FileAs of "Smith, Ann" give "smith,
        /// ann". NULLIF catches only exactly empty values, so a DisplayName made of spaces wins and
        /// trims to ''. The SQL, not the column array, sets the fallback order.
        /// </summary>
        public static readonly SortField Caption = new SortField(new[] { ContactsInfo.ContactTable.FileAs.ColumnName, ContactsInfo.ContactTable.DisplayName.ColumnName, 
					ContactsInfo.ContactTable.Organization.ColumnName, "email" },
			"(lower(trim(COALESCE(" 
				+ "NULLIF(\"" +
					ContactsInfo.ContactTable.DisplayName.ColumnName + "\",\"\"),"
				+ "NULLIF(\"" +
					ContactsInfo.ContactTable.FileAs.ColumnName + "\",\"\"),"
				+ "NULLIF(\"" +
					ContactsInfo.ContactTable.Organization.ColumnName + "\",\"\"),"
				+ "NULLIF((SELECT lower(\"" +
					ContactsInfo.ContactSubTableEmail.DisplayName.ColumnName + "\") FROM \"" +
					ContactsInfo.ContactSubTableEmail.TableInfo.Name + "\" WHERE \"" +
					ContactsInfo.ContactSubTableEmail.ParentId.ColumnName + "\"=\"" +
					ContactsInfo.ContactTable.TableInfo.Name + "\".\"" +
					ContactsInfo.ContactTable.Id.ColumnName + "\" AND \"" +
					ContactsInfo.ContactSubTableEmail.IsPrimary.ColumnName + "\"=1),\"\"),"
				+ "NULLIF((SELECT lower(\"" +
					ContactsInfo.ContactSubTableEmail.Email.ColumnName + "\") FROM \"" +
					ContactsInfo.ContactSubTableEmail.TableInfo.Name + "\" WHERE \"" +
					ContactsInfo.ContactSubTableEmail.ParentId.ColumnName + "\"=\"" +
					ContactsInfo.ContactTable.TableInfo.Name + "\".\"" +
					ContactsInfo.ContactTable.Id.ColumnName + "\" AND \"" +
					ContactsInfo.ContactSubTableEmail.IsPrimary.ColumnName + "\"=1),\"\"),"
				+ "\"\"))))", SortField.SortOrder.Ascending, BoxNameString);

        /// <summary>
        /// Reads the email row flagged IsPrimary = 1. A contact without such a row sorts as '' even
        /// when it has other addresses, whereas Email1Address takes the first row of its ordering.
        /// </summary>
        public static readonly SortField PrimaryEmail = new SortField(ContactsInfo.ContactSubTableEmail.Email.ColumnName,
			"(COALESCE((SELECT lower(\"" + ContactsInfo.ContactSubTableEmail.Email.ColumnName + "\") FROM \"" 
			+ ContactsInfo.ContactSubTableEmail.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableEmail.ParentId.ColumnName + "\"=\"" 
			+ ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\" AND \""
			+ ContactsInfo.ContactSubTableEmail.IsPrimary.ColumnName + "\"=1),''))", SortField.SortOrder.Ascending);

        /// <summary>
        /// The subquery returns the Folder value itself when folders.Folders has a row with that
        /// id, and NULL otherwise. The folders schema name is fixed in the text, and the column
        /// name is left unquoted. FolderSort.LocalizeFolder is passed as the mapper.
        /// </summary>
        public static readonly SortField Folder = new SortField(ContactsInfo.ContactTable.Folder.ColumnName,
            "(select id from folders.Folders where id=" + ContactsInfo.ContactTable.Folder.ColumnName + ")", 
            SortField.SortOrder.Ascending, FolderSort.LocalizeFolder);

        /// <summary>
        /// Collects the contact's category ids, ordered by priority from high to low and then by
        /// id, into one comma-joined string. For example, ids 7 and 3 with priorities 1 and 5 give
        /// "3,7". A contact with no categories gives ''. The correlation names
        /// contact_index.ContactItems.id directly and fixes parentType at 32768. LocalizeCategories
        /// turns the id list into display names.
        /// </summary>
        public static readonly SortField Category = new SortField(ContactsInfo.ContactTable.Categories.ColumnName,
            "(COALESCE((SELECT group_concat(categoryId, \",\") FROM "
            + "(SELECT category_index.CategoryRelations.categoryId AS categoryId FROM "
            + "category_index.CategoryRelations JOIN "
            + "category_index.Categories ON "
            + "category_index.CategoryRelations.categoryId = "
            + "category_index.Categories.id WHERE "
            + "category_index.CategoryRelations.parentId = "
            + "contact_index.ContactItems.id AND " 
            + "category_index.CategoryRelations.parentType = "
            + "32768 ORDER BY "
            + "category_index.Categories.priority DESC, " 
            + "category_index.Categories.id ASC" + ")),''))",
            SortField.SortOrder.Ascending, CategorySort.LocalizeCategories);

        /// <summary>
        /// Reads the Group column of an instant-messaging row of the contact, with no filter on
        /// type and no lower(). Case therefore counts on the SQL side, while BoxNameString ignores
        /// it.
        /// </summary>
        public static readonly SortField IMGroup = new SortField(ContactsInfo.ContactSubTableInstantMessaging.Group.ColumnName,
            "(COALESCE((SELECT (\"" + ContactsInfo.ContactSubTableInstantMessaging.Group.ColumnName + "\") FROM \"" 
            + ContactsInfo.ContactSubTableInstantMessaging.TableInfo.Name + "\" WHERE \"" + ContactsInfo.ContactSubTableInstantMessaging.ParentId.ColumnName + "\"=\"" 
            + ContactsInfo.ContactTable.TableInfo.Name + "\".\"" + ContactsInfo.ContactTable.Id.ColumnName + "\""
            + "),''))", SortField.SortOrder.Ascending, BoxNameString);

        #endregion Virtual
	}
}

namespace RenriVel.Storage.Application
{
	internal static partial class CategorySort
	{
		/// <summary>
		/// Each label of a GetCategorySortKey key becomes its display name, so "Work,Home" yields
		/// "Work, Home" in the user's language; an item without categories stays empty.
		/// </summary>
		public static IComparable LocalizeCategories(IComparable categoryNames)
		{
			// Empty input, such as the '' the Category sort yields for a contact without
			// categories, returns at once without touching the account manager.
			if ((String)categoryNames == String.Empty)
				return String.Empty;
			// Program.AccountManager must implement IAccountWithCategoriesManagement; otherwise
			// this cast throws InvalidCastException on the first non-empty key.
			var account = (RenriVel.Accounts.IAccountWithCategoriesManagement)Program.AccountManager;
			// Splits the comma list of ids, maps each id through GetCategoryDisplayName in the
			// given order, and joins the names with ", ". For example, "3,7" becomes the name of
			// 3, then ", ", then the name of 7.
			return String.Join(", ", ((String)categoryNames).Split(',').Select(account.GetCategoryDisplayName).ToArray());
		}
	}
}
