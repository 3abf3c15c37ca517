/*
 * Persists contacts into the SQLite item store and keeps their dependent rows in step with the
 * main contact row. Store inserts the contact row, saves the vCard and avatar as named binary
 * properties, then inserts every email, homepage, telephone, address, messenger, language,
 * category and key row under the new id, and wraps everything in a repository item. Update later
 * walks the changed property names for each contact, either committing tracked collection changes
 * or rewriting single columns and the name and comment search indexes, in one transaction per
 * contact. RemoveOids clears content and dependent rows after the base removal, and
 * GetQueryContext adds an index hint for uid lookups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Contact;
using System.Data;
using System.Text;
using RenriVel.VObject;
using RenriVel.HtmlConversion;
using Microsoft.Data.Sqlite;

namespace RenriVel.Storage.Contact.Data
{
    public partial class DbContactRepository : DbItemRepository<IContactRepositoryItem>
    {
        /// <summary>
        /// Inserts a new contact and all its child rows, returning a repository item bound to the
        /// new row id. The main row must be written first because every later insert uses its id as
        /// the parent id.
        /// </summary>
        protected override IContactRepositoryItem Store(IContactRepositoryItem contact)
        {
            // GetPrimaryKey supplies the key for the new row, and the nullable result of Add is
            // unwrapped with .Value. The comment is stored both as given and as plain text from
            // MakePlainText. Birthday and Anniversary equal to DateTime.MinValue mean no date, so
            // their day-of-year columns become null; any other date goes through
            // DateTimeToDayOfTheYear. A null Class is stored as an empty string here, while Update
            // stores Class?.ToString(), which is null.
            ulong contactId = Add(
                GetPrimaryKey(),
                contact.UniqueId,
                contact.VersionId,
                contact.SynchronizationFlags,
                contact.FolderId,
                contact.OldFolderId,
                (int)contact.Type,
                (long)contact.Flags,
                contact.Gender,
                contact.Birthday,
                contact.Name.Salutation,
                contact.Name.FirstName,
                contact.Name.MiddleName,
                contact.Name.LastName,
                contact.Name.Suffix,
                contact.Name.DisplayName,
                contact.Name.NickName,
                contact.Name.Initials,
                contact.FileAs,
                contact.ListSubscribe,
                contact.ListUnsubscribe,
                contact.ListHelp,
                contact.Comment,
                HtmlConversion.HtmlConversion.MakePlainText(contact.Comment, true),
                contact.Description,
                contact.Organization,
                contact.Title,
                contact.Name.Prefix,
                contact.AssistantsName,
                contact.AssistantsPhone,
                contact.ManagersName,
                contact.ManagersPhone,
                contact.ReferredBy,
                contact.Spouse,
                contact.Children,
                contact.Anniversary,
                contact.Hobbies,
                contact.Department,
                contact.Created,
                contact.Updated,
                contact.Profession,
                contact.Office,
                contact.BankAccount,
                contact.UserPreferenceMessage,
                contact.UserPreferenceCall,
                contact.UserPreferenceVideo,
                contact.UserPreferenceMail,
                contact.Class == null ? "" : contact.Class.ToString(),
                contact.ComponentUid,
                contact.AvatarHash,
                contact.Birthday == DateTime.MinValue ? (long?)null : DayOfTheYearQuery.DateTimeToDayOfTheYear(contact.Birthday),
                contact.Anniversary == DateTime.MinValue ? (long?)null : DayOfTheYearQuery.DateTimeToDayOfTheYear(contact.Anniversary),
                contact.LastSend,
                contact.SendCount).Value;

            // The vCard is composed to text and stored as UTF-8 bytes under the property name
            // "card" with an empty property id. With no card, no property row is written.
            if (contact.Card != null)
                StoreProperty(contactId, "card", "", Encoding.UTF8.GetBytes(contact.Card.Compose()));

            // Avatar bytes are stored as they are, under the "avatar" property.
            if (contact.Avatar != null)
                StoreProperty(contactId, "avatar", "", contact.Avatar);

            // Each From call runs the given store function for every element, inserting one child
            // row per element under contactId. The returned collection is built from the ids those
            // inserts return, which Update later relies on when it removes rows by id.
            ImmutableValueCollection<ContactEmail> emails = ImmutableValueCollection<ContactEmail>.From(
                contact.Emails,
                e => StoreEmail(contactId, e));
            ImmutableValueCollection<ContactHomepage> homepages = ImmutableValueCollection<ContactHomepage>.From(
                contact.HomePages,
                h => StoreHomepage(contactId, h));
            ImmutableValueCollection<ContactTelephone> telephones = ImmutableValueCollection<ContactTelephone>.From(
                contact.Telephones,
                t => StoreTelephone(contactId, t));
            ImmutableValueCollection<ContactAddress> addresses = ImmutableValueCollection<ContactAddress>.From(
                contact.Addresses,
                a => StoreAddress(contactId, a));
            ImmutableValueCollection<ContactIM> ims = ImmutableValueCollection<ContactIM>.From(
                contact.InstantMessengers,
                i => StoreIM(contactId, i));
            ImmutableValueCollection<string> languages = ImmutableValueCollection<string>.From(
                contact.LanguageList,
                i => StoreLanguageName(contactId, i));
            // Category names form a set compared with OrdinalIgnoreCase, so "Work" and "work"
            // count as one name.
            ImmutableValueSet<string> categoryNames = ImmutableValueSet<string>.From(
                contact.CategoryNames,
                i => StoreCategoryName(contactId, i),
                StringComparer.OrdinalIgnoreCase);
            ImmutableValueCollection<ContactKey> keys = ImmutableValueCollection<ContactKey>.From(
                contact.Keys,
                i => StoreKey(contactId, i));
            // The item keeps the source contact for its scalar values and the freshly built
            // collections for its child data.
            return new DbContactRepositoryItem(contactId, this, contact, emails, homepages, telephones, addresses, ims, keys, languages, categoryNames);
        }

        /// <summary>
        /// Writes a binary property as an upsert: UpdateData is tried first, and AddData runs only
        /// when it reports that no existing row was changed. Calls after disposal return without
        /// writing.
        /// </summary>
        public void StoreProperty(ulong itemId, string propertyName, string propertyId, byte[] propertyData)
        {
            // Activity is signalled before the write lock is taken, so it is reported even when
            // the repository turns out to be disposed.
            NotifyActivity();

            using (databaseLock.WriteLock())
            {
                if (IsDisposed)
                    return;

                // A true result means an existing (itemId, propertyName, propertyId) row was
                // overwritten, so inserting would create a second row.
                if (UpdateData(itemId, propertyName, propertyId, propertyData))
                    return;

                AddData(itemId, propertyName, propertyId, propertyData);
            }
        }

        /// <summary>
        /// Each Store* helper flattens one value object into the matching Add* call under the
        /// parent contact id and returns the new row's id. Store and Update both use them.
        /// </summary>
        ulong StoreEmail(ulong parentId, ContactEmail email) => AddEmail(
            parentId,
            email.Email.Address,
            email.Email.Name,
            email.Purpose,
            email.Description,
            email.Preference);

        ulong StoreHomepage(ulong parentId, ContactHomepage homePage) => AddHomepage(
            parentId,
            homePage.Url,
            homePage.Purpose,
            homePage.Description);

        ulong StoreTelephone(ulong parentId, ContactTelephone telephone) => AddTelephone(
            parentId,
            telephone.Prefix,
            telephone.Telephone,
            telephone.Suffix,
            telephone.Purpose,
            telephone.Description,
            telephone.Preference);

        ulong StoreAddress(ulong parentId, ContactAddress address) => AddAddress(
            parentId,
            address.MailingName,
            address.Street,
            address.City,
            address.County,
            address.Country,
            address.Zip,
            address.Purpose,
            address.Description,
            address.GEO,
            address.Preference);

        /// <summary>
        /// Besides inserting the messenger row, this sets ContactOid on the passed object to the
        /// owning contact id. The row id is returned, not the contact id.
        /// </summary>
        ulong StoreIM(ulong parentId, ContactIM im)
        {
            ulong id = AddIM(
                parentId,
                im.DisplayName,
                im.IMType,
                im.Uin,
                im.Uri,
                im.SpecificUin,
                im.Purpose,
                im.Description,
                im.Group,
                im.ContactType,
                im.LastMessage,
                im.LastRead,
                im.Subscription,
                im.UnreadCount,
                im.TimeZone?.Id,
                im.Creator,
                im.Visibility,
                im.Flags,
                im.Permissions);
            // The messenger object is changed here, so callers see the owning contact id on it
            // after storing.
            im.ContactOid = parentId;
            return id;
        }

        ulong StoreLanguageName(ulong parentId, string languageName) => AddLanguage(
            parentId,
            languageName);

        /// <summary>
        /// The key address is stored as its string form, or null when there is none.
        /// </summary>
        ulong StoreKey(ulong parentId, ContactKey key) => AddKey(
            parentId,
            key.Purpose,
            key.Preference,
            key.MediaType,
            key.Address?.ToString(),
            key.Content);

        /// <summary>
        /// Writes only the listed changed properties of each contact. Every contact gets its own
        /// transaction, so a failure on one contact leaves contacts finished earlier committed.
        /// Names that are not handled throw NotSupportedException.
        /// </summary>
        protected override void Update(IEnumerable<IContactRepositoryItem> contactItems, IEnumerable<string> propertyNames)
        {
            foreach (IContactRepositoryItem contactItem in contactItems)
            {
                // The cast requires items that came from this repository; any other implementation
                // throws InvalidCastException here.
                DbContactRepositoryItem dbContactItem = (DbContactRepositoryItem)contactItem;

                // All column and index updates for this contact take this transaction. Leaving the
                // block without reaching Commit, such as after NotSupportedException, disposes it
                // uncommitted.
                using (SqliteTransaction transaction = databaseConnection.BeginTransaction(true))
                {
                    foreach (string propertyName in propertyNames)
                    {
                        // "avatar" and "isDeleted" are accepted but change nothing in this method.
                        if (propertyName == "avatar")
                            continue;

                        if (propertyName == "isDeleted")
                            continue;

                        // Collection properties are written by Commit on the tracked collection:
                        // removed entries are passed to RemoveDependentItems with their table
                        // name, and new values are inserted through the same Store* helper Store
                        // uses. These calls do not receive the transaction object.
                        if (propertyName == "emails")
                        {
                            ((ImmutableValueCollection<ContactEmail>)dbContactItem.Emails).Commit(
                                ids => RemoveDependentItems("ContactEmails", ids),
                                value => StoreEmail(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "homePages")
                        {
                            ((ImmutableValueCollection<ContactHomepage>)dbContactItem.HomePages).Commit(
                                ids => RemoveDependentItems("ContactHomepages", ids),
                                value => StoreHomepage(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "telephones")
                        {
                            ((ImmutableValueCollection<ContactTelephone>)dbContactItem.Telephones).Commit(
                                ids => RemoveDependentItems("ContactTelephones", ids),
                                value => StoreTelephone(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "addresses")
                        {
                            ((ImmutableValueCollection<ContactAddress>)dbContactItem.Addresses).Commit(
                                ids => RemoveDependentItems("ContactAddresses", ids),
                                value => StoreAddress(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "instantMessengers")
                        {
                            ((ImmutableValueCollection<ContactIM>)dbContactItem.InstantMessengers).Commit(
                                ids => RemoveDependentItems("ContactIM", ids),
                                value => StoreIM(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "languageList")
                        {
                            ((ImmutableValueCollection<string>)dbContactItem.LanguageList).Commit(
                                ids => RemoveDependentItems("ContactLanguages", ids),
                                value => StoreLanguageName(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "categoryNames")
                        {
                            ((ImmutableValueSet<string>)dbContactItem.CategoryNames).Commit(
                                ids => RemoveCategoryNames(ids),
                                value => StoreCategoryName(dbContactItem.Oid, value));
                        }
                        else if (propertyName == "keys")
                        {
                            ((ImmutableValueCollection<ContactKey>)dbContactItem.Keys).Commit(
                                ids => RemoveDependentItems("Keys", ids),
                                value => StoreKey(dbContactItem.Oid, value));
                        }
                        else switch (propertyName)
                            {
                                case "uniqueId":
                                    UpdateContactUniqueId(transaction, dbContactItem.Oid, dbContactItem.UniqueId);
                                    break;
                                case "versionId":
                                    UpdateContactVersionId(transaction, dbContactItem.Oid, dbContactItem.VersionId);
                                    break;
                                case "syncFlags":
                                    UpdateContactSyncFlags(transaction, dbContactItem.Oid, dbContactItem.SynchronizationFlags);
                                    break;
                                case "folder":
                                    UpdateContactFolder(transaction, dbContactItem.Oid, dbContactItem.FolderId);
                                    break;
                                case "syncFolder":
                                    UpdateContactSyncFolder(transaction, dbContactItem.Oid, dbContactItem.OldFolderId);
                                    break;
                                case "type":
                                    UpdateContactType(transaction, dbContactItem.Oid, dbContactItem.Type);
                                    break;
                                case "flags":
                                    // Flags and gender are cast to integers to match the column
                                    // types; flags use the same long cast as Store.
                                    UpdateContactFlags(transaction, dbContactItem.Oid, (long)dbContactItem.Flags);
                                    break;
                                case "gender":
                                    UpdateContactGender(transaction, dbContactItem.Oid, (int)dbContactItem.Gender);
                                    break;
                                case "birthday":
                                    // Birthday uses the same DateTime.MinValue rule as Store:
                                    // MinValue clears the day-of-year column and any other date
                                    // sets it from DateTimeToDayOfTheYear.
                                    UpdateContactBirthday(transaction, dbContactItem.Oid, dbContactItem.Birthday,
                                        dbContactItem.Birthday == DateTime.MinValue ? (long?)null : DayOfTheYearQuery.DateTimeToDayOfTheYear(dbContactItem.Birthday));
                                    break;
                                // A name change rewrites the name columns and then the NameIndex
                                // row for the contact. Salutation, suffix and initials go only to
                                // the contact row, not to the index.
                                case "name":
                                    UpdateContactName(transaction, dbContactItem.Oid,
                                        dbContactItem.Name.Salutation,
                                        dbContactItem.Name.FirstName,
                                        dbContactItem.Name.MiddleName,
                                        dbContactItem.Name.LastName,
                                        dbContactItem.Name.Suffix,
                                        dbContactItem.Name.DisplayName,
                                        dbContactItem.Name.NickName,
                                        dbContactItem.Name.Initials,
                                        dbContactItem.Name.Prefix);
                                    UpdateNameIndex(transaction, dbContactItem.Oid,
                                        dbContactItem.Name.FirstName,
                                        dbContactItem.Name.MiddleName,
                                        dbContactItem.Name.LastName,
                                        dbContactItem.Name.DisplayName,
                                        dbContactItem.Name.NickName,
                                        dbContactItem.Name.Prefix);
                                    break;
                                // FileAs, organization and title each update both the contact
                                // column and their own part of NameIndex, so searches stay in step
                                // with the stored values.
                                case "fileAs":
                                    UpdateContactFileAs(transaction, dbContactItem.Oid, dbContactItem.FileAs);
                                    UpdateNameIndexFileAs(transaction, dbContactItem.Oid, dbContactItem.FileAs);
                                    break;
                                case "listSubscribe":
                                    UpdateContactListSubscribe(transaction, dbContactItem.Oid, dbContactItem.ListSubscribe);
                                    break;
                                case "listUnsubscribe":
                                    UpdateContactListUnsubscribe(transaction, dbContactItem.Oid, dbContactItem.ListUnsubscribe);
                                    break;
                                case "listHelp":
                                    UpdateContactListHelp(transaction, dbContactItem.Oid, dbContactItem.ListHelp);
                                    break;
                                // The comment index receives the MakePlainText form, as Store
                                // writes it.
                                case "comment":
                                    UpdateContactComment(transaction, dbContactItem.Oid, dbContactItem.Comment);
                                    UpdateCommentIndex(transaction, dbContactItem.Oid, HtmlConversion.HtmlConversion.MakePlainText(dbContactItem.Comment, true));
                                    break;
                                case "description":
                                    UpdateContactDescription(transaction, dbContactItem.Oid, dbContactItem.Description);
                                    break;
                                case "organization":
                                    UpdateContactOrganization(transaction, dbContactItem.Oid, dbContactItem.Organization);
                                    UpdateNameIndexOrganization(transaction, dbContactItem.Oid, dbContactItem.Organization);
                                    break;
                                case "title":
                                    UpdateContactTitle(transaction, dbContactItem.Oid, dbContactItem.Title);
                                    UpdateNameIndexTitle(transaction, dbContactItem.Oid, dbContactItem.Title);
                                    break;
                                case "assistantsName":
                                    UpdateContactAssistantsName(transaction, dbContactItem.Oid, dbContactItem.AssistantsName);
                                    break;
                                case "assistantsPhone":
                                    UpdateContactAssistantsPhone(transaction, dbContactItem.Oid, dbContactItem.AssistantsPhone);
                                    break;
                                case "managersName":
                                    UpdateContactManagersName(transaction, dbContactItem.Oid, dbContactItem.ManagersName);
                                    break;
                                case "managersPhone":
                                    UpdateContactManagersPhone(transaction, dbContactItem.Oid, dbContactItem.ManagersPhone);
                                    break;
                                case "referredBy":
                                    UpdateContactReferredBy(transaction, dbContactItem.Oid, dbContactItem.ReferredBy);
                                    break;
                                case "spouse":
                                    UpdateContactSpouse(transaction, dbContactItem.Oid, dbContactItem.Spouse);
                                    break;
                                case "children":
                                    UpdateContactChildren(transaction, dbContactItem.Oid, dbContactItem.Children);
                                    break;
                                case "anniversary":
                                    // Anniversary follows the same null-on-MinValue day-of-year
                                    // rule as birthday.
                                    UpdateContactAnniversary(transaction, dbContactItem.Oid, dbContactItem.Anniversary,
                                        dbContactItem.Anniversary == DateTime.MinValue ? (long?)null : DayOfTheYearQuery.DateTimeToDayOfTheYear(dbContactItem.Anniversary));
                                    break;
                                case "hobbies":
                                    UpdateContactHobbies(transaction, dbContactItem.Oid, dbContactItem.Hobbies);
                                    break;
                                case "department":
                                    UpdateContactDepartment(transaction, dbContactItem.Oid, dbContactItem.Department);
                                    break;
                                case "created":
                                    UpdateContactCreated(transaction, dbContactItem.Oid, dbContactItem.Created);
                                    break;
                                case "updated":
                                    UpdateContactUpdated(transaction, dbContactItem.Oid, dbContactItem.Updated);
                                    break;
                                case "profession":
                                    UpdateContactProfession(transaction, dbContactItem.Oid, dbContactItem.Profession);
                                    break;
                                case "office":
                                    UpdateContactOffice(transaction, dbContactItem.Oid, dbContactItem.Office);
                                    break;
                                case "bankAccount":
                                    UpdateContactBankAccount(transaction, dbContactItem.Oid, dbContactItem.BankAccount);
                                    break;
                                case "userPreferenceMessage":
                                    UpdateContactUserPreferenceMessage(transaction, dbContactItem.Oid, dbContactItem.UserPreferenceMessage);
                                    break;
                                case "userPreferenceCall":
                                    UpdateContactUserPreferenceCall(transaction, dbContactItem.Oid, dbContactItem.UserPreferenceCall);
                                    break;
                                case "userPreferenceVideo":
                                    UpdateContactUserPreferenceVideo(transaction, dbContactItem.Oid, dbContactItem.UserPreferenceVideo);
                                    break;
                                case "userPreferenceMail":
                                    UpdateContactUserPreferenceMail(transaction, dbContactItem.Oid, dbContactItem.UserPreferenceMail);
                                    break;
                                case "class":
                                    // Unlike Store, a null Class is written here as null, not as
                                    // an empty string.
                                    UpdateContactClass(transaction, dbContactItem.Oid, dbContactItem.Class?.ToString());
                                    break;
                                case "componentUid":
                                    UpdateContactComponentUid(transaction, dbContactItem.Oid, dbContactItem.ComponentUid);
                                    break;
                                case "avatarHash":
                                    UpdateContactAvatarHash(transaction, dbContactItem.Oid, dbContactItem.AvatarHash);
                                    break;
                                case "lastSend":
                                    UpdateContactLastSend(transaction, dbContactItem.Oid, dbContactItem.LastSend);
                                    break;
                                case "sendCount":
                                    UpdateContactSendCount(transaction, dbContactItem.Oid, dbContactItem.SendCount);
                                    break;
                                default:
                                    // Any property name not matched above ends the update for this
                                    // contact without committing its transaction.
                                    throw new NotSupportedException();
                            }
                    }
                    // Commit is reached only after every listed property for this contact has been
                    // written.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Removes the contents, child rows and index entries of the contacts in oidList, after the
        /// base class has done its own removal.
        /// </summary>
        protected override void RemoveOids(object senderContext, string oidList)
        {
            base.RemoveOids(senderContext, oidList);

            using (IDbCommand command = databaseConnection.CreateCommand())
            {
                // oidList is placed as-is inside each IN (...) clause, so it must already be a
                // comma-separated list of numeric ids. NameIndex and CommentIndex are matched by
                // rowid, which means their rows share the contact's id.
                command.CommandText =
                    "DELETE FROM ContactItemContents WHERE id IN (" + oidList + ");" +
                    "DELETE FROM ContactEmails WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM ContactHomepages WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM ContactIM WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM ContactTelephones WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM ContactAddresses WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM ContactLanguages WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM ContactKeys WHERE parentId IN (" + oidList + ");" +
                    "DELETE FROM NameIndex WHERE rowid IN (" + oidList + ");" +
                    "DELETE FROM CommentIndex WHERE ROWID IN (" + oidList + ");";
                // All the DELETE statements are sent in one command; ExecuteScalar is used only to
                // run them, and its result is ignored.
                command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Deletes one named binary property of an item under the write lock, doing nothing once
        /// the repository is disposed.
        /// </summary>
        public void RemoveProperty(ulong itemId, string propertyName, string propertyId)
        {
            NotifyActivity();

            using (databaseLock.WriteLock())
            {
                if (IsDisposed)
                    return;

                RemoveData(itemId, propertyName, propertyId);
            }

            // WakeCompactor is called after the lock is released, and it is also reached when the
            // disposed check returned early.
            WakeCompactor();
        }

        /// <summary>
        /// After base invalidation, the HasAvatar bit is set on each given item.
        /// </summary>
        protected override void Invalidate(IEnumerable<IContactRepositoryItem> items)
        {
            base.Invalidate(items);

            foreach (IContactRepositoryItem item in items)
            {
                // The bit is ORed in, so every other flag on the item is kept.
                item.Flags |= ItemFlags.HasAvatar;
            }
        }

        /// <summary>
        /// Picks the query context, forcing the component-uid index when a uid lookup is combined
        /// with other conditions.
        /// </summary>
        protected override RenriVel.Storage.Data.QueryContext GetQueryContext(QueryCondition condition)
        {
            // Only a match-all BooleanQuery whose direct conditions include a UidQuery takes this
            // path. For example, a match-all query holding a UidQuery and another condition gets
            // the hint, while a match-any query, or a UidQuery nested one level deeper, does not.
            if (condition is BooleanQuery { IsMatchAll: true, Conditions: var conditions } && conditions.OfType<RenriVel.Storage.Contact.Query.UidQuery>().Any())
            {
                QueryContext queryContext = base.GetQueryContext(condition);
                // The context is copied with a with expression, so only IndexedBy changes and
                // everything else comes from the base context.
                queryContext = queryContext with { IndexedBy = "idx_ContactItemsComponentUid" };
                return queryContext;
            }

            // Any other condition uses the base context unchanged.
            return base.GetQueryContext(condition);
        }
    }
}
