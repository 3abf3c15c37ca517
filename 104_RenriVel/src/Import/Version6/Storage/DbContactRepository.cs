/*
 * Reads contact items from a version-6 database and builds one contact repository item per row.
 * The constructor prepares six parameterized commands. It also finds every column position once,
 * by opening a reader over each contact table and asking for the ordinal of each column name. Load
 * reads the current item row by those positions. Keyed by the row id, it then runs child queries
 * for emails, homepages, telephones, addresses and IM entries, plus property lookups for the
 * avatar and card blobs. Each loader locks its own shared command while binding and reading.
 * OnDisposing releases all six commands before the base class's own disposal runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using RenriVel.Contact;
using RenriVel.HtmlConversion;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Streams;
using RenriVel.VObject;

namespace RenriVel.Import.Version6.Storage;

/// <summary>
/// databaseConnection, databaseLock, AddParameter and LoadCategoryNames are not declared here and
/// come from the base class. This class adds the contact-specific mapping from rows to items.
/// </summary>
internal class DbContactRepository : DbItemRepository<IContactRepositoryItem>
{
    /// <summary>
    /// Fetches the "properties" blob for one item, property name and property id. LoadAvatar and
    /// LoadCard both go through LoadProperty, which locks this command because its parameter values
    /// are bound anew on every call.
    /// </summary>
    private readonly IDbCommand loadDataCommand;

    /// <summary>
    /// Returns every email row whose parentId is the given item id. The rows are read with the
    /// ordinalEmail positions resolved in the constructor.
    /// </summary>
    private readonly IDbCommand loadEmailCommand;

    /// <summary>
    /// The ordinalHomepage positions applied to this query's rows were resolved against
    /// contact_index.ContactHomepages. This query's columns must therefore come back in that
    /// table's order.
    /// </summary>
    private readonly IDbCommand loadHomepageCommand;

    /// <summary>
    /// Its rows are read with the ordinalTelephone positions, which were resolved against
    /// contact_index.ContactTelephones, so the column order must match that table.
    /// </summary>
    private readonly IDbCommand loadTelephoneCommand;

    /// <summary>
    /// Its rows are read with the ordinalAddress positions, which were resolved against
    /// contact_index.ContactAddresses, so the column order must match that table.
    /// </summary>
    private readonly IDbCommand loadAddressCommand;

    /// <summary>
    /// Returns IM rows for an item. The group column may be NULL, and LoadIM turns that into an
    /// empty string.
    /// </summary>
    private readonly IDbCommand loadIMCommand;

    #region ordinal fields

    /// <summary>
    /// This position and those below it belong to contact_index.ContactItems and are set once in
    /// the constructor. Load reads every row through them, so renaming or removing a column makes
    /// construction fail instead of each load.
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
    /// Positions inside ContactEmails results. They fit loadEmailCommand rows because both queries
    /// select every column of the same table.
    /// </summary>
    private readonly int ordinalEmailEmail;

    private readonly int ordinalEmailDisplayName;

    private readonly int ordinalEmailPurpose;

    private readonly int ordinalEmailDescription;

    private readonly int ordinalEmailIsPrimary;

    private readonly int ordinalHomepageUrl;

    private readonly int ordinalHomepagePurpose;

    private readonly int ordinalHomepageDescription;

    /// <summary>
    /// Telephone positions. These prefix and suffix columns belong to ContactTelephones, not to the
    /// item-level prefix and suffix above.
    /// </summary>
    private readonly int ordinalTelephonePrefix;

    private readonly int ordinalTelephoneTelephone;

    private readonly int ordinalTelephoneSuffix;

    private readonly int ordinalTelephonePurpose;

    private readonly int ordinalTelephoneDescription;

    private readonly int ordinalTelephoneIsPrimary;

    /// <summary>
    /// Address positions, used only by LoadAddresses.
    /// </summary>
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

    /// <summary>
    /// IM positions, used only by LoadIM. The group position may point at a NULL value.
    /// </summary>
    private readonly int ordinalIMDisplayName;

    private readonly int ordinalIMImType;

    private readonly int ordinalIMUin;

    private readonly int ordinalIMUri;

    private readonly int ordinalIMSpecificUin;

    private readonly int ordinalIMPurpose;

    private readonly int ordinalIMDescription;

    private readonly int ordinalIMGroup;

    #endregion

    /// <summary>
    /// The base constructor receives the contact item table name and two lists of names. Once it
    /// returns, databaseConnection is usable, because every command below is created from it.
    /// </summary>
    public DbContactRepository(DataStore dataStore) : base(
        dataStore, string.Empty, 32768ul,
        "contact_index.ContactItems",
        new[] {"contact_index", "contact_data"},
        new[] {"folders", "category_index"})
    {
        // Each command is created and prepared once here and reused for every item. Values are
        // bound per call, and the command object itself serves as the lock that stops two callers
        // from binding at the same time.
        this.loadDataCommand = this.databaseConnection.CreateCommand();
        this.loadDataCommand.CommandText =
            "SELECT \"properties\" FROM contact_data.ContactItemContents WHERE id=@id and propertyName = @propertyName AND propertyId = @propertyId";
        this.loadDataCommand.Prepare();

        this.loadEmailCommand = this.databaseConnection.CreateCommand();
        this.loadEmailCommand.CommandText =
            "SELECT * FROM contact_index.ContactEmails WHERE parentId=@parentId";
        this.loadEmailCommand.Prepare();

        this.loadHomepageCommand = this.databaseConnection.CreateCommand();
        this.loadHomepageCommand.CommandText = "SELECT * FROM ContactHomepages WHERE parentId=@parentId";
        this.loadHomepageCommand.Prepare();

        this.loadTelephoneCommand = this.databaseConnection.CreateCommand();
        this.loadTelephoneCommand.CommandText =
            "SELECT * FROM ContactTelephones WHERE parentId=@parentId";
        this.loadTelephoneCommand.Prepare();

        this.loadAddressCommand = this.databaseConnection.CreateCommand();
        this.loadAddressCommand.CommandText = "SELECT * FROM ContactAddresses WHERE parentId=@parentId";
        this.loadAddressCommand.Prepare();

        this.loadIMCommand = this.databaseConnection.CreateCommand();
        this.loadIMCommand.CommandText = "SELECT * FROM contact_index.ContactIM WHERE parentId=@parentId";
        this.loadIMCommand.Prepare();

        // A reader is opened over the whole table only to map column names to positions, and Read
        // is never called. GetOrdinal throws IndexOutOfRangeException when a name is absent, so a
        // database that lacks any listed column fails here. The using blocks dispose each reader
        // and command before the next table is opened.
        using (var command = this.databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM contact_index.ContactItems;";
            using var reader = command.ExecuteReader();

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

        // Resolves the email columns. Only the five columns LoadEmails reads are looked up.
        using (var command = this.databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM contact_index.ContactEmails";
            using var reader = command.ExecuteReader();

            ordinalEmailEmail = reader.GetOrdinal("email");
            ordinalEmailDisplayName = reader.GetOrdinal("displayName");
            ordinalEmailPurpose = reader.GetOrdinal("purpose");
            ordinalEmailDescription = reader.GetOrdinal("description");
            ordinalEmailIsPrimary = reader.GetOrdinal("isPrimary");
        }

        // Resolves the three homepage columns that LoadHomePages reads.
        using (var command = this.databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM contact_index.ContactHomepages;";
            using var reader = command.ExecuteReader();

            ordinalHomepageUrl = reader.GetOrdinal("url");
            ordinalHomepagePurpose = reader.GetOrdinal("purpose");
            ordinalHomepageDescription = reader.GetOrdinal("description");
        }

        // Resolves the six telephone columns that LoadTelephones reads, including isPrimary for
        // the priority mapping.
        using (var command = this.databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM contact_index.ContactTelephones;";
            using var reader = command.ExecuteReader();

            ordinalTelephonePrefix = reader.GetOrdinal("prefix");
            ordinalTelephoneTelephone = reader.GetOrdinal("telephone");
            ordinalTelephoneSuffix = reader.GetOrdinal("suffix");
            ordinalTelephonePurpose = reader.GetOrdinal("purpose");
            ordinalTelephoneDescription = reader.GetOrdinal("description");
            ordinalTelephoneIsPrimary = reader.GetOrdinal("isPrimary");
        }

        // Resolves the ten address columns that LoadAddresses reads, in the same order they are
        // passed to ContactAddress.
        using (var command = this.databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM contact_index.ContactAddresses;";
            using var reader = command.ExecuteReader();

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

        // Resolves the eight IM columns. The remaining ContactIM arguments in LoadIM are
        // constants, so they need no positions.
        using (var command = this.databaseConnection.CreateCommand())
        {
            command.CommandText = "SELECT * FROM contact_index.ContactIM;";
            using var reader = command.ExecuteReader();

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

    /// <summary>
    /// Disposes the six prepared commands created in the constructor, then lets the base class
    /// finish its own disposal. The temporary schema commands need nothing here, because their
    /// using blocks already released them.
    /// </summary>
    protected override void OnDisposing()
    {
        this.loadDataCommand.Dispose();
        this.loadEmailCommand.Dispose();
        this.loadHomepageCommand.Dispose();
        this.loadTelephoneCommand.Dispose();
        this.loadAddressCommand.Dispose();
        this.loadIMCommand.Dispose();
        base.OnDisposing();
    }

    /// <summary>
    /// Load record from the current position in the reader and return it as a contact item.
    /// </summary>
    /// <param name="reader">Data reader.</param>
    /// <returns>Contact item data interface.</returns>
    protected override IContactRepositoryItem Load(IDataReader reader)
    {
        // Every column is read with a typed getter. A value that the getter cannot convert throws
        // InvalidCastException, which the catch below annotates before rethrowing.
        try
        {
            // The signed id is cast to unsigned without a range check, so a stored -1 becomes
            // 18446744073709551615. This value keys every child query, property lookup and
            // category lookup made for the row.
            ulong id = (ulong) reader.GetInt64(this.ordinalId);
            // Arguments are positional and must follow the ContactRepositoryItem constructor's
            // order. SpecifyKind labels birthday and anniversary as Local and created and updated
            // as Utc, changing only the label and not the clock value. The comment is HTML-escaped
            // and the language list is split on commas. On DBNull, uniqueId and versionId become
            // null and componentUid becomes empty. Contact keys start as an empty list. Child
            // lists come from separate queries issued while this reader still sits on the row.
            return new ContactRepositoryItem(
                id,
                (ItemFlags)reader.GetInt64(this.ordinalFlags),
                (ContactType) reader.GetInt64(this.ordinalType),
                (Gender) reader.GetInt64(this.ordinalGender),
                DateTime.SpecifyKind(reader.GetDateTime(this.ordinalBirthday), DateTimeKind.Local),
                new RenriVel.Contact.ContactName(
                    reader.GetString(this.ordinalPrefix),
                    reader.GetString(this.ordinalFirstName), reader.GetString(this.ordinalMiddleName),
                    reader.GetString(this.ordinalLastName), reader.GetString(this.ordinalSuffix),
                    reader.GetString(this.ordinalDisplayName), reader.GetString(this.ordinalNickName),
                    reader.GetString(this.ordinalInitials), reader.GetString(this.ordinalSalutation)),
                reader.GetString(this.ordinalFileAs),
                reader.GetString(this.ordinalListSubscribe),
                reader.GetString(this.ordinalListUnsubscribe),
                reader.GetString(this.ordinalListHelp),
                this.LoadEmails(id),
                this.LoadHomePages(id),
                this.LoadTelephones(id),
                this.LoadAddresses(id),
                this.LoadIM(id),
                new List<ContactKey>(), // no more contact keys
                HtmlConversion.HtmlConversion.HtmlEscape(reader.GetString(this.ordinalComment)),
                reader.GetString(this.ordinalDescription),
                reader.GetString(this.ordinalOrganization),
                reader.GetString(this.ordinalTitle),
                new List<string>(this.LoadStringArray(reader.GetString(this.ordinalLanguageList))),
                this.LoadAvatar(id),
                null,
                reader.IsDBNull(this.ordinalComponentUid) ? string.Empty : reader.GetString(this.ordinalComponentUid),
                this.LoadCard(id),
                reader.GetString(this.ordinalAssistantsName),
                reader.GetString(this.ordinalAssistantsPhone),
                reader.GetString(this.ordinalManagersName),
                reader.GetString(this.ordinalManagersPhone),
                reader.GetString(this.ordinalReferredBy),
                reader.GetString(this.ordinalSpouse),
                reader.GetString(this.ordinalChildren),
                DateTime.SpecifyKind(reader.GetDateTime(this.ordinalAnniversary), DateTimeKind.Local),
                reader.GetString(this.ordinalHobbies),
                reader.GetString(this.ordinalDepartment),
                DateTime.SpecifyKind(reader.GetDateTime(this.ordinalCreated), DateTimeKind.Utc),
                DateTime.SpecifyKind(reader.GetDateTime(this.ordinalUpdated), DateTimeKind.Utc),
                reader.GetString(this.ordinalProfession),
                reader.GetString(this.ordinalOffice),
                reader.GetString(this.ordinalBankAccount),
                string.Empty,
                string.Empty,
                string.Empty,
                string.Empty,
                (ulong)reader.GetInt64(this.ordinalFolder),
                reader[this.ordinalUniqueId] is DBNull ? null : (string)reader[this.ordinalUniqueId],
                reader[this.ordinalVersionId] is DBNull ? null : (string)reader[this.ordinalVersionId],
                (ulong) reader.GetInt64(this.ordinalSyncFlags),
                (ulong) reader.GetInt64(this.ordinalSyncFolder),
                ContactClass.FromString(reader.GetString(this.ordinalClass)),
                this.LoadCategoryNames(id),
                DateTime.MinValue,
                0
            );
        }
        catch (InvalidCastException ex)
        {
            // Reached only after the item failed to build. Each probe repeats one column read on
            // this row with the same getter type Load used. A probe that throws stores the field's
            // name in ex.Data under the key "ordinal", so the rethrown exception points at the bad
            // column. The probes run in a fixed order and catch every exception type.
            try
            {
                // The probed set differs from Load's reads: account is probed, while id, uniqueId,
                // versionId and componentUid are not. A column newly read in Load needs its own
                // probe here to be reported. An InvalidCastException raised inside a child loader
                // also lands in this catch; no probe fails then, and the exception is rethrown
                // without an entry.
                reader.GetInt64(this.ordinalFlags);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalFlags");
            }
            try
            {
                reader.GetInt64(this.ordinalType);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalType");
            }
            try
            {
                reader.GetInt64(this.ordinalGender);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalGender");
            }
            try
            {
                // Date columns are probed with GetDateTime alone. The SpecifyKind wrapping in Load
                // only relabels a value that was already read, so only the read can fail.
                reader.GetDateTime(this.ordinalBirthday);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalBirthday");
            }
            try
            {
                // The name parts are probed in the same order as ContactName's arguments in Load:
                // prefix, first, middle, last, suffix, display, nick, initials, salutation.
                reader.GetString(this.ordinalPrefix);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalPrefix");
            }
            try
            {
                reader.GetString(this.ordinalFirstName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalFirstName");
            }
            try
            {
                reader.GetString(this.ordinalMiddleName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalMiddleName");
            }
            try
            {
                reader.GetString(this.ordinalLastName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalLastName");
            }
            try
            {
                reader.GetString(this.ordinalSuffix);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalSuffix");
            }
            try
            {
                reader.GetString(this.ordinalDisplayName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalDisplayName");
            }
            try
            {
                reader.GetString(this.ordinalNickName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalNickName");
            }
            try
            {
                reader.GetString(this.ordinalInitials);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalInitials");
            }
            try
            {
                reader.GetString(this.ordinalSalutation);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalSalutation");
            }
            try
            {
                reader.GetString(this.ordinalFileAs);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalFileAs");
            }
            try
            {
                reader.GetString(this.ordinalListSubscribe);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalListSubscribe");
            }
            try
            {
                reader.GetString(this.ordinalListUnsubscribe);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalListUnsubscribe");
            }
            try
            {
                reader.GetString(this.ordinalListHelp);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalListHelp");
            }
            try
            {
                // Only the raw read is repeated. HtmlEscape in Load runs on the string after this
                // read has succeeded.
                reader.GetString(this.ordinalComment);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalComment");
            }
            try
            {
                reader.GetString(this.ordinalDescription);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalDescription");
            }
            try
            {
                reader.GetString(this.ordinalOrganization);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalOrganization");
            }
            try
            {
                reader.GetString(this.ordinalTitle);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalTitle");
            }
            try
            {
                // Only the read of languageList is probed. Splitting a non-null string in
                // LoadStringArray does not raise a cast error.
                reader.GetString(this.ordinalLanguageList);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalLanguageList");
            }
            try
            {
                reader.GetString(this.ordinalAssistantsName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalAssistantsName");
            }
            try
            {
                reader.GetString(this.ordinalAssistantsPhone);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalAssistantsPhone");
            }
            try
            {
                reader.GetString(this.ordinalManagersName);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalManagersName");
            }
            try
            {
                reader.GetString(this.ordinalManagersPhone);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalManagersPhone");
            }
            try
            {
                reader.GetString(this.ordinalReferredBy);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalReferredBy");
            }
            try
            {
                reader.GetString(this.ordinalSpouse);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalSpouse");
            }
            try
            {
                reader.GetString(this.ordinalChildren);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalChildren");
            }
            try
            {
                reader.GetDateTime(this.ordinalAnniversary);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalAnniversary");
            }
            try
            {
                reader.GetString(this.ordinalHobbies);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalHobbies");
            }
            try
            {
                reader.GetString(this.ordinalDepartment);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalDepartment");
            }
            try
            {
                reader.GetDateTime(this.ordinalCreated);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalCreated");
            }
            try
            {
                reader.GetDateTime(this.ordinalUpdated);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalUpdated");
            }
            try
            {
                reader.GetString(this.ordinalProfession);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalProfession");
            }
            try
            {
                reader.GetString(this.ordinalOffice);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalOffice");
            }
            try
            {
                reader.GetString(this.ordinalBankAccount);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalBankAccount");
            }
            try
            {
                // Account is probed with GetString, although Load does not pass this column to the
                // item.
                reader.GetString(this.ordinalAccount);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalAccount");
            }
            try
            {
                // Folder, syncFlags and syncFolder are probed with GetInt64, matching the reads
                // that Load casts to ulong.
                reader.GetInt64(this.ordinalFolder);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalFolder");
            }
            try
            {
                reader.GetInt64(this.ordinalSyncFlags);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalSyncFlags");
            }
            try
            {
                reader.GetInt64(this.ordinalSyncFolder);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalSyncFolder");
            }
            try
            {
                // Class is probed only as a string read. The ContactClass.FromString step in Load
                // is not repeated here.
                reader.GetString(this.ordinalClass);
            }
            catch
            {
                ex.Data.Add("ordinal", "ordinalClass");
            }
            // Rethrows the original exception with its stack trace intact, now carrying whatever
            // entry the probes added. Load never returns a partly built item.
            throw;
        }
    }

    /// <summary>
    /// Looks up a stored property blob for one item. The database read lock is taken first and the
    /// command's monitor second. Holding the monitor through binding and execution keeps another
    /// thread from overwriting the three shared parameters before this query runs. The as-cast
    /// turns any result that is not a byte array, including no value, into null.
    /// </summary>
    public byte[] LoadProperty(ulong itemId, string propertyName, string propertyId)
    {
        using (this.databaseLock.ReadLock())
        lock (this.loadDataCommand)
        {
            AddParameter(this.loadDataCommand, "@id", itemId);
            AddParameter(this.loadDataCommand, "@propertyName", propertyName);
            AddParameter(this.loadDataCommand, "@propertyId", propertyId);
            return this.loadDataCommand.ExecuteScalarClearParams(_ => { }) as byte[];
        }
    }

    public byte[] LoadAvatar(ulong id)
    {
        // Asks for property name "avatar" with an empty property id. The raw bytes, or null when
        // nothing is stored, go straight into the contact item.
        return this.LoadProperty(id, "avatar", "");
    }

    /// <summary>
    /// Reads the item's "card" property and parses it as a Card. A missing blob gives null, and so
    /// does a blob whose parse throws FormatException. Any other exception from parsing propagates
    /// out to Load.
    /// </summary>
    public Card LoadCard(ulong id)
    {
        byte[] card = this.LoadProperty(id, "card", "");
        if (card == null)
            return null;
        try
        {
            // StreamReader decodes the blob as UTF-8 unless a byte-order mark at its start selects
            // another encoding.
            return new Card(new StreamReader(new ScatteredMemoryStream(card)));
        }
        catch (FormatException)
        {
        }
        return null;
    }

    /// <summary>
    /// Collects every email row whose parentId equals the item id, in whatever order the database
    /// returns them, since the query has no ORDER BY. An item with no email rows gets an empty
    /// list, never null. Unlike LoadProperty, only the command's monitor is taken and not
    /// databaseLock.
    /// </summary>
    public List<ContactEmail> LoadEmails(ulong id)
    {

        List<ContactEmail> emails = new List<ContactEmail>();
        lock (this.loadEmailCommand)
        {
            AddParameter(this.loadEmailCommand, "@parentId", id);
            using (var reader = this.loadEmailCommand.ExecuteReaderClearParams(_ => { }))
            {
                while (reader.Read())
                {
                    // isPrimary becomes the last constructor argument: 0 gives 100 and any other
                    // value gives 1. So a row with isPrimary 1, or 5, passes 1, and a row with 0
                    // passes 100. CreateFromValid joins the display name and the address into one
                    // MailAddress.
                    emails.Add(new ContactEmail(
                        MailAddress.CreateFromValid(reader.GetString(this.ordinalEmailDisplayName),
                            reader.GetString(this.ordinalEmailEmail)),
                        reader.GetString(this.ordinalEmailPurpose),
                        reader.GetString(this.ordinalEmailDescription),
                        reader.GetInt64(this.ordinalEmailIsPrimary) == 0 ? 100 : 1
                    ));
                }
            }
        }
        return emails;
    }

    /// <summary>
    /// Follows the same steps as LoadEmails: bind parentId, read every row, and return an empty
    /// list when there are none. Each homepage keeps its url, purpose and description as stored.
    /// </summary>
    public List<ContactHomepage> LoadHomePages(ulong id)
    {
        List<ContactHomepage> homepages = new List<ContactHomepage>();
        lock (this.loadHomepageCommand)
        {
            AddParameter(this.loadHomepageCommand, "@parentId", id);
            using (var reader = this.loadHomepageCommand.ExecuteReaderClearParams(_ => { }))
            {
                while (reader.Read())
                {
                    homepages.Add(new ContactHomepage(
                        reader.GetString(this.ordinalHomepageUrl),
                        reader.GetString(this.ordinalHomepagePurpose),
                        reader.GetString(this.ordinalHomepageDescription)
                    ));
                }
            }
        }
        return homepages;
    }

    /// <summary>
    /// Returns the item's telephones, keeping the prefix, number and suffix as separate strings
    /// exactly as stored.
    /// </summary>
    public List<ContactTelephone> LoadTelephones(ulong id)
    {
        List<ContactTelephone> telephones = new List<ContactTelephone>();
        lock (this.loadTelephoneCommand)
        {
            AddParameter(this.loadTelephoneCommand, "@parentId", id);
            using (var reader = this.loadTelephoneCommand.ExecuteReaderClearParams(_ => { }))
            {
                while (reader.Read())
                {
                    // The primary flag maps as in LoadEmails: isPrimary 0 passes 100, and any
                    // nonzero value passes 1.
                    telephones.Add(new ContactTelephone(
                        reader.GetString(this.ordinalTelephonePrefix),
                        reader.GetString(this.ordinalTelephoneTelephone),
                        reader.GetString(this.ordinalTelephoneSuffix),
                        reader.GetString(this.ordinalTelephonePurpose),
                        reader.GetString(this.ordinalTelephoneDescription),
                        reader.GetInt64(this.ordinalTelephoneIsPrimary) == 0 ? 100 : 1
                    ));
                }
            }
        }
        return telephones;
    }

    /// <summary>
    /// Returns the item's addresses. Every text column, including geo, is read as a plain string
    /// with no parsing.
    /// </summary>
    public List<ContactAddress> LoadAddresses(ulong id)
    {
        List<ContactAddress> addresses = new List<ContactAddress>();
        lock (this.loadAddressCommand)
        {
            AddParameter(this.loadAddressCommand, "@parentId", id);
            using (var reader = this.loadAddressCommand.ExecuteReaderClearParams(_ => { }))
            {
                while (reader.Read())
                {
                    // Ten columns are passed in table order, and the last argument uses the same 0
                    // to 100, nonzero to 1 mapping as emails and telephones.
                    addresses.Add(new ContactAddress(
                        reader.GetString(this.ordinalAddressMailingName),
                        reader.GetString(this.ordinalAddressStreet),
                        reader.GetString(this.ordinalAddressCity),
                        reader.GetString(this.ordinalAddressCounty),
                        reader.GetString(this.ordinalAddressCountry),
                        reader.GetString(this.ordinalAddressZip),
                        reader.GetString(this.ordinalAddressPurpose),
                        reader.GetString(this.ordinalAddressDescription),
                        reader.GetString(this.ordinalAddressGeo),
                        reader.GetInt64(this.ordinalAddressIsPrimary) == 0 ? 100 : 1
                    ));
                }
            }
        }
        return addresses;
    }

    /// <summary>
    /// Returns the item's IM entries, one per row bound to the same parentId, or an empty list when
    /// there are none.
    /// </summary>
    public List<ContactIM> LoadIM(ulong id)
    {
        List<ContactIM> instantMessaging = new List<ContactIM>();
        lock (this.loadIMCommand)
        {
            AddParameter(this.loadIMCommand, "@parentId", id);
            using (var reader = this.loadIMCommand.ExecuteReaderClearParams(_ => { }))
            {
                while (reader.Read())
                {
                    // imType is cast from the stored integer to IMType without validation, so an
                    // unknown number yields an enum value with no named member. A NULL group
                    // becomes an empty string. The remaining arguments are fixed: nulls, zero,
                    // Contact type, All notifications, Show visibility and no chat flags.
                    instantMessaging.Add(new ContactIM(
                        reader.GetString(this.ordinalIMDisplayName),
                        (IMType) reader.GetInt64(this.ordinalIMImType),
                        reader.GetString(this.ordinalIMUin),
                        reader.GetString(this.ordinalIMUri),
                        reader.GetString(this.ordinalIMSpecificUin),
                        reader.GetString(this.ordinalIMPurpose),
                        reader.GetString(this.ordinalIMDescription),
                        reader.IsDBNull(this.ordinalIMGroup) ? string.Empty : reader.GetString(this.ordinalIMGroup),
                        null,
                        null,
                        0,
                        IMContactType.Contact,
                        ChatNotificationsType.All,
                        null,
                        null,
                        ChatVisibility.Show,
                        ContactChatFlags.None
                    ));
                }
            }
        }
        return instantMessaging;
    }

    /// <summary>
    /// Splits a comma-separated list and drops empty pieces without trimming spaces. For example,
    /// "en,,de," gives "en" and "de"; "en, de" gives "en" and " de"; and an empty string gives an
    /// empty array. data must not be null, because Split is called on it directly.
    /// </summary>
    private string[] LoadStringArray(string data)
    {
        return data.Split(',', StringSplitOptions.RemoveEmptyEntries);
    }
}
