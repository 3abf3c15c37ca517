/*
 * Turns stored rows into contact items and writes contact rows, their property blobs and their
 * child rows. Load takes a contact row's column values and builds the item, running one query per
 * child table (emails, homepages, telephones, addresses, IM entries, keys, languages) through
 * LoadChildRows, plus the category names. Add writes the contact row together with NameIndex and
 * CommentIndex rows under the same id, and each Add* child helper inserts one child row through
 * AddChildRow and returns the new row's id. Property blobs sit in ContactItemContents, addressed
 * by id, propertyName and propertyId together. The Update* methods write one column or one group
 * of columns of ContactItems inside the caller's transaction, while LoadProperty is the only
 * method here that takes databaseLock itself.
 */
namespace RenriVel.Storage.Contact.Data;

using System;
using System.Collections.Generic;
using System.Data;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Storage.Data;
using TimeZoneConverter;

/// <summary>
/// The contact repository's construction, its row loading and the bodies of its database commands
/// (contact rows, their stored properties and their child rows), on the tables the rest of the
/// class reads: ContactItems, ContactItemContents, NameIndex, CommentIndex and the Contact* child tables.
/// </summary>
public partial class DbContactRepository
{
    /// <summary>
    /// Hands the base constructor the data store, the database location, the category-names table
    /// "ContactCategoryNames" and the items table "ContactItems", along with the context and the
    /// two name lists as they stand; nothing else is set up here.
    /// </summary>
    public DbContactRepository(DataStore dataStore, string dbLocation, SingleFileDatabaseContext singleFileDatabaseContext)
        : base(dataStore, dbLocation, "ContactCategoryNames", "ContactItems", singleFileDatabaseContext, ["contact_index", "contact_data"], ["folders"])
    {
    }

    /// <summary>
    /// Maps each requested id to its slot in the caller's array; reused under the objectCache lock.
    /// </summary>
    private readonly Dictionary<ulong, int> oidsToIndex = new(20);

    /// <summary>
    /// A stored contact from its row, with its child rows, languages and categories loaded by id.
    /// </summary>
    private DbContactRepositoryItem Load(ulong oid, ItemFlags flags, ContactType type, Gender gender, DateTime birthday,
        string prefix, string firstName, string middleName, string lastName, string suffix, string displayName, string nickName,
        string initials, string salutation, string fileAs, string listSubscribe, string listUnsubscribe, string listHelp,
        string? comment, string description, string organization, string title, string? avatarHash, string? componentUid,
        string assistantsName, string assistantsPhone, string managersName, string managersPhone, string referredBy, string spouse,
        string children, DateTime anniversary, string hobbies, string department, DateTime created, DateTime updated,
        string profession, string office, string bankAccount, string? userPreferenceMessage, string? userPreferenceCall,
        string? userPreferenceVideo, string? userPreferenceMail, ulong folder, UniqueId uniqueId, VersionId versionId,
        ulong syncFlags, ulong syncFolder, string contactClass, DateTime lastSend, int sendCount)
    {
        // Runs eight further queries per contact: one for each of the seven child tables and one
        // for the category names. The first column of each child query is the row id that
        // LoadChildRows keeps; the other indexes pick the columns in SELECT order. The IM mapping
        // passes the columns in constructor order rather than column order (column 13 comes before
        // column 9). Its time zone is null when the column is null or TZConvert cannot resolve the
        // stored id. A key row with null content becomes the address form, where a null address
        // gives no Uri; any other key row becomes the byte-content form.
        return new DbContactRepositoryItem(oid, this, flags, type, gender, birthday,
            new ContactName(prefix, firstName, middleName, lastName, suffix, displayName, nickName, initials, salutation),
            fileAs, listSubscribe, listUnsubscribe, listHelp,
            new ImmutableValueCollection<ContactEmail>(LoadChildRows(
                "SELECT \"oid\", \"email\", \"displayName\", \"purpose\", \"description\", \"isPrimary\" FROM ContactEmails WHERE parentId=@parentId", oid,
                r => new ContactEmail(new MailAddress(r.GetString(2), r.GetString(1)), r.GetString(3), r.GetString(4), r.GetInt32(5)))),
            new ImmutableValueCollection<ContactHomepage>(LoadChildRows(
                "SELECT \"oid\", \"url\", \"purpose\", \"description\" FROM ContactHomepages WHERE parentId=@parentId", oid,
                r => new ContactHomepage(r.GetString(1), r.GetString(2), r.GetString(3)))),
            new ImmutableValueCollection<ContactTelephone>(LoadChildRows(
                "SELECT \"oid\", \"prefix\", \"telephone\", \"suffix\", \"purpose\", \"description\", \"isPrimary\" FROM ContactTelephones WHERE parentId=@parentId", oid,
                r => new ContactTelephone(r.GetString(1), r.GetString(2), r.GetString(3), r.GetString(4), r.GetString(5), r.GetInt32(6)))),
            new ImmutableValueCollection<ContactAddress>(LoadChildRows(
                "SELECT \"oid\", \"mailingName\", \"street\", \"city\", \"county\", \"country\", \"zip\", \"purpose\", \"description\", \"geo\", \"isPrimary\" FROM ContactAddresses WHERE parentId=@parentId", oid,
                r => new ContactAddress(r.GetString(1), r.GetString(2), r.GetString(3), r.GetString(4), r.GetString(5), r.GetString(6), r.GetString(7), r.GetString(8), r.GetString(9), r.GetInt32(10)))),
            new ImmutableValueCollection<ContactIM>(LoadChildRows(
                "SELECT \"oid\", \"displayName\", \"imType\", \"uin\", \"uri\", \"specificUin\", \"purpose\", \"description\", \"group\", \"contactType\", \"lastMessage\", \"lastRead\", \"subscription\", \"unreadCount\", \"timeZone\", \"creator\", \"visibility\", \"flags\", \"permissions\" FROM ContactIM WHERE parentId=@parentId", oid,
                r => new ContactIM(r.GetString(1), (IMType)r.GetInt32(2), r.GetString(3), r.GetString(4), r.GetString(5), r.GetString(6), r.GetString(7), r.GetString(8),
                    r.IsDBNull(10) ? null : r.GetString(10), r.IsDBNull(11) ? null : r.GetString(11), r.GetInt32(13), (IMContactType)r.GetInt32(9),
                    (ChatNotificationsType)r.GetInt32(12), r.IsDBNull(14) || !TZConvert.TryGetTimeZoneInfo(r.GetString(14), out var timeZone) ? null : timeZone,
                    r.IsDBNull(15) ? null : r.GetString(15), (ChatVisibility)r.GetInt32(16), (ContactChatFlags)r.GetInt32(17), (ChatChannelActionType)r.GetInt32(18))
                { ContactOid = oid })),
            new ImmutableValueCollection<ContactKey>(LoadChildRows(
                "SELECT \"oid\", \"purpose\", \"preference\", \"mediaType\", \"address\", \"content\" FROM ContactKeys WHERE parentId=@parentId", oid,
                r => r.IsDBNull(5)
                    ? new ContactKey(r.GetString(1), r.GetInt32(2), r.GetString(3), r.IsDBNull(4) ? null : new Uri(r.GetString(4), UriKind.RelativeOrAbsolute))
                    : new ContactKey(r.GetString(1), r.GetInt32(2), r.GetString(3), (byte[])r.GetValue(5)))),
            comment, description, organization, title,
            new ImmutableValueCollection<string>(LoadChildRows(
                "SELECT \"oid\", \"languageName\" FROM ContactLanguages WHERE parentId=@parentId", oid, r => r.GetString(1))),
            avatarHash, componentUid, assistantsName, assistantsPhone, managersName, managersPhone, referredBy, spouse, children,
            anniversary, hobbies, department, created, updated, profession, office, bankAccount,
            userPreferenceMessage, userPreferenceCall, userPreferenceVideo, userPreferenceMail,
            folder, uniqueId, versionId, syncFlags, syncFolder, ContactClass.FromString(contactClass),
            new ImmutableValueSet<string>(LoadCategoryNames(oid)), lastSend, sendCount);
    }

    /// <summary>
    /// The child rows of a contact, each value mapped to its row id (the first column).
    /// </summary>
    private Dictionary<TValue, ulong> LoadChildRows<TValue>(string commandText, ulong parentId, Func<IDataReader, TValue> read)
    {
        // Keyed by the mapped value, so two child rows with equal values leave one entry, and the
        // indexer assignment keeps the id of whichever row is read later.
        var values = new Dictionary<TValue, ulong>();
        // Each row is projected to its Int64 id, cast to ulong, together with the value built by
        // the caller's mapping. No transaction is passed, and the only parameter bound is
        // @parentId.
        ExecuteDbReader(null, commandText, r => (Id: (ulong)r.GetInt64(0), Value: read(r)), ("@parentId", parentId))
            .ForEachAndDispose(row => values[row.Value] = row.Id);
        // A contact without child rows in this table gives an empty dictionary, never null.
        return values;
    }

    /// <summary>
    /// The stored bytes of one property (avatar, card...) of a contact; null when there are none.
    /// </summary>
    public byte[]? LoadProperty(ulong itemId, string propertyName, string propertyId)
    {
        // The read lock is held for the whole query, so the disposal check and the read run
        // together under it.
        using (databaseLock.ReadLock())
        {
            // Checked only once the lock is held, so a repository disposed while this call waited
            // for the lock throws rather than querying.
            ThrowIfDisposed();
            // The "as" cast turns any result that is not a byte array into null, so no matching
            // row for the id, name and id triple reads as null.
            return ExecuteDbScalar(null, "SELECT \"properties\" FROM ContactItemContents WHERE id=@id AND propertyName=@propertyName AND propertyId=@propertyId",
                ("@id", itemId), ("@propertyName", propertyName), ("@propertyId", propertyId)) as byte[];
        }
    }

    /// <summary>
    /// Stores one blob under the (id, propertyName, propertyId) triple that LoadProperty,
    /// UpdateData and RemoveData address. A false from UpdateData means no row held that triple;
    /// that is the case in which this insert is what writes the blob.
    /// </summary>
    private void AddData(ulong id, string propertyName, string propertyId, byte[] properties)
        => ExecuteDbCommand(null, "INSERT INTO ContactItemContents (\"id\", \"propertyName\", \"propertyId\", \"properties\") VALUES (@id, @propertyName, @propertyId, @properties)",
            ("@id", id), ("@propertyName", propertyName), ("@propertyId", propertyId), ("@properties", properties));

    /// <summary>
    /// True when a stored property was there to be updated.
    /// </summary>
    private bool UpdateData(ulong id, string propertyName, string propertyId, byte[] properties)
        => ExecuteDbCommand(null, "UPDATE ContactItemContents SET \"properties\"=@properties WHERE id=@id AND propertyName=@propertyName AND propertyId=@propertyId",
            ("@id", id), ("@propertyName", propertyName), ("@propertyId", propertyId), ("@properties", properties)) != 0;

    /// <summary>
    /// Deletes the blob under the triple; when no row matches, the statement changes nothing and no
    /// result is returned.
    /// </summary>
    private void RemoveData(ulong id, string propertyName, string propertyId)
        => ExecuteDbCommand(null, "DELETE FROM ContactItemContents WHERE id=@id AND propertyName=@propertyName AND propertyId=@propertyId",
            ("@id", id), ("@propertyName", propertyName), ("@propertyId", propertyId));

    /// <summary>
    /// Inserts the contact row with its name index and comment index rows; gives the contact's id.
    /// </summary>
    private ulong? Add(ulong id, UniqueId uniqueId, VersionId versionId, ulong syncFlags, ulong folder, ulong syncFolder, int type, long flags,
        Gender gender, DateTime birthday, string salutation, string firstName, string middleName, string lastName, string suffix,
        string displayName, string nickName, string initials, string fileAs, string listSubscribe, string listUnsubscribe, string listHelp,
        string? comment, string plainTextComment, string description, string organization, string title, string prefix,
        string assistantsName, string assistantsPhone, string managersName, string managersPhone, string referredBy, string spouse,
        string children, DateTime anniversary, string hobbies, string department, DateTime created, DateTime updated, string profession,
        string office, string bankAccount, string? userPreferenceMessage, string? userPreferenceCall, string? userPreferenceVideo,
        string? userPreferenceMail, string contactClass, string? componentUid, string? avatarHash, long? birthDay, long? anniversaryDay,
        DateTime lastSend, int sendCount)
    {
        // Three statements run as one command: the contact row, then a NameIndex row and a
        // CommentIndex row whose row ids are the contact's id, so a match found in either index
        // leads straight back to ContactItems by id. The rich comment is written only to
        // ContactItems, and the plain-text comment only to CommentIndex. The nullable birthDay and
        // anniversaryDay values go to the birthdayDay and anniversaryDay columns, and the gender
        // enum is stored as its int value.
        ExecuteDbCommand(null,
            "INSERT INTO ContactItems (\"id\", \"uniqueId\", \"versionId\", \"syncFlags\", \"folder\", \"syncFolder\", \"type\", \"flags\", \"gender\", \"birthday\", " +
            "\"salutation\", \"firstName\", \"middleName\", \"lastName\", \"suffix\", \"displayName\", \"nickName\", \"initials\", \"fileAs\", \"listSubscribe\", " +
            "\"listUnsubscribe\", \"listHelp\", \"comment\", \"description\", \"organization\", \"title\", \"prefix\", \"assistantsName\", \"assistantsPhone\", " +
            "\"managersName\", \"managersPhone\", \"referredBy\", \"spouse\", \"children\", \"anniversary\", \"hobbies\", \"department\", \"created\", \"updated\", " +
            "\"profession\", \"office\", \"bankAccount\", \"userPreferenceMessage\", \"userPreferenceCall\", \"userPreferenceVideo\", \"userPreferenceMail\", " +
            "\"class\", \"componentUid\", \"avatarHash\", \"birthdayDay\", \"anniversaryDay\", \"lastSend\", \"sendCount\") VALUES (@id, @uniqueId, @versionId, " +
            "@syncFlags, @folder, @syncFolder, @type, @flags, @gender, @birthday, @salutation, @firstName, @middleName, @lastName, @suffix, @displayName, " +
            "@nickName, @initials, @fileAs, @listSubscribe, @listUnsubscribe, @listHelp, @comment, @description, @organization, @title, @prefix, " +
            "@assistantsName, @assistantsPhone, @managersName, @managersPhone, @referredBy, @spouse, @children, @anniversary, @hobbies, @department, " +
            "@created, @updated, @profession, @office, @bankAccount, @userPreferenceMessage, @userPreferenceCall, @userPreferenceVideo, " +
            "@userPreferenceMail, @class, @componentUid, @avatarHash, @birthDay, @anniversaryDay, @lastSend, @sendCount); " +
            "INSERT INTO NameIndex (rowid, \"firstName\", \"middleName\", \"lastName\", \"displayName\", \"nickName\", \"prefix\", \"fileAs\", \"organization\", \"title\") " +
            "VALUES (@id, @firstName, @middleName, @lastName, @displayName, @nickName, @prefix, @fileAs, @organization, @title); " +
            "INSERT INTO CommentIndex (ROWID, plainTextComment) VALUES (@id, @plainTextComment)",
            ("@id", id), ("@uniqueId", uniqueId), ("@versionId", versionId), ("@syncFlags", syncFlags), ("@folder", folder), ("@syncFolder", syncFolder),
            ("@type", type), ("@flags", flags), ("@gender", (int)gender), ("@birthday", birthday), ("@salutation", salutation), ("@firstName", firstName),
            ("@middleName", middleName), ("@lastName", lastName), ("@suffix", suffix), ("@displayName", displayName), ("@nickName", nickName),
            ("@initials", initials), ("@fileAs", fileAs), ("@listSubscribe", listSubscribe), ("@listUnsubscribe", listUnsubscribe), ("@listHelp", listHelp),
            ("@comment", comment), ("@description", description), ("@organization", organization), ("@title", title), ("@prefix", prefix),
            ("@assistantsName", assistantsName), ("@assistantsPhone", assistantsPhone), ("@managersName", managersName), ("@managersPhone", managersPhone),
            ("@referredBy", referredBy), ("@spouse", spouse), ("@children", children), ("@anniversary", anniversary), ("@hobbies", hobbies),
            ("@department", department), ("@created", created), ("@updated", updated), ("@profession", profession), ("@office", office),
            ("@bankAccount", bankAccount), ("@userPreferenceMessage", userPreferenceMessage), ("@userPreferenceCall", userPreferenceCall),
            ("@userPreferenceVideo", userPreferenceVideo), ("@userPreferenceMail", userPreferenceMail), ("@class", contactClass),
            ("@componentUid", componentUid), ("@avatarHash", avatarHash), ("@birthDay", birthDay), ("@anniversaryDay", anniversaryDay),
            ("@lastSend", lastSend), ("@sendCount", sendCount), ("@plainTextComment", plainTextComment));
        // Returns the id it was given, so the nullable result is never null on this path.
        return id;
    }

    /// <summary>
    /// Appends SQLite's last_insert_rowid() to the insert, so one scalar call both inserts the row
    /// and yields its new row id. That id is read as a long and cast to ulong, the same form
    /// LoadChildRows reads from column 0.
    /// </summary>
    private ulong AddChildRow(string commandText, params (string Name, object? Value)[] parameters)
        => (ulong)(long)ExecuteDbScalar(null, commandText + "; SELECT last_insert_rowid()", parameters)!;

    /// <summary>
    /// A null display name is stored as an empty string; every other value is written as given.
    /// </summary>
    private ulong AddEmail(ulong parentId, string email, string displayName, string purpose, string description, int isPrimary)
        => AddChildRow("INSERT INTO ContactEmails (\"parentId\", \"email\", \"displayName\", \"purpose\", \"description\", \"isPrimary\") VALUES (@parentId, @email, @displayName, @purpose, @description, @isPrimary)",
            ("@parentId", parentId), ("@email", email), ("@displayName", displayName ?? string.Empty), ("@purpose", purpose), ("@description", description), ("@isPrimary", isPrimary));

    /// <summary>
    /// The url, purpose and description are stored in the order that Load reads them back as
    /// columns 1 to 3.
    /// </summary>
    private ulong AddHomepage(ulong parentId, string url, string purpose, string description)
        => AddChildRow("INSERT INTO ContactHomepages (\"parentId\", \"url\", \"purpose\", \"description\") VALUES (@parentId, @url, @purpose, @description)",
            ("@parentId", parentId), ("@url", url), ("@purpose", purpose), ("@description", description));

    /// <summary>
    /// The isPrimary int is stored unchanged, and Load reads it back from column 6.
    /// </summary>
    private ulong AddTelephone(ulong parentId, string prefix, string telephone, string suffix, string purpose, string description, int isPrimary)
        => AddChildRow("INSERT INTO ContactTelephones (\"parentId\", \"prefix\", \"telephone\", \"suffix\", \"purpose\", \"description\", \"isPrimary\") VALUES (@parentId, @prefix, @telephone, @suffix, @purpose, @description, @isPrimary)",
            ("@parentId", parentId), ("@prefix", prefix), ("@telephone", telephone), ("@suffix", suffix), ("@purpose", purpose), ("@description", description), ("@isPrimary", isPrimary));

    /// <summary>
    /// The geo text is stored as a plain string next to the address parts; Load passes columns 1 to
    /// 9 back in this same order.
    /// </summary>
    private ulong AddAddress(ulong parentId, string mailingName, string street, string city, string county, string country, string zip,
        string purpose, string description, string geo, int isPrimary)
        => AddChildRow("INSERT INTO ContactAddresses (\"parentId\", \"mailingName\", \"street\", \"city\", \"county\", \"country\", \"zip\", \"purpose\", \"description\", \"geo\", \"isPrimary\") VALUES (@parentId, @mailingName, @street, @city, @county, @country, @zip, @purpose, @description, @geo, @isPrimary)",
            ("@parentId", parentId), ("@mailingName", mailingName), ("@street", street), ("@city", city), ("@county", county), ("@country", country),
            ("@zip", zip), ("@purpose", purpose), ("@description", description), ("@geo", geo), ("@isPrimary", isPrimary));

    /// <summary>
    /// The enum values are stored as ints, and Load casts them back to the same enum types. The
    /// nullable lastMessage, lastRead, timeZone and creator values are written as null, which Load
    /// checks with IsDBNull. The time zone is kept as its id string and is resolved again through
    /// TZConvert on load.
    /// </summary>
    private ulong AddIM(ulong parentId, string displayName, IMType imType, string uin, string uri, string specificUin, string purpose,
        string description, string group, IMContactType contactType, string? lastMessage, string? lastRead, ChatNotificationsType subscription,
        int unreadCount, string? timeZone, string? creator, ChatVisibility visibility, ContactChatFlags flags, ChatChannelActionType permissions)
        => AddChildRow("INSERT INTO ContactIM (\"parentId\", \"displayName\", \"imType\", \"uin\", \"uri\", \"specificUin\", \"purpose\", \"description\", \"group\", \"contactType\", \"lastMessage\", \"lastRead\", \"subscription\", \"unreadCount\", \"timeZone\", \"creator\", \"visibility\", \"flags\", \"permissions\") VALUES (@parentId, @displayName, @imType, @uin, @uri, @specificUin, @purpose, @description, @group, @contactType, @lastMessage, @lastRead, @subscription, @unreadCount, @timeZone, @creator, @visibility, @flags, @permissions)",
            ("@parentId", parentId), ("@displayName", displayName), ("@imType", (int)imType), ("@uin", uin), ("@uri", uri), ("@specificUin", specificUin),
            ("@purpose", purpose), ("@description", description), ("@group", group), ("@contactType", (int)contactType), ("@lastMessage", lastMessage),
            ("@lastRead", lastRead), ("@subscription", (int)subscription), ("@unreadCount", unreadCount), ("@timeZone", timeZone), ("@creator", creator),
            ("@visibility", (int)visibility), ("@flags", (int)flags), ("@permissions", (int)permissions));

    /// <summary>
    /// One row per language name; Load maps each row back to its name alone.
    /// </summary>
    private ulong AddLanguage(ulong parentId, string languageName)
        => AddChildRow("INSERT INTO ContactLanguages (\"parentId\", \"languageName\") VALUES (@parentId, @languageName)",
            ("@parentId", parentId), ("@languageName", languageName));

    /// <summary>
    /// Either the address or the content is expected to carry the key. Load treats any non-null
    /// content as the byte form and ignores the address in that case.
    /// </summary>
    private ulong AddKey(ulong parentId, string purpose, int preference, string mediaType, string? address, byte[]? content)
        => AddChildRow("INSERT INTO ContactKeys (\"parentId\", \"purpose\", \"preference\", \"mediaType\", \"address\", \"content\") VALUES (@parentId, @purpose, @preference, @mediaType, @address, @content)",
            ("@parentId", parentId), ("@purpose", purpose), ("@preference", preference), ("@mediaType", mediaType), ("@address", address), ("@content", content));

    /// <summary>
    /// Writes one column of a contact row.
    /// </summary>
    private void UpdateContactColumn(IDbTransaction transaction, string column, ulong id, object? value)
        => ExecuteDbCommand(transaction, $"UPDATE \"ContactItems\" SET \"{column}\"=@value WHERE id=@id", ("@id", id), ("@value", value));

    /// <summary>
    /// Each one-column update below goes through UpdateContactColumn, which splices the column name
    /// into the SQL text and binds only the id and the value. The names passed here are constants.
    /// </summary>
    private void UpdateContactUniqueId(IDbTransaction transaction, ulong id, UniqueId value) => UpdateContactColumn(transaction, "uniqueId", id, value);

    /// <summary>
    /// The version id is written in the caller's transaction, so it is committed or rolled back
    /// together with that transaction's other changes.
    /// </summary>
    private void UpdateContactVersionId(IDbTransaction transaction, ulong id, VersionId value) => UpdateContactColumn(transaction, "versionId", id, value);

    private void UpdateContactSyncFlags(IDbTransaction transaction, ulong id, ulong value) => UpdateContactColumn(transaction, "syncFlags", id, value);

    private void UpdateContactFolder(IDbTransaction transaction, ulong id, ulong value) => UpdateContactColumn(transaction, "folder", id, value);

    private void UpdateContactSyncFolder(IDbTransaction transaction, ulong id, ulong value) => UpdateContactColumn(transaction, "syncFolder", id, value);

    /// <summary>
    /// The ContactType enum is stored as its int value, the same form Add writes through its int
    /// type parameter.
    /// </summary>
    private void UpdateContactType(IDbTransaction transaction, ulong id, ContactType value) => UpdateContactColumn(transaction, "type", id, (int)value);

    /// <summary>
    /// The flags are written as a long, matching the long parameter that Add inserts into the same
    /// column.
    /// </summary>
    private void UpdateContactFlags(IDbTransaction transaction, ulong id, long value) => UpdateContactColumn(transaction, "flags", id, value);

    /// <summary>
    /// The gender arrives here as an int, whereas Add casts the Gender enum itself.
    /// </summary>
    private void UpdateContactGender(IDbTransaction transaction, ulong id, int value) => UpdateContactColumn(transaction, "gender", id, value);

    /// <summary>
    /// A null value clears the stored avatar hash; the avatar bytes themselves sit in
    /// ContactItemContents and are left untouched here.
    /// </summary>
    private void UpdateContactAvatarHash(IDbTransaction transaction, ulong id, string? value) => UpdateContactColumn(transaction, "avatarHash", id, value);

    /// <summary>
    /// The last-send time is written on its own, apart from the send count, so the two are kept in
    /// step only when a caller updates both.
    /// </summary>
    private void UpdateContactLastSend(IDbTransaction transaction, ulong id, DateTime value) => UpdateContactColumn(transaction, "lastSend", id, value);

    /// <summary>
    /// Overwrites the count with the given value; nothing is incremented in SQL.
    /// </summary>
    private void UpdateContactSendCount(IDbTransaction transaction, ulong id, int value) => UpdateContactColumn(transaction, "sendCount", id, value);

    /// <summary>
    /// The birthday and its day of the year (null when not set, in "birthdayDay", the column the day-of-year queries read) in one statement.
    /// </summary>
    private void UpdateContactBirthday(IDbTransaction transaction, ulong id, DateTime birthday, long? birthDay)
        => ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"birthday\"=@birthday, \"birthdayDay\"=@birthDay WHERE id=@id",
            ("@id", id), ("@birthday", birthday), ("@birthDay", birthDay));

    /// <summary>
    /// Rewrites only the ContactItems name columns. The NameIndex row that Add wrote for this id is
    /// not touched by this statement, and fileAs, organization and title are not among the columns
    /// it sets.
    /// </summary>
    private void UpdateContactName(IDbTransaction transaction, ulong id, string salutation, string firstName, string middleName, string lastName,
        string suffix, string displayName, string nickName, string initials, string prefix)
        => ExecuteDbCommand(transaction, "UPDATE \"ContactItems\" SET \"salutation\"=@salutation, \"firstName\"=@firstName, \"middleName\"=@middleName, \"lastName\"=@lastName, \"suffix\"=@suffix, \"displayName\"=@displayName, \"nickName\"=@nickName, \"initials\"=@initials, \"prefix\"=@prefix WHERE id=@id",
            ("@id", id), ("@salutation", salutation), ("@firstName", firstName), ("@middleName", middleName), ("@lastName", lastName), ("@suffix", suffix),
            ("@displayName", displayName), ("@nickName", nickName), ("@initials", initials), ("@prefix", prefix));
}
