/*
 * Reads contact records from a database and turns each row of contact_index.ContactItems into a
 * ContactRepositoryItem. The constructor prepares one parameterised command per child table, plus
 * one for stored property blobs, and looks up every column position by name once. Load is given a
 * reader positioned on a contact row. It reads that row's columns by ordinal, then passes the row
 * id to LoadEmails, LoadHomePages, LoadTelephones, LoadAddresses, LoadIM, LoadAvatar, LoadCard and
 * the inherited LoadCategoryNames, so one contact costs several further queries. Each helper takes
 * the inherited read lock and then locks its own command object, because all callers share the
 * prepared commands and their parameter lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RenriVel.Contact;
using RenriVel.iCalendar;
using RenriVel.Mail;
using RenriVel.Streams;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;

namespace RenriVel.Importers.Version6.Storage
{
    /// <summary>
    /// Specialises the inherited item repository for contacts. The base constructor receives the
    /// contact table name and two arrays of names. The base class supplies databaseConnection,
    /// databaseLock, AddParameter, ClearParameters and LoadCategoryNames, which every method below
    /// relies on.
    /// </summary>
    class DbContactRepository : DbItemRepository<IContactRepositoryItem>
    {
        /// <summary>
        /// These commands are created and prepared once, in the constructor, and reused for every
        /// contact. Each one is guarded by a lock on itself, because AddParameter and
        /// ClearParameters change its parameter list. Two threads that share a command must not
        /// interleave between binding parameters, executing and clearing.
        /// </summary>
        private readonly IDbCommand loadDataCommand;
        private readonly IDbCommand loadEmailCommand;
        private readonly IDbCommand loadHomepageCommand;
        private readonly IDbCommand loadTelephoneCommand;
        private readonly IDbCommand loadAddressCommand;
        private readonly IDbCommand loadIMCommand;

        /// <summary>
        /// Column positions in contact_index.ContactItems, resolved once by name in the constructor
        /// so Load can read by index instead of looking up names on every row. They are correct
        /// only while the reader passed to Load has the same column layout as the SELECT * used to
        /// resolve them.
        /// </summary>
        private readonly int ordinalId;

        private readonly int ordinalUniqueId;

        private readonly int ordinalVersionId;

        private readonly int ordinalSyncFlags;

        private readonly int ordinalFolder;

        private readonly int ordinalSyncFolder;

        private readonly int ordinalType;

        private readonly int ordinalAccount;

        private readonly int ordinalFlags;

        private readonly int ordinalGender;

        private readonly int ordinalBirthday;

        private readonly int ordinalSalutation;

        private readonly int ordinalFirstName;

        private readonly int ordinalMiddleName;

        private readonly int ordinalLastName;

        private readonly int ordinalSuffix;

        private readonly int ordinalDisplayName;

        private readonly int ordinalNickName;

        private readonly int ordinalInitials;

        private readonly int ordinalFileAs;

        private readonly int ordinalListSubscribe;

        private readonly int ordinalListUnsubscribe;

        private readonly int ordinalListHelp;

        private readonly int ordinalComment;

        private readonly int ordinalDescription;

        private readonly int ordinalOrganization;

        private readonly int ordinalTitle;

        private readonly int ordinalLanguageList;

        private readonly int ordinalPrefix;

        private readonly int ordinalAssistantsName;

        private readonly int ordinalAssistantsPhone;

        private readonly int ordinalManagersName;

        private readonly int ordinalManagersPhone;

        private readonly int ordinalReferredBy;

        private readonly int ordinalSpouse;

        private readonly int ordinalChildren;

        private readonly int ordinalAnniversary;

        private readonly int ordinalHobbies;

        private readonly int ordinalDepartment;

        private readonly int ordinalCreated;

        private readonly int ordinalUpdated;

        private readonly int ordinalProfession;

        private readonly int ordinalOffice;

        private readonly int ordinalBankAccount;

        private readonly int ordinalClass;
        private readonly int ordinalComponentUid;
        /// <summary>
        /// Column positions for the child tables, resolved the same way as the contact columns. The
        /// Load* helpers read the SELECT * result of their prepared command with these ordinals.
        /// The query that produced an ordinal block and the query a helper runs must therefore
        /// return columns in the same order.
        /// </summary>
        private readonly int ordinalEmailEmail;
        private readonly int ordinalEmailDisplayName;
        private readonly int ordinalEmailPurpose;
        private readonly int ordinalEmailDescription;
        private readonly int ordinalEmailIsPrimary;
        private readonly int ordinalHomepageUrl;
        private readonly int ordinalHomepagePurpose;
        private readonly int ordinalHomepageDescription;
        private readonly int ordinalTelephonePrefix;
        private readonly int ordinalTelephoneTelephone;
        private readonly int ordinalTelephoneSuffix;
        private readonly int ordinalTelephonePurpose;
        private readonly int ordinalTelephoneDescription;
        private readonly int ordinalTelephoneIsPrimary;
        private readonly int ordinalAddressMailingName;
        private readonly int ordinalAddressStreet;
        private readonly int ordinalAddressCity;
        private readonly int ordinalAddressCounty;
        private readonly int ordinalAddressCountry;
        private readonly int ordinalAddressZip;
        private readonly int ordinalAddressPurpose;
        private readonly int ordinalAddressDescription;
        private readonly int ordinalAddressGeo;
        private readonly int ordinalAddressIsPrimary;
        private readonly int ordinalIMDisplayName;
        private readonly int ordinalIMImType;
        private readonly int ordinalIMUin;
        private readonly int ordinalIMUri;
        private readonly int ordinalIMSpecificUin;
        private readonly int ordinalIMPurpose;
        private readonly int ordinalIMDescription;
        private readonly int ordinalIMGroup;

        /// <summary>
        /// All command and ordinal fields are readonly, so they can only be assigned here. The base
        /// constructor must have left databaseConnection usable, because CreateCommand and
        /// ExecuteReader are called on it right away. If any step below throws, no repository is
        /// produced.
        /// </summary>
        public DbContactRepository(DataStore dataStore)
            : base(dataStore, "", 32768,
            "contact_index.ContactItems",
            new[] { "contact_index", "contact_data" },
            new[] { "folders", "category_index" })
        {
            loadDataCommand = databaseConnection.CreateCommand();
            // Fetches one stored blob for an item, keyed by item id, property name and property
            // id. LoadProperty binds the three parameters on each call and removes them
            // afterwards.
            loadDataCommand.CommandText = "SELECT \"properties\" FROM contact_data.ContactItemContents WHERE id=@id and propertyName = @propertyName AND propertyId = @propertyId";
            // The command is prepared before it has any parameters. The parameters are added and
            // cleared around each execution rather than kept on the command.
            loadDataCommand.Prepare();
            
            loadEmailCommand = databaseConnection.CreateCommand();
            // Every child-row query filters on parentId, which receives the contact's id. It
            // returns one row per email, homepage, telephone, address or IM entry of that contact.
            loadEmailCommand.CommandText = "SELECT * FROM contact_index.ContactEmails WHERE parentId=@parentId";
            loadEmailCommand.Prepare();

            loadHomepageCommand = databaseConnection.CreateCommand();
            // Homepages, telephones and addresses are queried by bare table name, while their
            // ordinals come from contact_index-qualified probes below. Both names must resolve to
            // tables with the same column order for the ordinals to hit the right columns.
            loadHomepageCommand.CommandText = "SELECT * FROM ContactHomepages WHERE parentId=@parentId";
            loadHomepageCommand.Prepare();

            loadTelephoneCommand = databaseConnection.CreateCommand();
            loadTelephoneCommand.CommandText = "SELECT * FROM ContactTelephones WHERE parentId=@parentId";
            loadTelephoneCommand.Prepare();

            loadAddressCommand = databaseConnection.CreateCommand();
            loadAddressCommand.CommandText = "SELECT * FROM ContactAddresses WHERE parentId=@parentId";
            loadAddressCommand.Prepare();

            loadIMCommand = databaseConnection.CreateCommand();
            loadIMCommand.CommandText = "SELECT * FROM contact_index.ContactIM WHERE parentId=@parentId";
            loadIMCommand.Prepare();

            // Each of these blocks runs SELECT * only to learn the table's column layout. Read is
            // never called, so no row data is consumed. GetOrdinal with a column name the table
            // lacks throws, which aborts construction.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM contact_index.ContactItems;";
                using (IDataReader reader = command.ExecuteReader())
                {
                    ordinalId = reader.GetOrdinal("id");
                    ordinalUniqueId = reader.GetOrdinal("uniqueId");
                    ordinalVersionId = reader.GetOrdinal("versionId");
                    ordinalSyncFlags = reader.GetOrdinal("syncFlags");
                    ordinalFolder = reader.GetOrdinal("folder");
                    ordinalSyncFolder = reader.GetOrdinal("syncFolder");
                    ordinalType = reader.GetOrdinal("type");
                    ordinalAccount = reader.GetOrdinal("account");
                    ordinalFlags = reader.GetOrdinal("flags");
                    ordinalGender = reader.GetOrdinal("gender");
                    ordinalBirthday = reader.GetOrdinal("birthday");
                    ordinalSalutation = reader.GetOrdinal("salutation");
                    ordinalFirstName = reader.GetOrdinal("firstName");
                    ordinalMiddleName = reader.GetOrdinal("middleName");
                    ordinalLastName = reader.GetOrdinal("lastName");
                    ordinalSuffix = reader.GetOrdinal("suffix");
                    ordinalDisplayName = reader.GetOrdinal("displayName");
                    ordinalNickName = reader.GetOrdinal("nickName");
                    ordinalInitials = reader.GetOrdinal("initials");
                    ordinalFileAs = reader.GetOrdinal("fileAs");
                    ordinalListSubscribe = reader.GetOrdinal("listSubscribe");
                    ordinalListUnsubscribe = reader.GetOrdinal("listUnsubscribe");
                    ordinalListHelp = reader.GetOrdinal("listHelp");
                    ordinalComment = reader.GetOrdinal("comment");
                    ordinalDescription = reader.GetOrdinal("description");
                    ordinalOrganization = reader.GetOrdinal("organization");
                    ordinalTitle = reader.GetOrdinal("title");
                    ordinalLanguageList = reader.GetOrdinal("languageList");
                    ordinalPrefix = reader.GetOrdinal("prefix");
                    ordinalAssistantsName = reader.GetOrdinal("assistantsName");
                    ordinalAssistantsPhone = reader.GetOrdinal("assistantsPhone");
                    ordinalManagersName = reader.GetOrdinal("managersName");
                    ordinalManagersPhone = reader.GetOrdinal("managersPhone");
                    ordinalReferredBy = reader.GetOrdinal("referredBy");
                    ordinalSpouse = reader.GetOrdinal("spouse");
                    ordinalChildren = reader.GetOrdinal("children");
                    ordinalAnniversary = reader.GetOrdinal("anniversary");
                    ordinalHobbies = reader.GetOrdinal("hobbies");
                    ordinalDepartment = reader.GetOrdinal("department");
                    ordinalCreated = reader.GetOrdinal("created");
                    ordinalUpdated = reader.GetOrdinal("updated");
                    ordinalProfession = reader.GetOrdinal("profession");
                    ordinalOffice = reader.GetOrdinal("office");
                    ordinalBankAccount = reader.GetOrdinal("bankAccount");
                    ordinalClass = reader.GetOrdinal("class");
                    ordinalComponentUid = reader.GetOrdinal("componentUid");
                }
            }

            // Layout probe for the email table. Its five ordinals are used by LoadEmails.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM contact_index.ContactEmails";
                using (IDataReader reader = command.ExecuteReader())
                {
                    ordinalEmailEmail = reader.GetOrdinal("email");
                    ordinalEmailDisplayName = reader.GetOrdinal("displayName");
                    ordinalEmailPurpose = reader.GetOrdinal("purpose");
                    ordinalEmailDescription = reader.GetOrdinal("description");
                    ordinalEmailIsPrimary = reader.GetOrdinal("isPrimary");
                }
            }

            // Layout probe for the homepage table. The url, purpose and description ordinals are
            // used by LoadHomePages.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM contact_index.ContactHomepages;";
                using (IDataReader reader = command.ExecuteReader())
                {
                    ordinalHomepageUrl = reader.GetOrdinal("url");
                    ordinalHomepagePurpose = reader.GetOrdinal("purpose");
                    ordinalHomepageDescription = reader.GetOrdinal("description");
                }
            }

            // Layout probe for the telephone table. Its six ordinals are used by LoadTelephones.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM contact_index.ContactTelephones;";
                using (IDataReader reader = command.ExecuteReader())
                {
                    ordinalTelephonePrefix = reader.GetOrdinal("prefix");
                    ordinalTelephoneTelephone = reader.GetOrdinal("telephone");
                    ordinalTelephoneSuffix = reader.GetOrdinal("suffix");
                    ordinalTelephonePurpose = reader.GetOrdinal("purpose");
                    ordinalTelephoneDescription = reader.GetOrdinal("description");
                    ordinalTelephoneIsPrimary = reader.GetOrdinal("isPrimary");
                }
            }

            // Layout probe for the address table. Its ten ordinals are used by LoadAddresses.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM contact_index.ContactAddresses;";
                using (IDataReader reader = command.ExecuteReader())
                {
                    ordinalAddressMailingName = reader.GetOrdinal("mailingName");
                    ordinalAddressStreet = reader.GetOrdinal("street");
                    ordinalAddressCity = reader.GetOrdinal("city");
                    ordinalAddressCounty = reader.GetOrdinal("county");
                    ordinalAddressCountry = reader.GetOrdinal("country");
                    ordinalAddressZip = reader.GetOrdinal("zip");
                    ordinalAddressPurpose = reader.GetOrdinal("purpose");
                    ordinalAddressDescription = reader.GetOrdinal("description");
                    ordinalAddressGeo = reader.GetOrdinal("geo");
                    ordinalAddressIsPrimary = reader.GetOrdinal("isPrimary");
                }
            }

            // Layout probe for the IM table. Its eight ordinals are used by LoadIM, including
            // group, which is the one column that LoadIM checks for DBNull.
            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                command.CommandText = "SELECT * FROM contact_index.ContactIM;";
                using (IDataReader reader = command.ExecuteReader())
                {
                    ordinalIMDisplayName = reader.GetOrdinal("displayName");
                    ordinalIMImType = reader.GetOrdinal("imType");
                    ordinalIMUin = reader.GetOrdinal("uin");
                    ordinalIMUri = reader.GetOrdinal("uri");
                    ordinalIMSpecificUin = reader.GetOrdinal("specificUin");
                    ordinalIMPurpose = reader.GetOrdinal("purpose");
                    ordinalIMDescription = reader.GetOrdinal("description");
                    ordinalIMGroup = reader.GetOrdinal("group");
                }
            }
        }

        /// <summary>
        /// Disposes the six prepared commands, each behind a null check, and then hands off to the
        /// base class's disposal. It does the same work whether disposing is true or false; the
        /// flag is only passed on to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (loadDataCommand != null)
            {
                loadDataCommand.Dispose();
            }

            if (loadEmailCommand != null)
            {
                loadEmailCommand.Dispose();
            }

            if (loadHomepageCommand != null)
            {
                loadHomepageCommand.Dispose();
            }

            if (loadTelephoneCommand != null)
            {
                loadTelephoneCommand.Dispose();
            }

            if (loadAddressCommand != null)
            {
                loadAddressCommand.Dispose();
            }

            if (loadIMCommand != null)
            {
                loadIMCommand.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one contact from the row the reader is currently on. The caller positions the
        /// reader; this method never calls Read on it.
        /// </summary>
        protected override IContactRepositoryItem Load(IDataReader reader)
        {
            try
            {
                // The id is read first and reused as the key for every child-table and property
                // lookup below. GetInt64 returns a signed value, and the cast to ulong is
                // unchecked by default, so a stored -1 would become 18446744073709551615. The
                // folder and sync columns are cast the same way.
                ulong itemId = (ulong)reader.GetInt64(ordinalId);

                // Arguments are evaluated left to right, so the helpers run in the order listed,
                // each issuing its own query while this reader is still open. Only componentUid,
                // uniqueId and versionId are checked for DBNull and mapped to null; other text
                // columns go straight through GetString. SpecifyKind changes only the Kind, never
                // the clock value. Birthday and anniversary are labelled Utc, and created and
                // updated are labelled Local. languageList passes through LoadStringArray.
                return new ContactRepositoryItem(
                    itemId,
                    (RenriVel.Storage.ItemFlags)reader.GetInt64(ordinalFlags),
                    (RenriVel.Contact.ContactType)reader.GetInt64(ordinalType),
                    (RenriVel.Contact.Gender)reader.GetInt64(ordinalGender),
                    DateTime.SpecifyKind(reader.GetDateTime(ordinalBirthday), DateTimeKind.Utc),
                    new RenriVel.Contact.ContactName(
                        reader.GetString(ordinalPrefix),
                        reader.GetString(ordinalFirstName),
                        reader.GetString(ordinalMiddleName),
                        reader.GetString(ordinalLastName),
                        reader.GetString(ordinalSuffix),
                        reader.GetString(ordinalDisplayName),
                        reader.GetString(ordinalNickName),
                        reader.GetString(ordinalInitials),
                        reader.GetString(ordinalSalutation)),
                    reader.GetString(ordinalFileAs),
                    reader.GetString(ordinalListSubscribe),
                    reader.GetString(ordinalListUnsubscribe),
                    reader.GetString(ordinalListHelp),
                    LoadEmails(itemId),
                    LoadHomePages(itemId),
                    LoadTelephones(itemId),
                    LoadAddresses(itemId),
                    LoadIM(itemId),
                    reader.GetString(ordinalComment),
                    reader.GetString(ordinalDescription),
                    reader.GetString(ordinalOrganization),
                    reader.GetString(ordinalTitle),
                    new List<string>(LoadStringArray(reader.GetString(ordinalLanguageList))),
                    LoadAvatar(itemId),
                    null,
                    reader.IsDBNull(ordinalComponentUid) ? null : reader.GetString(ordinalComponentUid),
                    LoadCard(itemId),
                    reader.GetString(ordinalAssistantsName),
                    reader.GetString(ordinalAssistantsPhone),
                    reader.GetString(ordinalManagersName),
                    reader.GetString(ordinalManagersPhone),
                    reader.GetString(ordinalReferredBy),
                    reader.GetString(ordinalSpouse),
                    reader.GetString(ordinalChildren),
                    DateTime.SpecifyKind(reader.GetDateTime(ordinalAnniversary), DateTimeKind.Utc),
                    reader.GetString(ordinalHobbies),
                    reader.GetString(ordinalDepartment),
                    DateTime.SpecifyKind(reader.GetDateTime(ordinalCreated), DateTimeKind.Local),
                    DateTime.SpecifyKind(reader.GetDateTime(ordinalUpdated), DateTimeKind.Local),
                    reader.GetString(ordinalProfession),
                    reader.GetString(ordinalOffice),
                    reader.GetString(ordinalBankAccount),
                    (ulong)reader.GetInt64(ordinalFolder),
                    (reader[ordinalUniqueId] is DBNull) ? null : (string)reader[ordinalUniqueId],
                    (reader[ordinalVersionId] is DBNull) ? null : (byte[])reader[ordinalVersionId],
                    (ulong)reader.GetInt64(ordinalSyncFlags),
                    (ulong)reader.GetInt64(ordinalSyncFolder),
                    ContactClass.FromString(reader.GetString(ordinalClass)),
                    LoadCategoryNames(itemId),
                    DateTime.MinValue,
                    0);
            }
            catch (InvalidCastException ex)
            {
                // Only an InvalidCastException is handled here, including one thrown inside a
                // Load* helper; any other exception passes out untouched. Most typed reads are
                // repeated one at a time, in a fixed order. A read that throws writes that field's
                // name into ex.Data under the key "ordinal", so the catcher can see which column
                // held an unexpected type. The values read are discarded; only the change to
                // ex.Data matters.
                try
                {
                    reader.GetInt64(ordinalFlags);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalFlags");
                }

                try
                {
                    reader.GetInt64(ordinalType);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalType");
                }

                try
                {
                    reader.GetInt64(ordinalGender);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalGender");
                }

                try
                {
                    reader.GetDateTime(ordinalBirthday);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalBirthday");
                }

                try
                {
                    reader.GetString(ordinalPrefix);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalPrefix");
                }

                try
                {
                    reader.GetString(ordinalFirstName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalFirstName");
                }

                try
                {
                    reader.GetString(ordinalMiddleName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalMiddleName");
                }

                try
                {
                    reader.GetString(ordinalLastName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalLastName");
                }

                try
                {
                    reader.GetString(ordinalSuffix);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalSuffix");
                }

                try
                {
                    reader.GetString(ordinalDisplayName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalDisplayName");
                }

                try
                {
                    reader.GetString(ordinalNickName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalNickName");
                }

                try
                {
                    reader.GetString(ordinalInitials);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalInitials");
                }

                try
                {
                    reader.GetString(ordinalSalutation);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalSalutation");
                }

                try
                {
                    reader.GetString(ordinalFileAs);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalFileAs");
                }

                try
                {
                    reader.GetString(ordinalListSubscribe);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalListSubscribe");
                }

                try
                {
                    reader.GetString(ordinalListUnsubscribe);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalListUnsubscribe");
                }

                try
                {
                    reader.GetString(ordinalListHelp);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalListHelp");
                }

                try
                {
                    reader.GetString(ordinalComment);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalComment");
                }

                try
                {
                    reader.GetString(ordinalDescription);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalDescription");
                }

                try
                {
                    reader.GetString(ordinalOrganization);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalOrganization");
                }

                try
                {
                    reader.GetString(ordinalTitle);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalTitle");
                }

                try
                {
                    reader.GetString(ordinalLanguageList);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalLanguageList");
                }

                try
                {
                    reader.GetString(ordinalAssistantsName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalAssistantsName");
                }

                try
                {
                    reader.GetString(ordinalAssistantsPhone);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalAssistantsPhone");
                }

                try
                {
                    reader.GetString(ordinalManagersName);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalManagersName");
                }

                try
                {
                    reader.GetString(ordinalManagersPhone);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalManagersPhone");
                }

                try
                {
                    reader.GetString(ordinalReferredBy);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalReferredBy");
                }

                try
                {
                    reader.GetString(ordinalSpouse);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalSpouse");
                }

                try
                {
                    reader.GetString(ordinalChildren);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalChildren");
                }

                try
                {
                    reader.GetDateTime(ordinalAnniversary);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalAnniversary");
                }

                try
                {
                    reader.GetString(ordinalHobbies);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalHobbies");
                }

                try
                {
                    reader.GetString(ordinalDepartment);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalDepartment");
                }

                try
                {
                    reader.GetDateTime(ordinalCreated);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalCreated");
                }

                try
                {
                    reader.GetDateTime(ordinalUpdated);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalUpdated");
                }

                try
                {
                    reader.GetString(ordinalProfession);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalProfession");
                }

                try
                {
                    reader.GetString(ordinalOffice);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalOffice");
                }

                try
                {
                    reader.GetString(ordinalBankAccount);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalBankAccount");
                }

                try
                {
                    reader.GetString(ordinalAccount);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalAccount");
                }

                try
                {
                    reader.GetInt64(ordinalFolder);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalFolder");
                }

                try
                {
                    reader.GetInt64(ordinalSyncFlags);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalSyncFlags");
                }

                try
                {
                    reader.GetInt64(ordinalSyncFolder);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalSyncFolder");
                }
                
                try
                {
                    reader.GetString(ordinalClass);
                }
                catch
                {
                    ex.Data.Add("ordinal", "ordinalClass");
                }

                // A bare throw rethrows the original exception object with its stack trace intact,
                // now carrying any ex.Data entry the probes added. Load never returns a partly
                // built item.
                throw;
            }
        }

        /// <summary>
        /// Returns the raw bytes of one stored property. The result is null when no row matches,
        /// because ExecuteScalar then returns null. It is also null when the value is not a byte
        /// array, such as DBNull, because the as cast yields null.
        /// </summary>
        public byte[] LoadProperty(ulong itemId, string propertyName, string propertyId)
        {
            // The inherited read lock is taken before the command lock. Every helper in this class
            // uses the same order, so the two locks are always nested the same way.
            using (databaseLock.ReadLock())
            {
                lock (loadDataCommand)
                {
                    try
                    {
                        // Parameters are added fresh on each call. The finally block clears them
                        // even when ExecuteScalar throws, so the next caller does not find stale
                        // @id, @propertyName or @propertyId entries on the shared command.
                        AddParameter(loadDataCommand, "@id", itemId);
                        AddParameter(loadDataCommand, "@propertyName", propertyName);
                        AddParameter(loadDataCommand, "@propertyId", propertyId);
                        return loadDataCommand.ExecuteScalar() as byte[];
                    }
                    finally
                    {
                        ClearParameters(loadDataCommand);
                    }
                }
            }
        }

        /// <summary>
        /// Avatar bytes are stored under the property name "avatar". Load passes them to the
        /// contact unparsed, and they are null when nothing is stored.
        /// </summary>
        public byte[] LoadAvatar(ulong id)
        {
            return LoadProperty(id, "avatar", "");
        }

        /// <summary>
        /// Parses the stored "card" property into a Card. Null comes back both when nothing is
        /// stored and when parsing throws FormatException, so callers cannot tell the two cases
        /// apart. Any other exception from the Card constructor still propagates into Load.
        /// </summary>
        public Card LoadCard(ulong id)
        {
            byte[] vCardData = LoadProperty(id, "card", "");

            if (vCardData != null)
            {
                // The byte array is wrapped in a ScatteredMemoryStream so the Card constructor can
                // read it as a stream.
                var memStream = new ScatteredMemoryStream(vCardData);

                try
                {
                    return new Card(memStream);
                }
                catch (FormatException)
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Returns one ContactEmail per email row whose parentId equals id, in the order the
        /// database returns them. An id with no rows yields an empty list, never null.
        /// </summary>
        public List<ContactEmail> LoadEmails(ulong id)
        {
            List<ContactEmail> emails = new List<ContactEmail>();

            using (databaseLock.ReadLock())
            {
                lock (loadEmailCommand)
                {
                    AddParameter(loadEmailCommand, "@parentId", id);
            
                    using (IDataReader reader = loadEmailCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Display name and address are passed to MailAddress in that order.
                            // isPrimary becomes the last constructor argument: 0 maps to 100 and
                            // any other value maps to 1. A row with isPrimary 1 therefore gets 1,
                            // and a row with isPrimary 0 gets 100. LoadTelephones and
                            // LoadAddresses use the same mapping.
                            emails.Add(new ContactEmail(
                                new MailAddress(reader.GetString(ordinalEmailDisplayName), reader.GetString(ordinalEmailEmail)),
                                reader.GetString(ordinalEmailPurpose),
                                reader.GetString(ordinalEmailDescription),
                                (reader.GetInt64(ordinalEmailIsPrimary) == 0) ? 100 : 1));
                        }
                    }

                    // Parameters are cleared once the reader has been disposed. This leaves the
                    // shared command without @parentId for the next caller, which adds its own.
                    ClearParameters(loadEmailCommand);
                }
            }

            return emails;
        }

        /// <summary>
        /// Follows the LoadEmails pattern for homepage rows. Each row yields url, purpose and
        /// description, with no primary flag. No rows gives an empty list.
        /// </summary>
        public List<ContactHomepage> LoadHomePages(ulong id)
        {
            List<ContactHomepage> homepages = new List<ContactHomepage>();

            using (databaseLock.ReadLock())
            {
                lock (loadHomepageCommand)
                {
                    AddParameter(loadHomepageCommand, "@parentId", id);
            
                    using (IDataReader reader = loadHomepageCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            homepages.Add(new ContactHomepage(
                                reader.GetString(ordinalHomepageUrl),
                                reader.GetString(ordinalHomepagePurpose),
                                reader.GetString(ordinalHomepageDescription)));
                        }
                    }

                    ClearParameters(loadHomepageCommand);
                }
            }

            return homepages;
        }

        /// <summary>
        /// Follows the LoadEmails pattern for telephone rows. Each number is kept as separate
        /// prefix, telephone and suffix strings. isPrimary maps 0 to 100 and anything else to 1.
        /// </summary>
        public List<ContactTelephone> LoadTelephones(ulong id)
        {
            List<ContactTelephone> telephones = new List<ContactTelephone>();

            using (databaseLock.ReadLock())
            {
                lock (loadTelephoneCommand)
                {
                    AddParameter(loadTelephoneCommand, "@parentId", id);
            
                    using (IDataReader reader = loadTelephoneCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            telephones.Add(new ContactTelephone(
                                reader.GetString(ordinalTelephonePrefix),
                                reader.GetString(ordinalTelephoneTelephone),
                                reader.GetString(ordinalTelephoneSuffix),
                                reader.GetString(ordinalTelephonePurpose),
                                reader.GetString(ordinalTelephoneDescription),
                                (reader.GetInt64(ordinalTelephoneIsPrimary) == 0) ? 100 : 1));
                        }
                    }

                    ClearParameters(loadTelephoneCommand);
                }
            }

            return telephones;
        }

        /// <summary>
        /// Follows the LoadEmails pattern for address rows, with ten columns per row. geo is passed
        /// on as a plain string. isPrimary maps 0 to 100 and anything else to 1.
        /// </summary>
        public List<ContactAddress> LoadAddresses(ulong id)
        {
            List<ContactAddress> addresses = new List<ContactAddress>();

            using (databaseLock.ReadLock())
            {
                lock (loadAddressCommand)
                {
                    AddParameter(loadAddressCommand, "@parentId", id);
            
                    using (IDataReader reader = loadAddressCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            addresses.Add(new ContactAddress(
                                reader.GetString(ordinalAddressMailingName),
                                reader.GetString(ordinalAddressStreet),
                                reader.GetString(ordinalAddressCity),
                                reader.GetString(ordinalAddressCounty),
                                reader.GetString(ordinalAddressCountry),
                                reader.GetString(ordinalAddressZip),
                                reader.GetString(ordinalAddressPurpose),
                                reader.GetString(ordinalAddressDescription),
                                reader.GetString(ordinalAddressGeo),
                                (reader.GetInt64(ordinalAddressIsPrimary) == 0) ? 100 : 1));
                        }
                    }

                    ClearParameters(loadAddressCommand);
                }
            }

            return addresses;
        }

        /// <summary>
        /// Follows the LoadEmails pattern for IM rows and returns an empty list when the contact
        /// has none.
        /// </summary>
        public List<ContactIM> LoadIM(ulong id)
        {
            List<ContactIM> ims = new List<ContactIM>();

            using (databaseLock.ReadLock())
            {
                lock (loadIMCommand)
                {
                    AddParameter(loadIMCommand, "@parentId", id);

                    using (IDataReader reader = loadIMCommand.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // imType is cast straight to IMType. An enum cast accepts any integer,
                            // so a stored value with no matching IMType member still loads. group
                            // is the only column here checked for DBNull, and it maps to
                            // string.Empty rather than null.
                            ims.Add(new ContactIM(
                                reader.GetString(ordinalIMDisplayName),
                                (IMType)reader.GetInt64(ordinalIMImType),
                                reader.GetString(ordinalIMUin),
                                reader.GetString(ordinalIMUri),
                                reader.GetString(ordinalIMSpecificUin),
                                reader.GetString(ordinalIMPurpose),
                                reader.GetString(ordinalIMDescription),
                                reader.IsDBNull(ordinalIMGroup) ? string.Empty : reader.GetString(ordinalIMGroup)));
                        }
                    }

                    ClearParameters(loadIMCommand);
                }
            }

            return ims;
        }

        /// <summary>
        /// Splits a comma-separated list and drops empty pieces. For example, "en,,de," gives
        /// ["en", "de"], and an empty string gives an empty array. Spaces are not trimmed, so "en,
        /// de" gives "en" and " de". Load copies the result into a new List&lt;string&gt;.
        /// </summary>
        private string[] LoadStringArray(string data)
        {
            return data.Split(new [] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
